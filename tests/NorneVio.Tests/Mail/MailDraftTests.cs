/*
 * The mail drafts document actions make: "Message to customer(s)" > "Payment reminder(s)" on an invoice
 * (InvoiceController) opens a message to the invoice's contact with the reminder template and the
 * invoice's file; saved and sent from the composer, it reaches the contact filled in with the invoice.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using DevExpress.ExpressApp;
using DevExpress.Persistent.BaseImpl;
using MimeKit;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers.Doc;
using NorneVio.Module.Controllers.Other;
using Xunit;
using HelpersCore = NorneVio.Module.Helpers.Helpers;

namespace NorneVio.Tests.Mail
{
    /// <summary>
    /// Shares the "Mail server" collection and its SmtpServer with the other mail test classes.
    /// </summary>
    [Collection("Mail server")]
    public class MailDraftTests
    {
        private readonly SmtpServer server;

        public MailDraftTests(SmtpServer server)
        {
            this.server = server;
        }

        [Fact]
        public void PaymentReminderDraftGoesToTheInvoiceContactWithTheInvoiceFile()
        {
            byte[] pdf = Encoding.ASCII.GetBytes("%PDF-1.4 invoice");
            using (MailTestApp app = new MailTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                EmailAccount account = BulkMailTests.Account(os);
                // Creates the default message templates, among them the payment reminder whose
                // subject the draft must show.
                HelpersCore.CreateUserBaseDataDefaultMessageTemplates(os);
                // The user's company name is expected in the sent body.
                os.CreateObject<User>().CompanyName = "Novak Translations";
                Customer customer = os.CreateObject<Customer>();
                customer.Name = "Acme";
                Employee contact = os.CreateObject<Employee>();
                contact.FirstName = "Tom";
                contact.LastName = "Ray";
                contact.Email = "tom.ray@acme.example";
                // EmailAlternative ends up as the recipient's CC and then as the mail's Cc.
                contact.EmailAlternative = "accounts@acme.example";
                Invoice invoice = os.CreateObject<Invoice>();
                invoice.Customer = customer;
                invoice.CustomerContact = contact;
                invoice.Currency = os.CreateObject<Currency>();
                invoice.Currency.Name = "EUR";
                // The invoice file is the stored attachment the draft must carry.
                invoice.InvoiceFile = os.CreateObject<InternalFileAttachment>();
                invoice.InvoiceFile.File = os.CreateObject<FileData>();
                invoice.InvoiceFile.File.FileName = "Invoice 7.pdf";
                invoice.InvoiceFile.File.Content = pdf;
                os.CommitChanges();
                var invoices = new InvoiceController();
                app.Show(app.CreateDetailView(os, invoice), invoices);

                // Runs the "reminders" item of the choice action, which opens the draft's detail
                // view as app.Opened.
                MailTestApp.Run(invoices, "InvoiceWriteMessageToCustomerAction", "reminders");

                DetailView draftView = (DetailView)app.Opened;
                // The draft has its own object space, so draft and setup objects are compared by
                // Id or Oid, not by reference.
                IObjectSpace draftSpace = draftView.ObjectSpace;
                MailSenderMessage draft = (MailSenderMessage)draftView.CurrentObject;
                Assert.Equal(account.Id, draft.EmailAccount.Id);
                // The subject still holds the unfilled {InvoiceNumber}, which is filled only when
                // the mail is sent.
                Assert.Equal("Payment reminder for invoice {InvoiceNumber}", draft.Subject);
                Assert.Equal(invoice.Id, draft.InvoiceCollection.Single().Id);
                MailMessageRecipient recipient = draft.MailMessageRecipientCollection.Single();
                Assert.Equal(new[] { "Tom", "Ray", "tom.ray@acme.example", "accounts@acme.example" },
                    new[] { recipient.Name, recipient.LastName, recipient.Email, recipient.CC });
                Assert.Equal(invoice.InvoiceFile.Oid, draft.InternalFileAttachmentCollection.Single().Oid);

                // The draft is committed in its own space, then shown with the composer, so the
                // send starts from a saved message.
                draftSpace.CommitChanges();
                var composer = new MailSenderController();
                app.Show(app.CreateDetailView(draftSpace, draft), composer);
                MailTestApp.Run(composer, "MailSenderSendMessage");

                // Sending marks the linked invoice as sent.
                Assert.Equal(InvoiceStatus.Sent, draft.InvoiceCollection.Single().Status);
                MimeMessage mail = server.ReceivedFor("tom.ray@acme.example").Single();
                // In the sent subject, {InvoiceNumber} is replaced by the invoice's Number.
                Assert.Equal("Payment reminder for invoice " + draft.InvoiceCollection.Single().Number, mail.Subject);
                Assert.Equal(new[] { "accounts@acme.example" }, mail.Cc.Mailboxes.Select(m => m.Address));
                Assert.Contains("Dear Tom,", mail.HtmlBody);
                Assert.Contains("Novak Translations", mail.HtmlBody);
                MimePart file = mail.Attachments.OfType<MimePart>().Single();
                Assert.Equal("Invoice 7.pdf", file.FileName);
                // The attachment is decoded from its transfer encoding and must equal the original
                // PDF bytes.
                using (MemoryStream content = new MemoryStream())
                {
                    file.Content.DecodeTo(content);
                    Assert.Equal(pdf, content.ToArray());
                }
            }
        }
    }
}
