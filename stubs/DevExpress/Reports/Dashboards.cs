// Stand-in for DevExpress.DashboardWin, DevExpress.DashboardCommon and DevExpress.DataAccess (dashboard model, designer, data source wizard): only what NorneVio calls.
// Plain: a dashboard is grids over one object data source (dimension columns group the records, measure columns sum them),
// kept as XML; the designer picks the data source through the wizard pages it is given and the fields to show; the viewer
// shows the rows and totals computed from the records its owner loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.DataAccess;

namespace DevExpress.DataAccess
{
    public class NotifyingCollectionChangedEventArgs<T> : EventArgs
    {
        public NotifyingCollectionChangedEventArgs(IList<T> addedItems, IList<T> removedItems)
        {
            AddedItems = addedItems;
            RemovedItems = removedItems;
        }

        public IList<T> AddedItems { get; private set; }
        public IList<T> RemovedItems { get; private set; }
    }

    public class NotifyingCollectionBeforeItemAddedEventArgs<T> : EventArgs
    {
        public NotifyingCollectionBeforeItemAddedEventArgs(T item)
        {
            Item = item;
        }

        public T Item { get; private set; }
    }

    /// <summary>Collection that tells before an item is added and after items are added or removed.</summary>
    public class NotifyingCollection<T> : Collection<T>
    {
        public event EventHandler<NotifyingCollectionBeforeItemAddedEventArgs<T>> BeforeItemAdded;
        public event EventHandler<NotifyingCollectionChangedEventArgs<T>> CollectionChanged;

        protected override void InsertItem(int index, T item)
        {
            BeforeItemAdded?.Invoke(this, new NotifyingCollectionBeforeItemAddedEventArgs<T>(item));
            base.InsertItem(index, item);
            CollectionChanged?.Invoke(this, new NotifyingCollectionChangedEventArgs<T>(new[] { item }, new T[0]));
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            CollectionChanged?.Invoke(this, new NotifyingCollectionChangedEventArgs<T>(new T[0], new[] { item }));
        }

        protected override void SetItem(int index, T item)
        {
            T old = this[index];
            BeforeItemAdded?.Invoke(this, new NotifyingCollectionBeforeItemAddedEventArgs<T>(item));
            base.SetItem(index, item);
            CollectionChanged?.Invoke(this, new NotifyingCollectionChangedEventArgs<T>(new[] { item }, new[] { old }));
        }

        protected override void ClearItems()
        {
            var removed = new List<T>(this);
            base.ClearItems();
            CollectionChanged?.Invoke(this, new NotifyingCollectionChangedEventArgs<T>(new T[0], removed));
        }
    }
}

namespace DevExpress.DataAccess.Wizard.Model
{
    public enum DataSourceType
    {
        Sql,
        EntityFramework,
        Object,
        Excel
    }

    /// <summary>What the data source wizard fills in: the kind of data source and its name.</summary>
    public interface IDataSourceModel
    {
        string DataSourceName { get; set; }
        DataSourceType DataSourceType { get; set; }
    }
}

namespace DevExpress.DataAccess.UI.Wizard
{
    /// <summary>Lets code change the pages and the start page of a wizard over a model.</summary>
    public interface IWizardCustomization<TModel>
    {
        TModel Model { get; }
        Type StartPage { get; set; }
        void RegisterPage<TPageBase, TPage>() where TPage : TPageBase;
        void RegisterInstance<T>(T instance);
    }

    /// <summary>A page of the stand-in wizard: begun with the model, committed on Next/Finish; its view is the control shown.</summary>
    internal interface IWizardPage<TModel>
    {
        void Begin(TModel model);
        void Commit();
        object PageView { get; }
    }

    /// <summary>The wizard's registrations: page (and page view) types by the type asked for, and instances for constructors.</summary>
    internal class WizardCustomization<TModel> : IWizardCustomization<TModel>
    {
        private readonly Dictionary<Type, Type> types = new Dictionary<Type, Type>();
        private readonly List<object> instances = new List<object>();

