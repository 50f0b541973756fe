/*
 * Makes lists of Employee contacts easier to read and edit. Once the list editor has built its
 * grid, rows grow in height to fit their content and the Email column accepts in-place editing.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Data.Filtering;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.Editors;
using DevExpress.XtraGrid.Views.Grid;

namespace NorneVio.Module.Win.Controllers.Spr
{
    public class ContactListController : ViewController<ListView>
    {
        private System.ComponentModel.IContainer components;
        private System.EventHandler controlsCreatedHandler;

        public ContactListController()
        {
            InitializeComponent();
            TargetObjectType = typeof(BusinessObjects.Spr.Employee);
            TargetViewType = ViewType.ListView;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // The controller is typed, so View is already a ListView. The grid exists only after
            // ControlsCreated fires, hence the handler.
            var list = View.Editor;
            controlsCreatedHandler = (s, e) =>
            {
                var gridView = (GridView)((DevExpress.XtraGrid.GridControl)list.Control).FocusedView;
                gridView.OptionsView.RowAutoHeight = true;
                // Skipped when the grid has no Email column, for example when that column is not
                // part of the list view.
                var column = gridView.Columns["Email"];
                if (column != null)
                {
                    column.OptionsColumn.AllowEdit = true;
                }
            };
            list.ControlsCreated += controlsCreatedHandler;
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            View.Editor.ControlsCreated -= controlsCreatedHandler;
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
