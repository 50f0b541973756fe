// Stand-in for DevExpress.ExpressApp.Dashboards (+ .Win) (stored dashboards, viewer item, designer and wizard hooks): only what NorneVio calls.
// A stored dashboard (IDashboardData) opens in the DashboardViewer_DetailView (its viewer loads the records through an object
// space); New Dashboard and Edit Dashboard open the designer through the frame's designer manager and store its XML in Content.
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;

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
    /// <summary>Model item of the dashboard viewer in the DashboardViewer_DetailView.</summary>
    public interface IModelDashboardViewerItem : IModelViewItem
    {
    }

    /// <summary>View item that shows a stored dashboard in a viewer control.</summary>
    [DevExpress.ExpressApp.Editors.ViewItem(typeof(IModelDashboardViewerItem))]
    public class WinDashboardViewerViewItem : DevExpress.ExpressApp.Editors.ViewItem, DevExpress.ExpressApp.Editors.IComplexViewItem
    {
        private DevExpress.DashboardWin.DashboardViewer viewer;
        private XafApplication application;

        public WinDashboardViewerViewItem(IModelDashboardViewerItem model, Type objectType) : base(objectType, model.Id)
        {
            Caption = string.Empty;
        }

        public DevExpress.DashboardWin.DashboardViewer Viewer
        {
            get { return viewer; }
        }

        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            this.application = application;
        }

        protected override object CreateControlCore()
        {
            viewer = new DevExpress.DashboardWin.DashboardViewer { Dock = DockStyle.Fill, Height = 600 };
            viewer.DataLoader = source => DashboardDesignerManager.LoadRecords(application, source);
            ShowDashboard();
            return viewer;
        }

        protected override void OnCurrentObjectChanged()
        {
            base.OnCurrentObjectChanged();
            ShowDashboard();
        }

        public override void Refresh()
        {
            base.Refresh();
            ShowDashboard();
        }

        private void ShowDashboard()
        {
            if (viewer != null)
            {
                DevExpress.Persistent.Base.IDashboardData data = CurrentObject as DevExpress.Persistent.Base.IDashboardData;
                viewer.Dashboard = DevExpress.DashboardCommon.Dashboard.FromXml(data != null ? data.Content : null);
            }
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
            using (Form form = new Form { Name = "DashboardDesignerForm", Width = 1100, Height = 700, StartPosition = FormStartPosition.CenterScreen })
            {
                DevExpress.DashboardWin.DashboardDesigner designer = new DevExpress.DashboardWin.DashboardDesigner { Dock = DockStyle.Fill };
                designer.DataLoader = source => LoadRecords(application, source);
                designer.Dashboard = DevExpress.DashboardCommon.Dashboard.FromXml(dashboardXml);
                // The business class of a data source is chosen on the XAF type page, whatever service customizes the wizard.
                designer.DefaultWizardCustomization = customization =>
                {
                    customization.RegisterPage<ChooseXafTypePage<DevExpress.DashboardCommon.DashboardDataSourceModel>, ChooseXafTypePage<DevExpress.DashboardCommon.DashboardDataSourceModel>>();
                    customization.RegisterPage<IChooseXafTypePageView, ChooseXafTypePageView>();
                    customization.StartPage = typeof(ChooseXafTypePage<DevExpress.DashboardCommon.DashboardDataSourceModel>);
                    customization.RegisterInstance(application);
                };
                Button save = new Button { Name = "Save", Text = "Save", DialogResult = DialogResult.OK };
                Button cancel = new Button { Name = "Cancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(save);
                form.Controls.Add(designer);
                form.Controls.Add(buttons);
                form.CancelButton = cancel;
                form.Shown += (s, e) =>
                {
                    OnDesignerShown(designer);
                    form.Text = string.IsNullOrEmpty(designer.Text) ? "Dashboard Designer" : designer.Text;
                };
                return form.ShowDialog() == DialogResult.OK ? designer.Dashboard.ToXml() : null;
            }
        }

        /// <summary>The records of an object data source: the objects of its type in a new object space.</summary>
        internal static IEnumerable LoadRecords(XafApplication application, DevExpress.DashboardCommon.DashboardObjectDataSource source)
        {
            ITypeInfo typeInfo = application == null ? null : XafTypesInfo.Instance.PersistentTypes.FirstOrDefault(x => x.FullName == source.DataTypeName);
            if (typeInfo == null)
            {
                return new object[0];
            }
            return application.CreateObjectSpace(typeInfo.Type).GetObjects(typeInfo.Type);
        }

        /// <summary>The title of the dashboard's XML, or the given one when it has none.</summary>
        internal static string TitleOf(string dashboardXml, string otherwise)
        {
            string title = DevExpress.DashboardCommon.Dashboard.FromXml(dashboardXml).Title;
            return string.IsNullOrEmpty(title) ? otherwise : title;
        }

        protected virtual void OnDesignerShown(DevExpress.DashboardWin.DashboardDesigner dashboardDesigner)
        {
        }
    }

    /// <summary>Offers the Show Dashboard Designer action; the manager opens the designer.</summary>
    public class WinShowDashboardDesignerController : DevExpress.ExpressApp.ViewController
    {
        private DashboardDesignerManager dashboardDesignerManager;

        public WinShowDashboardDesignerController()
        {
            TargetObjectType = typeof(DevExpress.Persistent.Base.IDashboardData);
            ShowDesignerAction = new DevExpress.ExpressApp.Actions.SimpleAction(this, "ShowDashboardDesigner", "Edit");
            ShowDesignerAction.Caption = "Edit Dashboard";
            ShowDesignerAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            ShowDesignerAction.Execute += ShowDesignerAction_Execute;
        }

        public DevExpress.ExpressApp.Actions.SimpleAction ShowDesignerAction { get; private set; }

        /// <summary>The designer edits the current dashboard; a saved design becomes its Content (and its title, when synchronized).</summary>
        private void ShowDesignerAction_Execute(object sender, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e)
        {
            DevExpress.Persistent.Base.IDashboardData data = View.CurrentObject as DevExpress.Persistent.Base.IDashboardData;
            if (data == null)
            {
                return;
            }
            string xml = DashboardDesignerManager.ShowDesigner(data.Content);
            if (xml == null)
            {
                return;
            }
            data.Content = xml;
            if (data.SynchronizeTitle)
            {
                data.Title = DashboardDesignerManager.TitleOf(xml, data.Title);
            }
            View.ObjectSpace.CommitChanges();
            View.Refresh();
        }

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

    /// <summary>The type page's control: the application's persistent business classes; the one picked is the DataType.</summary>
    public class ChooseXafTypePageView : UserControl, IChooseXafTypePageView
    {
        private readonly XafTypeWizardParameters wizardParameters = new XafTypeWizardParameters();

        public ChooseXafTypePageView(XafApplication application)
        {
            ListBox types = new ListBox { Name = "Types", Dock = DockStyle.Fill, DisplayMember = "Name" };
            foreach (ITypeInfo typeInfo in XafTypesInfo.Instance.PersistentTypes.Where(x => x.IsPersistent && !x.IsAbstract && x.Type.IsClass
                && x.Type.Assembly != typeof(XafApplication).Assembly).OrderBy(x => x.Name))
            {
                types.Items.Add(typeInfo.Type);
            }
            types.SelectedIndexChanged += (s, e) => wizardParameters.DataType = types.SelectedItem as Type;
            Controls.Add(types);
            Controls.Add(new Label { Text = "Choose the business object type of the data source:", Dock = DockStyle.Top });
        }

        public XafTypeWizardParameters WizardParameters
        {
            get { return wizardParameters; }
        }
    }

    /// <summary>Wizard page where the business class of a dashboard data source is chosen.</summary>
    public class ChooseXafTypePage<TModel> : DevExpress.DataAccess.UI.Wizard.IWizardPage<TModel> where TModel : class
    {
        public ChooseXafTypePage(IChooseXafTypePageView view)
        {
            View = view;
        }

        public IChooseXafTypePageView View { get; private set; }
        public TModel Model { get; set; }

        /// <summary>The chosen type becomes the data source's record type.</summary>
        public virtual void Commit()
        {
            DevExpress.DashboardCommon.DashboardDataSourceModel model = Model as DevExpress.DashboardCommon.DashboardDataSourceModel;
            if (model != null)
            {
                model.ObjectType = View.WizardParameters.DataType;
            }
        }

        void DevExpress.DataAccess.UI.Wizard.IWizardPage<TModel>.Begin(TModel model)
        {
            Model = model;
        }

        object DevExpress.DataAccess.UI.Wizard.IWizardPage<TModel>.PageView
        {
            get { return View; }
        }
    }

    public sealed class DashboardsWindowsFormsModule : DevExpress.ExpressApp.ModuleBase
    {
        public const string DashboardViewerDetailViewId = "DashboardViewer_DetailView";

        public DashboardsWindowsFormsModule()
        {
            RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Dashboards.DashboardsModule));
        }

        /// <summary>Stored dashboards open in the viewer detail view (made in the model on first use: the viewer item alone).</summary>
        public override void Setup(XafApplication application)
        {
            base.Setup(application);
            application.DetailViewCreating += (s, e) =>
            {
                if (e.Obj is DevExpress.Persistent.Base.IDashboardData && e.ViewID == application.FindDetailViewId(e.Obj.GetType()))
                {
                    if (application.Model.Views[DashboardViewerDetailViewId] == null)
                    {
                        var view = (DevExpress.ExpressApp.Model.Core.ModelNode)DevExpress.ExpressApp.Model.Core.ModelGenerator.AddView(application.Model, DashboardViewerDetailViewId, typeof(IModelDetailView), null);
                        view.SetGeneratedValue("ModelClass", application.Model.BOModel.GetClass(e.Obj.GetType()));
                        view.GetChildNode("Items", typeof(IModelViewItems)).AddGeneratedNode(typeof(IModelDashboardViewerItem), "DashboardViewer");
                    }
                    e.ViewID = DashboardViewerDetailViewId;
                }
            };
        }
    }
}

