namespace NorneVio.Module.Controllers.Memsource {
    partial class MemsourceContractorController {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem1 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem2 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem3 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem4 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            this.ContractorLinkWithMemsourceAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction();
            // 
            // ContractorLinkWithMemsourceAction
            // 
            this.ContractorLinkWithMemsourceAction.Caption = "Memsource";
            this.ContractorLinkWithMemsourceAction.Category = "Edit";
            this.ContractorLinkWithMemsourceAction.ConfirmationMessage = null;
            this.ContractorLinkWithMemsourceAction.Id = "ContractorLinkWithMemsourceAction";
            this.ContractorLinkWithMemsourceAction.ImageName = "logo.memsource";
            choiceActionItem1.Caption = "Link with existing Memsource vendor";
            choiceActionItem1.Id = "Link";
            choiceActionItem1.ImageName = "logo.memsource_link";
            choiceActionItem1.Shortcut = null;
            choiceActionItem1.ToolTip = null;
            choiceActionItem2.Caption = "Unlink from Memsource vendor";
            choiceActionItem2.Id = "Unlink";
            choiceActionItem2.ImageName = "Unlink";
            choiceActionItem2.Shortcut = null;
            choiceActionItem2.ToolTip = null;
            choiceActionItem3.Caption = "Create a user in Memsource";
            choiceActionItem3.Id = "Create";
            choiceActionItem3.ImageName = "Actions_AddCircled";
            choiceActionItem3.Shortcut = null;
            choiceActionItem3.ToolTip = null;
            choiceActionItem4.Caption = "Send login details to user";
            choiceActionItem4.Id = "Send";
            choiceActionItem4.ImageName = "other.mail";
            choiceActionItem4.Shortcut = null;
            choiceActionItem4.ToolTip = null;
            this.ContractorLinkWithMemsourceAction.Items.Add(choiceActionItem1);
            this.ContractorLinkWithMemsourceAction.Items.Add(choiceActionItem2);
            this.ContractorLinkWithMemsourceAction.Items.Add(choiceActionItem3);
            this.ContractorLinkWithMemsourceAction.Items.Add(choiceActionItem4);
            this.ContractorLinkWithMemsourceAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.ContractorLinkWithMemsourceAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.ContractorLinkWithMemsourceAction.ShowItemsOnClick = true;
            this.ContractorLinkWithMemsourceAction.ToolTip = null;
            this.ContractorLinkWithMemsourceAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.ContractorLinkWithMemsourceAction_Execute);
            // 
            // MemsourceContractorController
            // 
            this.Actions.Add(this.ContractorLinkWithMemsourceAction);

        }

        #endregion

        private DevExpress.ExpressApp.Actions.SingleChoiceAction ContractorLinkWithMemsourceAction;
    }
}
