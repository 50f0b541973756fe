/*
 * Defines the flat transfer records for the lookup data, contacts, prices, expenses and settings
 * (names A to R), filled by the export and read back by the import. Like their siblings they hold
 * only auto-properties: every record carries its own Guid Id (application settings keep their int
 * key), refers to other records through Guid or Guid? key fields, keeps enum values as int, money
 * as decimal and dates as DateTime. Child rows point to their parent through a non-nullable Guid.
 */
using System;

namespace NorneVio.Module.Helpers.ExportImport
{
    /// <summary>
    /// Analysis import settings; UnitType and ConvertBaseUnit are the int values of their enums.
    /// </summary>
    public class ExportImportAnalysisImportSettings
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool ImportType { get; set; }
        public Guid? WorkTypeId { get; set; }
        public int UnitType { get; set; }
        public bool ConvertToAnotherUnit { get; set; }
        public Guid? ConvertTargetUnitId { get; set; }
        public int ConvertBaseUnit { get; set; }
        public decimal ConvertDividend { get; set; }
    }

    /// <summary>
    /// One application setting with all five typed value slots; the key is the setting's own int
    /// Id, and only rows with an Id of 1 or more are imported.
    /// </summary>
    public class ExportImportAppSetting
    {
        public int Id { get; set; }
        public string ParName { get; set; }
        public bool ValueBool { get; set; }
        public DateTime? ValueDate { get; set; }
        public decimal ValueDecimal { get; set; }
        public int ValueInt { get; set; }
        public string ValueString { get; set; }
    }

    /// <summary>
    /// An automation rule; MessageTemplate and EmailAccount hold the ids of the linked template and
    /// mail account, and RuleBehavior the int value of its enum.
    /// </summary>
    public class ExportImportAutomationRule
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public Guid? MessageTemplate { get; set; }
        public string MessageSubject { get; set; }
        public Guid? EmailAccount { get; set; }
        public int RuleBehavior { get; set; }
    }

    /// <summary>
    /// A file type of an automation rule; FileTypeSource is the int value of its source enum.
    /// </summary>
    public class ExportImportAutomationRuleFileType
    {
        public Guid Id { get; set; }
        public Guid? AutomationRuleId { get; set; }
        public Guid? FileTypeId { get; set; }
        public int FileTypeSource { get; set; }
    }

    /// <summary>
    /// A stored portal BlueBoard entry with its payment-practice figures.
    /// </summary>
    public class ExportImportBlueboard
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Notes { get; set; }
        public string Country { get; set; }
        public string Url { get; set; }
        public DateTime DateAdded { get; set; }
        public DateTime DateUpdate { get; set; }
        public float Lwa12Months { get; set; }
        public float LwaEntries { get; set; }
        public float LwaEntries12 { get; set; }
        public float LwaOverall { get; set; }
        public bool Marked { get; set; }
        public int ProzId { get; set; }
    }

    public class ExportImportChecklist
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// A checklist line pointing to its checklist; Priority is the int value of its enum.
    /// </summary>
    public class ExportImportChecklistItem
    {
        public Guid Id { get; set; }
        public Guid ChecklistId { get; set; }
        public string Contents { get; set; }
        public int Priority { get; set; }
    }

    /// <summary>
    /// A contractor (vendor); ContractorType, EmploymentStatus and DefInvoiceDueDateType are the
    /// int values of their enums, DefaultTax1 to DefaultTax3 hold tax ids.
    /// </summary>
    public class ExportImportContractor
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public string Title { get; set; }
        public string CompanyName { get; set; }
        public int ContractorType { get; set; }
        public int EmploymentStatus { get; set; }
        public DateTime? Birthday { get; set; }
        public DateTime DateAdded { get; set; }
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public Guid? CountryId { get; set; }
        public string Email { get; set; }
        public string Email2 { get; set; }
        public string Phone { get; set; }
        public string Phone2 { get; set; }
        public string Fax { get; set; }
        public string Skype { get; set; }
        public string OtherMessagingAppId1 { get; set; }
        public string OtherMessagingAppId2 { get; set; }
        public string Web { get; set; }
        public string WebFacebook { get; set; }
        public string WebLinkedIn { get; set; }
        public string WebProz { get; set; }
        public string WebTransCafe { get; set; }
        public string WebTwitter { get; set; }
        public string VAT { get; set; }
        public string Notes { get; set; }
        public byte[] Photo { get; set; }
        public string ServicesProvided { get; set; }
        public string MemsourceId { get; set; }
        public string StudioName { get; set; }
        public string DefaultPOTemplate { get; set; }
        public int DefInvoiceDueDateDays { get; set; }
        public int DefInvoiceDueDateType { get; set; }
        public Guid? DefaultCurrencyId { get; set; }
        public Guid? DefaultFuzzyTypeSetId { get; set; }
        public Guid? DefaultUnitId { get; set; }
        public Guid? NativeLanguageId { get; set; }
        public Guid? DefaultTax1 { get; set; }
        public Guid? DefaultTax2 { get; set; }
        public Guid? DefaultTax3 { get; set; }
        public Guid? DefaultAnalysisImportSettingsId { get; set; }
    }

    /// <summary>
    /// A contractor's language; LanguageId is the id of a language combination.
    /// </summary>
    public class ExportImportContractorLanguage
    {
        public Guid Id { get; set; }
        public Guid ContractorId { get; set; }
        public Guid LanguageId { get; set; }
        public string Fluency { get; set; }
    }

    public class ExportImportContractorMilestone
    {
        public Guid Id { get; set; }
        public Guid ContractorId { get; set; }
        public DateTime MDate { get; set; }
        public string Subject { get; set; }
        public string Comments { get; set; }
        public DateTime? AlarmTime { get; set; }
        public bool IsPostponed { get; set; }
        public string Results { get; set; }
    }

    public class ExportImportContractorPaymentMethod
    {
        public Guid Id { get; set; }
        public Guid ContractorId { get; set; }
        public string Name { get; set; }
        public string Details { get; set; }
        public Guid? CurrencyId { get; set; }
    }

    /// <summary>
    /// A dated rate of one contractor; LanguageId is the id of a language combination.
    /// </summary>
    public class ExportImportContractorPrice
    {
        public Guid Id { get; set; }
        public Guid ContractorId { get; set; }
        public Guid? WorkTypeId { get; set; }
        public Guid? CurrencyId { get; set; }
        public DateTime DateActive { get; set; }
        public Guid? FuzzyTypeId { get; set; }
        public Guid? LanguageId { get; set; }
        public decimal Rate { get; set; }
        public Guid? UnitId { get; set; }
        public Guid? WorkFieldCategoryId { get; set; }
    }

    public class ExportImportContractorWorkField
    {
        public Guid Id { get; set; }
        public Guid ContractorId { get; set; }
        public Guid WorkFieldId { get; set; }
    }

    public class ExportImportCountry
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string NameL1 { get; set; }
        public string NameL2 { get; set; }
        public string NameL3 { get; set; }
        public string Code { get; set; }
        public Guid? RegionId { get; set; }
    }

    /// <summary>
    /// A credit note of a customer, optionally tied to an invoice.
    /// </summary>
    public class ExportImportCreditNote
    {
        public Guid Id { get; set; }
        public int DocNum { get; set; }
        public DateTime Date { get; set; }
        public Guid CustomerId { get; set; }
        public Guid? InvoiceId { get; set; }
        public Guid? CurrencyId { get; set; }
        public decimal Amount { get; set; }
        public decimal AmountBase { get; set; }
        public string Notes { get; set; }
    }

    public class ExportImportCurrency
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string NameL1 { get; set; }
        public string NameL2 { get; set; }
        public string NameL3 { get; set; }
        public string Symbol { get; set; }
    }

    public class ExportImportCurrencyRate
    {
        public Guid Id { get; set; }
        public Guid CurrencyId { get; set; }
        public DateTime Date { get; set; }
        public decimal Rate { get; set; }
    }

    /// <summary>
    /// A customer; ParentCustomerId may point to another customer of the same set, and
    /// DefInvoiceDueDateType is the int value of its enum.
    /// </summary>
    public class ExportImportCustomer
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string NameL1 { get; set; }
        public string NameL2 { get; set; }
        public string NameL3 { get; set; }
        public string NameShort { get; set; }
        public string Code { get; set; }
        public string SupplierCode { get; set; }
        public Guid? ParentCustomerId { get; set; }
        public Guid? CategoryId { get; set; }
        public string Address { get; set; }
        public string Street { get; set; }
        public string House { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public Guid? CountryId { get; set; }
        public string Phone { get; set; }
        public string Fax { get; set; }
        public string VAT { get; set; }
        public string TaxNumber { get; set; }
        public DateTime? FirstContact { get; set; }
        public int BlueBoardId { get; set; }
        public bool BlueboardFeedbackLeft { get; set; }
        public int DefInvoiceDueDateDays { get; set; }
        public int DefInvoiceDueDateType { get; set; }
        public Guid? DefaultCurrencyId { get; set; }
        public Guid? DefaultFuzzyTypeSetId { get; set; }
        public string DefaultInvoiceTemplate { get; set; }
        public Guid? DefaultPaymentMethodId { get; set; }
        public Guid? DefaultTax1Id { get; set; }
        public Guid? DefaultTax2Id { get; set; }
        public Guid? DefaultTax3Id { get; set; }
        public Guid? DefaultAnalysisImportSettingsId { get; set; }
        public string DefaultLanguage { get; set; }
        public int InvoicingAmount { get; set; }
        public string InvoicingDetails { get; set; }
        public byte[] Logo { get; set; }
        public decimal MinCharge { get; set; }
        public int Round { get; set; }
        public int StandardTerm { get; set; }
        public string WebPortal { get; set; }
        public string WebPortalLogin { get; set; }
        public string WebPortalPassword { get; set; }
        public bool HideQuickJobCreation { get; set; }
        public string StudioId { get; set; }
    }

    public class ExportImportCustomerCategory
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string NameL1 { get; set; }
        public string NameL2 { get; set; }
        public string NameL3 { get; set; }
    }

    /// <summary>
    /// A dated default rate of one customer; LanguageId is the id of a language combination.
    /// </summary>
    public class ExportImportCustomerDefaultPrice
    {
        public Guid Id { get; set; }
        public Guid CustomerId { get; set; }
        public Guid? WorkTypeId { get; set; }
        public Guid? CurrencyId { get; set; }
        public DateTime DateActive { get; set; }
        public Guid? FuzzyTypeId { get; set; }
        public Guid? LanguageId { get; set; }
        public decimal Rate { get; set; }
        public Guid? UnitId { get; set; }
        public Guid? WorkFieldCategoryId { get; set; }
    }

    /// <summary>
    /// A customer milestone; ContactPersonId is the id of one of the customer's employees.
    /// </summary>
    public class ExportImportCustomerMilestone
    {
        public Guid Id { get; set; }
        public Guid CustomerId { get; set; }
        public Guid? ContactPersonId { get; set; }
        public DateTime MDate { get; set; }
        public string Subject { get; set; }
        public string Comments { get; set; }
        public DateTime? AlarmTime { get; set; }
        public bool IsPostponed { get; set; }
        public string Results { get; set; }
    }

    /// <summary>
    /// A dated general default rate; LanguageId is the id of a language combination.
    /// </summary>
    public class ExportImportDefaultPrice
    {
        public Guid Id { get; set; }
        public Guid? WorkTypeId { get; set; }
        public Guid? CurrencyId { get; set; }
        public DateTime DateActive { get; set; }
        public Guid? FuzzyTypeId { get; set; }
        public Guid? LanguageId { get; set; }
        public decimal Rate { get; set; }
        public Guid? UnitId { get; set; }
        public Guid? WorkFieldCategoryId { get; set; }
    }

    /// <summary>
    /// A checklist line of a project, job or assignment; only the ids of the links that are set
    /// are filled. Priority is the int value of its enum.
    /// </summary>
    public class ExportImportDocumentChecklistItem
    {
        public Guid Id { get; set; }
        public Guid? ProjectId { get; set; }
        public Guid? JobId { get; set; }
        public Guid? AssignmentId { get; set; }
        public string Contents { get; set; }
        public int Priority { get; set; }
        public bool Completed { get; set; }
    }

    /// <summary>
    /// A message on a job, project or quote; AuthorId is the user's Oid.
    /// </summary>
    public class ExportImportDocumentMessage
    {
        public Guid Id { get; set; }
        public DateTime Date { get; set; }
        public string Message { get; set; }
        public Guid? AuthorId { get; set; }
        public Guid? JobId { get; set; }
        public Guid? ProjectId { get; set; }
        public Guid? QuoteId { get; set; }
    }

    public class ExportImportEmailAccount
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string FromName { get; set; }
        public string Smtp { get; set; }
        public int Port { get; set; }
        public bool SSL { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public bool Default { get; set; }
    }

    /// <summary>
    /// A contact person of a customer; Name holds the first name.
    /// </summary>
    public class ExportImportEmployee
    {
        public Guid Id { get; set; }
        public Guid? CustomerId { get; set; }
        public string Name { get; set; }
        public string LastName { get; set; }
        public string Title { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string EmailAlternative { get; set; }
        public string Skype { get; set; }
        public string OtherMessagingAppId1 { get; set; }
        public string OtherMessagingAppId2 { get; set; }
        public byte[] Photo { get; set; }
        public string Notes { get; set; }
    }

    /// <summary>
    /// An expense, optionally tied to a project or job; Distribution is kept as its int value.
    /// </summary>
    public class ExportImportExpense
    {
        public Guid Id { get; set; }
        public int DocNum { get; set; }
        public DateTime Date { get; set; }
        public Guid? ExpenseTypeId { get; set; }
        public string Payee { get; set; }
        public Guid? CurrencyId { get; set; }
        public Guid? TaxId { get; set; }
        public decimal AmountNet { get; set; }
        public decimal AmountTax { get; set; }
        public decimal Amount { get; set; }
        public decimal AmountBase { get; set; }
        public int Distribution { get; set; }
        public Guid? ProjectId { get; set; }
        public Guid? JobId { get; set; }
        public string Notes { get; set; }
    }

    public class ExportImportExpenseCategory
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string NameL1 { get; set; }
        public string NameL2 { get; set; }
        public string NameL3 { get; set; }
    }

    public class ExportImportExpenseType
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string NameL1 { get; set; }
        public string NameL2 { get; set; }
        public string NameL3 { get; set; }
        public Guid? CategoryId { get; set; }
    }

    /// <summary>
    /// A favorites entry: a shortcut to a view or object, with its category and image name.
    /// </summary>
    public class ExportImportFavorite
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
        public string Comment { get; set; }
        public string Image { get; set; }
        public string Shortcut { get; set; }
        public string ShortcutObjectKey { get; set; }
    }

    public class ExportImportFileType
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// A fuzzy match type; MatchType is the int value of its enum, MatchMin and MatchMax the band
    /// limits in percent.
    /// </summary>
    public class ExportImportFuzzyType
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string NameL1 { get; set; }
        public string NameL2 { get; set; }
        public string NameL3 { get; set; }
        public int SortOrder { get; set; }
        public int MatchType { get; set; }
        public int MatchMin { get; set; }
        public int MatchMax { get; set; }
    }

    public class ExportImportFuzzyTypeKit
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public class ExportImportRegion
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
