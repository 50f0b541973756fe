/*
 * Defines flat transfer records that mirror quotes, jobs, assignments, projects and their lookup
 * data, each holding only auto-properties and no logic. Every record carries its own Guid Id and
 * refers to other records through Guid or Guid? key fields rather than object references, so a set
 * of records is linked only by matching those keys. Child rows such as quote items, job details,
 * job receivables and assignment payables point up to their parent through a non-nullable parent
 * Id. States travel as int and money as decimal, and no property is computed from another, so
 * totals are kept exactly as written.
 */
using System;
using System.Collections.Generic;

namespace NorneVio.Module.Helpers.ExportImport
{
    public partial class ExportImportProcessor
    {
        public ExportImportProcessor()
        {
        }
    }

    /// <summary>
    /// Quote header; its line items are separate ExportImportQuoteItem records that point back here
    /// through QuoteId, so the link between them exists only as matching Guid values.
    /// </summary>
    public class ExportImportQuote
    {
        public Guid Id { get; set; }
        public int DocNum { get; set; }
        public DateTime Date { get; set; }
        public string Number { get; set; }
        public DateTime QuoteDueDate { get; set; }
        /// <summary>
        /// DeliveryDate is a string here, while QuoteDueDate and Date are non-nullable DateTime
        /// values, so an unset due date on a new instance is DateTime.MinValue rather than null.
        /// </summary>
        public string DeliveryDate { get; set; }
        /// <summary>
        /// Status is carried as a raw int, so whatever numeric value was stored is kept with no
        /// range check in this class.
        /// </summary>
        public int Status { get; set; }
        public Guid? CustomerId { get; set; }
        public Guid? CustomerContactId { get; set; }
        public Guid? CurrencyId { get; set; }
        public string Notes { get; set; }
        public string PaymentPolicy { get; set; }
        /// <summary>
        /// AmountNet, AdditionalExpenses, the three tax amounts, Amount and AmountBase are
        /// independent stored values; nothing here recomputes one from the others, so whatever
        /// figures are set are kept as given even if they do not add up.
        /// </summary>
        public decimal AmountNet { get; set; }
        public decimal AdditionalExpenses { get; set; }
        public string AdditionalExpensesDescription { get; set; }
        /// <summary>
        /// Up to three taxes apply, each as a nullable reference to an ExportImportTax Id paired
        /// with its own amount in the matching TaxNAmount property.
        /// </summary>
        public Guid? Tax1Id { get; set; }
        public Guid? Tax2Id { get; set; }
        public Guid? Tax3Id { get; set; }
        public decimal Tax1Amount { get; set; }
        public decimal Tax2Amount { get; set; }
        public decimal Tax3Amount { get; set; }
        public decimal Amount { get; set; }
        public decimal CurrencyRate { get; set; }
        public decimal AmountBase { get; set; }
        public string JobTitle { get; set; }
        public Guid? TranslationProjectId { get; set; }
        public Guid? FuzzySchemeId { get; set; }
        public Guid? ResponsiblePersonId { get; set; }
        public string Folder { get; set; }
        public bool FolderFixed { get; set; }
        public string TradosProjectId { get; set; }
        public string TradosProjectFilePath { get; set; }
    }

    /// <summary>
    /// Quote line whose Quantity, Price, DiscountPercent, PriceWithDiscount and Amount are stored
    /// side by side; none is derived from the others in this class.
    /// </summary>
    public class ExportImportQuoteItem
    {
        public Guid Id { get; set; }
        /// <summary>
        /// QuoteId is not nullable, unlike the lookup keys below it, so every item always carries a
        /// parent key; Order is a plain int kept per item.
        /// </summary>
        public Guid QuoteId { get; set; }
        public int Order { get; set; }
        public Guid? WorkTypeId { get; set; }
        public string Description { get; set; }
        public Guid? LanguageId { get; set; }
        public decimal Quantity { get; set; }
        public Guid? UnitId { get; set; }
        public decimal Price { get; set; }
        public decimal DiscountPercent { get; set; }
        public decimal PriceWithDiscount { get; set; }
        public decimal Amount { get; set; }
    }

    /// <summary>
    /// Rate is a stored decimal; the quote keeps its tax amounts in separate fields rather than
    /// having them computed from this rate here.
    /// </summary>
    public class ExportImportTax
    {
        public Guid Id { get; set; }
        public decimal Rate { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// NameL1 to NameL3 are further string variants kept beside Name, and like any string
        /// property they are null until set.
        /// </summary>
        public string NameL1 { get; set; }
        public string NameL2 { get; set; }
        public string NameL3 { get; set; }
    }

