/*
 * Holds one server project for list and detail views, in memory only. It carries the project's
 * identifier as a string, its name, its creation and due dates, its customer, its source and
 * target languages and its description. Each setter stores the value and then raises
 * PropertyChanged with the matching property name, so a bound editor shows the change. When
 * nothing is subscribed, no event is raised. ID is a separate hidden key for XAF and is
 * independent of ProjectId. The IXafEntityObject hooks do nothing, and the linked object space is
 * only stored.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;


namespace NorneVio.Module.BusinessObjects.NonPersistent.Trados
{
    
    [DomainComponent]
    [ImageName("logo.groupshare")]
    [XafDisplayName("Project")]
    public class NPTradosProject : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged 
    {
        private IObjectSpace objectSpace;

        /// <summary>
        /// The early return avoids invoking a null event when the object is not bound to any view.
        /// </summary>
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null) return;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public NPTradosProject() {}

        /// <summary>
        /// Hidden XAF key. Nothing here sets it, so it stays 0 unless the creator assigns it.
        /// </summary>
        [Browsable(false)]
        [Key]
        public int ID { get; set; }
        
        /// <summary>
        /// The server's project identifier, kept as text and shown in views under "Id".
        /// </summary>
        [XafDisplayName("Id")]
        public string ProjectId
        {
            get { return fProjectId; }
            set { fProjectId = value; OnPropertyChanged("ProjectId"); }
        }
        private string fProjectId;
        
        [XafDisplayName("Project name")]
        public string Name
        {
            get { return fName; }
            set { fName = value; OnPropertyChanged("Name"); }
        }
        private string fName;
        
        /// <summary>
        /// Nullable, so a project without a known date shows an empty cell rather than a default
        /// date.
        /// </summary>
        [XafDisplayName("Date")]
        public DateTime? CreatedAt
        {
            get { return fCreatedAt; }
            set { fCreatedAt = value; OnPropertyChanged("CreatedAt"); }
        }
        private DateTime? fCreatedAt;
        
        /// <summary>
        /// Nullable for the same reason: a project with no deadline keeps null.
        /// </summary>
        [XafDisplayName("Deadline")]
        public DateTime? DueDate
        {
            get { return fDueDate; }
            set { fDueDate = value; OnPropertyChanged("DueDate"); }
        }
        private DateTime? fDueDate;
        
        [XafDisplayName("Customer")]
        public string CustomerName
        {
            get { return fCustomerName; }
            set { fCustomerName = value; OnPropertyChanged("CustomerName"); }
        }
        private string fCustomerName;
        
        [XafDisplayName("Source language")]
        public string SourceLanguage
        {
            get { return fSourceLanguage; }
            set { fSourceLanguage = value; OnPropertyChanged("SourceLanguage"); }
        }
        private string fSourceLanguage;
        
        [XafDisplayName("Target language")]
        public string TargetLanguage
        {
            get { return fTargetLanguage; }
            set { fTargetLanguage = value; OnPropertyChanged("TargetLanguage"); }
        }
        private string fTargetLanguage;
        
        [XafDisplayName("Project description")]
        public string ProjectDescription
        {
            get { return fProjectDescription; }
            set { fProjectDescription = value; OnPropertyChanged("ProjectDescription"); }
        }
        private string fProjectDescription;

        void IXafEntityObject.OnCreated()
        {
            // nothing
        }
        void IXafEntityObject.OnLoaded()
        {
            // nothing
        }
        void IXafEntityObject.OnSaving()
        {
            // nothing
        }
        /// <summary>
        /// Stored for XAF. No member of this class reads it.
        /// </summary>
        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
