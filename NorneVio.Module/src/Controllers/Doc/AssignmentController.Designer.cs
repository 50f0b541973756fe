namespace NorneVio.Module.Controllers.Doc
{
    partial class AssignmentController
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.AssignmentRegisterInvoiceAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.AssignmentChangeStatusAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            this.AssignmentCreateMessageToContractorAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            this.AssignmentCreatePaymentAction = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            this.AssignmentQuickFilterAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            this.AssignmentPrintDefaultAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.AssignmentCreatePOAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // AssignmentRegisterInvoiceAction
            // 
            this.AssignmentRegisterInvoiceAction.Caption = "Register invoice";
            this.AssignmentRegisterInvoiceAction.Category = "Edit";
            this.AssignmentRegisterInvoiceAction.ConfirmationMessage = null;
            this.AssignmentRegisterInvoiceAction.Id = "AssignmentRegisterInvoiceAction";
            this.AssignmentRegisterInvoiceAction.ImageName = "doc.BO_Invoice";
            this.AssignmentRegisterInvoiceAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.AssignmentRegisterInvoiceAction.TargetObjectsCriteria = "[Status] = 1 Or [Status] = 2 Or [Status] = 3";
            this.AssignmentRegisterInvoiceAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.AssignmentRegisterInvoiceAction.ToolTip = null;
            this.AssignmentRegisterInvoiceAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.AssignmentRegisterInvoiceAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.AssignmentRegisterInvoiceAction_Execute);
            // 
            // AssignmentChangeStatusAction
            // 
            this.AssignmentChangeStatusAction.Caption = "Change Status";
            this.AssignmentChangeStatusAction.Category = "Edit";
            this.AssignmentChangeStatusAction.ConfirmationMessage = null;
            this.AssignmentChangeStatusAction.Id = "AssignmentChangeStatusAction";
            this.AssignmentChangeStatusAction.ImageName = "other.Action_Change_State";
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem1 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            choiceActionItem1.Caption = "Prepare";
            choiceActionItem1.Id = "Prepare";
            choiceActionItem1.ImageName = "status.prepare";
            choiceActionItem1.Shortcut = null;
            choiceActionItem1.ToolTip = null;
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem2 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            choiceActionItem2.Caption = "In work";
            choiceActionItem2.Id = "Sent";
            choiceActionItem2.ImageName = "status.inwork";
            choiceActionItem2.Shortcut = null;
            choiceActionItem2.ToolTip = null;
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem3 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            choiceActionItem3.Caption = "Delivered";
            choiceActionItem3.Id = "Delivered";
            choiceActionItem3.ImageName = "status.finished";
            choiceActionItem3.Shortcut = null;
            choiceActionItem3.ToolTip = null;
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem4 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            choiceActionItem4.Caption = "Invoiced";
            choiceActionItem4.Id = "Invoiced";
            choiceActionItem4.ImageName = "status.invoice";
            choiceActionItem4.Shortcut = null;
            choiceActionItem4.ToolTip = null;
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem5 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            choiceActionItem5.Caption = "Paid";
            choiceActionItem5.Id = "Paid";
            choiceActionItem5.ImageName = "status.paid";
            choiceActionItem5.Shortcut = null;
            choiceActionItem5.ToolTip = null;
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem6 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            choiceActionItem6.Caption = "Rejected";
            choiceActionItem6.Id = "Rejected";
            choiceActionItem6.ImageName = "status.rejected";
            choiceActionItem6.Shortcut = null;
            choiceActionItem6.ToolTip = null;
            this.AssignmentChangeStatusAction.Items.Add(choiceActionItem1);
            this.AssignmentChangeStatusAction.Items.Add(choiceActionItem2);
            this.AssignmentChangeStatusAction.Items.Add(choiceActionItem3);
            this.AssignmentChangeStatusAction.Items.Add(choiceActionItem4);
            this.AssignmentChangeStatusAction.Items.Add(choiceActionItem5);
            this.AssignmentChangeStatusAction.Items.Add(choiceActionItem6);
            this.AssignmentChangeStatusAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.AssignmentChangeStatusAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.AssignmentChangeStatusAction.ShowItemsOnClick = true;
            this.AssignmentChangeStatusAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.AssignmentChangeStatusAction.ToolTip = "Change status of the selected assignments";
            this.AssignmentChangeStatusAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.AssignmentChangeStatusAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.AssignmentChangeStatusAction_Execute);
            // 
            // AssignmentCreateMessageToContractorAction
            // 
            this.AssignmentCreateMessageToContractorAction.Caption = "Create a message to contractor(s)";
            this.AssignmentCreateMessageToContractorAction.Category = "Edit";
            this.AssignmentCreateMessageToContractorAction.ConfirmationMessage = null;
            this.AssignmentCreateMessageToContractorAction.Id = "AssignmentCreateMessageToContractorAction";
            this.AssignmentCreateMessageToContractorAction.ImageName = "other.mail";
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem7 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            choiceActionItem7.Caption = "Individual confirmation messages to selected contractors";
            choiceActionItem7.Id = "multiple";
            choiceActionItem7.ImageName = "other.confirmall";
            choiceActionItem7.Shortcut = null;
            choiceActionItem7.ToolTip = null;
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem8 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            choiceActionItem8.Caption = "Single group confirmation message to selected contractors";
            choiceActionItem8.Id = "group";
            choiceActionItem8.ImageName = "GroupBy";
            choiceActionItem8.Shortcut = null;
            choiceActionItem8.ToolTip = null;
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem9 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            choiceActionItem9.Caption = "Check availability messages";
            choiceActionItem9.Id = "availability";
            choiceActionItem9.ImageName = "Actions_Question";
            choiceActionItem9.Shortcut = null;
            choiceActionItem9.ToolTip = null;
            this.AssignmentCreateMessageToContractorAction.Items.Add(choiceActionItem7);
            this.AssignmentCreateMessageToContractorAction.Items.Add(choiceActionItem8);
            this.AssignmentCreateMessageToContractorAction.Items.Add(choiceActionItem9);
            this.AssignmentCreateMessageToContractorAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.AssignmentCreateMessageToContractorAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.AssignmentCreateMessageToContractorAction.ShowItemsOnClick = true;
            this.AssignmentCreateMessageToContractorAction.ToolTip = null;
            this.AssignmentCreateMessageToContractorAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.AssignmentCreateMessageToContractorAction_Execute);
            // 
            // AssignmentCreatePaymentAction
            // 
            this.AssignmentCreatePaymentAction.AcceptButtonCaption = null;
            this.AssignmentCreatePaymentAction.CancelButtonCaption = null;
            this.AssignmentCreatePaymentAction.Caption = "Create payment";
            this.AssignmentCreatePaymentAction.Category = "Edit";
            this.AssignmentCreatePaymentAction.ConfirmationMessage = null;
            this.AssignmentCreatePaymentAction.Id = "AssignmentCreatePaymentAction";
            this.AssignmentCreatePaymentAction.ImageName = "doc.doc_paymentout";
            this.AssignmentCreatePaymentAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image;
            this.AssignmentCreatePaymentAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.AssignmentCreatePaymentAction.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.AssignmentCreatePaymentAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.AssignmentCreatePaymentAction.ToolTip = "Create a new invoice over selected assignments and immediately create a payment o" +
    "ver created invoice.";
            this.AssignmentCreatePaymentAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.AssignmentCreatePaymentAction.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.AssignmentCreatePaymentAction_CustomizePopupWindowParams);
            this.AssignmentCreatePaymentAction.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.AssignmentCreatePaymentAction_Execute);
            // 
            // AssignmentQuickFilterAction
            // 
            this.AssignmentQuickFilterAction.Caption = "Quick filter";
            this.AssignmentQuickFilterAction.Category = "Filters";
            this.AssignmentQuickFilterAction.ConfirmationMessage = null;
            this.AssignmentQuickFilterAction.Id = "AssignmentQuickFilterAction";
            this.AssignmentQuickFilterAction.ImageName = "other.filter";
            this.AssignmentQuickFilterAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.AssignmentQuickFilterAction.ShowItemsOnClick = true;
            this.AssignmentQuickFilterAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.AssignmentQuickFilterAction.ToolTip = null;
            this.AssignmentQuickFilterAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.AssignmentQuickFilterAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.AssignmentQuickFilterAction_Execute);
            // 
            // AssignmentPrintDefaultAction
            // 
            this.AssignmentPrintDefaultAction.Caption = "Print PO";
            this.AssignmentPrintDefaultAction.Category = "Reports";
            this.AssignmentPrintDefaultAction.ConfirmationMessage = null;
            this.AssignmentPrintDefaultAction.Id = "AssignmentPrintDefaultAction";
            this.AssignmentPrintDefaultAction.ImageName = "other.printauto";
            this.AssignmentPrintDefaultAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.AssignmentPrintDefaultAction.QuickAccess = true;
            this.AssignmentPrintDefaultAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.AssignmentPrintDefaultAction.Shortcut = "";
            this.AssignmentPrintDefaultAction.ToolTip = "Preview PO using automatically detected template";
            this.AssignmentPrintDefaultAction.TypeOfView = typeof(DevExpress.ExpressApp.View);
            this.AssignmentPrintDefaultAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.AssignmentPrintDefaultAction_Execute);
            // 
            // AssignmentCreatePOAction
            // 
            this.AssignmentCreatePOAction.Caption = "Generate POs";
            this.AssignmentCreatePOAction.Category = "Edit";
            this.AssignmentCreatePOAction.ConfirmationMessage = null;
            this.AssignmentCreatePOAction.Id = "AssignmentCreatePOAction";
            this.AssignmentCreatePOAction.ImageName = "other.pdf_create";
            this.AssignmentCreatePOAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.AssignmentCreatePOAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.AssignmentCreatePOAction.ToolTip = "Generate and attach POs  for the selected assignments. Optionally, export generat" +
    "ed POs into a specified folder.";
            this.AssignmentCreatePOAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.AssignmentCreatePOAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.AssignmentCreatePOAction_Execute);
            // 
            // AssignmentController
            // 
            this.Actions.Add(this.AssignmentRegisterInvoiceAction);
            this.Actions.Add(this.AssignmentChangeStatusAction);
            this.Actions.Add(this.AssignmentCreateMessageToContractorAction);
            this.Actions.Add(this.AssignmentCreatePaymentAction);
            this.Actions.Add(this.AssignmentQuickFilterAction);
            this.Actions.Add(this.AssignmentPrintDefaultAction);
            this.Actions.Add(this.AssignmentCreatePOAction);
            this.TargetObjectType = typeof(NorneVio.Module.BusinessObjects.Doc.TranslationAssignment);
            this.TypeOfView = typeof(DevExpress.ExpressApp.View);

        }

        #endregion

        public DevExpress.ExpressApp.Actions.SimpleAction AssignmentRegisterInvoiceAction;
        public DevExpress.ExpressApp.Actions.SingleChoiceAction AssignmentChangeStatusAction;
        private DevExpress.ExpressApp.Actions.SingleChoiceAction AssignmentCreateMessageToContractorAction;
        private DevExpress.ExpressApp.Actions.PopupWindowShowAction AssignmentCreatePaymentAction;
        private DevExpress.ExpressApp.Actions.SingleChoiceAction AssignmentQuickFilterAction;
        public DevExpress.ExpressApp.Actions.SimpleAction AssignmentPrintDefaultAction;
        public DevExpress.ExpressApp.Actions.SimpleAction AssignmentCreatePOAction;
    }
}
