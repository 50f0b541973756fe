/*
 * Reloads a list view, dashboard view or the dashboard viewer detail view when its tab is
 * activated again, but only after other code has set NeedRefresh. OnActivated subscribes every
 * view except detail views other than the dashboard viewer one. Each later activation shows a wait
 * form, reloads data in the way that suits the view kind, clears the flag and closes the wait
 * form.
 */
using System;
using System.ComponentModel;
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Dashboards.Win;
using DevExpress.XtraGrid.Views.Grid;

namespace NorneVio.Module.Win.Controllers
{
    public class TabsRefreshController : ViewController
    {
        private bool active;
        private IContainer components;
        /// <summary>
        /// Set from outside this class; View_Activated acts only while it is true and clears it
        /// after reloading, so each request causes one reload.
        /// </summary>
        public bool NeedRefresh { get; set; }
        public TabsRefreshController()
        {
            InitializeComponent();
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // Ordinary detail views are skipped; only the dashboard viewer detail view and
            // non-detail views are watched.
            if (View is DetailView && View.Id != "DashboardViewer_DetailView")
                return;
            active = true;
            View.Activated += View_Activated;
        }
        void View_Activated(object sender, EventArgs e)
        {
            // Views in nested frames are skipped; for dashboards their reload is driven from the
            // host view in the branch below.
            if (Frame is NestedFrame)
                return;
            if (((DevExpress.ExpressApp.Win.WinWindow)Frame).IsClosing)
                return;
            if (!NeedRefresh)
                return;
            try
            {
                DevExpress.XtraSplashScreen.SplashScreenManager.ShowDefaultWaitForm("Refreshing tab...", null);
            }
            catch (Exception)
            {
                // If the wait form cannot be shown, the refresh is abandoned with NeedRefresh
                // still true, so the next activation tries again.
                return;
            }
            try
            {
            if (View is ListView)
            {
                View.RefreshDataSource();
            }
            else if (View is DashboardView)
            {
                try
                {
                    // The view and its object space are refreshed first; then each dashboard
                    // item's own frame runs its Refresh action, so the nested views reload their
                    // data too.
                    View.Refresh(true);
                    View.ObjectSpace.Refresh();
                    DashboardView dv = ((DashboardView)View);
                    foreach (ViewItem vi in dv.Items)
                    {
                        if (vi is DashboardViewItem)
                        {
                            DashboardViewItem dbvi = (DashboardViewItem)vi;
                            if(dbvi.Frame!=null)
                            {
                                var controller = dbvi.Frame.GetController<RefreshController>();
                                if (controller != null) controller.RefreshAction.DoExecute();
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    //if it fails it is ok, viewer is already updated
                }
            }
            else if (View is DetailView)
            {
                // Given the filter in OnActivated, only the dashboard viewer detail view reaches
                // this branch; each viewer item reloads its dashboard data.
                var dbViewItems = ((DetailView)View).GetItems<DevExpress.ExpressApp.Dashboards.Win.WinDashboardViewerViewItem>();
                foreach (DevExpress.ExpressApp.Dashboards.Win.WinDashboardViewerViewItem viewItem in dbViewItems)
                { 
                    viewItem.Viewer.ReloadData();
                }
            }
            // Cleared for every view kind, even when the dashboard branch failed inside its catch,
            // so a failed reload is not retried.
            NeedRefresh = false;
            }
            finally
            {
            try
            {
                DevExpress.XtraSplashScreen.SplashScreenManager.CloseDefaultWaitForm();
            }
            catch
            {

            }
            }
            
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            View.Activated -= View_Activated;
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
