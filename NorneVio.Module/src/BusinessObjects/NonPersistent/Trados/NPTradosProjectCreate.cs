/*
 * Holds the form a user fills in to set up a desktop translation project from a folder of files
 * and a project template, bound to an XAF view as a non-persistent object. Most scalar properties
 * store into a backing field and then raise PropertyChanged, so editors bound to them refresh. The
 * collections are created in the constructor, so the view never binds to null. The templates
 * folder is the one value that leaves the object: it is read from application settings at
 * construction and written back whenever it is set to a non-blank value. The language lookup list
 * needs the object space that XAF assigns through IObjectSpaceLink.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Trados
{
    [DomainComponent, XafDisplayName("Trados project creation"), ImageName("logo.trados")]
    public class NPTradosProjectCreate : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        /// <summary>
        /// Assigned by XAF through the IObjectSpaceLink property below and null until then, which
        /// AvailableLanguages depends on.
        /// </summary>
        IObjectSpace objectSpace = null;

        string fName;
        string fDescription;
        DateTime? fTerm;
        Language fLanguageSource;
        string fCustomer;
        bool fOnlyAnalyze;
        string fFolder;
        bool fFolderRecursive;
        string fTemplatesFolder;
        string fProjectTemplate;

        /// <summary>
        /// Every setter stores its field before calling this, so handlers that read the property
        /// see the new value. During construction no handler is attached yet, so the
        /// null-conditional call does nothing.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public NPTradosProjectCreate()
        {
            TranslationMemories = new ObservableCollection<NPTradosProjectCreateTM>();
            Termbases = new BindingList<TranslationTermbase>();
            // Assigning through the setter rather than the field means the value read here is also
            // saved back under the same key whenever it is not blank. The fallback is a
            // project-templates path under the user's Personal folder.
            TemplatesFolder = AppSetting.GetStringValue("TradosTemplatesFolder", System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Studio 2019", "Project Templates"));
            TargetLanguages = new List<object>();
        }

        [Browsable(false), Key]
        public int ID { get; set; }

        [XafDisplayName("Project name")]
        public string Name
        {
            get { return fName; }
            set { fName = value; OnPropertyChanged(nameof(Name)); }
        }

        [XafDisplayName("Project description")]
        public string Description
        {
            get { return fDescription; }
            set { fDescription = value; OnPropertyChanged(nameof(Description)); }
        }

        [XafDisplayName("Due date")]
        public DateTime? Term
        {
            get { return fTerm; }
            set { fTerm = value; OnPropertyChanged(nameof(Term)); }
        }

        [XafDisplayName("Source language")]
        public Language LanguageSource
        {
            get { return fLanguageSource; }
            set { fLanguageSource = value; OnPropertyChanged(nameof(LanguageSource)); }
        }

        /// <summary>
        /// Auto-property without change notification, so replacing the list raises no
        /// PropertyChanged. Its items are typed as object, so consumers have to cast them.
        /// </summary>
        [XafDisplayName("Target languages"), EditorAlias("LanguagePairSelector")]
        public List<object> TargetLanguages { get; set; }

        [XafDisplayName("Customer")]
        public string Customer
        {
            get { return fCustomer; }
            set { fCustomer = value;  OnPropertyChanged(nameof(Customer)); }
        }

        [XafDisplayName("Only generate analysis report and then delete Trados project")]
        public bool OnlyAnalyze
        {
            get { return fOnlyAnalyze; }
            set { fOnlyAnalyze = value; OnPropertyChanged(nameof(OnlyAnalyze)); }
        }

        [XafDisplayName("Folder with files for translation"), EditorAlias("FolderBrowseEditor")]
        public string Folder
        {
            get { return fFolder;  }
            set { fFolder = value; OnPropertyChanged(nameof(Folder)); }
        }

        [XafDisplayName("Include subfolders")]
        public bool FolderRecursive
        {
            get { return fFolderRecursive; }
            set { fFolderRecursive = value; OnPropertyChanged(nameof(FolderRecursive)); }
        }

        [XafDisplayName("Templates folder"), EditorAlias("FolderBrowseEditor")]
        public string TemplatesFolder
        {
            get { return fTemplatesFolder; }
            set 
            { 
                fTemplatesFolder = value;
                OnPropertyChanged(nameof(TemplatesFolder));
                // Only values that pass this check are written to the setting; other values still
                // update the field and notify the view.
                if (!Helpers.Helpers.IsNullOrWhiteSpace(value))
                {
                    AppSetting.SaveStringValue("TradosTemplatesFolder", value);
                }
            }
        }

        [XafDisplayName("Project template"), EditorAlias("TradosTemplateSelector")]
        public string ProjectTemplate
        {
            get { return fProjectTemplate; }
            set { fProjectTemplate = value; OnPropertyChanged(nameof(ProjectTemplate)); }
        }

        [XafDisplayName("Translation memories")]
        public ObservableCollection<NPTradosProjectCreateTM> TranslationMemories { get; set; }
        [XafDisplayName("Termbases")]
        public BindingList<TranslationTermbase> Termbases { get; set; }

        [Browsable(false)]
        public List<Language> AvailableLanguages
        {
            get
            {
                // Queries the object space on every read and returns a new list sorted by name, so
                // the object space has to be assigned before this is read.
                return objectSpace.GetObjects<Language>().OrderBy(x => x.Name).ToList();
            }
        }

		/// <summary>
		/// The XAF lifecycle hooks are left empty; all defaults are set in the constructor instead.
		/// </summary>
		void IXafEntityObject.OnCreated()
        {
        }

        void IXafEntityObject.OnLoaded()
        {
        }

        void IXafEntityObject.OnSaving()
        {
        }

        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
