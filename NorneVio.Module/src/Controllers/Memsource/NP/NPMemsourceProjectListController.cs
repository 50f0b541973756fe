/*
 * Pages through projects from HelpersMemsource.GetProjects for list views only, with null as the
 * third argument of every fetch. Previous and Next change a shared page number and call LoadData.
 * LoadData stores the new page and refreshes the non-persistent object space. The refresh raises
 * ObjectsGetting, and the handler answers it with the stored page. The handler is attached on
 * activation and removed on deactivation, and the first load waits until the view's controls
 * exist.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.NonPersistent.Memsource;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.Memsource;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using System.Collections.Generic;
using static NorneVio.Module.DatabaseUpdate.Updater;

namespace NorneVio.Module.Controllers.Memsource.NP {
    public class NPMemsourceProjectListController : ViewController<ListView> {
        /// <summary>
        /// Page index for GetProjects; it starts at 0 and PagePrev_Execute keeps it from going
        /// below 0.
        /// </summary>
        private int pageNumber;

        /// <summary>
        /// Starts empty so the handler has a list to return if the view asks for objects before the
        /// first load.
        /// </summary>
        private List<MemsourceProject> list;

        private SimpleAction pagePrev;

        private SimpleAction pageNext;

        public NPMemsourceProjectListController() {
            InitializeComponent();
            TargetObjectType = typeof(MemsourceProject);

            list = new List<MemsourceProject>();
            pagePrev = new SimpleAction(this, "NPMemsourceProjectListControllerPagePrev", DevExpress.Persistent.Base.PredefinedCategory.Edit);
            pagePrev.Caption = "Previous page";
            pagePrev.Execute += PagePrev_Execute;

            pageNext = new SimpleAction(this, "NPMemsourceProjectListControllerPageNext", DevExpress.Persistent.Base.PredefinedCategory.Edit);
            pageNext.Caption = "Next page";
            pageNext.Execute += PageNext_Execute;
        }

        /// <summary>
        /// No upper bound is checked here, so each press raises the index and the fetch decides
        /// what a page past the end holds.
        /// </summary>
        private void PageNext_Execute(object sender, SimpleActionExecuteEventArgs e) {
            pageNumber++;
            LoadData();
        }

        private void PagePrev_Execute(object sender, SimpleActionExecuteEventArgs e) {
            pageNumber--;
            // Going back from page 0 gives -1, which is reset to 0 without a reload, so the list
            // stays as it is.
            if (pageNumber < 0) { pageNumber = 0; return; }
            LoadData();
        }

        protected override void OnActivated() {
            base.OnActivated();

            if (ObjectSpace is NonPersistentObjectSpace) {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPMemsourceProjectListController_ObjectsGetting;
            }
        }

        private void LoadData() {
            // Replacing the field rather than editing the list means the handler always hands out
            // exactly the last fetched page.
            list = HelpersMemsource.GetProjects(ObjectSpace, pageNumber, null);
            ObjectSpace.Refresh();
        }

        private void NPMemsourceProjectListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e) {
            if (e.ObjectType == typeof(MemsourceProject)) {
                e.Objects = list;
            }
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            // The first page is fetched only here, after the view's controls are created, not on
            // activation.
            LoadData();
        }

        protected override void OnDeactivated() {
            if (ObjectSpace is NonPersistentObjectSpace) {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPMemsourceProjectListController_ObjectsGetting;
            }
            base.OnDeactivated();
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
