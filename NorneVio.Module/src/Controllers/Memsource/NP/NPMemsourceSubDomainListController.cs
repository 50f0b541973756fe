/*
 * Pages through subdomains fetched from the service and lets the user create a new one. pageNumber
 * is shared by the paging actions and LoadData, which passes it to HelpersMemsource.GetSubDomains
 * and then refreshes the object space. The ObjectsGetting handler then returns the fetched page as
 * the view's rows. Unlike the project controllers, loading does not depend on the view's Tag, so
 * any subdomain list view gets data.
 */
using NorneVio.Module.BusinessObjects.NonPersistent.Memsource;
using NorneVio.Module.Helpers.Memsource;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using System.Collections.Generic;
using Help = NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.Memsource.NP
{
    public class NPMemsourceSubDomainListController : ViewController<ListView>
    {
        /// <summary>
        /// Zero-based page index sent to GetSubDomains. It is never below 0, and the paging actions
        /// are the only code that changes it.
        /// </summary>
        int pageNumber = 0;

        /// <summary>
        /// Rows of the current page; replaced as a whole by each LoadData.
        /// </summary>
        List<MemsourceSubDomain> list = new List<MemsourceSubDomain>();

        SimpleAction pagePrev;
        SimpleAction pageNext;
        SimpleAction createDomain;

        public NPMemsourceSubDomainListController()
        {
            TargetObjectType = typeof(MemsourceSubDomain);

            createDomain = new SimpleAction(this, "NPMemsourceSubDomainListControllerCreateDomain", PredefinedCategory.RecordActions);
            createDomain.Caption = "Create a domain";
            createDomain.Execute += CreateDomain_Execute;

            pagePrev = new SimpleAction(this, "NPMemsourceSubDomainListControllerPagePrev", PredefinedCategory.RecordActions);
            pagePrev.Caption = "Previous page";
            pagePrev.Execute += PagePrev_Execute;
            pageNext = new SimpleAction(this, "NPMemsourceSubDomainListControllerPageNext", PredefinedCategory.RecordActions);
            pageNext.Caption = "Next page";
            pageNext.Execute += PageNext_Execute;
        }

        /// <summary>
        /// Shows a detail view of a new subdomain in its own object space. On accept, that object
        /// and object space are passed to CreateSubDomain.
        /// </summary>
        private void CreateDomain_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            var os = Application.CreateObjectSpace(typeof(MemsourceSubDomain));
            var domain = os.CreateObject<MemsourceSubDomain>();
            var detailView = Application.CreateDetailView(os, domain);

            Application.ShowViewStrategy.ShowViewInPopupWindow(detailView, () =>
            {
                // A blank or whitespace-only name sends nothing to the service and closes without
                // a reload.
                if (Help.Helpers.IsNullOrWhiteSpace(domain.name)) return;

                var result = HelpersMemsource.CreateSubDomain(Application, os, domain);
                // A null result leaves the list untouched and shows no message. On success, the
                // current page is reloaded, so the new subdomain appears only if it falls on that
                // page.
                if (result != null)
                {
                    Help.Helpers.ShowMessage(Application, "New subdomain is created. You can now select it in the domain list."); 
                    LoadData();
                }
            });
        }

        /// <summary>
        /// Moves one page forward and reloads the list.
        /// </summary>
        private void PageNext_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            pageNumber++;
            LoadData();
        }

        /// <summary>
        /// Going back from page 0 takes pageNumber to -1. It is then reset to 0 and the method
        /// returns without reloading, so the first page stays on screen unchanged.
        /// </summary>
        private void PagePrev_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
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
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPMemsourceSubDomainListController_ObjectsGetting;
            }
        }

        /// <summary>
        /// Fetches the page at pageNumber, then Refresh makes the object space call ObjectsGetting,
        /// which returns the new page.
        /// </summary>
        private void LoadData()
        {
            list = HelpersMemsource.GetSubDomains(ObjectSpace, pageNumber);
            ObjectSpace.Refresh();
        }

        private void NPMemsourceSubDomainListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            if (e.ObjectType == typeof(MemsourceSubDomain))
            {
                e.Objects = list;
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            LoadData();
        }

        /// <summary>
        /// Detaches the handler so an inactive controller no longer feeds this object space.
        /// </summary>
        protected override void OnDeactivated()
        {
            if (ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPMemsourceSubDomainListController_ObjectsGetting;
            }
            base.OnDeactivated();
        }
    }
}
