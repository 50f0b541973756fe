/*
 * Assignments, invoices, payments, expenses and checklists as the user runs them from their lists:
 * "Change status" on assignments (AssignmentController; Delivered offers to finish the job),
 * "Register invoice" (a supplier invoice with a line per assignment), "Create payment" on invoices
 * (InvoiceController) and on supplier invoices (InvoiceInController), "Create credit note",
 * "Batch change" on expenses (ExpenseController) and "Load default checklist" in a job's checklist
 * (DocumentChecklistItemController).
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Documents
{
    /// <summary>
    /// Each test starts its own local database and builds its records in a setup object space. It
    /// then runs one controller action on a list holding the chosen keys. It checks the outcome
    /// through a new object space, so it reads what was committed.
    /// </summary>
    public class AssignmentInvoicingTests
    {
        /// <summary>A job in work with two assignments of one contractor, in one currency.</summary>
        private static Guid[] JobWithAssignments(HeadlessApp app, out Guid jobId)
        {
            // Both assignments share the job, one contractor and one currency, and start as Sent.
            // The job is set to Processing so that delivering every assignment can move it to
            // Finished.
            using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationAssignment)))
            {
                TranslationJob job = DocumentsTestData.Job(os, DocumentsTestData.Customer(os, "Acme"));
                job.Status = ProjectStatus.Processing;
                Contractor jana = DocumentsTestData.Contractor(os, "Jana");
                Currency eur = os.CreateObject<Currency>();
                eur.Name = "EUR";
                var assignments = new TranslationAssignment[2];
                for (int i = 0; i < 2; i++)
                {
                    assignments[i] = os.CreateObject<TranslationAssignment>();
                    assignments[i].TranslationJob = job;
                    assignments[i].Contractor = jana;
                    assignments[i].Currency = eur;
                    assignments[i].Status = ProjectAssignmentStatus.Sent;
                }
                os.CommitChanges();
                jobId = job.Id;
                // The keys are given on commit.
                return assignments.Select(x => x.Id).ToArray();
            }
        }

        [Fact]
        public void DeliveringAllAssignmentsOfAJobOffersToFinishTheJob()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid jobId;
                Guid[] ids = JobWithAssignments(app, out jobId);

                Window list = DocumentsTestData.ListWith<TranslationAssignment>(app, ids);
                // The question whether to mark the job finished is answered Yes.
                app.Execute(list, "AssignmentChangeStatusAction", "Delivered");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationAssignment)))
                {
                    // Both assignments were selected, so all of the job's assignments are
                    // Delivered, and the job is then expected to be Finished.
                    Assert.All(ids, x => Assert.Equal(ProjectAssignmentStatus.Delivered, os.GetObjectByKey<TranslationAssignment>(x).Status));
                    Assert.Equal(ProjectStatus.Finished, os.GetObjectByKey<TranslationJob>(jobId).Status);
                }
            }
        }

        [Fact]
        public void DeliveringAMasterAssignmentSendsItsDependentThatHasNoAutomationRule()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid jobId;
                Guid[] ids = JobWithAssignments(app, out jobId);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationAssignment)))
                {
                    TranslationAssignment dependent = os.GetObjectByKey<TranslationAssignment>(ids[1]);
                    // The second assignment is put in Ready and given the first as its master.
                    // Committing here stores the link before the master's detail view opens.
                    dependent.Status = ProjectAssignmentStatus.Ready;
                    dependent.AssignmentsMasterCollection.Add(os.GetObjectByKey<TranslationAssignment>(ids[0]));
                    os.CommitChanges();
                }

                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationAssignment)).GetObjectByKey<TranslationAssignment>(ids[0]));
                ((TranslationAssignment)detail.View.CurrentObject).Status = ProjectAssignmentStatus.Delivered;
                app.Execute(detail, "Save");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationAssignment)))
                {
                    // The dependent, left in Ready, is expected to have moved to Sent once its
                    // master was delivered.
                    Assert.Equal(ProjectAssignmentStatus.Sent, os.GetObjectByKey<TranslationAssignment>(ids[1]).Status);
                }
            }
        }

        [Fact]
        public void RegisterInvoiceMakesASupplierInvoiceWithALinePerAssignment()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid jobId;
                Guid[] ids = JobWithAssignments(app, out jobId);

                Window list = DocumentsTestData.ListWith<TranslationAssignment>(app, ids);
                // Execute returns the window the action shows; here that is the detail view of the
                // new supplier invoice.
                Window shown = app.Execute(list, "AssignmentRegisterInvoiceAction");
                InvoiceIn invoice = Assert.IsType<InvoiceIn>(shown.View.CurrentObject);
                // A number is filled in before saving. Closing the window afterwards leaves only
                // the committed invoice to check.
                invoice.Number = "J-17";
                app.Execute(shown, "Save");
                shown.Close();

                using (IObjectSpace os = app.CreateObjectSpace(typeof(InvoiceIn)))
                {
                    InvoiceIn stored = os.GetObjects<InvoiceIn>().Single();
                    Assert.Equal("Jana", stored.Contractor.Name);
                    // Sorting both sides makes the comparison independent of line order. Each
                    // assignment must appear in exactly one invoice line.
                    Assert.Equal(ids.OrderBy(x => x), stored.InvoiceInDetailCollection.Select(x => x.TranslationAssignment.Id).OrderBy(x => x));
                    // Registering the invoice also marks each assignment as Invoiced.
                    Assert.All(ids, x => Assert.Equal(ProjectAssignmentStatusPayment.Invoiced, os.GetObjectByKey<TranslationAssignment>(x).StatusPayment));
                }
            }
        }

        [Fact]
        public void CreatePaymentFromSupplierInvoicesPaysWhatEachIsDue()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // Two supplier invoices of one contractor, due 100 and 200.
                Guid[] ids = DocumentsTestData.SupplierInvoices(app, 100, 200);

                Window list = DocumentsTestData.ListWith<InvoiceIn>(app, ids);
                Window shown = app.Execute(list, "InvoiceInCreatePaymentAction");

                PaymentOut payment = Assert.IsType<PaymentOut>(shown.View.CurrentObject);
                Assert.Equal("Jana", payment.Contractor.Name);
                // Each invoice gets a payment line equal to what it is due. The total is therefore
                // 100 + 200 = 300, with nothing left undistributed.
                Assert.Equal(new[] { 100m, 200m }, payment.PaymentOutDetailCollection.Select(x => x.Amount).OrderBy(x => x));
                Assert.Equal(300m, payment.Amount);
                Assert.Equal(0m, payment.AmountUndistributed);
            }
        }

        [Fact]
        public void CreatePaymentFromInvoicesPaysWhatEachIsDue()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // Customer invoices due 100 and 250. A payment over both comes to 100 + 250 = 350.
                Guid[] ids = DocumentsTestData.Invoices(app, 100, 250);

                Window list = DocumentsTestData.ListWith<Invoice>(app, ids);
                Window shown = app.Execute(list, "InvoiceCreatePayment");

                Payment payment = Assert.IsType<Payment>(shown.View.CurrentObject);
                Assert.Equal("Acme", payment.Customer.Name);
                Assert.Equal(new[] { 100m, 250m }, payment.PaymentDetailCollection.Select(x => x.Amount).OrderBy(x => x));
                Assert.Equal(350m, payment.Amount);
            }
        }

        [Fact]
        public void CreateCreditNoteOpensACreditNoteOfTheInvoicesCustomer()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = DocumentsTestData.Invoices(app, 100);

                Window list = DocumentsTestData.ListWith<Invoice>(app, ids);
                // The action opens a credit note for the single selected invoice.
                Window shown = app.Execute(list, "InvoiceCreateCreditNoteAction");

                CreditNote note = Assert.IsType<CreditNote>(shown.View.CurrentObject);
                // The credit note points at the selected invoice and takes over its customer.
                Assert.Equal(ids[0], note.Invoice.Id);
                Assert.Equal("Acme", note.Customer.Name);
            }
        }

        [Fact]
        public void BatchChangeOfExpensesSetsTheTickedFieldsOnly()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = new Guid[3];
                // Three expenses with the same notes and amount. Only the first two are selected
                // below, so the third shows what an unselected record keeps.
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Expense)))
                {
                    for (int i = 0; i < 3; i++)
                    {
                        Expense expense = os.CreateObject<Expense>();
                        expense.Notes = "Old";
                        expense.Amount = 10;
                        ids[i] = expense.Id;
                    }
                    os.CommitChanges();
                }

                Window list = DocumentsTestData.ListWith<Expense>(app, ids[0], ids[1]);
                Window popup = app.Execute(list, "ExpenseBatchChange");
                var parameters = (BatchChangeParametersExpense)popup.View.CurrentObject;
                // Only fields whose Active flag is ticked are applied. The payee is ticked and the
                // notes are not, so the notes value set here must not reach the expenses.
                parameters.PayeeActive = true;
                parameters.Payee = "Printer Ltd";
                parameters.Notes = "not ticked";
                app.Accept();

                using (IObjectSpace os = app.CreateObjectSpace(typeof(Expense)))
                {
                    // The two selected expenses get the payee, and the third keeps a null payee.
                    Assert.Equal(new[] { "Printer Ltd", "Printer Ltd", null }, ids.Select(x => os.GetObjectByKey<Expense>(x).Payee));
                    Assert.All(ids, x => Assert.Equal("Old", os.GetObjectByKey<Expense>(x).Notes));
                }
            }
        }

        [Fact]
        public void LoadDefaultChecklistCopiesItsItemsIntoTheJob()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid jobId, checklistId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    jobId = DocumentsTestData.Job(os, DocumentsTestData.Customer(os, "Acme")).Id;
                    Checklist checklist = os.CreateObject<Checklist>();
                    checklist.Name = "Delivery";
                    foreach (string contents in new[] { "Spell check", "QA report" })
                    {
                        ChecklistItem item = os.CreateObject<ChecklistItem>();
                        item.Checklist = checklist;
                        item.Contents = contents;
                    }
                    os.CommitChanges();
                    checklistId = checklist.Id;
                }

                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationJob)).GetObjectByKey<TranslationJob>(jobId));
                // The checklist action belongs to the nested list of the job's checklist items. It
                // therefore runs in that editor's frame, not in the detail window's.
                var items = (ListPropertyEditor)((DetailView)detail.View).FindItem("ChecklistItemCollection");
                Window popup = app.Execute(items.Frame, "DocumentChecklistLoad");
                // The checklist is picked from the popup's own object space. The popup is then
                // accepted and the job saved, so the copied items are stored.
                app.Select(popup, popup.View.ObjectSpace.GetObjectByKey<Checklist>(checklistId));
                app.Accept();
                app.Execute(detail, "Save");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    TranslationJob job = os.GetObjectByKey<TranslationJob>(jobId);
                    // Both items of the chosen checklist are copied into the job, each one
                    // unticked.
                    Assert.Equal(new[] { "QA report", "Spell check" }, job.ChecklistItemCollection.Select(x => x.Contents).OrderBy(x => x));
                    Assert.All(job.ChecklistItemCollection, x => Assert.False(x.Completed));
                }
            }
        }

        [Fact]
        public void ChangeStatusSetsTheStatusOfEverySelectedInvoice()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = DocumentsTestData.Invoices(app, 100, 250, 40);

                // Three invoices exist, but only the first two are selected.
                Window list = DocumentsTestData.ListWith<Invoice>(app, ids[0], ids[1]);
                app.Execute(list, "InvoiceChangeStatusAction", "Sent");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(Invoice)))
                {
                    Assert.Equal(InvoiceStatus.Sent, os.GetObjectByKey<Invoice>(ids[0]).Status);
                    Assert.Equal(InvoiceStatus.Sent, os.GetObjectByKey<Invoice>(ids[1]).Status);
                    // The unselected invoice keeps its status.
                    Assert.NotEqual(InvoiceStatus.Sent, os.GetObjectByKey<Invoice>(ids[2]).Status);
                }
            }
        }
    }
}
