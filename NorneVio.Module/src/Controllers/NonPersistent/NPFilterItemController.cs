/*
 * Lets a list view of NPFilterItem objects show and edit the filters that the application model
 * stores under the Filters node of another list view. The list is rebuilt from that model node
 * whenever the non-persistent object space asks for objects. Deleting rows removes the matching
 * model nodes, the two index actions shift a filter's Index, and committing a detail view writes
 * Criterion and Index back. Model filters and NPFilterItem objects are matched by ID. Each change
 * ends with SaveModelChanges so the model differences are kept.
 */
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace NorneVio.Module.Controllers.NonPersistent
{
    public partial class NPFilterItemController : ViewController
    {
        /// <summary>
        /// Id of the model view whose filters are listed, read from View.Tag. The list-view
        /// handlers and both index actions look the view up by it, while the detail-view commit
        /// uses the item's own ViewName instead.
        /// </summary>
        private string viewName;
        public NPFilterItemController()
        {
            InitializeComponent();
            // Limits the controller, and so its actions and event handlers, to views of
            // NPFilterItem.
            this.TargetObjectType = typeof(NPFilterItem);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            if (View is ListView)
            {
                // Objects are supplied and deleted through these events only when the list view is
                // backed by a NonPersistentObjectSpace; other object spaces get no handlers.
                if (ObjectSpace is NonPersistentObjectSpace)
                {
                    (ObjectSpace as NonPersistentObjectSpace).ObjectsGetting += NPFilterItemController_ObjectsGetting;
                    (ObjectSpace as NonPersistentObjectSpace).ObjectDeleting += NPFilterItemController_ObjectDeleting;
                }
                // If Tag is not a string, viewName keeps whatever value it already had, which may
                // be null.
                if(View.Tag is string)
                {
                    this.viewName = (string)View.Tag;
                }
            }
            if (View is DetailView)
            {
                // A detail view edits a single item, so its changes are pushed to the model when
                // the object space commits.
                ObjectSpace.Committing += ObjectSpace_Committing;
            }
        }

        private void ObjectSpace_Committing(object sender, CancelEventArgs e)
        {
            // The model view is found from the item's own ViewName. If there is no current item,
            // no such view or no filter with the item's ID, the commit goes ahead without touching
            // the model.
            NPFilterItem filterItem = (NPFilterItem)View.CurrentObject;
            if (filterItem == null)
            {
                return;
            }
            var listview = Application.Model.Views.FirstOrDefault(x => x.Id == filterItem.ViewName);
            if (listview == null)
            {
                return;
            }
            var filter = listview.GetNode("Filters");
            if (filter is IModelListViewFilters)
            {
                var filterItemFromModelView = (filter as IModelListViewFilters).FirstOrDefault(x => x.Id == filterItem.ID);
                if (filterItemFromModelView != null)
                {
                    filterItemFromModelView.Criteria = filterItem.Criterion;
                    filterItemFromModelView.Index = filterItem.Index;
                    Application.SaveModelChanges();
                }
            }
        }

        private void NPFilterItemController_ObjectDeleting(object sender, ObjectsManipulatingEventArgs e)
        {
            // Each deleted NPFilterItem removes the model filter with the same ID from the view
            // named by viewName; other object types in e.Objects are skipped.
            foreach (var item in e.Objects)
            {
                if (item is NPFilterItem)
                {
                    var filterItem = item as NPFilterItem;
                    var listview = Application.Model.Views.FirstOrDefault(x => x.Id == viewName);
                    var filter = listview.GetNode("Filters");
                    if (filter is IModelListViewFilters)
                    {
                        var filterItemFromModelView = (filter as IModelListViewFilters).FirstOrDefault(x => x.Id == filterItem.ID);
                        if (filterItemFromModelView != null)
                        {
                            filterItemFromModelView.Remove();
                        }
                    }
                }
            }
            // The model is saved once after the loop, so deleting several rows writes the model a
            // single time.
            Application.SaveModelChanges();
        }

        private void NPFilterItemController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            // When the helper reports viewName as blank, e.Objects is left unset and this handler
            // supplies no filter items.
            if (!Helpers.Helpers.IsNullOrWhiteSpace(viewName))
            {
                var listview = Application.Model.Views.FirstOrDefault(x => x.Id == viewName);
                var filter = listview.GetNode("Filters");
                if (filter is IModelListViewFilters)
                {
                    var filters = (filter as IModelListViewFilters);
                    var list = new List<NPFilterItem>();
                    // One NPFilterItem is made per model filter, in the model's order. For
                    // example, a view with filters Open and Closed yields two items whose ID,
                    // Criterion, Name and Index copy each node's Id, Criteria, Caption and Index.
                    foreach (var f in filters)
                    {
                        var filterItem = ObjectSpace.CreateObject<NPFilterItem>();
                        filterItem.ID = f.Id;
                        filterItem.Criterion = f.Criteria;
                        filterItem.Name = f.Caption;
                        // The cast treats the model view as a list view; ObjectType becomes the
                        // type of its business class.
                        filterItem.ObjectType = ((IModelListView)listview).ModelClass.TypeInfo.Type;
                        filterItem.Index = f.Index;
                        filterItem.ViewName = viewName;
                        list.Add(filterItem);
                    }
                    // The new items are committed before they are returned as the list's contents.
                    ObjectSpace.CommitChanges();
                    e.Objects = list;
                }
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            if (View is ListView)
            {
                // Refreshing makes the object space raise ObjectsGetting again, so the list is
                // rebuilt from the current model filters each time the view's controls are
                // created.
                ObjectSpace.Refresh();
            }
        }
        protected override void OnDeactivated()
        {
            // Detaches the same handlers OnActivated attached, using the same view-type and
            // object-space checks.
            if (View is ListView)
            {
                if (ObjectSpace is NonPersistentObjectSpace)
                {
                    (ObjectSpace as NonPersistentObjectSpace).ObjectsGetting -= NPFilterItemController_ObjectsGetting;
                    (ObjectSpace as NonPersistentObjectSpace).ObjectDeleting -= NPFilterItemController_ObjectDeleting;
                }
                if (View.Tag is string)
                {
                    this.viewName = (string)View.Tag;
                }
            }
            if (View is DetailView)
            {
                ObjectSpace.Committing -= ObjectSpace_Committing;
            }
            base.OnDeactivated();
        }

        private void NPFilterItemIncreaseIndexAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            NPFilterItem item = (NPFilterItem)e.CurrentObject;
            if (item == null)
            {
                return;
            }
            var listview = Application.Model.Views.FirstOrDefault(x => x.Id == this.viewName);
            var filter = listview.GetNode("Filters");
            if (filter is IModelListViewFilters)
            {
                var filterItemFromModelView = (filter as IModelListViewFilters).FirstOrDefault(x => x.Id == item.ID);
                if (filterItemFromModelView != null)
                {
                    // A filter with no Index gets 1; otherwise it goes up by one, e.g. 3 becomes
                    // 4. The NPFilterItem is updated too, so the row shows the new value without a
                    // reload.
                    if (filterItemFromModelView.Index != null)
                    {
                        filterItemFromModelView.Index = filterItemFromModelView.Index+1;
                        item.Index = filterItemFromModelView.Index;
                    }
                    else
                    {
                        filterItemFromModelView.Index = 1;
                        item.Index = 1;
                    }
                    // Committing the object space and saving the model keep the row and the model
                    // node in step.
                    ObjectSpace.CommitChanges();
                    Application.SaveModelChanges();
                }
            }
        }

        private void NPFilterItemDecreaseIndexAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            NPFilterItem item = (NPFilterItem)e.CurrentObject;
            if (item == null)
            {
                return;
            }
            var listview = Application.Model.Views.FirstOrDefault(x => x.Id == this.viewName);
            var filter = listview.GetNode("Filters");
            if (filter is IModelListViewFilters)
            {
                var filterItemFromModelView = (filter as IModelListViewFilters).FirstOrDefault(x => x.Id == item.ID);
                if (filterItemFromModelView != null)
                {
                    // Index only goes down while it is above 1, e.g. 2 becomes 1. At 1, or with no
                    // Index, nothing changes and nothing is saved.
                    if (filterItemFromModelView.Index != null)
                    {
                        if (filterItemFromModelView.Index > 1)
                        {
                            filterItemFromModelView.Index = filterItemFromModelView.Index - 1;
                            item.Index = filterItemFromModelView.Index;
                            ObjectSpace.CommitChanges();
                            Application.SaveModelChanges();
                        }
                    }
                    
                }
            }
        }
    }
}