        public WizardCustomization(TModel model)
        {
            Model = model;
        }

        public TModel Model { get; private set; }
        public Type StartPage { get; set; }

        public void RegisterPage<TPageBase, TPage>() where TPage : TPageBase
        {
            types[typeof(TPageBase)] = typeof(TPage);
        }

        public void RegisterInstance<T>(T instance)
        {
            instances.Insert(0, instance);
        }

        /// <summary>An object of the registered type for the type asked for, its constructor's parameters resolved the same way.</summary>
        public object Resolve(Type type)
        {
            object instance = instances.FirstOrDefault(x => type.IsInstanceOfType(x));
            if (instance != null)
            {
                return instance;
            }
            Type concrete;
            if (!types.TryGetValue(type, out concrete))
            {
                concrete = type;
            }
            ConstructorInfo constructor = concrete.GetConstructors().OrderByDescending(x => x.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(x => Resolve(x.ParameterType)).ToArray());
        }
    }
}

namespace DevExpress.DashboardCommon
{
    public enum DataItemNumericFormatType
    {
        Auto,
        General,
        Number,
        Currency,
        Scientific,
        Percent
    }

    public enum DataItemNumericUnit
    {
        Auto,
        Ones,
        Thousands,
        Millions,
        Billions
    }

    public enum PointLabelContentTypeEx
    {
        Argument,
        SeriesName,
        Value,
        Percent
    }

    public class DataItemNumericFormat
    {
        public DataItemNumericFormatType FormatType { get; set; }
        public int Precision { get; set; } = 2;
        public bool IncludeGroupSeparator { get; set; }
        public DataItemNumericUnit Unit { get; set; }
    }

    /// <summary>A data field placed into a dashboard item.</summary>
    public abstract class DataItem
    {
        /// <summary>Type of the bound field, or null while unbound.</summary>
        public Type DataSourceFieldType { get; set; }
        public DataItemNumericFormat NumericFormat { get; } = new DataItemNumericFormat();

        /// <summary>Path of the bound field in the data source's records.</summary>
        public string DataMember { get; set; }

        /// <summary>The value as the numeric format shows it (a number), else its text.</summary>
        internal string Format(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            if (!(value is decimal || value is double || value is float || value is int || value is long || value is short))
            {
                return value.ToString();
            }
            decimal number = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            string suffix = string.Empty;
            DataItemNumericUnit unit = NumericFormat.Unit;
            if (unit == DataItemNumericUnit.Auto)
            {
                decimal size = Math.Abs(number);
                unit = size >= 1000000000m ? DataItemNumericUnit.Billions : size >= 1000000m ? DataItemNumericUnit.Millions : size >= 1000m ? DataItemNumericUnit.Thousands : DataItemNumericUnit.Ones;
            }
            if (unit == DataItemNumericUnit.Thousands) { number /= 1000m; suffix = "K"; }
            else if (unit == DataItemNumericUnit.Millions) { number /= 1000000m; suffix = "M"; }
            else if (unit == DataItemNumericUnit.Billions) { number /= 1000000000m; suffix = "B"; }
            int precision = NumericFormat.Precision;
            switch (NumericFormat.FormatType)
            {
                case DataItemNumericFormatType.Number:
                    return number.ToString((NumericFormat.IncludeGroupSeparator ? "N" : "F") + precision) + suffix;
                case DataItemNumericFormatType.Currency:
                    return number.ToString("C" + precision) + suffix;
                case DataItemNumericFormatType.Percent:
                    return number.ToString("P" + precision) + suffix;
                case DataItemNumericFormatType.Scientific:
                    return number.ToString("E" + precision) + suffix;
                default:
                    // Auto and General: the shortest form, at most two decimals.
                    return number.ToString("0.##") + suffix;
            }
        }

