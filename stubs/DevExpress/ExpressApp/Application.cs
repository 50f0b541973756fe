// Stand-in for DevExpress.ExpressApp application and modules (XafApplication, ModuleBase, ShowViewStrategyBase, SecuritySystem, their events): only what NorneVio calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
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

    /// <summary>Shows views in windows and popups; the Windows Forms layer derives from it.</summary>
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

        /// <summary>Shows the view of the parameters: in a new window for modal or new-window targets, otherwise in the source frame.</summary>
        public void ShowView(ShowViewParameters parameters, ShowViewSource showViewSource)
        {
            if (parameters?.CreatedView == null) return;
            ShowViewCore(parameters, showViewSource);
        }

        protected virtual void ShowViewCore(ShowViewParameters parameters, ShowViewSource showViewSource)
        {
            Frame target;
            bool newWindow = parameters.TargetWindow == TargetWindow.NewModalWindow || parameters.TargetWindow == TargetWindow.NewWindow
                || showViewSource?.SourceFrame == null || !parameters.CreatedView.IsRoot;
            if (newWindow)
            {
                Window window = Application.CreateWindow(parameters.Context == default(TemplateContext) ? TemplateContext.View : parameters.Context,
                    parameters.Controllers, false, true);
                window.SetView(parameters.CreatedView, showViewSource?.SourceFrame);
                RegisterWindow(window);
                target = window;
            }
            else
            {
                target = showViewSource.SourceFrame;
                target.RegisterControllers(parameters.Controllers);
                target.SetView(parameters.CreatedView, showViewSource.SourceFrame);
            }
            OnViewShown(target, showViewSource?.SourceFrame);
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
            ShowViewInPopupWindowCore(view, okDelegate, cancelDelegate, okButtonCaption, cancelButtonCaption, sourceFrame);
        }

        protected virtual void ShowViewInPopupWindowCore(View view, Action okDelegate, Action cancelDelegate, string okButtonCaption, string cancelButtonCaption, Frame sourceFrame)
        {
            var controller = new DevExpress.ExpressApp.SystemModule.DialogController();
            if (okButtonCaption != null) controller.AcceptAction.Caption = okButtonCaption;
            if (cancelButtonCaption != null) controller.CancelAction.Caption = cancelButtonCaption;
            if (okDelegate != null) controller.Accepting += (s, e) => okDelegate();
            if (cancelDelegate != null) controller.Cancelling += (s, e) => cancelDelegate();
            Window window = Application.CreatePopupWindow(TemplateContext.PopupWindow, view.Id, true, controller);
            window.SetView(view, sourceFrame);
            RegisterWindow(window);
            OnViewShown(window, sourceFrame);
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
            return CreateObjectSpace();
        }

        public void UpdateSchema()
        {
        }
    }

    /// <summary>
    /// The application: its modules, model, object space providers, views and windows. Setup
    /// collects the modules and builds type information and the model; Start shows the main
    /// window (the Windows Forms layer provides the windows).
    /// </summary>
    public abstract class XafApplication : Component
    {
        private IModelApplication model;
        private ShowViewStrategyBase showViewStrategy;
        private readonly List<IObjectSpaceProvider> objectSpaceProviders = new List<IObjectSpaceProvider>();
        private readonly List<Type> controllerTypes = new List<Type>();
        private ISecurityStrategyBase security;

        protected XafApplication()
        {
            Modules = new ModuleList(this);
            TypesInfo = XafTypesInfo.Instance;
            DatabaseUpdateMode = DatabaseUpdateMode.Never;
            CheckCompatibilityType = CheckCompatibilityType.ModuleInfo;
            ApplicationName = GetType().Name;
        }

        public string ApplicationName { get; set; }
        public string Title { get; set; }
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

        public IObjectSpaceProvider ObjectSpaceProvider
        {
            get { return objectSpaceProviders.FirstOrDefault(); }
        }

        public IList<IObjectSpaceProvider> ObjectSpaceProviders
        {
            get { return objectSpaceProviders; }
        }

        /// <summary>The controller classes found in the modules' assemblies; every new frame gets one of each.</summary>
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

        // ----- setup and start -----

        public void Setup()
        {
            SetupCore();
        }

        /// <summary>
        /// Collects the modules and their required modules, lets each module set itself up,
        /// registers the types of the module assemblies, builds the model and creates the object
        /// space providers.
        /// </summary>
        protected virtual void SetupCore()
        {
            Modules.AddRequiredModules();
            foreach (ModuleBase module in Modules.ToList()) module.Setup(this);
            var typesInfo = TypesInfo as TypesInfo;
            foreach (ModuleBase module in Modules.ToList())
            {
                Assembly assembly = module.GetType().Assembly;
                typesInfo?.LoadTypes(assembly);
                foreach (Type type in module.AdditionalExportedTypes) TypesInfo.RegisterEntity(type);
                foreach (Type type in SafeGetTypes(assembly))
                {
                    if (type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && typeof(Controller).IsAssignableFrom(type)
                        && type.GetConstructor(Type.EmptyTypes) != null && !controllerTypes.Contains(type))
                    {
                        controllerTypes.Add(type);
                    }
                    if (type.IsDefined(typeof(DomainLogicAttribute), false)) ModelNodeFactory.RegisterDomainLogic(type);
                }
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
            IsSetupComplete = true;
            SetupComplete?.Invoke(this, EventArgs.Empty);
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

        /// <summary>Builds the application model with the interface extenders of every module.</summary>
        protected virtual IModelApplication CreateModel()
        {
            var extenders = new ModelInterfaceExtenders();
            foreach (ModuleBase module in Modules.ToList())
            {
                module.ExtendModelInterfaces(extenders);
                foreach (Type type in SafeGetTypes(module.GetType().Assembly))
                {
                    if (typeof(IModelExtender).IsAssignableFrom(type) && type.IsClass && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                    {
                        try
                        {
                            ((IModelExtender)Activator.CreateInstance(type)).ExtendModelInterfaces(extenders);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            var root = ModelApplicationBase.Create(extenders);
            return (IModelApplication)root;
        }

        /// <summary>Checks the database against the modules and runs the module updaters when asked to; the logon and main window come from the platform layer.</summary>
        public virtual void Start()
        {
            CheckCompatibility();
        }

        public void CheckCompatibility()
        {
            var args = new CustomCheckCompatibilityEventArgs(ObjectSpaceProvider, Modules, ApplicationName);
            CustomCheckCompatibility?.Invoke(this, args);
            if (DatabaseUpdateMode == DatabaseUpdateMode.UpdateDatabaseAlways)
            {
                var updater = new DatabaseUpdater(ObjectSpaceProvider, Modules, ApplicationName);
                var mismatch = new DatabaseVersionMismatchEventArgs(updater, null);
                DatabaseVersionMismatch?.Invoke(this, mismatch);
                if (!mismatch.Handled) updater.Update();
            }
        }

        public void Logon(object logonParameters)
        {
            LoggingOn?.Invoke(this, new LogonEventArgs(logonParameters));
            using (IObjectSpace objectSpace = CreateObjectSpace())
            {
                Security?.Logon(objectSpace);
            }
            IsLoggedOn = true;
            LoggedOn?.Invoke(this, new LogonEventArgs(logonParameters));
        }

        public virtual void LogOff()
        {
            var args = new LoggingOffEventArgs(SecuritySystem.LogonParameters, true);
            LoggingOff?.Invoke(this, args);
            if (args.Cancel) return;
            Security?.Logoff();
            IsLoggedOn = false;
            LoggedOff?.Invoke(this, EventArgs.Empty);
        }

        public IList<Controller> CreateLogonWindowControllers()
        {
            var args = new CreateCustomLogonWindowControllersEventArgs();
            CreateCustomLogonWindowControllers?.Invoke(this, args);
            return args.Controllers;
        }

        public virtual void Exit()
        {
            MainWindow?.Close();
        }

        /// <summary>Saves the model changes; the platform layer writes them to its store.</summary>
        public virtual void SaveModelChanges()
        {
            ModelChangesSaved?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler ModelChangesSaved;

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

        /// <summary>Creates an object space from the provider that serves the type (non-persistent types get a non-persistent one).</summary>
        public IObjectSpace CreateObjectSpace(Type objectType)
        {
            IObjectSpaceProvider provider = FindObjectSpaceProvider(objectType);
            IObjectSpace objectSpace = provider != null ? provider.CreateObjectSpace() : new NonPersistentObjectSpace(TypesInfo);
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

        // ----- views -----

        public string FindListViewId(Type objectType)
        {
            return objectType == null ? null : objectType.Name + "_ListView";
        }

        public string FindDetailViewId(Type objectType)
        {
            return objectType == null ? null : objectType.Name + "_DetailView";
        }

        public string FindLookupListViewId(Type objectType)
        {
            return objectType == null ? null : objectType.Name + "_LookupListView";
        }

        public string GetDetailViewId(IObjectSpace objectSpace, Type objectType)
        {
            return FindDetailViewId(objectType);
        }

        /// <summary>Finds the view model by id, or adds one for the class the id names.</summary>
        protected IModelView FindOrCreateViewModel(string viewId, Type viewModelType, Type objectType)
        {
            if (string.IsNullOrEmpty(viewId)) return null;
            IModelView view = Model.Views[viewId];
            if (view == null && viewModelType != null)
            {
                view = (IModelView)((ModelNode)Model.Views).AddGeneratedNode(viewModelType, viewId);
                if (objectType != null && view is IModelObjectView objectView) objectView.ModelClass = Model.BOModel.GetClass(objectType);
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
            return CreateDetailView(objectSpace, obj, sourceView == null || sourceView.IsRoot);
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

        public DetailView CreateDetailView(IObjectSpace objectSpace, IModelDetailView modelDetailView, bool isRoot, object obj)
        {
            object current = obj;
            if (current == null && objectSpace != null && modelDetailView?.ModelClass?.TypeInfo != null && isRoot)
            {
                current = null;
            }
            var view = new DetailView(modelDetailView, objectSpace, current, this, isRoot);
            if (view.Id == null && obj != null) view.Id = FindDetailViewId(obj.GetType());
            OnViewCreated(view);
            return view;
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

        public ListView CreateListView(IModelListView modelListView, CollectionSourceBase collectionSource, bool isRoot)
        {
            var view = new ListView(modelListView, collectionSource, this, isRoot);
            ListEditor editor = CreateListEditor(modelListView, collectionSource);
            if (editor != null) view.SetEditor(editor);
            OnViewCreated(view);
            return view;
        }

        /// <summary>The list editor for a list view; the platform layer supplies a grid.</summary>
        protected virtual ListEditor CreateListEditor(IModelListView modelListView, CollectionSourceBase collectionSource)
        {
            return null;
        }

        public CollectionSourceBase CreateCollectionSource(IObjectSpace objectSpace, Type objectType, string listViewId)
        {
            return new CollectionSource(objectSpace, objectType);
        }

        public PropertyCollectionSource CreatePropertyCollectionSource(IObjectSpace objectSpace, Type masterObjectType, object masterObject, IMemberInfo memberInfo, string listViewId)
        {
            return new PropertyCollectionSource(objectSpace, masterObjectType, masterObject, memberInfo);
        }

        public DashboardView CreateDashboardView(IObjectSpace objectSpace, string dashboardViewId, bool isRoot)
        {
            string viewId = dashboardViewId;
            View custom = RaiseViewCreating(ref viewId, objectSpace, isRoot);
            if (custom is DashboardView customDashboard) return customDashboard;
            var viewModel = FindOrCreateViewModel(viewId, typeof(IModelDashboardView), null) as IModelDashboardView;
            var view = new DashboardView(viewModel, objectSpace, this, isRoot);
            OnViewCreated(view);
            return view;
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
            if (viewModel is IModelListView || shortcut.ViewId.EndsWith("_ListView"))
            {
                return CreateListView(shortcut.ViewId, CreateCollectionSource(objectSpace, objectType, shortcut.ViewId), true);
            }
            object obj = null;
            if (!string.IsNullOrEmpty(shortcut.ObjectKey) && objectType != null)
            {
                object key = shortcut.ObjectKey;
                Type keyType = TypesInfo.FindTypeInfo(objectType)?.KeyMember?.MemberType;
                if (keyType == typeof(Guid)) key = new Guid(shortcut.ObjectKey);
                else if (keyType != null && keyType != typeof(string)) key = Convert.ChangeType(shortcut.ObjectKey, keyType, CultureInfo.InvariantCulture);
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

        /// <summary>One new instance of every registered controller class that derives from the given type.</summary>
        public List<Controller> CreateControllers(Type baseType)
        {
            var result = new List<Controller>();
            foreach (Type type in controllerTypes)
            {
                if (!baseType.IsAssignableFrom(type)) continue;
                if (typeof(DevExpress.ExpressApp.SystemModule.DialogController).IsAssignableFrom(type)) continue;
                try
                {
                    var controller = (Controller)Activator.CreateInstance(type);
                    controller.SetApplication(this);
                    result.Add(controller);
                }
                catch (Exception)
                {
                }
            }
            return result;
        }

        public Window CreateWindow(TemplateContext context, ICollection<Controller> controllers, bool isMain)
        {
            return CreateWindow(context, controllers, isMain, true);
        }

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
            return CreateWindow(context, controllers, false, true);
        }

        public NestedFrame CreateNestedFrame(ViewItem viewItem, TemplateContext context)
        {
            var all = CreateControllers(typeof(ViewController));
            return new NestedFrame(this, context, viewItem, all);
        }

        public Frame CreateFrame(TemplateContext context)
        {
            return new Frame(this, context, CreateControllers(typeof(ViewController)));
        }

        public IList<PopupWindowShowAction> GetStartupActions()
        {
            var result = new List<PopupWindowShowAction>();
            foreach (ModuleBase module in Modules) result.AddRange(module.GetStartupActions());
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                MainWindow?.Dispose();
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
