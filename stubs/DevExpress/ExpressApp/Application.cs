// Stand-in for DevExpress.ExpressApp application and modules (XafApplication, ModuleBase, ShowViewStrategyBase, SecuritySystem, their events): only what NorneVio calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Utils;

namespace DevExpress.ExpressApp
{
    /// <summary>
    /// Imitates the XAF application layer: enums, event arguments, the security accessor, the
    /// view-showing strategy, modules and the application class. XafApplication.Setup gathers the
    /// modules and their required modules, registers their types, controllers and editors, builds
    /// the model, picks the object space providers and checks the database. Start then logs on and
    /// opens the main window. Views reach the screen through ShowViewStrategyBase, which calls
    /// no-op hooks where there is no user interface. Object spaces created by the application
    /// report their commits back to it, and it then reloads the open root list views, waiting while
    /// a modal window or a popup's OK is running.
    /// </summary>
    public enum InformationType
    {
        None,
        Success,
        Info,
        Warning,
        Error,
        Tip
    }

    public enum InformationPosition
    {
        Top,
        Bottom,
        Left,
        Right
    }

    public enum TargetWindow
    {
        Default,
        Current,
        NewWindow,
        NewModalWindow
    }

    public enum WindowType
    {
        Any,
        Main,
        Child
    }

    public enum DatabaseUpdateMode
    {
        Never,
        UpdateDatabaseAlways,
        UpdateOldDatabase
    }

    public enum CheckCompatibilityType
    {
        ModuleInfo,
        DatabaseSchema
    }

