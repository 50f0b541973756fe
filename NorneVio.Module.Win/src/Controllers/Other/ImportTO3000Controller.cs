/*
 * Drives an import dashboard: once its controls exist, the controller finds the embedded
 * ImportTO3000 item, gives it the application and object space, and has it fill its source data.
 * Two open actions let the user pick a database file and have the control read it behind a wait
 * form. A third action tells the control to run the import. Every action goes through the one
 * control reference set up here.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using NorneVio.Module.Win.Controls;

namespace NorneVio.Module.Win.Controllers.Other {
    // For more typical usage scenarios, be sure to check out https://documentation.devexpress.com/eXpressAppFramework/clsDevExpressExpressAppViewControllertopic.aspx.
    public class ImportTO3000Controller : ViewController {
        /// <summary>
        /// Set only in OnViewControlsCreated, and stays null if the dashboard has no item with that
        /// id or the item has no control.
        /// </summary>
        ImportTO3000 control = null;
        private IContainer components = null;
        private SimpleAction OpenDatabaseAction;
        private SimpleAction BeginImportAction;
        private SimpleAction ImportTO30003DOpenDatabaseFile;
        public ImportTO3000Controller() {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetViewId = "ImportTO3000";
        }
        protected override void OnActivated() {
            base.OnActivated();
        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            // The cast assumes the targeted view is a dashboard view.
            ViewItem importItem = ((DevExpress.ExpressApp.DashboardView)this.View).FindItem("ImportTO3000");
            if (importItem != null) {
                control = (ImportTO3000)importItem.Control;
                if (control != null) {
                    // Application and object space are handed over before FillSourceData is
                    // called.
                    control.app = this.Application;
                    control.os = this.ObjectSpace;
                    control.FillSourceData();
                }
            }
        }

        protected override void OnDeactivated() {
            base.OnDeactivated();
        }

        private void OpenDatabaseAction_Execute(object sender, SimpleActionExecuteEventArgs e) {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.DefaultExt = ".fdb";
            ofd.Filter = "TO3000 Database file (*.fdb)|*.fdb";
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                // The wait form appears only after the dialog returns OK and stays up while the
                // control reads the chosen path.
                DevExpress.XtraSplashScreen.SplashScreenManager.ShowDefaultWaitForm();
                try {
                    control.ProcessTO3000File(ofd.FileName);
                } finally {
                    DevExpress.XtraSplashScreen.SplashScreenManager.CloseDefaultWaitForm();
                }
            }
        }
        private void BeginImportAction_Execute(object sender, SimpleActionExecuteEventArgs e) {
            // The import works on whatever the control holds from an earlier open action; this
            // controller does not check that a file was read first.
            control.ImportTO3000Data();
        }

        private void ImportTO30003DOpenDatabaseFile_Execute(object sender, SimpleActionExecuteEventArgs e) {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.DefaultExt = ".fdb";
            // Same flow as the other open action, but the filter offers .mdf files and the path
            // goes to ProcessTO30003DFile.
            ofd.Filter = "TO3000 3D Database file (*.mdf)|*.mdf";
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                DevExpress.XtraSplashScreen.SplashScreenManager.ShowDefaultWaitForm();
                try {
                    control.ProcessTO30003DFile(ofd.FileName);
                } finally {
                    DevExpress.XtraSplashScreen.SplashScreenManager.CloseDefaultWaitForm();
                }
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.OpenDatabaseAction = new SimpleAction(this.components);
            this.BeginImportAction = new SimpleAction(this.components);
            this.ImportTO30003DOpenDatabaseFile = new SimpleAction(this.components);
            // 
            // OpenDatabaseAction
            // 
            this.OpenDatabaseAction.Caption = "Open database file (TO3000 v11)";
            this.OpenDatabaseAction.Category = "Edit";
            this.OpenDatabaseAction.ConfirmationMessage = null;
            this.OpenDatabaseAction.Id = "ImportTO3000OpenDatabaseFile";
            this.OpenDatabaseAction.ImageName = "Action_Open";
            this.OpenDatabaseAction.ToolTip = null;
            this.OpenDatabaseAction.Execute += new SimpleActionExecuteEventHandler(this.OpenDatabaseAction_Execute);
            // 
            // BeginImportAction
            // 
            this.BeginImportAction.Caption = "Begin import";
            this.BeginImportAction.Category = "Edit";
            this.BeginImportAction.ConfirmationMessage = null;
            this.BeginImportAction.Id = "ImportTO3000BeginImport";
            this.BeginImportAction.ImageName = "Import";
            this.BeginImportAction.ToolTip = null;
            this.BeginImportAction.Execute += new SimpleActionExecuteEventHandler(this.BeginImportAction_Execute);
            // 
            // ImportTO30003DOpenDatabaseFile
            // 
            this.ImportTO30003DOpenDatabaseFile.Caption = "Open database file (TO3000 3D)";
            this.ImportTO30003DOpenDatabaseFile.Category = "Edit";
            this.ImportTO30003DOpenDatabaseFile.ConfirmationMessage = null;
            this.ImportTO30003DOpenDatabaseFile.Id = "ImportTO30003DOpenDatabaseFile";
            this.ImportTO30003DOpenDatabaseFile.ImageName = "Action_Open";
            this.ImportTO30003DOpenDatabaseFile.ToolTip = null;
            this.ImportTO30003DOpenDatabaseFile.Execute += new SimpleActionExecuteEventHandler(this.ImportTO30003DOpenDatabaseFile_Execute);
            // 
            // ImportTO3000Controller
            // 
            this.Actions.Add(this.OpenDatabaseAction);
            this.Actions.Add(this.BeginImportAction);
            this.Actions.Add(this.ImportTO30003DOpenDatabaseFile);
        }
    }
}
