/*
 * Notifies staff when a vendor saves an incoming invoice from its detail view. Committing records
 * whether the displayed invoice is among the modified objects. Committed, if that was recorded,
 * clears the mark and, for users in the Vendor role, sends a notification with the contractor
 * name, invoice number and detail count. It then commits whatever sending left pending and
 * confirms the save to the vendor.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using System;
using System.ComponentModel;
using System.Linq;

namespace NorneVio.Module.Controllers.VendorPortal {
    public class VendorPortalInvoiceInController : ViewController {
        /// <summary>
        /// Set in Committing and read in Committed; it carries the fact that the invoice changed
        /// across the commit.
        /// </summary>
        private bool needSendNotification;
        private IContainer components;
        public VendorPortalInvoiceInController() {
            InitializeComponent();
            TargetObjectType = typeof(InvoiceIn);
        }
        protected override void OnActivated() {
            base.OnActivated();
            // Only detail views subscribe, so saves from list views send nothing.
            if (View is DetailView) {
                ObjectSpace.Committed += ObjectSpace_Committed;
                ObjectSpace.Committing += ObjectSpace_Committing;
                
            }
        }

        private void ObjectSpace_Committing(object sender, CancelEventArgs e) {
            var inv = (InvoiceIn)View.CurrentObject;
            if (inv != null && ObjectSpace.ModifiedObjects.Contains(inv)) {
                needSendNotification = true;
            }
        }
        private void ObjectSpace_Committed(object sender, EventArgs e) {
            if (needSendNotification) {
                // Cleared first so a mark from this commit never carries into a later, unrelated
                // one.
                needSendNotification = false;
                var user = (PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser;
                var obj = (InvoiceIn)View.CurrentObject;
                if (user != null && user.IsUserInRole("Vendor")) {
                    // A missing contractor gives an empty name in the message rather than an
                    // error.
                    string providerName = obj.Contractor == null ? string.Empty : obj.Contractor.FullName;
                    string message = string.Format("Vendor {0} registered an invoice nr. {1}, which includes {2} assignment(s).", providerName, obj.Number, obj.InvoiceInDetailCollection.Count);
                    HelpersNotifications.SendNotification(ObjectSpace, obj, message: message);
                    // The notification is sent through this same object space, so a second commit
                    // stores anything it left modified.
                    if (ObjectSpace.IsModified) {
                        ObjectSpace.CommitChanges();
                    }
                    Helpers.Helpers.ShowMessage(Application, "Your invoice has been successfully created/updated.", InformationType.Success);
                }
            }
        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();

        }
        protected override void OnDeactivated() {
            ObjectSpace.Committed -= ObjectSpace_Committed;
            ObjectSpace.Committing -= ObjectSpace_Committing;
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            components = new Container();
        }
    }
}
