/*
 * Importing invoicing data from ProZ.com (main window action): every invoice of the account, page
 * by page, becomes a job and an invoice of a customer made from the invoice's client, with a payment
 * for the part already paid.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using Newtonsoft.Json.Linq;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers.MainWindow;
using Xunit;

namespace NorneVio.Tests.Proz
{
    /// <summary>
    /// Both tests add invoices to the signed-in account (app.Me), run the main window import, and
    /// then read the results in a fresh object space.
    /// </summary>
    public class ProzInvoiceImportTests
    {
        /// <summary>
        /// The template has one item of 1000 words at 0.1, which is 100 net. With 20 percent VAT
        /// that makes the 120 total the tests pass. Number, total, balance due and Blue Board id
        /// are set per call after parsing.
        /// </summary>
        private static JObject Invoice(string number, decimal total, decimal due, int blueBoardId)
        {
            JObject invoice = JObject.Parse(@"{ 'id': 0, 'uuid': null, 'currency': 'eur', 'status': 'sent',
                'invoice_date': '2024-03-01T00:00:00', 'due_date': '2024-03-31T00:00:00', 'invoice_notes': 'Thank you.',
                'client': { 'name': 'Words Ltd', 'blue_board_id': 0, 'address_line1': '1 High Street', 'city': 'Leeds',
                            'postal_code': 'LS1 1AA', 'country_code': 'GB', 'tax_id': 'GB123' },
                'invoice_items': [ { 'description': 'Translation', 'volume': 1000, 'unit': 'word', 'rate': 0.1,
                                     'tax_1_name': 'VAT', 'tax_1_percent': 20 } ] }");
            invoice["invoice_number"] = number;
            invoice["total_amount"] = total;
            invoice["balance_due"] = due;
            invoice["client"]["blue_board_id"] = blueBoardId;
            return invoice;
        }

        [Fact]
        public void InvoicesOfTheAccountBecomeCustomerJobsInvoicesAndPayments()
        {
            using (var app = new ProzTestApp())
            {
                // A page size of 1 makes the two invoices come on two pages.
                app.Proz.PageSize = 1;
                int words = app.Proz.Outsourcers.Single(x => x.Name == "Words Ltd").Id;
                app.Me.Invoices.Add(Invoice("1042", 120m, 20m, words));
                app.Me.Invoices.Add(Invoice("INV-7", 60m, 60m, words));

                var controller = new MainWindowController();
                controller.SetApplication(app);
                ProzTestApp.Run(controller, "ImportProzInvoices");

                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    var invoices = os.GetObjects<Invoice>().OrderBy(x => x.Number).ToList();
                    Assert.Equal(new[] { "1042", "INV-7" }, invoices.Select(x => x.Number));
                    // "1042" is also read as the document number 1042; for "INV-7" only Number is
                    // checked.
                    Assert.Equal(1042, invoices[0].DocNum);
                    Assert.Equal(new DateTime(2024, 3, 31), invoices[0].Term);
                    Assert.All(invoices, x => Assert.Equal("EUR", x.Currency.Name));
                    // The job amount is the item's volume times its rate: 1000 × 0.1 = 100.
                    Assert.Equal(100m, invoices[0].InvoiceDetailCollection.Single().TranslationJob.Amount);
                    Assert.Equal("VAT", invoices[0].Tax1.Name);
                    Assert.Equal(2, os.GetObjects<TranslationJob>().Count);

                    // Both invoices carry the same Blue Board id, so a single customer must serve
                    // both.
                    Customer customer = os.GetObjects<Customer>().Single();
                    Assert.All(invoices, x => Assert.Same(customer, x.Customer));
                    Assert.Equal("Words Ltd", customer.Name);
                    Assert.Equal(words, customer.BlueBoardId);
                    // The web portal is not in the invoice JSON; the customer gets it from the
                    // Words Ltd Blue Board data.
                    Assert.Equal("http://words.example", customer.WebPortal);
                    // The address ends with the country's name, taken from the invoice's "GB"
                    // country code.
                    Assert.EndsWith("United Kingdom", customer.Address);

                    Payment payment = os.GetObjects<Payment>().Single();
                    // The payment is the part already paid, total minus balance due: 120 − 20 =
                    // 100. INV-7 is still fully due (60 of 60), so it gets no payment and Single()
                    // holds.
                    Assert.Equal(100m, payment.Amount);
                    // The payment date is the invoice's due date, 2024-03-31.
                    Assert.Equal(new DateTime(2024, 3, 31), payment.Date);
                    Assert.Same(invoices[0], payment.PaymentDetailCollection.Single().Invoice);
                }
            }
        }

        [Fact]
        public void PaidInvoicesGetPaymentsWithNumbersOfTheirOwn()
        {
            using (var app = new ProzTestApp())
            {
                int words = app.Proz.Outsourcers.Single(x => x.Name == "Words Ltd").Id;
                app.Me.Invoices.Add(Invoice("1042", 120m, 20m, words));
                // A balance of 0 means 1043 is fully paid, so it also gets a payment, and the two
                // payments need different numbers.
                app.Me.Invoices.Add(Invoice("1043", 120m, 0m, words));

                var controller = new MainWindowController();
                controller.SetApplication(app);
                ProzTestApp.Run(controller, "ImportProzInvoices");

                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    var numbers = os.GetObjects<Payment>().Select(x => x.DocNum).ToList();
                    Assert.Equal(2, numbers.Count);
                    Assert.Equal(2, numbers.Distinct().Count());
                }
            }
        }
    }
}
