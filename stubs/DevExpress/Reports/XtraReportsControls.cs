// Stand-in for DevExpress.XtraReports.UI report controls, bands, bindings and formatting rules: only what NorneVio calls.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI
{
    /// <summary>Collection whose items learn their owner when added; AddRange is what the designer code calls.</summary>
    public class OwnedCollection<T> : Collection<T>
    {
        private readonly Action<T> attach;

        public OwnedCollection()
            : this(null)
        {
        }

        public OwnedCollection(Action<T> attach)
        {
            this.attach = attach;
        }

        public void AddRange(T[] items)
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            attach?.Invoke(item);
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            attach?.Invoke(item);
        }
    }

    public class XRControlCollection : OwnedCollection<XRControl>
    {
        public XRControlCollection(XRControl owner)
            : base(c => c.Parent = owner)
        {
        }
    }

    /// <summary>Which style values of a control win over its style sheet entry (true = the style's).</summary>
    public class StylePriority
    {
        public bool UseTextAlignment { get; set; } = true;
        public bool UseFont { get; set; } = true;
        public bool UseBackColor { get; set; } = true;
        public bool UseForeColor { get; set; } = true;
        public bool UseBorders { get; set; } = true;
        public bool UseBorderColor { get; set; } = true;
        public bool UsePadding { get; set; } = true;
    }

    /// <summary>Base of every report element: position, size, look, bindings and formatting rules.</summary>
    public class XRControl : Component
    {
        public XRControl()
        {
            Controls = new XRControlCollection(this);
            DataBindings = new XRBindingCollection();
            ExpressionBindings = new ExpressionBindingCollection();
            FormattingRules = new FormattingRuleCollection();
            StylePriority = new StylePriority();
        }

        public string Name { get; set; }
        public string Text { get; set; } = string.Empty;
        public string TextFormatString { get; set; }
        public object Tag { get; set; }
        public bool Visible { get; set; } = true;
        public XRControl Parent { get; internal set; }
        public XRControlCollection Controls { get; private set; }

        public DevExpress.Utils.PointFloat LocationFloat { get; set; }

        public SizeF SizeF { get; set; }

        public float HeightF
        {
            get { return SizeF.Height; }
            set { SizeF = new SizeF(SizeF.Width, value); }
        }

        public float Dpi { get; set; } = 100F;
        public PaddingInfo Padding { get; set; }
        public Font Font { get; set; }
        public Color BackColor { get; set; } = Color.Empty;
        public Color ForeColor { get; set; } = Color.Empty;
        public Color BorderColor { get; set; } = Color.Empty;
        public BorderSide Borders { get; set; }
        public TextAlignment TextAlignment { get; set; } = TextAlignment.TopLeft;
        public string StyleName { get; set; }
        public StylePriority StylePriority { get; private set; }
        public bool CanGrow { get; set; } = true;
        public bool CanShrink { get; set; }
        public bool KeepTogether { get; set; }

        public XRBindingCollection DataBindings { get; private set; }
        public ExpressionBindingCollection ExpressionBindings { get; private set; }
        public FormattingRuleCollection FormattingRules { get; private set; }

        public event EventHandler AfterPrint;

        protected internal virtual void OnAfterPrint(EventArgs e)
        {
            AfterPrint?.Invoke(this, e);
        }
    }

    /// <summary>Inline text editing options of a label in the preview.</summary>
    public class TextEditOptions
    {
        public bool Enabled { get; set; }
    }

    public enum ProcessDuplicatesMode
    {
        Leave,
        Merge,
        Suppress,
        SuppressAndShrink
    }

    public enum ProcessDuplicatesTarget
    {
        Value,
        Tag
    }

    public class XRLabel : XRControl
    {
        public bool Multiline { get; set; }
        public XRSummary Summary { get; set; } = new XRSummary();
        public TextEditOptions EditOptions { get; } = new TextEditOptions();
        public ProcessDuplicatesMode ProcessDuplicatesMode { get; set; }
        public ProcessDuplicatesTarget ProcessDuplicatesTarget { get; set; }
    }

    /// <summary>Page number label; TextFormatString gets the page number as {0} and the page count as {1}.</summary>
    public class XRPageInfo : XRLabel
    {
    }

    public class XRPanel : XRControl
    {
    }

    public class XRLine : XRControl
    {
        public int LineWidth { get; set; } = 1;
    }

    public class XRPictureBox : XRControl
    {
        public DevExpress.XtraPrinting.Drawing.ImageSource ImageSource { get; set; }
        public ImageSizeMode Sizing { get; set; }
        public ImageAlignment ImageAlignment { get; set; }
    }

    /// <summary>Old-style binding of a control property to a data member ("Text" to "Customer.Name").</summary>
    public class XRBinding
    {
        public XRBinding(string propertyName, object dataSource, string dataMember)
            : this(propertyName, dataSource, dataMember, null)
        {
        }

        public XRBinding(string propertyName, object dataSource, string dataMember, string formatString)
        {
            PropertyName = propertyName;
            DataSource = dataSource;
            DataMember = dataMember;
            FormatString = formatString;
        }

        public string PropertyName { get; private set; }
        public object DataSource { get; private set; }
        public string DataMember { get; private set; }
        public string FormatString { get; set; }
    }

    public class XRBindingCollection : OwnedCollection<XRBinding>
    {
    }

    /// <summary>Binding of a control property to an expression ("Text" to "[Customer.Name]"), evaluated at the given event.</summary>
    public class ExpressionBinding
    {
        public ExpressionBinding(string eventName, string propertyName, string expression)
        {
            EventName = eventName;
            PropertyName = propertyName;
            Expression = expression;
        }

        public string EventName { get; set; }
        public string PropertyName { get; set; }
        public string Expression { get; set; }
    }

    public class ExpressionBindingCollection : OwnedCollection<ExpressionBinding>
    {
    }

    public enum SummaryRunning
    {
        None,
        Group,
        Page,
        Report
    }

    /// <summary>Range over which a label's summary expression (sumSum(...), ...) is accumulated.</summary>
    public class XRSummary
    {
        public SummaryRunning Running { get; set; }
    }

    /// <summary>Look a formatting rule applies when its condition holds.</summary>
    public class Formatting
    {
        public DevExpress.Utils.DefaultBoolean Visible { get; set; } = DevExpress.Utils.DefaultBoolean.Default;
        public Color BackColor { get; set; } = Color.Empty;
    }

    /// <summary>A condition (criteria text over the data row and parameters) and the formatting applied when it holds.</summary>
    public class FormattingRule : Component
    {
        public string Name { get; set; }
        public string Condition { get; set; } = string.Empty;
        public string DataMember { get; set; }
        public Formatting Formatting { get; } = new Formatting();
    }

    public class FormattingRuleCollection : OwnedCollection<FormattingRule>
    {
    }

    /// <summary>The report's list of all formatting rules its controls refer to.</summary>
    public class FormattingRuleSheet : OwnedCollection<FormattingRule>
    {
    }

    /// <summary>Named style of the report's style sheet.</summary>
    public class XRControlStyle : Component
    {
        public string Name { get; set; }
        public Font Font { get; set; }
        public PaddingInfo Padding { get; set; }
    }

    public class XRControlStyleSheet : OwnedCollection<XRControlStyle>
    {
    }

    /// <summary>Field computed by an expression over the data row, usable in bindings like a real member.</summary>
    public class CalculatedField : Component
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Expression { get; set; } = string.Empty;
    }

    public class CalculatedFieldCollection : OwnedCollection<CalculatedField>
    {
    }

    public enum XRColumnSortOrder
    {
        None,
        Ascending,
        Descending
    }

    /// <summary>Field a group band groups by, or a detail band sorts by.</summary>
    public class GroupField
    {
        public GroupField(string fieldName, XRColumnSortOrder sortOrder)
        {
            FieldName = fieldName;
            SortOrder = sortOrder;
        }

        public string FieldName { get; set; }
        public XRColumnSortOrder SortOrder { get; set; }
    }

    public class GroupFieldCollection : OwnedCollection<GroupField>
    {
    }
}
