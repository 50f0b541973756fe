/*
 * Describes one phase of a server project for display, as an in-memory XAF object whose setters
 * raise PropertyChanged so bound views refresh. NPTradosProjectAssign.Phases builds these from the
 * server's phases. It sets ID to a 1-based local position, PhaseId to the server's project phase
 * id, and copies Order, Name and Description.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;


namespace NorneVio.Module.BusinessObjects.NonPersistent.Trados
{
    [DomainComponent]
    [ImageName("logo.groupshare")]
    public class NPTradosPhase : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged 
    {
        private IObjectSpace objectSpace;

        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null) return;
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public NPTradosPhase() {}

        /// <summary>
        /// Local key only. PhaseId carries the server's identifier.
        /// </summary>
        [Browsable(false)]
        [Key]
        public int ID { get; set; }
        
        [Browsable(false)]
        public int PhaseId
        {
            get { return fPhaseId; }
            set { fPhaseId = value; OnPropertyChanged("PhaseId"); }
        }
        private int fPhaseId;
        
        [XafDisplayName("Order")]
        public int Order
        {
            get { return fOrder; }
            set { fOrder = value; OnPropertyChanged("Order"); }
        }
        private int fOrder;
        
        /// <summary>
        /// NPTradosProjectAssign compares this text exactly against "Translation", "Review" and
        /// "Finalization" to choose a working type.
        /// </summary>
        [XafDisplayName("Phase name")]
        public string Name
        {
            get { return fName; }
            set { fName = value; OnPropertyChanged("Name"); }
        }
        private string fName;
        
        [XafDisplayName("Description")]
        public string Description
        {
            get { return fDescription; }
            set { fDescription = value; OnPropertyChanged("Description"); }
        }
        private string fDescription;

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
