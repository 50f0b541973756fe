// Stand-in for DevExpress.ExpressApp.Win.Utils / .Core / .Controllers / .Controls / .ListEditors (splash screen, message boxes): only what NorneVio calls.
using System;
using System.Windows.Forms;

namespace DevExpress.ExpressApp.Win.Utils
{
    /// <summary>Shows a form of the given type as the splash screen.</summary>
    public class DXSplashScreen : DevExpress.ExpressApp.ISplashScreen
    {
        private readonly Type splashFormType;
        private Form form;

        public DXSplashScreen(Type splashFormType)
        {
            this.splashFormType = splashFormType;
        }

        public Type SplashFormType
        {
            get { return splashFormType; }
        }

        public string DisplayText { get; private set; }

        public bool IsStarted
        {
            get { return form != null; }
        }

        public void Start()
        {
            if (form != null || splashFormType == null || !typeof(Form).IsAssignableFrom(splashFormType))
            {
                return;
            }
            try
            {
                form = (Form)Activator.CreateInstance(splashFormType);
                form.StartPosition = FormStartPosition.CenterScreen;
                form.ShowInTaskbar = false;
                form.Show();
                form.Refresh();
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                // As with a splash on its own thread, a splash that cannot be shown does not stop the start.
                System.Diagnostics.Trace.WriteLine("Splash screen " + splashFormType.FullName + ": " + ex.GetBaseException().Message);
                form = null;
            }
        }

        public void Stop()
        {
            if (form == null)
            {
                return;
            }
            if (!form.IsDisposed)
            {
                form.Close();
                form.Dispose();
            }
            form = null;
        }

        public void SetDisplayText(string displayText)
        {
            DisplayText = displayText;
            if (form != null && !form.IsDisposed)
            {
                form.Text = displayText;
                form.Refresh();
                Application.DoEvents();
            }
        }
    }
}

namespace DevExpress.ExpressApp.Win.Core
{
    /// <summary>Shows message boxes for the application.</summary>
    public class Messaging
    {
        private static Messaging defaultMessaging = new Messaging();

        public static Messaging DefaultMessaging
        {
            get { return defaultMessaging; }
            set { defaultMessaging = value ?? new Messaging(); }
        }

        public virtual DialogResult Show(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(message, caption, buttons, icon);
        }

        public virtual DialogResult Show(string caption, string message)
        {
            return Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}

namespace DevExpress.ExpressApp.Win.Controllers
{
    /// <summary>Marker: the namespace is imported by the program but none of its types are used.</summary>
    public static class NamespaceMarker
    {
    }
}

namespace DevExpress.ExpressApp.Win.Controls
{
    /// <summary>Marker: the namespace is imported by the program but none of its types are used.</summary>
    public static class NamespaceMarker
    {
    }
}

namespace DevExpress.ExpressApp.Win.ListEditors
{
    /// <summary>Marker: the namespace is imported by the program but none of its types are used.</summary>
    public static class NamespaceMarker
    {
    }
}
