/*
 * Presents the specific subject fields returned by Module.Helpers.SessionParametersProz in a list
 * view, without any persistence. Activation hooks ObjectsGetting on the non-persistent object
 * space. Creating the view controls triggers the load. The handler then supplies the loaded list
 * for ProzDiscipline requests. Deactivation unhooks the event.
 */
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.Controllers.Proz.NP
{
    public class NPProzSpecListController : ViewController<ListView>
    {
        private int pageNumber;

        private List<Module.BusinessObjects.NonPersistent.ProzDiscipline> list;

        public NPProzSpecListController()
        {
            TargetObjectType = typeof(Module.BusinessObjects.NonPersistent.ProzDiscipline);

            // An empty list until LoadData runs, so requests before loading still receive a
            // collection.
            list = new List<Module.BusinessObjects.NonPersistent.ProzDiscipline>();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPProzSpecListController_ObjectsGetting;
            }
        }

        private void LoadData()
        {
            list = Module.Helpers.SessionParametersProz.GetProzDisciplinsSpecific();

            // Makes the object space re-request its objects, which brings the freshly loaded
            // disciplines into the view.
            ObjectSpace.Refresh();
        }

        private void NPProzSpecListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            // Ignores requests for other object types that the same object space may raise.
            if (e.ObjectType == typeof(Module.BusinessObjects.NonPersistent.ProzDiscipline))
            {
                e.Objects = list;
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                LoadData();
            }
        }

        protected override void OnDeactivated()
        {
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPProzSpecListController_ObjectsGetting;
            }
            base.OnDeactivated();
        }
    }
}
