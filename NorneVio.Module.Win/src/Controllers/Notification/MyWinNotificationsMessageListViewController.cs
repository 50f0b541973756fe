/*
 * Decides what opening a notification shows. CreateDetailView maps the notification's source to
 * one target record and loads it into a fresh object space. It then previews the record as a
 * report, or hands it to the main window's show-view action, or, when that controller is missing,
 * builds a detail view itself. In the first two cases it returns null, so no detail view is built
 * here. OnViewControlsCreated makes the list's Subject column wrap and grow its rows so long
 * subjects can be read in full.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.XtraGrid;
using DevExpress.Utils;
using DevExpress.ExpressApp.Notifications.Win;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using NorneVio.Module.BusinessObjects.Other;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.ExpressApp.ReportsV2.Win;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.ExpressApp.Notifications;
using DevExpress.ExpressApp.Win;

namespace NorneVio.Module.Win.Controllers.Notification {
    public class MyWinNotificationsMessageListViewController : WinNotificationsMessageListViewController {
        protected override View CreateDetailView() {
            object objectToDisplay = base.ViewCurrentObject.NotificationSource;
            if (base.ViewCurrentObject.NotificationSource is MyNotification) {
                MyNotification notification = (MyNotification)base.ViewCurrentObject.NotificationSource;
                if (notification != null) {
                    // Links are checked in a fixed priority order and the first non-null one wins:
                    // a notification linked to both a Contractor and an Invoice opens the
                    // Contractor.
                    if (notification.TranslationAssignment != null)
                        objectToDisplay = notification.TranslationAssignment;
                    else if (notification.Contractor != null)
                        objectToDisplay = notification.Contractor;
                    else if (notification.TranslationJob != null)
                        objectToDisplay = notification.TranslationJob;
                    else if (notification.TranslationProject != null)
                        objectToDisplay = notification.TranslationProject;
                    else if (notification.Invoice != null)
                        objectToDisplay = notification.Invoice;
                    else if (notification.InvoiceIn != null)
                        objectToDisplay = notification.InvoiceIn;
                    else if (notification.PaymentOut != null)
                        objectToDisplay = notification.PaymentOut;
                    else if (notification.Payment != null)
                        objectToDisplay = notification.Payment;
                    else if (notification.Customer != null)
                        objectToDisplay = notification.Customer;
                    else if (notification.Report1 != null)
                        objectToDisplay = notification.Report1;
                    else if (notification.Quote != null)
                        objectToDisplay = notification.Quote;
                }
            }
            else if (base.ViewCurrentObject.NotificationSource is CustomerMilestone) {
                // Milestone notifications open the owning customer or contractor rather than the
                // milestone itself.
                objectToDisplay = ((CustomerMilestone)base.ViewCurrentObject.NotificationSource).Customer;
            }
            else if (base.ViewCurrentObject.NotificationSource is ContractorMilestone) {
                objectToDisplay = ((ContractorMilestone)base.ViewCurrentObject.NotificationSource).Contractor;
            }
            // This is null when the source is null or a milestone has no owner; a MyNotification
            // with no links falls through and opens itself.
            if (objectToDisplay == null)
                return null;
            IObjectSpace os;
            // The object is fetched again into its own object space, so the target is shown and
            // edited apart from the notification list's space.
            os = Application.CreateObjectSpace(objectToDisplay.GetType());
            object loadedObject;
            loadedObject = os.GetObject(objectToDisplay);
            if (loadedObject is ReportDataV2Evvavo) {
                ReportDataV2Evvavo obj = ((ReportDataV2Evvavo)loadedObject);
                // The loaded report's storage handle drives the preview.
                var handle = ReportDataProvider.ReportsStorage.GetReportContainerHandle(obj);
                ReportServiceController rsc = Frame.GetController<ReportServiceController>();
                if (rsc != null) rsc.ShowPreview(handle);
                os.Dispose();
                return null;
            }
            MainWindowController mwc;
            mwc = Application.MainWindow.GetController<MainWindowController>();
            if (mwc != null) {
                // The target object is passed through the action's Tag before the action is
                // executed.
                mwc.MainWindowShowViewAction.Tag = loadedObject;
                mwc.MainWindowShowViewAction.DoExecute();
                return null;
            }
            View objView;
            objView = Application.CreateDetailView(os, loadedObject, true);
            ProcessDetailView(objView);
            return objView;
        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            if (View.Control is GridControl) {
                GridView gridView;
                // The cast assumes the focused view is a GridView.
                gridView = ((GridView)((GridControl)View.Control).FocusedView);
                // Row auto height works with the auto-height, word-wrapping memo editor to let
                // each row grow to fit its full subject text; the editor is read-only so the text
                // cannot be changed in the list.
                gridView.OptionsView.RowAutoHeight = true;
                RepositoryItemMemoEdit memoEdit = new RepositoryItemMemoEdit();
                memoEdit.ReadOnly = true;
                memoEdit.AutoHeight = true;
                memoEdit.WordWrap = true;
                GridColumn columnMemoText;
                columnMemoText = gridView.Columns["Subject"];
                // If the list has no Subject column, the grid keeps its default editors.
                if (columnMemoText != null) {
                    columnMemoText.ColumnEdit = memoEdit;
                }
            }
        }
    }
}
