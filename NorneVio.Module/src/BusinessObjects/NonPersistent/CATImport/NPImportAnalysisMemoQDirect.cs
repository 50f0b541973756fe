/*
 * Holds the settings and the project list for importing analysis data from one CAT tool's
 * projects. The two field-usage choices post back immediately. When a setter receives a new value,
 * it raises PropertyChanged and hands the enum's integer to AppSetting.SaveIntValue under its own
 * key. Writing the same value again does neither. The project list is created once in the
 * constructor, and nothing in this class adds to it.
 */
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace NorneVio.Module.BusinessObjects.NonPersistent.CATImport
{
    [DomainComponent]
    [XafDisplayName("Import analysis data from MemoQ")]
    public class NPImportAnalysisMemoQDirect : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        [System.ComponentModel.Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public int ID { get; set; }

        IObjectSpace objectSpace;

        /// <summary>
        /// ImmediatePostData makes XAF push the edited value at once, so the setter and its save
        /// run as soon as the user changes the choice.
        /// </summary>
        [XafDisplayName("Subject field usage")]
        [ImmediatePostData()]
        public MemoqSubjectFieldUsage SubjectFieldUsage
        {
            get { return fSubjectFieldUsage; }
            set
            {
                if (fSubjectFieldUsage != value)
                {
                    fSubjectFieldUsage = value;
                    OnPropertyChanged("SubjectFieldUsage");
                    // The cast stores the enum's underlying number, so renumbering the
                    // MemoqSubjectFieldUsage members would change what an already saved value
                    // means.
                    AppSetting.SaveIntValue("MemoQUsageSubject", (int)value);
                }
            }
        }

        MemoqSubjectFieldUsage fSubjectFieldUsage;

        [XafDisplayName("Domain field usage")]
        [ImmediatePostData()]
        public MemoqDomainFieldUsage DomainFieldUsage
        {
            get { return fDomainFieldUsage; }
            set
            {
                if (fDomainFieldUsage != value)
                {
                    fDomainFieldUsage = value;
                    OnPropertyChanged("DomainFieldUsage");
                    // Saved under a different key from the subject choice, so the two settings
                    // never overwrite each other.
                    AppSetting.SaveIntValue("MemoQUsageDomain", (int)value);
                }
            }
        }
        MemoqDomainFieldUsage fDomainFieldUsage;
        
        /// <summary>
        /// Get-only: the list instance never changes, only its contents.
        /// </summary>
        [Aggregated]
        [XafDisplayName("Projects")]
        public IList<NPImportAnalysisMemoQDirectRow> NPImportAnalysisMemoQDirectRowCollection { get; }

        public NPImportAnalysisMemoQDirect()
        {
            NPImportAnalysisMemoQDirectRowCollection = new List<NPImportAnalysisMemoQDirectRow>();
        }

        void IXafEntityObject.OnCreated() { }

        void IXafEntityObject.OnLoaded() { }

        void IXafEntityObject.OnSaving() { }

        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
