/*
 * Work states of a translation assignment, each with the caption and status image of the
 * assignment's Change status action. Prepare at zero is where a new assignment starts; Sent (1)
 * is the state in which the vendor can deliver, and invoices can be registered for values 1 to 3
 * (Sent, Delivered, Accepted), as the actions' criteria say in numbers. AssignmentStatusEditor
 * removes PendingAcceptance, Completed and Accepted from its list.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum ProjectAssignmentStatus
    {
        [XafDisplayName("Prepare")]
        [ImageName("status.prepare")]
        Prepare = 0,
        [XafDisplayName("In work")]
        [ImageName("status.inwork")]
        Sent = 1,
        [XafDisplayName("Delivered")]
        [ImageName("status.finished")]
        Delivered = 2,
        [XafDisplayName("Accepted")]
        [ImageName("status.accept")]
        Accepted = 3,
        [XafDisplayName("Rejected")]
        [ImageName("status.rejected")]
        Rejected = 4,
        [XafDisplayName("Ready")]
        Ready = 5,
        [XafDisplayName("Pending acceptance")]
        PendingAcceptance = 6,
        [XafDisplayName("Completed")]
        Completed = 7,
        [XafDisplayName("Created")]
        Created = 8,
        [XafDisplayName("None")]
        None = 9,
        [XafDisplayName("Not defined")]
        NotDefined = 10
    }
}
