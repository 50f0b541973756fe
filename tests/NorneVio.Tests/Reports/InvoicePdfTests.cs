/*
 * Invoice PDFs: "Generate PDFs" on the invoice list (InvoiceController) prints each selected invoice
 * with the template of its customer (else the user's, else "Invoice v1") and attaches the PDF as the
 * invoice's file, named by the invoice file name pattern; the PDF holds that invoice's own number,
 * parties, lines and totals.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers.Doc;
using NorneVio.Module.Helpers;
using Xunit;

namespace NorneVio.Tests.Reports
{
    public class InvoicePdfTests
    {
        [Fact]
        public void GeneratePdfsAttachesThePrintedInvoiceInItsCustomersTemplate()
        {
            using (var app = new ReportsTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                // Vendor supplies the user whose company name the invoice prints as the issuer.
                ReportsTestApp.Vendor(os);
                Currency eur = ReportsTestApp.Currency(os, "EUR");
                Tax vat = os.CreateObject<Tax>();
                vat.Name = "VAT 20%";
                vat.Rate = 20;
                Customer acme = os.CreateObject<Customer>();
                acme.Name = "Acme Ltd";
                acme.Code = "ACME";
                // The customer names "Invoice v8", so that template is used rather than the user's
                // variant or "Invoice v1".
                acme.DefaultInvoiceTemplate = "Invoice v8";
                Customer other = os.CreateObject<Customer>();
                other.Name = "Globex";
                Invoice invoice = ReportsTestApp.Invoice(os, acme, eur, vat, new DateTime(2024, 3, 1),
                    "Translation EN-DE, contract", 1200, 0.12m, "Proofreading", 3, 45);
                // This invoice is not selected, so it must get no file and none of its content may
                // reach the PDF.
                Invoice otherInvoice = ReportsTestApp.Invoice(os, other, eur, null, new DateTime(2024, 3, 2), "Interpreting", 2, 80);
                os.CommitChanges();

                ListView list = app.CreateListView(os, typeof(Invoice), true);
                var controller = new InvoiceController();
                app.Show(list, controller);
                list.CurrentObject = invoice;
                // "{2}-{0}" gives customer code, dash, number. The setting is static, so the
                // finally block clears it to keep later tests from inheriting it.
                SessionParametersUser.InvoiceFileName = "{2}-{0}";
                try
                {
                    ReportsTestApp.Run(controller, "InvoiceGeneratePdfsAction");
                }
                finally
                {
                    SessionParametersUser.InvoiceFileName = null;
                }

                Assert.NotNull(invoice.InvoiceFile);
                Assert.Null(otherInvoice.InvoiceFile);
                // The "/" in the invoice number is replaced by "_", which a file name can hold.
                // With the code ACME this gives ACME-<number>.pdf.
                Assert.Equal("ACME-" + invoice.Number.Replace('/', '_') + ".pdf", invoice.InvoiceFile.File.FileName);
                string text = ReportsTestApp.PdfText(invoice.InvoiceFile.File.Content);
                Assert.Contains("INVOICE", text);
                Assert.Contains(invoice.Number, text);
                Assert.Contains("Novak Translations", text);
                Assert.Contains("To: Acme Ltd", text);
                Assert.Contains("Translation EN-DE, contract", text);
                Assert.Contains("Proofreading", text);
                Assert.Contains("144.00", text);
                Assert.Contains("EUR 279.00", text);
                Assert.Contains("VAT 20%:", text);
                Assert.Contains("EUR 55.80", text);
                Assert.Contains("EUR 334.80", text);
                Assert.DoesNotContain("Globex", text);
                Assert.DoesNotContain("Interpreting", text);
            }
        }

        [Fact]
        public void ADiscountPrintsItsOwnLineAboveTheTotal()
        {
            using (var app = new ReportsTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                ReportsTestApp.Vendor(os);
                Customer acme = os.CreateObject<Customer>();
                acme.Name = "Acme Ltd";
                acme.DefaultInvoiceTemplate = "Invoice v8";
                Invoice invoice = ReportsTestApp.Invoice(os, acme, ReportsTestApp.Currency(os, "EUR"), null, new DateTime(2024, 3, 1), "Translation", 1, 200);
                // A discount of -10 on the 200 line yields the asserted -20.00 Discount/Markup
                // line and a 180.00 total, which is ten percent off.
                invoice.Discount = -10;
                os.CommitChanges();

                ListView list = app.CreateListView(os, typeof(Invoice), true);
                var controller = new InvoiceController();
                app.Show(list, controller);
                list.CurrentObject = invoice;
                // No file-name pattern is set here, so only the printed content is checked.
                ReportsTestApp.Run(controller, "InvoiceGeneratePdfsAction");

                string text = ReportsTestApp.PdfText(invoice.InvoiceFile.File.Content);
                Assert.Matches(@"Discount/Markup:\s+EUR\s*-20.00", text);
                Assert.Contains("EUR 180.00", text);
            }
        }
    }
}
