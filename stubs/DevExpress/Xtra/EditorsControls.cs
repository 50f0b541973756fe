// Stand-in for DevExpress.XtraEditors.Controls / .Mask / .Popup / .ViewInfo / .Container / .TableLayout (editor buttons, items, masks, popups): only what NorneVio calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>
    /// Imitates DevExpress editor classes for a Windows Forms program. Editor buttons raise a
    /// Changed event from most of their property setters, and EditorButtonCollection passes any
    /// such change, add, removal or clear on as a single CollectionChanged. A month calendar draws
    /// its own grid and clamps the picked date to MinDate..MaxDate. Borderless popup forms (a list,
    /// a check list, a calendar) close on Escape, on a pick, or when they lose activation while no
    /// other modal window is active. A popup sets Picked before it closes, so its owner can then
    /// read SelectedValue, CheckedValues or the calendar's date.
    /// </summary>
    public enum ButtonPredefines { Ellipsis, Glyph, Delete, Combo, Close, Redo, Down }

    public enum TextEditStyles { Standard, HideTextEditor, DisableTextEditor }

    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    public enum PictureSizeMode { Clip, Stretch, Zoom, Squeeze, StretchHorizontal, StretchVertical }

    public enum DateEditCalendarViewType { MonthInfo, YearInfo, YearsInfo, YearsGroupInfo }

    public class EditorButtonImageOptions
    {
        internal event EventHandler Changed;
        private Image image;

        public Image Image { get { return image; } set { image = value; Changed?.Invoke(this, EventArgs.Empty); } }
    }

    /// <summary>A button of a ButtonEdit; its Click fires when it is pressed or its shortcut is typed.</summary>
    public class EditorButton
    {
        private ButtonPredefines kind;
        private bool enabled = true;
        private bool visible = true;
        private bool isLeft;
        private string toolTip;
        private string caption;

        public EditorButton() : this(ButtonPredefines.Ellipsis)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            this.kind = kind;
            ImageOptions = new EditorButtonImageOptions();
            ImageOptions.Changed += (s, e) => OnChanged();
            Shortcut = KeyShortcut.Empty;
        }

        public EditorButton(ButtonPredefines kind, string toolTip) : this(kind)
        {
            this.toolTip = toolTip;
        }

        public EditorButton(ButtonPredefines kind, Image image) : this(kind)
        {
            ImageOptions.Image = image;
        }

        public EditorButton(ButtonPredefines kind, Image image, SuperToolTip superTip) : this(kind, image)
        {
            SuperTip = superTip;
        }

        internal event EventHandler Changed;

        public ButtonPredefines Kind { get { return kind; } set { kind = value; OnChanged(); } }
        public string Caption { get { return caption; } set { caption = value; OnChanged(); } }
        public string ToolTip { get { return toolTip; } set { toolTip = value; OnChanged(); } }
        public SuperToolTip SuperTip { get; set; }
        public bool Enabled { get { return enabled; } set { enabled = value; OnChanged(); } }
        public bool Visible { get { return visible; } set { visible = value; OnChanged(); } }
        public bool IsLeft { get { return isLeft; } set { isLeft = value; OnChanged(); } }
        public KeyShortcut Shortcut { get; set; }
        public object Tag { get; set; }
        public EditorButtonImageOptions ImageOptions { get; private set; }
        public Image Image { get { return ImageOptions.Image; } set { ImageOptions.Image = value; } }

        public event EventHandler Click;

        public void PerformClick()
        {
            if (enabled) { Click?.Invoke(this, EventArgs.Empty); }
        }

        /// <summary>The text a plain button shows for this kind.</summary>
        internal string DisplayCaption
        {
            get
            {
                if (!string.IsNullOrEmpty(caption)) { return caption; }
                switch (kind)
                {
                    case ButtonPredefines.Ellipsis: return "...";
                    case ButtonPredefines.Delete: return "x";
                    case ButtonPredefines.Close: return "x";
                    case ButtonPredefines.Redo: return "<-";
                    case ButtonPredefines.Combo:
                    case ButtonPredefines.Down: return "v";
                    default: return Image == null ? "*" : string.Empty;
                }
            }
        }

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        internal event EventHandler CollectionChanged;

        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton button in buttons) { Add(button); }
        }

        protected override void InsertItem(int index, EditorButton item)
        {
            base.InsertItem(index, item);
            item.Changed += Item_Changed;
            Item_Changed(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Changed -= Item_Changed;
            base.RemoveItem(index);
            Item_Changed(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            foreach (EditorButton button in this) { button.Changed -= Item_Changed; }
            base.ClearItems();
            Item_Changed(this, EventArgs.Empty);
        }

        private void Item_Changed(object sender, EventArgs e)
        {
            CollectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button)
        {
            Button = button;
        }

        public EditorButton Button { get; private set; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText)
        {
            Value = value;
            DisplayText = displayText;
        }

        public object Value { get; private set; }
        public string DisplayText { get; set; }
    }

    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    public class ItemCheckEventArgs : EventArgs
    {
        public ItemCheckEventArgs(int index, CheckState state)
        {
            Index = index;
            State = state;
        }

        public int Index { get; private set; }
        public CheckState State { get; private set; }
    }

    public delegate void ItemCheckEventHandler(object sender, ItemCheckEventArgs e);

    /// <summary>Items of a combo box: plain objects shown by their ToString().</summary>
    public class ComboBoxItemCollection : Collection<object>
    {
        public void AddRange(ICollection items)
        {
            foreach (object item in items) { Add(item); }
        }

        public void AddRange(object[] items)
        {
            foreach (object item in items) { Add(item); }
        }
    }

    /// <summary>An item of an image combo box: a value with its description and image index.</summary>
    public class ImageComboBoxItem
    {
        public ImageComboBoxItem()
        {
            ImageIndex = -1;
        }

        public ImageComboBoxItem(object value) : this()
        {
            Value = value;
            Description = value?.ToString();
        }

        public ImageComboBoxItem(object value, int imageIndex) : this(value)
        {
            ImageIndex = imageIndex;
        }

        public ImageComboBoxItem(string description, object value, int imageIndex)
        {
            Description = description;
            Value = value;
            ImageIndex = imageIndex;
        }

        public string Description { get; set; }
        public object Value { get; set; }
        public int ImageIndex { get; set; }

        public override string ToString()
        {
            return Description ?? string.Empty;
        }
    }

    public class ImageComboBoxItemCollection : Collection<ImageComboBoxItem>
    {
        public ImageComboBoxItem Add(string description, object value, int imageIndex)
        {
            var item = new ImageComboBoxItem(description, value, imageIndex);
            Add(item);
            return item;
        }

        public void AddRange(ImageComboBoxItem[] items)
        {
            foreach (ImageComboBoxItem item in items) { Add(item); }
        }

        /// <summary>The item holding the value, or null.</summary>
        public ImageComboBoxItem GetItem(object value)
        {
            foreach (ImageComboBoxItem item in this)
            {
                if (Equals(item.Value, value)) { return item; }
            }
            return null;
        }
    }

    public class LookUpColumnInfo
    {
        public LookUpColumnInfo()
        {
            Visible = true;
        }

        public LookUpColumnInfo(string fieldName) : this()
        {
            FieldName = fieldName;
            Caption = fieldName;
        }

        public LookUpColumnInfo(string fieldName, string caption) : this(fieldName)
        {
            Caption = caption;
        }

        public string FieldName { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; }
    }

    public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
    {
    }

    /// <summary>
    /// A month calendar whose EditValue is the selected date, drawn by itself (Mono's MonthCalendar
    /// draws no day numbers): the month with arrows, the day names, six weeks, today's date. A click
    /// on a day or on today's date picks it; the arrows change the month.
    /// </summary>
    public class CalendarControl : Control
    {
        private DateTime selection = DateTime.Today;
        private DateTime month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        private bool showWeekNumbers;

        public CalendarControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = SystemColors.Window;
            MaxSelectionCount = 1;
            MinDate = new DateTime(1753, 1, 1);
            MaxDate = new DateTime(9998, 12, 31);
            CalendarTimeProperties = new RepositoryItemTimeEdit();
            Size = GetPreferredSize(Size.Empty);
        }

        public RepositoryItemTimeEdit CalendarTimeProperties { get; private set; }
        /// <summary>
        /// CalendarTimeEditing and CalendarTimeProperties are only stored in this stub and no time
        /// editor is ever drawn, whereas DevExpress shows a time editor beside the calendar when
        /// time editing is on.
        /// </summary>
        public DefaultBoolean CalendarTimeEditing { get; set; }
        public VistaCalendarViewStyle VistaCalendarViewStyle { get; set; }
        public int MaxSelectionCount { get; set; }
        public DateTime MinDate { get; set; }
        public DateTime MaxDate { get; set; }
        public DateTime SelectionStart { get { return selection; } }

        public bool ShowWeekNumbers
        {
            get { return showWeekNumbers; }
            set
            {
                bool fitted = Size == GetPreferredSize(Size.Empty);
                showWeekNumbers = value;
                if (fitted) { Size = GetPreferredSize(Size.Empty); }
                Invalidate();
            }
        }

        public event DateRangeEventHandler DateChanged;
        public event DateRangeEventHandler DateSelected;

        public DateTime DateTime
        {
            get { return SelectionStart; }
            set { SetDate(value); }
        }

        public object EditValue
        {
            get { return SelectionStart; }
            set
            {
                if (value is DateTime date) { SetDate(date); }
            }
        }

        public event EventHandler EditValueChanged;

        /// <summary>Selects the date (kept within MinDate..MaxDate) and shows its month.</summary>
        public void SetDate(DateTime date)
        {
            date = date < MinDate ? MinDate : date > MaxDate ? MaxDate : date;
            month = new DateTime(date.Year, date.Month, 1);
            bool changed = selection != date;
            selection = date;
            Invalidate();
            if (changed)
            {
                DateChanged?.Invoke(this, new DateRangeEventArgs(date, date));
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private Size CellSize
        {
            get { return new Size(TextRenderer.MeasureText("00", Font).Width + 10, Font.Height + 6); }
        }

        private int Columns
        {
            get { return ShowWeekNumbers ? 8 : 7; }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            Size cell = CellSize;
            return new Size(cell.Width * Columns + 4, cell.Height * 9 + 4);
        }

        /// <summary>The first day the grid shows: the week start on or before the month's first day.</summary>
        private DateTime FirstShown
        {
            get
            {
                DayOfWeek first = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
                return month.AddDays(-(((int)month.DayOfWeek - (int)first + 7) % 7));
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Size cell = CellSize;
            int left = 2 + (ShowWeekNumbers ? cell.Width : 0);
            DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
            var title = new Rectangle(0, 0, Width, cell.Height + 4);
            g.FillRectangle(SystemBrushes.ActiveCaption, title);
            using (var bold = new Font(Font, FontStyle.Bold))
            {
                TextRenderer.DrawText(g, month.ToString("MMMM yyyy", format), bold, title, SystemColors.ActiveCaptionText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                TextRenderer.DrawText(g, "<", bold, new Rectangle(0, 0, cell.Width, title.Height), SystemColors.ActiveCaptionText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                TextRenderer.DrawText(g, ">", bold, new Rectangle(Width - cell.Width, 0, cell.Width, title.Height), SystemColors.ActiveCaptionText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                int top = title.Bottom;
                for (int i = 0; i < 7; i++)
                {
                    string name = format.AbbreviatedDayNames[((int)format.FirstDayOfWeek + i) % 7];
                    TextRenderer.DrawText(g, name.Length > 2 ? name.Substring(0, 2) : name, Font, new Rectangle(left + i * cell.Width, top, cell.Width, cell.Height), SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
                g.DrawLine(SystemPens.ControlDark, 2, top + cell.Height, Width - 2, top + cell.Height);
                top += cell.Height + 1;
                DateTime day = FirstShown;
                for (int week = 0; week < 6; week++)
                {
                    if (ShowWeekNumbers)
                    {
                        int number = format.Calendar.GetWeekOfYear(day, format.CalendarWeekRule, format.FirstDayOfWeek);
                        TextRenderer.DrawText(g, number.ToString(CultureInfo.CurrentCulture), Font, new Rectangle(2, top + week * cell.Height, cell.Width, cell.Height), SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                    }
                    for (int i = 0; i < 7; i++, day = day.AddDays(1))
                    {
                        var bounds = new Rectangle(left + i * cell.Width, top + week * cell.Height, cell.Width, cell.Height);
                        Color color = day.Month == month.Month ? ForeColor : SystemColors.GrayText;
                        if (day == selection.Date)
                        {
                            g.FillRectangle(SystemBrushes.Highlight, bounds);
                            color = SystemColors.HighlightText;
                        }
                        if (day == DateTime.Today) { g.DrawRectangle(Pens.Red, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1); }
                        TextRenderer.DrawText(g, day.Day.ToString(CultureInfo.CurrentCulture), day == DateTime.Today ? bold : Font, bounds, color, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                    }
                }
                TextRenderer.DrawText(g, "Today: " + DateTime.Today.ToString("d", format), bold, new Rectangle(0, top + 6 * cell.Height, Width, cell.Height), ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            Size cell = CellSize;
            int titleHeight = cell.Height + 4;
            if (e.Y < titleHeight)
            {
                if (e.X < cell.Width) { ShowMonth(-1); }
                else if (e.X >= Width - cell.Width) { ShowMonth(1); }
                return;
            }
            int row = (e.Y - titleHeight - cell.Height - 1) / cell.Height;
            if (e.Y < titleHeight + cell.Height + 1) { return; }
            DateTime picked;
            if (row >= 6) { picked = DateTime.Today; }
            else
            {
                int column = (e.X - 2 - (ShowWeekNumbers ? cell.Width : 0)) / cell.Width;
                if (column < 0 || column > 6 || e.X < 2 + (ShowWeekNumbers ? cell.Width : 0)) { return; }
                picked = FirstShown.AddDays(row * 7 + column);
            }
            if (picked < MinDate || picked > MaxDate) { return; }
            SetDate(picked.Add(selection.TimeOfDay));
            DateSelected?.Invoke(this, new DateRangeEventArgs(selection, selection));
        }

        /// <summary>Shows another month; the selection stays.</summary>
        private void ShowMonth(int months)
        {
            DateTime shown = month.AddMonths(months);
            if (shown.AddMonths(1) <= MinDate || shown > MaxDate) { return; }
            month = shown;
            Invalidate();
        }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Simple }

    /// <summary>The input mask of a text editor; the plain editors use EditMask as their display format.</summary>
    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; } = string.Empty;
        public bool UseMaskAsDisplayFormat { get; set; }
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>What an editor shows for one value.</summary>
    public class BaseEditViewInfo
    {
        public BaseEditViewInfo(RepositoryItem item)
        {
            Item = item;
        }

        public RepositoryItem Item { get; private set; }
        public object EditValue { get; set; }
        public string DisplayText { get { return Item == null ? Convert.ToString(EditValue) : Item.GetDisplayText(EditValue); } }
    }
}

namespace DevExpress.XtraEditors.Container
{
    /// <summary>Draws in-place editors of a container (grid) control.</summary>
    public class ContainerHelper
    {
        /// <summary>Draws the editor's display text at the offset.</summary>
        public void DrawCellEdit(DevExpress.XtraGrid.Views.Grid.Drawing.GridViewDrawArgs args, RepositoryItem item, ViewInfo.BaseEditViewInfo viewInfo, AppearanceObject appearance, Point offset)
        {
            if (args?.Cache?.Graphics == null || viewInfo == null) { return; }
            using (var brush = new SolidBrush(appearance == null || appearance.ForeColor.IsEmpty ? Color.Black : appearance.ForeColor))
            {
                // Only the display text is drawn, as one string at the offset in the appearance's
                // fore color (black if none) and font, unlike DevExpress, which paints the whole
                // in-place editor with its painter.
                args.Cache.DrawString(viewInfo.DisplayText, appearance == null ? Control.DefaultFont : appearance.GetFont(), brush, offset.X, offset.Y);
            }
        }
    }

    public interface IViewController
    {
        ContainerHelper EditorHelper { get; }
    }
}

namespace DevExpress.XtraEditors.Popup
{
    using DevExpress.XtraEditors.Controls;

    /// <summary>Borderless window an editor shows below itself.</summary>
    public class PopupBaseForm : Form
    {
        public PopupBaseForm(PopupBaseEdit ownerEdit)
        {
            OwnerEdit = ownerEdit;
            FormBorderStyle = FormBorderStyle.None;
            Padding = new Padding(1);
            BackColor = SystemColors.ControlDark;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            KeyPreview = true;
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape) { ClosePopup(); e.Handled = true; }
            };
            Deactivate += (s, e) =>
            {
                if (IsDisposed || Disposing || !IsHandleCreated) { return; }
                BeginInvoke((MethodInvoker)(() =>
                {
                    if (!IsDisposed && !ContainsFocus && !UnderOtherModal && (OwnerEdit == null || !OwnerEdit.KeepPopupOpen)) { ClosePopup(); }
                }));
            };
        }

        public PopupBaseEdit OwnerEdit { get; private set; }

        /// <summary>Whether a modal window opened over the editor's window (the dialog of an action on the popup, a message) is active: the popup stays open under it.</summary>
        public bool UnderOtherModal
        {
            get
            {
                Form active = Form.ActiveForm;
                return active != null && active != this && active.Modal && (OwnerEdit == null || active != OwnerEdit.FindForm());
            }
        }

        /// <summary>
        /// Closes the popup. Mono refuses to close a form while another (modal) form is the active one, so a popup over a
        /// modal window is then closed by hand: closing events, hidden, disposed.
        /// </summary>
        public void ClosePopup()
        {
            Close();
            if (IsDisposed || !Visible) { return; }
            var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
            OnFormClosing(closing);
            if (closing.Cancel) { return; }
            Hide();
            OnFormClosed(new FormClosedEventArgs(CloseReason.UserClosing));
            Dispose();
        }

        /// <summary>A key pressed in the editor while this popup is open without the focus: Escape closes it.</summary>
        public virtual bool ProcessOwnerKey(Keys keyData)
        {
            if (keyData != Keys.Escape) { return false; }
            ClosePopup();
            return true;
        }
    }

    /// <summary>Popup listing values; a click or Enter picks one.</summary>
    public class PopupListBoxForm : PopupBaseForm
    {
        public PopupListBoxForm(PopupBaseEdit ownerEdit, IList<KeyValuePair<object, string>> items, bool checkable, ICollection<object> checkedValues) : base(ownerEdit)
        {
            Items = items;
            if (checkable)
            {
                var list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
                foreach (KeyValuePair<object, string> pair in items)
                {
                    list.Items.Add(pair.Value, checkedValues != null && checkedValues.Contains(pair.Key));
                }
                ListBox = list;
            }
            else
            {
                ListBox = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
                foreach (KeyValuePair<object, string> pair in items) { ListBox.Items.Add(pair.Value); }
                ListBox.MouseClick += (s, e) => Pick();
                ListBox.KeyDown += (s, e) =>
                {
                    if (e.KeyCode == Keys.Enter) { Pick(); e.Handled = true; }
                };
            }
            ListBox.BackColor = SystemColors.Window;
            Controls.Add(ListBox);
            Height = Math.Min(300, Math.Max(60, items.Count * ListBox.ItemHeight + 10));
        }

        public IList<KeyValuePair<object, string>> Items { get; private set; }
        public ListBox ListBox { get; private set; }

        /// <summary>Shows other values (a list that changed while open).</summary>
        public void SetItems(IList<KeyValuePair<object, string>> items)
        {
            Items = items;
            ListBox.Items.Clear();
            foreach (KeyValuePair<object, string> pair in items) { ListBox.Items.Add(pair.Value); }
        }
        public bool Picked { get; private set; }

        /// <summary>The values whose boxes are checked (check lists only).</summary>
        public List<object> CheckedValues
        {
            get
            {
                var result = new List<object>();
                if (ListBox is CheckedListBox list)
                {
                    foreach (int index in list.CheckedIndices) { result.Add(Items[index].Key); }
                }
                return result;
            }
        }

        public object SelectedValue
        {
            get { return ListBox.SelectedIndex < 0 ? null : Items[ListBox.SelectedIndex].Key; }
        }

        /// <summary>Up and Down move through the list, Enter picks (closes a check list), Escape closes.</summary>
        public override bool ProcessOwnerKey(Keys keyData)
        {
            if (keyData == Keys.Up || keyData == Keys.Down)
            {
                int index = ListBox.SelectedIndex + (keyData == Keys.Down ? 1 : -1);
                if (index >= 0 && index < ListBox.Items.Count) { ListBox.SelectedIndex = index; }
                return true;
            }
            if (keyData == Keys.Enter)
            {
                if (ListBox is CheckedListBox) { ClosePopup(); } else { Pick(); }
                return true;
            }
            return base.ProcessOwnerKey(keyData);
        }

        private void Pick()
        {
            if (ListBox.SelectedIndex < 0) { return; }
            Picked = true;
            ClosePopup();
        }
    }

    public class PopupCalendarControl : CalendarControl
    {
        /// <summary>
        /// The view is only stored in this stub and the calendar always shows one month, whereas
        /// DevExpress opens the year, years or year-group view that it names.
        /// </summary>
        public DateEditCalendarViewType View { get; set; }
    }

    /// <summary>Popup of a DateEdit: a calendar whose date is written back to the editor.</summary>
    public class PopupDateEditForm : PopupBaseForm
    {
        public PopupDateEditForm(PopupBaseEdit ownerEdit) : base(ownerEdit)
        {
            Calendar = new PopupCalendarControl { Location = new Point(1, 1) };
            Controls.Add(Calendar);
            Size calendarSize = Calendar.GetPreferredSize(Size.Empty);
            Calendar.Size = calendarSize;
            ClientSize = new Size(calendarSize.Width + 2, calendarSize.Height + 2);
            Calendar.SizeChanged += (s, e) => ClientSize = new Size(Calendar.Width + 2, Calendar.Height + 2);
            Calendar.DateSelected += (s, e) =>
            {
                Picked = true;
                ClosePopup();
            };
        }

        public PopupCalendarControl Calendar { get; private set; }
        public bool Picked { get; private set; }
    }
}

namespace DevExpress.XtraEditors.TableLayout
{
    public enum TableDefinitionLengthType { Default, Pixel, Proportional, Auto }

    public class TableDefinitionLength
    {
        public double Value { get; set; }
        public TableDefinitionLengthType Type { get; set; }
    }

    public class TableColumnDefinition
    {
        public TableDefinitionLength Length { get; } = new TableDefinitionLength();
        public int PaddingLeft { get; set; }
        public int PaddingRight { get; set; }
    }

    public class TableRowDefinition
    {
        public TableDefinitionLength Length { get; } = new TableDefinitionLength();
        public int PaddingTop { get; set; }
        public int PaddingBottom { get; set; }
    }

    public class TableSpan
    {
        public int RowSpan { get; set; } = 1;
    }
}

namespace DevExpress.XtraEditors.DXErrorProvider
{
    /// <summary>Error provider of editors; only imported by NorneVio files.</summary>
    public class DXErrorProvider : ErrorProvider
    {
    }
}

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>Painter of editors; only imported by NorneVio files.</summary>
    public class BaseEditPainter
    {
    }
}

namespace DevExpress.XtraEditors.FilterEditor
{
    /// <summary>Filter editor control; only imported by NorneVio files.</summary>
    public class FilterEditorControl : UserControl
    {
    }
}
