/*
 * Resolves the parent TranslationAssignment from a nested list of its detail rows and runs an
 * assignment-wide operation on it. Each action checks that the controller sits in a NestedFrame.
 * It then uses the frame's host object, or the selected detail's owner, and stops silently if
 * neither gives an assignment.
 */
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.Doc {
    public partial class AssignmentDetailsController : ViewController {
        public AssignmentDetailsController() {
            InitializeComponent();
            // Restates the designer targets, so the actions only appear on list views of
            // TranslationAssignmentDetail.
            TargetObjectType = typeof(TranslationAssignmentDetail);
            TargetViewType = ViewType.ListView;
        }
        protected override void OnActivated() {
            base.OnActivated();

        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated() {
            base.OnDeactivated();
        }

        private void AssignmentRedetectPricesAction_Execute(object sender, SimpleActionExecuteEventArgs e) {
            if (Frame is NestedFrame) {
                TranslationAssignment assignment = null;
                // The host view item's current object is the assignment when this list is embedded
                // in its detail view; otherwise the owner is taken from the selected detail row.
                var cobj = ((NestedFrame)Frame).ViewItem.CurrentObject;
                if(cobj is TranslationAssignment) {
                    assignment = (TranslationAssignment)cobj;
                } else {
                    var detail = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignmentDetail>(View.CurrentObject, ObjectSpace);
                    if (detail != null)
                        assignment = detail.TranslationAssignment;
                }                 
                if (assignment == null)
                    return;
                // GetPrice runs on every detail of the assignment, not just the selected rows.
                foreach (var pickdetail in assignment.TranslationAssignmentDetailCollection) {
                    pickdetail.GetPrice();
                }
            }
        }

        private void AssignmentReloadJobDataAction_Execute(object sender, SimpleActionExecuteEventArgs e) {
            if (Frame is NestedFrame) {
                TranslationAssignment assignment = null;
                var cobj = ((NestedFrame)Frame).ViewItem.CurrentObject;
                if (cobj is TranslationAssignment) {
                    assignment = (TranslationAssignment)cobj;
                } else {
                    var detail = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignmentDetail>(View.CurrentObject, ObjectSpace);
                    if (detail != null)
                        assignment = detail.TranslationAssignment;
                }
                if (assignment == null)
                    return;
                // LoadJobData works on the assignment as a whole, not on the selection.
                assignment.LoadJobData();
                // Refreshes the grid so it shows the collection as LoadJobData left it.
                if (View is ListView) {
                    ((ListView)View).Editor.Refresh();
                }
            }
        }
    }
}
