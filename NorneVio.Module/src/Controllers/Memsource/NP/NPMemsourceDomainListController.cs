/*
 * Lists domains from HelpersMemsource.GetDomains one page at a time and can create a new domain.
 * Previous and Next move a shared page number, and LoadData fetches that page and refreshes the
 * non-persistent object space. The ObjectsGetting handler then supplies the page, but only when
 * domains are requested. The create action edits a new domain in a popup that has its own object
 * space. On accept, a domain with a non-blank name is passed to HelpersMemsource.CreateDomain. A
 * non-null result shows a message and reloads the current page so the new entry can show up.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.NonPersistent.Memsource;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.Memsource;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using System.Collections.Generic;

namespace NorneVio.Module.Controllers.Memsource.NP
{
    public class NPMemsourceDomainListController : ViewController<ListView>
    {
        private int pageNumber;

        private List<MemsourceDomain> list;

        private SimpleAction pagePrev;

        private SimpleAction pageNext;

        private SimpleAction createDomain;

        public NPMemsourceDomainListController() {
            TargetObjectType = typeof(MemsourceDomain);

            list = new List<MemsourceDomain>();

            createDomain = new SimpleAction(this, "NPMemsourceDomainListControllerCreateDomain", DevExpress.Persistent.Base.PredefinedCategory.Edit);
            createDomain.Caption = "Create a domain";
            createDomain.Execute += CreateDomain_Execute;

            pagePrev = new SimpleAction(this, "NPMemsourceDomainListControllerPagePrev", DevExpress.Persistent.Base.PredefinedCategory.Edit);
            pagePrev.Caption = "Previous page";
            pagePrev.Execute += PagePrev_Execute;

            pageNext = new SimpleAction(this, "NPMemsourceDomainListControllerPageNext", DevExpress.Persistent.Base.PredefinedCategory.Edit);
            pageNext.Caption = "Next page";
            pageNext.Execute += PageNext_Execute;
        }

        private void CreateDomain_Execute(object sender, SimpleActionExecuteEventArgs e) {
            // A separate object space keeps the unsaved domain out of the list's object space and
            // out of its ObjectsGetting results while it is edited.
            IObjectSpace os = Application.CreateObjectSpace(typeof(MemsourceDomain));
            MemsourceDomain domain = os.CreateObject<MemsourceDomain>();
            DetailView d = Application.CreateDetailView(os, domain);

            Application.ShowViewStrategy.ShowViewInPopupWindow(d, () => {
                // The callback runs when the popup is accepted; a blank or whitespace-only name
                // ends it without calling the service.
                if (Helpers.Helpers.IsNullOrWhiteSpace(domain.name)) { return; }

                // A null result is treated as failure: no message is shown and the page is not
                // reloaded.
                if (HelpersMemsource.CreateDomain(Application, os, domain) != null) {
                    Helpers.Helpers.ShowMessage(Application, "New domain is created. You can now select it in the domain list.");
                    // The current page number is kept, so the new domain appears only if it falls
                    // on the page now shown.
                    LoadData();
                }
            });
        }

        private void PageNext_Execute(object sender, SimpleActionExecuteEventArgs e) {
            pageNumber++;
            LoadData();
        }

        private void PagePrev_Execute(object sender, SimpleActionExecuteEventArgs e) {
            pageNumber--;
            // From page 0 the decrement gives -1, which is reset to 0 with no reload.
            if (pageNumber < 0) { pageNumber = 0; return; }
            LoadData();
        }

        protected override void OnActivated() {
            base.OnActivated();

            if (ObjectSpace is NonPersistentObjectSpace) {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPMemsourceDomainListController_ObjectsGetting;
            }
        }

        private void LoadData() {
            list = HelpersMemsource.GetDomains(ObjectSpace, pageNumber);
            ObjectSpace.Refresh();
        }

        private void NPMemsourceDomainListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e) {
            // Checking the type lets requests for other types from the same object space get their
            // normal result instead of the domain list.
            if (e.ObjectType == typeof(MemsourceDomain))
                e.Objects = list;
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            LoadData();
        }

        protected override void OnDeactivated() {
            if (ObjectSpace is NonPersistentObjectSpace) {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPMemsourceDomainListController_ObjectsGetting;
            }
            base.OnDeactivated();
        }
    }
}
