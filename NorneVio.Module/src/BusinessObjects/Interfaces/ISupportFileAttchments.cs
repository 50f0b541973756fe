/*
 * Marks a record that keeps files attached to it in the database, through its collection of
 * internal file attachments.
 */
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Other;

namespace NorneVio.Module.BusinessObjects.Interfaces
{
    public interface ISupportFileAttchments
    {
        XPCollection<InternalFileAttachment> InternalFileAttachmentCollection { get; }
    }
}
