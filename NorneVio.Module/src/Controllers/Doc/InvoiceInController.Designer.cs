namespace NorneVio.Module.Controllers.Doc
{
    partial class InvoiceInController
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
            this.InvoiceInCreatePaymentAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // InvoiceInCreatePaymentAction
            // 
            this.InvoiceInCreatePaymentAction.Caption = "Create payment";
            this.InvoiceInCreatePaymentAction.Category = "Edit";
            this.InvoiceInCreatePaymentAction.ConfirmationMessage = null;
            this.InvoiceInCreatePaymentAction.Id = "InvoiceInCreatePaymentAction";
            this.InvoiceInCreatePaymentAction.ImageName = "doc.doc_paymentout";
            this.InvoiceInCreatePaymentAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.InvoiceInCreatePaymentAction.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
            this.InvoiceInCreatePaymentAction.ToolTip = "Create a payment for the selected invoices";
            this.InvoiceInCreatePaymentAction.TypeOfView = typeof(DevExpress.ExpressApp.View);
            this.InvoiceInCreatePaymentAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.InvoiceInCreatePaymentAction_Execute);
            this.Actions.Add(this.InvoiceInCreatePaymentAction);
        }

        #endregion

        public DevExpress.ExpressApp.Actions.SimpleAction InvoiceInCreatePaymentAction;
    }
}
