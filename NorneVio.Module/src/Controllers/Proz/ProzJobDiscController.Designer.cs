namespace NorneVio.Module.Controllers.Proz
{
    partial class ProzJobDiscController
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction ProzJobPostingAddDiscAction;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ProzJobPostingAddDiscAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // ProzJobPostingAddDiscAction
            // 
            this.ProzJobPostingAddDiscAction.Caption = "Add discipline";
            this.ProzJobPostingAddDiscAction.Category = "ObjectsCreation";
            this.ProzJobPostingAddDiscAction.ConfirmationMessage = null;
            this.ProzJobPostingAddDiscAction.Id = "ProzJobPostingAddDiscAction";
            this.ProzJobPostingAddDiscAction.ImageName = "Actions_AddCircled";
            this.ProzJobPostingAddDiscAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image;
            this.ProzJobPostingAddDiscAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.ProzJobPostingAddDiscAction.ToolTip = null;
            this.ProzJobPostingAddDiscAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.ProzJobPostingAddDiscAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ProzJobPostingAddDiscAction_Execute);
            // 
            // ProzJobDiscController
            // 
            this.Actions.Add(this.ProzJobPostingAddDiscAction);

        }

        #endregion
    }
}
