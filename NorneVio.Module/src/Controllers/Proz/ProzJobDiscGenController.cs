/*
 * Adds an action to ProzJobPostingSpecializationGeneral list views that shows
 * ProzDisciplineGeneral records in a popup and adds each chosen one as a general specialization of
 * the job posting being edited around this list. The job is found through the nested frame's outer
 * view, and new rows go into that view's object space, so they share its save or cancel. Picked
 * records are read from a separate object space.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.NonPersistent;

namespace NorneVio.Module.Controllers.Proz
{
    public partial class ProzJobDiscGenController : ViewController
    {
        public ProzJobDiscGenController()
        {
            InitializeComponent();
            TargetObjectType = typeof(ProzJobPostingSpecializationGeneral);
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

        private void ProzJobPostingAddDiscGenAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            ProzJobPosting job = null;
            IObjectSpace parentOs = null;

            // Only a list nested in a view whose current object is a ProzJobPosting gets a job and
            // object space; in any other case the action does nothing.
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

            var os = Application.CreateObjectSpace(typeof(ProzDisciplineGeneral));

            var lv = Application.CreateListView(os, typeof(ProzDisciplineGeneral), true);

            // Runs once the popup is accepted: every selected record yields one new row holding
            // its id and name, with no duplicate check.
            Application.ShowViewStrategy.ShowViewInPopupWindow(lv, () =>
            {
                foreach (ProzDisciplineGeneral sel in lv.SelectedObjects)
                {
                    if (sel != null)
                    {
                        var newObj = parentOs.CreateObject<ProzJobPostingSpecializationGeneral>();
                        newObj.Code = sel.disc_gen_id;
                        newObj.Name = sel.disc_gen_name;
                        job.ProzJobPostingSpecializationGeneralCollection.Add(newObj);
                    }
                }
            });
        }
    }
}
