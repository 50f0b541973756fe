/*
 * Ways to derive a default invoice due date: a day count added to the invoice date, or a day in
 * the next or second-next month. DaysFromInvoiceDate at zero is the default.
 */
using DevExpress.ExpressApp.DC;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum InvoiceDefaultDueDateType
    {
        [XafDisplayName("Add days from invoice date")]
        DaysFromInvoiceDate = 0,
        [XafDisplayName("Day of the next month")]
        MonthDay = 1,
        [XafDisplayName("Day of the next second month")]
        SecondMonthDay = 2
    }
}
