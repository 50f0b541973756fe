/*
 * Gives every grid-based list view a common look and behaviour and keeps its grouping state across
 * refreshes and model saves. Once the controls exist, the focused grid view gets row, header and
 * footer styling, sum formats, letter glyphs on two name columns and an amount-in-base-currency
 * caption. In lookup windows it also gets read-only rows and live search. Before a refresh or a
 * model save, the focused row handle and the expanded group handles are written as one
 * comma-separated string into the list's model. After a refresh, or on the grid's first layout,
 * that string is read back to expand the same groups and refocus the row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NorneVio.Module.Helpers;
using NorneVio.Module.ModelExtenders;
using DevExpress.Data;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.Utils;
using DevExpress.Utils.Behaviors;
using DevExpress.Utils.Behaviors.Common;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Helpers;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.Drawing;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using ListView = DevExpress.ExpressApp.ListView;

namespace NorneVio.Module.Win.Controllers
{
    public class AllListsController : ViewController<ListView>
    {
        /// <summary>
        /// One behaviour manager per controller instance; it holds the glyph behaviours attached to
        /// the name columns in OnViewControlsCreated.
        /// </summary>
        private BehaviorManager behMan;
        /// <summary>
        /// Created on the first footer paint and reused for every later footer cell of this
        /// controller's grid.
        /// </summary>
        private Font footerFont;
        private IContainer components;

        public AllListsController()
        {
            InitializeComponent();
            TargetViewType = ViewType.ListView;
            behMan = new BehaviorManager();
        }
        protected override void OnActivated()
        {
            base.OnActivated();

            // Saving the view model is one of the two points where grouping state is captured; the
            // other is the start of a refresh.
            View.CustomModelSaving += View_CustomModelSaving;

            global::DevExpress.ExpressApp.SystemModule.RefreshController myRefreshController = Frame.GetController<global::DevExpress.ExpressApp.SystemModule.RefreshController>();
            if (myRefreshController != null)
            {
                // Executing saves state before the refresh reloads rows and ExecuteCompleted
                // restores it afterwards; OnDeactivated removes the same pair.
                myRefreshController.RefreshAction.Executing += RefreshAction_Executing;
                myRefreshController.RefreshAction.ExecuteCompleted += RefreshAction_ExecuteCompleted;
            }
        }
        private void RefreshAction_ExecuteCompleted(object sender, ActionBaseEventArgs e)
        {
            // Calls the layout handler directly because that handler unsubscribes itself from the
            // grid's Layout event after its first run, so later refreshes would otherwise restore
            // nothing.
            View_Layout(sender, EventArgs.Empty);
        }
        /// <summary>
        /// Builds the state string: element 0 is always the focused row handle, and the rest are
        /// handles of expanded group rows. For example, focus on data row 5 with group rows -1 and
        /// -3 expanded gives "5,-1,-3", and without grouping only "5" is stored. Nothing is written
        /// unless the model implements the extender, SaveListState is on and the editor is a
        /// GridListEditor.
        /// </summary>
        private void SaveGroupState()
        {
            IModelExtenderListState iModelExtenderListState = View.Model as IModelExtenderListState;
            if(iModelExtenderListState != null)
            {
                if (iModelExtenderListState.SaveListState)
                {
                    if (View.Editor is GridListEditor)
                    {
                        GridListEditor listEditor = (GridListEditor)View.Editor;
                        if (listEditor != null && listEditor.GridView != null)
                        {
                            GridView view = listEditor.GridView;
                            List<string> lItems = new List<string>();
                            lItems.Add(view.FocusedRowHandle.ToString());
                            if (view.GroupedColumns.Count > 0)
                            {
                                // Group rows have negative handles starting at -1, so the loop
                                // walks downward and stops at the first handle the view rejects;
                                // the Int32.MinValue bound only caps the count.
                                for (int rHandle = -1; rHandle > Int32.MinValue; rHandle--)
                                {
                                    if (!view.IsValidRowHandle(rHandle))
                                    {
                                        break;
                                    }
                                    if (view.IsGroupRow(rHandle) && view.GetRowExpanded(rHandle))
                                    {
                                        lItems.Add(rHandle.ToString());
                                    }
                                }
                                
                            }
                            //store expanded group rows
                            iModelExtenderListState.ListState = String.Join(",", lItems);
                        }
                    }
                }
            }
            
        }
        private void RefreshAction_Executing(object sender, CancelEventArgs e)
        {
            SaveGroupState();
        }
        private void View_CustomModelSaving(object sender, HandledEventArgs e)
        {
            SaveGroupState();
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();

            object myControl = View.Editor.Control;
            if (myControl is GridControl)
            {
                GridControl gridControl = (GridControl)myControl;
                gridControl.ProcessGridKey += Grid_ProcessGridKey;

                GridView view = (GridView)gridControl.FocusedView;
                //Configure Grid for nice look
                if (view != null)
                {
                    view.OptionsView.RowAutoHeight = true;
                    // RowAutoHeight lets a row grow past this 24-pixel base height when its
                    // content needs more room.
                    view.RowHeight = 24;
                    view.OptionsBehavior.AllowFixedGroups = DefaultBoolean.True;
                    view.OptionsBehavior.AllowPartialGroups = DefaultBoolean.True;
                    view.OptionsView.ShowGroupPanelColumnsAsSingleRow = true;
                    // With MouseUp the cell editor opens when the mouse button is released rather
                    // than when it is pressed.
                    view.OptionsBehavior.EditorShowMode = EditorShowMode.MouseUp;

                    view.CustomDrawFooterCell += View_CustomDrawFooterCell;

                    if (view is BandedGridView)
                    {
                        ((BandedGridView)view).OptionsView.ShowBands = false;
                    }
                    else
                    {
                        // Non-banded grids get a 40-pixel header row with wrapping off, while
                        // banded grids instead hide their band headers.
                        view.ColumnPanelRowHeight = 40;
                        view.Appearance.HeaderPanel.TextOptions.WordWrap = WordWrap.NoWrap;
                    }

                    // Header fonts above 8 points shrink by one point, so 9 becomes 8; fonts of 8
                    // points or less stay unchanged.
                    if (view.Appearance.HeaderPanel.GetFont().Size > 8f)
                    {
                        view.Appearance.HeaderPanel.FontSizeDelta = -1;
                    }
                    // Without the focus rectangle, the focused cell is marked only by bold text,
                    // and while editing by the frame drawn in View_CustomDrawCell.
                    view.FocusRectStyle = DrawFocusRectStyle.None;
                    view.Appearance.FocusedCell.FontStyleDelta = FontStyle.Bold;
                    view.CustomDrawCell += View_CustomDrawCell;
                    view.EndGrouping += View_EndGrouping;

                    //Change summary display format
                    foreach (GridColumn col in view.Columns)
                    {
                        foreach (GridColumnSummaryItem it in col.Summary)
                        {
                            if (it.SummaryType == SummaryItemType.Sum)
                            {
                                // Only Sum summaries get this format; in an English locale 1234.5
                                // shows as "∑ 1,234.50". Other summary types keep their own
                                // format.
                                it.DisplayFormat = "∑ {0:n2}";
                            }
                        }
                    }

                    //columns customization
                    GridColumn colCustomerName = view.Columns["Customer!"];
                    // Columns are looked up by field name, and when the list has no such column
                    // nothing is attached. The glyph shows one letter on a 22-pixel ellipse.
                    if (colCustomerName != null)
                    {
                        behMan.Attach<StubGlyphBehavior>(colCustomerName, set =>
                        {
                            set.Properties.GlyphOptions.ColorMode = GlyphColorMode.Normal;
                            set.Properties.GlyphOptions.Type = GlyphBackgroundType.Ellipse;
                            set.Properties.GlyphOptions.LetterCount = GlyphTextSymbolCount.OneSymbol;
                            set.Properties.GlyphSize = new Size(22, 22);
                            set.Properties.GlyphOptions.AllowStubGlyphs = DefaultBoolean.True;
                        }
                        );
                    }

                    GridColumn colSupplierName = view.Columns["Contractor!"];
                    if (colSupplierName != null)
                    {
                        // Same glyph settings as the customer column, but the background shape is
                        // left at its default.
                        behMan.Attach<StubGlyphBehavior>(colSupplierName, set =>
                        {
                            set.Properties.GlyphOptions.ColorMode = GlyphColorMode.Normal;
                            set.Properties.GlyphOptions.LetterCount = GlyphTextSymbolCount.OneSymbol;
                            set.Properties.GlyphSize = new Size(22, 22);
                            set.Properties.GlyphOptions.AllowStubGlyphs = DefaultBoolean.True;
                        }
                        );
                    }

                    GridColumn colAmount = view.Columns["Amount"];
                    string sAmount = string.Empty;
                    if(colAmount != null)
                    {
                        sAmount = colAmount.Caption;
                    }

                    GridColumn colAmountInBase = view.Columns["AmountBase"];
                    // Only the amount caption is checked here; the currency name is appended as it
                    // is.
                    if(!NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(sAmount) && colAmountInBase != null)
                    {
                        colAmountInBase.Caption = sAmount + " (" + SessionParametersUser.DefaulCurrencyName + ")";
                    }

                    // Subscribed so the saved state is restored on the grid's next layout pass;
                    // View_Layout removes this subscription on its first call.
                    view.Layout += View_Layout;

                }

                // Lookup lists are for picking a row, so cells are made read-only and typing in
                // the template's find box filters the list as the text changes.
                if(Frame.Context == TemplateContext.LookupControl || Frame.Context == TemplateContext.LookupWindow)
                {
                    //Config view for Lookup List Views
                    view.OptionsBehavior.Editable = false;

                    //Find text box on lookup
                    LookupControlTemplate ltc = Frame.Template as LookupControlTemplate;
                    if(ltc != null && ltc.FindEditor != null)
                    {
                        //Assign new function to edit value changed
                        ltc.FindEditor.EditValueChanged += (s,e) => 
                        {
                            // Each text change runs both the full-text filter action and the
                            // grid's own find filter with the same text. Focus then returns to the
                            // find box so typing can go on.
                            Frame.GetController<FilterController>().FullTextFilterAction.DoExecute(ltc.FindEditor.Text);
                            view.ApplyFindFilter(ltc.FindEditor.Text);
                            ltc.FindEditor.Focus();
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Runs after any regrouping. Grouped columns are hidden from the row area unless at least
        /// one grouped column's name contains "Date", and then all grouped columns stay visible.
        /// </summary>
        private void View_EndGrouping(object sender, EventArgs e)
        {
            if (!(sender is GridView)) { return; }
            GridView view = (GridView)sender;
            if(view != null)
            {
                //Hide group headers by default
                view.OptionsView.ShowGroupedColumns = false;
                //Show group headers for Date columns (by year, month, ...)
                foreach (GridColumn item in view.GroupedColumns)
                {
                    if (item.Name.Contains("Date"))
                    {
                        view.OptionsView.ShowGroupedColumns = true;
                    }
                }
            }
        }




        /// <summary>
        /// Replaces the painting of the cell being edited. It acts only while the view is editing
        /// and only for the call that paints the focused column of the focused row.
        /// </summary>
        private void View_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (!(sender is GridView)) { return; }
            GridView view = sender as GridView;
            if (view != null)
            {
                if (view.IsEditing)
                {
                    //while editing, draw red border
                    if (e.Column != null && view.FocusedColumn != null)
                    {
                        if (e.Cache != null)
                        {
                            if (e.Column == view.FocusedColumn && e.RowHandle == view.FocusedRowHandle)
                            {
                                //draw edit box in place of default cell
                                if (e.Cell == null || !(e.Cell is GridCellInfo)) { return; }

                                // Four 3-pixel strips straddle the cell edges, reaching one pixel
                                // outside. For a cell at X=10, Y=20 and 100 wide, the top strip
                                // covers x 9 to 111 and y 19 to 21.
                                Brush brush = Brushes.PaleVioletRed;
                                try
                                {
                                    //draw border
                                    e.Cache.FillRectangle(brush, new Rectangle(e.Bounds.X - 1, e.Bounds.Y - 1, e.Bounds.Width + 3, 3));
                                    e.Cache.FillRectangle(brush, new Rectangle(e.Bounds.Right - 1, e.Bounds.Y - 1, 3, e.Bounds.Height + 2));
                                    e.Cache.FillRectangle(brush, new Rectangle(e.Bounds.X - 1, e.Bounds.Bottom - 1, e.Bounds.Width + 3, 3));
                                    e.Cache.FillRectangle(brush, new Rectangle(e.Bounds.X - 1, e.Bounds.Y - 1, 3, e.Bounds.Height + 3));

                                    // Filling the cell bounds covers the strips' inner pixels,
                                    // leaving only the outer edge of the frame visible. The active
                                    // editor's content is then drawn at the cell value position.
                                    e.Appearance.FillRectangle(e.Cache, e.Bounds);

                                    ((IViewController)view.GridControl).EditorHelper.DrawCellEdit(
                                        new GridViewDrawArgs(e.Cache, view.GetViewInfo() as GridViewInfo, e.Bounds),
                                        (e.Cell as GridCellInfo).Editor, (e.Cell as GridCellInfo).ViewInfo, e.Appearance, (e.Cell as GridCellInfo).CellValueRect.Location);

                                    // Handled suppresses the grid's default painting; if any step
                                    // above throws, Handled stays false and the cell is painted
                                    // normally.
                                    e.Handled = true;
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every footer cell uses the same 8-point regular font, in the family of the first footer
        /// cell painted, whatever size its appearance had.
        /// </summary>
        private void View_CustomDrawFooterCell(object sender, FooterCellCustomDrawEventArgs e)
        {
            if(footerFont == null)
            {
                footerFont = new Font(e.Appearance.Font.FontFamily, 8F, FontStyle.Regular);
            }
            e.Appearance.Font = footerFont;
        }

        private void Grid_ProcessGridKey(object sender, KeyEventArgs e)
        {
            GridControl grid = sender as GridControl;
            if (grid == null) return;
            GridView view = grid.FocusedView as GridView;

            // KeyData equals Keys.Down or Keys.Up only when no modifier is held, so Shift+arrow
            // selection keeps the grid's default handling.
            if (e.Modifiers == Keys.None)
            {
                if (view == null) return;

                if (e.KeyData == Keys.Down)
                {
                    // Clearing first makes a plain arrow key drop any multi-row selection while
                    // focus moves one row.
                    view.ClearSelection();
                    view.MoveNext();
                    e.Handled = true;
                }
                if (e.KeyData == Keys.Up)
                {
                    view.ClearSelection();
                    view.MovePrev();
                    e.Handled = true;
                }

            }
        }

        /// <summary>
        /// Restores the state written by SaveGroupState. It runs once from the grid's Layout event
        /// and again after every refresh.
        /// </summary>
        private void View_Layout(object sender, EventArgs e)
        {
            object myControl = View.Editor.Control;
            if (myControl is GridControl)
            {
                GridControl gridControl = (GridControl)myControl;
                if (!(gridControl.FocusedView is GridView)) return;

                GridView view = (GridView)gridControl.FocusedView;
                // Unsubscribing first means later layout passes, such as resizing or regrouping,
                // no longer reset the user's groups and focus.
                view.Layout -= new System.EventHandler(this.View_Layout);
                //restore layout and focused row
                IModelExtenderListState imles = View.Model as IModelExtenderListState;
                if(imles != null)
                {
                    if (!NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(imles.ListState) && imles.SaveListState)
                    {
                        //restore grid state
                        string[] listState = imles.ListState.Split(',');
                        // Element 0 is the focused row, and each later element is passed to
                        // ExpandGroupRow. Row handles are positions in the current grouping, so
                        // they point at the same groups only while grouping and data match those
                        // at save time.
                        if(listState.Length > 0)
                        {
                            string sFocusedRowHandle = listState[0];
                            bool bFirst = true;
                            foreach (string ele in listState)
                            {
                                if (bFirst)
                                {
                                    bFirst = false;
                                }
                                else
                                {
                                    int rowHandle = Convert.ToInt32(ele);
                                    view.ExpandGroupRow(rowHandle);
                                }
                            }
                            view.FocusedRowHandle = Convert.ToInt32(sFocusedRowHandle);
                            view.ClearSelection();
                            // Selection is reset to the single restored row so it matches the
                            // focused row.
                            view.SelectRow(Convert.ToInt32(sFocusedRowHandle));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Removes the model-saving and refresh subscriptions made in OnActivated, plus the
        /// cell-drawing, grouping and layout handlers attached to the grid, before base
        /// deactivation.
        /// </summary>
        protected override void OnDeactivated()
        {
            View.CustomModelSaving -= View_CustomModelSaving;
            global::DevExpress.ExpressApp.SystemModule.RefreshController myRefreshController = Frame.GetController<global::DevExpress.ExpressApp.SystemModule.RefreshController>();
            if (myRefreshController != null)
            {
                myRefreshController.RefreshAction.Executing -= RefreshAction_Executing;
                myRefreshController.RefreshAction.ExecuteCompleted -= RefreshAction_ExecuteCompleted;
            }

            object myControl = View.Editor.Control;
            if (myControl is GridControl)
            {
                GridControl gridControl = (GridControl)myControl;
                if (gridControl.FocusedView is GridView)
                {
                    GridView view = (GridView)gridControl.FocusedView;
                    view.CustomDrawCell -= new RowCellCustomDrawEventHandler(View_CustomDrawCell);
                    view.EndGrouping -= new EventHandler(View_EndGrouping);
                    view.Layout -= new EventHandler(View_Layout);
                }
            }
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing && behMan != null)
            {
                behMan.Dispose();
            }
            if (disposing && footerFont != null)
            {
                footerFont.Dispose();
                footerFont = null;
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
