/*
 * Adjusts two framework controllers on every detail view: the show-in-report action's enabled
 * state follows the view's modified state, and the validate action is hidden.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.ExpressApp.Validation.AllContextsView;

namespace NorneVio.Module.Controllers
{
    public class AllDetailViewsController : ViewController<DetailView>
    {
        private IContainer components;
        public AllDetailViewsController()
        {
            InitializeComponent();
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // Either controller may be absent from the frame, so each one is null-checked before
            // it is changed.
            PrintSelectionBaseController printSelectionBase = Frame.GetController<PrintSelectionBaseController>();
            if (printSelectionBase != null)
            {
                // ModifiedChanged makes the show-in-report action's availability depend on whether
                // the object has unsaved changes.
                printSelectionBase.ShowInReportActionEnableMode = PrintSelectionBaseController.ActionEnabledMode.ModifiedChanged;
            }
            ShowAllContextsController validationController = Frame.GetController<ShowAllContextsController>();
            if (validationController != null)
            {
                // A false entry under any key in the Active list hides the action, whatever the
                // other keys hold.
                validationController.ValidateAction.Active["Unneed"] = false;
            }
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            ShowAllContextsController validationController = Frame.GetController<ShowAllContextsController>();
            if (validationController != null)
            {
                validationController.ValidateAction.Active.RemoveItem("Unneed");
            }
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
