namespace NorneVio.Module.Win.Controllers.Other
{
    partial class BlueboardController
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction BlueboardEditNotesAction;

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
            this.BlueboardEditNotesAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // BlueboardEditNotesAction
            // 
            this.BlueboardEditNotesAction.Caption = "Edit notes";
            this.BlueboardEditNotesAction.Category = "Edit";
            this.BlueboardEditNotesAction.ConfirmationMessage = null;
            this.BlueboardEditNotesAction.Id = "BlueboardEditNotesAction";
            this.BlueboardEditNotesAction.ImageName = "BO_Note";
            this.BlueboardEditNotesAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.BlueboardEditNotesAction.ToolTip = "Edit notes for the selected rows";
            this.BlueboardEditNotesAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.BlueboardEditNotesAction_Execute);
            // 
            // BlueboardController
            // 
            this.Actions.Add(this.BlueboardEditNotesAction);

        }

        #endregion
    }
}
