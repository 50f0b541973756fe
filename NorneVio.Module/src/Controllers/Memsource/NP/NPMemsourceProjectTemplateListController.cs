/*
 * Pages through the service's project templates in a non-persistent list view. The page actions
 * move pageNumber and call LoadData, which fetches that page into list and refreshes the object
 * space. The resulting ObjectsGetting call is answered with list for MemsourceProjectTemplate
 * requests. The handler is attached on activation and detached on deactivation.
 */
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent.Memsource;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.Memsource;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using System.Collections.Generic;

namespace NorneVio.Module.Controllers.Memsource.NP
{
    public class NPMemsourceProjectTemplateListController : ViewController<ListView>
    {
        /// <summary>
        /// Index of the page handed to GetProjectTemplates; it starts at 0, the first page, and is
        /// clamped so it stays at 0 or above.
        /// </summary>
        int pageNumber;
        List<MemsourceProjectTemplate> list;
        private SimpleAction pagePrev;
        private SimpleAction pageNext;

        public NPMemsourceProjectTemplateListController()
	    {
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetObjectType = typeof(MemsourceProjectTemplate);
 
            // Holds an empty list until the view controls are created and the first page is
            // loaded.
            list = new List<MemsourceProjectTemplate>();

            //Previous page
            pagePrev = new SimpleAction(this, "NPMemsourceProjectTemplateListControllerPagePrev", PredefinedCategory.RecordActions);
            pagePrev.Caption = "Previous page";
            pagePrev.Execute += PagePrev_Execute;

            //Next page
            pageNext = new SimpleAction(this, "NPMemsourceProjectTemplateListControllerPageNext", PredefinedCategory.RecordActions);
            pageNext.Caption = "Next page";
            pageNext.Execute += PageNext_Execute;
        }

        private void PageNext_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The increment is unbounded; the following LoadData requests that index from the
            // service.
            pageNumber++;
            LoadData();
        }
        private void PagePrev_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // At page 1 this becomes 0, and page 0 is loaded; at page 0 it becomes -1, is put back
            // to 0, and no reload happens.
            pageNumber--;
            if (pageNumber < 0)
            {
                pageNumber = 0;
                return;
            }
            LoadData();
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            //Fill non-persistant object
            if (ObjectSpace is NonPersistentObjectSpace)
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPMemsourceProjectTemplateListController_ObjectsGetting;
        }
        private void LoadData()
        {
            list = HelpersMemsource.GetProjectTemplates(ObjectSpace, pageNumber);
            // Without this refresh the view would keep showing the previous page's objects,
            // because the new list reaches it only through ObjectsGetting.
            ObjectSpace.Refresh();
        }
        private void NPMemsourceProjectTemplateListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            // Requests for any other object type are ignored.
            if (e.ObjectType == typeof(MemsourceProjectTemplate))
            {
                e.Objects = list;
            }
        }

        //Load data when the controller is showing
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Loads the current page once the controls exist; the handler is already attached by
            // then.
            LoadData();
        }
        protected override void OnDeactivated()
        {
            //Remove injection
            if (ObjectSpace is NonPersistentObjectSpace)
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPMemsourceProjectTemplateListController_ObjectsGetting;
            base.OnDeactivated();
        }
    }
}
