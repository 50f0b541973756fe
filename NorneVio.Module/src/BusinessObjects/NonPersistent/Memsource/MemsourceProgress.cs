/*
 * Holds three job counters from the platform (total, finished and overdue), with no derived
 * values.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;

namespace NorneVio.Module.BusinessObjects.NonPersistent.Memsource
{
    [DomainComponent, XafDisplayName("Progress")]
    public class MemsourceProgress
    {
        public int totalCount { get; set; }
        public int finishedCount { get; set; }
        public int overdueCount { get; set; }
    }
}
