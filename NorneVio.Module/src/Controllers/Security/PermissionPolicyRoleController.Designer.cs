namespace NorneVio.Module.Controllers.Security {
    partial class PermissionPolicyRoleController {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PermissionPolicyRoleController));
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
            this.RoleRestrictByCustomerAction = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            this.RoleCommonCases = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            // 
            // RoleRestrictByCustomerAction
            // 
            this.RoleRestrictByCustomerAction.AcceptButtonCaption = null;
            this.RoleRestrictByCustomerAction.CancelButtonCaption = null;
            this.RoleRestrictByCustomerAction.Caption = "Set customer(s) allowed to access by this role";
            this.RoleRestrictByCustomerAction.Category = "Edit";
            this.RoleRestrictByCustomerAction.ConfirmationMessage = null;
            this.RoleRestrictByCustomerAction.Id = "RoleRestrictByCustomerAction";
            this.RoleRestrictByCustomerAction.ImageName = "other.userlimit";
            this.RoleRestrictByCustomerAction.ToolTip = resources.GetString("RoleRestrictByCustomerAction.ToolTip");
            this.RoleRestrictByCustomerAction.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.RoleRestrictByCustomerAction_CustomizePopupWindowParams);
            this.RoleRestrictByCustomerAction.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.RoleRestrictByCustomerAction_Execute);
            // 
            // RoleCommonCases
            // 
            this.RoleCommonCases.Caption = "Quick configuration";
            this.RoleCommonCases.Category = "Edit";
            this.RoleCommonCases.ConfirmationMessage = null;
            this.RoleCommonCases.Id = "RoleCommonCases";
            this.RoleCommonCases.ImageName = "other.roleconf";
            choiceActionItem1.BeginGroup = true;
            choiceActionItem1.Caption = "Translation jobs - view";
            choiceActionItem1.Id = "jobread";
            choiceActionItem1.ImageName = null;
            choiceActionItem1.Shortcut = null;
            choiceActionItem1.ToolTip = null;
            choiceActionItem2.Caption = "Translation jobs - write";
            choiceActionItem2.Id = "jobswrite";
            choiceActionItem2.ImageName = null;
            choiceActionItem2.Shortcut = null;
            choiceActionItem2.ToolTip = null;
            choiceActionItem3.BeginGroup = true;
            choiceActionItem3.Caption = "Invoices - view";
            choiceActionItem3.Id = "invoicesread";
            choiceActionItem3.ImageName = null;
            choiceActionItem3.Shortcut = null;
            choiceActionItem3.ToolTip = null;
            choiceActionItem4.Caption = "Invoices - edit";
            choiceActionItem4.Id = "invoicesedit";
            choiceActionItem4.ImageName = null;
            choiceActionItem4.Shortcut = null;
            choiceActionItem4.ToolTip = null;
            choiceActionItem5.BeginGroup = true;
            choiceActionItem5.Caption = "Assignments - view";
            choiceActionItem5.Id = "assignmentsview";
            choiceActionItem5.ImageName = null;
            choiceActionItem5.Shortcut = null;
            choiceActionItem5.ToolTip = null;
            choiceActionItem6.Caption = "Assignments - edit";
            choiceActionItem6.Id = "assignmentsedit";
            choiceActionItem6.ImageName = null;
            choiceActionItem6.Shortcut = null;
            choiceActionItem6.ToolTip = null;
            choiceActionItem7.BeginGroup = true;
            choiceActionItem7.Caption = "All reference data - view";
            choiceActionItem7.Id = "refview";
            choiceActionItem7.ImageName = null;
            choiceActionItem7.Shortcut = null;
            choiceActionItem7.ToolTip = null;
            choiceActionItem8.Caption = "All reference data - edit";
            choiceActionItem8.Id = "refedit";
            choiceActionItem8.ImageName = null;
            choiceActionItem8.Shortcut = null;
            choiceActionItem8.ToolTip = null;
            choiceActionItem9.BeginGroup = true;
            choiceActionItem9.Caption = "Single contractor - add prices but not edit them";
            choiceActionItem9.Id = "contractorcreateprices";
            choiceActionItem9.ImageName = null;
            choiceActionItem9.Shortcut = null;
            choiceActionItem9.ToolTip = null;
            choiceActionItem10.Caption = "Single contractor - edit only not filled fields";
            choiceActionItem10.Id = "contractoreditunfilled";
            choiceActionItem10.ImageName = null;
            choiceActionItem10.Shortcut = null;
            choiceActionItem10.ToolTip = null;
            this.RoleCommonCases.Items.Add(choiceActionItem1);
            this.RoleCommonCases.Items.Add(choiceActionItem2);
            this.RoleCommonCases.Items.Add(choiceActionItem3);
            this.RoleCommonCases.Items.Add(choiceActionItem4);
            this.RoleCommonCases.Items.Add(choiceActionItem5);
            this.RoleCommonCases.Items.Add(choiceActionItem6);
            this.RoleCommonCases.Items.Add(choiceActionItem7);
            this.RoleCommonCases.Items.Add(choiceActionItem8);
            this.RoleCommonCases.Items.Add(choiceActionItem9);
            this.RoleCommonCases.Items.Add(choiceActionItem10);
            this.RoleCommonCases.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.RoleCommonCases.ShowItemsOnClick = true;
            this.RoleCommonCases.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.RoleCommonCases.ToolTip = "Allows to modify current role to quickly solve some most common tasks during role configuration";
            this.RoleCommonCases.TypeOfView = typeof(DevExpress.ExpressApp.DetailView);
            this.RoleCommonCases.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.RoleCommonCases_Execute);
            // 
            // PermissionPolicyRoleController
            // 
            this.Actions.Add(this.RoleRestrictByCustomerAction);
            this.Actions.Add(this.RoleCommonCases);
        }

        private DevExpress.ExpressApp.Actions.PopupWindowShowAction RoleRestrictByCustomerAction;
        private DevExpress.ExpressApp.Actions.SingleChoiceAction RoleCommonCases;
    }
}
