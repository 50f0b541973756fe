/*
 * Collects the choices for building work packages from one TranslationProject: the target folder,
 * which resources to include or strip, and the per-file NPTradosStudioCreatePackageItem rows in
 * Files. The constructor gives each instance its own Guid key and an empty Files list, and it
 * switches on the three include flags. A fresh object therefore already asks for termbases, auto
 * suggest dictionaries and main translation memories, while both remove flags start false. Every
 * setter raises PropertyChanged after storing its value, so XAF editors stay in step.
 */
using System;
using System.ComponentModel;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Data;
using DevExpress.XtraReports.UI;
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.ExpressApp;
using DevExpress.Xpo.DB.Helpers;
using NorneVio.Module.BusinessObjects.Doc;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Trados
{
    [DomainComponent]
    [XafDisplayName("Create Trados packages")]
    public class NPTradosStudioCreatePackage : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        /// <summary>
        /// Called by each setter after the field is written. It does nothing when no handler is
        /// attached.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        IObjectSpace objectSpace;

        /// <summary>
        /// Oid is a fresh Guid per instance, so XAF can tell objects apart without the caller
        /// assigning a key. Files starts as an empty list rather than null, so code can add items
        /// straight away.
        /// </summary>
        public NPTradosStudioCreatePackage() : base()
        {
            Oid = Guid.NewGuid();
            Files = new BindingList<NPTradosStudioCreatePackageItem>();
            IncludeTermbases = true;
            IncludeAutoSuggestDictionaries = true;
            IncludeMainTranslationMemories = true;
        }

        [Key]
        [Browsable(false)]
        public Guid Oid { get; set; }

        /// <summary>
        /// Not copied to the TranslationProject of the items in Files. Nothing here links the two
        /// values.
        /// </summary>
        private TranslationProject fTranslationProject;
        [XafDisplayName("Translation project")]
        public TranslationProject TranslationProject
        {
            get { return fTranslationProject; }
            set
            {
                fTranslationProject = value;
                OnPropertyChanged("TranslationProject");
            }
        }

        /// <summary>
        /// Edited through whatever editor is registered under the FolderBrowseEditor alias. The
        /// string is stored as entered, with no check that the folder exists.
        /// </summary>
        private string fPackageFolder;
        [XafDisplayName("Package folder")]
        [EditorAlias("FolderBrowseEditor")]
        public string PackageFolder
        {
            get { return fPackageFolder; }
            set
            {
                fPackageFolder = value;
                OnPropertyChanged("PackageFolder");
            }
        }

        private bool fIncludeAutoSuggestDictionaries;
        [XafDisplayName("Include Auto suggest dictionaries")]
        public bool IncludeAutoSuggestDictionaries
        {
            get { return fIncludeAutoSuggestDictionaries; }
            set
            {
                fIncludeAutoSuggestDictionaries = value;
                OnPropertyChanged("IncludeAutoSuggestDictionaries");
            }
        }

        private bool fIncludeMainTranslationMemories;
        [XafDisplayName("Include main translation memories")]
        public bool IncludeMainTranslationMemories
        {
            get { return fIncludeMainTranslationMemories; }
            set
            {
                fIncludeMainTranslationMemories = value;
                OnPropertyChanged("IncludeMainTranslationMemories");
            }
        }

        /// <summary>
        /// Starts false, because the constructor does not set it.
        /// </summary>
        private bool fRemoveServerBasedTranslationMemories;
        [XafDisplayName("Remove server based translation memories")]
        public bool RemoveServerBasedTranslationMemories
        {
            get { return fRemoveServerBasedTranslationMemories; }
            set
            {
                fRemoveServerBasedTranslationMemories = value;
                OnPropertyChanged("RemoveServerBasedTranslationMemories");
            }
        }

        private bool fIncludeTermbases;
        [XafDisplayName("Include termbases")]
        public bool IncludeTermbases
        {
            get { return fIncludeTermbases; }
            set
            {
                fIncludeTermbases = value;
                OnPropertyChanged("IncludeTermbases");
            }
        }

        /// <summary>
        /// Also starts false; the constructor switches on only the three include flags.
        /// </summary>
        private bool fRemoveAutomatedTranslationProviders;
        [XafDisplayName("Remove automated translation providers")]
        public bool RemoveAutomatedTranslationProviders
        {
            get { return fRemoveAutomatedTranslationProviders; }
            set
            {
                fRemoveAutomatedTranslationProviders = value;
                OnPropertyChanged("RemoveAutomatedTranslationProviders");
            }
        }

        /// <summary>
        /// Replacing the whole list raises no PropertyChanged. Adding or removing items is reported
        /// by BindingList's own ListChanged event instead.
        /// </summary>
        public BindingList<NPTradosStudioCreatePackageItem> Files { get; set; }

        void IXafEntityObject.OnCreated()
        {
        }

        void IXafEntityObject.OnLoaded()
        {
        }

        void IXafEntityObject.OnSaving()
        {
        }

        IObjectSpace IObjectSpaceLink.ObjectSpace { get { return objectSpace; } set { objectSpace = value; } }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