namespace DevExpress.ExpressApp.SystemModule
{
    /// <summary>
    /// Offers the New Dashboard action in lists of stored dashboards. Declared here because NorneVio's MainWindowController
    /// reaches it with only DevExpress.ExpressApp.SystemModule (of the dashboard-related namespaces) imported.
    /// </summary>
    public class DashboardCreationWizardController : DevExpress.ExpressApp.ViewController
    {
        public DashboardCreationWizardController()
        {
            CreateDashboardAction = new DevExpress.ExpressApp.Actions.SimpleAction(this, "CreateDashboard", "ObjectsCreation");
            CreateDashboardAction.Caption = "New Dashboard";
            CreateDashboardAction.Execute += CreateDashboardAction_Execute;
            TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            TargetObjectType = typeof(DevExpress.Persistent.Base.IDashboardData);
        }

        public DevExpress.ExpressApp.Actions.SimpleAction CreateDashboardAction { get; private set; }

        /// <summary>Designs a new dashboard (through the frame's designer manager) and stores it under its title when saved.</summary>
        private void CreateDashboardAction_Execute(object sender, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e)
        {
            var showDesignerController = Frame.GetController<DevExpress.ExpressApp.Dashboards.Win.WinShowDashboardDesignerController>();
            var manager = showDesignerController != null ? showDesignerController.DashboardDesignerManager : new DevExpress.ExpressApp.Dashboards.Win.DashboardDesignerManager(Application);
            string xml = manager.ShowDesigner(null);
            if (xml == null)
            {
                return;
            }
            var module = Application.Modules.FindModule<DevExpress.ExpressApp.Dashboards.DashboardsModule>();
            Type dataType = module != null ? module.DashboardDataType : typeof(DevExpress.Persistent.BaseImpl.DashboardData);
            using (IObjectSpace objectSpace = Application.CreateObjectSpace(dataType))
            {
                var data = (DevExpress.Persistent.Base.IDashboardData)objectSpace.CreateObject(dataType);
                data.Title = DevExpress.ExpressApp.Dashboards.Win.DashboardDesignerManager.TitleOf(xml, "New Dashboard");
                data.Content = xml;
                objectSpace.CommitChanges();
            }
            View.ObjectSpace.Refresh();
        }
    }
}
