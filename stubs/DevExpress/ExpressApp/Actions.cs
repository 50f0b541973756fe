// Stand-in for DevExpress.ExpressApp.Actions (XAF actions, choice items and their event arguments): only what NorneVio calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Utils;

namespace DevExpress.ExpressApp.Actions
{
    public enum SelectionDependencyType
    {
        Independent,
        RequireSingleObject,
        RequireMultipleObjects
    }

    public enum SingleChoiceActionItemType
    {
        ItemIsMode,
        ItemIsOperation
    }

    public enum DefaultItemMode
    {
        FirstActiveItem,
        LastExecutedItem
    }

    public enum ActionMeaning
    {
        Unknown,
        Accept,
        Cancel
    }

    public enum ActiveItemsBehavior
    {
        Independent,
        RequireActiveItems
    }

    public enum EmptyItemsBehavior
    {
        None,
        Disable,
        Deactivate
    }

    public enum TargetObjectsCriteriaMode
    {
        TrueAtLeastForOne,
        TrueForAll
    }

    public enum ChoiceActionItemChangesType
    {
        Add,
        Remove,
        ItemsAdd,
        ItemsRemove,
        Changed
    }

    /// <summary>What an action works on: the current and selected objects of a view.</summary>
    public interface ISelectionContext
    {
        string Name { get; }
        object CurrentObject { get; }
        IList SelectedObjects { get; }
        event EventHandler CurrentObjectChanged;
        event EventHandler SelectionChanged;
    }

    /// <summary>The actions of a controller.</summary>
    public class ActionList : Collection<ActionBase>
    {
        public ActionList()
        {
        }

        public ActionList(Controller owner)
        {
            Owner = owner;
        }

        public Controller Owner { get; private set; }

        protected override void InsertItem(int index, ActionBase item)
        {
            base.InsertItem(index, item);
            if (item != null && Owner != null)
            {
                item.Controller = Owner;
                item.Active["Controller active"] = Owner.IsActivated;
                item.ApplyModel(Owner.Application);
            }
        }

        public void AddRange(IEnumerable<ActionBase> actions)
        {
            foreach (ActionBase action in actions) Add(action);
        }

        public ActionBase this[string id]
        {
            get { return this.FirstOrDefault(x => x.Id == id); }
        }

        public ActionBase Find(string id)
        {
            return this[id];
        }
    }

    public abstract class ActionBase : Component
    {
        private string caption;
        private Controller controller;

        protected ActionBase()
        {
            Active = new BoolList(true);
            Enabled = new BoolList(true);
            PaintStyle = ActionItemPaintStyle.Default;
            SelectionDependencyType = SelectionDependencyType.Independent;
            TargetViewType = ViewType.Any;
            TargetViewNesting = Nesting.Any;
            Category = "View";
            Active.ResultValueChanged += (s, e) => OnChanged();
            Enabled.ResultValueChanged += (s, e) => OnChanged();
        }

        protected ActionBase(IContainer container) : this()
        {
            container?.Add(this);
        }

        protected ActionBase(Controller owner, string id, string category) : this()
        {
            Id = id;
            if (category != null) Category = category;
            owner?.Actions.Add(this);
        }

        protected ActionBase(Controller owner, string id, DevExpress.Persistent.Base.PredefinedCategory category)
            : this(owner, id, category.ToString())
        {
        }

        public string Id { get; set; }

        public string Caption
        {
            get { return string.IsNullOrEmpty(caption) ? CaptionHelper.SplitName(Id) : caption; }
            set { caption = value; OnChanged(); }
        }

        public string ToolTip { get; set; }
        public string ConfirmationMessage { get; set; }
        public string Category { get; set; }
        public string ImageName { get; set; }
        public string Shortcut { get; set; }
        public object Tag { get; set; }
        public bool QuickAccess { get; set; }
        public ActionItemPaintStyle PaintStyle { get; set; }
        public ActionMeaning ActionMeaning { get; set; }
        public SelectionDependencyType SelectionDependencyType { get; set; }
        public ViewType TargetViewType { get; set; }
        public Nesting TargetViewNesting { get; set; }
        public string TargetViewId { get; set; }
        public Type TargetObjectType { get; set; }
        public Type TypeOfView { get; set; }
        public string TargetObjectsCriteria { get; set; }
        public TargetObjectsCriteriaMode TargetObjectsCriteriaMode { get; set; }
        public string DiagnosticInfo { get; set; }
        public IModelAction Model { get; set; }

