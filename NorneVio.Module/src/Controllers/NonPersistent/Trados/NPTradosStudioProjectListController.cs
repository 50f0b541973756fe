/*
 * Supplies NPTradosStudioProject list views with the projects returned by
 * HelpersTrados.GetAllProjects whenever the non-persistent object space requests that type. The
 * ObjectsGetting handler is attached in OnActivated and detached in OnDeactivated.
 * OnViewControlsCreated calls Refresh after the handler is in place, so the list is filled when it
 * is first shown.
 */
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using NorneVio.Module.Helpers.Trados;
using DevExpress.ExpressApp;
using System.Collections;
using System.ComponentModel;

namespace NorneVio.Module.Controllers.NonPersistent.Trados
{
    public class NPTradosStudioProjectListController : ViewController
    {
        private System.ComponentModel.IContainer components;

        public NPTradosStudioProjectListController()
        {
            InitializeComponent();
            TargetObjectType = typeof(NPTradosStudioProject);
            // Any list view of this type qualifies, whether root or nested.
            TargetViewType = ViewType.ListView;
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            //Process the objects yourself: Add logic to the corresponding event handler events to load data from servers with properties marked with the NonPersistentAttribute.
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace) ObjectSpace).ObjectsGetting += NPTradosStudioProjectListController_ObjectsGetting;
            }
        }

        private void NPTradosStudioProjectListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            // Requests for other types from the same object space are ignored here.
            if (e.ObjectType == typeof(NPTradosStudioProject))
            {
                // The helper's result is cast to IList, so it must return a list type; this view's
                // ObjectSpace, the one being filled, is passed along with the application.
                e.Objects = (IList) HelpersTrados.GetAllProjects(Application, ObjectSpace);

            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
            //don't delete. It's necessary. Don't pay attention Resharper skips
            ObjectSpace.Refresh();
        }

        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.

            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPTradosStudioProjectListController_ObjectsGetting;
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
            components = new System.ComponentModel.Container();
        }
    }
}
