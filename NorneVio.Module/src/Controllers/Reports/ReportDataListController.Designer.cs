namespace NorneVio.Module.Controllers.Reports
{
    partial class ReportDataListController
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
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem1 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem2 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem3 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem4 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem5 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem6 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem7 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            this.ReportDataSelectCategoryAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            // 
            // ReportDataSelectCategoryAction
            // 
            this.ReportDataSelectCategoryAction.Caption = "Set category";
            this.ReportDataSelectCategoryAction.Category = "Edit";
            this.ReportDataSelectCategoryAction.ConfirmationMessage = null;
            this.ReportDataSelectCategoryAction.Id = "ReportDataSelectCategoryAction";
            this.ReportDataSelectCategoryAction.ImageName = "BO_Category";
            choiceActionItem1.Caption = "Custom report";
            choiceActionItem1.Id = "report";
            choiceActionItem1.ImageName = "BO_Report";
            choiceActionItem1.Shortcut = null;
            choiceActionItem1.ToolTip = null;
            choiceActionItem2.Caption = "Invoice template";
            choiceActionItem2.Id = "invoice";
            choiceActionItem2.ImageName = "doc.BO_Invoice";
            choiceActionItem2.Shortcut = null;
            choiceActionItem2.ToolTip = null;
            choiceActionItem3.Caption = "Quote template";
            choiceActionItem3.Id = "quote";
            choiceActionItem3.ImageName = "BO_Quote";
            choiceActionItem3.Shortcut = null;
            choiceActionItem3.ToolTip = null;
            choiceActionItem4.Caption = "PO template";
            choiceActionItem4.Id = "po";
            choiceActionItem4.ImageName = "BO_Order";
            choiceActionItem4.Shortcut = null;
            choiceActionItem4.ToolTip = null;
            choiceActionItem5.Caption = "Credit note template";
            choiceActionItem5.Id = "credit";
            choiceActionItem5.ImageName = "doc.Refund";
            choiceActionItem5.Shortcut = null;
            choiceActionItem5.ToolTip = null;
            choiceActionItem6.Caption = "CV template";
            choiceActionItem6.Id = "cv";
            choiceActionItem6.ImageName = "other.cv";
            choiceActionItem6.Shortcut = null;
            choiceActionItem6.ToolTip = null;
            choiceActionItem7.Caption = "Other";
            choiceActionItem7.Id = "other";
            choiceActionItem7.ImageName = "BO_Report";
            choiceActionItem7.Shortcut = null;
            choiceActionItem7.ToolTip = null;
            this.ReportDataSelectCategoryAction.Items.Add(choiceActionItem1);
            this.ReportDataSelectCategoryAction.Items.Add(choiceActionItem2);
            this.ReportDataSelectCategoryAction.Items.Add(choiceActionItem3);
            this.ReportDataSelectCategoryAction.Items.Add(choiceActionItem4);
            this.ReportDataSelectCategoryAction.Items.Add(choiceActionItem5);
            this.ReportDataSelectCategoryAction.Items.Add(choiceActionItem6);
            this.ReportDataSelectCategoryAction.Items.Add(choiceActionItem7);
            this.ReportDataSelectCategoryAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.ReportDataSelectCategoryAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.ReportDataSelectCategoryAction.ShowItemsOnClick = true;
            this.ReportDataSelectCategoryAction.ToolTip = null;
            this.ReportDataSelectCategoryAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.ReportDataSelectCategoryAction_Execute);
            // 
            // ReportDataListController
            // 
            this.Actions.Add(this.ReportDataSelectCategoryAction);

        }

        #endregion

        private DevExpress.ExpressApp.Actions.SingleChoiceAction ReportDataSelectCategoryAction;
    }
}
