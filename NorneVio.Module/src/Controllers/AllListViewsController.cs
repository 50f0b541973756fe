/*
 * Extends every list view with a Filters menu and an action for editing appearance rules. The
 * Filters menu can save the current filter under a name, clear it, or manage saved filters. The
 * controller also keeps the framework's refresh, filter and reset actions in step with these
 * additions. Saved filters live as nodes under the list view model's Filters node, and
 * SetFilterAction's items are rebuilt or extended from those nodes so new filters appear without
 * reopening the view. Appearance rules are edited in a modal list of AppearanceRuleNP and
 * reapplied when that list closes or when view settings are reset.
 */
using System;
using System.ComponentModel;
using System.Linq;

using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.NonPersistent;

namespace NorneVio.Module.Controllers
{
    public class AllListViewsController : ViewController
    {
        private IContainer components;
        public SimpleAction EditAppearanceRulesAction;
        private SingleChoiceAction ManageFiltersAction;
        public AllListViewsController()
        {
            InitializeComponent();
            TargetViewType = ViewType.ListView;
        }
        protected override void OnActivated()
        {
            base.OnActivated();

            RefreshController refreshController = Frame.GetController<RefreshController>();
            if (refreshController != null)
            {
                refreshController.RefreshAction.Execute += RefreshAction_Execute;
            }
            ResetViewSettingsController resetViewSettingsController = Frame.GetController<ResetViewSettingsController>();
            if (resetViewSettingsController != null)
            {
                resetViewSettingsController.ResetViewSettingsAction.Execute += ResetViewSettingsAction_Execute;
            }
            FilterController filterController = Frame.GetController<FilterController>();
            if (filterController != null)
            {
                filterController.SetFilterAction.Execute += SetFilterAction_Execute;
            }
            // Only root list views are checked; ManageFiltersAction already targets root views
            // only.
            if (View.IsRoot && View.Model is IModelListView)
            {
                // Both actions are hidden for non-persistent classes and shown for persistent
                // ones. Each key is set both ways, so a value left by an earlier view in the same
                // frame does not carry over.
                if (!((IModelObjectView)((IModelListView)View.Model)).ModelClass.TypeInfo.IsPersistent)
                {
                    ManageFiltersAction.Active["NonPersistent"] = false;
                    EditAppearanceRulesAction.Active["NonPersistent"] = false;
                }
                else
                {
                    ManageFiltersAction.Active["NonPersistent"] = true;
                    EditAppearanceRulesAction.Active["NonPersistent"] = true;
                }
                // The security check applies only to users of type PermissionPolicyUserEvvavo.
                // Vendors and customers lose both actions and other such users get them back; any
                // other user type leaves the Security key untouched.
                var user = SecuritySystem.CurrentUser;
                if (user is PermissionPolicyUserEvvavo)
                {
                    if (Helpers.Helpers.IsVendorOrCustomer((PermissionPolicyUserEvvavo) user))
                    {
                        ManageFiltersAction.Active["Security"] = false;
                        EditAppearanceRulesAction.Active["Security"] = false;
                    }
                    else
                    {
                        ManageFiltersAction.Active["Security"] = true;
                        EditAppearanceRulesAction.Active["Security"] = true;
                    }
                }
            }
            // Only the first UISettings record counts. With no record, the CustomFilters key is set
            // to true and the Filters menu stays available.
            UISettings uiSettings = ObjectSpace.GetObjects<UISettings>().FirstOrDefault();
            if (uiSettings != null && !uiSettings.CustomFilters)
            {
                ManageFiltersAction.Active["CustomFilters"] = false;
            }
            else
            { ManageFiltersAction.Active["CustomFilters"] = true; }
        }
        /// <summary>
        /// Choosing a predefined filter from the framework's filter action also clears the current
        /// filter string, through the overridable hook.
        /// </summary>
        void SetFilterAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            ClearCurrentFilterString();
        }
        /// <summary>
        /// Undoes unsaved model changes to this class's appearance rules, then saves the model and
        /// reapplies appearance so the list shows the restored rules at once. An exception from
        /// Undo is ignored, and the save and refresh still run.
        /// </summary>
        void ResetViewSettingsAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (View.ObjectTypeInfo == null)
            {
                return;
            }
            Type objectsType = View.ObjectTypeInfo.Type;
            IModelAppearanceRules rulesModel = ((IModelConditionalAppearance)Application.Model.BOModel.GetClass(objectsType)).AppearanceRules;
            try
            {
                ((ModelNode)rulesModel).Undo();
            }
            catch { }
            Application.SaveModelChanges();
            UpdateAppearance();
        }
        /// <summary>
        /// Clears the in-place reports cache together with the refresh; nothing happens when the
        /// reports module is not loaded.
        /// </summary>
        void RefreshAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            ReportsModuleV2 module = ReportsModuleV2.FindReportsModule(Application.Modules);
            module?.InplaceReportsCacheHelper.ClearInplaceReportsCache();
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        /// <summary>
        /// Detaches from the same three frame controllers that OnActivated subscribed to.
        /// </summary>
        protected override void OnDeactivated()
        {
            RefreshController refreshController = Frame.GetController<RefreshController>();
            if (refreshController != null)
            {
                refreshController.RefreshAction.Execute -= RefreshAction_Execute;
            }
            FilterController filterController = Frame.GetController<FilterController>();
            if (filterController != null)
            {
                filterController.SetFilterAction.Execute -= SetFilterAction_Execute;
            }
            ResetViewSettingsController resetViewSettingsController = Frame.GetController<ResetViewSettingsController>();
            if (resetViewSettingsController != null)
            {
                resetViewSettingsController.ResetViewSettingsAction.Execute -= ResetViewSettingsAction_Execute;
            }
            base.OnDeactivated();
        }
        /// <summary>
        /// Opens AppearanceRuleNP items in their own object space as a modal window. Tag hands this
        /// list's object type to that window, and closing it clears the rules cache so the changed
        /// rules apply to this view.
        /// </summary>
        void EditAppearanceRulesAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(AppearanceRuleNP));
            ListView listView = Application.CreateListView(objectSpace, typeof(AppearanceRuleNP), true);
            listView.Tag = View.ObjectTypeInfo.Type;
            listView.AllowNew.Clear();
            listView.Closed += new EventHandler((s, args) => UpdateAppearance());
            e.ShowViewParameters.CreatedView = listView;
            e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
        }
        /// <summary>
        /// ResetRulesCache comes before Refresh, so the refresh reads the rules again instead of
        /// reusing cached ones.
        /// </summary>
        void UpdateAppearance()
        {
            AppearanceController appearanceController = Frame.GetController<AppearanceController>();
            if (appearanceController != null)
            {
                appearanceController.ResetRulesCache();
                appearanceController.Refresh();
            }
        }
        /// <summary>
        /// Dispatches on the chosen item's Id, which must match an Id set in InitializeComponent:
        /// manage, save or clear. The cast to ListView relies on TargetViewType limiting this
        /// controller to list views.
        /// </summary>
        void ManageFiltersAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            ListView lv = (ListView)View;
            if (e.SelectedChoiceActionItem.Id == "manage")
            {
                IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(NPFilterItem));
                ListView listView = Application.CreateListView(objectSpace, typeof(NPFilterItem), true);
                // Tag carries this list view's model Id into the manage list.
                listView.Tag = View.Model.Id;
                e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
                e.ShowViewParameters.CreatedView = listView;
                // When the manage window closes, SetFilterAction's items are rebuilt from scratch
                // out of the model's Filters node, ordered by node Index. This way renamed,
                // removed or reordered filters show up without reopening the view.
                listView.Closed += new EventHandler((s, args) => {
                    FilterController filterController = Frame.GetController<FilterController>();
                    if (filterController != null)
                    {
                        filterController.SetFilterAction.Items.Clear();
                        IModelListViewFilters modelFilters = ((IModelNode)lv.Model).GetNode("Filters") as IModelListViewFilters;
                        if (modelFilters != null)
                        {
                            foreach (IModelListViewFilterItem modelFilter in modelFilters.OrderBy(x => ((IModelNode)x).Index))
                            {
                                filterController.SetFilterAction.Items.Add(new ChoiceActionItem(((IModelBaseChoiceActionItem)modelFilter).Id, ((IModelBaseChoiceActionItem)modelFilter).Caption, modelFilter.Criteria));
                            }
                        }
                    }
                });
            }
            else
            if (e.SelectedChoiceActionItem.Id == "save")
            {
                IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(BusinessObjects.NonPersistent.Dialog.DialogOneString));
                BusinessObjects.NonPersistent.Dialog.DialogOneString dlg = objectSpace.CreateObject<BusinessObjects.NonPersistent.Dialog.DialogOneString>();
                DetailView dv = Application.CreateDetailView(objectSpace, dlg, true);
                dv.Caption = "Please enter a name for a filter";
                // Runs when the name dialog is accepted. The typed name becomes both the node Id
                // and the caption, and the criteria come from GetCurrentFilterString.
                Application.ShowViewStrategy.ShowViewInPopupWindow(dv, new Action(() => {
                    string currentFilter = GetCurrentFilterString();
                    IModelListViewFilters modelFilters = ((IModelNode)lv.Model).GetNode("Filters") as IModelListViewFilters;
                    if (modelFilters != null)
                    {
                        // The new filter's Index is the current count, which places it after the
                        // existing ones; with three saved filters, the new one gets Index 3.
                        int index = modelFilters.Count;
                        // A name equal to an existing filter Id is rejected with a message, and
                        // nothing is added or saved.
                        if (modelFilters.FirstOrDefault(x => ((IModelBaseChoiceActionItem)x).Id == dlg.StringValue) != null)
                        {
                            Helpers.Helpers.ShowMessage(Application, "Can't save a filter because another filter with name already exists.");
                            return;
                        }
                        IModelListViewFilterItem newNode = ((IModelNode)modelFilters).AddNode<IModelListViewFilterItem>(dlg.StringValue);
                        newNode.Criteria = currentFilter;
                        ((IModelNode)newNode).Index = index;
                        ((IModelBaseChoiceActionItem)newNode).Caption = dlg.StringValue;
                        // The model is saved before the item is added to SetFilterAction, so the
                        // filter persists and also appears at the end of the current menu.
                        Application.SaveModelChanges();
                        FilterController filterController = Frame.GetController<FilterController>();
                        if (filterController != null)
                        {
                            filterController.SetFilterAction.Items.Add(new ChoiceActionItem(dlg.StringValue, dlg.StringValue, currentFilter));
                        }
                    }
                }), null, null, null);
            }
            else if(e.SelectedChoiceActionItem.Id == ("clear"))
            {
                FilterController filterController = Frame.GetController<FilterController>();
                if (filterController != null)
                {
                    // Dropping the selection and executing with an empty ChoiceActionItem makes
                    // the filter action apply no criteria. DoExecute is called only while
                    // SetFilterAction is active.
                    filterController.SetFilterAction.SelectedItem = null;
                    if (filterController.SetFilterAction.Active.ResultValue)
                    {
                        filterController.SetFilterAction.DoExecute(new ChoiceActionItem());
                    }
                }
            }
        }
        /// <summary>
        /// Returns String.Empty here. A derived controller can override it to supply the criteria
        /// that the save choice stores.
        /// </summary>
        public virtual string GetCurrentFilterString()
        {
            return String.Empty;
        }
        /// <summary>
        /// Does nothing here; it is called whenever a predefined filter is chosen, so a derived
        /// controller can override it to clear its own filter state.
        /// </summary>
        public virtual void ClearCurrentFilterString()
        { 
                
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
        /// ItemIsOperation makes each Filters choice a one-off command rather than a remembered
        /// selection, and ShowItemsOnClick opens the menu when the action is clicked.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ChoiceActionItem saveItem = new ChoiceActionItem();
            ChoiceActionItem clearItem = new ChoiceActionItem();
            ChoiceActionItem manageItem = new ChoiceActionItem();
            EditAppearanceRulesAction = new SimpleAction(components);
            ManageFiltersAction = new SingleChoiceAction(components);
            EditAppearanceRulesAction.Caption = "Edit appearance rules";
            EditAppearanceRulesAction.Category = "View";
            EditAppearanceRulesAction.ConfirmationMessage = null;
            EditAppearanceRulesAction.Id = "EditAppearanceRulesAction";
            EditAppearanceRulesAction.ImageName = "ConditionalFormatting";
            EditAppearanceRulesAction.ToolTip = null;
            EditAppearanceRulesAction.Execute += new SimpleActionExecuteEventHandler(EditAppearanceRulesAction_Execute);
            ManageFiltersAction.Caption = "Filters";
            ManageFiltersAction.Category = "Filters";
            ManageFiltersAction.ConfirmationMessage = null;
            ManageFiltersAction.Id = "ManageFiltersAction";
            ManageFiltersAction.ImageName = "other.filters";
            saveItem.Caption = "Save current filter";
            saveItem.Id = "save";
            saveItem.ImageName = "Action_Save";
            saveItem.Shortcut = null;
            saveItem.ToolTip = null;
            clearItem.Caption = "Clear current filter";
            clearItem.Id = "clear";
            clearItem.ImageName = "Editor_Clear";
            clearItem.Shortcut = null;
            clearItem.ToolTip = null;
            manageItem.Caption = "Manage filters";
            manageItem.Id = "manage";
            manageItem.ImageName = "BO_List";
            manageItem.Shortcut = null;
            manageItem.ToolTip = null;
            ManageFiltersAction.Items.Add(saveItem);
            ManageFiltersAction.Items.Add(clearItem);
            ManageFiltersAction.Items.Add(manageItem);
            ManageFiltersAction.ItemType = SingleChoiceActionItemType.ItemIsOperation;
            ManageFiltersAction.ShowItemsOnClick = true;
            ManageFiltersAction.TargetViewNesting = Nesting.Root;
            ManageFiltersAction.ToolTip = null;
            ManageFiltersAction.Execute += new SingleChoiceActionExecuteEventHandler(ManageFiltersAction_Execute);
            Actions.Add(EditAppearanceRulesAction);
            Actions.Add(ManageFiltersAction);
        }
    }
}
