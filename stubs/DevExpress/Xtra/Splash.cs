// Stand-in for DevExpress.XtraSplashScreen (splash screen, wait form and their manager): only what NorneVio calls.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DevExpress.XtraSplashScreen
{
    /// <summary>Base of splash screen forms; commands are passed to ProcessCommand.</summary>
    public class SplashScreen : XtraForm
    {
        public SplashScreen()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
        }

        public virtual void ProcessCommand(Enum cmd, object arg)
        {
        }
    }

    /// <summary>A small "please wait" window with a caption and a description.</summary>
    public class WaitForm : XtraForm
    {
        private readonly Label captionLabel;
        private readonly Label descriptionLabel;

        public WaitForm()
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(260, 66);
            captionLabel = new Label { Text = "Please Wait", Dock = DockStyle.Top, Height = 28, Font = new Font(Control.DefaultFont, FontStyle.Bold), TextAlign = ContentAlignment.MiddleCenter };
            descriptionLabel = new Label { Text = "Loading ...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            Controls.Add(descriptionLabel);
            Controls.Add(captionLabel);
        }

        public virtual void SetCaption(string caption)
        {
            captionLabel.Text = caption ?? string.Empty;
        }

        public virtual void SetDescription(string description)
        {
            descriptionLabel.Text = description ?? string.Empty;
        }

        public virtual void ProcessCommand(Enum cmd, object arg)
        {
        }
    }

    /// <summary>
    /// Shows and closes one wait form. Calls from other threads are passed to the thread of the
    /// application's first open form.
    /// </summary>
    public class SplashScreenManager
    {
        private static SplashScreenManager defaultManager;
        private readonly Form parentForm;
        private readonly Type formType;
        private Form form;

        /// <summary>
        /// useFadeIn and useFadeOut are ignored here, so the form appears and closes at once.
        /// DevExpress fades it in and out when they are true.
        /// </summary>
        public SplashScreenManager(Form parentForm, Type splashFormType, bool useFadeIn, bool useFadeOut)
        {
            this.parentForm = parentForm;
            formType = splashFormType ?? typeof(WaitForm);
        }

        /// <summary>The manager of the wait form shown last.</summary>
        public static SplashScreenManager Default { get { return defaultManager; } }

        public bool IsSplashFormVisible { get { return form != null && !form.IsDisposed && form.Visible; } }

        public static void ShowDefaultWaitForm()
        {
            ShowDefaultWaitForm(null, null);
        }

        public static void ShowDefaultWaitForm(string caption, string description)
        {
            if (defaultManager == null) { defaultManager = new SplashScreenManager(null, typeof(WaitForm), false, false); }
            defaultManager.ShowWaitForm();
            if (caption != null) { defaultManager.SetWaitFormCaption(caption); }
            if (description != null) { defaultManager.SetWaitFormDescription(description); }
        }

        public static void CloseDefaultWaitForm()
        {
            defaultManager?.CloseWaitForm();
        }

        /// <summary>
        /// This stub shows the form on the thread of the parent form or of an open form, not on a
        /// thread of its own as DevExpress does. While that thread is busy, the form repaints only
        /// at the Refresh calls.
        /// </summary>
        public void ShowWaitForm()
        {
            defaultManager = this;
            RunOnUi(() =>
            {
                if (IsSplashFormVisible) { return; }
                form = (Form)Activator.CreateInstance(formType);
                // Owned by the program's form (not top-most), so a message box shown while it waits comes over it.
                Form owner = parentForm ?? Form.ActiveForm ?? Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Visible);
                if (owner != null && !owner.IsDisposed && owner.Visible)
                {
                    form.Show(owner);
                }
                else
                {
                    form.Show();
                }
                form.Refresh();
            });
        }

        public void CloseWaitForm()
        {
            RunOnUi(() =>
            {
                if (form == null) { return; }
                form.Close();
                form.Dispose();
                form = null;
            });
        }

        public void SetWaitFormCaption(string caption)
        {
            RunOnUi(() =>
            {
                (form as WaitForm)?.SetCaption(caption);
                form?.Refresh();
            });
        }

        public void SetWaitFormDescription(string description)
        {
            RunOnUi(() =>
            {
                (form as WaitForm)?.SetDescription(description);
                form?.Refresh();
            });
        }

        private void RunOnUi(Action action)
        {
            Control owner = form != null && !form.IsDisposed ? form : parentForm ?? Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
            if (owner != null && !owner.IsDisposed && owner.IsHandleCreated && owner.InvokeRequired)
            {
                owner.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
