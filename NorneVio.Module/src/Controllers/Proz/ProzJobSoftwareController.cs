/*
 * Attaches software entries to a job posting from a list nested in the posting's detail view. The
 * add action reads the posting and its object space from the enclosing view. It then shows a popup
 * list of ProzSoftware in a separate object space. On accept, it creates one
 * ProzJobPostingSoftware per selection in the posting's object space.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.NonPersistent;

namespace NorneVio.Module.Controllers.Proz
{
    public partial class ProzJobSoftwareController : ViewController
    {
        public ProzJobSoftwareController()
        {
            InitializeComponent();
            // No view type is set here; InitializeComponent limits the action itself to list
            // views.
            TargetObjectType = typeof(ProzJobPostingSoftware);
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

        private void ProzJobPostingAddSoftwareAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            ProzJobPosting job = null;
            IObjectSpace parentOs = null;
            // Only a nested frame reaches the enclosing composite view; outside one, job stays
            // null and nothing happens.
            if (Frame is NestedFrame)
            {
                CompositeView view = ((NestedFrame)Frame).ViewItem.View;
                if (view != null && view.CurrentObject is ProzJobPosting)
                {
                    job = (ProzJobPosting)view.CurrentObject;
                    parentOs = view.ObjectSpace;
                }
            }

            if (job == null)
                return;

            // Browsing uses its own object space, but new links are created in parentOs so they
            // are saved or discarded with the posting.
            var os = Application.CreateObjectSpace(typeof(ProzSoftware));
            ListView view_child = Application.CreateListView(os, typeof(ProzSoftware), true);

            // Runs only on accept; each selected item adds a new row, even one already linked.
            Application.ShowViewStrategy.ShowViewInPopupWindow(view_child, () =>
            {
                foreach (ProzSoftware software in view_child.SelectedObjects)
                {
                    if (software != null)
                    {
                        ProzJobPostingSoftware jobSoftware = parentOs.CreateObject<ProzJobPostingSoftware>();

                        // Id and name are copied as values, not as a reference to the software
                        // object.
                        jobSoftware.Code = software.software_id;
                        jobSoftware.Name = software.software_name;
                        job.ProzJobPostingSoftwareCollection.Add(jobSoftware);
                    }
                }
            });
        }
    }
}
