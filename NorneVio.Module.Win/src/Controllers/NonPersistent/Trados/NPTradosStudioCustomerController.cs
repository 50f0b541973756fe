/*
 * Supplies NPTradosStudioCustomer list views with their objects. While the controller is active,
 * every load of the non-persistent list asks TradosPackageHelper.GetStudioCustomers for the
 * current customers. The handler is attached on activation and removed on deactivation, so it
 * serves the list only while the view is active.
 */
using DevExpress.Utils;
using DevExpress.Xpo;
using DevExpress.XtraCharts;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using NorneVio.Module.Win.Helpers;
using System.Windows.Forms;
using DevExpress.ExpressApp;

namespace NorneVio.Module.Win.Controllers.NonPersistent.Trados
{
    public partial class NPTradosStudioCustomerController : ViewController
    {
        private System.ComponentModel.IContainer components = null;
        public NPTradosStudioCustomerController()
        {
            InitializeComponent();
            TargetObjectType = typeof(NPTradosStudioCustomer);
            // Only list views of NPTradosStudioCustomer activate it.
            TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            // Target required Views (via the TargetXXX properties) and create their Actions.
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            ((NonPersistentObjectSpace)(ObjectSpace)).ObjectsGetting += NPTradosStudioCustomerController_ObjectsGetting;
        }

        /// <summary>
        /// Runs on every load or refresh, and the helper receives the view's own object space.
        /// </summary>
        private void NPTradosStudioCustomerController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            e.Objects = TradosPackageHelper.GetStudioCustomers(ObjectSpace);
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Reloads once the controls exist, so the grid is filled through the handler attached
            // on activation.
            ObjectSpace.Refresh();
        }
        /// <summary>
        /// Unsubscribes before base deactivation, so a reused object space no longer calls this
        /// controller.
        /// </summary>
        protected override void OnDeactivated()
        {
            ((NonPersistentObjectSpace)(ObjectSpace)).ObjectsGetting -= NPTradosStudioCustomerController_ObjectsGetting;
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #endregion
    }
}
