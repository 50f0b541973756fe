using DevExpress.ExpressApp.Actions;

namespace NorneVio.Module.Controllers.Doc {
    partial class AssignmentPickController : DevExpress.ExpressApp.ViewController {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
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
            components = new System.ComponentModel.Container();
            this.AssignmentSendAvailabilityRequestAction = new DevExpress.ExpressApp.Actions.SimpleAction(components);
            this.AssignmentApplyContractor = new SimpleAction(components);
            this.AssignmentPickCalculateEstimateAction = new DevExpress.ExpressApp.Actions.SimpleAction(components);
            //
            // AssignmentSendAvailabilityRequestAction
            //
            this.AssignmentSendAvailabilityRequestAction.Caption = "Create availability requests";
            this.AssignmentSendAvailabilityRequestAction.Category = "Edit";
            this.AssignmentSendAvailabilityRequestAction.ConfirmationMessage = null;
            this.AssignmentSendAvailabilityRequestAction.Id = "AssignmentSendAvailabilityRequestAction";
            this.AssignmentSendAvailabilityRequestAction.ImageName = "other.mail";
            this.AssignmentSendAvailabilityRequestAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.AssignmentSendAvailabilityRequestAction.ToolTip = "Create mail message to check availability of each selected candidate.";
            this.AssignmentSendAvailabilityRequestAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.SendAvailabilityRequestAction_Execute);
            //
            // AssignmentApplyContractor
            //
            this.AssignmentApplyContractor.Caption = "Assign contractor";
            this.AssignmentApplyContractor.Category = "Edit";
            this.AssignmentApplyContractor.ConfirmationMessage = null;
            this.AssignmentApplyContractor.Id = "AssignmentApplyContractor";
            this.AssignmentApplyContractor.ImageName = "other.fill_list";
            this.AssignmentApplyContractor.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.AssignmentApplyContractor.ToolTip = "Assign selected contractor and detect prices";
            this.AssignmentApplyContractor.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.AssignmentApplyContractor_Execute);
            //
            // AssignmentPickCalculateEstimateAction
            //
            this.AssignmentPickCalculateEstimateAction.Caption = "Calculate estimated amount";
            this.AssignmentPickCalculateEstimateAction.Category = "Edit";
            this.AssignmentPickCalculateEstimateAction.ConfirmationMessage = null;
            this.AssignmentPickCalculateEstimateAction.Id = "AssignmentPickCalculateEstimateAction";
            this.AssignmentPickCalculateEstimateAction.ImageName = "CalculateNow";
            this.AssignmentPickCalculateEstimateAction.TargetViewNesting = DevExpress.ExpressApp.Nesting.Nested;
            this.AssignmentPickCalculateEstimateAction.ToolTip = "Calculate estimate amount for selected vendors";
            this.AssignmentPickCalculateEstimateAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.AssignmentPickCalculateEstimateAction_Execute);
            // 
            // Actions
            // 
            this.Actions.Add(this.AssignmentSendAvailabilityRequestAction);
            this.Actions.Add(this.AssignmentApplyContractor);
            this.Actions.Add(this.AssignmentPickCalculateEstimateAction);
            this.TargetObjectType = typeof(BusinessObjects.Doc.TranslationAssignmentPick);
            this.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.TypeOfView = typeof(DevExpress.ExpressApp.ListView);

        }

        #endregion

        private SimpleAction AssignmentSendAvailabilityRequestAction;
        private DevExpress.ExpressApp.Actions.SimpleAction AssignmentApplyContractor;
        private DevExpress.ExpressApp.Actions.SimpleAction AssignmentPickCalculateEstimateAction;
    }
}
