/*
 * Wraps a stored file from FileAttachmentBase with a date, a file type, cloud-storage fields and
 * links to customers, contractors, jobs, assignments, projects, quotes, invoices and mail
 * messages. The constructor and the object's own Changed handler subscribe to the current File's
 * Changed event. When that file's name is set, an .sdlppx or .sdlrpx extension picks a predefined
 * FileType. Deleting an attachment clears the invoice and quote references to it and deletes the
 * stored file as well. FileName, Icon and AttachedTo are computed for display from the cloud
 * fields and the link collections.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;

namespace NorneVio.Module.BusinessObjects.Other
{
    /// <summary>
    /// With deferred deletion off, a deleted attachment is removed outright rather than only marked
    /// as deleted.
    /// </summary>
    [ImageName("BO_FileAttachment")]
    [XafDisplayName("File attachment")]
    [DeferredDeletion(false)]
    public class InternalFileAttachment : FileAttachmentBase
    {
        /// <summary>
        /// Hooks a File that is already set, and also subscribes to this object's own changes so
        /// that a File assigned later gets hooked too.
        /// </summary>
        public InternalFileAttachment(Session session) : base(session)
        {
            if (File != null)
            {
                File.Changed += File_Changed;
            }

            this.Changed += InternalFileAttachment_Changed;
        }

        /// <summary>
        /// Each non-null File set through SetPropertyValue gets File_Changed attached, so type
        /// detection follows whichever file is current.
        /// </summary>
        private void InternalFileAttachment_Changed(object sender, ObjectChangeEventArgs e)
        {
            if (e.PropertyName == "File" && e.Reason == ObjectChangeReason.SetPropertyValue && File != null)
            {
                File.Changed += File_Changed;
            }
        }

        /// <summary>
        /// Uses Contains, not an extension match, and tests .sdlppx first. Example: "de-DE.sdlrpx"
        /// contains no ".sdlppx", so the second branch applies and FileType becomes the
        /// translated-file type. Any other name, or a predefined type that is missing, leaves
        /// FileType as it was.
        /// </summary>
        void File_Changed(object sender, ObjectChangeEventArgs e)
        {
            if (e.PropertyName == "FileName" && e.Reason == ObjectChangeReason.SetPropertyValue &&
                File != null && File.FileName != null)
            {
                if (File.FileName.Contains(".sdlppx"))
                {
                    // QueryInTransaction also finds FileType objects that exist only in this
                    // session and have not been saved yet.
                    var fileType = Session.QueryInTransaction<FileType>().FirstOrDefault(x =>
                        x.Id == PredefinedData.IdFileTypeTranslatableFile);
                    if (fileType != null)
                    {
                        FileType = fileType;
                    }
                }
                else if (File.FileName.Contains(".sdlrpx"))
                {
                    var fileType = Session.QueryInTransaction<FileType>().FirstOrDefault(x =>
                        x.Id == PredefinedData.IdFileTypeTranslatedFile);
                    if (fileType != null)
                    {
                        FileType = fileType;
                    }
                }
            }
        }

        /// <summary>
        /// AfterConstruction runs only for newly created objects, so loaded attachments keep their
        /// stored Date.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Date = DateTime.Now;
        }

        /// <summary>
        /// The ToList copies let the loops clear InvoiceFile without walking a collection that the
        /// change itself may alter. Quotes are found by querying on QuoteFile, because
        /// QuoteCollection is a separate association and does not hold that reference. The stored
        /// file goes last, together with the attachment.
        /// </summary>
        protected override void OnDeleting()
        {
            base.OnDeleting();

            foreach (var invoice in InvoiceCollection.ToList())
            {
                invoice.InvoiceFile = null;
            }

            foreach (var invoice in InvoiceInCollection.ToList())
            {
                invoice.InvoiceFile = null;
            }

            foreach (var quote in Session.Query<Quote>().Where(x => x.QuoteFile != null && x.QuoteFile.Oid == Oid))
            {
                quote.QuoteFile = null;
            }

            Session.Delete(File);        
        }

        private DateTime fDate;

        [XafDisplayName("Date")]
        public DateTime Date
        {
            get { return fDate; }
            set { SetPropertyValue("Date", ref fDate, value); }
        }

        private FileType fFileType;

        [Association]
        [XafDisplayName("File type")]
        public FileType FileType
        {
            get { return fFileType; }
            set { SetPropertyValue("FileType", ref fFileType, value); }
        }

        /// <summary>
        /// Hidden from views; when it is not blank, Icon reads File.FileName as a marker naming the
        /// cloud service.
        /// </summary>
        private string fDropboxId;

        [Browsable(false)]
        public string DropboxId
        {
            get { return fDropboxId; }
            set { SetPropertyValue("DropboxId", ref fDropboxId, value); }
        }

        /// <summary>
        /// Hidden everywhere, but FileName shows it in place of the stored file's name.
        /// </summary>
        private string fDropboxFileName;

        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInDashboards(false)]
        [VisibleInReports(false)]
        public string DropboxFileName
        {
            get { return fDropboxFileName; }
            set { SetPropertyValue("DropboxFileName", ref fDropboxFileName, value); }
        }

        private string fDropboxFilePath;

        [Browsable(false)]
        public string DropboxFilePath
        {
            get { return fDropboxFilePath; }
            set { SetPropertyValue("DropboxFilePath", ref fDropboxFilePath, value); }
        }

        /// <summary>
        /// Prefers the cloud name, then File.FileName (which may itself be null), then an empty
        /// string. Example: DropboxFileName "spec.docx" with File named "dropbox" gives
        /// "spec.docx".
        /// </summary>
        [XafDisplayName("File name")]
        public string FileName
        {
            get
            {
                if (!Helpers.Helpers.IsNullOrWhiteSpace(DropboxFileName))
                {
                    return DropboxFileName;
                }

                if (File != null)
                {
                    return File.FileName;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// When DropboxId is non-blank, File.FileName must equal exactly "dropbox", "onedrive" or
        /// "googledrive" to choose that service's logo. Case matters in these checks. Any other
        /// name, or a blank DropboxId, gives the generic attachment image.
        /// </summary>
        [XafDisplayName("Icon")]
        public Image Icon
        {
            get
            {
                if (!Helpers.Helpers.IsNullOrWhiteSpace(DropboxId))
                {
                    if (File?.FileName == "dropbox")
                    {
                        return ImageLoader.Instance.GetImageInfo("other.dropbox").Image;
                    }
                } 
                
                if (!Helpers.Helpers.IsNullOrWhiteSpace(DropboxId))
                {
                    if (File?.FileName == "onedrive")
                    {
                        return ImageLoader.Instance.GetImageInfo("logo.onedrive").Image;
                    }
                }

                if (!Helpers.Helpers.IsNullOrWhiteSpace(DropboxId))
                {
                    if (File?.FileName == "googledrive")
                    {
                        return ImageLoader.Instance.GetImageInfo("logo.googledrive").Image;
                    }
                }

                return ImageLoader.Instance.GetImageInfo("BO_FileAttachment").Image;
            }
        }

        #region Referencess

        /// <summary>
        /// The named associations must carry the same name on the other class for the two ends to
        /// pair.
        /// </summary>
        [XafDisplayName("Assignments")]
        [Association("Attachments-Assignments")]
        public XPCollection<TranslationAssignment> TranslationAssignmentCollection
        {
            get { return GetCollection<TranslationAssignment>("TranslationAssignmentCollection"); }
        }

        [XafDisplayName("Contractors")]
        [Association("Attachments-Contractors")]
        public XPCollection<Contractor> ContractorCollection
        {
            get { return GetCollection<Contractor>("ContractorCollection"); }
        }

        [XafDisplayName("Customers")]
        [Association("Attachments-Customers")]
        public XPCollection<Customer> CustomerCollection
        {
            get { return GetCollection<Customer>("CustomerCollection"); }
        }

        [XafDisplayName("Jobs")]
        [Association("Attachments-Jobs")]
        public XPCollection<TranslationJob> TranslationJobCollection
        {
            get { return GetCollection<TranslationJob>("TranslationJobCollection"); }
        }

        [XafDisplayName("Projects")]
        [Association("Attachments-Projects")]
        public XPCollection<TranslationProject> TranslationProjectCollection
        {
            get { return GetCollection<TranslationProject>("TranslationProjectCollection"); }
        }

        [XafDisplayName("Quotes")]
        [Association("Attachments-Quotes")]
        public XPCollection<Quote> QuoteCollection
        {
            get { return GetCollection<Quote>("QuoteCollection"); }
        }

        [XafDisplayName("Invoices (in)")]
        [Association("Attachments-InvoicesIn")]
        public XPCollection<InvoiceIn> InvoiceInCollection
        {
            get { return GetCollection<InvoiceIn>("InvoiceInCollection"); }
        }

        /// <summary>
        /// This association is unnamed, so it pairs by type; OnDeleting clears InvoiceFile on every
        /// invoice listed here.
        /// </summary>
        [XafDisplayName("Invoices")]
        [Association]
        public XPCollection<Invoice> InvoiceCollection
        {
            get { return GetCollection<Invoice>("InvoiceCollection"); }
        }

        [XafDisplayName("Mail messages")]
        [Association("Attachments-Messages")]
        public XPCollection<MailSenderMessage> MailSenderMessageCollection
        {
            get { return GetCollection<MailSenderMessage>("MailSenderMessageCollection"); }
        }

        /// <summary>
        /// Reading this loads every link collection it touches, which is costly when many rows show
        /// it in a list.
        /// </summary>
        [XafDisplayName("Attached to")]
        [VisibleInDetailView(false)]
        [VisibleInDashboards(false)]
        [VisibleInReports(false)]
        public string AttachedTo
        {
            get
            {
                // The count covers customers, jobs, assignments, projects, contractors, messages,
                // invoices, incoming invoices and quotes.
                var sCount = CustomerCollection.Count + TranslationJobCollection.Count +
                             TranslationAssignmentCollection.Count + TranslationProjectCollection.Count +
                             ContractorCollection.Count + MailSenderMessageCollection.Count + InvoiceCollection.Count +
                             InvoiceInCollection.Count + QuoteCollection.Count;
                // Adds one line per non-empty collection, holding the class caption and the first
                // item's name or number, plus a short-format date where there is one. Example: one
                // customer and two jobs give "Entities: 3", then a customer line and a line for
                // the first job only.
                var retval = $"Entities: {sCount}";
                if (CustomerCollection.Any())
                    retval = retval + Environment.NewLine +
                             CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Spr.Customer") + ": " +
                             CustomerCollection[0].Name;
                if (TranslationJobCollection.Any())
                    retval = retval + Environment.NewLine +
                             CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Doc.TranslationJob") +
                             ": " + TranslationJobCollection[0].Number + " / " +
                             TranslationJobCollection[0].Date.ToString("d");
                if (TranslationAssignmentCollection.Any())
                    retval = retval + Environment.NewLine +
                             CaptionHelper.GetClassCaption(
                                 "NorneVio.Module.BusinessObjects.Doc.TranslationAssignment") + ": " +
                             TranslationAssignmentCollection[0].Number + " / " +
                             TranslationAssignmentCollection[0].Date.ToString("d");
                if (TranslationProjectCollection.Any())
                    retval = retval + Environment.NewLine +
                             CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Doc.TranslationProject") +
                             ": " + TranslationProjectCollection[0].DocNum + " / " +
                             TranslationProjectCollection[0].Date.ToString("d");
                if (QuoteCollection.Any())
                    retval = retval + Environment.NewLine +
                             CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Doc.Quote") + ": " +
                             QuoteCollection[0].DocNum + " / " + QuoteCollection[0].Date.ToString("d");
                if (InvoiceInCollection.Any())
                    retval = retval + Environment.NewLine +
                             CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Doc.InvoiceIn") + ": " +
                             InvoiceInCollection[0].Number + " / " + InvoiceInCollection[0].Date.ToString("d");
                if (InvoiceCollection.Any())
                    retval = retval + Environment.NewLine +
                             CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Doc.Invoice") + ": " +
                             InvoiceCollection[0].Number + " / " + InvoiceCollection[0].Date.ToString("d");
                if (ContractorCollection.Any())
                    retval = retval + Environment.NewLine +
                             CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Spr.Contractor") + ": " +
                             ContractorCollection[0].FullName;
                if (MailSenderMessageCollection.Any())
                    retval = retval + Environment.NewLine +
                             CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Other.MailSenderMessage") +
                             ": " + MailSenderMessageCollection[0].Date.ToString("d");
                return retval;
            }
        }

        #endregion
    }
}
