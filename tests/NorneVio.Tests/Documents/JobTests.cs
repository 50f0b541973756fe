/*
 * Jobs (TranslationJobController and the controllers of a job's nested lists), run as the user runs
 * them: records made in the test's database, the job list or detail shown in the program's window,
 * the action executed on the selection.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Documents
{
    public class JobTests
    {
        [Fact]
        public void ChangeStatusSetsTheStatusOfEverySelectedJob()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid first, second, third;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    Customer acme = os.CreateObject<Customer>();
                    acme.Name = "Acme";
                    TranslationJob a = os.CreateObject<TranslationJob>();
                    a.Customer = acme;
                    TranslationJob b = os.CreateObject<TranslationJob>();
                    b.Customer = acme;
                    TranslationJob c = os.CreateObject<TranslationJob>();
                    c.Customer = acme;
                    os.CommitChanges();
                    first = a.Id; second = b.Id; third = c.Id;
                }

                Window list = app.ShowList<TranslationJob>();
                IObjectSpace listSpace = list.View.ObjectSpace;
                app.Select(list, listSpace.GetObjectByKey<TranslationJob>(first), listSpace.GetObjectByKey<TranslationJob>(second));
                app.Execute(list, "JobChangeStatus", "OnHold");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    Assert.Equal(ProjectStatus.OnHold, os.GetObjectByKey<TranslationJob>(first).Status);
                    Assert.Equal(ProjectStatus.OnHold, os.GetObjectByKey<TranslationJob>(second).Status);
                    Assert.NotEqual(ProjectStatus.OnHold, os.GetObjectByKey<TranslationJob>(third).Status);
                }
            }
        }

        [Fact]
        public void CreateInvoiceFromSelectedJobsOpensAnInvoiceWithALinePerJob()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid first, second;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    Customer acme = DocumentsTestData.Customer(os, "Acme");
                    WorkingType translation = DocumentsTestData.WorkType(os, "Translation");
                    first = DocumentsTestData.Job(os, acme, translation, 1000, 0.1m).Id;
                    second = DocumentsTestData.Job(os, acme, translation, 500, 0.1m).Id;
                    os.CommitChanges();
                }

                Window list = DocumentsTestData.ListWith<TranslationJob>(app, first, second);
                Window shown = app.Execute(list, "JobCreateInvoiceAction", "simple");

                Invoice invoice = Assert.IsType<Invoice>(shown.View.CurrentObject);
                Assert.Equal("Acme", invoice.Customer.Name);
                Assert.Equal(new[] { first, second }.OrderBy(x => x), invoice.InvoiceDetailCollection.Select(x => x.TranslationJob.Id).OrderBy(x => x));
                Assert.False(invoice.AdvanceInvoice);
            }
        }

        [Fact]
        public void CreateInvoiceRefusesJobsOfTwoCustomers()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid first, second;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    first = DocumentsTestData.Job(os, DocumentsTestData.Customer(os, "Acme")).Id;
                    second = DocumentsTestData.Job(os, DocumentsTestData.Customer(os, "Globex")).Id;
                    os.CommitChanges();
                }

                Window list = DocumentsTestData.ListWith<TranslationJob>(app, first, second);
                Window shown = app.Execute(list, "JobCreateInvoiceAction", "simple");

                Assert.Same(list, shown);
                Assert.Single(app.Messages);
            }
        }

        [Fact]
        public void CreateAssignmentsMakesOneAssignmentPerWorkTypeOfTheJobsTasks()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid id;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    Customer acme = DocumentsTestData.Customer(os, "Acme");
                    WorkingType translation = DocumentsTestData.WorkType(os, "Translation");
                    WorkingType proofreading = DocumentsTestData.WorkType(os, "Proofreading");
                    id = DocumentsTestData.Job(os, acme, translation, 1000, 0.1m, proofreading, 2, 30).Id;
                    os.CommitChanges();
                }

                Window list = DocumentsTestData.ListWith<TranslationJob>(app, id);
                app.Execute(list, "JobCreateAssignmentAction", "multiple");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationAssignment)))
                {
                    var assignments = os.GetObjects<TranslationAssignment>().Where(x => x.TranslationJob != null && x.TranslationJob.Id == id).ToList();
                    Assert.Equal(2, assignments.Count);
                    Assert.Equal(new[] { 2m, 1000m }, assignments.SelectMany(x => x.TranslationAssignmentDetailCollection).Select(x => x.Quantity).OrderBy(x => x));
                }
            }
        }

        [Fact]
        public void SaveAndInvoiceSavesTheNewJobAndOpensItsInvoice()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid customerId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                {
                    customerId = DocumentsTestData.Customer(os, "Acme").Id;
                    os.CommitChanges();
                }

                Window detail = app.ShowDetail(typeof(TranslationJob));
                var job = (TranslationJob)detail.View.CurrentObject;
                job.Customer = detail.View.ObjectSpace.GetObjectByKey<Customer>(customerId);
                job.ProjectName = "Manual";
                Window shown = app.Execute(detail, "JobSaveOptionsAction", "invoice_create");

                Invoice invoice = Assert.IsType<Invoice>(shown.View.CurrentObject);
                Assert.Equal(job.Id, invoice.InvoiceDetailCollection.Single().TranslationJob.Id);
                Assert.Equal("Acme", invoice.Customer.Name);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    Assert.Equal("Manual", os.GetObjectByKey<TranslationJob>(job.Id).ProjectName);
                }
            }
        }

        [Fact]
        public void ChangeDeadlineSetsTheTermOfEverySelectedJob()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = new Guid[3];
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    Customer acme = DocumentsTestData.Customer(os, "Acme");
                    for (int i = 0; i < 3; i++)
                    {
                        ids[i] = DocumentsTestData.Job(os, acme).Id;
                    }
                    os.CommitChanges();
                }

                Window list = DocumentsTestData.ListWith<TranslationJob>(app, ids[0], ids[1]);
                Window popup = app.Execute(list, "JobChangeDeadlineAction");
                ((DialogDate)popup.View.CurrentObject).Date = new DateTime(2030, 5, 6, 17, 0, 0);
                app.Accept();

                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    Assert.Equal(new DateTime(2030, 5, 6, 17, 0, 0), os.GetObjectByKey<TranslationJob>(ids[0]).Term);
                    Assert.Equal(new DateTime(2030, 5, 6, 17, 0, 0), os.GetObjectByKey<TranslationJob>(ids[1]).Term);
                    Assert.NotEqual(new DateTime(2030, 5, 6, 17, 0, 0), os.GetObjectByKey<TranslationJob>(ids[2]).Term);
                }
            }
        }
    }
}
