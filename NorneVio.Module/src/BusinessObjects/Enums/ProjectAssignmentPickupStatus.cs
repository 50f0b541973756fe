/*
 * State of a vendor candidate for an assignment: a possible candidate, one the assignment was
 * offered to, or the one it was assigned to. Possible at zero is the default.
 */
using DevExpress.ExpressApp.DC;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum ProjectAssignmentPickupStatus
    {
        [XafDisplayName("Possible")]
        Possible = 0,
        [XafDisplayName("Offered")]
        Offered = 1,
        [XafDisplayName("Assigned")]
        Assigned = 2
    }
}
