/*
 * Kind of record a notification points to, so that opening the notification can open that record.
 */
using DevExpress.ExpressApp.DC;

namespace NorneVio.Module.BusinessObjects.Enums
{
    /// <summary>
    /// Every member has an explicit number from 0 to 10, so a field of this type that is never set
    /// reads as TranslationProject, the zero member.
    /// </summary>
    public enum NotificationLinkedObjectType
    {
        [XafDisplayName("Translation project")]
        TranslationProject = 0,
        [XafDisplayName("Translation job")]
        TranslationJob = 1,
        [XafDisplayName("Translation assignment")]
        TranslationAssignment = 2,
        [XafDisplayName("Invoice")]
        Invoice = 3,
        /// <summary>
        /// The member named Payment is the incoming side; outgoing payments use PaymentOut below.
        /// </summary>
        [XafDisplayName("Payment incoming")]
        Payment = 4,
        [XafDisplayName("Payment outgoing")]
        PaymentOut = 5,
        [XafDisplayName("Invoice incoming")]
        InvoiceIn = 6,
        [XafDisplayName("Customer")]
        Customer = 7,
        [XafDisplayName("Contractor")]
        Contractor = 8,
        [XafDisplayName("Report")]
        Report = 9,
        [XafDisplayName("Quote")]
        Quote = 10
    }
}
