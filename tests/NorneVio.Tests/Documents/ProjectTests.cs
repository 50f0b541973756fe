/*
 * Projects, run as the user runs them: a project with jobs made in the test's database, its detail
 * shown in the program's window, the action executed in the nested list that carries it. "Add a
 * service" (TranslationJobTasksListInProjectController) adds a task line to every job or to the job
 * of the selected line; "Create assignments" (TranslationProjectAssignmentsController) makes one
 * assignment per job and workflow step (refused without a workflow); "Send a message to customer"
 * (TranslationProjectController) composes a mail to the project's contact with the picked files.
 */
using System;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Documents
{
    /// <summary>
    /// The tests share MakeProject for their seed data and Nested for reaching the lists inside a
    /// project's detail view. Actions run on the frame of the nested list that carries them, and
    /// results are reread through a fresh object space.
    /// </summary>
    public class ProjectTests
    {
        /// <summary>A project of Acme with two jobs, each with a translation and a proofreading line.</summary>
        private static Guid MakeProject(HeadlessApp app, bool withWorkflow = false)
        {
            using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationProject)))
            {
                WorkingType translation = DocumentsTestData.WorkType(os, "Translation");
                WorkingType proofreading = DocumentsTestData.WorkType(os, "Proofreading");
                TranslationProject project = os.CreateObject<TranslationProject>();
                project.ProjectName = "Manual";
                project.Customer = DocumentsTestData.Customer(os, "Acme");
                for (int i = 0; i < 2; i++)
                {
                    // The data helper gives each job lines of both work types. The names Job 0 and
                    // Job 1 let the tests pick out the first job later.
                    TranslationJob job = DocumentsTestData.Job(os, project.Customer, translation, 1000, 0.1m, proofreading, 2, 30);
                    job.ProjectName = "Job " + i;
                    job.TranslationProjectBig = project;
                }
                if (withWorkflow)
                {
                    // The workflow "TEP" has two steps, Order 1 for translation and Order 2 for
                    // proofreading. Two jobs times two steps is why the assignments test expects
                    // 4.
                    project.Workflow = os.CreateObject<Workflow>();
                    project.Workflow.Name = "TEP";
                    int order = 0;
                    foreach (WorkingType type in new[] { translation, proofreading })
                    {
                        WorkflowDetail step = os.CreateObject<WorkflowDetail>();
                        step.Workflow = project.Workflow;
                        step.Order = ++order;
                        step.WorkType = type;
                    }
                }
                os.CommitChanges();
                return project.Id;
            }
        }

        /// <summary>
        /// Looks up a property editor of the detail view by property name. The caller uses its
        /// Frame, where the nested list's actions live.
        /// </summary>
        private static ListPropertyEditor Nested(Window detail, string property)
        {
            return (ListPropertyEditor)((DetailView)detail.View).FindItem(property);
        }

        /// <summary>"All" adds the line to both jobs; "Single" only to the job of the selected line.</summary>
        [Theory]
        [InlineData("ProjectJobDetailsAddServiceAll", 2)]
        [InlineData("ProjectJobDetailsAddServiceSingle", 1)]
        public void AddServiceAddsATaskLineToTheJobs(string actionId, int jobsWithEditing)
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid projectId = MakeProject(app);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(WorkingType)))
                {
                    // "Layout check" is created after the project, so no job has such a line yet
                    // and any match afterwards must come from the action.
                    DocumentsTestData.WorkType(os, "Layout check");
                    os.CommitChanges();
                }

                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationProject)).GetObjectByKey<TranslationProject>(projectId));
                Frame tasks = Nested(detail, "TranslationJobTasks").Frame;
                var project = (TranslationProject)detail.View.CurrentObject;
                TranslationJob first = project.TranslationJobCollection.Single(x => x.ProjectName == "Job 0");
                // A line of Job 0 is selected so that the Single action has a job to pick. With
                // the All action, both jobs are expected to get the line anyway.
                app.Select(tasks, first.TranslationJobDetailCollection.First());
                Window popup = app.Execute(tasks, actionId);
                // The popup's current object holds the parameters. The work type and unit are read
                // from the popup's own object space, so they belong to the same object space as
                // the parameters.
                var parameters = (NPBatchJobCreationService)popup.View.CurrentObject;
                parameters.WorkType = popup.View.ObjectSpace.GetObjects<WorkingType>().Single(x => x.Name == "Layout check");
                parameters.Quantity = 5;
                parameters.Unit = popup.View.ObjectSpace.GetObjects<Unit>().First();
                app.Accept();

                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationProject)))
                {
                    // Counts the jobs with a "Layout check" line of quantity 5: 2 with All, 1 with
                    // Single. In either case Job 0 must be one of them.
                    var jobs = os.GetObjectByKey<TranslationProject>(projectId).TranslationJobCollection
                        .Where(x => x.TranslationJobDetailCollection.Any(d => d.WorkingType.Name == "Layout check" && d.Quantity == 5)).ToList();
                    Assert.Equal(jobsWithEditing, jobs.Count);
                    Assert.Contains(jobs, x => x.Id == first.Id);
                }
            }
        }

        /// <summary>One assignment per job and step; a project without a workflow gets a message and none.</summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void CreateAssignmentsMakesAnAssignmentPerJobAndWorkflowStep(bool withWorkflow)
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid projectId = MakeProject(app, withWorkflow);

                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(TranslationProject)).GetObjectByKey<TranslationProject>(projectId));
                // The action lives on the nested assignments list, so it is run on that list's
                // frame.
                app.Execute(Nested(detail, "TranslationAssignmentCollection").Frame, "ProjectCreateAssignments");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationAssignment)))
                {
                    var assignments = os.GetObjects<TranslationAssignment>().ToList();
                    if (withWorkflow)
                    {
                        // 2 jobs times 2 steps gives 4 assignments. Grouping by job checks that
                        // each job has one assignment per step, each with a single detail of that
                        // step's work type.
                        Assert.Equal(4, assignments.Count);
                        Assert.All(assignments.GroupBy(x => x.TranslationJob.Id), x => Assert.Equal(new[] { "Proofreading", "Translation" },
                            x.Select(a => a.TranslationAssignmentDetailCollection.Single().WorkingType.Name).OrderBy(n => n)));
                        Assert.Empty(app.Messages);
                    }
                    else
                    {
                        // Without a workflow, no assignment is made and one message reports the
                        // refusal.
                        Assert.Empty(assignments);
                        Assert.Single(app.Messages);
                    }
                }
            }
        }

        [Fact]
        public void WriteMessageComposesAMailToTheContactWithThePickedProjectFiles()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // The two files are put in a folder under the test database's folder, so each run
                // starts with its own copies.
                string folder = Path.Combine(db.Folder, "project files");
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "a.docx"), "a");
                File.WriteAllText(Path.Combine(folder, "b.docx"), "b");
                Guid projectId = MakeProject(app);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(TranslationProject)))
                {
                    TranslationProject project = os.GetObjectByKey<TranslationProject>(projectId);
                    // The project's Folder points at the two files, which the test expects back as
                    // the mail's attachments.
                    project.Folder = folder;
                    project.CustomerContact = os.CreateObject<Employee>();
                    project.CustomerContact.FirstName = "Ann";
                    project.CustomerContact.Email = "ann@acme.test";
                    os.CommitChanges();
                }

                Window list = DocumentsTestData.ListWith<TranslationProject>(app, projectId);
                app.Execute(list, "ProjectWriteMessageAction");
                app.Accept();                                   // message templates: none chosen
                // After the template dialog, the next popup holds the Files list. All its rows are
                // selected, so both files should be attached.
                Frame files = Nested(app.Popup, "Files").Frame;
                app.Select(files, ((ListView)files.View).CollectionSource.List.Cast<object>().ToArray());
                app.Accept();

                // The last popup shows the composed mail, tied to the project.
                var mail = (MailSenderMessage)app.Popup.View.CurrentObject;
                Assert.Equal(projectId, mail.Project.Id);
                // The contact's address must be the only recipient.
                Assert.Equal("ann@acme.test", mail.MailMessageRecipientCollection.Single().Email);
                Assert.Equal(new[] { "a.docx", "b.docx" }, mail.MailMessageExternalAttachmentCollection.Select(x => Path.GetFileName(x.FilePath)).OrderBy(x => x));
            }
        }
    }
}
