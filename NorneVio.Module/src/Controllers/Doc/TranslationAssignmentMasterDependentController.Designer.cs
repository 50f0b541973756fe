namespace NorneVio.Module.Controllers.Doc
{
    partial class TranslationAssignmentMasterDependentController
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.TranslationAssignmentAddChildrenAction = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            // 
            // TranslationAssignmentAddChildrenAction
            // 
            this.TranslationAssignmentAddChildrenAction.AcceptButtonCaption = null;
            this.TranslationAssignmentAddChildrenAction.CancelButtonCaption = null;
            this.TranslationAssignmentAddChildrenAction.Caption = "Add";
            this.TranslationAssignmentAddChildrenAction.Category = "ObjectsCreation";
            this.TranslationAssignmentAddChildrenAction.ConfirmationMessage = null;
            this.TranslationAssignmentAddChildrenAction.Id = "TranslationAssignmentAddChildrenAction";
            this.TranslationAssignmentAddChildrenAction.ImageName = "Actions_AddCircled";
            this.TranslationAssignmentAddChildrenAction.ToolTip = null;
            this.TranslationAssignmentAddChildrenAction.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.TranslationAssignmentAddChildrenAction_CustomizePopupWindowParams);
            this.TranslationAssignmentAddChildrenAction.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.TranslationAssignmentAddChildrenAction_Execute);
            // 
            // TranslationAssignmentMasterDependentController
            // 
            this.Actions.Add(this.TranslationAssignmentAddChildrenAction);

        }

        #endregion

        private DevExpress.ExpressApp.Actions.PopupWindowShowAction TranslationAssignmentAddChildrenAction;
    }
}
