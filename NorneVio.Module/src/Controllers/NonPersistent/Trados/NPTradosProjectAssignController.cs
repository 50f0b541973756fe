/*
 * Lets staff reassign a server project's files and move them to a new phase from a dialog.
 * OnActivated fills the NPTradosProjectAssign object's Files with the project's assigned files and
 * links each file to a translation job by target language. It then hooks the dialog's Accepting
 * event. OnViewControlsCreated checks the current assignees against Contractor records and offers
 * to create the missing ones. On accept, Dc_Accepting validates the chosen phase and vendors,
 * resolves each vendor's server user name, and sends one assignment request followed by one phase
 * request for the files that got new vendors.
 */
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using Sdl.Community.GroupShareKit;
using System.Threading.Tasks;
using Sdl.Community.GroupShareKit.Models.Response;
using System.Linq;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers.Trados;
using Sdl.Community.GroupShareKit.Clients;
using File = Sdl.Community.GroupShareKit.Models.Response.File;
using NorneVio.Module.Helpers;
using System;

namespace NorneVio.Module.Controllers.NonPersistent.Trados
{
    public class NPTradosProjectAssignController : ViewController<DetailView>
    {
        private System.ComponentModel.IContainer components;

        public NPTradosProjectAssignController()
        {
            InitializeComponent();
            TargetObjectType = typeof(NPTradosProjectAssign);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            var project = (NPTradosProjectAssign)View.CurrentObject;
            // Without a current object or a ProjectId there is nothing to load, and the Accepting
            // handler is not hooked either.
            if (project == null || Helpers.Helpers.IsNullOrWhiteSpace(project.ProjectId))
            {
                return;
            }
            var result = HelpersGroupShare.GetGroupShareClient();
            if (!result.Key)
            {
                // Without a server client the dialog closes at once.
                View.Close();
                return;
            }
            var groupShareClient = (GroupShareClient)result.Value;
            IReadOnlyList<File> files;

            try
            {
                // If starting the request throws, the inner lambda returns null. Unwrap turns a
                // null inner task into a cancelled task, so GetResult throws and the outer catch
                // shows the message, just as it does for a failed request.
                var task = new TaskFactory().StartNew<Task<IReadOnlyList<File>>>(() =>
                {
                    try
                    {
                        return groupShareClient.Project.GetAllFilesForProject(project.ProjectId);
                    }
                    catch
                    {
                        return null;
                    }
                });
                files = task.Unwrap().GetAwaiter().GetResult();
            }
            catch
            {
                Helpers.Helpers.ShowMessage(Application, "Can't get files for this project. Maybe it was deleted from server.");
                return;
            }

            var i = 1;
            // Only files with an assignment are listed, numbered from 1 in the order the server
            // returns them.
            foreach (var file in files.Where(x => x.Assignment != null).ToList())
            {
                // AssignedUsersList keeps the server assignees for the missing-contractor check in
                // OnViewControlsCreated.
                var assignFile = new NPTradosProjectAssignFile
                {
                    DueDate = file.Assignment?.DueDate,
                    Name = file.FileName,
                    Language = file.LanguageCode,
                    FileId = file.UniqueId.ToString(),
                    ID = i,
                    Phase = file.Assignment.ProjectPhase,
                    AssignedUsersList = file.Assignees,
                };
                if (file.Assignees != null)
                {
                    // Display names are joined for showing; for example, assignees named A and B
                    // give "A, B".
                    assignFile.AssignedUsers = string.Join(", ", file.Assignees.Select(x => x.DisplayName));
                }
                if (project.TranslationProject != null)
                {
                    // The file's language code is mapped to a language record. The job picked is
                    // the first job of the linked translation project whose target language has
                    // that record's Id, or null when none matches.
                    var targetLanguage = Helpers.Helpers.FindLanguage(ObjectSpace, file.LanguageCode);
                    if (targetLanguage != null)
                    {
                        assignFile.TranslationJob = project.TranslationProject.TranslationJobCollection.FirstOrDefault(x => x.LanguageCombination != null && x.LanguageCombination.LanguageTarget != null && x.LanguageCombination.LanguageTarget.Id == targetLanguage.Id);
                    }
                }
                project.Files.Add(assignFile);
                i += 1;
            }

            // Accepting is only hooked when the frame has a DialogController, so outside a dialog
            // nothing is ever sent.
            var dc = Frame.GetController<DialogController>();
            if (dc != null)
            {
                dc.Accepting += Dc_Accepting;
            }
        }

