namespace NorneVio.Module.Controllers.Proz
{
    partial class ProzJobSoftwareController
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ProzJobPostingAddSoftwareAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // ProzJobPostingAddSoftwareAction
            // 
            this.ProzJobPostingAddSoftwareAction.Caption = "Add software";
            this.ProzJobPostingAddSoftwareAction.Category = "ObjectsCreation";
            this.ProzJobPostingAddSoftwareAction.ConfirmationMessage = null;
            this.ProzJobPostingAddSoftwareAction.Id = "ProzJobPostingAddSoftwareAction";
            this.ProzJobPostingAddSoftwareAction.ImageName = "Actions_AddCircled";
            this.ProzJobPostingAddSoftwareAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image;
            this.ProzJobPostingAddSoftwareAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.ProzJobPostingAddSoftwareAction.ToolTip = null;
            this.ProzJobPostingAddSoftwareAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.ProzJobPostingAddSoftwareAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ProzJobPostingAddSoftwareAction_Execute);
            // 
            // ProzJobSoftwareController
            // 
            this.Actions.Add(this.ProzJobPostingAddSoftwareAction);
        }

        private DevExpress.ExpressApp.Actions.SimpleAction ProzJobPostingAddSoftwareAction;
    }
}
