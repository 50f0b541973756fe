// Stand-in for DevExpress.DashboardWin, DevExpress.DashboardCommon and DevExpress.DataAccess (dashboard model, designer, data source wizard): only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;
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
    }

    /// <summary>Model the dashboard data source wizard fills in.</summary>
    public class DashboardDataSourceModel : DevExpress.DataAccess.Wizard.Model.IDataSourceModel
    {
        public string DataSourceName { get; set; }
        public DevExpress.DataAccess.Wizard.Model.DataSourceType DataSourceType { get; set; }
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

    /// <summary>Dashboard viewer control: shows the dashboard it is given.</summary>
    public class DashboardViewer : UserControl
    {
        public DevExpress.DashboardCommon.Dashboard Dashboard { get; set; }

        /// <summary>Reads the dashboard's data again and shows it.</summary>
        public void ReloadData()
        {
            Invalidate();
        }
    }

    /// <summary>Dashboard designer control: edits the dashboard it is given.</summary>
    public class DashboardDesigner : UserControl
    {
        public DevExpress.DashboardCommon.Dashboard Dashboard { get; set; } = new DevExpress.DashboardCommon.Dashboard();
        public DataSourceWizardSettings DataSourceWizardSettings { get; } = new DataSourceWizardSettings();
        public IDataSourceWizardCustomizationService DataSourceWizardCustomizationService { get; set; }
    }
}
