/*
 * Adds a choice menu to translation-job detail views and routes each picked item ID to a handler
 * that links, unlinks, creates or updates a project on a GroupShare server or in the desktop tool.
 * Server items first check that the session holds a server, user and password. Link handlers show
 * a popup list and write the chosen project's IDs onto the job when it is accepted. Status changes
 * go through a GroupShareClient. Every change is saved with the controller's own ObjectSpace,
 * which holds the job, so the main view sees the edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Win;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.Trados;
using NorneVio.Module.Interfaces;
using Sdl.Community.GroupShareKit;
using Sdl.Community.GroupShareKit.Clients;

namespace NorneVio.Module.Controllers.Trados
{
	/// <summary>
	/// Active only on TranslationJob detail views. All job state it changes lives in LinkedCatTool,
	/// LinkedCatToolProjectId and LinkedCatToolFilePath.
	/// </summary>
	public class TradosJobController : ViewController
	{
		/// <summary>
		/// Owns the action built in InitializeComponent and is disposed with the controller.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// One menu whose item IDs are the strings matched in IntegrationTradosAction_Execute, so
		/// renaming an ID in one place breaks the other.
		/// </summary>
		public SingleChoiceAction IntegrationTradosAction;

		public TradosJobController()
		{
			InitializeComponent();
			TargetObjectType = typeof(TranslationJob);
			TargetViewType = ViewType.DetailView;
		}

		protected override void OnActivated()
		{
			base.OnActivated();
		}

		protected override void OnViewControlsCreated()
		{
			base.OnViewControlsCreated();
		}

		protected override void OnDeactivated()
		{
			base.OnDeactivated();
		}

		/// <summary>
		/// The parent "status" item matches no case, so only its three children do anything.
		/// </summary>
		private void IntegrationTradosAction_Execute(Object sender, SingleChoiceActionExecuteEventArgs e)
		{
			String id = e.SelectedChoiceActionItem.Id;

			// Only these IDs need the stored server credentials. "unlink" and every "d" ID except
			// "dpublish" skip this check and run even when the server is not configured.
			if (id == "link" || id == "create" || id == "import" || id == "assign" || id == "status_complete" || id == "status_progress" || id == "status_archived" || id == "dpublish")
			{
				if (Helpers.Helpers.IsNullOrWhiteSpace(SessionParametersUser.GroupShareServer) || Helpers.Helpers.IsNullOrWhiteSpace(SessionParametersUser.GroupSharePassword) || Helpers.Helpers.IsNullOrWhiteSpace(SessionParametersUser.GroupShareUser))
				{
					Helpers.Helpers.ShowMessage(Application, String.Empty, InformationType.Warning, "Messages\\Trados", "GroupShareNotConfigured", true);
					return;
				}
			}

			switch (e.SelectedChoiceActionItem.Id)
			{
				case "link":
					Link();
					break;
				case "unlink":
					Unlink();
					break;
				case "create":
					Create();
					break;
				case "import":
					Import();
					break;
				case "assign":
					Assign(e);
					break;
				case "status_complete":
					SetStatus(ChangeStatusRequest.ProjectStatus.Completed);
					break;
				case "status_progress":
					SetStatus(ChangeStatusRequest.ProjectStatus.Started);
					break;
				case "status_archived":
					SetStatus(ChangeStatusRequest.ProjectStatus.Archived);
					break;
				case "dlink":
					LinkDesktop();
					break;
				case "dunlink":
					// Reuses Unlink, which clears all three link fields whatever tool the job was
					// linked to.
					Unlink();
					break;
				case "dcreate":
					CreateDesktop();
					break;
				case "dimport":
					ImportDesktop();
					break;
				case "dpublish":
					PublishDesktop();
					break;
			}
		}

		/// <summary>
		/// The picked project is read inside the popup callback, which runs only when the user
		/// accepts. An accept with nothing selected changes nothing. The file path is left as it
		/// was.
		/// </summary>
		private void Link()
		{
			TranslationJob job = (TranslationJob)View.CurrentObject;

			if (job == null)
			{
				return;
			}

			IObjectSpace objS = Application.CreateObjectSpace(typeof(NPTradosProject));
			ListView view = Application.CreateListView(objS, typeof(NPTradosProject), true);

			Application.ShowViewStrategy.ShowViewInPopupWindow(view, () => {
				NPTradosProject selectedProj = (NPTradosProject)view.CurrentObject;

				if (selectedProj == null)
				{
					return;
				}

				job.LinkedCatTool = CATTool.GroupShare;
				job.LinkedCatToolProjectId = selectedProj.ProjectId;
				// Commits the job's ObjectSpace, not objS, because the job belongs to the
				// controller's space.
				ObjectSpace.CommitChanges();
				Helpers.Helpers.ShowMessage(Application, null, InformationType.Success, "Messages", "SuccessfullyLinked", true);
			});
		}

		/// <summary>
		/// Also stores the project file path, which ImportDesktop requires before it will run.
		/// </summary>
		private void LinkDesktop()
		{
			TranslationJob job = (TranslationJob)View.CurrentObject;

			if (job == null)
			{
				return;
			}

			IObjectSpace objS = Application.CreateObjectSpace(typeof(NPTradosStudioProject));
			ListView view = Application.CreateListView(objS, typeof(NPTradosStudioProject), true);

			Application.ShowViewStrategy.ShowViewInPopupWindow(view, () => {
				NPTradosStudioProject selectedProj = (NPTradosStudioProject)view.CurrentObject;

				if (selectedProj == null)
				{
					return;
				}

				job.LinkedCatTool = CATTool.Trados;
				job.LinkedCatToolProjectId = selectedProj.Id.ToString();
				job.LinkedCatToolFilePath = selectedProj.ProjectFilePath;

				ObjectSpace.CommitChanges();
				Helpers.Helpers.ShowMessage(Application, null, InformationType.Success, "Messages", "SuccessfullyLinked", true);
			});
		}

		/// <summary>
		/// Sets the tool to null and both strings to empty. Import, Assign and SetStatus then
		/// report the job as not linked.
		/// </summary>
		private void Unlink()
		{
			TranslationJob job = (TranslationJob)View.CurrentObject;

			if (job == null)
			{
				return;
			}

			job.LinkedCatTool = null;
			job.LinkedCatToolProjectId = String.Empty;
			job.LinkedCatToolFilePath = String.Empty;
			ObjectSpace.CommitChanges();
			Helpers.Helpers.ShowMessage(Application, null, InformationType.Success, "Messages\\Trados", "UnlinkedJob", true);
		}

		private void Create()
		{
			TranslationJob job = (TranslationJob)View.CurrentObject;

			if (job == null)
			{
				return;
			}

			// The helper runs the creation dialog and calls back with the new project's ID. Only
			// then are the link fields set and saved.
			HelpersGroupShare.CreateProjectFromUI(Application, job, job.Number, job.ProjectName, job.Notes, job.Term, delegate (String res)
			{
				job.LinkedCatToolProjectId = res;
				job.LinkedCatTool = CATTool.GroupShare;
				ObjectSpace.CommitChanges();
			});
		}

		private void Import()
		{
			TranslationJob job = (TranslationJob)View.CurrentObject;

			if (job == null)
			{
				return;
			}

			// The same three-part test appears in Assign and SetStatus. The job must be linked to
			// the GroupShare tool and have a non-blank project ID.
			if (job.LinkedCatTool == null || job.LinkedCatTool != CATTool.GroupShare || Helpers.Helpers.IsNullOrWhiteSpace(job.LinkedCatToolProjectId))
			{
				Helpers.Helpers.ShowMessage(Application, "This job is not linked with GroupShare project", InformationType.Warning);
				return;
			}

			if (job.LanguageCombination == null || job.LanguageCombination.LanguageSource == null || job.LanguageCombination.LanguageTarget == null)
			{
				Helpers.Helpers.ShowMessage(Application, "Can't start importing analysis, because language combination is not selected.", InformationType.Warning);
				return;
			}

			// Passes the target ISO2 code before the source code, in that order.
			HelpersGroupShare.ImportAnalysis(Application, job, job.LinkedCatToolProjectId, job.LanguageCombination.LanguageTarget.Iso2, job.LanguageCombination.LanguageSource.Iso2, delegate
			{

			});
		}

		private void ImportDesktop()
		{
			// Resolves the job through a helper instead of a direct cast. The raw
			// View.CurrentObject is still what is passed on to GetAnalysis.
			TranslationJob job = Helpers.Helpers.GetSelectedObjectByType<TranslationJob>(View.CurrentObject, ObjectSpace);

			if (job == null)
			{
				return;
			}

			if (Helpers.Helpers.IsNullOrWhiteSpace(job.LinkedCatToolFilePath))
			{
				Helpers.Helpers.ShowMessage(Application, String.Empty, InformationType.Info, "Messages\\Trados", "ErrorNotLinked", true);
				return;
			}

			HelpersTrados.GetAnalysis(Application, View.CurrentObject, job.LinkedCatToolFilePath, job.FuzzyScheme);
		}

		/// <summary>
		/// Tries three ways to reach the job: a direct cast, a key lookup for an instant-feedback
		/// record, and GetObject for a data-view record. It stops at the first that gives a job.
		/// </summary>
		private void PublishDesktop()
		{
			TranslationJob job = (TranslationJob)View.CurrentObject;

			if (job == null && View.CurrentObject is XafInstantFeedbackRecord)
			{
				job = ObjectSpace.GetObjectByKey<TranslationJob>(((XafInstantFeedbackRecord)View.CurrentObject).ObjectKeyValue);
			}

			if (job == null && View.CurrentObject is XafDataViewRecord)
			{
				job = (TranslationJob)ObjectSpace.GetObject(View.CurrentObject);
			}

			if (job == null)
			{
				return;
			}

			IObjectSpace objS = Application.CreateObjectSpace(typeof(NPTradosOrganisation));
			ListView listView = Application.CreateListView(objS, typeof(NPTradosOrganisation), true);
			// Captured by the callback and filled only from the accepted organisation. A null
			// selection or a blank path ends the publish quietly.
			String orgPath = String.Empty;

			Application.ShowViewStrategy.ShowViewInPopupWindow(listView, () =>
			{
				NPTradosOrganisation org = (NPTradosOrganisation)listView.CurrentObject;

				if (org != null)
				{
					orgPath = org.Path;
				}

				if (Helpers.Helpers.IsNullOrWhiteSpace(orgPath))
				{
					return;
				}

				// A null connector ends the publish with no message.
				ITradosCommunicator comm = HelpersTrados.GetPluginConnector(Application);

				if (comm == null)
				{
					return;
				}

				// Key reports success. Value carries the error text shown to the user when Key is
				// false.
				KeyValuePair<Boolean, String> res = comm.PublishProject(job.LinkedCatToolFilePath, SessionParametersUser.GroupShareServer, SessionParametersUser.GroupShareUser, SessionParametersUser.GroupSharePassword, orgPath);
				HelpersTrados.CloseConnector(comm);

				if (res.Key)
				{
					Helpers.Helpers.ShowMessage(Application, "Your project has been successfully published!", InformationType.None);
				}
				else
				{
					Helpers.Helpers.ShowMessage(Application, "There were errors during project publication:" + Environment.NewLine + Environment.NewLine + res.Value, InformationType.None);
				}
			});
		}

		/// <summary>
		/// Uses the same job resolution as PublishDesktop. It then needs a language combination
		/// with both a source and a target that have non-blank ISO2 codes, and each missing part
		/// gets its own message.
		/// </summary>
		private void CreateDesktop()
		{
			TranslationJob job = (TranslationJob)View.CurrentObject;

			if (job == null && View.CurrentObject is XafInstantFeedbackRecord)
			{
				job = ObjectSpace.GetObjectByKey<TranslationJob>(((XafInstantFeedbackRecord)View.CurrentObject).ObjectKeyValue);
			}

			if (job == null && View.CurrentObject is XafDataViewRecord)
			{
				job = (TranslationJob)ObjectSpace.GetObject(View.CurrentObject);
			}

			if (job == null)
			{
				return;
			}

			if (job.LanguageCombination == null)
			{
				Helpers.Helpers.ShowMessage(Application, String.Empty, InformationType.Warning, "Messages\\Trados", "CantCreateProjectLanguage", true);
				return;
			}

			if (job.LanguageCombination.LanguageSource == null || Helpers.Helpers.IsNullOrWhiteSpace(job.LanguageCombination.LanguageSource.Iso2))
			{
				Helpers.Helpers.ShowMessage(Application, String.Empty, InformationType.Warning, "Messages\\Trados", "CantCreateProjectLanguageSource", true);
				return;
			}

			if (job.LanguageCombination.LanguageTarget == null || Helpers.Helpers.IsNullOrWhiteSpace(job.LanguageCombination.LanguageTarget.Iso2))
			{
				Helpers.Helpers.ShowMessage(Application, String.Empty, InformationType.Warning, "Messages\\Trados", "CantCreateProjectLanguageTarget", true);
				return;
			}

			// After the guards above, source is set and targets holds exactly one language.
			Language source = null;
			List<Language> targets = new List<Language>();

			if (job.LanguageCombination != null)
			{
				source = job.LanguageCombination.LanguageSource;

				if (job.LanguageCombination.LanguageTarget != null)
				{
					targets.Add(job.LanguageCombination.LanguageTarget);
				}
			}

			HelpersTrados.CreateProjectFromUI(Application, job, ObjectSpace, job.Number, job.Notes, job.Term, job.Folder, source, targets, job.Customer, job.FuzzyScheme);
		}

		/// <summary>
		/// Fills a new NPTradosProjectAssign in its own object space with the linked project ID and
		/// the job's TranslationProjectBig.
		/// </summary>
		private void Assign(SingleChoiceActionExecuteEventArgs e)
		{
			TranslationJob job = (TranslationJob)View.CurrentObject;

			if (job == null)
			{
				return;
			}

			if (job.LinkedCatTool == null || job.LinkedCatTool != CATTool.GroupShare || Helpers.Helpers.IsNullOrWhiteSpace(job.LinkedCatToolProjectId))
			{
				Helpers.Helpers.ShowMessage(Application, "This job is not linked with GroupShare project", InformationType.Warning);
				return;
			}

			IObjectSpace objS = Application.CreateObjectSpace(typeof(NPTradosProjectAssign));
			NPTradosProjectAssign selectedProj = objS.CreateObject<NPTradosProjectAssign>();
			selectedProj.ProjectId = job.LinkedCatToolProjectId;
			selectedProj.TranslationProject = job.TranslationProjectBig;
			DetailView view = Application.CreateDetailView(objS, selectedProj);

			// A Windows app opens the popup at once. Otherwise the view is passed back through
			// ShowViewParameters as a modal window.
			if (Application is WinApplication)
			{
				Application.ShowViewStrategy.ShowViewInPopupWindow(view);
			}
			else
			{
				e.ShowViewParameters.CreatedView = view;
				e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
			}
		}

		/// <summary>
		/// Sends one status change for the linked project and shows a success or warning message.
		/// </summary>
		private void SetStatus(ChangeStatusRequest.ProjectStatus status)
		{
			TranslationJob job = (TranslationJob)View.CurrentObject;

			if (job == null)
			{
				return;
			}

			if (job.LinkedCatTool == null || job.LinkedCatTool != CATTool.GroupShare || Helpers.Helpers.IsNullOrWhiteSpace(job.LinkedCatToolProjectId))
			{
				Helpers.Helpers.ShowMessage(Application, "This job is not linked with GroupShare project", InformationType.Warning);
				return;
			}

			// Key false means no client could be made, and Value then holds the message shown.
			KeyValuePair<Boolean, Object> resClient = HelpersGroupShare.GetGroupShareClient();

			if (!resClient.Key)
			{
				Helpers.Helpers.ShowMessage(Application, resClient.Value.ToString(), InformationType.Warning);
				return;
			}

			GroupShareClient client = (GroupShareClient)resClient.Value;
			// The request runs on the default pool scheduler, so its continuations do not need the
			// UI thread that GetResult blocks. Unwrap yields the inner task's string. A blank
			// string counts as success and any other text as an error.
			TaskFactory tf = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);

			if (Helpers.Helpers.IsNullOrWhiteSpace(tf.StartNew(() => client.Project.ChangeProjectStatus(new ChangeStatusRequest(job.LinkedCatToolProjectId, status))).Unwrap().GetAwaiter().GetResult()))
			{
				Helpers.Helpers.ShowMessage(Application, "Status has been successfully set", InformationType.Success);
			}
			else
			{
				Helpers.Helpers.ShowMessage(Application, "Error during status change", InformationType.Warning);
			}
		}

		/// <summary>
		/// Disposes the component container and the action it owns.
		/// </summary>
		protected override void Dispose(Boolean disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the menu. Items 7 to 9 are nested under item 6, and item 10 starts a separate
		/// desktop group. ItemIsOperation makes each pick run Execute instead of keeping a selected
		/// state, and the handler is attached last.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem1 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
			DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem2 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
			DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem3 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
			DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem4 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
			DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem5 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
			DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem6 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
			DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem7 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
			DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem8 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
			DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem9 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
			DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem10 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
			DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem11 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
			DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem12 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
			DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem13 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
			DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem14 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
			this.IntegrationTradosAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
			// 
			// IntegrationTradosAction
			// 
			this.IntegrationTradosAction.Caption = "SDL Trados";
			this.IntegrationTradosAction.Category = "Edit";
			this.IntegrationTradosAction.ConfirmationMessage = null;
			this.IntegrationTradosAction.Id = "IntegrationTradosAction";
			this.IntegrationTradosAction.ImageName = "logo.trados";
			choiceActionItem1.Caption = "GroupShare - Link this job";
			choiceActionItem1.Id = "link";
			choiceActionItem1.ImageName = "logo.groupshare";
			choiceActionItem1.Shortcut = null;
			choiceActionItem1.ToolTip = "Allows to unlink current job from existing job in GroupShare";
			choiceActionItem2.Caption = "GroupShare - Unlink this job";
			choiceActionItem2.Id = "unlink";
			choiceActionItem2.ImageName = "logo.groupshare";
			choiceActionItem2.Shortcut = null;
			choiceActionItem2.ToolTip = null;
			choiceActionItem3.Caption = "GroupShare - Create a new job";
			choiceActionItem3.Id = "create";
			choiceActionItem3.ImageName = "logo.groupshare";
			choiceActionItem3.Shortcut = null;
			choiceActionItem3.ToolTip = null;
			choiceActionItem4.Caption = "GroupShare - Import analysis";
			choiceActionItem4.Id = "import";
			choiceActionItem4.ImageName = "logo.groupshare";
			choiceActionItem4.Shortcut = null;
			choiceActionItem4.ToolTip = null;
			choiceActionItem5.Caption = "GroupShare - Change phase";
			choiceActionItem5.Id = "assign";
			choiceActionItem5.ImageName = "logo.groupshare";
			choiceActionItem5.Shortcut = null;
			choiceActionItem5.ToolTip = null;
			choiceActionItem6.ActiveItemsBehavior = DevExpress.ExpressApp.Actions.ActiveItemsBehavior.RequireActiveItems;
			choiceActionItem6.Caption = "GroupShare - Set status";
			choiceActionItem6.Id = "status";
			choiceActionItem6.ImageName = "logo.groupshare";
			choiceActionItem7.Caption = "Completed";
			choiceActionItem7.Id = "status_complete";
			choiceActionItem7.ImageName = null;
			choiceActionItem7.Shortcut = null;
			choiceActionItem7.ToolTip = null;
			choiceActionItem8.Caption = "In progress";
			choiceActionItem8.Id = "status_progress";
			choiceActionItem8.ImageName = null;
			choiceActionItem8.Shortcut = null;
			choiceActionItem8.ToolTip = null;
			choiceActionItem9.Caption = "Archived";
			choiceActionItem9.Id = "status_archived";
			choiceActionItem9.ImageName = null;
			choiceActionItem9.Shortcut = null;
			choiceActionItem9.ToolTip = null;
			choiceActionItem6.Items.Add(choiceActionItem7);
			choiceActionItem6.Items.Add(choiceActionItem8);
			choiceActionItem6.Items.Add(choiceActionItem9);
			choiceActionItem6.Shortcut = null;
			choiceActionItem6.ToolTip = null;
			choiceActionItem10.BeginGroup = true;
			choiceActionItem10.Caption = "Studio - Create a project and (or) analysis";
			choiceActionItem10.Id = "dcreate";
			choiceActionItem10.ImageName = "logo.trados";
			choiceActionItem10.Shortcut = null;
			choiceActionItem10.ToolTip = null;
			choiceActionItem11.Caption = "Studio - Import analysis";
			choiceActionItem11.Id = "dimport";
			choiceActionItem11.ImageName = "logo.trados";
			choiceActionItem11.Shortcut = null;
			choiceActionItem11.ToolTip = null;
			choiceActionItem12.Caption = "Studio - Link with existing project";
			choiceActionItem12.Id = "dlink";
			choiceActionItem12.ImageName = "logo.trados";
			choiceActionItem12.Shortcut = null;
			choiceActionItem12.ToolTip = null;
			choiceActionItem13.Caption = "Studio - Unlink from a project";
			choiceActionItem13.Id = "dunlink";
			choiceActionItem13.ImageName = "logo.trados";
			choiceActionItem13.Shortcut = null;
			choiceActionItem13.ToolTip = null;
			choiceActionItem14.Caption = "Studio - Publish a project to a server";
			choiceActionItem14.Id = "dpublish";
			choiceActionItem14.ImageName = "logo.trados";
			choiceActionItem14.Shortcut = null;
			choiceActionItem14.ToolTip = null;
			this.IntegrationTradosAction.Items.Add(choiceActionItem1);
			this.IntegrationTradosAction.Items.Add(choiceActionItem2);
			this.IntegrationTradosAction.Items.Add(choiceActionItem3);
			this.IntegrationTradosAction.Items.Add(choiceActionItem4);
			this.IntegrationTradosAction.Items.Add(choiceActionItem5);
			this.IntegrationTradosAction.Items.Add(choiceActionItem6);
			this.IntegrationTradosAction.Items.Add(choiceActionItem10);
			this.IntegrationTradosAction.Items.Add(choiceActionItem11);
			this.IntegrationTradosAction.Items.Add(choiceActionItem12);
			this.IntegrationTradosAction.Items.Add(choiceActionItem13);
			this.IntegrationTradosAction.Items.Add(choiceActionItem14);
			this.IntegrationTradosAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
			this.IntegrationTradosAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image;
			this.IntegrationTradosAction.ShowItemsOnClick = true;
			this.IntegrationTradosAction.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
			this.IntegrationTradosAction.ToolTip = "Important! Prerequisites to use integration functions with desktop Studio:\r\n- Studio must be launched;\r\n- EvvaVo plugin must be installed in Studio (can be found in the App Store).";
			this.IntegrationTradosAction.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
			this.IntegrationTradosAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.IntegrationTradosAction_Execute);
			// 
			// TradosJobController
			// 
			this.Actions.Add(this.IntegrationTradosAction);
		}
	}
}
