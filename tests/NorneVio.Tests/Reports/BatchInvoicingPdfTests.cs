/*
 * Batch invoicing: "Batch invoicing" on the invoice list opens the batch window, which lists one row
 * per customer and currency of the sent jobs not yet invoiced; accepting it with "Generate PDF" and a
 * folder makes one invoice per row, attaches its PDF and writes the PDF to the folder under the
 * invoice's file name.
 */
using System;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers.Doc;
using NorneVio.Module.Helpers;
using Xunit;

namespace NorneVio.Tests.Reports
{
    /// <summary>
    /// Each test builds its data in a ReportsTestApp object space, runs the invoice controller's
    /// action, and checks both the stored invoices and the files on disk.
    /// </summary>
    public class BatchInvoicingPdfTests
    {
        /// <summary>
        /// Each job gets a single receivable line worth quantity × rate, for example 1000 × 0.1 =
        /// 100.00.
        /// </summary>
        private static TranslationJob Job(IObjectSpace os, Customer customer, Currency currency, string po, WorkingType work, Unit unit, decimal quantity, decimal rate)
        {
            TranslationJob job = os.CreateObject<TranslationJob>();
            job.Customer = customer;
            job.Currency = currency;
            job.PONumber = po;
            job.Date = new DateTime(2024, 3, 5);
            TranslationJobReceivable line = os.CreateObject<TranslationJobReceivable>();
            line.TranslationJob = job;
            line.WorkType = work;
            line.Unit = unit;
            line.Quantity = quantity;
            line.Rate = rate;
            job.Status = ProjectStatus.Sent;
            return job;
        }

        [Fact]
        public void AcceptedBatchWritesTheInvoicePdfsToTheFolder()
        {
            using (var app = new ReportsTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                ReportsTestApp.Vendor(os);
                Currency eur = ReportsTestApp.Currency(os, "EUR");
                WorkingType translation = os.CreateObject<WorkingType>();
                translation.Name = "Translation";
                Unit words = os.CreateObject<Unit>();
                words.Name = "words";
                Customer acme = os.CreateObject<Customer>();
                acme.Name = "Acme Ltd";
                acme.Code = "ACME";
                Customer globex = os.CreateObject<Customer>();
                globex.Name = "Globex";
                globex.Code = "GLX";
                // Both Acme jobs are in EUR, so they share one batch row, and Acme's invoice
                // should total 100.00 + 60.00.
                Job(os, acme, eur, "PO-77", translation, words, 1000, 0.1m);
                Job(os, acme, eur, "PO-78", translation, words, 500, 0.12m);
                Job(os, globex, eur, "G-1", translation, words, 2000, 0.09m);
                // The jobs are committed before the invoice list opens, so the batch window finds
                // them already saved.
                os.CommitChanges();

                ListView list = app.CreateListView(os, typeof(Invoice), true);
                var controller = new InvoiceController();
                app.Show(list, controller);
                ReportsTestApp.Run(controller, "InvoiceBatchInvoicingAction");
                // The action opens the batch window, and its current object is the non-persistent
                // batch.
                var batch = (NPBatchInvoicing)app.Opened.CurrentObject;
                // Sorting makes the check independent of row order. Two rows for three jobs shows
                // that the two Acme jobs were merged.
                Assert.Equal(new[] { "Acme Ltd", "Globex" }, batch.JobCollection.Select(x => x.Customer).OrderBy(x => x));
                batch.GeneratePDF = true;
                batch.FilePath = app.Folder;
                // The format puts the customer code before the invoice number, which the expected
                // file names below follow.
                SessionParametersUser.InvoiceFileName = "{2}-{0}";
                try
                {
                    app.Accept();
                }
                finally
                {
                    // InvoiceFileName is a static session value, so it is reset even when Accept
                    // throws, to keep it from affecting other tests.
                    SessionParametersUser.InvoiceFileName = null;
                }

                // A new object space reads the invoices that Accept saved, not cached objects.
                using (IObjectSpace check = app.CreateObjectSpace())
                {
                    Invoice acmeInvoice = check.GetObjects<Invoice>().Single(x => x.Customer.Name == "Acme Ltd");
                    Invoice globexInvoice = check.GetObjects<Invoice>().Single(x => x.Customer.Name == "Globex");
                    // Slashes in the invoice number become underscores in the file name, so a
                    // number like "7/A" gives "ACME-7_A.pdf".
                    string acmeFile = Path.Combine(app.Folder, "ACME-" + acmeInvoice.Number.Replace('/', '_') + ".pdf");
                    Assert.Equal(new[] { acmeFile, Path.Combine(app.Folder, "GLX-" + globexInvoice.Number.Replace('/', '_') + ".pdf") },
                        Directory.GetFiles(app.Folder).OrderBy(x => x));
                    string text = ReportsTestApp.PdfText(acmeFile);
                    // The PDF written to the folder and the PDF attached to the invoice must have
                    // the same text.
                    Assert.Equal(text, ReportsTestApp.PdfText(acmeInvoice.InvoiceFile.File.Content));
                    Assert.Contains(acmeInvoice.Number, text);
                    Assert.Contains("Acme Ltd", text);
                    Assert.Contains("1,000.00", text);
                    Assert.Contains("500.00", text);
                    // 160.00 is Acme's total: 1000 × 0.1 + 500 × 0.12 = 100.00 + 60.00.
                    Assert.Contains("160.00", text);
                    Assert.DoesNotContain("Globex", text);
                    // Globex's name and its 2,000 quantity must not appear, which shows each
                    // customer's jobs went only into that customer's invoice.
                    Assert.DoesNotContain("2,000.00", text);
                }
            }
        }
    }
}
