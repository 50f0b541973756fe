/*
 * Drives one wait form for long operations in the Windows client, using a shared
 * SplashScreenManager and the static string LongOperationStatus. StartLongTermOperation shows the
 * form and starts a background poller that closes it once the status becomes "completed".
 * UpdateLongOperationStatus changes the texts, and StopLongOperation sets that status and closes
 * the form. Non-Windows applications only get the status string updated. Splash errors are
 * swallowed so they never interrupt the operation itself.
 */
using NorneVio.Module.Other;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Win;
using DevExpress.Xpo;
using DevExpress.XtraSplashScreen;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace NorneVio.Module.Helpers
{
    /// <summary>
    /// Class contains methods for long operations with splash window
    /// </summary>
    public static class LongOperations
    {
        /// <summary>
        /// Used in splash screen mode.
        /// 
        /// Splash screen manager.
        /// </summary>
        private static SplashScreenManager _manager;

        /// <summary>
        /// Used in splash screen mode.
        /// 
        /// Last status of long operation.
        /// </summary>
        public static string LongOperationStatus { get; set; }

        /// <summary>
        /// Creates splash manager.
        /// </summary>
        /// <param name="application">XafApplication</param>
        /// <returns>SplashScreenManager manager</returns>
        private static SplashScreenManager GetManager(XafApplication application)
        {
            // The manager is created once, bound to the main window template of the first
            // application passed in, and reused by every later call.
            if (_manager == null)
            {
                // The cast requires the main window's template to be a Windows Forms Form.
                _manager = new SplashScreenManager((Form)((WinApplication)application).MainWindow.Template, typeof(WaitForm1), false, false);
            }
            return _manager;
        }

        /// <summary>
        /// Runs splash screen from wait to busy.
        /// </summary>
        /// <param name="application">Xaf application.</param>
        /// <param name="text">Text shown in caption.</param>
        public static void StartLongTermOperation(XafApplication application, string text)
        {
            // This overwrites any earlier "completed", so the poller started below waits for the
            // next StopLongOperation.
            LongOperationStatus = text;
            if (application is WinApplication)
            {
                SplashScreenManager manager = GetManager(application);
                try
                {
                    if (!manager.IsSplashFormVisible)
                    {
                        manager.ShowWaitForm();
                    }
                    manager.SetWaitFormCaption(text);
                }
                catch { }
                // Each call starts its own poller. It checks the shared status once a second, so
                // the form can stay up to a second after the status turns "completed".
                Task.Run(() =>
                {
                    while (LongOperationStatus != "completed")
                    {
                        Thread.Sleep(1000);
                    }
                    try
                    {
                        manager.CloseWaitForm();
                    }
                    catch { }
                });
            }
        }

        /// <summary>
        /// Updates status in splash form and help text.
        /// </summary>
        /// <param name="application"></param>
        /// <param name="status"></param>
        /// <param name="caption"></param>
        public static void UpdateLongOperationStatus(XafApplication application, string status, string caption)
        {
            // Combines both texts, e.g. status "Step 2" and caption "Import" give "Step 2:
            // Import". With a blank status only the caption is kept, so a caption of "completed"
            // would also release the pollers.
            string longOperationStatus = caption;
            if (!Helpers.IsNullOrWhiteSpace(status))
            {
                longOperationStatus = status + ": " + caption;
            }
            LongOperationStatus = longOperationStatus;
            if (application is WinApplication)
            {
                SplashScreenManager manager = GetManager(application);
                try
                {
                    // The form may be shown here, but no poller is started, so a form opened only
                    // through this method needs StopLongOperation to close.
                    if (!manager.IsSplashFormVisible)
                    {
                        manager.ShowWaitForm();
                    }
                    manager.SetWaitFormCaption(caption);
                    manager.SetWaitFormDescription(status);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Close splash window
        /// </summary>
        /// <param name="application">Xaf application</param>
        public static void StopLongOperation(XafApplication application)
        {
            LongOperationStatus = "completed";
            if (application is WinApplication)
            {
                SplashScreenManager manager = GetManager(application);
                try
                {
                    // The visibility check skips closing when a poller has already closed the
                    // form.
                    if (manager.IsSplashFormVisible)
                    {
                        manager.CloseWaitForm();
                    }
                }
                catch { }
            }
        }
    }
}
