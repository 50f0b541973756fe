/*
 * Job states from new, through acceptance, decline or rejection, to delivered, emailed, completed
 * or cancelled.
 */
namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum MemsourceJobStatus
    {
        NEW = 0,
        ACCEPTED = 1,
        DECLINED = 2,
        REJECTED = 3,
        DELIVERED = 4,
        EMAILED = 5,
        COMPLETED = 6,
        CANCELLED = 7
    }
}
