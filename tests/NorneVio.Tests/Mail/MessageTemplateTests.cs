/*
 * Message templates: the templates the program seeds (Helpers.CreateUserBaseDataDefaultMessageTemplates)
 * applied to a message about an invoice, their {variables} filled by MailSenderController.FillParameters
 * for one recipient, as preview and sending do.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers.Other;
using Xunit;
using HelpersCore = NorneVio.Module.Helpers.Helpers;

namespace NorneVio.Tests.Mail
{
    /// <summary>
    /// Checks the seeded message templates. Each test builds a message with one recipient in a
    /// single unit of work, then passes a subject or text through
    /// MailSenderController.FillParameters and searches the result for values or leftover braces.
    /// The first test applies the seeded template named Invoice to a message that carries one
    /// invoice. It compares the filled subject and body with values read back from the invoice and
    /// the user record. The second test fills one ad hoc string to check the currency symbol
    /// variable. The theory seeds twice and, for each named template, fills its subject and text
    /// against a message with a bare contractor. FillParameters always gets null as its first
    /// argument, with the last flag true for subjects and false for bodies.
    /// </summary>
    public class MessageTemplateTests
    {
        [Fact]
        public void InvoiceTemplateIsFilledForTheRecipientFromTheInvoiceAndTheUser()
        {
            using (UnitOfWork uow = new UnitOfWork())
            {
                IObjectSpace os = new XPObjectSpace(uow);
                // The templates must exist before the Invoice template is looked up by name below;
                // Single there fails if seeding made none or more than one with that name.
                HelpersCore.CreateUserBaseDataDefaultMessageTemplates(os);
                os.CommitChanges();
                // This User is the record the template's sender variables read: its company name,
                // phone and email must appear in the body in that order, joined by <br/>.
                User user = os.CreateObject<User>();
                user.FirstName = "Eva";
                user.LastName = "Novak";
                user.CompanyName = "Novak Translations";
                user.Email = "eva@novak.example";
                user.Phone = "+420 100 200";
                Invoice invoice = os.CreateObject<Invoice>();
                invoice.Currency = os.CreateObject<Currency>();
                invoice.Currency.Name = "EUR";
                invoice.Date = new DateTime(2024, 3, 1);
                invoice.Term = new DateTime(2024, 3, 31);
                // One detail of 2 × 60 gives a total of 120, which the body shows formatted with
                // "n2" (two decimals in the current culture) followed by the currency's name, EUR.
                // The detail is made on uow directly, the session the object space wraps.
                new InvoiceDetail(uow) { Invoice = invoice, Quantity = 2, Price = 60m };

                MailSenderMessage message = os.CreateObject<MailSenderMessage>();
                message.InvoiceCollection.Add(invoice);
                // Only the first name is needed later: the body's salutation must read it.
                MailMessageRecipient anna = BulkMailTests.Recipient(os, "Anna", "Berg", null, "anna@client.example", null);
                message.MailMessageRecipientCollection.Add(anna);
                // The filling below reads message.Subject and message.Text, so the template has to
                // be applied to the message first.
                message.ApplyTemplate(os.GetObjects<MessageTemplate>().Single(t => t.Name == "Invoice"));
                os.CommitChanges();

                // The subject is compared whole. The body is only searched for pieces, since it
                // also holds markup such as <br/>.
                string subject = MailSenderController.FillParameters(null, os, message.Subject, message, anna, true);
                string body = MailSenderController.FillParameters(null, os, message.Text, message, anna, false);

                Assert.Equal("New invoice (" + invoice.Number + ")", subject);
                Assert.Contains("Dear Anna,", body);
                Assert.Contains("invoice " + invoice.Number + " of " + invoice.Date.ToString("d"), body);
                Assert.Contains("for " + 120m.ToString("n2") + " EUR, due on " + invoice.Term.ToString("d"), body);
                Assert.Contains("Novak Translations<br/>+420 100 200<br/>eva@novak.example", body);
                // Any brace left in the body counts as a variable that was not filled.
                Assert.DoesNotContain("{", body);
            }
        }

        [Fact]
        public void InvoiceCurrencySymbolIsTheSymbolOfTheInvoicesCurrency()
        {
            using (UnitOfWork uow = new UnitOfWork())
            {
                IObjectSpace os = new XPObjectSpace(uow);
                // The User is not kept in a variable; the test only needs one to exist when
                // filling.
                os.CreateObject<User>().CompanyName = "Novak Translations";
                Invoice invoice = os.CreateObject<Invoice>();
                invoice.Currency = os.CreateObject<Currency>();
                invoice.Currency.Name = "EUR";
                // The symbol differs from the name, so the check can tell which of the currency's
                // fields filled the variable.
                invoice.Currency.Symbol = "\u20ac";
                new InvoiceDetail(uow) { Invoice = invoice, Quantity = 2, Price = 60m };
                MailSenderMessage message = os.CreateObject<MailSenderMessage>();
                message.InvoiceCollection.Add(invoice);
                MailMessageRecipient anna = BulkMailTests.Recipient(os, "Anna", "Berg", null, "anna@client.example", null);
                message.MailMessageRecipientCollection.Add(anna);
                os.CommitChanges();

                // No template is used here. The string names two variables directly, and the
                // subject flag is set.
                string text = MailSenderController.FillParameters(null, os, "Due: {InvoiceDueAmount} {InvoiceCurrencySymbol}", message, anna, true);

                // The expected amount is read from the invoice's AmountDue, not written as 120, so
                // the check follows whatever the invoice reports as due.
                Assert.Equal("Due: " + invoice.AmountDue.ToString("n2") + " \u20ac", text);
            }
        }

        /// <summary>
        /// Seeding twice adds nothing; each seeded template names only variables FillParameters fills (emptied when the
        /// record is missing; the program always has its User).
        /// </summary>
        [Theory]
        [InlineData("Purchase order")]
        [InlineData("Invoice")]
        [InlineData("Job offer")]
        [InlineData("Login details")]
        [InlineData("Payment reminder")]
        [InlineData("Quote")]
        public void SeededTemplatesNameOnlyKnownVariables(string name)
        {
            using (UnitOfWork uow = new UnitOfWork())
            {
                IObjectSpace os = new XPObjectSpace(uow);
                HelpersCore.CreateUserBaseDataDefaultMessageTemplates(os);
                os.CommitChanges();
                // A second seeding with its own commit: Single below fails if it added a second
                // template with the same name.
                HelpersCore.CreateUserBaseDataDefaultMessageTemplates(os);
                os.CommitChanges();
                // Only the User is committed. The message and recipient stay unsaved while
                // filling.
                os.CreateObject<User>().CompanyName = "Novak Translations";
                os.CommitChanges();
                MessageTemplate template = os.GetObjects<MessageTemplate>().Single(t => t.Name == name);
                MailSenderMessage message = os.CreateObject<MailSenderMessage>();
                // A new contractor with no fields set gives the contractor variables a record to
                // read without any values.
                message.Contractor = os.CreateObject<Contractor>();
                // The recipient has a first name and an address only, so variables for the other
                // fields must fill with empty text, not stay in braces.
                MailMessageRecipient recipient = BulkMailTests.Recipient(os, "Anna", null, null, "anna@client.example", null);
                message.MailMessageRecipientCollection.Add(recipient);

                Assert.DoesNotContain("{", MailSenderController.FillParameters(null, os, template.Subject, message, recipient, true));
                Assert.DoesNotContain("{", MailSenderController.FillParameters(null, os, template.Text, message, recipient, false));
            }
        }
    }
}
