// Stand-in for DevExpress.ExpressApp.ReportsV2 (+ .Win) and DevExpress.ExpressApp.Reports (stored reports, predefined reports, preview): only what NorneVio calls.
using System;
using System.Collections.Generic;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.XtraReports.UI;

namespace DevExpress.ExpressApp.ReportsV2
{
    /// <summary>A stored report: what the storage needs to build the XtraReport.</summary>
    public interface IReportDataV2
    {
        string DisplayName { get; }
        Type PredefinedReportType { get; }
        bool IsPredefined { get; }
        bool IsInplaceReport { get; }
    }

    public interface IReportContainer
    {
        XtraReport Report { get; }
    }

    public class ReportContainer : IReportContainer
    {
        public ReportContainer(XtraReport report)
        {
            Report = report;
        }

        public XtraReport Report { get; private set; }
    }

    public interface IReportStorage
    {
        XtraReport LoadReport(IReportDataV2 reportData);
        string GetReportContainerHandle(IReportDataV2 reportData);
        IReportContainer GetReportContainerByHandle(string handle);
    }

    /// <summary>
    /// Builds reports from stored report data and hands out string handles for them: a predefined
    /// report is made from its class, any other as an empty report with the stored display name.
    /// </summary>
    public class ReportsStorage : IReportStorage
    {
        private readonly Dictionary<string, IReportDataV2> reportsByHandle = new Dictionary<string, IReportDataV2>();

        public virtual XtraReport LoadReport(IReportDataV2 reportData)
        {
            if (reportData == null)
            {
                return null;
            }
            XtraReport report = null;
            if (reportData.PredefinedReportType != null && typeof(XtraReport).IsAssignableFrom(reportData.PredefinedReportType))
            {
                report = (XtraReport)Activator.CreateInstance(reportData.PredefinedReportType);
            }
            // A report data whose PredefinedReportType is null, or not an XtraReport, comes back
            // as an empty XtraReport in this stub that carries only the stored display name; XAF's
            // ReportsStorage restores the layout saved with the report data, so user-designed
            // reports keep their bands and controls there.
            if (report == null)
            {
                report = new XtraReport();
            }
            report.DisplayName = reportData.DisplayName;
            return report;
        }

        public virtual string GetReportContainerHandle(IReportDataV2 reportData)
        {
            if (reportData == null)
            {
                return null;
            }
            foreach (KeyValuePair<string, IReportDataV2> pair in reportsByHandle)
            {
                if (ReferenceEquals(pair.Value, reportData))
                {
                    return pair.Key;
                }
            }
            string handle = "report:" + Guid.NewGuid().ToString("N");
            reportsByHandle[handle] = reportData;
            return handle;
        }

        public virtual IReportContainer GetReportContainerByHandle(string handle)
        {
            IReportDataV2 reportData;
            if (handle == null || !reportsByHandle.TryGetValue(handle, out reportData))
            {
                return null;
            }
            return new ReportContainer(LoadReport(reportData));
        }
    }

    public interface IReportObjectSpaceProvider
    {
        IObjectSpace CreateObjectSpace(Type type);
    }

    /// <summary>Object spaces for reading report data, taken from the application.</summary>
    public class ApplicationReportObjectSpaceProvider : IReportObjectSpaceProvider
    {
        private readonly XafApplication application;

        public ApplicationReportObjectSpaceProvider(XafApplication application)
        {
            this.application = application;
        }

        public IObjectSpace CreateObjectSpace(Type type)
        {
            return application != null ? application.CreateObjectSpace(type) : null;
        }
    }

    public static class ReportDataProvider
    {
        private static IReportStorage reportsStorage = new ReportsStorage();

        public static IReportStorage ReportsStorage
        {
            get { return reportsStorage; }
            set { reportsStorage = value ?? new ReportsStorage(); }
        }

        public static IReportObjectSpaceProvider ReportObjectSpaceProvider { get; set; }
    }

    public class BeforeShowPreviewEventArgs : EventArgs
    {
        public BeforeShowPreviewEventArgs(XtraReport report)
        {
            Report = report;
        }

        public XtraReport Report { get; private set; }
    }

