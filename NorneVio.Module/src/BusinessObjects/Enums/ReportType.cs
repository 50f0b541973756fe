/*
 * Category of a stored report: a document template (invoice, credit note, purchase order, quote,
 * job), a custom report, a CV, or other.
 */
using DevExpress.ExpressApp.DC;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum ReportType
    {
        [XafDisplayName("Invoice template")]
        InvoiceTemplate = 0,
        [XafDisplayName("Credit note template")]
        CreditNoteTemplate = 1,
        [XafDisplayName("Purchase order template")]
        PurchaseOrderTemplate = 2,
        [XafDisplayName("Quote template")]
        QuoteTemplate = 3,
        [XafDisplayName("Translation job")]
        TranslationJob = 4,
        [XafDisplayName("Custom report")]
        CustomReport = 5,
        [XafDisplayName("CV")]
        CV = 6,
        [XafDisplayName("Other")]
        Other = 7
    }
}