        /// <summary>Takes the action's node of the application's model (ActionDesign/Actions/Id), once the model is built.</summary>
        internal void ApplyModel(XafApplication application)
        {
            IModelApplication model = application?.BuiltModel;
            if (model != null && !string.IsNullOrEmpty(Id)) Model = model.ActionDesign?.Actions?[Id] ?? Model;
        }

        /// <summary>Named votes for showing the action.</summary>
        public BoolList Active { get; private set; }

        /// <summary>Named votes for letting the user run the action.</summary>
        public BoolList Enabled { get; private set; }

        public Controller Controller
        {
            get { return controller; }
            internal set { controller = value; }
        }

        public XafApplication Application
        {
            get { return controller?.Application ?? application; }
        }

        private XafApplication application;

        /// <summary>Gives an action that belongs to no controller (a module's startup action) its application.</summary>
        public void SetApplication(XafApplication application)
        {
            this.application = application;
            ApplyModel(application);
        }

        /// <summary>The view whose objects the action works on; by default the controller's view.</summary>
        public ISelectionContext SelectionContext { get; set; }

        protected ISelectionContext CurrentSelectionContext
        {
            get { return SelectionContext ?? controller?.Frame?.View; }
        }

        public bool IsExecuting { get; private set; }

        public event CancelEventHandler Executing;
        public event EventHandler<ActionBaseEventArgs> Executed;
        public event EventHandler<ActionBaseEventArgs> ExecuteCompleted;
        public event EventHandler<ActionBaseEventArgs> ProcessCreatedView;
        public event EventHandler<CustomizeControlEventArgs> CustomizeControl;
        public event EventHandler<ActionChangedEventArgs> Changed;
        public event EventHandler<HandleExceptionEventArgs> HandleException;

        /// <summary>
        /// Changed carries no ActionChangedType here, so handlers cannot tell which property
        /// changed; XAF's ActionChangedEventArgs names it. In this stub only the Caption setter and
        /// the Active and Enabled results raise Changed, while XAF also raises it when properties
        /// such as ToolTip or ImageName change.
        /// </summary>
        protected void OnChanged()
        {
            Changed?.Invoke(this, new ActionChangedEventArgs(this));
        }

        /// <summary>Raised by the user interface when it creates the control that shows the action.</summary>
        public void OnCustomizeControl(object control)
        {
            CustomizeControl?.Invoke(this, new CustomizeControlEventArgs(control));
        }

        /// <summary>Whether the action is shown and can be run now.</summary>
        public bool Available
        {
            get { return Active.ResultValue && Enabled.ResultValue; }
        }

        /// <summary>Checks the action's targets against the view and its selection.</summary>
        public virtual void UpdateState(View view)
        {
            bool viewOk = true, typeOk = true, nestingOk = true, idOk = true, typeOfViewOk = true;
            if (view != null)
            {
                viewOk = TargetViewType == ViewType.Any
                    || (TargetViewType == ViewType.ListView && view is ListView)
                    || (TargetViewType == ViewType.DetailView && view is DetailView)
                    || (TargetViewType == ViewType.DashboardView && view is DashboardView);
                typeOfViewOk = TypeOfView == null || TypeOfView.IsInstanceOfType(view);
                Type objectType = view.ObjectTypeInfo?.Type;
                typeOk = TargetObjectType == null || (objectType != null && TargetObjectType.IsAssignableFrom(objectType));
                nestingOk = TargetViewNesting == Nesting.Any || (TargetViewNesting == Nesting.Root) == view.IsRoot;
                idOk = string.IsNullOrEmpty(TargetViewId) || TargetViewId.Split(';', ',').Select(x => x.Trim()).Contains(view.Id);
            }
            Active["ViewType"] = viewOk && typeOfViewOk;
            Active["ObjectType"] = typeOk;
            Active["Nesting"] = nestingOk;
            Active["ViewId"] = idOk;
            UpdateSelection();
        }

