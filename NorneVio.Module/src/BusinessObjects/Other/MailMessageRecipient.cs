/*
 * Stores one addressee of a mail message: first and last name, e-mail address, title, and
 * free-text CC and BCC lists that travel with that addressee. Each record belongs to one message
 * through the MailMessage association and is aggregated into that message's recipient collection,
 * so it is deleted with the message.
 */
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.ExpressApp.DC;

namespace NorneVio.Module.BusinessObjects.Other
{
    public class MailMessageRecipient : EntityBase
    {
        public MailMessageRecipient(Session session): base(session) { }

        private MailSenderMessage fMailMessage;
        [Association]
        public MailSenderMessage MailMessage
        {
            get { return fMailMessage; }
            set { SetPropertyValue("MailMessage", ref fMailMessage, value); }
        }

        /// <summary>
        /// Name and Email feed the "Name &lt;Email&gt;" line built in
        /// MailSenderMessage.DoTransactions; LastName and Title do not.
        /// </summary>
        private string fName;
        [XafDisplayName("First name")]
        [Size(100)]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue("Name", ref fName, value); }
        }

        private string fLastName;
        [XafDisplayName("Last name")]
        public string LastName
        {
            get { return fLastName; }
            set { SetPropertyValue("LastName", ref fLastName, value); }
        }

        private string fEmail;
        [Size(100)]
        [XafDisplayName("E-mail")]
        public string Email
        {
            get { return fEmail; }
            set { SetPropertyValue("Email", ref fEmail, value); }
        }

        private string fTitle;
        [XafDisplayName("Title")]
        public string Title
        {
            get { return fTitle; }
            set { SetPropertyValue("Title", ref fTitle, value); }
        }

        /// <summary>
        /// CC and BCC each hold several comma-separated addresses in one unlimited-length string,
        /// not in separate rows, and the Recipients summary on the message leaves both out.
        /// </summary>
        private string fCC;
        [XafDisplayName("CC (visible copy) addresses (comma-separated")]
        [Size(SizeAttribute.Unlimited)]
        public string CC
        {
            get { return fCC; }
            set { SetPropertyValue("CC", ref fCC, value); }
        }

        private string fBCC;
        [XafDisplayName("BCC (hidden copy) addresses (comma-separated")]
        [Size(SizeAttribute.Unlimited)]
        public string BCC
        {
            get { return fBCC; }
            set { SetPropertyValue("BCC", ref fBCC, value); }
        }
    }
}
