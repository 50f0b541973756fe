/*
 * Holds one vendor record, a person or a company, as a persisted object. Its plain fields carry
 * contact, address, tax, billing and tool settings, and its child collections hold languages,
 * prices, assignments, invoices and more. Read-only properties work out display text and status on
 * each read: a name and an address, a tool icon, open work per service, whether the vendor is free
 * now and when it becomes free. DoTransactions rebuilds four stored summaries (Languages, Rates,
 * ServicesProvided and AverageRating) from the child collections, so those fields change only when
 * it runs. Delete rules refuse removal while other records still point here, and OnDeleting
 * removes owned children and unlinks the rest.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Interfaces;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Reg;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace NorneVio.Module.BusinessObjects.Spr
{
    // FullName serves as the default, caption and friendly key property, so every lookup and
    // reference to a vendor shows the text its getter builds. Each RuleIsReferenced below has
    // InvertResult set, so it fails when at least one stored object of the named type points to
    // this vendor through the named member. The checked links are outgoing payments, assignments,
    // incoming invoices, and the responsible person on a project or a job. BeforeTransaction
    // evaluates the check against data already saved, not against changes still pending in the
    // current session.
    [DefaultClassOptions]
    [NavigationItem("Reference data")]
    [DefaultProperty(nameof(FullName))]
    [XafDefaultProperty(nameof(FullName))]
    [ImageName("spr.cat_contractor")]
    [FriendlyKeyProperty(nameof(FullName))]

    [RuleIsReferenced("IsRf.Contractor.PaymentOut", DefaultContexts.Delete, typeof(PaymentOut), nameof(PaymentOut.Contractor), InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]

    [RuleIsReferenced("IsRf.Contractor.TranslationAssignment", DefaultContexts.Delete, typeof(TranslationAssignment), nameof(TranslationAssignment.Contractor), InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]

    [RuleIsReferenced("IsRf.Contractor.InvoiceIn", DefaultContexts.Delete, typeof(InvoiceIn), nameof(InvoiceIn.Contractor), InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]

    [RuleIsReferenced("IsRf.Contractor.ProjectResponsiblePerson", DefaultContexts.Delete, typeof(TranslationProject), nameof(TranslationProject.ResponsiblePerson), InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]

    [RuleIsReferenced("IsRf.Contractor.JobResponsiblePerson", DefaultContexts.Delete, typeof(TranslationJob), nameof(TranslationJob.ResponsiblePerson), InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]

    public class Contractor : EntityBase, ISupportFileAttchments
    {
        // The getter prefers a personal name. If either Name or LastName has text, the result is
        // Name with " LastName" appended when LastName is not blank, so "Anna" and "Berg" give
        // "Anna Berg". Only when both are blank does CompanyName win, and if that is also blank
        // the raw Name comes back, which may be null or whitespace. Leave Name and LastName empty
        // for companies so the company name shows.
        [XafDisplayName("Full name"), PersistentAlias("Name+' '+LastName")]
        public string FullName
        {
            get
            {
                if ((!string.IsNullOrWhiteSpace(Name)) || (!string.IsNullOrWhiteSpace(LastName)))
                {
                    var result = Name;
                    if (!string.IsNullOrWhiteSpace(LastName))
                    {
                        result += $" {LastName}";
                    }
                    return result;
                }
                else if (!string.IsNullOrWhiteSpace(CompanyName))
                {
                    return CompanyName;
                }
                return Name;
            }
        }
        // Built on every read and never stored. The pieces join as Address, then ", Zip", then "
        // City", then ", State", then a line break and the country name. For example "5 Main St",
        // "12345", "Springfield", "IL" and a country give "5 Main St, 12345 Springfield, IL",
        // followed by the country on a new line. Blank parts are skipped with their separators,
        // and Address2 is not part of the text.
        [NonPersistent, XafDisplayName("Address (full)")]

        public string FullAddress
        {
            get
            {
                var result = Address;
                if (!string.IsNullOrWhiteSpace(Zip))
                {
                    result += $", {Zip}";
                }
                if (!string.IsNullOrWhiteSpace(City))
                {
                    result += $" {City}";
                }
                if (!string.IsNullOrWhiteSpace(State))
                {
                    result += $", {State}";
                }
                if(CountryRef != null)
                {
                    result += $"{Environment.NewLine}{CountryRef.Name}";
                }
                return result;
            }
        }
        // Set to the creation moment in AfterConstruction. NonCloneable keeps a copied vendor from
        // inheriting the original's date.
        private DateTime fDateAdded;
        [XafDisplayName("Date added"), NonCloneable]
        public DateTime DateAdded
        {
            get { return fDateAdded; }
            set { SetPropertyValue(nameof(DateAdded), ref fDateAdded, value); }
        }


        // New vendors start as EmploymentStatus.Employed, which AfterConstruction sets.
        private EmploymentStatus fEmploymentStatus;
        [XafDisplayName("Employment status")]
        public EmploymentStatus EmploymentStatus
        {
            get { return fEmploymentStatus; }
            set { SetPropertyValue(nameof(EmploymentStatus), ref fEmploymentStatus, value); }
        }

        private string fName;
        [XafDisplayName("First name"), ToolTip("Do not fill if this vendor is a company")]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue(nameof(Name), ref fName, value); }
        }

        private string fLastName;
        [XafDisplayName("Last name"), ToolTip("Do not fill if this vendor is a company"), Size(100)]
        public string LastName
        {
            get { return fLastName; }
            set { SetPropertyValue(nameof(LastName), ref fLastName, value); }
        }

        private string fTitle;
        [XafDisplayName("Title"), VisibleInListView(false)]
        public string Title
        {
            get { return fTitle; }
            set { SetPropertyValue(nameof(Title), ref fTitle, value); }
        }

        private string fEmail;
        [Size(100)]
        [EditorAlias("EmailPropertyEditor")]

        [XafDisplayName("E-mail")]
        public string Email
        {
            get { return fEmail; }
            set { SetPropertyValue(nameof(Email), ref fEmail, value); }
        }

        private string fEmail2;
        [Size(100)]
        [EditorAlias("EmailPropertyEditor")]
        [XafDisplayName("E-mail (alternative)")]
        public string Email2
        {
            get { return fEmail2; }
            set { SetPropertyValue(nameof(Email2), ref fEmail2, value); }
        }

        private string fPhone;
        [Size(100)]

        public string Phone
        {
            get { return fPhone; }
            set { SetPropertyValue(nameof(Phone), ref fPhone, value); }
        }

        private string fPhone2;
        [XafDisplayName("Phone 2"), VisibleInListView(false), Size(100)]

        public string Phone2
        {
            get { return fPhone2; }
            set { SetPropertyValue(nameof(Phone2), ref fPhone2, value); }
        }

        private string fFax;
        [XafDisplayName("Fax"), Size(100)]

        public string Fax
        {
            get { return fFax; }
            set { SetPropertyValue(nameof(Fax), ref fFax, value); }
        }

        private string fNotes;
        [Size(4000)]

        public string Notes
        {
            get { return fNotes; }
            set { SetPropertyValue(nameof(Notes), ref fNotes, value); }
        }

        private Country fCountryRef;
        [XafDisplayName("Country"), Association]
        public Country CountryRef
        {
            get { return fCountryRef; }
            set { SetPropertyValue(nameof(CountryRef), ref fCountryRef, value); }
        }

        private string fAddress;
        [Size(1000)]

        public string Address
        {
            get { return fAddress; }
            set { SetPropertyValue(nameof(Address), ref fAddress, value); }
        }

        private string fAddress2;
        [Size(1000)]
        [XafDisplayName("Address, 2nd line")]

        public string Address2
        {
            get { return fAddress2; }
            set { SetPropertyValue(nameof(Address2), ref fAddress2, value); }
        }

        private string fCity;
        [Size(100)]

        public string City
        {
            get { return fCity; }
            set { SetPropertyValue(nameof(City), ref fCity, value); }
        }

        private string fState;
        [Size(100)]

        public string State
        {
            get { return fState; }
            set { SetPropertyValue(nameof(State), ref fState, value); }
        }

        private string fZip;
        [Size(100)]

        public string Zip
        {
            get { return fZip; }
            set { SetPropertyValue(nameof(Zip), ref fZip, value); }
        }

        private DateTime? fBirthday;
        [XafDisplayName("Date of birth")]

        public DateTime? Birthday
        {
            get { return fBirthday; }
            set { SetPropertyValue(nameof(Birthday), ref fBirthday, value); }
        }

        private string fSkype;
        [Size(100)]

        public string Skype
        {
            get { return fSkype; }
            set { SetPropertyValue(nameof(Skype), ref fSkype, value); }
        }

        private string fOtherMessagingAppId1;
        [XafDisplayName("Other messaging app ID 1"), VisibleInListView(false)]
        public string OtherMessagingAppId1
        {
            get { return fOtherMessagingAppId1; }
            set { SetPropertyValue(nameof(OtherMessagingAppId1), ref fOtherMessagingAppId1, value); }
        }

        private string fOtherMessagingAppId2;
        [XafDisplayName("Other messaging app ID 2"), VisibleInListView(false)]
        public string OtherMessagingAppId2
        {
            get { return fOtherMessagingAppId2; }
            set { SetPropertyValue(nameof(OtherMessagingAppId2), ref fOtherMessagingAppId2, value); }
        }

        private string fWeb;
        [Size(300)]

        public string Web
        {
            get { return fWeb; }
            set { SetPropertyValue(nameof(Web), ref fWeb, value); }
        }

        private string fWebProz;
        [Size(300), XafDisplayName("ProZ.com profile")]

        public string WebProz
        {
            get { return fWebProz; }
            set { SetPropertyValue(nameof(WebProz), ref fWebProz, value); }
        }

        private string fWebLinkedIn;
        [Size(300), XafDisplayName("LinkedIn profile")]

        public string WebLinkedIn
        {
            get { return fWebLinkedIn; }
            set { SetPropertyValue(nameof(WebLinkedIn), ref fWebLinkedIn, value); }
        }

        private string fWebFacebook;
        [Size(300), XafDisplayName("Facebook profile")]

        public string WebFacebook
        {
            get { return fWebFacebook; }
            set { SetPropertyValue(nameof(WebFacebook), ref fWebFacebook, value); }
        }

        private string fWebTransCafe;
        [Size(300), XafDisplayName("TranslatorsCafe profile")]

        public string WebTransCafe
        {
            get { return fWebTransCafe; }
            set { SetPropertyValue(nameof(WebTransCafe), ref fWebTransCafe, value); }
        }

        private string fWebTwitter;
        [Size(300), XafDisplayName("Twitter profile")]

        public string WebTwitter
        {
            get { return fWebTwitter; }
            set { SetPropertyValue(nameof(WebTwitter), ref fWebTwitter, value); }
        }

        // Raw image bytes with unlimited size, so the column maps to a large binary type. Both
        // list and detail views show the bytes as a zoomed picture.
        private Byte[] fPhoto;
        [Size(SizeAttribute.Unlimited), MemberDesignTimeVisibility(true)]
        [ImageEditor(ListViewImageEditorMode = ImageEditorMode.PictureEdit, DetailViewImageEditorMode = ImageEditorMode.PictureEdit,
            ImageSizeMode = ImageSizeMode.Zoom, DetailViewImageEditorFixedWidth = 100,
            ListViewImageEditorCustomHeight = 50)]
        public Byte[] Photo
        {
            get { return fPhoto; }
            set { SetPropertyValue(nameof(Photo), ref fPhoto, value); }
        }

        private String fCompanyName;
        [Size(200), XafDisplayName("Company name")]

        public string CompanyName
        {
            get { return fCompanyName; }
            set { SetPropertyValue(nameof(CompanyName), ref fCompanyName, value); }
        }

        private ContractorType fContractorType;
        [XafDisplayName("Type")]
        public ContractorType ContractorType
        {
            get { return fContractorType; }
            set { SetPropertyValue(nameof(ContractorType), ref fContractorType, value); }
        }

        private string fVAT;
        [Size(100)]
        public string VAT
        {
            get { return fVAT; }
            set { SetPropertyValue(nameof(VAT), ref fVAT, value); }
        }

        // Works together with DefaultInvoiceDueDateDays. This field holds the method for the due
        // date and the day count holds the number of days that method uses.
        private InvoiceDefaultDueDateType fDefaultInvoiceDueDateType;
        [XafDisplayName("Method of determining invoice due date")]
        [VisibleInListView(false)]
        public InvoiceDefaultDueDateType DefaultInvoiceDueDateType
        {
            get { return fDefaultInvoiceDueDateType; }
            set { SetPropertyValue(nameof(DefaultInvoiceDueDateType), ref fDefaultInvoiceDueDateType, value); }
        }

        private int fDefaultInvoiceDueDateDays;
        [XafDisplayName("Day number")]
        [VisibleInListView(false)]
        public int DefaultInvoiceDueDateDays
        {
            get { return fDefaultInvoiceDueDateDays; }
            set { SetPropertyValue(nameof(DefaultInvoiceDueDateDays), ref fDefaultInvoiceDueDateDays, value); }
        }

        private string fDefaultPOTemplate;
        [Size(100), XafDisplayName("Default PO template"), EditorAlias("POTemplateEditor")]
        [ToolTip("Default template used by automated PO generation process")]
        [VisibleInReports(false)]
        public string DefaultPOTemplate
        {
            get { return fDefaultPOTemplate; }
            set { SetPropertyValue(nameof(DefaultPOTemplate), ref fDefaultPOTemplate, value); }
        }

        // Three references to the same Tax type need three distinctly named associations. Without
        // the names, each reference could not be paired with its own collection on the Tax side.
        private Tax fDefaultTax1;
        [Association("Contractor-Tax1")]
        [XafDisplayName("Default tax 1"), VisibleInListView(false)]
        public Tax DefaultTax1
        {
            get { return fDefaultTax1; }
            set { SetPropertyValue(nameof(DefaultTax1), ref fDefaultTax1, value); }
        }

        private Tax fDefaultTax2;
        [Association("Contractor-Tax2")]
        [XafDisplayName("Default tax 2"), VisibleInListView(false)]
        public Tax DefaultTax2
        {
            get { return fDefaultTax2; }
            set { SetPropertyValue(nameof(DefaultTax2), ref fDefaultTax2, value); }
        }

        private Tax fDefaultTax3;
        [Association("Contractor-Tax3")]
        [XafDisplayName("Default tax 3"), VisibleInListView(false)]
        public Tax DefaultTax3
        {
            get { return fDefaultTax3; }
            set { SetPropertyValue(nameof(DefaultTax3), ref fDefaultTax3, value); }
        }

        // Written by DoTransactions from the ratings on assignments and hidden in the detail view,
        // so users do not enter it by hand. It stays 0 when no assignment has a positive rating.
        private double fAverageRating;
        [XafDisplayName("Average rating"), VisibleInDetailView(false)]
        public double AverageRating
        {
            get { return fAverageRating; }
            set { SetPropertyValue(nameof(AverageRating), ref fAverageRating, value); }
        }

        // Newline-separated short names from ContractorLanguageCollection, rebuilt by
        // DoTransactions. It is stored so list views can show and filter it without loading the
        // child rows, and it is hidden where it could be edited.
        private string fLanguages;
        [XafDisplayName("Languages"), Size(4000), VisibleInDetailView(false), VisibleInReports(false)]

        public string Languages
        {
            get { return fLanguages; }
            set { SetPropertyValue(nameof(Languages), ref fLanguages, value); }
        }

        // One line per default price in the form "service - rate currency", rebuilt by
        // DoTransactions. Like Languages, it is a stored copy for list views and goes stale when
        // prices change until DoTransactions runs again.
        private string fRates;
        [XafDisplayName("Rates"), Size(4000), VisibleInDetailView(false), VisibleInReports(false)]

        public string Rates
        {
            get { return fRates; }
            set { SetPropertyValue(nameof(Rates), ref fRates, value); }
        }

        // A flag with a free-text reason in ArchiveReason. Nothing in this class reads the flag.
        private bool fArchived;
        [XafDisplayName("Archived"), VisibleInListView(false)]
        public bool Archived
        {
            get { return fArchived; }
            set { SetPropertyValue(nameof(Archived), ref fArchived, value); }
        }

        private string fArchiveReason;
        [XafDisplayName("Archive reason"), VisibleInListView(false)]
        [Size(500)]
        public string ArchiveReason
        {
            get { return fArchiveReason; }
            set { SetPropertyValue(nameof(ArchiveReason), ref fArchiveReason, value); }
        }

        private Currency fDefaultCurrency;
        [XafDisplayName("Default currency")]
        [Association]
        public Currency DefaultCurrency
        {
            get { return fDefaultCurrency; }
            set { SetPropertyValue(nameof(DefaultCurrency), ref fDefaultCurrency, value); }
        }

        private FuzzyTypeKit fDefaultFuzzyTypeSet;
        [XafDisplayName("Default fuzzy scheme")]
        [Association]
        public FuzzyTypeKit DefaultFuzzyTypeSet
        {
            get { return fDefaultFuzzyTypeSet; }
            set { SetPropertyValue(nameof(DefaultFuzzyTypeSet), ref fDefaultFuzzyTypeSet, value); }
        }

        // Hidden in every view. Besides storing the value, the setter tells listeners that
        // CATImage changed, because CATImage is computed from this field.
        private string fMemsourceId;
        [XafDisplayName("Memsource ID"), VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false), VisibleInReports(false)]
        public string MemsourceId
        {
            get { return fMemsourceId; }
            set
            {
                SetPropertyValue(nameof(MemsourceId), ref fMemsourceId, value);
                // The guard skips the extra notification while XPO fills the object from the
                // database and after the object is disposed or invalidated. During loading,
                // nothing is bound to it yet.
                if (!IsLoading && !IsDisposed && !IsInvalidated)
                {
                    RaisePropertyChangedEvent("CATImage");
                }
            }
        }

        // GroupShareId, StudioName and GroupShareUserName are hidden from the UI and filled by
        // code elsewhere. CATImage reads the first two.
        private string fGroupShareId;
        [Browsable(false)]
        public string GroupShareId
        {
            get { return fGroupShareId; }
            set { SetPropertyValue(nameof(GroupShareId), ref fGroupShareId, value); }
        }

        private string fStudioName;
        [Browsable(false)]
        public string StudioName
        {
            get { return fStudioName; }
            set { SetPropertyValue(nameof(StudioName), ref fStudioName, value); }
        }

        private string fGroupShareUserName;
        [Browsable(false)]
        public string GroupShareUserName
        {
            get { return fGroupShareUserName; }
            set { SetPropertyValue(nameof(GroupShareUserName), ref fGroupShareUserName, value); }
        }


        // The tooltip names its consumer: assignment tasks made for this vendor take this unit
        // unless one is chosen.
        private Unit fDefaultUnit;
        [Association]
        [XafDisplayName("Default unit")]
        [ToolTip("A unit used by default in translation assignment tasks created for this contractor")]
        public Unit DefaultUnit
        {
            get { return fDefaultUnit; }
            set { SetPropertyValue(nameof(DefaultUnit), ref fDefaultUnit, value); }
        }

        private Language fNativeLanguage;
        [Association]
        [XafDisplayName("Native language")]
        public Language NativeLanguage
        {
            get { return fNativeLanguage; }
            set { SetPropertyValue(nameof(NativeLanguage), ref fNativeLanguage, value); }
        }

        // Counts only assignments whose status is Sent. Reading it loads the whole
        // TranslationAssignmentCollection for this vendor.
        [XafDisplayName("Assign. in work")]
        [NonPersistent, VisibleInDetailView(false), VisibleInReports(false)]
        public int InWorkAssignments => TranslationAssignmentCollection.Count(x => x.Status == ProjectAssignmentStatus.Sent);

        // Every linked assignment, whatever its status. For example, 3 sent and 7 finished give
        // InWorkAssignments 3 and TotalAssignments 10.
        [XafDisplayName("Assign. total")]
        [NonPersistent, VisibleInDetailView(false), VisibleInReports(false)]
        public int TotalAssignments => TranslationAssignmentCollection.Count;

        private decimal fMinCharge;
        [XafDisplayName("Minimal charge"), VisibleInListView(false)]
        [ToolTip("Amount is specified in a currency selected in the 'Default currency' field.")]
        public decimal MinCharge
        {
            get { return fMinCharge; }
            set { SetPropertyValue(nameof(MinCharge), ref fMinCharge, value); }
        }

        private string fTimeZoneId;
        [XafDisplayName("Time zone"), Size(100)]
        [VisibleInListView(false), ToolTip("Time zone selection allows to convert dates in e-mail messages and templates.")]
        [EditorAlias("TimeZoneEditor")]
        public string TimeZoneId
        {
            get { return fTimeZoneId; }
            set { SetPropertyValue(nameof(TimeZoneId), ref fTimeZoneId, value); }
        }

        private string fLanguageCode;
        [XafDisplayName("Language code"), Size(10), VisibleInListView(false), ToolTip("Language code used to format dates and numbers in e-mail messages sent to this contractor. Leave empty to use default application language code."), EditorAlias("CultureEditor")]
        public string LanguageCode
        {
            get { return fLanguageCode; }
            set { SetPropertyValue(nameof(LanguageCode), ref fLanguageCode, value); }
        }

        // Comma-separated, sorted and distinct service names taken from the default prices,
        // written by DoTransactions.
        private string fServicesProvided;
        [XafDisplayName("Services provided"), Size(1000), VisibleInDetailView(false), ToolTip("Displays services provided by this contractor according data from price-list")]
        public string ServicesProvided
        {
            get { return fServicesProvided; }
            set { SetPropertyValue(nameof(ServicesProvided), ref fServicesProvided, value); }
        }

        private AnalysisImportSettings fDefaultAnalysisImportSettings;
        [XafDisplayName("Default analysis import settings"), ToolTip("This set of settings will be automatically applied when importing analysis reports generated by CAT tools.")]
        [Association, VisibleInListView(false)]
        public AnalysisImportSettings DefaultAnalysisImportSettings
        {
            get { return fDefaultAnalysisImportSettings; }
            set { SetPropertyValue(nameof(DefaultAnalysisImportSettings), ref fDefaultAnalysisImportSettings, value); }
        }

        // Cache for AuditTrail. It stays null until the first read, after which the same
        // collection is returned.
        private XPCollection<AuditDataItemPersistent> auditTrail;

        // Chooses one tool marker in a fixed priority and is never stored. A non-blank
        // GroupShareId wins, then StudioName, then MemsourceId, otherwise Empty. A vendor with
        // both a StudioName and a MemsourceId shows the Trados marker. The result is drawn as a
        // 16-pixel picture.
        [XafDisplayName("CAT"), NonPersistent, VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false)]
        [VisibleInReports(false), ImageEditor(ListViewImageEditorMode = ImageEditorMode.PictureEdit, ListViewImageEditorCustomHeight = 16, DetailViewImageEditorFixedWidth = 16, DetailViewImageEditorFixedHeight = 16, DetailViewImageEditorMode = ImageEditorMode.PictureEdit)]
        public CATTool_Short CATImage
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(GroupShareId))
                {
                    return CATTool_Short.GroupShare;
                }

                if (!string.IsNullOrWhiteSpace(StudioName))
                {
                    return CATTool_Short.Trados;
                }

                if (!string.IsNullOrWhiteSpace(MemsourceId))
                {
                    return CATTool_Short.Memsource;
                }

                return CATTool_Short.Empty;
            }
        }

        // The vendor counts as busy in two cases: a period of unavailability covers the current
        // moment, with both ends inclusive, or an assignment in Sent status has a deadline that is
        // now or later. Sent assignments with no Term, or with a Term already past, do not make
        // the vendor busy. Each read loads both collections.
        [VisibleInDetailView(false)]
        public bool Available
        {
            get
            {
                if ((ContractorUnavailabilityCollection.Any(x => x.DateStart <= DateTime.Now && x.DateEnd >= DateTime.Now)) ||
                    (TranslationAssignmentCollection.Any(x => x.Status == ProjectAssignmentStatus.Sent && x.Term != null && x.Term.Value >= DateTime.Now)))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        // Text of open work, one line per service and unit within each Sent assignment. Details
        // are grouped by the pair (WorkingType, Unit) and their quantities are summed. For
        // example, details of 1000 and 500 words for the same service give "Translation / 1500
        // Word(s)". Groups are made per assignment, so the same service in two sent assignments
        // gives two lines. A missing service reads "Unknown service", and a missing unit leaves
        // the unit part out.
        [XafDisplayName("Currently in work"), VisibleInDetailView(false)]
        public string InWork
        {
            get
            {
                var result = new List<string>();
                foreach (var item in TranslationAssignmentCollection.Where(x => x.Status == ProjectAssignmentStatus.Sent))
                {
                    foreach (var group in item.TranslationAssignmentDetailCollection.GroupBy(x => new { x.WorkingType, x.Unit }))
                    {
                        var line = string.Empty;
                        if (group.Key.WorkingType != null)
                        {
                            line += group.Key.WorkingType.Name;
                        }
                        else
                        {
                            line += "Unknown service";
                        }
                        line += $" / {group.Sum(x => x.Quantity)}";
                        if (group.Key.Unit != null)
                        {
                            line += $" {group.Key.Unit.Name}(s)";
                        }
                        result.Add(line);
                    }
                }
                return String.Join(Environment.NewLine, result);
            }
        }

        // Starts from the current moment and moves it later to the latest Term among sent
        // assignments and to the latest end of any unavailability that covers now. It never moves
        // earlier. If the result still falls on today's date, null is returned, meaning available
        // today. So a term tomorrow at 10:00 returns that moment, while an absence ending tonight
        // returns null.
        [XafDisplayName("Date of availability"), VisibleInDetailView(false)]
        public DateTime? InWorkDateAvailable
        {
            get
            {
                DateTime maxTimeEnd = DateTime.Now;

                // Assignments without a Term are dropped here, so Term.Value below is never read
                // from a null.
                var assignments = TranslationAssignmentCollection.Where(x => x.Status == ProjectAssignmentStatus.Sent && x.Term != null).ToList();
                if (assignments.Any())
                {
                    DateTime maxTimeFinish = assignments.Max(x => x.Term.Value);
                    if (maxTimeFinish > maxTimeEnd)
                    {
                        maxTimeEnd = maxTimeFinish;
                    }
                }

                // Only periods that cover the current moment count here. A future absence does not
                // push the date out.
                var unav = ContractorUnavailabilityCollection.Where(x => x.DateStart <= DateTime.Now && x.DateEnd >= DateTime.Now).ToList();
                if (unav.Any())
                {
                    DateTime dateMax = unav.Max(x => x.DateEnd);
                    if (dateMax > maxTimeEnd)
                    {
                        maxTimeEnd = dateMax;
                    }
                }

                if (maxTimeEnd.Date == DateTime.Today)
                {
                    return null;
                }
                return maxTimeEnd;
            }
        }


        // Aggregated collections are owned parts of the vendor and are edited inside its detail
        // view. The collections without Aggregated link to records that exist on their own.
        [Association, Aggregated, XafDisplayName("Milestones")]
        public XPCollection<ContractorMilestone> ContractorMilestoneCollection
        {
            get { return GetCollection<ContractorMilestone>(nameof(ContractorMilestoneCollection)); }
        }
        [Association, Aggregated, XafDisplayName("Default prices")]
        public XPCollection<ContractorDefaultPrice> ContractorDefaultPriceCollection
        {
            get { return GetCollection<ContractorDefaultPrice>(nameof(ContractorDefaultPriceCollection)); }
        }
        [Association, Aggregated, XafDisplayName("Language list")]
        public XPCollection<ContractorLanguage> ContractorLanguageCollection
        {
            get { return GetCollection<ContractorLanguage>(nameof(ContractorLanguageCollection)); }
        }
        [Association, Aggregated, XafDisplayName("Payment methods")]
        public XPCollection<ContractorPaymentMethod> ContractorPaymentMethodCollection
        {
            get { return GetCollection<ContractorPaymentMethod>(nameof(ContractorPaymentMethodCollection)); }
        }
        [Association, Aggregated, XafDisplayName("Work fields")]
        public XPCollection<ContractorWorkField> ContractorWorkFieldCollection
        {
            get { return GetCollection<ContractorWorkField>(nameof(ContractorWorkFieldCollection)); }
        }
        // The association is named so that it pairs with the matching collection on
        // InternalFileAttachment. The class implements ISupportFileAttchments through it.
        [Association("Attachments-Contractors"), Aggregated, XafDisplayName("File attachments")]
        public XPCollection<InternalFileAttachment> InternalFileAttachmentCollection
        {
            get { return GetCollection<InternalFileAttachment>(nameof(InternalFileAttachmentCollection)); }
        }
        [Association, Aggregated, XafDisplayName("Days of unavailability")]
        public XPCollection<ContractorUnavailability> ContractorUnavailabilityCollection
        {
            get { return GetCollection<ContractorUnavailability>(nameof(ContractorUnavailabilityCollection)); }
        }
        // These hidden collections exist for the other side of their associations. OnDeleting
        // clears the links from MailSenderMessageCollection.
        [Association, Browsable(false)]
        public XPCollection<PaymentOut> PaymentOutCollection
        {
            get { return GetCollection<PaymentOut>(nameof(PaymentOutCollection)); }
        }
        [Association, Browsable(false)]
        public XPCollection<RegMutualExchange> RegMutualExchangeCollection
        {
            get { return GetCollection<RegMutualExchange>(nameof(RegMutualExchangeCollection)); }
        }
        [Association, Browsable(false)]
        public XPCollection<TranslationAssignmentPick> TranslationAssignmentPickCollection
        {
            get { return GetCollection<TranslationAssignmentPick>(nameof(TranslationAssignmentPickCollection)); }
        }
        [Association, Browsable(false)]
        public XPCollection<MailSenderMessage> MailSenderMessageCollection
        {
            get { return GetCollection<MailSenderMessage>(nameof(MailSenderMessageCollection)); }
        }
        [Association, XafDisplayName("Assignments")]
        public XPCollection<TranslationAssignment> TranslationAssignmentCollection
        {
            get { return GetCollection<TranslationAssignment>(nameof(TranslationAssignmentCollection)); }
        }
        [Association, XafDisplayName("Invoices")]
        public XPCollection<InvoiceIn> InvoiceInCollection
        {
            get { return GetCollection<InvoiceIn>(nameof(InvoiceInCollection)); }
        }
        // Two collections of the same SoftwareApplication type, so each needs its own association
        // name to keep professional and other software apart.
        [Association("Contractor-ProfSoftware"), XafDisplayName("Professional software")]
        public XPCollection<SoftwareApplication> ContractorProfessionalSoftwareCollection
        {
            get { return GetCollection<SoftwareApplication>(nameof(ContractorProfessionalSoftwareCollection)); }
        }
        [Association("Contractor-OtherSoftware"), XafDisplayName("Other software")]
        public XPCollection<SoftwareApplication> ContractorOtherSoftwareCollection
        {
            get { return GetCollection<SoftwareApplication>(nameof(ContractorOtherSoftwareCollection)); }
        }

        public Contractor(Session session) : base(session)
        {
        }

        // Loaded from the audit store on first access and cached in auditTrail, so later reads
        // reuse the same collection within this object's lifetime.
        [XafDisplayName("Audit trail")]
        public XPCollection<AuditDataItemPersistent> AuditTrail => auditTrail ?? (auditTrail = AuditedObjectWeakReference.GetAuditTrail(Session, this));
        // Runs only when a new vendor is created, not when one is loaded. Loaded records keep
        // their stored DateAdded and status.
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            DateAdded = DateTime.Now;
            EmploymentStatus = EmploymentStatus.Employed;
        }

        // Rebuilds the stored summary fields from the child collections. It returns early on an
        // invalidated object so that it never touches collections that can no longer be read.
        public override void DoTransactions()
        {
            base.DoTransactions();
            if (IsInvalidated)
            {
                return;
            }

            var str = String.Empty;
            // first stays true until an item is written, so a line break goes only between entries
            // and never before the first. Languages with a null Language are skipped entirely, so
            // they add no empty line.
            var first = true;
            foreach (var item in ContractorLanguageCollection)
            {
                if (item.Language != null)
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        str += Environment.NewLine;
                    }
                    str += item.Language.ShortName;
                }
            }
            Languages = str;

            str = String.Empty;
            first = true;
            // Unlike the language loop, every price produces a line even without a service or a
            // currency. A price of 0.12 with no service gives " - 0.1200 EUR". The "n4" format
            // uses the current culture, so the decimal and group separators depend on it.
            foreach (var item in ContractorDefaultPriceCollection)
            {
                var w = "";
                if (item.WorkType != null)
                {
                    w = item.WorkType.Name;
                }
                var v = item.RateValue.ToString("n4");
                var c = "";
                if (item.Currency != null)
                {
                    c = item.Currency.Name;
                }
                if (first)
                {
                    first = false;
                }
                else
                {
                    str += Environment.NewLine;
                }
                str += $"{w} - {v} {c}";
            }
            Rates = str;
            // Prices without a service are excluded. Duplicates collapse through Distinct, and
            // names are sorted by the default string ordering before joining with ", ".
            ServicesProvided = string.Join(", ", ContractorDefaultPriceCollection.Where(x => x.WorkType != null).Select(x => x.WorkType.Name).Distinct().OrderBy(x => x).ToList());

            // The reset makes a vendor whose ratings are all zero or negative end at 0 instead of
            // keeping an old average.
            AverageRating = 0;
            var rated = TranslationAssignmentCollection.Where(x => x.Rating > 0).ToArray();
            if (rated.Length > 0)
            {
                // Only positive ratings take part. The sum is converted to double before dividing,
                // so the division is not done in integers. Ratings 4, 5 and 5 give 14/3 = 4.67,
                // which rounds to 4.7. Ratings 4, 4, 5 and 4 give exactly 4.25, which AwayFromZero
                // rounds to 4.3, not to the even 4.2.
                AverageRating = Math.Round((Double)rated.Sum(x => x.Rating) / rated.Length, 1, MidpointRounding.AwayFromZero);
            }
        }

        // Cleans up before the vendor itself is deleted. The delete rules on the class already
        // block deletion while payments, assignments, incoming invoices or responsible-person
        // links exist, so those are not handled here.
        protected override void OnDeleting()
        {
            base.OnDeleting();

            // Each listed collection is deleted through the session together with its items.
            // Milestones and unavailability periods are not listed here.
            Session.Delete(InternalFileAttachmentCollection);
            Session.Delete(ContractorDefaultPriceCollection);
            Session.Delete(ContractorLanguageCollection);
            Session.Delete(ContractorOtherSoftwareCollection);
            Session.Delete(ContractorPaymentMethodCollection);
            Session.Delete(ContractorWorkFieldCollection);

            // Users tied to this vendor are kept and only lose the link, so deleting a vendor
            // never deletes an account.
            foreach (var item in new XPQuery<PermissionPolicyUserEvvavo>(Session).Where(x => x.Contractor == this))
            {
                item.Contractor = null;
            }
            // ToList copies the items first. Setting Contractor to null removes the message from
            // MailSenderMessageCollection through the association, which would otherwise change
            // the collection while it is being enumerated.
            foreach (var item in MailSenderMessageCollection.ToList())
            {
                item.Contractor = null;
            }
            // Notifications about this vendor are deleted outright rather than unlinked. The Any
            // check avoids a delete call when there are none.
            var notifications = new XPQuery<MyNotification>(Session).Where(x => x.Contractor == this).ToList();
            if (notifications.Any())
            {
                Session.Delete(notifications);
            }
        }
    }
}
