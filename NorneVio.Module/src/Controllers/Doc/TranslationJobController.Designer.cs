using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.CloneObject;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Editors;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.Controllers.MainWindow;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Other;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;

namespace NorneVio.Module.Controllers.Doc
{
    partial class TranslationJobController
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private PopupWindowShowAction JobBatchChange;
        private SingleChoiceAction JobCreateInvoiceAction;
        private SimpleAction JobAddUpdateWIWOEntry;
        private SimpleAction JobWriteMessageToPMAction;
        public SimpleAction JobCreateProzJobPostingAction;
        private PopupWindowShowAction JobChangeDeadlineAction;
        private SingleChoiceAction JobSaveOptionsAction;
        private SingleChoiceAction JobQuickFilterAction;
        public SingleChoiceAction JobChangeStatus;
        public SingleChoiceAction JobCreateAssignmentAction;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem15 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem16 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            JobChangeStatus = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            JobBatchChange = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            JobCreateInvoiceAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            JobAddUpdateWIWOEntry = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            JobWriteMessageToPMAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            JobCreateProzJobPostingAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            JobChangeDeadlineAction = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            JobSaveOptionsAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            JobQuickFilterAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            JobCreateAssignmentAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            // 
            // JobChangeStatus
            // 
            this.JobChangeStatus.Caption = "Change status";
            this.JobChangeStatus.Category = "Edit";
            this.JobChangeStatus.ConfirmationMessage = null;
            this.JobChangeStatus.Id = "JobChangeStatus";
            this.JobChangeStatus.ImageName = "other.Action_Change_State";
            choiceActionItem1.Caption = "Received";
            choiceActionItem1.Id = "Received";
            choiceActionItem1.ImageName = "status.receive";
            choiceActionItem1.Shortcut = null;
            choiceActionItem1.ToolTip = null;
            choiceActionItem2.Caption = "Processing";
            choiceActionItem2.Id = "Processing";
            choiceActionItem2.ImageName = "status.inwork";
            choiceActionItem2.Shortcut = null;
            choiceActionItem2.ToolTip = null;
            choiceActionItem3.Caption = "Partially finished";
            choiceActionItem3.Id = "PartiallyFinished";
            choiceActionItem3.ImageName = "status.finishedpart";
            choiceActionItem3.Shortcut = null;
            choiceActionItem3.ToolTip = null;
            choiceActionItem4.Caption = "Finished";
            choiceActionItem4.Id = "Finished";
            choiceActionItem4.ImageName = "status.finished";
            choiceActionItem4.Shortcut = null;
            choiceActionItem4.ToolTip = null;
            choiceActionItem5.Caption = "Sent";
            choiceActionItem5.Id = "Sent";
            choiceActionItem5.ImageName = "status.sent";
            choiceActionItem5.Shortcut = null;
            choiceActionItem5.ToolTip = null;
            choiceActionItem6.Caption = "Rejected";
            choiceActionItem6.Id = "Rejected";
            choiceActionItem6.ImageName = "status.rejected";
            choiceActionItem6.Shortcut = null;
            choiceActionItem6.ToolTip = null;
            choiceActionItem7.Caption = "Cancelled";
            choiceActionItem7.Id = "Cancel";
            choiceActionItem7.ImageName = "status.cancel";
            choiceActionItem7.Shortcut = null;
            choiceActionItem7.ToolTip = null;
            choiceActionItem8.Caption = "On hold";
            choiceActionItem8.Id = "OnHold";
            choiceActionItem8.ImageName = "status.pause";
            choiceActionItem8.Shortcut = null;
            choiceActionItem8.ToolTip = null;
            this.JobChangeStatus.Items.Add(choiceActionItem1);
            this.JobChangeStatus.Items.Add(choiceActionItem2);
            this.JobChangeStatus.Items.Add(choiceActionItem3);
            this.JobChangeStatus.Items.Add(choiceActionItem4);
            this.JobChangeStatus.Items.Add(choiceActionItem5);
            this.JobChangeStatus.Items.Add(choiceActionItem6);
            this.JobChangeStatus.Items.Add(choiceActionItem7);
            this.JobChangeStatus.Items.Add(choiceActionItem8);
            this.JobChangeStatus.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.JobChangeStatus.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.JobChangeStatus.Shortcut = "CtrlShiftQ";
            this.JobChangeStatus.ShowItemsOnClick = true;
            this.JobChangeStatus.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.JobChangeStatus.ToolTip = "Change status of the selected jobs";
            this.JobChangeStatus.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.JobChangeStatus.Execute += ChangeStatus_Execute;
            // 
            // JobBatchChange
            // 
            this.JobBatchChange.AcceptButtonCaption = null;
            this.JobBatchChange.CancelButtonCaption = null;
            this.JobBatchChange.Caption = "Batch change";
            this.JobBatchChange.Category = "Edit";
            this.JobBatchChange.ConfirmationMessage = null;
            this.JobBatchChange.Id = "JobBatchChange";
            this.JobBatchChange.ImageName = "other.EditQuery";
            this.JobBatchChange.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.JobBatchChange.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.JobBatchChange.Shortcut = "CtrlShiftW";
            this.JobBatchChange.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.JobBatchChange.ToolTip = "Change field values of the selected jobs in batch mode";
            this.JobBatchChange.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.JobBatchChange.CustomizePopupWindowParams += BatchChange_CustomizePopupWindowParams;
            this.JobBatchChange.Execute += BatchChange_Execute;
            // 
            // JobCreateInvoiceAction
            // 
            this.JobCreateInvoiceAction.Caption = "Create invoice";
            this.JobCreateInvoiceAction.Category = "Edit";
            this.JobCreateInvoiceAction.ConfirmationMessage = null;
            this.JobCreateInvoiceAction.Id = "JobCreateInvoiceAction";
            this.JobCreateInvoiceAction.ImageName = "other.invoiceadd";
            choiceActionItem9.Caption = "Simple invoice";
            choiceActionItem9.Id = "simple";
            choiceActionItem9.ImageName = null;
            choiceActionItem9.Shortcut = null;
            choiceActionItem9.ToolTip = null;
            choiceActionItem10.Caption = "In-advance invoice";
            choiceActionItem10.Id = "advance";
            choiceActionItem10.ImageName = null;
            choiceActionItem10.Shortcut = null;
            choiceActionItem10.ToolTip = null;
            this.JobCreateInvoiceAction.Items.Add(choiceActionItem9);
            this.JobCreateInvoiceAction.Items.Add(choiceActionItem10);
            this.JobCreateInvoiceAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.JobCreateInvoiceAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.JobCreateInvoiceAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.JobCreateInvoiceAction.Shortcut = "CtrlShiftI";
            this.JobCreateInvoiceAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.JobCreateInvoiceAction.ToolTip = "Create invoice for the selected jobs";
            this.JobCreateInvoiceAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.JobCreateInvoiceAction.Execute += CreateInvoiceAction_Execute;
            // 
            // JobAddUpdateWIWOEntry
            // 
            this.JobAddUpdateWIWOEntry.Caption = "Add/update WIWO entry";
            this.JobAddUpdateWIWOEntry.Category = "Edit";
            this.JobAddUpdateWIWOEntry.ConfirmationMessage = null;
            this.JobAddUpdateWIWOEntry.Id = "JobAddUpdateWIWOEntry";
            this.JobAddUpdateWIWOEntry.ImageName = "other.wiwo";
            this.JobAddUpdateWIWOEntry.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.JobAddUpdateWIWOEntry.TargetViewId = "TranslationJob_ListView";
            this.JobAddUpdateWIWOEntry.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.JobAddUpdateWIWOEntry.ToolTip = "Create a new or update existing WWO entry on ProZ.com";
            this.JobAddUpdateWIWOEntry.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.JobAddUpdateWIWOEntry.Execute += AddUpdateWIWOEntry_Execute;
            // 
            // JobWriteMessageToPMAction
            // 
            this.JobWriteMessageToPMAction.Caption = "Write a message to PM";
            this.JobWriteMessageToPMAction.Category = "Edit";
            this.JobWriteMessageToPMAction.ConfirmationMessage = null;
            this.JobWriteMessageToPMAction.Id = "JobWriteMessageToPMAction";
            this.JobWriteMessageToPMAction.ImageName = "other.mail";
            this.JobWriteMessageToPMAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.JobWriteMessageToPMAction.ToolTip = "Allows to create a mail message to the job's PM and attach selected files";
            this.JobWriteMessageToPMAction.Execute += JobWriteMessageToPMAction_Execute;
            // 
            // JobCreateProzJobPostingAction
            // 
            this.JobCreateProzJobPostingAction.Caption = "Create job posting";
            this.JobCreateProzJobPostingAction.Category = "Edit";
            this.JobCreateProzJobPostingAction.ConfirmationMessage = null;
            this.JobCreateProzJobPostingAction.Id = "JobCreateProzJobPostingAction";
            this.JobCreateProzJobPostingAction.ImageName = "other.jobpost";
            this.JobCreateProzJobPostingAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.JobCreateProzJobPostingAction.ToolTip = "Create job posting on ProZ.com";
            this.JobCreateProzJobPostingAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.JobCreateProzJobPostingAction.Execute += JobCreateProzJobPostingAction_Execute;
            // 
            // JobChangeDeadlineAction
            // 
            this.JobChangeDeadlineAction.AcceptButtonCaption = null;
            this.JobChangeDeadlineAction.ActionMeaning = DevExpress.ExpressApp.Actions.ActionMeaning.Accept;
            this.JobChangeDeadlineAction.CancelButtonCaption = null;
            this.JobChangeDeadlineAction.Caption = "Change deadline";
            this.JobChangeDeadlineAction.Category = "Edit";
            this.JobChangeDeadlineAction.ConfirmationMessage = null;
            this.JobChangeDeadlineAction.Id = "JobChangeDeadlineAction";
            this.JobChangeDeadlineAction.ImageName = "other.BO_Appointment";
            this.JobChangeDeadlineAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.JobChangeDeadlineAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.JobChangeDeadlineAction.ToolTip = "Quickly change deadline for selected jobs";
            this.JobChangeDeadlineAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.JobChangeDeadlineAction.CustomizePopupWindowParams += JobChangeDeadlineAction_CustomizePopupWindowParams;
            this.JobChangeDeadlineAction.Execute += JobChangeDeadlineAction_Execute;
            // 
            // JobSaveOptionsAction
            // 
            this.JobSaveOptionsAction.Caption = "Save options";
            this.JobSaveOptionsAction.Category = "Save";
            this.JobSaveOptionsAction.ConfirmationMessage = null;
            this.JobSaveOptionsAction.Id = "JobSaveOptionsAction";
            this.JobSaveOptionsAction.ImageName = "SaveAs";
            choiceActionItem11.Caption = "Save and invoice";
            choiceActionItem11.Id = "invoice_create";
            choiceActionItem11.ImageName = "other.SaveAndInvoice";
            choiceActionItem11.Shortcut = null;
            choiceActionItem11.ToolTip = null;
            choiceActionItem12.Caption = "Save and invoice in-advance";
            choiceActionItem12.Id = "invoice_create_advance";
            choiceActionItem12.ImageName = "other.SaveAndInvoice";
            choiceActionItem12.Shortcut = null;
            choiceActionItem12.ToolTip = null;
            choiceActionItem13.Caption = "Save and add to existing invoice";
            choiceActionItem13.Id = "invoice_add";
            choiceActionItem13.ImageName = "other.SaveAndInvoice";
            choiceActionItem13.Shortcut = null;
            choiceActionItem13.ToolTip = null;
            choiceActionItem14.Caption = "Save as template";
            choiceActionItem14.Id = "template";
            choiceActionItem14.ImageName = "other.template";
            choiceActionItem14.Shortcut = null;
            choiceActionItem14.ToolTip = null;
            this.JobSaveOptionsAction.Items.Add(choiceActionItem11);
            this.JobSaveOptionsAction.Items.Add(choiceActionItem12);
            this.JobSaveOptionsAction.Items.Add(choiceActionItem13);
            this.JobSaveOptionsAction.Items.Add(choiceActionItem14);
            this.JobSaveOptionsAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.JobSaveOptionsAction.ShowItemsOnClick = true;
            this.JobSaveOptionsAction.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.JobSaveOptionsAction.ToolTip = null;
            this.JobSaveOptionsAction.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.JobSaveOptionsAction.Execute += JobSaveOptionsAction_Execute;
            // 
            // JobQuickFilterAction
            // 
            this.JobQuickFilterAction.Caption = "Quick filter";
            this.JobQuickFilterAction.Category = "Filters";
            this.JobQuickFilterAction.ConfirmationMessage = null;
            this.JobQuickFilterAction.Id = "JobQuickFilterAction";
            this.JobQuickFilterAction.ImageName = "other.filter";
            this.JobQuickFilterAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.JobQuickFilterAction.ShowItemsOnClick = true;
            this.JobQuickFilterAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.JobQuickFilterAction.ToolTip = null;
            this.JobQuickFilterAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.JobQuickFilterAction.Execute += JobQuickFilterAction_Execute;
            // 
            // JobCreateAssignmentAction
            // 
            this.JobCreateAssignmentAction.Caption = "Create assignment";
            this.JobCreateAssignmentAction.Category = "Edit";
            this.JobCreateAssignmentAction.ConfirmationMessage = null;
            this.JobCreateAssignmentAction.Id = "JobCreateAssignmentAction";
            this.JobCreateAssignmentAction.ImageName = "doc.assignmentcreate";
            choiceActionItem15.Caption = "One assignment for all unassigned tasks";
            choiceActionItem15.Id = "single";
            choiceActionItem15.ImageName = null;
            choiceActionItem15.Shortcut = null;
            choiceActionItem15.ToolTip = null;
            choiceActionItem16.Caption = "Separate assignment per each job task";
            choiceActionItem16.Id = "multiple";
            choiceActionItem16.ImageName = null;
            choiceActionItem16.Shortcut = null;
            choiceActionItem16.ToolTip = null;
            this.JobCreateAssignmentAction.Items.Add(choiceActionItem15);
            this.JobCreateAssignmentAction.Items.Add(choiceActionItem16);
            this.JobCreateAssignmentAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.JobCreateAssignmentAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.JobCreateAssignmentAction.Shortcut = "CtrlShiftA";
            this.JobCreateAssignmentAction.ToolTip = null;
            this.JobCreateAssignmentAction.Execute += JobCreateAssignmentAction_Execute;

            this.Actions.Add(this.JobChangeStatus);
            this.Actions.Add(this.JobBatchChange);
            this.Actions.Add(this.JobCreateInvoiceAction);
            this.Actions.Add(this.JobAddUpdateWIWOEntry);
            this.Actions.Add(this.JobWriteMessageToPMAction);
            this.Actions.Add(this.JobCreateProzJobPostingAction);
            this.Actions.Add(this.JobChangeDeadlineAction);
            this.Actions.Add(this.JobSaveOptionsAction);
            this.Actions.Add(this.JobQuickFilterAction);
            this.Actions.Add(this.JobCreateAssignmentAction);
            this.TargetObjectType = typeof(TranslationJob);
        }

        #endregion
    }
}
