/*
 * Purpose a message template is the default for: purchase order, invoice, job offer, login data,
 * payment, quote, or delivery.
 */
using DevExpress.ExpressApp.DC;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum MessageType
    {
        [XafDisplayName("Purchase order")]
        PO = 0,
        [XafDisplayName("Invoice")]
        Invoice = 1,
        [XafDisplayName("Job offer")]
        JobOffer = 2,
        [XafDisplayName("Login")]
        Login = 3,
        [XafDisplayName("Payment")]
        Payment = 4,
        [XafDisplayName("Quote")]
        Quote = 5,
        [XafDisplayName("Delivery")]
        Delivery = 6
    }
}
