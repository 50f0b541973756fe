using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;

namespace NorneVio.Module.Controllers.NonPersistent
{
    partial class NPFilterItemController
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
            this.NPFilterItemIncreaseIndexAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.NPFilterItemDecreaseIndexAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // NPFilterItemIncreaseIndexAction
            // 
            this.NPFilterItemIncreaseIndexAction.Caption = "Increase index";
            this.NPFilterItemIncreaseIndexAction.Category = "Edit";
            this.NPFilterItemIncreaseIndexAction.ConfirmationMessage = null;
            this.NPFilterItemIncreaseIndexAction.Id = "NPFilterItemIncreaseIndexAction";
            this.NPFilterItemIncreaseIndexAction.ImageName = "other.MoveUp";
            this.NPFilterItemIncreaseIndexAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.NPFilterItemIncreaseIndexAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.NPFilterItemIncreaseIndexAction.ToolTip = null;
            this.NPFilterItemIncreaseIndexAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.NPFilterItemIncreaseIndexAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.NPFilterItemIncreaseIndexAction_Execute);
            // 
            // NPFilterItemDecreaseIndexAction
            // 
            this.NPFilterItemDecreaseIndexAction.Caption = "Decrease index";
            this.NPFilterItemDecreaseIndexAction.Category = "Edit";
            this.NPFilterItemDecreaseIndexAction.ConfirmationMessage = null;
            this.NPFilterItemDecreaseIndexAction.Id = "NPFilterItemDecreaseIndexAction";
            this.NPFilterItemDecreaseIndexAction.ImageName = "other.MoveDown";
            this.NPFilterItemDecreaseIndexAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.NPFilterItemDecreaseIndexAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.NPFilterItemDecreaseIndexAction.ToolTip = null;
            this.NPFilterItemDecreaseIndexAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.NPFilterItemDecreaseIndexAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.NPFilterItemDecreaseIndexAction_Execute);
            // 
            // NPFilterItemController
            // 
            this.Actions.Add(this.NPFilterItemIncreaseIndexAction);
            this.Actions.Add(this.NPFilterItemDecreaseIndexAction);
        }

        #endregion

        private SimpleAction NPFilterItemIncreaseIndexAction;
        private SimpleAction NPFilterItemDecreaseIndexAction;
    }
}
