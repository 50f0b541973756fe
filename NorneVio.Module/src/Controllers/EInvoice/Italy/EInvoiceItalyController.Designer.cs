namespace NorneVio.Module.Controllers.EInvoice.Italy
{
    partial class EInvoiceItalyController
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem1 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem2 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            this.InvoiceItalyAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            // 
            // InvoiceItalyAction
            // 
            this.InvoiceItalyAction.Caption = "E-Invoices (Italy)";
            this.InvoiceItalyAction.Category = "Edit";
            this.InvoiceItalyAction.ConfirmationMessage = null;
            this.InvoiceItalyAction.Id = "InvoiceItalyAction";
            this.InvoiceItalyAction.ImageName = "doc.invoiceit";
            choiceActionItem1.Caption = "E-invoice settings";
            choiceActionItem1.Id = "settings";
            choiceActionItem1.ImageName = "Actions_Settings";
            choiceActionItem1.Shortcut = null;
            choiceActionItem1.ToolTip = null;
            choiceActionItem2.Caption = "Generate";
            choiceActionItem2.Id = "generate";
            choiceActionItem2.ImageName = "ModelEditor_GenerateContent";
            choiceActionItem2.Shortcut = null;
            choiceActionItem2.ToolTip = null;
            this.InvoiceItalyAction.Items.Add(choiceActionItem1);
            this.InvoiceItalyAction.Items.Add(choiceActionItem2);
            this.InvoiceItalyAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.InvoiceItalyAction.ShowItemsOnClick = true;
            this.InvoiceItalyAction.ToolTip = null;
            this.InvoiceItalyAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.InvoiceItalyAction_Execute);
            // 
            // EInvoiceItalyController
            // 
            this.Actions.Add(this.InvoiceItalyAction);
        }

        private DevExpress.ExpressApp.Actions.SingleChoiceAction InvoiceItalyAction;
    }
}
