namespace NorneVio.Module.Controllers.Dashboard
{
    partial class DashboardController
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
            this.DashboardManageAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // DashboardManageAction
            // 
            this.DashboardManageAction.Caption = "Configure dashboard";
            this.DashboardManageAction.Category = "Edit";
            this.DashboardManageAction.ConfirmationMessage = null;
            this.DashboardManageAction.Id = "DashboardManageAction";
            this.DashboardManageAction.ImageName = "Actions_Options";
            this.DashboardManageAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image;
            this.DashboardManageAction.ToolTip = null;
            this.DashboardManageAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.DashboardManageAction_Execute);
            // 
            // DashboardController
            // 
            this.Actions.Add(this.DashboardManageAction);

        }

        #endregion

        private DevExpress.ExpressApp.Actions.SimpleAction DashboardManageAction;
    }
}