    /// <summary>
    /// An assignment links to a job through the nullable TranslationJobId, so it can exist with no
    /// job; its detail, payable and pick rows point back to it through a non-nullable
    /// TranslationAssignmentId.
    /// </summary>
    public class ExportImportTranslationAssignment
    {
        public Guid Id { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// Status and StatusPayment are separate ints, so the two states are carried independently
        /// of each other.
        /// </summary>
        public int StatusPayment { get; set; }
        public Guid? TranslationJobId { get; set; }
        public DateTime? Term { get; set; }
        public Guid? ContractorId { get; set; }
        public string PONumber { get; set; }
        public DateTime? PODate { get; set; }
        public string JobName { get; set; }
        public decimal Amount { get; set; }
        public decimal CurrencyRate { get; set; }
        public decimal AmountBase { get; set; }
        public decimal WeighQuantity { get; set; }
        public string Notes { get; set; }
        public string Instructions { get; set; }
        public DateTime Date { get; set; }
        public int DocNum { get; set; }
        public int Rating { get; set; }
        /// <summary>
        /// AmountPaid and AmountUnpaid are both stored; nothing here keeps their sum equal to
        /// Amount.
        /// </summary>
        public decimal AmountPaid { get; set; }
        public decimal AmountUnpaid { get; set; }
        public DateTime? PaymentTerm { get; set; }
        public string Number { get; set; }
        public Guid? CurrencyId { get; set; }
        public string NotesFromVendor { get; set; }
        public Guid? FuzzySchemeId { get; set; }
        public Guid? AutomationRuleId { get; set; }
        /// <summary>
        /// TradosFileIds is a single string, not a collection.
        /// </summary>
        public string TradosFileIds { get; set; }
    }

    /// <summary>
    /// Link record with no Id of its own: the pair of assignment Ids is its whole identity, so the
    /// same pair written twice gives two identical records that nothing here collapses.
    /// </summary>
    public class ExportImportTranslationAssignmentDependent
    {
        public Guid TranslationAssignmentId { get; set; }
        public Guid DependentAssignmentId { get; set; }
    }

    /// <summary>
    /// TranslationJobDetailId optionally ties this assignment line to a job line; Sort is the int
    /// each row carries for its position.
    /// </summary>
    public class ExportImportTranslationAssignmentDetail
    {
        public Guid Id { get; set; }
        public Guid TranslationAssignmentId { get; set; }
        public Guid? WorkTypeId { get; set; }
        public Guid? FuzzyTypeId { get; set; }
        public Guid? UnitId { get; set; }
        public Guid? TranslationJobDetailId { get; set; }
        public decimal Rate { get; set; }
        public decimal Quantity { get; set; }
        public decimal Amount { get; set; }
        public int Sort { get; set; }
    }

    /// <summary>
    /// Same shape as the detail row without the fuzzy-type and job-detail links, plus a Notes
    /// string.
    /// </summary>
    public class ExportImportTranslationAssignmentPayable
    {
        public Guid Id { get; set; }
        public Guid TranslationAssignmentId { get; set; }
        public int Sort { get; set; }
        public Guid? WorkTypeId { get; set; }
        public Guid? UnitId { get; set; }
        public decimal Rate { get; set; }
        public decimal Quantity { get; set; }
        public decimal Amount { get; set; }
        public string Notes { get; set; }
    }

    /// <summary>
    /// ContractorId is non-nullable here, unlike on the assignment itself, so every pick row names
    /// a contractor along with a Status int and an EstimatedAmount in an optional currency.
    /// </summary>
    public class ExportImportTranslationAssignmentPick
    {
        public Guid Id { get; set; }
        public Guid TranslationAssignmentId { get; set; }
        public Guid ContractorId { get; set; }
        public int Status { get; set; }
        public decimal EstimatedAmount { get; set; }
        public Guid? CurrencyId { get; set; }
    }

