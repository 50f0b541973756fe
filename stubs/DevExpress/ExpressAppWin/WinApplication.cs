// Stand-in for DevExpress.ExpressApp.Win (Windows Forms XAF application, windows and show-view strategies): only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.ExpressApp;

namespace DevExpress.ExpressApp.Win
{
    public class WinWindowShowingEventArgs : EventArgs
    {
        public WinWindowShowingEventArgs(WinWindow window)
        {
            Window = window;
        }

        public WinWindow Window { get; private set; }
    }

    /// <summary>A window of the Windows Forms application: a frame shown in a form.</summary>
    public class WinWindow : DevExpress.ExpressApp.Window
    {
        private Form form;
        private bool closingFromForm;
        private bool closingFromCode;

        public WinWindow(XafApplication application, TemplateContext context, ICollection<Controller> controllers, bool isMain, bool activateControllersImmediately)
            : base(application, context, controllers, isMain, activateControllersImmediately)
        {
        }

        /// <summary>The form showing this window (the template when it is a form).</summary>
        public Form Form
        {
            get { return form ?? Template as Form; }
            set
            {
                if (form != null)
                {
                    form.KeyDown -= Form_KeyDown;
                    form.FormClosing -= Form_FormClosing;
                }
                form = value;
                if (form != null)
                {
                    form.KeyPreview = true;
                    form.KeyDown += Form_KeyDown;
                    form.FormClosing += Form_FormClosing;
                }
            }
        }

        /// <summary>Keys pressed in the window's form.</summary>
        public event KeyEventHandler KeyDown;

        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            KeyEventHandler handler = KeyDown;
            if (handler != null)
            {
                handler(this, e);
            }
            Action run;
            if (!e.Handled && (run = FindShortcut(e.KeyData)) != null)
            {
                e.Handled = e.SuppressKeyPress = true;
                // After the key's own messages: a menu the action opens must not get this key's character.
                ((Form)sender).BeginInvoke(new Action(() => DevExpress.ExpressApp.Win.Templates.ActionToolStrip.RunAction(Application, run)));
            }
        }

        /// <summary>The run of the active, enabled action of the window (or a choice item of it) whose model Shortcut is these keys.</summary>
        private Action FindShortcut(Keys keys)
        {
            foreach (Controller controller in Controllers.Where(c => c.Active.ResultValue).ToList())
            {
                foreach (DevExpress.ExpressApp.Actions.ActionBase action in controller.Actions)
                {
                    if (!action.Active.ResultValue || !action.Enabled.ResultValue) continue;
                    if (ParseShortcut(action.Model?.Shortcut ?? action.Shortcut) == keys)
                    {
                        if (action is DevExpress.ExpressApp.Actions.SimpleAction simple) return () => simple.DoExecute();
                        if (action is DevExpress.ExpressApp.Actions.PopupWindowShowAction popup) return () => popup.DoExecute();
                    }
                    var choice = action as DevExpress.ExpressApp.Actions.SingleChoiceAction;
                    var item = choice?.Items.FirstOrDefault(i => i.Active.ResultValue && i.Enabled.ResultValue && ParseShortcut(i.Shortcut) == keys);
                    if (item != null) return () => choice.DoExecute(item);
                }
            }
            return null;
        }

        /// <summary>Keys of a shortcut text: "Alt+X", "F1", XAF's "CtrlShiftW".</summary>
        private static Keys ParseShortcut(string text)
        {
            Keys keys = Keys.None;
            string rest = (text ?? string.Empty).Replace("+", string.Empty).Trim();
            foreach (var modifier in new[] { Tuple.Create("Control", Keys.Control), Tuple.Create("Ctrl", Keys.Control), Tuple.Create("Shift", Keys.Shift), Tuple.Create("Alt", Keys.Alt) })
            {
                while (rest.Length > modifier.Item1.Length && rest.StartsWith(modifier.Item1, StringComparison.OrdinalIgnoreCase))
                {
                    keys |= modifier.Item2;
                    rest = rest.Substring(modifier.Item1.Length);
                }
            }
            Keys key;
            return rest.Length > 0 && Enum.TryParse(rest, true, out key) ? keys | key : Keys.None;
        }