        internal XElement ToXml(string name)
        {
            return new XElement(name, new XAttribute("DataMember", DataMember ?? string.Empty),
                new XAttribute("FieldType", DataSourceFieldType != null ? DataSourceFieldType.FullName : string.Empty),
                new XElement("NumericFormat", new XAttribute("FormatType", NumericFormat.FormatType), new XAttribute("Precision", NumericFormat.Precision),
                    new XAttribute("IncludeGroupSeparator", NumericFormat.IncludeGroupSeparator), new XAttribute("Unit", NumericFormat.Unit)));
        }

        internal T FromXml<T>(XElement element) where T : DataItem
        {
            DataMember = (string)element.Attribute("DataMember");
            string fieldType = (string)element.Attribute("FieldType");
            DataSourceFieldType = string.IsNullOrEmpty(fieldType) ? null : Type.GetType(fieldType);
            XElement format = element.Element("NumericFormat");
            if (format != null)
            {
                NumericFormat.FormatType = (DataItemNumericFormatType)Enum.Parse(typeof(DataItemNumericFormatType), (string)format.Attribute("FormatType"));
                NumericFormat.Precision = (int)format.Attribute("Precision");
                NumericFormat.IncludeGroupSeparator = (bool)format.Attribute("IncludeGroupSeparator");
                NumericFormat.Unit = (DataItemNumericUnit)Enum.Parse(typeof(DataItemNumericUnit), (string)format.Attribute("Unit"));
            }
            return (T)this;
        }
    }

    public class Measure : DataItem
    {
        public bool ShowValues { get; set; }
    }

    public class Dimension : DataItem
    {
    }

    public abstract class DashboardItem
    {
    }

    public abstract class GridColumnBase
    {
    }

    public class GridDimensionColumn : GridColumnBase
    {
        public Dimension Dimension { get; set; }
    }

    public class GridMeasureColumn : GridColumnBase
    {
        public Measure Measure { get; set; }
    }

    public class GridDashboardItem : DashboardItem
    {
        public NotifyingCollection<GridColumnBase> Columns { get; } = new NotifyingCollection<GridColumnBase>();

        /// <summary>The data source whose records the grid shows.</summary>
        internal DashboardObjectDataSource DataSource { get; set; }

        internal IEnumerable<DataItem> DataItems
        {
            get { return Columns.Select(x => x is GridDimensionColumn ? (DataItem)((GridDimensionColumn)x).Dimension : ((GridMeasureColumn)x).Measure); }
        }

