/*
 * Displays software entries from Module.Helpers.SessionParametersProz in a non-persistent list
 * view. Activation subscribes to ObjectsGetting. Once controls are created the entries are loaded
 * and the object space is refreshed. Each request for ProzSoftware then receives the loaded list.
 * Deactivation removes the subscription.
 */
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.Controllers.Proz.NP
{
    public class NPProzSoftwareListController : ViewController<ListView>
    {
        private int pageNumber;

        private List<Module.BusinessObjects.NonPersistent.ProzSoftware> list;

        public NPProzSoftwareListController()
        {
            TargetObjectType = typeof(Module.BusinessObjects.NonPersistent.ProzSoftware);

            // Empty until loading, so early requests get an empty list instead of null.
            list = new List<Module.BusinessObjects.NonPersistent.ProzSoftware>();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPProzSoftwareListController_ObjectsGetting;
            }
        }

        private void LoadData()
        {
            list = Module.Helpers.SessionParametersProz.GetProzSoftware();

            // Triggers the object space to request its objects again, so the new software list
            // reaches the view.
            ObjectSpace.Refresh();
        }

        private void NPProzSoftwareListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            // Responds only to ProzSoftware requests and leaves other types to other handlers.
            if (e.ObjectType == typeof(Module.BusinessObjects.NonPersistent.ProzSoftware))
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
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPProzSoftwareListController_ObjectsGetting;
            }
            base.OnDeactivated();
        }
    }
}
