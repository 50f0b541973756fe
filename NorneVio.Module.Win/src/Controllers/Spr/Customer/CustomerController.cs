/*
 * Adjusts the grid of the top-level Customer list view once its controls exist. It caps the row
 * height and makes the WebPortal column editable. The DefaultRate and InvoicingDetails columns get
 * a read-only memo editor and a drawn "..." marker when their text has several line breaks, so
 * clipped text is marked. All of this is attached in OnActivated through the list editor's
 * ControlsCreated event, because the grid control is not available before that event fires.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Editors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace NorneVio.Module.Win.Controllers.Spr.Customer
{
    public partial class CustomerController : ViewController
    {
        #region Controller events

        private EventHandler controlsCreatedHandler;

        public CustomerController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetObjectType = typeof(BusinessObjects.Spr.Customer);
            // Only root list views are targeted, so Customer lists nested inside other views keep
            // their default grid.
            TargetViewNesting = Nesting.Root;
            TargetViewType = ViewType.ListView;
            TypeOfView = typeof(ListView);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.
            var list = ((ListView)View).Editor;
            controlsCreatedHandler = (s, e) =>
            {
                // The grid's focused view is cast to GridView, and every handler and column lookup
                // below relies on that cast.
                var gridView = (GridView)((DevExpress.XtraGrid.GridControl)list.Control).FocusedView;

                gridView.CalcRowHeight += (s1, e1) =>
                {
                    // Any computed row height above 60 pixels is cut back to 60, so multi-line
                    // cells cannot make rows taller than that.
                    if (e1.RowHeight > 60)
                    {
                        e1.RowHeight = 60;
                    }
                };

                gridView.CustomDrawCell += (s1, e1) =>
                {

                    if (e1.Column == null)
                    {
                        return;
                    }

                    if (e1.Column.FieldName == "DefaultRate" || e1.Column.FieldName == "InvoicingDetails")
                    {
                        var cellText = e1.DisplayText;
                        // This counts the characters removed by stripping line breaks. With a
                        // two-character Environment.NewLine, "a\r\nb\r\nc" gives 7 - 3 = 4, which
                        // passes the test below. A single break gives 2, and no marker is drawn.
                        var count = cellText.Length - cellText.Replace(Environment.NewLine, String.Empty).Length;

                        if(count > 3)
                        {
                            // The marker is drawn 20 pixels in from the cell's right and bottom
                            // edges, on top of the cell's normal content.
                            using (var font = new Font(FontFamily.GenericSerif, 12))
                            using (var brush = new SolidBrush(Color.Black))
                            {
                                e1.Cache.DrawString(
                                    "...",
                                    font,
                                    brush,
                                    e1.Bounds.Location.X + e1.Bounds.Width - 20,
                                    e1.Bounds.Location.Y + e1.Bounds.Height - 20);
                            }
                        }
                    }
                };

                var itemCol = gridView.Columns["WebPortal"];
                if (itemCol != null)
                {
                    itemCol.OptionsColumn.AllowEdit = true;
                }

                // Both columns share this one editor instance. Because it is read-only, the cells
                // show multi-line text but accept no edits.
                RepositoryItemMemoEdit memoItem = new RepositoryItemMemoEdit();
                memoItem.ReadOnly = true;
                memoItem.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
                
                itemCol = gridView.Columns["DefaultRate"];
                if (itemCol != null)
                {
                    itemCol.ColumnEdit = memoItem;
                }

                itemCol = gridView.Columns["InvoicingDetails"];
                if (itemCol != null)
                {
                    itemCol.ColumnEdit = memoItem;
                }
            };
            list.ControlsCreated += controlsCreatedHandler;
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
        }

        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            if (controlsCreatedHandler != null)
            {
                ((ListView)View).Editor.ControlsCreated -= controlsCreatedHandler;
                controlsCreatedHandler = null;
            }
            base.OnDeactivated();
        }
        #endregion
    }
}
