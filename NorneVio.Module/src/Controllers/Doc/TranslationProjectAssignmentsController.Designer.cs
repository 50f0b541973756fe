namespace NorneVio.Module.Controllers.Doc
{
    partial class TranslationProjectAssignmentsController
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
            this.ProjectCreateAssignments = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // ProjectCreateAssignments
            // 
            this.ProjectCreateAssignments.Caption = "Create assignments";
            this.ProjectCreateAssignments.Category = "ObjectsCreation";
            this.ProjectCreateAssignments.ConfirmationMessage = null;
            this.ProjectCreateAssignments.Id = "ProjectCreateAssignments";
            this.ProjectCreateAssignments.ImageName = "other.fill_list";
            this.ProjectCreateAssignments.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.ProjectCreateAssignments.ToolTip = "Creates assignments based unassigned project translation jobs and selected workflow";
            this.ProjectCreateAssignments.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ProjectCreateAssignments_Execute);
            // 
            // TranslationProjectAssignmentsController
            // 
            this.Actions.Add(this.ProjectCreateAssignments);
        }

        public DevExpress.ExpressApp.Actions.SimpleAction ProjectCreateAssignments;
    }
}
