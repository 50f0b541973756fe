namespace NorneVio.Module.Controllers.Doc {
    partial class DocumentMessageController {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.DocumentMessageAddAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // DocumentMessageAddAction
            // 
            this.DocumentMessageAddAction.Caption = "Add a new message";
            this.DocumentMessageAddAction.Category = "Edit";
            this.DocumentMessageAddAction.ConfirmationMessage = null;
            this.DocumentMessageAddAction.Id = "DocumentMessageAddAction";
            this.DocumentMessageAddAction.ImageName = "Actions_AddCircled";
            this.DocumentMessageAddAction.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
            this.DocumentMessageAddAction.ToolTip = null;
            this.DocumentMessageAddAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.DocumentMessageAddAction_Execute);
            // 
            // DocumentMessageController
            // 
            this.Actions.Add(this.DocumentMessageAddAction);
        }
        #endregion

        private DevExpress.ExpressApp.Actions.SimpleAction DocumentMessageAddAction;
    }
}
