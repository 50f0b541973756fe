/*
 * Lists the language services that Module.Helpers.SessionParametersProz returns, as non-persistent
 * objects that are never saved. ObjectsGetting is subscribed in OnActivated and unsubscribed in
 * OnDeactivated. Between those calls, OnViewControlsCreated loads the services and the handler
 * serves them to the view. The handler answers only requests for ProzLanguageService.
 */
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.Controllers.Proz.NP
{
    public class NPProzServiceListController : ViewController<ListView>
    {
        private int pageNumber;

        private List<Module.BusinessObjects.NonPersistent.ProzLanguageService> list;

        public NPProzServiceListController()
        {
            TargetObjectType = typeof(Module.BusinessObjects.NonPersistent.ProzLanguageService);

            // Kept non-null from the start, so the handler can always assign it even before
            // loading.
            list = new List<Module.BusinessObjects.NonPersistent.ProzLanguageService>();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPProzServiceListController_ObjectsGetting;
            }
        }

        private void LoadData()
        {
            list = Module.Helpers.SessionParametersProz.GetProzLanguageServices();

            // Without this refresh the view would keep the objects it received before the new list
            // was assigned.
            ObjectSpace.Refresh();
        }

        private void NPProzServiceListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            if (e.ObjectType == typeof(Module.BusinessObjects.NonPersistent.ProzLanguageService))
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
            // Mirrors the subscription made on activation, so the handler is not left attached
            // after the view closes.
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPProzServiceListController_ObjectsGetting;
            }
            base.OnDeactivated();
        }
    }
}
