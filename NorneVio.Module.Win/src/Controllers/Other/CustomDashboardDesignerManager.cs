/*
 * Customizes the dashboard designer window so that decimal values get two-decimal, grouped,
 * unscaled number formatting when they are placed into dashboard items. When the designer opens,
 * OnDesignerShown stores the designer, points the data source wizard at the custom wizard service,
 * and subscribes to the dashboard's item list and to the value collections of items that already
 * exist. Items added later are hooked by Dashboard_ItemCollectionChanged. Each value handler posts
 * its formatting work through the stored designer's BeginInvoke, so the check runs after the add
 * operation that raised the event has returned.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Dashboards.Win;
using DevExpress.Xpo;
using System.Windows.Forms;
using DevExpress.DashboardWin;
using DevExpress.DashboardCommon;
using DevExpress.ExpressApp.Model;
using DevExpress.DataAccess;

namespace NorneVio.Module.Win.Controllers.Other
{
    /// <summary>
    /// Designer manager used in place of the stock one; its only shared state is the designer
    /// captured when the window is shown.
    /// </summary>
    public class CustomDashboardDesignerManager : DashboardDesignerManager
    {
        /// <summary>
        /// Set in OnDesignerShown before any handler is subscribed; every handler calls BeginInvoke
        /// on it, so the handlers depend on that order.
        /// </summary>
        private DashboardDesigner designer;
        public CustomDashboardDesignerManager(XafApplication application)
            : base(application)
        {
        }
        protected override void OnDesignerShown(DashboardDesigner dashboardDesigner)
        {
            designer = dashboardDesigner;
            dashboardDesigner.Text = "QuickReport Designer";
            // Keeps the data source name page in the wizard, where the name filled in by
            // CustomChooseXafTypePage.Commit can be seen and edited.
            dashboardDesigner.DataSourceWizardSettings.ShowDataSourceNamePage = true;
            dashboardDesigner.DataSourceWizardCustomizationService = new DataSourceWizardCustomizationService(application);
            // Subscribed before the loop below, so items added from now on are hooked by
            // Dashboard_ItemCollectionChanged, and items already in the dashboard are hooked by
            // the loop.
            dashboardDesigner.Dashboard.ItemCollectionChanged += Dashboard_ItemCollectionChanged;
            foreach (DashboardItem dashboardItem in dashboardDesigner.Dashboard.Items)
            {
                // Only one branch applies per item, and any item type not listed here gets no
                // formatting hooks.
                if (dashboardItem is GridDashboardItem)
                    ((GridDashboardItem)dashboardItem).Columns.CollectionChanged += Columns_CollectionChanged;
                else if (dashboardItem is ChartDashboardItem)
                {
                    var c = (ChartDashboardItem)dashboardItem;
                    // Hooking the pane collection covers series in panes added later, while the
                    // inner loop covers series in panes that already exist.
                    c.Panes.BeforeItemAdded += Chart_Panes_BeforeItemAdded;
                    foreach (var item in c.Panes)
                        item.Series.BeforeItemAdded += Series_BeforeItemAdded;
                }
                else if (dashboardItem is CardDashboardItem)
                    ((CardDashboardItem)dashboardItem).Cards.CollectionChanged += Cards_CollectionChanged;
                else if (dashboardItem is GaugeDashboardItem)
                    ((GaugeDashboardItem)dashboardItem).Gauges.CollectionChanged += Gauges_CollectionChanged;
                else if (dashboardItem is PieDashboardItem)
                    ((PieDashboardItem)dashboardItem).Values.CollectionChanged += Pie_Values_CollectionChanged;
                else if (dashboardItem is PivotDashboardItem)
                    ((PivotDashboardItem)dashboardItem).Values.CollectionChanged += Pivot_Values_CollectionChanged;
            }
            // The base call runs after the subscriptions, so they are already in place when the
            // base designer setup proceeds.
            base.OnDesignerShown(dashboardDesigner);
        }
        /// <summary>
        /// Gauges and cards each carry an actual value and a target value. Each one is formatted
        /// independently, and only when it is present and bound to a decimal field.
        /// </summary>
        private void Gauges_CollectionChanged(object sender, NotifyingCollectionChangedEventArgs<Gauge> e)
        {
            foreach (var item in e.AddedItems)
            {
                // The lambda captures the loop variable. In C# 5 and later each iteration of
                // foreach gets its own variable, so every posted call formats its own gauge.
                designer.BeginInvoke(new MethodInvoker(() =>
                {
                    if (item.ActualValue != null && item.ActualValue.DataSourceFieldType == typeof(decimal))
                    {
                        item.ActualValue.NumericFormat.Precision = 2;
                        // With Number format, Precision 2, a group separator and the Ones unit (no
                        // thousands or millions scaling), a value of 1234567.891 is shown as
                        // 1,234,567.89 in a culture that uses commas and points.
                        item.ActualValue.NumericFormat.FormatType = DataItemNumericFormatType.Number;
                        item.ActualValue.NumericFormat.IncludeGroupSeparator = true;
                        item.ActualValue.NumericFormat.Unit = DataItemNumericUnit.Ones;
                    }
                    if (item.TargetValue != null && item.TargetValue.DataSourceFieldType == typeof(decimal))
                    {
                        item.TargetValue.NumericFormat.Precision = 2;
                        item.TargetValue.NumericFormat.FormatType = DataItemNumericFormatType.Number;
                        item.TargetValue.NumericFormat.IncludeGroupSeparator = true;
                        item.TargetValue.NumericFormat.Unit = DataItemNumericUnit.Ones;
                    }
                })
               );
            }
        }
        /// <summary>
        /// Hooks only items added after the designer opened. For charts it subscribes to new panes
        /// and to the series of panes the chart already has.
        /// </summary>
        private void Dashboard_ItemCollectionChanged(object sender, NotifyingCollectionChangedEventArgs<DashboardItem> e)
        {
            foreach (var dashboardItem in e.AddedItems)
            {
                if (dashboardItem is GridDashboardItem)
                    ((GridDashboardItem)dashboardItem).Columns.CollectionChanged += Columns_CollectionChanged;
                else if (dashboardItem is ChartDashboardItem)
                {
                    var c = (ChartDashboardItem)dashboardItem;
                    c.Panes.BeforeItemAdded += Chart_Panes_BeforeItemAdded;
                    foreach (var item in c.Panes)
                        item.Series.BeforeItemAdded += Series_BeforeItemAdded;
                }
                else if (dashboardItem is CardDashboardItem)
                    ((CardDashboardItem)dashboardItem).Cards.CollectionChanged += Cards_CollectionChanged;
                else if (dashboardItem is GaugeDashboardItem)
                    ((GaugeDashboardItem)dashboardItem).Gauges.CollectionChanged += Gauges_CollectionChanged;
                else if (dashboardItem is PieDashboardItem)
                    ((PieDashboardItem)dashboardItem).Values.CollectionChanged += Pie_Values_CollectionChanged;
                else if (dashboardItem is PivotDashboardItem)
                    ((PivotDashboardItem)dashboardItem).Values.CollectionChanged += Pivot_Values_CollectionChanged;
            }
        }
        /// <summary>
        /// Pivot and pie values are measures, so the field type is read directly from the measure
        /// with no null wrapper to check.
        /// </summary>
        private void Pivot_Values_CollectionChanged(object sender, NotifyingCollectionChangedEventArgs<Measure> e)
        {
            foreach (var item in e.AddedItems)
            {
                designer.BeginInvoke(new MethodInvoker(() =>
                {
                    if (item.DataSourceFieldType == typeof(decimal))
                    {
                        item.NumericFormat.Precision = 2;
                        item.NumericFormat.FormatType = DataItemNumericFormatType.Number;
                        item.NumericFormat.IncludeGroupSeparator = true;
                        item.NumericFormat.Unit = DataItemNumericUnit.Ones;
                    }
                })
               );
            }
        }
        private void Pie_Values_CollectionChanged(object sender, NotifyingCollectionChangedEventArgs<Measure> e)
        {
            foreach (var item in e.AddedItems)
            {
                designer.BeginInvoke(new MethodInvoker(() =>
                {
                    if (item.DataSourceFieldType == typeof(decimal))
                    {
                        item.NumericFormat.Precision = 2;
                        item.NumericFormat.FormatType = DataItemNumericFormatType.Number;
                        item.NumericFormat.IncludeGroupSeparator = true;
                        item.NumericFormat.Unit = DataItemNumericUnit.Ones;
                    }
                })
               );
            }
        }
        private void Cards_CollectionChanged(object sender, NotifyingCollectionChangedEventArgs<Card> e)
        {
            foreach (var item in e.AddedItems)
            {
                designer.BeginInvoke(new MethodInvoker(() =>
                {
                    if (item.ActualValue != null && item.ActualValue.DataSourceFieldType == typeof(decimal))
                    {
                        item.ActualValue.NumericFormat.Precision = 2;
                        item.ActualValue.NumericFormat.FormatType = DataItemNumericFormatType.Number;
                        item.ActualValue.NumericFormat.IncludeGroupSeparator = true;
                        item.ActualValue.NumericFormat.Unit = DataItemNumericUnit.Ones;
                    }
                    if (item.TargetValue != null && item.TargetValue.DataSourceFieldType == typeof(decimal))
                    {
                        item.TargetValue.NumericFormat.Precision = 2;
                        item.TargetValue.NumericFormat.FormatType = DataItemNumericFormatType.Number;
                        item.TargetValue.NumericFormat.IncludeGroupSeparator = true;
                        item.TargetValue.NumericFormat.Unit = DataItemNumericUnit.Ones;
                    }
                })
               );
            }
        }
        /// <summary>
        /// A pane can arrive without a series collection; in that case no series hook is made and
        /// its series get no formatting.
        /// </summary>
        private void Chart_Panes_BeforeItemAdded(object sender, NotifyingCollectionBeforeItemAddedEventArgs<ChartPane> e)
        {
            if (e.Item?.Series != null)
                e.Item.Series.BeforeItemAdded += Series_BeforeItemAdded;
        }
        /// <summary>
        /// Runs before the series enters the pane. Only SimpleSeries are handled; other series
        /// kinds pass through unchanged.
        /// </summary>
        private void Series_BeforeItemAdded(object sender, NotifyingCollectionBeforeItemAddedEventArgs<ChartSeries> e)
        {
            if (e.Item is SimpleSeries)
            {
                SimpleSeries simpleSeries = (SimpleSeries)e.Item;
                designer.BeginInvoke(new MethodInvoker(() =>
                {
                    // The point label content is set to the value for every simple series,
                    // whatever its field type. Showing labels and formatting numbers happen only
                    // for decimal values.
                    simpleSeries.PointLabelOptions.ContentType = PointLabelContentTypeEx.Value;
                    // The null-conditional check means a series with no value yet compares null to
                    // typeof(decimal), which is false, so it is skipped.
                    if (simpleSeries.Value?.DataSourceFieldType == typeof(decimal))
                    {
                        simpleSeries.Value.NumericFormat.Precision = 2;
                        simpleSeries.Value.NumericFormat.FormatType = DataItemNumericFormatType.Number;
                        simpleSeries.Value.NumericFormat.IncludeGroupSeparator = true;
                        simpleSeries.Value.NumericFormat.Unit = DataItemNumericUnit.Ones;
                        simpleSeries.Value.ShowValues = true;
                    }
                })
               );
            }
        }
        /// <summary>
        /// Grid columns come in two kinds. Dimension columns format their Dimension and measure
        /// columns format their Measure; any other column kind is ignored.
        /// </summary>
        private void Columns_CollectionChanged(object sender, NotifyingCollectionChangedEventArgs<GridColumnBase> e)
        {
            foreach (var addedItem in e.AddedItems)
            {
                if (addedItem is GridDimensionColumn)
                {
                    designer.BeginInvoke(new MethodInvoker(() =>
                    {
                        var dimension = (GridDimensionColumn)addedItem;
                        // A dimension column without a bound dimension is skipped, which avoids a
                        // null dereference on Dimension.
                        if (dimension.Dimension != null && dimension.Dimension.DataSourceFieldType == typeof(decimal))
                        {
                            dimension.Dimension.NumericFormat.Precision = 2;
                            dimension.Dimension.NumericFormat.FormatType = DataItemNumericFormatType.Number;
                            dimension.Dimension.NumericFormat.IncludeGroupSeparator = true;
                            dimension.Dimension.NumericFormat.Unit = DataItemNumericUnit.Ones;
                        }
                    })
                );
                }
                else if (addedItem is GridMeasureColumn)
                {
                    designer.BeginInvoke(new MethodInvoker(() =>
                    {
                        var measure = (GridMeasureColumn)addedItem;
                        if (measure.Measure != null && measure.Measure.DataSourceFieldType == typeof(decimal))
                        {
                            measure.Measure.NumericFormat.Precision = 2;
                            measure.Measure.NumericFormat.FormatType = DataItemNumericFormatType.Number;
                            measure.Measure.NumericFormat.IncludeGroupSeparator = true;
                            measure.Measure.NumericFormat.Unit = DataItemNumericUnit.Ones;
                        }
                    })
                );
                }
            }
        }
    }
}
