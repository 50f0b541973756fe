using DevExpress.ExpressApp.Win.Editors;

namespace NorneVio.Module.Win.Controllers.Spr
{
    partial class WorkFieldController
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction WorkFieldImportFromProz;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            this.WorkFieldImportFromProz = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);

            this.WorkFieldImportFromProz.Caption = "Import work fields from ProZ.com database";
            this.WorkFieldImportFromProz.Category = "Edit";
            this.WorkFieldImportFromProz.ConfirmationMessage = null;
            this.WorkFieldImportFromProz.Id = "WorkFieldImportFromProz";
            this.WorkFieldImportFromProz.ImageName = "Import";
            this.WorkFieldImportFromProz.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.WorkFieldImportFromProz.ToolTip = "Fill work fields table from ProZ.com database of specializations. Requires establ" +
                "ished connection to ProZ.com";
            this.WorkFieldImportFromProz.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.WorkFieldImportFromProz.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.WorkFieldImportFromProz_Execute);

            this.Actions.Add(this.WorkFieldImportFromProz);
            TargetObjectType = typeof(BusinessObjects.Spr.WorkingField);
        }
        #endregion
    }
}
