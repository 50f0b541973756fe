namespace NorneVio.Module.Controllers.NonPersistent
{
    partial class NPAssignmentDeliveryController
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.ExpressApp.Actions.SimpleAction NPAssignmentDeliveryAddFileAction;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this.NPAssignmentDeliveryAddFileAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // NPAssignmentDeliveryAddFileAction
            // 
            this.NPAssignmentDeliveryAddFileAction.Caption = "Add one more file...";
            this.NPAssignmentDeliveryAddFileAction.Category = "PopupActions";
            this.NPAssignmentDeliveryAddFileAction.ConfirmationMessage = null;
            this.NPAssignmentDeliveryAddFileAction.Id = "NPAssignmentDeliveryAddFileAction";
            this.NPAssignmentDeliveryAddFileAction.ToolTip = null;
            this.NPAssignmentDeliveryAddFileAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.NPAssignmentDeliveryAddFileAction_Execute);
            // 
            // NPAssignmentDeliveryController
            // 
            this.Actions.Add(this.NPAssignmentDeliveryAddFileAction);

        }

        #endregion
    }
}
