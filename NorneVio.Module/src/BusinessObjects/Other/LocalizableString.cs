/*
 * Stores one translated string for reference data: a source text and its translation, each up to
 * 4000 characters, tied to a Language through an association. No uniqueness or required rule is
 * declared, so the same source can appear more than once for a language and any of the three
 * fields may stay empty.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.DC.Xpo;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System.ComponentModel;
using DevExpress.ExpressApp.Filtering;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.Xpo;

namespace NorneVio.Module.BusinessObjects.Other
{
    [DefaultClassOptions]
    [NavigationItem("Reference data")]
    [XafDisplayName("Localizable string")]
    public class LocalizableString : EntityBase
    {
        public LocalizableString(Session session) : base(session) { }

        private Language fLanguage;
        [Association]
        public Language Language
        {
            get { return fLanguage; }
            set { SetPropertyValue("Language", ref fLanguage, value); }
        }

        /// <summary>
        /// Both texts are shown in list views so pairs can be compared without opening each record.
        /// </summary>
        private string fSource;
        [Size(4000)]
        [VisibleInListView(true)]
        public string Source
        {
            get { return fSource; }
            set { SetPropertyValue("Source", ref fSource, value); }
        }

        private string fTranslation;
        [Size(4000)]
        [VisibleInListView(true)]
        public string Translation
        {
            get { return fTranslation; }
            set { SetPropertyValue("Translation", ref fTranslation, value); }
        }
    }
}
