// Stand-in for DevExpress.ExpressApp.SystemModule (the standard controllers and actions, navigation and filter model nodes): only what NorneVio calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Templates;

namespace DevExpress.ExpressApp.SystemModule
{
    /// <summary>The module that brings the standard controllers and the navigation and list filter model nodes.</summary>
    public class SystemModule : ModuleBase
    {
        public override void ExtendModelInterfaces(ModelInterfaceExtenders extenders)
        {
            base.ExtendModelInterfaces(extenders);
            extenders.Add<IModelApplication, IModelApplicationNavigationItems>();
            extenders.Add<IModelListView, IModelListViewFilter>();
        }
    }

    /// <summary>The application's navigation node (Application/NavigationItems).</summary>
    public interface IModelApplicationNavigationItems : IModelNode
    {
        IModelRootNavigationItems NavigationItems { get; }
    }

    /// <summary>The predefined filters of a list view (ListView/Filters).</summary>
    public interface IModelListViewFilter : IModelNode
    {
        IModelListViewFilters Filters { get; }
    }

    public enum ModificationsHandlingMode
    {
        AutoRollback,
        AutoCommit,
        Confirmation
    }

    // ----- model nodes of the system module -----

    public interface IModelRootNavigationItems : IModelNode
    {
        IModelNavigationItems Items { get; }
        string StartupNavigationItem { get; set; }
    }

    public interface IModelNavigationItems : IModelNode, IModelList<IModelNavigationItem>
    {
    }

    public interface IModelNavigationItem : IModelBaseChoiceActionItem
    {
        IModelNavigationItems Items { get; }
        IModelView View { get; set; }
        string ObjectKey { get; set; }
        bool Visible { get; set; }
    }

    public interface IModelListViewFilters : IModelNode, IModelList<IModelListViewFilterItem>
    {
        string CurrentFilterId { get; set; }
    }

    public interface IModelListViewFilterItem : IModelBaseChoiceActionItem
    {
        string Criteria { get; set; }
        string Description { get; set; }
    }

    // ----- event arguments -----

    public class ObjectCreatedEventArgs : EventArgs
    {
        public ObjectCreatedEventArgs(object createdObject, IObjectSpace objectSpace)
        {
            CreatedObject = createdObject;
            ObjectSpace = objectSpace;
        }

        public object CreatedObject { get; private set; }
        public IObjectSpace ObjectSpace { get; private set; }
    }

    public class ObjectCreatingEventArgs : CancelEventArgs
    {
        public ObjectCreatingEventArgs(Type objectType, IObjectSpace objectSpace)
        {
            ObjectType = objectType;
            ObjectSpace = objectSpace;
        }

        public Type ObjectType { get; set; }
        public IObjectSpace ObjectSpace { get; set; }
        public bool ShowDetailView { get; set; } = true;
        public object NewObject { get; set; }
    }

    public class DialogControllerAcceptingEventArgs : CancelEventArgs
    {
        public DialogControllerAcceptingEventArgs(SimpleActionExecuteEventArgs acceptActionArgs)
        {
            AcceptActionArgs = acceptActionArgs;
        }

        public SimpleActionExecuteEventArgs AcceptActionArgs { get; private set; }
    }

    public class CustomizeShowViewParametersEventArgs : EventArgs
    {
        public CustomizeShowViewParametersEventArgs(ShowViewParameters showViewParameters)
        {
            ShowViewParameters = showViewParameters;
        }

        public ShowViewParameters ShowViewParameters { get; private set; }
    }

    public class CustomProcessListViewSelectedItemEventArgs : HandledEventArgs
    {
        public CustomProcessListViewSelectedItemEventArgs(SimpleActionExecuteEventArgs innerArgs)
        {
            InnerArgs = innerArgs;
        }

        public SimpleActionExecuteEventArgs InnerArgs { get; private set; }
    }

    public class WindowCaption
    {
        public WindowCaption(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
        public string FirstPart { get; set; }
        public string SecondPart { get; set; }
        public string Separator { get; set; } = " - ";
    }

    public class CustomizeWindowCaptionEventArgs : EventArgs
    {
        public CustomizeWindowCaptionEventArgs(WindowCaption windowCaption)
        {
            WindowCaption = windowCaption;
        }

        public WindowCaption WindowCaption { get; private set; }
    }

    public class CustomizeWindowStatusMessagesEventArgs : EventArgs
    {
        public CustomizeWindowStatusMessagesEventArgs(List<string> statusMessages)
        {
            StatusMessages = statusMessages;
        }

        public List<string> StatusMessages { get; private set; }
    }

    // ----- controllers -----

