// Stand-in for the small XAF modules NorneVio lists (Scheduler, PivotGrid, PivotChart, Chart, Objects, ViewVariants, Logic): only what NorneVio calls.
using System;

namespace DevExpress.ExpressApp.Scheduler
{
    public class SchedulerModuleBase : DevExpress.ExpressApp.ModuleBase
    {
        public SchedulerModuleBase()
        {
        }
    }
}

namespace DevExpress.ExpressApp.Scheduler.Win
{
    public sealed class SchedulerWindowsFormsModule : DevExpress.ExpressApp.Scheduler.SchedulerModuleBase
    {
        public SchedulerWindowsFormsModule()
        {
        }
    }
}

namespace DevExpress.ExpressApp.PivotGrid
{
    public class PivotGridModule : DevExpress.ExpressApp.ModuleBase
    {
        public PivotGridModule()
        {
        }
    }
}

namespace DevExpress.ExpressApp.PivotGrid.Win
{
    public sealed class PivotGridWindowsFormsModule : DevExpress.ExpressApp.ModuleBase
    {
        public PivotGridWindowsFormsModule()
        {
            RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.PivotGrid.PivotGridModule));
        }
    }
}

namespace DevExpress.ExpressApp.PivotChart
{
    /// <summary>Marker: the namespace is imported by the program but none of its types are used.</summary>
    public static class NamespaceMarker
    {
    }
}

namespace DevExpress.ExpressApp.Chart
{
    public class ChartModule : DevExpress.ExpressApp.ModuleBase
    {
        public ChartModule()
        {
        }
    }
}

namespace DevExpress.ExpressApp.Chart.Win
{
    public sealed class ChartWindowsFormsModule : DevExpress.ExpressApp.ModuleBase
    {
        public ChartWindowsFormsModule()
        {
            RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Chart.ChartModule));
        }
    }
}

namespace DevExpress.ExpressApp.Objects
{
    public sealed class BusinessClassLibraryCustomizationModule : DevExpress.ExpressApp.ModuleBase
    {
        public BusinessClassLibraryCustomizationModule()
        {
        }
    }
}

namespace DevExpress.ExpressApp.ViewVariantsModule
{
    public sealed class ViewVariantsModule : DevExpress.ExpressApp.ModuleBase
    {
        public ViewVariantsModule()
        {
        }
    }
}

namespace DevExpress.ExpressApp.Logic
{
    /// <summary>Marker: the namespace is imported by the program but none of its types are used.</summary>
    public static class NamespaceMarker
    {
    }
}
