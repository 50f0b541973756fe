/*
 * Adds lines to the invoice shown in the enclosing detail view, working from that invoice's nested
 * list of lines. One popup lists the invoice customer's jobs whose payment status is not invoiced
 * or partially invoiced, and another lists all expenses. When a popup is accepted, each chosen
 * record becomes a new line created in the invoice's object space, and an expense amount is
 * converted from the expense currency to the invoice currency at the invoice date. A third action
 * re-reads job data into the current line. The popup handlers reach the invoice through the
 * NestedFrame's parent detail view, so they create nothing outside a nested frame.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using System;

namespace NorneVio.Module.Controllers.Doc
{
    public partial class InvoiceDetailsController : ViewController
    {
        /// <summary>
        /// Binds the controller to invoice lines shown in the two view ids, which are given as one
        /// semicolon-separated string.
        /// </summary>
        public InvoiceDetailsController()
        {
            InitializeComponent();
            TargetObjectType = typeof(InvoiceDetail);
            TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            TargetViewId = "Invoice_InvoiceDetailCollection_ListView;Invoice_InvoiceDetailCollection_ListView_Add";
        }
        protected override void OnActivated()
        {
            base.OnActivated();
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }

        /// <summary>
        /// Runs when the job popup is accepted; an empty selection changes nothing.
        /// </summary>
        private void InvoiceAddJobAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            if (e.PopupWindowViewSelectedObjects.Count < 1)
            {
                return;
            }

            // Popup lists in server or data-view modes return XafInstantFeedbackRecord or
            // XafDataViewRecord wrappers instead of TranslationJob objects, so each entry is
            // resolved to a job in this controller's object space, either by key or through
            // GetObject.
            foreach (object selectedObject in e.PopupWindowViewSelectedObjects)
            {
                TranslationJob translationJob = null;

                if (selectedObject is TranslationJob)
                {
                    translationJob = (TranslationJob)selectedObject;
                }
                else if (selectedObject is XafInstantFeedbackRecord)
                {
                    translationJob = ObjectSpace.GetObjectByKey<TranslationJob>(((XafInstantFeedbackRecord)selectedObject).ObjectKeyValue);
                }
                else if (selectedObject is XafDataViewRecord)
                {
                    translationJob = (TranslationJob)ObjectSpace.GetObject(selectedObject);
                }
                // A selection that resolves to no job ends the whole loop, so lines already
                // created for earlier selections stay and later selections are not added.
                if (translationJob == null)
                {
                    return;
                }

                // The invoice is the current object of the detail view that hosts this nested
                // list; if any link in that chain is missing, no line is created for this job.
                if (Frame is NestedFrame)
                {
                    if (((NestedFrame)Frame).ViewItem.View is DetailView detailView)
                    {
                        if (detailView.CurrentObject is Invoice)
                        {
                            Invoice invoice = (Invoice)detailView.CurrentObject;
                            InvoiceDetail invoiceDetail = detailView.ObjectSpace.CreateObject<InvoiceDetail>();
                            invoiceDetail.Invoice = invoice;
                            // The line lives in the invoice's object space, so the job, which came
                            // from another object space, is fetched into that same space before it
                            // is assigned.
                            invoiceDetail.TranslationJob = detailView.ObjectSpace.GetObject<TranslationJob>(translationJob);
                            invoiceDetail.Save();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds the job picker, a maximized lookup list over a nested object space of the current
        /// one.
        /// </summary>
        private void InvoiceAddJobAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            CollectionSource cs = new CollectionSource(ObjectSpace.CreateNestedObjectSpace(), typeof(TranslationJob));
            ListView lv = Application.CreateListView("TranslationJob_LookupListView", cs, false);
            lv.Closed += (s, args) => cs.ObjectSpace.Dispose();
            // Only jobs with payment status NotInvoiced or PartiallyInvoiced are listed, so fully
            // invoiced jobs are not offered.
            lv.CollectionSource.Criteria["StatusPayment"] = CriteriaOperator.Parse("[StatusPayment] = ##Enum#NorneVio.Module.BusinessObjects.Enums.JobStatusPayment,NotInvoiced# Or [StatusPayment] = ##Enum#NorneVio.Module.BusinessObjects.Enums.JobStatusPayment,PartiallyInvoiced#");

            e.Maximized = true;
            e.View = lv;

            if (Frame is NestedFrame)
            {
                if (((NestedFrame)Frame).ViewItem.View is DetailView detailView)
                {
                    if (detailView.CurrentObject is Invoice)
                    {
                        Invoice invoice = (Invoice)detailView.CurrentObject;
                        if (invoice == null)
                        {
                            return;
                        }
                        if (invoice.Customer != null)
                        {
                            // The keyed criterion narrows the list to the invoice's customer; if
                            // the invoice has no customer, matching jobs of all customers are
                            // shown.
                            lv.CollectionSource.Criteria["Customer"] = new BinaryOperator("Customer", invoice.Customer);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Needs exactly one selected line and reads it from View.CurrentObject, resolving list
        /// wrappers the same way as the job popup before calling LoadJobData.
        /// </summary>
        private void InvoiceReloadJobDataAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            object selectedObject = View.CurrentObject;
            InvoiceDetail invoiceDetail = null;

            if (selectedObject is InvoiceDetail)
            {
                invoiceDetail = (InvoiceDetail)selectedObject;
            }
            else if (selectedObject is XafInstantFeedbackRecord)
            {
                invoiceDetail = ObjectSpace.GetObjectByKey<InvoiceDetail>(((XafInstantFeedbackRecord)selectedObject).ObjectKeyValue);
            }
            else if (selectedObject is XafDataViewRecord)
            {
                invoiceDetail = (InvoiceDetail)ObjectSpace.GetObject(selectedObject);
            }
            // Nothing happens when the current object does not resolve to an invoice line.
            if (invoiceDetail == null)
            {
                return;
            }
            invoiceDetail.LoadJobData();
        }

        /// <summary>
        /// Lists every expense in a maximized view; unlike the job picker, no customer or status
        /// filter applies.
        /// </summary>
        private void InvoiceAddExpenseAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            ListView lv = Application.CreateListView(typeof(Expense), false);
            e.Maximized = true;
            e.View = lv;
        }

        /// <summary>
        /// Turns each accepted expense into an invoice line that has no translation job.
        /// </summary>
        private void InvoiceAddExpenseAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            if (e.PopupWindowViewSelectedObjects.Count < 1)
            {
                return;
            }

            if (Frame is NestedFrame)
            {
                if (((NestedFrame)Frame).ViewItem.View is DetailView detailView)
                {
                    if (detailView.CurrentObject is Invoice)
                    {
                        Invoice invoice = (Invoice)detailView.CurrentObject;
                        foreach (object selectedObject in e.PopupWindowViewSelectedObjects)
                        {
                            Expense expense = null;
                            if (selectedObject is Expense)
                            {
                                expense = (Expense)selectedObject;
                            }
                            else if (selectedObject is XafInstantFeedbackRecord)
                            {
                                expense = ObjectSpace.GetObjectByKey<Expense>(((XafInstantFeedbackRecord)selectedObject).ObjectKeyValue);
                            }
                            else if (selectedObject is XafDataViewRecord)
                            {
                                expense = (Expense)ObjectSpace.GetObject(selectedObject);
                            }

                            // Selections that do not resolve are skipped one at a time, so the
                            // remaining expenses still become lines.
                            if (expense != null)
                            {
                                InvoiceDetail invoiceDetail = detailView.ObjectSpace.CreateObject<InvoiceDetail>();
                                invoiceDetail.Invoice = invoice;
                                invoiceDetail.Notes = expense.Notes;
                                if (expense.ExpenseType != null)
                                {
                                    // The expense type's name becomes the line description; with
                                    // no type, the description keeps its default.
                                    invoiceDetail.Description = expense.ExpenseType.Name;
                                }
                                // The invoice date, not the expense date, is passed as the
                                // conversion date, and a missing currency on either side passes a
                                // null id to CurrencyCast.
                                invoiceDetail.Amount = Helpers.Helpers.CurrencyCast(ObjectSpace, invoice.Date, expense.Amount, expense.Currency?.Id, invoice.Currency?.Id);
                                invoiceDetail.Save();
                            }
                        }
                    }
                }
            }
        }
    }
}