        /// <summary>
        /// Runs when the dialog is accepted; setting e.Cancel keeps the dialog open so the user can
        /// correct the input.
        /// </summary>
        private void Dc_Accepting(object sender, DialogControllerAcceptingEventArgs e)
        {
            var project = (NPTradosProjectAssign)View.CurrentObject;
            if (project == null)
            {
                return;
            }
            if (project.Phase == null)
            {
                Helpers.Helpers.ShowMessage(Application, "Please select new phase", InformationType.Warning);
                e.Cancel = true;
                return;
            }
            // Every newly chosen vendor must carry a GroupShareId, because the server user is
            // looked up by it. One unlinked vendor in any file cancels the whole accept before
            // anything is sent.
            foreach (var file in project.Files)
            {
                foreach (var contractor in file.AssignedUsersNew)
                {
                    if (Helpers.Helpers.IsNullOrWhiteSpace(contractor.GroupShareId))
                    {
                        Helpers.Helpers.ShowMessage(Application, string.Format("You're trying to assign a vendor ({0}), which is not linked with GroupShare user. This contractor can't be used for assignment. Please fix this and try again.", contractor.FullName), InformationType.Warning);
                        e.Cancel = true;
                        return;
                    }
                }
            }
            var result = HelpersGroupShare.GetGroupShareClient();
            if (!result.Key)
            {
                // On failure, Value holds something whose text is shown instead of a client.
                Helpers.Helpers.ShowMessage(Application, result.Value.ToString());
                return;
            }
            var groupShareClient = (GroupShareClient)result.Value;
            // One factory runs every server call below, and each call is waited on before the next
            // line runs.
            var task = new TaskFactory();
            var changePhaseFiles = new List<ChangePhaseRequest.File>();
            var changeUserFiles = new List<ChangeAssignmentRequest.File>();
            foreach (var file in project.Files)
            {
                // Files without newly chosen vendors are left out of both requests, so their
                // assignees and phase on the server are not touched.
                if (file.AssignedUsersNew != null && file.AssignedUsersNew.Any())
                {
                    // Both lists get one entry per such file, all with the single phase picked for
                    // the project.
                    changePhaseFiles.Add(new ChangePhaseRequest.File()
                    {
                        PhaseId = project.Phase.PhaseId,
                        LanguageFileId = file.FileId
                    });
                    var user = new ChangeAssignmentRequest.File();
                    user.LanguageFileId = file.FileId;
                    user.PhaseId = project.Phase.PhaseId;
                    var users = new List<string>();
                    foreach (var contractor in file.AssignedUsersNew)
                    {
                        // A missing stored user name is fetched by GroupShareId and written back
                        // to the Contractor in a separate object space, so later accepts reuse it.
                        // The name is only sent when that Contractor is found there.
                        if (Helpers.Helpers.IsNullOrWhiteSpace(contractor.GroupShareUserName))
                        {
                            var groupShareUser = task.StartNew<Task<User>>(() => groupShareClient.User.GetUserById(contractor.GroupShareId)).Unwrap().GetAwaiter().GetResult();
                            if (groupShareUser != null)
                            {
                                using (var os = Application.CreateObjectSpace(typeof(Contractor)))
                                {
                                    var contractorInSpace = os.GetObject<Contractor>(contractor);
                                    if (contractorInSpace != null)
                                    {
                                        contractorInSpace.GroupShareUserName = groupShareUser.Name;
                                        users.Add(groupShareUser.Name);
                                        os.CommitChanges();
                                    }
                                }
                            }
                        }
                        else
                        {
                            users.Add(contractor.GroupShareUserName);
                        }
                    }
                    // Distinct drops repeated names; for example, two vendors with the same server
                    // user name send it once.
                    user.AssignedUsers = users.Distinct().ToArray();
                    if (file.DueDate.HasValue)
                    {
                        // SpecifyKind only marks the value as UTC; the clock time itself is not
                        // converted.
                        user.DueDate = DateTime.SpecifyKind(file.DueDate.Value, DateTimeKind.Utc);
                    }
                    changeUserFiles.Add(user);
                }
            }
            // Assignments are changed first. When this step reports failure, the error is shown
            // and the phase request is never sent.
            var changeUsersResult = task.StartNew(() =>
            {
                try
                {
                    groupShareClient.Project.ChangeAssignments(project.ProjectId, new ChangeAssignmentRequest(project.Comment, changeUserFiles.ToArray()));
                    return new KeyValuePair<bool, string>(true, string.Empty);
                }
                catch (Exception ex)
                {
                    return new KeyValuePair<bool, string>(false, ex.Message);
                }
            }).GetAwaiter().GetResult();
            if (!changeUsersResult.Key)
            {
                Helpers.Helpers.ShowMessage(Application, "An error during phase change:" + Environment.NewLine + Environment.NewLine + changeUsersResult.Value, InformationType.Error);
                return;
            }
            var changePhaseResult = task.StartNew(() =>
            {
                try
                {
                    // The phase call is skipped when no file got new vendors.
                    if (changePhaseFiles.Any())
                    {
                        groupShareClient.Project.ChangePhases(project.ProjectId, new ChangePhaseRequest(project.Comment, changePhaseFiles.ToArray()));
                    }
                    return new KeyValuePair<bool, string>(true, string.Empty);
                }
                catch (Exception ex)
                {
                    return new KeyValuePair<bool, string>(false, ex.Message);
                }
            }).GetAwaiter().GetResult();
            if (!changePhaseResult.Key)
            {
                Helpers.Helpers.ShowMessage(Application, "An error during phase change:" + Environment.NewLine + Environment.NewLine + changePhaseResult.Value, InformationType.Error);
                return;
            }
            Helpers.Helpers.ShowMessage(Application, "Your changes has been successfully applied!", InformationType.Success);
        }

