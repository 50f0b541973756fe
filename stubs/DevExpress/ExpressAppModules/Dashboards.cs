// Stand-in for DevExpress.ExpressApp.Dashboards (+ .Win) (stored dashboards, viewer item, designer and wizard hooks): only what NorneVio calls.
using System;
using DevExpress.ExpressApp;

namespace DevExpress.ExpressApp.Dashboards
{
    public sealed class DashboardsModule : DevExpress.ExpressApp.ModuleBase
    {
        public DashboardsModule()
        {
            DashboardDataType = typeof(DevExpress.Persistent.BaseImpl.DashboardData);
        }

        public Type DashboardDataType { get; set; }

        /// <summary>Stores a predefined dashboard: creates the record with the title unless one with that title exists.</summary>
        public static T AddDashboardData<T>(IObjectSpace objectSpace, string title, string xmlContent) where T : DevExpress.Persistent.Base.IDashboardData
        {
            T existing = objectSpace.FindObject<T>(new DevExpress.Data.Filtering.BinaryOperator("Title", title));
            if (existing != null)
            {
                return existing;
            }
            T data = objectSpace.CreateObject<T>();
            data.Title = title;
            data.Content = xmlContent;
            return data;
        }
    }
}

namespace DevExpress.ExpressApp.Dashboards.Win
{
    /// <summary>View item that shows a stored dashboard in a viewer control.</summary>
    public class WinDashboardViewerViewItem : DevExpress.ExpressApp.Editors.ViewItem
    {
        private DevExpress.DashboardWin.DashboardViewer viewer;

        public WinDashboardViewerViewItem(Type objectType, string id) : base(objectType, id)
        {
        }

        public DevExpress.DashboardWin.DashboardViewer Viewer
        {
            get { return viewer; }
        }

        protected override object CreateControlCore()
        {
            viewer = new DevExpress.DashboardWin.DashboardViewer();
            return viewer;
        }
    }

    /// <summary>Opens the dashboard designer for stored dashboards.</summary>
    public class DashboardDesignerManager
    {
        protected XafApplication application;

        public DashboardDesignerManager(XafApplication application)
        {
            this.application = application;
        }

        /// <summary>Shows the designer for the dashboard's XML and returns the edited XML (null when cancelled).</summary>
        public virtual string ShowDesigner(string dashboardXml)
        {
            using (DevExpress.DashboardWin.DashboardDesigner designer = new DevExpress.DashboardWin.DashboardDesigner())
            {
                OnDesignerShown(designer);
                return dashboardXml;
            }
        }

        protected virtual void OnDesignerShown(DevExpress.DashboardWin.DashboardDesigner dashboardDesigner)
        {
        }
    }

    /// <summary>Offers the Show Dashboard Designer action; the manager opens the designer.</summary>
    public class WinShowDashboardDesignerController : DevExpress.ExpressApp.ViewController
    {
        private DashboardDesignerManager dashboardDesignerManager;

        public DashboardDesignerManager DashboardDesignerManager
        {
            get
            {
                if (dashboardDesignerManager == null)
                {
                    dashboardDesignerManager = new DashboardDesignerManager(Application);
                }
                return dashboardDesignerManager;
            }
            set { dashboardDesignerManager = value; }
        }
    }

    /// <summary>What the data source wizard collected so far.</summary>
    public class XafTypeWizardParameters
    {
        public Type DataType { get; set; }
    }

    public interface IChooseXafTypePageView
    {
        XafTypeWizardParameters WizardParameters { get; }
    }

    /// <summary>Wizard page where the business class of a dashboard data source is chosen.</summary>
    public class ChooseXafTypePage<TModel> where TModel : class
    {
        public ChooseXafTypePage(IChooseXafTypePageView view)
        {
            View = view;
        }

        public IChooseXafTypePageView View { get; private set; }
        public TModel Model { get; set; }

        public virtual void Commit()
        {
        }
    }

    public sealed class DashboardsWindowsFormsModule : DevExpress.ExpressApp.ModuleBase
    {
        public DashboardsWindowsFormsModule()
        {
            RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Dashboards.DashboardsModule));
        }
    }
}

namespace DevExpress.ExpressApp.SystemModule
{
    /// <summary>
    /// Offers the New Dashboard action. Declared here because NorneVio's MainWindowController
    /// reaches it with only DevExpress.ExpressApp.SystemModule (of the dashboard-related namespaces) imported.
    /// </summary>
    public class DashboardCreationWizardController : DevExpress.ExpressApp.ViewController
    {
        public DashboardCreationWizardController()
        {
            CreateDashboardAction = new DevExpress.ExpressApp.Actions.SimpleAction(this, "CreateDashboard", "ObjectsCreation");
            CreateDashboardAction.Caption = "New Dashboard";
        }

        public DevExpress.ExpressApp.Actions.SimpleAction CreateDashboardAction { get; private set; }
    }
}
