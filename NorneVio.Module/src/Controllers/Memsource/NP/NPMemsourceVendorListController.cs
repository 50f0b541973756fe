/*
 * Pages through users from HelpersMemsource.GetUsers in a non-persistent list view. Previous and
 * Next change the page number and reload. Each reload stores the fetched page and refreshes the
 * object space. The ObjectsGetting handler, attached on activation, then returns that stored page
 * to the view.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.NonPersistent.Memsource;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.Memsource;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using System.Collections.Generic;

namespace NorneVio.Module.Controllers.Memsource.NP {
    public class NPMemsourceVendorListController : ViewController<ListView> {
        private int pageNumber;

        /// <summary>
        /// Holds the page last returned by GetUsers; a load replaces it completely and never adds
        /// to it.
        /// </summary>
        private List<MemsourceUser> list;

        private SimpleAction pagePrev;

        private SimpleAction pageNext;

        public NPMemsourceVendorListController() {
            TargetObjectType = typeof(MemsourceUser);

            list = new List<MemsourceUser>();
            pagePrev = new SimpleAction(this, "NPMemsourceVendorListControllerPagePrev", DevExpress.Persistent.Base.PredefinedCategory.Edit);
            pagePrev.Caption = "Previous page";
            pagePrev.Execute += PagePrev_Execute;

            pageNext = new SimpleAction(this, "NPMemsourceVendorListControllerPageNext", DevExpress.Persistent.Base.PredefinedCategory.Edit);
            pageNext.Caption = "Next page";
            pageNext.Execute += PageNext_Execute;
        }

        private void PageNext_Execute(object sender, SimpleActionExecuteEventArgs e) {
            pageNumber++;
            LoadData();
        }

        private void PagePrev_Execute(object sender, SimpleActionExecuteEventArgs e) {
            pageNumber--;
            // Previous on page 0 gives -1, so the number is reset to 0 and no fetch is made.
            if (pageNumber < 0) { pageNumber = 0; return; }
            LoadData();
        }

        protected override void OnActivated() {
            base.OnActivated();

            if (ObjectSpace is NonPersistentObjectSpace) {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPMemsourceVendorListController_ObjectsGetting;
            }
        }

        private void LoadData() {
            list = HelpersMemsource.GetUsers(ObjectSpace, pageNumber);
            // The refresh raises ObjectsGetting again; without it the view would still show the
            // old page.
            ObjectSpace.Refresh();
        }

        private void NPMemsourceVendorListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e) {
            if (e.ObjectType == typeof(MemsourceUser)) {
                e.Objects = list;
            }
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            LoadData();
        }

        protected override void OnDeactivated() {
            if (ObjectSpace is NonPersistentObjectSpace) {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPMemsourceVendorListController_ObjectsGetting;
            }
            base.OnDeactivated();
        }
    }
}
