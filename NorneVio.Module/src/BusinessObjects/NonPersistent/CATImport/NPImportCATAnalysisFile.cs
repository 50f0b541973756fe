/*
 * Backs a dialog where the user chooses a CAT tool and attaches its analysis file.
 * FileAttachmentAttribute names File as the object's attachment property. The constructor creates
 * an empty NPFileData, so File is not null when the dialog opens. The object space is only stored
 * through IObjectSpaceLink.
 */
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent.CATImport
{
    [DomainComponent]
    [XafDisplayName("Import CAT analysis file")]
    [FileAttachmentAttribute("File")]
    public class NPImportCATAnalysisFile : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        [System.ComponentModel.Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public int ID { get; set; }

        IObjectSpace objectSpace;
        
        /// <summary>
        /// Holds which CAT tool the attached file belongs to. Until it is set, it keeps the enum's
        /// zero value.
        /// </summary>
        [XafDisplayName("CAT Tool")]
        public CATTool CATTool { get; set; }

        [XafDisplayName("Please select analysis file")]
        public NPFileData File { get; set; }

        public NPImportCATAnalysisFile()
        {
            // Created up front so the attachment property already holds an object when the view
            // binds to it.
            this.File = new NPFileData();
        }

        void IXafEntityObject.OnCreated() { }

        void IXafEntityObject.OnLoaded() { }

        void IXafEntityObject.OnSaving() { }

        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
