/*
 * Quotes (QuoteController, QuoteItemsController), run as the user runs them: a quote with items made
 * in the test's database, the quote list or detail shown in the program's window, the action
 * executed on it. "Create jobs" saves one job per language pair; "Create project" makes a project
 * holding them; "Change status" sets the status of the selection; "Write message" composes a mail
 * to the quote's contact (refused without one); "Insert set of tasks" adds the set's lines as items.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Documents
{
    /// <summary>
    /// Each test seeds quotes with MakeQuote, runs a quote action from the list or the detail view,
    /// and rereads the result through a fresh object space or checks the window the action
    /// returned.
    /// </summary>
    public class QuoteTests
    {
        /// <summary>A quote of Acme titled Manual with a 1000-word translation item per target language.</summary>
        private static Guid MakeQuote(HeadlessApp app, params string[] targets)
        {
            // Each target language becomes one item from English to that target, at 1000 and 0.1.
            // With no targets the quote has no items, which the status test uses.
            using (IObjectSpace os = app.CreateObjectSpace(typeof(Quote)))
            {
                Language en = DocumentsTestData.Language(os, "English");
                WorkingType translation = DocumentsTestData.WorkType(os, "Translation");
                Quote quote = os.CreateObject<Quote>();
                quote.Customer = DocumentsTestData.Customer(os, "Acme");
                quote.JobTitle = "Manual";
                foreach (string target in targets)
                {
                    QuoteItem item = os.CreateObject<QuoteItem>();
                    item.Quote = quote;
                    item.WorkType = translation;
                    item.Language = DocumentsTestData.Pair(os, en, DocumentsTestData.Language(os, target));
                    item.Quantity = 1000;
                    item.Price = 0.1m;
                }
                os.CommitChanges();
                return quote.Id;
            }
        }

        [Fact]
        public void CreateJobsSavesAJobPerLanguagePairOfTheItems()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // Two targets give two language pairs, so two jobs are expected.
                Guid quoteId = MakeQuote(app, "German", "French");

                Window list = DocumentsTestData.ListWith<Quote>(app, quoteId);
                app.Execute(list, "QuoteCreateJobAction");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(Quote)))
                {
                    Quote quote = os.GetObjectByKey<Quote>(quoteId);
                    // Creating jobs also marks the quote Accepted.
                    Assert.Equal(QuoteStatus.Accepted, quote.Status);
                    var jobs = os.GetObjects<TranslationJob>().Where(x => x.Quote == quote).ToList();
                    Assert.Equal(new[] { "French", "German" }, jobs.Select(x => x.LanguageCombination.LanguageTarget.Name).OrderBy(x => x));
                    Assert.All(jobs, x => Assert.Equal("Manual", x.ProjectName));
                    // Each job holds one line whose Amount is 100, which equals the item's 1000 at
                    // 0.1.
                    Assert.All(jobs, x => Assert.Equal(100m, x.TranslationJobDetailCollection.Single().Amount));
                }
                // The action reports exactly one message after creating the jobs.
                Assert.Single(app.Messages);
            }
        }

        [Fact]
        public void CreateProjectMakesAProjectWithTheQuotesTargetLanguagesAndJobs()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid quoteId = MakeQuote(app, "German");

                Window list = DocumentsTestData.ListWith<Quote>(app, quoteId);
                Window shown = app.Execute(list, "QuoteCreateProjectAction");

                // The returned window shows the new project. Its source language comes from the
                // item's pair and its only target is German.
                TranslationProject project = Assert.IsType<TranslationProject>(shown.View.CurrentObject);
                Assert.Equal("Manual", project.ProjectName);
                Assert.Equal("English", project.SourceLanguage.Name);
                Assert.Equal("German", project.TargetLanguageCollection.Single().Name);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Quote)))
                {
                    Quote quote = os.GetObjectByKey<Quote>(quoteId);
                    // The quote's link to the project and the job's link are both compared by Id,
                    // since the project came from the view's object space.
                    Assert.Equal(project.Id, quote.TranslationProject.Id);
                    TranslationJob job = os.GetObjects<TranslationJob>().Single(x => x.Quote == quote);
                    Assert.Equal(project.Id, job.TranslationProjectBig.Id);
                    Assert.Equal("Acme", job.Customer.Name);
                }
            }
        }

        [Fact]
        public void ChangeStatusSetsTheStatusOfEverySelectedQuote()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // Three quotes with no items are made, and only the first two are selected. The
                // third one checks that the change stays within the selection.
                Guid[] ids = { MakeQuote(app), MakeQuote(app), MakeQuote(app) };

                Window list = DocumentsTestData.ListWith<Quote>(app, ids[0], ids[1]);
                // "sent" picks the item, and the quotes are expected to end up Sent.
                app.Execute(list, "QuoteChangeStatus", "sent");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(Quote)))
                {
                    Assert.All(ids.Take(2), x => Assert.Equal(QuoteStatus.Sent, os.GetObjectByKey<Quote>(x).Status));
                    Assert.NotEqual(QuoteStatus.Sent, os.GetObjectByKey<Quote>(ids[2]).Status);
                }
            }
        }

        /// <summary>The mail goes to the quote's contact; a quote without a contact gets an error and no mail.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void WriteMessageComposesAMailToTheQuotesContact(bool withContact)
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid quoteId = MakeQuote(app, "German");
                if (withContact)
                {
                    using (IObjectSpace os = app.CreateObjectSpace(typeof(Quote)))
                    {
                        Quote quote = os.GetObjectByKey<Quote>(quoteId);
                        Employee contact = os.CreateObject<Employee>();
                        contact.FirstName = "Ann";
                        contact.Email = "ann@acme.test";
                        // The contact belongs to the quote's customer.
                        contact.Customer = quote.Customer;
                        quote.CustomerContact = contact;
                        os.CommitChanges();
                    }
                }

                Window list = DocumentsTestData.ListWith<Quote>(app, quoteId);
                // "mail" picks the action's item.
                Window shown = app.Execute(list, "QuoteWriteMessageAction", "mail");

                if (withContact)
                {
                    MailSenderMessage mail = Assert.IsType<MailSenderMessage>(shown.View.CurrentObject);
                    Assert.Equal(quoteId, mail.Quote.Id);
                    Assert.Equal("ann@acme.test", mail.MailMessageRecipientCollection.Single().Email);
                }
                else
                {
                    // Without a contact, Execute returns the list itself, so no window was opened.
                    // One message reports the error.
                    Assert.Same(list, shown);
                    Assert.Single(app.Messages);
                }
            }
        }

        [Fact]
        public void InsertSetOfTasksAddsAnItemPerLineOfTheSet()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid quoteId = MakeQuote(app, "German");
                using (IObjectSpace os = app.CreateObjectSpace(typeof(PredefinedTaskSet)))
                {
                    PredefinedTaskSet set = os.CreateObject<PredefinedTaskSet>();
                    set.Name = "Review pack";
                    foreach (string type in new[] { "Editing", "Proofreading" })
                    {
                        PredefinedTaskSetDetail line = os.CreateObject<PredefinedTaskSetDetail>();
                        line.PredefinedTaskSet = set;
                        line.WorkType = DocumentsTestData.WorkType(os, type);
                        line.Quantity = 3;
                    }
                    os.CommitChanges();
                }

                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(Quote)).GetObjectByKey<Quote>(quoteId));
                var items = (ListPropertyEditor)((DetailView)detail.View).FindItem("QuoteItemCollection");
                items.Frame.View.CreateControls();          // the choices are filled when the grid is made, as on screen
                // The set is chosen by its name.
                app.Execute(items.Frame, "QuoteDetailInsertSetOfTasks", "Review pack");

                var quote = (Quote)detail.View.CurrentObject;
                // The quote's own Translation item plus the set's two lines make three items.
                Assert.Equal(new[] { "Editing", "Proofreading", "Translation" }, quote.QuoteItemCollection.Select(x => x.WorkType.Name).OrderBy(x => x));
                // The set's lines are told apart from the translation item by their quantity of 3.
                // Since the translation item comes first, they are numbered after it, as 2 and 3.
                Assert.Equal(new[] { 2, 3 }, quote.QuoteItemCollection.Where(x => x.Quantity == 3).Select(x => x.Order).OrderBy(x => x));
            }
        }
    }
}
