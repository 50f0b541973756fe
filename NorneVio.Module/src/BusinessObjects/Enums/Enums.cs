/*
 * Declares the fixed value sets that business objects and views in this namespace use for choices.
 * Each member can carry an XAF caption through XafDisplayName and an icon key through ImageName.
 * Where a member has no XafDisplayName, XAF builds its caption from the member name. The
 * attributes only change presentation. The integer behind each member is what XPO writes to the
 * database, so the numbers must stay stable once data exists.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.BusinessObjects.Enums
{
    /// <summary>
    /// With no explicit numbers, Optional is 0 and High is 3, so inserting or reordering members
    /// shifts the stored values of existing rows.
    /// </summary>
    public enum ChecklistPriority { Optional, Low, Moderate, High }

    /// <summary>
    /// Empty is 0, the default for an unset field, and is shown as a dash.
    /// </summary>
    public enum CATTool_Short
    {
        [XafDisplayName("-")]
        Empty = 0,

        [XafDisplayName("TR")]
        [ImageName("logo.trados")]
        Trados = 1,

        [XafDisplayName("MQ")]
        [ImageName("logo.memoq")]
        MemoQ = 2,

        [XafDisplayName("MS")]
        [ImageName("logo.memsource")]
        Memsource = 3,

        [XafDisplayName("GS")]
        [ImageName("logo.groupshare")]
        GroupShare = 4,
    }

    /// <summary>
    /// No member has value 2, so CBR is 3, and the next free value after Fixer is 7.
    /// </summary>
    public enum CurrencyRatesSource
    {
        [XafDisplayName("OpenExchange Rates")]
        OpenExchange = 0,

        [XafDisplayName("Central European Bank")]
        CentralBank = 1,

        [XafDisplayName("Russian Central Bank")]
        CBR = 3,

        [XafDisplayName("HMRC")]
        HMRC = 4,

        [XafDisplayName("Croatian National Bank")]
        CroatianBank = 5,

        [XafDisplayName("Fixer.io")]
        Fixer = 6,
    }

    public enum DatabaseEngine
    {
        [XafDisplayName("Microsoft SQL Server")]
        MSSQL = 0,

        [XafDisplayName("PostgreSQL")]
        PostgreSql = 1,
    }

    //Modal messages
    public enum DialogResult { Yes, No }

    public enum DocumentType
    {
        [XafDisplayName("Credit note")]
        [ImageName("doc.Refund")]
        CreditNote = 0,

        [XafDisplayName("Other expense")]
        [ImageName("doc.doc_expense")]
        Expense = 1,

        [XafDisplayName("Other income")]
        [ImageName("doc.doc_income")]
        Income = 2,

        [XafDisplayName("Invoice")]
        [ImageName("doc.BO_Invoice")]
        Invoice = 3,

        [XafDisplayName("Invoice incoming")]
        [ImageName("doc.invoicein")]
        InvoiceIn = 4,

        [XafDisplayName("Payment incoming")]
        [ImageName("doc.doc_payment")]
        Payment = 5,

        [XafDisplayName("Payment outgoing")]
        [ImageName("doc.doc_paymentout")]
        PaymentOut = 6,

        [XafDisplayName("Quote")]
        [ImageName("BO_Quote")]
        Quote = 7,

        [XafDisplayName("Translation assignment")]
        [ImageName("doc.assignment")]
        TranslationAssignment = 8,

        [XafDisplayName("Translation job")]
        [ImageName("doc.job")]
        TranslationJob = 9,

        [XafDisplayName("Translation project")]
        [ImageName("doc.project")]
        TranslationProject = 10
    }

    /// <summary>
    /// Captions differ from names here: JobBased is shown to users as "Operation-based".
    /// </summary>
    public enum EarningAccountingMethod
    {
        [XafDisplayName("Operation-based")]
        JobBased = 0,

        [XafDisplayName("Invoice-based")]
        InvoiceBased = 1,

        [XafDisplayName("Payment-based")]
        PaymentBased = 2
    }

    /// <summary>
    /// Contractor is shown to users as "Staff", so the UI text and the code name differ for value
    /// 1.
    /// </summary>
    public enum ContractorType
    {
        [XafDisplayName("Freelancer")]
        Freelancer = 0,

        [XafDisplayName("Staff")]
        Contractor = 1,

        [XafDisplayName("Organization")]
        Organization = 2
    }

    /// <summary>
    /// Only OnApproval has an explicit caption, and the values run by position from Candidate 0 to
    /// Declined 3.
    /// </summary>
    public enum EmploymentStatus { Candidate, [XafDisplayName("On approval")] OnApproval, Employed, Declined }

    public enum FileTypeSource
    {
        [XafDisplayName("Target assignment")]
        TaskAssignment = 0,

        [XafDisplayName("Base assignment")]
        BaseAssignment = 1,

        [XafDisplayName("Both")]
        Both = 2
    }

    //Google and Outlook calendar selection
    public enum CalendarType { Google, Outlook }
}
