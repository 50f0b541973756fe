/*
 * Records one externally stored attachment of a mail message: the owning message and a file path
 * of up to 4000 characters, picked with the file selector editor. Only the path string is
 * persisted here, not the file content.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;

namespace NorneVio.Module.BusinessObjects.Other
{
    public class MailMessageExternalAttachment : EntityBase
    {
        public MailMessageExternalAttachment(Session session): base(session) { }

        private MailSenderMessage fMailMessage;
        [Association]
        public MailSenderMessage MailMessage
        {
            get { return fMailMessage; }
            set { SetPropertyValue("MailMessage", ref fMailMessage, value); }
        }

        private string fFilePath;
        [Size(4000), EditorAlias("FileSelector")]
        public string FilePath
        {
            get { return fFilePath; }
            set { SetPropertyValue("FilePath", ref fFilePath, value); }
        }
    }
}
