/*
 * "Export/import" on a list (ExportImportExcelController, its Windows side
 * ExportImportExcelControllerNestedWin), run from the program's start: "Export selected rows" writes
 * the selected records, with their aggregated child rows, to the xlsx file chosen in the save dialog;
 * "Import data" reads a chosen file back, matching rows by the Id column or creating them (with an Id of their own).
 */
using System;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.DataExchange
{
    /// <summary>
    /// Each test exports through the list's ExcelExportImportAction and reads the file back with
    /// the same action. The xlsx path is temporary, and the finally blocks delete it whether or not
    /// the asserts pass.
    /// </summary>
    public class ExcelExportImportTests
    {
        [Fact]
        public void ExportedCustomersImportIntoAFreshDatabase()
        {
            string file = DataExchangeTestApp.TempFile(".xlsx");
            Guid id;
            try
            {
                // The first database only produces the file. It is disposed before the import, so
                // the second, empty database shares no records with it.
                using (var db = new LocalDatabase())
                using (HeadlessApp app = db.Start())
                {
                    using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                    {
                        Customer customer = os.CreateObject<Customer>();
                        customer.Name = "Words Ltd";
                        customer.Code = "WL";
                        customer.VAT = "GB123";
                        customer.City = "Leeds";
                        customer.StandardTerm = 45;
                        customer.FirstContact = new DateTime(2023, 5, 2);
                        // This second customer stays unselected. The import later finds exactly
                        // one customer, which shows that only the selected row went into the file.
                        os.CreateObject<Customer>().Name = "Not exported";
                        os.CommitChanges();
                        id = customer.Id;
                    }
                    Window list = app.ShowList<Customer>();
                    // The customer is fetched again through the list view's own object space,
                    // because the object from the setup object space does not belong to that view.
                    app.Select(list, ((ListView)list.View).ObjectSpace.GetObjectByKey<Customer>(id));

                    // The path is given before the action runs, since the action asks for the file
                    // while it executes. The assert after the block checks that the export wrote
                    // to it.
                    app.AnswerFile(file);
                    app.Execute(list, "ExcelExportImportAction", "export");
                }
                Assert.True(File.Exists(file));

                using (var db = new LocalDatabase())
                using (HeadlessApp app = db.Start())
                {
                    Window list = app.ShowList<Customer>();
                    app.AnswerFile(file);
                    app.Execute(list, "ExcelExportImportAction", "import");

                    using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                    {
                        Customer customer = os.GetObjects<Customer>().Single();
                        // A key the fresh database doesn't hold makes a new record (its own Id).
                        Assert.NotEqual(id, customer.Id);
                        // Comparing two arrays checks every exported field in one assert,
                        // including the integer term and the date, whose types must survive the
                        // round trip.
                        Assert.Equal(new object[] { "Words Ltd", "WL", "GB123", "Leeds", 45, new DateTime(2023, 5, 2) },
                            new object[] { customer.Name, customer.Code, customer.VAT, customer.City, customer.StandardTerm, customer.FirstContact });
                    }
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AnInvoicesPaymentMethodsComeBackFromItsExport()
        {
            string file = DataExchangeTestApp.TempFile(".xlsx");
            try
            {
                using (var db = new LocalDatabase())
                using (HeadlessApp app = db.Start())
                {
                    Guid id;
                    Guid method;
                    using (IObjectSpace os = app.CreateObjectSpace(typeof(Invoice)))
                    {
                        PaymentMethod bank = os.CreateObject<PaymentMethod>();
                        bank.Name = "Bank transfer";
                        Invoice invoice = os.CreateObject<Invoice>();
                        invoice.Customer = os.CreateObject<Customer>();
                        invoice.Customer.Name = "Words Ltd";
                        // The payment methods are kept as text, here the Id of one method, so the
                        // round trip has to restore that exact string.
                        invoice.PaymentMethods = bank.Id.ToString();
                        os.CommitChanges();
                        id = invoice.Id;
                        method = bank.Id;
                    }
                    Window list = app.ShowList<Invoice>();
                    IObjectSpace listSpace = ((ListView)list.View).ObjectSpace;
                    app.Select(list, listSpace.GetObjectByKey<Invoice>(id));
                    app.AnswerFile(file);
                    app.Execute(list, "ExcelExportImportAction", "export");

                    // Clearing the field in the same database means the import must find the row
                    // by its Id and overwrite it, instead of adding a record as in the fresh
                    // database above.
                    listSpace.GetObjectByKey<Invoice>(id).PaymentMethods = null;
                    listSpace.CommitChanges();
                    app.AnswerFile(file);
                    app.Execute(list, "ExcelExportImportAction", "import");

                    // A new object space reads the stored value, not the copy held by the list's
                    // object space.
                    Assert.Equal(method.ToString(), app.CreateObjectSpace(typeof(Invoice)).GetObjectByKey<Invoice>(id).PaymentMethods);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
