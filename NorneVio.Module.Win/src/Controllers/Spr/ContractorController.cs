/*
 * Styles every contractor list grid: rows size to their content up to 60 pixels, and Languages and
 * Rates show as read-only wrapped text. Cells in those two columns that hold three or more lines
 * get an ellipsis mark. Setup waits for the list editor's ControlsCreated event, because the grid
 * does not exist yet when the controller activates.
 */
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.ComponentModel;

namespace NorneVio.Module.Win.Controllers.Spr
{
    public class ContractorController : ViewController
    {
        private System.ComponentModel.IContainer components;
        private EventHandler controlsCreatedHandler;

        public ContractorController()
        {
            InitializeComponent();
            TargetObjectType = typeof(Contractor);
        }
        protected override void OnActivated() {
            base.OnActivated();
            // Perform various tasks depending on the target View.
            if (View is ListView)
            {
                var list = ((ListView)View).Editor;
                controlsCreatedHandler = (s, e) =>
                {
                    // The casts require a grid-based list editor whose focused view is a GridView.
                    var gv = (GridView)((DevExpress.XtraGrid.GridControl)list.Control).FocusedView;

                    gv.OptionsView.RowAutoHeight = true;
                    // Caps auto-sized rows at 60 pixels, so longer wrapped text is cut off inside
                    // the cell.
                    gv.CalcRowHeight += (s1, e1) =>
                    {
                        if (e1.RowHeight > 60) { e1.RowHeight = 60; }
                    };
                    gv.CustomDrawCell += (s1, e1) =>
                    {
                        if (e1.Column == null) { return; }
                        if (e1.Column.FieldName == "Languages" || e1.Column.FieldName == "Rates")
                        {
                            string textMultiline = e1.DisplayText;
                            // Counts line breaks by the length lost when they are removed. On
                            // Windows a newline is two characters, so a difference above 3 means
                            // at least two breaks. Example: A, B and C on three lines give length
                            // 7, or 3 without breaks; the difference is 4, so "..." is drawn 20
                            // pixels in from the cell's bottom-right corner.
                            if (textMultiline.Length - textMultiline.Replace(Environment.NewLine, string.Empty).Length > 3)
                            {
                                using (var font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSerif, 12))
                                using (var brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black))
                                {
                                    e1.Cache.DrawString("...", font, brush, e1.Bounds.Location.X + e1.Bounds.Width - 20, e1.Bounds.Location.Y + e1.Bounds.Height - 20);
                                }
                            }
                        }
                    };

                    // This editor has no AutoHeight, so row height comes from RowAutoHeight and
                    // the 60-pixel cap above.
                    RepositoryItemMemoEdit re = new RepositoryItemMemoEdit();
                    re.ReadOnly = true;
                    re.WordWrap = true;

                    GridColumn col = gv.Columns["Languages"];
                    if (col != null)
                    {
                        col.ColumnEdit = re;
                    }

                    col = gv.Columns["Rates"];
                    if (col != null)
                    {
                        col.ColumnEdit = re;
                    }

                    // Allows in-place editing of the Email column when the view has one.
                    col = gv.Columns["Email"];
                    if (col != null)
                    {
                        col.OptionsColumn.AllowEdit = true;
                    }
                };
                list.ControlsCreated += controlsCreatedHandler;
            }
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
        }

        protected override void OnDeactivated() {
            if (View is ListView)
                ((ListView)View).Editor.ControlsCreated -= controlsCreatedHandler;
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
        }
    }
}
