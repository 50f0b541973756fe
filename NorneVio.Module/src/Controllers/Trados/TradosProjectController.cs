/*
 * Adds two drop-down actions to TranslationProject views: one works against a GroupShare server
 * through the GroupShareKit client, the other against Trados Studio projects through
 * HelpersTrados. Each action's Execute handler matches the chosen item's Id and calls a private
 * method. That method reads the current project and checks its link fields (GroupShareId or
 * TradosProjectFilePath). It then calls a helper, opens a popup built on a separate object space,
 * or edits the project's jobs and commits the view's ObjectSpace. The GroupShare sync path creates
 * one job per missing target language, fills it with analysis tasks, then splits its quantities
 * evenly among that language's translators as assignments. Asynchronous GroupShareKit calls are
 * run on the thread pool, and the caller blocks until they finish.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Web;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Web;
using DevExpress.ExpressApp.Actions;
using DevExpress.XtraPrinting;
using DevExpress.Persistent.Validation;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using System.Threading;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.DataProcessing;
using ChangeStatusRequest = Sdl.Community.GroupShareKit.Clients.ChangeStatusRequest;
using Sdl.Community.GroupShareKit;
using DevExpress.ExpressApp.DC;
using System.Threading.Tasks;
using Sdl.Community.GroupShareKit.Models.Response;
using NorneVio.Module.Helpers.Trados;

namespace NorneVio.Module.Controllers.Trados
{
    /// <summary>
    /// Controller for TranslationProject views. The Id strings set in InitializeComponent are the
    /// same strings the two Execute handlers compare, so an Id must be renamed in both places at
    /// once.
    /// </summary>
    public class TradosProjectController : ViewController
    {
        /// <summary>
        /// Container that owns both actions and is disposed together with the controller.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SingleChoiceAction ProjectGroupShareAction;
        private DevExpress.ExpressApp.Actions.SingleChoiceAction ProjectStudioAction;
        #region Initialize
        /// <summary>
        /// Setting TargetObjectType limits activation to views whose object type is
        /// TranslationProject.
        /// </summary>
        public TradosProjectController()
        {
            InitializeComponent();
            TargetObjectType = typeof(TranslationProject);
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            // Outside a debugging session the "packages" item is taken off the Studio menu, so
            // package creation can only be reached while a debugger is attached.
            if (!Debugger.IsAttached)
            {
                var libItem = ProjectStudioAction.Items.FirstOrDefault(x => x.Id == "packages");
                // The null check lets activation continue when the item has already been removed.
                if (libItem != null)
                {
                    ProjectStudioAction.Items.Remove(libItem);
                }
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }
        #endregion

        #region GroupShare

        /// <summary>
        /// All three GroupShare settings must be non-blank before any item runs, so even unlinking
        /// needs credentials. The branches are separate ifs, but the Ids are distinct, so at most
        /// one runs. The parent "Entry 6" item matches none of them.
        /// </summary>
        private void ProjectGroupShareAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            if (Helpers.Helpers.IsNullOrWhiteSpace(SessionParametersUser.GroupShareServer) || Helpers.Helpers.IsNullOrWhiteSpace(SessionParametersUser.GroupSharePassword) || Helpers.Helpers.IsNullOrWhiteSpace(SessionParametersUser.GroupShareUser))
            {
                Helpers.Helpers.ShowMessage(Application, "GroupShare user name, password or server address are not specified. Please open application settings, Integrations tab, and check if these details are provided.", InformationType.Error);
                return;
            }
            if (e.SelectedChoiceActionItem.Id == "new")
            {
                Create();
            }
            if (e.SelectedChoiceActionItem.Id == "link") 
            {
                Link();
            }
            if (e.SelectedChoiceActionItem.Id == "unlink")
            {
                Unlink();
            }
            if (e.SelectedChoiceActionItem.Id == "phases")
            {
                SetPhases(e);
            }
            if (e.SelectedChoiceActionItem.Id == "sync")
            {
                Sync();
            }
            if (e.SelectedChoiceActionItem.Id == "import")
            {
                Import();
            }
            if (e.SelectedChoiceActionItem.Id == "status_complete")
            {
                SetStatus(ChangeStatusRequest.ProjectStatus.Complete);
            }
            if (e.SelectedChoiceActionItem.Id == "status_progress")
            {
                SetStatus(ChangeStatusRequest.ProjectStatus.Inprogress);
            }
            if (e.SelectedChoiceActionItem.Id == "status_archived")
            {
                SetStatus(ChangeStatusRequest.ProjectStatus.Archived);
            }
        }

        private void Create()
        {
            TranslationProject project = (TranslationProject)View.CurrentObject;
            if (project == null)
            {
                return;
            }
            // The callback receives the id of the new GroupShare project, stores it as
            // GroupShareId and commits. Existing jobs keep their link fields, unlike in Link.
            HelpersGroupShare.CreateProjectFromUI(Application, project, project.DocNum.ToString(), project.ProjectName, project.Description, project.Term, (res) =>
            {
                project.GroupShareId = res;
                this.ObjectSpace.CommitChanges();
            });
        }

        private void Link()
        {
            TranslationProject project = Helpers.Helpers.GetSelectedObjectByType<TranslationProject>(View.CurrentObject, ObjectSpace);
            if (project == null)
            {
                return;
            }
            // The non-persistent project list gets its own object space. The accept callback
            // writes to the project in the view's ObjectSpace and commits that space.
            IObjectSpace newOS = Application.CreateObjectSpace(typeof(NPTradosProject));
            ListView lView = Application.CreateListView(newOS, typeof(NPTradosProject), true);
            Application.ShowViewStrategy.ShowViewInPopupWindow(lView, () =>
            {
                NPTradosProject selProject = (NPTradosProject)lView.CurrentObject;
                if (selProject == null)
                {
                    return;
                }
                project.GroupShareId = selProject.ProjectId;
                // Saved before the jobs change: saving a job reloads its project, which would
                // drop an unsaved id.
                this.ObjectSpace.CommitChanges();
                // Every existing job is marked as GroupShare-linked with the chosen id. CreateJob
                // treats a job as already present only when its LinkedCatToolProjectId equals
                // GroupShareId, so this stops a later sync from duplicating these jobs.
                foreach (TranslationJob job in project.TranslationJobCollection)
                {
                    job.LinkedCatTool = CATTool.GroupShare;
                    job.LinkedCatToolProjectId = selProject.ProjectId;
                }
                this.ObjectSpace.CommitChanges();
            });
        }

        private void Unlink()
        {
            TranslationProject project = Helpers.Helpers.GetSelectedObjectByType<TranslationProject>(View.CurrentObject, ObjectSpace);
            if (project == null)
            {
                return;
            }
            // Changes are committed only when an id was present; an unlinked project is left
            // untouched.
            if (!project.GroupShareId.IsNullOrWhiteSpace())
            {
                // * we do not clear CAT information for jobs because actual analysis is still in the GroupShare
                project.GroupShareId = null;
                this.ObjectSpace.CommitChanges();
            }
        }

        private void SetPhases(SingleChoiceActionExecuteEventArgs e)
        {
            // Pending edits are saved and the project is reloaded first, so the phase editor
            // starts from the stored GroupShareId and job data.
            if (ObjectSpace.IsModified)
            {
                ObjectSpace.CommitChanges();
            }
            TranslationProject project = (TranslationProject)View.CurrentObject;
            if (project == null)
            {
                return;
            }
            project.Reload();
            if (project.GroupShareId.IsNullOrWhiteSpace())
            {
                Helpers.Helpers.ShowMessage(Application, "This project is not linked with GroupShare project", InformationType.Error);
                return;
            }
            // The assignment object lives in its own object space, so cancelling the editor leaves
            // the view's ObjectSpace unchanged.
            IObjectSpace newOS = Application.CreateObjectSpace(typeof(NPTradosProjectAssign));
            NPTradosProjectAssign selProject = newOS.CreateObject<NPTradosProjectAssign>();
            selProject.ProjectId = project.GroupShareId;
            selProject.TranslationProject = project;
            var dView = Application.CreateDetailView(newOS, selProject);
            // In WinForms the popup is shown at once. Otherwise the view goes into the action's
            // ShowViewParameters and opens as a modal window when the action finishes.
            if (Application is DevExpress.ExpressApp.Win.WinApplication)
            {
                Application.ShowViewStrategy.ShowViewInPopupWindow(dView);
            }
            else
            {
                e.ShowViewParameters.CreatedView = dView;
                e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
            }
        }

        private void SetStatus(ChangeStatusRequest.ProjectStatus status)
        {
            TranslationProject project = (TranslationProject)View.CurrentObject;
            if (project == null)
            {
                return;
            }
            if (project.GroupShareId.IsNullOrWhiteSpace())
            {
                Helpers.Helpers.ShowMessage(Application, "This project is not linked with GroupShare project", InformationType.Error);
                return;
            }
            // Key is true with the client in Value, or false with an error message in Value, which
            // is shown to the user.
            KeyValuePair<bool, object> clientResult = HelpersGroupShare.GetGroupShareClient();
            if (!clientResult.Key)
            {
                Helpers.Helpers.ShowMessage(Application, clientResult.Value.ToString(), InformationType.Error);
                return;
            }
            GroupShareClient client = (GroupShareClient)clientResult.Value;
            // The async call is started on the default scheduler, so it runs on a pool thread and
            // not on the UI context. Blocking on it here therefore cannot wait on the thread it
            // needs. GetAwaiter().GetResult() throws the original exception, not an
            // AggregateException.
            var tf = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);
            string result = tf.StartNew(() => client.Project.ChangeProjectStatus(new ChangeStatusRequest(project.GroupShareId, status))).Unwrap().GetAwaiter().GetResult();
            // An empty response counts as success. Any returned text counts as failure, and the
            // message shown does not include that text.
            if (result.IsNullOrWhiteSpace())
            {
                Helpers.Helpers.ShowMessage(Application, "Status has been successfully set", InformationType.Success);
            }
            else
            {
                Helpers.Helpers.ShowMessage(Application, "Error during status change", InformationType.Error);
            }
        }

        private void Sync()
        {
            // SyncJobsAndAssignments runs only when the user confirms the question.
            Helpers.Helpers.ShowDialogQuestion(Application, "This function allows to create missing jobs, import analysis results into created jobs, and then create assignments. After operation completes, you will be able to edit created entries. Continue?", SyncJobsAndAssignments);
        }
        private void SyncJobsAndAssignments()
        {
            TranslationProject project = Helpers.Helpers.GetSelectedObjectByType<TranslationProject>(View.CurrentObject, ObjectSpace);
            if (project == null)
            {
                return;
            }
            if (project.GroupShareId.IsNullOrWhiteSpace())
            {
                Helpers.Helpers.ShowMessage(Application, "This project is not linked with GroupShare project. Please establish a link first.", InformationType.Warning);
                return;
            }
            // The job collection is reloaded so the duplicate check in CreateJob also sees jobs
            // saved elsewhere since the view was opened.
            ObjectSpace.ReloadCollection(project.TranslationJobCollection);
            // The progress indicator stays up for the whole sync and is stopped before the result
            // message.
            Helpers.LongOperations.StartLongTermOperation(Application, "Syncing...");
            Helpers.LongOperations.LongOperationStatus = "Syncing...";
            List<string> createdJobs = new List<string>();
            List<string> createdAssignments = new List<string>();
            List<string> createdContractors = new List<string>();
            try
            {
            KeyValuePair<bool, object> clientResult = HelpersGroupShare.GetGroupShareClient();
            if (!clientResult.Key)
            {
                Helpers.Helpers.ShowMessage(Application, clientResult.Value.ToString(), InformationType.Error);
                return;
            }
            GroupShareClient client = (GroupShareClient)clientResult.Value;
            var tf = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);

            NPTradosProject prj = HelpersGroupShare.GetProject(project.GroupShareId);
            if (prj == null)
            {
                Helpers.Helpers.ShowMessage(Application, "The linked GroupShare project could not be found.", InformationType.Error);
                return;
            }
            // Every file of the project is fetched once. Assignees and phases are read from these
            // records, not from separate calls.
            IReadOnlyList<File> projectFiles = tf.StartNew(() => client.Project.GetAllFilesForProject(project.GroupShareId)).Unwrap().GetAwaiter().GetResult();
            List<Contractor> contractors = ObjectSpace.GetObjects<Contractor>().ToList();
            // Files whose role contains "Source" are dropped, and the rest are grouped by language
            // code, one group per target language. For example, three de-DE files and two fr-FR
            // files give two groups and two CreateJob calls.
            foreach (IGrouping<string, File> g in projectFiles.Where(x => !x.FileRole.Contains("Source")).GroupBy(x => x.LanguageCode))
            {
                // CreateJob returns null when a linked job for this language pair already exists.
                // That language then gets no new assignments either.
                TranslationJob job = CreateJob(client, tf, project, prj, g.Key);
                {
                    if (job != null)
                    {
                        createdJobs.Add(job.Number);
                        // Only files in the "Translation" phase add assignees, and a user is kept
                        // once by UserId. A translator on several files of the language is
                        // therefore counted once.
                        List<UserDetails> assignees = new List<UserDetails>();
                        foreach (var pr in g)
                        {
                            if (pr.Assignment.ProjectPhase != "Translation")
                            {
                                continue;
                            }
                            foreach (UserDetails assignee in pr.Assignees)
                            {
                                if (assignees.FirstOrDefault(x => x.UserId == assignee.UserId) == null)
                                {
                                    assignees.Add(assignee);
                                }
                            }
                        }

                        foreach (UserDetails assignee in assignees)
                        {
                            // Each assignee gets an equal share. With three assignees a detail of
                            // 1000 becomes 333.33 each, so the parts can sum to 999.99. The loop
                            // never runs when there are no assignees, so there is no division by
                            // zero.
                            decimal share = 1m / assignees.Count;
                            // Contractors are matched on GroupShareId against the list loaded once
                            // above. New ones are added to that list, so a user who appears under
                            // several languages is created only once.
                            Contractor contr = contractors.FirstOrDefault(x => x.GroupShareId == assignee.UserId);
                            if (contr == null)
                            {
                                contr = ObjectSpace.CreateObject<Contractor>();
                                contr.Name = assignee.DisplayName;
                                contr.Email = assignee.Email;
                                contr.GroupShareId = assignee.UserId;
                                contractors.Add(contr);
                                createdContractors.Add(assignee.DisplayName);
                            }
                            TranslationAssignment anAssignment = ObjectSpace.CreateObject<TranslationAssignment>();
                            anAssignment.TranslationJob = job;
                            anAssignment.Contractor = contr;
                            // After LoadJobData the assignment's details are scaled by the share
                            // below and repriced with GetPrice before DoTransactions runs.
                            anAssignment.LoadJobData(null);
                            createdAssignments.Add(anAssignment.Number);
                            foreach (TranslationAssignmentDetail item in anAssignment.TranslationAssignmentDetailCollection)
                            {
                                // The quantity is rounded to two decimals with midpoint values
                                // rounded away from zero, for example 333.335 becomes 333.34.
                                item.Quantity = decimal.Round(item.Quantity * share, 2, MidpointRounding.AwayFromZero);
                                item.GetPrice();
                            }

                            anAssignment.DoTransactions();
                        }
                    }
                }
            }

            }
            catch
            {
                ObjectSpace.Rollback();
                throw;
            }
            finally
            {
                Helpers.LongOperations.StopLongOperation(Application);
            }
            // Whether anything was created is judged only by pending changes. If every job already
            // existed, nothing is committed and the information message is shown.
            if (ObjectSpace.IsModified)
            {
                ObjectSpace.CommitChanges();
                // The message lists job numbers, and also new contractors and assignments when
                // there are any.
                string message = $"Successfully created jobs: {createdJobs.Count}. List of jobs:" + Environment.NewLine + string.Join(", ", createdJobs);
                if (createdContractors.Any())
                {
                    message += Environment.NewLine + Environment.NewLine + "Created contractors:" + Environment.NewLine + string.Join(Environment.NewLine, createdContractors);
                }
                if (createdAssignments.Any())
                {
                    message += Environment.NewLine + Environment.NewLine + $"Created assignments ({createdAssignments.Count}):" + Environment.NewLine + string.Join(Environment.NewLine, createdAssignments);
                }
                Helpers.Helpers.ShowMessage(Application, message, InformationType.Success);
                View.Refresh();
            }
            else
            {
                Helpers.Helpers.ShowMessage(Application, "There was nothing to sync. All jobs from this GroupShare project already exist in EvvaVo.", InformationType.Info);
            }
        }

        private void Import()
        {
            TranslationProject vm = (TranslationProject)View.CurrentObject;
            // A source language is required because its Iso2 code is passed to ImportAnalysis.
            if (vm == null || vm.SourceLanguage == null)
            {
                return;
            }
            // Pending edits are saved first so the import works on the stored project.
            if (ObjectSpace.IsModified)
            {
                ObjectSpace.CommitChanges();
            }
            string prjId = vm.GroupShareId;
            if (prjId.IsNullOrWhiteSpace())
            {
                return;
            }
            // The callback runs after the import, saves anything it changed, then calls
            // UpdateJobTasks on the project.
            HelpersGroupShare.ImportAnalysis(Application, vm, prjId, null, vm.SourceLanguage.Iso2, () =>
             {
                 if (ObjectSpace.IsModified)
                 {
                     ObjectSpace.CommitChanges();
                 }
                 vm.UpdateJobTasks();
             });
        }

        /// <summary>
        /// Returns a new job for the project's GroupShare link and the given target language, or
        /// null if one already exists. The job gets the project's due date, the language pair and
        /// word-count tasks from the GroupShare analysis reports for that language.
        /// </summary>
        TranslationJob CreateJob(GroupShareClient client, TaskFactory tf, TranslationProject project, NPTradosProject pi, string targetLangStr)
        {
            // Both languages are looked up by ISO code and created if missing, so the id
            // comparison below always has objects to compare.
            Language sourceLang = Helpers.Helpers.CreateLanguageByIsoIfNotExist(ObjectSpace, String.Empty, pi.SourceLanguage);
            Language targetLang = Helpers.Helpers.CreateLanguageByIsoIfNotExist(ObjectSpace, String.Empty, targetLangStr);
            // A job counts as existing only if both of its languages are set, their ids match this
            // pair, and it is linked to the same GroupShare project. A job with the same pair that
            // is unlinked or linked elsewhere does not stop a new one being created.
            TranslationJob job = project.TranslationJobCollection
                .Where(x =>
                x.LanguageCombination != null && x.LanguageCombination.LanguageTarget != null && x.LanguageCombination.LanguageSource != null &&
                x.LanguageCombination.LanguageSource.Id == sourceLang.Id && x.LanguageCombination.LanguageTarget.Id == targetLang.Id)
                .FirstOrDefault(x => x.LinkedCatToolProjectId == project.GroupShareId);
            if (job != null)
            {
                return null;
            }

            job = ObjectSpace.CreateObject<TranslationJob>();
            job.TranslationProjectBig = project;
            job.Term = pi.DueDate;
            job.LinkedCatToolProjectId = project.GroupShareId;
            job.LinkedCatTool = CATTool.GroupShare;
            job.LanguageCombination = Helpers.Helpers.CreateLanguagePairIfNotExist(ObjectSpace, sourceLang, targetLang);

            // Reports are requested for this target language only.
            IReadOnlyList<AnalysisReports> analysisReports = tf.StartNew(() => client.Project.GetAnalysisReports(project.GroupShareId, targetLangStr)).Unwrap().GetAwaiter().GetResult();
            // Each report adds its categories as task lines, and totals, amount and transactions
            // are recalculated after each one. With several reports the lines accumulate. With
            // none, the job is returned with no tasks and no calculation.
            foreach (AnalysisReports anAnalysisReport in analysisReports)
            {
                AddJobTask(ObjectSpace, job, Convert.ToDecimal(anAnalysisReport.Report.Task.BatchTotal.Analyse.New.Words), "new", 0, 0);
                AddJobTask(ObjectSpace, job, Convert.ToDecimal(anAnalysisReport.Report.Task.BatchTotal.Analyse.CrossFileRepeated.Words), "crossfile", 0, 0);
                AddJobTask(ObjectSpace, job, Convert.ToDecimal(anAnalysisReport.Report.Task.BatchTotal.Analyse.Exact.Words), "exact", 0, 0);
                AddJobTask(ObjectSpace, job, Convert.ToDecimal(anAnalysisReport.Report.Task.BatchTotal.Analyse.InContextExact.Words), "context", 0, 0);
                AddJobTask(ObjectSpace, job, Convert.ToDecimal(anAnalysisReport.Report.Task.BatchTotal.Analyse.Perfect.Words), "perfect", 0, 0);
                AddJobTask(ObjectSpace, job, Convert.ToDecimal(anAnalysisReport.Report.Task.BatchTotal.Analyse.Repeated.Words), "repeated", 0, 0);
                // Each fuzzy band passes its minimum and maximum match values, so DetectFuzzyType
                // can place it within the job's fuzzy scheme.
                foreach (Fuzzy fuzzy in anAnalysisReport.Report.Task.BatchTotal.Analyse.Fuzzy)
                {
                    AddJobTask(ObjectSpace, job, Convert.ToDecimal(fuzzy.Words), "fuzzy", Convert.ToInt32(fuzzy.MinimumMatchValue), Convert.ToInt32(fuzzy.MaximumMatchValue));
                }
                job.CalculateWeightQuantity();
                job.CalculateAmount();
                job.DoTransactions();
            }
            return job;
        }
        
        void AddJobTask(IObjectSpace os, TranslationJob job, decimal quantity, string fuzzyType, int min, int max)
        {
            // Quantities below one word, including zero and fractions such as 0.5, create no task
            // line.
            if (quantity < 1)
            {
                return;
            }
            TranslationJobDetail detail = ObjectSpace.CreateObject<TranslationJobDetail>();
            detail.TranslationProject = job;
            detail.Quantity = quantity;
            // The GroupShare category name and match range are turned into a fuzzy type of the
            // job's scheme, and the rate is then set from that type.
            detail.FuzzyType = Helpers.Analysis.HelpersAnalysis.DetectFuzzyType(fuzzyType, min, max, job.FuzzyScheme);
            detail.DetectRate();
        }
        #endregion

        #region SDL Trados Studio

        /// <summary>
        /// Unlike the GroupShare handler, this one needs no credentials and returns after the first
        /// matching Id.
        /// </summary>
        private void ProjectStudioAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            if (e.SelectedChoiceActionItem.Id == "create")
            {
                StudioCreate();
                return;
            }
            if (e.SelectedChoiceActionItem.Id == "sync")
            {
                StudioSync();
                return;
            }
            if (e.SelectedChoiceActionItem.Id == "link")
            {
                StudioLink();
                return;
            }
            if (e.SelectedChoiceActionItem.Id == "unlink")
            {
                StudioUnlink();
                return;
            }
            if (e.SelectedChoiceActionItem.Id == "import")
            {
                StudioImport();
                return;
            }
            if (e.SelectedChoiceActionItem.Id == "packages")
            {
                StudioCreatePackages();
                return;
            }
        }

        private void StudioLink()
        {
            TranslationProject project = (TranslationProject)View.CurrentObject;
            if (project == null)
            {
                return;
            }
            IObjectSpace newOS = Application.CreateObjectSpace(typeof(NPTradosStudioProject));
            ListView lView = Application.CreateListView(newOS, typeof(NPTradosStudioProject), true);
            Application.ShowViewStrategy.ShowViewInPopupWindow(lView, () =>
            {
                NPTradosStudioProject selProject = (NPTradosStudioProject)lView.CurrentObject;
                if (selProject == null)
                {
                    return;
                }
                // The Studio id and project file path are stored on the project and on every job.
                // StudioSync later needs TradosProjectFilePath.
                project.TradosProjectId = selProject.Id.ToString();
                project.TradosProjectFilePath = selProject.ProjectFilePath;
                // Saved before the jobs change, as in Link.
                this.ObjectSpace.CommitChanges();
                foreach (TranslationJob job in project.TranslationJobCollection)
                {
                    job.LinkedCatTool = CATTool.Trados;
                    job.LinkedCatToolProjectId = selProject.Id.ToString();
                    job.LinkedCatToolFilePath = selProject.ProjectFilePath;
                }
                this.ObjectSpace.CommitChanges();
                Helpers.Helpers.ShowMessage(Application, null, InformationType.Success, "Messages", "SuccessfullyLinked");
            });
        }

        private void StudioUnlink()
        {
            TranslationProject project = (TranslationProject)View.CurrentObject;
            if (project == null)
            {
                return;
            }
            // Link fields are cleared with empty strings, and each job's LinkedCatTool is set to
            // null, in the view's ObjectSpace, then committed together.
            project.TradosProjectId = string.Empty;
            project.TradosProjectFilePath = string.Empty;
            // Saved before the jobs change, as in Link.
            this.ObjectSpace.CommitChanges();
            foreach (TranslationJob job in project.TranslationJobCollection)
            {
                // * we do not clear CAT tool language files because they are still new/extracted etc. and language pairs are the same as the ones which job is based on
                job.LinkedCatTool = null;
                job.LinkedCatToolFilePath = string.Empty;
                job.LinkedCatToolProjectId = string.Empty;
            }
            this.ObjectSpace.CommitChanges();
            Helpers.Helpers.ShowMessage(Application, null, InformationType.Success, "Messages\\Trados", "UnlinkedProject");
        }

        private void StudioCreate()
        {
            TranslationProject project = (TranslationProject)View.CurrentObject;
            if (project == null)
            {
                return;
            }
            // Every value the Studio helper needs is read from the project, including its folder,
            // languages, customer and fuzzy scheme.
            HelpersTrados.CreateProjectFromUI(Application, project, ObjectSpace, project.DocNum.ToString(), project.Description, project.Term, project.Folder, project.SourceLanguage, project.TargetLanguageCollection.ToList(), project.Customer, project.FuzzyScheme);
        }

        private void StudioSync()
        {
            TranslationProject project = (TranslationProject)View.CurrentObject;
            if (project == null)
            {
                return;
            }
            // Without a stored project file path, a warning is shown and no analysis is read.
            if (project.TradosProjectFilePath.IsNullOrWhiteSpace())
            {
                Helpers.Helpers.ShowMessage(Application, string.Empty, InformationType.Warning, "Messages\\Trados", "ErrorNotLinked");
                return;
            }
            HelpersTrados.GetAnalysis(Application, project, project.TradosProjectFilePath, project.FuzzyScheme);
        }
        private void StudioImport()
        {
            TranslationProject project = (TranslationProject)View.CurrentObject;
            if (project == null)
            {
                return;
            }
            // Makes the same GetAnalysis call as StudioSync; only StudioSync checks for a file
            // path first.
            HelpersTrados.GetAnalysis(Application, project, project.TradosProjectFilePath, project.FuzzyScheme);
        }

        private void StudioCreatePackages()
        {
            TranslationProject project = (TranslationProject)View.CurrentObject;
            if (project == null)
            {
                return;
            }
            // The package and its files live in their own object space. The project is fetched
            // into that space and reloaded so the package folder and file list come from stored
            // data.
            IObjectSpace newOS = Application.CreateObjectSpace(typeof(NPTradosStudioCreatePackage));
            NPTradosStudioCreatePackage package = newOS.CreateObject<NPTradosStudioCreatePackage>();
            TranslationProject prj = newOS.GetObject(project);
            if (prj != null)
            {
                prj.Reload();
                package.TranslationProject = newOS.GetObject(project);
                package.PackageFolder = package.TranslationProject.Folder;
            }
            // A null result adds no files, and the popup opens with an empty list.
            List<NPTradosStudioCreatePackageItem> files = HelpersTrados.GetProjectFiles(Application, newOS, package.TranslationProject);
            if (files != null)
            {
                package.Files.AddRange(files);
            }
            var detailView = Application.CreateDetailView(newOS, package);
            // The accept callback is empty, so closing the popup does nothing further in this
            // controller.
            Application.ShowViewStrategy.ShowViewInPopupWindow(detailView, () =>
            {
            });
        }
        #endregion
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container also disposes the two actions it owns.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds both actions and their item trees. "Entry 6" is only a parent that holds the
        /// three status items. ItemIsOperation and ShowItemsOnClick make a click open the menu, and
        /// each item runs the Execute handler with its own Id.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ProjectGroupShareAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            this.ProjectStudioAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            ChoiceActionItem choiceActionItem1 = new ChoiceActionItem();
            ChoiceActionItem choiceActionItem2 = new ChoiceActionItem();
            ChoiceActionItem choiceActionItem3 = new ChoiceActionItem();
            ChoiceActionItem choiceActionItem4 = new ChoiceActionItem();
            ChoiceActionItem choiceActionItem5 = new ChoiceActionItem();
            ChoiceActionItem choiceActionItem6 = new ChoiceActionItem();
            ChoiceActionItem choiceActionItem7 = new ChoiceActionItem();
            ChoiceActionItem choiceActionItem8 = new ChoiceActionItem();
            ChoiceActionItem choiceActionItem9 = new ChoiceActionItem();
            ChoiceActionItem choiceActionItem10 = new ChoiceActionItem();
            ChoiceActionItem choiceActionItem11 = new ChoiceActionItem();
            ChoiceActionItem choiceActionItem13 = new ChoiceActionItem();
            ChoiceActionItem choiceActionItem14 = new ChoiceActionItem();
            ChoiceActionItem choiceActionItem15 = new ChoiceActionItem();
            ChoiceActionItem choiceActionItem16 = new ChoiceActionItem();
            ChoiceActionItem choiceActionItem17 = new ChoiceActionItem();
            // 
            // ProjectGroupShareAction
            // 
            this.ProjectGroupShareAction.Caption = "GroupShare";
            this.ProjectGroupShareAction.Category = "Edit";
            this.ProjectGroupShareAction.ConfirmationMessage = null;
            this.ProjectGroupShareAction.Id = "ProjectGroupShareAction";
            this.ProjectGroupShareAction.ImageName = "logo.groupshare";
            choiceActionItem1.Caption = "Create a new project in GroupShare";
            choiceActionItem1.Id = "new";
            choiceActionItem1.ImageName = "Action_New";
            choiceActionItem1.Shortcut = null;
            choiceActionItem1.ToolTip = null;
            choiceActionItem2.Caption = "Link with GroupShare project";
            choiceActionItem2.Data = "";
            choiceActionItem2.Id = "link";
            choiceActionItem2.ImageName = "link";
            choiceActionItem2.Shortcut = null;
            choiceActionItem2.ToolTip = null;
            choiceActionItem3.Caption = "Unlink from GroupShare project";
            choiceActionItem3.Data = "";
            choiceActionItem3.Id = "unlink";
            choiceActionItem3.ImageName = "Unlink";
            choiceActionItem3.Shortcut = null;
            choiceActionItem3.ToolTip = null;
            choiceActionItem4.Caption = "Manage phases";
            choiceActionItem4.Id = "phases";
            choiceActionItem4.ImageName = "spr.workflow";
            choiceActionItem4.Shortcut = null;
            choiceActionItem4.ToolTip = null;
            choiceActionItem5.Caption = "Import analysis results";
            choiceActionItem5.Id = "import";
            choiceActionItem5.ImageName = "Import";
            choiceActionItem5.Shortcut = null;
            choiceActionItem5.ToolTip = null;
            choiceActionItem6.Caption = "Sync jobs/assignments";
            choiceActionItem6.Id = "sync";
            choiceActionItem6.ImageName = "refresh";
            choiceActionItem6.Shortcut = null;
            choiceActionItem6.ToolTip = null;
            choiceActionItem7.Caption = "Set status";
            choiceActionItem7.Id = "Entry 6";
            choiceActionItem7.ImageName = "other.Action_Change_State";
            choiceActionItem8.Caption = "Completed";
            choiceActionItem8.Id = "status_complete";
            choiceActionItem8.ImageName = null;
            choiceActionItem8.Shortcut = null;
            choiceActionItem8.ToolTip = null;
            choiceActionItem9.Caption = "In progress";
            choiceActionItem9.Id = "status_progress";
            choiceActionItem9.ImageName = null;
            choiceActionItem9.Shortcut = null;
            choiceActionItem9.ToolTip = null;
            choiceActionItem10.Caption = "Archived";
            choiceActionItem10.Id = "status_archived";
            choiceActionItem10.ImageName = null;
            choiceActionItem10.Shortcut = null;
            choiceActionItem10.ToolTip = null;
            choiceActionItem7.Items.Add(choiceActionItem8);
            choiceActionItem7.Items.Add(choiceActionItem9);
            choiceActionItem7.Items.Add(choiceActionItem10);
            choiceActionItem7.Shortcut = null;
            choiceActionItem7.ToolTip = null;
            this.ProjectGroupShareAction.Items.Add(choiceActionItem1);
            this.ProjectGroupShareAction.Items.Add(choiceActionItem2);
            this.ProjectGroupShareAction.Items.Add(choiceActionItem3);
            this.ProjectGroupShareAction.Items.Add(choiceActionItem4);
            this.ProjectGroupShareAction.Items.Add(choiceActionItem5);
            this.ProjectGroupShareAction.Items.Add(choiceActionItem6);
            this.ProjectGroupShareAction.Items.Add(choiceActionItem7);
            this.ProjectGroupShareAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.ProjectGroupShareAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.ProjectGroupShareAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.ProjectGroupShareAction.ShowItemsOnClick = true;
            this.ProjectGroupShareAction.ToolTip = null;
            this.ProjectGroupShareAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.ProjectGroupShareAction_Execute);
            // 
            // ProjectStudioAction
            // 
            this.ProjectStudioAction.Caption = "SDL Trados Studio";
            this.ProjectStudioAction.Category = "Edit";
            this.ProjectStudioAction.ConfirmationMessage = null;
            this.ProjectStudioAction.Id = "ProjectStudioAction";
            this.ProjectStudioAction.ImageName = "logo.trados";
            choiceActionItem11.Caption = "Create a project in Studio";
            choiceActionItem11.Id = "create";
            choiceActionItem11.ImageName = "Actions_AddCircled";
            choiceActionItem11.Shortcut = null;
            choiceActionItem11.ToolTip = null;
            choiceActionItem13.Caption = "Import analysis report";
            choiceActionItem13.Id = "import";
            choiceActionItem13.ImageName = "Import";
            choiceActionItem13.Shortcut = null;
            choiceActionItem13.ToolTip = null;
            choiceActionItem14.Caption = "Create missing jobs";
            choiceActionItem14.Id = "sync";
            choiceActionItem14.ImageName = "doc.jobcreate";
            choiceActionItem14.Shortcut = null;
            choiceActionItem14.ToolTip = null;
            choiceActionItem15.Caption = "Link with existing Studio project";
            choiceActionItem15.Id = "link";
            choiceActionItem15.ImageName = "link";
            choiceActionItem15.Shortcut = null;
            choiceActionItem15.ToolTip = null;
            choiceActionItem16.Caption = "Unlink from Studio project";
            choiceActionItem16.Id = "unlink";
            choiceActionItem16.ImageName = "Unlink";
            choiceActionItem16.Shortcut = null;
            choiceActionItem16.ToolTip = null;
            choiceActionItem17.Caption = "Create packages to contractors";
            choiceActionItem17.Id = "packages";
            choiceActionItem17.ImageName = "other.package";
            choiceActionItem17.Shortcut = null;
            choiceActionItem17.ToolTip = null;
            this.ProjectStudioAction.Items.Add(choiceActionItem11);
            this.ProjectStudioAction.Items.Add(choiceActionItem13);
            this.ProjectStudioAction.Items.Add(choiceActionItem14);
            this.ProjectStudioAction.Items.Add(choiceActionItem15);
            this.ProjectStudioAction.Items.Add(choiceActionItem16);
            this.ProjectStudioAction.Items.Add(choiceActionItem17);
            this.ProjectStudioAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.ProjectStudioAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.ProjectStudioAction.ShowItemsOnClick = true;
            this.ProjectStudioAction.ToolTip = null;
            this.ProjectStudioAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.ProjectStudioAction_Execute);
            // 
            // TradosProjectController
            // 
            this.Actions.Add(this.ProjectGroupShareAction);
            this.Actions.Add(this.ProjectStudioAction);
        }
        #endregion
    }
}
