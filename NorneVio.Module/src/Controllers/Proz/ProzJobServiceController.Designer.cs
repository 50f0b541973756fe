namespace NorneVio.Module.Controllers.Proz
{
    partial class ProzJobServiceController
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
            this.ProzJobPostingAddServiceAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // ProzJobPostingAddServiceAction
            // 
            this.ProzJobPostingAddServiceAction.Caption = "Add service";
            this.ProzJobPostingAddServiceAction.Category = "ObjectsCreation";
            this.ProzJobPostingAddServiceAction.ConfirmationMessage = null;
            this.ProzJobPostingAddServiceAction.Id = "ProzJobPostingAddServiceAction";
            this.ProzJobPostingAddServiceAction.ImageName = "Actions_AddCircled";
            this.ProzJobPostingAddServiceAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.Image;
            this.ProzJobPostingAddServiceAction.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.ProzJobPostingAddServiceAction.ToolTip = null;
            this.ProzJobPostingAddServiceAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.ProzJobPostingAddServiceAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ProzJobPostingAddServiceAction_Execute);
            // 
            // ProzJobServiceController
            // 
            this.Actions.Add(this.ProzJobPostingAddServiceAction);
        }

        private DevExpress.ExpressApp.Actions.SimpleAction ProzJobPostingAddServiceAction;
    }
}
