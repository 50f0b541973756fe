/*
 * Lets users of a top-level expense list overwrite chosen fields of every selected expense at
 * once. The popup shows a fresh parameters object in its own object space, and each field there
 * has a paired Active flag. When the user accepts, only the fields whose flag is set are copied
 * onto each selected expense. The whole batch is then committed in one go.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Templates;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;

namespace NorneVio.Module.Controllers.Doc
{
    public class ExpenseController : ViewController
    {
        private IContainer components;
        private PopupWindowShowAction ExpenseBatchChange;

        public ExpenseController()
        {
            InitializeComponent();
            TargetObjectType = typeof(Expense);
            TargetViewType = ViewType.ListView;
            TargetViewNesting = Nesting.Root;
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
        private void ExpenseBatchChange_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // The parameters object lives in a separate object space, so values typed into the
            // popup do not touch the expense list's object space.
            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(BatchChangeParametersExpense));
            e.View = Application.CreateDetailView(objectSpace, objectSpace.CreateObject(typeof(BatchChangeParametersExpense)));
        }
        private void ExpenseBatchChange_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            BatchChangeParametersExpense parameters = (BatchChangeParametersExpense)e.PopupWindowViewCurrentObject;
            foreach (object obj in View.SelectedObjects)
            {
                Expense selectedObject = Helpers.Helpers.GetSelectedObjectByType<Expense>(obj, ObjectSpace);
                if (selectedObject != null)
                {
                    if (parameters.TaxActive)
                    {
                        // Reference fields are re-read by Id into this view's object space because
                        // the chosen Tax, Currency or ExpenseType belongs to the popup's space; an
                        // active but empty reference leaves the expense's current value in place.
                        if (parameters.Tax != null)
                        {
                            selectedObject.Tax = ObjectSpace.GetObjectByKey<Tax>(parameters.Tax.Id);
                        }
                    }
                    if (parameters.CurrencyActive)
                    {
                        if (parameters.Currency != null)
                        {
                            selectedObject.Currency = ObjectSpace.GetObjectByKey<Currency>(parameters.Currency.Id);
                        }
                    }
                    // Distribution, Notes and Payee are copied without a null check, so an active
                    // but empty one overwrites every selected expense with that empty value.
                    if (parameters.DistributionActive)
                    {
                        selectedObject.Distribution = parameters.Distribution;
                    }
                    if (parameters.NotesActive)
                    {
                        selectedObject.Notes = parameters.Notes;
                    }
                    if (parameters.PayeeActive)
                    {
                        selectedObject.Payee = parameters.Payee;
                    }
                    if (parameters.ExpenseTypeActive)
                    {
                        if (parameters.ExpenseType != null)
                        {
                            selectedObject.ExpenseType = ObjectSpace.GetObjectByKey<ExpenseType>(parameters.ExpenseType.Id);
                        }
                    }
                    // Save and DoTransactions run for each expense inside the loop, while the
                    // database commit happens only once, after every selected row has been
                    // updated.
                    selectedObject.Save();
                    selectedObject.DoTransactions();
                }
            }
            // The commit is skipped when nothing changed, for example when the selection held no
            // Expense.
            if (ObjectSpace.IsModified)
            {
                ObjectSpace.CommitChanges();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ExpenseBatchChange = new PopupWindowShowAction(components);
            ExpenseBatchChange.AcceptButtonCaption = null;
            ExpenseBatchChange.CancelButtonCaption = null;
            ExpenseBatchChange.Caption = "Batch change";
            ExpenseBatchChange.Category = "Edit";
            ExpenseBatchChange.ConfirmationMessage = null;
            ExpenseBatchChange.Id = "ExpenseBatchChange";
            ExpenseBatchChange.ImageName = "other.EditQuery";
            ExpenseBatchChange.PaintStyle = ActionItemPaintStyle.CaptionAndImage;
            ExpenseBatchChange.SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects;
            ExpenseBatchChange.Shortcut = "CtrlShiftW";
            ExpenseBatchChange.TargetViewType = ViewType.ListView;
            ExpenseBatchChange.ToolTip = "Change field values of the selected entries in batch mode";
            ExpenseBatchChange.TypeOfView = typeof(ListView);
            ExpenseBatchChange.CustomizePopupWindowParams += new CustomizePopupWindowParamsEventHandler(ExpenseBatchChange_CustomizePopupWindowParams);
            ExpenseBatchChange.Execute += new PopupWindowShowActionExecuteEventHandler(ExpenseBatchChange_Execute);
            Actions.Add(ExpenseBatchChange);
        }
    }
}
