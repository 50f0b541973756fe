/*
 * User roles numbered 0 to 6, from system administration and project management through linguist
 * work to guest and submitter. SYS_ADMIN at zero is the default.
 */
namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum MemsourceRole
    {
        SYS_ADMIN = 0,
        SYS_ADMIN_READ = 1,
        ADMIN = 2,
        PROJECT_MANAGER = 3,
        LINGUIST = 4,
        GUEST = 5,
        SUBMITTER = 6
    }
}