    /// <summary>Applies criteria and parameters to a report's data source before it is printed or previewed.</summary>
    public class ReportsDataSourceHelper
    {
        public event EventHandler<BeforeShowPreviewEventArgs> BeforeShowPreview;

        public CriteriaOperator LastCriteria { get; private set; }
        public object LastParametersObject { get; private set; }

        /// <summary>
        /// Narrows the report's XAF data source by the criteria (added to the data source's own), so the
        /// document lists only the objects the caller chose, e.g. the one invoice being printed; then lets
        /// the BeforeShowPreview handlers finish the report.
        /// </summary>
        public virtual void SetupBeforePrint(XtraReport report, object parametersObject = null, CriteriaOperator criteria = null, bool canApplyCriteria = true, DevExpress.Xpo.SortProperty[] sortProperty = null, bool canApplySortProperty = true)
        {
            LastParametersObject = parametersObject;
            LastCriteria = canApplyCriteria ? criteria : null;
            // sortProperty and canApplySortProperty are ignored here, and parametersObject is only
            // recorded in LastParametersObject; XAF's helper also applies the sorting and passes
            // the parameters object to the report. Only the criteria reach the data source, and
            // only when it is a CollectionDataSource.
            DevExpress.Persistent.Base.ReportsV2.CollectionDataSource source = report != null ? report.DataSource as DevExpress.Persistent.Base.ReportsV2.CollectionDataSource : null;
            if (canApplyCriteria && !ReferenceEquals(criteria, null) && source != null)
            {
                source.Criteria = CriteriaOperator.And(source.Criteria, criteria);
            }
            if (report != null)
            {
                RaiseBeforeShowPreview(report);
            }
        }

        public void RaiseBeforeShowPreview(XtraReport report)
        {
            EventHandler<BeforeShowPreviewEventArgs> handler = BeforeShowPreview;
            if (handler != null)
            {
                handler(this, new BeforeShowPreviewEventArgs(report));
            }
        }
    }

    /// <summary>Cache of the in-place reports offered per object type.</summary>
    public class InplaceReportsCacheHelper
    {
        private readonly Dictionary<Type, List<IReportDataV2>> cache = new Dictionary<Type, List<IReportDataV2>>();

        public IDictionary<Type, List<IReportDataV2>> Cache
        {
            get { return cache; }
        }

        /// <summary>
        /// The in-place reports whose data type is the given type or one of its bases, read once per type from
        /// the stored reports of the record type (until the cache is cleared).
        /// </summary>
        public List<IReportDataV2> GetReportDataList(Type objectType, Type recordType)
        {
            List<IReportDataV2> list;
            if (objectType == null)
            {
                return new List<IReportDataV2>();
            }
            if (!cache.TryGetValue(objectType, out list))
            {
                list = new List<IReportDataV2>();
                IReportObjectSpaceProvider provider = ReportDataProvider.ReportObjectSpaceProvider;
                IObjectSpace space = provider != null ? provider.CreateObjectSpace(recordType) : null;
                if (space != null)
                {
                    foreach (object item in space.GetObjects(recordType))
                    {
                        DevExpress.Persistent.BaseImpl.ReportDataV2 record = item as DevExpress.Persistent.BaseImpl.ReportDataV2;
                        if (record != null && record.IsInplaceReport && record.DataType != null && record.DataType.IsAssignableFrom(objectType))
                        {
                            list.Add(record);
                        }
                    }
                }
                list.Sort((a, b) => string.Compare(a.DisplayName, b.DisplayName, StringComparison.CurrentCulture));
                cache[objectType] = list;
            }
            return list;
        }

        public void ClearInplaceReportsCache()
        {
            cache.Clear();
        }
    }

    public class PredefinedReportInfo
    {
        public PredefinedReportInfo(Type reportType, string displayName, Type dataType, bool isInplaceReport)
        {
            ReportType = reportType;
            DisplayName = displayName;
            DataType = dataType;
            IsInplaceReport = isInplaceReport;
        }

        public Type ReportType { get; private set; }
        public string DisplayName { get; private set; }
        public Type DataType { get; private set; }
        public bool IsInplaceReport { get; private set; }
    }

    /// <summary>Module updater that registers the predefined reports of a module.</summary>
    public class PredefinedReportsUpdater : DevExpress.ExpressApp.Updating.ModuleUpdater
    {
        private readonly List<PredefinedReportInfo> reports = new List<PredefinedReportInfo>();

