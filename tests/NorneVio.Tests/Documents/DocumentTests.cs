/*
 * Jobs common to the documents, run as the user runs them on a job made in the test's database:
 * "Load default checklist" and "Mark as (not) completed" in the job's nested checklist
 * (DocumentChecklistItemController), "Add a new message" in the job's nested message list
 * (DocumentMessageController: the message is kept and the customer's portal users are notified),
 * and "Create notification" on the job list (CreateNotificationController: a reminder for the job).
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects;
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
    /// Each test starts its own LocalDatabase and HeadlessApp, so no records carry over between
    /// tests, and the nested using blocks dispose the app before the database.
    /// </summary>
    public class DocumentTests
    {
        /// <summary>
        /// Commits one job for a new customer in a short-lived object space and returns only the
        /// key, so each test reloads the job into whatever object space it works in.
        /// </summary>
        private static Guid MakeJob(HeadlessApp app)
        {
            using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
            {
                TranslationJob job = DocumentsTestData.Job(os, DocumentsTestData.Customer(os, "Acme"));
                job.ProjectName = "Manual";
                os.CommitChanges();
                // The key is read after CommitChanges, as the data helpers note that keys are
                // given on commit.
                return job.Id;
            }
        }

        /// <summary>
        /// The casts assume the window shows a DetailView and that the named property is drawn by a
        /// ListPropertyEditor; any other kind of item makes the cast throw.
        /// </summary>
        private static Frame Nested(Window detail, string property)
        {
            return ((ListPropertyEditor)((DetailView)detail.View).FindItem(property)).Frame;
        }

        [Fact]
        public void LoadedChecklistItemsAreSavedWithTheJobAndTheSelectedOnesMarkedDone()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid jobId = MakeJob(app);
                // The checklist and its items are committed before the job window opens, so the
                // popup's own object space can find the checklist by name.
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Checklist)))
                {
                    Checklist checklist = os.CreateObject<Checklist>();
                    checklist.Name = "Delivery";
                    // All three items get High priority. The test later marks every item except
                    // "Glossary" as done, so the expected completed set is "QA report" and
                    // "Spellcheck".
                    foreach (string contents in new[] { "Spellcheck", "QA report", "Glossary" })
                    {
                        ChecklistItem item = os.CreateObject<ChecklistItem>();
                        item.Checklist = checklist;
                        item.Contents = contents;
                        item.Priority = ChecklistPriority.High;
                    }
                    os.CommitChanges();
                }

                // The object space created here is not disposed, because the detail window keeps
                // using it until the end of the test.
                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationJob)).GetObjectByKey<TranslationJob>(jobId));
                Frame items = Nested(detail, "ChecklistItemCollection");
                // Execute returns the popup opened by the load action. Selecting the checklist and
                // accepting copies its items into the job's collection.
                Window popup = app.Execute(items, "DocumentChecklistLoad");
                app.Select(popup, popup.View.ObjectSpace.GetObjects<Checklist>().Single(x => x.Name == "Delivery"));
                app.Accept();
                // The job is taken from the detail view, so it is the same instance that the
                // nested list edits, and its collection already holds the loaded items.
                var job = (TranslationJob)detail.View.CurrentObject;
                ((ListView)items.View).CollectionSource.Reload();   // XAF's nested list follows the collection (shell request)
                // Two of the three loaded items are selected, and "DocumentChecklistDone" then
                // marks only the selected ones.
                app.Select(items, job.ChecklistItemCollection.Where(x => x.Contents != "Glossary").ToArray());
                app.Execute(items, "DocumentChecklistDone");
                // Nothing reaches the database until Save in the detail window, so the fresh
                // object space below sees only what that save wrote.
                app.Execute(detail, "Save");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    var saved = os.GetObjectByKey<TranslationJob>(jobId).ChecklistItemCollection;
                    // Both sides are sorted alphabetically, so the assertion does not depend on
                    // the order in which the collection returns its items.
                    Assert.Equal(new[] { "Glossary", "QA report", "Spellcheck" }, saved.Select(x => x.Contents).OrderBy(x => x));
                    Assert.Equal(new[] { "QA report", "Spellcheck" }, saved.Where(x => x.Completed).Select(x => x.Contents).OrderBy(x => x));
                }
            }
        }

        [Fact]
        public void AddMessageKeepsTheMessageOnTheJobAndNotifiesTheCustomersUsers()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid jobId = MakeJob(app);
                // A portal user linked to the job's customer and set to in-app notification. This
                // is the user the message is expected to notify.
                using (IObjectSpace os = app.CreateObjectSpace(typeof(PermissionPolicyUserEvvavo)))
                {
                    PermissionPolicyUserEvvavo portal = os.CreateObject<PermissionPolicyUserEvvavo>();
                    portal.UserName = "ann";
                    portal.Customer = os.GetObjectByKey<TranslationJob>(jobId).Customer;
                    portal.NotificationMethod = NotificationMethod.InApp;
                    os.CommitChanges();
                }

                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationJob)).GetObjectByKey<TranslationJob>(jobId));
                app.Execute(Nested(detail, "DocumentMessageCollection"), "DocumentMessageAddAction");
                ((DialogOneString)app.Popup.View.CurrentObject).StringValue = "Files uploaded";
                app.Accept();

                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationJob)))
                {
                    // Single also proves that exactly one message was stored on the job.
                    DocumentMessage message = os.GetObjectByKey<TranslationJob>(jobId).DocumentMessageCollection.Single();
                    Assert.Equal("Files uploaded", message.Message);
                    // The author is expected to be the user the headless app runs as, here named
                    // Admin.
                    Assert.Equal("Admin", message.Author.UserName);
                    // The notice is found through its link to the job. EndsWith allows the
                    // notification text to carry more text ahead of the message.
                    MyNotification notice = os.GetObjects<MyNotification>().Single(x => x.TranslationJob != null && x.TranslationJob.Id == jobId);
                    Assert.EndsWith("Files uploaded", notice.NotificationMessage);
                }
            }
        }

        [Fact]
        public void CreateNotificationOpensAReminderForTheSelectedJobThatSaves()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid jobId = MakeJob(app);

                // Opens the job list with the one new job selected, as the action works on the
                // selected job.
                Window list = DocumentsTestData.ListWith<TranslationJob>(app, jobId);
                Window shown = app.Execute(list, "CreateNotificationAction");
                var reminder = Assert.IsType<MyNotification>(shown.View.CurrentObject);
                Assert.Equal(NotificationLinkedObjectType.TranslationJob, reminder.LinkedObjectType);
                // The new reminder's alarm is expected at least 23 hours from now.
                Assert.True(reminder.AlarmTime > DateTime.Now.AddHours(23));
                reminder.NotificationMessage = "Call Acme";
                // Save commits the reminder; before that it exists only in the shown window's
                // object space.
                app.Execute(shown, "Save");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(MyNotification)))
                {
                    // Single fails if zero or several reminders carry this text, and the link is
                    // checked by the job's key.
                    Assert.Equal(jobId, os.GetObjects<MyNotification>().Single(x => x.NotificationMessage == "Call Acme").TranslationJob.Id);
                }
            }
        }
    }
}
