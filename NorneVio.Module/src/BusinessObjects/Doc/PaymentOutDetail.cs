/*
 * Stores one share of an outgoing payment assigned to one InvoiceIn of the payment's contractor,
 * in both the payment currency and the invoice currency. Choosing an invoice first recomputes how
 * much of the payment is still free. It then fills Amount with the invoice's due amount converted
 * to the payment currency, capped at that free amount, and sets the rate between the currencies.
 * Changing Amount or CurrencyRate recomputes AmountInvoiceCurrency, and that change makes the
 * invoice recalculate its amount due and the payment its undistributed amount.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Reg;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.BusinessObjects.Doc
{
    [XafDisplayName("Payment out detail")]
    [FriendlyKeyProperty("Str")]
    [XafDefaultProperty("Str")]
    public class PaymentOutDetail : EntityBase
    {
        public PaymentOutDetail(Session session) : base(session) {
            this.Changed += new ObjectChangeEventHandler(PaymentOutDetail_Changed);
        }

        #region Getter/Setter

        private PaymentOut fPaymentOut;
        [Association]        
        public PaymentOut PaymentOut
        {
            get { return fPaymentOut; }
            set { SetPropertyValue("PaymentOut", ref fPaymentOut, value); }
        }
        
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

                if (this.PaymentOut != null)
                {
                    list.Add(CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Doc.PaymentOut")  + " " + this.PaymentOut.DocNum);
                    // Position is the zero-based index of this detail in the payment's list, shown
                    // after the payment caption and number; the amount is appended only when
                    // positive.
                    list.Add("# " + this.PaymentOut.PaymentOutDetailCollection.IndexOf(this));
                }

                if (this.Amount > 0)
                {
                    list.Add(this.Amount.ToString("n2"));
                }

                return String.Join(" / ", list);
            }
        }

        private InvoiceIn fInvoice;
        /// <summary>
        /// Required by validation. The lookup is limited to incoming invoices whose Contractor
        /// matches the owning payment's contractor.
        /// </summary>
        [Association]
        [XafDisplayName("Invoice")]
        [RuleRequiredField]
        [DataSourceCriteria("Contractor='@This.PaymentOut.Contractor'")]
        public InvoiceIn Invoice
        {
            get { return fInvoice; }
            set { SetPropertyValue("Invoice", ref fInvoice, value); }
        }

        private TranslationAssignment fTranslationAssignment;
        [Association]
        [Browsable(false)]
        public TranslationAssignment TranslationAssignment
        {
            get { return fTranslationAssignment; }
            set { SetPropertyValue("TranslationAssignment", ref fTranslationAssignment, value); }
        }


        private decimal fAmount;
        public decimal Amount
        {
            get { return fAmount; }
            set { SetPropertyValue("Amount", ref fAmount, value); }
        }

        private decimal fCurrencyRate;
        [XafDisplayName("Currency rate")]
        public decimal CurrencyRate
        {
            get { return fCurrencyRate; }
            set { SetPropertyValue("CurrencyRate", ref fCurrencyRate, value); }
        }

        private decimal fAmountInvoiceCurrency;
        [XafDisplayName("Amount (invoice currency)")]
        public decimal AmountInvoiceCurrency
        {
            get { return fAmountInvoiceCurrency; }
            set { SetPropertyValue("AmountInvoiceCurrency", ref fAmountInvoiceCurrency, value); }
        }
        #endregion

        #region Events
        private void CalculateAmountInvoiceCurrency()
        {
            // Because && binds tighter than ||, this recomputes whenever AmountInvoiceCurrency is
            // still 0, even without a payment, currency or rate. Otherwise it recomputes only when
            // all links are set and the rate is non-zero. Example: Amount 200 at rate 0.5 gives
            // 100.00, rounded half away from zero.
            if (this.AmountInvoiceCurrency == 0 || this.PaymentOut != null && this.Invoice != null && this.Invoice.Currency != null && this.CurrencyRate != 0)
            {
                this.AmountInvoiceCurrency = Math.Round(this.Amount * this.CurrencyRate, 2, MidpointRounding.AwayFromZero);
            }
            else
            {
                // When no conversion is possible, only the invoice's amount due is refreshed.
                if (this.Invoice != null) this.Invoice.CalculateAmountDue();
            }
        }

        public void DetectCurrencyRate()
        {
            if (this.Invoice?.Currency != null && this.PaymentOut?.Currency != null)
            {
                // Both rates are taken for the payment's date, and the result is the
                // payment-currency rate over the invoice-currency rate, rounded to 2 places.
                var rateOnPaymentDate = Helpers.Helpers.GetCurrencyRateById(this.Session, this.PaymentOut.Date, this.PaymentOut.Currency.Id); 
                var rateOnInvoiceDate = Helpers.Helpers.GetCurrencyRateById(this.Session, this.PaymentOut.Date, this.Invoice.Currency.Id);

                // A zero invoice-currency rate, or a missing currency on either side, leaves
                // CurrencyRate as it was.
                if (rateOnInvoiceDate > 0)
                {
                    this.CurrencyRate = Math.Round(rateOnPaymentDate / rateOnInvoiceDate, 2, MidpointRounding.AwayFromZero);
                }
            }
        }

        private void PaymentOutDetail_Changed(object sender, ObjectChangeEventArgs e)
        {
            if (isRestrictedForEditing || e.PropertyName.IsNullOrWhiteSpace() || IsDeleted) return;

            if (e.PropertyName == "Invoice")
            {
                var newInvoice = (InvoiceIn)e.NewValue;
                if (newInvoice != null && this.PaymentOut != null)
                {
                    // This detail's current amount is subtracted so that it does not count against
                    // itself. Example: payment 1000 with other details of 300 and this detail at
                    // 200 gives sum 300, so 700 is free for this invoice.
                    var sum = this.PaymentOut.PaymentOutDetailCollection.Sum(x => x.Amount) - this.Amount;
                    this.PaymentOut.AmountUndistributed = this.PaymentOut.Amount - sum;

                    var invoiceAmountConvertedToPaymentCurrency = default(decimal);
                    // If conversion throws while the currencies match or one is missing, the
                    // invoice's due amount is used as it stands; otherwise the error propagates.
                    try
                    {
                        invoiceAmountConvertedToPaymentCurrency = Helpers.Helpers.CurrencyCast(
                            Session,
                            this.PaymentOut.Date,
                            newInvoice.AmountDue,
                            newInvoice.Currency?.Id,
                            this.PaymentOut.Currency?.Id);
                    }
                    catch (Exception) when (newInvoice.Currency == null || this.PaymentOut.Currency == null || newInvoice.Currency == this.PaymentOut.Currency)
                    {
                        invoiceAmountConvertedToPaymentCurrency = newInvoice.AmountDue;
                    }

                    // Capped at the free amount, with the rate taken from exchange rates because
                    // the invoice-side figure is no longer the whole due amount.
                    if (invoiceAmountConvertedToPaymentCurrency > this.PaymentOut.AmountUndistributed)
                    {
                        this.Amount = this.PaymentOut.AmountUndistributed;
                        DetectCurrencyRate();
                    }
                    else
                    {
                        var invoiceAmountDue = newInvoice.AmountDue;
                        this.Amount = invoiceAmountConvertedToPaymentCurrency;
                        this.AmountInvoiceCurrency = invoiceAmountDue;
                        // The rate is the ratio of the two amounts and is left unrounded, e.g. 100
                        // / 110 = 0.909…. Setting it raises Changed, which rounds the recomputed
                        // invoice-currency amount back to 100.00. The guard keeps a zero Amount
                        // from dividing by zero.
                        if (Amount > 0) this.CurrencyRate = this.AmountInvoiceCurrency / this.Amount;
                    }
                }
            }
            else if (e.PropertyName == "Amount" || e.PropertyName == "CurrencyRate")
            {
                // Without an invoice nothing is recalculated, so AmountInvoiceCurrency keeps its
                // old value.
                if (this.Invoice != null) CalculateAmountInvoiceCurrency();
            }
            else if (e.PropertyName == "AmountInvoiceCurrency")
            {
                // This is where edits reach the invoice's amount due and the payment's
                // undistributed balance, so both stay in step with this detail.
                if (this.Invoice != null) this.Invoice.CalculateAmountDue();
                if (this.PaymentOut != null) this.PaymentOut.CalculateAmountUndistributed();
            }
        }
        #endregion

    }
}