        public PredefinedReportsUpdater(XafApplication application, IObjectSpace objectSpace, Version currentDBVersion) : base(objectSpace, currentDBVersion)
        {
            Application = application;
        }

        public XafApplication Application { get; private set; }

        public IList<PredefinedReportInfo> PredefinedReports
        {
            get { return reports; }
        }

        public void AddPredefinedReport<T>(string displayName, Type dataType = null, bool isInplaceReport = false) where T : XtraReport
        {
            reports.Add(new PredefinedReportInfo(typeof(T), displayName, dataType, isInplaceReport));
        }

        /// <summary>
        /// Keeps one stored record (of the reports module's ReportDataType) per registered report: a missing
        /// one is created, an existing one (found by its report class) takes the registered name, data type
        /// and in-place flag.
        /// </summary>
        public override void UpdateDatabaseAfterUpdateSchema()
        {
            base.UpdateDatabaseAfterUpdateSchema();
            ReportsModuleV2 module = Application != null ? ReportsModuleV2.FindReportsModule(Application.Modules) : null;
            Type recordType = module != null && module.ReportDataType != null ? module.ReportDataType : typeof(DevExpress.Persistent.BaseImpl.ReportDataV2);
            List<DevExpress.Persistent.BaseImpl.ReportDataV2> stored = new List<DevExpress.Persistent.BaseImpl.ReportDataV2>();
            foreach (object item in ObjectSpace.GetObjects(recordType))
            {
                stored.Add((DevExpress.Persistent.BaseImpl.ReportDataV2)item);
            }
            foreach (PredefinedReportInfo info in reports)
            {
                DevExpress.Persistent.BaseImpl.ReportDataV2 record = stored.Find(x => x.PredefinedReportType == info.ReportType);
                if (record == null)
                {
                    record = (DevExpress.Persistent.BaseImpl.ReportDataV2)ObjectSpace.CreateObject(recordType);
                    record.PredefinedReportType = info.ReportType;
                    stored.Add(record);
                }
                record.DisplayName = info.DisplayName;
                record.DataType = info.DataType;
                record.IsInplaceReport = info.IsInplaceReport;
            }
        }
    }

    public class CustomShowPreviewEventArgs : EventArgs
    {
        public CustomShowPreviewEventArgs(string reportContainerHandle, object parametersObject, CriteriaOperator criteria, bool canApplyCriteria, DevExpress.Xpo.SortProperty[] sortProperty, bool canApplySortProperty)
        {
            ReportContainerHandle = reportContainerHandle;
            ParametersObject = parametersObject;
            Criteria = criteria;
            CanApplyCriteria = canApplyCriteria;
            SortProperty = sortProperty;
            CanApplySortProperty = canApplySortProperty;
        }

        public string ReportContainerHandle { get; private set; }
        public object ParametersObject { get; private set; }
        public CriteriaOperator Criteria { get; private set; }
        public bool CanApplyCriteria { get; private set; }
        public DevExpress.Xpo.SortProperty[] SortProperty { get; private set; }
        public bool CanApplySortProperty { get; private set; }
        public bool Handled { get; set; }
    }

    /// <summary>Shows report previews; CustomShowPreview lets handlers show them their own way.</summary>
    public class ReportServiceController : DevExpress.ExpressApp.ViewController
    {
        public event EventHandler<CustomShowPreviewEventArgs> CustomShowPreview;

        public virtual void ShowPreview(string reportContainerHandle)
        {
            ShowPreview(reportContainerHandle, null, null, true, null, true);
        }

        public virtual void ShowPreview(string reportContainerHandle, CriteriaOperator criteria)
        {
            ShowPreview(reportContainerHandle, null, criteria, true, null, true);
        }

        public virtual void ShowPreview(string reportContainerHandle, object parametersObject, CriteriaOperator criteria, bool canApplyCriteria, DevExpress.Xpo.SortProperty[] sortProperty, bool canApplySortProperty)
        {
            CustomShowPreviewEventArgs args = new CustomShowPreviewEventArgs(reportContainerHandle, parametersObject, criteria, canApplyCriteria, sortProperty, canApplySortProperty);
            EventHandler<CustomShowPreviewEventArgs> handler = CustomShowPreview;
            if (handler != null)
            {
                handler(this, args);
            }
            if (!args.Handled)
            {
                ShowPreviewCore(args);
            }
        }

