/*
 * Drives the vendor's own contractor detail view. On activation it locks or unlocks each scalar
 * field in the application model, based on the AllowVendorsEditOnlyEmptyFields session setting and
 * on whether the field already holds a value. It then saves the model and refreshes, so the
 * editors show the new states. Save and Close and Save and New are hidden, and each completed Save
 * sends staff a notification pointing to the audit trail. A popup action lets the vendor describe
 * wanted changes in free text, which is sent as a notification with email.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Templates;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace NorneVio.Module.Controllers.VendorPortal {
    public class VendorPortalContractorController : ViewController {
        private IContainer components;
        private PopupWindowShowAction VendorPortalRequestChanges;

        public VendorPortalContractorController() {
            InitializeComponent();
            // Only the vendor-specific contractor detail view activates this controller, so other
            // contractor views keep their normal behaviour.
            TargetViewId = "Contractor_DetailView_Vendor";
        }
        protected override void OnActivated() {
            base.OnActivated();
            ModificationsController mc = Frame.GetController<ModificationsController>();
            if (mc != null) {
                // Subscribed here and unsubscribed in OnDeactivated, so the handler fires once per
                // save for this view only.
                mc.SaveAction.ExecuteCompleted += SaveAction_ExecuteCompleted;
                // Both are switched off under the "Security" key; only SaveAction carries the
                // notification handler.
                mc.SaveAndCloseAction.Active["Security"] = false;
                mc.SaveAndNewAction.Active["Security"] = false;
            }

            var currentObj = View.CurrentObject;
            var mClass = Application.Model.BOModel.GetClass(typeof(Contractor));
            if (currentObj != null) {
                // Walks every item of this view's model, casts it to a property editor and matches
                // it to a Contractor member by name; collection members and names with no matching
                // property are skipped.
                foreach (IModelViewItem modelViewItem in ((IModelCompositeView)((DetailView)View).Model).Items) {
                    var item = (IModelPropertyEditor)modelViewItem;
                    var member = mClass.AllMembers.FirstOrDefault(x => x.Name == item.PropertyName);
                    if (member != null && !member.MemberInfo.IsList) {
                        PropertyInfo info = currentObj.GetType().GetProperty(item.PropertyName);
                        if (info != null) {
                            // The value is read by reflection from the live object, so the lock
                            // state reflects what is stored at activation time.
                            object value = info.GetValue(currentObj);
                            // With the setting on, a field stays editable only while blank, so an
                            // unset field stays open and a filled one becomes read-only. With it
                            // off, every matched field is editable.
                            if (SessionParametersUser.AllowVendorsEditOnlyEmptyFields) {
                                if (value == null || Helpers.Helpers.IsNullOrWhiteSpace(value.ToString())) {
                                    item.AllowEdit = true;
                                } else {
                                    item.AllowEdit = false;
                                }
                            } else {
                                item.AllowEdit = true;
                            }
                        }
                    }
                }
                // AllowEdit was changed on the shared application model, so the model is saved and
                // the view refreshed for the editors to pick up the new states; each activation
                // recomputes them from the current values.
                Application.SaveModelChanges();
                var refreshController = Frame.GetController<RefreshController>();
                refreshController?.RefreshAction.DoExecute();
            }
        }

        private void SaveAction_ExecuteCompleted(object sender, DevExpress.ExpressApp.Actions.ActionBaseEventArgs e) {
            // Runs after every Save. A separate object space is created and the contractor is
            // brought into it with GetObject before the notification is sent.
            var obj = (Contractor)View.CurrentObject;
            if (obj == null) {
                return;
            }
            using (IObjectSpace os = Application.CreateObjectSpace()) {
                string message = "Vendor " + obj.FullName + " changed his/her profile. To view all changes, you can open contractor's profile and use Audit trail feature.";
                HelpersNotifications.SendNotification(os, os.GetObject(obj), message);
            }
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();

        }
        protected override void OnDeactivated() {
            ModificationsController mc = Frame.GetController<ModificationsController>();
            if (mc != null) {
                mc.SaveAction.ExecuteCompleted -= SaveAction_ExecuteCompleted;
                mc.SaveAndCloseAction.Active["Security"] = true;
                mc.SaveAndNewAction.Active["Security"] = true;
            }
            base.OnDeactivated();
        }

        #region Request changes in profile

        /// <summary>
        /// Builds the popup: a fresh DialogOneString in its own object space, shown as a detail
        /// view whose caption is the instruction to the vendor.
        /// </summary>
        private void VendorPortalRequestChanges_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e) {
            var os = Application.CreateObjectSpace(typeof(DialogOneString));
            var model = os.CreateObject<DialogOneString>();
            var dv = Application.CreateDetailView(os, model);
            dv.Caption = "Please describe changes you wish to make, in a free form.";
            e.View = dv;
        }

        /// <summary>
        /// Runs when the vendor accepts the popup. The typed text is appended to a message naming
        /// the vendor and sent through the view's own object space with email enabled, and a
        /// success message is then shown.
        /// </summary>
        private void VendorPortalRequestChanges_Execute(object sender, PopupWindowShowActionExecuteEventArgs e) {
            var obj = (DialogOneString)e.PopupWindowView.CurrentObject;
            var contr = (Contractor)View.CurrentObject;
            if (obj == null || contr == null) {
                return;
            }
            string message = "Vendor has send a request to make changes in his/her profile:" + Environment.NewLine +
                "Vendor name: " + contr.FullName + Environment.NewLine + Environment.NewLine +
                "Description of requested changes:" + Environment.NewLine + obj.StringValue;
            HelpersNotifications.SendNotification(View.ObjectSpace, View.CurrentObject, message, forceSendEmail: true);
            Helpers.Helpers.ShowMessage(Application, "Your request has been sent. Thank you!", InformationType.Success);
        }

        #endregion

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new Container();
            VendorPortalRequestChanges = new PopupWindowShowAction(components);
            VendorPortalRequestChanges.AcceptButtonCaption = null;
            VendorPortalRequestChanges.CancelButtonCaption = null;
            VendorPortalRequestChanges.Caption = "Request profile changes";
            VendorPortalRequestChanges.ConfirmationMessage = null;
            VendorPortalRequestChanges.Id = "VendorPortalRequestChanges";
            VendorPortalRequestChanges.ImageName = "other.editrequest";
            VendorPortalRequestChanges.PaintStyle = ActionItemPaintStyle.Image;
            VendorPortalRequestChanges.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            VendorPortalRequestChanges.TargetViewType = ViewType.DetailView;
            VendorPortalRequestChanges.ToolTip = "If system administrator disallowed to make changes on this page, you can use this button to send a request to make changes in your profile.";
            VendorPortalRequestChanges.TypeOfView = typeof(DetailView);
            VendorPortalRequestChanges.CustomizePopupWindowParams += VendorPortalRequestChanges_CustomizePopupWindowParams;
            VendorPortalRequestChanges.Execute += VendorPortalRequestChanges_Execute;
            Actions.Add(VendorPortalRequestChanges);
        }
    }
}
