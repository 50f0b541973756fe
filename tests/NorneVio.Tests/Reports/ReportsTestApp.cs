/*
 * A small application for the report tests (TestApplication: a fresh SQLite file, web-mode messages,
 * views in frames with their controllers), and the reports module with the program's report
 * storage, the stored predefined reports the module registers (made by its report updater), the batch
 * invoicing controller in the windows the program opens, and the text of a PDF read back with pdftotext.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.ExpressApp.Updating;
using NorneVio.Module;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers.NonPersistent;
using NorneVio.Module.Other;
using NorneVio.Tests.Harness;

namespace NorneVio.Tests.Reports
{
    public sealed class ReportsTestApp : TestApplication
    {
        public ReportsTestApp()
        {
            // The reports module keeps its reports as the program's records (NorneVioWindowsFormsApplication).
            Modules.Add(new ReportsModuleV2 { ReportDataType = typeof(ReportDataV2Evvavo) });
            // The module's controller that acts in a window a job opens (the batch invoicing window).
            ControllerTypes.Add(typeof(NPBatchInvoicingController));
            ReportDataProvider.ReportObjectSpaceProvider = new ApplicationReportObjectSpaceProvider(this);
            ReportDataProvider.ReportsStorage = new MyReportsStorage();
            Folder = Path.Combine(Path.GetTempPath(), "nornevio-reports-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            UpdatePredefinedReports();
        }

        /// <summary>
        /// The stored predefined reports as a database update makes them: the report updater of the
        /// program's module (set up with this application) run on the test database.
        /// </summary>
        public void UpdatePredefinedReports()
        {
            var module = new NorneVioModule();
            module.Setup(this);
            using (IObjectSpace os = CreateObjectSpace())
            {
                foreach (ModuleUpdater updater in module.GetModuleUpdaters(os, new Version(0, 0, 0, 0)).OfType<PredefinedReportsUpdater>())
                {
                    updater.UpdateDatabaseAfterUpdateSchema();
                }
                os.CommitChanges();
            }
        }

        /// <summary>A fresh folder for the files a job writes.</summary>
        public string Folder { get; private set; }

        /// <summary>The stored report record the module's report updater made under the name.</summary>
        public static ReportDataV2Evvavo Report(IObjectSpace os, string displayName)
        {
            return os.GetObjects<ReportDataV2Evvavo>().Single(x => x.DisplayName == displayName);
        }

        /// <summary>The user's company, the vendor printed on documents.</summary>
        public static User Vendor(IObjectSpace os)
        {
            User user = os.CreateObject<User>();
            user.CompanyName = "Novak Translations";
            user.Email = "jana@novak.example";
            return user;
        }

        /// <summary>An invoice of the customer with one line per (description, quantity, price).</summary>
        public static Invoice Invoice(IObjectSpace os, Customer customer, Currency currency, Tax tax, DateTime date, params object[] lines)
        {
            Invoice invoice = os.CreateObject<Invoice>();
            invoice.Customer = customer;
            invoice.Currency = currency;
            invoice.Date = date;
            invoice.Tax1 = tax;
            for (int i = 0; i + 2 < lines.Length; i += 3)
            {
                InvoiceDetail line = os.CreateObject<InvoiceDetail>();
                line.Invoice = invoice;
                line.Description = (string)lines[i];
                line.Quantity = Convert.ToDecimal(lines[i + 1]);
                line.Price = Convert.ToDecimal(lines[i + 2]);
            }
            return invoice;
        }

        public static Currency Currency(IObjectSpace os, string name)
        {
            Currency currency = os.CreateObject<Currency>();
            currency.Name = name;
            return currency;
        }

        /// <summary>The view of the newest open window, with its controls made as the window makes them when it shows.</summary>
        public View Opened
        {
            get
            {
                View view = ShowViewStrategy.Windows.Last().View;
                view.CreateControls();
                return view;
            }
        }

        /// <summary>The text of a PDF as pdftotext reads it, columns kept apart by spaces.</summary>
        public static string PdfText(byte[] pdf)
        {
            string path = Path.Combine(Path.GetTempPath(), "nornevio-report-" + Guid.NewGuid().ToString("N") + ".pdf");
            File.WriteAllBytes(path, pdf);
            try
            {
                return PdfText(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        public static string PdfText(string path)
        {
            var start = new ProcessStartInfo("pdftotext", "-layout \"" + path + "\" -") { RedirectStandardOutput = true, UseShellExecute = false };
            using (Process process = Process.Start(start))
            {
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException("pdftotext could not read " + path);
                }
                return text;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReportDataProvider.ReportObjectSpaceProvider = null;
                try { Directory.Delete(Folder, true); } catch (Exception) { }
            }
            base.Dispose(disposing);
        }
    }
}
