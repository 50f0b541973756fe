/*
 * Records a customer payment, spreads it over invoices through PaymentDetail rows, and posts
 * ledger, mutual-exchange and account entries for it. Edits to Amount, Currency and CurrencyRate
 * run through the Changed handler, which chains the rate lookup, the base-currency conversion and
 * the undistributed remainder so each stays in step with the others. DoTransactions clears and
 * rebuilds every book entry from the current field values, so it can be run again without piling
 * up duplicates. Once an invoice's AmountDue reaches zero, it can also remove that invoice's
 * calendar events.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Interfaces;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Reg;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;


namespace NorneVio.Module.BusinessObjects.Doc
{
    [DefaultClassOptions]
    [NavigationItem("Workspace")]
    [DefaultProperty("Str")]
    [XafDisplayName("Payment")]
    public class Payment : EntityBaseDoc, ISupportDownloadRates
    {
        #region Properties

        [NonPersistent]
        [XafDisplayName("Full number")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInReports(false)]
        [VisibleInDashboards(false)]
        public string Str => string.Format(CaptionHelper.GetLocalizedText("Captions\\doc", "PaymentStr"), DocNum, Date.ToString("d"));

        private int fDocNum;
        [XafDisplayName("Number")]
        [ImmediatePostData]
        public int DocNum
        {
            get { return fDocNum; }
            set { SetPropertyValue("DocNum", ref fDocNum, value); }
        }

        private Customer fCustomer;
        [Association]
        [XafDisplayName("Customer")]
        public Customer Customer
        {
            get { return fCustomer; }
            set { SetPropertyValue("Customer", ref fCustomer, value); }
        }

        private decimal fAmount;
        [ToolTip("Original amount of payment")]
        public decimal Amount
        {
            get { return fAmount; }
            set { SetPropertyValue("Amount", ref fAmount, value); }
        }

        /// <summary>
        /// Whatever part of Amount is not covered by the details' Amount values;
        /// CalculateAmountUndistributed recomputes it, and it can go negative if the details add up
        /// to more than Amount.
        /// </summary>
        private decimal fAmountUndistributed;
        [XafDisplayName("Undistributed amount")]
        [ToolTip("Amount which is not assigned to any invoice")]
        public decimal AmountUndistributed
        {
            get { return fAmountUndistributed; }
            set { SetPropertyValue("AmountUndistributed", ref fAmountUndistributed, value); }
        }

        private Currency fCurrency;
        [Association]
        [RuleRequiredField]
        [ImmediatePostData]
        public Currency Currency
        {
            get { return fCurrency; }
            set { SetPropertyValue("Currency", ref fCurrency, value); }
        }

        /// <summary>
        /// Charges are part of Amount and are posted as a negative RegEarning entry whenever they
        /// are above zero.
        /// </summary>
        private decimal fCharges;
        [XafDisplayName("Included charges")]
        [ToolTip("Charges/expenses included in full payment amount. Will be registered as expenses in the Ledger.")]
        public decimal Charges
        {
            get { return fCharges; }
            set { SetPropertyValue("Charges", ref fCharges, value); }
        }

        private PaymentMethod fPaymentMethod;
        [Association]
        [XafDisplayName("Payment method")]
        public PaymentMethod PaymentMethod
        {
            get { return fPaymentMethod; }
            set { SetPropertyValue("PaymentMethod", ref fPaymentMethod, value); }
        }

        private string fInvoices;
        [Size(4000)]
        [ToolTip("Invoice numbers included in this payment")]
        public string Invoices
        {
            get { return fInvoices; }
            set { SetPropertyValue("Invoices", ref fInvoices, value); }
        }

        private string fNotes;
        [Size(4000)]
        public string Notes
        {
            get { return fNotes; }
            set { SetPropertyValue("Notes", ref fNotes, value); }
        }

        /// <summary>
        /// Multiplier from the payment currency to the base currency. DetectCurrencyRate fills it
        /// from the rate for Date whenever Currency changes.
        /// </summary>
        private decimal fCurrencyRate;
        [XafDisplayName("Currency rate")]
        public decimal CurrencyRate
        {
            get { return fCurrencyRate; }
            set { SetPropertyValue("CurrencyRate", ref fCurrencyRate, value); }
        }

        /// <summary>
        /// Amount times CurrencyRate, rounded to the customer's Round digits (two when there is no
        /// customer); every book entry in the payment currency uses it as its base value.
        /// </summary>
        private decimal fAmountBase;
        [XafDisplayName("Amount (base cur)")]
        public decimal AmountBase
        {
            get { return fAmountBase; }
            set { SetPropertyValue("AmountBase", ref fAmountBase, value); }
        }

        /// <summary>
        /// Summed in DoTransactions from each invoice's full amount scaled by the share this
        /// payment covers; despite the name it includes tax.
        /// </summary>
        private decimal fInvoiceAmountTax;
        [XafDisplayName("Invoice amount with tax")]
        public decimal InvoiceAmountTax
        {
            get { return fInvoiceAmountTax; }
            set { SetPropertyValue("InvoiceAmountTax", ref fInvoiceAmountTax, value); }
        }

        private decimal fInvoiceAmountWithoutTax;
        [XafDisplayName("Invoice amount without tax")]
        public decimal InvoiceAmountWithoutTax
        {
            get { return fInvoiceAmountWithoutTax; }
            set { SetPropertyValue("InvoiceAmountWithoutTax", ref fInvoiceAmountWithoutTax, value); }
        }

        private User fUser;
        [NonPersistent]
        [VisibleInListView(false)]
        [VisibleInReports(true)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public User User
        {
            // Loads the first User in the session once and caches it; DoTransactions uses its
            // Currency as the target when converting invoice-currency amounts.
            get
            {
                if (fUser == null)
                {
                    fUser = Session.Query<User>().FirstOrDefault();
                }
                return fUser;
            }
        }

        [Association,Aggregated]
        [XafDisplayName("Payment details")]
        public XPCollection<PaymentDetail> PaymentDetailCollection => GetCollection<NorneVio.Module.BusinessObjects.Doc.PaymentDetail>("PaymentDetailCollection");

        [Association,Aggregated]
        [XafDisplayName("Book (mutual exchanges)")]
        public XPCollection<RegMutualExchange> RegMutualExchangeCollection { get { return GetCollection<RegMutualExchange>("RegMutualExchangeCollection"); } }

        [Association,Aggregated]
        [XafDisplayName("Book (ledger)")]
        public XPCollection<RegEarning> RegEarningCollection { get { return GetCollection<RegEarning>("RegEarningCollection"); } }

        [Association,Aggregated]
        [XafDisplayName("Book (accounts)")]
        public XPCollection<RegAccount> RegAccountCollection { get { return GetCollection<RegAccount>("RegAccountCollection"); } }

        #endregion

        /// <summary>
        /// Both handlers are attached in the constructor, so they run for loaded payments as well
        /// as new ones.
        /// </summary>
        public Payment(Session session) : base(session)
        {
            PaymentDetailCollection.CollectionChanged += PaymentDetailCollection_CollectionChanged;
            Changed += Payment_Changed;
        }

        /// <summary>
        /// Changes cascade: Currency looks up the rate, the new CurrencyRate recomputes AmountBase,
        /// and the new AmountBase recomputes the undistributed remainder. Nothing runs for
        /// restricted, deleted or unnamed changes.
        /// </summary>
        private void Payment_Changed(object sender, ObjectChangeEventArgs e)
        {
            if (isRestrictedForEditing || e.PropertyName.IsNullOrWhiteSpace() || IsDeleted) return;

            if (e.PropertyName == "Amount")
            {
                decimal oldValue = (decimal)e.OldValue;
                decimal newValue = (decimal)e.NewValue;

                // A single detail that still mirrors the old amount (for example 500 and 500 when
                // Amount was 500) follows the new Amount, say 600. Details the user has split or
                // edited are left alone.
                if (PaymentDetailCollection.Count == 1 && PaymentDetailCollection[0].Amount == oldValue && PaymentDetailCollection[0].AmountInvoiceCurrency == oldValue)
                {
                    PaymentDetailCollection[0].Amount = newValue;
                    PaymentDetailCollection[0].AmountInvoiceCurrency = newValue;
                }

                CalculateAmountBase();
            }
            else if (e.PropertyName == "Currency")
            {
                DetectCurrencyRate();
            }
            else if (e.PropertyName == "CurrencyRate")
            {
                CalculateAmountBase();
            }
            else if (e.PropertyName == "AmountBase")
            {
                CalculateAmountUndistributed();
            }
        }

        public override void DoTransactions()
        {
            if (IsInvalidated)
                return;

            // The invoice totals and the invoice list are reset and then rebuilt, so details that
            // were removed no longer show up in them.
            InvoiceAmountTax = 0;
            InvoiceAmountWithoutTax = 0;
            Invoices = String.Empty;
            if (PaymentDetailCollection != null && PaymentDetailCollection.Any())
            {
                var invoices = PaymentDetailCollection.Where(x => x.Invoice != null).Select(x => x.Invoice).Distinct().ToList();
                // The joined invoice numbers are cut to 4000 characters to fit the column size of
                // Invoices.
                Invoices = Helpers.Helpers.Truncate(String.Join(", ", invoices.Select(x => x.Number).ToArray()), 4000);

                foreach (var detail in PaymentDetailCollection)
                {
                    // The zero checks keep the share calculation below from dividing by zero and
                    // leave out details that carry no invoice-currency amount.
                    if (detail.Invoice != null && detail.Invoice.Amount != 0 && detail.AmountInvoiceCurrency != 0)
                    {
                        // Called on the invoice before its Amount, taxes and AmountDue are read
                        // below.
                        detail.Invoice.DoTransactionsCurrencyRates();

                        // The share of the invoice this detail pays. For example, 250 paid on a
                        // 1000 invoice with 200 tax gives 0.25, which adds 250.00 to
                        // InvoiceAmountTax and 200.00 to InvoiceAmountWithoutTax.
                        decimal procOfPayment = detail.AmountInvoiceCurrency / detail.Invoice.Amount;
                        decimal amountTax = detail.Invoice.AmountTax1 + detail.Invoice.AmountTax2;
                        decimal amount = detail.Invoice.Amount;

                        InvoiceAmountTax += Math.Round(amount * procOfPayment, 2, MidpointRounding.AwayFromZero);
                        InvoiceAmountWithoutTax += Math.Round((amount - amountTax) * procOfPayment, 2, MidpointRounding.AwayFromZero);

                        // clear calendar events
                        if (SessionParametersUser.UseGoogleCalendarInvoice && detail.Invoice.AmountDue == 0)
                        {
                            // Events are matched to the invoice by JobId. Any event with a
                            // GoogleId is removed from the external calendar first, and then all
                            // matched events are deleted from the session.
                            var events = Session.Query<MyEvent>().Where(x => x.JobId == detail.Invoice.Id).ToList();
                            if (events.Any())
                            {
                                foreach (var ev in events)
                                {
                                    if (!ev.GoogleId.IsNullOrWhiteSpace())
                                        HelpersCalendar.DeleteCalendarEntry(ev.GoogleId);
                                }
                                Session.Delete(events);
                            }
                        }
                    }
                }
            }

            // CLEAR ALL BOOK ENTRIES
            if (RegEarningCollection.Any())
                Session.Delete(RegEarningCollection);

            // Existing entries are deleted before new ones are posted, so repeated runs replace
            // the earlier postings instead of adding to them.
            if (RegMutualExchangeCollection.Any())
                Session.Delete(RegMutualExchangeCollection);

            // POST FINANCIAL RESULT

            if (SessionParametersUser.EarningAccountingMethod == EarningAccountingMethod.PaymentBased)
            {
                // The whole payment counts as income only under payment-based earning accounting.
                var regEarning = new RegEarning(Session)
                {
                    Id = Guid.NewGuid(),
                    Date = Date,
                    Payment = this,
                    Amount = Amount,
                    Currency = Currency,
                    AmountBase = AmountBase,
                    ExpenseIncomeType = Session.Query<ExpenseType>().FirstOrDefault(x => x.Id == PredefinedData.IdExpenseIncomeTranslationIncome)
                };
                RegEarningCollection.Add(regEarning);
            }

            if (Charges > 0)
            {
                // Bank charges are posted as a negative earning. Their base value is the unrounded
                // Charges times CurrencyRate, for example -5 at a rate of 1.1 gives -5.5.
                var regEarning = new RegEarning(Session)
                {
                    Id = Guid.NewGuid(),
                    Date = Date,
                    Payment = this,
                    Amount = -Charges,
                    Currency = Currency,
                    AmountBase = -Charges * CurrencyRate,
                    ExpenseIncomeType = Session.Query<ExpenseType>().FirstOrDefault(x => x.Id == PredefinedData.IdExpenseIncomeBankCharges)
                };
                RegEarningCollection.Add(regEarning);
            }

            // POST A DEBT 

            if (PaymentDetailCollection != null && PaymentDetailCollection.Any())
            {
                foreach (var det in PaymentDetailCollection)
                {
                    // By default the debt is posted in the payment currency, with the detail's
                    // Amount at the payment's CurrencyRate as its base value.
                    decimal amount = det.Amount;
                    Currency cur = this.Currency;
                    decimal amountBase = Math.Round(det.Amount * this.CurrencyRate, Customer != null ? Customer.Round : 2, MidpointRounding.AwayFromZero);

                    // When the detail has an invoice-currency amount and the invoice has a
                    // currency, the debt is posted in that currency instead. Its base value is
                    // then converted at Date into the current User's currency.
                    if (det.AmountInvoiceCurrency != 0)
                    {
                        amount = det.AmountInvoiceCurrency;
                        if (det.Invoice.Currency != null)
                        {
                            cur = det.Invoice.Currency;
                            amountBase = Helpers.Helpers.CurrencyCast(Session, Date, amount, cur.Id, User.Currency.Id);
                        }
                    }

                    var mutualExchange = new RegMutualExchange(Session)
                    {
                        Id = Guid.NewGuid(),
                        Date = Date,
                        Payment = this,
                        Customer = Customer,
                        Amount = amount,
                        Currency = cur,
                        AmountBase = amountBase,
                        PartyType = PartyType.Customer
                    };
                    RegMutualExchangeCollection.Add(mutualExchange);
                }

            }
            else
            {
                // Without details, a single debt entry covers the whole payment in its own
                // currency.
                var mutualExchange = new RegMutualExchange(Session)
                {
                    Id = Guid.NewGuid(),
                    Date = Date,
                    Payment = this,
                    Customer = Customer,
                    Amount = Amount,
                    Currency = Currency,
                    AmountBase = AmountBase,
                    PartyType = PartyType.Customer
                };
                RegMutualExchangeCollection.Add(mutualExchange);
            }

            // Account entries are rebuilt last, after the ledger and debt entries.
            DoTransactionsAccounts();
        }

        /// <summary>
        /// Replaces the account entries with one entry that books Amount against PaymentMethod. A
        /// zero Amount leaves no account entry at all.
        /// </summary>
        public void DoTransactionsAccounts()
        {
            // CLEAR ALL ACCOUNT BOOK ENTRIES
            if (RegAccountCollection.Any())
                Session.Delete(RegAccountCollection);

            if (Amount == 0)
                return;

            var regAccount = new RegAccount(Session)
            {
                Id = Guid.NewGuid(),
                Date = Date,
                Payment = this,
                Account = PaymentMethod,
                Amount = Amount,
                Currency = Currency,
                AmountBase = AmountBase
            };
            RegAccountCollection.Add(regAccount);
        }

        private void PaymentDetailCollection_CollectionChanged(object sender, XPCollectionChangedEventArgs e)
        {
            // Only removals are handled here. The remainder and base amount are recomputed, and
            // the invoice that lost the detail recalculates how much of it has been paid.
            if (e.CollectionChangedType == XPCollectionChangedType.AfterRemove)
            {
                var paymentDetail = (PaymentDetail)e.ChangedObject;
                CalculateAmountBase();

                if (paymentDetail == null || paymentDetail.Invoice == null)
                    return;

                paymentDetail.Invoice.CalculateAmountPaid();
            }
        }

        /// <summary>
        /// Example: Amount 123.45 at rate 1.2345 gives 152.399025, which rounds to 152.40 with two
        /// digits. Setting AmountBase also fires the Changed handler, which recalculates the
        /// remainder again.
        /// </summary>
        public void CalculateAmountBase()
        {
            int round = 2;
            if (Customer != null)
            {
                round = Customer.Round;
            }
            AmountBase = Math.Round(Amount * CurrencyRate, round, MidpointRounding.AwayFromZero);

            CalculateAmountUndistributed();
        }

        public void CalculateAmountUndistributed()
        {
            // The details' Amount values are in the payment currency, so they can be subtracted
            // from Amount directly.
            AmountUndistributed = Amount - PaymentDetailCollection.Sum(x => x.Amount);
        }

        public static int GetNewNumber(Session session)
        {
            // The next number is one above the highest DocNum already stored.
            return (session.Query<Payment>().Max(x => (int?)x.DocNum) ?? 0) + 1;
        }

        public void DetectCurrencyRate()
        {
            // Nothing happens without a currency, so the existing rate is kept. The rate is the
            // one for the payment's Date, so Date should be set first.
            if (Currency != null)
            {
                CurrencyRate = Helpers.Helpers.GetCurrencyRateById(Session, Date, Currency.Id);
            }
        }

        // CREATE FROM THE BASIS OF INVOICES
        public void CreateOnBasisOfInvoice(List<Invoice> invoices)
        {
            // Customer and Currency come from the first invoice, and each is loaded through this
            // payment's session by key. If the list is empty, only the final total below is
            // recomputed.
            if (invoices.Any())
            {
                Customer = Session.GetObjectByKey<Customer>(invoices[0].Customer.Id);
                Currency = Session.GetObjectByKey<Currency>(invoices[0].Currency.Id);
                Amount = invoices.Sum(x => x.AmountDue);
                DetectCurrencyRate();
            }

            foreach (var invoice in invoices)
            {
                // Each detail pays the invoice's full AmountDue at rate 1 in the invoice currency.
                // Amount and AmountInvoiceCurrency are therefore equal, which lets the
                // single-detail sync in the Changed handler apply.
                var paymentDetail = new PaymentDetail(Session)
                {
                    Payment = this,
                    Invoice = Session.GetObjectByKey<Invoice>(invoice.Id),
                    Amount = invoice.AmountDue,
                    CurrencyRate = 1,
                    AmountInvoiceCurrency = invoice.AmountDue
                };

                PaymentDetailCollection.Add(paymentDetail);
            }

            // Amount is set again from the details that were added, so it equals the sum of their
            // amounts.
            Amount = PaymentDetailCollection.Sum(x => x.Amount);
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // Date is set before Currency because setting Currency triggers the rate lookup, and
            // that lookup depends on Date.
            DocNum = GetNewNumber(Session);
            Date = DateTime.Now;
            // The default currency is found by matching its Name against the session's default
            // currency name. If no currency has that name, Currency stays null and no rate is
            // looked up.
            Currency = Session.FindObject<Currency>(new BinaryOperator("Name", SessionParametersUser.DefaulCurrencyName));
        }

        protected override void OnDeleting()
        {
            // Notifications that refer to this payment are deleted together with it.
            var notifications = Session.Query<MyNotification>().Where(x => x.Payment == this).ToList();
            if (notifications.Any())
            {
                Session.Delete(notifications);
            }
        }
    }
}
