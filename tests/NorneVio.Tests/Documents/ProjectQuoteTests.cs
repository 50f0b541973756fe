/*
 * Projects and quotes: "Create jobs" in a project's job list (TranslationJobListInProjectController)
 * makes the jobs of the target languages that have none; "Change status" on projects
 * (TranslationProjectController) is refused for the whole selection while a project to be finished
 * has an open checklist item; "Accept quote" (QuoteController) makes the
 * project and one job per language pair of the quote's items; "Decline quote" cancels the quote and
 * keeps the reason typed in its dialog as a message of the quote.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Documents
{
    /// <summary>
    /// Each test starts its own LocalDatabase and HeadlessApp, seeds data in one object space, runs
    /// an action through the app's frames, and then rereads the result through a new object space.
    /// The assertions therefore see what was committed, not objects held by the view.
    /// </summary>
    public class ProjectQuoteTests
    {
        [Fact]
        public void CreateJobsInAProjectMakesAJobForEachTargetLanguageWithoutOne()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // Only the Guid leaves the seeding block, because that object space is disposed at
                // its end and its objects are not used afterwards.
                Guid projectId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationProject)))
                {
                    Language en = DocumentsTestData.Language(os, "English");
                    Language de = DocumentsTestData.Language(os, "German");
                    Language fr = DocumentsTestData.Language(os, "French");
                    TranslationProject project = os.CreateObject<TranslationProject>();
                    project.ProjectName = "Manual";
                    project.Customer = DocumentsTestData.Customer(os, "Acme");
                    project.SourceLanguage = en;
                    project.TargetLanguageCollection.Add(de);
                    project.TargetLanguageCollection.Add(fr);
                    // Only German gets a job here, so French is the one target language without a
                    // job. The action must add a French job and leave German with one, which gives
                    // the two names asserted below.
                    TranslationJob german = DocumentsTestData.Job(os, project.Customer);
                    german.LanguageCombination = DocumentsTestData.Pair(os, en, de);
                    german.TranslationProjectBig = project;
                    os.CommitChanges();
                    projectId = project.Id;
                }

                // The detail is opened on an object from a fresh object space, as a user opening
                // the saved project would.
                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationProject)).GetObjectByKey<TranslationProject>(projectId));
                // The action belongs to the nested job list, so it is executed on the frame of
                // that list's property editor rather than on the detail view.
                var jobs = (ListPropertyEditor)((DetailView)detail.View).FindItem("TranslationJobCollection");
                app.Execute(jobs.Frame, "ProjectCreateJobsAction");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationProject)))
                {
                    TranslationProject project = os.GetObjectByKey<TranslationProject>(projectId);
                    // Both sides are sorted because the collection's order is not fixed. A second
                    // German job or a missing French one would change the sequence and fail the
                    // check.
                    Assert.Equal(new[] { "German", "French" }.OrderBy(x => x), project.TranslationJobCollection.Select(x => x.LanguageCombination.LanguageTarget.Name).OrderBy(x => x));
                    TranslationJob french = project.TranslationJobCollection.Single(x => x.LanguageCombination.LanguageTarget.Name == "French");
                    // The new job's customer and project name must come from the project, since
                    // only the project carried them when the action ran.
                    Assert.Equal("Acme", french.Customer.Name);
                    Assert.Equal("Manual", french.ProjectName);
                }
            }
        }

        [Fact]
        public void AcceptQuoteWithTwoLanguagePairsMakesAProjectWithAJobPerPair()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid quoteId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Quote)))
                {
                    Language en = DocumentsTestData.Language(os, "English");
                    WorkingType translation = DocumentsTestData.WorkType(os, "Translation");
                    Quote quote = os.CreateObject<Quote>();
                    quote.Customer = DocumentsTestData.Customer(os, "Acme");
                    quote.JobTitle = "Manual";
                    // Two items with the same source language and different targets give two
                    // language pairs, so two jobs are expected. Each item is 1000 at 0.1.
                    foreach (string target in new[] { "German", "French" })
                    {
                        QuoteItem item = os.CreateObject<QuoteItem>();
                        item.Quote = quote;
                        item.WorkType = translation;
                        item.Language = DocumentsTestData.Pair(os, en, DocumentsTestData.Language(os, target));
                        item.Quantity = 1000;
                        item.Price = 0.1m;
                    }
                    os.CommitChanges();
                    quoteId = quote.Id;
                }

                Window list = DocumentsTestData.ListWith<Quote>(app, quoteId);
                // Execute returns the window shown after the action, which here must display the
                // project it made.
                Window shown = app.Execute(list, "QuoteAcceptQuoteAction");

                TranslationProject project = Assert.IsType<TranslationProject>(shown.View.CurrentObject);
                Assert.Equal("Manual", project.ProjectName);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Quote)))
                {
                    Quote quote = os.GetObjectByKey<Quote>(quoteId);
                    Assert.Equal(QuoteStatus.Accepted, quote.Status);
                    // The project was read from the view's object space and the quote from a fresh
                    // one, so the two are compared by Id.
                    Assert.Equal(project.Id, quote.TranslationProject.Id);
                    var jobs = os.GetObjects<TranslationJob>().Where(x => x.Quote == quote).ToList();
                    Assert.Equal(new[] { "French", "German" }, jobs.Select(x => x.LanguageCombination.LanguageTarget.Name).OrderBy(x => x));
                    Assert.All(jobs, x => Assert.Equal(project.Id, x.TranslationProjectBig.Id));
                    // Each job must hold exactly one detail line, and that line must carry its
                    // item's quantity of 1000.
                    Assert.All(jobs, x => Assert.Equal(1000m, x.TranslationJobDetailCollection.Single().Quantity));
                }
            }
        }

        [Fact]
        public void DeclineQuoteCancelsItAndKeepsTheReasonAsAMessage()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid quoteId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Quote)))
                {
                    // Only a customer is set; declining needs no items.
                    Quote quote = os.CreateObject<Quote>();
                    quote.Customer = DocumentsTestData.Customer(os, "Acme");
                    os.CommitChanges();
                    quoteId = quote.Id;
                }

                Window list = DocumentsTestData.ListWith<Quote>(app, quoteId);
                // The window returned here is the dialog, whose current object is the one-string
                // parameter the reason is typed into. Accept then runs the decline with it.
                Window dialog = app.Execute(list, "QuoteDeclineQuoteAction");
                ((DialogOneString)dialog.View.CurrentObject).StringValue = "Too expensive";
                app.Accept();

                using (IObjectSpace os = app.CreateObjectSpace(typeof(Quote)))
                {
                    Quote quote = os.GetObjectByKey<Quote>(quoteId);
                    Assert.Equal(QuoteStatus.Cancelled, quote.Status);
                    // Single checks both the reason's text and that exactly one message was kept.
                    Assert.Equal("Too expensive", quote.QuoteMessageCollection.Single().Message);
                }
            }
        }

        /// <summary>Finished refuses the whole selection while one project has an open checklist item.</summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ChangeStatusFinishesTheSelectedProjectsUnlessAChecklistItemIsOpen(bool openItem)
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid[] ids = new Guid[2];
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationProject)))
                {
                    for (int i = 0; i < 2; i++)
                    {
                        TranslationProject project = os.CreateObject<TranslationProject>();
                        project.ProjectName = "Project " + i;
                        project.Status = ProjectBigStatus.InWork;
                        // The Ids are read before commit. The checklist item below finds the
                        // second project by key in the same object space before anything is saved.
                        ids[i] = project.Id;
                    }
                    // Only the second project gets the open item. If the first project stays
                    // InWork too, the refusal covered the whole selection.
                    if (openItem)
                    {
                        DocumentChecklistItem item = os.CreateObject<DocumentChecklistItem>();
                        item.Contents = "QA report";
                        item.Priority = ChecklistPriority.High;
                        item.TranslationProject = os.GetObjectByKey<TranslationProject>(ids[1]);
                    }
                    os.CommitChanges();
                }

                Window list = DocumentsTestData.ListWith<TranslationProject>(app, ids);
                // The third argument picks the target status by the caption "Finished".
                app.Execute(list, "ProjectChangeStatus", "Finished");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationProject)))
                {
                    // Both projects must end in the same status: both InWork when refused, both
                    // Finished otherwise. A mixed result fails Assert.All.
                    ProjectBigStatus expected = openItem ? ProjectBigStatus.InWork : ProjectBigStatus.Finished;
                    Assert.All(ids, x => Assert.Equal(expected, os.GetObjectByKey<TranslationProject>(x).Status));
                }
                // A refusal shows exactly one message, and a successful change shows none.
                Assert.Equal(openItem ? 1 : 0, app.Messages.Count);
            }
        }
    }
}
