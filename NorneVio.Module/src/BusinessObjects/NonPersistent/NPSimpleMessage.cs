/*
 * Backs a message dialog that shows a text with an icon. The constructor picks Tip as the default
 * kind. The read-only Image property turns the current Icon into a picture from the XAF image
 * loader each time it is read, so a changed Icon gives a different picture on the next read.
 * Message is displayed as an uneditable label.
 */
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System.ComponentModel;
using System.Drawing;
using System.Web;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Dialog
{
    [DomainComponent]
    [XafDisplayName("Message")]
    public class NPSimpleMessage : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        [System.ComponentModel.Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public int ID { get; set; }

        IObjectSpace objectSpace;

        /// <summary>
        /// Both attributes keep the message read-only: the label editor and the AllowEdit model
        /// setting.
        /// </summary>
        [EditorAlias(EditorAliases.UneditableLabel)]
        [Custom("AllowEdit", "false")]
        public string Message { get; set; }

        public NPSimpleMessage()
        {
            // Runs before the caller sets anything, so a message built without an explicit Icon
            // shows the Tip image.
            this.Icon = InformationType.Tip;
        }

        public InformationType Icon { get; set; }
        
        [ModelDefault("AllowEdit", "False")]
        public Image Image
        {
            get
            {
                // Only Error, Tip, Warning and Success map to an image. Any other InformationType
                // value falls through every check and the getter returns null.
                if (this.Icon == InformationType.Error) return ImageLoader.Instance.GetImageInfo("State_Validation_Invalid").Image;
                if (this.Icon == InformationType.Tip) return ImageLoader.Instance.GetImageInfo("Action_AboutInfo").Image;
                if (this.Icon == InformationType.Warning) return ImageLoader.Instance.GetImageInfo("State_Validation_Warning").Image;
                if (this.Icon == InformationType.Success) return ImageLoader.Instance.GetImageInfo("other.Action_Grant").Image;

                return null;
            }
        }

        void IXafEntityObject.OnCreated() { }

        void IXafEntityObject.OnLoaded() { }

        void IXafEntityObject.OnSaving() { }

        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
