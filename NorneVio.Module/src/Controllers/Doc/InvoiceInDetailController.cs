/*
 * Adds lines to an incoming invoice from two popup pick lists shown over the nested list of its
 * detail lines. For each action, CustomizePopupWindowParams finds the invoice through the nested
 * frame's outer detail view. It checks the invoice type, and the contractor for assignments, then
 * builds a filtered list view over a nested object space. Execute then walks the chosen rows,
 * resolves each one into an object, and creates one InvoiceInDetail per row in the outer detail
 * view's object space. InitializeComponent must run in the constructor so both actions exist and
 * their handlers are wired before the controller is activated.
 */
using System;
using System.Linq;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Enums;

namespace NorneVio.Module.Controllers.Doc
{
    public class InvoiceInDetailController : ViewController
    {
        private IContainer components;
        private PopupWindowShowAction InvoiceInAddAssignmentAction;
        private PopupWindowShowAction InvoiceInAddExpenseAction;

        public InvoiceInDetailController()
        {
            InitializeComponent();

            // Base
            TargetObjectType = typeof(NorneVio.Module.BusinessObjects.Doc.InvoiceInDetail);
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

        #region Actions
        private void InvoiceInAddAssignmentAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // From detail view
            InvoiceIn iin = null;
            // The action runs in the nested list of detail lines, so the invoice is the current
            // object of the detail view that hosts the nested frame; outside a nested frame, or
            // when that view shows something else, iin stays null.
            if (Frame is NestedFrame)
            {
                if (((NestedFrame)Frame).ViewItem.View is DetailView &&
                    ((DetailView)((NestedFrame)Frame).ViewItem.View).CurrentObject is InvoiceIn)
                {
                    iin = (InvoiceIn)((DetailView)((NestedFrame)Frame).ViewItem.View).CurrentObject;
                }
            }

            if (iin == null)
            {
                // Throwing a UserFriendlyException here stops the popup from opening and shows the
                // text to the user, so no list appears without a usable invoice.
                throw new UserFriendlyException("Can't execute this action.");
            }

            if (iin.InvoiceType != IncomingInvoiceType.FromContractor)
            {
                throw new UserFriendlyException("To add assignments, invoice type must be set to 'From contractor'.");
            }

            if (iin.Contractor == null)
            {
                throw new UserFriendlyException("Contractor has not been selected.");
            }

            // The pick list works in a nested object space of this controller's space, so browsing
            // it does not touch the objects being edited; chosen objects are mapped back in
            // Execute.
            var cs = new CollectionSource(ObjectSpace.CreateNestedObjectSpace(), typeof(TranslationAssignment));
            var lv = Application.CreateListView("TranslationAssignment_ListView", cs, false);
            lv.Closed += (s, args) => cs.ObjectSpace.Dispose();

            // Keeps only assignments whose payment status is not invoiced or invoiced partially,
            // so fully invoiced ones are left out.
            lv.CollectionSource.Criteria["StatusPayment"] = DevExpress.Data.Filtering.CriteriaOperator.Parse("[StatusPayment] = ##Enum#Assignment payment status,NotInvoiced# Or [StatusPayment] = ##Enum#Assignment payment status,InvoicedPartially#");

            // The named criterion keeps only the invoice contractor's assignments, and it applies
            // together with the status criterion.
            lv.CollectionSource.Criteria["Contractor"] = new DevExpress.Data.Filtering.BinaryOperator("Contractor", iin.Contractor);

            e.Maximized = true;
            e.View = lv;
        }
        private void InvoiceInAddAssignmentAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            if (e.PopupWindowViewSelectedObjects.Count < 1)
            {
                return;
            }

            foreach (var selectedObject in e.PopupWindowViewSelectedObjects)
            {
                // The helper resolves the row against this controller's object space and returns
                // null when it cannot.
                TranslationAssignment selectedAssignment = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignment>(selectedObject, ObjectSpace);

                // A row that does not resolve ends the whole loop: with three rows picked and the
                // second unresolved, only the first gets a line.
                if (selectedAssignment == null)
                {
                    return;
                }

                if (Frame is NestedFrame)
                {
                    if (((NestedFrame)Frame).ViewItem.View is DetailView &&
                    ((DetailView)((NestedFrame)Frame).ViewItem.View).CurrentObject is InvoiceIn)
                    {
                        InvoiceIn iin = (InvoiceIn)((DetailView)((NestedFrame)Frame).ViewItem.View).CurrentObject;

                        // The line is created in the object space of the detail view that shows
                        // the invoice, so it shares a space with iin and is tracked with the
                        // invoice's other changes.
                        var newObject = ((DetailView)((NestedFrame)Frame).ViewItem.View).ObjectSpace.CreateObject<InvoiceInDetail>();
                        newObject.Invoice = iin;
                        // GetObject maps the assignment into the detail view's object space, so
                        // the line and the assignment it references belong to the same space.
                        newObject.TranslationAssignment = ((DetailView)((NestedFrame)Frame).ViewItem.View).ObjectSpace.GetObject(selectedAssignment);
                        newObject.Save();
                    }
                }
            }
        }
        private void InvoiceInAddExpenseAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // From detail view
            InvoiceIn iin = null;
            if (Frame is NestedFrame)
            {
                if (((NestedFrame)Frame).ViewItem.View is DetailView &&
                    ((DetailView)((NestedFrame)Frame).ViewItem.View).CurrentObject is InvoiceIn)
                {
                    iin = (InvoiceIn)((DetailView)((NestedFrame)Frame).ViewItem.View).CurrentObject;
                }
            }

            if (iin == null)
            {
                throw new UserFriendlyException("Can't execute this action.");
            }

