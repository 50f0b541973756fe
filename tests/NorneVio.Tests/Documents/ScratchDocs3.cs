using System;
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Documents
{
    public class ScratchDocs3
    {
        [Fact]
        public void Numbering()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    WorkingType translation = DocumentsTestData.WorkType(os, "Translation");
                    ids = new[] { "Acme", "Globex" }.Select(n => { var j = DocumentsTestData.Job(os, DocumentsTestData.Customer(os, n), translation, 1000, 0.1m); j.Status = ProjectStatus.Sent; return j; }).ToList().Select(j => { os.CommitChanges(); return j.Id; }).ToArray();
                }
                foreach (Guid id in ids)
                {
                    Window list = DocumentsTestData.ListWith<TranslationJob>(app, id);
                    Window shown = app.Execute(list, "JobCreateInvoiceAction", "simple");
                    Invoice invoice = (Invoice)shown.View.CurrentObject;
                    Console.WriteLine("INVOICE " + invoice.Customer.Name + " " + invoice.DocNum + " " + invoice.Number);
                    app.Execute(shown, "Save");
                }
            }
        }
    }
}
