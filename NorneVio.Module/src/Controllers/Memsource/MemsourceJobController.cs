/*
 * Adds a "Memsource" choice action to translation job detail views that links the job to a job on
 * the remote platform, unlinks it, imports its cost analysis, or creates a new remote job. One
 * execute handler dispatches on the chosen item's Id. Creating a job is a chain of nested popups:
 * first the job parameters, then a file selector, then calls that create the job, notify the
 * vendor, run the analysis and assign a contractor. Link results are stored on the TranslationJob
 * as LinkedCatTool and LinkedCatToolProjectId and committed through the view's ObjectSpace.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.Memsource;
using NorneVio.Module.BusinessObjects.NonPersistent.Memsource;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent;
using System.Diagnostics;
using NorneVio.Module.Controllers.Doc;

namespace NorneVio.Module.Controllers.Memsource
{
  /// <summary>
  /// View controller for TranslationJob detail views; the whole feature is switched off when the
  /// session has no Memsource user name.
  /// </summary>
  public class MemsourceJobController : ViewController
  {
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// The single action whose four items, set up in InitializeComponent, drive every operation;
    /// CreateJob also executes it in code to import an analysis.
    /// </summary>
    private SingleChoiceAction JobLinkWithMemsourceAction;

    public MemsourceJobController()
    {
      this.InitializeComponent(); this.TargetObjectType = typeof(TranslationJob); this.TargetViewType = ViewType.DetailView;
      // Deactivating the "Connected" key hides the action for users with no Memsource account
      // configured.
      if (Helpers.Helpers.IsNullOrWhiteSpace(Helpers.SessionParametersUser.MemsourceUserName)) { this.Active["Connected"] = false; return; }
    }
    protected override void OnActivated()
    {
      base.OnActivated();
      // Hides the controller unless the session user's email equals one fixed value or a debugger
      // is attached.
      if (Helpers.SessionParametersUser.Email != "info@company.example" && Debugger.IsAttached == false) { Active["Hidden"] = false; }
    }

    protected override void OnViewControlsCreated()
    {
      base.OnViewControlsCreated();
    }

    protected override void OnDeactivated()
    {
      base.OnDeactivated();
    }

    private void JobLinkWithMemsourceAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
    {
      TranslationJob item = null; object obj = View.CurrentObject;
      if (obj is TranslationJob) { item = (TranslationJob)obj; }
      if (item == null) { return; }
      // Pending edits are saved first, so the commits made by the branches below do not silently
      // include half-finished user changes.
      if(ObjectSpace.IsModified) { ObjectSpace.CommitChanges(); }
      var project = item.TranslationProjectBig;
      if (project == null) { Helpers.Helpers.ShowMessage(Application, null, InformationType.Error, "Messages\\Job", "ProjectNotSelected", true); return; }
      // A blank MemsourceId triggers a second lookup of the project by Id before the error is
      // shown; only a still-blank id stops the action.
      if(Helpers.Helpers.IsNullOrWhiteSpace(project.MemsourceId)) {
        project = ObjectSpace.GetObjectByKey<TranslationProject>(project.Id);
        if(project == null || Helpers.Helpers.IsNullOrWhiteSpace(project.MemsourceId)) {
          Helpers.Helpers.ShowMessage(Application, null, InformationType.Error, "Messages\\Job", "ProjectMemsource", true);
          return;
        }
      }
      if (e.SelectedChoiceActionItem.Id == "Link")
      {
        var objectSpace = Application.CreateObjectSpace(typeof(MemsourceJob));
        var lv = Application.CreateListView(objectSpace, typeof(MemsourceJob), true);
        // The remote project id travels to the popup list view through its Tag.
        lv.Tag = project.MemsourceId;
        Application.ShowViewStrategy.ShowViewInPopupWindow(lv, () =>
        {
          if(lv.CurrentObject == null) { return; }
          // The selected row is fetched again by uid within the project, and its project's PO
          // number and creation date are copied onto the local job.
          MemsourceJob job = HelpersMemsource.GetJob(ObjectSpace, project.MemsourceId, ((MemsourceJob)lv.CurrentObject).uid);
          if(job == null) { return; }
          item.PONumber = job.project.purchaseOrder;
          // Dates in year 1900 or earlier, such as a default DateTime (year 1), leave PODate
          // unchanged.
          if(job.project.dateCreated.Year > 1900) { item.PODate = job.project.dateCreated; }
          item.LinkedCatTool = CATTool.Memsource;
          item.LinkedCatToolProjectId = job.uid;
          ObjectSpace.CommitChanges();
          Helpers.Helpers.ShowMessage(Application, null, InformationType.Success, "Messages", "SuccessfullyLinked", true);
        });
        return;
      }
      if (e.SelectedChoiceActionItem.Id == "UnlinkMemsource")
      {
        // Unlinking only clears the two link fields; nothing is changed on the remote side.
        item.LinkedCatTool = null;
        item.LinkedCatToolProjectId = string.Empty;
        ObjectSpace.CommitChanges();
        return;
      }
      if (e.SelectedChoiceActionItem.Id == "DownloadAnalysis")
      {
        HelpersMemsource.ProcessAnalysisAllLanguages(Application, ObjectSpace, item.TranslationProjectBig?.MemsourceId, true, item);
        return;
      }
      if(e.SelectedChoiceActionItem.Id == "Create") { this.CreateJob(); return; }
    }

    private void CreateJob()
    {
      TranslationJob item = null; object obj = View.CurrentObject;
      if (obj is TranslationJob) { item = (TranslationJob)obj; }
      if(item == null) { return; }
      // The creation parameters live in their own object space, so cancelling the popup leaves the
      // job's ObjectSpace untouched.
      var jobObjectSpace = Application.CreateObjectSpace(typeof(MemsourceJobCreate));
      MemsourceJobCreate job = jobObjectSpace.CreateObject<MemsourceJobCreate>();
      // Prefills the deadline from Term and the target language from the ISO2 code of the job's
      // language combination, and turns analysis on by default.
      if (item.Term.HasValue) { job.Deadline = item.Term.Value; }
      if(item.LanguageCombination != null && item.LanguageCombination.LanguageTarget != null)
      {
        job.TargetLanguageEditable = item.LanguageCombination.LanguageTarget.Iso2;
      }
      job.CreateAnalysis = true;
      var jobView = Application.CreateDetailView(jobObjectSpace, job);
      Application.ShowViewStrategy.ShowViewInPopupWindow(jobView, () =>
      {
        HelpersFileSender.PrepareAndShowFileSelector(Application, item, null, null, (List<NPMailSenderFileSelectionFile> files) =>
        {
          // Every selected file is marked not internal before conversion to bytes.
          foreach (var file in files) { file.AsInternal = false; }
          var filesOutOfSender = HelpersFileSender.GetFilesAsByteArrays(Application, files);
          // Only the first selected file is sent; any others are ignored.
          if (filesOutOfSender.Any()) { job.FileName = filesOutOfSender[0].Key; job.FileContents = filesOutOfSender[0].Value; }
          if (Helpers.Helpers.IsNullOrWhiteSpace(job.FileName) || job.FileContents == null)
          {
            Helpers.Helpers.ShowMessage(Application, null, InformationType.Error, "Messages\\Memsource", "CantCreateJob", true);
            return;
          }
          this.JobCreateProcessing(0);          
          var jobResult = HelpersMemsource.CreateJob(Application, ObjectSpace, item.TranslationProjectBig.MemsourceId, job);
          // A list result means success, and its first key becomes the linked remote id. A single
          // pair means failure, and its Value holds the error text shown to the user.
          if(jobResult is List<KeyValuePair<string, string>>)
          {
            var jobDescription = (List<KeyValuePair<string, string>>)jobResult;
            if (jobDescription.Any())
            {
              item.LinkedCatToolProjectId = jobDescription[0].Key;
              item.LinkedCatTool = CATTool.Memsource;
              ObjectSpace.CommitChanges();
            }
            this.JobCreateProcessing(-1);
            Helpers.Helpers.ShowMessage(Application, null, InformationType.Success, "Messages\\Memsource", "JobCreated", true);
          } else
          {
            if (jobResult is KeyValuePair<string, string>)
            {
              this.JobCreateProcessing(-1);
              Helpers.Helpers.ShowMessage(Application, "Error during creating a job:" + Environment.NewLine + Environment.NewLine + ((KeyValuePair<string, string>)jobResult).Value, InformationType.Error, null, null, true);
              return;
            }
          }
          // Stages reported to JobCreateProcessing are 0 for creation, 1 for notification and 2
          // for analysis; -1 marks the end of a step.
          this.JobCreateProcessing(1);
          if(job.NotifyVendor && job.MailTemplate != null)
          {
            // The notification targets the id just stored in LinkedCatToolProjectId, so it must
            // run after the link is saved.
            bool notifyResult = HelpersMemsource.NotifyVendor(Application, ObjectSpace, item.LinkedCatToolProjectId, job.MailTemplate.id);
            this.JobCreateProcessing(-1);
            if(notifyResult) { Helpers.Helpers.ShowMessage(Application, "Notifying message has been sent to a vendor.", InformationType.Success, null, null, true); } else { Helpers.Helpers.ShowMessage(Application, "Error during sending notifying message to a vendor.", InformationType.Error, null, null, true); }
          }
          this.JobCreateProcessing(2);
          if (job.CreateAnalysis)
          {
            var analysisResult = HelpersMemsource.CreateJobAnalysis(Application, ObjectSpace, new string[] { item.LinkedCatToolProjectId });
            // On success the controller runs its own action with the DownloadAnalysis item, which
            // imports the analysis through the execute handler.
            if (analysisResult) { JobLinkWithMemsourceAction.DoExecute(new ChoiceActionItem("DownloadAnalysis", null)); }
            else { this.JobCreateProcessing(-1); Helpers.Helpers.ShowMessage(Application, "Error during generating job analysis. Try to manually import analysis results.", InformationType.Error, null, null, true); }
          }
          this.JobCreateProcessing(-1);
          if(job.Contractor != null)
          {
            // Contractor assignment is handed to TranslationJobController in the same frame by
            // setting its contractor property and then executing its assignment action.
            var jobController = Frame.GetController<TranslationJobController>();
            if(jobController != null)
            {
              jobController.CreateAssignmentContractor = job.Contractor;
              jobController.JobCreateAssignmentAction.DoExecute(new ChoiceActionItem("single", string.Empty, null));
            }
          }
        }, () => { return; }, false, false, 1, "");
      });
    }    

    /// <summary>
    /// Empty progress hook that derived controllers can override; CreateJob calls it with the stage
    /// codes 0, 1, 2 and -1.
    /// </summary>
    public virtual void JobCreateProcessing(int stage)
    {

    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem1 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem2 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem3 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem4 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            this.JobLinkWithMemsourceAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction();
            // 
            // JobLinkWithMemsourceAction
            // 
            this.JobLinkWithMemsourceAction.Caption = "Memsource";
            this.JobLinkWithMemsourceAction.Category = "Edit";
            this.JobLinkWithMemsourceAction.ConfirmationMessage = null;
            this.JobLinkWithMemsourceAction.Id = "JobLinkWithMemsourceAction";
            this.JobLinkWithMemsourceAction.ImageName = "logo.memsource";
            choiceActionItem1.Caption = "Link with existing Memsource job";
            choiceActionItem1.Id = "Link";
            choiceActionItem1.ImageName = "logo.memsource_link";
            choiceActionItem1.Shortcut = null;
            choiceActionItem1.ToolTip = null;
            choiceActionItem2.Caption = "Unlink from Memsource job";
            choiceActionItem2.Id = "UnlinkMemsource";
            choiceActionItem2.ImageName = "Unlink";
            choiceActionItem2.Shortcut = null;
            choiceActionItem2.ToolTip = null;
            choiceActionItem3.Caption = "Import analysis";
            choiceActionItem3.Id = "DownloadAnalysis";
            choiceActionItem3.ImageName = "other.download";
            choiceActionItem3.Shortcut = null;
            choiceActionItem3.ToolTip = null;
            choiceActionItem4.Caption = "Create a job in Memsource";
            choiceActionItem4.Id = "Create";
            choiceActionItem4.ImageName = "Actions_AddCircled";
            choiceActionItem4.Shortcut = null;
            choiceActionItem4.ToolTip = null;
            this.JobLinkWithMemsourceAction.Items.Add(choiceActionItem1);
            this.JobLinkWithMemsourceAction.Items.Add(choiceActionItem2);
            this.JobLinkWithMemsourceAction.Items.Add(choiceActionItem3);
            this.JobLinkWithMemsourceAction.Items.Add(choiceActionItem4);
            this.JobLinkWithMemsourceAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.JobLinkWithMemsourceAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.JobLinkWithMemsourceAction.ShowItemsOnClick = true;
            this.JobLinkWithMemsourceAction.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.JobLinkWithMemsourceAction.ToolTip = null;
            this.JobLinkWithMemsourceAction.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.JobLinkWithMemsourceAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.JobLinkWithMemsourceAction_Execute);
            // 
            // MemsourceJobController
            // 
            this.Actions.Add(this.JobLinkWithMemsourceAction);

    }
    #endregion
  }
}
