namespace NorneVio.Module.Controllers.Spr {
    partial class ContractorController {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.ContractorArchiveAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.ContractorWriteMessageAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.ContractorGenerateReport = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            // 
            // ContractorArchiveAction
            // 
            this.ContractorArchiveAction.Caption = "Archive contractor";
            this.ContractorArchiveAction.Category = "Edit";
            this.ContractorArchiveAction.ConfirmationMessage = null;
            this.ContractorArchiveAction.Id = "ContractorArchiveAction";
            this.ContractorArchiveAction.ImageName = "other.archive";
            this.ContractorArchiveAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.ContractorArchiveAction.ToolTip = null;
            this.ContractorArchiveAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ContractorArchiveAction_Execute);
            // 
            // ContractorWriteMessageAction
            // 
            this.ContractorWriteMessageAction.Caption = "Write e-mail message";
            this.ContractorWriteMessageAction.Category = "ObjectsCreation";
            this.ContractorWriteMessageAction.ConfirmationMessage = null;
            this.ContractorWriteMessageAction.Id = "ContractorWriteMessageAction";
            this.ContractorWriteMessageAction.ImageName = "other.mailadd";
            this.ContractorWriteMessageAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.ContractorWriteMessageAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.ContractorWriteMessageAction.ToolTip = null;
            this.ContractorWriteMessageAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.ContractorWriteMessageAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ContractorWriteMessageAction_Execute);
            // 
            // ContractorGenerateReport
            // 
            this.ContractorGenerateReport.Caption = "Generate vendor's reports";
            this.ContractorGenerateReport.Category = "Export";
            this.ContractorGenerateReport.ConfirmationMessage = null;
            this.ContractorGenerateReport.Id = "ContractorGenerateReport";
            this.ContractorGenerateReport.ImageName = "PrintLayoutView";
            DevExpress.ExpressApp.Actions.ChoiceActionItem ContractorGenerateReport_files = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            ContractorGenerateReport_files.Caption = "And save files";
            ContractorGenerateReport_files.Id = "files";
            ContractorGenerateReport_files.ImageName = null;
            ContractorGenerateReport_files.Shortcut = null;
            ContractorGenerateReport_files.ToolTip = null;
            DevExpress.ExpressApp.Actions.ChoiceActionItem ContractorGenerateReport_email = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            ContractorGenerateReport_email.Caption = "And create e-mail messages";
            ContractorGenerateReport_email.Id = "email";
            ContractorGenerateReport_email.ImageName = null;
            ContractorGenerateReport_email.Shortcut = null;
            ContractorGenerateReport_email.ToolTip = null;
            this.ContractorGenerateReport.Items.Add(ContractorGenerateReport_files);
            this.ContractorGenerateReport.Items.Add(ContractorGenerateReport_email);
            this.ContractorGenerateReport.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.ContractorGenerateReport.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.ContractorGenerateReport.ShowItemsOnClick = true;
            this.ContractorGenerateReport.ToolTip = null;
            this.ContractorGenerateReport.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.ContractorGenerateReport_Execute);
            // 
            // ContractorController
            // 
            this.Actions.Add(this.ContractorArchiveAction);
            this.Actions.Add(this.ContractorWriteMessageAction);
            this.Actions.Add(this.ContractorGenerateReport);

        }

        private DevExpress.ExpressApp.Actions.SimpleAction ContractorArchiveAction;
        private DevExpress.ExpressApp.Actions.SimpleAction ContractorWriteMessageAction;
        public DevExpress.ExpressApp.Actions.SingleChoiceAction ContractorGenerateReport;
    }
}
