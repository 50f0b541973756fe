using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.Doc
{
    partial class InvoiceDetailsController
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
            this.InvoiceAddJobAction = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            this.InvoiceReloadJobDataAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.InvoiceAddExpenseAction = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            // 
            // InvoiceAddJobAction
            // 
            this.InvoiceAddJobAction.AcceptButtonCaption = null;
            this.InvoiceAddJobAction.CancelButtonCaption = null;
            this.InvoiceAddJobAction.Caption = "Add job(s)";
            this.InvoiceAddJobAction.Category = "ObjectsCreation";
            this.InvoiceAddJobAction.ConfirmationMessage = null;
            this.InvoiceAddJobAction.Id = "InvoiceAddJobAction";
            this.InvoiceAddJobAction.ImageName = "Actions_AddCircled";
            this.InvoiceAddJobAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.InvoiceAddJobAction.TargetViewId = "";
            this.InvoiceAddJobAction.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
            this.InvoiceAddJobAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.InvoiceAddJobAction.ToolTip = "Add a job to the invoice";
            this.InvoiceAddJobAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.InvoiceAddJobAction.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.InvoiceAddJobAction_CustomizePopupWindowParams);
            this.InvoiceAddJobAction.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.InvoiceAddJobAction_Execute);
            // 
            // InvoiceReloadJobDataAction
            // 
            this.InvoiceReloadJobDataAction.Caption = "Reload job data";
            this.InvoiceReloadJobDataAction.Category = "Edit";
            this.InvoiceReloadJobDataAction.ConfirmationMessage = null;
            this.InvoiceReloadJobDataAction.Id = "InvoiceReloadJobDataAction";
            this.InvoiceReloadJobDataAction.ImageName = "refresh";
            this.InvoiceReloadJobDataAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.InvoiceReloadJobDataAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.InvoiceReloadJobDataAction.TargetViewId = "";
            this.InvoiceReloadJobDataAction.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
            this.InvoiceReloadJobDataAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.InvoiceReloadJobDataAction.ToolTip = "Click to reload data of the selected job (for example, when job amount was changed" +
    ")";
            this.InvoiceReloadJobDataAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.InvoiceReloadJobDataAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.InvoiceReloadJobDataAction_Execute);
            // 
            // InvoiceAddExpenseAction
            // 
            this.InvoiceAddExpenseAction.AcceptButtonCaption = null;
            this.InvoiceAddExpenseAction.CancelButtonCaption = null;
            this.InvoiceAddExpenseAction.Caption = "Add expense(s)";
            this.InvoiceAddExpenseAction.Category = "ObjectsCreation";
            this.InvoiceAddExpenseAction.ConfirmationMessage = null;
            this.InvoiceAddExpenseAction.Id = "InvoiceAddExpenseAction";
            this.InvoiceAddExpenseAction.ImageName = "other.expenseadd";
            this.InvoiceAddExpenseAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.InvoiceAddExpenseAction.TargetViewId = "";
            this.InvoiceAddExpenseAction.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
            this.InvoiceAddExpenseAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.InvoiceAddExpenseAction.ToolTip = "Add an amount from Expenses list. Allows to select expense document and create a " +
    "new invoice row not linked with translation job.";
            this.InvoiceAddExpenseAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.InvoiceAddExpenseAction.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.InvoiceAddExpenseAction_CustomizePopupWindowParams);
            this.InvoiceAddExpenseAction.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.InvoiceAddExpenseAction_Execute);
            // 
            // InvoiceDetailsController
            // 
            this.Actions.Add(this.InvoiceAddJobAction);
            this.Actions.Add(this.InvoiceReloadJobDataAction);
            this.Actions.Add(this.InvoiceAddExpenseAction);
        }

        #endregion

        private DevExpress.ExpressApp.Actions.PopupWindowShowAction InvoiceAddJobAction;
        private DevExpress.ExpressApp.Actions.SimpleAction InvoiceReloadJobDataAction;
        private DevExpress.ExpressApp.Actions.PopupWindowShowAction InvoiceAddExpenseAction;
    }
}
