// Stand-in for DevExpress.Utils (appearance, formats, tooltips, image lists, shortcuts): only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }

    public enum HorzAlignment { Default, Near, Center, Far }

    public enum VertAlignment { Default, Top, Center, Bottom }

    public enum WordWrap { Default, Wrap, NoWrap }

    public enum FormatType { None, Numeric, DateTime, Custom }

    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }

    public enum GroupElementLocation { Default, BeforeText, AfterText }

    public enum Locations { Default, Top, Bottom, Left, Right }

    public enum GroupStyle { Default, Light, Inherited, Title, Card }

    public enum ToolTipIconType { None, Application, Asterisk, Error, Exclamation, Hand, Information, Question, Warning, WindLogo }

    public enum ToolTipAnchor { Default, Object, Cursor }

    /// <summary>Point in float coordinates, as used by report layouts.</summary>
    public struct PointFloat
    {
        public PointFloat(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }
        public float Y { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}, {1}", X, Y);
        }
    }

    /// <summary>Keeps the format string and type that a column or editor displays its value with.</summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = string.Empty;

        /// <summary>
        /// FormatType is never read here, so a FormatString applies even with FormatType.None,
        /// unlike DevExpress, where None shows the value unformatted; a string holding "{" goes
        /// through string.Format, so "{0:N2}" on 1234.5 gives "1,234.50" in an English culture.
        /// </summary>
        public string GetDisplayText(object value)
        {
            if (value == null) { return string.Empty; }
            if (string.IsNullOrEmpty(FormatString)) { return Convert.ToString(value, CultureInfo.CurrentCulture); }
            try
            {
                if (FormatString.Contains("{")) { return string.Format(CultureInfo.CurrentCulture, FormatString, value); }
                if (value is IFormattable f) { return f.ToString(FormatString, CultureInfo.CurrentCulture); }
            }
            catch (FormatException) { }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }

    /// <summary>Text layout options of an appearance.</summary>
    public class TextOptions
    {
        private HorzAlignment hAlignment;
        private VertAlignment vAlignment;
        private WordWrap wordWrap;

        internal event EventHandler Changed;

        public HorzAlignment HAlignment { get { return hAlignment; } set { hAlignment = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public VertAlignment VAlignment { get { return vAlignment; } set { vAlignment = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public WordWrap WordWrap { get { return wordWrap; } set { wordWrap = value; Changed?.Invoke(this, EventArgs.Empty); } }
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseTextOptions { get; set; }
    }

    /// <summary>Font, colours and text options of a visual element. Owners listen to Changed to apply them.</summary>
    public class AppearanceObject
    {
        private Font font;
        private Color foreColor = Color.Empty;
        private Color backColor = Color.Empty;
        private Color borderColor = Color.Empty;
        private int fontSizeDelta;
        private FontStyle fontStyleDelta;

        public AppearanceObject()
        {
            TextOptions = new TextOptions();
            TextOptions.Changed += (s, e) => OnChanged();
            Options = new AppearanceOptions();
        }

        public event EventHandler Changed;

        public Font Font
        {
            get { return font ?? Control.DefaultFont; }
            set { font = value; Options.UseFont = value != null; OnChanged(); }
        }
        public Color ForeColor { get { return foreColor; } set { foreColor = value; Options.UseForeColor = true; OnChanged(); } }
        public Color BackColor { get { return backColor; } set { backColor = value; Options.UseBackColor = true; OnChanged(); } }
        public Color BorderColor { get { return borderColor; } set { borderColor = value; Options.UseBorderColor = true; OnChanged(); } }
        public int FontSizeDelta { get { return fontSizeDelta; } set { fontSizeDelta = value; OnChanged(); } }
        public FontStyle FontStyleDelta { get { return fontStyleDelta; } set { fontStyleDelta = value; OnChanged(); } }
        public TextOptions TextOptions { get; private set; }
        public AppearanceOptions Options { get; private set; }

        /// <summary>The font with the size and style deltas applied.</summary>
        public Font GetFont()
        {
            Font baseFont = Font;
            if (fontSizeDelta == 0 && fontStyleDelta == FontStyle.Regular) { return baseFont; }
            float size = Math.Max(1f, baseFont.Size + fontSizeDelta);
            return new Font(baseFont.FontFamily, size, baseFont.Style | fontStyleDelta);
        }

        public void FillRectangle(Drawing.GraphicsCache cache, Rectangle bounds)
        {
            if (cache == null || backColor.IsEmpty) { return; }
            using (var brush = new SolidBrush(backColor))
            {
                cache.FillRectangle(brush, bounds);
            }
        }

        protected virtual void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A keyboard shortcut made of one key combination.</summary>
    public class KeyShortcut
    {
        public static readonly KeyShortcut Empty = new KeyShortcut(Keys.None);

        public KeyShortcut(Keys key)
        {
            Key = key;
        }

        public Keys Key { get; private set; }
        public bool IsExist { get { return Key != Keys.None; } }

        /// <summary>
        /// This gives the enum's own text, so Control plus S prints as "S, Control", while
        /// DevExpress writes a shortcut as "Ctrl+S".
        /// </summary>
        public override string ToString()
        {
            return Key == Keys.None ? string.Empty : Key.ToString();
        }
    }

    /// <summary>A list of images, optionally keyed by name, as used by combo boxes and HTML text.</summary>
    public class ImageCollection : Component
    {
        private readonly List<Image> images = new List<Image>();
        private readonly List<string> keys = new List<string>();

        public Size ImageSize { get; set; } = new Size(16, 16);

        public void AddImage(Image image)
        {
            AddImage(image, string.Empty);
        }

        public void AddImage(Image image, string key)
        {
            images.Add(image);
            keys.Add(key ?? string.Empty);
        }
    }

    public abstract class BaseToolTipItem
    {
    }

    public class ToolTipItem : BaseToolTipItem
    {
        public string Text { get; set; }
        public DefaultBoolean AllowHtmlText { get; set; } = DefaultBoolean.Default;
    }

    public class ToolTipTitleItem : ToolTipItem
    {
    }

    public class ToolTipItemCollection : List<BaseToolTipItem>
    {
        public ToolTipTitleItem AddTitle(string title)
        {
            var item = new ToolTipTitleItem { Text = title };
            Add(item);
            return item;
        }
    }

    /// <summary>A tooltip made of several text items; its text is the items' texts joined by lines.</summary>
    public class SuperToolTip
    {
        public SuperToolTip()
        {
            Items = new ToolTipItemCollection();
        }

        public ToolTipItemCollection Items { get; private set; }
        public DefaultBoolean AllowHtmlText { get; set; } = DefaultBoolean.Default;

        public override string ToString()
        {
            var lines = new List<string>();
            foreach (BaseToolTipItem item in Items)
            {
                if (item is ToolTipItem text && !string.IsNullOrEmpty(text.Text))
                {
                    // HTML text is drawn, not printed: the plain tooltip shows it without its tags.
                    bool html = text.AllowHtmlText == DefaultBoolean.True || (text.AllowHtmlText == DefaultBoolean.Default && AllowHtmlText == DefaultBoolean.True);
                    lines.Add(html ? System.Text.RegularExpressions.Regex.Replace(text.Text, "</?(b|i|u|s|color|size|backcolor|href)(=[^>]*)?>", string.Empty) : text.Text);
                }
            }
            return string.Join(Environment.NewLine, lines);
        }
    }

    public class ToolTipControllerShowEventArgs : EventArgs
    {
        public string ToolTip { get; set; }
        public string Title { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public Control SelectedControl { get; set; }
        public object SelectedObject { get; set; }
        public ToolTipIconType IconType { get; set; }
    }

    public delegate void ToolTipControllerBeforeShowEventHandler(object sender, ToolTipControllerShowEventArgs e);

    public class ToolTipControllerCalcSizeEventArgs : EventArgs
    {
        public Size Size { get; set; }
        public Point Position { get; set; }
        public ToolTipControllerShowEventArgs ShowInfo { get; set; }
    }

    public delegate void ToolTipControllerCalcSizeEventHandler(object sender, ToolTipControllerCalcSizeEventArgs e);

    /// <summary>Shows tooltips for controls through a System.Windows.Forms.ToolTip; BeforeShow may change the text.</summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip toolTip = new ToolTip { ShowAlways = true };

        public ToolTipController()
        {
            toolTip.Popup += ToolTip_Popup;
        }

        public ToolTipController(IContainer container) : this()
        {
            container?.Add(this);
        }

        /// <summary>
        /// These options are kept but never used in this stub; in DevExpress they change how the
        /// tooltip window is drawn, with a shadow, rounded corners and a beak.
        /// </summary>
        public bool ShowShadow { get; set; }
        public bool Rounded { get; set; }
        public int RoundRadius { get; set; }
        public bool ShowBeak { get; set; }
        public DefaultBoolean CloseOnClick { get; set; }

        public event ToolTipControllerBeforeShowEventHandler BeforeShow;
        public event ToolTipControllerCalcSizeEventHandler CalcSize;

        /// <summary>Registers a control; its tooltip text is asked from BeforeShow each time it is shown.</summary>
        public void SetToolTip(Control control, string text)
        {
            if (control == null) { return; }
            toolTip.SetToolTip(control, string.IsNullOrEmpty(text) ? " " : text);
        }

        private bool updating;

        private void ToolTip_Popup(object sender, PopupEventArgs e)
        {
            if (updating || BeforeShow == null) { return; }
            var args = new ToolTipControllerShowEventArgs { SelectedControl = e.AssociatedControl, ToolTip = toolTip.GetToolTip(e.AssociatedControl) };
            BeforeShow(this, args);
            CalcSize?.Invoke(this, new ToolTipControllerCalcSizeEventArgs { Size = e.ToolTipSize, ShowInfo = args });
            // Only the text comes back from BeforeShow: Title and IconType are ignored and a Size
            // changed in CalcSize is not applied, unlike DevExpress, which shows the title and
            // icon and sizes the tip from CalcSize.
            string text = args.SuperTip != null ? args.SuperTip.ToString() : args.ToolTip;
            if (e.AssociatedControl != null && text != toolTip.GetToolTip(e.AssociatedControl))
            {
                updating = true;
                toolTip.SetToolTip(e.AssociatedControl, string.IsNullOrEmpty(text) ? " " : text);
                updating = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { toolTip.Dispose(); }
            base.Dispose(disposing);
        }
    }

    public class HyperlinkClickEventArgs : EventArgs
    {
        public string Link { get; set; }
        public string Text { get; set; }
        public MouseEventArgs MouseArgs { get; set; }
    }

    public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>Wraps a Graphics for the custom-draw events.</summary>
    public class GraphicsCache : IDisposable
    {
        public GraphicsCache(Graphics graphics)
        {
            Graphics = graphics;
        }

        public GraphicsCache(PaintEventArgs e) : this(e?.Graphics)
        {
        }

        public Graphics Graphics { get; private set; }

        public void FillRectangle(Brush brush, Rectangle rect)
        {
            Graphics?.FillRectangle(brush, rect);
        }

        public void FillRectangle(Color color, Rectangle rect)
        {
            using (var brush = new SolidBrush(color)) { FillRectangle(brush, rect); }
        }

        public void DrawString(string text, Font font, Brush brush, float x, float y)
        {
            Graphics?.DrawString(text, font, brush, x, y);
        }

        /// <summary>
        /// This releases nothing, unlike DevExpress, whose GraphicsCache frees the pens, brushes
        /// and fonts it has cached.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

namespace DevExpress.Utils.Win
{
    /// <summary>An editor that can show a popup window.</summary>
    public interface IPopupControl
    {
        Form PopupWindow { get; }
    }
}

namespace DevExpress.Utils.Menu
{
    /// <summary>Popup menu of editors; only imported by NorneVio files, so it carries nothing.</summary>
    public class DXPopupMenu
    {
    }
}

namespace DevExpress.Utils.Paint
{
    public class XPaint
    {
    }
}

namespace DevExpress.Utils.Controls
{
    public interface IXtraResizableControl
    {
    }
}
