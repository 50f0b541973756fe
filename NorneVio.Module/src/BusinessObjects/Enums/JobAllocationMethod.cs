/*
 * Ways of spreading work across jobs: by earliest delivery, by latest delivery, or evenly.
 * QuickLoad (earliest delivery) at zero is the default.
 */
using DevExpress.ExpressApp.DC;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum JobAllocationMethod
    {
        [XafDisplayName("Earliest delivery")]
        QuickLoad = 0,
        [XafDisplayName("Latest delivery")]
        LatestDelivery = 1,
        [XafDisplayName("Evenly")]
        Evenly = 2
    }
}
