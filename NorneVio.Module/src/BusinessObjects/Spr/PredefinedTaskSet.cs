/*
 * Groups predefined task lines under one reference entry so they can be reused together. The lines
 * are aggregated, so they are edited inside their set and deleted along with it.
 */
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;

namespace NorneVio.Module.BusinessObjects.Spr
{
    [DevExpress.ExpressApp.DC.XafDisplayName("Predefined set of tasks")]
    [DevExpress.Persistent.Base.ImageName("spr.taskset")]
    [DevExpress.Persistent.Base.NavigationItem("Reference data")]
    public class PredefinedTaskSet : EntityBaseSpr
    {
        #region Properties
        [Association, Aggregated]
        public XPCollection<PredefinedTaskSetDetail> PredefinedTaskSetDetailCollection { get { return GetCollection<PredefinedTaskSetDetail>(nameof(PredefinedTaskSetDetailCollection)); } }

        #endregion

        public PredefinedTaskSet(Session session) : base(session) { }

    }
}
