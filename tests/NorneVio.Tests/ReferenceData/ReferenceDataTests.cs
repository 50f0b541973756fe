/*
 * Reference data lists: replacing every link to an entry by another entry, the work-field
 * categories, read-only lookup lists, a list's saved focused row, cloning a record, and records in
 * use that can be edited but not deleted.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.ReferenceData
{
    /// <summary>
    /// The data is set up in separate object spaces and committed, then driven through the list
    /// actions, and read back in fresh spaces.
    /// </summary>
    public class ReferenceDataTests
    {
        [Fact]
        public void ReplaceLinksMovesEveryReferenceToTheChosenEntry()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid typo, english, pairId, nativeId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Language)))
                {
                    // The misspelled language is referenced twice: as the source of an
                    // English-German pair and as Anna's native language. The replacement count
                    // should therefore be 2.
                    Language wrong = CustomerContractorTests.Lang(os, "Englsh");
                    Language right = CustomerContractorTests.Lang(os, "English");
                    LanguageCombination pair = CustomerContractorTests.Pair(os, wrong, CustomerContractorTests.Lang(os, "German"));
                    Contractor anna = CustomerContractorTests.Vendor(os, "Anna", "anna@example.com");
                    anna.NativeLanguage = wrong;
                    os.CommitChanges();
                    typo = wrong.Id; english = right.Id; pairId = pair.Id; nativeId = anna.Id;
                }

                Window list = app.ShowList<Language>();
                // The entry selected in the list is the one whose links are moved; the entry
                // chosen in the popup becomes their new target.
                app.Select(list, list.View.ObjectSpace.GetObjectByKey<Language>(typo));
                Window popup = app.Execute(list, "ReferenceDataReplaceLink");
                app.Select(popup, popup.View.ObjectSpace.GetObjectByKey<Language>(english));
                app.Accept();

                using (IObjectSpace os = app.CreateObjectSpace(typeof(Language)))
                {
                    Assert.Equal(english, os.GetObjectByKey<LanguageCombination>(pairId).LanguageSource.Id);
                    Assert.Equal(english, os.GetObjectByKey<Contractor>(nativeId).NativeLanguage.Id);
                }
                // The count in the message matches the two references set up above.
                Assert.Contains("Operation completed. Number of replacements: 2", app.Messages);
            }
        }

        [Fact]
        public void WorkFieldListOpensItsCategories()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window list = app.ShowList<WorkingField>();
                Window categories = app.Execute(list, "WorkFieldViewCategoriesAction");
                Assert.Equal(typeof(WorkingFieldCategory), categories.View.ObjectTypeInfo.Type);
                // The categories open as a root view of their own, not as a view nested in the
                // work-field list.
                Assert.True(categories.View.IsRoot);
            }
        }

        [Fact]
        public void ListsShownForALookupAreReadOnly()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                IObjectSpace os = app.CreateObjectSpace(typeof(Currency));
                // The same Currency list is built inside a lookup window, where editing is
                // expected to be off; shown normally, it stays editable.
                Window lookup = app.CreateWindow(TemplateContext.LookupWindow, null, false);
                lookup.SetView(app.CreateListView(os, typeof(Currency), false));
                Assert.False(((ListView)lookup.View).Editor.AllowEdit);

                Window list = app.ShowList<Currency>();
                Assert.True(((ListView)list.View).Editor.AllowEdit);
            }
        }

        [Fact]
        public void AListThatSavesItsStateFocusesTheSameRowWhenOpenedAgain()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                ((NorneVio.Module.ModelExtenders.IModelExtenderListState)app.Model.Views["Language_ListView"]).SaveListState = true;
                Window list = app.ShowList<Language>();
                list.View.CreateControls();
                // The test creates no languages, so it relies on the database starting with at
                // least two; List[1] is the second row.
                app.Select(list, ((ListView)list.View).CollectionSource.List[1]);
                // Closing the list is the point at which its state, including the focused row, is
                // expected to be saved.
                list.Close();

                list = app.ShowList<Language>();
                list.View.CreateControls();
                var grid = (DevExpress.ExpressApp.Win.Editors.GridListEditor)((ListView)list.View).Editor;
                // The grid is created as it would be on screen before the focused row is checked.
                grid.Grid.CreateControl();               // the list as it comes on screen
                // The focused row handle should again be 1, the index selected before closing.
                Assert.Equal(1, grid.GridView.FocusedRowHandle);
            }
        }

        [Fact]
        public void ACloneOfAJobIsANewProcessingJob()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid id;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    TranslationJob job = os.CreateObject<TranslationJob>();
                    job.Customer = CustomerContractorTests.Make(os, "Acme", null);
                    job.ProjectName = "Manual";
                    // The job starts as OnHold with a project name, so the clone can be told apart
                    // by its status and its empty project name.
                    job.Status = ProjectStatus.OnHold;
                    os.CommitChanges();
                    id = job.Id;
                }

                Window list = app.ShowList<TranslationJob>();
                app.Select(list, list.View.ObjectSpace.GetObjectByKey<TranslationJob>(id));
                Window shown = app.Execute(list, "CloneObject");

                var clone = Assert.IsType<TranslationJob>(shown.View.CurrentObject);
                Assert.NotEqual(id, clone.Id);
                Assert.Equal("Acme", clone.Customer.Name);
                Assert.Null(clone.ProjectName);
                // The clone is expected to keep the customer, drop the project name and start as
                // Processing.
                Assert.Equal(ProjectStatus.Processing, clone.Status);
                shown.View.ObjectSpace.CommitChanges();
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                    Assert.Equal(2, os.GetObjects<TranslationJob>().Count);
            }
        }

        [Fact]
        public void AChecklistSetAsADefaultCanStillBeEdited()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid id;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Checklist)))
                {
                    Checklist checklist = os.CreateObject<Checklist>();
                    checklist.Name = "Delivery";
                    // The database must hold at least one user. Making the checklist that user's
                    // default job checklist puts it in use.
                    os.GetObjects<NorneVio.Module.BusinessObjects.User>().First().DefaultChecklistJob = checklist;
                    os.CommitChanges();
                    id = checklist.Id;
                }

                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(Checklist)).GetObjectByKey<Checklist>(id));
                ((Checklist)detail.View.CurrentObject).Name = "Final delivery";
                // Saving through the Save action is expected to succeed even though the checklist
                // is in use.
                app.Execute(detail, "Save");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(Checklist)))
                    Assert.Equal("Final delivery", os.GetObjectByKey<Checklist>(id).Name);
            }
        }

        [Fact]
        public void RecordsInUseCanBeEditedButNotDeleted()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid methodId, ruleId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(PaymentMethod)))
                {
                    PaymentMethod method = os.CreateObject<PaymentMethod>();
                    method.Name = "Bank transfer";
                    Customer acme = CustomerContractorTests.Make(os, "Acme", null);
                    // The payment method is in use as Acme's default, and the rule is in use by a
                    // project; EditThenDelete then checks each type the same way.
                    acme.DefaultPaymentMethod = method;
                    AutomationRule rule = os.CreateObject<AutomationRule>();
                    rule.Name = "Deliveries";
                    TranslationProject project = os.CreateObject<TranslationProject>();
                    project.Customer = acme;
                    project.AutomationRule = rule;
                    os.CommitChanges();
                    methodId = method.Id;
                    ruleId = rule.Id;
                }

                EditThenDelete<PaymentMethod>(app, methodId, x => x.Archived = true);
                EditThenDelete<AutomationRule>(app, ruleId, x => x.MessageSubject = "Delivered");
                using (IObjectSpace os = app.CreateObjectSpace(typeof(PaymentMethod)))
                {
                    // These reads show the edits were saved before each Delete was refused.
                    Assert.True(os.GetObjectByKey<PaymentMethod>(methodId).Archived);
                    Assert.Equal("Delivered", os.GetObjectByKey<AutomationRule>(ruleId).MessageSubject);
                }
            }
        }

        /// <summary>Edits and saves the record in its detail view, then deletes it from its list, which is refused.</summary>
        static void EditThenDelete<T>(HeadlessApp app, Guid id, Action<T> edit)
        {
            // The detail view gets an object space of its own, and the detail is closed before the
            // list is opened on the same record.
            Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(T)).GetObjectByKey<T>(id));
            edit((T)detail.View.CurrentObject);
            app.Execute(detail, "Save");
            detail.Close();

            Window list = app.ShowList<T>();
            app.Select(list, list.View.ObjectSpace.GetObjectByKey<T>(id));
            // Delete must throw a ValidationException, which means the record is still there for
            // the checks that follow.
            Assert.Throws<DevExpress.Persistent.Validation.ValidationException>(() => app.Execute(list, "Delete"));
        }
    }
}
