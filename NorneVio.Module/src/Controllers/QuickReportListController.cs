/*
 * Adds a "Change category" drop-down to list views of saved reports (DashboardData) that puts the
 * selected reports into a named group, clears their group, or asks for a new group name. The
 * drop-down holds two fixed entries, create and empty, plus one entry per category value found on
 * existing reports. It is rebuilt when the view's controls are created and after every committed
 * change.
 */
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using System.Collections.Generic;
using System.Linq;

namespace NorneVio.Module.Controllers
{
    public class QuickReportListController : ViewController
    {
        private System.ComponentModel.IContainer components = null;
        private SingleChoiceAction QuickReportSetCategoryAction;

        public QuickReportListController()
            : base()
        {
            InitializeComponent();
            TargetObjectType = typeof(DevExpress.Persistent.BaseImpl.DashboardData);
            TargetViewType = ViewType.ListView;
        }

        protected override void OnActivated()
        {
            base.OnActivated();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            RefreshCategoryList();
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        private void RefreshCategoryList()
        {
            // Everything except the two fixed entries is gathered first and removed in a second
            // loop, so Items is not changed while it is being enumerated.
            List<ChoiceActionItem> itemsToRemove = new List<ChoiceActionItem>();
            foreach (ChoiceActionItem item in QuickReportSetCategoryAction.Items)
            {
                if (item.Id != "creategroup" && item.Id != "emptygroup")
                {
                    itemsToRemove.Add(item);
                }
            }
            foreach (ChoiceActionItem item in itemsToRemove)
            {
                QuickReportSetCategoryAction.Items.Remove(item);
            }
            // get all existing quick reports
            IList<DashboardData> quickReports = ObjectSpace.GetObjects<DashboardData>();
            List<string> categoryNames = new List<string>();
            foreach (DashboardData report in quickReports)
            {
                // Category is read by member name; a report whose value is not a string or is
                // blank adds no entry.
                if (report.GetMemberValue("Category") is string catName && Helpers.Helpers.IsNullOrWhiteSpace(catName) == false)
                {
                    categoryNames.Add(catName);
                }
            }
            // Names are sorted descending and each is inserted at the front, so the menu ends up
            // ascending above the fixed entries: B, A gives [B, create, empty], then [A, B,
            // create, empty].
            categoryNames = categoryNames.Distinct().OrderByDescending(x => x).ToList();
            // Ids are only running counters, so a chosen category is identified by its Caption,
            // not its Id.
            int counter = 1;
            foreach (string categoryName in categoryNames)
            {
                // add new category item
                ChoiceActionItem cai = new ChoiceActionItem(counter.ToString(), categoryName, null);
                counter++;
                QuickReportSetCategoryAction.Items.Insert(0, cai);
            }
        }

        private void QuickReportSetCategoryAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            if (e.SelectedChoiceActionItem.Id == "creategroup")
            {
                // show input dialog
                IObjectSpace os1 = Application.CreateObjectSpace(typeof(DialogOneString));
                DialogOneString vm = os1.CreateObject<DialogOneString>();
                DetailView dv = Application.CreateDetailView(os1, vm);
                dv.Caption = CaptionHelper.GetLocalizedText("Messages\\QuickReport", "CreateCategoryDialogTitle");
                // The callback runs when the popup is accepted; a blank name changes nothing, and
                // any other name becomes the category of the current selection.
                Application.ShowViewStrategy.ShowViewInPopupWindow(dv,
                    () =>
                    {
                        if (!Helpers.Helpers.IsNullOrWhiteSpace(vm.StringValue))
                        {
                            SetCategoryForSelectedItems(vm.StringValue);
                        }
                    }, null);
            }
            else if (e.SelectedChoiceActionItem.Id == "emptygroup")
            {
                // clear all categories names
                foreach (object objT in View.SelectedObjects)
                {
                    var currRecord = Helpers.Helpers.GetSelectedObjectByType<DashboardData>(objT, ObjectSpace);
                    // An empty string, not null, marks a report as ungrouped; a null result from
                    // the helper is skipped.
                    currRecord?.SetMemberValue("Category", string.Empty);
                }
                // Commit and rebuild only when a value actually changed, so clearing reports that
                // are already ungrouped does nothing.
                if (ObjectSpace.IsModified)
                {
                    ObjectSpace.CommitChanges();
                    RefreshCategoryList();
                }
            }
            else
            {
                if (Helpers.Helpers.IsNullOrWhiteSpace(e.SelectedChoiceActionItem.Id))
                {
                    return;
                }
                // Assigns the clicked entry's caption to every selected report.
                SetCategoryForSelectedItems(e.SelectedChoiceActionItem.Caption);
            }
        }

        private void SetCategoryForSelectedItems(string categoryName)
        {
            foreach (object objT in View.SelectedObjects)
            {
                var currRecord = Helpers.Helpers.GetSelectedObjectByType<DashboardData>(objT, ObjectSpace);
                currRecord?.SetMemberValue("Category", categoryName);
            }
            // Rebuilding after the commit makes a newly created name appear as a drop-down entry.
            if (ObjectSpace.IsModified)
            {
                ObjectSpace.CommitChanges();
                RefreshCategoryList();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// RequireMultipleObjects enables the action once at least one row is selected;
        /// ShowItemsOnClick opens the item list instead of running a default item.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ChoiceActionItem createGroupItem = new ChoiceActionItem();
            ChoiceActionItem emptyGroupItem = new ChoiceActionItem();
            this.QuickReportSetCategoryAction = new SingleChoiceAction(this.components);
            // 
            // QuickReportSetCategoryAction
            // 
            this.QuickReportSetCategoryAction.Caption = "Change category";
            this.QuickReportSetCategoryAction.Category = "Edit";
            this.QuickReportSetCategoryAction.ConfirmationMessage = null;
            this.QuickReportSetCategoryAction.Id = "QuickReportSetCategoryAction";
            this.QuickReportSetCategoryAction.ImageName = "GroupLabels";
            createGroupItem.BeginGroup = true;
            createGroupItem.Caption = "Create new group...";
            createGroupItem.Id = "creategroup";
            createGroupItem.ImageName = "Actions_Add";
            createGroupItem.Shortcut = null;
            createGroupItem.ToolTip = null;
            emptyGroupItem.Caption = "Empty group";
            emptyGroupItem.Id = "emptygroup";
            emptyGroupItem.ImageName = "Action_Clear";
            emptyGroupItem.Shortcut = null;
            emptyGroupItem.ToolTip = null;
            this.QuickReportSetCategoryAction.Items.Add(createGroupItem);
            this.QuickReportSetCategoryAction.Items.Add(emptyGroupItem);
            this.QuickReportSetCategoryAction.ItemType = SingleChoiceActionItemType.ItemIsOperation;
            this.QuickReportSetCategoryAction.SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects;
            this.QuickReportSetCategoryAction.ShowItemsOnClick = true;
            this.QuickReportSetCategoryAction.ToolTip = "Set category for selected reports";
            this.QuickReportSetCategoryAction.Execute += new SingleChoiceActionExecuteEventHandler(this.QuickReportSetCategoryAction_Execute);
            // 
            // QuickReportListController
            // 
            this.Actions.Add(this.QuickReportSetCategoryAction);
        }
    }
}