        /// <summary>The user closes the form: the window closes unless a Closing handler cancels.</summary>
        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (closingFromCode)
            {
                return;
            }
            closingFromForm = true;
            try
            {
                e.Cancel = !base.Close();
            }
            finally
            {
                closingFromForm = false;
            }
        }

        /// <summary>Closes the window and then its form.</summary>
        public override bool Close()
        {
            if (!base.Close())
            {
                return false;
            }
            if (!closingFromForm && form != null && !form.IsDisposed)
            {
                closingFromCode = true;
                try
                {
                    form.Close();
                }
                finally
                {
                    closingFromCode = false;
                }
            }
            return true;
        }
    }

    /// <summary>Show-view strategy of the Windows Forms application.</summary>
    public class WinShowViewStrategyBase : DevExpress.ExpressApp.ShowViewStrategyBase
    {
        public WinShowViewStrategyBase(XafApplication application) : base(application)
        {
        }

        /// <summary>The Windows Forms windows open now.</summary>
        public new IList<WinWindow> Windows
        {
            get { return base.Windows.OfType<WinWindow>().ToList(); }
        }

        /// <summary>Messages are message boxes; the OK delegate runs after the box is closed.</summary>
        protected override void ShowMessageCore(MessageOptions options)
        {
            MessageBoxIcon icon = options.Type == InformationType.Error ? MessageBoxIcon.Error
                : options.Type == InformationType.Warning ? MessageBoxIcon.Warning : MessageBoxIcon.Information;
            string caption = options.Win.Caption ?? (Application != null ? Application.Title ?? Application.ApplicationName : string.Empty);
            MessageBox.Show(Form.ActiveForm, options.Message ?? string.Empty, caption, MessageBoxButtons.OK, icon);
            if (options.OkDelegate != null)
            {
                options.OkDelegate();
            }
        }
    }

    /// <summary>
    /// Views open as documents (tabs) inside the main form; a view already open (same view and
    /// object) is brought to the front instead. Modal windows and popups are dialogs over the
    /// active form. Documents opened before the main form exists are shown when it opens.
    /// </summary>
    public class MdiShowViewStrategy : WinShowViewStrategyBase
    {
        private readonly List<Form> pendingDocuments = new List<Form>();

        public MdiShowViewStrategy(XafApplication application) : base(application)
        {
        }

        private DevExpress.ExpressApp.Win.Templates.Ribbon.MainRibbonFormV2 MainForm
        {
            get
            {
                WinWindow main = Application != null ? Application.MainWindow as WinWindow : null;
                return main != null ? main.Form as DevExpress.ExpressApp.Win.Templates.Ribbon.MainRibbonFormV2 : null;
            }
        }

        /// <summary>The inspector window whose form is active in the main form (null when none).</summary>
        public WinWindow GetActiveInspector()
        {
            WinWindow mainWindow = Application != null ? Application.MainWindow as WinWindow : null;
            Form mainForm = mainWindow != null ? mainWindow.Form : null;
            Form active = mainForm != null ? mainForm.ActiveMdiChild : Form.ActiveForm;
            if (active == null)
            {
                return null;
            }
            foreach (WinWindow window in Windows)
            {
                if (window != mainWindow && window.Form == active)
                {
                    return window;
                }
            }
            return null;
        }

        /// <summary>Views asked for in the main window open as documents.</summary>
        protected override void ShowViewCore(ShowViewParameters parameters, ShowViewSource showViewSource)
        {
            Window source = showViewSource != null ? showViewSource.SourceFrame as Window : null;
            View view = parameters.CreatedView;
            // A view asked for from a modal window (or a list inside one) opens in a new modal window over it: a document would be unreachable behind it.
            WinWindow owner = FindWindow(showViewSource != null ? showViewSource.SourceFrame : null);
            if (owner != null && !owner.IsMain && owner.Form != null && owner.Form.Modal && parameters.TargetWindow != TargetWindow.Current)
            {
                parameters.TargetWindow = TargetWindow.NewModalWindow;
            }
            if (source != null && source.IsMain && view.IsRoot && parameters.TargetWindow != TargetWindow.NewModalWindow
                && !parameters.Controllers.OfType<DevExpress.ExpressApp.SystemModule.DialogController>().Any())
            {
                WinWindow open = FindOpenWindow(view);
                if (open != null)
                {
                    IObjectSpace objectSpace = view.ObjectSpace;
                    view.Dispose();
                    if (objectSpace != null && objectSpace != open.View.ObjectSpace)
                    {
                        objectSpace.Dispose();
                    }
                    if (open.Form != null)
                    {
                        open.Form.Activate();
                    }
                    return;
                }
                parameters.TargetWindow = TargetWindow.NewWindow;
            }
            else if ((parameters.TargetWindow == TargetWindow.NewModalWindow || !view.IsRoot)
                && !parameters.Controllers.OfType<DevExpress.ExpressApp.SystemModule.DialogController>().Any())
            {
                // A modal window closes with OK or Cancel.
                parameters.Controllers.Add(new DevExpress.ExpressApp.SystemModule.DialogController());
            }
            base.ShowViewCore(parameters, showViewSource);
        }

        /// <summary>The window of a frame: the frame itself, or for a nested frame the window showing the view that holds it.</summary>
        private WinWindow FindWindow(Frame frame)
        {
            NestedFrame nested = frame as NestedFrame;
            if (nested != null)
            {
                View holder = nested.ViewItem != null ? nested.ViewItem.View : null;
                return holder == null ? null : Windows.FirstOrDefault(x => x.View == holder);
            }
            return frame as WinWindow;
        }

        /// <summary>A document window showing the same view (of the same object, for detail views).</summary>
        private WinWindow FindOpenWindow(View view)
        {
            ViewShortcut shortcut = view.CreateShortcut();
            foreach (WinWindow window in Windows)
            {
                if (window.IsMain || window.View == null || window.View.IsDisposed || !(window.Form is DevExpress.ExpressApp.Win.Templates.Ribbon.DetailRibbonFormV2) || window.Form.Modal)
                {
                    continue;
                }
                ViewShortcut other = window.View.CreateShortcut();
                if (other.ViewId == shortcut.ViewId && (view is ListView || other.ObjectKey == shortcut.ObjectKey))
                {
                    return window;
                }
            }
            return null;
        }

        /// <summary>The window's form is its template from the start (its view's controllers find it when they activate).</summary>
        protected override void CreateWindowTemplate(Window window, bool modal)
        {
            WinWindow winWindow = (WinWindow)window;
            var form = new DevExpress.ExpressApp.Win.Templates.Ribbon.DetailRibbonFormV2(winWindow);
            winWindow.Form = form;
            window.SetTemplate(form);
        }

        /// <summary>Shows the window's form: a dialog over the active form when modal, else a document of the main form.</summary>
        protected override void ShowWindow(Window window, bool modal)
        {
            WinWindow winWindow = (WinWindow)window;
            if (!(winWindow.Form is DevExpress.ExpressApp.Win.Templates.Ribbon.DetailRibbonFormV2))
            {
                CreateWindowTemplate(window, modal);
            }
            var form = (DevExpress.ExpressApp.Win.Templates.Ribbon.DetailRibbonFormV2)winWindow.Form;
            if (modal)
            {
                Form owner = Form.ActiveForm ?? (MainForm != null && MainForm.Visible ? MainForm : null);
                // A dialog opened from an editor's drop-down (an action on its toolbar) belongs to the editor's window.
                var dropDown = owner as DevExpress.XtraEditors.Popup.PopupBaseForm;
                if (dropDown != null && dropDown.OwnerEdit != null && dropDown.OwnerEdit.FindForm() != null) { owner = dropDown.OwnerEdit.FindForm(); }
                form.StartPosition = owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
                // A menu or tooltip may still hold the activation: the dialog takes it once shown.
                form.Shown += (s, e) => { form.BringToFront(); form.Activate(); };
                form.ShowDialog(owner);
                form.Dispose();
                return;
            }
            var main = MainForm;
            if (main != null && main.Visible)
            {
                main.AddDocument(form);
            }
            else
            {
                pendingDocuments.Add(form);
            }
        }

        /// <summary>Shows the documents opened before the main form existed.</summary>
        public void ShowPendingDocuments(DevExpress.ExpressApp.Win.Templates.Ribbon.MainRibbonFormV2 mainForm)
        {
            foreach (Form form in pendingDocuments.Where(x => !x.IsDisposed).ToList())
            {
                mainForm.AddDocument(form);
            }
            pendingDocuments.Clear();
        }
    }

    /// <summary>
    /// The Windows Forms XAF application: the standard Windows editors and grid, the logon form,
    /// the main form run as the message loop, message boxes. Closing the main form logs off and
    /// saves the model differences.
    /// </summary>
    public class WinApplication : DevExpress.ExpressApp.XafApplication
    {
        private bool exited;
        private WinWindow logonWindow;

        public WinApplication()
        {
        }

        /// <summary>Folder of the user's model differences (Model.User.xafml).</summary>
        public string UserModelDifferenceFilePath { get; set; }

        public event EventHandler<WinWindowShowingEventArgs> LogonFormShowing;

        /// <summary>The application's show-view strategy, as the Windows Forms kind.</summary>
        public new WinShowViewStrategyBase ShowViewStrategy
        {
            get { return base.ShowViewStrategy as WinShowViewStrategyBase; }
            set { base.ShowViewStrategy = value; }
        }

        protected override ShowViewStrategyBase CreateShowViewStrategy()
        {
            return new MdiShowViewStrategy(this);
        }

        protected override Window CreateWindowCore(TemplateContext context, ICollection<Controller> controllers, bool isMain, bool activateControllersImmediately)
        {
            return new WinWindow(this, context, controllers, isMain, activateControllersImmediately);
        }

        /// <summary>References to business objects get the lookup editor, list views the grid (the other Windows editors register by attribute).</summary>
        protected override DevExpress.ExpressApp.Editors.EditorsFactory CreateEditorsFactory()
        {
            DevExpress.ExpressApp.Editors.EditorsFactory factory = base.CreateEditorsFactory();
            factory.LookupPropertyEditorType = typeof(DevExpress.ExpressApp.Win.Editors.LookupPropertyEditor);
            factory.DefaultListEditorType = typeof(DevExpress.ExpressApp.Win.Editors.GridListEditor);
            return factory;
        }

        /// <summary>Detail and dashboard views are laid out on an XafLayoutControl.</summary>
        protected override DevExpress.ExpressApp.Layout.LayoutManager CreateLayoutManagerCore(bool simple)
        {
            return new DevExpress.ExpressApp.Win.Layout.WinLayoutManager();
        }

        protected override string GetUserModelDifferencesFolder()
        {
            return string.IsNullOrEmpty(UserModelDifferenceFilePath) ? base.GetUserModelDifferencesFolder() : UserModelDifferenceFilePath;
        }

        protected virtual void OnLogonFormShowing(WinWindowShowingEventArgs args)
        {
            EventHandler<WinWindowShowingEventArgs> handler = LogonFormShowing;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>The logon form: the logon parameters' editors with Log On and Cancel, shown until one of them closes it.</summary>
        protected override void ShowLogonWindow(Window logonWindow)
        {
            WinWindow window = (WinWindow)logonWindow;
            this.logonWindow = window;
            OnLogonFormShowing(new WinWindowShowingEventArgs(window));
            using (var form = new DevExpress.ExpressApp.Win.Templates.Ribbon.DetailRibbonFormV2(window))
            {
                form.Text = string.IsNullOrEmpty(Title) ? "Log On" : Title + " - Log On";
                form.Size = new System.Drawing.Size(440, 220);
                form.StartPosition = FormStartPosition.CenterScreen;
                form.ShowInTaskbar = true;
                window.Form = form;
                window.SetTemplate(form);
                form.ShowDialog();
            }
            this.logonWindow = null;
        }

        /// <summary>A refused logon shows its message; the logon form stays open with the password selected for retyping.</summary>
        protected override void OnLogonFailed(Exception exception)
        {
            MessageBox.Show(Form.ActiveForm, exception.Message, string.IsNullOrEmpty(Title) ? "Log On" : Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            CompositeView view = logonWindow != null ? logonWindow.View as CompositeView : null;
            if (view == null)
            {
                return;
            }
            var editors = view.GetItems<DevExpress.ExpressApp.Editors.PropertyEditor>();
            var password = editors.FirstOrDefault(x => x.IsPassword) ?? editors.LastOrDefault();
            Control control = password != null ? password.Control as Control : null;
            if (control != null)
            {
                control.Focus();
                TextBoxBase text = control as TextBoxBase;
                if (text != null)
                {
                    text.SelectAll();
                }
            }
        }

        /// <summary>
        /// Makes the main form, activates the main window (its controllers, the startup view), gives
        /// it the form as its template and runs the form as the message loop; when it closes, logs
        /// off and saves the model.
        /// </summary>
        protected override void ShowMainWindow(Window mainWindow)
        {
            WinWindow window = (WinWindow)mainWindow;
            var form = new DevExpress.ExpressApp.Win.Templates.Ribbon.MainRibbonFormV2(window);
            window.Form = form;
            // Controllers may post work to the form while they activate: its handle exists first.
            form.CreateControl();
            IntPtr handle = form.Handle;
            ActivateMainWindow(window);
            window.SetTemplate(form);
            form.BindControllers();
            MdiShowViewStrategy strategy = ShowViewStrategy as MdiShowViewStrategy;
            form.Shown += (s, e) =>
            {
                if (strategy != null)
                {
                    strategy.ShowPendingDocuments(form);
                }
            };
            ThreadExceptionEventHandler onError = (s, e) => HandleException(e.Exception);
            System.Windows.Forms.Application.ThreadException += onError;
            try
            {
                System.Windows.Forms.Application.Run(form);
            }
            finally
            {
                System.Windows.Forms.Application.ThreadException -= onError;
            }
            if (IsLoggedOn)
            {
                LogOff();
            }
            if (!exited)
            {
                Exit();
            }
        }

        public override void Exit()
        {
            exited = true;
            base.Exit();
        }

        /// <summary>Passes the error to the CustomHandleException handlers, then shows it in a message box.</summary>
        public override void HandleException(Exception exception)
        {
            base.HandleException(exception);
            if (exception != null)
            {
                System.Diagnostics.Trace.WriteLine(exception.ToString());
                MessageBox.Show(Form.ActiveForm, exception.GetBaseException().Message, string.IsNullOrEmpty(Title) ? ApplicationName ?? "Error" : Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
