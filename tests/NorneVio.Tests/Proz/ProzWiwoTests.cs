/*
 * WIWO ("who is working on what") entries: posted from a job and later updated from it (the job's
 * action and the entry's edit view), posted when a job flagged for it is saved, listed page by page
 * and deleted in the WIWO list view.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.SystemModule;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers.Doc;
using NorneVio.Module.Controllers.Proz;
using NorneVio.Tests.Harness;
using StandInServers;
using Xunit;

namespace NorneVio.Tests.Proz
{
    /// <summary>
    /// Each test builds either a ProzTestApp, with a signed-in session and the controllers it
    /// names, or a whole-program LocalDatabase through ConnectedDatabase. It drives the UI, then
    /// checks the entries the ProzService holds in Wiwos.
    /// </summary>
    public class ProzWiwoTests
    {
        /// <summary>Edits the entry in the popup as the user would and presses OK.</summary>
        private static void EditAndAccept(ProzTestApp app, Action<WIWOEntry> edit)
        {
            // The popup's current object must be the WIWOEntry the action opened, or the cast
            // throws.
            var entry = (WIWOEntry)app.Popup.View.CurrentObject;
            edit(entry);
            // Marks the entry as changed in the popup's object space, as editing it in the UI
            // would, before OK is pressed.
            app.Popup.View.ObjectSpace.SetModified(entry);
            app.AcceptPopup();
        }

        /// <summary>The job list with the job selected, as the user has it before choosing the WIWO action.</summary>
        private static TranslationJobController ShowInJobList(ProzTestApp app, IObjectSpace os, TranslationJob job)
        {
            ListView jobs = app.CreateListView(os, typeof(TranslationJob), true);
            var controller = app.Show(new TranslationJobController(), jobs);
            // The job is selected only after Show, so the activated controller sees it as the
            // list's current object.
            jobs.CurrentObject = job;
            return controller;
        }

        [Fact]
        public void AnEntryIsPostedFromAJobAndUpdatedFromItLater()
        {
            // WIWOEditController is added to every window the app opens, including the entry's
            // popup.
            using (var app = new ProzTestApp(typeof(WIWOEditController)))
            {
                IObjectSpace os = app.CreateObjectSpace();
                app.NewUser(os);
                TranslationJob job = os.CreateObject<TranslationJob>();
                job.ProjectName = "Supply contract";
                // The fraction is dropped, not rounded, so the posted word count is 1234.
                job.WeightQuantity = 1234.9m;
                job.LanguageCombination = os.CreateObject<LanguageCombination>();
                job.LanguageCombination.LanguageSource = os.CreateObject<Language>();
                job.LanguageCombination.LanguageSource.Iso3 = "eng";
                job.LanguageCombination.LanguageTarget = os.CreateObject<Language>();
                job.LanguageCombination.LanguageTarget.Iso3 = "ger";
                // The job is saved before the action runs.
                os.CommitChanges();
                TranslationJobController controller = ShowInJobList(app, os, job);

                // No answer is queued with WhenPopup, so the popup stays the last window and
                // EditAndAccept works on it afterwards.
                ProzTestApp.Run(controller, "JobAddUpdateWIWOEntry");
                EditAndAccept(app, x => x.message = "Translating a supply contract");

                // Single fails unless exactly one entry was posted.
                ProzWiwo posted = app.Proz.Wiwos.Single();
                Assert.Equal("Translating a supply contract", posted.message);
                Assert.Equal("eng", posted.source_language);
                Assert.Equal("ger", posted.target_language);
                Assert.Equal(1234, posted.wordcount);
                Assert.True(posted.is_public);
                Assert.Equal("evvavo", posted.Platform);
                Assert.Equal(app.Proz.SignInUuid, posted.UserUuid);
                // The job keeps the entry's id and the posted flag, which is how the second run
                // finds the entry to update.
                Assert.Equal(posted.id, job.WIWOId);
                Assert.True(job.WIWOPosted);

                // The second run opens the existing entry, with its earlier message, instead of a
                // new one.
                ProzTestApp.Run(controller, "JobAddUpdateWIWOEntry");
                EditAndAccept(app, x =>
                {
                    Assert.Equal("Translating a supply contract", x.message);
                    x.percent_complete = 50;
                });

                // Still exactly one entry, now at 50 percent and with the same id, so the entry
                // was updated rather than posted again.
                Assert.Equal(50, app.Proz.Wiwos.Single().percent_complete);
                Assert.Equal(posted.id, job.WIWOId);
            }
        }

        [Fact]
        public void AnEntryIsPostedFromAJobWhoseLanguagePairHasNoSourceLanguage()
        {
            using (var app = new ProzTestApp(typeof(WIWOEditController)))
            {
                IObjectSpace os = app.CreateObjectSpace();
                app.NewUser(os);
                TranslationJob job = os.CreateObject<TranslationJob>();
                job.ProjectName = "Supply contract";
                job.LanguageCombination = os.CreateObject<LanguageCombination>();
                // The language pair gets only a target language.
                job.LanguageCombination.LanguageTarget = os.CreateObject<Language>();
                job.LanguageCombination.LanguageTarget.Iso3 = "ger";
                os.CommitChanges();
                TranslationJobController controller = ShowInJobList(app, os, job);

                ProzTestApp.Run(controller, "JobAddUpdateWIWOEntry");
                EditAndAccept(app, x => x.message = "Translating a supply contract");

                // The entry is posted with the target language alone.
                Assert.Equal("ger", app.Proz.Wiwos.Single().target_language);
            }
        }

        [Fact]
        public void SavingAJobFlaggedForWiwoPostsTheEntryAndKeepsItsId()
        {
            // The service is fetched first; ConnectedDatabase resets it before the program starts.
            ProzService proz = StandIns.Host.Get<ProzService>();
            using (LocalDatabase db = ProzTestApp.ConnectedDatabase(proz))
            using (HeadlessApp app = db.Start())
            {
                // An empty fill leaves the job without a language pair.
                SaveJobFlaggedForWiwo(app, (job, os) => { });

                // The entry's message is the job's project name, because the popup is accepted
                // unchanged. The id saved with the job in the database matches the posted entry.
                using (IObjectSpace os = app.CreateObjectSpace())
                    Assert.Equal(proz.Wiwos.Single(x => x.message == "Pump manual").id, os.GetObjects<TranslationJob>().Single().WIWOId);
            }
        }

        [Fact]
        public void SavingAJobFlaggedForWiwoWhoseLanguagePairHasNoTargetPostsTheEntry()
        {
            ProzService proz = StandIns.Host.Get<ProzService>();
            using (LocalDatabase db = ProzTestApp.ConnectedDatabase(proz))
            using (HeadlessApp app = db.Start())
            {
                SaveJobFlaggedForWiwo(app, (job, os) =>
                {
                    // A pair with a source language and no target.
                    job.LanguageCombination = os.CreateObject<LanguageCombination>();
                    job.LanguageCombination.LanguageSource = os.CreateObject<Language>();
                    job.LanguageCombination.LanguageSource.Name = "English";
                    job.LanguageCombination.LanguageSource.Iso3 = "eng";
                });

                Assert.Equal("eng", proz.Wiwos.Single(x => x.message == "Pump manual").source_language);
            }
        }

        /// <summary>A new job for "Lingua Berlin", filled further by <paramref name="fill"/>, flagged for WIWO and saved from its window.</summary>
        private static void SaveJobFlaggedForWiwo(HeadlessApp app, Action<TranslationJob, IObjectSpace> fill)
        {
            // As Program.Main gives it (the entry's commit shows it).
            app.SplashScreen = new DevExpress.ExpressApp.Win.Utils.DXSplashScreen(typeof(NorneVio.Win.SplashScreen1));
            // Opens the detail view of a new job in its own window.
            Window detail = app.ShowDetail(typeof(TranslationJob));
            var job = (TranslationJob)detail.View.CurrentObject;
            // The customer is created in the detail's object space, so saving the job commits it
            // too.
            job.Customer = detail.View.ObjectSpace.CreateObject<Customer>();
            job.Customer.Name = "Lingua Berlin";
            job.ProjectName = "Pump manual";
            fill(job, detail.View.ObjectSpace);
            // With this flag set, saving the job posts an entry.
            job.WIWOPosted = true;
            // The answer is queued before Save, because the popup opens while the save runs and OK
            // is pressed in it before Save returns.
            app.AnswerPopup(w => app.Accept(w));
            app.Execute(detail, "Save");
        }

        [Fact]
        public void OnlyTheUsersOwnEntriesOpenFromTheListForUpdating()
        {
            ProzService proz = StandIns.Host.Get<ProzService>();
            using (LocalDatabase db = ProzTestApp.ConnectedDatabase(proz))
            using (HeadlessApp app = db.Start())
            {
                // The entry is put straight into the service under the signed-in account.
                proz.Wiwos.Add(new ProzWiwo { id = 1, UserUuid = proz.SignInUuid, message = "Pump manual", time = DateTime.Now, Platform = "evvavo" });
                app.SplashScreen = new DevExpress.ExpressApp.Win.Utils.DXSplashScreen(typeof(NorneVio.Win.SplashScreen1));
                Window list = app.ShowList<WIWOEntry>();
                // Under the All filter, showing the selected entry returns the list window itself,
                // so no detail opens, even for the user's own entry.
                app.Select(list, ((ListView)list.View).CollectionSource.List[0]);
                app.Execute(list, "SetFilter", "All");
                Assert.Same(list, app.Execute(list, "ListViewShowObject"));

                // Changing the filter reloads the list, so the entry is selected again.
                app.Execute(list, "SetFilter", "OnlyMine");
                app.Select(list, ((ListView)list.View).CollectionSource.List[0]);
                Window detail = app.Execute(list, "ListViewShowObject");
                ((WIWOEntry)detail.View.CurrentObject).percent_complete = 50;
                // Saving the detail sends the new percentage to the service.
                app.Execute(detail, "Save");

                Assert.Equal(50, proz.Wiwos.Single().percent_complete);
            }
        }

        [Fact]
        public void AnEntryOpenedFromTheListShowsItsLanguages()
        {
            ProzService proz = StandIns.Host.Get<ProzService>();
            using (LocalDatabase db = ProzTestApp.ConnectedDatabase(proz))
            using (HeadlessApp app = db.Start())
            {
                proz.Wiwos.Add(new ProzWiwo { id = 1, UserUuid = proz.SignInUuid, message = "Pump manual", source_language = "eng", target_language = "ger", time = DateTime.Now, Platform = "evvavo" });
                Window list = app.ShowList<WIWOEntry>();
                app.Select(list, ((ListView)list.View).CollectionSource.List[0]);
                Window detail = app.Execute(list, "ListViewShowObject");
                // Builds the Windows Forms controls of the detail view.
                detail.View.CreateControls();
                var target = (System.Windows.Forms.Control)((PropertyEditor)((DetailView)detail.View).FindItem("target_language_edit")).Control;
                // Reading Handle creates the control's window, so Text holds what the editor
                // shows.
                IntPtr shown = target.Handle;

                // The code "ger" stored on the entry is shown as "German".
                Assert.Equal("German", target.Text);
            }
        }

        [Fact]
        public void TheListShowsTheUsersEntriesAndDeletesTheSelectedOne()
        {
            using (var app = new ProzTestApp(typeof(DeleteObjectsViewController)))
            {
                // The service's second account owns an entry that must not be listed.
                string other = app.Proz.Accounts[1].Uuid;
                app.Proz.Wiwos.Add(new ProzWiwo { id = 1, UserUuid = app.Proz.SignInUuid, message = "Mine, older", time = DateTime.Now.AddDays(-1) });
                app.Proz.Wiwos.Add(new ProzWiwo { id = 2, UserUuid = other, message = "Someone else's", time = DateTime.Now, Platform = "evvavo" });
                app.Proz.Wiwos.Add(new ProzWiwo { id = 3, UserUuid = app.Proz.SignInUuid, message = "Mine, newer", time = DateTime.Now, Platform = "evvavo" });
                IObjectSpace os = app.CreateObjectSpace(typeof(WIWOEntry));
                ListView list = app.CreateListView(os, typeof(WIWOEntry), true);
                var controller = app.Show(new WIWOListController(), list);

                // Only the signed-in account's entries are listed, newest first. Entry 1 is listed
                // even though it has no Platform.
                Assert.Equal(new[] { "Mine, newer", "Mine, older" }, list.CollectionSource.List.Cast<WIWOEntry>().Select(x => x.message));
                Assert.Equal("WIWO (1)", list.Caption);

                // The first listed entry is "Mine, newer", with id 3.
                list.CurrentObject = list.CollectionSource.List.Cast<WIWOEntry>().First();
                controller.Frame.GetController<DeleteObjectsViewController>().DeleteAction.DoExecute();

                // Only id 3 was removed from the service; the other account's entry 2 stays.
                Assert.Equal(new[] { 1, 2 }, app.Proz.Wiwos.Select(x => x.id).OrderBy(x => x));
                // The deleted entry also leaves the list.
                Assert.Equal(new[] { "Mine, older" }, list.CollectionSource.List.Cast<WIWOEntry>().Select(x => x.message));
            }
        }
    }
}