        /// <summary>The standard preview: the report is set up (which hands it to the module's BeforeShowPreview handlers).</summary>
        protected virtual void ShowPreviewCore(CustomShowPreviewEventArgs args)
        {
            // No preview window opens in this stub: the default path only loads the report and
            // runs SetupBeforePrint. In XAF the standard preview also shows the report to the
            // user, so without a CustomShowPreview handler that sets Handled and shows the report
            // itself, nothing is displayed here.
            IReportContainer container = ReportDataProvider.ReportsStorage.GetReportContainerByHandle(args.ReportContainerHandle);
            if (container == null || container.Report == null)
            {
                return;
            }
            SetupBeforePrint(container.Report, args.ParametersObject, args.Criteria, args.CanApplyCriteria, args.SortProperty, args.CanApplySortProperty);
        }

        public virtual void SetupBeforePrint(XtraReport report, object parametersObject, CriteriaOperator criteria, bool canApplyCriteria, DevExpress.Xpo.SortProperty[] sortProperty, bool canApplySortProperty)
        {
            ReportsModuleV2 module = Application != null ? ReportsModuleV2.FindReportsModule(Application.Modules) : null;
            if (module != null)
            {
                module.ReportsDataSourceHelper.SetupBeforePrint(report, parametersObject, criteria, canApplyCriteria, sortProperty, canApplySortProperty);
            }
        }
    }

    /// <summary>
    /// Offers the Show in Report action listing the in-place reports for the view's class (item id and caption:
    /// the report's name); running an item previews that report for the selected objects.
    /// </summary>
    public class PrintSelectionBaseController : DevExpress.ExpressApp.ViewController
    {
        public enum ActionEnabledMode
        {
            None,
            ModifiedChanged,
            ViewMode
        }

        public PrintSelectionBaseController()
        {
            ShowInReportAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this, "ShowInReportV2", "Reports");
            ShowInReportAction.Caption = "Show in Report";
            ShowInReportAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            ShowInReportAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            ShowInReportAction.Execute += ShowInReportAction_Execute;
        }

        public DevExpress.ExpressApp.Actions.SingleChoiceAction ShowInReportAction { get; private set; }

        /// <summary>ModifiedChanged: the action is off while the view's object space holds unsaved changes.</summary>
        public ActionEnabledMode ShowInReportActionEnableMode { get; set; }

        protected override void OnActivated()
        {
            base.OnActivated();
            ShowInReportAction.Items.Clear();
            ReportsModuleV2 module = Application != null ? ReportsModuleV2.FindReportsModule(Application.Modules) : null;
            ShowInReportAction.Active["InplaceReports"] = module != null && module.EnableInplaceReports && View != null && View.ObjectTypeInfo != null;
            if (ShowInReportAction.Active["InplaceReports"])
            {
                foreach (IReportDataV2 report in module.InplaceReportsCacheHelper.GetReportDataList(View.ObjectTypeInfo.Type, module.ReportDataType))
                {
                    ShowInReportAction.Items.Add(new DevExpress.ExpressApp.Actions.ChoiceActionItem(report.DisplayName, report.DisplayName, report));
                }
            }
            if (ObjectSpace != null)
            {
                ObjectSpace.ModifiedChanged += ObjectSpace_ModifiedChanged;
            }
            UpdateEnabled();
        }

