/*
 * Removes disabled in-place reports from the report menu of the print-selection controller on root
 * views. When the view's controls already exist and that menu is active, the filter runs at once.
 * Otherwise the controller waits for the menu's first items change, unsubscribes, and filters
 * then. OnDeactivated removes the subscription in case that change never comes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.ReportsV2;
using System.Linq;
using NorneVio.Module.BusinessObjects.Other;

namespace NorneVio.Module.Controllers.Reports {
    //We want to hide inactive reports from the root views
    public class HideDisabledReportsController : ViewController {
        private System.ComponentModel.IContainer components;
        public HideDisabledReportsController() {
            InitializeComponent();
            // Only root views are filtered; nested views keep their full report list.
            this.TargetViewNesting = DevExpress.ExpressApp.Nesting.Root;
        }
        protected override void OnActivated() {
            base.OnActivated();
            PrintSelectionBaseController controller = Frame.GetController<PrintSelectionBaseController>();
            if (controller == null) return;

            // Filtering before the menu is filled would find nothing to remove, so until the
            // controls exist and the action is active the controller waits for the items to
            // change.
            if (this.View.IsControlCreated && controller.ShowInReportAction.Active.ResultValue)
            {
                HideDisabledReports();
            }
            else
            {
                controller.ShowInReportAction.ItemsChanged += ShowInReportAction_ItemsChanged;
            }

            
        }

        private void ShowInReportAction_ItemsChanged(object sender, ItemsChangedEventArgs e)
        {
            PrintSelectionBaseController controller = Frame.GetController<PrintSelectionBaseController>();
            if (controller == null) return;

            // Unsubscribing first makes this a one-time run, and the removals made next can't call
            // back into this handler.
            controller.ShowInReportAction.ItemsChanged -= ShowInReportAction_ItemsChanged;
            HideDisabledReports();
        }

        private void HideDisabledReports()
        {
            if (this.ObjectSpace == null) return;
            PrintSelectionBaseController controller = Frame.GetController<PrintSelectionBaseController>();
            if (controller == null) return;

            // Picks reports that are in-place, disabled and bound to the view's class. For
            // example, in a view of Invoice, a report with DataTypeName Invoice and DisplayName
            // Summary matches, and the menu item whose Id is Summary is removed. A report for
            // another class, or an enabled one, stays in the menu.
            var reports = this.ObjectSpace.GetObjects<ReportDataV2Evvavo>().Where(x => x.IsInplaceReport && x.Disabled && x.DataTypeName == View.Model.AsObjectView.ModelClass.Name).ToList();
            
            if (reports.Any())
            {
                foreach (var report in reports)
                {
                    // Menu items are matched by Id against the report's display name; a report
                    // with no such item is skipped.
                    var item = controller.ShowInReportAction.Items.FirstOrDefault(x => x.Id == report.DisplayName);
                    if (item != null)
                    {
                        controller.ShowInReportAction.Items.Remove(item);
                    }
                }
            }
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
            
        }
        protected override void OnDeactivated() {

            PrintSelectionBaseController controller = Frame.GetController<PrintSelectionBaseController>();
            if (controller != null)
            {
                controller.ShowInReportAction.ItemsChanged -= ShowInReportAction_ItemsChanged;
            }

            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
    }
}