    /// <summary>
    /// QuoteId and TranslationProjectId are both nullable, so a job may stand alone or refer to a
    /// quote, a project or both.
    /// </summary>
    public class ExportImportTranslationJob
    {
        public Guid Id { get; set; }
        public DateTime? Term { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public DateTime? RejectionDate { get; set; }
        public int Status { get; set; }
        public int StatusPayment { get; set; }
        public Guid? CustomerId { get; set; }
        public Guid? CustomerContactId { get; set; }
        public string PONumber { get; set; }
        public DateTime? PODate { get; set; }
        public string ProjectName { get; set; }
        public Guid? CurrencyId { get; set; }
        public Guid? FieldId { get; set; }
        public Guid? LanguageCombinationId { get; set; }
        public decimal Amount { get; set; }
        public decimal AmountBase { get; set; }
        public decimal WeighQuantity { get; set; }
        public Guid? TranslationProjectId { get; set; }
        public DateTime Date { get; set; }
        public string Folder { get; set; }
        public int DocNum { get; set; }
        public string Notes { get; set; }
        public string Instructions { get; set; }
        public string ClientRef { get; set; }
        public string Invoices { get; set; }
        public decimal InvoicedAmount { get; set; }
        public string DeliveryMethod { get; set; }
        public string Number { get; set; }
        public decimal AssignedQuantity { get; set; }
        /// <summary>
        /// EditTime is nullable while EditTimeFixed is a plain bool, so having no edit time and not
        /// being fixed are separate states.
        /// </summary>
        public DateTime? EditTime { get; set; }
        public bool EditTimeFixed { get; set; }
        public string MemoQId { get; set; }
        public decimal AssignedAmount { get; set; }
        public decimal Margin { get; set; }
        /// <summary>
        /// Contractors and Invoices are single strings, not collections of keys.
        /// </summary>
        public string Contractors { get; set; }
        public decimal CurrencyRate { get; set; }
        public bool WIWOPosted { get; set; }
        /// <summary>
        /// WIWOId is an int rather than a Guid like the other references, and it is 0 on a new
        /// instance.
        /// </summary>
        public int WIWOId { get; set; }
        public bool ScheduleManual { get; set; }
        public bool FolderFixed { get; set; }
        /// <summary>
        /// ResponsiblePerson holds a Guid? key without the Id suffix used elsewhere; the quote
        /// carries the same kind of link as ResponsiblePersonId.
        /// </summary>
        public Guid? ResponsiblePerson { get; set; }
        public Guid? QuoteId { get; set; }
        public Guid? FuzzySchemeId { get; set; }
        public decimal AverageRate { get; set; }
        public Guid? AnalysisImportSettingsId { get; set; }
    }

    /// <summary>
    /// Job line where Rate, DiscountMarkup and RateWithDiscountMarkup are all stored values; the
    /// adjusted rate is not computed here.
    /// </summary>
    public class ExportImportTranslationJobDetail
    {
        public Guid Id { get; set; }
        public Guid TranslationJobId { get; set; }
        public Guid? WorkTypeId { get; set; }
        public Guid? FuzzyTypeId { get; set; }
        public Guid? UnitId { get; set; }
        public decimal Rate { get; set; }
        public decimal Quantity { get; set; }
        public decimal Amount { get; set; }
        public int Sort { get; set; }
        public decimal DiscountMarkup { get; set; }
        public decimal RateWithDiscountMarkup { get; set; }
        public string Notes { get; set; }
        public DateTime? EditTime { get; set; }
    }

    /// <summary>
    /// Receivable row keyed to its job in the same way as the job detail row, but without the
    /// fuzzy-type link.
    /// </summary>
    public class ExportImportTranslationJobReceivable
    {
        public Guid Id { get; set; }
        public Guid TranslationJobId { get; set; }
        public int Sort { get; set; }
        public Guid? WorkTypeId { get; set; }
        public Guid? UnitId { get; set; }
        public decimal Rate { get; set; }
        public decimal DiscountMarkup { get; set; }
        public decimal RateWithDiscountMarkup { get; set; }
        public decimal Quantity { get; set; }
        public decimal Amount { get; set; }
        public string Notes { get; set; }
        public DateTime? EditTime { get; set; }
    }

    /// <summary>
    /// One row per scheduled date of a job with the Volume for that date; several rows can share a
    /// job, and nothing here stops two rows from sharing a date.
    /// </summary>
    public class ExportImportTranslationJobSchedule
    {
        public Guid Id { get; set; }
        public Guid TranslationJobId { get; set; }
        public DateTime Date { get; set; }
        public decimal Volume { get; set; }
    }

