namespace NorneVio.Module.Controllers.Doc {
    partial class TranslationAssignmentCandidatesController {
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
            this.AssignmentAddCandidateAction = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            // 
            // AssignmentAddCandidateAction
            // 
            this.AssignmentAddCandidateAction.AcceptButtonCaption = null;
            this.AssignmentAddCandidateAction.CancelButtonCaption = null;
            this.AssignmentAddCandidateAction.Caption = "Add candidate(s)";
            this.AssignmentAddCandidateAction.Category = "ObjectsCreation";
            this.AssignmentAddCandidateAction.ConfirmationMessage = null;
            this.AssignmentAddCandidateAction.Id = "AssignmentAddCandidateAction";
            this.AssignmentAddCandidateAction.ImageName = "Actions_AddCircled";
            this.AssignmentAddCandidateAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image;
            this.AssignmentAddCandidateAction.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
            this.AssignmentAddCandidateAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.AssignmentAddCandidateAction.ToolTip = "Add a candidate from a list of available contractors";
            this.AssignmentAddCandidateAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.AssignmentAddCandidateAction.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.AssignmentAddCandidateAction_CustomizePopupWindowParams);
            this.AssignmentAddCandidateAction.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.AssignmentAddCandidateAction_Execute);
            // 
            // TranslationAssignmentCandidatesController
            // 
            this.Actions.Add(this.AssignmentAddCandidateAction);
        }
        #endregion

        private DevExpress.ExpressApp.Actions.PopupWindowShowAction AssignmentAddCandidateAction;
    }
}
