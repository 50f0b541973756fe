/*
 * Parameter form for changing several projects at once. For each field there is an Active flag and
 * a value: status, project, work field, language, delivery date, deadline, job name, PO number and
 * notes. Every flag and value setter stores into a private field and raises PropertyChanged with
 * the property's own name, so bound editors refresh. The flags carry ImmediatePostData, which
 * posts a toggle to the object right away instead of waiting for the view to save. A caller reads
 * each flag to decide whether to apply the matching value, and both halves live only in this
 * object.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Doc;
using System.ComponentModel;
using NorneVio.Module.BusinessObjects.Enums;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DevExpress.ExpressApp.DC.DomainComponent]
    [DevExpress.ExpressApp.DC.XafDisplayName("Batch change parameters")]
    public class BatchChangeParameters : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        IObjectSpace objectSpace;

        #region OnPropertyChanged event

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary> This member overrides Object.OnPropertyChanged.</summary>
        /// <param name="propertyName">The name of the property that has been changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Activators

        /// <summary>
        /// Start of the Active flags. Each one is false on a new object, so every field starts out
        /// switched off.
        /// </summary>
        private bool fActiveStatus;
        /// <summary>
        /// ImmediatePostData sends the checkbox change to this object as soon as it is toggled, so
        /// rules or appearance tied to ActiveStatus can react at once.
        /// </summary>
        [XafDisplayName("Status"), ImmediatePostData()]
        public bool ActiveStatus
        {
            get { return fActiveStatus; }
            // The string passed to OnPropertyChanged must match the property name exactly, because
            // listeners match on that name. Rename both together.
            set { fActiveStatus = value; OnPropertyChanged("ActiveStatus"); }
        }

        private bool fActiveProject;
        [XafDisplayName("Project"), ImmediatePostData()]
        public bool ActiveProject
        {
            get { return fActiveProject; }
            set { fActiveProject = value; OnPropertyChanged("ActiveProject"); }
        }

        private bool fActiveWorkField;
        [XafDisplayName("Work field"), ImmediatePostData()]
        public bool ActiveWorkField
        {
            get { return fActiveWorkField; }
            set { fActiveWorkField = value; OnPropertyChanged("ActiveWorkField"); }
        }

        private bool fActiveLanguage;
        [XafDisplayName("Language"), ImmediatePostData()]
        public bool ActiveLanguage
        {
            get { return fActiveLanguage; }
            set { fActiveLanguage = value; OnPropertyChanged("ActiveLanguage"); }
        }

        private bool fActiveDeliveryDate;
        [XafDisplayName("Date of delivery"), ImmediatePostData()]
        public bool ActiveDeliveryDate
        {
            get { return fActiveDeliveryDate; }
            set { fActiveDeliveryDate = value; OnPropertyChanged("ActiveDeliveryDate"); }
        }

        private bool fActiveDeadline;
        [XafDisplayName("Deadline"), ImmediatePostData()]
        public bool ActiveDeadline
        {
            get { return fActiveDeadline; }
            set { fActiveDeadline = value; OnPropertyChanged("ActiveDeadline"); }
        }

        private bool fActiveJobName;
        [XafDisplayName("Job name"), ImmediatePostData()]
        public bool ActiveJobName
        {
            get { return fActiveJobName; }
            set { fActiveJobName = value; OnPropertyChanged("ActiveJobName"); }
        }

        private bool fActivePO;
        [XafDisplayName("PO Number"), ImmediatePostData()]
        public bool ActivePO
        {
            get { return fActivePO; }
            set { fActivePO = value; OnPropertyChanged("ActivePO"); }
        }

        private bool fActiveNotes;
        [XafDisplayName("Notes"), ImmediatePostData()]
        public bool ActiveNotes
        {
            get { return fActiveNotes; }
            set { fActiveNotes = value; OnPropertyChanged("ActiveNotes"); }
        }
        #endregion

        #region Fields

        /// <summary>
        /// Start of the values, which pair with the flags by display name: "Status" with
        /// ActiveStatus, "Work field" with ActiveWorkField, and so on.
        /// </summary>
        private ProjectStatus fStatus;
        [XafDisplayName("Status")]
        public ProjectStatus Status
        {
            get { return fStatus; }
            set { fStatus = value; OnPropertyChanged("Status"); }
        }

        private WorkingField fWorkField;
        [XafDisplayName("Work field")]
        public WorkingField WorkField
        {
            get { return fWorkField; }
            set { fWorkField = value; OnPropertyChanged("WorkField"); }
        }

        /// <summary>
        /// Unlike the other values, this is a reference to a project object, not a simple value.
        /// </summary>
        private TranslationProject fProject;
        [XafDisplayName("Project")]
        public TranslationProject Project
        {
            get { return fProject; }
            set { fProject = value; OnPropertyChanged("Project"); }
        }

        private LanguageCombination fLanguage;
        [XafDisplayName("Language")]
        public LanguageCombination Language
        {
            get { return fLanguage; }
            set { fLanguage = value; OnPropertyChanged("Language"); }
        }

        /// <summary>
        /// Deadline and DeliveryDate are nullable. A flag can be on while its date is null, so a
        /// consumer receives null as the value to apply.
        /// </summary>
        private DateTime? fDeadline;
        [XafDisplayName("Deadline")]
        public DateTime? Deadline
        {
            get { return fDeadline; }
            set { fDeadline = value; OnPropertyChanged("Deadline"); }
        }

        private DateTime? fDeliveryDate;
        [XafDisplayName("Date of delivery")]
        public DateTime? DeliveryDate
        {
            get { return fDeliveryDate; }
            set { fDeliveryDate = value; OnPropertyChanged("DeliveryDate"); }
        }

        /// <summary>
        /// JobName, PO and Notes can be null or empty even while their flags are on. Nothing in
        /// this class validates them.
        /// </summary>
        private string fJobName;
        [XafDisplayName("Job name")]
        public string JobName
        {
            get { return fJobName; }
            set { fJobName = value; OnPropertyChanged("JobName"); }
        }

        private string fPO;
        [XafDisplayName("PO Number")]
        public string PO
        {
            get { return fPO; }
            set { fPO = value; OnPropertyChanged("PO"); }
        }

        private string fNotes;
        [XafDisplayName("Notes")]
        public string Notes
        {
            get { return fNotes; }
            set { fNotes = value; OnPropertyChanged("Notes"); }
        }
        #endregion

        /// <summary>
        /// No defaults are set. All flags start false and all values start null or at the default
        /// of their type.
        /// </summary>
        public BatchChangeParameters()
        {
        }

        #region IXafEntityObject
        /// <summary>
        /// The IXafEntityObject hooks are empty, so creating, loading and saving leave the fields
        /// untouched.
        /// </summary>
        public void OnCreated()
        {
        }

        public void OnLoaded()
        {
        }

        public void OnSaving()
        {
        }
        #endregion

        #region ObjectSpace

        /// <summary>
        /// XAF assigns the object space through this link. The class itself never reads
        /// objectSpace.
        /// </summary>
        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }
        #endregion
    }
}
