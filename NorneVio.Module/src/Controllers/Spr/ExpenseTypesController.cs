/*
 * Lets users of expense-type list views move the selected expense types into a chosen expense
 * category, or clear their category, and open the expense category list. The choice list is
 * rebuilt from the object space in two cases: when the list view's controls are created, and
 * whenever the frame's refresh action runs. The controller hooks that refresh action on activation
 * and unhooks it on deactivation. Picking an item sets the category on every selected row and
 * commits the object space at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.SystemModule;

namespace NorneVio.Module.Controllers.Spr
{
    /// <summary>
    /// Controller menageving expense types actions
    /// </summary>
    public class ExpenseTypesController : ViewController
    {
        private System.ComponentModel.IContainer components;
        private SingleChoiceAction ExpenseTypeMoveCategoryAction;
        private SimpleAction ExpenseTypeManageCategories;

        /// <summary>
        /// Constructor
        /// </summary>
        public ExpenseTypesController()
        {
            InitializeComponent();

            // The controller, and with it both actions, only activates for views of ExpenseType.
            this.TargetObjectType = typeof(ExpenseType);
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            RefreshController c = Frame.GetController<RefreshController>();
            if(c != null)
            {
                // The handler is attached so that categories added elsewhere appear after a
                // refresh. The matching removal in OnDeactivated keeps repeated activations from
                // stacking handlers and filling the list more than once.
                c.RefreshAction.Execute += RefreshAction_Execute;
            }
        }

        /// <summary>
        /// Handle refresh action event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RefreshAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            FillCategories();
        }

        /// <summary>
        /// Load expense categories
        /// </summary>
        private void FillCategories()
        {
            // Categories are sorted by name, so the items appear in alphabetical order after the
            // fixed "Empty" item.
            List<ExpenseCategory> categories = ObjectSpace.GetObjects<ExpenseCategory>().OrderBy(x => x.Name).ToList();

            // Clearing first keeps repeated refreshes from duplicating items.
            ExpenseTypeMoveCategoryAction.Items.Clear();
            // The id "empty" is the marker the execute handler checks to clear the category. Every
            // other item's id is the category key as text, which the execute handler parses back
            // as a Guid.
            ExpenseTypeMoveCategoryAction.Items.Add(new ChoiceActionItem("empty", "Empty", null));
            foreach (ExpenseCategory category in categories)
            {
                ExpenseTypeMoveCategoryAction.Items.Add(new ChoiceActionItem(category.Id.ToString(), category.Name, null));
            }
        }

        /// <summary>
        /// Handle view controls created event
        /// </summary>
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();

            // Only list views get their items filled here, which matches the action's ListView
            // target.
            if (View is ListView lv)
            {
                FillCategories();
            }
        }

        /// <summary>
        /// Handle deactivation
        /// </summary>
        protected override void OnDeactivated()
        {
            RefreshController c = Frame.GetController<RefreshController>();
            if (c != null)
            {
                c.RefreshAction.Execute -= RefreshAction_Execute;
            }
            base.OnDeactivated();
        }

        /// <summary>
        /// Handle move to category execute
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExpenseTypeMoveCategoryAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            ExpenseCategory category = null;
            // Example: choosing "Empty" leaves category null, so every selected expense type ends
            // up with no category.
            if (e.SelectedChoiceActionItem.Id != "empty")
            {
                Guid categId = Guid.Empty;
                Guid.TryParse(e.SelectedChoiceActionItem.Id, out categId);
                // If the item id does not parse, TryParse leaves Guid.Empty and the handler
                // returns without changing anything.
                if (categId == Guid.Empty)
                {
                    return;
                }

                category = ObjectSpace.GetObjectByKey<ExpenseCategory>(categId);
                // A category deleted after the list was filled is not found, and nothing is
                // changed.
                if (category == null)
                {
                    return;
                }
            }

            //Set for all selected rates
            foreach (object objectForAction in View.SelectedObjects)
            {
                ExpenseType type = null;

                // Depending on the list's data access mode, a selected row is the object itself,
                // an instant-feedback record that holds only the key, or a data-view record. Each
                // form is resolved to the ExpenseType in this controller's object space, and rows
                // of any other kind are skipped.
                if (objectForAction is ExpenseType)
                {
                    type = (ExpenseType)objectForAction;
                }
                else if (objectForAction is XafInstantFeedbackRecord)
                {
                    type = ObjectSpace.GetObjectByKey<ExpenseType>(((XafInstantFeedbackRecord)objectForAction).ObjectKeyValue);
                }
                else if (objectForAction is XafDataViewRecord)
                {
                    type = (ExpenseType)ObjectSpace.GetObject(objectForAction);
                }

                if (type != null)
                {
                    type.Category = category;
                }
            }

            // One commit saves all assignments together, along with any other pending change in
            // this object space.
            ObjectSpace.CommitChanges();
        }

        /// <summary>
        /// Handle manage expense categories
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExpenseTypeManageCategories_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The category list gets its own object space, so edits there are saved separately.
            // New categories reach the choice list only after a refresh.
            IObjectSpace os = Application.CreateObjectSpace();
            ListView lv = Application.CreateListView(os, typeof(ExpenseCategory), true);
            e.ShowViewParameters.CreatedView = lv;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds both actions and registers them on the controller. Because the move action's
        /// items are operations, each pick runs Execute, and it needs at least one selected object.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ExpenseTypeMoveCategoryAction = new SingleChoiceAction(components);
            ExpenseTypeManageCategories = new SimpleAction(components);
            // 
            // ExpenseTypeMoveCategoryAction
            // 
            ExpenseTypeMoveCategoryAction.Caption = "Move to category";
            ExpenseTypeMoveCategoryAction.Category = "Edit";
            ExpenseTypeMoveCategoryAction.ConfirmationMessage = null;
            ExpenseTypeMoveCategoryAction.Id = "ExpenseTypeMoveCategoryAction";
            ExpenseTypeMoveCategoryAction.ImageName = "other.MovePivotTable";
            ExpenseTypeMoveCategoryAction.ItemType = SingleChoiceActionItemType.ItemIsOperation;
            ExpenseTypeMoveCategoryAction.SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects;
            ExpenseTypeMoveCategoryAction.ShowItemsOnClick = true;
            ExpenseTypeMoveCategoryAction.TargetViewType = ViewType.ListView;
            ExpenseTypeMoveCategoryAction.ToolTip = "Move selected expense types to a selected category";
            ExpenseTypeMoveCategoryAction.TypeOfView = typeof(ListView);
            ExpenseTypeMoveCategoryAction.Execute += ExpenseTypeMoveCategoryAction_Execute;
            // 
            // ExpenseTypeManageCategories
            // 
            ExpenseTypeManageCategories.Caption = "Manage expense categories";
            ExpenseTypeManageCategories.Category = "Edit";
            ExpenseTypeManageCategories.ConfirmationMessage = null;
            ExpenseTypeManageCategories.Id = "ExpenseTypeManageCategories";
            ExpenseTypeManageCategories.ImageName = "BO_Category";
            ExpenseTypeManageCategories.TargetViewType = ViewType.ListView;
            ExpenseTypeManageCategories.ToolTip = null;
            ExpenseTypeManageCategories.TypeOfView = typeof(ListView);
            ExpenseTypeManageCategories.Execute += ExpenseTypeManageCategories_Execute;
            // 
            // ExpenseTypesController
            // 
            this.Actions.Add(ExpenseTypeMoveCategoryAction);
            this.Actions.Add(ExpenseTypeManageCategories);
        }
    }
}
