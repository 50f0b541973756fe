/*
 * Stores one favourite entry: a long shortcut string, the key of the object it opens, a category,
 * an image name and a short comment. Only Category and Comment are visible in views; the rest are
 * kept for code that builds and opens the shortcut.
 */
using System.ComponentModel;
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;

namespace NorneVio.Module.BusinessObjects.Other
{
    [XafDisplayName("Favorites")]
    [ImageName("other.template")]
    public class FavoriteItem : EntityBaseSpr
    {
        public FavoriteItem(Session session)
            : base(session)
        {
        }

        private string fShortcut;

        /// <summary>
        /// Size(1000) widens the column beyond XPO's default string length so that long shortcut
        /// strings fit.
        /// </summary>
        [Browsable(false)]
        [Size(1000)]
        public string Shortcut
        {
            get { return fShortcut; }
            set { SetPropertyValue("Shortcut", ref fShortcut, value); }
        }

        private string fShortcutObjectKey;

        /// <summary>
        /// A hidden string that identifies a single object, as opposed to the shortcut text itself.
        /// </summary>
        [Browsable(false)]
        public string ShortcutObjectKey
        {
            get { return fShortcutObjectKey; }
            set { SetPropertyValue("ShortcutObjectKey", ref fShortcutObjectKey, value); }
        }

        private string fCategory;

        [XafDisplayName("Category")]
        public string Category
        {
            get { return fCategory; }
            set { SetPropertyValue("Category", ref fCategory, value); }
        }

        private string fImage;

        [Browsable(false)]
        public string Image
        {
            get { return fImage; }
            set { SetPropertyValue("Image", ref fImage, value); }
        }

        private string fComment;

        /// <summary>
        /// Limited to 100 characters, so longer comments need a larger Size.
        /// </summary>
        [XafDisplayName("Comment")]
        [Size(100)]
        public string Comment
        {
            get { return fComment; }
            set { SetPropertyValue("Comment", ref fComment, value); }
        }
    }
}
