namespace NorneVio.Module.Controllers.Doc
{
    partial class TranslationJobTasksListInProjectController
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
            this.ProjectJobDetailsAddServiceAll = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            this.ProjectJobDetailsAddServiceSingle = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            // 
            // ProjectJobDetailsAddServiceAll
            // 
            this.ProjectJobDetailsAddServiceAll.AcceptButtonCaption = null;
            this.ProjectJobDetailsAddServiceAll.CancelButtonCaption = null;
            this.ProjectJobDetailsAddServiceAll.Caption = "Add a new service to all jobs";
            this.ProjectJobDetailsAddServiceAll.Category = "ObjectsCreation";
            this.ProjectJobDetailsAddServiceAll.ConfirmationMessage = null;
            this.ProjectJobDetailsAddServiceAll.Id = "ProjectJobDetailsAddServiceAll";
            this.ProjectJobDetailsAddServiceAll.ImageName = "spr.cat_worktype";
            this.ProjectJobDetailsAddServiceAll.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.ProjectJobDetailsAddServiceAll.ToolTip = "Allows to add a new service with known volume to all project jobs.";
            this.ProjectJobDetailsAddServiceAll.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.ProjectJobDetailsAddServiceAll_CustomizePopupWindowParams);
            this.ProjectJobDetailsAddServiceAll.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.ProjectJobDetailsAddServiceAll_Execute);
            // 
            // ProjectJobDetailsAddServiceSingle
            // 
            this.ProjectJobDetailsAddServiceSingle.AcceptButtonCaption = null;
            this.ProjectJobDetailsAddServiceSingle.CancelButtonCaption = null;
            this.ProjectJobDetailsAddServiceSingle.Caption = "Add a new service to the selected job";
            this.ProjectJobDetailsAddServiceSingle.Category = "ObjectsCreation";
            this.ProjectJobDetailsAddServiceSingle.ConfirmationMessage = null;
            this.ProjectJobDetailsAddServiceSingle.Id = "ProjectJobDetailsAddServiceSingle";
            this.ProjectJobDetailsAddServiceSingle.ImageName = "spr.cat_worktype";
            this.ProjectJobDetailsAddServiceSingle.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.ProjectJobDetailsAddServiceSingle.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.ProjectJobDetailsAddServiceSingle.ToolTip = "Allows to add a new service with known volume to a selected job. Please select any job task to use this function.";
            this.ProjectJobDetailsAddServiceSingle.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.ProjectJobDetailsAddServiceAll_CustomizePopupWindowParams);
            this.ProjectJobDetailsAddServiceSingle.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.ProjectJobDetailsAddServiceAll_Execute);
            // 
            // TranslationJobTasksListInProjectController
            // 
            this.Actions.Add(this.ProjectJobDetailsAddServiceAll);
            this.Actions.Add(this.ProjectJobDetailsAddServiceSingle);
        }

        private DevExpress.ExpressApp.Actions.PopupWindowShowAction ProjectJobDetailsAddServiceAll;
        private DevExpress.ExpressApp.Actions.PopupWindowShowAction ProjectJobDetailsAddServiceSingle;
    }
}
