/*
 * Backs a general file-selection dialog. It holds one NPFileData attachment, which
 * FileAttachmentAttribute marks as the file. The attachment is created empty in the constructor,
 * so File is not null when the dialog opens. Unlike the CAT analysis file dialog, it asks for no
 * tool choice.
 */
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
    [XafDisplayName("Import file")]
    [FileAttachmentAttribute("File")]
    public class NPImportFile : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        [System.ComponentModel.Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public int ID { get; set; }

        /// <summary>
        /// Stored and returned only through IObjectSpaceLink.
        /// </summary>
        IObjectSpace objectSpace;
        
        [XafDisplayName("Please select a file")]
        public NPFileData File { get; set; }

        public NPImportFile()
        {
            // Without this, File would start as null.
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
