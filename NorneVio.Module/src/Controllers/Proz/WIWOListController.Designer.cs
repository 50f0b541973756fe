namespace NorneVio.Module.Controllers.Proz
{
    partial class WIWOListController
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
            this.WiwoNextPageAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.WiwoPrevPageAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // WiwoNextPageAction
            // 
            this.WiwoNextPageAction.Caption = "Next page";
            this.WiwoNextPageAction.Category = "View";
            this.WiwoNextPageAction.ConfirmationMessage = null;
            this.WiwoNextPageAction.Id = "WiwoNextPageAction";
            this.WiwoNextPageAction.ImageName = "Next";
            this.WiwoNextPageAction.ToolTip = null;
            this.WiwoNextPageAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.WiwoNextPageAction_Execute);
            // 
            // WiwoPrevPageAction
            // 
            this.WiwoPrevPageAction.Caption = "Previous page";
            this.WiwoPrevPageAction.Category = "View";
            this.WiwoPrevPageAction.ConfirmationMessage = null;
            this.WiwoPrevPageAction.Id = "WiwoPrevPageAction";
            this.WiwoPrevPageAction.ImageName = "Prev";
            this.WiwoPrevPageAction.ToolTip = null;
            this.WiwoPrevPageAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.WiwoPrevPageAction_Execute);
            // 
            // WIWOListController
            // 
            this.Actions.Add(this.WiwoNextPageAction);
            this.Actions.Add(this.WiwoPrevPageAction);
        }

        private DevExpress.ExpressApp.Actions.SimpleAction WiwoNextPageAction;
        private DevExpress.ExpressApp.Actions.SimpleAction WiwoPrevPageAction;
    }
}