    /// <summary>The OK and Cancel of a popup window.</summary>
    public class DialogController : WindowController
    {
        public DialogController()
        {
            AcceptAction = new SimpleAction(this, "DialogOK", "PopupActions") { Caption = "OK", ActionMeaning = ActionMeaning.Accept };
            CancelAction = new SimpleAction(this, "DialogCancel", "PopupActions") { Caption = "Cancel", ActionMeaning = ActionMeaning.Cancel };
            AcceptAction.Execute += AcceptAction_Execute;
            AcceptAction.Executed += (s, e) => { if (IsAccepted) CloseWindow(); };
            CancelAction.Execute += CancelAction_Execute;
            CanCloseWindow = true;
            SaveOnAccept = true;
        }

        public SimpleAction AcceptAction { get; private set; }
        public SimpleAction CancelAction { get; private set; }
        public bool CanCloseWindow { get; set; }
        public bool SaveOnAccept { get; set; }
        public bool IsAccepted { get; private set; }

        public event EventHandler<DialogControllerAcceptingEventArgs> Accepting;
        public event EventHandler<CancelEventArgs> Cancelling;
        public event EventHandler WindowClosing;

        /// <summary>Accepting, then the save; the window closes once every Execute handler of AcceptAction ran (as a modal form closes after its click).</summary>
        private void AcceptAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            IsAccepted = false;
            var args = new DialogControllerAcceptingEventArgs(e);
            Accepting?.Invoke(this, args);
            if (args.Cancel) return;
            IsAccepted = true;
            XafApplication application = Accepted != null ? Application : null;
            application?.BeginDeferListRefresh();
            try
            {
                if (SaveOnAccept && Frame?.View?.ObjectSpace != null && Frame.View.ObjectSpace.IsModified && Frame.View.IsRoot) Frame.View.ObjectSpace.CommitChanges();
                Accepted?.Invoke(this, EventArgs.Empty);
            }
            finally
            {
                application?.EndDeferListRefresh();
            }
        }

        /// <summary>After an accept's save, before the window closes (ShowViewInPopupWindow's okDelegate).</summary>
        internal event EventHandler Accepted;

        private void CancelAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var args = new CancelEventArgs();
            Cancelling?.Invoke(this, args);
            if (args.Cancel) return;
            CloseWindow();
        }

