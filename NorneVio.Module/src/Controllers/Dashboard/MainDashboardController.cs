/*
 * Adds a batch invoicing action to the six dashboards listed in the constructor. Execute creates a
 * new NPBatchInvoicing object in its own object space and shows that object's detail view in a
 * popup. When the popup is accepted, the dashboard view is refreshed, so its widgets reflect what
 * the popup changed.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.BusinessObjects.NonPersistent;

namespace NorneVio.Module.Controllers.Dashboard
{
    public partial class MainDashboardController : ViewController
    {
        public MainDashboardController()
        {
            InitializeComponent();
            // A semicolon-separated list of view ids; the controller is active only on a view
            // whose id is one of these six.
            TargetViewId = "Dashboard;DashboardTranslator;DashboardManager;DashboardOneColumn;DashboardTranslatorOneColumn;DashboardManagerOneColumn";
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
        }
        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }

        private void DashboardBatchInvoicingAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Create and show the View.
            var os = Application.CreateObjectSpace(typeof(NPBatchInvoicing));
            var obj = os.CreateObject<NPBatchInvoicing>();
            var dv = Application.CreateDetailView(os, obj);
            // The delegate runs when the popup's accept action is executed. The popup uses its own
            // object space, so the dashboard needs this refresh to show the result.
            Application.ShowViewStrategy.ShowViewInPopupWindow(dv, () => View.Refresh(true));
        }
    }
}
