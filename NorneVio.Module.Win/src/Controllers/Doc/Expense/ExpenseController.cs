/*
 * Shows a running total of the expenses selected in an expense list view, in a label docked to the
 * bottom of the window form. On activation the label is added once per form and the list's
 * SelectionChanged event is hooked. Each selection change gathers the selected Expense objects,
 * whatever record type the list mode yields. It then writes their count, their sum in the user's
 * base currency and a sum for each distinct original currency into that label. Deactivation
 * removes the label and unhooks the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;

namespace NorneVio.Module.Win.Controllers.Doc.Expense
{
    public class ExpenseController : ViewController
    {
        /// <summary>
        /// Holds the label this instance created. It stays null when the form already had a control
        /// named summaryLabel, and in that case selection changes do not update any text.
        /// </summary>
        Label hintLabel = null;
        private System.ComponentModel.IContainer components;

        public ExpenseController()
        {
            InitializeComponent();
            TargetObjectType = typeof(NorneVio.Module.BusinessObjects.Doc.Expense);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (View is DevExpress.ExpressApp.ListView && Frame.Template is Form)
            {
                var frm = (Form)Frame.Template;
                // The name check stops repeated activations on the same form from docking more
                // than one label at its bottom.
                if (!frm.Controls.ContainsKey("summaryLabel"))
                {
                    hintLabel = new Label();
                    hintLabel.Name = "summaryLabel";
                    hintLabel.Height = 46;
                    hintLabel.Dock = DockStyle.Bottom;
                    frm.Controls.Add(hintLabel);
                }
                ((DevExpress.ExpressApp.ListView)View).SelectionChanged += List_SelectionChanged;
            }
        }

        void List_SelectionChanged(object sender, EventArgs e)
        {
            if (hintLabel == null)
            {
                return;
            }
            var expenses = new List<NorneVio.Module.BusinessObjects.Doc.Expense>();
            // Selected items arrive as Expense objects in client mode, as XafInstantFeedbackRecord
            // in instant-feedback mode and as XafDataViewRecord in data-view mode. The last two
            // are resolved back to Expense objects through the object space.
            foreach (object o in View.SelectedObjects)
            {
                if (o is NorneVio.Module.BusinessObjects.Doc.Expense)
                {
                    expenses.Add((NorneVio.Module.BusinessObjects.Doc.Expense)o);
                }
                else if (o is XafInstantFeedbackRecord)
                {
                    NorneVio.Module.BusinessObjects.Doc.Expense item = ObjectSpace.GetObjectByKey<NorneVio.Module.BusinessObjects.Doc.Expense>(((XafInstantFeedbackRecord)o).ObjectKeyValue);
                    if (item != null)
                    {
                        expenses.Add(item);
                    }
                }
                else if (o is XafDataViewRecord)
                {
                    var row = ((NorneVio.Module.BusinessObjects.Doc.Expense)ObjectSpace.GetObject(o));
                    if (row != null)
                    {
                        expenses.Add(row);
                    }
                }
            }

            // With nothing selected, the label keeps the text from the previous selection.
            if (expenses.Any())
            {
                var text = CaptionHelper.GetLocalizedText(@"Captions\totals", "SelRows");
                var textBase = CaptionHelper.GetLocalizedText(@"Captions\totals", "BaseCur");
                var textIncl = CaptionHelper.GetLocalizedText(@"Captions\totals", "Incl");
                var sumBase = expenses.Sum(x => x.AmountBase).ToString("N2");
                var label = text + $" ({expenses.Count}):" + Environment.NewLine + textBase + ": " + sumBase + " " + NorneVio.Module.Helpers.Helpers.GetUserBaseCurrencyName(ObjectSpace);

                // Expenses without a currency still count in the row total and the base sum, but
                // they get no per-currency part. Example: amounts of 100 EUR, 50 USD and 25 USD
                // with base amounts of 110, 45 and 22.5 give a base sum of 177.50, followed by
                // 100.00 EUR, 75.00 USD in first-seen order.
                var currenciesDistinct = expenses.Where(x => x.Currency != null).Select(x => x.Currency.Name).Distinct().ToArray();
                if (currenciesDistinct.Any())
                {
                    label += $", {textIncl} ";
                }
                var firstIteration = true;

                foreach (var cur in currenciesDistinct)
                {
                    if (!firstIteration)
                    {
                        label += ", ";
                    }
                    else
                    {
                        firstIteration = false;
                    }
                    label += expenses.Where(x => x.Currency != null && x.Currency.Name == cur).Sum(x => x.Amount).ToString("N2") + " " + cur;
                }

                hintLabel.Text = label;
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }


        protected override void OnDeactivated()
        {
            if (View is DevExpress.ExpressApp.ListView)
            {
                ((DevExpress.ExpressApp.ListView)View).SelectionChanged -= List_SelectionChanged;
            }
            // Disposing the label also takes it off the form.
            hintLabel?.Dispose();
            hintLabel = null;
            base.OnDeactivated();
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
            components = new System.ComponentModel.Container();
        }

    }
}