        private void CloseWindow()
        {
            if (!CanCloseWindow) return;
            WindowClosing?.Invoke(this, EventArgs.Empty);
            Window?.Close();
        }
    }

    /// <summary>The New action: creates an object of the view's type and shows it.</summary>
    public class NewObjectViewController : ViewController
    {
        public NewObjectViewController()
        {
            NewObjectAction = new SingleChoiceAction(this, "New", "ObjectsCreation") { Caption = "New", ImageName = "MenuBar_New" };
            NewObjectAction.ItemType = SingleChoiceActionItemType.ItemIsOperation;
            NewObjectAction.Execute += NewObjectAction_Execute;
        }

        public SingleChoiceAction NewObjectAction { get; private set; }

        public event EventHandler<ObjectCreatingEventArgs> ObjectCreating;
        public event EventHandler<ObjectCreatedEventArgs> ObjectCreated;

        protected override void OnActivated()
        {
            base.OnActivated();
            NewObjectAction.Items.Clear();
            if (View?.ObjectTypeInfo != null)
            {
                NewObjectAction.Items.Add(new ChoiceActionItem(View.ObjectTypeInfo.Type.Name, Utils.CaptionHelper.GetClassCaption(View.ObjectTypeInfo.FullName), View.ObjectTypeInfo.Type));
            }
            NewObjectAction.Active["Security"] = View?.ObjectTypeInfo == null || SecuritySystem.IsGranted(ObjectSpace, View.ObjectTypeInfo.Type, "Create");
        }

        private void NewObjectAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            Type objectType = e.SelectedChoiceActionItem?.Data as Type ?? View?.ObjectTypeInfo?.Type;
            if (objectType == null || Application == null) return;
            // A root view's New gets its own object space (a new root detail view); nested lists share the master's.
            IObjectSpace objectSpace = View != null && View.IsRoot ? Application.CreateObjectSpace(objectType) : (ObjectSpace ?? Application.CreateObjectSpace(objectType));
            var creating = new ObjectCreatingEventArgs(objectType, objectSpace);
            ObjectCreating?.Invoke(this, creating);
            if (creating.Cancel) return;
            object obj = creating.NewObject ?? creating.ObjectSpace.CreateObject(creating.ObjectType);
            // In a nested list the new object joins the master object's collection (is linked to the parent) at once.
            if (View is ListView nested && !nested.IsRoot && nested.CollectionSource is PropertyCollectionSource && creating.ObjectSpace == ObjectSpace)
            {
                nested.CollectionSource.Add(obj);
            }
            ObjectCreated?.Invoke(this, new ObjectCreatedEventArgs(obj, creating.ObjectSpace));
            if (creating.ShowDetailView)
            {
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(creating.ObjectSpace, obj, View);
            }
            // A root list of non-persistent objects reads its objects again once the new one is committed from its own object space.
            ListView source = View as ListView;
            if (source != null && source.IsRoot && source.ObjectSpace is NonPersistentObjectSpace && creating.ObjectSpace != source.ObjectSpace)
            {
                creating.ObjectSpace.Committed += (s, args) => { if (!source.IsDisposed && source.ObjectSpace != null) source.ObjectSpace.Refresh(); };
            }
        }
    }

    /// <summary>The Delete action: deletes the selected objects (after confirmation by the user interface).</summary>
    public class DeleteObjectsViewController : ViewController
    {
        public DeleteObjectsViewController()
        {
            DeleteAction = new SimpleAction(this, "Delete", "Edit") { Caption = "Delete", ImageName = "Action_Delete" };
            DeleteAction.SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects;
            DeleteAction.ConfirmationMessage = "You are about to delete the selected record(s). Do you want to proceed?";
            DeleteAction.Execute += DeleteAction_Execute;
        }

        public SimpleAction DeleteAction { get; private set; }

        public event EventHandler<DeletingEventArgs> Deleting;
        public event EventHandler Deleted;

        protected override void OnActivated()
        {
            base.OnActivated();
            View.SelectionChanged += View_SelectionChanged;
            View_SelectionChanged(View, EventArgs.Empty);
        }

        protected override void OnDeactivated()
        {
            View.SelectionChanged -= View_SelectionChanged;
            base.OnDeactivated();
        }

        /// <summary>Delete is enabled only when the user may delete every selected object.</summary>
        private void View_SelectionChanged(object sender, EventArgs e)
        {
            DeleteAction.Enabled["Security"] = View.SelectedObjects.Cast<object>().All(x => SecuritySystem.IsGranted(ObjectSpace, x.GetType(), "Delete", x));
        }

        private void DeleteAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (ObjectSpace == null) return;
            IList objects = new ArrayList(e.SelectedObjects);
            var args = new DeletingEventArgs(objects);
            Deleting?.Invoke(this, args);
            if (args.Cancel) return;
            ObjectSpace.Delete(objects);
            if (View is DetailView || View.IsRoot) ObjectSpace.CommitChanges();
            Deleted?.Invoke(this, EventArgs.Empty);
            if (View is DetailView && View.IsRoot) View.Close();
        }
    }

    /// <summary>Save, Save and Close, Save and New, Cancel for views that edit objects.</summary>
    public class ModificationsController : ViewController
    {
        public ModificationsController()
        {
            SaveAction = new SimpleAction(this, "Save", "Save") { Caption = "Save", ImageName = "MenuBar_Save" };
            SaveAndCloseAction = new SimpleAction(this, "SaveAndClose", "Save") { Caption = "Save and Close", ImageName = "MenuBar_SaveAndClose" };
            SaveAndNewAction = new SingleChoiceAction(this, "SaveAndNew", "Save") { Caption = "Save and New", ImageName = "MenuBar_SaveAndNew" };
            SaveAndNewAction.ItemType = SingleChoiceActionItemType.ItemIsOperation;
            CancelAction = new SimpleAction(this, "Cancel", "Edit") { Caption = "Cancel", ImageName = "MenuBar_Cancel" };
            SaveAction.Execute += (s, e) => Save();
            SaveAndCloseAction.Execute += (s, e) => { if (Save()) View?.Close(); };
            SaveAndNewAction.Execute += SaveAndNewAction_Execute;
            CancelAction.Execute += (s, e) => ObjectSpace?.Rollback();
            ModificationsHandlingMode = ModificationsHandlingMode.Confirmation;
        }

        public SimpleAction SaveAction { get; private set; }
        public SimpleAction SaveAndCloseAction { get; private set; }
        public SingleChoiceAction SaveAndNewAction { get; private set; }
        public SimpleAction CancelAction { get; private set; }
        /// <summary>
        /// The mode is stored but never read in this stub, so closing a view with unsaved changes
        /// neither asks nor saves nor rolls back, unlike XAF, where this mode decides which of
        /// these happens.
        /// </summary>
        public ModificationsHandlingMode ModificationsHandlingMode { get; set; }

        protected virtual bool Save()
        {
            if (ObjectSpace == null) return false;
            ObjectSpace.CommitChanges();
            return !ObjectSpace.IsModified;
        }

        /// <summary>Save and New offers the view's class (its button runs it).</summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            SaveAndNewAction.Items.Clear();
            if (View?.ObjectTypeInfo != null)
            {
                SaveAndNewAction.Items.Add(new ChoiceActionItem(View.ObjectTypeInfo.Type.Name, Utils.CaptionHelper.GetClassCaption(View.ObjectTypeInfo.FullName), View.ObjectTypeInfo.Type));
            }
        }

        private void SaveAndNewAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            Type objectType = e.SelectedChoiceActionItem?.Data as Type ?? View?.ObjectTypeInfo?.Type;
            if (!Save() || Application == null || objectType == null) return;
            IObjectSpace objectSpace = Application.CreateObjectSpace(objectType);
            object obj = objectSpace.CreateObject(objectType);
            e.ShowViewParameters.CreatedView = Application.CreateDetailView(objectSpace, obj, true);
        }
    }

    /// <summary>The Refresh action: reloads the view's object space.</summary>
    public class RefreshController : ViewController
    {
        public RefreshController()
        {
            RefreshAction = new SimpleAction(this, "Refresh", "View") { Caption = "Refresh", ImageName = "Action_Reload" };
            RefreshAction.Execute += (s, e) =>
            {
                ObjectSpace?.Refresh();
                View?.Refresh(true);
            };
        }

        public SimpleAction RefreshAction { get; private set; }
    }

    /// <summary>The dashboard's Organize action (NorneVio hides it and offers its own dashboard configuration).</summary>
    public class DashboardCustomizationController : ViewController<DashboardView>
    {
        public DashboardCustomizationController()
        {
            // The action gets no Execute handler in this stub, so it does nothing, unlike XAF,
            // where it opens the dialog for arranging the dashboard's items.
            OrganizeDashboardAction = new SimpleAction(this, "OrganizeDashboard", "View") { Caption = "Organize Dashboard" };
        }

        public SimpleAction OrganizeDashboardAction { get; private set; }
    }

    /// <summary>The Open action of a list view: shows the selected object's detail view.</summary>
    public class OpenObjectController : ViewController
    {
        public OpenObjectController()
        {
            OpenObjectAction = new SimpleAction(this, "OpenObject", "OpenObject") { Caption = "Open Related Record", ImageName = "Action_Open_Object" };
            OpenObjectAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            OpenObjectAction.Execute += OpenObjectAction_Execute;
        }

        private DevExpress.ExpressApp.Editors.PropertyEditor focusedEditor;

        public SimpleAction OpenObjectAction { get; private set; }

        protected override void OnActivated()
        {
            base.OnActivated();
            View.CurrentObjectChanged += View_FocusChanged;
            View.ControlsCreated += View_ControlsCreated;
            UpdateActionState(FindObjectToOpen());
        }

        protected override void OnDeactivated()
        {
            View.CurrentObjectChanged -= View_FocusChanged;
            View.ControlsCreated -= View_ControlsCreated;
            focusedEditor = null;
            base.OnDeactivated();
        }

        /// <summary>Follows the focused grid cell of a list view and the focused (or edited) property editor of a detail view.</summary>
        private void View_ControlsCreated(object sender, EventArgs e)
        {
            if (View is ListView listView && listView.Editor is DevExpress.ExpressApp.Win.Editors.GridListEditor gridEditor && gridEditor.Grid != null)
            {
                gridEditor.Grid.Grid.CurrentCellChanged += View_FocusChanged;
            }
            if (View is DetailView detailView)
            {
                foreach (DevExpress.ExpressApp.Editors.PropertyEditor editor in detailView.GetItems<DevExpress.ExpressApp.Editors.PropertyEditor>())
                {
                    DevExpress.ExpressApp.Editors.PropertyEditor item = editor;
                    item.ControlValueChanged += (s, args) => { focusedEditor = item; View_FocusChanged(s, args); };
                    if (item.Control is System.Windows.Forms.Control control) control.Enter += (s, args) => { focusedEditor = item; View_FocusChanged(s, args); };
                }
            }
            UpdateActionState(FindObjectToOpen());
        }

        private void View_FocusChanged(object sender, EventArgs e)
        {
            if (View != null) UpdateActionState(FindObjectToOpen());
        }

        /// <summary>The business object held by the focused reference: the focused column's member of the current row, or the focused property editor's value.</summary>
        private object FindObjectToOpen()
        {
            object owner = null;
            IMemberInfo member = null;
            if (View is ListView listView && listView.Editor is DevExpress.ExpressApp.Win.Editors.GridListEditor gridEditor)
            {
                string fieldName = gridEditor.GridView?.FocusedColumn?.FieldName;
                owner = listView.CurrentObject;
                if (!string.IsNullOrEmpty(fieldName)) member = listView.ObjectTypeInfo?.FindMember(fieldName);
            }
            else if (View is DetailView && focusedEditor != null && !focusedEditor.IsDisposed)
            {
                owner = focusedEditor.CurrentObject;
                member = focusedEditor.MemberInfo;
            }
            if (owner == null || member == null) return null;
            object value = member.GetValue(owner);
            if (value == null) return null;
            ITypeInfo typeInfo = XafTypesInfo.Instance.FindTypeInfo(value.GetType());
            return typeInfo != null && typeInfo.IsPersistent ? value : null;
        }

        protected virtual void UpdateActionState(object objectToOpen)
        {
            OpenObjectAction.Enabled["ObjectToOpen"] = objectToOpen != null;
        }

        private void OpenObjectAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            object obj = FindObjectToOpen();
            if (obj == null || Application == null) return;
            IObjectSpace objectSpace = Application.CreateObjectSpace(obj.GetType());
            e.ShowViewParameters.CreatedView = Application.CreateDetailView(objectSpace, objectSpace.GetObject(obj), true);
        }
    }

    /// <summary>Opens the focused object of a list view in its detail view.</summary>
    public class ListViewProcessCurrentObjectController : ViewController<ListView>
    {
        public ListViewProcessCurrentObjectController()
        {
            ProcessCurrentObjectAction = new SimpleAction(this, "ListViewShowObject", "ListView") { Caption = "Open", ImageName = "Action_Open" };
            ProcessCurrentObjectAction.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            ProcessCurrentObjectAction.Execute += ProcessCurrentObjectAction_Execute;
        }

        public SimpleAction ProcessCurrentObjectAction { get; private set; }

        public event EventHandler<CustomProcessListViewSelectedItemEventArgs> CustomProcessSelectedItem;
        public event EventHandler<CustomizeShowViewParametersEventArgs> CustomizeShowViewParameters;

        protected override void OnActivated()
        {
            base.OnActivated();
            View.ProcessSelectedItem += View_ProcessSelectedItem;
        }

        protected override void OnDeactivated()
        {
            View.ProcessSelectedItem -= View_ProcessSelectedItem;
            base.OnDeactivated();
        }

        private void View_ProcessSelectedItem(object sender, EventArgs e)
        {
            ProcessCurrentObjectAction.DoExecute();
        }

        private void ProcessCurrentObjectAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var custom = new CustomProcessListViewSelectedItemEventArgs(e);
            CustomProcessSelectedItem?.Invoke(this, custom);
            if (custom.Handled || Application == null || e.CurrentObject == null) return;
            // A nested list's object opens in the master's object space (it may be new there); a root list's in its own.
            IObjectSpace objectSpace = View.IsRoot ? Application.CreateObjectSpace(e.CurrentObject.GetType()) : View.ObjectSpace;
            e.ShowViewParameters.CreatedView = Application.CreateDetailView(objectSpace, objectSpace.GetObject(e.CurrentObject), View);
            CustomizeShowViewParameters?.Invoke(this, new CustomizeShowViewParametersEventArgs(e.ShowViewParameters));
        }
    }

    /// <summary>
    /// Link and Unlink for nested lists of collections that are not aggregated. Link shows a list of the
    /// element type's objects not yet in the collection; OK adds the selected ones to the master's
    /// collection. Unlink takes the selected objects out of the collection (they are not deleted).
    /// </summary>
    public class LinkUnlinkController : ViewController<ListView>
    {
        public LinkUnlinkController()
        {
            LinkAction = new PopupWindowShowAction(this, "Link", "Link") { Caption = "Link", ImageName = "Action_LinkUnlink_Link" };
            UnlinkAction = new SimpleAction(this, "Unlink", "Link") { Caption = "Unlink", ImageName = "Action_LinkUnlink_Unlink" };
            UnlinkAction.SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects;
            TargetViewNesting = Nesting.Nested;
            LinkAction.CustomizePopupWindowParams += LinkAction_CustomizePopupWindowParams;
            LinkAction.Execute += LinkAction_Execute;
            UnlinkAction.Execute += UnlinkAction_Execute;
        }

        public PopupWindowShowAction LinkAction { get; private set; }
        public SimpleAction UnlinkAction { get; private set; }

        protected override void OnViewChanged()
        {
            base.OnViewChanged();
            var source = View?.CollectionSource as PropertyCollectionSource;
            Active["LinkableCollection"] = source?.MemberInfo != null && !source.MemberInfo.IsAggregated;
        }

        private void LinkAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            Type type = View.ObjectTypeInfo.Type;
            IObjectSpace objectSpace = Application.CreateObjectSpace(type);
            string viewId = Application.FindLookupListViewId(type);
            var linked = new HashSet<object>(View.CollectionSource.List.Cast<object>().Select(x => ObjectSpace.GetKeyValue(x)));
            e.View = Application.CreateListView(viewId, new LinkCandidates(objectSpace, type, linked), true);
        }

        private void LinkAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            foreach (object obj in e.PopupWindowViewSelectedObjects.Cast<object>().ToList())
            {
                View.CollectionSource.Add(ObjectSpace.GetObject(obj));
            }
        }

        private void UnlinkAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            foreach (object obj in e.SelectedObjects.Cast<object>().ToList())
            {
                View.CollectionSource.Remove(obj);
            }
        }

        /// <summary>The objects of a type that are not linked yet.</summary>
        private class LinkCandidates : CollectionSource
        {
            private readonly HashSet<object> linkedKeys;

            public LinkCandidates(IObjectSpace objectSpace, Type objectType, HashSet<object> linkedKeys) : base(objectSpace, objectType)
            {
                this.linkedKeys = linkedKeys;
            }

            protected override IList CreateCollection()
            {
                var result = new ArrayList();
                foreach (object obj in base.CreateCollection())
                {
                    if (!linkedKeys.Contains(ObjectSpace.GetKeyValue(obj))) result.Add(obj);
                }
                return result;
            }
        }
    }

    /// <summary>The Filter choice (model filters) and the full-text search of a list view.</summary>
    public class FilterController : ViewController<ListView>
    {
        public FilterController()
        {
            SetFilterAction = new SingleChoiceAction(this, "SetFilter", "Filters") { Caption = "Filter", ImageName = "Action_Filter" };
            SetFilterAction.ItemType = SingleChoiceActionItemType.ItemIsMode;
            FullTextFilterAction = new ParametrizedAction(this, "FullTextSearch", "Search", typeof(string)) { Caption = "Search" };
            SetFilterAction.Execute += SetFilterAction_Execute;
            FullTextFilterAction.Execute += FullTextFilterAction_Execute;
        }

        public SingleChoiceAction SetFilterAction { get; private set; }
        public ParametrizedAction FullTextFilterAction { get; private set; }

        /// <summary>The list view model's predefined filters (by Index) are the items; the model's current filter (else the first) is selected and applied.</summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            SetFilterAction.Items.Clear();
            IModelListViewFilters filters = (View.Model as IModelListViewFilter)?.Filters;
            if (filters == null || filters.Count == 0) return;
            foreach (IModelListViewFilterItem filter in filters.OrderBy(x => x.Index))
            {
                SetFilterAction.Items.Add(new ChoiceActionItem(filter.Id, filter.Caption ?? filter.Id, filter.Criteria));
            }
            SetFilterAction.SelectedItem = SetFilterAction.FindItemByID(filters.CurrentFilterId ?? "") ?? SetFilterAction.Items[0];
            ApplyFilter(SetFilterAction.SelectedItem);
        }

        private void SetFilterAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            ApplyFilter(e.SelectedChoiceActionItem);
            IModelListViewFilters filters = (View?.Model as IModelListViewFilter)?.Filters;
            if (filters != null && e.SelectedChoiceActionItem?.Id != null && filters.Any(x => x.Id == e.SelectedChoiceActionItem.Id))
            {
                filters.CurrentFilterId = e.SelectedChoiceActionItem.Id;
            }
        }

        private void ApplyFilter(ChoiceActionItem item)
        {
            if (View?.CollectionSource == null) return;
            string criteria = item?.Data as string;
            View.CollectionSource.Criteria["Filter"] = string.IsNullOrEmpty(criteria) ? null : DevExpress.Data.Filtering.CriteriaOperator.Parse(criteria);
        }

        private void FullTextFilterAction_Execute(object sender, ParametrizedActionExecuteEventArgs e)
        {
            if (View?.CollectionSource == null || View.ObjectTypeInfo == null) return;
            string text = e.ParameterCurrentValue as string;
            if (string.IsNullOrEmpty(text))
            {
                View.CollectionSource.Criteria["SearchCriteria"] = null;
                return;
            }
            var properties = View.ObjectTypeInfo.Members.Where(x => x.MemberType == typeof(string) && x.IsPublic && x.IsVisible).Select(x => x.Name).ToList();
            if (properties.Count == 0) return;
            string expression = string.Join(" Or ", properties.Select(x => "Contains([" + x + "], ?)"));
            View.CollectionSource.Criteria["SearchCriteria"] = DevExpress.Data.Filtering.CriteriaOperator.Parse(expression, properties.Select(x => (object)text).ToArray());
        }
    }

    /// <summary>The navigation: one item per navigation node of the model; executing one shows its view.</summary>
    public class ShowNavigationItemController : WindowController
    {
        public ShowNavigationItemController()
        {
            ShowNavigationItemAction = new SingleChoiceAction(this, "ShowNavigationItem", "ViewsNavigation") { Caption = "Navigation" };
            ShowNavigationItemAction.ItemType = SingleChoiceActionItemType.ItemIsMode;
            ShowNavigationItemAction.Execute += ShowNavigationItemAction_Execute;
            TargetWindowType = WindowType.Main;
        }

        public SingleChoiceAction ShowNavigationItemAction { get; private set; }

        public event EventHandler NavigationItemCreated;

        protected override void OnActivated()
        {
            base.OnActivated();
            RecreateNavigationItems();
        }

        /// <summary>Fills the action from the model's NavigationItems node.</summary>
        public void RecreateNavigationItems()
        {
            ShowNavigationItemAction.Items.Clear();
            var root = Application?.Model?.GetNode("NavigationItems") as IModelRootNavigationItems;
            if (root == null) return;
            foreach (IModelNavigationItem item in root.Items)
            {
                ChoiceActionItem choice = CreateItem(item);
                if (choice != null) ShowNavigationItemAction.Items.Add(choice);
            }
            NavigationItemCreated?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Shows the model's startup navigation item, else the first item with a view.</summary>
        public void ShowStartupNavigationItem()
        {
            var root = Application?.Model?.GetNode("NavigationItems") as IModelRootNavigationItems;
            ChoiceActionItem item = null;
            if (!string.IsNullOrEmpty(root?.StartupNavigationItem)) item = ShowNavigationItemAction.Items.FindItemByID(root.StartupNavigationItem);
            if (item == null) item = FindFirstWithView(ShowNavigationItemAction.Items);
            if (item != null) ShowNavigationItemAction.DoExecute(item);
        }

        private static ChoiceActionItem FindFirstWithView(ChoiceActionItemCollection items)
        {
            foreach (ChoiceActionItem item in items)
            {
                if ((item.Data as IModelNavigationItem)?.View != null) return item;
                ChoiceActionItem sub = FindFirstWithView(item.Items);
                if (sub != null) return sub;
            }
            return null;
        }

        /// <summary>The item with its children; null when the security strategy hides it (a group without a view is shown while one of its items is).</summary>
        private static ChoiceActionItem CreateItem(IModelNavigationItem model)
        {
            var item = new ChoiceActionItem(model.Id, model.Caption, model) { ImageName = model.ImageName };
            foreach (IModelNavigationItem child in model.Items)
            {
                ChoiceActionItem choice = CreateItem(child);
                if (choice != null) item.Items.Add(choice);
            }
            bool shown = model.View == null && model.Items.Count > 0 ? item.Items.Count > 0 : IsGrantedNavigation(model);
            return shown ? item : null;
        }

        /// <summary>Asks the security strategy with the item's model path ("Application/NavigationItems/Items/Default/Items/Invoice_ListView").</summary>
        private static bool IsGrantedNavigation(IModelNavigationItem model)
        {
            var security = SecuritySystem.Instance as DevExpress.ExpressApp.Security.SecurityStrategy;
            if (security == null) return true;
            var path = new List<string>();
            for (IModelNode node = model; node?.Parent != null; node = node.Parent) path.Insert(0, ((Model.Core.ModelNode)node).Id);
            path.Insert(0, "Application");
            Type type = (model.View as IModelObjectView)?.ModelClass?.TypeInfo?.Type;
            return security.IsGrantedNavigation(string.Join("/", path), type);
        }

        private void ShowNavigationItemAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            var model = e.SelectedChoiceActionItem?.Data as IModelNavigationItem;
            if (model?.View == null || Application == null) return;
            var shortcut = new ViewShortcut(model.View.Id, model.ObjectKey);
            e.ShowViewParameters.CreatedView = Application.ProcessShortcut(shortcut);
            e.ShowViewParameters.TargetWindow = TargetWindow.Current;
        }
    }

    /// <summary>The window caption and status messages of a window's template.</summary>
    public class WindowTemplateController : WindowController
    {
        public event EventHandler<CustomizeWindowCaptionEventArgs> CustomizeWindowCaption;
        public event EventHandler<CustomizeWindowStatusMessagesEventArgs> CustomizeWindowStatusMessages;
        public event EventHandler CustomizeStatusBar;

        /// <summary>Asks the handlers for the caption and status messages and gives them to the window template.</summary>
        public void UpdateWindowCaption()
        {
            string text = Window?.View?.Caption ?? Application?.Title ?? string.Empty;
            if (!string.IsNullOrEmpty(Application?.Title) && Window?.View != null) text = Window.View.Caption + " - " + Application.Title;
            var caption = new CustomizeWindowCaptionEventArgs(new WindowCaption(text));
            CustomizeWindowCaption?.Invoke(this, caption);
            Window?.Template?.SetCaption(caption.WindowCaption.Text);
            var status = new CustomizeWindowStatusMessagesEventArgs(new List<string>());
            CustomizeWindowStatusMessages?.Invoke(this, status);
            Window?.Template?.SetStatus(status.StatusMessages);
            CustomizeStatusBar?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (Window != null)
            {
                Window.TemplateChanged += Window_Changed;
                Window.ViewChanged += Window_ViewChanged;
            }
        }

        protected override void OnDeactivated()
        {
            if (Window != null)
            {
                Window.TemplateChanged -= Window_Changed;
                Window.ViewChanged -= Window_ViewChanged;
            }
            base.OnDeactivated();
        }

        private void Window_Changed(object sender, EventArgs e)
        {
            UpdateWindowCaption();
        }

        private void Window_ViewChanged(object sender, ViewChangedEventArgs e)
        {
            UpdateWindowCaption();
        }
    }

    public class ResetViewSettingsController : ViewController
    {
        public ResetViewSettingsController()
        {
            // The action gets no Execute handler in this stub, so running it does nothing, unlike
            // XAF, where it resets the current view's customized settings.
            ResetViewSettingsAction = new SimpleAction(this, "ResetViewSettings", "View") { Caption = "Reset View Settings" };
        }

        public SimpleAction ResetViewSettingsAction { get; private set; }
    }

    public class ExportController : ViewController
    {
        public ExportController()
        {
            // The action gets no items and no Execute handler in this stub, so it offers no export
            // formats and exports nothing, unlike XAF, where it lists the formats and exports the
            // view's data.
            ExportAction = new SingleChoiceAction(this, "Export", "Export") { Caption = "Export to", ImageName = "Action_Export" };
            ExportAction.ItemType = SingleChoiceActionItemType.ItemIsOperation;
        }

        public SingleChoiceAction ExportAction { get; private set; }
    }

    /// <summary>Previous and Next record in a detail view opened from a list.</summary>
    public class RecordsNavigationController : ViewController<DetailView>
    {
        public RecordsNavigationController()
        {
            // Neither action gets an Execute handler in this stub, so Previous and Next do
            // nothing, unlike XAF, where they move the detail view to the neighbouring record of
            // the list it came from.
            PreviousObjectAction = new SimpleAction(this, "PreviousObject", "RecordsNavigation") { Caption = "Previous", ImageName = "MoveUp" };
            NextObjectAction = new SimpleAction(this, "NextObject", "RecordsNavigation") { Caption = "Next", ImageName = "MoveDown" };
        }

        public SimpleAction PreviousObjectAction { get; private set; }
        public SimpleAction NextObjectAction { get; private set; }
    }

    /// <summary>The link between a detail view and the list view it was opened from.</summary>
    public class ListViewLink
    {
        public ListViewLink(ListView listView)
        {
            ListView = listView;
        }

        public ListView ListView { get; private set; }
    }

    public class LinkToListViewController : WindowController
    {
        private ListViewLink link;

        public ListViewLink Link
        {
            get { return link; }
            set
            {
                link = value;
                LinkChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler LinkChanged;
    }

    /// <summary>Actions for methods marked [Action] on business classes; off when Enabled is false.</summary>
    public class ObjectMethodActionsViewController : ViewController
    {
        /// <summary>
        /// No actions are built from business class methods in this stub, whatever this flag holds,
        /// unlike XAF's controller, which creates an action for each method marked as an action.
        /// </summary>
        public static bool Enabled { get; set; } = true;
    }

    /// <summary>The About window's data.</summary>
    [DomainComponent]
    public class AboutInfo
    {
        /// <summary>The version is the program's (the entry assembly's); the rest comes from whoever shows the window.</summary>
        public AboutInfo()
        {
            System.Version version = (System.Reflection.Assembly.GetEntryAssembly() ?? typeof(AboutInfo).Assembly).GetName().Version;
            Version = version == null ? null : "Version " + version.ToString(3);
        }

        public string ProductName { get; set; }
        public string Version { get; set; }
        public string Copyright { get; set; }
        public string Company { get; set; }
        public string Description { get; set; }
        public string AboutInfoString { get; set; }
        public string Logo { get; set; }
    }
}
