// Stand-in for DevExpress.XtraReports.UI.XtraReport, report parameters and report settings: only what NorneVio calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.UI
{
    public enum ReportUnit
    {
        HundredthsOfAnInch,
        TenthsOfAMillimeter,
        Pixels
    }

    public class DataSourceRowEventArgs : EventArgs
    {
        public DataSourceRowEventArgs(int currentRow, int rowCount)
        {
            CurrentRow = currentRow;
            RowCount = rowCount;
        }

        public int CurrentRow { get; private set; }
        public int RowCount { get; private set; }
    }

    public delegate void DataSourceRowEventHandler(object sender, DataSourceRowEventArgs e);

    /// <summary>
    /// A report: its bands, data source, parameters, rules and page settings. Creating the document
    /// walks the data rows (raising DataSourceRowChanged for each and AfterPrint at the end) and lays
    /// out what the bands print on the pages of PrintingSystem.Document; ExportToPdf writes those pages.
    /// </summary>
    public class XtraReport : XtraReportBase, ISupportInitialize
    {
        private object currentRow;

        public XtraReport()
        {
            Parameters = new ParameterCollection();
            PrintingSystem = new PrintingSystemBase();
        }

        public string DisplayName { get; set; } = string.Empty;
        public ParameterCollection Parameters { get; private set; }
        public bool RequestParameters { get; set; } = true;
        public CalculatedFieldCollection CalculatedFields { get; } = new CalculatedFieldCollection();
        public FormattingRuleSheet FormattingRuleSheet { get; } = new FormattingRuleSheet();
        public XRControlStyleSheet StyleSheet { get; } = new XRControlStyleSheet();
        public OwnedCollection<IComponent> ComponentStorage { get; } = new OwnedCollection<IComponent>();
        public Dictionary<string, string> Extensions { get; } = new Dictionary<string, string>();

        public System.Drawing.Printing.Margins Margins { get; set; } = new System.Drawing.Printing.Margins(100, 100, 100, 100);
        public int PageWidth { get; set; } = 850;
        public int PageHeight { get; set; } = 1100;
        public bool Landscape { get; set; }
        public ReportUnit ReportUnit { get; set; }
        public float SnapGridSize { get; set; }
        public string Version { get; set; }

        public PrintingSystemBase PrintingSystem { get; private set; }
        public ExportOptions ExportOptions
        {
            get { return PrintingSystem.ExportOptions; }
        }

        public event DataSourceRowEventHandler DataSourceRowChanged;

        /// <summary>The data row being printed, or null outside document creation.</summary>
        public object GetCurrentRow()
        {
            return currentRow;
        }

        /// <summary>Creates the document from the data rows, as printing and previewing do.</summary>
        public void CreateDocument()
        {
            try
            {
                new DocumentBuilder(this, PrintingSystem.Document).Build();
            }
            finally
            {
                currentRow = null;
            }
            OnAfterPrint(EventArgs.Empty);
        }

        /// <summary>Creates the document and writes it to the stream as PDF; the stream is left after the PDF's end.</summary>
        public void ExportToPdf(Stream stream)
        {
            CreateDocument();
            PdfExport.Write(PrintingSystem.Document, stream);
        }

        public void ExportToPdf(string path)
        {
            using (FileStream fs = File.Create(path))
            {
                ExportToPdf(fs);
            }
        }

        /// <summary>Called by the document creation before the bands of each data row are printed.</summary>
        internal void OnRowPrinting(object row, int index, int count)
        {
            currentRow = row;
            DataSourceRowChanged?.Invoke(this, new DataSourceRowEventArgs(index, count));
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>How bindings are created in the end-user designer.</summary>
    public enum DataBindingMode
    {
        Bindings,
        Expressions,
        ExpressionsAdvanced
    }

    public enum PromptBoolean
    {
        Prompt,
        True,
        False
    }

    /// <summary>What a report layout loaded from storage is allowed to contain.</summary>
    public enum RestrictionLevel
    {
        Disabled,
        Unrestricted,
        Restricted
    }
}

namespace DevExpress.XtraReports.Parameters
{
    /// <summary>Report parameter: a typed value referred to as ?Name or [Parameters.Name] in expressions.</summary>
    public class Parameter : Component
    {
        private object value;
        private bool valueSet;
        private string valueInfo;

        public string Name { get; set; }
        public string Description { get; set; }
        public Type Type { get; set; } = typeof(string);
        public bool Visible { get; set; } = true;
        public LookUpSettings LookUpSettings { get; set; }

        public object Value
        {
            get
            {
                if (!valueSet && valueInfo != null)
                {
                    return Parse(valueInfo);
                }
                return value;
            }
            set
            {
                this.value = value;
                valueSet = true;
            }
        }

        /// <summary>The value as invariant text, the way the layout stores it.</summary>
        public string ValueInfo
        {
            get
            {
                if (!valueSet)
                {
                    return valueInfo;
                }
                return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            set
            {
                valueInfo = value;
                valueSet = false;
            }
        }

        private object Parse(string text)
        {
            var culture = System.Globalization.CultureInfo.InvariantCulture;
            if (Type == typeof(string))
            {
                return text;
            }
            if (Type == typeof(Guid))
            {
                return Guid.Parse(text);
            }
            if (Type.IsEnum)
            {
                return Enum.Parse(Type, text);
            }
            if (text.Length == 0)
            {
                return Type.IsValueType ? Activator.CreateInstance(Type) : null;
            }
            return Convert.ChangeType(text, Type, culture);
        }
    }

    public class ParameterCollection : DevExpress.XtraReports.UI.OwnedCollection<Parameter>
    {
        /// <summary>The parameter of that name, or null.</summary>
        public Parameter this[string name]
        {
            get
            {
                foreach (Parameter p in this)
                {
                    if (p.Name == name)
                    {
                        return p;
                    }
                }
                return null;
            }
        }
    }

    /// <summary>Where a parameter's list of allowed values comes from.</summary>
    public abstract class LookUpSettings
    {
    }

    public class LookUpValue
    {
        public LookUpValue(object value, string description)
        {
            Value = value;
            Description = description;
        }

        public object Value { get; set; }
        public string Description { get; set; }
    }

    public class StaticListLookUpSettings : LookUpSettings
    {
        public DevExpress.XtraReports.UI.OwnedCollection<LookUpValue> LookUpValues { get; } = new DevExpress.XtraReports.UI.OwnedCollection<LookUpValue>();
    }
}

namespace DevExpress.XtraReports.Configuration
{
    /// <summary>Process-wide report settings.</summary>
    public class Settings
    {
        public static Settings Default { get; } = new Settings();

        public UserDesignerOptions UserDesignerOptions { get; } = new UserDesignerOptions();
    }

    public class UserDesignerOptions
    {
        public DevExpress.XtraReports.UI.DataBindingMode DataBindingMode { get; set; } = DevExpress.XtraReports.UI.DataBindingMode.Expressions;
        public DevExpress.XtraReports.UI.PromptBoolean ConvertBindingsToExpressions { get; set; }
        public DevExpress.XtraReports.UI.RestrictionLevel ReportLoadingRestrictionLevel { get; set; } = DevExpress.XtraReports.UI.RestrictionLevel.Restricted;
    }
}
