/*
 * Shows the general subject fields that Module.Helpers.SessionParametersProz provides, as
 * list-view objects that are never written to the database. The controller subscribes to
 * ObjectsGetting when activated. It loads the data after the view controls are created and returns
 * it for each ProzDisciplineGeneral request. It unsubscribes before base deactivation.
 */
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.Controllers.Proz.NP
{
    public class NPProzSpecGenListController : ViewController<ListView>
    {
        private int pageNumber;

        private List<Module.BusinessObjects.NonPersistent.ProzDisciplineGeneral> list;

        public NPProzSpecGenListController()
        {
            TargetObjectType = typeof(Module.BusinessObjects.NonPersistent.ProzDisciplineGeneral);

            // Initialised here so the event handler never hands the view a null collection.
            list = new List<Module.BusinessObjects.NonPersistent.ProzDisciplineGeneral>();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPProzSpecGenListController_ObjectsGetting;
            }
        }

        private void LoadData()
        {
            list = Module.Helpers.SessionParametersProz.GetProzDisciplinesGeneral();

            // The refresh prompts a new ObjectsGetting call, so the view shows the list that has
            // just been loaded.
            ObjectSpace.Refresh();
        }

        private void NPProzSpecGenListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            if (e.ObjectType == typeof(Module.BusinessObjects.NonPersistent.ProzDisciplineGeneral))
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
            // Undoes the subscription from OnActivated, keeping a closed view from still reaching
            // this controller.
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPProzSpecGenListController_ObjectsGetting;
            }
            base.OnDeactivated();
        }
    }
}
