/*
 * States of a quote, each with the caption and status image of the quote's Change status action.
 * The Accept and Decline actions are offered for values 0 and 1 (Prepare and Sent), as their
 * criteria say in numbers. New is a quote not yet prepared; sending it makes it Sent.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.BusinessObjects.Enums
{
    public enum QuoteStatus
    {
        [XafDisplayName("Prepare")]
        [ImageName("status.prepare")]
        Prepare = 0,
        [XafDisplayName("Sent")]
        [ImageName("status.sent")]
        Sent = 1,
        [XafDisplayName("Accepted")]
        [ImageName("status.accept")]
        Accepted = 2,
        [XafDisplayName("Cancelled")]
        [ImageName("status.cancel")]
        Cancelled = 3,
        [XafDisplayName("New")]
        New = 4
    }
}
