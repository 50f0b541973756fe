/*
 * "Export data" on the settings (UserController): every record of the data store goes to one JSON
 * text (ExportImportProcessor.BeginExport), which the Windows module saves to a file the user picks.
 * ExportImportProcessor.BeginImport reads such a file into an object space: into a fresh data store
 * it brings back the same records with the same keys and links.
 */
using System;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using Newtonsoft.Json.Linq;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.ExportImport;
using Xunit;

namespace NorneVio.Tests.DataExchange
{
    /// <summary>
    /// Each test gets its own instance, so the constructor and Dispose wrap exactly one test. They
    /// switch the static invoice-numbering setting for the test and set it again afterwards, and
    /// they remove the exported file if one was written.
    /// </summary>
    public class DataExportTests : IDisposable
    {
        /// <summary>Saves the export as UserControllerWin does, to a file of the test.</summary>
        private class ExportWriter : UserController
        {
            /// <summary>
            /// Path of the written export; it stays null if the action never reaches the save step.
            /// </summary>
            public string File;

            /// <summary>
            /// The export action calls this with the whole JSON text. Writing it to a new temporary
            /// file gives the test a file it can parse and import, in the same way the Windows side
            /// writes to the file the user picks.
            /// </summary>
            public override void exportDataAction_Execute_Save(string result)
            {
                File = DataExchangeTestApp.TempFile(".json");
                System.IO.File.WriteAllText(File, result);
            }
        }

        private string file;
        private Guid invoiceId;
        private Guid customerId;

        public DataExportTests()
        {
            // One invoice sequence for all customers, so that reading an invoice back (which in the
            // XPO stand-in replays its customer change) draws no new number.
            SessionParametersUser.NumberingSystemInvoices = NumberingSystem.CommonPerUserSetting;
        }

        public void Dispose()
        {
            // The setting is static and outlives this instance, so it is set to PerClientCode
            // again for the tests that run after this one.
            SessionParametersUser.NumberingSystemInvoices = NumberingSystem.PerClientCode;
            // file is null when Export did not get as far as the save.
            if (file != null) File.Delete(file);
        }

        /// <summary>Makes the user's settings, a setting, an invoice and what it refers to, and exports them.</summary>
        private void Export()
        {
            // A new application means a new store, so the export holds only the records made here.
            using (var app = new DataExchangeTestApp())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                User user = os.CreateObject<User>();
                user.CompanyName = "Studio Rossi";
                user.Email = "anna@rossi.example";
                AppSetting setting = os.CreateObject<AppSetting>();
                setting.ParameterName = "InvoiceSaveFolder";
                setting.ValueString = "/home/anna/invoices";
                Currency eur = os.CreateObject<Currency>();
                eur.Name = "EUR";
                Tax vat = os.CreateObject<Tax>();
                vat.Name = "VAT";
                vat.Rate = 22;
                Unit words = os.CreateObject<Unit>();
                words.Name = "words";
                Country italy = os.CreateObject<Country>();
                italy.Name = "Italy";
                italy.Code = "IT";
                Customer customer = os.CreateObject<Customer>();
                customer.Name = "Words Ltd";
                customer.VAT = "IT0987654321";
                customer.CountryRef = italy;
                Invoice invoice = os.CreateObject<Invoice>();
                invoice.Customer = customer;
                invoice.Currency = eur;
                invoice.Tax1 = vat;
                invoice.Date = new DateTime(2024, 3, 1);
                invoice.DocNum = 7;
                InvoiceDetail line = os.CreateObject<InvoiceDetail>();
                line.Invoice = invoice;
                line.Description = "Translation";
                line.Quantity = 1000;
                line.Price = 0.1m;
                line.Unit = words;
                // The commit comes before the export, so the records and their keys are in the
                // store the export reads.
                os.CommitChanges();
                // The keys are kept so the test can check that the import reuses them rather than
                // making new ones.
                invoiceId = invoice.Id;
                customerId = customer.Id;
                // The export action sits on the user's detail view, so the controller is shown on
                // that view to make it active.
                var controller = app.Show(new ExportWriter(), app.CreateDetailView(os, user));

                // Runs the action: the processor builds the JSON and hands it to
                // exportDataAction_Execute_Save.
                DataExchangeTestApp.Run(controller, "UserExportDataAction");

                file = controller.File;
                // Any message here would be a report from the export, so there must be none.
                Assert.Empty(app.Messages);
            }
        }

        [Fact]
        public void ExportedDataImportsIntoAFreshStoreAsTheSameRecords()
        {
            Export();

            // The JSON holds one array per kind of record, under names such as
            // ExportImportCustomerSet. Single works on each array because one record of each kind
            // was made.
            JObject json = JObject.Parse(File.ReadAllText(file));
            Assert.Equal("Words Ltd", (string)json["ExportImportCustomerSet"].Single()["Name"]);
            Assert.Equal("/home/anna/invoices", (string)json["ExportImportAppSettingSet"].Single()["ValueString"]);
            Assert.Equal(invoiceId, (Guid)json["ExportImportInvoiceSet"].Single()["Id"]);
            using (var fresh = new DataExchangeTestApp())
            {
                using (IObjectSpace os = fresh.CreateObjectSpace())
                {
                    // The import goes into a second application whose store is empty. Its object
                    // space is disposed at once, so the checks below use a new one and see only
                    // what the import saved.
                    ExportImportProcessor.BeginImport(fresh, File.ReadAllBytes(file), os);
                }
                Assert.Empty(fresh.Messages);
                using (IObjectSpace os = fresh.CreateObjectSpace())
                {
                    // Single also shows that the import made each record once.
                    User user = os.GetObjects<User>().Single();
                    Assert.Equal(new[] { "Studio Rossi", "anna@rossi.example" }, new[] { user.CompanyName, user.Email });
                    AppSetting setting = os.GetObjects<AppSetting>().Single();
                    Assert.Equal(new[] { "InvoiceSaveFolder", "/home/anna/invoices" }, new[] { setting.ParameterName, setting.ValueString });
                    InvoiceDetail line = os.GetObjects<InvoiceDetail>().Single();
                    Invoice invoice = os.GetObjects<Invoice>().Single();
                    // Same instance: the line's link was rebuilt to point at the imported invoice.
                    Assert.Same(invoice, line.Invoice);
                    Assert.Equal(invoiceId, invoice.Id);
                    Assert.Equal(new DateTime(2024, 3, 1), invoice.Date);
                    Assert.Equal(7, invoice.DocNum);
                    Assert.Equal(customerId, invoice.Customer.Id);
                    Assert.Equal(new[] { "Words Ltd", "IT0987654321", "IT" }, new[] { invoice.Customer.Name, invoice.Customer.VAT, invoice.Customer.CountryRef.Code });
                    Assert.Equal("EUR", invoice.Currency.Name);
                    Assert.Equal(22m, invoice.Tax1.Rate);
                    // The totals come from the imported data: 1000 words at 0.1 is 100 net, 22 %
                    // of that is 22 tax, and 122 in all.
                    Assert.Equal(new[] { 100m, 22m, 122m }, new[] { invoice.AmountDetails, invoice.AmountTax1, invoice.Amount });
                    Assert.Equal(new object[] { "Translation", 1000m, 0.1m, 100m, "words" }, new object[] { line.Description, line.Quantity, line.Price, line.Amount, line.Unit.Name });
                }
            }
        }
    }
}
