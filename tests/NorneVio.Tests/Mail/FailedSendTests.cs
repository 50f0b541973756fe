/*
 * A send that fails: HelpersMail.SendMailSenderMessage answers false with the text the "Send message(s)"
 * action lists under its errors (a localized text for a missing setting or address, else the error's own
 * text: the refused connection, the server's reply), and the message stays unsent.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Helpers;
using Xunit;

namespace NorneVio.Tests.Mail
{
    /// <summary>
    /// Shares the "Mail server" collection and its SmtpServer, whose received mail is counted per
    /// address below.
    /// </summary>
    [Collection("Mail server")]
    public class FailedSendTests
    {
        private readonly SmtpServer server;

        public FailedSendTests(SmtpServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// Each case names a failure and a text the error must contain. The two null cases get
        /// their localized text inside the switch.
        /// </summary>
        [Theory]
        [InlineData("no server", "refused")]
        [InlineData("unknown domain", "domain does not exist")]
        [InlineData("wrong password", "Authentication credentials invalid")]
        [InlineData("account without server", null)]
        [InlineData("recipient without address", null)]
        [InlineData("malformed copy address", "e-mail address")]
        [InlineData("malformed address", "e-mail address")]
        public void FailedSendIsReportedAndTheMessageStaysUnsent(string failure, string errorText)
        {
            string address = "contact-" + failure.Replace(' ', '-') + "@client.example";
            using (UnitOfWork uow = new UnitOfWork())
            {
                IObjectSpace os = new XPObjectSpace(uow);
                EmailAccount account = BulkMailTests.Account(os);
                os.CommitChanges();
                MailSenderMessage message = os.CreateObject<MailSenderMessage>();
                message.Subject = "Quote";
                message.Text = "<p>Dear {RecipientFirstName}</p>";
                message.MailMessageRecipientCollection.Add(BulkMailTests.Recipient(os, "Anna", null, null, address, null));
                switch (failure)
                {
                    case "no server":
                        // The port was free a moment earlier and has no listener, so the
                        // connection is refused.
                        account.Port = FreePort();
                        break;
                    case "unknown domain":
                        // Anna comes first and is served before the .invalid domain fails the
                        // send, which is why her count is 1 in this case.
                        message.MailMessageRecipientCollection.Add(BulkMailTests.Recipient(os, "Nobody", null, null, "nobody@nowhere.invalid", null));
                        break;
                    case "wrong password":
                        account.Password = "not-the-password";
                        break;
                    case "account without server":
                        account.Smtp = null;
                        errorText = CaptionHelper.GetLocalizedText(@"Captions\mail", "Email_settings_not_configured");
                        break;
                    case "malformed copy address":
                        // A copy address without @ is malformed.
                        message.MailMessageRecipientCollection.Single().CC = "anna.home.example";
                        break;
                    case "malformed address":
                        // Replacing @ with . gives contact-malformed-address.client.example, which
                        // has no @.
                        message.MailMessageRecipientCollection.Single().Email = address.Replace('@', '.');
                        break;
                    case "recipient without address":
                        message.MailMessageRecipientCollection.Single().Email = null;
                        errorText = CaptionHelper.GetLocalizedText(@"Captions\mail", "Email_address_not_specified");
                        break;
                }

                var result = HelpersMail.SendMailSenderMessage(null, os, message);

                Assert.False(result.Key);
                // The comparison ignores case, so the check holds whatever casing the error text
                // uses.
                Assert.Contains(errorText, result.Value, System.StringComparison.OrdinalIgnoreCase);
                // Sent stays false even when an earlier recipient already got the mail.
                Assert.False(message.Sent);
                // The recipients before the failing one have their mail already.
                Assert.Equal(failure == "unknown domain" ? 1 : 0, server.ReceivedFor(address).Count);
            }
        }

        /// <summary>
        /// Binding port 0 makes the OS assign a free loopback port. The port is read, and stopping
        /// the listener releases it.
        /// </summary>
        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
