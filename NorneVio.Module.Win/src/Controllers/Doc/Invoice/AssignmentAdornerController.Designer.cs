namespace NorneVio.Module.Win.Controllers.Doc.Invoice {
    partial class AssignmentAdornerController {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public DevExpress.ExpressApp.Actions.SimpleAction AssignmentShowHintsAction;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.AssignmentShowHintsAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            //
            // AssignmentShowHintsAction
            //
            this.AssignmentShowHintsAction.Caption = "Show hints";
            this.AssignmentShowHintsAction.Category = "View";
            this.AssignmentShowHintsAction.ConfirmationMessage = null;
            this.AssignmentShowHintsAction.Id = "AssignmentShowHintsAction";
            this.AssignmentShowHintsAction.ImageName = "Business_Idea";
            this.AssignmentShowHintsAction.ToolTip = null;
            this.AssignmentShowHintsAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.AssignmentShowHintsAction_Execute);
            //
            // AssignmentAdornerController
            //
            this.Actions.Add(this.AssignmentShowHintsAction);

        }

        #endregion
    }
}
