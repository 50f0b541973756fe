/*
 * Adds lines to an outgoing payment from a popup list of incoming invoices with an amount due,
 * narrowed to the payment's contractor when one is set. The popup handler builds that list in a
 * nested object space. Execute resolves each chosen row with the shared helper and creates a
 * PaymentOutDetail bound to the PaymentOut shown in the outer detail view, in that view's object
 * space. The constructor limits the controller to the payment's detail-line list view.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;
using System.Linq;

namespace NorneVio.Module.Controllers.Doc
{
    public class PaymentOutDetailsController : ViewController
    {
        private System.ComponentModel.IContainer components;
        private PopupWindowShowAction PaymentOutAddInvoiceAction;

        public PaymentOutDetailsController()
        {
            InitializeComponent();
            
            // Base
            TargetObjectType = typeof(NorneVio.Module.BusinessObjects.Doc.PaymentOutDetail);
            TargetViewType = ViewType.ListView;
            TargetViewId = "PaymentOut_PaymentOutDetailCollection_ListView";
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

        private void PaymentOutAddInvoiceAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            var cs = new CollectionSource(ObjectSpace.CreateNestedObjectSpace(), typeof(InvoiceIn));
            var lv = Application.CreateListView("InvoiceIn_ListView", cs, false);
            lv.Closed += (s, args) => cs.ObjectSpace.Dispose();
            // Incoming invoices with no amount due are left out of the list.
            lv.CollectionSource.Criteria["AmountDue"] = CriteriaOperator.Parse("[AmountDue]>0");

            if (Frame is NestedFrame)
            {
                if (((NestedFrame)Frame).ViewItem.View is DetailView &&
                    ((DetailView)((NestedFrame)Frame).ViewItem.View).CurrentObject is PaymentOut)
                {
                    PaymentOut paymentOut = (PaymentOut)((DetailView)((NestedFrame)Frame).ViewItem.View).CurrentObject;

                    // With no contractor set, no criterion is added and every contractor's open
                    // incoming invoices are shown.
                    if (paymentOut != null && paymentOut.Contractor != null)
                    {
                        lv.CollectionSource.Criteria["Contractor"] = new BinaryOperator("Contractor", paymentOut.Contractor);
                    }
                }
            }

            var dateColumn = lv.Model.Columns[nameof(Invoice.Date)];
            if (dateColumn != null)
            {
                dateColumn.SortIndex = 0;
                dateColumn.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
            }

            e.Maximized = true;
            e.View = lv;
        }
        private void PaymentOutAddInvoiceAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            if (e.PopupWindowViewSelectedObjects.Count < 1)
            {
                return;
            }

            foreach (var selectedObject in e.PopupWindowViewSelectedObjects)
            {
                // The helper resolves the row against this controller's object space and returns
                // null when it cannot.
                InvoiceIn selectedInvoice = Helpers.Helpers.GetSelectedObjectByType<InvoiceIn>(selectedObject, ObjectSpace);

                // A null result ends the loop, leaving the later rows without lines.
                if (selectedInvoice == null)
                {
                    return;
                }

                if (Frame is NestedFrame)
                {
                    var detailView = ((NestedFrame)Frame).ViewItem.View as DetailView;
                    if (detailView == null)
                    {
                        return;
                    }

                    // Assumes the outer detail view shows a PaymentOut; any other current object
                    // makes this cast throw.
                    var paymentOut = (PaymentOut)detailView.CurrentObject;

                    PaymentOutDetail paymentOutDetail = detailView.ObjectSpace.CreateObject<PaymentOutDetail>();
                    paymentOutDetail.PaymentOut = paymentOut;
                    // Maps the invoice into the detail view's object space, the space the new line
                    // lives in.
                    paymentOutDetail.Invoice = detailView.ObjectSpace.GetObject(selectedInvoice);
                    paymentOutDetail.Save();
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

        /// <summary>
        /// The action is created inside the components container, which Dispose releases, and is
        /// added to Actions so it shows in nested list views.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            PaymentOutAddInvoiceAction = new PopupWindowShowAction(components);
            // 
            // PaymentOutAddInvoiceAction
            // 
            PaymentOutAddInvoiceAction.AcceptButtonCaption = null;
            PaymentOutAddInvoiceAction.CancelButtonCaption = null;
            PaymentOutAddInvoiceAction.Caption = "Add invoice(s)";
            PaymentOutAddInvoiceAction.Category = "ObjectsCreation";
            PaymentOutAddInvoiceAction.ConfirmationMessage = null;
            PaymentOutAddInvoiceAction.Id = "PaymentOutAddInvoiceAction";
            PaymentOutAddInvoiceAction.ImageName = "Actions_AddCircled";
            PaymentOutAddInvoiceAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            PaymentOutAddInvoiceAction.TargetViewNesting = Nesting.Nested;
            PaymentOutAddInvoiceAction.TargetViewType = ViewType.ListView;
            PaymentOutAddInvoiceAction.ToolTip = "Add one or multipe invoices to the payment";
            PaymentOutAddInvoiceAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            PaymentOutAddInvoiceAction.CustomizePopupWindowParams += new CustomizePopupWindowParamsEventHandler(PaymentOutAddInvoiceAction_CustomizePopupWindowParams);
            PaymentOutAddInvoiceAction.Execute += new PopupWindowShowActionExecuteEventHandler(PaymentOutAddInvoiceAction_Execute);
            // 
            // PaymentOutDetailsController
            // 
            Actions.Add(PaymentOutAddInvoiceAction);
        }
    }
}
