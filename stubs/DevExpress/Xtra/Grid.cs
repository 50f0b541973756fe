// Stand-in for DevExpress.XtraGrid (GridControl, grid/banded/tile views, columns, custom-draw events): only what NorneVio calls.
// GridControl hosts a DataGridView; the focused view's visible columns become its columns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// Imitates the DevExpress grid on a WinForms DataGridView. GridControl hosts one DataGridView.
    /// The ColumnView set as its MainView, once attached, builds the DataGridView's columns from
    /// its visible GridColumns and binds the control's DataSource. It also raises its own focus,
    /// selection, style, draw and key events from the DataGridView's. Row handles are DataGridView
    /// row indexes. The active filter hides rows, or unbinds the grid when none fit, instead of
    /// leaving them out. Grouping, SortInfo, summaries, format rules, bands and tile layouts are
    /// kept as settings, but nothing here applies them.
    /// </summary>
    public enum ColumnFilterMode { Value, DisplayText }

    public enum ColumnSortMode { Default, Value, DisplayText, Custom }

    /// <summary>The grid: shows the rows of DataSource through its main view in a DataGridView.</summary>
    public class GridControl : UserControl, IViewController
    {
        private readonly DataGridView grid;
        private BaseView mainView;
        private object dataSource;

        public GridControl()
        {
            grid = new EnterKeyDataGridView
            {
                Dock = DockStyle.Fill,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                ReadOnly = true,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = true,
                BackgroundColor = SystemColors.Window,
                BorderStyle = BorderStyle.None,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            Controls.Add(grid);
            ViewCollection = new ViewRepositoryCollection();
            EditorHelper = new ContainerHelper();
            grid.KeyDown += (s, e) =>
            {
                ProcessGridKey?.Invoke(this, e);
                if (!e.Handled) { (FocusedView as ColumnView)?.RaiseKeyDown(e); }
            };
            grid.MouseDoubleClick += (s, e) => OnMouseDoubleClick(e);
            grid.EditingControlShowing += (s, e) =>
            {
                e.Control.KeyDown -= EditingControl_KeyDown;
                e.Control.KeyDown += EditingControl_KeyDown;
            };
            grid.DoubleClick += (s, e) => OnDoubleClick(e);
        }

        /// <summary>The DataGridView that shows the rows.</summary>
        internal DataGridView Grid { get { return grid; } }

        public BaseView MainView
        {
            get
            {
                if (mainView == null) { MainView = new Views.Grid.GridView(); }
                return mainView;
            }
            set
            {
                if (mainView == value) { return; }
                mainView?.Detach();
                mainView = value;
                if (mainView != null)
                {
                    mainView.SetGridControl(this);
                    if (!ViewCollection.Contains(mainView)) { ViewCollection.Add(mainView); }
                    mainView.Attach();
                }
            }
        }

        /// <summary>
        /// FocusedView is always the main view here, and setting it replaces MainView. In
        /// DevExpress the focused view can be a detail view, and setting FocusedView does not
        /// replace MainView.
        /// </summary>
        public BaseView FocusedView { get { return MainView; } set { MainView = value; } }

        public ViewRepositoryCollection ViewCollection { get; private set; }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                MainView.OnDataSourceChanged();
                DataSourceChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public ContainerHelper EditorHelper { get; private set; }

        public event KeyEventHandler ProcessGridKey;
        public event KeyEventHandler EditorKeyDown;
        public event EventHandler DataSourceChanged;

        public void RefreshDataSource()
        {
            MainView.RefreshData();
        }

        private void EditingControl_KeyDown(object sender, KeyEventArgs e)
        {
            EditorKeyDown?.Invoke(this, e);
        }

        /// <summary>A DataGridView that lets KeyDown handlers take Enter (and Shift+Enter), also from a cell's editor, before it moves to the next row.</summary>
        private class EnterKeyDataGridView : DataGridView
        {
            private List<int> ctrlClickSelection;

            /// <summary>Ctrl+click adds the row to the selection or takes it out, the other selected rows staying selected.</summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                HitTestInfo hit = HitTest(e.X, e.Y);
                if ((ModifierKeys & Keys.Control) == 0 || e.Button != MouseButtons.Left || hit.Type != DataGridViewHitTestType.Cell || hit.RowIndex < 0
                    || !MultiSelect || SelectionMode != DataGridViewSelectionMode.FullRowSelect)
                {
                    base.OnMouseDown(e);
                    return;
                }
                ctrlClickSelection = SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).ToList();
                if (!ctrlClickSelection.Remove(hit.RowIndex)) { ctrlClickSelection.Add(hit.RowIndex); }
                base.OnMouseDown(e);
                ApplyCtrlClickSelection();
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                ApplyCtrlClickSelection();
                ctrlClickSelection = null;
            }

            private void ApplyCtrlClickSelection()
            {
                if (ctrlClickSelection == null) { return; }
                foreach (DataGridViewRow row in Rows)
                {
                    bool selected = ctrlClickSelection.Contains(row.Index) && row.Visible;
                    if (row.Selected != selected) { row.Selected = selected; }
                }
            }

            private KeyEventArgs keyDownArgs;

            private static bool IsEnter(Keys keyData)
            {
                return keyData == Keys.Enter || keyData == (Keys.Enter | Keys.Shift);
            }

            protected override void OnKeyDown(KeyEventArgs e)
            {
                KeyEventArgs outer = keyDownArgs;
                keyDownArgs = e;
                try { base.OnKeyDown(e); }
                finally { keyDownArgs = outer; }
            }

            /// <summary>Enter (and Shift+Enter) goes to the KeyDown handlers first; the grid's own Enter handling runs only when none of them handled it.</summary>
            protected override bool ProcessDialogKey(Keys keyData)
            {
                if (!IsEnter(keyData)) { return base.ProcessDialogKey(keyData); }
                OnKeyDown(new KeyEventArgs(keyData));
                return true;
            }

            /// <summary>The grid's own key handling (after KeyDown); Enter typed in a cell's editor comes here first and is passed through OnKeyDown.</summary>
            protected override bool ProcessDataGridViewKey(KeyEventArgs e)
            {
                if (!IsEnter(e.KeyData)) { return base.ProcessDataGridViewKey(e); }
                if (ReferenceEquals(e, keyDownArgs)) { return e.Handled || base.ProcessDataGridViewKey(e); }
                OnKeyDown(e);
                return e.Handled;
            }
        }
    }

    public class ViewRepositoryCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views)
        {
            foreach (BaseView view in views)
            {
                if (!Contains(view)) { Add(view); }
            }
        }
    }

    /// <summary>A summary shown for a column; the plain grid keeps its settings.</summary>
    public class GridColumnSummaryItem
    {
        public DevExpress.Data.SummaryItemType SummaryType { get; set; }
        public string DisplayFormat { get; set; }
    }

    public class GridColumnSummaryItemCollection : Collection<GridColumnSummaryItem>
    {
    }

    /// <summary>A conditional format rule of a view.</summary>
    public class GridFormatRule
    {
        public GridColumn Column { get; set; }
        public string ColumnName { get { return Column?.Name; } }
        public object Rule { get; set; }
    }

    public class GridFormatRuleCollection : Collection<GridFormatRule>
    {
        /// <summary>
        /// The rule is only stored: nothing here draws the icon set in the column's cells. In
        /// DevExpress the rule formats each cell of the column.
        /// </summary>
        public GridFormatRule AddIconSetRule(GridColumn column, FormatConditionIconSet iconSet)
        {
            var rule = new GridFormatRule { Column = column, Rule = iconSet };
            Add(rule);
            return rule;
        }
    }
}

