/*
 * Project states, including separate accepted, declined and completed states for the vendor, with
 * NEW at zero as the default.
 */
namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum MemsourceProjectStatus
    {
        NEW = 0,
        ASSIGNED = 1,
        COMPLETED = 2,
        ACCEPTED_BY_VENDOR = 3,
        DECLINED_BY_VENDOR = 4,
        COMPLETED_BY_VENDOR = 5,
        CANCELLED = 6
    }
}
