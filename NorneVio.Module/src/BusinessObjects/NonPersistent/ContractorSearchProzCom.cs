/*
 * Holds the criteria a user fills in to search for contractors: language pair, native language,
 * service, maximum language priority, a specific and a general discipline, and membership and
 * certification flags. Every setter stores its value in a backing field and raises PropertyChanged
 * with the property name, so a bound detail view refreshes after each edit. XAF sets the int key
 * and the object space link. The object carries no search logic of its own.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Data;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent]
    [XafDisplayName("Search contractors on ProZ.com")]
    public class ContractorSearchProzCom : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        /// <summary>
        /// Assigned by XAF through the explicit IObjectSpaceLink property below.
        /// </summary>
        private IObjectSpace objectSpace;
        /// <summary>
        /// Guarded by a null check because a criteria object has no subscribers until a view binds
        /// to it.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public ContractorSearchProzCom() : base()
        {
        }
        /// <summary>
        /// A hidden int key. A new instance holds 0 until some code assigns a value.
        /// </summary>
        [Browsable(false)]
        [Key()]
        public int ID { get; set; }

        /// <summary>
        /// References to LanguageCombination and Language records, so these criteria are picked
        /// from stored data rather than typed as free text. Both are null until chosen.
        /// </summary>
        BusinessObjects.Spr.LanguageCombination fLanguagePair;
        [XafDisplayName("Language pair")]
        public BusinessObjects.Spr.LanguageCombination LanguagePair
        {
            get { return fLanguagePair; }
            set
            {
                fLanguagePair = value;
                OnPropertyChanged("LanguagePair");
            }
        }

        BusinessObjects.Spr.Language fNativeLanguage;
        [XafDisplayName("Native language")]
        public BusinessObjects.Spr.Language NativeLanguage
        {
            get { return fNativeLanguage; }
            set
            {
                fNativeLanguage = value;
                OnPropertyChanged("NativeLanguage");
            }
        }

        /// <summary>
        /// Service starts at the default value of its type until the user picks one.
        /// </summary>
        ProzLanguageService fService;
        [XafDisplayName("Service")]
        public ProzLanguageService Service
        {
            get { return fService; }
            set
            {
                fService = value;
                OnPropertyChanged("Service");
            }
        }

        /// <summary>
        /// Starts at 0, the int default, on a new instance.
        /// </summary>
        int fMaxLanguagePriority;

        [XafDisplayName("Max language priority")]
        public int MaxLanguagePriority
        {
            get { return fMaxLanguagePriority; }
            set
            {
                fMaxLanguagePriority = value;
                OnPropertyChanged("MaxLanguagePriority");
            }
        }

        /// <summary>
        /// The specific and general disciplines are two independent fields of the same type, and
        /// each raises its own change notification.
        /// </summary>
        ProzDiscipline fDisciplineSpecific;

        [XafDisplayName("Specific discipline")]
        public ProzDiscipline DisciplineSpecific
        {
            get { return fDisciplineSpecific; }
            set
            {
                fDisciplineSpecific = value;
                OnPropertyChanged("DisciplineSpecific");
            }
        }

        ProzDiscipline fDisciplineGeneral;

        [XafDisplayName("General discipline")]
        public ProzDiscipline DisciplineGeneral
        {
            get { return fDisciplineGeneral; }
            set
            {
                fDisciplineGeneral = value;
                OnPropertyChanged("DisciplineGeneral");
            }
        }

        /// <summary>
        /// IsMember and MemberCertified are separate flags, both false on a new instance. Nothing
        /// in this class makes one depend on the other.
        /// </summary>
        bool fIsMember;
        [XafDisplayName("Is member")]
        public bool IsMember
        {
            get { return fIsMember; }
            set
            {
                fIsMember = value;
                OnPropertyChanged("IsMember");
            }
        }

        bool fMemberCertified;
        [XafDisplayName("Certified PRO status")]
        public bool MemberCertified
        {
            get { return fMemberCertified; }
            set
            {
                fMemberCertified = value;
                OnPropertyChanged("MemberCertified");
            }
        }

        #region XafEntityObject Members
        /// <summary>
        /// The lifecycle hooks are empty, so creating, loading or saving the criteria changes
        /// nothing.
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
        #endregion
        #region IObjectSpaceLink Members
        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }
        #endregion

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
