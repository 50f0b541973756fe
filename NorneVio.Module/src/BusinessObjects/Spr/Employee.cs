/*
 * Stores a customer's contact person: name parts, title, two e-mail addresses, phone and messaging
 * IDs, notes, a photo, and flags for invoicing and archiving. Each contact must belong to a
 * Customer. The hidden collections are the far ends of associations from invoices, jobs, projects,
 * quotes, user references and milestones that point back at the contact. The stacked
 * RuleIsReferenced attributes run in the Delete context, one per referencing type, and refuse
 * deletion while any of those records still points at this contact. FullName is computed from the
 * name parts and serves as both the display property and the friendly key.
 */
using System.ComponentModel;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace NorneVio.Module.BusinessObjects.Spr
{
    [XafDisplayName("Contact")]
    [VisibleInDashboards(true), VisibleInReports(true)]
    [FriendlyKeyProperty("FullName"), DefaultProperty("FullName")]
    [ImageName("BO_Contact")]
    [RuleIsReferenced(name: "IsRf.Employee.Invoice", DefaultContexts.Delete, typeof(Invoice),
        nameof(BusinessObjects.Doc.Invoice.CustomerContact), InvertResult = true,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.",
        CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction)]
    [RuleIsReferenced(name: "IsRf.Employee.TranslationJob", DefaultContexts.Delete, typeof(TranslationJob),
        nameof(TranslationJob.CustomerContact), InvertResult = true,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.",
        CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction)]
    [RuleIsReferenced(name: "IsRf.Employee.TranslationProject", DefaultContexts.Delete, typeof(TranslationProject),
        nameof(TranslationProject.CustomerContact), InvertResult = true,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.",
        CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction)]
    [RuleIsReferenced(name: "IsRf.Employee.Quote", DefaultContexts.Delete, typeof(Quote),
        nameof(Quote.CustomerContact), InvertResult = true,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.",
        CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction)]
    [RuleIsReferenced(name: "IsRf.Employee.UserReference", DefaultContexts.Delete, typeof(CV.UserReference),
        nameof(CV.UserReference.CustomerContact), InvertResult = true,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.",
        CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction)]
    [RuleIsReferenced(name: "IsRf.Employee.CustomerMilestone", DefaultContexts.Delete, typeof(CustomerMilestone),
     nameof(NorneVio.Module.BusinessObjects.Spr.CustomerMilestone.ContactPerson), InvertResult = true,
     MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.",
     CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction)]
    public class Employee : EntityBase
    {
        #region Properties

        // Not stored; it is recomputed on each read and shown in list views, while the separate
        // name parts are shown only in detail views. With FirstName set and LastName null the
        // result ends with a space. With both null it is a single space.
        [XafDisplayName("Full name")]
        [NonPersistent, VisibleInDetailView(false), VisibleInListView(true)]
        public string FullName => FirstName + " " + LastName;

        // Without a Size attribute, the column gets XPO's default string length of 100 characters.
        // The same applies to FirstName and the two messaging IDs.
        [XafDisplayName("Last name"), VisibleInListView(false)]
        public string LastName
        {
            get => fLastName;
            set => SetPropertyValue(nameof(LastName), ref fLastName, value);
        }

        [XafDisplayName("First name"), VisibleInListView(false)]
        public string FirstName
        {
            get => fFirstName;
            set => SetPropertyValue(nameof(FirstName), ref fFirstName, value);
        }

        [Size(100)]
        public string Title
        {
            get => fTitle;
            set => SetPropertyValue(nameof(Title), ref fTitle, value);
        }

        // EditorAlias picks the e-mail property editor for this field in views. The alternative
        // address below uses the same editor and length.
        [Size(100), EditorAlias("EmailPropertyEditor")]
        public string Email
        {
            get => fEmail;
            set => SetPropertyValue(nameof(Email), ref fEmail, value);
        }

        [XafDisplayName("Alternative e-mail"), Size(100), EditorAlias("EmailPropertyEditor")]
        public string EmailAlternative
        {
            get => fEmailAlternative;
            set => SetPropertyValue(nameof(EmailAlternative), ref fEmailAlternative, value);
        }

        [Size(100)]
        public string Phone
        {
            get => fPhone;
            set => SetPropertyValue(nameof(Phone), ref fPhone, value);
        }

        // Limited to 50 characters, half the length of the other contact fields.
        [Size(50)]
        public string Skype
        {
            get => fSkype;
            set => SetPropertyValue(nameof(Skype), ref fSkype, value);
        }

        [XafDisplayName("Other messaging app ID 1")]
        [VisibleInListView(false)]
        public string OtherMessagingAppId1
        {
            get => fOtherMessagingAppId1;
            set => SetPropertyValue(nameof(OtherMessagingAppId1), ref fOtherMessagingAppId1, value);
        }


        [XafDisplayName("Other messaging app ID 2")]
        [VisibleInListView(false)]
        public string OtherMessagingAppId2
        {
            get => fOtherMessagingAppId2;
            set => SetPropertyValue(nameof(OtherMessagingAppId2), ref fOtherMessagingAppId2, value);
        }

        [XafDisplayName("Invoicing matters")]
        public bool Invoicing
        {
            get => fInvoicing;
            set => SetPropertyValue(nameof(Invoicing), ref fInvoicing, value);
        }

        // Required, so validation refuses to save a contact without a customer. The association
        // pairs this reference with a collection on Customer.
        [Association, RuleRequiredField()]
        public Customer Customer
        {
            get => fCustomer;
            set => SetPropertyValue(nameof(Customer), ref fCustomer, value);
        }

        // Size 4000 widens the column for free text beyond the default of 100.
        [Size(4000)]
        public string Notes
        {
            get => fNotes;
            set => SetPropertyValue(nameof(Notes), ref fNotes, value);
        }

        // Raw image bytes stored in the record. The image editor shows them as a drop-down
        // picture, 50 pixels high in lists and 100 wide in detail views, zoomed to fit.
        // MemberDesignTimeVisibility(true) keeps the property visible in the model editor.
        [MemberDesignTimeVisibility(true)]
        [ImageEditor(ListViewImageEditorMode = ImageEditorMode.DropDownPictureEdit,
         DetailViewImageEditorMode = ImageEditorMode.DropDownPictureEdit,
         ListViewImageEditorCustomHeight = 50,
         DetailViewImageEditorFixedWidth = 100,
         ImageSizeMode = ImageSizeMode.Zoom)]
        public byte[] Photo
        {
            get => fPhoto;
            set => SetPropertyValue(nameof(Photo), ref fPhoto, value);
        }

        // A persisted flag only; nothing in this class filters on it.
        [XafDisplayName("Archived"), ToolTip("This contact won't appear in selection lists")]
        public bool Archived
        {
            get => fArchived;
            set => SetPropertyValue(nameof(Archived), ref fArchived, value);
        }

        #endregion

        public Employee(Session session) : base(session)
        {
        }

        #region Collections

        // These collections are loaded through GetCollection on first access and hidden from the
        // UI. Each is the many side of an association whose reference to this contact lives on the
        // listed type. Together they cover the same types as the delete rules above.
        [Association, Browsable(false)]
        public XPCollection<Invoice> InvoiceCollection => GetCollection<Invoice>(nameof(InvoiceCollection));

        [Association, Browsable(false)]
        public XPCollection<TranslationJob> TranslationJobCollection =>
            GetCollection<TranslationJob>(nameof(TranslationJobCollection));

        [Association, Browsable(false)]
        public XPCollection<TranslationProject> TranslationProjectCollection =>
            GetCollection<TranslationProject>(nameof(TranslationProjectCollection));

        [Association, Browsable(false)]
        public XPCollection<Quote> QuoteCollection => GetCollection<Quote>(nameof(QuoteCollection));

        [Association, Browsable(false)]
        public XPCollection<CV.UserReference> UserReferenceCollection => GetCollection<CV.UserReference>(nameof(UserReferenceCollection));

        [Association, Browsable(false)]
        public XPCollection<CustomerMilestone> CustomerMilestoneCollection => GetCollection<CustomerMilestone>(nameof(CustomerMilestoneCollection));

        #endregion

        #region Fields

        private string fFullName;
        private string fLastName;
        private string fFirstName;
        private string fTitle;
        private string fEmail;
        private string fEmailAlternative;
        private string fPhone;
        private string fSkype;
        private string fOtherMessagingAppId1;
        private string fOtherMessagingAppId2;
        private bool fInvoicing;
        private Customer fCustomer;
        private string fNotes;
        private byte[] fPhoto;
        private bool fArchived;

        #endregion
    }
}
