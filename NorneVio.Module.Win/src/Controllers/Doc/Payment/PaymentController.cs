/*
 * Adds a footer label to payment list windows and, on each selection change, fills it with the
 * count of selected payments, their total base amount in the user's base currency and a total of
 * Amount per currency. OnActivated creates the label once per form and stores it in hintLabel,
 * which the SelectionChanged handler then reads. Selected rows may be Payment objects,
 * instant-feedback records or data-view records; the latter two are resolved to payments through
 * the ObjectSpace. OnDeactivated removes the label again.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.SystemModule;
using System.Data;
using DevExpress.Persistent.BaseImpl;
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.ExpressApp.Utils;

namespace NorneVio.Module.Win.Controllers.Doc.Payment
{
    public partial class PaymentController : ViewController
    {
        /// <summary>
        /// Set only when this controller instance created the label; if the form already had a
        /// summaryLabel, it stays null and the handler returns at once.
        /// </summary>
        private Label hintLabel;

        public PaymentController()
        {
            InitializeComponent();
            // Restricts the controller to views whose objects are payments.
            TargetObjectType = typeof(BusinessObjects.Doc.Payment);
        }

        protected override void OnActivated()
        {
            base.OnActivated();

            // Only list views hosted in a WinForms form get the footer; other views or templates
            // get neither the label nor the subscription.
            if (View is DevExpress.ExpressApp.ListView && Frame.Template is Form)
            {
                Form form = (Form)Frame.Template;
                // Checking the control name stops a second label from being docked when the
                // controller activates again on the same form.
                if (!form.Controls.ContainsKey("summaryLabel"))
                {
                    hintLabel = new Label();
                    hintLabel.Name = "summaryLabel";
                    hintLabel.Height = 46;
                    hintLabel.Dock = DockStyle.Bottom;
                    form.Controls.Add(hintLabel);
                }

                View.SelectionChanged += List_SelectionChanged;
            }
        }

        private void List_SelectionChanged(object sender, EventArgs e)
        {
            if (hintLabel == null)
            {
                return;
            }
            var paymentsSelected = new List<BusinessObjects.Doc.Payment>();

            foreach (var selectedObject in View.SelectedObjects)
            {
                if (selectedObject is BusinessObjects.Doc.Payment)
                {
                    paymentsSelected.Add((BusinessObjects.Doc.Payment)selectedObject);
                }
                else if (selectedObject is XafInstantFeedbackRecord)
                {
                    // Instant-feedback rows carry only a key, so the payment is loaded by key;
                    // here payments without a currency are skipped, while plain Payment objects
                    // are added regardless.
                    BusinessObjects.Doc.Payment payment = ObjectSpace.GetObjectByKey<BusinessObjects.Doc.Payment>(((XafInstantFeedbackRecord)selectedObject).ObjectKeyValue);
                    if (payment != null && payment.Currency != null)
                    {
                        paymentsSelected.Add(payment);
                    }
                }
                else if (selectedObject is XafDataViewRecord)
                {
                    // GetObject turns the lightweight data-view record into a Payment of this
                    // ObjectSpace.
                    var payment = (BusinessObjects.Doc.Payment)ObjectSpace.GetObject(selectedObject);
                    if (payment != null && payment.Currency != null)
                    {
                        paymentsSelected.Add(payment);
                    }
                }
            }

            // With nothing selected, the label keeps whatever text it showed before.
            if (paymentsSelected.Any())
            {
                string strSelRows = CaptionHelper.GetLocalizedText(@"Captions\totals", "SelRows");

                string strBaseCur = CaptionHelper.GetLocalizedText(@"Captions\totals", "BaseCur");

                string strIncl = CaptionHelper.GetLocalizedText(@"Captions\totals", "Incl");

                // Two payments with AmountBase 100 and 50.5 give a count of 2 and a base total of
                // 150.50 (separators follow the current culture), followed by the base currency
                // name.
                string tempTextTotal = strSelRows + string.Format(" ({0}):", paymentsSelected.Count) + Environment.NewLine + strBaseCur + ": "
                    + paymentsSelected.Sum(x => x.AmountBase).ToString("N2") + " " + NorneVio.Module.Helpers.Helpers.GetUserBaseCurrencyName(this.ObjectSpace);

                // currencies.
                string[] curList = paymentsSelected.Where(x => x.Currency != null).Select(x => x.Currency.Name).Distinct().ToArray();

                // curList is empty only when every selected payment lacks a currency, and then the
                // per-currency part is left out entirely.
                if (curList.Any())
                    tempTextTotal += ", " + strIncl + " ";

                // isFirst is true only before the first currency, so a comma goes before each
                // later one: payments of 10 and 5 EUR plus 20 USD give "15.00 EUR, 20.00 USD"
                // after the Incl caption.
                bool isFirst = true;

                foreach (string cur in curList)
                {
                    if (!isFirst)
                    {
                        tempTextTotal += ", ";
                    }
                    else
                        isFirst = false;

                    // Amounts are grouped by currency name, so distinct currency objects sharing a
                    // name are summed together.
                    tempTextTotal += paymentsSelected.Where(x => x.Currency != null && x.Currency.Name == cur).Sum(x => x.Amount).ToString("N2") + " " + cur;
                }

                hintLabel.Text = tempTextTotal;
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated()
        {
            View.SelectionChanged -= List_SelectionChanged;
            // Disposing the label also takes it off the form.
            hintLabel?.Dispose();
            hintLabel = null;
            base.OnDeactivated();
        }
    }
}