        protected void UpdateSelection()
        {
            ISelectionContext context = CurrentSelectionContext;
            int count = context?.SelectedObjects?.Count ?? 0;
            bool selectionOk = SelectionDependencyType == SelectionDependencyType.Independent
                || (SelectionDependencyType == SelectionDependencyType.RequireSingleObject && count == 1)
                || (SelectionDependencyType == SelectionDependencyType.RequireMultipleObjects && count >= 1);
            Enabled["Selection"] = selectionOk;
            if (!string.IsNullOrEmpty(TargetObjectsCriteria))
            {
                bool fits;
                try
                {
                    var evaluator = new DevExpress.Data.Filtering.Helpers.ExpressionEvaluator(DevExpress.Data.Filtering.CriteriaOperator.Parse(TargetObjectsCriteria));
                    var objects = context?.SelectedObjects?.Cast<object>().ToList() ?? new List<object>();
                    fits = TargetObjectsCriteriaMode == TargetObjectsCriteriaMode.TrueForAll ? objects.Count > 0 && objects.All(evaluator.Fit) : objects.Any(evaluator.Fit);
                }
                catch (Exception)
                {
                    fits = true;
                }
                Enabled["Criteria"] = fits;
            }
        }

        /// <summary>Runs the Executing, Execute and ExecuteCompleted steps; shows the view the handler put into ShowViewParameters.</summary>
        protected bool ExecuteCore(Func<ActionBaseEventArgs> createArgs, Action<ActionBaseEventArgs> raiseExecute)
        {
            var cancel = new CancelEventArgs();
            Executing?.Invoke(this, cancel);
            if (cancel.Cancel) return false;
            ActionBaseEventArgs args = createArgs();
            IsExecuting = true;
            try
            {
                raiseExecute(args);
                Executed?.Invoke(this, args);
                if (args.ShowViewParameters.CreatedView != null)
                {
                    ProcessCreatedView?.Invoke(this, args);
                    Application?.ShowViewStrategy?.ShowView(args.ShowViewParameters, new ShowViewSource(controller?.Frame, this));
                }
            }
            catch (Exception ex)
            {
                var handle = new HandleExceptionEventArgs(ex);
                HandleException?.Invoke(this, handle);
                if (!handle.Handled) throw;
            }
            finally
            {
                IsExecuting = false;
            }
            ExecuteCompleted?.Invoke(this, args);
            return true;
        }

        public override string ToString()
        {
            return Id ?? base.ToString();
        }
    }

    public delegate void SimpleActionExecuteEventHandler(object sender, SimpleActionExecuteEventArgs e);

    public class SimpleAction : ActionBase
    {
        public SimpleAction() { }
        public SimpleAction(IContainer container) : base(container) { }
        public SimpleAction(Controller owner, string id, string category) : base(owner, id, category) { }
        public SimpleAction(Controller owner, string id, DevExpress.Persistent.Base.PredefinedCategory category) : base(owner, id, category) { }

        public event SimpleActionExecuteEventHandler Execute;

        public bool DoExecute()
        {
            return ExecuteCore(() => new SimpleActionExecuteEventArgs(this, CurrentSelectionContext),
                args => Execute?.Invoke(this, (SimpleActionExecuteEventArgs)args));
        }
    }

    public delegate void SingleChoiceActionExecuteEventHandler(object sender, SingleChoiceActionExecuteEventArgs e);

    public class SingleChoiceAction : ActionBase
    {
        private ChoiceActionItem selectedItem;

        public SingleChoiceAction() { Init(); }
        public SingleChoiceAction(IContainer container) : base(container) { Init(); }
        public SingleChoiceAction(Controller owner, string id, string category) : base(owner, id, category) { Init(); }
        public SingleChoiceAction(Controller owner, string id, DevExpress.Persistent.Base.PredefinedCategory category) : base(owner, id, category) { Init(); }

        private void Init()
        {
            Items = new ChoiceActionItemCollection();
            Items.CollectionChanged += (s, e) => ItemsChanged?.Invoke(this, e);
            ItemType = SingleChoiceActionItemType.ItemIsMode;
        }

        public ChoiceActionItemCollection Items { get; private set; }
        public SingleChoiceActionItemType ItemType { get; set; }
        public bool ShowItemsOnClick { get; set; }
        public DefaultItemMode DefaultItemMode { get; set; }
        public EmptyItemsBehavior EmptyItemsBehavior { get; set; }

