/*
 * Collects what a user hands over when delivering a task: up to five files, each with a FileType,
 * free-text notes, and a checklist of DocumentChecklistItem entries. The constructor sets
 * FileCount to 1 and creates an empty checklist, so a new object never has a null ChecklistItems.
 * FileCount is the only property that raises PropertyChanged; the file slots, types and notes are
 * auto-properties.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using System.ComponentModel;
using System.Threading.Tasks;

using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Doc;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent]
    [ImageName("other.delivery")]
    [XafDisplayName("Task delivery")]
    public class NPAssignmentDelivery : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        private IObjectSpace objectSpace;
        private int fFileCount;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Runs for every instance, including those built with new, whereas OnCreated is empty
        /// here.
        /// </summary>
        public NPAssignmentDelivery() : base()
        {
            // Goes through the property setter, which raises PropertyChanged. During construction
            // there are no subscribers yet, so the null check in OnPropertyChanged skips the
            // event.
            FileCount = 1;
            // BindingList raises ListChanged on add and remove, so a bound checklist grid updates
            // as items change.
            ChecklistItems = new BindingList<DocumentChecklistItem>();
        }

        // System properties
        [Key][Browsable(false)]
        public int ID { get; set; }

        // Helper properties

        [VisibleInDetailView(false)]
        public int FileCount
        {
            get { return fFileCount; }
            set
            {
                fFileCount = value;
                OnPropertyChanged("FileCount");
            }
        }
        
        // Main properties

        [XafDisplayName("File 1")]
        public NPFileData File1 { get; set; }
        /// <summary>
        /// ImmediatePostData posts a chosen file type at once, so the view can react before the
        /// user leaves the field. All five type fields carry this attribute.
        /// </summary>
        [XafDisplayName("File 1 type")]
        [ImmediatePostData]
        public FileType FileType1 { get; set; }
        [XafDisplayName("File 2")]
        public NPFileData File2 { get; set; }
        [XafDisplayName("File 2 type")]
        [ImmediatePostData]
        public FileType FileType2 { get; set; }
        [XafDisplayName("File 3")]
        public NPFileData File3 { get; set; }
        [XafDisplayName("File 3 type")]
        [ImmediatePostData]
        public FileType FileType3 { get; set; }
        [XafDisplayName("File 4")]
        public NPFileData File4 { get; set; }
        [XafDisplayName("File 4 type")]
        [ImmediatePostData]
        public FileType FileType4 { get; set; }
        [XafDisplayName("File 5")]
        public NPFileData File5 { get; set; }
        [XafDisplayName("File 5 type")]
        [ImmediatePostData]
        public FileType FileType5 { get; set; }
        /// <summary>
        /// FieldSize(500) caps the editor input at 500 characters.
        /// </summary>
        [FieldSize(500)]
        public string Notes { get; set; }
        [XafDisplayName("Checklist")]
        public BindingList<DocumentChecklistItem> ChecklistItems { get; set; }

        #region XafEntityObject Members

        void IXafEntityObject.OnCreated()
        { }
        void IXafEntityObject.OnLoaded()
        { }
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
