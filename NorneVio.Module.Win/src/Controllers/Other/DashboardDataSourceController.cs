/*
 * Whenever a view of IDashboardData objects is activated, this installs a
 * CustomDashboardDesignerManager on the frame's WinShowDashboardDesignerController. The manager is
 * built from the running Application, so the dashboard designer opens through it.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win.Controllers;
using DevExpress.ExpressApp.Dashboards.Win;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.Win.Controllers.Other
{
    public partial class DashboardDataSourceController : ObjectViewController<ObjectView, IDashboardData>
    {
        public DashboardDataSourceController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.

            var showDashboardDesignerController = Frame.GetController<WinShowDashboardDesignerController>();
            // GetController returns null when the frame has no such controller, and the default
            // designer manager then stays in place.
            if (showDashboardDesignerController != null)
            {
                showDashboardDesignerController.DashboardDesignerManager = new CustomDashboardDesignerManager(Application);
            }
        }
    }
}
