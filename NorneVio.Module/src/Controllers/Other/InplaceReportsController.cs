/*
 * Adds two actions that set or clear the Disabled flag on selected in-place report templates and
 * save at once, and toggles the clone action as the list selection changes. OnActivated subscribes
 * to the object space's Committed event and, for list views, to SelectionChanged; OnDeactivated
 * removes both. Every commit clears the reports module's in-place report cache.
 */
namespace NorneVio.Module.Controllers.Other
{
    using NorneVio.Module.BusinessObjects.Other;
    using NorneVio.Module.Helpers;
    using System;
    using System.ComponentModel;

    using DevExpress.ExpressApp;
    using DevExpress.ExpressApp.Actions;
    using DevExpress.ExpressApp.CloneObject;
    using DevExpress.ExpressApp.ReportsV2;

    public class InplaceReportsController : ViewController
    {
        private IContainer components;
        private SimpleAction ReportListMarkAsDisabled;
        private SimpleAction ReportListMarkAsEnabled;

        public InplaceReportsController()
        {
            InitializeComponent();
            // The controller only activates in views whose object type is ReportDataV2Evvavo.
            TargetObjectType = typeof(ReportDataV2Evvavo);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            ObjectSpace.Committed += ObjectSpace_Committed;
            if (View is ListView)
            {
                View.SelectionChanged += View_SelectionChanged;
            }
        }

        private void View_SelectionChanged(object sender, EventArgs e)
        {
            // With zero or several rows selected, the clone action's "Predefined" item keeps
            // whatever value it last had.
            if (((ListView)View).SelectedObjects.Count == 1)
            {
                var c = Frame.GetController<CloneObjectViewController>();
                object selectedRow = ((ListView)View).SelectedObjects[0];
                ReportDataV2Evvavo report = null;
                // A row can be the business object, an instant-feedback record or a data-view
                // record, depending on the list's data access mode; each is resolved in this
                // object space. Any other row type leaves report null and changes nothing.
                if (selectedRow is ReportDataV2Evvavo)
                {
                    report = (ReportDataV2Evvavo)selectedRow;
                }
                else if (selectedRow is XafInstantFeedbackRecord)
                {
                    report = ObjectSpace.GetObjectByKey<ReportDataV2Evvavo>(((XafInstantFeedbackRecord)selectedRow).ObjectKeyValue);
                }
                else if (selectedRow is XafDataViewRecord)
                {
                    report = (ReportDataV2Evvavo)ObjectSpace.GetObject(selectedRow);
                }

                if ((report != null) && (c != null))
                {
                    if (report.IsPredefined)
                    {
                        // "Predefined" is one key in the action's Enabled list, so the clone
                        // action stays enabled only while every other key is also true.
                        c.CloneObjectAction.Enabled.SetItemValue("Predefined", false);
                    }
                    else
                    {
                        c.CloneObjectAction.Enabled.SetItemValue("Predefined", true);
                    }
                }
            }
        }

        private void ObjectSpace_Committed(object sender, EventArgs e)
        {
            var reportsModule = ReportsModuleV2.FindReportsModule(Application.Modules);
            // If no reports module is registered, the null-conditional call does nothing.
            reportsModule?.InplaceReportsCacheHelper.ClearInplaceReportsCache();
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            if (View is ListView)
            {
                // Unsubscribing mirrors OnActivated, so a deactivated controller receives no more
                // events.
                View.SelectionChanged -= View_SelectionChanged;
            }
            ObjectSpace.Committed -= ObjectSpace_Committed;
            base.OnDeactivated();
        }

        void ReportListMarkAsEnabled_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            foreach (var so in e.SelectedObjects)
            {
                // Rows that do not resolve to a ReportDataV2Evvavo come back null and are
                // skipped.
                var obj = so.GetSelectedObjectByType<ReportDataV2Evvavo>(ObjectSpace);
                if (obj != null)
                {
                    obj.Disabled = false;
                }
            }
            // A single commit after the loop saves all changes and raises Committed once, which
            // clears the cache.
            ObjectSpace.CommitChanges();
        }

        void ReportListMarkAsDisabled_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            foreach (var so in e.SelectedObjects)
            {
                var obj = so.GetSelectedObjectByType<ReportDataV2Evvavo>(ObjectSpace);
                if (obj != null)
                {
                    obj.Disabled = true;
                }
            }
            ObjectSpace.CommitChanges();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ReportListMarkAsDisabled = new SimpleAction(components);
            ReportListMarkAsEnabled = new SimpleAction(components);

            ReportListMarkAsDisabled.Caption = "Disable selected templates";
            ReportListMarkAsDisabled.Category = "Edit";
            ReportListMarkAsDisabled.ConfirmationMessage = null;
            ReportListMarkAsDisabled.Id = "ReportListMarkAsDisabled";
            ReportListMarkAsDisabled.ImageName = "Action_Delete";
            ReportListMarkAsDisabled.SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects;
            ReportListMarkAsDisabled.TargetObjectsCriteria = "[Disabled]=false And [IsInplaceReport]=true";
            ReportListMarkAsDisabled.ToolTip = "Allows to disable printing templates so they don't appear under Print button. Useful to hide built-in reports which can not be deleted.";
            ReportListMarkAsDisabled.Execute += ReportListMarkAsDisabled_Execute;

            ReportListMarkAsEnabled.Caption = "Enable selected templates";
            ReportListMarkAsEnabled.Category = "Edit";
            ReportListMarkAsEnabled.ConfirmationMessage = null;
            ReportListMarkAsEnabled.Id = "ReportListMarkAsEnabled";
            ReportListMarkAsEnabled.ImageName = "State_Validation_Valid";
            ReportListMarkAsEnabled.SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects;
            ReportListMarkAsEnabled.TargetObjectsCriteria = "[Disabled]=true And [IsInplaceReport]=true";
            ReportListMarkAsEnabled.ToolTip = null;
            ReportListMarkAsEnabled.Execute += ReportListMarkAsEnabled_Execute;

            Actions.Add(ReportListMarkAsDisabled);
            Actions.Add(ReportListMarkAsEnabled);
        }
    }
}
