/*
 * Assignment jobs run from the assignment list and from an assignment's detail view as the user
 * runs them: a supplier invoice with its outgoing payment ("Create payment"), the checks before it,
 * group and per-assignment messages to contractors (drafts), the nested task, candidate, master and
 * payables grids (re-detect prices, re-load job tasks, add candidates, availability requests, assign,
 * estimate, link master assignments, fill the payables table).
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Documents
{
    /// <summary>
    /// The tests build assignments with Assignments and open either the assignment list holding
    /// their keys or one assignment's detail view. They run actions in that window or in a nested
    /// grid's frame. Stored values are read after Save through fresh object spaces.
    /// </summary>
    public class AssignmentJobsTests
    {
        /// <summary>A job with one task (Translation, 1000 x 0.1), two assignments of the contractors (one each, or both of the first), with one task row each.</summary>
        private static Guid[] Assignments(HeadlessApp app, params string[] contractors)
        {
            // One job, work type, unit and currency are made for all assignments. The assignment
            // at index i gets one task row of 100 × (i + 1) units at 0.5, so two assignments carry
            // 50 and 100.
            using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationAssignment)))
            {
                WorkingType translation = DocumentsTestData.WorkType(os, "Translation");
                Unit words = os.CreateObject<Unit>();
                words.Name = "Words";
                TranslationJob job = DocumentsTestData.Job(os, DocumentsTestData.Customer(os, "Acme"), translation, 1000, 0.1m);
                job.LanguageCombination = DocumentsTestData.Pair(os, DocumentsTestData.Language(os, "EN"), DocumentsTestData.Language(os, "DE"));
                Currency eur = os.CreateObject<Currency>();
                eur.Name = "EUR";
                var ids = new Guid[contractors.Length];
                for (int i = 0; i < contractors.Length; i++)
                {
                    // A contractor of the same name is reused, so passing a name twice gives two
                    // assignments of one contractor. The lookup finds it because the loop commits
                    // on each pass.
                    Contractor contractor = os.GetObjects<Contractor>().FirstOrDefault(x => x.Name == contractors[i]) ?? os.CreateObject<Contractor>();
                    contractor.Name = contractors[i];
                    // The address is the lower-case name at example.org, the form the message
                    // tests expect among the recipients.
                    contractor.Email = contractors[i].ToLowerInvariant() + "@example.org";
                    TranslationAssignment assignment = os.CreateObject<TranslationAssignment>();
                    assignment.TranslationJob = job;
                    assignment.Contractor = contractor;
                    assignment.Currency = eur;
                    assignment.Status = ProjectAssignmentStatus.Sent;
                    TranslationAssignmentDetail row = os.CreateObject<TranslationAssignmentDetail>();
                    row.TranslationAssignment = assignment;
                    row.WorkingType = translation;
                    row.Unit = words;
                    row.Quantity = 100 * (i + 1);
                    row.Rate = 0.5m;
                    // Committing inside the loop keeps the contractor stored for the next lookup
                    // and gives the assignment the key read on the next line.
                    os.CommitChanges();
                    ids[i] = assignment.Id;
                }
                return ids;
            }
        }

        private static T Stored<T>(HeadlessApp app, Guid id)
        {
            // Each call opens a new object space, so it returns the committed record, not the
            // object a detail view is editing.
            return app.CreateObjectSpace(typeof(T)).GetObjectByKey<T>(id);
        }

        [Fact]
        public void CreatePaymentMakesASupplierInvoiceAndItsOutgoingPayment()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // Two assignments of the same contractor, totalling 100 × 0.5 + 200 × 0.5 = 150.
                Guid[] ids = Assignments(app, "Jana", "Jana");

                Window list = DocumentsTestData.ListWith<TranslationAssignment>(app, ids);
                // The action first asks for a string in a popup, which becomes the supplier
                // invoice's number. Accepting it shows the outgoing payment as the next popup.
                Window popup = app.Execute(list, "AssignmentCreatePaymentAction");
                ((DialogOneString)popup.View.CurrentObject).StringValue = "J-5";
                app.Accept();
                Window shown = app.Popup;
                PaymentOut payment = Assert.IsType<PaymentOut>(shown.View.CurrentObject);
                // Saving the payment commits the supplier invoice too, and both assignments end up
                // Paid.
                app.Execute(shown, "Save");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(PaymentOut)))
                {
                    PaymentOut stored = os.GetObjects<PaymentOut>().Single();
                    Assert.Equal(150m, stored.Amount);
                    InvoiceIn invoice = os.GetObjects<InvoiceIn>().Single();
                    Assert.Equal("J-5", invoice.Number);
                    Assert.Equal(2, invoice.InvoiceInDetailCollection.Count);
                    Assert.All(ids, x => Assert.Equal(ProjectAssignmentStatusPayment.Paid, os.GetObjectByKey<TranslationAssignment>(x).StatusPayment));
                }
            }
        }

        [Fact]
        public void RegisterInvoiceRefusesAssignmentsOfTwoContractors()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = Assignments(app, "Jana", "Petr");

                Window list = DocumentsTestData.ListWith<TranslationAssignment>(app, ids);
                Window shown = app.Execute(list, "AssignmentRegisterInvoiceAction");

                // Execute returns the list itself, because no view is shown when the assignments
                // belong to different contractors.
                Assert.Same(list, shown);
                // The localized text of the refusal is looked up by its key, so the check does not
                // depend on the interface language.
                Assert.Contains(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages\\Assignment", "CreateInvoiceCheckContractor"), app.Messages);
                Assert.Empty(app.CreateObjectSpace(typeof(InvoiceIn)).GetObjects<InvoiceIn>());
            }
        }

        /// <summary>
        /// Stores the one message template the message tests pick. Its text carries an
        /// {AdditionalText} placeholder.
        /// </summary>
        private static void Template(HeadlessApp app)
        {
            using (IObjectSpace os = app.CreateObjectSpace(typeof(MessageTemplate)))
            {
                MessageTemplate template = os.CreateObject<MessageTemplate>();
                template.Name = "Confirm";
                template.Subject = "Please confirm";
                template.Text = "Hello, {AdditionalText}";
                os.CommitChanges();
            }
        }

        /// <summary>
        /// Must run right after an action that shows the template list as the current popup. It
        /// selects the template by name and accepts.
        /// </summary>
        private static void ChooseTemplate(HeadlessApp app)
        {
            Window templates = app.Popup;
            app.Select(templates, templates.View.ObjectSpace.GetObjects<MessageTemplate>().Single(x => x.Name == "Confirm"));
            app.Accept();
        }

        [Fact]
        public void GroupMessageToContractorsIsOneDraftBlindCopiedToAll()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = Assignments(app, "Jana", "Petr");
                Template(app);

                Window list = DocumentsTestData.ListWith<TranslationAssignment>(app, ids);
                // The group variant makes a single message for the contractors of all selected
                // assignments.
                app.Execute(list, "AssignmentCreateMessageToContractorAction", "group");
                // The job has no files, so no file selector is shown.
                ChooseTemplate(app);

                MailSenderMessage message = app.CreateObjectSpace(typeof(MailSenderMessage)).GetObjects<MailSenderMessage>().Single();
                Assert.Equal("Please confirm", message.Subject);
                // One recipient row carries every contractor in BCC, with the addresses joined by
                // a comma and a space.
                Assert.Equal("jana@example.org, petr@example.org", message.MailMessageRecipientCollection.Single().BCC);
                // The text holds an HTML table, and the message is left unsent as a draft.
                Assert.Contains("<table", message.Text);
                Assert.False(message.Sent);
            }
        }

        [Fact]
        public void ConfirmationMessagesAreOneDraftPerAssignment()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = Assignments(app, "Jana", "Petr");
                Template(app);

                Window list = DocumentsTestData.ListWith<TranslationAssignment>(app, ids);
                // The multiple variant makes one message per assignment, each addressed to that
                // assignment's contractor.
                app.Execute(list, "AssignmentCreateMessageToContractorAction", "multiple");
                ChooseTemplate(app);
                // The automatic file selection may follow the template, so it is accepted only
                // when it appears.
                if (app.Popup.View.CurrentObject is NorneVio.Module.BusinessObjects.NonPersistent.NPMailSenderFileSelectionAuto)
                    app.Accept();

                var messages = app.CreateObjectSpace(typeof(MailSenderMessage)).GetObjects<MailSenderMessage>().ToList();
                Assert.Equal(new[] { "jana@example.org", "petr@example.org" }, messages.Select(x => x.MailMessageRecipientCollection.Single().Email).OrderBy(x => x));
                Assert.All(messages, x => Assert.Equal("Please confirm", x.Subject));
            }
        }

        [Fact]
        public void AvailabilityMessagesGoToEachAssignmentsCandidatesAndNameThoseWithout()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // Three assignments, one per contractor, all stored before the candidates are
                // made.
                Guid[] ids = Assignments(app, "Jana", "Petr", "Olga");
                Template(app);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationAssignmentPick)))
                {
                    // Olga's assignment has no candidates.
                    foreach (Guid id in ids.Take(2))
                    {
                        TranslationAssignment assignment = os.GetObjectByKey<TranslationAssignment>(id);
                        // Each of the first two assignments gets every other contractor as a
                        // candidate, which makes two picks each.
                        foreach (Contractor candidate in os.GetObjects<Contractor>().Where(x => x.Id != assignment.Contractor.Id))
                        {
                            TranslationAssignmentPick pick = os.CreateObject<TranslationAssignmentPick>();
                            pick.TranslationAssignment = assignment;
                            pick.Contractor = candidate;
                        }
                    }
                    os.CommitChanges();
                }

                Window list = DocumentsTestData.ListWith<TranslationAssignment>(app, ids);
                app.Execute(list, "AssignmentCreateMessageToContractorAction", "availability");
                ChooseTemplate(app);
                app.Accept(); // the automatic file selection of the job

                var messages = app.CreateObjectSpace(typeof(MailSenderMessage)).GetObjects<MailSenderMessage>().ToList();
                // There is one message per assignment with candidates, each addressed to its two
                // candidates. The third assignment has none and gets no message.
                Assert.Equal(2, messages.Count);
                Assert.All(messages, x => Assert.Equal(2, x.MailMessageRecipientCollection.Count));
                Assert.All(app.CreateObjectSpace(typeof(TranslationAssignmentPick)).GetObjects<TranslationAssignmentPick>(), x => Assert.Equal(ProjectAssignmentPickupStatus.Offered, x.Status));
                // A message containing the localized OfferFail text reports the assignment that
                // had no candidates.
                Assert.Contains(app.Messages, x => x.Contains(DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages\\Assignment", "OfferFail")));
            }
        }

        /// <summary>
        /// Returns the nested list editor of a collection in the detail view. Its Frame is where
        /// that grid's actions run.
        /// </summary>
        private static ListPropertyEditor Nested(Window detail, string collection)
        {
            return (ListPropertyEditor)((DetailView)detail.View).FindItem(collection);
        }

        [Fact]
        public void RedetectPricesTakesTheContractorsDefaultRate()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = Assignments(app, "Jana");
                using (IObjectSpace os = app.CreateObjectSpace(typeof(ContractorDefaultPrice)))
                {
                    TranslationAssignment assignment = os.GetObjectByKey<TranslationAssignment>(ids[0]);
                    ContractorDefaultPrice price = os.CreateObject<ContractorDefaultPrice>();
                    price.Contractor = assignment.Contractor;
                    price.WorkType = assignment.TranslationAssignmentDetailCollection.Single().WorkingType;
                    price.Currency = assignment.Currency;
                    // The price is dated a year back so that it is active today. It is for the
                    // same contractor, work type and currency as the task row.
                    price.DateActive = DateTime.Today.AddYears(-1);
                    price.RateValue = 0.07m;
                    os.CommitChanges();
                }

                Window detail = app.ShowDetail(Stored<TranslationAssignment>(app, ids[0]));
                app.Execute(Nested(detail, "TranslationAssignmentDetailCollection").Frame, "TranslationAssignmentRedetectPrices");
                app.Execute(detail, "Save");

                // The row's rate moves from 0.5 to the contractor's default of 0.07.
                Assert.Equal(0.07m, Stored<TranslationAssignment>(app, ids[0]).TranslationAssignmentDetailCollection.Single().Rate);
            }
        }

        [Fact]
        public void ReloadJobTasksReplacesTheTaskRowsWithTheJobsUnassignedTasks()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = Assignments(app, "Jana");

                Window detail = app.ShowDetail(Stored<TranslationAssignment>(app, ids[0]));
                // Reloading replaces the row of 100 units with the job's task, which is linked to
                // a job row and has a quantity of 1000.
                app.Execute(Nested(detail, "TranslationAssignmentDetailCollection").Frame, "AssignmentReloadJobDataAction");
                app.Execute(detail, "Save");

                TranslationAssignmentDetail row = Stored<TranslationAssignment>(app, ids[0]).TranslationAssignmentDetailCollection.Single();
                Assert.NotNull(row.TranslationJobDetail);
                Assert.Equal(1000m, row.Quantity);
            }
        }

        [Fact]
        public void CandidatesAreAddedOfferedAndOneIsAssigned()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = Assignments(app, "Jana");
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Contractor)))
                {
                    foreach (string name in new[] { "Olga", "Piet" })
                    {
                        Contractor contractor = os.CreateObject<Contractor>();
                        contractor.Name = name;
                        contractor.Email = name.ToLowerInvariant() + "@example.org";
                        // The candidates popup offers contractors working in the job's language pair.
                        ContractorLanguage language = os.CreateObject<ContractorLanguage>();
                        language.Contractor = contractor;
                        // The contractor language record takes the job's language pair itself.
                        language.Language = os.GetObjectByKey<TranslationAssignment>(ids[0]).TranslationJob.LanguageCombination;
                        if (name == "Olga")
                        {
                            // Only the first new contractor gets a default rate, 0.4 for the
                            // task's work type. No currency is set on it.
                            ContractorDefaultPrice price = os.CreateObject<ContractorDefaultPrice>();
                            price.Contractor = contractor;
                            price.WorkType = os.GetObjectByKey<TranslationAssignment>(ids[0]).TranslationAssignmentDetailCollection.Single().WorkingType;
                            price.DateActive = DateTime.Today.AddYears(-1);
                            price.RateValue = 0.4m;
                        }
                    }
                    os.CommitChanges();
                }

                Window detail = app.ShowDetail(Stored<TranslationAssignment>(app, ids[0]));
                Frame picks = Nested(detail, "TranslationAssignmentPickCollection").Frame;
                Window popup = app.Execute(picks, "AssignmentAddCandidateAction");
                // Every contractor except the assignment's own is added as a candidate.
                app.Select(popup, popup.View.ObjectSpace.GetObjects<Contractor>().Where(x => x.Name != "Jana").ToArray());
                app.Accept();

                var assignment = (TranslationAssignment)detail.View.CurrentObject;
                Assert.Equal(new[] { "Olga", "Piet" }, assignment.TranslationAssignmentPickCollection.Select(x => x.Contractor.Name).OrderBy(x => x));
                // New candidates start as Possible.
                Assert.All(assignment.TranslationAssignmentPickCollection, x => Assert.Equal(ProjectAssignmentPickupStatus.Possible, x.Status));

                // The nested grid shows picks linked by code only after a reload (shell request).
                ((ListView)picks.View).CollectionSource.Reload();
                // All picks are selected, so the availability request goes to both candidates.
                app.Select(picks, assignment.TranslationAssignmentPickCollection.Cast<object>().ToArray());
                // The assignment has no files, so no file selector is shown.
                app.Execute(picks, "AssignmentSendAvailabilityRequestAction");
                Assert.All(assignment.TranslationAssignmentPickCollection, x => Assert.Equal(ProjectAssignmentPickupStatus.Offered, x.Status));

                // Piet has no rates: his estimate stays 0.
                app.Execute(picks, "AssignmentPickCalculateEstimateAction");
                // The estimate is the rate times the task quantity: 0.4 × 100 = 40.
                Assert.Equal(40m, assignment.TranslationAssignmentPickCollection.Single(x => x.Contractor.Name == "Olga").EstimatedAmount);
                Assert.Equal(0m, assignment.TranslationAssignmentPickCollection.Single(x => x.Contractor.Name == "Piet").EstimatedAmount);

                TranslationAssignmentPick piet = assignment.TranslationAssignmentPickCollection.Single(x => x.Contractor.Name == "Piet");
                app.Select(picks, piet);
                // Applying the pick replaces the assignment's contractor and marks the pick
                // Assigned. Saving stores both changes.
                app.Execute(picks, "AssignmentApplyContractor");
                app.Execute(detail, "Save");

                TranslationAssignment stored = Stored<TranslationAssignment>(app, ids[0]);
                Assert.Equal("Piet", stored.Contractor.Name);
                Assert.Equal(ProjectAssignmentPickupStatus.Assigned, stored.TranslationAssignmentPickCollection.Single(x => x.Contractor.Name == "Piet").Status);
                // Two candidates were offered, and two messages are stored in the end.
                Assert.Equal(2, app.CreateObjectSpace(typeof(MailSenderMessage)).GetObjects<MailSenderMessage>().Count);
            }
        }

        [Fact]
        public void AddLinksTheChosenAssignmentsAsMasters()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = Assignments(app, "Jana", "Petr", "Olga");

                Window detail = app.ShowDetail(Stored<TranslationAssignment>(app, ids[0]));
                Window popup = app.Execute(Nested(detail, "AssignmentsMasterCollection").Frame, "TranslationAssignmentAddChildrenAction");
                // The job holds three assignments and the popup lists two, expected to be the ones
                // other than the assignment that is open.
                Assert.Equal(2, ((ListView)popup.View).CollectionSource.List.Count);
                // The two other assignments are taken from the popup's object space and linked as
                // masters.
                app.Select(popup, ids.Skip(1).Select(x => popup.View.ObjectSpace.GetObjectByKey<TranslationAssignment>(x)).ToArray());
                app.Accept();
                app.Execute(detail, "Save");

                Assert.Equal(new[] { "Olga", "Petr" }, Stored<TranslationAssignment>(app, ids[0]).AssignmentsMasterCollection.Select(x => x.Contractor.Name).OrderBy(x => x));
            }
        }

        [Fact]
        public void FillTableSumsTheTaskRowsIntoPayables()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = Assignments(app, "Jana");
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationAssignment)))
                {
                    TranslationAssignment assignment = os.GetObjectByKey<TranslationAssignment>(ids[0]);
                    // A second task row of 300 units with the same work type, unit and rate.
                    TranslationAssignmentDetail row = os.CreateObject<TranslationAssignmentDetail>();
                    row.TranslationAssignment = assignment;
                    row.WorkingType = assignment.TranslationAssignmentDetailCollection.First().WorkingType;
                    row.Unit = assignment.TranslationAssignmentDetailCollection.First().Unit;
                    row.Quantity = 300;
                    row.Rate = 0.5m;
                    os.CommitChanges();
                }

                Window detail = app.ShowDetail(Stored<TranslationAssignment>(app, ids[0]));
                app.Execute(Nested(detail, "TranslationAssignmentPayableCollection").Frame, "TranslationAssignmentPayablebFillTableAction");
                app.Execute(detail, "Save");

                TranslationAssignmentPayable payable = Stored<TranslationAssignment>(app, ids[0]).TranslationAssignmentPayableCollection.Single();
                // The rows end up in one payable: 100 + 300 = 400 units, and 400 × 0.5 = 200.
                Assert.Equal(400m, payable.Quantity);
                Assert.Equal(200m, payable.Amount);
                Assert.Equal(0.5m, payable.Rate);
            }
        }

        [Fact]
        public void FillTableAgainKeepsThePayablesAtTheTaskTotals()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = Assignments(app, "Jana");

                Window detail = app.ShowDetail(Stored<TranslationAssignment>(app, ids[0]));
                Frame payables = Nested(detail, "TranslationAssignmentPayableCollection").Frame;
                app.Execute(payables, "TranslationAssignmentPayablebFillTableAction");
                // Filling twice must rebuild the table, not add to it. The result is one payable
                // of 100 units at 100 × 0.5 = 50, not 200 units and 100.
                app.Execute(payables, "TranslationAssignmentPayablebFillTableAction");
                app.Execute(detail, "Save");

                TranslationAssignmentPayable payable = Stored<TranslationAssignment>(app, ids[0]).TranslationAssignmentPayableCollection.Single();
                Assert.Equal(100m, payable.Quantity);
                Assert.Equal(50m, payable.Amount);
            }
        }

        [Fact]
        public void FillTableGivesTheAssignmentTheTotalOfItsPayables()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // The detail view's current object is used directly, so the checks see values that
                // have not been saved.
                Window detail = app.ShowDetail(Stored<TranslationAssignment>(app, Assignments(app, "Jana")[0]));
                var assignment = (TranslationAssignment)detail.View.CurrentObject;
                TranslationAssignmentDetail task = assignment.TranslationAssignmentDetailCollection.Single();
                Frame payables = Nested(detail, "TranslationAssignmentPayableCollection").Frame;
                // Filled while the task had no price, then priced: the payables (still 0) give the total until filled again.
                task.Rate = 0;
                app.Execute(payables, "TranslationAssignmentPayablebFillTableAction");
                task.Rate = 0.5m;
                Assert.Equal(0m, assignment.Amount);
                app.Execute(payables, "TranslationAssignmentPayablebFillTableAction");

                Assert.Equal(50m, assignment.TranslationAssignmentPayableCollection.Single().Amount);
                // Filling again prices the payable at 100 × 0.5 = 50, and the assignment takes
                // that total.
                Assert.Equal(50m, assignment.Amount);
            }
        }
    }
}
