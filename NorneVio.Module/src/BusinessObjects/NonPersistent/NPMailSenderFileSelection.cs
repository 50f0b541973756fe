/*
 * Backs the dialog where a user picks files to attach to an outgoing message. The Files list holds
 * the chosen rows. Choosing a Trados source makes the setter call HelpersFileSender to clear and
 * then attach Trados project files, using TradosProjectFilePath, so that path must be set before
 * the source is picked. RefreshFiles raises a change notice for the whole list so that bound views
 * reload after code edits it.
 */
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.Security;
using DevExpress.Persistent.Base;
using DevExpress.XtraEditors;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent]
    [XafDisplayName("Select files to attach to a message")]
    [VisibleInReports(false), VisibleInDashboards(false)]
    public class NPMailSenderFileSelection : INPMailSenderFileSelection, INotifyPropertyChanged
    {
        /// <summary>
        /// This is the backing field for TradosFileAttachmentsSource; no default is assigned, so it
        /// starts at the enum's zero value.
        /// </summary>
        TradoProjectFileAttachmentSource fTradosFileAttachmentsSource;

        public NPMailSenderFileSelection()
        {
            // Both option checkboxes start visible. These flags are hidden from every view, so
            // only code changes them.
            CheckboxAsInternalAttachmentVisible = true;
            CheckboxExternalAsZipFileVisible = true;
            // Files is created empty here, so callers never find it null.
            Files = new BindingList<NPMailSenderFileSelectionFile>();
        }

        [Browsable(false), Key]
        public int ID { get; set; }
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false), ImmediatePostData]
        public bool CheckboxAsInternalAttachmentVisible { get; set; }
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false), ImmediatePostData]
        public bool CheckboxExternalAsZipFileVisible { get; set; }
        [XafDisplayName("As internal attachment"), ToolTip("If checked, selected files will be attached and saved in the database. Otherwise, they will be attached as links to files on disk.")]
        public bool AsInternalAttachment { get; set; }
        [XafDisplayName("External files as internal zip file")]
        [ToolTip("External files (stored on HDD) will be packed into zip file and attached as internal (stored in database) file to a created message.")]
        public bool ExternalAsZipFile { get; set; }
        [Browsable(false)]
        public string TradosProjectFilePath { get; set; }

        /// <summary>
        /// ImmediatePostData makes XAF send the value as soon as the user changes it, so the setter
        /// runs at once and the open dialog's file list updates.
        /// </summary>
        [XafDisplayName("Source for attachning SDL Trados Studio project files"), ImmediatePostData]
        public TradoProjectFileAttachmentSource TradosFileAttachmentsSource
        {
            get
            {
                return fTradosFileAttachmentsSource;
            }
            set
            {
                // The new value is stored and announced before the helpers are called to clear and
                // then attach, with the enum passed as its int value. Every assignment repeats
                // both calls, even one that does not change the value.
                fTradosFileAttachmentsSource = value;
                OnPropertyChanged("TradosFileAttachmentsSource");
                HelpersFileSender.ClearTradosFiles(this);
                HelpersFileSender.AttachTradosFiles(this, TradosProjectFilePath, (int)value);
            }
        }

        public BindingList<NPMailSenderFileSelectionFile> Files { get; set; }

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
