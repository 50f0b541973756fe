/*
 * The custom reports, run from their stored records through the program's report storage as the
 * report list runs them: "Invoices - Unpaid invoices" lists the invoices with an amount due per
 * currency, by due date, with the total due; "Transactions" lists the documents of the period it is
 * given, section by section with totals, and leaves out the sections switched off.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.XtraReports.UI;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using Xunit;

namespace NorneVio.Tests.Reports
{
    /// <summary>
    /// Each test builds its own data in a new ReportsTestApp, takes the stored report record by its
    /// display name, prints it to PDF through Run and checks the extracted text with substring and
    /// regex matches. Expected values are therefore written as the report prints them: MM/dd/yyyy
    /// dates and amounts with two decimals.
    /// </summary>
    public class CustomReportTests
    {
        /// <summary>
        /// Prints a stored report record the way the report list does and returns the text of the
        /// PDF. The optional callback sets report parameters between loading and exporting.
        /// </summary>
        private static string Run(ReportDataV2Evvavo record, Action<XtraReport> parameters = null)
        {
            // The report object comes from the record through the program's report storage. So the
            // stored record decides what is printed, not a report class the test picks.
            XtraReport report = ReportDataProvider.ReportsStorage.LoadReport(record);
            // Parameters have to be set before ExportToPdf, because the export builds the document
            // from the values present at that moment. With no callback, the report runs on its own
            // parameter values.
            parameters?.Invoke(report);
            using (var pdf = new System.IO.MemoryStream())
            {
                report.ExportToPdf(pdf);
                // The assertions see the text read back from the exported bytes, so headers,
                // totals and page numbers can all be matched.
                return ReportsTestApp.PdfText(pdf.ToArray());
            }
        }

        /// <summary>A payment of the invoice's customer paying the amount of the invoice.</summary>
        private static void Pay(IObjectSpace os, Invoice invoice, decimal amount)
        {
            // Only the PaymentDetail ties the payment to the invoice. Because it uses the
            // invoice's currency at a rate of 1, the detail amount is the figure paid against the
            // invoice. For example, Pay(sooner, 50) against 250 leaves the 200.00 due that the
            // first row expects.
            Payment payment = os.CreateObject<Payment>();
            payment.Customer = invoice.Customer;
            payment.Currency = invoice.Currency;
            payment.Amount = amount;
            PaymentDetail detail = os.CreateObject<PaymentDetail>();
            detail.Payment = payment;
            detail.Invoice = invoice;
            detail.CurrencyRate = 1;
            detail.Amount = amount;
        }

        /// <summary>The Transactions report for March 2024, with or without the incoming payments.</summary>
        private static string TransactionsOfMarch(ReportDataV2Evvavo record, bool showPayments)
        {
            return Run(record, report =>
            {
                // The window is the whole of March, so the invoice of 02/28/2024 falls outside it.
                // ShowPayments decides whether the incoming-payments section is printed.
                report.Parameters["DateStart"].Value = new DateTime(2024, 3, 1);
                report.Parameters["DateEnd"].Value = new DateTime(2024, 3, 31);
                report.Parameters["ShowPayments"].Value = showPayments;
            });
        }

        [Fact]
        public void UnpaidInvoicesListsTheAmountsDuePerCurrency()
        {
            using (var app = new ReportsTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                ReportDataV2Evvavo record = ReportsTestApp.Report(os, "Invoices - Unpaid invoices");
                Currency eur = ReportsTestApp.Currency(os, "EUR");
                Currency usd = ReportsTestApp.Currency(os, "USD");
                Customer acme = os.CreateObject<Customer>();
                acme.Name = "Acme Ltd";
                Customer globex = os.CreateObject<Customer>();
                globex.Name = "Globex";
                Invoice later = ReportsTestApp.Invoice(os, acme, eur, null, new DateTime(2024, 3, 10), "Translation", 1, 100);
                // Term is the due date the rows are sorted by. This invoice is due 04/10/2024 and
                // the next one 04/01/2024, so the next one must print first even though it is
                // created later.
                later.Term = new DateTime(2024, 4, 10);
                Invoice sooner = ReportsTestApp.Invoice(os, globex, eur, null, new DateTime(2024, 3, 1), "Proofreading", 1, 250);
                sooner.Term = new DateTime(2024, 4, 1);
                Pay(os, sooner, 50);
                // The USD invoice forms its own currency group and totals 80.00 there. It is not
                // added to the EUR total.
                Invoice dollars = ReportsTestApp.Invoice(os, acme, usd, null, new DateTime(2024, 3, 5), "Interpreting", 1, 80);
                Invoice paid = ReportsTestApp.Invoice(os, globex, eur, null, new DateTime(2024, 2, 1), "Editing", 1, 120);
                // Paying the full 120 leaves nothing due, so the invoice must vanish. The amount
                // 120.00 must not appear anywhere, neither as a row nor inside a total.
                Pay(os, paid, 120);
                os.CommitChanges();

                string text = Run(record);

                Assert.Contains("Invoices - Unpaid invoices", text);
                Assert.Matches(sooner.Number + @"\s+03/01/2024\s+04/01/2024\s+Globex\s+250.00\s+200.00", text);
                Assert.Matches(later.Number + @"\s+03/10/2024\s+04/10/2024\s+Acme Ltd\s+100.00\s+100.00", text);
                Assert.True(text.IndexOf("Globex") < text.IndexOf("Acme Ltd"), "sorted by due date");
                // EUR due is 200 + 100 = 300.00. The fully paid invoice adds nothing.
                Assert.Matches(@"Total due, EUR\s+300.00", text);
                Assert.Matches(dollars.Number + @"\s+03/05/2024", text);
                Assert.Matches(@"Total due, USD\s+80.00", text);
                Assert.DoesNotContain("Editing", text);
                Assert.DoesNotContain("120.00", text);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TransactionsListTheDocumentsOfThePeriod(bool showPayments)
        {
            using (var app = new ReportsTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                ReportDataV2Evvavo record = ReportsTestApp.Report(os, "Transactions");
                Currency eur = ReportsTestApp.Currency(os, "EUR");
                Customer acme = os.CreateObject<Customer>();
                acme.Name = "Acme Ltd";
                Customer globex = os.CreateObject<Customer>();
                globex.Name = "Globex";
                ReportsTestApp.Invoice(os, acme, eur, null, new DateTime(2024, 3, 4), "Translation", 1, 100).Notes = "March translation";
                ReportsTestApp.Invoice(os, globex, eur, null, new DateTime(2024, 3, 20), "Proofreading", 1, 250.5m).Notes = "March proofreading";
                // The 999 February invoice would show up both as a row and in the total if the
                // date filter let it in.
                ReportsTestApp.Invoice(os, acme, eur, null, new DateTime(2024, 2, 28), "Editing", 1, 999).Notes = "February editing";
                Payment payment = os.CreateObject<Payment>();
                payment.Customer = acme;
                payment.Currency = eur;
                payment.Date = new DateTime(2024, 3, 25);
                payment.Amount = 100;
                payment.Notes = "Transfer from Acme";
                os.CommitChanges();

                string text = TransactionsOfMarch(record, showPayments);

                Assert.Contains("TRANSACTIONS", text);
                Assert.Contains("From 03/01/2024 to 03/31/2024", text);
                Assert.Matches(@"03/04/2024\s+Acme Ltd\s+March translation\s+100.00", text);
                Assert.Matches(@"03/20/2024\s+Globex\s+March proofreading\s+250.50", text);
                // The invoice section total is 100 + 250.50 = 350.50, with no February amount.
                Assert.Matches(@"Total by EUR:\s+350.50", text);
                Assert.DoesNotContain("February editing", text);
                // The section heading and the payment row both follow the parameter: they are
                // present for true and absent for false, covering both InlineData cases.
                Assert.Equal(showPayments, text.Contains("Payments incoming"));
                Assert.Equal(showPayments, System.Text.RegularExpressions.Regex.IsMatch(text, @"03/25/2024\s+Acme Ltd\s+Transfer from Acme\s+100.00"));
            }
        }

        [Fact]
        public void TransactionsSectionTotalCoversAllItsPages()
        {
            using (var app = new ReportsTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                ReportDataV2Evvavo record = ReportsTestApp.Report(os, "Transactions");
                Currency eur = ReportsTestApp.Currency(os, "EUR");
                Customer acme = os.CreateObject<Customer>();
                acme.Name = "Acme Ltd";
                // Thirty invoices of 10 each, one per day from March 1 to 30, give enough rows to
                // push the section onto a second page.
                for (int day = 1; day <= 30; day++)
                    ReportsTestApp.Invoice(os, acme, eur, null, new DateTime(2024, 3, day), "Translation", 1, 10);
                os.CommitChanges();

                string text = TransactionsOfMarch(record, false);

                // "Page 2 of 2" shows that the rows did break across pages. The totals must still
                // read 30 × 10 = 300.00, so a total summed over only one page's rows fails here.
                Assert.Contains("Page 2 of 2", text);
                Assert.Matches(@"Total by EUR:\s+300.00", text);
                Assert.Matches(@"Total:\s+300.00", text);
            }
        }
    }
}
