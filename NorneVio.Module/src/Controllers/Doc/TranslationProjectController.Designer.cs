namespace NorneVio.Module.Controllers.Doc {
    partial class TranslationProjectController {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.ProjectChangeStatus = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            this.TranslationProjectQuickFilterAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            this.ProjectWriteMessageAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // ProjectChangeStatus
            // 
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem1 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem2 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem3 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem4 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem5 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem6 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem7 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            this.ProjectChangeStatus.Caption = "Change status";
            this.ProjectChangeStatus.Category = "Edit";
            this.ProjectChangeStatus.ConfirmationMessage = null;
            this.ProjectChangeStatus.Id = "ProjectChangeStatus";
            this.ProjectChangeStatus.ImageName = "other.Action_Change_State";
            choiceActionItem1.Caption = "Received";
            choiceActionItem1.Id = "Received";
            choiceActionItem1.ImageName = "status.receive";
            choiceActionItem1.Shortcut = null;
            choiceActionItem1.ToolTip = null;
            choiceActionItem2.Caption = "Quoted";
            choiceActionItem2.Id = "Quoted";
            choiceActionItem2.ImageName = "BO_Quote";
            choiceActionItem2.Shortcut = null;
            choiceActionItem2.ToolTip = null;
            choiceActionItem3.Caption = "In work";
            choiceActionItem3.Id = "InWork";
            choiceActionItem3.ImageName = "status.inwork";
            choiceActionItem3.Shortcut = null;
            choiceActionItem3.ToolTip = null;
            choiceActionItem4.Caption = "Finished";
            choiceActionItem4.Id = "Finished";
            choiceActionItem4.ImageName = "status.finished";
            choiceActionItem4.Shortcut = null;
            choiceActionItem4.ToolTip = null;
            choiceActionItem5.Caption = "Delivered";
            choiceActionItem5.Id = "Sent";
            choiceActionItem5.ImageName = "status.sent";
            choiceActionItem5.Shortcut = null;
            choiceActionItem5.ToolTip = null;
            choiceActionItem6.Caption = "Closed";
            choiceActionItem6.Id = "Closed";
            choiceActionItem6.ImageName = "status.cancel";
            choiceActionItem6.Shortcut = null;
            choiceActionItem6.ToolTip = null;
            choiceActionItem7.Caption = "Canceled";
            choiceActionItem7.Id = "Canceled";
            choiceActionItem7.ImageName = "status.rejected";
            choiceActionItem7.Shortcut = null;
            choiceActionItem7.ToolTip = null;
            this.ProjectChangeStatus.Items.Add(choiceActionItem1);
            this.ProjectChangeStatus.Items.Add(choiceActionItem2);
            this.ProjectChangeStatus.Items.Add(choiceActionItem3);
            this.ProjectChangeStatus.Items.Add(choiceActionItem4);
            this.ProjectChangeStatus.Items.Add(choiceActionItem5);
            this.ProjectChangeStatus.Items.Add(choiceActionItem6);
            this.ProjectChangeStatus.Items.Add(choiceActionItem7);
            this.ProjectChangeStatus.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.ProjectChangeStatus.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.ProjectChangeStatus.Shortcut = "CtrlShiftQ";
            this.ProjectChangeStatus.ShowItemsOnClick = true;
            this.ProjectChangeStatus.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.ProjectChangeStatus.ToolTip = "Change status of the selected projects";
            this.ProjectChangeStatus.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.ProjectChangeStatus.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.ProjectChangeStatus_Execute);
            // 
            // TranslationProjectQuickFilterAction
            // 
            this.TranslationProjectQuickFilterAction.Caption = "Quick filter";
            this.TranslationProjectQuickFilterAction.Category = "Filters";
            this.TranslationProjectQuickFilterAction.ConfirmationMessage = null;
            this.TranslationProjectQuickFilterAction.Id = "TranslationProjectQuickFilterAction";
            this.TranslationProjectQuickFilterAction.ImageName = "other.filter";
            this.TranslationProjectQuickFilterAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.TranslationProjectQuickFilterAction.ShowItemsOnClick = true;
            this.TranslationProjectQuickFilterAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.TranslationProjectQuickFilterAction.ToolTip = null;
            this.TranslationProjectQuickFilterAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.TranslationProjectQuickFilterAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.TranslationProjectQuickFilterAction_Execute);
            // 
            // ProjectWriteMessageAction
            // 
            this.ProjectWriteMessageAction.Caption = "Send a message to customer";
            this.ProjectWriteMessageAction.Category = "Edit";
            this.ProjectWriteMessageAction.ConfirmationMessage = null;
            this.ProjectWriteMessageAction.Id = "ProjectWriteMessageAction";
            this.ProjectWriteMessageAction.ImageName = "other.mailadd";
            this.ProjectWriteMessageAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.ProjectWriteMessageAction.ToolTip = "Allows to send an e-mail to a selected customer contact";
            this.ProjectWriteMessageAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ProjectWriteMessageAction_Execute);
            // 
            // TranslationProjectController
            // 
            this.Actions.Add(this.ProjectChangeStatus);
            this.Actions.Add(this.TranslationProjectQuickFilterAction);
            this.Actions.Add(this.ProjectWriteMessageAction);
            this.TargetObjectType = typeof(global::NorneVio.Module.BusinessObjects.Doc.TranslationProject);

        }

        #endregion

        private DevExpress.ExpressApp.Actions.SingleChoiceAction ProjectChangeStatus;
        private DevExpress.ExpressApp.Actions.SingleChoiceAction TranslationProjectQuickFilterAction;
        private DevExpress.ExpressApp.Actions.SimpleAction ProjectWriteMessageAction;
    }
}