        /// <summary>
        /// The grid's rows: the records grouped by the dimension columns' values, each measure summed per group
        /// (no dimension: one row of sums). Cells are shown as each column's format shows them.
        /// </summary>
        internal List<string[]> ComputeRows(IEnumerable records, out string[] totals)
        {
            List<DataItem> items = DataItems.ToList();
            var groups = new List<KeyValuePair<string[], decimal[]>>();
            decimal[] sums = new decimal[items.Count];
            foreach (object record in records)
            {
                string[] key = items.Select(x => x is Dimension ? x.Format(DashboardObjectDataSource.Display(DashboardObjectDataSource.GetValue(record, x.DataMember))) : null).ToArray();
                var group = groups.FirstOrDefault(x => x.Key.SequenceEqual(key));
                if (group.Key == null)
                {
                    group = new KeyValuePair<string[], decimal[]>(key, new decimal[items.Count]);
                    groups.Add(group);
                }
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i] is Measure)
                    {
                        object value = DashboardObjectDataSource.GetValue(record, items[i].DataMember);
                        decimal number = value == null ? 0m : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                        // Every measure is summed here. The DevExpress Measure has a SummaryType
                        // (count, average, min, max and others), which this stub lacks.
                        group.Value[i] += number;
                        sums[i] += number;
                    }
                }
            }
            totals = items.Select((x, i) => x is Measure ? x.Format(sums[i]) : i == 0 ? "Total" : string.Empty).ToArray();
            return groups.Select(g => items.Select((x, i) => x is Measure ? x.Format(g.Value[i]) : g.Key[i]).ToArray()).ToList();
        }
    }

    public class PointLabelOptions
    {
        public PointLabelContentTypeEx ContentType { get; set; }
    }

    public abstract class ChartSeries
    {
    }

    public class SimpleSeries : ChartSeries
    {
        public Measure Value { get; set; }
        public PointLabelOptions PointLabelOptions { get; } = new PointLabelOptions();
    }

    public class ChartPane
    {
        public NotifyingCollection<ChartSeries> Series { get; } = new NotifyingCollection<ChartSeries>();
    }

    public class ChartDashboardItem : DashboardItem
    {
        public NotifyingCollection<ChartPane> Panes { get; } = new NotifyingCollection<ChartPane>();
    }

    /// <summary>Actual value against a target, as shown by cards and gauges.</summary>
    public abstract class KpiElement
    {
        public Measure ActualValue { get; set; }
        public Measure TargetValue { get; set; }
    }

    public class Card : KpiElement
    {
    }

    public class Gauge : KpiElement
    {
    }

    public class CardDashboardItem : DashboardItem
    {
        public NotifyingCollection<Card> Cards { get; } = new NotifyingCollection<Card>();
    }

    public class GaugeDashboardItem : DashboardItem
    {
        public NotifyingCollection<Gauge> Gauges { get; } = new NotifyingCollection<Gauge>();
    }

    public class PieDashboardItem : DashboardItem
    {
        public NotifyingCollection<Measure> Values { get; } = new NotifyingCollection<Measure>();
    }

    public class PivotDashboardItem : DashboardItem
    {
        public NotifyingCollection<Measure> Values { get; } = new NotifyingCollection<Measure>();
    }

    /// <summary>A dashboard: its items; adding or removing an item raises ItemCollectionChanged.</summary>
    public class Dashboard
    {
        public Dashboard()
        {
            Items = new NotifyingCollection<DashboardItem>();
            Items.CollectionChanged += (s, e) => ItemCollectionChanged?.Invoke(this, e);
        }

        public NotifyingCollection<DashboardItem> Items { get; private set; }

        public event EventHandler<NotifyingCollectionChangedEventArgs<DashboardItem>> ItemCollectionChanged;

        internal string Title { get; set; }
        internal List<DashboardObjectDataSource> DataSources { get; } = new List<DashboardObjectDataSource>();

        /// <summary>The dashboard as XML: title, object data sources (name and record type) and grids with their columns.</summary>
        internal string ToXml()
        {
            // Only the title, the object data sources and grid items are written. Other item kinds
            // are lost on a save and reload, unlike a DevExpress dashboard's XML, which keeps
            // every item and its layout.
            return new XElement("Dashboard",
                new XElement("Title", new XAttribute("Text", Title ?? string.Empty)),
                new XElement("DataSources", DataSources.Select(x => new XElement("ObjectDataSource", new XAttribute("Name", x.Name ?? string.Empty), new XAttribute("DataSource", x.DataTypeName ?? string.Empty)))),
                new XElement("Items", Items.OfType<GridDashboardItem>().Select(grid => new XElement("Grid",
                    new XAttribute("DataSource", grid.DataSource != null ? DataSources.IndexOf(grid.DataSource) : -1),
                    grid.Columns.Select(c => c is GridDimensionColumn ? ((GridDimensionColumn)c).Dimension.ToXml("Dimension") : ((GridMeasureColumn)c).Measure.ToXml("Measure")))))).ToString();
        }

        /// <summary>The dashboard of the XML (an empty one for content that is not a dashboard of this kind).</summary>
        internal static Dashboard FromXml(string xml)
        {
            Dashboard dashboard = new Dashboard();
            XElement root;
            try
            {
                root = XElement.Parse(xml ?? string.Empty);
            }
            catch (System.Xml.XmlException)
            {
                return dashboard;
            }
            dashboard.Title = (string)root.Element("Title")?.Attribute("Text");
            foreach (XElement source in root.Element("DataSources")?.Elements("ObjectDataSource") ?? new XElement[0])
            {
                dashboard.DataSources.Add(new DashboardObjectDataSource { Name = (string)source.Attribute("Name"), DataTypeName = (string)source.Attribute("DataSource") });
            }
            foreach (XElement element in root.Element("Items")?.Elements("Grid") ?? new XElement[0])
            {
                int index = (int?)element.Attribute("DataSource") ?? -1;
                GridDashboardItem grid = new GridDashboardItem { DataSource = index >= 0 && index < dashboard.DataSources.Count ? dashboard.DataSources[index] : null };
                foreach (XElement column in element.Elements())
                {
                    grid.Columns.Add(column.Name == "Measure" ? (GridColumnBase)new GridMeasureColumn { Measure = new Measure().FromXml<Measure>(column) }
                        : new GridDimensionColumn { Dimension = new Dimension().FromXml<Dimension>(column) });
                }
                dashboard.Items.Add(grid);
            }
            return dashboard;
        }
    }

    /// <summary>A data source of business objects: its name and the type of its records (loaded by the viewer's owner).</summary>
    internal class DashboardObjectDataSource
    {
        public string Name { get; set; }
        public string DataTypeName { get; set; }

        /// <summary>The value at the dotted member path of the record (null when a step is null).</summary>
        public static object GetValue(object record, string path)
        {
            object value = record;
            foreach (string part in (path ?? string.Empty).Split('.'))
            {
                if (value == null)
                {
                    return null;
                }
                PropertyInfo property = value.GetType().GetProperty(part);
                value = property != null ? property.GetValue(value, null) : null;
            }
            return value;
        }

        /// <summary>A business object shows its default property; other values themselves.</summary>
        public static object Display(object value)
        {
            DefaultPropertyAttribute defaultProperty = value == null || value is string || value.GetType().IsValueType ? null
                : (DefaultPropertyAttribute)Attribute.GetCustomAttribute(value.GetType(), typeof(DefaultPropertyAttribute));
            if (defaultProperty != null && defaultProperty.Name != null) return GetValue(value, defaultProperty.Name);
            // A business object shows as the list grids show it (its class's default property).
            return value == null || value is string || value.GetType().IsValueType || DevExpress.ExpressApp.XafTypesInfo.Instance.FindTypeInfo(value.GetType())?.DefaultMember == null
                ? value : DevExpress.ExpressApp.Utils.CaptionHelper.GetDisplayText(value);
        }
    }

    /// <summary>Model the dashboard data source wizard fills in.</summary>
    public class DashboardDataSourceModel : DevExpress.DataAccess.Wizard.Model.IDataSourceModel
    {
        public string DataSourceName { get; set; }
        public DevExpress.DataAccess.Wizard.Model.DataSourceType DataSourceType { get; set; }

        /// <summary>Type of the records of an object data source, as the type page chose it.</summary>
        internal Type ObjectType { get; set; }
    }
}

