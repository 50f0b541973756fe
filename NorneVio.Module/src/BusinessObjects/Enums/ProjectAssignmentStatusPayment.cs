/*
 * Invoicing and payment state of a translation assignment, each with a caption and a status image,
 * from not invoiced through partly invoiced and invoiced to paid, or rejected.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum ProjectAssignmentStatusPayment
    {
        [XafDisplayName("Not invoiced")]
        [ImageName("status.uninvoiced")]
        NotInvoiced = 0,
        [XafDisplayName("Partially invoiced")]
        [ImageName("status.invoicepart")]
        InvoicedPartially = 1,
        [XafDisplayName("Invoiced")]
        [ImageName("status.invoice")]
        Invoiced = 2,
        [XafDisplayName("Paid")]
        [ImageName("status.paid")]
        Paid = 3,
        [XafDisplayName("Rejected")]
        [ImageName("status.rejected")]
        Rejected = 4
    }
}