namespace DevExpress.XtraGrid.Helpers
{
    /// <summary>Grid helpers; only imported by NorneVio files.</summary>
    public static class GridHelper
    {
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool ShowCaption { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }

    /// <summary>A column of a view: which field it shows, how, and where.</summary>
    public class GridColumn
    {
        private bool visible;
        private int visibleIndex = -1;
        private string caption;

        public GridColumn()
        {
            OptionsColumn = new OptionsColumn();
            DisplayFormat = new FormatInfo();
            Summary = new GridColumnSummaryItemCollection();
            GroupIndex = -1;
        }

        public string FieldName { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Caption { get { return caption ?? FieldName; } set { caption = value; View?.OnColumnsChanged(); } }
        public RepositoryItem ColumnEdit { get; set; }
        public OptionsColumn OptionsColumn { get; private set; }
        public FormatInfo DisplayFormat { get; private set; }
        public DevExpress.Data.UnboundColumnType UnboundType { get; set; }
        public GridColumnSummaryItemCollection Summary { get; private set; }
        public ColumnFilterMode FilterMode { get; set; }
        public ColumnSortMode SortMode { get; set; }
        public DevExpress.Data.ColumnSortOrder SortOrder { get; set; }
        public int GroupIndex { get; set; }
        public int Width { get; set; } = 100;
        public ColumnView View { get; internal set; }

        public bool ReadOnly
        {
            get { return OptionsColumn.ReadOnly || !OptionsColumn.AllowEdit; }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                if (value && visibleIndex < 0) { visibleIndex = View == null ? 0 : View.Columns.Count(c => c != this && c.Visible); }
                if (!value) { visibleIndex = -1; }
                View?.OnColumnsChanged();
            }
        }

        /// <summary>The index the column was given, which orders the shown columns.</summary>
        internal int OrderIndex { get { return visibleIndex; } }

        /// <summary>The column's place among the shown columns (0, 1, 2...), -1 when hidden.</summary>
        public int VisibleIndex
        {
            get { return visible && View != null ? View.Columns.Where(c => c.visible).OrderBy(c => c.visibleIndex).ToList().IndexOf(this) : visibleIndex; }
            set
            {
                visibleIndex = value;
                visible = value >= 0;
                View?.OnColumnsChanged();
            }
        }

        /// <summary>The text shown for a value of this column.</summary>
        public string GetDisplayText(object value)
        {
            if (ColumnEdit != null) { return ColumnEdit.GetDisplayText(value); }
            return DisplayFormat.GetDisplayText(value);
        }

        public override string ToString()
        {
            return Caption;
        }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly ColumnView view;

        public GridColumnCollection(ColumnView view)
        {
            this.view = view;
        }

        /// <summary>The column showing the field, or null.</summary>
        public GridColumn this[string fieldName]
        {
            get { return ColumnByFieldName(fieldName); }
        }

        public GridColumn ColumnByFieldName(string fieldName)
        {
            return this.FirstOrDefault(c => c.FieldName == fieldName);
        }

        public GridColumn ColumnByName(string name)
        {
            return this.FirstOrDefault(c => c.Name == name);
        }

        /// <summary>Adds a hidden column for the field.</summary>
        public GridColumn AddField(string fieldName)
        {
            var column = new GridColumn { FieldName = fieldName, Name = "col" + fieldName };
            Add(column);
            return column;
        }