    public class ExportImportTranslationProject
    {
        public Guid Id { get; set; }
        public int DocNum { get; set; }
        public DateTime DateLast { get; set; }
        public Guid? CustomerId { get; set; }
        public string Description { get; set; }
        public Guid? FieldId { get; set; }
        public decimal Quantity { get; set; }
        public DateTime Date { get; set; }
        public string ProjectName { get; set; }
        public decimal Amount { get; set; }
        public DateTime? Term { get; set; }
        public string PONumber { get; set; }
        public Guid? ResponsiblePerson { get; set; }
        public bool IncludeInCV { get; set; }
        public Guid? FuzzySchemeId { get; set; }
        public string Folder { get; set; }
        public bool FixFolder { get; set; }
        public Guid? SourceLanguage { get; set; }
        /// <summary>
        /// TargetLanguages is the only collection in these records and has no initializer, so it is
        /// null on a new instance until a list is assigned; readers must handle null as well as an
        /// empty list.
        /// </summary>
        public List<Guid> TargetLanguages { get; set; }
        public int Status { get; set; }
        public DateTime? EditTime { get; set; }
        public bool EditTimeFixed { get; set; }
        /// <summary>
        /// EditTimeMinutes and WordsPerHour are double while AmountPerHour is decimal, so the
        /// binary floating-point rounding of double applies only to the first two.
        /// </summary>
        public double EditTimeMinutes { get; set; }
        public double WordsPerHour { get; set; }
        public decimal AmountPerHour { get; set; }
        public string TradosProjectId { get; set; }
        public string TradosProjectFilePath { get; set; }
        public Guid? AutomationRuleId { get; set; }
        public Guid? WorkflowId { get; set; }
        public Guid? CustomerContactId { get; set; }
        public Guid? AnalysisImportSettingsId { get; set; }
    }

    /// <summary>
    /// Step of a workflow tied by the non-nullable WorkflowId; ExportImportWorkflow itself holds
    /// only Id and Name, so the steps and their Order values exist only on these rows.
    /// </summary>
    public class ExportImportWorkflowItem
    {
        public Guid Id { get; set; }
        public Guid WorkflowId { get; set; }
        public Guid? WorkTypeId { get; set; }
        public int Order { get; set; }
    }

    public class ExportImportWorkflow
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public class ExportImportUnit
    {
        public Guid Id { get; set; }
        public decimal AdjFactor { get; set; }
        public string Name { get; set; }
        public string NameL1 { get; set; }
        public string NameL2 { get; set; }
        public string NameL3 { get; set; }
        /// <summary>
        /// FlatRate and IsTime are independent bools, and nothing here stops both from being true
        /// at once.
        /// </summary>
        public bool FlatRate { get; set; }
        public bool IsTime { get; set; }
    }

    /// <summary>
    /// Adjustment of a unit for one work type. Both keys are required, and this AdjFactor is stored
    /// separately from the unit's own AdjFactor.
    /// </summary>
    public class ExportImportUnitWeight
    {
        public Guid Id { get; set; }
        public Guid UnitId { get; set; }
        public Guid WorkTypeId { get; set; }
        public decimal AdjFactor { get; set; }
    }