    /// <summary>An error whose message is meant for the user as it is.</summary>
    public class UserFriendlyException : Exception
    {
        public UserFriendlyException(string message) : base(message) { }
        public UserFriendlyException(Exception innerException) : base(innerException?.Message, innerException) { }
        public UserFriendlyException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>Sets list view options for a business class: AllowEdit and where the new-item row is.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = true)]
    public class DefaultListViewOptionsAttribute : Attribute
    {
        public DefaultListViewOptionsAttribute(bool allowEdit, NewItemRowPosition newItemRowPosition)
        {
            AllowEdit = allowEdit;
            NewItemRowPosition = newItemRowPosition;
        }

        public DefaultListViewOptionsAttribute(bool allowEdit) : this(allowEdit, NewItemRowPosition.None) { }
        public DefaultListViewOptionsAttribute(MasterDetailMode masterDetailMode) { MasterDetailMode = masterDetailMode; }

        public bool AllowEdit { get; private set; }
        public NewItemRowPosition NewItemRowPosition { get; private set; }
        public MasterDetailMode MasterDetailMode { get; private set; }
    }

    // ----- security -----

    /// <summary>The security strategy the application uses: who is logged on and what they may do.</summary>
    public interface ISecurityStrategyBase
    {
        object User { get; }
        string UserName { get; }
        object LogonParameters { get; }
        bool IsAuthenticated { get; }
        Type UserType { get; }
        void Logon(IObjectSpace objectSpace);
        void Logoff();
        bool IsGranted(IObjectSpace objectSpace, Type objectType, string operation, object targetObject, string memberName);
    }

    /// <summary>Static access to the current security strategy.</summary>
    public static class SecuritySystem
    {
        public static ISecurityStrategyBase Instance { get; private set; }

        public static void SetInstance(ISecurityStrategyBase security)
        {
            Instance = security;
        }

        public static object CurrentUser
        {
            get { return Instance?.User; }
        }

        public static object CurrentUserId
        {
            get
            {
                object user = CurrentUser;
                return user == null ? null : XafTypesInfo.Instance.FindTypeInfo(user.GetType())?.KeyMember?.GetValue(user);
            }
        }

        public static string CurrentUserName
        {
            get { return Instance?.UserName ?? string.Empty; }
        }

        public static object LogonParameters
        {
            get { return Instance?.LogonParameters; }
        }

        public static bool IsAuthenticated
        {
            get { return Instance != null && Instance.IsAuthenticated; }
        }

        public static Type UserType
        {
            get { return Instance?.UserType; }
        }

        /// <summary>Whether the current user may do the operation; with no security strategy everything is allowed.</summary>
        public static bool IsGranted(IObjectSpace objectSpace, Type objectType, string operation, object targetObject = null, string memberName = null)
        {
            return Instance == null || Instance.IsGranted(objectSpace, objectType, operation, targetObject, memberName);
        }
    }

    // ----- showing views -----

    public class ShowViewParameters
    {
        public ShowViewParameters()
        {
            Controllers = new List<Controller>();
            TargetWindow = TargetWindow.Default;
        }

        public ShowViewParameters(View view) : this()
        {
            CreatedView = view;
        }

        public View CreatedView { get; set; }
        public TargetWindow TargetWindow { get; set; }
        public TemplateContext Context { get; set; }
        public List<Controller> Controllers { get; private set; }
        public bool CreateAllControllers { get; set; } = true;
        public string NewWindowTarget { get; set; }

        public void Assign(ShowViewParameters parameters)
        {
            CreatedView = parameters.CreatedView;
            TargetWindow = parameters.TargetWindow;
            Context = parameters.Context;
            Controllers.Clear();
            Controllers.AddRange(parameters.Controllers);
            CreateAllControllers = parameters.CreateAllControllers;
        }
    }

    public class ShowViewSource
    {
        public ShowViewSource(Frame sourceFrame, ActionBase sourceAction)
        {
            SourceFrame = sourceFrame;
            SourceAction = sourceAction;
        }

        public Frame SourceFrame { get; private set; }
        public ActionBase SourceAction { get; private set; }

        public View SourceView
        {
            get { return SourceFrame?.View; }
        }
    }

    public class WebMessageOptions
    {
        public InformationPosition Position { get; set; }
        public bool CanCloseOnClick { get; set; }
    }

    public class WinMessageOptions
    {
        public string Caption { get; set; }
    }

    /// <summary>A short message for the user (a toast or a message box).</summary>
    public class MessageOptions
    {
        public MessageOptions()
        {
            Web = new WebMessageOptions();
            Win = new WinMessageOptions();
            Duration = 3000;
        }

        public string Message { get; set; }
        public InformationType Type { get; set; }
        public int Duration { get; set; }
        public Action OkDelegate { get; set; }
        public Action CancelDelegate { get; set; }
        public WebMessageOptions Web { get; private set; }
        public WinMessageOptions Win { get; private set; }
    }

    /// <summary>
    /// Shows views: in the source frame (TargetWindow.Current, e.g. navigation), else in a new
    /// window (modal for NewModalWindow, for views with a DialogController and for non-root
    /// views), popups with OK/Cancel, and messages. The platform layer draws the windows in
    /// ShowWindow and the messages in ShowMessageCore.
    /// </summary>
    public class ShowViewStrategyBase
    {
        private readonly List<Window> windows = new List<Window>();

        public ShowViewStrategyBase(XafApplication application)
        {
            Application = application;
        }

        public XafApplication Application { get; private set; }

        /// <summary>The windows this strategy opened and that are not closed yet.</summary>
        public ICollection<Window> Windows
        {
            get { return windows.AsReadOnly(); }
        }

        /// <summary>The messages shown through ShowMessage, newest last.</summary>
        public List<MessageOptions> ShownMessages { get; } = new List<MessageOptions>();

        public event EventHandler<ViewShownEventArgs> ViewShown;

        protected void RegisterWindow(Window window)
        {
            if (window == null || windows.Contains(window)) return;
            windows.Add(window);
            window.Closed += (s, e) => windows.Remove(window);
        }

        public void ShowView(ShowViewParameters parameters, ShowViewSource showViewSource)
        {
            if (parameters?.CreatedView == null) return;
            ShowViewCore(parameters, showViewSource);
        }

        protected virtual void ShowViewCore(ShowViewParameters parameters, ShowViewSource showViewSource)
        {
            View view = parameters.CreatedView;
            Frame sourceFrame = showViewSource?.SourceFrame;
            if (parameters.TargetWindow == TargetWindow.Current && sourceFrame != null && !(sourceFrame is NestedFrame) && view.IsRoot)
            {
                sourceFrame.RegisterControllers(parameters.Controllers);
                sourceFrame.SetView(view, sourceFrame);
                OnViewShown(sourceFrame, sourceFrame);
                return;
            }
            bool modal = parameters.TargetWindow == TargetWindow.NewModalWindow || !view.IsRoot
                || parameters.Controllers.OfType<DevExpress.ExpressApp.SystemModule.DialogController>().Any();
            TemplateContext context = parameters.Context == default(TemplateContext) ? (modal ? TemplateContext.PopupWindow : TemplateContext.View) : parameters.Context;
            Window window = Application.CreateWindow(context, parameters.Controllers, false, true);
            CreateWindowTemplate(window, modal);
            window.SetView(view, sourceFrame);
            RegisterWindow(window);
            OnViewShown(window, sourceFrame);
            ShowWindowOwnRefresh(window, modal);
        }

        /// <summary>A modal window shown from a popup's OK (while the lists wait for that OK's end) reloads the lists after its own saves.</summary>
        private void ShowWindowOwnRefresh(Window window, bool modal)
        {
            int deferred = modal && Application != null ? Application.SwapDeferListRefresh(0) : 0;
            try
            {
                ShowWindow(window, modal);
            }
            finally
            {
                if (modal && Application != null) Application.SwapDeferListRefresh(deferred);
            }
        }

        /// <summary>Gives a new window its template before its view is set, so the view's controllers find it when they activate. Nothing without a user interface.</summary>
        protected virtual void CreateWindowTemplate(Window window, bool modal)
        {
        }

        /// <summary>Shows a new window that holds its view (a form; a modal one returns when it is closed). Nothing without a user interface: the window stays open.</summary>
        protected virtual void ShowWindow(Window window, bool modal)
        {
        }

        protected void OnViewShown(Frame targetFrame, Frame sourceFrame)
        {
            var args = new ViewShownEventArgs(targetFrame, sourceFrame);
            ViewShown?.Invoke(this, args);
            Application?.RaiseViewShown(args);
        }

        /// <summary>Shows a view in a popup window with OK and Cancel; the delegates run when the user closes it.</summary>
        public void ShowViewInPopupWindow(View view, Action okDelegate = null, Action cancelDelegate = null, string okButtonCaption = null, string cancelButtonCaption = null, Frame sourceFrame = null)
        {
            if (view == null) return;
            // The okDelegate runs once OK was done: after the popup's object space was saved.
            var controller = new DevExpress.ExpressApp.SystemModule.DialogController();
            if (okDelegate != null) controller.Accepted += (s, e) => okDelegate();
            ShowViewInPopupWindow(view, null, cancelDelegate, okButtonCaption, cancelButtonCaption, sourceFrame, controller);
        }

        /// <summary>
        /// The popup window of a view: a DialogController whose Accepting runs accept (false keeps the window open) after the
        /// Accepting handlers of the popup's own controllers, and only when none of them cancelled.
        /// </summary>
        internal Window ShowViewInPopupWindow(View view, Func<DevExpress.ExpressApp.SystemModule.DialogController, bool> accept, Action cancel, string okButtonCaption, string cancelButtonCaption,
            Frame sourceFrame, DevExpress.ExpressApp.SystemModule.DialogController dialogController)
        {
            var controller = dialogController ?? new DevExpress.ExpressApp.SystemModule.DialogController();
            if (okButtonCaption != null) controller.AcceptAction.Caption = okButtonCaption;
            if (cancelButtonCaption != null) controller.CancelAction.Caption = cancelButtonCaption;
            if (cancel != null) controller.Cancelling += (s, e) => cancel();
            Window window = Application.CreatePopupWindow(TemplateContext.PopupWindow, view.Id, true, controller);
            CreateWindowTemplate(window, true);
            window.SetView(view, sourceFrame);
            if (accept != null) controller.Accepting += (s, e) => { if (!e.Cancel && !accept(controller)) e.Cancel = true; };
            RegisterWindow(window);
            OnViewShown(window, sourceFrame);
            ShowWindowOwnRefresh(window, true);
            return window;
        }

        public void ShowMessage(MessageOptions options)
        {
            if (options == null) return;
            ShownMessages.Add(options);
            ShowMessageCore(options);
        }

        public void ShowMessage(string message, InformationType type = InformationType.Info, int displayInterval = 3000, InformationPosition position = InformationPosition.Top)
        {
            var options = new MessageOptions { Message = message, Type = type, Duration = displayInterval };
            options.Web.Position = position;
            ShowMessage(options);
        }

        /// <summary>Shows a message (a message box or a toast); nothing without a user interface (ShownMessages keeps it).</summary>
        protected virtual void ShowMessageCore(MessageOptions options)
        {
        }
    }

    // ----- event arguments -----

    public class ViewShownEventArgs : EventArgs
    {
        public ViewShownEventArgs(Frame targetFrame, Frame sourceFrame)
        {
            TargetFrame = targetFrame;
            SourceFrame = sourceFrame;
        }

        public Frame TargetFrame { get; private set; }
        public Frame SourceFrame { get; private set; }
    }

    public class ViewCreatingEventArgs : EventArgs
    {
        public ViewCreatingEventArgs(string viewID, IObjectSpace objectSpace, bool isRoot)
        {
            ViewID = viewID;
            ObjectSpace = objectSpace;
            IsRoot = isRoot;
        }

        public string ViewID { get; set; }
        public IObjectSpace ObjectSpace { get; private set; }
        public bool IsRoot { get; private set; }
        public View View { get; set; }
    }

    public class ViewCreatedEventArgs : EventArgs
    {
        public ViewCreatedEventArgs(View view)
        {
            View = view;
        }

        public View View { get; private set; }
    }

    public class DetailViewCreatingEventArgs : EventArgs
    {
        public DetailViewCreatingEventArgs(string viewID, IObjectSpace objectSpace, object obj, bool isRoot)
        {
            ViewID = viewID;
            ObjectSpace = objectSpace;
            Obj = obj;
            IsRoot = isRoot;
        }

        public string ViewID { get; set; }
        public IObjectSpace ObjectSpace { get; private set; }
        public object Obj { get; private set; }
        public bool IsRoot { get; private set; }
        public DetailView View { get; set; }
    }

    public class ListViewCreatingEventArgs : EventArgs
    {
        public ListViewCreatingEventArgs(string viewID, CollectionSourceBase collectionSource, bool isRoot)
        {
            ViewID = viewID;
            CollectionSource = collectionSource;
            IsRoot = isRoot;
        }

        public string ViewID { get; set; }
        public CollectionSourceBase CollectionSource { get; private set; }
        public bool IsRoot { get; private set; }
        public ListView View { get; set; }
    }

    public class LogonEventArgs : EventArgs
    {
        public LogonEventArgs(object logonParameters)
        {
            LogonParameters = logonParameters;
        }

        public object LogonParameters { get; private set; }
    }

    public class LoggingOffEventArgs : CancelEventArgs
    {
        public LoggingOffEventArgs(object logonParameters, bool canCancel)
        {
            LogonParameters = logonParameters;
            CanCancel = canCancel;
        }

        public object LogonParameters { get; private set; }
        public bool CanCancel { get; private set; }
    }

    public class CreateCustomLogonWindowControllersEventArgs : EventArgs
    {
        public CreateCustomLogonWindowControllersEventArgs()
        {
            Controllers = new List<Controller>();
        }

        public List<Controller> Controllers { get; private set; }
    }

    public class CustomCheckCompatibilityEventArgs : EventArgs
    {
        public CustomCheckCompatibilityEventArgs(IObjectSpaceProvider objectSpaceProvider, IList<ModuleBase> modules, string applicationName)
        {
            ObjectSpaceProvider = objectSpaceProvider;
            Modules = modules;
            ApplicationName = applicationName;
        }

        public IObjectSpaceProvider ObjectSpaceProvider { get; private set; }
        public IList<ModuleBase> Modules { get; private set; }
        public string ApplicationName { get; private set; }
        public bool IsCompatibilityChecked { get; set; }
        public bool Handled { get; set; }
    }

    public class CustomizeFormattingCultureEventArgs : EventArgs
    {
        public CustomizeFormattingCultureEventArgs(CultureInfo formattingCulture)
        {
            FormattingCulture = formattingCulture;
        }

        public CultureInfo FormattingCulture { get; set; }
    }

    public class CustomHandleExceptionEventArgs : HandledEventArgs
    {
        public CustomHandleExceptionEventArgs(Exception exception, Exception originalException)
        {
            Exception = exception;
            OriginalException = originalException;
        }

        public Exception Exception { get; private set; }
        public Exception OriginalException { get; private set; }
    }

    public class DatabaseVersionMismatchEventArgs : HandledEventArgs
    {
        public DatabaseVersionMismatchEventArgs(DatabaseUpdater updater, CompatibilityError compatibilityError)
        {
            Updater = updater;
            CompatibilityError = compatibilityError;
        }

        public DatabaseUpdater Updater { get; private set; }
        public CompatibilityError CompatibilityError { get; private set; }
    }

    public class CreateCustomObjectSpaceProviderEventArgs : HandledEventArgs
    {
        public CreateCustomObjectSpaceProviderEventArgs(string connectionString, IDbConnection connection)
        {
            ConnectionString = connectionString;
            Connection = connection;
            ObjectSpaceProviders = new List<IObjectSpaceProvider>();
        }

        public string ConnectionString { get; private set; }
        public IDbConnection Connection { get; private set; }
        public IList<IObjectSpaceProvider> ObjectSpaceProviders { get; private set; }

        public IObjectSpaceProvider ObjectSpaceProvider
        {
            get { return ObjectSpaceProviders.FirstOrDefault(); }
            set
            {
                ObjectSpaceProviders.Clear();
                if (value != null) ObjectSpaceProviders.Add(value);
            }
        }
    }

    public class CustomizeLanguagesListEventArgs : EventArgs
    {
        public CustomizeLanguagesListEventArgs(IList<string> languages)
        {
            Languages = languages;
        }

        public IList<string> Languages { get; private set; }
    }

    /// <summary>A splash form shown while the application starts.</summary>
    public interface ISplashScreen
    {
        void Start();
        void Stop();
        void SetDisplayText(string displayText);
    }

    /// <summary>Provides object spaces for non-persistent objects.</summary>
    public class NonPersistentObjectSpaceProvider : IObjectSpaceProvider
    {
        public NonPersistentObjectSpaceProvider(ITypesInfo typesInfo, IEntityStore entityStore)
        {
            TypesInfo = typesInfo ?? XafTypesInfo.Instance;
            EntityStore = entityStore;
        }

        public ITypesInfo TypesInfo { get; private set; }
        public IEntityStore EntityStore { get; private set; }
        public string ConnectionString { get; set; }

        public IObjectSpace CreateObjectSpace()
        {
            return new NonPersistentObjectSpace(TypesInfo);
        }

        public IObjectSpace CreateUpdatingObjectSpace(bool allowUpdateSchema)
        {
            return new NonPersistentObjectSpace(TypesInfo);
        }

        public void UpdateSchema()
        {
        }
    }

    /// <summary>
    /// The application: its modules, model, object space providers, views and windows. Setup
    /// collects the modules, their types, controllers and editors and builds the model (generated
    /// from the business classes, the modules' Model.DesignedDiffs.xafml, then the user's
    /// Model.User.xafml) and checks the database (updating it when needed) before SetupComplete;
    /// Start logs on and shows the main window. The platform layer draws through the virtual hooks: CreateListEditor /
    /// CreateEditorsFactory, CreateWindowCore, CreateShowViewStrategy (ShowWindow, ShowMessageCore),
    /// ShowLogonWindow / OnLogonFailed, ShowMainWindow, GetUserModelDifferencesFolder.
    /// </summary>
    public abstract class XafApplication : Component
    {
        public const string UserModelDifferencesFileName = "Model.User.xafml";

        private IModelApplication model;
        private ShowViewStrategyBase showViewStrategy;
        private EditorsFactory editorsFactory;
        private readonly List<IObjectSpaceProvider> objectSpaceProviders = new List<IObjectSpaceProvider>();
        private readonly List<Type> controllerTypes = new List<Type>();
        private List<Type> frameControllerTypes;
        private readonly HashSet<Type> failedControllerTypes = new HashSet<Type>();
        private readonly List<WeakReference> listViews = new List<WeakReference>();
        private ISecurityStrategyBase security;
        private IObjectSpace logonObjectSpace;

        protected XafApplication()
        {
            Modules = new ModuleList(this);
            TypesInfo = XafTypesInfo.Instance;
            DatabaseUpdateMode = DatabaseUpdateMode.Never;
            CheckCompatibilityType = CheckCompatibilityType.ModuleInfo;
            ApplicationName = GetType().Name;
        }

        public string ApplicationName { get; set; }
        private string title;

        /// <summary>The application's title: the model's Application/Title (which defaults to the title set here, else the application name).</summary>
        public string Title
        {
            get { return model != null ? model.Title : title ?? ApplicationName; }
            set
            {
                title = value;
                if (model != null) model.Title = value;
            }
        }
        public string ConnectionString { get; set; }
        public IDbConnection Connection { get; set; }
        public ModuleList Modules { get; private set; }
        public ITypesInfo TypesInfo { get; private set; }
        public DatabaseUpdateMode DatabaseUpdateMode { get; set; }
        public CheckCompatibilityType CheckCompatibilityType { get; set; }
        public bool LinkNewObjectToParentImmediately { get; set; }
        public bool IsSetupComplete { get; private set; }
        public bool IsLoggedOn { get; private set; }
        public Window MainWindow { get; protected set; }
        public ISplashScreen SplashScreen { get; set; }
        public CultureInfo FormattingCulture { get; private set; }
        public string CurrentAspect { get; private set; } = string.Empty;

        /// <summary>The last error of a logon attempt made through the logon window (null after a success).</summary>
        public Exception LastLogonError { get; private set; }

        public ISecurityStrategyBase Security
        {
            get { return security; }
            set
            {
                security = value;
                SecuritySystem.SetInstance(value);
            }
        }

        public IModelApplication Model
        {
            get
            {
                if (model == null) model = CreateModel();
                return model;
            }
        }

        public ShowViewStrategyBase ShowViewStrategy
        {
            get
            {
                if (showViewStrategy == null) showViewStrategy = CreateShowViewStrategy();
                return showViewStrategy;
            }
            set { showViewStrategy = value; }
        }

        protected virtual ShowViewStrategyBase CreateShowViewStrategy()
        {
            return new ShowViewStrategyBase(this);
        }

        /// <summary>Chooses the property editors, view items and list editors of views; the platform layer registers its editors in it.</summary>
        public EditorsFactory EditorsFactory
        {
            get
            {
                if (editorsFactory == null) editorsFactory = CreateEditorsFactory();
                return editorsFactory;
            }
        }

        protected virtual EditorsFactory CreateEditorsFactory()
        {
            return new EditorsFactory();
        }

        public IObjectSpaceProvider ObjectSpaceProvider
        {
            get { return objectSpaceProviders.FirstOrDefault(); }
        }

        public IList<IObjectSpaceProvider> ObjectSpaceProviders
        {
            get { return objectSpaceProviders; }
        }

        /// <summary>The controller classes found in the modules' assemblies.</summary>
        public IList<Type> ControllerTypes
        {
            get { return controllerTypes; }
        }

        public event EventHandler SetupComplete;
        public event EventHandler<ObjectSpaceCreatedEventArgs> ObjectSpaceCreated;
        public event EventHandler<ViewCreatingEventArgs> ViewCreating;
        public event EventHandler<ViewCreatedEventArgs> ViewCreated;
        public event EventHandler<DetailViewCreatingEventArgs> DetailViewCreating;
        public event EventHandler<ListViewCreatingEventArgs> ListViewCreating;
        public event EventHandler<ViewShownEventArgs> ViewShown;
        public event EventHandler<LogonEventArgs> LoggingOn;
        public event EventHandler<LogonEventArgs> LoggedOn;
        public event EventHandler<LoggingOffEventArgs> LoggingOff;
        public event EventHandler LoggedOff;
        public event EventHandler<CreateCustomLogonWindowControllersEventArgs> CreateCustomLogonWindowControllers;
        public event EventHandler<CustomCheckCompatibilityEventArgs> CustomCheckCompatibility;
        public event EventHandler<CustomizeFormattingCultureEventArgs> CustomizeFormattingCulture;
        public event EventHandler<CustomHandleExceptionEventArgs> CustomHandleException;
        public event EventHandler<DatabaseVersionMismatchEventArgs> DatabaseVersionMismatch;
        public event EventHandler<CustomizeLanguagesListEventArgs> CustomizeLanguagesList;
        public event EventHandler<CreateCustomObjectSpaceProviderEventArgs> CreateCustomObjectSpaceProvider;
        public event EventHandler ModelChangesSaved;

        // ----- setup -----

        public void Setup()
        {
            SetupCore();
        }

        /// <summary>
        /// Collects the modules and their required modules, lets each module set itself up,
        /// registers the types, controllers, editors and domain logics of the module assemblies,
        /// builds the model, creates the object space providers and sets the formatting culture.
        /// </summary>
        protected virtual void SetupCore()
        {
            SplashScreen?.Start();
            Modules.AddRequiredModules();
            foreach (ModuleBase module in Modules.ToList()) module.Setup(this);
            var typesInfo = TypesInfo as TypesInfo;
            var assemblies = new List<Assembly>();
            foreach (ModuleBase module in Modules.ToList())
            {
                Assembly assembly = module.GetType().Assembly;
                foreach (Type type in module.AdditionalExportedTypes) TypesInfo.RegisterEntity(type);
                foreach (Type type in module.AdditionalControllerTypes) AddControllerType(type);
                if (assemblies.Contains(assembly)) continue;
                assemblies.Add(assembly);
                typesInfo?.LoadTypes(assembly);
                foreach (Type type in SafeGetTypes(assembly))
                {
                    if (typeof(Controller).IsAssignableFrom(type)) AddControllerType(type);
                    if (type.IsDefined(typeof(DomainLogicAttribute), false) && !ModelDefaultsLogic.LogicTypes.Contains(type)) ModelNodeFactory.RegisterDomainLogic(type);
                }
                EditorsFactory.RegisterEditors(assembly);
            }
            foreach (ModuleBase module in Modules.ToList()) module.CustomizeTypesInfo(TypesInfo);
            model = CreateModel();
            CaptionHelper.Setup(model);
            if (objectSpaceProviders.Count == 0)
            {
                var args = new CreateCustomObjectSpaceProviderEventArgs(ConnectionString, Connection);
                CreateCustomObjectSpaceProvider?.Invoke(this, args);
                if (!args.Handled || args.ObjectSpaceProviders.Count == 0) CreateDefaultObjectSpaceProvider(args);
                objectSpaceProviders.AddRange(args.ObjectSpaceProviders);
            }
            SetFormattingCulture(null);
            // The database is checked (and updated) before SetupComplete, so its handlers see the updated data and what the updaters set.
            CheckCompatibility();
            IsSetupComplete = true;
            SetupComplete?.Invoke(this, EventArgs.Empty);
        }

        private void AddControllerType(Type type)
        {
            if (type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && typeof(Controller).IsAssignableFrom(type)
                && type.GetConstructor(Type.EmptyTypes) != null && !controllerTypes.Contains(type))
            {
                controllerTypes.Add(type);
                frameControllerTypes = null;
            }
        }

        private static IEnumerable<Type> SafeGetTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(x => x != null);
            }
        }

        protected virtual void CreateDefaultObjectSpaceProvider(CreateCustomObjectSpaceProviderEventArgs args)
        {
            args.ObjectSpaceProviders.Add(new NonPersistentObjectSpaceProvider(TypesInfo, null));
        }

        /// <summary>
        /// Builds the application model: the node interfaces with every module's extenders, the
        /// generated classes, views and navigation, each module assembly's embedded .xafml, and
        /// last the user's differences (Model.User.xafml), which SaveModelChanges writes back.
        /// </summary>
        protected virtual IModelApplication CreateModel()
        {
            var extenders = new ModelInterfaceExtenders();
            var assemblies = Modules.Select(x => x.GetType().Assembly).Distinct().ToList();
            foreach (ModuleBase module in Modules.ToList()) module.ExtendModelInterfaces(extenders);
            foreach (Assembly assembly in assemblies)
            {
                foreach (Type type in SafeGetTypes(assembly))
                {
                    if (typeof(IModelExtender).IsAssignableFrom(type) && type.IsClass && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                    {
                        try
                        {
                            ((IModelExtender)Activator.CreateInstance(type)).ExtendModelInterfaces(extenders);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine("Model extender " + type.FullName + ": " + ex.Message);
                        }
                    }
                }
            }
            ModelApplicationBase root = ModelApplicationBase.Create(extenders);
            var typesInfo = TypesInfo as TypesInfo;
            var classes = typesInfo != null
                ? typesInfo.AllTypes.Where(x => assemblies.Contains(x.Type.Assembly) || Modules.Any(m => m.AdditionalExportedTypes.Contains(x.Type))).Cast<ITypeInfo>()
                : Enumerable.Empty<ITypeInfo>();
            ModelGenerator.Generate(root, classes.OrderBy(x => x.Type.Assembly == typeof(XafApplication).Assembly ? 1 : 0).ToList());
            root.SetGeneratedValue("Title", title ?? ApplicationName);
            List<Controller> actionOwners = CreateControllersOnce();
            ModelGenerator.GenerateActions(root, actionOwners);
            foreach (Controller controller in actionOwners) controller.Dispose();
            foreach (Assembly assembly in assemblies) ModelXml.MergeResources(root, assembly);
            root.AcceptChanges();
            try
            {
                ModelXml.MergeFile(root, GetUserModelDifferencesFile());
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Model differences " + GetUserModelDifferencesFile() + ": " + ex.Message);
            }
            ModelGenerator.GenerateDashboardLayouts(root);
            return (IModelApplication)root;
        }

        /// <summary>One instance of each registered controller class (for the actions the model describes).</summary>
        private List<Controller> CreateControllersOnce()
        {
            var result = new List<Controller>();
            foreach (Type type in controllerTypes)
            {
                try
                {
                    result.Add((Controller)Activator.CreateInstance(type));
                }
                catch (Exception ex)
                {
                    if (failedControllerTypes.Add(type)) Trace.WriteLine("Controller " + type.FullName + " cannot be created: " + ex.GetBaseException());
                }
            }
            return result;
        }

        /// <summary>The model once it is built (null before), for parts that must not build it early.</summary>
        internal IModelApplication BuiltModel
        {
            get { return model; }
        }

        /// <summary>The folder of the user's model differences; the Windows Forms layer answers UserModelDifferenceFilePath.</summary>
        protected virtual string GetUserModelDifferencesFolder()
        {
            return AppDomain.CurrentDomain.BaseDirectory;
        }

        public string GetUserModelDifferencesFile()
        {
            return Path.Combine(GetUserModelDifferencesFolder() ?? AppDomain.CurrentDomain.BaseDirectory, UserModelDifferencesFileName);
        }

        /// <summary>Writes the model changes made since the model was built (the user's differences) to Model.User.xafml.</summary>
        public virtual void SaveModelChanges()
        {
            if (model is ModelApplicationBase root)
            {
                string file = GetUserModelDifferencesFile();
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                ModelXml.WriteDifferences(root).Save(file);
            }
            ModelChangesSaved?.Invoke(this, EventArgs.Empty);
        }

        // ----- start -----

        /// <summary>
        /// Logs on (the database was checked and updated at the end of Setup) and shows the main window
        /// with the startup navigation item's view. When the logon is cancelled the application exits.
        /// </summary>
        public virtual void Start()
        {
            if (!compatibilityChecked) CheckCompatibility();
            if (!ProcessLogon())
            {
                SplashScreen?.Stop();
                Exit();
                return;
            }
            ShowStartupWindow();
        }

        private bool compatibilityChecked;

        /// <summary>Raises CustomCheckCompatibility, then runs the module updaters when DatabaseUpdateMode or the stored module versions ask for it.</summary>
        public void CheckCompatibility()
        {
            if (ObjectSpaceProvider == null) return;
            compatibilityChecked = true;
            var args = new CustomCheckCompatibilityEventArgs(ObjectSpaceProvider, Modules, ApplicationName);
            CustomCheckCompatibility?.Invoke(this, args);
            if (args.Handled) return;
            var updater = new DatabaseUpdater(ObjectSpaceProvider, Modules, ApplicationName);
            CompatibilityError error = DatabaseUpdateMode == DatabaseUpdateMode.UpdateDatabaseAlways ? null : updater.CheckCompatibility();
            if (DatabaseUpdateMode != DatabaseUpdateMode.UpdateDatabaseAlways && error == null) return;
            var mismatch = new DatabaseVersionMismatchEventArgs(updater, error);
            DatabaseVersionMismatch?.Invoke(this, mismatch);
            if (mismatch.Handled) return;
            if (DatabaseUpdateMode == DatabaseUpdateMode.Never) throw new UserFriendlyException(error.Message);
            SplashScreen?.SetDisplayText("Updating the database...");
            updater.Update();
        }

        /// <summary>
        /// Logs on: a silent attempt first when the authentication asks for no logon parameters,
        /// else (or after it fails) the logon window until it is accepted with valid parameters
        /// or cancelled. Without security there is nothing to do.
        /// </summary>
        protected virtual bool ProcessLogon()
        {
            if (Security == null)
            {
                IsLoggedOn = true;
                return true;
            }
            object parameters = Security.LogonParameters;
            if (!AskLogonParametersViaUI)
            {
                try
                {
                    Logon(parameters);
                    return true;
                }
                catch (Exception ex)
                {
                    if (!AskLogonParametersViaUI) throw;
                    Trace.WriteLine("Silent logon failed: " + ex.Message);
                }
            }
            return ShowLogonWindowAndLogon(parameters);
        }

        private bool AskLogonParametersViaUI
        {
            get { return (Security as DevExpress.ExpressApp.Security.SecurityStrategy)?.Authentication?.AskLogonParametersViaUI ?? true; }
        }

        private bool ShowLogonWindowAndLogon(object parameters)
        {
            IObjectSpace objectSpace = CreateObjectSpace(parameters?.GetType());
            var dialog = new DevExpress.ExpressApp.SystemModule.DialogController { SaveOnAccept = false };
            dialog.AcceptAction.Caption = "Log On";
            bool loggedOn = false;
            dialog.Accepting += (s, e) =>
            {
                try
                {
                    Logon(parameters);
                    loggedOn = true;
                    LastLogonError = null;
                }
                catch (Exception ex)
                {
                    e.Cancel = true;
                    LastLogonError = ex;
                    OnLogonFailed(ex);
                }
            };
            var controllers = new List<Controller> { dialog };
            controllers.AddRange(CreateLogonWindowControllers());
            foreach (Controller controller in controllers) controller.SetApplication(this);
            Window window = CreateWindowCore(TemplateContext.LogonWindow, controllers, false, true);
            if (parameters != null) window.SetView(CreateDetailView(objectSpace, parameters, true));
            SplashScreen?.Stop();
            ShowLogonWindow(window);
            if (!window.IsDisposed) window.Close();
            objectSpace.Dispose();
            return loggedOn;
        }

        /// <summary>
        /// Shows the logon window until its DialogController's AcceptAction logs on or the user
        /// cancels. Without a user interface the window is accepted once as it is, and a failed
        /// logon is thrown.
        /// </summary>
        protected virtual void ShowLogonWindow(Window logonWindow)
        {
            logonWindow.GetController<DevExpress.ExpressApp.SystemModule.DialogController>()?.AcceptAction.DoExecute();
            if (!IsLoggedOn && LastLogonError != null) throw LastLogonError;
        }

        /// <summary>Called when a logon attempt from the logon window fails; the user interface shows the message.</summary>
        protected virtual void OnLogonFailed(Exception exception)
        {
        }

        /// <summary>Raises LoggingOn, authenticates with the security strategy, raises LoggedOn.</summary>
        public void Logon(object logonParameters)
        {
            LoggingOn?.Invoke(this, new LogonEventArgs(logonParameters));
            IObjectSpace objectSpace = CreateObjectSpace(Security?.UserType);
            try
            {
                Security?.Logon(objectSpace);
            }
            catch
            {
                objectSpace.Dispose();
                throw;
            }
            logonObjectSpace?.Dispose();
            logonObjectSpace = objectSpace;
            IsLoggedOn = true;
            LoggedOn?.Invoke(this, new LogonEventArgs(logonParameters));
        }

        /// <summary>Creates the main window (controllers not yet activated; MainWindow is set) and hands it to ShowMainWindow.</summary>
        protected virtual void ShowStartupWindow()
        {
            Window main = CreateWindow(TemplateContext.ApplicationWindow, null, true, false);
            ShowMainWindow(main);
        }

        /// <summary>
        /// Shows the main window. The Windows Forms layer overrides it: it makes the form (so that
        /// controllers find WinWindow.Form), calls ActivateMainWindow, then runs the form.
        /// Without a user interface the window is just activated.
        /// </summary>
        protected virtual void ShowMainWindow(Window mainWindow)
        {
            ActivateMainWindow(mainWindow);
        }

        /// <summary>Runs the modules' startup actions, then activates the main window's controllers and shows the startup navigation item's view when no controller showed a view (in the main window or one of its own).</summary>
        protected void ActivateMainWindow(Window mainWindow)
        {
            SplashScreen?.Stop();
            foreach (PopupWindowShowAction action in GetStartupActions())
            {
                action.SetApplication(this);
                action.DoExecute();
            }
            int shown = ShowViewStrategy.Windows.Count(x => x.View != null);
            mainWindow.ActivateControllers();
            if (mainWindow.View == null && ShowViewStrategy.Windows.Count(x => x.View != null) <= shown)
            {
                mainWindow.GetController<DevExpress.ExpressApp.SystemModule.ShowNavigationItemController>()?.ShowStartupNavigationItem();
            }
        }

        /// <summary>Raises LoggingOff (which may cancel), closes the windows, logs off and raises LoggedOff.</summary>
        public virtual void LogOff()
        {
            var args = new LoggingOffEventArgs(SecuritySystem.LogonParameters, true);
            LoggingOff?.Invoke(this, args);
            if (args.Cancel) return;
            CloseWindows();
            Security?.Logoff();
            logonObjectSpace?.Dispose();
            logonObjectSpace = null;
            IsLoggedOn = false;
            LoggedOff?.Invoke(this, EventArgs.Empty);
        }

        public IList<Controller> CreateLogonWindowControllers()
        {
            var args = new CreateCustomLogonWindowControllersEventArgs();
            CreateCustomLogonWindowControllers?.Invoke(this, args);
            return args.Controllers;
        }

        /// <summary>Closes every window (their views save their models) and saves the model changes.</summary>
        public virtual void Exit()
        {
            CloseWindows();
            if (model != null) SaveModelChanges();
        }

        private void CloseWindows()
        {
            if (showViewStrategy != null)
            {
                foreach (Window window in showViewStrategy.Windows.ToList())
                {
                    if (window != MainWindow && !window.IsDisposed) window.Close();
                }
            }
            if (MainWindow != null && !MainWindow.IsDisposed) MainWindow.Close();
            MainWindow = null;
        }

        public virtual void HandleException(Exception exception)
        {
            var args = new CustomHandleExceptionEventArgs(exception, exception?.GetBaseException());
            CustomHandleException?.Invoke(this, args);
        }

        public void SetLanguage(string language)
        {
            if (string.IsNullOrEmpty(language)) return;
            try
            {
                var culture = new CultureInfo(language);
                Thread.CurrentThread.CurrentUICulture = culture;
                CurrentAspect = language;
                if (Model is ModelApplicationBase root) root.CurrentAspect = language;
            }
            catch (CultureNotFoundException)
            {
            }
        }

        /// <summary>Sets the formatting culture: the named one (else the thread's), as CustomizeFormattingCulture handlers decide.</summary>
        public void SetFormattingCulture(string culture)
        {
            CultureInfo info = null;
            try
            {
                if (!string.IsNullOrEmpty(culture)) info = new CultureInfo(culture);
            }
            catch (CultureNotFoundException)
            {
                info = null;
            }
            var args = new CustomizeFormattingCultureEventArgs(info ?? Thread.CurrentThread.CurrentCulture);
            CustomizeFormattingCulture?.Invoke(this, args);
            FormattingCulture = args.FormattingCulture;
            if (FormattingCulture != null) Thread.CurrentThread.CurrentCulture = FormattingCulture;
        }

        public void RaiseViewShown(ViewShownEventArgs args)
        {
            ViewShown?.Invoke(this, args);
        }

        // ----- object spaces -----

        public IObjectSpace CreateObjectSpace()
        {
            return CreateObjectSpace(null);
        }

        /// <summary>
        /// Creates an object space from the provider that serves the type: a non-persistent type
        /// gets a non-persistent object space (with a persistent one beside it for the business
        /// objects it refers to), others the persistent provider's.
        /// </summary>
        public IObjectSpace CreateObjectSpace(Type objectType)
        {
            IObjectSpaceProvider provider = FindObjectSpaceProvider(objectType);
            IObjectSpace objectSpace = provider != null ? provider.CreateObjectSpace() : new NonPersistentObjectSpace(TypesInfo);
            if (objectSpace is NonPersistentObjectSpace nonPersistent && nonPersistent.AdditionalObjectSpaces.Count == 0)
            {
                IObjectSpaceProvider persistent = objectSpaceProviders.FirstOrDefault(x => !(x is NonPersistentObjectSpaceProvider));
                if (persistent != null)
                {
                    nonPersistent.AdditionalObjectSpaces.Add(persistent.CreateObjectSpace());
                    nonPersistent.AutoDisposeAdditionalObjectSpaces = true;
                }
            }
            objectSpace.Committed += ObjectSpace_Committed;
            OnObjectSpaceCreated(objectSpace);
            return objectSpace;
        }

        protected IObjectSpaceProvider FindObjectSpaceProvider(Type objectType)
        {
            if (objectType != null)
            {
                ITypeInfo info = TypesInfo.FindTypeInfo(objectType);
                if (info != null && !info.IsPersistent)
                {
                    IObjectSpaceProvider nonPersistent = objectSpaceProviders.OfType<NonPersistentObjectSpaceProvider>().FirstOrDefault();
                    if (nonPersistent != null) return nonPersistent;
                }
            }
            return objectSpaceProviders.FirstOrDefault(x => !(x is NonPersistentObjectSpaceProvider)) ?? objectSpaceProviders.FirstOrDefault();
        }

        protected void OnObjectSpaceCreated(IObjectSpace objectSpace)
        {
            ObjectSpaceCreated?.Invoke(this, new ObjectSpaceCreatedEventArgs(objectSpace));
        }

        public IObjectSpace CreateNestedObjectSpace(IObjectSpace parentObjectSpace)
        {
            IObjectSpace nested = parentObjectSpace.CreateNestedObjectSpace();
            OnObjectSpaceCreated(nested);
            return nested;
        }

        /// <summary>
        /// After a root object space commits, the open root list views of persistent objects in other object spaces
        /// reload (unless they hold unsaved changes). Lists of non-persistent objects keep their objects; a commit made
        /// while the lists reload reloads nothing again.
        /// </summary>
        private void ObjectSpace_Committed(object sender, EventArgs e)
        {
            if ((sender as IObjectSpace)?.Owner != null || reloadingLists) return;
            if (deferListRefresh > 0)
            {
                deferredSenders.Add(sender);
                return;
            }
            RefreshRootLists(new[] { sender });
        }

        private int deferListRefresh;
        private readonly List<object> deferredSenders = new List<object>();

        /// <summary>While a popup's OK saves it and runs its okDelegate, the lists are read again only afterwards (the okDelegate works on the objects it captured).</summary>
        internal void BeginDeferListRefresh()
        {
            deferListRefresh++;
        }

        internal int SwapDeferListRefresh(int value)
        {
            int old = deferListRefresh;
            deferListRefresh = value;
            return old;
        }

        internal void EndDeferListRefresh()
        {
            if (--deferListRefresh > 0 || deferredSenders.Count == 0) return;
            List<object> senders = deferredSenders.ToList();
            deferredSenders.Clear();
            RefreshRootLists(senders);
        }

        private void RefreshRootLists(ICollection<object> senders)
        {
            listViews.RemoveAll(x => !(x.Target is ListView view) || view.IsDisposed);
            reloadingLists = true;
            try
            {
                foreach (ListView view in listViews.Select(x => x.Target).OfType<ListView>().ToList())
                {
                    if (view.IsDisposed || view.ObjectSpace == null || senders.Contains(view.ObjectSpace) || !view.IsRoot || view.ObjectSpace.IsModified) continue;
                    if (view.ObjectSpace is NonPersistentObjectSpace || (view.ObjectTypeInfo != null && !view.ObjectTypeInfo.IsPersistent)) continue;
                    view.ObjectSpace.Refresh();
                    view.Refresh(true);
                }
            }
            finally
            {
                reloadingLists = false;
            }
        }

        private bool reloadingLists;

        // ----- views -----

        public string FindListViewId(Type objectType)
        {
            if (objectType == null) return null;
            return FindModelClass(objectType)?.DefaultListView?.Id ?? objectType.Name + "_ListView";
        }

        public string FindDetailViewId(Type objectType)
        {
            if (objectType == null) return null;
            return FindModelClass(objectType)?.DefaultDetailView?.Id ?? objectType.Name + "_DetailView";
        }

        public string FindLookupListViewId(Type objectType)
        {
            if (objectType == null) return null;
            return FindModelClass(objectType)?.DefaultLookupListView?.Id ?? objectType.Name + "_LookupListView";
        }

        public string GetDetailViewId(IObjectSpace objectSpace, Type objectType)
        {
            return FindDetailViewId(objectType);
        }

        private IModelClass FindModelClass(Type objectType)
        {
            return ((ModelNode)Model.BOModel).FindChild(objectType.FullName) as IModelClass;
        }

        /// <summary>Finds the view model by id, or adds one (filled like a default view of the class) for an id the model lacks.</summary>
        protected IModelView FindOrCreateViewModel(string viewId, Type viewModelType, Type objectType)
        {
            if (string.IsNullOrEmpty(viewId)) return null;
            IModelView view = Model.Views[viewId];
            if (view == null && viewModelType != null)
            {
                view = ModelGenerator.AddView(Model, viewId, viewModelType, objectType == null ? null : TypesInfo.FindTypeInfo(objectType));
            }
            return view;
        }

        private View RaiseViewCreating(ref string viewId, IObjectSpace objectSpace, bool isRoot)
        {
            var args = new ViewCreatingEventArgs(viewId, objectSpace, isRoot);
            ViewCreating?.Invoke(this, args);
            viewId = args.ViewID;
            return args.View;
        }

        private void OnViewCreated(View view)
        {
            ViewCreated?.Invoke(this, new ViewCreatedEventArgs(view));
        }

        public DetailView CreateDetailView(IObjectSpace objectSpace, object obj)
        {
            return CreateDetailView(objectSpace, obj, true);
        }

        public DetailView CreateDetailView(IObjectSpace objectSpace, object obj, bool isRoot)
        {
            return CreateDetailView(objectSpace, FindDetailViewId(obj?.GetType()), isRoot, obj);
        }

        public DetailView CreateDetailView(IObjectSpace objectSpace, object obj, View sourceView)
        {
            return CreateDetailView(objectSpace, obj, sourceView == null || objectSpace != sourceView.ObjectSpace);
        }

        public DetailView CreateDetailView(IObjectSpace objectSpace, string detailViewId, bool isRoot)
        {
            return CreateDetailView(objectSpace, detailViewId, isRoot, null);
        }

        public DetailView CreateDetailView(IObjectSpace objectSpace, string detailViewId, bool isRoot, object obj)
        {
            var creating = new DetailViewCreatingEventArgs(detailViewId, objectSpace, obj, isRoot);
            DetailViewCreating?.Invoke(this, creating);
            if (creating.View != null) return creating.View;
            string viewId = creating.ViewID;
            View custom = RaiseViewCreating(ref viewId, objectSpace, isRoot);
            if (custom is DetailView customDetail) return customDetail;
            var viewModel = FindOrCreateViewModel(viewId, typeof(IModelDetailView), obj?.GetType()) as IModelDetailView;
            return CreateDetailView(objectSpace, viewModel, isRoot, obj);
        }

        /// <summary>A detail view with a view item per model item, made by the editors factory.</summary>
        public DetailView CreateDetailView(IObjectSpace objectSpace, IModelDetailView modelDetailView, bool isRoot, object obj)
        {
            var view = new DetailView(modelDetailView, objectSpace, obj, this, isRoot);
            if (view.Id == null && obj != null) view.Id = FindDetailViewId(obj.GetType());
            view.LayoutManager = CreateLayoutManager(false);
            AddViewItems(view, modelDetailView, view.ObjectTypeInfo?.Type ?? obj?.GetType(), objectSpace);
            OnViewCreated(view);
            return view;
        }

        internal void AddViewItems(CompositeView view, IModelCompositeView viewModel, Type objectType, IObjectSpace objectSpace)
        {
            if (viewModel?.Items == null) return;
            foreach (IModelViewItem itemModel in viewModel.Items)
            {
                ViewItem item;
                try
                {
                    item = EditorsFactory.CreateDetailViewEditor(itemModel, objectType, this, objectSpace);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("View item " + view.Id + "." + itemModel.Id + ": " + ex.GetBaseException().Message);
                    continue;
                }
                if (item == null) continue;
                if (item is IComplexViewItem complex) complex.Setup(objectSpace, this);
                view.AddItem(item);
            }
        }

        public ListView CreateListView(Type objectType, bool isRoot)
        {
            return CreateListView(CreateObjectSpace(objectType), objectType, isRoot);
        }

        public ListView CreateListView(IObjectSpace objectSpace, Type objectType, bool isRoot)
        {
            string viewId = FindListViewId(objectType);
            return CreateListView(viewId, CreateCollectionSource(objectSpace, objectType, viewId), isRoot);
        }

        public ListView CreateListView(string listViewId, CollectionSourceBase collectionSource, bool isRoot)
        {
            var creating = new ListViewCreatingEventArgs(listViewId, collectionSource, isRoot);
            ListViewCreating?.Invoke(this, creating);
            if (creating.View != null) return creating.View;
            string viewId = creating.ViewID;
            View custom = RaiseViewCreating(ref viewId, collectionSource?.ObjectSpace, isRoot);
            if (custom is ListView customList) return customList;
            var viewModel = FindOrCreateViewModel(viewId, typeof(IModelListView), collectionSource?.ObjectTypeInfo?.Type) as IModelListView;
            return CreateListView(viewModel, collectionSource, isRoot);
        }

        /// <summary>A list view over the collection source (the model's Criteria applied) with the list editor the platform layer gives.</summary>
        public ListView CreateListView(IModelListView modelListView, CollectionSourceBase collectionSource, bool isRoot)
        {
            if (collectionSource != null && !string.IsNullOrEmpty(modelListView?.Criteria))
            {
                try
                {
                    collectionSource.Criteria["ModelCriteria"] = DevExpress.Data.Filtering.CriteriaOperator.Parse(modelListView.Criteria);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("Criteria of " + modelListView.Id + ": " + ex.Message);
                }
            }
            var view = new ListView(modelListView, collectionSource, this, isRoot);
            ListEditor editor = CreateListEditor(modelListView, collectionSource);
            if (editor != null) view.SetEditor(editor);
            listViews.Add(new WeakReference(view));
            OnViewCreated(view);
            return view;
        }

        /// <summary>The layout manager that lays out a detail or dashboard view's items (the platform layer's).</summary>
        public Layout.LayoutManager CreateLayoutManager(bool simple)
        {
            return CreateLayoutManagerCore(simple);
        }

        /// <summary>No layout without a user interface: the Windows Forms layer gives its layout manager.</summary>
        protected virtual Layout.LayoutManager CreateLayoutManagerCore(bool simple)
        {
            return null;
        }

        /// <summary>The list editor for a list view: the editors factory's (the platform layer registers a grid there or overrides this).</summary>
        protected virtual ListEditor CreateListEditor(IModelListView modelListView, CollectionSourceBase collectionSource)
        {
            return EditorsFactory.CreateListEditor(modelListView, this, collectionSource);
        }

        public CollectionSourceBase CreateCollectionSource(IObjectSpace objectSpace, Type objectType, string listViewId)
        {
            // The listViewId argument is ignored in this stub, so every list view id gets the same
            // plain CollectionSource for the object space and type.
            return new CollectionSource(objectSpace, objectType);
        }

        public PropertyCollectionSource CreatePropertyCollectionSource(IObjectSpace objectSpace, Type masterObjectType, object masterObject, IMemberInfo memberInfo, string listViewId)
        {
            // As with CreateCollectionSource, listViewId is ignored here; the collection is built
            // from the master object and member alone.
            return new PropertyCollectionSource(objectSpace, masterObjectType, masterObject, memberInfo);
        }

        public DashboardView CreateDashboardView(IObjectSpace objectSpace, string dashboardViewId, bool isRoot)
        {
            string viewId = dashboardViewId;
            View custom = RaiseViewCreating(ref viewId, objectSpace, isRoot);
            if (custom is DashboardView customDashboard) return customDashboard;
            var viewModel = FindOrCreateViewModel(viewId, typeof(IModelDashboardView), null) as IModelDashboardView;
            var view = new DashboardView(viewModel, objectSpace, this, isRoot);
            view.LayoutManager = CreateLayoutManager(false);
            AddViewItems(view, viewModel, null, objectSpace);
            OnViewCreated(view);
            return view;
        }

        /// <summary>Creates a root view for a view model in a new object space (list, detail or dashboard).</summary>
        public View CreateView(IModelView viewModel)
        {
            if (viewModel == null) return null;
            return ProcessShortcut(new ViewShortcut(viewModel.Id, null));
        }

        /// <summary>Creates the view a shortcut names: a detail view of the keyed object, a list view or a dashboard.</summary>
        public View ProcessShortcut(ViewShortcut shortcut)
        {
            if (shortcut == null || string.IsNullOrEmpty(shortcut.ViewId)) return null;
            IModelView viewModel = Model.Views[shortcut.ViewId];
            Type objectType = (viewModel as IModelObjectView)?.ModelClass?.TypeInfo?.Type ?? ReflectionHelper.FindType(shortcut.ObjectClassName);
            if (viewModel is IModelDashboardView || (viewModel == null && objectType == null))
            {
                return CreateDashboardView(CreateObjectSpace(), shortcut.ViewId, true);
            }
            IObjectSpace objectSpace = CreateObjectSpace(objectType);
            if (viewModel is IModelListView || (viewModel == null && shortcut.ViewId.EndsWith("ListView")))
            {
                return CreateListView(shortcut.ViewId, CreateCollectionSource(objectSpace, objectType, shortcut.ViewId), true);
            }
            object obj = null;
            string objectKey = shortcut.ObjectKey == "@CurrentUserID" ? Convert.ToString(SecuritySystem.CurrentUserId, CultureInfo.InvariantCulture) : shortcut.ObjectKey;
            if (!string.IsNullOrEmpty(objectKey) && objectType != null)
            {
                object key = objectKey;
                Type keyType = TypesInfo.FindTypeInfo(objectType)?.KeyMember?.MemberType;
                if (keyType == typeof(Guid)) key = new Guid(objectKey);
                else if (keyType != null && keyType != typeof(string)) key = Convert.ChangeType(objectKey, keyType, CultureInfo.InvariantCulture);
                obj = objectSpace.GetObjectByKey(objectType, key);
            }
            return CreateDetailView(objectSpace, shortcut.ViewId, true, obj);
        }

        // ----- frames and controllers -----

        public T CreateController<T>() where T : Controller, new()
        {
            var controller = new T();
            controller.SetApplication(this);
            return controller;
        }

        /// <summary>The controller classes a frame gets: the registered ones that no other registered one derives from.</summary>
        private IList<Type> FrameControllerTypes
        {
            get
            {
                if (frameControllerTypes == null)
                {
                    frameControllerTypes = controllerTypes
                        .Where(x => !typeof(DevExpress.ExpressApp.SystemModule.DialogController).IsAssignableFrom(x))
                        .Where(x => !controllerTypes.Any(y => y != x && x.IsAssignableFrom(y)))
                        .ToList();
                }
                return frameControllerTypes;
            }
        }

        /// <summary>One new instance of every frame controller class that derives from the given type.</summary>
        public List<Controller> CreateControllers(Type baseType)
        {
            var result = new List<Controller>();
            foreach (Type type in FrameControllerTypes)
            {
                if (!baseType.IsAssignableFrom(type)) continue;
                try
                {
                    var controller = (Controller)Activator.CreateInstance(type);
                    controller.SetApplication(this);
                    result.Add(controller);
                }
                catch (Exception ex)
                {
                    if (failedControllerTypes.Add(type)) Trace.WriteLine("Controller " + type.FullName + " cannot be created: " + ex.GetBaseException());
                }
            }
            return result;
        }

        public Window CreateWindow(TemplateContext context, ICollection<Controller> controllers, bool isMain)
        {
            return CreateWindow(context, controllers, isMain, true);
        }

        /// <summary>A window with a fresh instance of every controller (the given ones replace those of their type).</summary>
        public Window CreateWindow(TemplateContext context, ICollection<Controller> controllers, bool isMain, bool activateControllersImmediately)
        {
            var all = CreateControllers(typeof(Controller));
            if (controllers != null)
            {
                all.RemoveAll(x => controllers.Any(y => y.GetType() == x.GetType()));
                all.AddRange(controllers);
            }
            Window window = CreateWindowCore(context, all, isMain, activateControllersImmediately);
            if (isMain) MainWindow = window;
            return window;
        }

        protected virtual Window CreateWindowCore(TemplateContext context, ICollection<Controller> controllers, bool isMain, bool activateControllersImmediately)
        {
            return new Window(this, context, controllers, isMain, activateControllersImmediately);
        }

        public Window CreatePopupWindow(TemplateContext context, string id, params Controller[] controllers)
        {
            return CreatePopupWindow(context, id, true, controllers);
        }

        public Window CreatePopupWindow(TemplateContext context, string id, bool isModal, params Controller[] controllers)
        {
            // The id and isModal arguments are ignored here, so the result is the same window
            // CreateWindow gives for the context and controllers, and it is not marked as modal.
            return CreateWindow(context, controllers, false, true);
        }

        public NestedFrame CreateNestedFrame(ViewItem viewItem, TemplateContext context)
        {
            return new NestedFrame(this, context, viewItem, CreateControllers(typeof(ViewController)));
        }

        public Frame CreateFrame(TemplateContext context)
        {
            return new Frame(this, context, CreateControllers(typeof(ViewController)));
        }

        public IList<PopupWindowShowAction> GetStartupActions()
        {
            var result = new List<PopupWindowShowAction>();
            foreach (ModuleBase module in Modules) result.AddRange(module.GetStartupActions() ?? new List<PopupWindowShowAction>());
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseWindows();
                logonObjectSpace?.Dispose();
                foreach (ModuleBase module in Modules.ToList()) module.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>The modules of an application.</summary>
    public class ModuleList : List<ModuleBase>
    {
        public ModuleList(XafApplication application)
        {
            Application = application;
        }

        public XafApplication Application { get; private set; }

        public new void Add(ModuleBase module)
        {
            if (module == null || Contains(module)) return;
            base.Add(module);
        }

        public T FindModule<T>() where T : ModuleBase
        {
            return this.OfType<T>().FirstOrDefault();
        }

        public ModuleBase FindModule(Type moduleType)
        {
            return this.FirstOrDefault(x => moduleType.IsInstanceOfType(x));
        }

        /// <summary>Adds an instance of every required module type not yet in the list, recursively.</summary>
        public void AddRequiredModules()
        {
            for (int i = 0; i < Count; i++)
            {
                foreach (Type required in this[i].RequiredModuleTypes.ToList())
                {
                    if (this.Any(x => required.IsInstanceOfType(x)) || required.IsAbstract) continue;
                    try
                    {
                        Add((ModuleBase)Activator.CreateInstance(required));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
    }

    public class ModuleTypeList : List<Type>
    {
    }

    public class ExportedTypeCollection : List<Type>
    {
    }

    /// <summary>A part of the application: its business classes, controllers, model extensions and database updaters.</summary>
    public class ModuleBase : Component
    {
        public ModuleBase()
        {
            RequiredModuleTypes = new ModuleTypeList();
            AdditionalExportedTypes = new ExportedTypeCollection();
            AdditionalControllerTypes = new List<Type>();
        }

        public XafApplication Application { get; private set; }
        public ModuleTypeList RequiredModuleTypes { get; private set; }
        public ExportedTypeCollection AdditionalExportedTypes { get; private set; }
        public List<Type> AdditionalControllerTypes { get; private set; }
        public string Name { get { return GetType().Name; } }
        public string Description { get; set; }
        public Version Version { get { return GetType().Assembly.GetName().Version; } }

        public virtual void Setup(XafApplication application)
        {
            Application = application;
        }

        public virtual void CustomizeTypesInfo(ITypesInfo typesInfo)
        {
        }

        public virtual void ExtendModelInterfaces(ModelInterfaceExtenders extenders)
        {
        }

        public virtual IEnumerable<ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB)
        {
            return new ModuleUpdater[0];
        }

        public virtual IList<PopupWindowShowAction> GetStartupActions()
        {
            return new List<PopupWindowShowAction>();
        }
    }
}
