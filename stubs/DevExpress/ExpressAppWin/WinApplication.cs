// Stand-in for DevExpress.ExpressApp.Win (Windows Forms XAF application, windows and show-view strategies): only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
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
    }

    /// <summary>The Windows Forms XAF application.</summary>
    public class WinApplication : DevExpress.ExpressApp.XafApplication
    {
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

        protected virtual void OnLogonFormShowing(WinWindowShowingEventArgs args)
        {
            EventHandler<WinWindowShowingEventArgs> handler = LogonFormShowing;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>Passes the error to the CustomHandleException handlers, then shows it in a message box.</summary>
        public override void HandleException(Exception exception)
        {
            base.HandleException(exception);
            if (exception != null)
            {
                MessageBox.Show(exception.GetBaseException().Message, ApplicationName ?? "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