    /// <summary>
    /// User settings record of flat values, with lookups such as currency, default tax, default
    /// work type and default checklists held as nullable Guid keys.
    /// </summary>
    public class ExportImportUser
    {
        public Guid Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string Country { get; set; }
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public DateTime? Birthday { get; set; }
        public string Phone { get; set; }
        public string Skype { get; set; }
        public Guid? CurrencyId { get; set; }
        public Guid? DefaultTaxId { get; set; }
        public Guid? DefaultLanguageCombinationId { get; set; }
        public string SetInvoiceAccent { get; set; }
        public string SetInvoiceSubscription { get; set; }
        public int SetInvoiceVariant { get; set; }
        public int SetCVVariant { get; set; }
        public string StandardSchedulerSubject { get; set; }
        public string PersonalDetails { get; set; }
        public string PersonalSlogan { get; set; }
        public string Web { get; set; }
        public string WebProz { get; set; }
        public string WebLinkedIn { get; set; }
        public string WebFacebook { get; set; }
        public string WebTransCafe { get; set; }
        public string WebTwitter { get; set; }
        public int CareerStartYear { get; set; }
        public string InvoiceTemplateFilePath { get; set; }
        public int CVNumberOfProjects { get; set; }
        public string LicenseCode { get; set; }
        public string DefaultJobsDir { get; set; }
        public string DefaultJobFolderName { get; set; }
        public string DefaultInternalDirs { get; set; }
        public string CompanyName { get; set; }
        public string VAT { get; set; }
        /// <summary>
        /// UserPhotoEmbed and LogoEmbed carry image bytes inline and are null until set.
        /// </summary>
        public byte[] UserPhotoEmbed { get; set; }
        public byte[] LogoEmbed { get; set; }
        public Guid? DefaultFuzzyTypeSetId { get; set; }
        public string TaxId { get; set; }
        public string ProzAccessToken { get; set; }
        public string ProzLastCheck { get; set; }
        public string ProzPlusSubscriber { get; set; }
        public string ProzId { get; set; }
        public string ProzRefreshToken { get; set; }
        /// <summary>
        /// ProzAccessTokenDue, ProductivityDayStart and ProductivityDayEnd are non-nullable
        /// DateTime values, so they are DateTime.MinValue on a new instance, unlike the nullable
        /// Birthday and FinancialYearStart.
        /// </summary>
        public DateTime ProzAccessTokenDue { get; set; }
        public string Fax { get; set; }
        public bool ProzManualMode { get; set; }
        public DateTime? FinancialYearStart { get; set; }
        public string WebPortal { get; set; }
        public Guid? DefaultWorkTypeId { get; set; }
        public bool ProductivityIncludeWeekends { get; set; }
        public bool ShowLanguagePairsAsCodes { get; set; }
        public int NumberingSystem { get; set; }
        public bool UseGoogleCalendar { get; set; }
        public bool UseGoogleCalendarInvoice { get; set; }
        public bool SchedulerAddInvoices { get; set; }
        public string GoogleCalendarTextInvoice { get; set; }
        /// <summary>
        /// InvoiceNumberResetEachYear and InvoiceNumberResetEachMonth are separate flags, so both
        /// being true can be represented.
        /// </summary>
        public bool InvoiceNumberResetEachYear { get; set; }
        public bool InvoiceNumberResetEachMonth { get; set; }
        public DateTime? InvoiceNumberResetDate { get; set; }
        public bool JobNumberResetEachYear { get; set; }
        public string InvoiceNumberFormat { get; set; }
        public string JobNumberFormat { get; set; }
        public string AssignmentNumberFormat { get; set; }
        public string InvoiceFileName { get; set; }
        public string InvoiceSaveDir { get; set; }
        public bool EarnAccountType { get; set; }
        public int EarningAccountingMethod { get; set; }
        public decimal ProductivityCapacity { get; set; }
        public DateTime ProductivityDayStart { get; set; }
        public DateTime ProductivityDayEnd { get; set; }
        public int ProductivityAllocationMethod { get; set; }
        public bool UseWorkLoadPlanner { get; set; }
        public bool UseScheduler { get; set; }
        public bool UseSchedulerWorkloadPlannerSync { get; set; }
        public decimal ProductivityMinCapacityEvenly { get; set; }
        public bool AssignmentsResetNumberingEachYear { get; set; }
        public bool UseCategorizedAssignmentList { get; set; }
        public string QuoteDefaultPaymentTerms { get; set; }
        public bool QuoteAlwaysCreateProjectOnAccept { get; set; }
        public Guid? GroupShareWtTranslationId { get; set; }
        public Guid? GroupShareWtReviewId { get; set; }
        public Guid? GroupShareWtFinalizationId { get; set; }
        public Guid? DefaultChecklistJobs { get; set; }
        public Guid? DefaultChecklistProjects { get; set; }
        public Guid? DefaultChecklistAssignments { get; set; }
        public string DefaultPOTemplate { get; set; }
        public Guid? DefaultAnalysisImportSettingsId { get; set; }
    }

    /// <summary>
    /// CategoryId is nullable, so a work field may belong to no ExportImportWorkFieldCategory.
    /// </summary>
    public class ExportImportWorkField
    {
        public Guid Id { get; set; }
        public Guid? CategoryId { get; set; }
        public string Name { get; set; }
        public string NameL1 { get; set; }
        public string NameL2 { get; set; }
        public string NameL3 { get; set; }
    }

    public class ExportImportWorkFieldCategory
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string NameL1 { get; set; }
        public string NameL2 { get; set; }
        public string NameL3 { get; set; }
    }

    public class ExportImportWorkingType
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string NameL1 { get; set; }
        public string NameL2 { get; set; }
        public string NameL3 { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// DefaultUnitId optionally points to an ExportImportUnit by key.
        /// </summary>
        public Guid? DefaultUnitId { get; set; }
    }
}
