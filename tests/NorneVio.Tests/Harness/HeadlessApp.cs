/*
 * The program as Program.Main joins it, without windows on screen, for job tests.
 *
 * HeadlessApp is the program's own NorneVioWindowsFormsApplication (its module list, security and
 * object space provider; every controller but the Trados plugin's pipe host), with Program's
 * handlers attached (logon form, compatibility check, formatting culture, exception handler, audit
 * settings) and its connection made by Program's own PrepareDatabase, which reads ProgramSettings.
 * Only the showing is replaced: windows stay open as frames (no forms shown), messages are
 * collected, the logon window is filled and accepted in code, and the main window's form and
 * template is one hidden form (controllers post work to it) that keeps its caption and status lines;
 * every other window gets such a form as its template before its view, as in the program.
 * After Start the main window shows the startup navigation item's view, as in the program.
 *
 * LocalDatabase is one local database for a test: a fresh temp folder that ProgramSettings.xml names
 * as DatabasePath (the file lives beside the test assembly, as the program keeps it beside the exe;
 * it is put back on Dispose), or the program's default folder (<bin>/database, emptied on Dispose)
 * for the jobs that only use that one (backup, restore). Model.User.xafml goes to the same folder.
 *
 * Use:
 *   using (var db = new LocalDatabase())                  // or new LocalDatabase(programFolder: true)
 *   using (HeadlessApp app = db.Start())                  // Setup, Start, silent logon as Admin/""
 *   {
 *       Window list = app.ShowList<Customer>();           // a root list view in a window with all controllers
 *       app.Select(list, customer);                       // current (and selected) objects
 *       app.Execute(list, "Delete");                      // an action by id (throws if inactive/disabled;
 *                                                         //   the action's own errors reach the test);
 *                                                         //   app.Execute(w, "Id", "itemId") for a choice item,
 *                                                         //   app.Execute(w, "Id", value) for a parametrized action
 *       Window detail = app.ShowDetail(obj);              // a detail view of obj in its own object space (or of a new object: ShowDetail(typeof(T)))
 *       app.Accept(); app.Cancel();                       // OK / Cancel of the newest popup (app.Popup)
 *       app.AnswerPopup(w => { ...; app.Accept(w); });    // answers the next modal popup while it is shown
 *       app.Messages                                      // ShowMessage texts and message-box texts, in order
 *       app.Exceptions, app.LogonErrors, app.Caption      // handled errors, refused logons, main window title
 *   }
 *   db.Start("pw") / db.Start(false, "a", "b")           // logon form attempts (then cancelled); false = don't throw
 *   app.Dispose()                                         // log off and close (main window Closing handlers run);
 *   app.EndProcess()                                      //   or end as a killed process; then db.Start() again
 *   using (var app = db.Create()) { ...; app.Setup(); app.Start(); }   // to hook events before Setup
 *
 *   ModalDialogs d = db.RunProgramMain();                 // Program.Main itself, for a start that fails
 *
 * Modal Windows Forms dialogs (message boxes, file and folder dialogs, other modal forms) are
 * answered by ModalDialogs (app.Dialogs), a timer on the thread that shows them; the harness needs
 * a display (run.sh test runs the tests under xvfb-run). Unqueued message boxes get their first
 * button (OK/Yes), unqueued file dialogs Cancel, other modal forms Cancel. app.Answer(DialogResult.No)
 * and app.AnswerFile("/path") queue answers; app.StopAt("text") makes the message box with that
 * text throw DialogStoppedException out of its Show, for paths that end the process after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Xpo;
using NorneVio.Module.Helpers;
using NorneVio.Win;
using Application = System.Windows.Forms.Application;
using ListView = DevExpress.ExpressApp.ListView;
using Timer = System.Windows.Forms.Timer;
using View = DevExpress.ExpressApp.View;

namespace NorneVio.Tests.Harness
{
    public sealed class LocalDatabase : IDisposable
    {
        private readonly byte[] previousSettings;

        public LocalDatabase(bool programFolder = false)
        {
            previousSettings = System.IO.File.Exists(ProgramSettings.GetSettingsFilePath()) ? System.IO.File.ReadAllBytes(ProgramSettings.GetSettingsFilePath()) : null;
            Folder = programFolder ? Path.Combine(NorneVio.Module.Helpers.Helpers.GetAppPath(), "database")
                : Path.Combine(Path.GetTempPath(), "nornevio-db-" + Guid.NewGuid().ToString("N"));
            if (programFolder && Directory.Exists(Folder))
                Directory.Delete(Folder, true);
            Directory.CreateDirectory(Folder);
            Settings = new ProgramSettings { DatabasePath = programFolder ? string.Empty : Folder };
            // GetDatabasePath takes a saved folder only when the database file is in it already.
            if (!programFolder)
                System.IO.File.WriteAllBytes(File, new byte[0]);
        }

        public string Folder { get; private set; }

        public string File
        {
            get { return Path.Combine(Folder, "baccsdb.sdf"); }
        }

        /// <summary>Saved as ProgramSettings.xml whenever an application is created for this database.</summary>
        public ProgramSettings Settings { get; set; }

        public HeadlessApp Create()
        {
            return new HeadlessApp(this);
        }

        /// <summary>Setup and Start; the passwords are tried one by one in the logon form if the silent Admin logon fails.</summary>
        public HeadlessApp Start(params string[] passwords)
        {
            return Start(true, passwords);
        }

        public HeadlessApp Start(bool throwIfNotLoggedOn, params string[] passwords)
        {
            HeadlessApp app = Create();
            try
            {
                app.LogonPasswords.AddRange(passwords);
                app.Setup();
                app.Start();
                if (throwIfNotLoggedOn && !app.IsLoggedOn)
                    throw new InvalidOperationException("Not logged on: " + string.Join("; ", app.LogonErrors.Select(x => x.Message)));
                return app;
            }
            catch
            {
                app.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Runs Program.Main itself (log trimming, tracing, splash, the real Windows Forms application)
        /// with these settings, its message boxes answered; only for starts that fail before the main
        /// form would run. The forms it leaves open and the model differences it writes beside the
        /// program are removed.
        /// </summary>
        public ModalDialogs RunProgramMain()
        {
            Settings.SaveProgramSettings();
            var dialogs = new ModalDialogs();
            string model = Path.Combine(NorneVio.Module.Helpers.Helpers.GetAppPath(), DevExpress.ExpressApp.XafApplication.UserModelDifferencesFileName);
            bool hadModel = System.IO.File.Exists(model);
            List<Form> before = System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList();
            dialogs.Activate();
            try
            {
                typeof(NorneVioWindowsFormsApplication).Assembly.GetType("NorneVio.Win.Program", true)
                    .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            }
            finally
            {
                dialogs.Deactivate();
                foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Except(before).ToList())
                    form.Dispose();
                if (!hadModel)
                    System.IO.File.Delete(model);
            }
            return dialogs;
        }

        public void Dispose()
        {
            if (previousSettings != null)
                System.IO.File.WriteAllBytes(ProgramSettings.GetSettingsFilePath(), previousSettings);
            else
                System.IO.File.Delete(ProgramSettings.GetSettingsFilePath());
            try { Directory.Delete(Folder, true); } catch (Exception) { }
        }
    }

    public sealed class HeadlessApp : NorneVioWindowsFormsApplication
    {
        private static readonly Type program = typeof(NorneVioWindowsFormsApplication).Assembly.GetType("NorneVio.Win.Program", true);
        private static bool auditConfigured;
        private readonly EventHandler<CustomHandleExceptionEventArgs> programExceptionHandler;
        private bool disposed;

        public HeadlessApp(LocalDatabase database)
        {
            Database = database;
            database.Settings.SaveProgramSettings();
            UserModelDifferenceFilePath = database.Folder;
            Dialogs = new ModalDialogs(Messages);
            Dialogs.Activate();

            // As Program.Main: audit settings, the application's handlers, security adapter, connection.
            if (!auditConfigured)
            {
                DevExpress.Persistent.AuditTrail.AuditTrailService.Instance.ObjectAuditingMode = DevExpress.Persistent.AuditTrail.ObjectAuditingMode.Full;
                DevExpress.Persistent.AuditTrail.AuditTrailService.Instance.CustomizeAuditTrailSettings += ProgramHandler<EventHandler<DevExpress.Persistent.AuditTrail.CustomizeAuditTrailSettingsEventArgs>>("Instance_CustomizeAuditTrailSettings");
                auditConfigured = true;
            }
            LogonFormShowing += ProgramHandler<EventHandler<WinWindowShowingEventArgs>>("WinApplication_LogonFormShowing");
            CustomCheckCompatibility += ProgramHandler<EventHandler<CustomCheckCompatibilityEventArgs>>("WinApplication_CustomCheckCompatibility");
            CustomizeFormattingCulture += ProgramHandler<EventHandler<CustomizeFormattingCultureEventArgs>>("WinApplication_CustomizeFormattingCulture");
            programExceptionHandler = ProgramHandler<EventHandler<CustomHandleExceptionEventArgs>>("WinApplication_CustomHandleException");
            SecurityAdapterHelper.Enable();
            ProgramMethod("PrepareDatabase").Invoke(null, new object[] { this });
            CountLiveApp();
        }

        public LocalDatabase Database { get; private set; }

        /// <summary>Passwords typed into the logon form, one per attempt (user name as the form fills it, or LogonUserName); then the form is cancelled.</summary>
        public List<string> LogonPasswords { get; } = new List<string>();
        public string LogonUserName { get; set; }

        public List<string> Messages { get; } = new List<string>();
        public List<Exception> Exceptions { get; } = new List<Exception>();
        public List<Exception> LogonErrors { get; } = new List<Exception>();

        public HeadlessTemplate MainTemplate { get; private set; }

        public string Caption
        {
            get { return MainTemplate != null ? MainTemplate.Caption : null; }
        }

        public Window Popup
        {
            get { return ShowViewStrategy.Windows.LastOrDefault(); }
        }

        /// <summary>
        /// As the program, less TradosPluginResponderController: its WCF named-pipe host (for the
        /// Trados plugin, another program) leaves Mono's pipe-accepting thread blocked after Close,
        /// and such threads crash Mono when the test domain unloads.
        /// </summary>
        protected override void SetupCore()
        {
            base.SetupCore();
            ControllerTypes.Remove(typeof(NorneVio.Module.Win.Controllers.MainWindow.TradosPluginResponderController));
        }

        // ----- showing -----

        protected override ShowViewStrategyBase CreateShowViewStrategy()
        {
            return new HeadlessStrategy(this);
        }

        protected override void ShowLogonWindow(Window logonWindow)
        {
            OnLogonFormShowing(new WinWindowShowingEventArgs((WinWindow)logonWindow));
            var parameters = (AuthenticationStandardLogonParameters)logonWindow.View.CurrentObject;
            foreach (string password in LogonPasswords)
            {
                if (LogonUserName != null)
                    parameters.UserName = LogonUserName;
                parameters.Password = password;
                logonWindow.GetController<DialogController>().AcceptAction.DoExecute();
                if (IsLoggedOn)
                    return;
            }
        }

        protected override void OnLogonFailed(Exception exception)
        {
            LogonErrors.Add(exception);
        }

        /// <summary>
        /// As the Windows Forms layer, but the main form is never shown: controllers post work to it
        /// while they activate (it has a handle), and that work runs once the main window is there.
        /// </summary>
        protected override void ShowMainWindow(Window mainWindow)
        {
            MainTemplate = new HeadlessTemplate { ShowInTaskbar = false };
            IntPtr handle = MainTemplate.Handle;
            ((WinWindow)mainWindow).Form = MainTemplate;
            ActivateMainWindow(mainWindow);
            mainWindow.SetTemplate(MainTemplate);
            Application.DoEvents();
        }

        /// <summary>Recorded, then passed to Program's handler (the Windows Forms layer would show it in a message box).</summary>
        public override void HandleException(Exception exception)
        {
            Exceptions.Add(exception);
            programExceptionHandler(this, new CustomHandleExceptionEventArgs(exception, exception?.GetBaseException()));
        }

        // ----- views and actions -----

        /// <summary>Shows the view as the program does from the main window: a new window with every controller.</summary>
        public Window Show(View view)
        {
            Dialogs.Activate();
            var parameters = new ShowViewParameters(view) { TargetWindow = TargetWindow.NewWindow };
            ShowViewStrategy.ShowView(parameters, new ShowViewSource(MainWindow, null));
            return ShowViewStrategy.Windows.Last(x => x.View == view);
        }

        public Window ShowList<T>()
        {
            return ShowList(typeof(T));
        }

        public Window ShowList(Type type, string listViewId = null)
        {
            IObjectSpace objectSpace = CreateObjectSpace(type);
            string id = listViewId ?? FindListViewId(type);
            return Show(CreateListView(id, CreateCollectionSource(objectSpace, type, id), true));
        }

        /// <summary>A detail view of the object (loaded into a new object space), or of a new object of the type.</summary>
        public Window ShowDetail(object obj)
        {
            Type type = obj as Type ?? obj.GetType();
            IObjectSpace objectSpace = CreateObjectSpace(type);
            object target = obj is Type ? objectSpace.CreateObject(type) : objectSpace.GetObject(obj);
            return Show(CreateDetailView(objectSpace, target, true));
        }

        /// <summary>Makes the objects the list view's current and selected ones (more than one needs the grid's controls).</summary>
        public void Select(Frame frame, params object[] objects)
        {
            var listView = (ListView)frame.View;
            object[] own = objects.Select(x => listView.ObjectSpace.GetObject(x)).ToArray();
            var editor = listView.Editor as DevExpress.ExpressApp.Win.Editors.GridListEditor;
            if (own.Length > 1 && editor != null && editor.GridView == null)
                listView.CreateControls();
            listView.CurrentObject = own.FirstOrDefault();
            if (editor != null && editor.GridView != null)
            {
                foreach (object obj in own.Skip(1))
                    editor.GridView.SelectRow(editor.List.IndexOf(obj));
            }
        }

        public ActionBase Action(Frame frame, string actionId)
        {
            ActionBase action = frame.Controllers.SelectMany(x => x.Actions).FirstOrDefault(x => x.Id == actionId);
            if (action == null)
                throw new InvalidOperationException("No action " + actionId + " in the frame of " + frame.View?.Id);
            return action;
        }

        /// <summary>
        /// Executes an active, enabled action: a simple or popup action, a choice item (by id, caption
        /// or data) of a single-choice action, or a value for a parametrized action. Returns the newest
        /// open window afterwards (the popup or view it opened, if any).
        /// </summary>
        public Window Execute(Frame frame, string actionId, object itemOrValue = null)
        {
            Dialogs.Activate();
            ActionBase action = Action(frame, actionId);
            if (!action.Active.ResultValue || !action.Enabled.ResultValue)
                throw new InvalidOperationException("Action " + actionId + " is not available: active " + Keys(action.Active) + ", enabled " + Keys(action.Enabled));
            if (action is SingleChoiceAction choice)
            {
                ChoiceActionItem item = Flatten(choice.Items).FirstOrDefault(x => x.Id == itemOrValue as string || x.Caption == itemOrValue as string || Equals(x.Data, itemOrValue))
                    ?? (itemOrValue == null ? choice.SelectedItem ?? choice.Items.FirstOrDefault() : null);
                if (item == null)
                    throw new InvalidOperationException("No item " + itemOrValue + " in " + actionId);
                choice.DoExecute(item);
            }
            else if (action is ParametrizedAction parametrized)
                parametrized.DoExecute(itemOrValue);
            else if (action is PopupWindowShowAction popup)
                popup.DoExecute();
            else
                ((SimpleAction)action).DoExecute();
            return Popup;
        }

        private static IEnumerable<ChoiceActionItem> Flatten(IEnumerable<ChoiceActionItem> items)
        {
            return items.SelectMany(x => new[] { x }.Concat(Flatten(x.Items)));
        }

        private static string Keys(DevExpress.ExpressApp.Utils.BoolList list)
        {
            return string.Join(",", list.GetKeys().Select(x => x + "=" + list[x]));
        }

        private readonly Queue<Action<Window>> popupAnswers = new Queue<Action<Window>>();

        /// <summary>The next modal popup is answered while it is shown (for code that reads the answer after ShowViewInPopupWindow
        /// returns): the action gets the popup window, fills its view and calls Accept(window) or Cancel(window).</summary>
        public void AnswerPopup(Action<Window> answer)
        {
            popupAnswers.Enqueue(answer);
        }

        public void Accept(Window popup)
        {
            popup.GetController<DialogController>().AcceptAction.DoExecute();
        }

        public void Accept()
        {
            Popup.GetController<DialogController>().AcceptAction.DoExecute();
        }

        public void Cancel()
        {
            Popup.GetController<DialogController>().CancelAction.DoExecute();
        }

        // ----- modal dialogs -----

        public ModalDialogs Dialogs { get; private set; }

        public void Answer(params DialogResult[] results)
        {
            Dialogs.Answer(results);
        }

        public void AnswerFile(string path)
        {
            Dialogs.AnswerFile(path);
        }

        public void StopAt(string messageText)
        {
            Dialogs.StopAt(messageText);
        }

        // ----- Program's own members -----

        private static MethodInfo ProgramMethod(string name)
        {
            MethodInfo method = program.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static);
            if (method == null)
                throw new MissingMethodException(program.FullName, name);
            return method;
        }

        private static T ProgramHandler<T>(string name) where T : Delegate
        {
            return (T)Delegate.CreateDelegate(typeof(T), ProgramMethod(name));
        }

        /// <summary>Ends as a killed process does: no log-off, no closing handlers, no model save; the database file is let go.</summary>
        public void EndProcess()
        {
            disposed = true;
            // What runs on the process's timers ends with it.
            foreach (ModuleBase module in Modules.ToList())
                module.Dispose();
            LetDatabaseGo();
        }

        /// <summary>Logs off and closes the windows as closing the main form does (the main window's Closing handlers run), then lets the database file go.</summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposing || disposed)
                return;
            disposed = true;
            try
            {
                if (IsLoggedOn)
                    LogOff();
                Exit();
            }
            finally
            {
                base.Dispose(disposing);
                LetDatabaseGo();
            }
        }

        private void LetDatabaseGo()
        {
            foreach (IObjectSpaceProvider provider in ObjectSpaceProviders)
                (provider as IDisposable)?.Dispose();
            Connection?.Close();
            ForgetStoredObjects();
            Dialogs.Deactivate();
        }

        private static readonly Dictionary<string, int> liveApps = new Dictionary<string, int>();

        /// <summary>
        /// The XPO stand-in keeps a database's committed objects in memory for the whole process;
        /// a new process reads the file again. So that a restart in the same test process reads the
        /// file too (after a restore, say), its copy of this database is dropped when the last
        /// application on it ends. The program's "evvavoApplication" value forgets this application.
        /// </summary>
        private void ForgetStoredObjects()
        {
            var current = DevExpress.Persistent.Base.ValueManager.GetValueManager<DevExpress.ExpressApp.XafApplication>("evvavoApplication");
            if (current.Value == this)
                current.Value = null;
            string key = DatabaseKey();
            lock (liveApps)
            {
                int live;
                liveApps.TryGetValue(key, out live);
                if (live > 1)
                {
                    liveApps[key] = live - 1;
                    return;
                }
                liveApps.Remove(key);
            }
            DevExpress.Xpo.ObjectStoreCache.Drop(key);
        }

        private void CountLiveApp()
        {
            string key = DatabaseKey();
            lock (liveApps)
            {
                int live;
                liveApps.TryGetValue(key, out live);
                liveApps[key] = live + 1;
            }
        }

        /// <summary>This application's database (its connection string).</summary>
        private string DatabaseKey()
        {
            return Connection != null ? Connection.ConnectionString : ConnectionString;
        }

        private sealed class HeadlessStrategy : MdiShowViewStrategy
        {
            private readonly HeadlessApp app;

            public HeadlessStrategy(HeadlessApp app) : base(app)
            {
                this.app = app;
            }

            /// <summary>A window's template is a form never shown, given before its view as in the program (controllers find Frame.Template as a Form).</summary>
            protected override void CreateWindowTemplate(Window window, bool modal)
            {
                var template = new HeadlessTemplate { ShowInTaskbar = false };
                ((WinWindow)window).Form = template;
                window.SetTemplate(template);
            }

            /// <summary>A modal window answered by the next queued AnswerPopup while it is shown, as a modal form returns after its OK/Cancel.</summary>
            protected override void ShowWindow(Window window, bool modal)
            {
                if (modal && app.popupAnswers.Count > 0)
                    app.popupAnswers.Dequeue()(window);
            }

            protected override void ShowMessageCore(MessageOptions options)
            {
                app.Messages.Add(options.Message);
                options.OkDelegate?.Invoke();
            }
        }
    }

    /// <summary>
    /// Answers the modal Windows Forms dialogs the program shows (message boxes, file and folder
    /// dialogs, other modal forms) with a timer on the thread that shows them; the active instance
    /// answers. Needs a display. Unqueued message boxes get their first button (OK/Yes), unqueued file
    /// dialogs Cancel, other modal forms Cancel; each box's text (or the dialog's title) is recorded.
    /// </summary>
    public sealed class ModalDialogs
    {
        private const BindingFlags Instance = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
        private static ModalDialogs active;
        [ThreadStatic]
        private static Timer watcher;
        private static bool threadExceptionHandled;
        private readonly Queue<DialogResult> boxAnswers = new Queue<DialogResult>();
        private readonly Queue<string> fileAnswers = new Queue<string>();
        private readonly Queue<Action<Form>> formAnswers = new Queue<Action<Form>>();
        private readonly List<Form> answered = new List<Form>();
        private readonly List<string> stopTexts = new List<string>();
        private readonly List<Form> stopped = new List<Form>();

        public ModalDialogs(List<string> messages = null)
        {
            Messages = messages ?? new List<string>();
        }

        public List<string> Messages { get; private set; }

        public void Answer(params DialogResult[] results)
        {
            foreach (DialogResult result in results)
                boxAnswers.Enqueue(result);
        }

        /// <summary>The next file or folder dialog gets this path and OK (null: Cancel).</summary>
        public void AnswerFile(string path)
        {
            fileAnswers.Enqueue(path);
        }

        /// <summary>The next modal form of the program's own (not a message box or file dialog) is handed to this, which fills and closes it.</summary>
        public void AnswerForm(Action<Form> fill)
        {
            formAnswers.Enqueue(fill);
        }

        /// <summary>The message box with this text throws DialogStoppedException out of its Show (for paths that end the process after it).</summary>
        public void StopAt(string messageText)
        {
            stopTexts.Add(messageText);
        }

        /// <summary>Makes this the answering instance and starts the timer on this thread (when there is a display).</summary>
        public void Activate()
        {
            active = this;
            ForgetClosedModalForm(null, EventArgs.Empty);
            if (watcher != null || string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
                return;
            if (!threadExceptionHandled)
            {
                // An error inside a dialog's message loop leaves the dialog's Show (instead of a modal error dialog).
                Application.ThreadException += (s, e) => ExceptionDispatchInfo.Capture(e.Exception).Throw();
                threadExceptionHandled = true;
            }
            watcher = new Timer { Interval = 100 };
            watcher.Tick += (s, e) => active?.AnswerOpenDialogs();
            watcher.Start();
        }

        public void Deactivate()
        {
            if (active == this)
                active = null;
        }

        /// <summary>
        /// Mono leaves the thread's application context on the last modal form (MainForm) after its loop ends when no
        /// other message loop runs (tests), and a tool strip made later asks that disposed form for its handle and fails.
        /// A context whose form is disposed is let go.
        /// </summary>
        private static void ForgetClosedModalForm(object sender, EventArgs e)
        {
            Type thread = typeof(Application).GetNestedType("MWFThread", BindingFlags.NonPublic);
            object current = thread?.GetProperty("Current", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)?.GetValue(null);
            PropertyInfo context = thread?.GetProperty("Context", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (current != null && context != null && (context.GetValue(current) as ApplicationContext)?.MainForm?.IsDisposed == true)
                context.SetValue(current, null);
        }

        private void AnswerOpenDialogs()
        {
            ForgetClosedModalForm(null, EventArgs.Empty);
            foreach (Form form in stopped.ToList())
            {
                stopped.Remove(form);
                form.Dispose();
            }
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(x => x.Modal && x.Visible).ToList())
            {
                form.Disposed -= ForgetClosedModalForm;
                form.Disposed += ForgetClosedModalForm;
                FieldInfo text = form.GetType().GetField("msgbox_text", Instance);
                FieldInfo owner = form.GetType().GetField("owner", Instance);
                if (text != null)
                {
                    string message = (string)text.GetValue(form);
                    Messages.Add(message);
                    if (stopTexts.Any(x => message.Contains(x)))
                    {
                        stopped.Add(form);
                        // A timer whose Tick throws does not tick again: the next dialog gets a new one.
                        watcher.Dispose();
                        watcher = null;
                        Activate();
                        throw new DialogStoppedException(message);
                    }
                    var buttons = (MessageBoxButtons)form.GetType().GetField("msgbox_buttons", Instance).GetValue(form);
                    form.DialogResult = boxAnswers.Count > 0 ? boxAnswers.Dequeue()
                        : buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel ? DialogResult.Yes
                        : buttons == MessageBoxButtons.RetryCancel ? DialogResult.Cancel : buttons == MessageBoxButtons.AbortRetryIgnore ? DialogResult.Ignore : DialogResult.OK;
                }
                else if (owner != null && owner.GetValue(form) is FileDialog fileDialog)
                {
                    string path = fileAnswers.Count > 0 ? fileAnswers.Dequeue() : null;
                    Messages.Add(form.Text + ": " + path);
                    if (path == null)
                    {
                        form.DialogResult = DialogResult.Cancel;
                        continue;
                    }
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Instance).GetValue(fileDialog)).Text = path;
                    ((Button)typeof(FileDialog).GetField("openSaveButton", Instance).GetValue(fileDialog)).PerformClick();
                }
                else if (owner != null && owner.GetValue(form) is FolderBrowserDialog folderDialog)
                {
                    string path = fileAnswers.Count > 0 ? fileAnswers.Dequeue() : null;
                    Messages.Add(form.Text + ": " + path);
                    if (path != null)
                        folderDialog.SelectedPath = path;
                    form.DialogResult = path == null ? DialogResult.Cancel : DialogResult.OK;
                }
                else if (answered.Contains(form))
                    continue;
                else if (formAnswers.Count > 0)
                {
                    // Filled after this tick, so the dialogs it opens are answered by the next ticks.
                    answered.Add(form);
                    form.BeginInvoke(formAnswers.Dequeue(), form);
                }
                else
                {
                    Messages.Add(form.Text);
                    form.DialogResult = DialogResult.Cancel;
                }
            }
        }
    }

    /// <summary>The template of the main window (and of every other window), a form never shown (the program's long
    /// operations parent their wait form on it): keeps the caption and status lines it is given.</summary>
    public sealed class HeadlessTemplate : Form, IWindowTemplate
    {
        public string Caption { get; private set; }
        public List<string> Status { get; } = new List<string>();
        public bool IsSizeable { get; set; }
        public IActionContainer DefaultContainer { get { return null; } }
        public ICollection<IActionContainer> GetContainers() { return new List<IActionContainer>(); }
        public void SetView(View view) { }
        public void SetCaption(string caption) { Caption = caption; }
        public void SetStatus(ICollection<string> statusMessages) { Status.Clear(); Status.AddRange(statusMessages); }
    }

    /// <summary>Thrown out of a message box's Show by HeadlessApp.StopAt.</summary>
    public sealed class DialogStoppedException : Exception
    {
        public DialogStoppedException(string message) : base(message) { }
    }
}
