using System;
using System.Diagnostics;
using System.IO;
using DevExpress.Persistent.Base.ReportsV2;
using DevExpress.Xpo;
using DevExpress.XtraReports.UI;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using Xunit;
using Xunit.Abstractions;

namespace NorneVio.Tests.Reports
{
    public class Scratch
    {
        readonly ITestOutputHelper output;
        public Scratch(ITestOutputHelper output) { this.output = output; }

        [Fact]
        public void Smoke()
        {
            using (UnitOfWork uow = new UnitOfWork())
            {
                Tax vat = new Tax(uow) { Name = "VAT", Rate = 20 };
                Customer c = new Customer(uow) { Name = "Acme Ltd" };
                Currency eur = new Currency(uow) { Name = "EUR" };
                Invoice invoice = new Invoice(uow) { Number = "2024/15", Customer = c, Currency = eur, Date = new DateTime(2024, 3, 1) };
                invoice.Tax1 = vat;
                new InvoiceDetail(uow) { Invoice = invoice, Description = "Translation EN-DE", Quantity = 3, Price = 12.345m };
                new InvoiceDetail(uow) { Invoice = invoice, Description = "Proofreading", Quantity = 2, Price = 100m };
                foreach (Type t in new[] { typeof(NorneVio.Module.Reports.Invoice_v1), typeof(NorneVio.Module.Reports.Invoice_v8) })
                {
                    XtraReport r = (XtraReport)Activator.CreateInstance(t);
                    ((CollectionDataSource)r.DataSource).SetObjects(new[] { invoice });
                    string path = Path.Combine(Path.GetTempPath(), t.Name + ".pdf");
                    r.ExportToPdf(path);
                    output.WriteLine(r.PrintingSystem.Document.GetText());
                    var p = Process.Start(new ProcessStartInfo("pdftotext", "-layout " + path + " -") { RedirectStandardOutput = true, UseShellExecute = false });
                    output.WriteLine("---- pdftotext " + t.Name);
                    File.WriteAllText("/tmp/i5_" + t.Name + ".txt", r.PrintingSystem.Document.GetText() + "\n==== pdftotext\n" + p.StandardOutput.ReadToEnd());
                }
            }
        }
    }
}
