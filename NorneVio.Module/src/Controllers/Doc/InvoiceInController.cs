/*
 * Guards and extends supplier invoice screens. In a detail view it hooks the object space commit
 * to refuse an attached invoice file larger than 2048000 bytes, and it links the upload object
 * back to its invoice. The hook is removed on deactivation under the same detail-view test. In any
 * view, users in the Vendor role cannot see the payment action. That action commits pending edits,
 * collects the selected invoices, requires them to share one contractor and one currency, and
 * opens a new outgoing payment built from them in a fresh or nested object space.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Office.Utils;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace NorneVio.Module.Controllers.Doc
{
    public partial class InvoiceInController : ViewController
    {
        public InvoiceInController()
        {
            InitializeComponent();
            TargetObjectType = typeof(InvoiceIn);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            if (View is DetailView)
            {
                ObjectSpace.Committing += ObjectSpace_Committing;
                // Lets changes to non-persistent members mark the object space as modified, so
                // such edits count as unsaved changes.
                ObjectSpace.NonPersistentChangesEnabled = true;

                InvoiceIn invoiceIn = (InvoiceIn)View.CurrentObject;
                if (invoiceIn != null)
                {
                    if (invoiceIn.InvoiceFileUpload != null)
                    {
                        // Points the upload object back at the invoice that owns it.
                        invoiceIn.InvoiceFileUpload.InvoiceIn = invoiceIn;
                    }
                }
            }

            object user = SecuritySystem.CurrentUser;
            // Vendor users lose the payment action; for current users of any other type, the
            // Security entry is left unchanged.
            if (user is PermissionPolicyUserEvvavo)
            {
                if (((PermissionPolicyUserEvvavo)user).IsUserInRole("Vendor"))
                {
                    InvoiceInCreatePaymentAction.Active["Security"] = false;
                }
                else
                {
                    InvoiceInCreatePaymentAction.Active["Security"] = true;
                }
            }
        }

        private void ObjectSpace_Committing(object sender, CancelEventArgs e)
        {
            if (View.CurrentObject is InvoiceIn invoiceIn)
            {
                if (invoiceIn.InvoiceFile != null)
                {
                    // 2048000 bytes is 2000 × 1024. A 2,100,000-byte file is refused and the
                    // commit is cancelled, while a file of exactly 2048000 bytes passes and an
                    // empty file is never refused.
                    if (!invoiceIn.InvoiceFile.File.IsEmpty && invoiceIn.InvoiceFile.File.Size > 2048000)
                    {
                        Helpers.Helpers.ShowMessage(Application, "Invoice files size must be up to 2 Mb.", DevExpress.ExpressApp.InformationType.Error, timer: null, focusDelegate: null, focus: true);
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            if (View is DetailView)
            {
                ObjectSpace.Committing -= ObjectSpace_Committing;
            }
            base.OnDeactivated();
        }

        private void InvoiceInCreatePaymentAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Pending edits are committed first, so the invoices read for the payment match what
            // is stored.
            if (ObjectSpace.IsModified)
            {
                ObjectSpace.CommitChanges();
            }

            List<InvoiceIn> selectedItems = new List<InvoiceIn>();
            foreach (object selectionContextObject in View.SelectedObjects)
            {
                InvoiceIn item = Helpers.Helpers.GetSelectedObjectByType<InvoiceIn>(selectionContextObject, ObjectSpace);
                if (item != null)
                {
                    selectedItems.Add(item);
                }
            }
            if (!selectedItems.Any())
            {
                return;
            }

            // Distinct compares the contractor values, so invoices from two contractors, or one
            // invoice without a contractor mixed with others, stop the action with a warning.
            if (selectedItems.Select(x => x.Contractor).Distinct().Count() > 1)
            {
                Helpers.Helpers.ShowMessage(Application, null, DevExpress.ExpressApp.InformationType.Warning, "Captions\\messages", "CantCreatePaymentOutContractor", true);
                return;
            }
            if (selectedItems.Select(x => x.Currency).Distinct().Count() > 1)
            {
                Helpers.Helpers.ShowMessage(Application, null, DevExpress.ExpressApp.InformationType.Warning, "Captions\\messages", "CantCreatePaymentCurrency", true);
                return;
            }

            IObjectSpace os = ObjectSpace;
            bool isRootObjectSpace = false;
            // A root view with a regular object space gets an independent object space and a root
            // detail view; otherwise the payment goes into a nested space of the current one, and
            // its changes flow into that space when committed.
            if (!(ObjectSpace is DevExpress.ExpressApp.Xpo.XPNestedObjectSpace) && View.IsRoot)
            {
                os = Application.CreateObjectSpace();
                isRootObjectSpace = true;
            }
            else
            {
                os = Application.CreateNestedObjectSpace(ObjectSpace);
            }
            PaymentOut paymentOut = os.CreateObject<PaymentOut>();
            paymentOut.CreateOnBasisOfInvoices(selectedItems);
            DetailView detailView = Application.CreateDetailView(os, paymentOut, isRootObjectSpace);
            // Shows the new payment without committing it.
            e.ShowViewParameters.CreatedView = detailView;
        }
    }
}
