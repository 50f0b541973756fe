/*
 * Bulk mail in the mail composer (MailSenderController, with the Win one's template choice): a message
 * takes the default account, recipients, a stored, a disk and cloud-drive attachments and a template's subject and
 * text; it is saved as a template, previewed, and sent one message per recipient over SMTP
 * (HelpersMail.SendMailSenderMessage), read back from the server; the preview window shows the message formatted.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using MimeKit;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Controllers.Other;
using NorneVio.Module.Helpers;
using NorneVio.Tests.Cloud;
using NorneVio.Tests.Harness;
using StandInServers;
using Xunit;

namespace NorneVio.Tests.Mail
{
    /// <summary>
    /// Joins the xUnit collection named "Mail server". Its tests do not run in parallel, and the
    /// SmtpServer the constructor takes comes from that collection's shared fixture, so every mail
    /// test class in it sends to the same server.
    /// </summary>
    [Collection("Mail server")]
    public class BulkMailTests
    {
        /// <summary>
        /// The server is shared with the collection's other classes, so the tests find their mail
        /// by recipient address through ReceivedFor, not by order of arrival.
        /// </summary>
        private readonly SmtpServer server;

        public BulkMailTests(SmtpServer server)
        {
            this.server = server;
        }

        /// <summary>The default mail account, pointed at the tests' SMTP server.</summary>
        internal static EmailAccount Account(IObjectSpace os)
        {
            // The account is created uncommitted, and every caller commits it. The failure tests
            // change its Port, Password or Smtp afterwards to make the send fail.
            EmailAccount account = os.CreateObject<EmailAccount>();
            account.Name = "office@agency.example";
            account.FromName = "Agency Office";
            // Login, password, host and port all come from SmtpServer, so the program's SMTP
            // client reaches the tests' server.
            account.Login = SmtpServer.Login;
            account.Password = SmtpServer.Password;
            account.Smtp = SmtpServer.Host;
            account.Port = SmtpServer.Port;
            // Default set to true is what lets a new MailSenderMessage take this account by
            // itself, as the composer test checks with Assert.Same.
            account.Default = true;
            return account;
        }

        [Fact]
        public void PreviewShowsTheMessageFormattedWithoutItsMarkup()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                MailSenderMessage message;
                // The message is built and committed in its own object space, then opened in a
                // detail view of the headless application, so the preview reads it as stored.
                using (IObjectSpace os = app.CreateObjectSpace(typeof(MailSenderMessage)))
                {
                    Account(os);
                    os.CommitChanges();
                    message = os.CreateObject<MailSenderMessage>();
                    message.Subject = "Rates";
                    message.Text = "<p>Dear {RecipientFirstName},</p><p>see the rates.</p>";
                    message.MailMessageRecipientCollection.Add(Recipient(os, "Eva", "Lind", null, "eva.lind@vendors.example", null));
                    os.CommitChanges();
                }

                // Execute runs the preview action on the shown detail view and returns the window
                // that the action opens.
                Window preview = app.Execute(app.ShowDetail(message), "MailSenderPreviewMessage");

                // View items get their controls only through CreateControls, so
                // FindItem("Message").Control would not yet hold the rich-text container without
                // this call.
                preview.View.CreateControls();
                // RichEditControl.Text is the plain text the editor renders, which is what the
                // user sees rather than the stored HTML.
                string shown = ((DevExpress.ExpressApp.Office.Win.RichEditorContainer)((DetailView)preview.View).FindItem("Message").Control).RichEditControl.Text;
                // The two HTML paragraphs with {RecipientFirstName} become "Dear Eva," and "see
                // the rates." on separate lines, below the header lines for message number, To and
                // Subject. StartsWith allows more text after them.
                Assert.StartsWith("Message 1\nTo: eva.lind@vendors.example\nSubject: Rates\n\nDear Eva,\nsee the rates.", shown);
            }
        }

        [Fact]
        public void ComposerAppliesATemplateSavesItPreviewsAndSendsEachRecipientItsMessage()
        {
            // These fixed bytes are the stored attachment, and the received part must equal them
            // byte for byte.
            byte[] rates = Encoding.ASCII.GetBytes("%PDF-1.4 rates 2024");
            // An existing file in the server's data folder serves as the disk attachment. Its
            // bytes are read again after sending for the comparison.
            string glossary = Path.Combine(SmtpServer.DataFolder(), "glossary.txt");
            // MailTestApp with a single object space keeps setup, controllers and checks on the
            // same instances, so message.Sent can be read straight after sending.
            using (MailTestApp app = new MailTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                EmailAccount account = Account(os);
                MessageTemplate template = os.CreateObject<MessageTemplate>();
                template.Name = "Rates";
                template.Subject = "Rates for {RecipientFirstName}";
                template.Text = "<html><body><p>Dear {RecipientTitle} {RecipientLastName},</p><p>attached: {Files}</p></body></html>";
                os.CommitChanges();
                MailSenderMessage message = os.CreateObject<MailSenderMessage>();
                // Assert.Same holds because the default account and the message live in the same
                // object space.
                Assert.Same(account, message.EmailAccount);
                // Recipients as the contractor and contact pickers copy them (a contact's second address goes to CC).
                message.MailMessageRecipientCollection.Add(Recipient(os, "Anna", "Berg", "Ms", "anna.berg@vendors.example", null));
                message.MailMessageRecipientCollection.Add(Recipient(os, "Tom", "Ray", "Mr", "tom.ray@client.example", "tom@home.example, "));
                InternalFileAttachment stored = os.CreateObject<InternalFileAttachment>();
                stored.File = os.CreateObject<FileData>();
                stored.File.FileName = "rates.pdf";
                stored.File.Content = rates;
                message.InternalFileAttachmentCollection.Add(stored);
                MailMessageExternalAttachment onDisk = os.CreateObject<MailMessageExternalAttachment>();
                onDisk.FilePath = glossary;
                message.MailMessageExternalAttachmentCollection.Add(onDisk);
                os.CommitChanges();
                var composer = new MailSenderController();
                // The module's MailSenderController holds the save, preview and send actions, and
                // the Win one the template choice. Both go into one frame so they act on the same
                // view.
                var templates = new NorneVio.Module.Win.Controllers.Other.MailSenderController();
                app.Show(app.CreateDetailView(os, message), composer, templates);

                // The choice item's Id is the template's name. Applying the template puts its
                // subject and text on the message, which the saved template's text then shows.
                MailTestApp.Run(templates, "MailSenderApplyTemplateAction", "Rates");
                // Saving opens a popup asking for a name as a DialogOneString. app.Opened is that
                // popup's object, and Accept confirms the newest popup.
                MailTestApp.Run(composer, "MailSenderSaveMessageAsTemplate");
                ((DialogOneString)app.Opened.CurrentObject).StringValue = "Rates, saved";
                app.Accept();
                // The saved template keeps the applied text with its variables unfilled.
                Assert.Equal(template.Text, os.GetObjects<MessageTemplate>().Single(t => t.Name == "Rates, saved").Text);
                // The preview holds every recipient's filled message in one HTML text, so both
                // Anna's address and Tom's subject appear in it.
                MailTestApp.Run(composer, "MailSenderPreviewMessage");
                string preview = ((NPSimpleMessage)app.Opened.CurrentObject).Message;
                Assert.Contains("<p>To: anna.berg@vendors.example</p>", preview);
                Assert.Contains("<h3>Subject: Rates for Tom</h3>", preview);
                Assert.Contains("Dear Ms Berg,", preview);
                MailTestApp.Run(composer, "MailSenderSendMessage");

                Assert.True(message.Sent);
                // Marking the message as sent is committed, leaving nothing unsaved.
                Assert.False(os.IsModified);
                // The last collected message must equal the localized finish text formatted with 1
                // and 0.
                Assert.Equal(string.Format(CaptionHelper.GetLocalizedText(@"Captions\mail", "Mail_send_finish"), 1, 0), app.Messages.Last());
                // Single means Anna got exactly one message: the send makes one per recipient, not
                // one for all.
                MimeMessage anna = server.ReceivedFor("anna.berg@vendors.example").Single();
                Assert.Equal("Rates for Anna", anna.Subject);
                Assert.Equal("office@agency.example", anna.From.Mailboxes.Single().Address);
                Assert.Equal(new[] { "anna.berg@vendors.example" }, anna.To.Mailboxes.Select(m => m.Address));
                Assert.Contains("Dear Ms Berg,", anna.HtmlBody);
                // {Files} becomes the attachment names joined by ", ", with the stored file first
                // and then the disk file.
                Assert.Contains("attached: rates.pdf, glossary.txt", anna.HtmlBody);
                // Parts are keyed by file name and decoded by Content before the byte comparison.
                var files = anna.Attachments.OfType<MimePart>().ToDictionary(p => p.FileName, Content);
                Assert.Equal(rates, files["rates.pdf"]);
                Assert.Equal(File.ReadAllBytes(glossary), files["glossary.txt"]);

                MimeMessage tom = server.ReceivedFor("tom.ray@client.example").Single();
                Assert.Equal("Rates for Tom", tom.Subject);
                Assert.Contains("Dear Mr Ray,", tom.HtmlBody);
                Assert.Equal(new[] { "tom@home.example" }, tom.Cc.Mailboxes.Select(m => m.Address));
                // The copy address got the same message, with the same Message-Id, not a separate
                // send.
                Assert.Equal(tom.MessageId, server.ReceivedFor("tom@home.example").Single().MessageId);
                Assert.Equal(2, tom.Attachments.Count());
            }
        }

        /// <summary>The rich-text editor's &lt;&lt;Variable&gt;&gt; is filled like {Variable}; a pasted image travels as an inline part, and one shown from its web address stays linked there.</summary>
        [Fact]
        public void EscapedVariablesAreFilledAndPastedImagesTravelInline()
        {
            using (UnitOfWork uow = new UnitOfWork())
            {
                // A bare UnitOfWork and XPObjectSpace serve here because SendMailSenderMessage is
                // called directly, without a view.
                IObjectSpace os = new XPObjectSpace(uow);
                Account(os);
                os.CommitChanges();
                MailSenderMessage message = os.CreateObject<MailSenderMessage>();
                message.Subject = "Logo";
                // The text holds the variable in its HTML-escaped form, one image by web address
                // and one as an inline data URI.
                message.Text = "<p>Hello &lt;&lt;RecipientFirstName&gt;&gt;</p><img src=\"https://www.agency.example/logo.png\" /><img src=\"data:image/png;base64,iVBORw0KGgo=\" />";
                message.MailMessageRecipientCollection.Add(Recipient(os, "Lena", "Gray", null, "lena.gray@vendors.example", null));

                // The first argument is null. The result pairs success as Key with an error text
                // as Value, which Assert.True reports on failure.
                var result = HelpersMail.SendMailSenderMessage(null, os, message);

                Assert.True(result.Key, result.Value);
                MimeMessage lena = server.ReceivedFor("lena.gray@vendors.example").Single();
                // The escaped variable is replaced like {RecipientFirstName}, and no &lt; or &gt;
                // remains around the name.
                Assert.Contains("<p>Hello Lena</p>", lena.HtmlBody);
                Assert.Contains("<img src=\"https://www.agency.example/logo.png\" />", lena.HtmlBody);
                // Only one body part has a Content-Id, so the web image is not turned into a part.
                // The data-URI image becomes that part, and the HTML points to it through cid:.
                MimePart image = lena.BodyParts.OfType<MimePart>().Single(p => p.ContentId != null);
                Assert.Contains("cid:" + image.ContentId, lena.HtmlBody);
                Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, Content(image));
            }
        }

        /// <summary>Files kept in the cloud drives travel with the message, downloaded from their drive as it is sent.</summary>
        [Fact]
        public void CloudFilesAreDownloadedFromTheirDrivesAndAttached()
        {
            // Each drive gets a file with a unique name and known text. Item1 is a label used as
            // the attachment's FileData name, and Item2 is the file the cloud service created.
            CloudService cloud = CloudDrives.Service;
            var files = new[]
            {
                Tuple.Create("dropbox", cloud.AddFile(CloudService.Dropbox, null, CloudDrives.Unique("a.txt"), Encoding.UTF8.GetBytes("from Dropbox"))),
                Tuple.Create("googledrive", cloud.AddFile(CloudService.Google, null, CloudDrives.Unique("b.txt"), Encoding.UTF8.GetBytes("from Google Drive"), "text/plain")),
                Tuple.Create("onedrive", cloud.AddFile(CloudService.Microsoft, null, CloudDrives.Unique("c.txt"), Encoding.UTF8.GetBytes("from OneDrive"), "text/plain")),
            };
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // The three settings actions connect the drives before the message refers to files
                // in them.
                foreach (string action in new[] { "SettingsDropboxConnectAction", "SettingsGoogleDriveConnectAction", "SettingsOneDriveConnectAction" })
                    CloudDrives.Connect(app, action);
                MailSenderMessage message;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(MailSenderMessage)))
                {
                    Account(os);
                    os.CommitChanges();
                    message = os.CreateObject<MailSenderMessage>();
                    message.Subject = "Cloud files";
                    message.MailMessageRecipientCollection.Add(Recipient(os, "Eva", "Lind", null, "eva.lind@vendors.example", null));
                    foreach (var file in files)
                    {
                        InternalFileAttachment attachment = os.CreateObject<InternalFileAttachment>();
                        attachment.File = os.CreateObject<FileData>();
                        // The FileData gets only the label and no content. The received part must
                        // instead carry the drive file's name and content.
                        attachment.File.FileName = file.Item1;
                        // The drive file's Id, Name and PathLower go into DropboxId,
                        // DropboxFileName and DropboxFilePath for all three drives alike.
                        attachment.DropboxId = file.Item2.Id;
                        attachment.DropboxFileName = file.Item2.Name;
                        attachment.DropboxFilePath = file.Item2.PathLower;
                        message.InternalFileAttachmentCollection.Add(attachment);
                    }
                    os.CommitChanges();
                }

                app.Execute(app.ShowDetail(message), "MailSenderSendMessage");

                MimeMessage eva = server.ReceivedFor("eva.lind@vendors.example").Single();
                // The name=content pairs are compared in the order the attachments were added, so
                // each part must come from its own drive.
                Assert.Equal(files.Select(x => x.Item2.Name + "=" + Encoding.UTF8.GetString(x.Item2.Content)),
                    eva.Attachments.OfType<MimePart>().Select(p => p.FileName + "=" + Encoding.UTF8.GetString(Content(p))));
            }
        }

        /// <summary>
        /// Builds an uncommitted recipient. Callers add it to a message and pass null for the
        /// fields they leave empty.
        /// </summary>
        internal static MailMessageRecipient Recipient(IObjectSpace os, string name, string lastName, string title, string email, string cc)
        {
            MailMessageRecipient recipient = os.CreateObject<MailMessageRecipient>();
            recipient.Name = name;
            recipient.LastName = lastName;
            recipient.Title = title;
            recipient.Email = email;
            recipient.CC = cc;
            return recipient;
        }

        /// <summary>
        /// MimeKit's DecodeTo writes the content with its transfer encoding undone, so the result
        /// compares directly with the attached bytes.
        /// </summary>
        private static byte[] Content(MimePart part)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                part.Content.DecodeTo(stream);
                return stream.ToArray();
            }
        }
    }
}
