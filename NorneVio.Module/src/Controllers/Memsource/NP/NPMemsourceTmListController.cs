/*
 * Supplies the rows of a list view of translation memories for the translation project stored in
 * the view's Tag; the project-memory controller opens such a view as its selection popup. LoadData
 * fills list through HelpersMemsource.GetTranslationmemories once the view controls exist. The
 * ObjectsGetting handler, attached while the controller is active, returns that list whenever the
 * non-persistent object space refreshes.
 */
using NorneVio.Module.BusinessObjects.NonPersistent.Memsource;
using NorneVio.Module.Helpers.Memsource;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using System.Collections.Generic;
using Help = NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Spr;

namespace NorneVio.Module.Controllers.Memsource.NP
{
    public class NPMemsourceTmListController : ViewController<ListView>
    {
        int pageNumber = 0;

        /// <summary>
        /// Rows for the view; replaced as a whole by LoadData.
        /// </summary>
        List<MemsourceTranslationMemory> list = new List<MemsourceTranslationMemory>();

        public NPMemsourceTmListController()
        {
            TargetObjectType = typeof(MemsourceTranslationMemory);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPMemsourceTmListController_ObjectsGetting;
            }
        }

        /// <summary>
        /// Without a TranslationProject in Tag, nothing is fetched, and the view shows the initial
        /// empty list.
        /// </summary>
        private void LoadData()
        {
            if (!(View.Tag is TranslationProject)) return;
            // The helper gets a new object space created for Language, separate from the view's
            // own, and receives the whole project rather than only its MemsourceId.
            list = HelpersMemsource.GetTranslationmemories(Application, Application.CreateObjectSpace(typeof(Language)), View.Tag as TranslationProject);
            ObjectSpace.Refresh();
        }

        /// <summary>
        /// Only MemsourceTranslationMemory requests are answered; other object types are left to
        /// other handlers.
        /// </summary>
        private void NPMemsourceTmListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            if (e.ObjectType == typeof(MemsourceTranslationMemory))
            {
                e.Objects = list;
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            LoadData();
        }

        protected override void OnDeactivated()
        {
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPMemsourceTmListController_ObjectsGetting;
            }
            base.OnDeactivated();
        }
    }
}
