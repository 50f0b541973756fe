/*
 * Pages through the service's email templates in a non-persistent list view. The previous-page and
 * next-page actions change pageNumber and call LoadData, which fetches that page into list and
 * refreshes the object space. The refresh raises ObjectsGetting, and the handler, attached while
 * the controller is active, hands list to the view for MemsourceMailTemplate requests.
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
    public class NPMemsourceEmailTemplateListController : ViewController<ListView>
    {
        /// <summary>
        /// Page index passed to GetMailTemplates; 0 is the first page, and it is kept from going
        /// below 0.
        /// </summary>
        int pageNumber;
        List<MemsourceMailTemplate> list;
        private SimpleAction pagePrev;
        private SimpleAction pageNext;

        public NPMemsourceEmailTemplateListController()
	    {
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetObjectType = typeof(MemsourceMailTemplate);
 
            // Stays empty until the first load, which happens when the view controls are created.
            list = new List<MemsourceMailTemplate>();

            //Previous page
            pagePrev = new SimpleAction(this, "NPMemsourceEmailTemplateListControllerPagePrev", PredefinedCategory.RecordActions);
            pagePrev.Caption = "Previous page";
            pagePrev.Execute += PagePrev_Execute;

            //Next page
            pageNext = new SimpleAction(this, "NPMemsourceEmailTemplateListControllerPageNext", PredefinedCategory.RecordActions);
            pageNext.Caption = "Next page";
            pageNext.Execute += PageNext_Execute;
        }

        private void PageNext_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Has no upper limit; each click loads the next index.
            pageNumber++;
            LoadData();
        }
        private void PagePrev_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // From page 0 this gives -1, which is reset to 0 and returns without a reload; from
            // page 3 it gives 2, and page 2 is loaded.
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
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPMemsourceEmailTemplateListController_ObjectsGetting;
        }
        private void LoadData()
        {
            list = HelpersMemsource.GetMailTemplates(ObjectSpace, pageNumber);
            // This refresh is what makes the view raise ObjectsGetting again and show the newly
            // fetched page.
            ObjectSpace.Refresh();
        }
        private void NPMemsourceEmailTemplateListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            // Only template requests get the list; requests for other types are left as they were.
            if (e.ObjectType == typeof(MemsourceMailTemplate))
            {
                e.Objects = list;
            }
        }

        //Load data when the controller is showing
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // The first load happens here, after OnActivated has attached the handler.
            LoadData();
        }
        protected override void OnDeactivated()
        {
            //Remove injection
            if (ObjectSpace is NonPersistentObjectSpace)
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPMemsourceEmailTemplateListController_ObjectsGetting;
            base.OnDeactivated();
        }
    }
}
