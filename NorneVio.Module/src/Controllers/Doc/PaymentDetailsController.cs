/*
 * Adds payment lines to a customer payment from a popup list of invoices that still have an amount
 * due. CustomizePopupWindowParams builds that list in a nested object space and, when the payment
 * in the outer detail view has a customer, narrows it to that customer. Execute resolves each
 * chosen row to an Invoice and creates a PaymentDetail for it in the outer detail view's object
 * space. The constructor limits the controller to the payment's detail-line list view after
 * InitializeComponent creates the action.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;
using System.Linq;

namespace NorneVio.Module.Controllers.Doc
{
    public class PaymentDetailsController : ViewController
    {
        private System.ComponentModel.IContainer components;
        private PopupWindowShowAction PaymentAddInvoiceAction;

        public PaymentDetailsController()
        {
            InitializeComponent();
            
            // Base
            TargetObjectType = typeof(NorneVio.Module.BusinessObjects.Doc.PaymentDetail);
            TargetViewId = "Payment_PaymentDetailCollection_ListView";
            TargetViewType = ViewType.ListView;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
        }
        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }

        private void PaymentAddInvoiceAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            var cs = new CollectionSource(ObjectSpace.CreateNestedObjectSpace(), typeof(Invoice));
            var lv = Application.CreateListView("Invoice_LookupListView", cs, false);
            lv.Closed += (s, args) => cs.ObjectSpace.Dispose();
            // Only invoices whose AmountDue is above zero are listed, so settled invoices are left
            // out.
            lv.CollectionSource.Criteria["AmountDue"] = CriteriaOperator.Parse("[AmountDue]>0");

            var dateColumn = ((DevExpress.ExpressApp.Model.IModelListView)lv.Model).Columns[nameof(Invoice.Date)];
            if (dateColumn != null)
            {
                dateColumn.SortIndex = 0;
                dateColumn.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
            }

            e.Maximized = true;
            e.View = lv;

            // Criteria added after e.View is set still apply, because lv is the same object the
            // popup will show.
            if (Frame is NestedFrame)
            {
                if (((NestedFrame)Frame).ViewItem.View is DetailView &&
                    ((DetailView)((NestedFrame)Frame).ViewItem.View).CurrentObject is Payment)
                {
                    Payment pmnt = (Payment)((DetailView)((NestedFrame)Frame).ViewItem.View).CurrentObject;

                    if (pmnt == null)
                    {
                        return;
                    }

                    // Without a customer on the payment, no customer criterion is added, and every
                    // customer's invoices with an amount due are listed.
                    if (pmnt.Customer != null)
                    {
                        lv.CollectionSource.Criteria["Customer"] = new BinaryOperator("Customer", pmnt.Customer);
                    }
                }
            }
        }
        private void PaymentAddInvoiceAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            if (e.PopupWindowViewSelectedObjects.Count < 1)
            {
                return;
            }

            foreach (var selectedObject in e.PopupWindowViewSelectedObjects)
            {
                Invoice selectedInvoice = null;

                // The row type depends on how the list loads its data: a plain Invoice is used as
                // it is, an instant-feedback record is looked up by its key, and a data-view
                // record is resolved with GetObject.
                if (selectedObject is Invoice)
                {
                    selectedInvoice = (Invoice)selectedObject;
                }
                else if (selectedObject is DevExpress.ExpressApp.XafInstantFeedbackRecord)
                {
                    selectedInvoice = ObjectSpace.GetObjectByKey<Invoice>(((DevExpress.ExpressApp.XafInstantFeedbackRecord)selectedObject).ObjectKeyValue);
                }
                else if (selectedObject is DevExpress.ExpressApp.XafDataViewRecord)
                {
                    selectedInvoice = (Invoice)ObjectSpace.GetObject(selectedObject);
                }

                if (selectedInvoice == null)
                {
                    // An unresolved row stops the loop, so the rows after it get no line.
                    return;
                }

                if (Frame is NestedFrame)
                {
                    var detailView = ((NestedFrame)Frame).ViewItem.View as DetailView;
                    if (detailView == null)
                    {
                        return;
                    }

                    // Assumes the outer detail view shows a Payment; any other current object
                    // makes this cast throw.
                    var payment = (Payment)detailView.CurrentObject;

                    PaymentDetail paymentDetail = detailView.ObjectSpace.CreateObject<PaymentDetail>();
                    paymentDetail.Payment = payment;
                    // Maps the invoice into the detail view's object space, so the new line and
                    // its invoice belong to the same space.
                    paymentDetail.Invoice = detailView.ObjectSpace.GetObject(selectedInvoice);
                    paymentDetail.Save();
                }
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

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            PaymentAddInvoiceAction = new PopupWindowShowAction(components);
            // 
            // PaymentAddInvoiceAction
            // 
            PaymentAddInvoiceAction.AcceptButtonCaption = null;
            PaymentAddInvoiceAction.CancelButtonCaption = null;
            PaymentAddInvoiceAction.Caption = "Add invoice(s)";
            PaymentAddInvoiceAction.Category = "ObjectsCreation";
            PaymentAddInvoiceAction.ConfirmationMessage = null;
            PaymentAddInvoiceAction.Id = "PaymentAddInvoiceAction";
            PaymentAddInvoiceAction.ImageName = "Actions_AddCircled";
            PaymentAddInvoiceAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            PaymentAddInvoiceAction.TargetViewNesting = Nesting.Nested;
            PaymentAddInvoiceAction.TargetViewType = ViewType.ListView;
            PaymentAddInvoiceAction.ToolTip = "Add invoices to the payment";
            PaymentAddInvoiceAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            PaymentAddInvoiceAction.CustomizePopupWindowParams += new CustomizePopupWindowParamsEventHandler(PaymentAddInvoiceAction_CustomizePopupWindowParams);
            PaymentAddInvoiceAction.Execute += new PopupWindowShowActionExecuteEventHandler(PaymentAddInvoiceAction_Execute);
            // 
            // PaymentDetailsController
            // 
            Actions.Add(PaymentAddInvoiceAction);
        }
    }
}