        /// <summary>
        /// Runs after OnActivated has filled Files, so it can compare their server assignees with
        /// the local Contractor records.
        /// </summary>
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            var project = (NPTradosProjectAssign)View.CurrentObject;
            if (project == null || Helpers.Helpers.IsNullOrWhiteSpace(project.ProjectId))
            {
                return;
            }
            var contractors = ObjectSpace.GetObjects<Contractor>().ToList();
            var missingContractors = new List<UserDetails>();
            foreach (var file in project.Files)
            {
                if (file.AssignedUsersList == null)
                {
                    continue;
                }
                foreach (var contractor in file.AssignedUsersList)
                {
                    // An assignee counts as missing when no Contractor has its UserId as
                    // GroupShareId. The second test keeps each user once, even when that user is
                    // assigned to several files.
                    if (contractors.FirstOrDefault(x => x.GroupShareId == contractor.UserId) == null && missingContractors.FirstOrDefault(x => x.UserId == contractor.UserId) == null)
                    {
                        missingContractors.Add(contractor);
                    }
                }
            }
            if (missingContractors.Any())
            {
                var message = "The following vendors are used in this project but do not exist in the EvvaVo database:" + Environment.NewLine;
                message += string.Join(Environment.NewLine, missingContractors.Select(x => x.DisplayName));
                message += Environment.NewLine + Environment.NewLine + "To make assignment function working correctly, it is needed that Contractor list contains corresponding entry for each of GroupShare users. Would you like to automatically create missing contractors (with only name and e-mail fields; other fields can be filled later)?";
                // The creation code runs as the callback of the question dialog; the last argument
                // is passed as null.
                Helpers.Helpers.ShowDialogQuestion(Application, message, () =>
                {
                    // New contractors get only name, e-mail and GroupShareId, and all of them are
                    // saved with one commit in their own object space.
                    using (var conOs = Application.CreateObjectSpace(typeof(Contractor)))
                    {
                        foreach (var user in missingContractors)
                        {
                            var contractor = conOs.CreateObject<Contractor>();
                            contractor.Name = user.DisplayName;
                            contractor.Email = user.Email;
                            contractor.GroupShareId = user.UserId;
                        }
                        conOs.CommitChanges();
                        Helpers.Helpers.ShowMessage(Application, string.Format("Missing contractors ({0}) were successfully created", missingContractors.Count));
                    }
                }, null);
            }
        }
        protected override void OnDeactivated()
        {
            var dc = Frame?.GetController<DialogController>();
            if (dc != null)
            {
                dc.Accepting -= Dc_Accepting;
            }
            base.OnDeactivated();
        }

        /// <summary>
        /// Disposes the container created in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
