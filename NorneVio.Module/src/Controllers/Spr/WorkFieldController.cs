/*
 * Adds a "View/edit categories" action to WorkingField list views, which opens the
 * WorkingFieldCategory list view. The activation target, WorkingField, is set inside
 * InitializeComponent rather than in the constructor.
 */
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;

namespace NorneVio.Module.Controllers.Spr
{
    /// <summary>
    /// View controller for working fields
    /// </summary>
    public class WorkFieldController : DevExpress.ExpressApp.ViewController
    {
        private System.ComponentModel.IContainer components;
        private SimpleAction WorkFieldViewCategoriesAction;

         /// <summary>
         /// Constructor
         /// </summary>
        public WorkFieldController()
        {
            InitializeComponent();
        }
        protected override void OnActivated()
        {
            base.OnActivated();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        /// <summary>
        /// /Handle working field view categories execute
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WorkFieldViewCategoriesAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // This overload is given no object space, so the application creates one for the new
            // root view, apart from this list's object space.
            ListView lv = Application.CreateListView(typeof(WorkingFieldCategory), true);
            e.ShowViewParameters.CreatedView = lv;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The action is created without a container, so components stays null and Dispose skips
        /// it. Setting TargetObjectType here restricts the controller to WorkingField views.
        /// </summary>
        private void InitializeComponent()
        {
            WorkFieldViewCategoriesAction = new SimpleAction();
            // 
            // WorkFieldViewCategoriesAction
            // 
            WorkFieldViewCategoriesAction.Caption = "View/edit categories";
            WorkFieldViewCategoriesAction.Category = "Edit";
            WorkFieldViewCategoriesAction.ConfirmationMessage = null;
            WorkFieldViewCategoriesAction.Id = "WorkFieldViewCategoriesAction";
            WorkFieldViewCategoriesAction.TargetViewType = ViewType.ListView;
            WorkFieldViewCategoriesAction.ToolTip = null;
            WorkFieldViewCategoriesAction.TypeOfView = typeof(ListView);
            WorkFieldViewCategoriesAction.Execute += WorkFieldViewCategoriesAction_Execute;
            // 
            // WorkFieldController
            // 
            this.Actions.Add(WorkFieldViewCategoriesAction);
            this.TargetObjectType = typeof(WorkingField);
        }
    }
}
