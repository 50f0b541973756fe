// Stand-in for DevExpress.ExpressApp.Win (Windows Forms XAF application, windows and show-view strategies): only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win.Utils;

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

        public bool IsClosing { get; private set; }

        public event KeyEventHandler KeyDown;
        public event CancelEventHandler Closing;
        public event EventHandler Closed;

        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            KeyEventHandler handler = KeyDown;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            CancelEventArgs args = new CancelEventArgs(e.Cancel);
            OnClosing(args);
            e.Cancel = args.Cancel;
        }

        /// <summary>Asks the Closing handlers; the window is closing unless one of them cancels.</summary>
        protected virtual void OnClosing(CancelEventArgs args)
        {
            CancelEventHandler handler = Closing;
            if (handler != null)
            {
                handler(this, args);
            }
            IsClosing = !args.Cancel;
        }

        /// <summary>Closes the window: asks the Closing handlers, then closes its form.</summary>
        public virtual bool Close()
        {
            CancelEventArgs args = new CancelEventArgs();
            OnClosing(args);
            if (args.Cancel)
            {
                return false;
            }
            if (form != null && !form.IsDisposed)
            {
                form.FormClosing -= Form_FormClosing;
                form.Close();
            }
            EventHandler handler = Closed;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            return true;
        }
    }

    /// <summary>Show-view strategy of the Windows Forms application: keeps the open windows.</summary>
    public class WinShowViewStrategyBase : DevExpress.ExpressApp.ShowViewStrategyBase
    {
        private readonly List<WinWindow> windows = new List<WinWindow>();

        public WinShowViewStrategyBase(XafApplication application) : base(application)
        {
        }

        /// <summary>The windows open now (main window and inspectors).</summary>
        public IList<WinWindow> Windows
        {
            get { return windows.AsReadOnly(); }
        }

        protected void AddWindow(WinWindow window)
        {
            if (window != null && !windows.Contains(window))
            {
                windows.Add(window);
                window.Closed += (s, e) => windows.Remove(window);
            }
        }
    }

    /// <summary>Views open as documents (inspectors) inside the main form.</summary>
    public class MdiShowViewStrategy : WinShowViewStrategyBase
    {
        public MdiShowViewStrategy(XafApplication application) : base(application)
        {
        }

        /// <summary>The inspector window whose form is active in the main form (null when none).</summary>
        public WinWindow GetActiveInspector()
        {
            Form mainForm = null;
            if (Application != null && Application.MainWindow is WinWindow)
            {
                mainForm = ((WinWindow)Application.MainWindow).Form;
            }
            Form active = mainForm != null ? mainForm.ActiveMdiChild : Form.ActiveForm;
            foreach (WinWindow window in Windows)
            {
                if (window != Application.MainWindow && window.Form != null && window.Form == active)
                {
                    return window;
                }
            }
            return null;
        }
    }

    /// <summary>The Windows Forms XAF application.</summary>
    public class WinApplication : DevExpress.ExpressApp.XafApplication
    {
        public WinApplication()
        {
        }

        /// <summary>The splash screen shown while the application starts and during long operations.</summary>
        public ISplash SplashScreen { get; set; }

        /// <summary>Folder of the user's model differences (Model.User.xafml).</summary>
        public string UserModelDifferenceFilePath { get; set; }

        public event EventHandler<WinWindowShowingEventArgs> LogonFormShowing;

        public event EventHandler<CustomHandleExceptionEventArgs> CustomHandleException;

        /// <summary>The application's show-view strategy, as the Windows Forms kind.</summary>
        public new WinShowViewStrategyBase ShowViewStrategy
        {
            get { return base.ShowViewStrategy as WinShowViewStrategyBase; }
            set { base.ShowViewStrategy = value; }
        }

        protected virtual void OnLogonFormShowing(WinWindowShowingEventArgs args)
        {
            EventHandler<WinWindowShowingEventArgs> handler = LogonFormShowing;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>Lets the CustomHandleException handlers deal with the error; otherwise shows it in a message box.</summary>
        public virtual void HandleException(Exception e)
        {
            if (e == null)
            {
                return;
            }
            Exception original = e;
            while (original.InnerException != null && (original is System.Reflection.TargetInvocationException || original is AggregateException))
            {
                original = original.InnerException;
            }
            CustomHandleExceptionEventArgs args = new CustomHandleExceptionEventArgs(e, original);
            EventHandler<CustomHandleExceptionEventArgs> handler = CustomHandleException;
            if (handler != null)
            {
                handler(this, args);
            }
            if (!args.Handled)
            {
                MessageBox.Show(original.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
