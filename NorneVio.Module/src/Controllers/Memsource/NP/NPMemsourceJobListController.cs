/*
 * Shows jobs from HelpersMemsource.GetJobs one page at a time in a non-persistent list. The
 * constructor adds Previous and Next actions, and OnActivated hooks the object space's
 * ObjectsGetting event. OnViewControlsCreated does the first load. Each load swaps the cached list
 * and refreshes the object space, and the refresh pulls that list back into the view through the
 * handler. The page number is the only state the two actions change, and every fetch also gets the
 * view's Tag as a string.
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
    public class NPMemsourceJobListController : ViewController {
        private int pageNumber;

        private List<MemsourceJob> list;

        private SimpleAction pagePrev;

        private SimpleAction pageNext;

        public NPMemsourceJobListController() {
            InitializeComponent();
            TargetObjectType = typeof(MemsourceJob);

            list = new List<MemsourceJob>();
            pagePrev = new SimpleAction(this, "NPMemsourceJobListControllerPagePrev", DevExpress.Persistent.Base.PredefinedCategory.Edit);
            pagePrev.Caption = "Previous page";
            pagePrev.Execute += PagePrev_Execute;

            pageNext = new SimpleAction(this, "NPMemsourceJobListControllerPageNext", DevExpress.Persistent.Base.PredefinedCategory.Edit);
            pageNext.Caption = "Next page";
            pageNext.Execute += PageNext_Execute;
        }

        private void PageNext_Execute(object sender, SimpleActionExecuteEventArgs e) {
            pageNumber++;
            LoadData();
        }

        private void PagePrev_Execute(object sender, SimpleActionExecuteEventArgs e) {
            pageNumber--;
            // On the first page the decrement gives -1, so the number is put back to 0 and nothing
            // is reloaded: Previous at page 0 does nothing, while from page 2 it moves to page 1
            // and reloads.
            if (pageNumber < 0) { pageNumber = 0; return; }
            LoadData();
        }

        protected override void OnActivated() {
            base.OnActivated();

            if (ObjectSpace is NonPersistentObjectSpace) {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPMemsourceJobListController_ObjectsGetting;
            }
        }

        private void LoadData() {
            // View.Tag is read on every load, so it must already be set when the view's controls
            // are created.
            list = HelpersMemsource.GetJobs(ObjectSpace, pageNumber, View.Tag.ToString());
            // Refresh makes the non-persistent object space ask for its objects again, which
            // raises ObjectsGetting; without it the view keeps showing the previous page.
            ObjectSpace.Refresh();
        }

        private void NPMemsourceJobListController_ObjectsGetting(object sender, ObjectsGettingEventArgs e) {
            if (e.ObjectType == typeof(MemsourceJob)) {
                e.Objects = list;
            }
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            LoadData();
        }

        protected override void OnDeactivated() {
            // Unsubscribing before base deactivation stops the object space from calling this
            // controller once it is no longer active.
            if (ObjectSpace is NonPersistentObjectSpace) {
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPMemsourceJobListController_ObjectsGetting;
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
