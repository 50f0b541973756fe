/*
 * Work states of a translation job, each with the caption and status image of the job's Change
 * status action, from received through processing and finished to sent, rejected, cancelled or on
 * hold. Quote marks a job that is only quoted. The members after Quote are further states that
 * code checks for; JobStatusEditor removes CheckedByPM, Accepted and InUse from its list.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum ProjectStatus
    {
        [XafDisplayName("Received")]
        [ImageName("status.receive")]
        Received = 0,
        [XafDisplayName("Processing")]
        [ImageName("status.inwork")]
        Processing = 1,
        [XafDisplayName("Partially finished")]
        [ImageName("status.finishedpart")]
        PartiallyFinished = 2,
        [XafDisplayName("Finished")]
        [ImageName("status.finished")]
        Finished = 3,
        [XafDisplayName("Sent")]
        [ImageName("status.sent")]
        Sent = 4,
        [XafDisplayName("Rejected")]
        [ImageName("status.rejected")]
        Rejected = 5,
        [XafDisplayName("Cancelled")]
        [ImageName("status.cancel")]
        Cancelled = 6,
        [XafDisplayName("On hold")]
        [ImageName("status.pause")]
        OnHold = 7,
        [XafDisplayName("Quote")]
        [ImageName("BO_Quote")]
        Quote = 8,
        [XafDisplayName("New")]
        New = 9,
        [XafDisplayName("In work")]
        InWork = 10,
        [XafDisplayName("Checked by PM")]
        CheckedByPM = 11,
        [XafDisplayName("Accepted")]
        [ImageName("status.accept")]
        Accepted = 12,
        [XafDisplayName("In use")]
        InUse = 13,
        [XafDisplayName("None")]
        None = 14
    }
}