        public ChoiceActionItem SelectedItem
        {
            get { return selectedItem; }
            set
            {
                selectedItem = value;
                SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int SelectedIndex
        {
            get { return selectedItem == null ? -1 : Items.IndexOf(selectedItem); }
            set { SelectedItem = value >= 0 && value < Items.Count ? Items[value] : null; }
        }

        public ChoiceActionItem FindItemByID(string id)
        {
            return Items.FindItemByID(id);
        }

        public event SingleChoiceActionExecuteEventHandler Execute;
        public event EventHandler<ItemsChangedEventArgs> ItemsChanged;
        public event EventHandler SelectedItemChanged;

        public bool DoExecute(ChoiceActionItem selectedChoiceActionItem)
        {
            if (ItemType == SingleChoiceActionItemType.ItemIsMode || DefaultItemMode == DefaultItemMode.LastExecutedItem)
            {
                selectedItem = selectedChoiceActionItem;
            }
            return ExecuteCore(() => new SingleChoiceActionExecuteEventArgs(this, CurrentSelectionContext, selectedChoiceActionItem),
                args => Execute?.Invoke(this, (SingleChoiceActionExecuteEventArgs)args));
        }
    }

    public delegate void ParametrizedActionExecuteEventHandler(object sender, ParametrizedActionExecuteEventArgs e);

    public class ParametrizedAction : ActionBase
    {
        public ParametrizedAction() { }
        public ParametrizedAction(IContainer container) : base(container) { }
        public ParametrizedAction(Controller owner, string id, string category, Type valueType) : base(owner, id, category) { ValueType = valueType; }
        public ParametrizedAction(Controller owner, string id, DevExpress.Persistent.Base.PredefinedCategory category, Type valueType) : base(owner, id, category) { ValueType = valueType; }

        public Type ValueType { get; set; }
        public object Value { get; set; }
        public string NullValuePrompt { get; set; }
        public string ShortCaption { get; set; }

        public event ParametrizedActionExecuteEventHandler Execute;

        public bool DoExecute(object value)
        {
            Value = value;
            return ExecuteCore(() => new ParametrizedActionExecuteEventArgs(this, CurrentSelectionContext, value),
                args => Execute?.Invoke(this, (ParametrizedActionExecuteEventArgs)args));
        }
    }

    public delegate void PopupWindowShowActionExecuteEventHandler(object sender, PopupWindowShowActionExecuteEventArgs e);
    public delegate void CustomizePopupWindowParamsEventHandler(object sender, CustomizePopupWindowParamsEventArgs e);

    /// <summary>An action that shows a view in a popup window and runs Execute when the user accepts it.</summary>
    public class PopupWindowShowAction : ActionBase
    {
        public PopupWindowShowAction() { }
        public PopupWindowShowAction(IContainer container) : base(container) { }
        public PopupWindowShowAction(Controller owner, string id, string category) : base(owner, id, category) { }
        public PopupWindowShowAction(Controller owner, string id, DevExpress.Persistent.Base.PredefinedCategory category) : base(owner, id, category) { }

        public string AcceptButtonCaption { get; set; }
        public string CancelButtonCaption { get; set; }
        public bool IsSizeable { get; set; }

        public event CustomizePopupWindowParamsEventHandler CustomizePopupWindowParams;
        public event PopupWindowShowActionExecuteEventHandler Execute;
        public event EventHandler Cancel;

        /// <summary>Asks the handlers for the popup view and its settings.</summary>
        public CustomizePopupWindowParamsEventArgs GetPopupWindowParams()
        {
            var args = new CustomizePopupWindowParamsEventArgs(this, Application);
            args.IsSizeable = IsSizeable;
            // As in XAF, handlers find the popup's dialog controller ready (to hook Accepting or tune its actions).
            args.DialogController = Application?.CreateController<DevExpress.ExpressApp.SystemModule.DialogController>() ?? new DevExpress.ExpressApp.SystemModule.DialogController();
            CustomizePopupWindowParams?.Invoke(this, args);
            return args;
        }

        /// <summary>Shows the popup; accepting it runs Execute with the popup view's objects (CanCloseWindow false keeps it open).</summary>
        public bool DoExecute()
        {
            CustomizePopupWindowParamsEventArgs popup = GetPopupWindowParams();
            if (popup.View == null) return false;
            // With no show-view strategy, the stub skips the popup and runs Execute at once on the
            // popup view, as if the user had accepted it. XAF shows the popup window and runs
            // Execute only when the user accepts it.
            if (Application?.ShowViewStrategy == null) return DoExecute(popup.View);
            Application.ShowViewStrategy.ShowViewInPopupWindow(popup.View, dialog => ExecuteAccepted(popup.View, dialog.Window),
                () => Cancel?.Invoke(this, EventArgs.Empty), AcceptButtonCaption, CancelButtonCaption, Controller?.Frame, popup.DialogController);
            return true;
        }

        /// <summary>Runs Execute for a popup view the user accepted.</summary>
        public bool DoExecute(View popupView)
        {
            return ExecuteAccepted(popupView, null);
        }

        private bool ExecuteAccepted(View popupView, Window popupWindow)
        {
            bool close = true;
            ExecuteCore(() => new PopupWindowShowActionExecuteEventArgs(this, CurrentSelectionContext, popupView) { PopupWindow = popupWindow },
                args =>
                {
                    Execute?.Invoke(this, (PopupWindowShowActionExecuteEventArgs)args);
                    close = ((PopupWindowShowActionExecuteEventArgs)args).CanCloseWindow;
                });
            return close;
        }
    }

    /// <summary>An item of a single-choice action; items can hold sub-items.</summary>
    public class ChoiceActionItem
    {
        private string caption;

        public ChoiceActionItem()
        {
            Items = new ChoiceActionItemCollection();
            Items.Owner = this;
            Active = new BoolList(true);
            Enabled = new BoolList(true);
        }

        public ChoiceActionItem(string caption, object data) : this()
        {
            Caption = caption;
            Id = caption;
            Data = data;
        }

        public ChoiceActionItem(string id, string caption, object data) : this()
        {
            Id = id;
            Caption = caption;
            Data = data;
        }

        public string Id { get; set; }

        public string Caption
        {
            get { return caption ?? Id; }
            set { caption = value; }
        }

        public string ImageName { get; set; }
        public string ToolTip { get; set; }
        public string Shortcut { get; set; }
        public object Data { get; set; }
        public bool BeginGroup { get; set; }
        public ActiveItemsBehavior ActiveItemsBehavior { get; set; }
        public ChoiceActionItemCollection Items { get; private set; }
        public ChoiceActionItem ParentItem { get; internal set; }
        public BoolList Active { get; private set; }
        public BoolList Enabled { get; private set; }
        public IModelChoiceActionItem Model { get; set; }
        public string ClientScript { get; private set; }
        public bool ClientScriptPostBack { get; private set; }

        public void SetClientScript(string script, bool isPostBackRequired)
        {
            ClientScript = script;
            ClientScriptPostBack = isPostBackRequired;
        }

        /// <summary>The ids from the top item down to this one, joined by '/'.</summary>
        public string GetIdPath()
        {
            return ParentItem == null ? Id : ParentItem.GetIdPath() + "/" + Id;
        }

        public override string ToString()
        {
            return Caption;
        }
    }

    public class ChoiceActionItemCollection : Collection<ChoiceActionItem>
    {
        internal ChoiceActionItem Owner { get; set; }

        public event EventHandler<ItemsChangedEventArgs> CollectionChanged;

        public ChoiceActionItem FindItemByID(string id)
        {
            foreach (ChoiceActionItem item in this)
            {
                if (item.Id == id) return item;
                ChoiceActionItem sub = item.Items.FindItemByID(id);
                if (sub != null) return sub;
            }
            return null;
        }

        public ChoiceActionItem Find(object data)
        {
            return this.FirstOrDefault(x => Equals(x.Data, data));
        }

        public void AddRange(IEnumerable<ChoiceActionItem> items)
        {
            foreach (ChoiceActionItem item in items) Add(item);
        }

        protected override void InsertItem(int index, ChoiceActionItem item)
        {
            base.InsertItem(index, item);
            if (item != null) item.ParentItem = Owner;
            Raise(item, ChoiceActionItemChangesType.Add);
        }

        protected override void RemoveItem(int index)
        {
            ChoiceActionItem item = this[index];
            base.RemoveItem(index);
            Raise(item, ChoiceActionItemChangesType.Remove);
        }

        protected override void ClearItems()
        {
            var old = this.ToList();
            base.ClearItems();
            foreach (ChoiceActionItem item in old) Raise(item, ChoiceActionItemChangesType.Remove);
        }

        protected override void SetItem(int index, ChoiceActionItem item)
        {
            base.SetItem(index, item);
            if (item != null) item.ParentItem = Owner;
            Raise(item, ChoiceActionItemChangesType.Changed);
        }

        private void Raise(ChoiceActionItem item, ChoiceActionItemChangesType change)
        {
            var changes = new Dictionary<object, ChoiceActionItemChangesType>();
            if (item != null) changes[item] = change;
            CollectionChanged?.Invoke(this, new ItemsChangedEventArgs(changes));
        }
    }

    // ----- event arguments -----

    public class ActionBaseEventArgs : EventArgs
    {
        public ActionBaseEventArgs(ActionBase action)
        {
            Action = action;
            ShowViewParameters = new ShowViewParameters();
        }

        public ActionBase Action { get; private set; }
        public ShowViewParameters ShowViewParameters { get; private set; }
    }

    public class SimpleActionExecuteEventArgs : ActionBaseEventArgs
    {
        public SimpleActionExecuteEventArgs(ActionBase action, ISelectionContext selectionContext) : base(action)
        {
            SelectionContext = selectionContext;
        }

        public ISelectionContext SelectionContext { get; private set; }

        public object CurrentObject
        {
            get { return SelectionContext?.CurrentObject; }
        }

        public IList SelectedObjects
        {
            get { return SelectionContext?.SelectedObjects ?? new object[0]; }
        }
    }

    public class SingleChoiceActionExecuteEventArgs : SimpleActionExecuteEventArgs
    {
        public SingleChoiceActionExecuteEventArgs(ActionBase action, ISelectionContext selectionContext, ChoiceActionItem selectedChoiceActionItem)
            : base(action, selectionContext)
        {
            SelectedChoiceActionItem = selectedChoiceActionItem;
        }

        public ChoiceActionItem SelectedChoiceActionItem { get; private set; }
    }

    public class ParametrizedActionExecuteEventArgs : SimpleActionExecuteEventArgs
    {
        public ParametrizedActionExecuteEventArgs(ActionBase action, ISelectionContext selectionContext, object parameterCurrentValue)
            : base(action, selectionContext)
        {
            ParameterCurrentValue = parameterCurrentValue;
        }

        public object ParameterCurrentValue { get; private set; }
    }

    public class PopupWindowShowActionExecuteEventArgs : SimpleActionExecuteEventArgs
    {
        public PopupWindowShowActionExecuteEventArgs(ActionBase action, ISelectionContext selectionContext, View popupWindowView)
            : base(action, selectionContext)
        {
            PopupWindowView = popupWindowView;
            CanCloseWindow = true;
        }

        public View PopupWindowView { get; private set; }
        public Window PopupWindow { get; set; }
        public bool CanCloseWindow { get; set; }

        public object PopupWindowViewCurrentObject
        {
            get { return PopupWindowView?.CurrentObject; }
        }

        public IList PopupWindowViewSelectedObjects
        {
            get { return PopupWindowView?.SelectedObjects ?? new object[0]; }
        }
    }

    public class CustomizePopupWindowParamsEventArgs : EventArgs
    {
        public CustomizePopupWindowParamsEventArgs(ActionBase action, XafApplication application)
        {
            Action = action;
            Application = application;
            Context = TemplateContext.PopupWindow;
        }

        public ActionBase Action { get; private set; }
        public XafApplication Application { get; private set; }
        public View View { get; set; }
        public bool Maximized { get; set; }
        public bool IsSizeable { get; set; }
        public Size Size { get; set; }
        public TemplateContext Context { get; set; }
        public DevExpress.ExpressApp.SystemModule.DialogController DialogController { get; set; }
    }

    public class CustomizeControlEventArgs : EventArgs
    {
        public CustomizeControlEventArgs(object control)
        {
            Control = control;
        }

        public object Control { get; private set; }
    }

    public class ItemsChangedEventArgs : EventArgs
    {
        public ItemsChangedEventArgs(IDictionary<object, ChoiceActionItemChangesType> items)
        {
            Items = items;
        }

        public IDictionary<object, ChoiceActionItemChangesType> Items { get; private set; }
    }

    public class ActionChangedEventArgs : EventArgs
    {
        public ActionChangedEventArgs(ActionBase action)
        {
            Action = action;
        }

        public ActionBase Action { get; private set; }
    }

    public class HandleExceptionEventArgs : HandledEventArgs
    {
        public HandleExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
