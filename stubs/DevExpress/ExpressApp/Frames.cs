// Stand-in for DevExpress.ExpressApp frames, windows and controllers (activation by view and window targets): only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Utils;

namespace DevExpress.ExpressApp
{
    /// <summary>Where a frame is shown; compared by name.</summary>
    public struct TemplateContext : IEquatable<TemplateContext>
    {
        private readonly string name;

        public TemplateContext(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name ?? string.Empty; }
        }

        public static readonly TemplateContext Undefined = new TemplateContext("Undefined");
        public static readonly TemplateContext ApplicationWindow = new TemplateContext("ApplicationWindow");
        public static readonly TemplateContext View = new TemplateContext("View");
        public static readonly TemplateContext PopupWindow = new TemplateContext("PopupWindow");
        public static readonly TemplateContext LookupWindow = new TemplateContext("LookupWindow");
        public static readonly TemplateContext LookupControl = new TemplateContext("LookupControl");
        public static readonly TemplateContext NestedFrame = new TemplateContext("NestedFrame");
        public static readonly TemplateContext LogonWindow = new TemplateContext("LogonWindow");

        public bool Equals(TemplateContext other)
        {
            return Name == other.Name;
        }

        public override bool Equals(object obj)
        {
            return obj is TemplateContext other && Equals(other);
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

        public static bool operator ==(TemplateContext left, TemplateContext right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(TemplateContext left, TemplateContext right)
        {
            return !left.Equals(right);
        }

        public static implicit operator TemplateContext(string name)
        {
            return new TemplateContext(name);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// A unit of user-interface logic with actions. A controller is active while it belongs to a
    /// frame and every vote in Active is true; OnActivated and OnDeactivated mark the changes.
    /// </summary>
    public class Controller : Component
    {
        private Frame frame;
        private bool activated;

        public Controller()
        {
            Actions = new ActionList(this);
            Active = new BoolList(true);
            Active["FrameAssigned"] = false;
            Active.ResultValueChanged += (s, e) => UpdateActivity();
        }

        public string Name
        {
            get { return GetType().FullName; }
        }

        public ActionList Actions { get; private set; }
        public BoolList Active { get; private set; }
        public XafApplication Application { get; private set; }

        public Frame Frame
        {
            get { return frame; }
        }

        public bool IsActivated
        {
            get { return activated; }
        }

        public event EventHandler Activated;
        public event EventHandler Deactivated;
        public event EventHandler FrameAssigned;
        public event EventHandler AfterConstruction;

        /// <summary>Sets the application; the actions take their nodes of its model (ActionDesign/Actions).</summary>
        public void SetApplication(XafApplication application)
        {
            Application = application;
            foreach (ActionBase action in Actions) action.ApplyModel(application);
        }

        public void SetFrame(Frame frame)
        {
            AttachFrame(frame);
            Active["FrameAssigned"] = frame != null;
        }

        /// <summary>Assigns the frame without activating (the frame activates its controllers once all are assigned).</summary>
        internal void AttachFrame(Frame frame)
        {
            if (this.frame == frame) return;
            if (this.frame != null)
            {
                Active["FrameAssigned"] = false;
            }
            this.frame = frame;
            if (frame != null)
            {
                if (frame.Application != null && frame.Application != Application) SetApplication(frame.Application);
                OnFrameAssigned();
                FrameAssigned?.Invoke(this, EventArgs.Empty);
            }
        }

        protected virtual void OnFrameAssigned()
        {
        }

        protected virtual void OnActivated()
        {
        }

        protected virtual void OnDeactivated()
        {
        }

        protected virtual void OnAfterConstruction()
        {
            AfterConstruction?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Called after the frame created the controller.</summary>
        public void RaiseAfterConstruction()
        {
            OnAfterConstruction();
        }

        protected void UpdateActivity()
        {
            bool shouldBeActive = Active.ResultValue;
            if (shouldBeActive && !activated)
            {
                activated = true;
                OnActivated();
                if (!activated) return;
                foreach (ActionBase action in Actions)
                {
                    action.Active["Controller active"] = true;
                    action.UpdateState(frame?.View);
                }
                OnActivatedCompleted();
                Activated?.Invoke(this, EventArgs.Empty);
            }
            else if (!shouldBeActive && activated)
            {
                activated = false;
                foreach (ActionBase action in Actions)
                {
                    action.Active["Controller active"] = false;
                }
                OnDeactivated();
                Deactivated?.Invoke(this, EventArgs.Empty);
            }
        }

        internal virtual void OnActivatedCompleted()
        {
        }

        /// <summary>Re-checks each action's targets and selection rules.</summary>
        public void UpdateActionsState()
        {
            foreach (ActionBase action in Actions) action.UpdateState(frame?.View);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (ActionBase action in Actions.ToList()) action.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A controller for the views of a frame, active when the view matches its targets.</summary>
    public class ViewController : Controller
    {
        private View view;
        private Type targetObjectType;
        private ViewType targetViewType = ViewType.Any;
        private Nesting targetViewNesting = Nesting.Any;
        private string targetViewId;
        private Type typeOfView;

        public ViewController()
        {
            Active["ViewAssigned"] = false;
        }

        public View View
        {
            get { return view; }
        }

        public IObjectSpace ObjectSpace
        {
            get { return view?.ObjectSpace; }
        }

        public Type TargetObjectType
        {
            get { return targetObjectType; }
            set { targetObjectType = value; UpdateTargets(); }
        }

        public ViewType TargetViewType
        {
            get { return targetViewType; }
            set { targetViewType = value; UpdateTargets(); }
        }

        public Nesting TargetViewNesting
        {
            get { return targetViewNesting; }
            set { targetViewNesting = value; UpdateTargets(); }
        }

        public string TargetViewId
        {
            get { return targetViewId; }
            set { targetViewId = value; UpdateTargets(); }
        }

        public Type TypeOfView
        {
            get { return typeOfView; }
            set { typeOfView = value; UpdateTargets(); }
        }

        public event EventHandler ViewChanged;
        public event EventHandler<ViewChangingEventArgs> ViewChanging;
        public event EventHandler ViewControlsCreated;

        public void SetView(View view)
        {
            AssignView(view);
            Active["ViewAssigned"] = view != null;
        }

        /// <summary>Assigns the view (deactivating for the old one) without activating for the new one.</summary>
        internal void AssignView(View view)
        {
            if (this.view == view) return;
            Active["ViewAssigned"] = false;
            if (this.view != null)
            {
                this.view.ControlsCreated -= View_ControlsCreated;
                this.view.SelectionChanged -= View_SelectionChanged;
                this.view.CurrentObjectChanged -= View_SelectionChanged;
            }
            OnViewChanging(view);
            ViewChanging?.Invoke(this, new ViewChangingEventArgs(view));
            this.view = view;
            if (view != null)
            {
                view.ControlsCreated += View_ControlsCreated;
                view.SelectionChanged += View_SelectionChanged;
                view.CurrentObjectChanged += View_SelectionChanged;
            }
            OnViewChanged();
            ViewChanged?.Invoke(this, EventArgs.Empty);
            UpdateTargets();
        }

        protected virtual void OnViewChanging(View view)
        {
        }

        protected virtual void OnViewChanged()
        {
        }

        protected virtual void OnViewControlsCreated()
        {
        }

        protected virtual void OnViewControlsDestroying()
        {
        }

        private void View_ControlsCreated(object sender, EventArgs e)
        {
            if (IsActivated)
            {
                OnViewControlsCreated();
                ViewControlsCreated?.Invoke(this, EventArgs.Empty);
            }
        }

        private void View_SelectionChanged(object sender, EventArgs e)
        {
            if (IsActivated) UpdateActionsState();
        }

        internal override void OnActivatedCompleted()
        {
            if (view != null && view.IsControlCreated)
            {
                OnViewControlsCreated();
                ViewControlsCreated?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Checks the controller's targets against the current view.</summary>
        protected void UpdateTargets()
        {
            if (view == null) return;
            Type objectType = view.ObjectTypeInfo?.Type;
            Active["ObjectType"] = targetObjectType == null || (objectType != null && targetObjectType.IsAssignableFrom(objectType));
            Active["ViewType"] = targetViewType == ViewType.Any
                || (targetViewType == ViewType.ListView && view is ListView)
                || (targetViewType == ViewType.DetailView && view is DetailView)
                || (targetViewType == ViewType.DashboardView && view is DashboardView);
            Active["TypeOfView"] = typeOfView == null || typeOfView.IsInstanceOfType(view);
            Active["ViewNesting"] = targetViewNesting == Nesting.Any || (targetViewNesting == Nesting.Root) == view.IsRoot;
            Active["ViewId"] = string.IsNullOrEmpty(targetViewId) || targetViewId.Split(';', ',').Select(x => x.Trim()).Contains(view.Id);
        }
    }

    public class ViewController<TView> : ViewController where TView : View
    {
        public ViewController()
        {
            TypeOfView = typeof(TView);
        }

        public new TView View
        {
            get { return base.View as TView; }
        }
    }

    public class ObjectViewController<TView, TObject> : ViewController<TView> where TView : ObjectView
    {
        public ObjectViewController()
        {
            TargetObjectType = typeof(TObject);
        }

        public TObject ViewCurrentObject
        {
            get { return View != null && View.CurrentObject is TObject current ? current : default(TObject); }
        }
    }

    public class ObjectViewController : ViewController<ObjectView>
    {
    }

    /// <summary>A controller for windows, active in the kind of window it targets.</summary>
    public class WindowController : Controller
    {
        private WindowType targetWindowType = WindowType.Any;

        public WindowController()
        {
        }

        public Window Window
        {
            get { return Frame as Window; }
        }

        public WindowType TargetWindowType
        {
            get { return targetWindowType; }
            set { targetWindowType = value; UpdateWindowType(); }
        }

        protected override void OnFrameAssigned()
        {
            base.OnFrameAssigned();
            UpdateWindowType();
            if (watchedFrame != null) watchedFrame.ViewChanged -= Frame_ViewChanged;
            watchedFrame = Frame;
            if (watchedFrame != null) watchedFrame.ViewChanged += Frame_ViewChanged;
            WatchView(watchedFrame?.View);
        }

        private Frame watchedFrame;
        private View watchedView;

        /// <summary>The actions' selection rules follow the window's view (a popup's OK that needs a selected object).</summary>
        private void Frame_ViewChanged(object sender, ViewChangedEventArgs e)
        {
            WatchView(watchedFrame?.View);
        }

        private void WatchView(View view)
        {
            if (watchedView != null)
            {
                watchedView.SelectionChanged -= View_SelectionChanged;
                watchedView.CurrentObjectChanged -= View_SelectionChanged;
            }
            watchedView = view;
            if (view != null)
            {
                view.SelectionChanged += View_SelectionChanged;
                view.CurrentObjectChanged += View_SelectionChanged;
            }
        }

        private void View_SelectionChanged(object sender, EventArgs e)
        {
            if (IsActivated) UpdateActionsState();
        }

        private void UpdateWindowType()
        {
            Window window = Window;
            Active["WindowType"] = targetWindowType == WindowType.Any
                || (window != null && (targetWindowType == WindowType.Main) == window.IsMain);
        }
    }

    public class ViewChangingEventArgs : EventArgs
    {
        public ViewChangingEventArgs(View view)
        {
            View = view;
        }

        public View View { get; private set; }
    }

    public class ViewChangedEventArgs : EventArgs
    {
        public ViewChangedEventArgs(Frame sourceFrame)
        {
            SourceFrame = sourceFrame;
        }

        public Frame SourceFrame { get; private set; }
    }

    /// <summary>Holds a view, its controllers and the template (form or control) that shows it.</summary>
    public class Frame : IDisposable
    {
        private readonly List<Controller> controllers = new List<Controller>();
        private View view;
        private IFrameTemplate template;

        public Frame(XafApplication application, TemplateContext context, params Controller[] controllers)
            : this(application, context, (ICollection<Controller>)controllers)
        {
        }

        public Frame(XafApplication application, TemplateContext context, ICollection<Controller> controllers) : this(application, context)
        {
            if (controllers != null) RegisterControllers(controllers);
        }

        /// <summary>For derived frames that set their own state before registering controllers.</summary>
        protected Frame(XafApplication application, TemplateContext context)
        {
            Application = application;
            Context = context;
        }

        public XafApplication Application { get; private set; }
        public TemplateContext Context { get; set; }
        public bool IsDisposed { get; private set; }

        public View View
        {
            get { return view; }
        }

        public IFrameTemplate Template
        {
            get { return template; }
        }

        public ICollection<Controller> Controllers
        {
            get { return controllers.AsReadOnly(); }
        }

        public event EventHandler TemplateChanging;
        public event EventHandler TemplateChanged;
        public event EventHandler<ViewChangingEventArgs> ViewChanging;
        public event EventHandler<ViewChangedEventArgs> ViewChanged;
        public event EventHandler Disposing;
        public event EventHandler Disposed;

        public void RegisterController(Controller controller)
        {
            RegisterControllers(new[] { controller });
        }

        /// <summary>Adds the controllers: all get the frame (and view) first, then they are activated.</summary>
        public void RegisterControllers(IEnumerable<Controller> controllers)
        {
            var added = controllers.Where(x => x != null && !this.controllers.Contains(x)).Distinct().ToList();
            foreach (Controller controller in added)
            {
                this.controllers.Add(controller);
                if (controller.Application == null && Application != null) controller.SetApplication(Application);
                controller.AttachFrame(this);
            }
            if (view != null)
            {
                foreach (ViewController controller in added.OfType<ViewController>()) controller.AssignView(view);
            }
            foreach (Controller controller in added) controller.Active["FrameAssigned"] = true;
            if (view != null)
            {
                foreach (ViewController controller in added.OfType<ViewController>()) controller.Active["ViewAssigned"] = true;
            }
        }

        public T GetController<T>() where T : Controller
        {
            return (T)GetController(typeof(T));
        }

        public Controller GetController(Type controllerType)
        {
            return controllers.FirstOrDefault(x => x.GetType() == controllerType)
                ?? controllers.FirstOrDefault(x => controllerType.IsInstanceOfType(x));
        }

        public bool SetView(View view)
        {
            return SetView(view, true, null);
        }

        public bool SetView(View view, Frame sourceFrame)
        {
            return SetView(view, true, sourceFrame);
        }

        public bool SetView(View view, bool updateControllers, Frame sourceFrame)
        {
            return SetView(view, updateControllers, sourceFrame, true);
        }

        /// <summary>Shows another view; the old view's model is saved, and the old view is disposed when disposeOldView is true.</summary>
        public virtual bool SetView(View view, bool updateControllers, Frame sourceFrame, bool disposeOldView)
        {
            // This stub never asks the current view whether it may close, so every call returns
            // true. In XAF, Frame.SetView can return false when the current view refuses to close.
            if (this.view == view) return true;
            View oldView = this.view;
            if (oldView != null && !oldView.IsClosing && !oldView.IsDisposed) oldView.SaveModel();
            ViewChanging?.Invoke(this, new ViewChangingEventArgs(view));
            this.view = view;
            if (updateControllers)
            {
                var viewControllers = controllers.OfType<ViewController>().ToList();
                foreach (ViewController controller in viewControllers) controller.AssignView(view);
                foreach (ViewController controller in viewControllers) controller.Active["ViewAssigned"] = view != null;
            }
            ViewChanged?.Invoke(this, new ViewChangedEventArgs(sourceFrame));
            if (disposeOldView && oldView != null && !oldView.IsDisposed) oldView.Dispose();
            return true;
        }

        public void SetTemplate(IFrameTemplate template)
        {
            TemplateChanging?.Invoke(this, EventArgs.Empty);
            this.template = template;
            OnTemplateChanged();
            TemplateChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnTemplateChanged()
        {
        }

        public virtual void Dispose()
        {
            if (IsDisposed) return;
            Disposing?.Invoke(this, EventArgs.Empty);
            IsDisposed = true;
            foreach (Controller controller in controllers.ToList())
            {
                if (controller is ViewController viewController) viewController.SetView(null);
                controller.SetFrame(null);
                controller.Dispose();
            }
            controllers.Clear();
            Disposed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>A frame shown as a window: the main window or a popup.</summary>
    public class Window : Frame
    {
        private List<Controller> pendingControllers;

        /// <summary>A window; with activateControllersImmediately false its controllers join (and activate) at ActivateControllers or the first SetView.</summary>
        public Window(XafApplication application, TemplateContext context, ICollection<Controller> controllers, bool isMain, bool activateControllersImmediately)
            : base(application, context)
        {
            IsMain = isMain;
            if (controllers == null) return;
            if (activateControllersImmediately) RegisterControllers(controllers);
            else pendingControllers = controllers.ToList();
        }

        /// <summary>Registers and activates the controllers given to a window made with activateControllersImmediately false.</summary>
        public void ActivateControllers()
        {
            if (pendingControllers == null) return;
            List<Controller> controllers = pendingControllers;
            pendingControllers = null;
            RegisterControllers(controllers);
        }

        public bool IsMain { get; private set; }
        public bool IsClosing { get; protected set; }

        public new IWindowTemplate Template
        {
            get { return base.Template as IWindowTemplate; }
        }

        public event CancelEventHandler Closing;
        public event EventHandler Closed;

        public virtual bool Close()
        {
            if (IsClosing) return true;
            var args = new CancelEventArgs();
            Closing?.Invoke(this, args);
            if (args.Cancel) return false;
            IsClosing = true;
            View view = View;
            if (view != null && !view.IsClosing && !view.IsDisposed) view.Close();
            Closed?.Invoke(this, EventArgs.Empty);
            Dispose();
            return true;
        }

        /// <summary>Shows the view; closing the view closes the window.</summary>
        public override bool SetView(View view, bool updateControllers, Frame sourceFrame, bool disposeOldView)
        {
            ActivateControllers();
            if (View != null) View.Closed -= View_Closed;
            bool result = base.SetView(view, updateControllers, sourceFrame, disposeOldView);
            if (view != null) view.Closed += View_Closed;
            return result;
        }

        private void View_Closed(object sender, EventArgs e)
        {
            if (!IsClosing && sender == View) Close();
        }
    }

    /// <summary>A frame shown inside a view item, such as the list of a collection property.</summary>
    public class NestedFrame : Frame
    {
        public NestedFrame(XafApplication application, TemplateContext context, ViewItem viewItem, ICollection<Controller> controllers)
            : base(application, context)
        {
            ViewItem = viewItem;
            if (controllers != null) RegisterControllers(controllers);
        }

        public ViewItem ViewItem { get; private set; }
    }
}
