// Stand-in for DevExpress.XtraEditors.Repository (RepositoryItem* settings objects of the editors): only what NorneVio calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors.Repository
{
    public enum CalendarView { Default, Classic, Vista, TouchUI }

    /// <summary>Settings of an editor. A control holds one as Properties; a grid column holds one as ColumnEdit.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        private bool readOnly;

        public RepositoryItem()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => OnPropertiesChanged();
            DisplayFormat = new FormatInfo();
            EditFormat = new FormatInfo();
            AllowFocused = true;
            AutoHeight = true;
        }

        public object Tag { get; set; }
        /// <summary>
        /// In this stub only ReadOnly, TextEditStyle, changes to Appearance or Buttons, and EndInit
        /// raise PropertiesChanged. Other settings, such as NullText or DisplayFormat, change
        /// without raising it, whereas DevExpress raises it for most of its settings.
        /// </summary>
        public bool ReadOnly { get { return readOnly; } set { readOnly = value; OnPropertiesChanged(); } }
        public bool AllowFocused { get; set; }
        public bool AutoHeight { get; set; }
        public bool AllowMouseWheel { get; set; } = true;
        public string NullText { get; set; } = string.Empty;
        public AppearanceObject Appearance { get; private set; }
        public FormatInfo DisplayFormat { get; private set; }
        public FormatInfo EditFormat { get; private set; }
        public DefaultBoolean AllowHtmlDraw { get; set; }
        public object HtmlImages { get; set; }
        public BorderStyles BorderStyle { get; set; }

        /// <summary>The editor control these settings belong to, if any.</summary>
        public BaseEdit OwnerEdit { get; internal set; }

        public event CustomDisplayTextEventHandler CustomDisplayText;
        public event EventHandler EditValueChanged;

        /// <summary>Raised when a setting that changes the look of the owner changes.</summary>
        public event EventHandler PropertiesChanged;

        /// <summary>The text shown for a value: formatted, then passed through CustomDisplayText.</summary>
        public virtual string GetDisplayText(object editValue)
        {
            string text = editValue == null || editValue is DBNull ? NullText : FormatValue(editValue);
            if (CustomDisplayText != null)
            {
                var args = new CustomDisplayTextEventArgs(editValue, text);
                CustomDisplayText(this, args);
                text = args.DisplayText;
            }
            // HTML drawing shows images inline; the plain text of the shell leaves the image tags out.
            if (AllowHtmlDraw == DefaultBoolean.True && text != null && text.Contains("<image="))
            {
                text = System.Text.RegularExpressions.Regex.Replace(text, "<image=[^>]*>", string.Empty).Trim();
            }
            return text ?? string.Empty;
        }

        protected virtual string FormatValue(object editValue)
        {
            return DisplayFormat.GetDisplayText(editValue);
        }

        /// <summary>
        /// BeginInit does nothing in this stub, so settings changed before EndInit raise
        /// PropertiesChanged at once, and EndInit then raises it once more. DevExpress holds those
        /// notifications until EndInit.
        /// </summary>
        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
            OnPropertiesChanged();
        }

        internal void RaiseEditValueChanged(object sender)
        {
            EditValueChanged?.Invoke(sender, EventArgs.Empty);
        }

        protected void OnPropertiesChanged()
        {
            PropertiesChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private TextEditStyles textEditStyle;

        public RepositoryItemTextEdit()
        {
            Mask = new MaskProperties();
        }

        public MaskProperties Mask { get; private set; }
        public string EditMask { get { return Mask.EditMask; } set { Mask.EditMask = value ?? string.Empty; } }
        public string NullValuePrompt { get; set; }
        public DefaultBoolean AllowNullInput { get; set; }
        public int MaxLength { get; set; }
        public TextEditStyles TextEditStyle { get { return textEditStyle; } set { textEditStyle = value; OnPropertiesChanged(); } }

        protected override string FormatValue(object editValue)
        {
            if (Mask.UseMaskAsDisplayFormat && !string.IsNullOrEmpty(Mask.EditMask) && editValue is IFormattable formattable)
            {
                try { return formattable.ToString(Mask.EditMask, CultureInfo.CurrentCulture); }
                catch (FormatException) { }
            }
            return base.FormatValue(editValue);
        }
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        public bool WordWrap { get; set; } = true;
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public RepositoryItemButtonEdit()
        {
            Buttons = new EditorButtonCollection();
            Buttons.Add(new EditorButton(DefaultButtonKind));
            Buttons.CollectionChanged += (s, e) => OnPropertiesChanged();
        }

        protected virtual ButtonPredefines DefaultButtonKind { get { return ButtonPredefines.Ellipsis; } }

        public EditorButtonCollection Buttons { get; private set; }

        public event ButtonPressedEventHandler ButtonClick;

        /// <summary>Raises the button's own Click and then ButtonClick.</summary>
        public virtual void RaiseButtonClick(object sender, EditorButton button)
        {
            if (button == null || !button.Enabled) { return; }
            button.PerformClick();
            ButtonClick?.Invoke(sender, new ButtonPressedEventArgs(button));
        }
    }

    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
    {
        public bool SingleClick { get; set; }
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        protected override ButtonPredefines DefaultButtonKind { get { return ButtonPredefines.Combo; } }

        public decimal Increment { get; set; } = 1m;
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
        protected override ButtonPredefines DefaultButtonKind { get { return ButtonPredefines.Combo; } }
    }

    public class RepositoryItemTimeSpanEdit : RepositoryItemButtonEdit
    {
        protected override ButtonPredefines DefaultButtonKind { get { return ButtonPredefines.Combo; } }

        protected override string FormatValue(object editValue)
        {
            if (editValue is TimeSpan span && !string.IsNullOrEmpty(DisplayFormat.FormatString) && !DisplayFormat.FormatString.Contains("{"))
            {
                try { return span.ToString(DisplayFormat.FormatString, CultureInfo.CurrentCulture); }
                catch (FormatException) { }
            }
            return base.FormatValue(editValue);
        }
    }

    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        protected override ButtonPredefines DefaultButtonKind { get { return ButtonPredefines.Combo; } }

        public event EventHandler Popup;

        internal void RaisePopup(object sender)
        {
            Popup?.Invoke(sender, EventArgs.Empty);
        }
    }

    public class RepositoryItemComboBox : RepositoryItemPopupBase
    {
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
    }

    public class RepositoryItemFontEdit : RepositoryItemComboBox
    {
        public RepositoryItemFontEdit()
        {
            foreach (FontFamily family in FontFamily.Families) { Items.Add(family.Name); }
        }
    }

    public class RepositoryItemImageComboBox : RepositoryItemPopupBase
    {
        public ImageComboBoxItemCollection Items { get; } = new ImageComboBoxItemCollection();
        public ImageCollection SmallImages { get; set; }
        public ImageCollection LargeImages { get; set; }

        protected override string FormatValue(object editValue)
        {
            ImageComboBoxItem item = Items.GetItem(editValue);
            return item != null ? item.Description : base.FormatValue(editValue);
        }
    }

    public class RepositoryItemImageEdit : RepositoryItemPopupBase
    {
    }

    public class RepositoryItemCalcEdit : RepositoryItemPopupBase
    {
    }

    public class RepositoryItemDateEdit : RepositoryItemPopupBase
    {
        public CalendarView CalendarView { get; set; }
        public DefaultBoolean VistaDisplayMode { get; set; }
        public DefaultBoolean VistaEditTime { get; set; }
        public bool ShowWeekNumbers { get; set; }
        public DateTime MinValue { get; set; } = DateTime.MinValue;

        protected override string FormatValue(object editValue)
        {
            if (editValue is DateTime date && string.IsNullOrEmpty(DisplayFormat.FormatString))
            {
                string mask = EditMask;
                return date.ToString(string.IsNullOrEmpty(mask) ? "d" : mask, CultureInfo.CurrentCulture);
            }
            return base.FormatValue(editValue);
        }
    }

    /// <summary>Settings shared by editors that pick a row of a data source by its value member.</summary>
    public class RepositoryItemLookUpEditBase : RepositoryItemPopupBase
    {
        public object DataSource { get; set; }
        public string ValueMember { get; set; } = string.Empty;
        public string DisplayMember { get; set; } = string.Empty;

        /// <summary>Rows of the data source.</summary>
        public IList<object> GetRows()
        {
            var rows = new List<object>();
            object source = DataSource is IListSource listSource ? listSource.GetList() : DataSource;
            if (source is IEnumerable enumerable && !(source is string))
            {
                foreach (object row in enumerable) { rows.Add(row); }
            }
            return rows;
        }

        public object GetRowValue(object row, string member)
        {
            if (row == null || string.IsNullOrEmpty(member)) { return row; }
            PropertyDescriptor property = TypeDescriptor.GetProperties(row).Find(member, true);
            return property == null ? row : property.GetValue(row);
        }

        public object GetKeyValue(object row)
        {
            return GetRowValue(row, ValueMember);
        }

        public string GetRowDisplayText(object row)
        {
            return Convert.ToString(GetRowValue(row, DisplayMember), CultureInfo.CurrentCulture);
        }

        /// <summary>The row whose value member equals the key, or null.</summary>
        public object GetRowByKeyValue(object keyValue)
        {
            return GetRows().FirstOrDefault(row => Equals(GetKeyValue(row), keyValue));
        }

        public object GetDisplayValueByKeyValue(object keyValue)
        {
            object row = GetRowByKeyValue(keyValue);
            return row == null ? null : GetRowValue(row, DisplayMember);
        }

        protected override string FormatValue(object editValue)
        {
            object row = GetRowByKeyValue(editValue);
            return row != null ? GetRowDisplayText(row) : base.FormatValue(editValue);
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemLookUpEditBase
    {
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();
        public bool ShowHeader { get; set; } = true;
    }

    public class RepositoryItemSearchLookUpEdit : RepositoryItemLookUpEditBase
    {
        public PopupFilterMode PopupFilterMode { get; set; }
        public DevExpress.XtraGrid.Views.Grid.GridView PopupView { get; } = new DevExpress.XtraGrid.Views.Grid.GridView();
    }

    /// <summary>Checked combo: the edit value is the checked value members joined by the separator.</summary>
    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemLookUpEditBase
    {
        public char SeparatorChar { get; set; } = ',';

        public List<object> ParseValues(object editValue)
        {
            var result = new List<object>();
            if (editValue == null) { return result; }
            if (editValue is string text)
            {
                foreach (string part in text.Split(SeparatorChar))
                {
                    string trimmed = part.Trim();
                    if (trimmed.Length == 0) { continue; }
                    object row = GetRows().FirstOrDefault(r => string.Equals(Convert.ToString(GetKeyValue(r), CultureInfo.InvariantCulture), trimmed, StringComparison.OrdinalIgnoreCase));
                    result.Add(row == null ? trimmed : GetKeyValue(row));
                }
                return result;
            }
            if (editValue is IEnumerable values)
            {
                foreach (object value in values) { result.Add(value); }
                return result;
            }
            result.Add(editValue);
            return result;
        }

        public string JoinValues(IEnumerable<object> values)
        {
            return string.Join(SeparatorChar + " ", values.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)));
        }

        protected override string FormatValue(object editValue)
        {
            var texts = new List<string>();
            foreach (object value in ParseValues(editValue))
            {
                object row = GetRowByKeyValue(value);
                texts.Add(row == null ? Convert.ToString(value, CultureInfo.CurrentCulture) : GetRowDisplayText(row));
            }
            return string.Join(SeparatorChar + " ", texts);
        }
    }

    public class RepositoryItemTokenEdit : RepositoryItemPopupBase
    {
        public TokenEditTokenCollection Tokens { get; } = new TokenEditTokenCollection();
        public bool ShowDropDown { get; set; } = true;
        public TokenEditDropDownShowMode DropDownShowMode { get; set; }
        public TokenEditValueType EditValueType { get; set; }
        public TokenEditMode EditMode { get; set; }
        public char EditValueSeparatorChar { get; set; } = ',';

        public event TokenEditTokenAddedEventHandler TokenAdded;
        public event TokenEditValidateTokenEventHandler ValidateToken;

        internal void RaiseTokenAdded(object sender, TokenEditToken token)
        {
            TokenAdded?.Invoke(sender, new TokenEditTokenAddedEventArgs(token));
        }

        internal void RaiseValidateToken(object sender, TokenEditValidateTokenEventArgs e)
        {
            ValidateToken?.Invoke(sender, e);
        }

        protected override string FormatValue(object editValue)
        {
            if (editValue is IEnumerable values && !(editValue is string))
            {
                var texts = new List<string>();
                foreach (object value in values)
                {
                    TokenEditToken token = Tokens.FirstOrDefault(t => Equals(t.Value, value));
                    texts.Add(token != null ? token.Description : Convert.ToString(value, CultureInfo.CurrentCulture));
                }
                return string.Join(EditValueSeparatorChar + " ", texts);
            }
            return base.FormatValue(editValue);
        }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public PictureSizeMode SizeMode { get; set; }
        public bool ShowMenu { get; set; } = true;
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        public int Minimum { get; set; }
        public int Maximum { get; set; } = 100;
        public bool ShowTitle { get; set; }
    }

    public class RepositoryItemRatingControl : RepositoryItem
    {
        public RatingItemFillPrecision FillPrecision { get; set; }
        public int ItemCount { get; set; } = 5;
    }
}
