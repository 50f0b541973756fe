/*
 * States of a translation project, each with the caption and status image of the project's Change
 * status action. A new project is never given a status, so it starts at NotDefined (zero), which
 * AutoCorrectProjectStatus treats like Quoted and moves on as its jobs progress.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum ProjectBigStatus
    {
        [XafDisplayName("Not defined")]
        NotDefined = 0,
        [XafDisplayName("Received")]
        [ImageName("status.receive")]
        Received = 1,
        [XafDisplayName("Quoted")]
        [ImageName("BO_Quote")]
        Quoted = 2,
        [XafDisplayName("In work")]
        [ImageName("status.inwork")]
        InWork = 3,
        [XafDisplayName("Finished")]
        [ImageName("status.finished")]
        Finished = 4,
        [XafDisplayName("Delivered")]
        [ImageName("status.sent")]
        Delivered = 5,
        [XafDisplayName("Closed")]
        [ImageName("status.cancel")]
        Closed = 6,
        [XafDisplayName("Canceled")]
        [ImageName("status.rejected")]
        Canceled = 7
    }
}
