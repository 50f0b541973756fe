/*
 * Lets the user add file slots in an NPAssignmentDelivery detail view. The constructor limits the
 * controller to that object type and view kind, and the action created in the designer raises
 * FileCount by one per click.
 */
using System.Reflection;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using NorneVio.Module.BusinessObjects.NonPersistent;

namespace NorneVio.Module.Controllers.NonPersistent
{
    public partial class NPAssignmentDeliveryController : ViewController
    {
        public NPAssignmentDeliveryController()
        {
            InitializeComponent();
            TargetObjectType = typeof(NPAssignmentDelivery);
            TargetViewType = ViewType.DetailView;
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

        private void NPAssignmentDeliveryAddFileAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (View.CurrentObject is NPAssignmentDelivery)
            {
                var curr = (NPAssignmentDelivery)View.CurrentObject;
                // FileCount is capped at five: at 4 a click makes it 5, and at 5 a click changes
                // nothing.
                if (curr.FileCount < 5)
                {
                    ++curr.FileCount;
                }
            }
        }
    }
}
