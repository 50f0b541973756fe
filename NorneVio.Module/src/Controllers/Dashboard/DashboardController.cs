/*
 * Adds a configure action to every dashboard view and hides the framework's own organize action
 * there. Running the action opens a list of DashboardItemEvvavo records. On the web the list opens
 * in the normal window; elsewhere it opens in a modal window. When that list closes, the dashboard
 * is taken off its frame, reloaded from the application model and set back, so changes to its
 * items show up, and then ProcessLayout runs. The class also registers model extender interfaces
 * for dashboard view items and control detail items.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.BusinessObjects.NonPersistent.Dashboard;
using NorneVio.Module.ModelExtenders;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.Controllers.Dashboard
{
    public partial class DashboardController : ViewController, IModelExtender
    {
        public DashboardController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetViewType = ViewType.DashboardView;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.

            // To hide OrganizeDashboardAction action
            var controller = Frame.GetController<DashboardCustomizationController>();
            if (controller != null)
            {
                // Setting any key of Active to false turns the action off, and it stays hidden
                // until that same key is set back to true.
                controller.OrganizeDashboardAction.Active["Unneed"] = false;
            }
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

        private void DashboardManageAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var dashboardItemList = Application.CreateListView(typeof(DashboardItemEvvavo), false);
            // The tag carries the dashboard's view id, so the opened list can tell which dashboard
            // it was started from.
            dashboardItemList.Tag = this.View.Id; // Need to know from which list the actions was called
            var showViewParameters = new ShowViewParameters(dashboardItemList);

            if (Helpers.SessionParameters.Web)            
            {
                showViewParameters.TargetWindow = TargetWindow.Default;
            }
            else
            {
                showViewParameters.TargetWindow = TargetWindow.NewModalWindow;
            }

            dashboardItemList.Closed += new EventHandler(View_Closed);
            Application.ShowViewStrategy.ShowView(showViewParameters, new ShowViewSource(Frame, DashboardManageAction));


        }

        void View_Closed(object sender, EventArgs e)
        {
            // By the time the list closes, the controller may no longer have a view, and then
            // there is nothing to reload.
            if (View == null)
            {
                return;
            }

            View currentView = View;
            // The final false keeps the old view object undisposed so it can be reloaded and set
            // again. If the frame does not release the view, the method returns false and nothing
            // is reloaded.
            if (Frame.SetView(null, true, null, false))
            {
                currentView.LoadModel(false);
                Frame.SetView(currentView);
                ProcessLayout();
            }
        }
        /// <summary>
        /// An overridable hook that runs after the dashboard has been reloaded and set back on the
        /// frame; the base version does nothing.
        /// </summary>
        public virtual void ProcessLayout()
        {

        }

        public void ExtendModelInterfaces(DevExpress.ExpressApp.Model.ModelInterfaceExtenders extenders)
        {
            // The framework calls this while it builds the application model, and each extender
            // interface adds its properties to the matching model node type.
            extenders.Add<IModelDashboardViewItem, IModelDashboardViewItemExtender>();
            extenders.Add<IModelControlDetailItem, IModelControlDetailItemExtender>();
        }
    }
}
