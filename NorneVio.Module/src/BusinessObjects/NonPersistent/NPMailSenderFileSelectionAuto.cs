/*
 * Holds the settings for files attached automatically to created messages: a list of file types
 * and a list of specific files. The constructor creates both empty, so callers never find them
 * null. It shares INPMailSenderFileSelection with the manual selection class. Code that adds or
 * removes entries calls RefreshFileTypes or RefreshFiles to raise a change notice for the whole
 * collection.
 */
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Reports;
using DevExpress.Persistent.Base;
using System.Collections.Generic;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent]
    [XafDisplayName("Automatically attach the following files to created messages")]
    [VisibleInReports(false), VisibleInDashboards(false)]
    public class NPMailSenderFileSelectionAuto : INPMailSenderFileSelection, INotifyPropertyChanged
    {
        public NPMailSenderFileSelectionAuto()
        {
            Files = new BindingList<NPMailSenderFileSelectionFile>();
            // Filetypes is a List, which raises no change events of its own, unlike the
            // BindingList used for Files; that is why RefreshFileTypes exists.
            Filetypes = new List<FileType>();
        }

        [Browsable(false), Key]
        public int ID { get; set; }
        [XafDisplayName("File types")]
        public List<FileType> Filetypes { get; set; }
        [XafDisplayName("Specified files")]
        public BindingList<NPMailSenderFileSelectionFile> Files { get; set; }
        [Browsable(false)]
        public string TradosProjectFilePath { get; set; }

        public void RefreshFileTypes()
        {
            this.OnPropertyChanged("Filetypes");
        }

        public void RefreshFiles()
        {
            this.OnPropertyChanged("Files");
        }

        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
