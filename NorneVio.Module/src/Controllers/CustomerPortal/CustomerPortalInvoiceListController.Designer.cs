namespace NorneVio.Module.Controllers.CustomerPortal
{
    partial class CustomerPortalInvoiceListController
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
            this.CustomerPortalDownloadInvoice = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // CustomerPortalDownloadInvoice
            // 
            this.CustomerPortalDownloadInvoice.Caption = "Download PDF";
            this.CustomerPortalDownloadInvoice.Category = "Edit";
            this.CustomerPortalDownloadInvoice.ConfirmationMessage = null;
            this.CustomerPortalDownloadInvoice.Id = "CustomerPortalDownloadInvoice";
            this.CustomerPortalDownloadInvoice.ImageName = "other.download";
            this.CustomerPortalDownloadInvoice.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.CustomerPortalDownloadInvoice.TargetObjectsCriteria = "PDF = true";
            this.CustomerPortalDownloadInvoice.ToolTip = null;
            this.CustomerPortalDownloadInvoice.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.CustomerPortalDownloadInvoice_Execute);
            // 
            // CustomerPortalInvoiceListController
            // 
            this.Actions.Add(this.CustomerPortalDownloadInvoice);

        }

        #endregion

        private DevExpress.ExpressApp.Actions.SimpleAction CustomerPortalDownloadInvoice;
    }
}