        public GridColumn AddVisible(string fieldName)
        {
            GridColumn column = AddField(fieldName);
            column.Visible = true;
            return column;
        }

        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn column in columns) { Add(column); }
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            item.View = view;
            base.InsertItem(index, item);
            view?.OnColumnsChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].View = null;
            base.RemoveItem(index);
            view?.OnColumnsChanged();
        }

        protected override void ClearItems()
        {
            foreach (GridColumn column in this) { column.View = null; }
            base.ClearItems();
            view?.OnColumnsChanged();
        }
    }

    /// <summary>A read-only list of columns; an index out of range gives null.</summary>
    public class GridColumnReadOnlyCollection : IEnumerable<GridColumn>
    {
        private readonly List<GridColumn> columns;

        public GridColumnReadOnlyCollection(IEnumerable<GridColumn> columns)
        {
            this.columns = columns.ToList();
        }

        public int Count { get { return columns.Count; } }

        public GridColumn this[int index]
        {
            get { return index >= 0 && index < columns.Count ? columns[index] : null; }
        }

        public int IndexOf(GridColumn column)
        {
            return columns.IndexOf(column);
        }

        public IEnumerator<GridColumn> GetEnumerator()
        {
            return columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, DevExpress.Data.ColumnSortOrder sortOrder)
        {
            Column = column;
            SortOrder = sortOrder;
        }

        public GridColumn Column { get; private set; }
        public DevExpress.Data.ColumnSortOrder SortOrder { get; private set; }
    }

    public class GridColumnSortInfoCollection : Collection<GridColumnSortInfo>
    {
        public void AddRange(GridColumnSortInfo[] sortInfos)
        {
            foreach (GridColumnSortInfo info in sortInfos) { Add(info); }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }

    /// <summary>Layout information of a view, for custom drawing.</summary>
    public class BaseViewInfo
    {
        public BaseViewInfo(BaseView view)
        {
            View = view;
        }

        public BaseView View { get; private set; }
    }

    /// <summary>A view of a GridControl.</summary>
    public abstract class BaseView : Component
    {
        private GridControl gridControl;

        public string Name { get; set; }
        public object Tag { get; set; }

        public GridControl GridControl
        {
            get { return gridControl; }
            set
            {
                gridControl = value;
                if (value != null && !value.ViewCollection.Contains(this)) { value.ViewCollection.Add(this); }
            }
        }

        public virtual object DataSource { get { return gridControl?.DataSource; } }

        internal void SetGridControl(GridControl control)
        {
            gridControl = control;
        }

        /// <summary>Called when the view becomes the grid's main view.</summary>
        internal virtual void Attach()
        {
        }

        internal virtual void Detach()
        {
        }

        internal virtual void OnDataSourceChanged()
        {
        }

        public virtual void RefreshData()
        {
        }

        public virtual void LayoutChanged()
        {
            RefreshData();
        }

        public virtual BaseViewInfo GetViewInfo()
        {
            return new BaseViewInfo(this);
        }
    }

    /// <summary>
    /// Nothing in this stub shows a find panel or reads AlwaysVisible or FindDelay. In DevExpress,
    /// AlwaysVisible keeps the find panel shown and FindDelay sets the wait in milliseconds before
    /// the search runs.
    /// </summary>
    public class ColumnViewOptionsFind
    {
        public bool AlwaysVisible { get; set; }
        public int FindDelay { get; set; } = 1000;
    }

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }

        public int PrevFocusedRowHandle { get; private set; }
        public int FocusedRowHandle { get; private set; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    /// <summary>Two rows of the data source (by list index) to order by a column whose SortMode is Custom.</summary>
    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column, int listSourceRowIndex1, int listSourceRowIndex2)
        {
            Column = column;
            ListSourceRowIndex1 = listSourceRowIndex1;
            ListSourceRowIndex2 = listSourceRowIndex2;
        }

        public GridColumn Column { get; private set; }
        public int ListSourceRowIndex1 { get; private set; }
        public int ListSourceRowIndex2 { get; private set; }
        public int Result { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(GraphicsCache cache, Rectangle bounds, AppearanceObject appearance, int rowHandle, GridColumn column, object cellValue, string displayText, object cell)
        {
            Cache = cache;
            Bounds = bounds;
            Appearance = appearance;
            RowHandle = rowHandle;
            Column = column;
            CellValue = cellValue;
            DisplayText = displayText;
            Cell = cell;
        }

        public GraphicsCache Cache { get; private set; }
        public Graphics Graphics { get { return Cache?.Graphics; } }
        public Rectangle Bounds { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object CellValue { get; private set; }
        public string DisplayText { get; set; }
        public object Cell { get; private set; }
        public bool Handled { get; set; }
    }

    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    /// <summary>A cell about to be drawn: handlers set its Appearance (colours, font).</summary>
    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance)
        {
            RowHandle = rowHandle;
            Column = column;
            Appearance = appearance;
        }

        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public AppearanceObject Appearance { get; private set; }
    }

    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    /// <summary>
    /// A view with columns. While it is the main view of a GridControl it fills the grid's
    /// DataGridView with its visible columns and raises its events from the grid's.
    /// </summary>
    public abstract class ColumnView : BaseView
    {
        private int focusedRowHandle = -1;
        private GridColumn focusedColumn;
        private bool noFocusedColumn;
        private string activeFilterString = string.Empty;
        private bool attached;
        private bool layoutRaised;
        private bool updatingColumns;

        protected ColumnView()
        {
            Columns = new GridColumnCollection(this);
            SortInfo = new GridColumnSortInfoCollection();
            FormatRules = new GridFormatRuleCollection();
            OptionsFind = new ColumnViewOptionsFind();
            ActiveFilterEnabled = true;
        }

        public GridColumnCollection Columns { get; private set; }
        public GridColumnSortInfoCollection SortInfo { get; private set; }
        public GridFormatRuleCollection FormatRules { get; private set; }
        public ColumnViewOptionsFind OptionsFind { get; private set; }
        public GridColumn FocusedColumn
        {
            get
            {
                if (noFocusedColumn) { return null; }
                if (Grid != null && Grid.CurrentCell != null) { return Grid.Columns[Grid.CurrentCell.ColumnIndex].Tag as GridColumn; }
                return focusedColumn;
            }
            set
            {
                focusedColumn = value;
                DataGridView grid = Grid;
                // Null leaves no column focused (the cell's editor closes) until a column is focused again, by code or a click.
                noFocusedColumn = value == null && grid != null;
                if (noFocusedColumn && grid.IsCurrentCellInEditMode) { grid.EndEdit(); }
                if (grid == null || value == null || grid.CurrentCell == null) { return; }
                foreach (DataGridViewColumn gridColumn in grid.Columns)
                {
                    if (gridColumn.Tag == value && gridColumn.Visible)
                    {
                        grid.CurrentCell = grid.Rows[grid.CurrentCell.RowIndex].Cells[gridColumn.Index];
                        return;
                    }
                }
            }
        }

        /// <summary>Whether cells of simple properties may be edited in place.</summary>
        protected virtual bool AllowEditing { get { return false; } }

        /// <summary>Whether rows grow to show wrapped cell text.</summary>
        protected virtual bool RowAutoHeight { get { return false; } }
        private TextEdit activeEditor;

        /// <summary>The in-place editor while a cell is edited (its EditValue is the text being edited), else null.</summary>
        public BaseEdit ActiveEditor
        {
            get
            {
                DataGridView grid = Grid;
                if (grid == null || !grid.IsCurrentCellInEditMode || grid.CurrentCell == null) { return null; }
                // The editor is always a TextEdit whose EditValue is the text in the cell's
                // editing control, whatever ColumnEdit holds. In DevExpress, ActiveEditor is the
                // editor made from the column's repository item, and it holds the item's typed
                // value.
                if (activeEditor == null) { activeEditor = new TextEdit(); }
                activeEditor.EditValue = grid.EditingControl != null ? grid.EditingControl.Text : grid.CurrentCell.EditedFormattedValue;
                return activeEditor;
            }
        }

        public bool IsEditing { get { return ActiveEditor != null; } }

        /// <summary>Columns shown, in display order.</summary>
        public GridColumnReadOnlyCollection VisibleColumns
        {
            get { return new GridColumnReadOnlyCollection(Columns.Where(c => c.Visible).OrderBy(c => c.OrderIndex)); }
        }

        /// <summary>The filter of the rows as criteria text; only the rows that fit it are shown (while ActiveFilterEnabled).</summary>
        public string ActiveFilterString
        {
            get { return activeFilterString; }
            set
            {
                activeFilterString = value ?? string.Empty;
                activeFilterCriteria = string.IsNullOrEmpty(activeFilterString) ? null : DevExpress.Data.Filtering.CriteriaOperator.Parse(activeFilterString);
                ApplyActiveFilter();
            }
        }

        /// <summary>The filter of the rows as criteria (kept as given, so object operands stay objects).</summary>
        public DevExpress.Data.Filtering.CriteriaOperator ActiveFilterCriteria
        {
            get { return activeFilterCriteria; }
            set
            {
                activeFilterCriteria = value;
                activeFilterString = ReferenceEquals(value, null) ? string.Empty : value.ToString();
                ApplyActiveFilter();
            }
        }

        private DevExpress.Data.Filtering.CriteriaOperator activeFilterCriteria;

        /// <summary>Whether the grid was let go of its rows because none fit the filter (Mono can't hide the row at the binding's position).</summary>
        private bool emptiedByFilter;

        /// <summary>Shows only the rows whose objects fit the active filter; none fitting leaves the grid without rows.</summary>
        private void ApplyActiveFilter(bool afterBinding = false)
        {
            DataGridView grid = Grid;
            if (grid == null) { return; }
            if (emptiedByFilter && !afterBinding)
            {
                // The filter changed: the rows come back and the filter applies again once they are bound.
                emptiedByFilter = false;
                grid.DataSource = GridControl.DataSource;
                if (ReferenceEquals(activeFilterCriteria, null)) { return; }
            }
            var evaluator = ActiveFilterEnabled && !ReferenceEquals(activeFilterCriteria, null) ? new DevExpress.Data.Filtering.Helpers.ExpressionEvaluator(activeFilterCriteria) : null;
            List<DataGridViewRow> rows = grid.Rows.Cast<DataGridViewRow>().ToList();
            List<bool> fits = rows.Select(r => evaluator == null || r.DataBoundItem == null || evaluator.Fit(r.DataBoundItem)).ToList();
            // The grid's current row can't be hidden: the rows that fit are shown, the first of them becomes
            // the current one, and only then are the others hidden (and leave the selection).
            CurrencyManager manager = GridDataManager(grid);
            int first = fits.IndexOf(true);
            if (first < 0 && rows.Count > 0)
            {
                emptiedByFilter = true;
                grid.DataSource = null;
                return;
            }
            grid.CurrentCell = null;
            for (int i = 0; i < rows.Count; i++)
            {
                if (fits[i] && !rows[i].Visible) { rows[i].Visible = true; }
            }
            if (manager != null && first >= 0 && manager.Count > first) { manager.Position = first; }
            int firstColumn = FirstVisibleGridColumn();
            if (first >= 0 && firstColumn >= 0) { grid.CurrentCell = rows[first].Cells[firstColumn]; }
            for (int i = 0; i < rows.Count; i++)
            {
                if (fits[i]) { continue; }
                if (rows[i].Selected) { rows[i].Selected = false; }
                if (rows[i].Visible) { HideRow(rows[i], manager); }
            }
        }

        /// <summary>The currency manager the grid binds through (Mono's DataGridView keeps its own when the grid has no binding context of a form).</summary>
        private static CurrencyManager GridDataManager(DataGridView grid)
        {
            if (grid.DataSource == null) { return null; }
            System.Reflection.PropertyInfo own = typeof(DataGridView).GetProperty("DataManager", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            CurrencyManager manager = own != null ? own.GetValue(grid, null) as CurrencyManager : null;
            return manager ?? (grid.BindingContext != null ? grid.BindingContext[grid.DataSource] as CurrencyManager : null);
        }

        /// <summary>Hides a row; the row the grid's currency manager still points at (binding not settled yet) is hidden with the binding suspended.</summary>
        private static void HideRow(DataGridViewRow row, CurrencyManager manager)
        {
            try
            {
                row.Visible = false;
            }
            catch (InvalidOperationException)
            {
                // A grid bound without a currency manager of its own (no form's binding context) keeps that row shown.
                if (manager == null) { return; }
                manager.SuspendBinding();
                try { row.Visible = false; }
                catch (InvalidOperationException) { }
                finally { manager.ResumeBinding(); }
            }
        }

        public bool ActiveFilterEnabled { get; set; }

        /// <summary>
        /// Counts every DataGridView row, including rows the active filter or ApplyFindFilter has
        /// hidden, and IsValidRowHandle and MoveLast rest on that count. DevExpress RowCount counts
        /// only the rows that pass the filter.
        /// </summary>
        public int RowCount { get { return Grid == null ? 0 : Grid.Rows.Count; } }

        public int FocusedRowHandle
        {
            get { return Grid != null && Grid.CurrentCell != null ? Grid.CurrentCell.RowIndex : focusedRowHandle; }
            set
            {
                int previous = FocusedRowHandle;
                focusedRowHandle = value;
                if (Grid != null && IsValidRowHandle(value) && Grid.Columns.Count > 0)
                {
                    int columnIndex = Grid.CurrentCell != null ? Grid.CurrentCell.ColumnIndex : FirstVisibleGridColumn();
                    if (columnIndex >= 0) { Grid.CurrentCell = Grid.Rows[value].Cells[columnIndex]; }
                }
                if (previous != value) { FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, value)); }
            }
        }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event EventHandler SelectionChanged;
        /// <summary>
        /// Raised at most once, on the first DataBindingComplete after the DataGridView has a
        /// handle. DevExpress raises Layout each time the view's layout changes.
        /// </summary>
        public event EventHandler Layout;
        public event KeyEventHandler KeyDown;
        public event EventHandler DataSourceChanged;
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event RowCellStyleEventHandler RowCellStyle;
        /// <summary>Orders two rows by a column whose SortMode is Custom; the stand-in keeps the rows in list order (SortInfo is not applied), so it never asks.</summary>
        public event CustomColumnSortEventHandler CustomColumnSort;

        private DataGridView Grid { get { return attached ? GridControl?.Grid : null; } }

        public object GetRow(int rowHandle)
        {
            if (Grid == null || !IsValidRowHandle(rowHandle)) { return null; }
            return Grid.Rows[rowHandle].DataBoundItem;
        }

        public object GetFocusedRow()
        {
            return GetRow(FocusedRowHandle);
        }

        /// <summary>Value of a field of the data source's row at the given list index (null when there is no such row).</summary>
        public object GetListSourceRowCellValue(int listSourceRowIndex, string fieldName)
        {
            object source = GridControl?.DataSource;
            if (source is IListSource listSource) { source = listSource.GetList(); }
            if (!(source is IList list) || listSourceRowIndex < 0 || listSourceRowIndex >= list.Count) { return null; }
            return GetFieldValue(list[listSourceRowIndex], fieldName);
        }

        public bool IsValidRowHandle(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < RowCount;
        }

        public int[] GetSelectedRows()
        {
            if (Grid == null) { return new int[0]; }
            // Rows the active filter hides are not selectable (a Shift range over them leaves them out).
            return Grid.SelectedRows.Cast<DataGridViewRow>().Where(r => r.Visible).Select(r => r.Index).OrderBy(i => i).ToArray();
        }

        public void ClearSelection()
        {
            Grid?.ClearSelection();
        }

        public void SelectRow(int rowHandle)
        {
            if (Grid != null && IsValidRowHandle(rowHandle)) { Grid.Rows[rowHandle].Selected = true; }
        }

        public void MoveNext()
        {
            if (IsValidRowHandle(FocusedRowHandle + 1)) { FocusedRowHandle = FocusedRowHandle + 1; }
        }

        public void MovePrev()
        {
            if (IsValidRowHandle(FocusedRowHandle - 1)) { FocusedRowHandle = FocusedRowHandle - 1; }
        }

        public void MoveLast()
        {
            if (RowCount > 0) { FocusedRowHandle = RowCount - 1; }
        }

        public virtual void ShowEditor()
        {
            DataGridView grid = Grid;
            if (grid != null && !noFocusedColumn && grid.CurrentCell != null && !grid.CurrentCell.ReadOnly) { grid.BeginEdit(true); }
        }

        public virtual void HideEditor()
        {
            // EndEdit commits the edited value to the bound object. DevExpress HideEditor closes
            // the editor and discards its changes; CloseEditor is the call that saves them.
            Grid?.EndEdit();
        }

        public virtual void AddNewRow()
        {
            if (GridControl?.DataSource is IBindingList list && list.AllowNew)
            {
                list.AddNew();
                RefreshData();
                MoveLast();
            }
        }

        public void ApplyFindFilter(string text)
        {
            if (Grid == null) { return; }
            foreach (DataGridViewRow row in Grid.Rows)
            {
                bool match = string.IsNullOrEmpty(text);
                for (int i = 0; !match && i < row.Cells.Count; i++)
                {
                    string cellText = Convert.ToString(row.Cells[i].FormattedValue, CultureInfo.CurrentCulture);
                    match = cellText.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
                }
                // The current row is never hidden, so it stays shown even when none of its
                // formatted cell texts match. DevExpress's find filter leaves every non-matching
                // row out.
                if (row.Index != (Grid.CurrentCell?.RowIndex ?? -1)) { row.Visible = match; }
            }
        }

        public void PopulateColumns()
        {
            Columns.Clear();
            foreach (PropertyDescriptor property in GetItemProperties())
            {
                GridColumn column = Columns.AddField(property.Name);
                column.Caption = property.DisplayName;
                column.Visible = true;
            }
        }

        public override void RefreshData()
        {
            if (Grid == null) { return; }
            Grid.Refresh();
            ApplyRowHeights();
        }

        internal void RaiseKeyDown(KeyEventArgs e)
        {
            KeyDown?.Invoke(this, e);
        }

        internal void OnColumnsChanged()
        {
            if (attached && !updatingColumns) { BuildGridColumns(); }
        }

        internal override void Attach()
        {
            attached = true;
            DataGridView grid = Grid;
            grid.CellFormatting += Grid_CellFormatting;
            grid.CellPainting += Grid_CellPainting;
            grid.SelectionChanged += Grid_SelectionChanged;
            grid.DataBindingComplete += Grid_DataBindingComplete;
            grid.DataError += Grid_DataError;
            grid.CellBeginEdit += Grid_CellBeginEdit;
            grid.ColumnHeaderMouseClick += Grid_ColumnHeaderMouseClick;
            grid.CellMouseDown += Grid_CellMouseDown;
            OnDataSourceChanged();
        }

        private void Grid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex >= 0) { noFocusedColumn = false; }
        }

        /// <summary>Right click on a column header: a menu of the column's values; picking one filters the rows to it (turning the view's filter on), "(All)" clears the filter.</summary>
        private void Grid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridView grid = (DataGridView)sender;
            var column = e.ColumnIndex >= 0 ? grid.Columns[e.ColumnIndex].Tag as GridColumn : null;
            if (e.Button != MouseButtons.Right || column == null || string.IsNullOrEmpty(column.FieldName)) { return; }
            var menu = new ContextMenuStrip();
            menu.Items.Add("(All)", null, (s, a) => ActiveFilterString = null);
            var values = grid.Rows.Cast<DataGridViewRow>().Where(r => r.DataBoundItem != null)
                .Select(r => GetFieldValue(r.DataBoundItem, column.FieldName)).Where(v => v != null).Distinct()
                .Select(v => new { Value = v, Text = column.GetDisplayText(v) }).OrderBy(x => x.Text, StringComparer.CurrentCulture);
            foreach (var value in values)
            {
                object filterValue = value.Value;
                menu.Items.Add(value.Text, null, (s, a) => { ActiveFilterEnabled = true; ActiveFilterCriteria = new DevExpress.Data.Filtering.BinaryOperator(column.FieldName, filterValue); });
            }
            menu.Closed += (s, a) => grid.BeginInvoke(new Action(menu.Dispose));
            menu.Show(grid, grid.PointToClient(Control.MousePosition));
        }

        internal override void Detach()
        {
            DataGridView grid = Grid;
            if (grid != null)
            {
                grid.CellFormatting -= Grid_CellFormatting;
                grid.CellPainting -= Grid_CellPainting;
                grid.SelectionChanged -= Grid_SelectionChanged;
                grid.DataBindingComplete -= Grid_DataBindingComplete;
                grid.DataError -= Grid_DataError;
                grid.CellBeginEdit -= Grid_CellBeginEdit;
                grid.ColumnHeaderMouseClick -= Grid_ColumnHeaderMouseClick;
                grid.CellMouseDown -= Grid_CellMouseDown;
            }
            foreach (INotifyPropertyChanged item in watchedRows) { item.PropertyChanged -= RowObject_PropertyChanged; }
            watchedRows.Clear();
            attached = false;
        }

        internal override void OnDataSourceChanged()
        {
            if (Grid == null) { return; }
            // The grid lets go of the old list first: it may have changed without telling (rows gone).
            emptiedByFilter = false;
            Grid.DataSource = null;
            if (Columns.Count == 0 && GridControl.DataSource != null) { PopulateColumns(); }
            BuildGridColumns();
            Grid.DataSource = GridControl.DataSource;
            DataSourceChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Lets a view change the height of each row after binding.</summary>
        protected virtual int OnCalcRowHeight(int rowHandle, int height)
        {
            return height;
        }

        private IEnumerable<PropertyDescriptor> GetItemProperties()
        {
            object source = GridControl?.DataSource;
            if (source is ITypedList typed) { return typed.GetItemProperties(null).Cast<PropertyDescriptor>(); }
            if (source is IListSource listSource) { source = listSource.GetList(); }
            if (source is IList list && list.Count > 0 && list[0] != null) { return TypeDescriptor.GetProperties(list[0]).Cast<PropertyDescriptor>().Where(p => p.IsBrowsable); }
            Type itemType = source?.GetType().GetInterfaces().Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>)).Select(i => i.GetGenericArguments()[0]).FirstOrDefault();
            return itemType == null ? Enumerable.Empty<PropertyDescriptor>() : TypeDescriptor.GetProperties(itemType).Cast<PropertyDescriptor>().Where(p => p.IsBrowsable);
        }

        private void BuildGridColumns()
        {
            DataGridView grid = Grid;
            if (grid == null) { return; }
            updatingColumns = true;
            try
            {
                grid.Columns.Clear();
                grid.ReadOnly = false;
                Dictionary<string, PropertyDescriptor> properties = GetItemProperties().GroupBy(p => p.Name).ToDictionary(g => g.Key, g => g.First());
                foreach (GridColumn column in VisibleColumns)
                {
                    var gridColumn = new DataGridViewTextBoxColumn
                    {
                        Name = string.IsNullOrEmpty(column.Name) ? column.FieldName : column.Name,
                        HeaderText = column.Caption,
                        Tag = column,
                        Width = column.Width,
                        SortMode = DataGridViewColumnSortMode.Automatic
                    };
                    properties.TryGetValue(column.FieldName, out PropertyDescriptor property);
                    if (property != null) { gridColumn.DataPropertyName = column.FieldName; }
                    gridColumn.ReadOnly = !(AllowEditing && property != null && !property.IsReadOnly && IsSimpleType(property.PropertyType)
                        && column.OptionsColumn.AllowEdit && !column.OptionsColumn.ReadOnly && column.ColumnEdit == null);
                    grid.Columns.Add(gridColumn);
                }
            }
            finally { updatingColumns = false; }
        }

        private static bool IsSimpleType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(TimeSpan);
        }

        private int FirstVisibleGridColumn()
        {
            DataGridView grid = Grid;
            for (int i = 0; grid != null && i < grid.Columns.Count; i++)
            {
                if (grid.Columns[i].Visible) { return i; }
            }
            return -1;
        }

        /// <summary>Value of a field path such as "Customer.Name" on a row.</summary>
        internal static object GetFieldValue(object row, string fieldName)
        {
            object current = row;
            foreach (string part in (fieldName ?? string.Empty).TrimEnd('!').Split('.'))
            {
                if (current == null) { return null; }
                PropertyDescriptor property = TypeDescriptor.GetProperties(current).Find(part, false);
                if (property == null) { return null; }
                current = property.GetValue(current);
            }
            return current;
        }

        private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) { return; }
            DataGridView grid = (DataGridView)sender;
            var column = grid.Columns[e.ColumnIndex].Tag as GridColumn;
            object row = grid.Rows[e.RowIndex].DataBoundItem;
            if (column == null || row == null) { return; }
            if (RowCellStyle != null)
            {
                var appearance = new AppearanceObject { Font = e.CellStyle.Font, ForeColor = e.CellStyle.ForeColor, BackColor = e.CellStyle.BackColor };
                RowCellStyle(this, new RowCellStyleEventArgs(e.RowIndex, column, appearance));
                // Only Font, ForeColor and BackColor are carried back to the DataGridView cell
                // style. Any other setting a handler makes on the AppearanceObject has no effect
                // here, while DevExpress applies the whole appearance.
                if (appearance.Font != (e.CellStyle.Font ?? Control.DefaultFont)) { e.CellStyle.Font = appearance.Font; }
                e.CellStyle.ForeColor = appearance.ForeColor;
                e.CellStyle.BackColor = appearance.BackColor;
            }
            if (!grid.Columns[e.ColumnIndex].ReadOnly)
            {
                // Editable cells keep their value; DataGridView formats it with the column's format string.
                string format = column.DisplayFormat.FormatString;
                if (!string.IsNullOrEmpty(format) && !format.Contains("{")) { e.CellStyle.Format = format; }
                return;
            }
            object value = GetFieldValue(row, column.FieldName);
            e.Value = column.GetDisplayText(value);
            e.FormattingApplied = true;
        }

        private void Grid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (CustomDrawCell == null || e.RowIndex < 0 || e.ColumnIndex < 0) { return; }
            DataGridView grid = (DataGridView)sender;
            var column = grid.Columns[e.ColumnIndex].Tag as GridColumn;
            object row = grid.Rows[e.RowIndex].DataBoundItem;
            object value = row == null || column == null ? null : GetFieldValue(row, column.FieldName);
            var appearance = new AppearanceObject { Font = e.CellStyle.Font, ForeColor = e.CellStyle.ForeColor, BackColor = e.CellStyle.BackColor };
            var args = new RowCellCustomDrawEventArgs(new GraphicsCache(e.Graphics), e.CellBounds, appearance, e.RowIndex, column, value, Convert.ToString(e.FormattedValue, CultureInfo.CurrentCulture), null);
            // The default cell is painted before the handler runs, and the handler's Handled is
            // never read. Handlers therefore draw over the finished cell and can't suppress it,
            // and Cell is always null. In DevExpress the default drawing comes after the handler
            // and is skipped when the handler sets Handled.
            e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
            CustomDrawCell(this, args);
            e.Handled = true;
        }

        private void Grid_SelectionChanged(object sender, EventArgs e)
        {
            int handle = FocusedRowHandle;
            if (handle != focusedRowHandle)
            {
                int previous = focusedRowHandle;
                focusedRowHandle = handle;
                FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(previous, handle));
            }
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (!AllowEditing) { e.Cancel = true; }
        }

        private void Grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            e.ThrowException = false;
            e.Cancel = true;
        }

        private readonly HashSet<INotifyPropertyChanged> watchedRows = new HashSet<INotifyPropertyChanged>();

        /// <summary>Follows the bound objects' PropertyChanged, so a row repaints with the values the code sets on its object.</summary>
        private void WatchRowObjects()
        {
            foreach (INotifyPropertyChanged item in watchedRows) { item.PropertyChanged -= RowObject_PropertyChanged; }
            watchedRows.Clear();
            DataGridView grid = Grid;
            if (grid == null) { return; }
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.DataBoundItem is INotifyPropertyChanged item && watchedRows.Add(item)) { item.PropertyChanged += RowObject_PropertyChanged; }
            }
        }

        private void RowObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DataGridView grid = Grid;
            if (grid == null || grid.IsDisposed) { return; }
            if (grid.InvokeRequired)
            {
                if (grid.IsHandleCreated) { grid.BeginInvoke((MethodInvoker)(() => RowObject_PropertyChanged(sender, e))); }
                return;
            }
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (ReferenceEquals(row.DataBoundItem, sender)) { grid.InvalidateRow(row.Index); }
            }
        }

        private void Grid_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            WatchRowObjects();
            if (!ReferenceEquals(activeFilterCriteria, null) && !emptiedByFilter) { ApplyActiveFilter(true); }
            ApplyRowHeights();
            // The first layout is the grid's binding once it is on screen (has a handle), after the view's controllers set it up.
            if (!layoutRaised && ((DataGridView)sender).IsHandleCreated)
            {
                layoutRaised = true;
                Layout?.Invoke(this, EventArgs.Empty);
            }
        }

        private void ApplyRowHeights()
        {
            DataGridView grid = Grid;
            if (grid == null) { return; }
            if (RowAutoHeight)
            {
                grid.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                grid.AutoResizeRows(DataGridViewAutoSizeRowsMode.AllCells);
            }
            foreach (DataGridViewRow row in grid.Rows)
            {
                int height = OnCalcRowHeight(row.Index, row.Height);
                if (height > 0 && height != row.Height) { row.Height = height; }
            }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;

    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

    /// <summary>
    /// Only RowAutoHeight is read in this stub; the other options are kept without changing the
    /// DataGridView. In DevExpress they control how grouped columns and the group panel are shown,
    /// when editor buttons appear and whether even rows get their own appearance.
    /// </summary>
    public class GridOptionsView
    {
        public bool RowAutoHeight { get; set; }
        public bool ShowGroupedColumns { get; set; }
        public bool ShowGroupPanelColumnsAsSingleRow { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public bool EnableAppearanceEvenRow { get; set; }
    }

    /// <summary>
    /// Editable and ReadOnly decide whether cells can be edited. EditorShowMode,
    /// AutoSelectAllInEditor and the two group options are kept but never read, though in
    /// DevExpress they change how editors open and select their text and how groups are formed.
    /// </summary>
    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool ReadOnly { get; set; }
        public EditorShowMode EditorShowMode { get; set; }
        public bool AutoSelectAllInEditor { get; set; } = true;
        public DefaultBoolean AllowPartialGroups { get; set; }
        public DefaultBoolean AllowFixedGroups { get; set; }
    }

    public class GridViewAppearances
    {
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject FocusedCell { get; } = new AppearanceObject();
    }

    public class RowHeightEventArgs : EventArgs
    {
        public RowHeightEventArgs(int rowHandle, int rowHeight)
        {
            RowHandle = rowHandle;
            RowHeight = rowHeight;
        }

        public int RowHandle { get; private set; }
        public int RowHeight { get; set; }
    }

    public delegate void RowHeightEventHandler(object sender, RowHeightEventArgs e);

    public class FooterCellCustomDrawEventArgs : EventArgs
    {
        public FooterCellCustomDrawEventArgs(GraphicsCache cache, GridColumn column, Rectangle bounds, AppearanceObject appearance)
        {
            Cache = cache;
            Column = column;
            Bounds = bounds;
            Appearance = appearance;
        }

        public GraphicsCache Cache { get; private set; }
        public GridColumn Column { get; private set; }
        public Rectangle Bounds { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public bool Handled { get; set; }
    }

    public delegate void FooterCellCustomDrawEventHandler(object sender, FooterCellCustomDrawEventArgs e);

    /// <summary>The table view of a grid.</summary>
    public class GridView : ColumnView
    {
        private int rowHeight = -1;

        public GridView()
        {
            OptionsView = new GridOptionsView();
            OptionsBehavior = new GridOptionsBehavior();
            Appearance = new GridViewAppearances();
            FocusRectStyle = DrawFocusRectStyle.CellFocus;
        }

        public GridView(GridControl gridControl) : this()
        {
            GridControl = gridControl;
        }

        public GridOptionsView OptionsView { get; private set; }
        public GridOptionsBehavior OptionsBehavior { get; private set; }
        public GridViewAppearances Appearance { get; private set; }
        /// <summary>
        /// FocusRectStyle and ColumnPanelRowHeight are kept but not read. The DataGridView draws
        /// its own focus and sizes its header row automatically, where DevExpress uses these to set
        /// the focus rectangle and the column header height.
        /// </summary>
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public int ColumnPanelRowHeight { get; set; } = -1;

        public int RowHeight
        {
            get { return rowHeight; }
            set { rowHeight = value; RefreshData(); }
        }

        /// <summary>Grouped columns by group index; the plain grid shows no groups.</summary>
        public GridColumnReadOnlyCollection GroupedColumns
        {
            get { return new GridColumnReadOnlyCollection(Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex)); }
        }

        public event RowHeightEventHandler CalcRowHeight;
        /// <summary>
        /// Nothing in this stub raises CustomDrawFooterCell, as the DataGridView shows no footer.
        /// DevExpress raises it for each footer cell while the view's footer is shown.
        /// </summary>
        public event FooterCellCustomDrawEventHandler CustomDrawFooterCell;
        public event EventHandler EndGrouping;

        /// <summary>
        /// IsGroupRow and GetRowExpanded always give false, and ExpandGroupRow and ExpandAllGroups
        /// do nothing, because rows are never grouped here. In DevExpress, a column with a
        /// GroupIndex of 0 or more groups the rows, and group rows get negative handles.
        /// </summary>
        public bool IsGroupRow(int rowHandle)
        {
            return false;
        }

        public bool GetRowExpanded(int rowHandle)
        {
            return false;
        }

        public void ExpandGroupRow(int rowHandle)
        {
        }

        public void ExpandAllGroups()
        {
        }

        public GridHitInfo CalcHitInfo(Point point)
        {
            var info = new GridHitInfo();
            DataGridView grid = GridControl?.Grid;
            if (grid == null) { return info; }
            DataGridView.HitTestInfo hit = grid.HitTest(point.X, point.Y);
            info.RowHandle = hit.RowIndex;
            info.InRow = hit.Type == DataGridViewHitTestType.Cell && hit.RowIndex >= 0;
            if (hit.ColumnIndex >= 0) { info.Column = grid.Columns[hit.ColumnIndex].Tag as GridColumn; }
            return info;
        }

        public override BaseViewInfo GetViewInfo()
        {
            return new GridViewInfo(this);
        }

        protected override bool AllowEditing
        {
            get { return OptionsBehavior.Editable && !OptionsBehavior.ReadOnly; }
        }

        protected override bool RowAutoHeight
        {
            get { return OptionsView.RowAutoHeight; }
        }

        protected override int OnCalcRowHeight(int rowHandle, int height)
        {
            int result = rowHeight > 0 ? rowHeight : height;
            if (CalcRowHeight != null)
            {
                var args = new RowHeightEventArgs(rowHandle, result);
                CalcRowHeight(this, args);
                result = args.RowHeight;
            }
            return result;
        }

        protected void RaiseEndGrouping()
        {
            EndGrouping?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    using DevExpress.XtraEditors.ViewInfo;

    public class GridViewInfo : BaseViewInfo
    {
        public GridViewInfo(GridView view) : base(view)
        {
        }
    }

    public class GridCellInfo
    {
        public GridCellInfo(GridColumn column, int rowHandle, Rectangle bounds)
        {
            Column = column;
            RowHandle = rowHandle;
            Bounds = bounds;
            CellValueRect = bounds;
        }

        public GridColumn Column { get; private set; }
        public int RowHandle { get; private set; }
        public Rectangle Bounds { get; private set; }
        public Rectangle CellValueRect { get; set; }
        public RepositoryItem Editor { get; set; }
        public BaseEditViewInfo ViewInfo { get; set; }
    }

    public class GridHitInfo
    {
        public GridHitInfo()
        {
            RowHandle = int.MinValue;
        }

        public int RowHandle { get; set; }
        public bool InRow { get; set; }
        public GridColumn Column { get; set; }
        public bool InRowCell { get { return InRow && Column != null; } }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.Drawing
{
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;

    public class GridViewDrawArgs
    {
        public GridViewDrawArgs(GraphicsCache cache, GridViewInfo viewInfo, Rectangle bounds)
        {
            Cache = cache;
            ViewInfo = viewInfo;
            Bounds = bounds;
        }

        public GraphicsCache Cache { get; private set; }
        public GridViewInfo ViewInfo { get; private set; }
        public Rectangle Bounds { get; private set; }
    }
}

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    using DevExpress.XtraGrid.Views.Grid;

    public class BandedGridOptionsView : GridOptionsView
    {
        public bool ShowBands { get; set; } = true;
    }

    /// <summary>Grid view with column bands; the plain grid shows its columns without bands.</summary>
    public class BandedGridView : GridView
    {
        public new BandedGridOptionsView OptionsView { get; } = new BandedGridOptionsView();
    }
}

namespace DevExpress.XtraGrid.Views.Tile
{
    using DevExpress.XtraEditors.TableLayout;

    public enum TileViewLayoutMode { Default, List, Kanban }

    public class TileViewColumn : GridColumn
    {
    }

    public class TileViewItemElementAppearances
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
    }

    /// <summary>One element of the tile template: which column it shows and where.</summary>
    public class TileViewItemElement
    {
        public GridColumn Column { get; set; }
        public int ColumnIndex { get; set; }
        public int RowIndex { get; set; }
        public TileItemContentAlignment TextAlignment { get; set; }
        public TileItemContentAlignment ImageAlignment { get; set; }
        public TileItemImageScaleMode ImageScaleMode { get; set; }
        public TileViewItemElementAppearances Appearance { get; } = new TileViewItemElementAppearances();
    }

    public class TileViewOptionsTiles
    {
        public Padding GroupTextPadding { get; set; }
        public int ColumnCount { get; set; }
        public int RowCount { get; set; }
        public int IndentBetweenGroups { get; set; }
        public int IndentBetweenItems { get; set; }
        public Padding ItemPadding { get; set; }
        public Size ItemSize { get; set; } = new Size(248, 120);
        public TileViewLayoutMode LayoutMode { get; set; }
        public Padding Padding { get; set; }
        public HorzAlignment HorizontalContentAlignment { get; set; }
        public VertAlignment VerticalContentAlignment { get; set; }
    }

    public class TileViewOptionsBehavior
    {
        public bool AllowSmoothScrolling { get; set; }
    }

    public class TileViewColumnSet
    {
        public GridColumn GroupColumn { get; set; }
    }

    public class TileViewAppearances
    {
        public AppearanceObject ViewCaption { get; } = new AppearanceObject();
    }

    public class TileViewItem
    {
        public TileViewItem(int rowHandle)
        {
            RowHandle = rowHandle;
        }

        public int RowHandle { get; private set; }
    }

    public class TileViewItemClickEventArgs : EventArgs
    {
        public TileViewItemClickEventArgs(TileViewItem item)
        {
            Item = item;
        }

        public TileViewItem Item { get; private set; }
    }

    public delegate void TileViewItemClickEventHandler(object sender, TileViewItemClickEventArgs e);

    /// <summary>Tile (card) view; the plain grid shows its columns as rows and a double-click opens the tile.</summary>
    public class TileView : ColumnView
    {
        public TileViewOptionsTiles OptionsTiles { get; } = new TileViewOptionsTiles();
        public TileViewOptionsBehavior OptionsBehavior { get; } = new TileViewOptionsBehavior();
        public TileViewColumnSet ColumnSet { get; } = new TileViewColumnSet();
        public TileViewAppearances Appearance { get; } = new TileViewAppearances();
        public List<TileViewItemElement> TileTemplate { get; } = new List<TileViewItemElement>();
        public List<TableRowDefinition> TileRows { get; } = new List<TableRowDefinition>();
        public List<TableColumnDefinition> TileColumns { get; } = new List<TableColumnDefinition>();
        public List<TableSpan> TileSpans { get; } = new List<TableSpan>();

        public event TileViewItemClickEventHandler ItemDoubleClick;

        internal override void Attach()
        {
            base.Attach();
            GridControl.Grid.CellDoubleClick += Grid_CellDoubleClick;
        }

        internal override void Detach()
        {
            if (GridControl != null)
            {
                GridControl.Grid.CellDoubleClick -= Grid_CellDoubleClick;
            }
            base.Detach();
        }

        private void Grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0) { ItemDoubleClick?.Invoke(this, new TileViewItemClickEventArgs(new TileViewItem(e.RowIndex))); }
        }
    }
}
