/*
 * Mail drafts of projects and assignments, run in the program as the user runs them and sent from the
 * draft: "Send a message to customer" on a project (TranslationProjectController) takes the chosen
 * template and the picked stored project file; "Individual confirmation messages" on one assignment
 * (AssignmentController) attaches the project's and job's files of the preset file types. The SMTP
 * server receives each with the right recipient, filled text and files.
 */
using System;
using System.Linq;
using System.Text;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.BaseImpl;
using MimeKit;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Mail
{
    /// <summary>
    /// Uses the same "Mail server" collection and SmtpServer as the other mail test classes, so it
    /// does not run alongside them.
    /// </summary>
    [Collection("Mail server")]
    public class DocumentDraftTests
    {
        private readonly SmtpServer server;

        public DocumentDraftTests(SmtpServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// Builds an uncommitted stored file whose content is "content of " plus its name. A null
        /// type leaves the file untyped, as the project test does.
        /// </summary>
        private static InternalFileAttachment File(IObjectSpace os, string name, FileType type)
        {
            InternalFileAttachment file = os.CreateObject<InternalFileAttachment>();
            file.File = os.CreateObject<FileData>();
            file.File.FileName = name;
            file.File.Content = Encoding.ASCII.GetBytes("content of " + name);
            file.FileType = type;
            return file;
        }

        /// <summary>
        /// Every template made here is named "Mail test", the name the pickers select by. It is
        /// saved with the caller's next commit.
        /// </summary>
        private static void Template(IObjectSpace os, string subject, string text)
        {
            MessageTemplate template = os.CreateObject<MessageTemplate>();
            template.Name = "Mail test";
            template.Subject = subject;
            template.Text = text;
        }

        /// <summary>
        /// Picks "Mail test" from the newest popup's own object space, so the selected object
        /// belongs to that popup's view, then confirms it.
        /// </summary>
        private static void ChooseTemplate(HeadlessApp app)
        {
            app.Select(app.Popup, app.Popup.View.ObjectSpace.GetObjects<MessageTemplate>().Single(x => x.Name == "Mail test"));
            app.Accept();
        }

        /// <summary>
        /// Names are sorted so the checks do not depend on the order in which files are attached.
        /// </summary>
        private static string[] Files(MimeMessage mail)
        {
            return mail.Attachments.OfType<MimePart>().Select(x => x.FileName).OrderBy(x => x).ToArray();
        }

        /// <summary>Sends the assignment's message to its contractor from the assignment list, with the "Mail test" template.</summary>
        private static void SendAssignmentMessage(HeadlessApp app, Guid id)
        {
            Window list = app.ShowList<TranslationAssignment>();
            // The assignment is fetched by key through the list's object space, so the selection
            // is an object of the list's own space.
            app.Select(list, list.View.ObjectSpace.GetObjectByKey<TranslationAssignment>(id));
            // The popups are modal, as in the program: the draft opens from the action once both are answered.
            app.AnswerPopup(w => { app.Select(w, w.View.ObjectSpace.GetObjects<MessageTemplate>().Single(x => x.Name == "Mail test")); app.Accept(w); });
            app.AnswerPopup(w => app.Accept(w));            // the automatic file selection: PO, translatable and reference files
            // Runs the action's "multiple" item. The two registered answers handle its template
            // and file popups, and the returned window is the draft.
            Window draft = app.Execute(list, "AssignmentCreateMessageToContractorAction", "multiple");
            // Sends from the draft window, so the mail carries the template, recipient and files
            // that the action put on the draft.
            app.Execute(draft, "MailSenderSendMessage");
        }

        [Fact]
        public void ProjectMessageReachesTheContactWithTheTemplateAndThePickedFile()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid id;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationProject)))
                {
                    BulkMailTests.Account(os);
                    Template(os, "Project {ProjectName}", "<p>Dear {RecipientFirstName}, files: {Files}</p>");
                    TranslationProject project = os.CreateObject<TranslationProject>();
                    project.ProjectName = "Manual";
                    // The customer contact is the recipient: Email becomes the To address and
                    // EmailAlternative the copy, as the Cc check shows.
                    project.CustomerContact = os.CreateObject<Employee>();
                    project.CustomerContact.FirstName = "Tom";
                    project.CustomerContact.Email = "tom@acme.example";
                    project.CustomerContact.EmailAlternative = "pm@acme.example";
                    // The single untyped stored file is the only entry the Files list later
                    // offers.
                    project.InternalFileAttachmentCollection.Add(File(os, "brief.pdf", null));
                    os.CommitChanges();
                    // The key is read after commit because the setup space is disposed at the end
                    // of this block, and the test reopens the project by it.
                    id = project.Id;
                }

                // A fresh object space loads the project by key, so the detail view shows the
                // stored project rather than the setup objects.
                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationProject)).GetObjectByKey<TranslationProject>(id));
                // The action first opens the template popup, which ChooseTemplate answers.
                app.Execute(detail, "ProjectWriteMessageAction");
                ChooseTemplate(app);
                // After the template is accepted, the popup holds a detail view whose Files item
                // is a nested list. Its frame is where the file is selected.
                Frame files = ((ListPropertyEditor)((DetailView)app.Popup.View).FindItem("Files")).Frame;
                app.Select(files, ((ListView)files.View).CollectionSource.List.Cast<object>().Single());
                app.Accept();
                // Accepting the file choice opens the draft as the newest popup.
                Window draft = app.Popup;
                // The project is compared by Id because the draft lives in another object space.
                Assert.Equal(id, ((MailSenderMessage)draft.View.CurrentObject).Project.Id);
                app.Execute(draft, "MailSenderSendMessage");

                MimeMessage mail = server.ReceivedFor("tom@acme.example").Single();
                // The subject "Project {ProjectName}" is filled with "Manual".
                Assert.Equal("Project Manual", mail.Subject);
                Assert.Equal(new[] { "pm@acme.example" }, mail.Cc.Mailboxes.Select(m => m.Address));
                Assert.Contains("Dear Tom, files: brief.pdf", mail.HtmlBody);
                Assert.Equal(new[] { "brief.pdf" }, Files(mail));
            }
        }

        [Fact]
        public void AssignmentConfirmationReachesTheContractorWithTheFilesOfThePresetTypes()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid id;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationAssignment)))
                {
                    BulkMailTests.Account(os);
                    Template(os, "Order {AssignmentJobName}", "<p>Dear {RecipientFirstName}, files: {Files}</p>");
                    TranslationProject project = os.CreateObject<TranslationProject>();
                    // The project has a reference file and an invoice file, and the job a
                    // translatable file. The invoice type is not preset, so invoice.pdf must stay
                    // out of the mail.
                    project.InternalFileAttachmentCollection.Add(File(os, "reference.pdf", PredefinedData.GetFileTypeReferenceFile(os)));
                    project.InternalFileAttachmentCollection.Add(File(os, "invoice.pdf", PredefinedData.GetFileTypeInvoice(os)));
                    TranslationJob job = os.CreateObject<TranslationJob>();
                    // Linking the job to the project is how the assignment reaches the project's
                    // files.
                    job.TranslationProjectBig = project;
                    job.InternalFileAttachmentCollection.Add(File(os, "source.docx", PredefinedData.GetFileTypeTranslatableFile(os)));
                    TranslationAssignment assignment = os.CreateObject<TranslationAssignment>();
                    assignment.TranslationJob = job;
                    assignment.JobName = "User guide";
                    assignment.Contractor = os.CreateObject<Contractor>();
                    assignment.Contractor.Name = "Lena";
                    assignment.Contractor.Email = "lena@translators.example";
                    os.CommitChanges();
                    id = assignment.Id;
                }

                SendAssignmentMessage(app, id);

                MimeMessage mail = server.ReceivedFor("lena@translators.example").Single();
                Assert.Equal("Order User guide", mail.Subject);
                Assert.Equal(new[] { "reference.pdf", "source.docx" }, Files(mail));
                // The status is read through a fresh object space, so the committed value is
                // checked: sending sets it to Sent.
                Assert.Equal(ProjectAssignmentStatus.Sent, app.CreateObjectSpace(typeof(TranslationAssignment)).GetObjectByKey<TranslationAssignment>(id).Status);
            }
        }

        [Fact]
        public void AssignmentMessageGivesTheDeadlineInTheContractorsTimeZone()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid id;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationAssignment)))
                {
                    BulkMailTests.Account(os);
                    Template(os, "Order {AssignmentJobName}", "<p>Due {AssignmentDeadlineLocal}</p>");
                    // The first User's time zone, Tokyo, is the zone in which the Term below is
                    // read.
                    os.GetObjects<User>().First().TimeZoneId = "Asia/Tokyo";
                    TranslationAssignment assignment = os.CreateObject<TranslationAssignment>();
                    assignment.TranslationJob = os.CreateObject<TranslationJob>();
                    assignment.JobName = "User guide";
                    assignment.Term = DateTime.Today.AddHours(16);
                    assignment.Contractor = os.CreateObject<Contractor>();
                    assignment.Contractor.Name = "Lena";
                    assignment.Contractor.Email = "lena.kolkata@translators.example";
                    // {AssignmentDeadlineLocal} is given in the contractor's own zone.
                    assignment.Contractor.TimeZoneId = "Asia/Kolkata";
                    os.CommitChanges();
                    id = assignment.Id;
                }

                SendAssignmentMessage(app, id);

                // 16:00 in Tokyo (UTC+9) is 12:30 in Kolkata (UTC+5:30).
                MimeMessage mail = server.ReceivedFor("lena.kolkata@translators.example").Single();
                // ToString("g") uses the current culture's short date and time, so the program
                // must format the converted deadline the same way. Tokyo and Kolkata keep no
                // daylight saving, so the 3.5-hour shift holds on any day.
                Assert.Contains("Due " + DateTime.Today.AddHours(12.5).ToString("g"), mail.HtmlBody);
            }
        }
    }
}
