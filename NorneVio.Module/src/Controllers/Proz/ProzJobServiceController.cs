/*
 * Attaches language services to a job posting from a list view nested inside the posting's detail
 * view. When the add action runs, the handler takes the posting and its object space from the
 * enclosing view. It then opens a popup list of ProzLanguageService objects in a separate object
 * space. When the popup is accepted, it creates one ProzJobPostingLanguageService per selected
 * service in the parent object space and adds it to the posting's collection.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.NonPersistent;

namespace NorneVio.Module.Controllers.Proz
{
    public partial class ProzJobServiceController : ViewController
    {
        public ProzJobServiceController()
        {
            InitializeComponent();
            TargetObjectType = typeof(ProzJobPostingLanguageService);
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

        private void ProzJobPostingAddServiceAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            ProzJobPosting job = null;
            IObjectSpace parentOs = null;
            // Only a nested frame gives access to the enclosing composite view; in a root list
            // view job stays null and the action does nothing.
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

            // The popup browses in its own object space, while the new link objects are created in
            // parentOs so they are committed or discarded together with the posting's other edits.
            var os = Application.CreateObjectSpace(typeof(ProzLanguageService));
            ListView view_child = Application.CreateListView(os, typeof(ProzLanguageService), true);

            // The callback runs only when the popup is accepted; two selected services add two
            // rows, and a service already linked is added again because no duplicate check is
            // made.
            Application.ShowViewStrategy.ShowViewInPopupWindow(view_child, () =>
            {
                foreach (ProzLanguageService service in view_child.SelectedObjects)
                {
                    if (service != null)
                    {
                        ProzJobPostingLanguageService jobService = parentOs.CreateObject<ProzJobPostingLanguageService>();

                        // Only the id and name are copied, so the link holds its own values rather
                        // than a reference to the service object.
                        jobService.Code = service.lang_service_id;
                        jobService.Name = service.lang_service_name;
                        job.ProzJobPostingLanguageServiceCollection.Add(jobService);
                    }
                }
            });
        }
    }
}
