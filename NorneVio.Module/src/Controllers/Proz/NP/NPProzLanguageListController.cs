/*
 * Fills a list view of languages from Module.Helpers.SessionParametersProz, with no database
 * storage. The controller attaches to ObjectsGetting of the non-persistent object space when it is
 * activated. It loads the languages once the view controls are created, answers every request for
 * ProzLanguage with that list, and detaches when it is deactivated.
 */
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.Controllers.Proz.NP
{
    public class NPProzLanguageListController : ViewController<ListView>
    {
        private int pageNumber;

        private List<Module.BusinessObjects.NonPersistent.ProzLanguage> list;

        public NPProzLanguageListController()
        {
            TargetObjectType = typeof(Module.BusinessObjects.NonPersistent.ProzLanguage);

            // The empty starting list means an early ObjectsGetting request never receives null.
            list = new List<Module.BusinessObjects.NonPersistent.ProzLanguage>();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPProzLanguageListController_ObjectsGetting;
            }
        }

        private void LoadData()
        {
            list = Module.Helpers.SessionParametersProz.GetProzLanguages();

            // Refreshing after the list is replaced makes the view request its objects again and
            // receive the new list.
            ObjectSpace.Refresh();
        }

        private void NPProzLanguageListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            // Answers only requests for ProzLanguage and leaves requests for other types
            // untouched.
            if (e.ObjectType == typeof(Module.BusinessObjects.NonPersistent.ProzLanguage))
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
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPProzLanguageListController_ObjectsGetting;
            }
            base.OnDeactivated();
        }
    }
}
