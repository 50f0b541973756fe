/*
 * Describes one file inside a package: its identity and path, its source and target languages held
 * both as code strings and as Language entities, and its volume, task, comment, term, assignment
 * and contractor. AvailableContractors feeds the Contractor lookup. It reads the two language
 * entities, finds the matching LanguageCombination and returns the contractors linked to it, so
 * the languages must be set before a contractor can be chosen. Properties marked JsonIgnore are
 * left out when Newtonsoft.Json serializes an item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Data;
using DevExpress.XtraReports.UI;
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.ExpressApp;
using System.IO;
using DevExpress.Xpo.DB.Helpers;
using Newtonsoft.Json;
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.DataProcessing;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Trados
{
    [DomainComponent]
    [XafDisplayName("Package file")]
    public class NPTradosStudioCreatePackageItem : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        IObjectSpace objectSpace;

        /// <summary>
        /// Integer key that nothing here assigns. Each item in a Files list needs its own value,
        /// because an unset Id is 0 for all of them.
        /// </summary>
        [Key]
        [Browsable(false)]
        public int Id { get; set; }

        /// <summary>
        /// Hidden from the UI. The TranslationAssignment lookup draws its choices from this
        /// project's TranslationAssignmentCollection.
        /// </summary>
        private TranslationProject fTranslationProject;
        [Browsable(false)]
        public TranslationProject TranslationProject
        {
            get { return fTranslationProject; }
            set
            {
                fTranslationProject = value;
                OnPropertyChanged("TranslationProject");
            }
        }

        private Guid fFileId;
        [Browsable(false)]
        public Guid FileId
        {
            get { return fFileId; }
            set
            {
                fFileId = value;
                OnPropertyChanged("FileId");
            }
        }

        private string fFileName;
        [XafDisplayName("File name")]
        public string FileName
        {
            get { return fFileName; }
            set
            {
                fFileName = value;
                OnPropertyChanged("FileName");
            }
        }

        private string fFilePath;
        [XafDisplayName("File path")]
        public string FilePath
        {
            get { return fFilePath; }
            set
            {
                fFilePath = value;
                OnPropertyChanged("FilePath");
            }
        }

        /// <summary>
        /// The code string and SourceLanguageEntity are separate fields that nothing here keeps in
        /// step. Whoever fills the item sets both, and only the entity is used to find contractors.
        /// </summary>
        private string fSourceLanguage;
        [XafDisplayName("Source language code")]
        public string SourceLanguage
        {
            get { return fSourceLanguage; }
            set
            {
                fSourceLanguage = value;
                OnPropertyChanged("SourceLanguage");
            }
        }

        /// <summary>
        /// Skipped by Newtonsoft.Json, so a serialized item keeps the SourceLanguage code but not
        /// this entity.
        /// </summary>
        private Language fSourceLanguageEntity;
        [XafDisplayName("Source language")]
        [JsonIgnore]
        public Language SourceLanguageEntity
        {
            get { return fSourceLanguageEntity; }
            set
            {
                fSourceLanguageEntity = value;
                OnPropertyChanged("SourceLanguageEntity");
            }
        }

        private string fTargetLanguage;
        [XafDisplayName("Target language code")]
        public string TargetLanguage
        {
            get { return fTargetLanguage; }
            set
            {
                fTargetLanguage = value;
                OnPropertyChanged("TargetLanguage");
            }
        }

        private Language fTargetLanguageEntity;
        [XafDisplayName("Target language")]
        [JsonIgnore]
        public Language TargetLanguageEntity
        {
            get { return fTargetLanguageEntity; }
            set
            {
                fTargetLanguageEntity = value;
                OnPropertyChanged("TargetLanguageEntity");
            }
        }

        private int fVolume;
        [XafDisplayName("Total volume")]
        public int Volume
        {
            get { return fVolume; }
            set
            {
                fVolume = value;
                OnPropertyChanged("Volume");
            }
        }

        /// <summary>
        /// Excluded from JSON, as are Term, TranslationAssignment and Contractor.
        /// </summary>
        private TradosTaskType fTask;
        [XafDisplayName("Assigned task")]
        [JsonIgnore]
        public TradosTaskType Task
        {
            get { return fTask; }
            set
            {
                fTask = value;
                OnPropertyChanged("Task");
            }
        }

        private string fComment;
        [XafDisplayName("Comment")]
        public string Comment
        {
            get { return fComment; }
            set
            {
                fComment = value;
                OnPropertyChanged("Comment");
            }
        }

        /// <summary>
        /// Not nullable, so an item whose term was never set holds DateTime.MinValue.
        /// </summary>
        private DateTime fTerm;
        [XafDisplayName("Term")]
        [JsonIgnore]
        public DateTime Term
        {
            get { return fTerm; }
            set
            {
                fTerm = value;
                OnPropertyChanged("Term");
            }
        }

        /// <summary>
        /// When TranslationProject is set, the lookup lists the assignments in its
        /// TranslationAssignmentCollection.
        /// </summary>
        private TranslationAssignment fTranslationAssignment;
        [XafDisplayName("Translation assignment")]
        [ToolTip("Leave empty to automatically create a new assignment")]
        [DataSourceProperty("TranslationProject.TranslationAssignmentCollection")]
        [JsonIgnore]
        public TranslationAssignment TranslationAssignment
        {
            get { return fTranslationAssignment; }
            set
            {
                fTranslationAssignment = value;
                OnPropertyChanged("TranslationAssignment");
            }
        }

        /// <summary>
        /// Choices come from AvailableContractors, which depends on the two language entities.
        /// Nothing here clears a chosen contractor when those languages change.
        /// </summary>
        private Contractor fContractor;
        [XafDisplayName("Contractor")]
        [DataSourceProperty("AvailableContractors")]
        [JsonIgnore]
        public Contractor Contractor
        {
            get { return fContractor; }
            set
            {
                fContractor = value;
                OnPropertyChanged("Contractor");
            }
        }

        /// <summary>
        /// Rebuilt as a new list on every read. It first finds the LanguageCombination whose target
        /// and source equal TargetLanguageEntity and SourceLanguageEntity. A null entity matches
        /// only a combination whose matching side is also null, and with no match the list is
        /// returned empty.
        /// </summary>
        public BindingList<Contractor> AvailableContractors
        {
            get
            {
                BindingList<Contractor> contractors = new BindingList<Contractor>();

                // Reads through objectSpace, so the object space must be linked before this
                // property is read, or the call throws NullReferenceException. GetObjects returns
                // every LanguageCombination, and FirstOrDefault filters them in memory, taking the
                // first match.
                var languagePair = objectSpace.GetObjects<LanguageCombination>().FirstOrDefault(x => x.LanguageTarget == TargetLanguageEntity && x.LanguageSource == SourceLanguageEntity);
                if (languagePair != null)
                {
                    // Keeps ContractorLanguage rows whose Language is the found pair and whose
                    // Contractor is set, removes repeats, and sorts by FullName. Example: rows (A,
                    // pair), (A, pair), (B, pair) and (C, other pair) give [A, B] when A's
                    // FullName sorts before B's.
                    var items = objectSpace.GetObjects<ContractorLanguage>().Where(x => x.Contractor != null && x.Language == languagePair).Select(x => x.Contractor).Distinct().OrderBy(x => x.FullName).ToList();
                    if (items.Any())
                    {
                        contractors.AddRange(items);
                    }
                }

                return contractors;
            }
        }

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
