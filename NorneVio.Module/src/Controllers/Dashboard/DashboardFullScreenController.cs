/*
 * Lets a user open a list that is shown as a dashboard widget as a separate list view. OnActivated
 * turns the controller off unless the list sits in a nested frame whose owning view item belongs
 * to a DashboardView. The execute handler builds a new collection source in a fresh object space.
 * For NPDashboardEarning_ListView it copies the widget's current objects one by one. For any other
 * list it copies the filter criteria, so the new list loads the same records. The result is shown
 * as a new list view that keeps the widget's view id.
 */
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.BusinessObjects.NonPersistent;

namespace NorneVio.Module.Controllers.Dashboard
{
    public partial class DashboardFullScreenController : ViewController
    {
        public DashboardFullScreenController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetViewType = ViewType.ListView;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.
            if (!(Frame is NestedFrame))
            {
                // A top-level list view is not a widget, so the action stays hidden there.
                Active["Unneed"] = false;
                return;
            }

            // A list nested in an ordinary detail view is also excluded; the action is offered
            // only inside dashboard items.
            if (!(((NestedFrame)Frame).ViewItem.View is DashboardView))
            {
                Active["Unneed"] = false;
                return;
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

        private void DashboardFullScreenView_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Copy current ListView to new separate ListView
            string viewId = View.Id;

            // The object space is created for the list's own object type, so the new collection
            // source loads its data apart from the widget's space.
            IObjectSpace newObjectSpace =
                Application.CreateObjectSpace(View.Model.AsObjectView.ModelClass.TypeInfo.Type);

            try
            {
                #region Implemented for NPDashboardEarning_ListView
                if (View.Id == "NPDashboardEarning_ListView")
                {
                    // The objects are copied as they are instead of being queried again, so the
                    // new view shows exactly the items that the widget currently holds.
                    var tempCollectionSource = new CollectionSource(newObjectSpace, typeof(NPDashboardEarning));
                    foreach (var listObject in ((ListView)View).CollectionSource.List)
                    {
                        tempCollectionSource.Add(listObject);
                    }
                    var newDashboardWidgetReport = Application.CreateListView("NPDashboardEarning_ListView", tempCollectionSource,
                    true);
                    Application.ShowViewStrategy.ShowView(new ShowViewParameters(newDashboardWidgetReport),
                        new ShowViewSource(Frame, DashboardFullScreenView));
                    return;
                }

                #endregion

                var mainCollectionSource = new CollectionSource(newObjectSpace, View.Model.AsObjectView.ModelClass.TypeInfo.Type);

                #region Copy criteria

                // Keys are numbered again from 1. A widget with two criteria gives Criteria1 and
                // Criteria2 in the new source, and the original keys are not kept.
                int index = 1;
                foreach (var crit in ((ListView)View).CollectionSource.Criteria)
                {
                    mainCollectionSource.Criteria.Add("Criteria" + index, crit);
                    index++;
                }

                #endregion


                // Reusing the widget's view id gives the full-screen list the same columns and
                // layout from the model.
                var newDashboardWidget = Application.CreateListView(viewId, mainCollectionSource,
                    true);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(newDashboardWidget), new ShowViewSource(Frame, DashboardFullScreenView));
            }
            catch (Exception)
            {
                throw;
            }

        }
    }
}