namespace DevExpress.DashboardWin
{
    public class DataSourceWizardSettings
    {
        public bool ShowDataSourceNamePage { get; set; }
    }

    /// <summary>Customizes the data source wizard the designer opens.</summary>
    public interface IDataSourceWizardCustomizationService
    {
        void CustomizeDataSourceWizard(DevExpress.DataAccess.UI.Wizard.IWizardCustomization<DevExpress.DashboardCommon.DashboardDataSourceModel> customization);
    }

    /// <summary>Dashboard viewer control: shows the dashboard it is given, its grids filled from the records its owner loads.</summary>
    public class DashboardViewer : UserControl
    {
        private DevExpress.DashboardCommon.Dashboard dashboard;
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };

        public DashboardViewer()
        {
            Controls.Add(panel);
            Size = new System.Drawing.Size(800, 500);
        }

        public DevExpress.DashboardCommon.Dashboard Dashboard
        {
            get { return dashboard; }
            set
            {
                dashboard = value;
                ReloadData();
            }
        }

        /// <summary>Loads the records of a data source (by the owner: the application's object space).</summary>
        internal Func<DevExpress.DashboardCommon.DashboardObjectDataSource, IEnumerable> DataLoader { get; set; }

        /// <summary>Reads the dashboard's data again and shows it.</summary>
        public void ReloadData()
        {
            panel.SuspendLayout();
            foreach (Control control in panel.Controls.Cast<Control>().ToList())
            {
                control.Dispose();
            }
            panel.Controls.Clear();
            if (dashboard != null)
            {
                panel.Controls.Add(new Label { Name = "Title", Text = dashboard.Title ?? string.Empty, AutoSize = true, Font = new System.Drawing.Font(Font.FontFamily, 12f, System.Drawing.FontStyle.Bold) });
                // Only grid items are drawn. Chart, card, gauge, pie and pivot items in the
                // dashboard show nothing in this stub, unlike the DevExpress viewer, which renders
                // every item kind.
                foreach (DevExpress.DashboardCommon.GridDashboardItem grid in dashboard.Items.OfType<DevExpress.DashboardCommon.GridDashboardItem>())
                {
                    panel.Controls.Add(CreateGrid(grid));
                }
            }
            panel.ResumeLayout();
        }

