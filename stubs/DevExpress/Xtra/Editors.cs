// Stand-in for DevExpress.XtraEditors (editor controls, forms, message boxes, dialogs): only what NorneVio calls.
// Editors derive from System.Windows.Forms.TextBox; EditValue is the value, Text shows it formatted by Properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    [Flags]
    public enum VistaCalendarViewStyle { Default = 0, MonthView = 1, YearView = 2, QuarterView = 4, YearsGroupView = 8, CenturyView = 16 }

    public enum TileItemContentAlignment { Default, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight, Manual }

    public enum TileItemImageScaleMode { Default, NoScale, Stretch, ZoomInside, ZoomOutside, Squeeze }

    public enum TokenEditMode { Default, Manual, TokenList }

    public enum TokenEditValueType { Default, String, List, Enum }

    public enum TokenEditDropDownShowMode { Default, Regular, Outlook }

    public enum RatingItemFillPrecision { Full, Half, Exact }

    public enum PopupFilterMode { Default, StartsWith, Contains }

    /// <summary>Base of the editors: keeps EditValue, shows it as text and parses typed text back.</summary>
    public class BaseEdit : TextBox
    {
        private object editValue;
        private RepositoryItem properties;
        private bool updatingText;
        private ToolTipController toolTipController;
        private SuperToolTip superTip;
        private string toolTip;

        public BaseEdit()
        {
        }

        /// <summary>The settings of this editor.</summary>
        public RepositoryItem Properties
        {
            get
            {
                if (properties == null)
                {
                    properties = CreateRepositoryItem();
                    properties.OwnerEdit = this;
                    properties.PropertiesChanged += (s, e) => OnPropertiesChanged();
                    OnPropertiesChanged();
                }
                return properties;
            }
        }

        protected virtual RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItem();
        }

        [Bindable(true)]
        public virtual object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value))
                {
                    UpdateDisplayText();
                    return;
                }
                editValue = value;
                UpdateDisplayText();
                OnEditValueChanged();
            }
        }

        public ToolTipController ToolTipController
        {
            get { return toolTipController; }
            set { toolTipController = value; UpdateToolTip(); }
        }

        public SuperToolTip SuperTip { get { return superTip; } set { superTip = value; UpdateToolTip(); } }
        /// <summary>
        /// ToolTipIconType, ToolTipAnchor and ShowToolTips below are only stored. UpdateToolTip
        /// hands the text on even when ShowToolTips is false, whereas DevExpress then shows no
        /// hint.
        /// </summary>
        public string ToolTip { get { return toolTip; } set { toolTip = value; UpdateToolTip(); } }
        public ToolTipIconType ToolTipIconType { get; set; }
        public ToolTipAnchor ToolTipAnchor { get; set; }
        public bool ShowToolTips { get; set; } = true;

        public event EventHandler EditValueChanged;

        /// <summary>Text shown for the current value.</summary>
        public virtual string DisplayText { get { return Properties.GetDisplayText(EditValue); } }

        protected virtual void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
            properties?.RaiseEditValueChanged(this);
        }

        /// <summary>Turns typed text into a value; the plain editors keep the text.</summary>
        protected virtual object ParseText(string text)
        {
            return text;
        }

        protected void UpdateDisplayText()
        {
            if (updatingText) { return; }
            updatingText = true;
            try
            {
                bool editing = Focused && !ReadOnly;
                if (editing && TextHoldsValue()) { return; }
                string display = editing ? EditText : DisplayText;
                if (base.Text != display) { base.Text = display; }
            }
            finally { updatingText = false; }
        }

        /// <summary>Whether the text being typed already stands for the value, so it is left as typed.</summary>
        protected virtual bool TextHoldsValue()
        {
            try { return Equals(ParseText(base.Text), editValue); }
            catch (FormatException) { return false; }
            catch (OverflowException) { return false; }
        }

        /// <summary>Text given to the user for editing; the display text unless an editor needs otherwise.</summary>
        protected virtual string EditText { get { return DisplayText; } }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!updatingText && properties != null && !properties.ReadOnly)
            {
                updatingText = true;
                try
                {
                    object parsed = ParseText(base.Text);
                    if (!Equals(parsed, editValue))
                    {
                        editValue = parsed;
                        OnEditValueChanged();
                    }
                }
                catch (FormatException) { }
                catch (OverflowException) { }
                finally { updatingText = false; }
            }
            base.OnTextChanged(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            UpdateDisplayText();
        }

        /// <summary>Applies read-only state and appearance from Properties.</summary>
        protected virtual void OnPropertiesChanged()
        {
            if (properties == null) { return; }
            base.ReadOnly = properties.ReadOnly;
            if (properties.Appearance.Options.UseFont) { Font = properties.Appearance.GetFont(); }
            if (!properties.Appearance.ForeColor.IsEmpty) { ForeColor = properties.Appearance.ForeColor; }
            if (!properties.Appearance.BackColor.IsEmpty && properties.Appearance.BackColor.A == 255) { BackColor = properties.Appearance.BackColor; }
            if (properties.BorderStyle == BorderStyles.NoBorder) { base.BorderStyle = System.Windows.Forms.BorderStyle.None; }
            UpdateDisplayText();
        }

        public new bool ReadOnly
        {
            get { return Properties.ReadOnly; }
            set { Properties.ReadOnly = value; }
        }

        /// <summary>Locks the text box itself without touching Properties.ReadOnly.</summary>
        protected void SetTextReadOnly(bool value)
        {
            base.ReadOnly = value;
        }

        private void UpdateToolTip()
        {
            // Without an assigned controller the ToolTip text is never shown. DevExpress editors
            // fall back to the default tool tip controller.
            if (toolTipController == null) { return; }
            string text = superTip != null ? superTip.ToString() : toolTip;
            toolTipController.SetToolTip(this, text);
        }
    }

    public class TextEdit : BaseEdit
    {
        public new RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemTextEdit();
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            var props = (RepositoryItemTextEdit)base.Properties;
            if (props.TextEditStyle != TextEditStyles.Standard) { SetTextReadOnly(true); }
            // A MaxLength of zero gives the 32767 characters a TextBox holds by default. In
            // DevExpress, zero means no limit.
            MaxLength = props.MaxLength > 0 ? props.MaxLength : 32767;
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Multiline = true;
            ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            AcceptsReturn = true;
        }

        public new RepositoryItemMemoEdit Properties { get { return (RepositoryItemMemoEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemMemoEdit();
        }
    }

    /// <summary>Text editor with buttons, shown as small clickable boxes docked inside the text box.</summary>
    public class ButtonEdit : TextEdit
    {
        private readonly List<Label> buttonControls = new List<Label>();

        public new RepositoryItemButtonEdit Properties { get { return (RepositoryItemButtonEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemButtonEdit();
        }

        public void PerformClick(EditorButton button)
        {
            OnButtonClick(button);
        }

        protected virtual void OnButtonClick(EditorButton button)
        {
            Properties.RaiseButtonClick(this, button);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled) { return; }
            foreach (EditorButton button in Properties.Buttons)
            {
                if (button.Visible && button.Shortcut != null && button.Shortcut.IsExist && button.Shortcut.Key == e.KeyData)
                {
                    OnButtonClick(button);
                    e.Handled = true;
                    return;
                }
            }
        }

        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            RebuildButtons();
        }

        private void RebuildButtons()
        {
            foreach (Label control in buttonControls)
            {
                Controls.Remove(control);
                control.Dispose();
            }
            buttonControls.Clear();
            var props = (RepositoryItemButtonEdit)base.Properties;
            foreach (EditorButton button in props.Buttons)
            {
                if (!button.Visible) { continue; }
                EditorButton current = button;
                // A bordered label: it paints reliably inside a text box, where a Button does not under Mono.
                var control = new Label
                {
                    Text = button.DisplayCaption,
                    Image = button.Image,
                    Enabled = button.Enabled && !props.ReadOnly,
                    Width = 22,
                    Dock = button.IsLeft ? DockStyle.Left : DockStyle.Right,
                    Cursor = Cursors.Default,
                    BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle,
                    BackColor = SystemColors.Control,
                    ForeColor = SystemColors.ControlText,
                    TextAlign = ContentAlignment.MiddleCenter,
                    AutoSize = false
                };
                if (!string.IsNullOrEmpty(button.ToolTip)) { new ToolTip().SetToolTip(control, button.ToolTip); }
                // A click on a button focuses the editor first, as on the editor's text.
                control.Click += (s, e) =>
                {
                    if (!Focused && CanFocus) { Focus(); }
                    OnButtonClick(current);
                };
                buttonControls.Add(control);
                Controls.Add(control);
            }
        }
    }

    public class HyperLinkEdit : ButtonEdit
    {
        /// <summary>
        /// Adds nothing to ButtonEdit: the text is neither drawn as a link nor opened when clicked,
        /// while the DevExpress hyperlink editor shows its text as a link and can open it.
        /// </summary>
        public new RepositoryItemHyperLinkEdit Properties { get { return (RepositoryItemHyperLinkEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemHyperLinkEdit();
        }
    }

    /// <summary>Spin editor; Value is a decimal.</summary>
    public class SpinEdit : ButtonEdit
    {
        public new RepositoryItemSpinEdit Properties { get { return (RepositoryItemSpinEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemSpinEdit();
        }

        [Bindable(true)]
        public decimal Value
        {
            get { return EditValue == null ? 0m : Convert.ToDecimal(EditValue, CultureInfo.CurrentCulture); }
            set { EditValue = value; }
        }

        protected override object ParseText(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) { return 0m; }
            return decimal.Parse(text, NumberStyles.Any, CultureInfo.CurrentCulture);
        }

        protected override void OnEditValueChanged()
        {
            base.OnEditValueChanged();
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (!ReadOnly && (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down))
            {
                decimal step = Properties.Increment == 0 ? 1m : Properties.Increment;
                Value += e.KeyCode == Keys.Up ? step : -step;
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        public event EventHandler ValueChanged;
    }

    /// <summary>Editor of a time of day; Time is a DateTime.</summary>
    public class TimeEdit : ButtonEdit
    {
        public new RepositoryItemTimeEdit Properties { get { return (RepositoryItemTimeEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemTimeEdit();
        }

        protected override object ParseText(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) { return null; }
            DateTime parsed = DateTime.Parse(text, CultureInfo.CurrentCulture);
            DateTime day = EditValue is DateTime old ? old.Date : DateTime.Today;
            return day.Add(parsed.TimeOfDay);
        }
    }

    /// <summary>Editor of a duration; the value is a TimeSpan.</summary>
    public class TimeSpanEdit : ButtonEdit
    {
        public new RepositoryItemTimeSpanEdit Properties { get { return (RepositoryItemTimeSpanEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemTimeSpanEdit();
        }

        protected override object ParseText(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) { return TimeSpan.Zero; }
            return TimeSpan.Parse(text, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>Editor with a drop-down window; the default button and Alt+Down or F4 open it.</summary>
    public class PopupBaseEdit : ButtonEdit, IPopupControl
    {
        private Form popupWindow;

        public new RepositoryItemPopupBase Properties { get { return (RepositoryItemPopupBase)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemPopupBase();
        }

        public Form PopupWindow { get { return popupWindow; } }
        public bool IsPopupOpen { get { return popupWindow != null && popupWindow.Visible; } }

        public event EventHandler Popup;

        /// <summary>
        /// Shows the window that CreatePopupForm builds below the editor, while the editor is on screen. The popup
        /// closes when a value is picked, on Escape, when it loses the activation, and when the editor loses the focus,
        /// is hidden or goes, or its form is left (another document activated, the form closed).
        /// </summary>
        public virtual void ShowPopup()
        {
            if (IsPopupOpen || ReadOnly) { return; }
            Form owner = FindForm();
            if (!Visible || owner == null || !owner.Visible) { return; }
            Form form = CreatePopupForm();
            if (form == null) { return; }
            popupWindow = form;
            if (!(form is PopupDateEditForm)) { form.Width = Math.Max(form.Width < 100 ? Width : form.Width, Width); }
            Point location = PointToScreen(new Point(0, Height));
            form.Location = location;
            EventHandler close = (s, e) =>
            {
                var popup = form as DevExpress.XtraEditors.Popup.PopupBaseForm;
                if (form.IsDisposed || form.ContainsFocus || KeepPopupOpen || (popup != null && popup.UnderOtherModal)) { return; }
                if (popup != null) { popup.ClosePopup(); } else { form.Close(); }
            };
            // The focus went elsewhere (another editor, form or program): neither the editor nor the popup holds it.
            var focusWatch = new System.Windows.Forms.Timer { Interval = 200 };
            focusWatch.Tick += (s, e) =>
            {
                if (!ContainsFocus) { close(s, e); }
            };
            EventHandler hidden = (s, e) =>
            {
                if (!Visible || !owner.Visible) { close(s, e); }
            };
            EventHandler otherDocument = (s, e) =>
            {
                if (owner.MdiParent != null && owner.MdiParent.ActiveMdiChild != owner) { close(s, e); }
            };
            FormClosedEventHandler ownerClosed = (s, e) => close(s, e);
            Leave += close;
            VisibleChanged += hidden;
            Disposed += close;
            owner.VisibleChanged += hidden;
            owner.FormClosed += ownerClosed;
            if (owner.MdiParent != null) { owner.MdiParent.MdiChildActivate += otherDocument; }
            form.FormClosed += (s, e) =>
            {
                focusWatch.Dispose();
                Leave -= close;
                VisibleChanged -= hidden;
                Disposed -= close;
                owner.VisibleChanged -= hidden;
                owner.FormClosed -= ownerClosed;
                if (owner.MdiParent != null) { owner.MdiParent.MdiChildActivate -= otherDocument; }
                OnPopupClosed(form);
                popupWindow = null;
            };
            form.Show(owner);
            focusWatch.Start();
            Popup?.Invoke(this, EventArgs.Empty);
            Properties.RaisePopup(this);
        }

        /// <summary>Whether the popup stays open although it lost the focus (something started from it is still running).</summary>
        protected internal virtual bool KeepPopupOpen
        {
            get { return false; }
        }

        /// <summary>The popup window; null when the editor has none.</summary>
        protected virtual Form CreatePopupForm()
        {
            return null;
        }

        /// <summary>Takes the user's choice from the closed popup.</summary>
        protected virtual void OnPopupClosed(Form form)
        {
        }

        protected override void OnButtonClick(EditorButton button)
        {
            if (button != null && button.Enabled && (button.Kind == ButtonPredefines.Combo || button.Kind == ButtonPredefines.Down) && button == Properties.Buttons.FirstOrDefault())
            {
                button.PerformClick();
                ShowPopup();
                return;
            }
            base.OnButtonClick(button);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (Properties.TextEditStyle != TextEditStyles.Standard) { ShowPopup(); }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyData == (Keys.Alt | Keys.Down) || (e.KeyData == Keys.F4 && !Properties.Buttons.Any(b => b.Shortcut != null && b.Shortcut.Key == Keys.F4)))
            {
                ShowPopup();
                e.Handled = true;
                return;
            }
            base.OnKeyDown(e);
        }

        /// <summary>While the popup is open without the focus, its keys (Escape, Enter, arrows) go to it, not to the window's buttons.</summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var popup = popupWindow as DevExpress.XtraEditors.Popup.PopupBaseForm;
            if (IsPopupOpen && popup != null && !popup.ContainsFocus && popup.ProcessOwnerKey(keyData)) { return true; }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>A list popup over value/text pairs.</summary>
        protected Form CreateListPopup(IList<KeyValuePair<object, string>> items)
        {
            return new PopupListBoxForm(this, items, false, null);
        }
    }

    /// <summary>Combo box editor; the value is the picked item (or the typed text).</summary>
    public class ComboBoxEdit : PopupBaseEdit
    {
        public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemComboBox();
        }

        public object SelectedItem
        {
            get { return Properties.Items.Contains(EditValue) ? EditValue : null; }
            set { EditValue = value; }
        }

        public int SelectedIndex
        {
            get { return Properties.Items.IndexOf(EditValue); }
            set { EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null; }
        }

        protected override object ParseText(string text)
        {
            object item = Properties.Items.FirstOrDefault(i => string.Equals(Convert.ToString(i, CultureInfo.CurrentCulture), text, StringComparison.CurrentCulture));
            return item ?? text;
        }

        protected override Form CreatePopupForm()
        {
            return CreateListPopup(Properties.Items.Select(i => new KeyValuePair<object, string>(i, Convert.ToString(i, CultureInfo.CurrentCulture))).ToList());
        }

        protected override void OnPopupClosed(Form form)
        {
            if (form is PopupListBoxForm list && list.Picked) { EditValue = list.SelectedValue; }
        }
    }

    public class FontEdit : ComboBoxEdit
    {
        public new RepositoryItemFontEdit Properties { get { return (RepositoryItemFontEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemFontEdit();
        }
    }

    /// <summary>Combo of value items with descriptions; the value is the item's Value.</summary>
    public class ImageComboBoxEdit : PopupBaseEdit
    {
        public new RepositoryItemImageComboBox Properties { get { return (RepositoryItemImageComboBox)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemImageComboBox();
        }

        public ImageComboBoxItem SelectedItem
        {
            get { return Properties.Items.GetItem(EditValue); }
            set { EditValue = value?.Value; }
        }

        protected override object ParseText(string text)
        {
            ImageComboBoxItem item = Properties.Items.FirstOrDefault(i => string.Equals(i.Description, text, StringComparison.CurrentCulture));
            return item != null ? item.Value : EditValue;
        }

        protected override Form CreatePopupForm()
        {
            return CreateListPopup(Properties.Items.Select(i => new KeyValuePair<object, string>(i.Value, i.Description)).ToList());
        }

        protected override void OnPopupClosed(Form form)
        {
            if (form is PopupListBoxForm list && list.Picked) { EditValue = list.SelectedValue; }
        }
    }

    /// <summary>Picks a row of Properties.DataSource; the value is the row's ValueMember.</summary>
    public class LookUpEditBase : PopupBaseEdit
    {
        public new RepositoryItemLookUpEditBase Properties { get { return (RepositoryItemLookUpEditBase)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemLookUpEditBase();
        }

        protected override object ParseText(string text)
        {
            object row = Properties.GetRows().FirstOrDefault(r => string.Equals(Properties.GetRowDisplayText(r), text, StringComparison.CurrentCulture));
            return row != null ? Properties.GetKeyValue(row) : EditValue;
        }

        protected override Form CreatePopupForm()
        {
            // Each row shows as a single text line in the list. The DevExpress look-up editor
            // shows rows in a drop-down grid with columns.
            return CreateListPopup(Properties.GetRows().Select(r => new KeyValuePair<object, string>(Properties.GetKeyValue(r), Properties.GetRowDisplayText(r))).ToList());
        }

        protected override void OnPopupClosed(Form form)
        {
            if (form is PopupListBoxForm list && list.Picked) { EditValue = list.SelectedValue; }
        }
    }

    public class LookUpEdit : LookUpEditBase
    {
        public new RepositoryItemLookUpEdit Properties { get { return (RepositoryItemLookUpEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemLookUpEdit();
        }
    }

    public class SearchLookUpEdit : LookUpEditBase
    {
        /// <summary>
        /// Opens the same plain list as LookUpEdit, with no search box. DevExpress shows a grid
        /// with a find panel for filtering rows.
        /// </summary>
        public new RepositoryItemSearchLookUpEdit Properties { get { return (RepositoryItemSearchLookUpEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemSearchLookUpEdit();
        }
    }

    /// <summary>Checks several rows of Properties.DataSource; the value is their value members joined by the separator.</summary>
    public class CheckedComboBoxEdit : PopupBaseEdit
    {
        public new RepositoryItemCheckedComboBoxEdit Properties { get { return (RepositoryItemCheckedComboBoxEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemCheckedComboBoxEdit();
        }

        protected override object ParseText(string text)
        {
            return EditValue;
        }

        protected override Form CreatePopupForm()
        {
            var items = Properties.GetRows().Select(r => new KeyValuePair<object, string>(Properties.GetKeyValue(r), Properties.GetRowDisplayText(r))).ToList();
            return new PopupListBoxForm(this, items, true, Properties.ParseValues(EditValue));
        }

        protected override void OnPopupClosed(Form form)
        {
            if (form is PopupListBoxForm list)
            {
                List<object> values = list.CheckedValues;
                EditValue = values.Count == 0 ? null : Properties.JoinValues(values);
            }
        }
    }

    /// <summary>Date editor with a calendar popup; the value is a DateTime.</summary>
    public class DateEdit : PopupBaseEdit
    {
        public new RepositoryItemDateEdit Properties { get { return (RepositoryItemDateEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemDateEdit();
        }

        public DateTime DateTime
        {
            get { return EditValue is DateTime date ? date : DateTime.MinValue; }
            set { EditValue = value; }
        }

        protected override object ParseText(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) { return null; }
            return DateTime.Parse(text, CultureInfo.CurrentCulture);
        }

        protected override Form CreatePopupForm()
        {
            var form = new PopupDateEditForm(this);
            form.Calendar.ShowWeekNumbers = Properties.ShowWeekNumbers;
            if (EditValue is DateTime date && date >= form.Calendar.MinDate && date <= form.Calendar.MaxDate) { form.Calendar.SetDate(date); }
            return form;
        }

        protected override void OnPopupClosed(Form form)
        {
            if (form is PopupDateEditForm dateForm && dateForm.Picked)
            {
                DateTime picked = dateForm.Calendar.SelectionStart.Date;
                EditValue = EditValue is DateTime old ? picked.Add(old.TimeOfDay) : picked;
            }
        }
    }

    /// <summary>Calculator editor; the value is a decimal.</summary>
    public class CalcEdit : PopupBaseEdit
    {
        public new RepositoryItemCalcEdit Properties { get { return (RepositoryItemCalcEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemCalcEdit();
        }

        /// <summary>
        /// No popup exists here, because CreatePopupForm is not overridden and returns null, so the
        /// drop-down button, F4 and Alt+Down open nothing. DevExpress CalcEdit opens a calculator.
        /// </summary>
        protected override object ParseText(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) { return 0m; }
            return decimal.Parse(text, NumberStyles.Any, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>Memo editor that opens its text in a popup; here a plain multi-line text box.</summary>
    public class MemoExEdit : PopupBaseEdit
    {
        public MemoExEdit()
        {
            Multiline = true;
        }
    }

    public class TokenEditToken
    {
        public TokenEditToken()
        {
        }

        public TokenEditToken(string description, object value)
        {
            Description = description;
            Value = value;
        }

        public string Description { get; set; }
        public object Value { get; set; }

        public override string ToString()
        {
            return Description ?? string.Empty;
        }
    }

    public class TokenEditTokenCollection : System.Collections.ObjectModel.Collection<TokenEditToken>
    {
        public TokenEditToken AddToken(string description, object value)
        {
            var token = new TokenEditToken(description, value);
            Add(token);
            return token;
        }
    }

    public class TokenEditTokenAddedEventArgs : EventArgs
    {
        public TokenEditTokenAddedEventArgs(TokenEditToken token)
        {
            Token = token;
        }

        public TokenEditToken Token { get; private set; }
    }

    public delegate void TokenEditTokenAddedEventHandler(object sender, TokenEditTokenAddedEventArgs e);

    public class TokenEditValidateTokenEventArgs : EventArgs
    {
        public TokenEditValidateTokenEventArgs(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
        public bool IsValid { get; set; }
        public object Value { get; set; }
    }

    public delegate void TokenEditValidateTokenEventHandler(object sender, TokenEditValidateTokenEventArgs e);

    /// <summary>
    /// Token editor. With EditValueType List the value is a list of token values, otherwise the
    /// values joined by EditValueSeparatorChar. Typed text is split on the separator; unknown
    /// parts go through ValidateToken.
    /// </summary>
    public class TokenEdit : PopupBaseEdit
    {
        public new RepositoryItemTokenEdit Properties { get { return (RepositoryItemTokenEdit)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemTokenEdit();
        }

        public event TokenEditValidateTokenEventHandler ValidateToken;

        /// <summary>The values currently held.</summary>
        public List<object> SelectedValues
        {
            get
            {
                var result = new List<object>();
                if (EditValue is string text)
                {
                    foreach (string part in text.Split(Properties.EditValueSeparatorChar))
                    {
                        if (part.Trim().Length > 0) { result.Add(part.Trim()); }
                    }
                }
                else if (EditValue is IEnumerable values)
                {
                    foreach (object value in values) { result.Add(value); }
                }
                return result;
            }
        }

        protected override object ParseText(string text)
        {
            var values = new List<object>();
            foreach (string part in (text ?? string.Empty).Split(Properties.EditValueSeparatorChar))
            {
                string description = part.Trim();
                if (description.Length == 0) { continue; }
                TokenEditToken token = Properties.Tokens.FirstOrDefault(t => string.Equals(t.Description, description, StringComparison.CurrentCultureIgnoreCase));
                if (token == null)
                {
                    var args = new TokenEditValidateTokenEventArgs(description);
                    ValidateToken?.Invoke(this, args);
                    Properties.RaiseValidateToken(this, args);
                    if (!args.IsValid) { continue; }
                    token = Properties.Tokens.FirstOrDefault(t => string.Equals(t.Description, description, StringComparison.CurrentCultureIgnoreCase))
                        ?? new TokenEditToken(description, args.Value ?? description);
                }
                values.Add(token.Value);
            }
            return MakeValue(values);
        }

        private object MakeValue(List<object> values)
        {
            if (Properties.EditValueType == TokenEditValueType.List) { return values; }
            return values.Count == 0 ? null : string.Join(Properties.EditValueSeparatorChar.ToString(), values);
        }

        protected override Form CreatePopupForm()
        {
            if (!Properties.ShowDropDown) { return null; }
            List<object> held = SelectedValues;
            var items = Properties.Tokens.Where(t => !held.Contains(t.Value)).Select(t => new KeyValuePair<object, string>(t.Value, t.Description)).ToList();
            return items.Count == 0 ? null : CreateListPopup(items);
        }

        protected override void OnPopupClosed(Form form)
        {
            if (form is PopupListBoxForm list && list.Picked)
            {
                List<object> values = SelectedValues;
                values.Add(list.SelectedValue);
                EditValue = MakeValue(values);
                TokenEditToken token = Properties.Tokens.FirstOrDefault(t => Equals(t.Value, list.SelectedValue));
                if (token != null) { Properties.RaiseTokenAdded(this, token); }
            }
        }

        protected override string EditText
        {
            get
            {
                var texts = new List<string>();
                foreach (object value in SelectedValues)
                {
                    TokenEditToken token = Properties.Tokens.FirstOrDefault(t => Equals(t.Value, value));
                    texts.Add(token != null ? token.Description : Convert.ToString(value, CultureInfo.CurrentCulture));
                }
                return string.Join(Properties.EditValueSeparatorChar.ToString(), texts);
            }
        }

        /// <summary>
        /// Tokens appear as their descriptions joined by the separator in a plain text box.
        /// DevExpress draws each token as a separate box.
        /// </summary>
        public override string DisplayText { get { return EditText; } }

        /// <summary>Parsing tokens raises ValidateToken, so the typed text is always redrawn from the value.</summary>
        protected override bool TextHoldsValue()
        {
            return false;
        }
    }

    /// <summary>Rating editor; shows the rating as a number.</summary>
    public class RatingControl : BaseEdit
    {
        public new RepositoryItemRatingControl Properties { get { return (RepositoryItemRatingControl)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemRatingControl();
        }

        /// <summary>
        /// The rating is typed and shown as a number and clamped to 0..ItemCount. DevExpress draws
        /// ItemCount rating items, such as stars, and the user clicks them.
        /// </summary>
        protected override object ParseText(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) { return null; }
            decimal rating = decimal.Parse(text, NumberStyles.Any, CultureInfo.CurrentCulture);
            rating = Math.Max(0m, Math.Min(Properties.ItemCount, rating));
            if (Properties.FillPrecision == RatingItemFillPrecision.Full) { rating = Math.Round(rating); }
            else if (Properties.FillPrecision == RatingItemFillPrecision.Half) { rating = Math.Round(rating * 2m) / 2m; }
            object old = EditValue;
            return old == null ? (object)rating : Convert.ChangeType(rating, old.GetType(), CultureInfo.CurrentCulture);
        }
    }

    /// <summary>Progress display; shows the value as a percentage text.</summary>
    public class ProgressBarControl : BaseEdit
    {
        public new RepositoryItemProgressBar Properties { get { return (RepositoryItemProgressBar)base.Properties; } }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemProgressBar { ReadOnly = true };
        }

        public override string DisplayText
        {
            get
            {
                if (EditValue == null) { return string.Empty; }
                decimal value = Convert.ToDecimal(EditValue, CultureInfo.CurrentCulture);
                decimal range = Math.Max(1, Properties.Maximum - Properties.Minimum);
                decimal percent = Math.Round((value - Properties.Minimum) * 100m / range);
                string format = string.IsNullOrEmpty(Properties.DisplayFormat.FormatString) ? "{0}%" : Properties.DisplayFormat.FormatString;
                return string.Format(CultureInfo.CurrentCulture, format, percent);
            }
        }
    }

    /// <summary>Picture editor: a picture box whose EditValue is an Image or the image's bytes.</summary>
    public class PictureEdit : PictureBox
    {
        private object editValue;

        /// <summary>
        /// Derives from PictureBox, not from BaseEdit as DevExpress PictureEdit does. It therefore
        /// has no ReadOnly, no tool tip members and no context menu for loading or saving images.
        /// </summary>
        public PictureEdit()
        {
            Properties = new RepositoryItemPictureEdit();
            Properties.PropertiesChanged += (s, e) => ApplyProperties();
        }

        public RepositoryItemPictureEdit Properties { get; private set; }

        [Bindable(true)]
        public object EditValue
        {
            get { return editValue; }
            set
            {
                editValue = value;
                Image = ToImage(value);
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler EditValueChanged;

        private void ApplyProperties()
        {
            if (!Properties.Appearance.BackColor.IsEmpty) { BackColor = Properties.Appearance.BackColor; }
            BorderStyle = Properties.BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            switch (Properties.SizeMode)
            {
                case PictureSizeMode.Zoom:
                // Squeeze is mapped to Zoom, which also enlarges a small image to fill the box.
                // DevExpress Squeeze shows an image that fits at its own size and only shrinks
                // larger ones.
                case PictureSizeMode.Squeeze: SizeMode = PictureBoxSizeMode.Zoom; break;
                case PictureSizeMode.Stretch: SizeMode = PictureBoxSizeMode.StretchImage; break;
                default: SizeMode = PictureBoxSizeMode.Normal; break;
            }
        }

        private static Image ToImage(object value)
        {
            if (value is Image image) { return image; }
            if (value is byte[] bytes && bytes.Length > 0)
            {
                try { return Image.FromStream(new System.IO.MemoryStream(bytes)); }
                catch (ArgumentException) { return null; }
            }
            return null;
        }
    }

    /// <summary>Label whose Appearance sets its font, colours and alignment.</summary>
    public class LabelControl : Label
    {
        private LabelAutoSizeMode autoSizeMode = LabelAutoSizeMode.Default;

        public LabelControl()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => ApplyAppearance();
            AutoSize = true;
        }

        public AppearanceObject Appearance { get; private set; }
        /// <summary>
        /// Stored only: Text is drawn as typed, tags included. DevExpress formats the text by its
        /// tags when this is true. HyperlinkClick fires on a click anywhere on the label, for the
        /// first href found in Text.
        /// </summary>
        public bool AllowHtmlString { get; set; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set
            {
                autoSizeMode = value;
                // Any mode other than None turns on Label.AutoSize, which grows the width to fit
                // one line. DevExpress Vertical mode keeps the width, wraps the text and grows
                // only the height.
                AutoSize = value != LabelAutoSizeMode.None;
            }
        }

        public new BorderStyles BorderStyle
        {
            get { return base.BorderStyle == System.Windows.Forms.BorderStyle.None ? BorderStyles.NoBorder : BorderStyles.Simple; }
            set { base.BorderStyle = value == BorderStyles.NoBorder || value == BorderStyles.Default ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }

        public event HyperlinkClickEventHandler HyperlinkClick;

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (HyperlinkClick == null) { return; }
            string link = FindLink(Text);
            if (link != null) { HyperlinkClick(this, new HyperlinkClickEventArgs { Link = link, Text = Text }); }
        }

        private static string FindLink(string text)
        {
            if (string.IsNullOrEmpty(text)) { return null; }
            int start = text.IndexOf("<href=", StringComparison.OrdinalIgnoreCase);
            if (start < 0) { return null; }
            start += 6;
            int end = text.IndexOf('>', start);
            return end < 0 ? null : text.Substring(start, end - start).Trim('"', '\'', ' ');
        }

        private void ApplyAppearance()
        {
            if (Appearance.Options.UseFont) { Font = Appearance.GetFont(); }
            if (!Appearance.ForeColor.IsEmpty) { ForeColor = Appearance.ForeColor; }
            if (!Appearance.BackColor.IsEmpty) { BackColor = Appearance.BackColor; }
            ContentAlignment align;
            switch (Appearance.TextOptions.HAlignment)
            {
                case HorzAlignment.Far: align = ContentAlignment.MiddleRight; break;
                case HorzAlignment.Center: align = ContentAlignment.MiddleCenter; break;
                default: align = ContentAlignment.MiddleLeft; break;
            }
            TextAlign = align;
        }
    }

    public class SimpleButton : Button
    {
    }

    /// <summary>A button that stays pressed: a check box drawn as a button.</summary>
    public class CheckButton : CheckBox
    {
        public CheckButton()
        {
            Appearance = System.Windows.Forms.Appearance.Button;
            TextAlign = ContentAlignment.MiddleCenter;
        }
    }

    public class PanelControl : Panel
    {
    }

    public class GroupControl : GroupBox
    {
    }

    public class SplitContainerControl : SplitContainer
    {
    }

    public class SplitterControl : Splitter
    {
    }

    public class XtraForm : Form
    {
    }

    public class XtraUserControl : UserControl
    {
    }

    /// <summary>Check list whose items come from DataSource (shown by DisplayMember) or from Items.</summary>
    public class CheckedListBoxControl : CheckedListBox
    {
        public CheckedListBoxControl()
        {
            // Its own binding context fills the items as soon as DataSource is set, before the
            // control is on a form, so items can be checked by index at once.
            BindingContext = new BindingContext();
            CheckOnClick = true;
            base.ItemCheck += (s, e) => ItemCheck?.Invoke(this, new Controls.ItemCheckEventArgs(e.Index, e.NewValue));
        }

        /// <summary>The item object (data source row) at the index.</summary>
        public object GetItemValue(int index)
        {
            // Returns the item itself, such as the data source row. DevExpress returns the item's
            // value, taken from the ValueMember field when one is set.
            if (index < 0 || index >= Items.Count) { return null; }
            return Items[index];
        }

        public new event Controls.ItemCheckEventHandler ItemCheck;
    }

    /// <summary>Message boxes; they hand on to System.Windows.Forms.MessageBox.</summary>
    public static class XtraMessageBox
    {
        /// <summary>
        /// Stored only: MessageBox wraps the text its own way. In DevExpress this turns on smarter
        /// wrapping of long message text.
        /// </summary>
        public static bool SmartTextWrap { get; set; }

        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static DialogResult Show(string text, DefaultBoolean allowHtmlText)
        {
            // With DefaultBoolean.True the tags are removed and the rest is shown as plain text,
            // where DevExpress formats the text by them. Any other value shows the text with its
            // tags as typed.
            return MessageBox.Show(allowHtmlText == DefaultBoolean.True ? StripHtml(text) : text);
        }

        public static DialogResult Show(string text, string caption)
        {
            return MessageBox.Show(text, caption);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, caption, buttons);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        private static string StripHtml(string text)
        {
            return text == null ? null : System.Text.RegularExpressions.Regex.Replace(text, "<[^>]+>", string.Empty);
        }
    }

    public class XtraInputBoxArgs
    {
        public string Caption { get; set; }
        public string Prompt { get; set; }
        public object DefaultResponse { get; set; }
        public BaseEdit Editor { get; set; }
    }

    /// <summary>Asks for one value in a small dialog with OK and Cancel; returns null when cancelled.</summary>
    public static class XtraInputBox
    {
        public static object Show(XtraInputBoxArgs args)
        {
            BaseEdit editor = args.Editor ?? new TextEdit();
            editor.EditValue = args.DefaultResponse;
            using (var form = new XtraForm())
            {
                form.Text = args.Caption ?? string.Empty;
                form.StartPosition = FormStartPosition.CenterParent;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ClientSize = new Size(400, editor is MemoEdit ? 220 : 110);
                var prompt = new Label { Text = args.Prompt ?? string.Empty, Dock = DockStyle.Top, Height = 24 };
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                editor.Dock = DockStyle.Fill;
                form.Controls.Add(editor);
                form.Controls.Add(prompt);
                form.Controls.Add(buttons);
                form.AcceptButton = editor is MemoEdit ? null : ok;
                form.CancelButton = cancel;
                return form.ShowDialog() == DialogResult.OK ? editor.EditValue : null;
            }
        }
    }

    /// <summary>Folder dialog; hands on to FolderBrowserDialog.</summary>
    public class XtraFolderBrowserDialog : Component
    {
        public string SelectedPath { get; set; } = string.Empty;
        public string Title { get; set; }
        public string Description { get; set; }

        public DialogResult ShowDialog()
        {
            return ShowDialog(null);
        }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                // FolderBrowserDialog has no window title, so Title is used only as the
                // description text when Description is null. DevExpress shows Title as the
                // dialog's caption.
                dialog.Description = Description ?? Title ?? string.Empty;
                dialog.SelectedPath = SelectedPath ?? string.Empty;
                DialogResult result = owner == null ? dialog.ShowDialog() : dialog.ShowDialog(owner);
                if (result == DialogResult.OK) { SelectedPath = dialog.SelectedPath; }
                return result;
            }
        }
    }

    /// <summary>Save dialog; hands on to SaveFileDialog.</summary>
    public class XtraSaveFileDialog : Component
    {
        public string FileName { get; set; } = string.Empty;
        public string Filter { get; set; } = string.Empty;

        public DialogResult ShowDialog()
        {
            using (var dialog = new SaveFileDialog())
            {
                dialog.FileName = FileName ?? string.Empty;
                dialog.Filter = Filter ?? string.Empty;
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK) { FileName = dialog.FileName; }
                return result;
            }
        }
    }

    /// <summary>Open dialog; hands on to OpenFileDialog.</summary>
    public class XtraOpenFileDialog : Component
    {
        public string FileName { get; set; } = string.Empty;
        public string Filter { get; set; } = string.Empty;

        public DialogResult ShowDialog()
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.FileName = FileName ?? string.Empty;
                dialog.Filter = Filter ?? string.Empty;
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK) { FileName = dialog.FileName; }
                return result;
            }
        }
    }

    /// <summary>Format condition preset used by grid icon-set format rules.</summary>
    public class FormatConditionIconSet
    {
        public string Name { get; set; }
    }

    public class FormatConditionIconSetPositiveNegativeArrows : FormatConditionIconSet
    {
        public FormatConditionIconSetPositiveNegativeArrows()
        {
            Name = "PositiveNegativeArrows";
        }
    }
}
