/*
 * Lets a contractor upload up to five files from the vendor assignment list as a partial or final
 * delivery, add notes and, for a final delivery, confirm every checklist item first; it also lists
 * reports and dashboards to open. Both delivery actions build their popup in a separate object
 * space. On accept, the partial-delivery handler copies files, notes and checklist states onto the
 * selected assignment in the list view's ObjectSpace, sends a notification and commits. The
 * final-delivery handler sets the shared needChangeStatus flag and then calls the partial handler,
 * which marks the assignment Delivered and clears the flag. The checklist check runs in the
 * dialog's Accepting event, before Execute.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.Utils;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.NonPersistent;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.ReportsV2;

namespace NorneVio.Module.Controllers.VendorPortal
{
    /// <summary>
    /// Controller for assignment in vendor portal
    /// </summary>
    public class VendorPortalAssignmentController : DevExpress.ExpressApp.ViewController
    {
        /// <summary>
        /// Set only by VendorPortalDeliveryAction_Execute just before it calls the partial handler,
        /// which reads it to decide whether to set Delivered and then resets it, so a later partial
        /// delivery does not change the status.
        /// </summary>
        bool needChangeStatus = false;
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.PopupWindowShowAction VendorPortalDeliveryPartialAction;
        private DevExpress.ExpressApp.Actions.PopupWindowShowAction VendorPortalDeliveryAction;
        public DevExpress.ExpressApp.Actions.SingleChoiceAction VendorViewReportAction;

        /// <summary>
        /// Constructor of VendorPortalAssignmentController
        /// </summary>
        public VendorPortalAssignmentController()
        {
            InitializeComponent();
            // The controller activates only for TranslationAssignment objects in the list view
            // with this exact id, so none of its actions appear elsewhere.
            TargetObjectType = typeof(TranslationAssignment);
            TargetViewId = "TranslationAssignment_ListView_Vendor";
            TargetViewType = ViewType.ListView;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // Items are rebuilt on every activation, and clearing first keeps reports and
            // dashboards from being listed twice. Each item keeps the object from this view's
            // ObjectSpace as Data, and the Execute handler looks it up again before showing it.
            VendorViewReportAction.Items.Clear();
            foreach (ReportDataV2Evvavo item in ObjectSpace.GetObjects<ReportDataV2Evvavo>().ToList())
            {
                DevExpress.ExpressApp.Actions.ChoiceActionItem choiceItem = new ChoiceActionItem(item.DisplayName, item);
                choiceItem.ImageName = "BO_Report";
                VendorViewReportAction.Items.Add(choiceItem);
            }
            foreach (DashboardData item in ObjectSpace.GetObjects<DevExpress.Persistent.BaseImpl.DashboardData>())
            {
                DevExpress.ExpressApp.Actions.ChoiceActionItem choiceItem = new ChoiceActionItem(item.Title, item);
                choiceItem.ImageName = "BO_Report";
                VendorViewReportAction.Items.Add(choiceItem);
            }
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }
        private void VendorPortalDeliveryPartialAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // The popup gets its own object space, so edits there stay apart from the list view's
            // ObjectSpace until Execute copies them across.
            IObjectSpace os = Application.CreateObjectSpace(typeof(NPAssignmentDelivery));
            NPAssignmentDelivery obj = os.CreateObject<NPAssignmentDelivery>();
            obj.ID = 1;
            TranslationAssignment currentAssignment = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignment>(View.CurrentObject, ObjectSpace);
            User user = os.GetObjects<User>().FirstOrDefault();
            // Proofread file types are preselected only when the first User returned by the popup
            // space has an SDLGroupShareWorkTypeReview and one of the assignment's details has a
            // working type with the same Id.
            if (currentAssignment != null && user != null && user.SDLGroupShareWorkTypeReview != null && currentAssignment.TranslationAssignmentDetailCollection.Any(x => x.WorkingType != null && x.WorkingType.Id == user.SDLGroupShareWorkTypeReview.Id))
            {
                var item = NorneVio.Module.Helpers.PredefinedData.GetFileTypeProofreadFile(os);
                obj.FileType1 = item;
                obj.FileType2 = item;
                obj.FileType3 = item;
                obj.FileType4 = item;
                obj.FileType5 = item;

            }
            // Also covers the case where the proofread branch ran but its lookup returned null:
            // every slot then falls back to the translated-file type.
            if (obj.FileType1 == null)
            {
                var item = NorneVio.Module.Helpers.PredefinedData.GetFileTypeTranslatedFile(os);
                obj.FileType1 = item;
                obj.FileType2 = item;
                obj.FileType3 = item;
                obj.FileType4 = item;
                obj.FileType5 = item;
            }

            DetailView dv = Application.CreateDetailView(os, obj);

            e.View = dv;
        }

        private void VendorPortalDeliveryPartialAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            // Saves any edits made in the popup's own object space before its values are copied
            // into the list view's ObjectSpace.
            if (e.PopupWindowView.ObjectSpace.IsModified)
                e.PopupWindowView.ObjectSpace.CommitChanges();
            NPAssignmentDelivery obj = (NPAssignmentDelivery)e.PopupWindowViewCurrentObject;
            TranslationAssignment currentAssignment = NorneVio.Module.Helpers.Helpers.GetSelectedObjectByType<TranslationAssignment>(View.CurrentObject, ObjectSpace);
            // The assignment found by the helper is replaced when the current row is an assignment
            // itself, or a XafDataViewRecord that the ObjectSpace resolves to one.
            if (View.CurrentObject is NorneVio.Module.BusinessObjects.Doc.TranslationAssignment)
            {
                currentAssignment = (NorneVio.Module.BusinessObjects.Doc.TranslationAssignment)View.CurrentObject;
            }
            else if (View.CurrentObject is XafDataViewRecord)
            {
                object objectFromDataViewRecord = ObjectSpace.GetObject(View.CurrentObject);
                if (objectFromDataViewRecord is TranslationAssignment)
                {
                    currentAssignment = ((NorneVio.Module.BusinessObjects.Doc.TranslationAssignment)(objectFromDataViewRecord));

                }
            }
            

            if (obj == null || currentAssignment == null)
            {
                return;
            }

            // Each slot is handled on its own, so empty slots add nothing and filled slots add one
            // attachment each, for up to five.
            LoadFile(currentAssignment, obj.File1, obj.FileType1);
            LoadFile(currentAssignment, obj.File2, obj.FileType2);
            LoadFile(currentAssignment, obj.File3, obj.FileType3);
            LoadFile(currentAssignment, obj.File4, obj.FileType4);
            LoadFile(currentAssignment, obj.File5, obj.FileType5);

            if (needChangeStatus)
            {
                currentAssignment.Status = NorneVio.Module.BusinessObjects.Enums.ProjectAssignmentStatus.Delivered;
                needChangeStatus = false;
            }

            // New notes go after existing vendor notes, separated by a blank line, a line of
            // asterisks and an "Added:" line with the short date. Existing "A" plus new "B" gives
            // "A", a blank line, the asterisks, the date line, then "B".
            if (!Helpers.Helpers.IsNullOrWhiteSpace(obj.Notes))
            {
                string newNote = currentAssignment.NoteFromVendor;
                if (!Helpers.Helpers.IsNullOrWhiteSpace(newNote))
                {
                    newNote += Environment.NewLine + Environment.NewLine;
                }
                newNote += "****************************" + Environment.NewLine + "Added: " + DateTime.Now.ToString("d") + Environment.NewLine + obj.Notes;
                currentAssignment.NoteFromVendor = newNote;
            }

            // Only the final-delivery popup fills ChecklistItems. The popup's states are matched
            // to the assignment's own items by Id, and popup items with no match are ignored.
            foreach (DocumentChecklistItem checklistItem in obj.ChecklistItems)
            {
                var item = currentAssignment.ChecklistItemCollection.FirstOrDefault(x => x.Id == checklistItem.Id);
                if (item != null)
                {
                    item.Completed = checklistItem.Completed;
                }
            }
            // With no contractor the name is empty, and the text reads "Vendor  partially…" with a
            // double space.
            string vendorName = currentAssignment.Contractor == null ? string.Empty : currentAssignment.Contractor.FullName;
            string ntfText = "Vendor " + vendorName + " partially or fully delivered assignment nr. " + currentAssignment.Number;
            if (!Helpers.Helpers.IsNullOrWhiteSpace(obj.Notes))
            {
                ntfText += Environment.NewLine + "Additional notes:" + Environment.NewLine + obj.Notes;
            }

            // The notification is sent before the final commit, so it is built from the assignment
            // with the new status, attachments and notes still unsaved.
            HelpersNotifications.SendNotification(ObjectSpace, currentAssignment, ntfText, false);

            if (ObjectSpace.IsModified)
                ObjectSpace.CommitChanges();
            Helpers.Helpers.ShowMessage(Application, "Your files has been successfully uploaded.", DevExpress.ExpressApp.InformationType.Success, null, null, true);
            View.Refresh();
        }

        /// <summary>
        /// Creates an InternalFileAttachment and a FileData in the list view's ObjectSpace. The
        /// file type comes from the popup space, so GetObject loads the matching instance in this
        /// ObjectSpace before it is assigned. A null npfile adds nothing.
        /// </summary>
        private void LoadFile(TranslationAssignment ass, NPFileData npfile, FileType fileType)
        {
            if (npfile != null)
            {
                InternalFileAttachment newInternalFile = ObjectSpace.CreateObject<InternalFileAttachment>();
                newInternalFile.FileType = ObjectSpace.GetObject(fileType);

                FileData fileData = ObjectSpace.CreateObject<FileData>();
                fileData.Content = npfile.Content;
                fileData.FileName = npfile.FileName;
                fileData.Save();

                newInternalFile.File = fileData;
                ass.InternalFileAttachmentCollection.Add(newInternalFile);
            }
        }

        private void VendorPortalDeliveryAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            TranslationAssignment currentAssignment = NorneVio.Module.Helpers.Helpers.GetSelectedObjectByType<TranslationAssignment>(View.CurrentObject, ObjectSpace);
            if (currentAssignment == null)
            {
                return;
            }
            IObjectSpace os = Application.CreateObjectSpace(typeof(NPAssignmentDelivery));
            NPAssignmentDelivery obj = os.CreateObject<NPAssignmentDelivery>();
            obj.ID = 1;

            var item = NorneVio.Module.Helpers.PredefinedData.GetFileTypeTranslatedFile(os);
            obj.FileType1 = item;
            obj.FileType2 = item;
            obj.FileType3 = item;
            obj.FileType4 = item;
            obj.FileType5 = item;

            // Checklist items are added in Priority order and loaded into the popup space, so the
            // user ticks copies that the Accepting check and Execute read back.
            foreach (DocumentChecklistItem item2 in currentAssignment.ChecklistItemCollection.OrderBy(x => x.Priority))
            {
                var itemtouse = os.GetObject(item2);
                if (itemtouse != null)
                {
                    obj.ChecklistItems.Add(itemtouse);
                }
            }

            DetailView dv = Application.CreateDetailView(os, obj);
            // Only the final-delivery dialog gets this handler, so the partial delivery never
            // requires a complete checklist.
            e.DialogController.Accepting += DialogController_Accepting;
            e.View = dv;
        }

        private void DialogController_Accepting(object sender, DevExpress.ExpressApp.SystemModule.DialogControllerAcceptingEventArgs e)
        {
            NPAssignmentDelivery obj = (NPAssignmentDelivery)e.AcceptActionArgs.CurrentObject;
            if (obj == null)
            {
                e.Cancel = true;
                return;
            }

            // Cancelling and throwing keeps the dialog open with the localized message until every
            // item is ticked, so Execute never runs with an incomplete checklist.
            if (obj.ChecklistItems.Any(x => !x.Completed))
            {
                string msg = CaptionHelper.GetLocalizedText("Messages\\Assignment", "CantSaveChecklist");
                e.Cancel = true;
                throw new UserFriendlyException(msg);
            }
        }

        private void VendorPortalDeliveryAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            // When the popup shows an NPSimpleMessage instead of the delivery form, nothing is
            // delivered and the flag stays unset.
            if (e.PopupWindowViewCurrentObject is NorneVio.Module.BusinessObjects.NonPersistent.Dialog.NPSimpleMessage)
            {
                return;
            }
            needChangeStatus = true;
            VendorPortalDeliveryPartialAction_Execute(sender, e);
        }

        private void VendorViewReportAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            if (e.SelectedChoiceActionItem.Data is ReportDataV2Evvavo)
            {
                IObjectSpace reportObjectSpace = ReportDataProvider.ReportObjectSpaceProvider.CreateObjectSpace(typeof(ReportDataV2Evvavo));
                ReportDataV2Evvavo rp = (ReportDataV2Evvavo)e.SelectedChoiceActionItem.Data;
                // The chosen report is loaded into a report object space. If it is not found or
                // the container handle is blank, nothing opens.
                IReportDataV2 reportData = reportObjectSpace.GetObject(rp);
                if (reportData != null)
                {
                    string reportContainerHandle = ReportDataProvider.ReportsStorage.GetReportContainerHandle(reportData);
                    reportObjectSpace.Dispose();
                    ReportServiceController controller = Frame.GetController<ReportServiceController>();
                    if (controller != null && !Helpers.Helpers.IsNullOrWhiteSpace(reportContainerHandle))
                    {
                        controller.ShowPreview(reportContainerHandle);
                        return;
                    }
                }
                else
                {
                    reportObjectSpace.Dispose();
                }
            }
            else if (e.SelectedChoiceActionItem.Data is DevExpress.Persistent.BaseImpl.DashboardData)
            {
                IObjectSpace os = Application.CreateObjectSpace(typeof(DashboardData));
                DashboardData chosenDashboard = (DashboardData)e.SelectedChoiceActionItem.Data;
                // The dashboard is reloaded by Oid in a new object space so the detail view does
                // not share the list view's ObjectSpace. If it is not found, nothing opens.
                DashboardData d1 = os.GetObjects<DashboardData>().FirstOrDefault(x => x.Oid == chosenDashboard.Oid);
                if (d1 != null)
                {
                    DetailView createdView = Application.CreateDetailView(os, d1);
                    if (createdView != null)
                    {
                        e.ShowViewParameters.CreatedView = createdView;
                        return;
                    }
                }
                os.Dispose();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both delivery actions need exactly one selected assignment whose Status equals 1. The
        /// Reports action treats each item as an operation and shows its items on click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.VendorPortalDeliveryPartialAction = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            this.VendorPortalDeliveryAction = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            this.VendorViewReportAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            // 
            // VendorPortalDeliveryPartialAction
            // 
            this.VendorPortalDeliveryPartialAction.AcceptButtonCaption = null;
            this.VendorPortalDeliveryPartialAction.CancelButtonCaption = null;
            this.VendorPortalDeliveryPartialAction.Caption = "Partial delivery";
            this.VendorPortalDeliveryPartialAction.Category = "Edit";
            this.VendorPortalDeliveryPartialAction.ConfirmationMessage = null;
            this.VendorPortalDeliveryPartialAction.Id = "VendorPortalDeliveryPartialAction";
            this.VendorPortalDeliveryPartialAction.ImageName = "other.deliverypart";
            this.VendorPortalDeliveryPartialAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.VendorPortalDeliveryPartialAction.TargetObjectsCriteria = "[Status] = 1";
            this.VendorPortalDeliveryPartialAction.ToolTip = null;
            this.VendorPortalDeliveryPartialAction.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.VendorPortalDeliveryPartialAction_CustomizePopupWindowParams);
            this.VendorPortalDeliveryPartialAction.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.VendorPortalDeliveryPartialAction_Execute);
            // 
            // VendorPortalDeliveryAction
            // 
            this.VendorPortalDeliveryAction.AcceptButtonCaption = null;
            this.VendorPortalDeliveryAction.CancelButtonCaption = null;
            this.VendorPortalDeliveryAction.Caption = "Final delivery";
            this.VendorPortalDeliveryAction.Category = "Edit";
            this.VendorPortalDeliveryAction.ConfirmationMessage = null;
            this.VendorPortalDeliveryAction.Id = "VendorPortalDeliveryAction";
            this.VendorPortalDeliveryAction.ImageName = "other.delivery";
            this.VendorPortalDeliveryAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.VendorPortalDeliveryAction.TargetObjectsCriteria = "[Status] = 1";
            this.VendorPortalDeliveryAction.ToolTip = null;
            this.VendorPortalDeliveryAction.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.VendorPortalDeliveryAction_CustomizePopupWindowParams);
            this.VendorPortalDeliveryAction.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.VendorPortalDeliveryAction_Execute);
            // 
            // VendorViewReportAction
            // 
            this.VendorViewReportAction.Caption = "Reports";
            this.VendorViewReportAction.Category = "Edit";
            this.VendorViewReportAction.ConfirmationMessage = null;
            this.VendorViewReportAction.Id = "VendorViewReportAction";
            this.VendorViewReportAction.ImageName = "BO_Report";
            this.VendorViewReportAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.VendorViewReportAction.ShowItemsOnClick = true;
            this.VendorViewReportAction.ToolTip = null;
            this.VendorViewReportAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.VendorViewReportAction_Execute);
            // 
            // VendorPortalAssignmentController
            // 
            this.Actions.Add(this.VendorPortalDeliveryPartialAction);
            this.Actions.Add(this.VendorPortalDeliveryAction);
            this.Actions.Add(this.VendorViewReportAction);
            this.TypeOfView = typeof(DevExpress.ExpressApp.View);
        }
    }
}
