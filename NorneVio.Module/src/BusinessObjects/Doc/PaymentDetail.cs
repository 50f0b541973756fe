/*
 * Stores one share of an incoming payment assigned to one invoice of the payment's customer, in
 * both the payment currency and the invoice currency. Choosing an invoice fills Amount with the
 * invoice's due amount converted to the payment currency, capped at what the payment still has
 * undistributed, and sets the rate between the two currencies. Changing Amount or CurrencyRate
 * recomputes AmountInvoiceCurrency. A change to AmountInvoiceCurrency then makes the invoice
 * recompute its paid amount and the payment recompute its undistributed amount, so totals follow
 * each edit.
 */
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base;
using NorneVio.Module.Helpers;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Data.Filtering;
using NorneVio.Module.BusinessObjects.Reg;
using DevExpress.ExpressApp.Utils;

namespace NorneVio.Module.BusinessObjects.Doc
{
    [XafDisplayName("Payment detail")]
    [FriendlyKeyProperty("Str")]
    [XafDefaultProperty("Str")]
    public class PaymentDetail : EntityBase
    {
        public PaymentDetail(Session session) : base(session) {
            this.Changed += new ObjectChangeEventHandler(PaymentDetail_Changed);
        }

        #region Getter/Setter
        [VisibleInReports(false)]
        [VisibleInDashboards(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public string Str
        {
            get
            {
                List<string> list = new List<string>();

                if(this.Payment != null)
                {
                    // The label has the payment class caption with the payment number, then the
                    // zero-based position of this detail in the payment's list, then the amount if
                    // positive, joined by " / ". An example is "<caption> 12 / # 0 / 1,250.00",
                    // with the number format following the culture.
                    list.Add(CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Doc.Payment") + " " + this.Payment.DocNum);
                    list.Add("# " + this.Payment.PaymentDetailCollection.IndexOf(this));
                }

                if(this.Amount > 0)
                {
                    list.Add(this.Amount.ToString("n2"));
                }

                return String.Join(" / ", list);
            }
        }

        private Payment fPayment;
        [Association]
        public Payment Payment
        {
            get { return fPayment; }
            set { SetPropertyValue("Payment", ref fPayment, value); }
        }

        private Invoice fInvoice;
        /// <summary>
        /// The invoice lookup is limited to invoices whose Customer matches the owning payment's
        /// customer.
        /// </summary>
        [Association]
        [DataSourceCriteria("Customer='@This.Payment.Customer'")]
        public Invoice Invoice
        {
            get { return fInvoice; }
            set { SetPropertyValue("Invoice", ref fInvoice, value); }
        }

        private decimal fAmount;
        [ToolTip("Part of full payment amount assigned to a selected invoice")]
        public decimal Amount
        {
            get { return fAmount; }
            set { SetPropertyValue("Amount", ref fAmount, value); }
        }

        private decimal fAmountInvoiceCurrency;
        [XafDisplayName("Amount (invoice currency)")]
        [ToolTip("Amount from the first column converted into an invoice currency. If invoice currency is the " +
            "same as payment currency, amounts in these two columns must be equal.")]
        public decimal AmountInvoiceCurrency
        {
            get { return fAmountInvoiceCurrency; }
            set { SetPropertyValue("AmountInvoiceCurrency", ref fAmountInvoiceCurrency, value); }
        }

        /// <summary>
        /// Multiplying Amount by this rate gives AmountInvoiceCurrency, e.g. 110 × 0.91 = 100.10.
        /// </summary>
        private decimal fCurrencyRate;
        [XafDisplayName("Currency rate")]
        [ToolTip("A rate used to convert amount in payment currency into amount in invoice currency. If invoice currency is the " +
            "same as payment currency, currency rate must be equal to 1.")]
        public decimal CurrencyRate
        {
            get { return fCurrencyRate; }
            set { SetPropertyValue("CurrencyRate", ref fCurrencyRate, value); }
        }
        #endregion

        #region Events
        private void PaymentDetail_Changed(object sender, ObjectChangeEventArgs e)
        {
            // Guard against recalculating while editing is restricted, for an unnamed change or on
            // a deleted detail.
            if (isRestrictedForEditing || e.PropertyName.IsNullOrWhiteSpace() || IsDeleted) return;

            if (e.PropertyName == "Invoice")
            {
                var newInvoice = (Invoice)e.NewValue;
                if(newInvoice != null && this.Payment != null)
                {
                    // The invoice's outstanding amount is converted into the payment currency at
                    // the payment date so it can be compared with the payment's remaining money.
                    var invoiceAmountConvertedToPaymentCurrency = Helpers.Helpers.CurrencyCast(
                        Session, 
                        this.Payment.Date, 
                        newInvoice.AmountDue, 
                        newInvoice.Currency?.Id, 
                        this.Payment.Currency?.Id);

                    // When the invoice needs more than the payment has left, the detail takes only
                    // the remainder. The rate then comes from exchange rates, because there is no
                    // invoice-side amount to divide by.
                    if(invoiceAmountConvertedToPaymentCurrency > this.Payment.AmountUndistributed)
                    {
                        this.Amount = this.Payment.AmountUndistributed;
                        DetectCurrencyRate();
                    }
                    else
                    {
                        // Example: an invoice due 100.00 that converts to 110.00, with 500
                        // undistributed, gives Amount 110.00 and AmountInvoiceCurrency 100.00. The
                        // rate is 100/110 = 0.909…, left unrounded. Setting the rate raises
                        // Changed, which recomputes AmountInvoiceCurrency as 110 × 0.909… rounded,
                        // giving 100.00.
                        var invoiceAmountDue = newInvoice.AmountDue;
                        this.Amount = invoiceAmountConvertedToPaymentCurrency;
                        this.AmountInvoiceCurrency = invoiceAmountDue;
                        // Guarded so a zero amount never divides by zero; CurrencyRate then keeps
                        // its previous value.
                        if (Amount > 0) this.CurrencyRate = this.AmountInvoiceCurrency / this.Amount;
                    }

                    // After the split is decided, the payment is asked to recompute its base
                    // amount.
                    this.Payment.CalculateAmountBase();
                }
            }
            else if (e.PropertyName == "Amount" || e.PropertyName == "CurrencyRate")
            {
                // Any edit of the payment-side amount or the rate flows into
                // AmountInvoiceCurrency, and the AmountInvoiceCurrency branch below then updates
                // the invoice and payment totals.
                ClaculateAmountInvoiceCurrency();
            }
            else if(e.PropertyName == "AmountInvoiceCurrency")
            {
                // This branch is the point where the detail's invoice-currency figure reaches the
                // invoice's paid total and the payment's undistributed balance.
                if (this.Invoice != null) this.Invoice.CalculateAmountPaid();
                if (this.Payment != null) this.Payment.CalculateAmountUndistributed();
            }
        }
        #endregion

        #region Public methods
        public void DetectCurrencyRate()
        {
            if(this.Invoice?.Currency != null && this.Payment?.Currency != null)
            {
                var rateOnPaymentDate = Helpers.Helpers.GetCurrencyRateById(this.Session, this.Payment.Date, this.Payment.Currency.Id);
                // Both rates are read for the payment's date. The result is the payment-currency
                // rate divided by the invoice-currency rate, rounded to 2 places, e.g. 0.90 / 1.00
                // gives 0.90.
                var rateOnInvoiceDate = Helpers.Helpers.GetCurrencyRateById(this.Session, this.Payment.Date, this.Invoice.Currency.Id);

                // With a zero rate for the invoice currency, or with either currency missing,
                // CurrencyRate is left unchanged.
                if (rateOnInvoiceDate > 0)
                {
                    this.CurrencyRate = Math.Round(rateOnPaymentDate / rateOnInvoiceDate, 2, MidpointRounding.AwayFromZero);
                }
            }
            
        }

        private void ClaculateAmountInvoiceCurrency()
        {
            // The conversion runs only with a payment, an invoice, a payment currency and a
            // non-zero rate. Otherwise AmountInvoiceCurrency is not touched, and only the
            // invoice's paid amount is recalculated.
            if (this.Payment != null && this.Invoice != null && this.Payment.Currency != null && this.CurrencyRate != 0)
            {
                this.AmountInvoiceCurrency = Math.Round(this.Amount * this.CurrencyRate, 2, MidpointRounding.AwayFromZero);
            }
            else
            {
                if (this.Invoice != null) this.Invoice.CalculateAmountPaid();
            }
        }
        #endregion

    }
}
