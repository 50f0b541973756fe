/*
 * Hosts a planner control on a dashboard and gives it toolbar actions to open the selected
 * translation job, reload the planner, list exception days and re-spread the job's workload. The
 * control is found once the view's controls exist. It is reloaded whenever the view is activated,
 * a job detail view closes or the refresh action runs. Every allocation action calls TryMove with
 * a mode number. TryMove builds excluded and target date lists, asks
 * HelpersWorkLoadPlanner.PrepareAllocation for new schedule rows, then saves and commits them
 * through the planner's object space. The period action stores its popup dates in fields just
 * before calling TryMove(9).
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.Helpers;
using NorneVio.Module.Win.Controls;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.Core;
using DevExpress.ExpressApp.Xpo;
using DevExpress.XtraSplashScreen;

namespace NorneVio.Module.Win.Controllers.Other
{
    public class WorkloadPlannerController : ViewController
    {
        /// <summary>
        /// Null until OnViewControlsCreated finds the dashboard item with id WorkloadPlanner; the
        /// handlers return early while it is null.
        /// </summary>
        WorkloadPlanner control;

        /// <summary>
        /// Set only by allocateSpecified_Execute right before TryMove(9) reads them; other modes
        /// ignore these fields.
        /// </summary>
        DateTime moveDateStart;
        DateTime moveDateEnd;

        IContainer components;
        SimpleAction openSelectedJobAction;
        SimpleAction refreshDataAction;
        SimpleAction allocateEarliestNoWeekend;
        SimpleAction allocateEarliestNoSunday;
        SimpleAction allocateEarliestInclWeekends;
        SimpleAction allocateLatestInclWeekends;
        SimpleAction allocateLatestNoSunday;
        SimpleAction allocateLatestNoWeekend;
        SimpleAction allocateEvenly;
        SimpleAction allocateRemoveFromDay;
        PopupWindowShowAction allocateSpecified;
        SimpleAction WorkloadPlannerManageExceptions;

        public WorkloadPlannerController()
        {
            InitializeComponent();
            TargetViewId = "WorkloadPlanner";
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // OnDeactivated removes this handler, so repeated activation does not stack
            // subscriptions.
            View.Activated += View_Activated;
        }

        void View_Activated(object sender, EventArgs e)
        {
            if (control != null)
                control.Reload();
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // The view is cast to DashboardView, so this controller assumes its target view is a
            // dashboard.
            ControlViewItem wp = ((DashboardView)View).GetItems<ControlViewItem>().FirstOrDefault(x => x.Id == "WorkloadPlanner");
            if (wp != null)
            {
                control = (WorkloadPlanner)wp.Control;
            }
        }

        protected override void OnDeactivated()
        {
            View.Activated -= View_Activated;
            base.OnDeactivated();
        }

        private void openSelectedJobAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (control == null || control.SelectedJob == null)
            {
                return;
            }
            // A new object space keeps the detail view's edits apart from the planner's space,
            // which is why closing the view triggers a reload.
            IObjectSpace objectSpace = Application.CreateObjectSpace();

            // The job is fetched again by key in the new space; if it no longer exists, nothing
            // opens.
            TranslationJob bo = objectSpace.GetObjectByKey<TranslationJob>(control.SelectedJob.Id);
            if (bo == null)
            {
                objectSpace.Dispose();
                return;
            }
            ShowViewParameters showViewParameters = e.ShowViewParameters;
            DevExpress.ExpressApp.DetailView dv = Application.CreateDetailView(objectSpace, bo);
            dv.Closed += new EventHandler(View_Closed);
            showViewParameters.CreatedView = dv;
        }

        void View_Closed(object sender, EventArgs e)
        {
            if (control == null)
                return;

            control.Reload();
        }

        private void refreshDataAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (control == null)
                return;

            control.Reload();
        }

        private void allocateSpecified_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            if (control?.SelectedJob == null)
                return;

            // This is the TimePeriod created in allocateSpecified_CustomizePopupWindowParams and
            // edited in the popup.
            TimePeriod bo = (TimePeriod)e.PopupWindowView.CurrentObject;
            if (bo == null)
                return;

            moveDateStart = bo.DateStart;
            moveDateEnd = bo.DateEnd;

            TryMove(9);
        }

        private void allocateSpecified_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(TimePeriod));

            // The popup defaults to the job's Date and Term, or to today when there is no job or
            // no Term.
            var bo = objectSpace.CreateObject<TimePeriod>();
            bo.DateStart = control.SelectedJob?.Date ?? DateTime.Today;
            bo.DateEnd = control.SelectedJob?.Term ?? DateTime.Today;
            e.View = Application.CreateDetailView(objectSpace, bo);
        }

        /// <summary>
        /// Modes 8 and 9 only build date lists and then become the user's
        /// ProductivityAllocationMethod. Mode 7 may add weekend exclusions. The method returns
        /// silently when there is no control, no selected job or no Term.
        /// </summary>
        public virtual void TryMove(int mode) //1-first no-weekend,2-first no-sunday,3-first all,4-last no-weekend,5-last no-sunday,6-last all,7-evenly,8-remove from day, 9- allocate specific days
        {
            if (control == null || control.SelectedJob?.Term == null) return;

            TranslationJob job = control.SelectedJob;
            // Each return below this line closes the wait form.
            SplashScreenManager.ShowDefaultWaitForm(null, null);

            List<DateTime> dates = new List<DateTime>();
            List<DateTime> exDates = new List<DateTime>();
            if (mode == 8)
            {
                // The day currently selected in the planner is passed as an excluded date.
                exDates.Add(control.SelectedDate);
                mode = (int)SessionParametersUser.ProductivityAllocationMethod;
            }
            if (mode == 9)
            {
                // Both ends of the period are included. For example, a start of the 3rd at 10:00
                // and an end on the 5th give 5th 23:59:59 minus 3rd 00:00, which is about 2.99998
                // days. The loop then runs for i = 0, 1 and 2, adding the 3rd, 4th and 5th. If the
                // end is before the start, the list stays empty.
                for (int i = 0; i < (moveDateEnd.Date.AddDays(1).AddSeconds(-1) - moveDateStart.Date).TotalDays; i++)
                    dates.Add(moveDateStart.Date.AddDays(i));

                mode = (int)SessionParametersUser.ProductivityAllocationMethod;
            }
            // This branch also runs if the user's method from mode 8 or 9 casts to 7.
            if (mode == 7)
            {
                // Answering No excludes every Saturday and Sunday from job Date to Term,
                // inclusive. Answering Yes excludes none.
                if (job.Term != null && Messaging.DefaultMessaging.Show(CaptionHelper.GetLocalizedText("Captions\\workload", "messageIncludeWeekends"), CaptionHelper.GetLocalizedText("Captions\\messages", "confirmation"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {

                    for (int i = 0; i < (job.Term.Value.Date.AddDays(1).AddSeconds(-1) - job.Date.Date).TotalDays; i++)
                    {

                        DateTime dt = job.Date.AddDays(i).Date;
                        if (dt.DayOfWeek == DayOfWeek.Sunday || dt.DayOfWeek == DayOfWeek.Saturday)
                            exDates.Add(dt);

                    }

                }
            }

            // The planner's own session is passed in, so the new rows belong to the unit of work
            // committed below. A null or empty result saves nothing.
            List<TranslationJobSchedule> schedules = HelpersWorkLoadPlanner.PrepareAllocation(((XPObjectSpace)control.ObjectSpace).Session, job, mode, job.Id, exDates, dates);

            if (job == null || schedules == null || !schedules.Any())
            {
                SplashScreenManager.CloseDefaultWaitForm();
                return;
            }
            job.TranslationJobScheduleCollection.AddRange(schedules);

            try
            {
                // An exception here discards the pending changes, reloads the planner, closes the
                // wait form and shows the error message.
                control.EraseLabels();
                job.Save();
                control.ObjectSpace.CommitChanges();
            }
            catch (Exception ex)
            {
                control.ObjectSpace.Rollback();
                control.Reload();
                SplashScreenManager.CloseDefaultWaitForm();
                Messaging.DefaultMessaging.Show(ex.Message, CaptionHelper.GetLocalizedText("Texts", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Reloading after the commit lets the planner show the saved schedule.
            control.Reload();
            SplashScreenManager.CloseDefaultWaitForm();
        }

        /// <summary>
        /// Each allocation handler only passes its mode number, as listed on TryMove.
        /// </summary>
        private void allocateEarliestNoWeekend_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            TryMove(1);
        }

        private void allocateEarliestNoSunday_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            TryMove(2);
        }

        private void allocateEarliestInclWeekends_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            TryMove(3);
        }

        private void allocateEvenly_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            TryMove(7);
        }

        private void allocateRemoveFromDay_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            TryMove(8);
        }

        private void allocateLatestInclWeekends_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            TryMove(6);
        }

        private void allocateLatestNoSunday_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            TryMove(5);
        }

        private void allocateLatestNoWeekend_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            TryMove(4);
        }

        private void WorkloadPlannerManageExceptions_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Opens the PlannerException list as a root view.
            e.ShowViewParameters.CreatedView = Application.CreateListView(typeof(PlannerException), true);
        }

        protected override void Dispose(bool disposing)
        {
            // components owns every action created in InitializeComponent.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the actions, sets their captions, ids and images, and hooks their handlers. For
        /// allocateSpecified, CustomizePopupWindowParams builds the popup and Execute runs when it
        /// is accepted.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            openSelectedJobAction = new SimpleAction(components);
            refreshDataAction = new SimpleAction(components);
            allocateEarliestNoWeekend = new SimpleAction(components);
            allocateEarliestNoSunday = new SimpleAction(components);
            allocateEarliestInclWeekends = new SimpleAction(components);
            allocateLatestInclWeekends = new SimpleAction(components);
            allocateLatestNoSunday = new SimpleAction(components);
            allocateLatestNoWeekend = new SimpleAction(components);
            allocateEvenly = new SimpleAction(components);
            allocateRemoveFromDay = new SimpleAction(components);
            allocateSpecified = new PopupWindowShowAction(components);
            WorkloadPlannerManageExceptions = new SimpleAction(components);

            openSelectedJobAction.Caption = "Open selected job";
            openSelectedJobAction.Category = "Edit";
            openSelectedJobAction.ConfirmationMessage = null;
            openSelectedJobAction.Id = "WorkloadPlannerOpenSelectedJob";
            openSelectedJobAction.ToolTip = null;
            openSelectedJobAction.Execute += new SimpleActionExecuteEventHandler(openSelectedJobAction_Execute);

            refreshDataAction.Caption = "Refresh data";
            refreshDataAction.Category = "Edit";
            refreshDataAction.ConfirmationMessage = null;
            refreshDataAction.Id = "WorkloadPlannerRefreshData";
            refreshDataAction.ImageName = "refresh";
            refreshDataAction.PaintStyle = ActionItemPaintStyle.Image;
            refreshDataAction.ToolTip = null;
            refreshDataAction.Execute += new SimpleActionExecuteEventHandler(refreshDataAction_Execute);

            allocateEarliestNoWeekend.Caption = "Try move to earliest delivery (no weekends)";
            allocateEarliestNoWeekend.Category = "Edit";
            allocateEarliestNoWeekend.ConfirmationMessage = null;
            allocateEarliestNoWeekend.Id = "WorkloadPlannerAllocateEarliestNoWeekend";
            allocateEarliestNoWeekend.ImageName = "other.allocate_firstnoweekend";
            allocateEarliestNoWeekend.PaintStyle = ActionItemPaintStyle.Image;
            allocateEarliestNoWeekend.ToolTip = null;
            allocateEarliestNoWeekend.Execute += new SimpleActionExecuteEventHandler(allocateEarliestNoWeekend_Execute);

            allocateEarliestNoSunday.Caption = "Try move to earliest delivery (no Sunday)";
            allocateEarliestNoSunday.Category = "Edit";
            allocateEarliestNoSunday.ConfirmationMessage = null;
            allocateEarliestNoSunday.Id = "WorkloadPlannerAllocateEarliestNoSunday";
            allocateEarliestNoSunday.ImageName = "other.allocate_firstnosunday";
            allocateEarliestNoSunday.PaintStyle = ActionItemPaintStyle.Image;
            allocateEarliestNoSunday.ToolTip = null;
            allocateEarliestNoSunday.Execute += new SimpleActionExecuteEventHandler(allocateEarliestNoSunday_Execute);

            allocateEarliestInclWeekends.Caption = "Try move to earliest delivery (including weekends)";
            allocateEarliestInclWeekends.Category = "Edit";
            allocateEarliestInclWeekends.ConfirmationMessage = null;
            allocateEarliestInclWeekends.Id = "WorkloadPlannerAllocateEarliestInclWeekends";
            allocateEarliestInclWeekends.ImageName = "other.allocate_firstall";
            allocateEarliestInclWeekends.PaintStyle = ActionItemPaintStyle.Image;
            allocateEarliestInclWeekends.ToolTip = null;
            allocateEarliestInclWeekends.Execute += new SimpleActionExecuteEventHandler(allocateEarliestInclWeekends_Execute);

            allocateLatestInclWeekends.Caption = "Try move to latest delivery (incl. weekends)";
            allocateLatestInclWeekends.Category = "Edit";
            allocateLatestInclWeekends.ConfirmationMessage = null;
            allocateLatestInclWeekends.Id = "WorkloadPlannerAllocateLatestInclWeekends";
            allocateLatestInclWeekends.ImageName = "other.allocate_lastall";
            allocateLatestInclWeekends.PaintStyle = ActionItemPaintStyle.Image;
            allocateLatestInclWeekends.ToolTip = null;
            allocateLatestInclWeekends.Execute += new SimpleActionExecuteEventHandler(allocateLatestInclWeekends_Execute);

            allocateLatestNoSunday.Caption = "Try move to latest delivery (no Sunday)";
            allocateLatestNoSunday.Category = "Edit";
            allocateLatestNoSunday.ConfirmationMessage = null;
            allocateLatestNoSunday.Id = "WorkloadPlannerAllocateLatestNoSunday";
            allocateLatestNoSunday.ImageName = "other.allocate_lastnosunday";
            allocateLatestNoSunday.PaintStyle = ActionItemPaintStyle.Image;
            allocateLatestNoSunday.ToolTip = null;
            allocateLatestNoSunday.Execute += new SimpleActionExecuteEventHandler(allocateLatestNoSunday_Execute);

            allocateLatestNoWeekend.Caption = "Try move to latest delivery (no weekends)";
            allocateLatestNoWeekend.Category = "Edit";
            allocateLatestNoWeekend.ConfirmationMessage = null;
            allocateLatestNoWeekend.Id = "WorkloadPlannerAllocateLatestNoWeekend";
            allocateLatestNoWeekend.ImageName = "other.allocate_lastnoweekend";
            allocateLatestNoWeekend.PaintStyle = ActionItemPaintStyle.Image;
            allocateLatestNoWeekend.ToolTip = null;
            allocateLatestNoWeekend.Execute += new SimpleActionExecuteEventHandler(allocateLatestNoWeekend_Execute);

            allocateEvenly.Caption = "Allocate evenly";
            allocateEvenly.Category = "Edit";
            allocateEvenly.ConfirmationMessage = null;
            allocateEvenly.Id = "WorkloadPlannerAllocateEvenly";
            allocateEvenly.ImageName = "BO_Category";
            allocateEvenly.PaintStyle = ActionItemPaintStyle.Image;
            allocateEvenly.ToolTip = null;
            allocateEvenly.Execute += new SimpleActionExecuteEventHandler(allocateEvenly_Execute);

            allocateRemoveFromDay.Caption = "Try remove from the selected day";
            allocateRemoveFromDay.Category = "Edit";
            allocateRemoveFromDay.ConfirmationMessage = null;
            allocateRemoveFromDay.Id = "WorkloadPlannerAllocateRemoveDay";
            allocateRemoveFromDay.ImageName = "other.allocate_removeday";
            allocateRemoveFromDay.PaintStyle = ActionItemPaintStyle.Image;
            allocateRemoveFromDay.ToolTip = null;
            allocateRemoveFromDay.Execute += new SimpleActionExecuteEventHandler(allocateRemoveFromDay_Execute);

            allocateSpecified.AcceptButtonCaption = null;
            allocateSpecified.CancelButtonCaption = null;
            allocateSpecified.Caption = "Try move to the specified period";
            allocateSpecified.Category = "Edit";
            allocateSpecified.ConfirmationMessage = null;
            allocateSpecified.Id = "WorkloadPlannerAllocateSpecifiedPeriod";
            allocateSpecified.ImageName = "other.allocate_period";
            allocateSpecified.PaintStyle = ActionItemPaintStyle.Image;
            allocateSpecified.TargetObjectsCriteria = "";
            allocateSpecified.ToolTip = null;
            allocateSpecified.CustomizePopupWindowParams += new CustomizePopupWindowParamsEventHandler(allocateSpecified_CustomizePopupWindowParams);
            allocateSpecified.Execute += new PopupWindowShowActionExecuteEventHandler(allocateSpecified_Execute);

            WorkloadPlannerManageExceptions.Caption = "Manage exception days";
            WorkloadPlannerManageExceptions.Category = "Edit";
            WorkloadPlannerManageExceptions.ConfirmationMessage = null;
            WorkloadPlannerManageExceptions.Id = "WorkloadPlannerManageExceptions";
            WorkloadPlannerManageExceptions.ImageName = "other.unavailable";
            WorkloadPlannerManageExceptions.ToolTip = "Manage days of unavailability or limited availability";
            WorkloadPlannerManageExceptions.Execute += new SimpleActionExecuteEventHandler(WorkloadPlannerManageExceptions_Execute);

            Actions.Add(openSelectedJobAction);
            Actions.Add(refreshDataAction);
            Actions.Add(allocateEarliestNoWeekend);
            Actions.Add(allocateEarliestNoSunday);
            Actions.Add(allocateEarliestInclWeekends);
            Actions.Add(allocateLatestInclWeekends);
            Actions.Add(allocateLatestNoSunday);
            Actions.Add(allocateLatestNoWeekend);
            Actions.Add(allocateEvenly);
            Actions.Add(allocateRemoveFromDay);
            Actions.Add(allocateSpecified);
            Actions.Add(WorkloadPlannerManageExceptions);
            TargetViewId = "WorkloadPlanner";
        }
    }
}