        private DataGridView CreateGrid(DevExpress.DashboardCommon.GridDashboardItem grid)
        {
            DataGridView view = new DataGridView
            {
                ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
                Width = Math.Max(400, Width - 30), Height = 300, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            foreach (DevExpress.DashboardCommon.DataItem item in grid.DataItems)
            {
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn { HeaderText = item.DataMember, Name = item.DataMember };
                if (item is DevExpress.DashboardCommon.Measure)
                {
                    column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                }
                view.Columns.Add(column);
            }
            if (view.Columns.Count == 0)
            {
                return view;
            }
            IEnumerable records = grid.DataSource != null && DataLoader != null ? DataLoader(grid.DataSource) : new object[0];
            string[] totals;
            foreach (string[] row in grid.ComputeRows(records ?? new object[0], out totals))
            {
                view.Rows.Add(row);
            }
            // A bold totals row is always added under the rows. In a DevExpress grid item, totals
            // appear only for columns given entries in their Totals collection.
            int total = view.Rows.Add(totals);
            view.Rows[total].DefaultCellStyle.Font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold);
            return view;
        }
    }

    /// <summary>
    /// Dashboard designer control: edits the dashboard it is given. "New Data Source..." runs the data source wizard (its
    /// pages as registered by the wizard customization service); the fields of the records' type are added as grid columns
    /// (numbers as measures, others as dimensions); the preview shows the result.
    /// </summary>
    public class DashboardDesigner : UserControl
    {
        private DevExpress.DashboardCommon.Dashboard dashboard = new DevExpress.DashboardCommon.Dashboard();
        private readonly TextBox title = new TextBox { Name = "TitleBox", Width = 300 };
        private readonly Label dataSourceLabel = new Label { Name = "DataSourceLabel", AutoSize = true };
        private readonly ListBox fields = new ListBox { Name = "Fields", Dock = DockStyle.Fill };
        private readonly DashboardViewer preview = new DashboardViewer { Dock = DockStyle.Fill };

        public DashboardDesigner()
        {
            Button newDataSource = new Button { Name = "NewDataSource", Text = "New Data Source...", AutoSize = true };
            Button addColumn = new Button { Name = "AddColumn", Text = "Add to grid >", AutoSize = true, Dock = DockStyle.Bottom };
            Button removeColumn = new Button { Name = "RemoveColumn", Text = "Remove last column", AutoSize = true, Dock = DockStyle.Bottom };
            newDataSource.Click += (s, e) => RunDataSourceWizard();
            addColumn.Click += (s, e) => AddColumn(fields.SelectedItem as string);
            removeColumn.Click += (s, e) => RemoveLastColumn();
            title.TextChanged += (s, e) => dashboard.Title = title.Text;
            FlowLayoutPanel top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            top.Controls.AddRange(new Control[] { new Label { Text = "Title:", AutoSize = true, Padding = new Padding(0, 6, 0, 0) }, title, newDataSource, dataSourceLabel });
            Panel left = new Panel { Dock = DockStyle.Left, Width = 240 };
            left.Controls.Add(fields);
            left.Controls.Add(addColumn);
            left.Controls.Add(removeColumn);
            Controls.Add(preview);
            Controls.Add(left);
            Controls.Add(top);
            Size = new System.Drawing.Size(1000, 600);
        }

        public DevExpress.DashboardCommon.Dashboard Dashboard
        {
            get { return dashboard; }
            set
            {
                dashboard = value ?? new DevExpress.DashboardCommon.Dashboard();
                title.Text = dashboard.Title ?? string.Empty;
                ShowDataSource();
            }
        }

        public DataSourceWizardSettings DataSourceWizardSettings { get; } = new DataSourceWizardSettings();
        public IDataSourceWizardCustomizationService DataSourceWizardCustomizationService { get; set; }

        /// <summary>The designer host's own registrations, made before the customization service's.</summary>
        internal Action<DevExpress.DataAccess.UI.Wizard.IWizardCustomization<DevExpress.DashboardCommon.DashboardDataSourceModel>> DefaultWizardCustomization { get; set; }

        internal Func<DevExpress.DashboardCommon.DashboardObjectDataSource, IEnumerable> DataLoader
        {
            get { return preview.DataLoader; }
            set { preview.DataLoader = value; }
        }

        private DevExpress.DashboardCommon.DashboardObjectDataSource DataSource
        {
            // The designer lists fields from and adds columns for the last data source only. The
            // DevExpress designer lets the user pick any of the dashboard's data sources.
            get { return dashboard.DataSources.LastOrDefault(); }
        }

        private Type DataType
        {
            get { return DataSource == null ? null : AppDomain.CurrentDomain.GetAssemblies().Select(x => x.GetType(DataSource.DataTypeName)).FirstOrDefault(x => x != null); }
        }

        /// <summary>The wizard: its start page, then (when the settings ask) the data source name page; Finish adds the data source.</summary>
        private void RunDataSourceWizard()
        {
            var customization = new DevExpress.DataAccess.UI.Wizard.WizardCustomization<DevExpress.DashboardCommon.DashboardDataSourceModel>(new DevExpress.DashboardCommon.DashboardDataSourceModel());
            DefaultWizardCustomization?.Invoke(customization);
            DataSourceWizardCustomizationService?.CustomizeDataSourceWizard(customization);
            if (customization.StartPage == null)
            {
                return;
            }
            // Only the start page is created and shown, followed at most by the name page. The
            // stub never asks a page which page comes next, unlike the DevExpress wizard, whose
            // pages name the next page type and so form a chain.
            var page = (DevExpress.DataAccess.UI.Wizard.IWizardPage<DevExpress.DashboardCommon.DashboardDataSourceModel>)customization.Resolve(customization.StartPage);
            page.Begin(customization.Model);
            using (Form wizard = new Form { Text = "Data Source Wizard", Width = 520, Height = 420, StartPosition = FormStartPosition.CenterParent, Name = "DataSourceWizard" })
            {
                Button next = new Button { Name = "Next", Text = DataSourceWizardSettings.ShowDataSourceNamePage ? "Next" : "Finish", Dock = DockStyle.Bottom };
                TextBox name = new TextBox { Name = "DataSourceName", Dock = DockStyle.Top };
                Control pageControl = (Control)page.PageView;
                pageControl.Dock = DockStyle.Fill;
                wizard.Controls.Add(pageControl);
                wizard.Controls.Add(next);
                next.Click += (s, e) =>
                {
                    if (wizard.Controls.Contains(pageControl))
                    {
                        page.Commit();
                        if (customization.Model.ObjectType == null)
                        {
                            return;
                        }
                        if (DataSourceWizardSettings.ShowDataSourceNamePage)
                        {
                            wizard.Controls.Remove(pageControl);
                            name.Text = customization.Model.DataSourceName;
                            wizard.Controls.Add(name);
                            wizard.Controls.Add(new Label { Text = "Data source name:", Dock = DockStyle.Top });
                            next.Text = "Finish";
                            return;
                        }
                    }
                    else
                    {
                        customization.Model.DataSourceName = name.Text;
                    }
                    wizard.DialogResult = DialogResult.OK;
                };
                if (wizard.ShowDialog(FindForm()) != DialogResult.OK)
                {
                    return;
                }
            }
            // The new data source is always stored as an object data source of the chosen type,
            // and the model's DataSourceType is never read. The DevExpress wizard also builds SQL,
            // Entity Framework and Excel data sources.
            dashboard.DataSources.Add(new DevExpress.DashboardCommon.DashboardObjectDataSource { Name = customization.Model.DataSourceName, DataTypeName = customization.Model.ObjectType.FullName });
            ShowDataSource();
        }

        private void ShowDataSource()
        {
            fields.Items.Clear();
            dataSourceLabel.Text = DataSource == null ? "(no data source)" : "Data source: " + DataSource.Name;
            Type type = DataType;
            if (type != null)
            {
                foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).OrderBy(x => x.Name))
                {
                    BrowsableAttribute browsable = (BrowsableAttribute)Attribute.GetCustomAttribute(property, typeof(BrowsableAttribute));
                    if (property.GetIndexParameters().Length == 0 && (browsable == null || browsable.Browsable)
                        && (property.PropertyType == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(property.PropertyType)))
                    {
                        fields.Items.Add(property.Name);
                    }
                }
            }
            preview.Dashboard = dashboard;
        }

        /// <summary>Adds the field to the data source's grid (made on first use): a number as a measure, anything else as a dimension.</summary>
        private void AddColumn(string field)
        {
            Type type = DataType;
            PropertyInfo property = field == null || type == null ? null : type.GetProperty(field);
            if (property == null)
            {
                return;
            }
            DevExpress.DashboardCommon.GridDashboardItem grid = dashboard.Items.OfType<DevExpress.DashboardCommon.GridDashboardItem>().FirstOrDefault(x => x.DataSource == DataSource);
            if (grid == null)
            {
                grid = new DevExpress.DashboardCommon.GridDashboardItem { DataSource = DataSource };
                dashboard.Items.Add(grid);
            }
            Type fieldType = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            // The kind of column is fixed by the field's type here: decimal, double, float, int or
            // long becomes a measure, anything else a dimension. In the DevExpress designer the
            // user drops a field into a measure or dimension section of the item.
            bool number = fieldType == typeof(decimal) || fieldType == typeof(double) || fieldType == typeof(float) || fieldType == typeof(int) || fieldType == typeof(long);
            if (number)
            {
                grid.Columns.Add(new DevExpress.DashboardCommon.GridMeasureColumn { Measure = new DevExpress.DashboardCommon.Measure { DataMember = field, DataSourceFieldType = fieldType } });
            }
            else
            {
                grid.Columns.Add(new DevExpress.DashboardCommon.GridDimensionColumn { Dimension = new DevExpress.DashboardCommon.Dimension { DataMember = field, DataSourceFieldType = fieldType } });
            }
            // The column's format may still be set by handlers posted when it was added.
            BeginInvoke(new MethodInvoker(() => preview.ReloadData()));
        }

        private void RemoveLastColumn()
        {
            DevExpress.DashboardCommon.GridDashboardItem grid = dashboard.Items.OfType<DevExpress.DashboardCommon.GridDashboardItem>().LastOrDefault();
            if (grid != null && grid.Columns.Count > 0)
            {
                grid.Columns.RemoveAt(grid.Columns.Count - 1);
                preview.ReloadData();
            }
        }
    }
}
