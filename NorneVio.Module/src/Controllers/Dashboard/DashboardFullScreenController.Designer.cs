namespace NorneVio.Module.Controllers.Dashboard
{
    partial class DashboardFullScreenController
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
            this.DashboardFullScreenView = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // DashboardFullScreenView
            // 
            this.DashboardFullScreenView.Caption = "View widget in full screen";
            this.DashboardFullScreenView.Category = "View";
            this.DashboardFullScreenView.ConfirmationMessage = null;
            this.DashboardFullScreenView.Id = "DashboardFullScreenView";
            this.DashboardFullScreenView.ImageName = "other.fullscreen";
            this.DashboardFullScreenView.Shortcut = "F11";
            this.DashboardFullScreenView.ToolTip = "Allows to open this widget in separate tab";
            this.DashboardFullScreenView.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.DashboardFullScreenView_Execute);
            // 
            // DashboardFullScreenController
            // 
            this.Actions.Add(this.DashboardFullScreenView);

        }

        #endregion

        private DevExpress.ExpressApp.Actions.SimpleAction DashboardFullScreenView;
    }
}
