using DevExpress.ExpressApp.Actions;
using DevExpress.Xpo;

namespace NorneVio.Module.Controllers.Doc {
    partial class AssignmentDetailsController : DevExpress.ExpressApp.ViewController {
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
            this.AssignmentRedetectPricesAction = new SimpleAction(components);
            this.AssignmentReloadJobDataAction = new SimpleAction(components);
            // 
            // AssignmentRedetectPricesAction
            // 
            this.AssignmentRedetectPricesAction.Caption = "Re-detect prices";
            this.AssignmentRedetectPricesAction.Category = "Edit";
            this.AssignmentRedetectPricesAction.ConfirmationMessage = "All prices in the assignment tasks table will be replaced by default. Continue?";
            this.AssignmentRedetectPricesAction.Id = "TranslationAssignmentRedetectPrices";
            this.AssignmentRedetectPricesAction.ImageName = "Security_Visibility";
            this.AssignmentRedetectPricesAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.AssignmentRedetectPricesAction.ToolTip = "Try to pick-up default price for each assignment task. Useful when prices were ma" +
    "nually edited.";
            this.AssignmentRedetectPricesAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.AssignmentRedetectPricesAction.Execute += new SimpleActionExecuteEventHandler(this.AssignmentRedetectPricesAction_Execute);
            // 
            // AssignmentReloadJobDataAction
            // 
            this.AssignmentReloadJobDataAction.Caption = "Re-load job tasks";
            this.AssignmentReloadJobDataAction.Category = "Edit";
            this.AssignmentReloadJobDataAction.ConfirmationMessage = null;
            this.AssignmentReloadJobDataAction.Id = "AssignmentReloadJobDataAction";
            this.AssignmentReloadJobDataAction.ImageName = "other.download2";
            this.AssignmentReloadJobDataAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.AssignmentReloadJobDataAction.ToolTip = "Erase assignment tasks and load them from the selected job";
            this.AssignmentReloadJobDataAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.AssignmentReloadJobDataAction.Execute += new SimpleActionExecuteEventHandler(this.AssignmentReloadJobDataAction_Execute);
            // 
            // Actions
            // 
            this.Actions.Add(this.AssignmentRedetectPricesAction);
            this.Actions.Add(this.AssignmentReloadJobDataAction);
            this.TargetObjectType = typeof(NorneVio.Module.BusinessObjects.Doc.TranslationAssignmentDetail);
        }

        #endregion

        public SimpleAction AssignmentRedetectPricesAction;
        public SimpleAction AssignmentReloadJobDataAction;
    }
}
