namespace NorneVio.Module.Controllers.NonPersistent.BlueBoard
{
    partial class NPBlueBoardSearchController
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
            this.BlueBoardSearchPreviousPageAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.BlueBoardSearchNextPageAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.BlueBoardSearchDoSearchAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // BlueBoardSearchPreviousPageAction
            // 
            this.BlueBoardSearchPreviousPageAction.Caption = "Previous page";
            this.BlueBoardSearchPreviousPageAction.Category = "PopupActions";
            this.BlueBoardSearchPreviousPageAction.ConfirmationMessage = null;
            this.BlueBoardSearchPreviousPageAction.Id = "BlueBoardSearchPreviousPageAction";
            this.BlueBoardSearchPreviousPageAction.ImageName = "Prev";
            this.BlueBoardSearchPreviousPageAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.BlueBoardSearchPreviousPageAction.ToolTip = null;
            this.BlueBoardSearchPreviousPageAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.BlueBoardSearchPreviousPageAction_Execute);
            // 
            // BlueBoardSearchNextPageAction
            // 
            this.BlueBoardSearchNextPageAction.Caption = "Next page";
            this.BlueBoardSearchNextPageAction.Category = "PopupActions";
            this.BlueBoardSearchNextPageAction.ConfirmationMessage = null;
            this.BlueBoardSearchNextPageAction.Id = "BlueBoardSearchNextPageAction";
            this.BlueBoardSearchNextPageAction.ImageName = "Next";
            this.BlueBoardSearchNextPageAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.BlueBoardSearchNextPageAction.ToolTip = null;
            this.BlueBoardSearchNextPageAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.BlueBoardSearchNextPageAction_Execute);
            // 
            // BlueBoardSearchDoSearchAction
            // 
            this.BlueBoardSearchDoSearchAction.ActionMeaning = DevExpress.ExpressApp.Actions.ActionMeaning.Accept;
            this.BlueBoardSearchDoSearchAction.Caption = "Search";
            this.BlueBoardSearchDoSearchAction.Category = "Blueboard";
            this.BlueBoardSearchDoSearchAction.ConfirmationMessage = null;
            this.BlueBoardSearchDoSearchAction.Id = "BlueBoardSearchDoSearchAction";
            this.BlueBoardSearchDoSearchAction.ImageName = "TemplatesV2Images.Action_Search";
            this.BlueBoardSearchDoSearchAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.BlueBoardSearchDoSearchAction.ToolTip = null;
            this.BlueBoardSearchDoSearchAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.BlueBoardSearchDoSearchAction_Execute);
            // 
            // NPBlueBoardSearchController
            this.Actions.Add(this.BlueBoardSearchPreviousPageAction);
            this.Actions.Add(this.BlueBoardSearchNextPageAction);
            this.Actions.Add(this.BlueBoardSearchDoSearchAction);
        }

        #endregion

        private DevExpress.ExpressApp.Actions.SimpleAction BlueBoardSearchPreviousPageAction;
        private DevExpress.ExpressApp.Actions.SimpleAction BlueBoardSearchNextPageAction;
        private DevExpress.ExpressApp.Actions.SimpleAction BlueBoardSearchDoSearchAction;
    }
}
