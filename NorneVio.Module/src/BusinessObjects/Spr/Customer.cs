/*
 * Holds one customer record that the object persistence layer maps, and keeps several derived
 * values in step with the stored fields. When an address part changes, a change handler rebuilds
 * the combined address text, and when a default rate is added, removed or edited, views are told
 * to recompute the price list. The price list is built on every read from the default rates and a
 * match-discount scheme, either the customer's own or the one on the first User found. Saving
 * rebuilds the summary text of the rates and the job and invoice counts. Blue Board data is
 * fetched on a background task and published on the calling UI context, and deletion removes
 * dependent documents and unlinks users first.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.CV;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Interfaces;
using NorneVio.Module.BusinessObjects.NonPersistent;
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
using System.Threading.Tasks;

namespace NorneVio.Module.BusinessObjects.Spr
{

    /// <summary>
    /// The two inverted reference rules block deletion while another Customer names this one as
    /// ParentCustomer or while any UserReference points to it. They are checked before the
    /// transaction starts, so OnDeleting never runs for a customer that is still referenced.
    /// </summary>
    [DefaultClassOptions()]
    [ImageName("spr.customer")]
    [NavigationItem("Reference data")]
    [RuleIsReferenced("IsRf.Customer.Customer", DefaultContexts.Delete, typeof(Customer), "ParentCustomer", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    [RuleIsReferenced("IsRf.Customer.UserReference", DefaultContexts.Delete, typeof(UserReference), "Customer", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    public class Customer : EntityBaseSpr, ISupportFileAttchments
    {

        /// <summary>
        /// First of three localized name variants. All three are hidden from list, lookup and
        /// dashboard views, so they can be edited in the detail view but do not appear in grids.
        /// </summary>
        string fNameL1;
        [XafDisplayName("Name localized 1")]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDashboards(false)]
        public string NameL1
        {
            get { return fNameL1; }
            set { SetPropertyValue("NameL1", ref fNameL1, value); }
        }

        string fNameL2;
        [XafDisplayName("Name localized 2")]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDashboards(false)]
        public string NameL2
        {
            get { return fNameL2; }
            set { SetPropertyValue("NameL2", ref fNameL2, value); }
        }

        string fNameL3;
        [XafDisplayName("Name localized 3")]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDashboards(false)]
        public string NameL3
        {
            get { return fNameL3; }
            set { SetPropertyValue("NameL3", ref fNameL3, value); }
        }

        /// <summary>
        /// Stored with a length limit of 100 characters, which is shorter than the 500 allowed for
        /// Street or the 1000 allowed for Address.
        /// </summary>
        string fNameShort;
        [Size(100), XafDisplayName("Short name")]
        public string NameShort
        {
            get { return fNameShort; }
            set { SetPropertyValue("NameShort", ref fNameShort, value); }
        }

        /// <summary>
        /// AfterConstruction sets new customers to 2 decimal places. Records loaded from the
        /// database keep whatever value was saved.
        /// </summary>
        short fRound;
        [XafDisplayName("Default rounding (decimal places)")]
        public short Round
        {
            get { return fRound; }
            set { SetPropertyValue("Round", ref fRound, value); }
        }

        /// <summary>
        /// Filled by GenerateAddress whenever Street, House, Zip, City, State or CountryRef
        /// changes. A value typed directly into Address lasts only until one of those parts is
        /// edited again.
        /// </summary>
        string fAddress;
        [Size(1000), XafDisplayName("Full address")]
        public string Address
        {
            get { return fAddress; }
            set { SetPropertyValue("Address", ref fAddress, value); }
        }

        /// <summary>
        /// Joins the address parts into at most three lines: street and house, zip and city, then
        /// state and country. For example, Street "Main St", House "5", Zip "1000", City "Town", no
        /// State and a Country named "X" give "Main St, 5", a newline, "1000 Town", a newline and
        /// "X".
        /// </summary>
        void GenerateAddress()
        {
            // Street may be null. C# string concatenation treats null as empty, so the appends
            // below still work, but if every part is blank the result is Street itself, which can
            // be null.
            string useAddress = Street;

            // The comma separator is added only when there is already street text, so a house with
            // no street gives just the house value.
            if (!Helpers.Helpers.IsNullOrWhiteSpace(House))
            {
                if (!Helpers.Helpers.IsNullOrWhiteSpace(useAddress))
                {
                    useAddress += ", ";
                }

                useAddress += House;
            }

            // A second line is opened if either zip or city is present. With only a zip, the line
            // ends in a trailing space, because the space is appended together with the zip.
            if (!Helpers.Helpers.IsNullOrWhiteSpace(Zip) || !Helpers.Helpers.IsNullOrWhiteSpace(City))
            {
                useAddress += Environment.NewLine;

                if (!Helpers.Helpers.IsNullOrWhiteSpace(Zip))
                {
                    useAddress += Zip + " ";
                }

                useAddress += City;
            }

            // The third line appears when a State is set, a country is linked, or both.
            if (!Helpers.Helpers.IsNullOrWhiteSpace(State) || CountryRef != null)
            {
                useAddress += Environment.NewLine;

                if (!Helpers.Helpers.IsNullOrWhiteSpace(State))
                {
                    useAddress += State;
                }

                // The comma goes between the state and the country only when both exist. Otherwise
                // the country name stands alone on its line.
                if (!Helpers.Helpers.IsNullOrWhiteSpace(State) && CountryRef != null)
                {
                    useAddress += ", " + CountryRef.Name;
                }
                else if (CountryRef != null)
                {
                    useAddress += CountryRef.Name;
                }
            }

            // Assigning Address raises Changed with the property name "Address", which
            // Customer_Changed does not handle, so the rebuild cannot call itself again.
            Address = useAddress;
        }

        /// <summary>
        /// Street, House, Zip, City, State and CountryRef are the inputs watched by
        /// Customer_Changed. Editing any of them rewrites Address.
        /// </summary>
        string fStreet;
        [XafDisplayName("Street"), Size(500)]
        public string Street
        {
            get { return fStreet; }
            set { SetPropertyValue("Street", ref fStreet, value); }
        }

        string fHouse;
        [XafDisplayName("House")]
        public string House
        {
            get { return fHouse; }
            set { SetPropertyValue("House", ref fHouse, value); }
        }

        string fZip;
        [XafDisplayName("Zip")]
        public string Zip
        {
            get { return fZip; }
            set { SetPropertyValue("Zip", ref fZip, value); }
        }

        string fCity;
        [XafDisplayName("City"), Size(100)]
        public string City
        {
            get { return fCity; }
            set { SetPropertyValue("City", ref fCity, value); }
        }

        string fState;
        [XafDisplayName("State"), Size(100)]
        public string State
        {
            get { return fState; }
            set { SetPropertyValue("State", ref fState, value); }
        }

        /// <summary>
        /// Only the Name of the linked Country goes into the generated address text. Renaming the
        /// Country object does not update Address here until some address part of this customer
        /// changes.
        /// </summary>
        Country fCountryRef;
        [XafDisplayName("Country")]
        [Association]
        public Country CountryRef
        {
            get { return fCountryRef; }
            set { SetPropertyValue("CountryRef", ref fCountryRef, value); }
        }

        string fAddressCode;
        [XafDisplayName("Address code")]
        [ToolTip("For Italian e-invoices")]
        [VisibleInListView(false)]
        public string AddressCode
        {
            get { return fAddressCode; }
            set { SetPropertyValue("AddressCode", ref fAddressCode, value); }
        }

        int fStandardTerm;
        [XafDisplayName("Number of days")]
        public int StandardTerm
        {
            get { return fStandardTerm; }
            set { SetPropertyValue("StandardTerm", ref fStandardTerm, value); }
        }

        DateTime? fFirstContact;
        [XafDisplayName("Date of first contact")]
        public DateTime? FirstContact
        {
            get { return fFirstContact; }
            set { SetPropertyValue("FirstContact", ref fFirstContact, value); }
        }

        string fWebPortal;
        [Size(400), XafDisplayName("Web-address"), EditorAlias("URLEditor")]

        public string WebPortal
        {
            get { return fWebPortal; }
            set { SetPropertyValue("WebPortal", ref fWebPortal, value); }
        }

        string fWebPortalLogin;
        [Size(400), XafDisplayName("Web-portal login")]
        [VisibleInListView(false)]
        public string WebPortalLogin
        {
            get { return fWebPortalLogin; }
            set { SetPropertyValue("WebPortalLogin", ref fWebPortalLogin, value); }
        }

        string fWebPortalPassword;
        [Size(400), XafDisplayName("Web-portal password")]
        [VisibleInListView(false)]
        public string WebPortalPassword
        {
            get { return fWebPortalPassword; }
            set { SetPropertyValue("WebPortalPassword", ref fWebPortalPassword, value); }
        }

        string fInvoicingDetails;
        [Size(4000), XafDisplayName("Comments")]
        public string InvoicingDetails
        {
            get { return fInvoicingDetails; }
            set { SetPropertyValue("InvoicingDetails", ref fInvoicingDetails, value); }
        }

        /// <summary>
        /// New customers start at 1 through AfterConstruction. Zero or negative values are not
        /// prevented anywhere in this class.
        /// </summary>
        int fInvoicingAmount;
        [XafDisplayName("Invoicing threshold")]
        public int InvoicingAmount
        {
            get { return fInvoicingAmount; }
            set { SetPropertyValue("InvoicingAmount", ref fInvoicingAmount, value); }
        }

        CustomerCategory fCategory;
        [Association]
        public CustomerCategory Category
        {
            get { return fCategory; }
            set { SetPropertyValue("Category", ref fCategory, value); }
        }

        string fCode;
        [XafDisplayName("Customer code"), Size(100)]
        public string Code
        {
            get { return fCode; }
            set { SetPropertyValue("Code", ref fCode, value); }
        }

        string fVAT;
        [Size(100)]
        public string VAT
        {
            get { return fVAT; }
            set { SetPropertyValue("VAT", ref fVAT, value); }
        }

        Currency fDefaultCurrency;
        [Association()]
        [VisibleInListView(false)]
        [XafDisplayName("Default currency")]
        public Currency DefaultCurrency
        {
            get { return fDefaultCurrency; }
            set { SetPropertyValue<Currency>("DefaultCurrency", ref fDefaultCurrency, value); }
        }

        /// <summary>
        /// The three tax references point to the same Tax type. XPO therefore needs a distinct
        /// association name on each, so that every reference pairs with its own collection on Tax.
        /// </summary>
        Tax fDefaultTax1;
        [XafDisplayName("Default tax 1"), Association("CustomerTax1-Tax")]
        public Tax DefaultTax1
        {
            get { return fDefaultTax1; }
            set { SetPropertyValue("DefaultTax1", ref fDefaultTax1, value); }
        }

        Tax fDefaultTax2;
        [XafDisplayName("Default tax 2"), Association("CustomerTax2-Tax")]
        public Tax DefaultTax2
        {
            get { return fDefaultTax2; }
            set { SetPropertyValue("DefaultTax2", ref fDefaultTax2, value); }
        }

        Tax fDefaultTax3;
        [XafDisplayName("Default tax 3"), Association("CustomerTax3-Tax")]
        public Tax DefaultTax3
        {
            get { return fDefaultTax3; }
            set { SetPropertyValue("DefaultTax3", ref fDefaultTax3, value); }
        }

        string fTaxNumber;
        [XafDisplayName("Tax number"), Size(100)]
        public string TaxNumber
        {
            get { return fTaxNumber; }
            set { SetPropertyValue("TaxNumber", ref fTaxNumber, value); }
        }

        /// <summary>
        /// The image bytes are stored in the customer record itself. The backing field is declared
        /// below the property, and XPO persists the value through the property.
        /// </summary>
        [MemberDesignTimeVisibility(true)]
        [ImageEditor(ListViewImageEditorCustomHeight = 30, DetailViewImageEditorFixedHeight = 100, DetailViewImageEditorMode = ImageEditorMode.PictureEdit, ImageSizeMode = ImageSizeMode.Zoom)]
        public byte[] Logo
        {
            get { return fLogo; }
            set { SetPropertyValue("Logo", ref fLogo, value); }
        }
        byte[] fLogo;

        string fDefaultInvoiceTemplate;
        [Size(300)]
        [XafDisplayName("Default invoice template")]
        [EditorAlias("InvoiceTemplate")]
        [VisibleInListView(false)]
        public string DefaultInvoiceTemplate
        {
            get { return fDefaultInvoiceTemplate; }
            set { SetPropertyValue("DefaultInvoiceTemplate", ref fDefaultInvoiceTemplate, value); }
        }

        /// <summary>
        /// Pairs with CustomerCollection. While any child customer points here, the delete rule on
        /// the class refuses to delete this one.
        /// </summary>
        Customer fParentCustomer;
        [XafDisplayName("Parent customer")]
        [Association]
        [VisibleInListView(false)]
        public Customer ParentCustomer
        {
            get { return fParentCustomer; }
            set { SetPropertyValue("ParentCustomer", ref fParentCustomer, value); }
        }

        /// <summary>
        /// PriceList uses this scheme first. When it is null, PriceList falls back to the
        /// DefaultFuzzyTypeSet of the first User returned by the session.
        /// </summary>
        FuzzyTypeKit fDefaultFuzzyTypeSet;
        [Association()]
        [VisibleInListView(false)]
        [XafDisplayName("Default fuzzy type scheme")]
        public FuzzyTypeKit DefaultFuzzyTypeSet
        {
            get { return fDefaultFuzzyTypeSet; }
            set { SetPropertyValue<FuzzyTypeKit>("DefaultFuzzyTypeSet", ref fDefaultFuzzyTypeSet, value); }
        }

        /// <summary>
        /// Passed as is to ProzIntegration.GetBlueBoardDataFull by BlueBoardFill. It is 0 for
        /// customers that never had an id entered.
        /// </summary>
        int fBlueBoardId;
        [VisibleInListView(false)]
        [XafDisplayName("ProZ.com Blue Board Id")]
        public int BlueBoardId
        {
            get { return fBlueBoardId; }
            set { SetPropertyValue("BlueBoardId", ref fBlueBoardId, value); }
        }

        /// <summary>
        /// Set to true by the BlueBoardFill continuation when the current user's id appears among
        /// the entries. No code in this class ever clears it back to false.
        /// </summary>
        bool fBlueBoardFeedbackLeft;
        [XafDisplayName("Feedback left")]
        public bool BlueBoardFeedbackLeft
        {
            get { return fBlueBoardFeedbackLeft; }
            set { SetPropertyValue("BlueBoardFeedbackLeft", ref fBlueBoardFeedbackLeft, value); }
        }

        decimal fMinCharge;
        [VisibleInListView(false)]
        [XafDisplayName("Minimal charge")]
        public decimal MinCharge
        {
            get { return fMinCharge; }
            set { SetPropertyValue("MinCharge", ref fMinCharge, value); }
        }

        InvoiceDefaultDueDateType fDefaultInvoiceDueDateType;
        [VisibleInListView(false)]
        [XafDisplayName("Method of determining invoice due date")]
        public InvoiceDefaultDueDateType DefaultInvoiceDueDateType
        {
            get { return fDefaultInvoiceDueDateType; }
            set { SetPropertyValue("DefaultInvoiceDueDateType", ref fDefaultInvoiceDueDateType, value); }
        }

        int fDefaultInvoiceDueDateDays;
        [VisibleInListView(false)]
        [XafDisplayName("Day number")]
        public int DefaultInvoiceDueDateDays
        {
            get { return fDefaultInvoiceDueDateDays; }
            set { SetPropertyValue("DefaultInvoiceDueDateDays", ref fDefaultInvoiceDueDateDays, value); }
        }

        PaymentMethod fDefaultPaymentMethod;
        [Association()]
        [VisibleInListView(false)]
        [XafDisplayName("Default payment method")]
        public PaymentMethod DefaultPaymentMethod
        {
            get { return fDefaultPaymentMethod; }
            set { SetPropertyValue<PaymentMethod>("DefaultPaymentMethod", ref fDefaultPaymentMethod, value); }
        }

        string fPhone;
        [Size(100), VisibleInListView(false)]
        public string Phone
        {
            get { return fPhone; }
            set { SetPropertyValue("Phone", ref fPhone, value); }
        }

        string fFax;
        [Size(100), VisibleInListView(false)]

        public string Fax
        {
            get { return fFax; }
            set { SetPropertyValue("Fax", ref fFax, value); }
        }

        string fSupplierCode;
        [Size(100), XafDisplayName("Supplier code")]
        [VisibleInListView(false)]
        public string SupplierCode
        {
            get { return fSupplierCode; }
            set { SetPropertyValue("SupplierCode", ref fSupplierCode, value); }
        }

        /// <summary>
        /// DoTransactions overwrites this text on every save from the rates marked
        /// DisplayInClientList, so manual edits here are lost at the next save.
        /// </summary>
        string fDefaultRate;
        [Size(4000), XafDisplayName("Default prices")]
        public string DefaultRate
        {
            get { return fDefaultRate; }
            set { SetPropertyValue("DefaultRate", ref fDefaultRate, value); }
        }

        /// <summary>
        /// This count and the one below are written by FillRecentJobsInvoices. They are marked
        /// NonCloneable so that a copied customer does not inherit another customer's statistics.
        /// </summary>
        int fNumberOfJobs;
        [NonCloneable]
        [VisibleInListView(true)]
        [VisibleInDetailView(false)]
        [VisibleInDashboards(false)]
        [XafDisplayName("Number of jobs")]
        public int NumberOfJobs
        {
            get { return fNumberOfJobs; }
            set { SetPropertyValue("NumberOfJobs", ref fNumberOfJobs, value); }
        }

        int fNumberOfInvoices;
        [NonCloneable]
        [VisibleInListView(true)]
        [VisibleInDetailView(false)]
        [VisibleInDashboards(false)]
        [XafDisplayName("Number of invoices")]
        public int NumberOfInvoices
        {
            get { return fNumberOfInvoices; }
            set { SetPropertyValue("NumberOfInvoices", ref fNumberOfInvoices, value); }
        }

        /// <summary>
        /// A non-nullable DateTime, so it holds DateTime.MinValue until FillRecentJobsInvoices
        /// finds a job. It is not cleared when all jobs are later removed.
        /// </summary>
        DateTime fLatestJob;
        [NonCloneable]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInDashboards(false)]
        [XafDisplayName("Latest job")]
        public DateTime LatestJob
        {
            get { return fLatestJob; }
            set { SetPropertyValue("LatestJob", ref fLatestJob, value); }
        }

        DateTime fLatestInvoice;
        [NonCloneable]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInDashboards(false)]
        [XafDisplayName("Latest invoice")]
        public DateTime LatestInvoice
        {
            get { return fLatestInvoice; }
            set { SetPropertyValue("LatestInvoice", ref fLatestInvoice, value); }
        }

        Guid fLastPM;
        [System.ComponentModel.Browsable(false)]
        public Guid LastPM
        {
            get { return fLastPM; }
            set { SetPropertyValue("LastPM", ref fLastPM, value); }
        }

        bool fHideFromQuickJobCreation;
        [VisibleInReports(false)]
        [VisibleInDashboards(false)]
        [VisibleInListView(false)]
        [XafDisplayName("Hide from Quick job creation list")]
        public bool HideFromQuickJobCreation
        {
            get { return fHideFromQuickJobCreation; }
            set { SetPropertyValue("HideFromQuickJobCreation", ref fHideFromQuickJobCreation, value); }
        }

        string fDefaultLanguage;
        [XafDisplayName("Default formatting language")]
        [ToolTip("Default culture for documents, used to format dates and numbers, if this language should differ from current default system culture.")]
        [VisibleInListView(false)]
        [VisibleInReports(false)]
        [VisibleInDashboards(false)]
        [EditorAlias("CultureEditor")]
        public string DefaultLanguage
        {
            get { return fDefaultLanguage; }
            set { SetPropertyValue("DefaultLanguage", ref fDefaultLanguage, value); }
        }

        int fNumerationSequence;
        [XafDisplayName("Numeration sequence")]
        [VisibleInListView(false)]
        [VisibleInReports(false)]
        [VisibleInDashboards(false)]
        [DefaultValue(1)]
        public int NumerationSequence
        {
            get { return fNumerationSequence; }
            set { SetPropertyValue("NumerationSequence", ref fNumerationSequence, value); }
        }

        /// <summary>
        /// Read only by CATImage, where any non-blank value switches the icon on.
        /// </summary>
        string fStudioId;
        [Browsable(false)]
        public string StudioId
        {
            get { return fStudioId; }
            set { SetPropertyValue("StudioId", ref fStudioId, value); }
        }

        AnalysisImportSettings fDefaultAnalysisImportSettings;
        [XafDisplayName("Default analysis import settings")]
        [ToolTip("This set of settings will be automatically applied when importing analysis reports generated by CAT tools.")]
        [Association]
        [VisibleInListView(false)]
        public AnalysisImportSettings DefaultAnalysisImportSettings
        {
            get { return fDefaultAnalysisImportSettings; }
            set { SetPropertyValue("DefaultAnalysisImportSettings", ref fDefaultAnalysisImportSettings, value); }
        }

        /// <summary>
        /// Computed on each read from StudioId and never stored. It returns the non-empty
        /// CATTool_Short value when StudioId has text and CATTool_Short.Empty otherwise.
        /// </summary>
        [NonPersistent]
        [XafDisplayName("CAT")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDashboards(false)]
        [VisibleInReports(false)]
        [ImageEditor(ListViewImageEditorMode = ImageEditorMode.PictureEdit, ListViewImageEditorCustomHeight = 16, DetailViewImageEditorFixedWidth = 16, DetailViewImageEditorFixedHeight = 16, DetailViewImageEditorMode = ImageEditorMode.PictureEdit)]
        public CATTool_Short CATImage
        {
            get
            {
                if (!Helpers.Helpers.IsNullOrWhiteSpace(StudioId))
                {
                    return CATTool_Short.Trados;
                }

                return CATTool_Short.Empty;
            }
        }

        /// <summary>
        /// This property and the LWA and entry properties below are plain auto-properties that are
        /// not persisted. Their setters raise no change notification, which is why BlueBoardFill
        /// raises the events itself after filling them.
        /// </summary>
        [XafDisplayName("Blue Board URL")]
        [NonPersistent]
        [VisibleInListView(false)]
        [VisibleInDashboards(false)]
        [VisibleInReports(false)]
        [EditorAlias("URLLabel")]
        public string BlueBoardURL { get; set; }

        [XafDisplayName("LWA, overall")]
        [NonPersistent]
        [VisibleInListView(false)]
        [VisibleInDashboards(false)]
        [VisibleInReports(false)]
        [EditorAlias("UneditableLabel")]
        public decimal LWAOverall { get; set; }

        [XafDisplayName("LWA records, overall")]
        [NonPersistent]
        [VisibleInListView(false)]
        [VisibleInDashboards(false)]
        [VisibleInReports(false)]
        [EditorAlias("UneditableLabel")]
        public int LWARecords { get; set; }

        [XafDisplayName("LWA, last 12 months")]
        [NonPersistent]
        [VisibleInListView(false)]
        [VisibleInDashboards(false)]
        [VisibleInReports(false)]
        [EditorAlias("UneditableLabel")]
        public decimal LWA12 { get; set; }

        [XafDisplayName("LWA records (last 12 months)")]
        [NonPersistent]
        [VisibleInListView(false)]
        [VisibleInDashboards(false)]
        [VisibleInReports(false)]
        [EditorAlias("UneditableLabel")]
        public int LWARecords12 { get; set; }

        [XafDisplayName("Blue Board entries")]
        [NonPersistent]
        [VisibleInListView(false)]
        [VisibleInDashboards(false)]
        [VisibleInReports(false)]
        [EditorAlias("UneditableLabel")]
        public List<BlueBoardEntry> BlueBoardEntries { get; set; }

        /// <summary>
        /// Must be called on a thread that has a synchronization context, such as the UI thread.
        /// TaskScheduler.FromCurrentSynchronizationContext throws when none exists, and the
        /// continuation is marshalled back to that context. The network call runs on the thread
        /// pool so the view does not block.
        /// </summary>
        public void BlueBoardFill()
        {
            // Values are cleared synchronously first, so data from an earlier call, or from
            // another customer shown in the same view, is not displayed while the new request is
            // running.
            BlueBoardURL = string.Empty;
            LWAOverall = 0;
            LWARecords = 0;
            LWA12 = 0;
            LWARecords12 = 0;
            BlueBoardEntries = new List<BlueBoardEntry>();

            Task.Run(() =>
            {
                // The fetch runs on a background thread. Its results are written into the
                // properties there, but views learn about them only through the continuation
                // below.
                BlueBoardEntryFullResponse result = ProzIntegration.GetBlueBoardDataFull(BlueBoardId);

                // A null response or a response with no data leaves the values cleared above:
                // empty strings, zeros and an empty list.
                if (result != null && result.data != null)
                {
                    BlueBoardURL = result.data.summary.web_url;
                    // The summary numbers are converted explicitly to the decimal and int types of
                    // the display properties.
                    LWAOverall = (decimal)result.data.summary.overall_lwa_avg;
                    LWARecords = (int)result.data.summary.overall_lwa_num_entries;
                    LWA12 = (decimal)result.data.summary._12mo_lwa_avg;
                    LWARecords12 = (int)result.data.summary._12mo_lwa_num_entries;
                    BlueBoardEntries = result.data.entries;
                }
            }).ContinueWith((s) =>
            {
                // The continuation runs whether the fetch succeeded or failed, because
                // ContinueWith is called without options. On failure it publishes the cleared
                // values.
                RaisePropertyChangedEvent("BlueBoardURL");
                RaisePropertyChangedEvent("LWAOverall");
                RaisePropertyChangedEvent("LWARecords");
                RaisePropertyChangedEvent("LWA12");
                RaisePropertyChangedEvent("LWARecords12");
                RaisePropertyChangedEvent("BlueBoardEntries");

                // Matching uses the current user's own Blue Board id. If that id is blank, the
                // feedback flag is left unchanged.
                string myId = ProzIntegration.GetUserProzId();

                if (!Helpers.Helpers.IsNullOrWhiteSpace(myId))
                {
                    // Entries without a user object are filtered out before their uuid is
                    // compared, so anonymous entries never match.
                    if (BlueBoardEntries.Where(x => x.user != null).FirstOrDefault(x => x.user.uuid == myId) != null)
                    {
                        // The flag is assigned only when it is still false. This avoids raising a
                        // property change, and marking the object modified, when nothing actually
                        // changes.
                        if (!BlueBoardFeedbackLeft)
                        {
                            BlueBoardFeedbackLeft = true;
                        }
                    }
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Rebuilt from scratch on every read and never stored. Every default rate becomes a row at
        /// factor 100, meaning a full-price row. Then, for each currency, the first countable-unit
        /// rate of every work type and language pair is expanded into one row per fuzzy type in the
        /// scheme.
        /// </summary>
        [XafDisplayName("Price list")]
        [VisibleInDashboards(false)]
        public List<CustomerPriceList> PriceList
        {
            get
            {
                // Scheme choice: the customer's own scheme first, otherwise the first User's
                // scheme. With neither available, the method returns only the plain rows.
                FuzzyTypeKit set = null;

                if (DefaultFuzzyTypeSet != null)
                {
                    set = DefaultFuzzyTypeSet;
                }
                else
                {
                    // The query has no ordering, so "first" is whichever User the session returns
                    // first.
                    User user = new XPQuery<User>(Session).FirstOrDefault();

                    if (user != null && user.DefaultFuzzyTypeSet != null)
                    {
                        set = user.DefaultFuzzyTypeSet;
                    }
                }

                List<CustomerPriceList> ret = new List<CustomerPriceList>();

                foreach (CustomerDefaultRate i in CustomerDefaultRateCollection)
                {
                    // Every base row starts at factor 100. This marks it as the full price until
                    // the expansion below finds its fuzzy type in the scheme and records the real
                    // factor.
                    ret.Add(new CustomerPriceList
                    {
                        Customer = this,
                        Currency = i.Currency?.Name,
                        Language = i.LanguageCombination?.Name,
                        FuzzyType = i.FuzzyType?.Name,
                        FuzzyTypeEntity = i.FuzzyType,
                        FuzzyFactor = 100,
                        Unit = i.Unit?.Name,
                        UnitEntity = i.Unit,
                        WorkType = i.WorkType?.Name,
                        Price = i.RateValue,
                        FieldCategory = i.WorkFieldCategory?.Name
                    });
                }

                if (set != null)
                {
                    // Grouping by currency name keeps expansions separate per currency. GroupBy
                    // builds its groups when the loop starts, so rows added to ret later are never
                    // grouped or expanded themselves.
                    foreach (var currencyGroup in ret.GroupBy(x => x.Currency))
                    {
                        // Holds the work type and language pairs already expanded within this
                        // currency. The key leaves out Unit, so a second countable unit for the
                        // same pair is not expanded.
                        List<KeyValuePair<string, string>> useAlready = new List<KeyValuePair<string, string>>();

                        // Rows with no unit, a flat-rate unit or a time unit are left as single
                        // rows, because match discounts are applied only to countable units.
                        // ToList takes a snapshot before ret grows.
                        foreach (CustomerPriceList price in currencyGroup.Where(x => x.UnitEntity != null && !x.UnitEntity.FlatRate && !x.UnitEntity.IsTime).ToList())
                        {
                            // A pair not yet used yields a default KeyValuePair with a null Value,
                            // so the row is expanded. A row whose language is blank can never be
                            // recorded with a readable value, so every such row is expanded.
                            if (Helpers.Helpers.IsNullOrWhiteSpace(useAlready.FirstOrDefault(x => x.Key == price.WorkType && x.Value == price.Language).Value))
                            {
                                // The rate is first brought back to a full 100% price so that each
                                // discount is applied from the same base.
                                decimal rate = price.Price;

                                if (price.FuzzyTypeEntity != null)
                                {
                                    price.FuzzyTypeOrder = price.FuzzyTypeEntity.SortOrder;

                                    FuzzyTypeKitDetail oneUsed = set.FuzzyTypeKitDetailCollection.FirstOrDefault(x => x.FuzzyType == price.FuzzyTypeEntity);

                                    // Example: a row priced 0.05 whose fuzzy type has factor 50 in
                                    // the scheme gives 0.05 / 50 * 100 = 0.10. A factor of 0 is
                                    // skipped so that it cannot cause a division by zero, and the
                                    // price is then used unchanged.
                                    if (oneUsed != null && oneUsed.Factor != 0)
                                    {
                                        rate = rate / oneUsed.Factor * 100;
                                    }
                                }

                                // Scheme details without a fuzzy type are ignored, because the
                                // generated rows need a fuzzy type name.
                                foreach (FuzzyTypeKitDetail fuzzy in set.FuzzyTypeKitDetailCollection.Where(x => x.FuzzyType != null))
                                {
                                    // Looks for an existing row with the same work type, unit,
                                    // fuzzy type name, language and currency. This includes the
                                    // source row itself and any default rate entered explicitly
                                    // for that fuzzy type.
                                    CustomerPriceList existing = ret.FirstOrDefault(x => x.WorkType == price.WorkType && x.Unit == price.Unit && x.FuzzyType == fuzzy.FuzzyType.Name && x.Language == price.Language && x.Currency == currencyGroup.Key);

                                    if (existing == null)
                                    {
                                        // Generated price = full rate × factor / 100. For example,
                                        // a full rate of 0.10 and a factor of 30 give 0.03.
                                        CustomerPriceList generated = new CustomerPriceList()
                                        {
                                            Customer = this,
                                            Currency = price.Currency,
                                            Language = price.Language,
                                            FuzzyType = fuzzy.FuzzyType.Name,
                                            FuzzyTypeEntity = fuzzy.FuzzyType,
                                            FuzzyTypeOrder = fuzzy.FuzzyType.SortOrder,
                                            FuzzyFactor = fuzzy.Factor,
                                            Unit = price.Unit,
                                            UnitEntity = price.UnitEntity,
                                            WorkType = price.WorkType,
                                            Price = rate * fuzzy.Factor / 100,
                                            FieldCategory = price.FieldCategory
                                        };

                                        ret.Add(generated);
                                    }
                                    else
                                    {
                                        // A row that already exists keeps its entered price and
                                        // takes only the scheme's factor and sort order. An
                                        // explicit default rate therefore overrides the computed
                                        // discount.
                                        existing.FuzzyFactor = fuzzy.Factor;
                                        existing.FuzzyTypeOrder = fuzzy.FuzzyType.SortOrder;
                                    }
                                }

                                // A source row with no fuzzy type is dropped once its fuzzy
                                // variants have been generated, so the list does not show an
                                // unlabelled duplicate of the full-price row.
                                if (price.FuzzyTypeEntity == null)
                                {
                                    ret.Remove(price);
                                }

                                // Marks the pair as done so that later rows in this currency with
                                // the same work type and language are skipped.
                                useAlready.Add(new KeyValuePair<string, string>(price.WorkType, price.Language));
                            }
                        }
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// The reverse side of ParentCustomer, listing the child customers. It is hidden in the UI,
        /// and its non-emptiness is what the delete rule checks.
        /// </summary>
        [Association]
        [Browsable(false)]
        public XPCollection<Customer> CustomerCollection
        {
            get { return GetCollection<Customer>("CustomerCollection"); }
        }

        /// <summary>
        /// Aggregated, so the attachments belong to the customer and are deleted together with it.
        /// OnDeleting also deletes them explicitly.
        /// </summary>
        [Association("Attachments-Customers"), Aggregated]
        [VisibleInDashboards(false)]
        [XafDisplayName("File attachments")]
        public XPCollection<NorneVio.Module.BusinessObjects.Other.InternalFileAttachment> InternalFileAttachmentCollection
        {
            get { return GetCollection<NorneVio.Module.BusinessObjects.Other.InternalFileAttachment>("InternalFileAttachmentCollection"); }
        }

        /// <summary>
        /// The document collections from here through credit notes are NonCloneable so that copying
        /// a customer does not copy its business history. OnDeleting deletes each of them.
        /// </summary>
        [Association()]
        [NonCloneable]
        [VisibleInDashboards(false)]
        [XafDisplayName("Translation projects")]
        public XPCollection<TranslationProject> TranslationProjectCollection
        {
            get { return GetCollection<TranslationProject>("TranslationProjectCollection"); }
        }

        [Association()]
        [NonCloneable]
        [VisibleInDashboards(false)]
        [XafDisplayName("Translation jobs")]
        public XPCollection<TranslationJob> TranslationJobCollection
        {
            get { return GetCollection<TranslationJob>("TranslationJobCollection"); }
        }

        [Association()]
        [NonCloneable]
        [VisibleInDashboards(false)]
        [XafDisplayName("Quotes")]
        public XPCollection<Quote> QuoteCollection
        {
            get { return GetCollection<Quote>("QuoteCollection"); }
        }

        [Association()]
        [NonCloneable]
        [VisibleInDashboards(false)]
        [XafDisplayName("Invoices")]
        public XPCollection<Invoice> InvoiceCollection
        {
            get { return GetCollection<Invoice>("InvoiceCollection"); }
        }

        [Association()]
        [NonCloneable]
        [VisibleInDashboards(false)]
        [XafDisplayName("Payments")]
        public XPCollection<Payment> PaymentCollection
        {
            get { return GetCollection<Payment>("PaymentCollection"); }
        }

        [Association()]
        [NonCloneable]
        [VisibleInDashboards(false)]
        [XafDisplayName("Credit notes")]
        public XPCollection<CreditNote> CreditNoteCollection
        {
            get { return GetCollection<CreditNote>("CreditNoteCollection"); }
        }

        [Association()]
        [Browsable(false)]
        public XPCollection<UserReference> UserReferenceCollection
        {
            get { return GetCollection<UserReference>("UserReferenceCollection"); }
        }

        /// <summary>
        /// An aggregated, hidden collection. XPO deletes its items together with the customer, and
        /// cloning leaves them out.
        /// </summary>
        [Association, Aggregated]
        [NonCloneable]
        [Browsable(false)]
        public XPCollection<RegMutualExchange> RegMutualExchangeCollection
        {
            get { return GetCollection<RegMutualExchange>("RegMutualExchangeCollection"); }
        }

        /// <summary>
        /// Changes to this collection raise a PriceList change through the handler attached in the
        /// constructor. The rows flagged DisplayInClientList also feed the DefaultRate text in
        /// DoTransactions.
        /// </summary>
        [Association, Aggregated]
        [VisibleInDashboards(false)]
        [XafDisplayName("Default rates")]
        public XPCollection<CustomerDefaultRate> CustomerDefaultRateCollection
        {
            get { return GetCollection<CustomerDefaultRate>("CustomerDefaultRateCollection"); }
        }

        [Association, Aggregated]
        [NonCloneable]
        [VisibleInDashboards(false)]
        [XafDisplayName("Milestones")]
        public XPCollection<CustomerMilestone> CustomerMilestoneCollection
        {
            get { return GetCollection<CustomerMilestone>("CustomerMilestoneCollection"); }
        }

        [Association, Aggregated]
        [NonCloneable]
        [VisibleInDashboards(false)]
        [XafDisplayName("Contacts")]
        public XPCollection<Employee> EmployeeCollection
        {
            get { return GetCollection<Employee>("EmployeeCollection"); }
        }

        /// <summary>
        /// Cached after the first read so that repeated access by the UI does not query the audit
        /// data again. The cache lives as long as this object instance.
        /// </summary>
        XPCollection<AuditDataItemPersistent> auditTrail = null;
        [VisibleInDashboards(false)]
        [XafDisplayName("Audit trail")]
        public XPCollection<AuditDataItemPersistent> AuditTrail
        {
            get
            {
                if (auditTrail == null)
                {
                    auditTrail = AuditedObjectWeakReference.GetAuditTrail(Session, this);
                }
                return auditTrail;
            }
        }

        /// <summary>
        /// Runs before the delete is committed. The base logic runs first, then the dependent
        /// documents are deleted, then user links are cleared so that no user keeps pointing to a
        /// deleted customer.
        /// </summary>
        protected override void OnDeleting()
        {
            base.OnDeleting();

            // Each Session.Delete call deletes every object currently in that collection within
            // the same session, so the deletes commit or roll back together with the customer.
            Session.Delete(TranslationProjectCollection);
            Session.Delete(TranslationJobCollection);
            Session.Delete(QuoteCollection);
            Session.Delete(InvoiceCollection);
            Session.Delete(PaymentCollection);
            Session.Delete(CreditNoteCollection);
            Session.Delete(InternalFileAttachmentCollection);

            // Users are unlinked rather than deleted. Only their Customer reference is set to
            // null.
            foreach (PermissionPolicyUserEvvavo i in new XPQuery<PermissionPolicyUserEvvavo>(Session).Where(x => x.Customer == this))
            {
                i.Customer = null;
            }

            // The notifications are read into a list before deletion so that the query is not
            // enumerated while its objects are being deleted.
            List<MyNotification> notifications = new XPQuery<MyNotification>(Session).Where(x => x.Customer == this).ToList();

            if (notifications.Any())
            {
                Session.Delete(notifications);
            }
        }

        /// <summary>
        /// The constructor runs both for new objects and for objects loaded from the database, so
        /// the handlers are attached in every case, unlike the defaults set in AfterConstruction.
        /// </summary>
        public Customer(Session session) : base(session)
        {
            CustomerDefaultRateCollection.ListChanged += CustomerDefaultRateCollection_ListChanged;
            this.Changed += Customer_Changed;
        }

        private void Customer_Changed(object sender, ObjectChangeEventArgs e)
        {
            // Leaves the address alone while the base class restricts editing, when no property
            // name is reported, and for deleted objects, so that deleting or locked records do not
            // rewrite Address.
            if (isRestrictedForEditing || Helpers.Helpers.IsNullOrWhiteSpace(e.PropertyName) || IsDeleted) return;

            if (e.PropertyName == "Street" || e.PropertyName == "House" || e.PropertyName == "Zip" || e.PropertyName == "City" || e.PropertyName == "State" || e.PropertyName == "CountryRef")
            {
                GenerateAddress();
            }
        }

        /// <summary>
        /// PriceList is computed rather than stored, so it raises no change of its own. Raising it
        /// here makes the bound views read it again after a rate is added, removed or edited.
        /// </summary>
        private void CustomerDefaultRateCollection_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.ItemAdded || e.ListChangedType == ListChangedType.ItemDeleted || e.ListChangedType == ListChangedType.ItemChanged)
            {
                RaisePropertyChangedEvent("PriceList");
            }
        }

        /// <summary>
        /// XPO calls this only for newly created objects, so these defaults never overwrite loaded
        /// data.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // The two-decimal default rounding and the invoicing threshold of 1 are applied here.
            Round = 2;
            InvoicingAmount = 1;
        }

        public override void DoTransactions()
        {
            // Invalidated objects are skipped so that no values are written to them.
            if (this.IsInvalidated) return;

            // The text is rebuilt from an empty string on every call, so removing the last flagged
            // rate leaves DefaultRate empty.
            DefaultRate = "";

            if (CustomerDefaultRateCollection.Any(x => x.DisplayInClientList))
            {
                List<CustomerDefaultRate> orderedRates = CustomerDefaultRateCollection.Where(x => x.DisplayInClientList).ToList();

                foreach (CustomerDefaultRate i in orderedRates)
                {
                    string thisCurrency = "";
                    if (i.Currency != null)
                    {
                        thisCurrency = i.Currency.Name;
                    }

                    string thisTask = "";
                    if (i.WorkType != null)
                    {
                        thisTask = i.WorkType.Name;
                    }

                    string thisLanguage = "";
                    if (i.LanguageCombination != null)
                    {
                        thisLanguage = i.LanguageCombination.ShortName;
                    }

                    // Example: RateValue 0.10, currency "EUR", work type "Translation" and a
                    // language short name "EN-DE" give "0.10 EUR - Translation EN-DE". Missing
                    // references leave blanks, such as "0.10  -  ".
                    string thisRate = string.Format("{0} {1} - {2} {3}", i.RateValue, thisCurrency, thisTask, thisLanguage);

                    // A newline is placed before every rate except the first, so the text has no
                    // trailing line break. IndexOf finds the first equal item, which is the
                    // current one here.
                    if (orderedRates.IndexOf(i) > 0)
                    {
                        DefaultRate += Environment.NewLine;
                    }

                    DefaultRate += thisRate;
                }
            }

            // Any exception from counting jobs and invoices is discarded. The rebuilt DefaultRate
            // above is kept in that case.
            try
            {
                FillRecentJobsInvoices();
            }
            catch { }
        }

        /// <summary>
        /// Counts jobs and invoices and records the latest date of each. A customer with no jobs or
        /// invoices gets a count of 0, while its latest-date field keeps its previous value.
        /// </summary>
        public void FillRecentJobsInvoices()
        {
            NumberOfJobs = TranslationJobCollection.Count;

            if (TranslationJobCollection != null && TranslationJobCollection.Any())
            {
                // Sorting by Date in descending order makes the first item the newest job. When
                // dates are equal, either job may be returned, but they give the same date.
                TranslationJob latest = TranslationJobCollection.OrderByDescending(x => x.Date).FirstOrDefault();

                if (latest != null)
                {
                    LatestJob = latest.Date;
                }
            }

            // Invoices follow the same pattern as jobs: the count is set first, then the newest
            // date is taken from the sorted collection.
            NumberOfInvoices = InvoiceCollection.Count;

            if (InvoiceCollection.Any())
            {
                Invoice latest = InvoiceCollection.OrderByDescending(x => x.Date).FirstOrDefault();

                if (latest != null)
                {
                    LatestInvoice = latest.Date;
                }
            }
        }
    }
}
