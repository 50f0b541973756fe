namespace NorneVio.Module.Controllers.CustomerPortal
{
    partial class CustomerPortalMainWindowController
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
            CustomerPortalEditMyInfoAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // CustomerPortalEditMyInfoAction
            // 
            this.CustomerPortalEditMyInfoAction.Caption = "Edit my profile";
            this.CustomerPortalEditMyInfoAction.Category = "Notifications";
            this.CustomerPortalEditMyInfoAction.ConfirmationMessage = null;
            this.CustomerPortalEditMyInfoAction.Id = "CustomerPortalEditMyInfoAction";
            this.CustomerPortalEditMyInfoAction.ImageName = "BO_Customer";
            this.CustomerPortalEditMyInfoAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image;
            this.CustomerPortalEditMyInfoAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.CustomerPortalEditMyInfoAction.ToolTip = null;
            this.CustomerPortalEditMyInfoAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.CustomerPortalEditMyInfoAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.CustomerPortalEditMyInfoAction_Execute);
            // 
            // CustomerPortalMainWindowController
            // 
            this.Actions.Add(this.CustomerPortalEditMyInfoAction);

        }

        #endregion

        private DevExpress.ExpressApp.Actions.SimpleAction CustomerPortalEditMyInfoAction;
    }
}
