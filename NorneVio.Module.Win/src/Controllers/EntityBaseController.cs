/*
 * Hooks the save cycle of top-level detail views that show EntityBase objects. Before a commit, it
 * saves modified detail windows showing linked records and reloads the related customer,
 * contractor or project. It then runs the entity's DoTransactions and cancels the save if that
 * throws. After the commit, it refreshes linked detail windows and flags list and dashboard tabs.
 * For translation jobs whose customer was switched, it also refills the main window's gallery and
 * feedback action. The handlers are attached in OnActivated and detached in OnDeactivated, and the
 * ObjectChanged handler only while a TranslationJob is shown.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win;
using DevExpress.Xpo;
using DevExpress.XtraSplashScreen;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Module.Controllers;
using NorneVio.Module.Controllers.MainWindow;
using DevExpress.ExpressApp.Model;
namespace NorneVio.Module.Win.Controllers
{
    /// <summary>
    /// Works only on detail views, and through the constructor only on root views of EntityBase
    /// objects, so nested detail views inside other views get no commit hooks.
    /// </summary>
    public class EntityBaseController : ViewController<DetailView>
    {
        /// <summary>
        /// Set by ObjectSpace_ObjectChanged when a customer is swapped for a different one, and
        /// read after commit to decide whether the main window gallery must be refilled.
        /// </summary>
        bool needFillGallery = false;
        /// <summary>
        /// Component container created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private IContainer components;
        public EntityBaseController()
        {
            InitializeComponent();
            TargetObjectType = typeof(EntityBase);
            // Root nesting keeps the controller off embedded detail views, so each save triggers
            // the transaction logic once for the top-level object.
            this.TargetViewNesting = Nesting.Root;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            this.ObjectSpace.Committed += new EventHandler(ObjectSpace_Committed);
            this.ObjectSpace.Committing += new EventHandler<CancelEventArgs>(ObjectSpace_Committing);
            // The ObjectChanged subscription depends on the object shown at activation, so only
            // views opened on a TranslationJob track customer changes.
            if (View.CurrentObject is TranslationJob)
            {
                this.ObjectSpace.ObjectChanged += new EventHandler<ObjectChangedEventArgs>(ObjectSpace_ObjectChanged);
            }
        }

        /// <summary>
        /// Runs before the object space writes to the database; setting e.Cancel aborts the whole
        /// save. Order matters: linked windows are committed first, then related objects are
        /// reloaded so DoTransactions reads their stored state.
        /// </summary>
        private void ObjectSpace_Committing(object sender, CancelEventArgs e)
        {
            // Saving linked windows must never block this save, so any failure there, including an
            // unexpected show-view strategy type, is swallowed.
            try { this.SaveTabsConditionally(); }
            catch { }
            // With no view or object there is nothing to validate or post, so the commit is
            // refused rather than allowed through.
            if (View == null || View.CurrentObject == null)
            {
                e.Cancel = true;
                return;
            }
            EntityBase entity = View.CurrentObject as EntityBase;
            // Objects that are not EntityBase, already disposed or marked deleted are committed
            // normally with no reloads and no transactions.
            if (entity == null)
            {
                return;
            }
            if (entity.IsDisposed)
            {
                return;
            }
            if (entity.IsDeleted)
            {
                return;
            }

            #region Reload objects

            // Each type reloads only the records its transactions depend on: jobs reload both
            // customer and big project, while invoices, quotes and projects reload the customer.
            // Assignments reload the contractor. ReloadObject rereads the record from the
            // database, picking up what SaveTabsConditionally just committed in the other windows.
            if (entity is TranslationJob)
            {
                TranslationJob targetEntity = (TranslationJob)entity;
                if (targetEntity.Customer != null)
                {
                    ObjectSpace.ReloadObject(targetEntity.Customer);
                }
                if (targetEntity.TranslationProjectBig != null)
                {
                    ObjectSpace.ReloadObject(targetEntity.TranslationProjectBig);
                }
            }
            else if (entity is Invoice)
            {
                Invoice targetEntity = (Invoice)entity;
                if (targetEntity.Customer != null)
                {
                    ObjectSpace.ReloadObject(targetEntity.Customer);
                }
            }
            else if (entity is Quote)
            {
                Quote targetEntity = (Quote)entity;
                if (targetEntity.Customer != null)
                {
                    ObjectSpace.ReloadObject(targetEntity.Customer);
                }
            }
            else if (entity is TranslationProject)
            {
                TranslationProject targetEntity = (TranslationProject)entity;
                if (targetEntity.Customer != null)
                {
                    ObjectSpace.ReloadObject(targetEntity.Customer);
                }
            }
            else if (entity is TranslationAssignment)
            {
                TranslationAssignment targetEntity = (TranslationAssignment)entity;
                if (targetEntity.Contractor != null)
                {
                    ObjectSpace.ReloadObject(targetEntity.Contractor);
                }
            }


            #endregion Reload objects

            // The wait form is only cosmetic, so a failure to show it, for example when one is
            // already open, is ignored and the save continues.
            try
            {
                SplashScreenManager.ShowDefaultWaitForm("Creating transactions...", null);
            }
            catch { }

            // The wait form is closed on both the success and the failure path, so it never stays
            // on screen after the commit attempt.
            try
            {
                entity.DoTransactions();
                SplashScreenManager.CloseDefaultWaitForm();
            }
            catch (Exception ex)
            {
                // Closing can itself throw if the form never appeared; that is swallowed so the
                // error message below is still shown.
                try
                {
                    SplashScreenManager.CloseDefaultWaitForm();
                }
                catch { }

                NorneVio.Module.Helpers.Helpers.ShowMessage(Application, "Can't create transactions. Possible reason:" + System.Environment.NewLine + ex.Message);
                // Cancelling here discards the whole commit, so the entity is never saved without
                // its transactions.
                e.Cancel = true;
            }

        }

        /// <summary>
        /// Fires for any object in the object space whose Customer property changes, not only the
        /// shown job. Setting a customer for the first time or clearing it never raises the flag,
        /// because either side being null returns early. For example, switching from customer A to
        /// customer B sets needFillGallery.
        /// </summary>
        void ObjectSpace_ObjectChanged(object sender, ObjectChangedEventArgs e)
        {
            if (e.PropertyName == "Customer")
            {
                if (e.OldValue == null || e.NewValue == null)
                {
                    return;
                }
                else if (e.NewValue != e.OldValue)
                {
                    needFillGallery = true;
                }
            }
        }
        /// <summary>
        /// Runs after the data is stored. The gallery and feedback action are refilled only for job
        /// views, only while a main window exists, and only when a customer swap was recorded.
        /// </summary>
        void ObjectSpace_Committed(object sender, EventArgs e)
        {
            if(View.CurrentObject is TranslationJob && Application.MainWindow != null)
            {
                NorneVio.Module.Controllers.MainWindow.MainWindowController mwController = Application.MainWindow.GetController<NorneVio.Module.Controllers.MainWindow.MainWindowController>();
                if (mwController != null && needFillGallery)
                {
                    mwController.FillFeedbackAction();
                    mwController.FillGallery();
                    needFillGallery = false;
                }
            }

            //// Steps to make other views consistent with modified/new data
            try { this.RefreshViewsAfterSave(); }
            catch { }

            
        }
        /// <summary>
        /// Commits pending edits in other open windows that show records linked to the object being
        /// saved, so that the records reloaded in ObjectSpace_Committing already hold those edits.
        /// Records are matched by Id: for a job, its customer and its big project; for an
        /// assignment, its contractor and its job. Each window is committed only if its object
        /// space is modified, and a failed commit there is ignored.
        /// </summary>
        void SaveTabsConditionally()
        {
            // Skipped when the frame is not a WinWindow or is closing, so a window being closed
            // does not start commits in other windows.
            if (!(Frame is WinWindow))
            {
                return;
            }
            if (((WinWindow)Frame).IsClosing)
            {
                return;
            }
            // ToArray copies the window list first, so committing in one window cannot change the
            // collection while it is being enumerated.
            foreach (WinWindow window in ((WinShowViewStrategyBase)Application.ShowViewStrategy).Windows.ToArray())
            {
                if (window?.View != null)
                {
                    // The branches form an else-if chain keyed on the pair of this view's type and
                    // the other window's type, so each window falls into at most one branch.
                    if (View.CurrentObject is TranslationJob && window.View is DetailView 
                        && window.View.CurrentObject is Customer)
                    {
                        Customer customer = (Customer)window.View.CurrentObject;
                        TranslationJob job = (TranslationJob)View.CurrentObject;
                        if (job.Customer != null && customer != null && job.Customer.Id == customer.Id)
                        {
                            try
                            {
                                if(window.View.ObjectSpace.IsModified)
                                {
                                    window.View.ObjectSpace.CommitChanges();
                                }
                                
                            }
                            catch { }
                        }
                    }
                    else if (View.CurrentObject is TranslationJob && window.View is DetailView 
                        && window.View.CurrentObject is TranslationProject)
                    {
                        TranslationProject translationProject = (TranslationProject)window.View.CurrentObject;
                        TranslationJob job = (TranslationJob)View.CurrentObject;
                        if (job.TranslationProjectBig != null && translationProject != null && job.TranslationProjectBig.Id == translationProject.Id)
                        {
                            try
                            {
                                if (window.View.ObjectSpace.IsModified)
                                {
                                    window.View.ObjectSpace.CommitChanges();
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                    else if (View.CurrentObject is TranslationAssignment && window.View is DetailView 
                        && window.View.CurrentObject is Contractor)
                    {
                        Contractor contractor = (Contractor)window.View.CurrentObject;
                        TranslationAssignment ta = (TranslationAssignment)View.CurrentObject;
                        if(contractor != null)
                        {
                            if (ta?.Contractor != null && contractor.Id == ta.Contractor.Id)
                            {
                                try
                                {
                                    if (window.View.ObjectSpace.IsModified)
                                    {
                                        window.View.ObjectSpace.CommitChanges();
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                    else if (View.CurrentObject is TranslationAssignment && window.View is DetailView 
                        && window.View.CurrentObject is TranslationJob)
                    {
                        TranslationJob job = (TranslationJob)window.View.CurrentObject;
                        TranslationAssignment ta = (TranslationAssignment)View.CurrentObject;
                        if (job != null)
                        {
                            if (ta?.TranslationJob != null && ta.TranslationJob.Id == job.Id)
                            {
                                try
                                {
                                    if (window.View.ObjectSpace.IsModified)
                                    {
                                        window.View.ObjectSpace.CommitChanges();
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors SaveTabsConditionally after the commit, using the same pairs plus
        /// invoice-to-job. Matching detail windows get View.Refresh(true) followed by the window's
        /// RefreshAction, so they show the newly saved data. Every list or dashboard window is
        /// flagged instead of being reloaded here.
        /// </summary>
        void RefreshViewsAfterSave()
        {
            if (!(Frame is WinWindow))
            {
                return;
            }
            if (((WinWindow)Frame).IsClosing)
            {
                return;
            }
            foreach (WinWindow window in ((WinShowViewStrategyBase)Application.ShowViewStrategy).Windows.ToArray())
            {
                if(window?.View != null)
                {
                    if (View.CurrentObject is TranslationJob && window.View is DetailView 
                        && window.View.CurrentObject is Customer)
                    {
                        Customer customer = (Customer)window.View.CurrentObject;
                        TranslationJob job = (TranslationJob)View.CurrentObject;
                        if (job.Customer != null && customer != null && job.Customer.Id == customer.Id)
                        {
                            try
                            {
                                window.View.Refresh(true);
                                var refreshController = window.GetController<RefreshController>();
                                if (refreshController != null)
                                {
                                    refreshController.RefreshAction.DoExecute();
                                }
                            }
                            catch { }
                        }
                    }
                    else if (View.CurrentObject is TranslationJob && window.View is DetailView 
                        && window.View.CurrentObject is TranslationProject)
                    {
                        TranslationProject translationProject = (TranslationProject)window.View.CurrentObject;
                        TranslationJob job = (TranslationJob)View.CurrentObject;
                        if (job.TranslationProjectBig != null && translationProject != null && job.TranslationProjectBig.Id == translationProject.Id)
                        {
                            try
                            {
                                window.View.Refresh(true);
                                var refreshController = window.GetController<RefreshController>();
                                if (refreshController != null)
                                {
                                    refreshController.RefreshAction.DoExecute();
                                }
                            }
                            catch { }
                        }
                    }
                    else if (View.CurrentObject is TranslationAssignment && window.View is DetailView 
                        && window.View.CurrentObject is Contractor)
                    {
                        Contractor contractor = (Contractor)window.View.CurrentObject;
                        TranslationAssignment ta = (TranslationAssignment)View.CurrentObject;
                        if(contractor != null)
                        {
                            if (ta?.Contractor != null && contractor.Id == ta.Contractor.Id)
                            {
                                try
                                {
                                    window.View.Refresh(true);
                                    var refreshController = window.GetController<RefreshController>();
                                    if (refreshController != null)
                                    {
                                        refreshController.RefreshAction.DoExecute();
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                    else if (View.CurrentObject is TranslationAssignment && window.View is DetailView 
                        && window.View.CurrentObject is TranslationJob)
                    {
                        TranslationJob job = (TranslationJob)window.View.CurrentObject;
                        TranslationAssignment ta = (TranslationAssignment)View.CurrentObject;
                        if (job != null)
                        {
                            if (ta?.TranslationJob != null && ta.TranslationJob.Id == job.Id)
                            {
                                try
                                {
                                    window.View.Refresh(true);
                                    var refreshController = window.GetController<RefreshController>();
                                    if (refreshController != null)
                                    {
                                        refreshController.RefreshAction.DoExecute();
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                    else if (View.CurrentObject is Invoice && window.View is DetailView 
                        && window.View.CurrentObject is TranslationJob)
                    {
                        TranslationJob job = (TranslationJob)window.View.CurrentObject;
                        InvoiceDetail detail = ((Invoice)View.CurrentObject).InvoiceDetailCollection.Where(x => x.TranslationJob != null)
                            .Where(x => x.TranslationJob.Id == job.Id).FirstOrDefault();
                        if (job != null && detail != null)
                        {
                            try
                            {
                                window.View.Refresh(true);
                                var refreshController = window.GetController<RefreshController>();
                                if (refreshController != null)
                                {
                                    refreshController.RefreshAction.DoExecute();
                                }
                            }
                            catch { }
                        }
                    }

                    // This check runs for every window, outside the else-if chain. Setting
                    // NeedRefresh only raises a flag on that window's TabsRefreshController; no
                    // data is reloaded at this point.
                    if (window.View is ListView || window.View is DashboardView || window.View.Id == "DashboardViewer_DetailView")
                    {
                        var tabsRefreshController = window.GetController<TabsRefreshController>();
                        if (tabsRefreshController != null)
                        {
                            tabsRefreshController.NeedRefresh = true;
                        }
                    }

                }

            }
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        /// <summary>
        /// Detaches the handlers attached in OnActivated so that a deactivated controller no longer
        /// reacts to saves of this object space.
        /// </summary>
        protected override void OnDeactivated()
        {
            this.ObjectSpace.Committed -= new EventHandler(ObjectSpace_Committed);
            this.ObjectSpace.Committing -= new EventHandler<CancelEventArgs>(ObjectSpace_Committing);
            // The ObjectChanged handler is removed unconditionally, because the current object may
            // have changed since activation; removing a handler that was never attached is harmless.
            this.ObjectSpace.ObjectChanged -= new EventHandler<ObjectChangedEventArgs>(ObjectSpace_ObjectChanged);

            base.OnDeactivated();
        }
        /// <summary>
        /// Disposes the component container before the base controller cleanup.
        /// </summary>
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
