/*
 * Source of an incoming invoice, either a contractor or an external party; FromContractor at zero
 * is the default.
 */
using DevExpress.ExpressApp.DC;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum IncomingInvoiceType
    {
        [XafDisplayName("From contractor")]
        FromContractor = 0,
        [XafDisplayName("External")]
        External = 1,
    }
}
