/*
 * Enforces demo limits on an unlicensed copy by hooking every object space created while this
 * controller is active. Unlicensed spaces get a Committing handler that scans pending changes for
 * jobs, invoices and quotes. It cancels the save and shows a message if any of them is being
 * deleted, or if a new one pushes its type's count past the limit.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Editors;
using System.ComponentModel;
using NorneVio.Module.Win.Licensing;
using NorneVio.Module.BusinessObjects.Doc;

namespace NorneVio.Module.Win.Controllers
{
    public class DemoController : WindowController
    {
        private IContainer components;

        public DemoController()
        {
            InitializeComponent();
            // Activating only in the main window keeps the application-wide subscription below to
            // a single handler.
            this.TargetWindowType = WindowType.Main;
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            Application.ObjectSpaceCreated += Application_ObjectSpaceCreated;

        }

        private void Application_ObjectSpaceCreated(object sender, ObjectSpaceCreatedEventArgs e)
        {
            // The license is read once, when each object space is created, so a space created
            // while unlicensed keeps its check for its whole life.
            if (LicenseHelper.LicenseInfo.IsLicensed == false)
            {
                e.ObjectSpace.Committing += ObjectSpace_Committing;
            }
        }

        private void ObjectSpace_Committing(object sender, CancelEventArgs e)
        {
            var os = (IObjectSpace)sender;

            if (os == null)
            {
                return;
            }

            bool isNewJob = false;
            bool isInvoice = false;
            bool isQuote = false;
            bool isDeletedJob = false;

            // This loop only sets flags: a deletion of any of the three types sets isDeletedJob,
            // and only new objects set the per-type flags.
            foreach (object obj in os.ModifiedObjects)
            {
                if (obj is TranslationJob)
                {
                    if (os.IsNewObject(obj))
                    {
                        isNewJob = true;
                    }
                    else if (os.IsObjectToDelete(obj))
                    {
                        isDeletedJob = true;
                    }
                }
                else if (obj is Invoice)
                {
                    if (os.IsNewObject(obj))
                    {
                        isInvoice = true;
                    }
                    else if (os.IsObjectToDelete(obj))
                    {
                        isDeletedJob = true;
                    }
                }
                else if (obj is Quote)
                {
                    if (os.IsNewObject(obj))
                    {
                        isQuote = true;
                    }
                    else if (os.IsObjectToDelete(obj))
                    {
                        isDeletedJob = true;
                    }
                }
            }

            // Deletion is checked first, so a save that mixes a deletion with new objects reports
            // only the deletion; the exception aborts the commit and shows its message.
            if (isDeletedJob)
            {
                e.Cancel = true;
                throw new UserFriendlyException("Cannot delete jobs, quotes and invoices in demo mode. Please refresh current view.");
            }
            else if (isNewJob && os.GetObjects<TranslationJob>(null, true).Count > 40)
            {
                e.Cancel = true;
                throw new UserFriendlyException("Cannot create a job. Maximum allowed job count exceeded.");
            }
            else if (isInvoice && os.GetObjects<Invoice>(null, true).Count > 15)
            {
                e.Cancel = true;
                throw new UserFriendlyException("Cannot create an invoice. Maximum allowed invoice count exceeded.");
            }
            else if (isQuote && os.GetObjects<Quote>(null, true).Count > 15)
            {
                e.Cancel = true;
                throw new UserFriendlyException("Cannot create a quote. Maximum allowed quote count exceeded.");
            }
        }

        protected override void OnDeactivated()
        {
            // Committing handlers already attached to existing object spaces stay in place.
            Application.ObjectSpaceCreated -= Application_ObjectSpaceCreated;
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
