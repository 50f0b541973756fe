/*
 * Invoice states, each with a caption and a status image, from proforma and created through sent
 * to partly or fully paid or rejected.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum InvoiceStatus
    {
        /// <summary>
        /// Proforma is declared first but valued 6. An invoice whose status is never set therefore
        /// defaults to Created at zero, and sorting by value puts Proforma last.
        /// </summary>
        [XafDisplayName("Proforma")]
        [ImageName("status.proforma")]
        Proforma = 6,
        [XafDisplayName("Created")]
        [ImageName("status.inwork")]
    	Created = 0,
        [XafDisplayName("Sent")]
        [ImageName("status.sent")]
        Sent = 1,
        [XafDisplayName("Partially paid")]
        [ImageName("status.paidpart")]
        PartiallyPaid = 2,
        [XafDisplayName("Paid")]
        [ImageName("status.paid")]
        Paid = 3,
        [XafDisplayName("Partially rejected")]
        [ImageName("status.rejectedpart")]
        PartiallyRejected = 4,
        [XafDisplayName("Rejected")]
        [ImageName("status.rejected")]
        Rejected = 5
    }
}
