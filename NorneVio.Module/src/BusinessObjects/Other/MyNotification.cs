/*
 * Stores a reminder that the XAF notifications module can raise at AlarmTime, with a message and
 * an optional target user, and lets it point at one business record. The link is a set of nullable
 * reference properties, one per record kind, plus LinkedObjectType, which picks the reference that
 * LinkedObjectStr reads for display. A Changed handler, hooked up in the constructor, keeps at
 * most one reference filled. Picking a record clears every other reference, and clearing
 * LinkedObjectType clears them all. Setting the type alone clears nothing, so the display text
 * depends on the type and the filled reference agreeing.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Validation;
using System.ComponentModel;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.ExpressApp.Notifications;
using static NorneVio.Module.BusinessObjects.Enums.EInvoiceStatus;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.BusinessObjects.Other
{
    /// <summary>
    /// The class is shown as a navigable business object and implements ISupportNotifications. That
    /// interface's members, AlarmTime, NotificationMessage, UniqueId and IsPostponed, are declared
    /// in this class so the XAF notifications service can query and postpone it.
    /// </summary>
    [DevExpress.ExpressApp.DC.XafDisplayName("Notification")]
    [NavigationItem("Default")]
    [ImageName("BO_Notifications")]
    public class MyNotification : EntityBase, ISupportNotifications
    {
        private DateTime? alarmTime;
        /// <summary>
        /// Null means no alarm is scheduled.
        /// </summary>
        public DateTime? AlarmTime
        {
            get { return alarmTime; }
            set
            {
                // The value is assigned first so the change is recorded and Changed fires before
                // the postpone flag is touched.
                SetPropertyValue("AlarmTime", ref alarmTime, value);

                // Clearing the alarm also drops the postponed state. A notification whose alarm is
                // removed and later set again therefore starts as not postponed rather than
                // keeping an old snooze.
                if (!value.HasValue)
                {
                    IsPostponed = false;
                }
            }
        }

        /// <summary>
        /// Null means no link. The Changed handler treats a null assigned here as a request to
        /// clear every reference.
        /// </summary>
        private NotificationLinkedObjectType? fLinkedObjectType;
        /// <summary>
        /// ImmediatePostData makes the editor post the choice at once, so the Changed handler and
        /// dependent views react without waiting for the editor to lose focus.
        /// </summary>
        [DevExpress.ExpressApp.DC.XafDisplayName("Linked object type")]
        [ToolTip("You can link this notification with one of allowed entities. When notification will be shown, you will be able to open linked entity to perform further actions.")]
        [ImmediatePostData(true)]
        public NotificationLinkedObjectType? LinkedObjectType
        {
            get { return fLinkedObjectType; }
            set
            {
                SetPropertyValue("LinkedObjectType", ref fLinkedObjectType, value);
            }
        }

        /// <summary>
        /// Each reference below is one possible link target. All are written through
        /// SetPropertyValue so that every assignment raises Changed, which lets the handler enforce
        /// a single filled reference. The name string passed to SetPropertyValue is what the
        /// handler matches on, so renaming a property means changing both strings.
        /// </summary>
        private TranslationAssignment fTranslationAssignment;
        [DevExpress.ExpressApp.DC.XafDisplayName("Translation assignment")]
        public TranslationAssignment TranslationAssignment
        {
            get { return fTranslationAssignment; }
            set
            {
                SetPropertyValue("TranslationAssignment", ref fTranslationAssignment, value);
            }
        }

        private Contractor fContractor;
        [DevExpress.ExpressApp.DC.XafDisplayName("Contractor")]
        public Contractor Contractor
        {
            get { return fContractor; }
            set
            {
                SetPropertyValue("Contractor", ref fContractor, value);
            }
        }

        private Customer fCustomer;
        [DevExpress.ExpressApp.DC.XafDisplayName("Customer")]
        public Customer Customer
        {
            get { return fCustomer; }
            set
            {
                SetPropertyValue("Customer", ref fCustomer, value);
            }
        }
        private TranslationJob fTranslationJob;
        [DevExpress.ExpressApp.DC.XafDisplayName("Translation job")]
        public TranslationJob TranslationJob
        {
            get { return fTranslationJob; }
            set
            {
                SetPropertyValue("TranslationJob", ref fTranslationJob, value);
            }
        }

        private TranslationProject fTranslationProject;
        [DevExpress.ExpressApp.DC.XafDisplayName("Translation project")]
        public TranslationProject TranslationProject
        {
            get { return fTranslationProject; }
            set
            {
                SetPropertyValue("TranslationProject", ref fTranslationProject, value);
            }
        }

        private Invoice fInvoice;
        [DevExpress.ExpressApp.DC.XafDisplayName("Invoice")]
        public Invoice Invoice
        {
            get { return fInvoice; }
            set
            {
                SetPropertyValue("Invoice", ref fInvoice, value);
            }
        }
        private InvoiceIn fInvoiceIn;
        [DevExpress.ExpressApp.DC.XafDisplayName("Invoice incoming")]
        public InvoiceIn InvoiceIn
        {
            get { return fInvoiceIn; }
            set
            {
                SetPropertyValue("InvoiceIn", ref fInvoiceIn, value);
            }
        }

        private Payment fPayment;
        [DevExpress.ExpressApp.DC.XafDisplayName("Payment (incoming)")]
        public Payment Payment
        {
            get { return fPayment; }
            set
            {
                SetPropertyValue("Payment", ref fPayment, value);
            }
        }
        private PaymentOut fPaymentOut;
        [DevExpress.ExpressApp.DC.XafDisplayName("Payment (outgoing)")]
        public PaymentOut PaymentOut
        {
            get { return fPaymentOut; }
            set
            {
                SetPropertyValue("PaymentOut", ref fPaymentOut, value);
            }
        }
        private Quote fQuote;
        [DevExpress.ExpressApp.DC.XafDisplayName("Quote")]
        public Quote Quote
        {
            get { return fQuote; }
            set
            {
                SetPropertyValue("Quote", ref fQuote, value);
            }
        }

        /// <summary>
        /// The report link target. The handler matches it by the string "Report1" as it stands.
        /// </summary>
        private ReportDataV2Evvavo fReport1;
        [DevExpress.ExpressApp.DC.XafDisplayName("Report")]
        public ReportDataV2Evvavo Report1
        {
            get { return fReport1; }
            set
            {
                SetPropertyValue("Report1", ref fReport1, value);
            }
        }

        /// <summary>
        /// This is a plain auto-property, not routed through SetPropertyValue, so assigning it
        /// raises no Changed event and the handler never sees it.
        /// </summary>
        [DevExpress.ExpressApp.DC.XafDisplayName("Target user")]
        [ToolTip("Select a user to display this notification to. Leave this field empty to display this notification to all users. To display the same notification to several users, create multiple copies of this notification by usin Clone function.")]
        public PermissionPolicyUserEvvavo User { get; set; }

        /// <summary>
        /// The value is computed on each read and never stored. The text comes only from the
        /// reference matching LinkedObjectType, and any other filled reference is ignored. Example:
        /// type Customer with Customer set yields Customer.Name. Type Customer while only Invoice
        /// is still set, because the type was switched but no customer was picked yet, yields an
        /// empty string.
        /// </summary>
        [DevExpress.ExpressApp.DC.XafDisplayName("Linked object")]
        public string LinkedObjectStr
        {
            get
            {
                // Each kind exposes its caption differently. Most use Str, Customer uses Name,
                // Contractor uses FullName and the report uses DisplayName.
                if (LinkedObjectType == NotificationLinkedObjectType.TranslationJob)
                {
                    if (TranslationJob != null)
                    {
                        return TranslationJob.Str;
                    }
                }
                else if (LinkedObjectType == NotificationLinkedObjectType.TranslationAssignment)
                {
                    if (TranslationAssignment != null)
                    {
                        return TranslationAssignment.Str;
                    }
                }
                else if (LinkedObjectType == NotificationLinkedObjectType.TranslationProject)
                {
                    if (TranslationProject != null)
                    {
                        return TranslationProject.Str;
                    }
                }
                else if (LinkedObjectType == NotificationLinkedObjectType.Invoice)
                {
                    if (Invoice != null)
                    {
                        return Invoice.Str;
                    }
                }
                else if (LinkedObjectType == NotificationLinkedObjectType.InvoiceIn)
                {
                    if (InvoiceIn != null)
                    {
                        return InvoiceIn.Str;
                    }
                }
                else if (LinkedObjectType == NotificationLinkedObjectType.PaymentOut)
                {
                    if (PaymentOut != null)
                    {
                        return PaymentOut.Str;
                    }
                }
                else if (LinkedObjectType == NotificationLinkedObjectType.Payment)
                {
                    if (Payment != null)
                    {
                        return Payment.Str;
                    }
                }
                else if (LinkedObjectType == NotificationLinkedObjectType.Customer)
                {
                    if (Customer != null)
                    {
                        return Customer.Name;
                    }
                }
                else if (LinkedObjectType == NotificationLinkedObjectType.Contractor)
                {
                    if (Contractor != null)
                    {
                        return Contractor.FullName;
                    }
                }
                else if (LinkedObjectType == NotificationLinkedObjectType.Report)
                {
                    if (Report1 != null)
                    {
                        return Report1.DisplayName;
                    }
                }

                // Reached when the type is null, when the matching reference is null, or when the
                // type has no branch above.
                return string.Empty;
            }
        }

        /// <summary>
        /// Subscribing in the constructor ties the handler to every instance for its whole
        /// lifetime, whether it is new or loaded.
        /// </summary>
        public MyNotification(Session session)
            : base(session)
        {
            Changed += MyNotification_Changed;
        }

        /// <summary>
        /// Runs after each change raised through SetPropertyValue and dispatches on the property
        /// name string. The names tested here must therefore match exactly those passed in the
        /// setters.
        /// </summary>
        void MyNotification_Changed(object sender, ObjectChangeEventArgs e)
        {
            // Does nothing when isRestrictedForEditing is set, when the event carries no property
            // name, or when the object is deleted. Reference clearing therefore never runs in
            // those states.
            if (isRestrictedForEditing || Helpers.Helpers.IsNullOrWhiteSpace(e.PropertyName) || IsDeleted)
            {
                return;
            }

            // Only a null type clears the links. Choosing a different type keeps the old reference
            // until a new record is picked.
            if (e.PropertyName == "LinkedObjectType")
            {
                if (e.NewValue == null)
                {
                    // Each assignment below re-enters this handler with a null NewValue. Every
                    // reference branch ignores a null, so the cascade stops after one level
                    // instead of recursing.
                    TranslationAssignment = null;
                    Contractor = null;
                    Customer = null;
                    TranslationJob = null;
                    TranslationProject = null;
                    Invoice = null;
                    InvoiceIn = null;
                    Payment = null;
                    PaymentOut = null;
                    Report1 = null;
                    Quote = null;
                }
            }
            else if (e.PropertyName == "TranslationAssignment")
            {
                // Picking a translation assignment clears the other ten references. Setting any
                // reference to null clears nothing and leaves the others as they were.
                if (e.NewValue != null)
                {
                    Contractor = null;
                    Customer = null;
                    TranslationJob = null;
                    TranslationProject = null;
                    Invoice = null;
                    InvoiceIn = null;
                    Payment = null;
                    PaymentOut = null;
                    Report1 = null;
                    Quote = null;
                }
            }
            else if (e.PropertyName == "Contractor")
            {
                // Every branch follows the same pattern with its own property left out. A new link
                // kind has to be added to each branch and to the null-type branch, or it can stay
                // filled alongside another link.
                if (e.NewValue != null)
                {
                    TranslationAssignment = null;
                    Customer = null;
                    TranslationJob = null;
                    TranslationProject = null;
                    Invoice = null;
                    InvoiceIn = null;
                    Payment = null;
                    PaymentOut = null;
                    Report1 = null;
                    Quote = null;
                }
            }
            else if (e.PropertyName == "Customer")
            {
                if (e.NewValue != null)
                {
                    TranslationAssignment = null;
                    Contractor = null;
                    TranslationJob = null;
                    TranslationProject = null;
                    Invoice = null;
                    InvoiceIn = null;
                    Payment = null;
                    PaymentOut = null;
                    Report1 = null;
                    Quote = null;
                }
            }
            else if (e.PropertyName == "TranslationJob")
            {
                if (e.NewValue != null)
                {
                    TranslationAssignment = null;
                    Contractor = null;
                    Customer = null;
                    TranslationProject = null;
                    Invoice = null;
                    InvoiceIn = null;
                    Payment = null;
                    PaymentOut = null;
                    Report1 = null;
                    Quote = null;
                }
            }
            else if (e.PropertyName == "TranslationProject")
            {
                if (e.NewValue != null)
                {
                    TranslationAssignment = null;
                    Contractor = null;
                    Customer = null;
                    TranslationJob = null;
                    Invoice = null;
                    InvoiceIn = null;
                    Payment = null;
                    PaymentOut = null;
                    Report1 = null;
                    Quote = null;
                }
            }
            else if (e.PropertyName == "Invoice")
            {
                if (e.NewValue != null)
                {
                    TranslationAssignment = null;
                    Contractor = null;
                    Customer = null;
                    TranslationJob = null;
                    TranslationProject = null;
                    InvoiceIn = null;
                    Payment = null;
                    PaymentOut = null;
                    Report1 = null;
                    Quote = null;
                }
            }
            else if (e.PropertyName == "InvoiceIn")
            {
                if (e.NewValue != null)
                {
                    TranslationAssignment = null;
                    Contractor = null;
                    Customer = null;
                    TranslationJob = null;
                    TranslationProject = null;
                    Invoice = null;
                    Payment = null;
                    PaymentOut = null;
                    Report1 = null;
                    Quote = null;
                }
            }
            else if (e.PropertyName == "Payment")
            {
                if (e.NewValue != null)
                {
                    TranslationAssignment = null;
                    Contractor = null;
                    Customer = null;
                    TranslationJob = null;
                    TranslationProject = null;
                    Invoice = null;
                    InvoiceIn = null;
                    PaymentOut = null;
                    Report1 = null;
                    Quote = null;
                }
            }
            else if (e.PropertyName == "PaymentOut")
            {
                if (e.NewValue != null)
                {
                    TranslationAssignment = null;
                    Contractor = null;
                    Customer = null;
                    TranslationJob = null;
                    TranslationProject = null;
                    Invoice = null;
                    InvoiceIn = null;
                    Payment = null;
                    Report1 = null;
                    Quote = null;
                }
            }
            else if (e.PropertyName == "Quote")
            {
                // Quote is cleared by every other branch and, when set, clears all of them in
                // turn, the same as the rest.
                if (e.NewValue != null)
                {
                    TranslationAssignment = null;
                    Contractor = null;
                    Customer = null;
                    TranslationJob = null;
                    TranslationProject = null;
                    Invoice = null;
                    InvoiceIn = null;
                    Payment = null;
                    PaymentOut = null;
                    Report1 = null;
                }
            }
            else if (e.PropertyName == "Report1")
            {
                // Matched by the literal name "Report1", the same string its setter passes to
                // SetPropertyValue.
                if (e.NewValue != null)
                {
                    TranslationAssignment = null;
                    Contractor = null;
                    Customer = null;
                    TranslationJob = null;
                    TranslationProject = null;
                    Invoice = null;
                    InvoiceIn = null;
                    Payment = null;
                    PaymentOut = null;
                    Quote = null;
                }
            }
        }
		/// <summary>
		/// Required by ISupportNotifications. Browsable(false) hides it from views, and
		/// NonPersistent keeps it out of the database table.
		/// </summary>
		[Browsable(false)]
		[NonPersistent]
		public object UniqueId { get; }
		/// <summary>
		/// Size(2000) sets the stored column length to 2000 characters instead of XPO's default
		/// string size.
		/// </summary>
		[Size(2000)]
		public string NotificationMessage { get; set; }
		/// <summary>
		/// The AlarmTime setter resets this to false whenever the alarm is cleared to null.
		/// </summary>
		public bool IsPostponed { get; set; }
    }
}
