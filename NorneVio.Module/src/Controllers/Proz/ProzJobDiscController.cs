/*
 * Adds an action to ProzJobPostingSpecializationSpecific list views that opens a popup list of
 * ProzDiscipline records and turns each one picked into a new specialization of the enclosing job
 * posting. It works only when this list is nested in a view whose current object is a
 * ProzJobPosting. New rows are created in that outer view's object space, so they are saved or
 * discarded together with the job posting.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.NonPersistent;

namespace NorneVio.Module.Controllers.Proz
{
    public partial class ProzJobDiscController : ViewController
    {
        public ProzJobDiscController()
        {
            InitializeComponent();
            TargetObjectType = typeof(ProzJobPostingSpecializationSpecific);
            TargetViewType = ViewType.ListView;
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

        private void ProzJobPostingAddDiscAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            ProzJobPosting job = null;
            IObjectSpace parentOs = null;

            // The job and its object space come from the view hosting this nested list; outside a
            // nested frame, or under another object type, the action returns without effect.
            if (Frame is NestedFrame)
            {
                var parentView = ((NestedFrame)Frame).ViewItem.View;
                if (parentView != null && parentView.CurrentObject is ProzJobPosting)
                {
                    job = (ProzJobPosting)parentView.CurrentObject;
                    parentOs = parentView.ObjectSpace;
                }
            }

            if (job == null)
            {
                return;
            }

            var os = Application.CreateObjectSpace(typeof(ProzDiscipline));

            var lv = Application.CreateListView(os, typeof(ProzDiscipline), true);

            // The callback runs when the popup is accepted; each selection copies only its code
            // and name into a new row, and picking a discipline already on the job adds a second
            // row.
            Application.ShowViewStrategy.ShowViewInPopupWindow(lv, () =>
            {
                foreach (ProzDiscipline sel in lv.SelectedObjects)
                {
                    if (sel != null)
                    {
                        var newObj = parentOs.CreateObject<ProzJobPostingSpecializationSpecific>();
                        newObj.Code = sel.disc_spec_id;
                        newObj.Name = sel.disc_spec_name;
                        job.ProzJobPostingSpecializationSpecificCollection.Add(newObj);
                    }
                }
            });
        }
    }
}