            // Expenses need the External type while assignments need 'From contractor', so one
            // invoice cannot take both kinds of line through these actions.
            if (iin.InvoiceType != IncomingInvoiceType.External)
            {
                throw new UserFriendlyException("To add expenses, invoice type must be set to 'External'.");
            }

            var cs = new CollectionSource(ObjectSpace.CreateNestedObjectSpace(), typeof(Expense));
            var lv = Application.CreateListView("Expense_ListView", cs, false);
            lv.Closed += (s, args) => cs.ObjectSpace.Dispose();

            cs.Sorting.Add(new SortProperty("Date", DevExpress.Xpo.DB.SortingDirection.Descending));

            e.Maximized = true;
            e.View = lv;
        }
        private void InvoiceInAddExpenseAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            if (e.PopupWindowViewSelectedObjects.Count < 1)
            {
                return;
            }

            foreach (var selectedObject in e.PopupWindowViewSelectedObjects)
            {
                Expense selectedExpense = Helpers.Helpers.GetSelectedObjectByType<Expense>(selectedObject, ObjectSpace);

                // Unlike the assignment loop, a row that does not resolve is skipped and the
                // remaining rows are still processed.
                if (selectedExpense != null)
                { 
                    if (Frame is NestedFrame)
                    {
                        if (((NestedFrame)Frame).ViewItem.View is DetailView &&
                        ((DetailView)((NestedFrame)Frame).ViewItem.View).CurrentObject is InvoiceIn)
                        {
                            InvoiceIn iin = (InvoiceIn)((DetailView)((NestedFrame)Frame).ViewItem.View).CurrentObject;

                            var newDetail = ((DetailView)((NestedFrame)Frame).ViewItem.View).ObjectSpace.CreateObject<InvoiceInDetail>();
                            newDetail.Invoice = iin;
                            newDetail.Description = selectedExpense.Notes;
                            // Conversion uses the invoice date, not the expense date, and passes
                            // currency ids through ?. so a missing currency on either side gives a
                            // null id instead of an exception.
                            newDetail.Amount = Helpers.Helpers.CurrencyCast(ObjectSpace, iin.Date, selectedExpense.Amount, selectedExpense.Currency?.Id, iin.Currency?.Id);
                            newDetail.Save();
                        }
                    }
                }
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both actions target only nested list views; the assignment action has an empty view id
        /// and so no view restriction, while the expense action appears only on the invoice's
        /// detail-line collection list.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            InvoiceInAddAssignmentAction = new PopupWindowShowAction(components);
            InvoiceInAddExpenseAction = new PopupWindowShowAction(components);
            // 
            // InvoiceInAddAssignmentAction
            // 
            InvoiceInAddAssignmentAction.AcceptButtonCaption = null;
            InvoiceInAddAssignmentAction.CancelButtonCaption = null;
            InvoiceInAddAssignmentAction.Caption = "Add assignment(s)";
            InvoiceInAddAssignmentAction.Category = "ObjectsCreation";
            InvoiceInAddAssignmentAction.ConfirmationMessage = null;
            InvoiceInAddAssignmentAction.Id = "InvoiceInAddAssignmentAction";
            InvoiceInAddAssignmentAction.ImageName = "Actions_AddCircled";
            InvoiceInAddAssignmentAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            InvoiceInAddAssignmentAction.TargetViewId = "";
            InvoiceInAddAssignmentAction.TargetViewNesting = Nesting.Nested;
            InvoiceInAddAssignmentAction.TargetViewType = ViewType.ListView;
            InvoiceInAddAssignmentAction.ToolTip = "Add one or multiple assignments to the invoice";
            InvoiceInAddAssignmentAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            InvoiceInAddAssignmentAction.CustomizePopupWindowParams += new CustomizePopupWindowParamsEventHandler(InvoiceInAddAssignmentAction_CustomizePopupWindowParams);
            InvoiceInAddAssignmentAction.Execute += new PopupWindowShowActionExecuteEventHandler(InvoiceInAddAssignmentAction_Execute);
            // 
            // InvoiceInAddExpenseAction
            // 
            InvoiceInAddExpenseAction.AcceptButtonCaption = null;
            InvoiceInAddExpenseAction.CancelButtonCaption = null;
            InvoiceInAddExpenseAction.Caption = "Add expense(s)";
            InvoiceInAddExpenseAction.Category = "ObjectsCreation";
            InvoiceInAddExpenseAction.ConfirmationMessage = null;
            InvoiceInAddExpenseAction.Id = "InvoiceInAddExpenseAction";
            InvoiceInAddExpenseAction.ImageName = "Actions_AddCircled";
            InvoiceInAddExpenseAction.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            InvoiceInAddExpenseAction.TargetViewId = "InvoiceIn_InvoiceInDetailCollection_ListView";
            InvoiceInAddExpenseAction.TargetViewNesting = Nesting.Nested;
            InvoiceInAddExpenseAction.TargetViewType = ViewType.ListView;
            InvoiceInAddExpenseAction.ToolTip = "Add one or multiple assignments to the invoice";
            InvoiceInAddExpenseAction.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            InvoiceInAddExpenseAction.CustomizePopupWindowParams += new CustomizePopupWindowParamsEventHandler(InvoiceInAddExpenseAction_CustomizePopupWindowParams);
            InvoiceInAddExpenseAction.Execute += new PopupWindowShowActionExecuteEventHandler(InvoiceInAddExpenseAction_Execute);
            // 
            // InvoiceInDetailController
            // 
            Actions.Add(InvoiceInAddAssignmentAction);
            Actions.Add(InvoiceInAddExpenseAction);
        }
    }
}
