namespace NorneVio.Module.Controllers.Proz
{
    partial class ProzJobDiscGenController
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction ProzJobPostingAddDiscGenAction;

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
            this.ProzJobPostingAddDiscGenAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // ProzJobPostingAddDiscGenAction
            // 
            this.ProzJobPostingAddDiscGenAction.Caption = "Add discipline";
            this.ProzJobPostingAddDiscGenAction.Category = "ObjectsCreation";
            this.ProzJobPostingAddDiscGenAction.ConfirmationMessage = null;
            this.ProzJobPostingAddDiscGenAction.Id = "ProzJobPostingAddDiscGenAction";
            this.ProzJobPostingAddDiscGenAction.ImageName = "Actions_AddCircled";
            this.ProzJobPostingAddDiscGenAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image;
            this.ProzJobPostingAddDiscGenAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.ProzJobPostingAddDiscGenAction.ToolTip = null;
            this.ProzJobPostingAddDiscGenAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.ProzJobPostingAddDiscGenAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ProzJobPostingAddDiscGenAction_Execute);
            // 
            // ProzJobDiscGenController
            // 
            this.Actions.Add(this.ProzJobPostingAddDiscGenAction);

        }

        #endregion
    }
}
