namespace NorneVio.Module.Controllers.Dashboard
{
    partial class MainDashboardController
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
            DashboardBatchInvoicingAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // DashboardBatchInvoicingAction
            // 
            this.DashboardBatchInvoicingAction.Caption = "Batch invoicing";
            this.DashboardBatchInvoicingAction.Category = "Edit";
            this.DashboardBatchInvoicingAction.ConfirmationMessage = null;
            this.DashboardBatchInvoicingAction.Id = "DashboardBatchInvoicingAction";
            this.DashboardBatchInvoicingAction.ImageName = "other.batchinvoicing";
            this.DashboardBatchInvoicingAction.ToolTip = null;
            this.DashboardBatchInvoicingAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.DashboardBatchInvoicingAction_Execute);
            // 
            // MainDashboardController
            // 
            this.Actions.Add(this.DashboardBatchInvoicingAction);

        }

        #endregion

        private DevExpress.ExpressApp.Actions.SimpleAction DashboardBatchInvoicingAction;
    }
}
