/*
 * Adjusts the grid in every list view of NPTradosProjectAssignFile objects. Once the grid control
 * exists, the AssignedUsers and AssignedUsersNewStr columns get a read-only, word-wrapping memo
 * editor. Whenever the object space refreshes, the focused grid view reloads its data.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Editors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using DevExpress.XtraGrid.Views.Base;

namespace NorneVio.Module.Win.Controllers.Trados
{
    public class GSManagePhaseControllerWin : ViewController
    {
        private System.ComponentModel.IContainer components;
        private System.EventHandler controlsCreatedHandler;

        public GSManagePhaseControllerWin()
        {
            InitializeComponent();
            TargetObjectType = typeof(NPTradosProjectAssignFile);
            TargetViewType = ViewType.ListView;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // The cast relies on TargetViewType being ListView. The editor's control exists only
            // after ControlsCreated fires, so the grid setup waits for that event.
            var list = ((ListView)View).Editor;
            controlsCreatedHandler = (s, e) =>
            {
                var gridView = ((GridView)((DevExpress.XtraGrid.GridControl)list.Control).FocusedView);
                // One repository item serves both columns. It is read-only, so those cells only
                // display the user lists, and it wraps long text onto several lines.
                var repMemoEdit = new RepositoryItemMemoEdit();
                repMemoEdit.ReadOnly = true;
                repMemoEdit.AutoHeight = true;
                repMemoEdit.WordWrap = true;
                repMemoEdit.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;

                // Columns are found by field name and a missing column is skipped, so a view that
                // lacks either column still works.
                var column = gridView.Columns["AssignedUsers"];
                if (column != null)
                {
                    column.ColumnEdit = repMemoEdit;
                }
                column = gridView.Columns["AssignedUsersNewStr"];
                if (column != null)
                {
                    column.ColumnEdit = repMemoEdit;
                }
            };
            list.ControlsCreated += controlsCreatedHandler;
            ObjectSpace.Refreshing += ObjectSpace_Refreshing;
        }
        /// <summary>
        /// Runs before the object space reloads and asks the focused grid view to re-read its rows.
        /// It does nothing when the editor's control is not an XtraGrid GridControl.
        /// </summary>
        private void ObjectSpace_Refreshing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var list = ((ListView)View).Editor;
            if (list.Control is DevExpress.XtraGrid.GridControl)
            {
                ((DevExpress.XtraGrid.GridControl)list.Control).FocusedView.RefreshData();
            }
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            ObjectSpace.Refreshing -= ObjectSpace_Refreshing;
            ((ListView)View).Editor.ControlsCreated -= controlsCreatedHandler;
            base.OnDeactivated();
        }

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
            components = new System.ComponentModel.Container();
        }
    }
}
