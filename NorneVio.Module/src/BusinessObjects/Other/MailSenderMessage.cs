/*
 * Persists one outgoing e-mail message: its subject and rich text, the sending account, aggregated
 * recipient and attachment records, and optional links to a project, assignment, job, quote,
 * contractor or invoices. A new message takes the current time and the account flagged Default,
 * and ApplyTemplate then copies subject, text and the read-notification flag from a
 * MessageTemplate. DoTransactions rebuilds the stored Recipients summary from the recipient
 * records, while LinkedDocument derives a display label from whichever link is set. Deleting the
 * message also deletes its internal attachment records.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;
using System;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Interfaces;
using DevExpress.ExpressApp.Model;
using System.Linq;

namespace NorneVio.Module.BusinessObjects.Other
{
    /// <summary>
    /// Stored under the table name MailMessage; Subject serves as the display text and Date as the
    /// friendly key.
    /// </summary>
    [XafDisplayName("Mail message")]
    [ImageName("other.mail")]
    [FriendlyKeyProperty("Date")]
    [XafDefaultProperty("Subject")]
    [Persistent("MailMessage")]
    public class MailSenderMessage : EntityBase, ISupportFileAttchments
    {
        private DateTime fDate;
        public DateTime Date
        {
            get { return fDate; }
            set { SetPropertyValue("Date", ref fDate, value); }
        }

        private bool fSent;
        [XafDisplayName("Message sent")]
        public bool Sent
        {
            get { return fSent; }
            set { SetPropertyValue("Sent", ref fSent, value); }
        }

        private string fText;
        [EditorAlias("RichTextPropertyEditor")]
        [Size(SizeAttribute.Unlimited)]
        public string Text
        {
            get { return fText; }
            set { SetPropertyValue("Text", ref fText, value); }
        }

        private string fSubject;
        [Size(100)]
        public string Subject
        {
            get { return fSubject; }
            set { SetPropertyValue("Subject", ref fSubject, value); }
        }

        private bool fNotificationDelivery;
        [XafDisplayName("Delivery notification")]
        public bool NotificationDelivery
        {
            get { return fNotificationDelivery; }
            set { SetPropertyValue("NotificationDelivery", ref fNotificationDelivery, value); }
        }

        private bool fNotificationRead;
        [XafDisplayName("Request read notification")]
        public bool NotificationRead
        {
            get { return fNotificationRead; }
            set { SetPropertyValue("NotificationRead", ref fNotificationRead, value); }
        }

        // This is a preview only, not saved in the database
        [XafDisplayName("Base entity")]
        [VisibleInDetailView(false)]
        public string LinkedDocument
        {
            get
            {
                // Returns the first link found in a fixed order: project, assignment, job, quote,
                // invoices, contractor, else an empty string. A message linked to both a job and a
                // quote shows the job's Str, and one linked only to invoices numbered 12 and 13
                // shows "Invoice 12, Invoice 13".
                if (Project != null)
                    return Project.Str;
                if (Assignment != null)
                    return Assignment.Str;
                if (Job != null)
                    return Job.Str;
                if (Quote != null)
                    return Quote.Str;
                if (InvoiceCollection.Any())
                    return string.Join(", ", InvoiceCollection.Select(x => $"Invoice {x.Number}"));
                if (Contractor != null)
                    return Contractor.FullName;

                return string.Empty;
            }
        }

        private TranslationAssignment fAssignment;
        [Association]
        [XafDisplayName("Translation assignment")]
        [VisibleInListView(false)]
        public TranslationAssignment Assignment
        {
            get { return fAssignment; }
            set { SetPropertyValue("Assignment", ref fAssignment, value); }
        }

        private TranslationJob fJob;
        [Association]
        [XafDisplayName("Translation job")]
        [VisibleInListView(false)]
        public TranslationJob Job
        {
            get { return fJob; }
            set { SetPropertyValue("Job", ref fJob, value); }
        }

        private TranslationProject fProject;
        [Association]
        [XafDisplayName("Translation project")]
        [VisibleInListView(false)]
        public TranslationProject Project
        {
            get { return fProject; }
            set { SetPropertyValue("Project", ref fProject, value); }
        }

        private Quote fQuote;
        [Association]
        [XafDisplayName("Quote")]
        [VisibleInListView(false)]
        public Quote Quote
        {
            get { return fQuote; }
            set { SetPropertyValue("Quote", ref fQuote, value); }
        }

        private Contractor fContractor;
        [Association]
        [XafDisplayName("Contractor")]
        [VisibleInListView(false)]
        public Contractor Contractor
        {
            get { return fContractor; }
            set { SetPropertyValue("Contractor", ref fContractor, value); }
        }

        /// <summary>
        /// Overwritten by DoTransactions from the recipient records, so a value typed in directly
        /// does not survive it; hidden from the detail view, where the recipient collection is
        /// shown instead.
        /// </summary>
        private string fRecipients;
        [XafDisplayName("Recipients")]
        [Size(2000)]
        [VisibleInDetailView(false)]
        public string Recipients
        {
            get { return fRecipients; }
            set { SetPropertyValue("Recipients", ref fRecipients, value); }
        }

        /// <summary>
        /// Required, so a message cannot pass validation without an account; AfterConstruction
        /// pre-fills it only when an account flagged Default exists.
        /// </summary>
        private EmailAccount fEmailAccount;
        [Association]
        [XafDisplayName("E-mail account")]
        [Required]
        public EmailAccount EmailAccount
        {
            get { return fEmailAccount; }
            set { SetPropertyValue("EmailAccount", ref fEmailAccount, value); }
        }

        /// <summary>
        /// Aggregated, so recipient rows belong to this message and are removed with it.
        /// </summary>
        [Association, Aggregated]
        [XafDisplayName("Recipients")]
        public XPCollection<MailMessageRecipient> MailMessageRecipientCollection
        {
            get { return GetCollection<MailMessageRecipient>("MailMessageRecipientCollection"); }
        }

        [Association, Aggregated]
        [XafDisplayName("External attachments")]
        public XPCollection<MailMessageExternalAttachment> MailMessageExternalAttachmentCollection
        {
            get { return GetCollection<MailMessageExternalAttachment>("MailMessageExternalAttachmentCollection"); }
        }

        /// <summary>
        /// Uses the named association Attachments-Messages, and the InternalFileAttachment side
        /// must carry the same association name for XPO to pair them.
        /// </summary>
        [Association("Attachments-Messages"), Aggregated]
        [XafDisplayName("Internal attachments (saved in the database)")]
        public XPCollection<InternalFileAttachment> InternalFileAttachmentCollection
        {
            get { return GetCollection<InternalFileAttachment>("InternalFileAttachmentCollection"); }
        }

        [Association, XafDisplayName("Linked invoices")]
        public XPCollection<Invoice> InvoiceCollection
        {
            get { return GetCollection<Invoice>("InvoiceCollection"); }
        }

        public MailSenderMessage(Session session) : base(session) { }

        public override void DoTransactions()
        {
            base.DoTransactions();
            // For an invalidated object the method stops after the base step and leaves Recipients
            // unchanged.
            if (this.IsInvalidated) return;
            // Keeps only the first five recipients, one per line as "Name <Email>", so seven
            // recipients yield five lines; LastName, CC and BCC are not included.
            Recipients = string.Join(Environment.NewLine, MailMessageRecipientCollection.Take(5).Select(x => $"{x.Name} <{x.Email}>"));
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Date = DateTime.Now;
            // With several accounts flagged Default, whichever one the query returns first wins;
            // with none, EmailAccount stays null until the user picks one.
            var account = Session.Query<EmailAccount>().Where(x => x.Default == true).FirstOrDefault();
            if (account != null) EmailAccount = account;
        }

        public void RefreshAvailableTemplates()
        {
            // Only raises a change notification named AvailableTemplates so bound views re-read
            // it; no field of the message changes.
            RaisePropertyChangedEvent("AvailableTemplates");
        }

        protected override void OnDeleting()
        {
            base.OnDeleting();
            // Deletes each internal attachment record in the same session, so the records are
            // removed together with the message.
            Session.Delete(InternalFileAttachmentCollection);
        }

        public void ApplyTemplate(MessageTemplate template)
        {
            // A null template leaves the message untouched. Otherwise subject and text are
            // overwritten rather than merged, and NotificationRead follows the template; delivery
            // notification, recipients and account keep their values.
            if (template == null) return;
            Subject = template.Subject;
            Text = template.Text;
            NotificationRead = template.IncludeReadNotificationRequest;
        }
    }
}