        /// <summary>Controllers waiting for the list's first change (to edit it) get it once the view shows.</summary>
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            if (ShowInReportAction.Items.Count > 0)
            {
                ShowInReportAction.Items[0] = ShowInReportAction.Items[0];
            }
        }

        protected override void OnDeactivated()
        {
            if (ObjectSpace != null)
            {
                ObjectSpace.ModifiedChanged -= ObjectSpace_ModifiedChanged;
            }
            base.OnDeactivated();
        }

        private void ObjectSpace_ModifiedChanged(object sender, EventArgs e)
        {
            UpdateEnabled();
        }

        private void UpdateEnabled()
        {
            ShowInReportAction.Enabled["ObjectSpaceModified"] = ShowInReportActionEnableMode != ActionEnabledMode.ModifiedChanged || ObjectSpace == null || !ObjectSpace.IsModified;
        }

        /// <summary>Previews the chosen report narrowed to the selected objects by their keys.</summary>
        private void ShowInReportAction_Execute(object sender, DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventArgs e)
        {
            IReportDataV2 report = e.SelectedChoiceActionItem != null ? e.SelectedChoiceActionItem.Data as IReportDataV2 : null;
            ReportServiceController service = Frame != null ? Frame.GetController<ReportServiceController>() : null;
            if (report == null || service == null || View.ObjectTypeInfo.KeyMember == null)
            {
                return;
            }
            List<CriteriaOperator> keys = new List<CriteriaOperator>();
            foreach (object selected in e.SelectedObjects)
            {
                keys.Add(new OperandValue(ObjectSpace.GetKeyValue(selected)));
            }
            CriteriaOperator criteria = new InOperator(new OperandProperty(View.ObjectTypeInfo.KeyMember.Name), keys);
            service.ShowPreview(ReportDataProvider.ReportsStorage.GetReportContainerHandle(report), criteria);
        }
    }

    /// <summary>
    /// Offers Show Report on the list and detail views of stored reports: it previews the selected
    /// report through the frame's report service (so the program's preview handler shows it).
    /// </summary>
    public class ExecuteReportController : DevExpress.ExpressApp.ViewController
    {
        public ExecuteReportController()
        {
            TargetObjectType = typeof(IReportDataV2);
            ExecuteReportAction = new DevExpress.ExpressApp.Actions.SimpleAction(this, "ExecuteReportV2", "Reports");
            ExecuteReportAction.Caption = "Show Report";
            ExecuteReportAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            ExecuteReportAction.Execute += ExecuteReportAction_Execute;
        }

        public DevExpress.ExpressApp.Actions.SimpleAction ExecuteReportAction { get; private set; }

        private void ExecuteReportAction_Execute(object sender, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e)
        {
            var reportData = View.CurrentObject as IReportDataV2;
            ReportServiceController service = Frame.GetController<ReportServiceController>();
            if (reportData == null || service == null)
            {
                return;
            }
            service.ShowPreview(ReportDataProvider.ReportsStorage.GetReportContainerHandle(reportData));
        }
    }

    public sealed class ReportsModuleV2 : DevExpress.ExpressApp.ModuleBase
    {
        private readonly ReportsDataSourceHelper reportsDataSourceHelper = new ReportsDataSourceHelper();
        private readonly InplaceReportsCacheHelper inplaceReportsCacheHelper = new InplaceReportsCacheHelper();

        public ReportsModuleV2()
        {
            ReportDataType = typeof(DevExpress.Persistent.BaseImpl.ReportDataV2);
            EnableInplaceReports = true;
        }

        public Type ReportDataType { get; set; }
        public bool EnableInplaceReports { get; set; }

        public ReportsDataSourceHelper ReportsDataSourceHelper
        {
            get { return reportsDataSourceHelper; }
        }

        public InplaceReportsCacheHelper InplaceReportsCacheHelper
        {
            get { return inplaceReportsCacheHelper; }
        }

        public override void Setup(XafApplication application)
        {
            base.Setup(application);
            // The reports are read through the application being set up (one per process in the program).
            ReportDataProvider.ReportObjectSpaceProvider = new ApplicationReportObjectSpaceProvider(application);
        }

        public static ReportsModuleV2 FindReportsModule(DevExpress.ExpressApp.ModuleList modules)
        {
            return modules != null ? modules.FindModule<ReportsModuleV2>() : null;
        }
    }
}

namespace DevExpress.ExpressApp.ReportsV2.Win
{
    public sealed class ReportsWindowsFormsModuleV2 : DevExpress.ExpressApp.ModuleBase
    {
        public ReportsWindowsFormsModuleV2()
        {
            RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.ReportsV2.ReportsModuleV2));
        }
    }
}

namespace DevExpress.ExpressApp.Reports
{
    /// <summary>Marker: the classic reports namespace is imported by the program but none of its types are used.</summary>
    public static class NamespaceMarker
    {
    }
}
