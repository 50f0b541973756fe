/*
 * Holds the program's single settings-and-profile record as an XPO persistent object, paired with
 * a ProgramSettings object that lives outside the database and is reached through non-persistent
 * pass-through properties. On construction the settings object is loaded and a Changed handler is
 * attached. That handler rebuilds FullAddress whenever one of the six address parts changes, and
 * it stamps a token due time when SDLGroupShareLogin changes. Saving finishes the XPO save first,
 * then writes ProgramSettings out and publishes it to SessionParameters, so the rest of the
 * program sees the new values. Class-level rules block a second record and any delete, and several
 * read-only status flags are derived from stored tokens, logins or AppSetting rows.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using NorneVio.Module.BusinessObjects.CV;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;

namespace NorneVio.Module.BusinessObjects
{
    /// <summary>
    /// The save-context rule inverts an object-exists check on the always-true criterion, so
    /// validation rejects a save when the check finds another User record. The delete-context
    /// criteria rule evaluates to False for every object, so each delete attempt fails validation
    /// with its message. Together they keep this class to one undeletable record; code that creates
    /// or removes users must respect both rules.
    /// </summary>
    [RuleObjectExists("AnotherSingletonExistsItaly", DefaultContexts.Save, "True", InvertResult = true, CustomMessageTemplate = "Another user already exists.")]
    [RuleCriteria("CannotDeleteSingletonItaly", DefaultContexts.Delete, "False", CustomMessageTemplate = "Cannot delete user.")]
    [XafDisplayName("Settings"), ImageName("Actions_Settings"), VisibleInReports(true), FriendlyKeyProperty("FullName"), DefaultProperty("FullName")]
    public class User : EntityBase
    {
        /// <summary>
        /// XPO calls this constructor both for new objects and for objects loaded from the
        /// database, so LoadProgramSettings runs on every construction. Assigning ProgramSettings
        /// here, before anything else, gives the pass-through properties below a backing object
        /// before any of them is read; without it those getters would dereference null.
        /// </summary>
        public User(Session session) : base(session)
        {
            ProgramSettings = ProgramSettings.LoadProgramSettings();
            // The handler is attached per instance in the constructor, so every User object, new
            // or loaded, reacts to its own property changes. There is no matching unsubscribe in
            // this class.
            Changed += User_Changed;
        }
        private int fDatabaseVersion;
        private int fDatabaseVersionRequiredUpdate;

        /// <summary>
        /// Central reaction to property edits. It runs after each change notification and does two
        /// jobs: it stamps SessionParametersUser.GroupShareTokenDue when the GroupShare login
        /// changes, and it regenerates FullAddress when an address part changes. Both jobs depend
        /// on e.PropertyName matching the string literal exactly, so renaming a property without
        /// updating these strings silently disables the reaction.
        /// </summary>
        void User_Changed(object sender, ObjectChangeEventArgs e)
        {
            // Three guards come first. When isRestrictedForEditing is set, nothing is reacted to.
            // Notifications without a property name are skipped, because both branches below match
            // on that name. A deleted object is left alone, so its address is not rebuilt and no
            // token stamp is written.
            if (isRestrictedForEditing || Helpers.Helpers.IsNullOrWhiteSpace(e.PropertyName) || IsDeleted)
                return;
            switch (e.PropertyName)
            {
                // A new SDLGroupShareLogin value sets GroupShareTokenDue to the current moment.
                // This happens on every change of the login string, including clearing it.
                case "SDLGroupShareLogin":
                    SessionParametersUser.GroupShareTokenDue = DateTime.Now;
                    break;
            }
            // FullAddress is not in this list, so GenerateAddress setting FullAddress raises a
            // change that falls through here without calling GenerateAddress again, and no
            // recursion occurs. Adding FullAddress to the list would create a loop.
            if (e.PropertyName == "Country" || e.PropertyName == "Address" || e.PropertyName == "Address2" || e.PropertyName == "City" || e.PropertyName == "State" || e.PropertyName == "Zip")
                GenerateAddress();
        }

        /// <summary>
        /// Ordering matters here. base.OnSaved runs first, so the database row is committed before
        /// the settings object is written out. Only then is the same ProgramSettings instance
        /// handed to SessionParameters, so readers of SessionParameters.ProgramSettings see the
        /// values that were just saved.
        /// </summary>
        protected override void OnSaved()
        {
            base.OnSaved();
            // The pass-through properties have no persistence of their own. This call is the only
            // place in this class where their values are written out, so a User that is never
            // saved never persists network or path changes.
            ProgramSettings.SaveProgramSettings();
            SessionParameters.ProgramSettings = ProgramSettings;
        }

        /// <summary>
        /// Backing object for all the NonPersistent pass-through properties below. It is hidden
        /// from the UI because its members are exposed one by one through those wrappers.
        /// </summary>
        [NonPersistent, Browsable(false)]
        public ProgramSettings ProgramSettings { get; set; }

        /// <summary>
        /// Each wrapper reads and writes ProgramSettings directly, without SetPropertyValue. No
        /// change notification is raised and the XPO object is not marked modified by these setters
        /// alone. Edits stay in this instance's ProgramSettings until the User is saved and OnSaved
        /// writes them out.
        /// </summary>
        [NonPersistent, XafDisplayName("Turn on network mode"), VisibleInReports(false), VisibleInDashboards(false)]
        public bool NetworkMode
        {
            get { return ProgramSettings.NetworkMode; }
            set { ProgramSettings.NetworkMode = value; }
        }

        /// <summary>
        /// Same pass-through pattern as NetworkMode. The value is stored only in ProgramSettings,
        /// and VisibleInReports(false) keeps it out of reports.
        /// </summary>
        [NonPersistent, XafDisplayName("Database engine"), VisibleInReports(false), VisibleInDashboards(false)]
        public DatabaseEngine NetworkDatabaseEngine
        {
            get { return ProgramSettings.NetworkDatabaseEngine; }
            set { ProgramSettings.NetworkDatabaseEngine = value; }
        }

        [NonPersistent, XafDisplayName("Database server path (or IP address)"), VisibleInReports(false), VisibleInDashboards(false)]
        public string NetworkModeDatabaseServerName
        {
            get { return ProgramSettings.NetworkModeDatabaseServerName; }
            set { ProgramSettings.NetworkModeDatabaseServerName = value; }
        }

        [NonPersistent, XafDisplayName("Database user name"), VisibleInReports(false), VisibleInDashboards(false)]
        public string NetworkModeDatabaseServerUserName
        {
            get { return ProgramSettings.NetworkModeDatabaseServerUserName; }
            set { ProgramSettings.NetworkModeDatabaseServerUserName = value; }
        }

        [NonPersistent, XafDisplayName("Database user password"), VisibleInReports(false), VisibleInDashboards(false)]
        public string NetworkModeDatabaseServerUserPassword
        {
            get { return ProgramSettings.NetworkModeDatabaseServerUserPassword; }
            set { ProgramSettings.NetworkModeDatabaseServerUserPassword = value; }
        }

        [NonPersistent, XafDisplayName("Database name"), VisibleInReports(false), VisibleInDashboards(false)]
        public string NetworkModeDatabaseName
        {
            get { return ProgramSettings.NetworkModeDatabaseName; }
            set { ProgramSettings.NetworkModeDatabaseName = value; }
        }

        [NonPersistent, XafDisplayName("User name (for chat, actions, etc."), VisibleInReports(false), VisibleInDashboards(false)]
        public string NetworkUserName
        {
            get { return ProgramSettings.NetworkUserName; }
            set { ProgramSettings.NetworkUserName = value; }
        }

        /// <summary>
        /// Unlike the other wrappers, this setter raises a property-changed notification after
        /// storing the path. Listeners bound to DatabasePath, such as the editor named by the
        /// DatabasePathEditor alias, are told about the new value. The name string must stay equal
        /// to the property name.
        /// </summary>
        [NonPersistent, XafDisplayName("Database/settings storage path"), VisibleInReports(false), VisibleInDashboards(false), EditorAlias("DatabasePathEditor")]
        public string DatabasePath
        {
            get { return ProgramSettings.DatabasePath; }
            set
            {
                ProgramSettings.DatabasePath = value;
                // Without this call the value would change silently, since
                // ProgramSettings.DatabasePath is not an XPO-tracked field.
                RaisePropertyChangedEvent("DatabasePath");
            }
        }

        #region Personal details
        private string fFirstName;
        [XafDisplayName("First name"), Size(100)]
        public string FirstName
        {
            get { return fFirstName; }
            set { SetPropertyValue("FirstName", ref fFirstName, value); }
        }

        private string fLastName;
        [XafDisplayName("Last name"), Size(100)]
        public string LastName
        {
            get { return fLastName; }
            set { SetPropertyValue("LastName", ref fLastName, value); }
        }

        /// <summary>
        /// The stored field may be blank; the getter below then substitutes a name built from
        /// FirstName and LastName without writing it back to fCompanyName.
        /// </summary>
        private string fCompanyName;
        [XafDisplayName("Company name"), Size(100)]
        public string CompanyName
        {
            // The fallback applies when fCompanyName is null, empty or whitespace. For example, a
            // blank company with FirstName "Anna" and LastName "Rossi" gives "Anna Rossi". With
            // all three blank the result is a single space, because concatenating null strings
            // yields empty text around the " " separator.
            get { return Helpers.Helpers.IsNullOrWhiteSpace(fCompanyName) ? FirstName + " " + LastName : fCompanyName; }
            set { SetPropertyValue("CompanyName", ref fCompanyName, value); }
        }

        [NonPersistent, VisibleInReports(true), VisibleInDetailView(false), VisibleInListView(false)]
        public string FullName
        {
            // FullName is simply CompanyName. It inherits the first-and-last-name fallback, and it
            // is the default and friendly key property named on the class.
            get { return CompanyName; }
        }

        [NonPersistent, VisibleInReports(true), VisibleInDetailView(false), VisibleInListView(false), XafDisplayName("Address (short)")]
        public string AddressShort
        {
            // Builds a two-part address for reports from Address, Zip, City and Country only;
            // Address2 and State are ignored here, unlike GenerateAddress. Each part is appended
            // with AppendLine, so the result always ends with a newline.
            get
            {
                var addressS = new StringBuilder();
                var cityS = "";
                if (!Helpers.Helpers.IsNullOrWhiteSpace(Address)) addressS.AppendLine(Address);
                if (!Helpers.Helpers.IsNullOrWhiteSpace(City))
                {
                    // Zip is only shown together with City, and is placed before it. City "Milano"
                    // with Zip "20100" gives "20100 Milano"; Zip alone with a blank City is
                    // dropped.
                    cityS += City;
                    if (!Helpers.Helpers.IsNullOrWhiteSpace(Zip)) cityS = Zip + " " + cityS;
                }
                // Country is added in parentheses only when a city line exists. "20100 Milano"
                // with Country "Italy" becomes "20100 Milano (Italy)", while Country without City
                // is omitted entirely.
                if (!Helpers.Helpers.IsNullOrWhiteSpace(Country) && cityS.Length > 0) cityS = cityS + " (" + Country + ")";
                // The city line is appended even when empty. A record with only Address set
                // therefore yields the address followed by an extra blank line.
                addressS.AppendLine(cityS);
                return addressS.ToString();
            }
        }

        #endregion

        #region System settings

        /// <summary>
        /// DatabaseVersion and DatabaseVersionRequiredUpdate are persisted integers hidden from the
        /// UI. Their backing fields are declared near the constructor rather than next to the
        /// properties, and the name strings passed to SetPropertyValue must match these property
        /// names.
        /// </summary>
        [Browsable(false)]
        public int DatabaseVersion { get { return fDatabaseVersion; } set { SetPropertyValue("DatabaseVersion", ref fDatabaseVersion, value); } }
        [Browsable(false)]
        public int DatabaseVersionRequiredUpdate { get { return fDatabaseVersionRequiredUpdate; } set { SetPropertyValue("DatabaseVersionRequiredUpdate", ref fDatabaseVersionRequiredUpdate, value); } }

        /// <summary>
        /// Nullable, so an unset birthday is stored as null rather than a default date.
        /// </summary>
        private DateTime? fBirthday;

        public DateTime? Birthday
        {
            get { return fBirthday; }
            set { SetPropertyValue("Birthday", ref fBirthday, value); }
        }

        /// <summary>
        /// Stores a time zone identifier as text, up to 100 characters, chosen through the editor
        /// registered under the TimeZoneEditor alias.
        /// </summary>
        private string fTimeZoneId;
        [XafDisplayName("Time zone"), Size(100), EditorAlias("TimeZoneEditor")]
        public string TimeZoneId
        {
            get { return fTimeZoneId; }
            set { SetPropertyValue("TimeZoneId", ref fTimeZoneId, value); }
        }

        private string fVAT;
        [Size(100)]
        public string VAT
        {
            get { return fVAT; }
            set { SetPropertyValue("VAT", ref fVAT, value); }
        }

        private string fTaxId;
        [XafDisplayName("Tax ID"), Size(100)]
        public string TaxId
        {
            get { return fTaxId; }
            set { SetPropertyValue("TaxId", ref fTaxId, value); }
        }

        /// <summary>
        /// Raw image bytes are stored in an unlimited-size column. The ImageEditor attribute shows
        /// them as a zoomed picture in a fixed 150 by 250 area of the detail view, and null means
        /// no photo.
        /// </summary>
        private byte[] fUserPhotoEmbed;
        [Size(SizeAttribute.Unlimited), XafDisplayName("Photo"), MemberDesignTimeVisibility(true)]
        [ImageEditor(DetailViewImageEditorMode = ImageEditorMode.PictureEdit, ImageSizeMode = ImageSizeMode.Zoom, DetailViewImageEditorFixedWidth = 150, DetailViewImageEditorFixedHeight = 250)]
        public byte[] UserPhotoEmbed
        {
            get
            {
                return fUserPhotoEmbed;
            }
            set { SetPropertyValue("UserPhotoEmbed", ref fUserPhotoEmbed, value); }
        }

        /// <summary>
        /// Same storage as the photo, but the logo is also shown as a picture in list views. Its
        /// detail-view editor is a wide 400 by 100 box suited to a banner-shaped image.
        /// </summary>
        private byte[] fLogoEmbed;
        [Size(SizeAttribute.Unlimited), XafDisplayName("Logo"), MemberDesignTimeVisibility(true)]
        [ImageEditor(ListViewImageEditorMode = ImageEditorMode.PictureEdit, DetailViewImageEditorMode = ImageEditorMode.PictureEdit, ImageSizeMode = ImageSizeMode.Zoom, DetailViewImageEditorFixedWidth = 400, DetailViewImageEditorFixedHeight = 100)]
        public byte[] LogoEmbed
        {
            get
            {
                return fLogoEmbed;
            }
            set { SetPropertyValue("LogoEmbed", ref fLogoEmbed, value); }
        }

        private bool fSendErrorInformation;

        [XafDisplayName("Automatically send information about errors to EvvaVo developer"), VisibleInReports(false)]
        public bool SendErrorInformation
        {
            get { return fSendErrorInformation; }
            set { SetPropertyValue("SendErrorInformation", ref fSendErrorInformation, value); }
        }

        /// <summary>
        /// EarnAccountType is a plain flag stored next to the EarningAccountingMethod enum below.
        /// Nothing in this class links the two, so callers decide how they interact.
        /// </summary>
        private bool fEarnAccountType;

        [XafDisplayName("Earning accounting type"), VisibleInReports(false)]
        public bool EarnAccountType
        {
            get { return fEarnAccountType; }
            set { SetPropertyValue("EarnAccountType", ref fEarnAccountType, value); }
        }

        private EarningAccountingMethod fEarningAccountingMethod;

        [XafDisplayName("Earning accounting method"), VisibleInReports(false)]
        public EarningAccountingMethod EarningAccountingMethod
        {
            get { return fEarningAccountingMethod; }
            set { SetPropertyValue("EarningAccountingMethod", ref fEarningAccountingMethod, value); }
        }

        private bool fMailSenderSendCopy;

        [XafDisplayName("Send copies of mail messages to myself"), VisibleInReports(false)]
        public bool MailSenderSendCopy
        {
            get { return fMailSenderSendCopy; }
            set { SetPropertyValue("MailSenderSendCopy", ref fMailSenderSendCopy, value); }
        }

        private bool fMailSenderAddSentWithEvvavo;

        [XafDisplayName("Add 'Sent with EvvaVo' row at the end of messages"), VisibleInReports(false)]
        public bool MailSenderAddSentWithEvvavo
        {
            get { return fMailSenderAddSentWithEvvavo; }
            set { SetPropertyValue("MailSenderAddSentWithEvvavo", ref fMailSenderAddSentWithEvvavo, value); }
        }
        #endregion

        #region General settings

        
        /// <summary>
        /// The initializer sets 1 January of the year in which the object is constructed. For a
        /// loaded record XPO then overwrites it with the stored value, so the default only sticks
        /// for a new record that is saved without editing this field.
        /// </summary>
        private DateTime fFinancialYearStart = new DateTime(DateTime.Today.Year, 1, 1);
        [XafDisplayName("Financial year start (day-month)"), VisibleInDashboards(false), VisibleInReports(false)]
        public DateTime FinancialYearStart
        {
            get { return fFinancialYearStart; }
            set { SetPropertyValue("FinancialYearStart", ref fFinancialYearStart, value); }
        }

        private bool fDisablePricePickupMechanism;
        [XafDisplayName("Disable price pick-up mechanism"), ToolTip("When creating jobs or assignments, the system will put only explicitly created prices for customers and vendors, and won't use work type adjustment factors to determine prices based on existing prices.")]
        public bool DisablePricePickupMechanism
        {
            get { return fDisablePricePickupMechanism; }
            set { SetPropertyValue("DisablePricePickupMechanism", ref fDisablePricePickupMechanism, value); }
        }

        private bool fAllowVendorSelfRegister;
        [XafDisplayName("Allow self-registration for vendors"), ToolTip("Vendors will be able to register from the login page. To make this feature working, default e-mail account must be created as well.")]
        public bool AllowVendorSelfRegister
        {
            get { return fAllowVendorSelfRegister; }
            set { SetPropertyValue("AllowVendorSelfRegister", ref fAllowVendorSelfRegister, value); }
        }

        private bool fShowLanguagePairsAsCodes;
        [XafDisplayName("Display language pairs as codes"), ToolTip("Allows to save screen space. When checked, language pairs will be displayed as 'Source Iso => Target Iso'; when unchecked, as 'SourceName => TargetName'.")]
        public bool ShowLanguagePairsAsCodes
        {
            get { return fShowLanguagePairsAsCodes; }
            set { SetPropertyValue("ShowLanguagePairsAsCodes", ref fShowLanguagePairsAsCodes, value); }
        }

        /// <summary>
        /// This is a named association, "ChecklistJob", and the name must match the association
        /// name on the Checklist side. The two other checklist defaults below use their own
        /// distinct names, so one Checklist can be the default for jobs, projects and assignments
        /// independently.
        /// </summary>
        private Checklist fDefaultChecklistJob;
        [XafDisplayName("Default checklist for jobs"), VisibleInReports(false), VisibleInDashboards(false), Association("ChecklistJob")]
        public Checklist DefaultChecklistJob
        {
            get { return fDefaultChecklistJob; }
            set { SetPropertyValue("DefaultChecklistJob", ref fDefaultChecklistJob, value); }
        }

        private Checklist fDefaultChecklistProjects;
        [XafDisplayName("Default checklist for projects"), VisibleInReports(false), VisibleInDashboards(false), Association("ChecklistProject")]
        public Checklist DefaultChecklistProjects
        {
            get { return fDefaultChecklistProjects; }
            set { SetPropertyValue("DefaultChecklistProjects", ref fDefaultChecklistProjects, value); }
        }

        private Checklist fDefaultChecklistAssignments;
        [XafDisplayName("Default checklist for assignments"), VisibleInReports(false), VisibleInDashboards(false), Association("ChecklistAssignment")]
        public Checklist DefaultChecklistAssignments
        {
            get { return fDefaultChecklistAssignments; }
            set { SetPropertyValue("DefaultChecklistAssignments", ref fDefaultChecklistAssignments, value); }
        }

        /// <summary>
        /// An unnamed Association attribute pairs this reference with a collection on
        /// AnalysisImportSettings. XPO matches such an unnamed pair by type, so a second unnamed
        /// reference to the same type here would make the match ambiguous.
        /// </summary>
        private AnalysisImportSettings fDefaultAnalysisImportSettings;
        [XafDisplayName("Default analysis import settings"), ToolTip("This set of settings will be automatically applied when importing analysis reports generated by CAT tools."), Association]
        public AnalysisImportSettings DefaultAnalysisImportSettings
        {
            get { return fDefaultAnalysisImportSettings; }
            set { SetPropertyValue("DefaultAnalysisImportSettings", ref fDefaultAnalysisImportSettings, value); }
        }

        private bool fUseDirectx;
        [XafDisplayName("Use DirectX rendering"), ToolTip("Allows to use DirectX capabilities to render UI. Please, disable this option if you experience problems when using DirectX mode.")]
        public bool UseDirectx
        {
            get { return fUseDirectx; }
            set { SetPropertyValue("UseDirectx", ref fUseDirectx, value); }
        }
        #endregion

        #region jobs/quotes
        /// <summary>
        /// Jobs and invoices each get their own NumberingSystem value. Together with the formats
        /// and the reset flags below, they are only stored here; the numbering itself is produced
        /// by code that reads these values.
        /// </summary>
        private NumberingSystem fNumberingSystem;
        [XafDisplayName("Numbering system (jobs)"), VisibleInReports(false)]
        public NumberingSystem NumberingSystem
        {
            get { return fNumberingSystem; }
            set { SetPropertyValue("NumberingSystem", ref fNumberingSystem, value); }
        }

        private NumberingSystem fNumberingSystemInvoices;
        [XafDisplayName("Numbering system (invoices)")]
        public NumberingSystem NumberingSystemInvoices
        {
            get { return fNumberingSystemInvoices; }
            set { SetPropertyValue("NumberingSystemInvoices", ref fNumberingSystemInvoices, value); }
        }

        /// <summary>
        /// The invoice, job and assignment number formats are free-text templates with no size
        /// limit set, so XPO's default string length applies to each.
        /// </summary>
        private string fInvoiceNumberFormat;
        [XafDisplayName("Invoice number format"), EditorAlias("NumberTemplateEditor"), VisibleInReports(false), VisibleInDashboards(false)]
        public string InvoiceNumberFormat
        {
            get { return fInvoiceNumberFormat; }
            set { SetPropertyValue("InvoiceNumberFormat", ref fInvoiceNumberFormat, value); }
        }

        private string fJobNumberFormat;
        [XafDisplayName("Job number format"), EditorAlias("NumberTemplateEditor"), VisibleInReports(false), VisibleInDashboards(false)]
        public string JobNumberFormat
        {
            get { return fJobNumberFormat; }
            set { SetPropertyValue("JobNumberFormat", ref fJobNumberFormat, value); }
        }

        private string fAssignmentNumberFormat;
        [XafDisplayName("Translation assignment number format"), EditorAlias("NumberTemplateEditor"), VisibleInReports(false), VisibleInDashboards(false)]
        public string AssignmentNumberFormat
        {
            get { return fAssignmentNumberFormat; }
            set { SetPropertyValue("AssignmentNumberFormat", ref fAssignmentNumberFormat, value); }
        }

        private string fAssignmentPONumberFormat;
        [XafDisplayName("PO number format"), EditorAlias("PONumberTemplateEditor"), ToolTip("Leave this field empty to turn-off PO number generation"), VisibleInReports(false), VisibleInDashboards(false)]
        public string AssignmentPONumberFormat
        {
            get { return fAssignmentPONumberFormat; }
            set { SetPropertyValue("AssignmentPONumberFormat", ref fAssignmentPONumberFormat, value); }
        }

        /// <summary>
        /// JobNumberResetEachYear and InvoiceNumberResetEachYear share the same display text,
        /// "Reset numbering each year", so only their place in the layout tells them apart in the
        /// UI. AssignmentsResetNumberingEachYear, further below, shares it too.
        /// </summary>
        private bool fJobNumberResetEachYear;
        [XafDisplayName("Reset numbering each year"), VisibleInReports(false), VisibleInDashboards(false)]
        public bool JobNumberResetEachYear
        {
            get { return fJobNumberResetEachYear; }
            set { SetPropertyValue("JobNumberResetEachYear", ref fJobNumberResetEachYear, value); }
        }

        private bool fInvoiceNumberResetEachYear;
        [XafDisplayName("Reset numbering each year"), VisibleInReports(false), VisibleInDashboards(false)]
        public bool InvoiceNumberResetEachYear
        {
            get { return fInvoiceNumberResetEachYear; }
            set { SetPropertyValue("InvoiceNumberResetEachYear", ref fInvoiceNumberResetEachYear, value); }
        }

        private bool fInvoiceNumberResetEachMonth;
        [XafDisplayName("Reset numbering each month"), VisibleInReports(false), VisibleInDashboards(false)]
        public bool InvoiceNumberResetEachMonth
        {
            get { return fInvoiceNumberResetEachMonth; }
            set { SetPropertyValue("InvoiceNumberResetEachMonth", ref fInvoiceNumberResetEachMonth, value); }
        }

        /// <summary>
        /// Nullable date, where null means no explicit reset date is set.
        /// </summary>
        private DateTime? fInvoiceNumberResetDate;
        [XafDisplayName("Numbering reset date"), ToolTip("If any date is specified here, it will become initial date for invoice numeration, regardless 'Reset each year' and 'Reset each month' checkboxes state."), VisibleInReports(false), VisibleInDashboards(false)]
        public DateTime? InvoiceNumberResetDate
        {
            get { return fInvoiceNumberResetDate; }
            set { SetPropertyValue("InvoiceNumberResetDate", ref fInvoiceNumberResetDate, value); }
        }
        #endregion

        #region Contact info
        private string fEmail;
        [XafDisplayName("E-mail"), Size(100)]
        public string Email
        {
            get { return fEmail; }
            set { SetPropertyValue("Email", ref fEmail, value); }
        }

        private string fPhone;
        [Size(100)]
        public string Phone
        {
            get { return fPhone; }
            set { SetPropertyValue("Phone", ref fPhone, value); }
        }

        private string fFax;
        [XafDisplayName("Fax"), Size(100)]
        public string Fax
        {
            get { return fFax; }
            set { SetPropertyValue("Fax", ref fFax, value); }
        }

        private string fSkype;
        [Size(100)]
        public string Skype
        {
            get { return fSkype; }
            set { SetPropertyValue("Skype", ref fSkype, value); }
        }

        private string fWeb;
        [XafDisplayName("Personal web-page"), Size(100)]
        public string Web
        {
            get { return fWeb; }
            set { SetPropertyValue("Web", ref fWeb, value); }
        }

        private string fWebProz;
        [XafDisplayName("ProZ.com profile"), Size(100)]
        public string WebProz
        {
            get { return fWebProz; }
            set { SetPropertyValue("WebProz", ref fWebProz, value); }
        }

        private string fWebLinkedIn;
        [XafDisplayName("LinkedIn profile"), Size(100)]
        public string WebLinkedIn
        {
            get { return fWebLinkedIn; }
            set { SetPropertyValue("WebLinkedIn", ref fWebLinkedIn, value); }
        }

        private string fWebFacebook;
        [XafDisplayName("Facebook profile"), Size(100)]
        public string WebFacebook
        {
            get { return fWebFacebook; }
            set { SetPropertyValue("WebFacebook", ref fWebFacebook, value); }
        }

        private string fWebTransCafe;
        [XafDisplayName("TranslatorsCafe profile"), Size(100)]
        public string WebTransCafe
        {
            get { return fWebTransCafe; }
            set { SetPropertyValue("WebTransCafe", ref fWebTransCafe, value); }
        }

        private string fWebTwitter;
        [XafDisplayName("Twitter profile"), Size(100)]
        public string WebTwitter
        {
            get { return fWebTwitter; }
            set { SetPropertyValue("WebTwitter", ref fWebTwitter, value); }
        }

        private string fWebPortal;
        [XafDisplayName("Web-app URL"), Size(100), ToolTip("Provided if you have EvvaVo web-app subscription")]
        public string WebPortal
        {
            get { return fWebPortal; }
            set { SetPropertyValue("WebPortal", ref fWebPortal, value); }
        }

        /// <summary>
        /// Receives the text produced by GenerateAddress, but it is also directly editable, up to
        /// 2000 characters. Any later change to an address part regenerates it and discards manual
        /// edits.
        /// </summary>
        private string fFullAddress;
        [XafDisplayName("Address full"), ToolTip("Full address as it appears in invoices and other documents. Address is generated automatically when you fill corresponding fields, but then can be manualy edited according your preferences."), Size(2000)]

        public string FullAddress
        {
            get { return fFullAddress; }
            set { SetPropertyValue("FullAddress", ref fFullAddress, value); }
        }

        private string fCountry;
        /// <summary>
        /// ImmediatePostData makes the editor post each address part as soon as it changes. The
        /// Changed handler therefore rebuilds FullAddress while the user is still in the detail
        /// view, not only on save. The same attribute is on all six parts.
        /// </summary>
        [ImmediatePostData]
        public string Country
        {
            get { return fCountry; }
            set { SetPropertyValue("Country", ref fCountry, value); }
        }

        private string fAddress;
        [ImmediatePostData]
        public string Address
        {
            get { return fAddress; }
            set { SetPropertyValue("Address", ref fAddress, value); }
        }

        private string fAddress2;
        [XafDisplayName("Address (2nd line)"), ImmediatePostData]

        public string Address2
        {
            get { return fAddress2; }
            set { SetPropertyValue("Address2", ref fAddress2, value); }
        }

        private string fCity;
        /// <summary>
        /// City and State are limited to 50 characters, and Zip below to 20. These sizes set the
        /// database column lengths.
        /// </summary>
        [Size(50), ImmediatePostData]

        public string City
        {
            get { return fCity; }
            set { SetPropertyValue("City", ref fCity, value); }
        }

        private string fState;
        [Size(50), ImmediatePostData]

        public string State
        {
            get { return fState; }
            set { SetPropertyValue("State", ref fState, value); }
        }

        private string fZip;
        [XafDisplayName("Zip"), Size(20), ImmediatePostData]

        public string Zip
        {
            get { return fZip; }
            set { SetPropertyValue("Zip", ref fZip, value); }
        }

        /// <summary>
        /// Public, so callers can also regenerate the address directly; it always overwrites
        /// FullAddress completely. It writes Address and Address2 each on its own line, then a
        /// final line that joins Zip and City with State and Country using comma separators.
        /// </summary>
        public void GenerateAddress()
        {
            var addressS = new StringBuilder();
            var cityS = "";
            // Address gets its own line only when it is non-blank, so an empty street does not
            // leave a leading blank line.
            if (!Helpers.Helpers.IsNullOrWhiteSpace(Address)) addressS.AppendLine(Address);
            if (!Helpers.Helpers.IsNullOrWhiteSpace(Address2))
            {
                addressS.AppendLine(Address2);
            }
            if (!Helpers.Helpers.IsNullOrWhiteSpace(City))
            {
                // Zip is prefixed only when City is present, just as in AddressShort. With Zip
                // "20100" and City "Milano" the line becomes "20100 Milano".
                cityS += City;
                if (!Helpers.Helpers.IsNullOrWhiteSpace(Zip)) cityS = Zip + " " + cityS;
            }
            if (!Helpers.Helpers.IsNullOrWhiteSpace(State))
            {
                // The comma is added only when something already precedes it, so a State without
                // City starts the line cleanly. "20100 Milano" plus State "MI" gives "20100
                // Milano, MI".
                if (cityS.Length > 0) cityS += ", ";
                cityS += State;
            }
            if (!Helpers.Helpers.IsNullOrWhiteSpace(Country))
            {
                // Country follows the same separator rule. Continuing the example, adding "Italy"
                // gives "20100 Milano, MI, Italy", and Country alone gives just "Italy".
                if (cityS.Length > 0) cityS += ", ";
                cityS += Country;
            }
            // The combined line is always appended. With every part blank, FullAddress becomes a
            // lone newline rather than null or empty.
            addressS.AppendLine(cityS);
            // Assigning through the property raises a Changed notification for FullAddress. The
            // handler ignores it because that name is not in its address list.
            FullAddress = addressS.ToString();
        }
        #endregion

        #region Personal preferences
        /// <summary>
        /// The base currency is a persistent reference in an unnamed association with Currency. The
        /// three CurrencyRateDownload references below are plain references without an Association
        /// attribute, so they do not take part in this pairing.
        /// </summary>
        private Currency fCurrency;
        [Association, XafDisplayName("Base currency")]
        public Currency Currency
        {
            get { return fCurrency; }
            set { SetPropertyValue("Currency", ref fCurrency, value); }
        }

        private Tax fDefaultTax;
        [XafDisplayName("Default tax"), Association]
        public Tax DefaultTax
        {
            get { return fDefaultTax; }
            set { SetPropertyValue("DefaultTax", ref fDefaultTax, value); }
        }

        //languages
        private LanguageCombination fDefaultLanguageCombination;
        [XafDisplayName("Default language pair"), Association]
        public LanguageCombination DefaultLanguageCombination
        {
            get { return fDefaultLanguageCombination; }
            set { SetPropertyValue("DefaultLanguageCombination", ref fDefaultLanguageCombination, value); }
        }

        private Unit fDefaultUnit;
        [XafDisplayName("Default unit"), Association]
        public Unit DefaultUnit
        {
            get { return fDefaultUnit; }
            set { SetPropertyValue("DefaultUnit", ref fDefaultUnit, value); }
        }

        private FuzzyTypeKit fDefaultFuzzyTypeSet;
        [XafDisplayName("Default fuzzy type scheme"), Association]
        public FuzzyTypeKit DefaultFuzzyTypeSet
        {
            get { return fDefaultFuzzyTypeSet; }
            set { SetPropertyValue("DefaultFuzzyTypeSet", ref fDefaultFuzzyTypeSet, value); }
        }

        /// <summary>
        /// This reference to WorkingType carries an Association attribute. The three
        /// SDLGroupShareWorkType references further down have none, so they are plain references
        /// that need no matching collection on WorkingType.
        /// </summary>
        private WorkingType fDefaultWorkType;
        [XafDisplayName("Default work type"), Association, ToolTip("Will be automatically selected when you create new tasks in jobs, items in quotes, etc.")]
        public WorkingType DefaultWorkType
        {
            get { return fDefaultWorkType; }
            set { SetPropertyValue("DefaultWorkType", ref fDefaultWorkType, value); }
        }
        #endregion

        #region Export settings
        private string fSetInvoiceAccent;
        [XafDisplayName("Invoice accent color"), Size(100)]
        [EditorAlias("InvoiceColorEditor")]
        public string SetInvoiceAccent
        {
            get { return fSetInvoiceAccent; }
            set { SetPropertyValue("SetInvoiceAccent", ref fSetInvoiceAccent, value); }
        }

        private string fSetInvoiceSubscription;
        [XafDisplayName("Invoice signature text")]
        public string SetInvoiceSubscription
        {
            get { return fSetInvoiceSubscription; }
            set { SetPropertyValue("SetInvoiceSubscription", ref fSetInvoiceSubscription, value); }
        }

        private string fSetInvoiceVariant;
        [XafDisplayName("Invoice template"), Size(100), EditorAlias("InvoiceTemplate"), VisibleInReports(false)]
        public string SetInvoiceVariant
        {
            get { return fSetInvoiceVariant; }
            set { SetPropertyValue("SetInvoiceVariant", ref fSetInvoiceVariant, value); }
        }

        private string fInvoiceFileName;
        [XafDisplayName("Default invoice file name"), VisibleInReports(false)]
        public string InvoiceFileName
        {
            get { return fInvoiceFileName; }
            set { SetPropertyValue("InvoiceFileName", ref fInvoiceFileName, value); }
        }

        private string fInvoiceSaveDir;
        /// <summary>
        /// The folder is picked through the FolderBrowseEditor alias and stored as a path string;
        /// nothing here checks that the folder exists.
        /// </summary>
        [XafDisplayName("Invoices save folder"), EditorAlias("FolderBrowseEditor"), VisibleInReports(false)]
        public string InvoiceSaveDir
        {
            get { return fInvoiceSaveDir; }
            set { SetPropertyValue("InvoiceSaveDir", ref fInvoiceSaveDir, value); }
        }

        private bool fInvoiceItaly;
        [XafDisplayName("Electronic invoices for Italy"), ToolTip("When checked, a button for generating XML invoices for Italy will be added to the invoice list")]
        public bool InvoiceItaly
        {
            get { return fInvoiceItaly; }
            set { SetPropertyValue("InvoiceItaly", ref fInvoiceItaly, value); }
        }

        private bool fInvoicePoland;
        [XafDisplayName("Electronic invoices for Poland"), ToolTip("When checked, a button for generating XML invoices for Poland will be added to the invoice list")]
        public bool InvoicePoland
        {
            get { return fInvoicePoland; }
            set { SetPropertyValue("InvoicePoland", ref fInvoicePoland, value); }
        }

        private string fPersonalDetails;
        [XafDisplayName("Personal details"), Size(4000)]
        public string PersonalDetails
        {
            get { return fPersonalDetails; }
            set { SetPropertyValue("PersonalDetails", ref fPersonalDetails, value); }
        }

        private string fPersonalSlogan;
        [XafDisplayName("Personal slogan"), Size(200)]
        public string PersonalSlogan
        {
            get { return fPersonalSlogan; }
            set { SetPropertyValue("PersonalSlogan", ref fPersonalSlogan, value); }
        }

        /// <summary>
        /// An int, so an unset career start year is stored as 0 rather than null.
        /// </summary>
        private int fCareerStartYear;
        [XafDisplayName("Career start year")]
        public int CareerStartYear
        {
            get { return fCareerStartYear; }
            set { SetPropertyValue("CareerStartYear", ref fCareerStartYear, value); }
        }

        private string fNativeLanguage;
        [XafDisplayName("Native language")]
        public string NativeLanguage
        {
            get { return fNativeLanguage; }
            set { SetPropertyValue("NativeLanguage", ref fNativeLanguage, value); }
        }
        #endregion

        #region Other documents

        private string fDefaultJobsDir;
        [XafDisplayName("Default folder with work files"), VisibleInReports(false)]
        public string DefaultJobsDir
        {
            get { return fDefaultJobsDir; }
            set { SetPropertyValue("DefaultJobsDir", ref fDefaultJobsDir, value); }
        }

        /// <summary>
        /// DefaultJobFolderName holds a name template of up to 200 characters. DefaultInternalDirs
        /// below holds the sub-folder list as a single string of up to 500 characters.
        /// </summary>
        private string fDefaultJobFolderName;
        [XafDisplayName("Job folder name template"), Size(200), VisibleInReports(false)]
        public string DefaultJobFolderName
        {
            get { return fDefaultJobFolderName; }
            set { SetPropertyValue("DefaultJobFolderName", ref fDefaultJobFolderName, value); }
        }

        private string fDefaultInternalDirs;
        [XafDisplayName("Folders inside job folder"), Size(500), VisibleInReports(false), VisibleInListView(false)]
        public string DefaultInternalDirs
        {
            get { return fDefaultInternalDirs; }
            set { SetPropertyValue("DefaultInternalDirs", ref fDefaultInternalDirs, value); }
        }
        #endregion

        #region Scheduler
        private bool fUseSchedulerWorkloadPlannerSync;

        [XafDisplayName("Sync with Workload Planner"), ToolTip("Create separate entries in the Scheduler in sync with Workload Planner entries. Available when Workload Planner feature is turned on"), VisibleInDashboards(false), VisibleInReports(false)]
        public bool UseSchedulerWorkloadPlannerSync
        {
            get { return fUseSchedulerWorkloadPlannerSync; }
            set { SetPropertyValue("UseSchedulerWorkloadPlannerSync", ref fUseSchedulerWorkloadPlannerSync, value); }
        }
        #endregion

        #region Assignments
        private string fDefaultPOTemplate;
        [XafDisplayName("Default PO template"), ToolTip("Default PO template for all assignments. Individual PO templates can be selected in contractor editing views"), Size(100), EditorAlias("POTemplateEditor"), VisibleInReports(false)]
        public string DefaultPOTemplate
        {
            get { return fDefaultPOTemplate; }
            set { SetPropertyValue("DefaultPOTemplate", ref fDefaultPOTemplate, value); }
        }

        private bool fUseCategorizedAssignmentList;
        [XafDisplayName("Categorized list of assignments"), ToolTip("When this option is selected, list of contractors will appear on the left of assignments list, to quickly filter assignments by a selected contractor.")]
        public bool UseCategorizedAssignmentList
        {
            get { return fUseCategorizedAssignmentList; }
            set { SetPropertyValue("UseCategorizedAssignmentList", ref fUseCategorizedAssignmentList, value); }
        }

        private bool fAssignmentsResetNumberingEachYear;
        [XafDisplayName("Reset numbering each year"), VisibleInReports(false), VisibleInDashboards(false)]
        public bool AssignmentsResetNumberingEachYear
        {
            get { return fAssignmentsResetNumberingEachYear; }
            set { SetPropertyValue("AssignmentsResetNumberingEachYear", ref fAssignmentsResetNumberingEachYear, value); }
        }
        #endregion

        #region Quote preferences
        private string fQuoteDefaultPaymentTerms;
        [XafDisplayName("Default payment terms"), Size(1000)]
        public string QuoteDefaultPaymentTerms
        {
            get { return fQuoteDefaultPaymentTerms; }
            set { SetPropertyValue("QuoteDefaultPaymentTerms", ref fQuoteDefaultPaymentTerms, value); }
        }

        private bool fQuoteAlwaysCreateProjectOnAccept;
        [XafDisplayName("Always create projects on accept"), ToolTip("If a quote contains one language pair, the system will create translation job by default when a quote is accepted. Otherwise, translation project is created. Check this option to always create translation project, even if a quote contains only one language pair.")]
        public bool QuoteAlwaysCreateProjectOnAccept
        {
            get { return fQuoteAlwaysCreateProjectOnAccept; }
            set { SetPropertyValue("QuoteAlwaysCreateProjectOnAccept", ref fQuoteAlwaysCreateProjectOnAccept, value); }
        }
        #endregion

        #region Proz.com settings
        /// <summary>
        /// Hidden from the UI and reports, and kept as a string of up to 500 characters. Its setter
        /// also raises a change for ProzComConnected.
        /// </summary>
        private string fProzAccessToken;
        [Browsable(false), Size(500), VisibleInReports(false)]
        public string ProzAccessToken
        {
            get { return fProzAccessToken; }
            set { SetPropertyValue("ProzAccessToken", ref fProzAccessToken, value);
                // ProzComConnected is computed from this token and has no field of its own.
                // Raising its change here, after the token is stored, refreshes bound status
                // displays; without it they would keep showing the old connection state.
                RaisePropertyChangedEvent("ProzComConnected");
            }
        }

        private string fProzLastCheck;
        [Browsable(false), Size(500), VisibleInReports(false)]
        public string ProzLastCheck
        {
            get { return fProzLastCheck; }
            set { SetPropertyValue("ProzLastCheck", ref fProzLastCheck, value); }
        }

        private string fProzPlusSubscriber;
        [Browsable(false), Size(500), VisibleInReports(false)]
        public string ProzPlusSubscriber
        {
            get { return fProzPlusSubscriber; }
            set { SetPropertyValue("ProzPlusSubscriber", ref fProzPlusSubscriber, value); }
        }

        private string fProzId;
        [Browsable(false), VisibleInReports(false)]
        public string ProzId
        {
            get { return fProzId; }
            set { SetPropertyValue("ProzId", ref fProzId, value); }
        }

        private string fProzRefreshToken;
        [Browsable(false), Size(500), VisibleInReports(false)]
        public string ProzRefreshToken
        {
            get { return fProzRefreshToken; }
            set { SetPropertyValue("ProzRefreshToken", ref fProzRefreshToken, value); }
        }

        /// <summary>
        /// Non-nullable DateTime, so a token due time that was never set holds DateTime.MinValue.
        /// The same applies to ProzRefreshTokenDue.
        /// </summary>
        private DateTime fProzAccessTokenDue;
        [Browsable(false), VisibleInReports(false)]
        public DateTime ProzAccessTokenDue
        {
            get { return fProzAccessTokenDue; }
            set { SetPropertyValue("ProzAccessTokenDue", ref fProzAccessTokenDue, value); }
        }

        private DateTime fProzRefreshTokenDue;
        [Browsable(false), VisibleInReports(false)]
        public DateTime ProzRefreshTokenDue
        {
            get { return fProzRefreshTokenDue; }
            set { SetPropertyValue("ProzRefreshTokenDue", ref fProzRefreshTokenDue, value); }
        }

        private bool fProzManualMode;
        [Browsable(false), VisibleInReports(false)]
        public bool ProzManualMode
        {
            get { return fProzManualMode; }
            set { SetPropertyValue("ProzManualMode", ref fProzManualMode, value); }
        }

        /// <summary>
        /// Computed on each read from ProzAccessToken. Any non-blank token counts as connected;
        /// neither expiry nor validity is checked here.
        /// </summary>
        [NonPersistent, VisibleInDashboards(false), VisibleInListView(false), VisibleInReports(false), XafDisplayName("Proz.Com connections status")]
        public bool ProzComConnected
        {
            get
            {
                return !Helpers.Helpers.IsNullOrWhiteSpace(ProzAccessToken);
            }
        }

        /// <summary>
        /// Decodes the stored ProzPlusSubscriber text with HelpersCrypt.DecryptBool on every read.
        /// Any exception from decoding is reported as false, so a missing or unreadable value
        /// simply shows as not subscribed and never breaks the view.
        /// </summary>
        [NonPersistent, VisibleInDashboards(false), VisibleInListView(false), VisibleInReports(false), XafDisplayName("Proz.Com Plus subscription status")]
        public bool ProzComPlus
        {
            get
            {
                try
                {
                    return HelpersCrypt.DecryptBool(ProzPlusSubscriber);
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
        #endregion

        #region Memsource

        private string fMemSourceLogin;
        [XafDisplayName("Memsource user login"), VisibleInReports(false), VisibleInDashboards(false), VisibleInLookupListView(false)]
        public string MemSourceLogin
        {
            get { return fMemSourceLogin; }
            set { SetPropertyValue("MemSourceLogin", ref fMemSourceLogin, value); }
        }

        /// <summary>
        /// Edited through the PasswordEditor alias and stored as the string given. The same editor
        /// alias is used for SDLGroupSharePassword.
        /// </summary>
        private string fMemSourcePassword;
        [XafDisplayName("Memsource user password"), VisibleInReports(false), VisibleInDashboards(false), VisibleInLookupListView(false), EditorAlias("PasswordEditor")]
        public string MemSourcePassword
        {
            get { return fMemSourcePassword; }
            set { SetPropertyValue("MemSourcePassword", ref fMemSourcePassword, value); }
        }

        /// <summary>
        /// Has only a getter, so XPO does not persist it and it is recomputed on each read. It is
        /// true whenever MemSourceLogin is non-blank; the password and any actual server connection
        /// are not considered.
        /// </summary>
        [XafDisplayName("Memsource connection status"), VisibleInReports(false), VisibleInDashboards(false), VisibleInLookupListView(false)]
        public bool MemsourceConnected
        {
            get { return !Helpers.Helpers.IsNullOrWhiteSpace(MemSourceLogin); }
        }
        #endregion

        #region Dropbox settings
        private string fDropboxAccessToken;
        [Browsable(false)]
        public string DropboxAccessToken
        {
            get { return fDropboxAccessToken; }
            set { SetPropertyValue("DropboxAccessToken", ref fDropboxAccessToken, value); }
        }

        /// <summary>
        /// Read-only and computed from DropboxAccessToken. A non-blank token means connected, with
        /// no check against the service.
        /// </summary>
        [XafDisplayName("Dropbox connection status"), VisibleInReports(false), VisibleInDashboards(false), VisibleInLookupListView(false)]
        public bool DropboxConnected
        {
            get { return !Helpers.Helpers.IsNullOrWhiteSpace(DropboxAccessToken); }
        }
        #endregion

        #region OneDrive settings
        [XafDisplayName("OneDrive connection status"), VisibleInReports(false), VisibleInDashboards(false), VisibleInLookupListView(false)]
        public bool OnedriveConnected
        {
            // Unlike the other status flags, this one runs a query against the AppSetting table on
            // every read, through the object's Session. It returns true when any row named
            // "OnedriveAccessToken" exists, whatever that row's value is.
            get { return Session.Query<AppSetting>().FirstOrDefault(x => x.ParameterName == "OnedriveAccessToken") == null ? false : true; }
        }
        #endregion

        #region Google Drive settings
        [XafDisplayName("Google Drive connection status"), VisibleInReports(false), VisibleInDashboards(false), VisibleInLookupListView(false)]
        public bool GoogleDriveConnected
        {
            // Same query pattern as OnedriveConnected, but it looks for a row named
            // "GoogleDriveAccessToken". Each read is a database round trip, and an existing row
            // with an empty value still counts as connected.
            get { return Session.Query<AppSetting>().FirstOrDefault(x => x.ParameterName == "GoogleDriveAccessToken") == null ? false : true; }
        }
        #endregion

        #region SDL Trados settings
        /// <summary>
        /// Stored as a path string of up to 500 characters and picked through the
        /// FolderBrowseEditor alias. TradosInstallationPath below follows the same pattern.
        /// </summary>
        private string fTradosFolder;
        [XafDisplayName("SDL Trados projects folder"), Size(500), EditorAlias("FolderBrowseEditor"), ToolTip("Default folder path is /Documents/Studio 2019/Projects")]
        public string TradosFolder
        {
            get { return fTradosFolder; }
            set { SetPropertyValue("TradosFolder", ref fTradosFolder, value); }
        }

        private string fTradosInstallationPath;
        [XafDisplayName("SDL Trados installation folder"), Size(500), EditorAlias("FolderBrowseEditor")]
        public string TradosInstallationPath
        {
            get { return fTradosInstallationPath; }
            set { SetPropertyValue("TradosInstallationPath", ref fTradosInstallationPath, value); }
        }
        #endregion

        #region SDL GroupShare settings
        private string fSDLGroupShareServer;
        [XafDisplayName("GroupShare server address")]
        public string SDLGroupShareServer
        {
            get { return fSDLGroupShareServer; }
            set { SetPropertyValue("SDLGroupShareServer", ref fSDLGroupShareServer, value); }
        }

        /// <summary>
        /// Changing this value also triggers the token due-time stamp in User_Changed, keyed on the
        /// exact string "SDLGroupShareLogin".
        /// </summary>
        private string fSDLGroupShareLogin;
        [XafDisplayName("GroupShare login")]
        public string SDLGroupShareLogin
        {
            get { return fSDLGroupShareLogin; }
            set { SetPropertyValue("SDLGroupShareLogin", ref fSDLGroupShareLogin, value); }
        }

        private string fSDLGroupSharePassword;
        [XafDisplayName("GroupShare password"), EditorAlias("PasswordEditor")]
        public string SDLGroupSharePassword
        {
            get { return fSDLGroupSharePassword; }
            set { SetPropertyValue("SDLGroupSharePassword", ref fSDLGroupSharePassword, value); }
        }

        /// <summary>
        /// The three SDLGroupShareWorkType references map stage names to WorkingType records.
        /// Translation, Review and Finalization each hold one WorkingType, and any of them may be
        /// null.
        /// </summary>
        private WorkingType fSDLGroupShareWorkTypeTranslation;
        [XafDisplayName("Translation")]
        public WorkingType SDLGroupShareWorkTypeTranslation
        {
            get { return fSDLGroupShareWorkTypeTranslation; }
            set { SetPropertyValue("SDLGroupShareWorkTypeTranslation", ref fSDLGroupShareWorkTypeTranslation, value); }
        }
        private WorkingType fSDLGroupShareWorkTypeReview;
        [XafDisplayName("Review")]
        public WorkingType SDLGroupShareWorkTypeReview
        {
            get { return fSDLGroupShareWorkTypeReview; }
            set { SetPropertyValue("SDLGroupShareWorkTypeReview", ref fSDLGroupShareWorkTypeReview, value); }
        }
        /// <summary>
        /// The field is spelled with "isation" while the property uses "ization". SetPropertyValue
        /// is given the property name, "SDLGroupShareWorkTypeFinalization", and it is that name,
        /// not the field name, that change notifications carry.
        /// </summary>
        private WorkingType fSDLGroupShareWorkTypeFinalisation;
        [XafDisplayName("Finalization")]
        public WorkingType SDLGroupShareWorkTypeFinalization
        {
            get { return fSDLGroupShareWorkTypeFinalisation; }
            set { SetPropertyValue("SDLGroupShareWorkTypeFinalization", ref fSDLGroupShareWorkTypeFinalisation, value); }
        }
        #endregion

        #region Backup

        private bool fBackupOn;

        /// <summary>
        /// ImmediatePostData posts the checkbox as soon as it is toggled, so the view can react to
        /// the backup switch before the record is saved.
        /// </summary>
        [XafDisplayName("Turn on automatic backup"), ImmediatePostData, VisibleInReports(false)]
        public bool BackupOn
        {
            get { return fBackupOn; }
            set { SetPropertyValue("BackupOn", ref fBackupOn, value); }
        }

        private string fBackupPath;

        [XafDisplayName("Folder to store database backups"), EditorAlias("BackupPathEditor"), VisibleInReports(false)]
        public string BackupPath
        {
            get { return fBackupPath; }
            set { SetPropertyValue("BackupPath", ref fBackupPath, value); }
        }
        #endregion

        #region Work Load Planner settings
        private bool fUseWorkLoadPlanner;

        [XafDisplayName("Turn on workload planner"), VisibleInReports(false)]
        public bool UseWorkLoadPlanner
        {
            get { return fUseWorkLoadPlanner; }
            set { SetPropertyValue("UseWorkLoadPlanner", ref fUseWorkLoadPlanner, value); }
        }

        /// <summary>
        /// A decimal with no range enforced here, so zero or negative capacities are accepted as
        /// stored values. ProductivityMinCapacityEvenly below is likewise unconstrained.
        /// </summary>
        private decimal fProductivityCapacity;

        [XafDisplayName("Daily capacity")]
        public decimal ProductivityCapacity
        {
            get { return fProductivityCapacity; }
            set { SetPropertyValue("ProductivityCapacity", ref fProductivityCapacity, value); }
        }

        /// <summary>
        /// Full DateTime values edited through the TimeEditor alias. ProductivityDayEnd is not
        /// checked against ProductivityDayStart in this class.
        /// </summary>
        private DateTime fProductivityDayStart;

        [XafDisplayName("Work day start time"), EditorAlias("TimeEditor")]
        public DateTime ProductivityDayStart
        {
            get { return fProductivityDayStart; }
            set { SetPropertyValue("ProductivityDayStart", ref fProductivityDayStart, value); }
        }

        private DateTime fProductivityDayEnd;

        [XafDisplayName("Work day end time"), EditorAlias("TimeEditor")]
        public DateTime ProductivityDayEnd
        {
            get { return fProductivityDayEnd; }
            set { SetPropertyValue("ProductivityDayEnd", ref fProductivityDayEnd, value); }
        }

        /// <summary>
        /// Stores the preferred JobAllocationMethod. ProductivityMinCapacityEvenly below carries
        /// the minimum day volume that the display text ties to the Evenly method.
        /// </summary>
        private JobAllocationMethod fProductivityAllocationMethod;

        [XafDisplayName("Preferred job allocation method"), VisibleInReports(false)]
        public JobAllocationMethod ProductivityAllocationMethod
        {
            get { return fProductivityAllocationMethod; }
            set { SetPropertyValue("ProductivityAllocationMethod", ref fProductivityAllocationMethod, value); }
        }

        private decimal fProductivityMinCapacityEvenly;

        [XafDisplayName("Min. day volume for Evenly method"), VisibleInReports(false)]
        public decimal ProductivityMinCapacityEvenly
        {
            get { return fProductivityMinCapacityEvenly; }
            set { SetPropertyValue("ProductivityMinCapacityEvenly", ref fProductivityMinCapacityEvenly, value); }
        }

        private bool fProductivityIncludeWeekends;

        [XafDisplayName("Include weekends by default")]
        public bool ProductivityIncludeWeekends
        {
            get { return fProductivityIncludeWeekends; }
            set { SetPropertyValue("ProductivityIncludeWeekends", ref fProductivityIncludeWeekends, value); }
        }

        private CalendarType fCalendarType;
        [XafDisplayName("Calendar type")]
        public CalendarType CalendarType
        {
            get { return fCalendarType; }
            set { SetPropertyValue("CalendarType", ref fCalendarType, value); }
        }

        #endregion

        #region Google Calendar sync

        /// <summary>
        /// UseGoogleCalendar and UseGoogleCalendarInvoice are separate flags with the same display
        /// text, "Turn on Google Calendar sync". They are told apart only by the region and layout
        /// group they sit in.
        /// </summary>
        private bool fUseGoogleCalendar;

        [XafDisplayName("Turn on Google Calendar sync"), VisibleInReports(false)]
        public bool UseGoogleCalendar
        {
            get { return fUseGoogleCalendar; }
            set { SetPropertyValue("UseGoogleCalendar", ref fUseGoogleCalendar, value); }
        }
        #endregion

        #region Scheduler settings

        private bool fUseScheduler;

        [XafDisplayName("Use scheduler (jobs)"), VisibleInReports(false)]
        public bool UseScheduler
        {
            get { return fUseScheduler; }
            set { SetPropertyValue("UseScheduler", ref fUseScheduler, value); }
        }

        /// <summary>
        /// Scheduler entry text of up to 1000 characters. GoogleCalendarTextInvoice below has no
        /// Size attribute, so XPO's default string length applies to it.
        /// </summary>
        private string fStandardSchedulerSubject;

        [XafDisplayName("Default scheduler entry contents"), Size(1000), VisibleInReports(false)]
        public string StandardSchedulerSubject
        {
            get { return fStandardSchedulerSubject; }
            set { SetPropertyValue("StandardSchedulerSubject", ref fStandardSchedulerSubject, value); }
        }

        #endregion

        #region Google Calendar sync (invoice settings)

        private bool fUseGoogleCalendarInvoice;

        [XafDisplayName("Turn on Google Calendar sync"), VisibleInReports(false)]
        public bool UseGoogleCalendarInvoice
        {
            get { return fUseGoogleCalendarInvoice; }
            set { SetPropertyValue("UseGoogleCalendarInvoice", ref fUseGoogleCalendarInvoice, value); }
        }

        private string fGoogleCalendarTextInvoice;

        [XafDisplayName("Scheduler entry template"), VisibleInReports(false)]
        public string GoogleCalendarTextInvoice
        {
            get { return fGoogleCalendarTextInvoice; }
            set { SetPropertyValue("GoogleCalendarTextInvoice", ref fGoogleCalendarTextInvoice, value); }
        }
        #endregion

        #region Scheduler settings (invoice)
        private bool fSchedulerAddInvoices;

        [XafDisplayName("Use scheduler (invoices)"), VisibleInReports(false)]
        public bool SchedulerAddInvoices
        {
            get { return fSchedulerAddInvoices; }
            set { SetPropertyValue("SchedulerAddInvoices", ref fSchedulerAddInvoices, value); }
        }
        #endregion

        #region Currency rates download settings

        /// <summary>
        /// The rate source enum and the three currency references are stored side by side with no
        /// link between them here. Any of the three references may be null.
        /// </summary>
        private CurrencyRatesSource fCurrencyRateDownloadSource;
        [XafDisplayName("Source"), VisibleInReports(false), VisibleInDashboards(false), VisibleInListView(false)]
        public CurrencyRatesSource CurrencyRateDownloadSource
        {
            get { return fCurrencyRateDownloadSource; }
            set { SetPropertyValue("CurrencyRateDownloadSource", ref fCurrencyRateDownloadSource, value); }
        }

        private Currency fCurrencyRateDownload1;
        [XafDisplayName("Currency 1"), VisibleInReports(false), VisibleInDashboards(false), VisibleInListView(false)]
        public Currency CurrencyRateDownload1
        {
            get { return fCurrencyRateDownload1; }
            set { SetPropertyValue("CurrencyRateDownload1", ref fCurrencyRateDownload1, value); }
        }

        private Currency fCurrencyRateDownload2;
        [XafDisplayName("Currency 2"), VisibleInReports(false), VisibleInDashboards(false), VisibleInListView(false)]
        public Currency CurrencyRateDownload2
        {
            get { return fCurrencyRateDownload2; }
            set { SetPropertyValue("CurrencyRateDownload2", ref fCurrencyRateDownload2, value); }
        }

        private Currency fCurrencyRateDownload3;
        [XafDisplayName("Currency 3"), VisibleInReports(false), VisibleInDashboards(false), VisibleInListView(false)]
        public Currency CurrencyRateDownload3
        {
            get { return fCurrencyRateDownload3; }
            set { SetPropertyValue("CurrencyRateDownload3", ref fCurrencyRateDownload3, value); }
        }
        #endregion

        #region Reminders

        /// <summary>
        /// The four notification flags for jobs and projects are independent booleans. None of them
        /// depends on another in this class.
        /// </summary>
        private bool fNotificationsStaffCreatedJobs;

        [XafDisplayName("Send notifications about created jobs"), VisibleInReports(false), VisibleInDashboards(false)]
        public bool NotificationsStaffCreatedJobs
        {
            get { return fNotificationsStaffCreatedJobs; }
            set { SetPropertyValue("NotificationsStaffCreatedJobs", ref fNotificationsStaffCreatedJobs, value); }
        }

        private bool fNotificationsStaffCreatedProjects;

        [XafDisplayName("Send notifications about created projects"), VisibleInReports(false), VisibleInDashboards(false)]
        public bool NotificationsStaffCreatedProjects
        {
            get { return fNotificationsStaffCreatedProjects; }
            set { SetPropertyValue("NotificationsStaffCreatedProjects", ref fNotificationsStaffCreatedProjects, value); }
        }

        private bool fNotificationsStaffStatusJobs;

        [XafDisplayName("Send notifications about changed job status"), VisibleInReports(false), VisibleInDashboards(false)]
        public bool NotificationsStaffStatusJobs
        {
            get { return fNotificationsStaffStatusJobs; }
            set { SetPropertyValue("NotificationsStaffStatusJobs", ref fNotificationsStaffStatusJobs, value); }
        }

        private bool fNotificationsStaffStatusProjects;

        [XafDisplayName("Send notifications about changed project status"), VisibleInReports(false), VisibleInDashboards(false)]
        public bool NotificationsStaffStatusProjects
        {
            get { return fNotificationsStaffStatusProjects; }
            set { SetPropertyValue("NotificationsStaffStatusProjects", ref fNotificationsStaffStatusProjects, value); }
        }
        #endregion

        #region Vendor Portal

        /// <summary>
        /// A plain stored flag; nothing in this class enforces the restriction described by its
        /// display text.
        /// </summary>
        private bool fAllowEditOnlyEmptyFields;
        [XafDisplayName("Allow vendors edit only empty fields"), ToolTip("This option will work only if 'Vendor' role allows vendors to edit their profiles"), VisibleInDashboards(false), VisibleInReports(false)]
        public bool AllowEditOnlyEmptyFields
        {
            get { return fAllowEditOnlyEmptyFields; }
            set { SetPropertyValue("AllowEditOnlyEmptyFields", ref fAllowEditOnlyEmptyFields, value); }
        }
        #endregion

        #region CV lists
        /// <summary>
        /// Each CV collection is an XPO association collection fetched through GetCollection. The
        /// name string must equal the property name, and the matching reference on the child type
        /// must use the same association. The collection is loaded from the database when first
        /// accessed.
        /// </summary>
        [Association, XafDisplayName("Education")]
        public XPCollection<UserEducation> UserEducationCollection
        {
            get { return GetCollection<UserEducation>("UserEducationCollection"); }
        }

        [Association, XafDisplayName("Skills")]
        public XPCollection<UserSkill> UserSkillCollection
        {
            get { return GetCollection<UserSkill>("UserSkillCollection"); }
        }

        [Association, XafDisplayName("Work experience")]
        public XPCollection<UserWorkExperience> UserWorkExperienceCollection
        {
            get { return GetCollection<UserWorkExperience>("UserWorkExperienceCollection"); }
        }

        [Association, XafDisplayName("Diplomas and certifications")]
        public XPCollection<UserDiploma> UserDiplomaCollection
        {
            get { return GetCollection<UserDiploma>("UserDiplomaCollection"); }
        }

        [Association, XafDisplayName("Languages")]
        public XPCollection<UserLanguage> UserLanguageCollection
        {
            get { return GetCollection<UserLanguage>("UserLanguageCollection"); }
        }

        [Association, XafDisplayName("Specializations")]
        public XPCollection<UserField> UserFieldCollection
        {
            get { return GetCollection<UserField>("UserFieldCollection"); }
        }

        /// <summary>
        /// The feedback, reference and tool collections below follow the same pattern, each pairing
        /// with a User reference on its own child type.
        /// </summary>
        [Association, XafDisplayName("Feedback")]
        public XPCollection<UserFeedback> UserFeedbackCollection
        {
            get { return GetCollection<UserFeedback>("UserFeedbackCollection"); }
        }

        [Association, XafDisplayName("References")]
        public XPCollection<UserReference> UserReferenceCollection
        {
            get { return GetCollection<UserReference>("UserReferenceCollection"); }
        }

        [Association, XafDisplayName("Professional software")]
        public XPCollection<UserTranslationTool> UserTranslationToolCollection
        {
            get { return GetCollection<UserTranslationTool>("UserTranslationToolCollection"); }
        }

        [Association, XafDisplayName("Other software")]
        public XPCollection<UserSoftwareTool> UserSoftwareToolCollection
        {
            get { return GetCollection<UserSoftwareTool>("UserSoftwareToolCollection"); }
        }

        /// <summary>
        /// The property name UserCvCustomDataCollection uses "Cv" while the element type is
        /// UserCVCustomData. The string passed to GetCollection follows the property name.
        /// </summary>
        [Association, XafDisplayName("Custom data")]
        public XPCollection<UserCVCustomData> UserCvCustomDataCollection
        {
            get { return GetCollection<UserCVCustomData>("UserCvCustomDataCollection"); }
        }
        #endregion

        #region Custom deadlines
        /// <summary>
        /// Holds the reusable deadline entries as another association collection. Because every
        /// delete of the User fails validation, these children are not removed through a User
        /// delete.
        /// </summary>
        [Association, XafDisplayName("Custom deadline values"), ToolTip("Allows to create commonly used deadline terms, to quickly select them when creating jobs and assignments"), VisibleInDashboards(false), VisibleInReports(false)]
        public XPCollection<UserCustomDeadline> CustomDeadlines
        {
            get { return GetCollection<UserCustomDeadline>("CustomDeadlines"); }
        }
        #endregion
    }
}
