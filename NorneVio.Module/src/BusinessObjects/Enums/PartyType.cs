/*
 * The side of a mutual-exchange entry: a customer or a contractor.
 */
using DevExpress.ExpressApp.DC;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum PartyType
    {
        [XafDisplayName("Customer")]
        Customer = 0,
        [XafDisplayName("Contractor")]
        Contractor = 1
    }
}
