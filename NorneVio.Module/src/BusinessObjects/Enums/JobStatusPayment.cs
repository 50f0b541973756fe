/*
 * Invoicing and payment state of a job, each with a caption and a status image, from not invoiced
 * through partly invoiced and invoiced to paid or canceled. Paid shares the status.paid image with
 * InvoiceStatus.Paid.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum JobStatusPayment
    {
        [XafDisplayName("Not invoiced")]
        [ImageName("status.uninvoiced")]
        NotInvoiced = 0,
        [XafDisplayName("Partially invoiced")]
        [ImageName("status.invoicepart")]
        PartiallyInvoiced = 1,
        [XafDisplayName("Invoiced")]
        [ImageName("status.invoice")]
        Invoiced = 2,
        [XafDisplayName("Canceled")]
        [ImageName("status.cancel")]
        Cancelled = 3,
        [XafDisplayName("Paid")]
        [ImageName("status.paid")]
        Paid = 4
    }
}
