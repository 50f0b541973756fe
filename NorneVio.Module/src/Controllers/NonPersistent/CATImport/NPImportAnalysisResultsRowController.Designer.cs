namespace NorneVio.Module.Controllers.NonPersistent.CATImport
{
    partial class NPImportAnalysisResultsRowController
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
            this.NPImportAnalysisResultsRowSelectLanguage = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            // 
            // NPImportAnalysisResultsRowSelectLanguage
            // 
            this.NPImportAnalysisResultsRowSelectLanguage.AcceptButtonCaption = null;
            this.NPImportAnalysisResultsRowSelectLanguage.CancelButtonCaption = null;
            this.NPImportAnalysisResultsRowSelectLanguage.Caption = "Select language pair";
            this.NPImportAnalysisResultsRowSelectLanguage.Category = "Edit";
            this.NPImportAnalysisResultsRowSelectLanguage.ConfirmationMessage = null;
            this.NPImportAnalysisResultsRowSelectLanguage.Id = "NPImportAnalysisResultsRowSelectLanguage";
            this.NPImportAnalysisResultsRowSelectLanguage.ImageName = "spr.cat_langcomb";
            this.NPImportAnalysisResultsRowSelectLanguage.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.NPImportAnalysisResultsRowSelectLanguage.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.NPImportAnalysisResultsRowSelectLanguage.ToolTip = "Apply language pair to selected rows";
            this.NPImportAnalysisResultsRowSelectLanguage.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.NPImportAnalysisResultsRowSelectLanguage_CustomizePopupWindowParams);
            this.NPImportAnalysisResultsRowSelectLanguage.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.NPImportAnalysisResultsRowSelectLanguage_Execute);
            // 
            // NPImportAnalysisResultsRowController
            // 
            this.Actions.Add(this.NPImportAnalysisResultsRowSelectLanguage);
        }

        #endregion

        private DevExpress.ExpressApp.Actions.PopupWindowShowAction NPImportAnalysisResultsRowSelectLanguage;
    }
}
