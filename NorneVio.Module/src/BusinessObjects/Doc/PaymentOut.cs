/*
 * Holds an outgoing payment and keeps its derived figures current. The Changed handler chains the
 * recalculations: a new Currency looks up a rate, and the new CurrencyRate or Amount recomputes
 * AmountBase. AmountUndistributed is recomputed from AmountBase changes and from adds or removals
 * in the detail collection. CreateOnBasisOfInvoices fills the payment and its details from a list
 * of incoming invoices. DoTransactions deletes this payment's earlier register entries and writes
 * new ones, so posting again rebuilds them rather than adding duplicates. It then recalculates the
 * amount due on each linked invoice and the paid amount on each assignment those invoices cover,
 * and finally rebuilds the account register entry.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.Utils; // Editors | DefaultBoolean
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Reg;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Interfaces;

namespace NorneVio.Module.BusinessObjects.Doc
{
    [DefaultClassOptions]
    [NavigationItem("Workspace")]
    [DefaultProperty("Str")]
    [DevExpress.ExpressApp.DC.XafDisplayName("Payment (outgoing)")]
    public class PaymentOut : EntityBaseDoc, ISupportDownloadRates
    {
        [NonPersistent]
        [DevExpress.ExpressApp.DC.XafDisplayName("Full number")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInReports(false)]
        [VisibleInDashboards(false)]
        public string Str
        {
            get
            {
                // Fills a localized caption template with the document number and the short-format
                // date.
                return string.Format(CaptionHelper.GetLocalizedText("Captions\\doc", "PaymentOutStr"), DocNum, Date.ToString("d"));
            }
        }

        int fDocNum;
        [DevExpress.ExpressApp.DC.XafDisplayName("Number")]
        [ImmediatePostData()]
        public int DocNum
        {
            get { return fDocNum; }
            set { SetPropertyValue(nameof(DocNum), ref fDocNum, value); }
        }

        Contractor fContractor;
        [Association]
        public Contractor Contractor
        {
            get { return fContractor; }
            set { SetPropertyValue(nameof(Contractor), ref fContractor, value); }
        }

        string fPartyExternal;
        [DevExpress.ExpressApp.DC.XafDisplayName("External party")]
        [DevExpress.Persistent.Base.ToolTip("Provided when payment is made to external party, not contractor")]
        [EditorAlias("InvoicePartyEditor")]
        [VisibleInListView(false)]
        public string PartyExternal
        {
            get { return fPartyExternal; }
            set { SetPropertyValue(nameof(PartyExternal), ref fPartyExternal, value); }
        }

        [NonPersistent()]
        [VisibleInDashboards(false)]
        [DevExpress.ExpressApp.DC.XafDisplayName("Party")]
        [VisibleInDetailView(false)]
        [DevExpress.Persistent.Base.ToolTip("Contractor or external party, whichever is selected")]
        public string Party
        {
            get
            {
                // A selected Contractor always takes precedence, so PartyExternal is shown only
                // when no contractor is set.
                if (this.Contractor != null)
                    return this.Contractor.FullName;
                else
                    return PartyExternal;
            }
        }

        decimal fAmount;
        public decimal Amount
        {
            get { return fAmount; }
            set { SetPropertyValue(nameof(Amount), ref fAmount, value); }
        }

        /// <summary>
        /// Posted only to the earnings register, on top of Amount, and converted to base currency
        /// with CurrencyRate; it never enters AmountBase itself.
        /// </summary>
        decimal fCharges;
        [DevExpress.ExpressApp.DC.XafDisplayName("Included charges")]
        public decimal Charges
        {
            get { return fCharges; }
            set { SetPropertyValue(nameof(Charges), ref fCharges, value); }
        }

        Currency fCurrency;
        [Association()]
        [RuleRequiredField()]
        [ImmediatePostData()]
        public Currency Currency
        {
            get { return fCurrency; }
            set { SetPropertyValue(nameof(Currency), ref fCurrency, value); }
        }

        decimal fCurrencyRate;
        [DevExpress.ExpressApp.DC.XafDisplayName("Currency rate")]
        public decimal CurrencyRate
        {
            get { return fCurrencyRate; }
            set { SetPropertyValue(nameof(CurrencyRate), ref fCurrencyRate, value); }
        }

        /// <summary>
        /// Normally set by CalculateAmountBase as Amount × CurrencyRate rounded to 2 places. It
        /// stays stale until Amount or CurrencyRate changes again.
        /// </summary>
        decimal fAmountBase;
        [DevExpress.ExpressApp.DC.XafDisplayName("Amount (base cur)")]
        public decimal AmountBase
        {
            get { return fAmountBase; }
            set { SetPropertyValue(nameof(AmountBase), ref fAmountBase, value); }
        }

        /// <summary>
        /// Amount minus the sum of the detail Amounts. For example, Amount 1000 with details 600
        /// and 300 gives 100, and details totalling 1100 give -100.
        /// </summary>
        decimal fAmountUndistributed;
        [DevExpress.ExpressApp.DC.XafDisplayName("Undistributed amount")]
        public decimal AmountUndistributed
        {
            get { return fAmountUndistributed; }
            set { SetPropertyValue(nameof(AmountUndistributed), ref fAmountUndistributed, value); }
        }

        string fPaymentMethod;
        [Size(100)]
        [DevExpress.ExpressApp.DC.XafDisplayName("Payment method notes")]
        public string PaymentMethod
        {
            get { return fPaymentMethod; }
            set { SetPropertyValue(nameof(PaymentMethod), ref fPaymentMethod, value); }
        }

        PaymentMethod fAccount;
        [Association()]
        [DevExpress.ExpressApp.DC.XafDisplayName("Account")]
        public PaymentMethod Account
        {
            get { return fAccount; }
            set { SetPropertyValue(nameof(Account), ref fAccount, value); }
        }

        string fNotes;
        [Size(4000)]
        public string Notes
        {
            get { return fNotes; }
            set { SetPropertyValue(nameof(Notes), ref fNotes, value); }
        }

        string fInvoiceNumbers;
        [DevExpress.ExpressApp.DC.XafDisplayName("Invoices")]
        [DevExpress.Persistent.Base.ToolTip("Numbers of invoices included in this payment")]
        [Size(500)]
        [VisibleInDetailView(false)]
        public string InvoiceNumbers
        {
            get { return fInvoiceNumbers; }
            set { SetPropertyValue(nameof(InvoiceNumbers), ref fInvoiceNumbers, value); }
        }

        User fUser;
        [NonPersistent()]
        [VisibleInListView(false)]
        [VisibleInReports(true)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public User User
        {
            get
            {
                // Loaded lazily and cached in the field: it takes the first User the query
                // returns, with no ordering applied, and is never persisted.
                if (fUser == null)
                    fUser = new XPQuery<User>(this.Session).FirstOrDefault();
                return fUser;
            }
        }

        [Association(), Aggregated()]
        [DevExpress.ExpressApp.DC.XafDisplayName("Payment details")]
        public XPCollection<PaymentOutDetail> PaymentOutDetailCollection
        {
            get { return GetCollection<PaymentOutDetail>(nameof(PaymentOutDetailCollection)); }
        }

        [Association(), Aggregated()]
        [DevExpress.ExpressApp.DC.XafDisplayName("Book (mutual exchanges)")]
        public XPCollection<RegMutualExchange> RegMutualExchangeCollection
        {
            get { return GetCollection<RegMutualExchange>(nameof(RegMutualExchangeCollection)); }
        }

        [Association(), Aggregated()]
        [DevExpress.ExpressApp.DC.XafDisplayName("Book (ledger)")]
        public XPCollection<RegEarning> RegEarningCollection
        {
            get { return GetCollection<RegEarning>(nameof(RegEarningCollection)); }
        }

        [Association(), Aggregated()]
        [DevExpress.ExpressApp.DC.XafDisplayName("Book (accounts)")]
        public XPCollection<RegAccount> RegAccountCollection
        {
            get { return GetCollection<RegAccount>(nameof(RegAccountCollection)); }
        }

        /// <summary>
        /// Runs for every instance, both new and loaded, so the recalculation handlers are always
        /// attached.
        /// </summary>
        public PaymentOut(Session session) : base(session) {
            PaymentOutDetailCollection.CollectionChanged += PaymentOutDetailCollection_CollectionChanged;
            Changed += PaymentOut_Changed;
        }

        private void PaymentOut_Changed(object sender, ObjectChangeEventArgs e)
        {
            // Nothing is recalculated while the inherited isRestrictedForEditing flag is set, for
            // events without a property name, or once the object is deleted.
            if (isRestrictedForEditing || e.PropertyName.IsNullOrWhiteSpace() || this.IsDeleted)
                return;

            if (e.PropertyName == nameof(Amount))
            {
                var oldamount = (decimal)e.OldValue;
                var newamount = (decimal)e.NewValue;

                // A single detail follows the total only while both its amounts still equal the
                // old Amount. For example, changing 500 to 600 turns a 500/500 detail into
                // 600/600, but a detail already edited to 400 is left alone.
                if (PaymentOutDetailCollection.Count == 1 && PaymentOutDetailCollection[0].Amount == oldamount && PaymentOutDetailCollection[0].AmountInvoiceCurrency == oldamount)
                {
                    PaymentOutDetailCollection[0].Amount = newamount;
                    PaymentOutDetailCollection[0].AmountInvoiceCurrency = newamount;
                }
                CalculateAmountBase();
            }
            else if (e.PropertyName == nameof(Currency))
            {
                // Setting the rate raises this handler again under CurrencyRate, which recomputes
                // AmountBase. If the looked-up rate equals the current one, no change event
                // follows and AmountBase is left as is.
                DetectCurrencyRate();
            }
            else if (e.PropertyName == nameof(CurrencyRate))
            {
                CalculateAmountBase();
            }
            else if (e.PropertyName == nameof(AmountBase))
            {
                CalculateAmountUndistributed();
            }
        }    

        /// <summary>
        /// Reacts to adds and removals in the collection, keeping AmountUndistributed in step when
        /// details are added or removed.
        /// </summary>
        private void PaymentOutDetailCollection_CollectionChanged(object sender, XPCollectionChangedEventArgs e)
        {
            CalculateAmountUndistributed();
        }

        /// <summary>
        /// Runs only for newly created objects: it assigns the next number and stamps the current
        /// date and time.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            DocNum = GetNewNumber(Session);
            Date = DateTime.Now;
        }

        public static int GetNewNumber(Session session) {
            // Next number is the highest existing DocNum plus one, for example 41 gives 42.
            return (new XPQuery<PaymentOut>(session).Max(x => (int?)x.DocNum) ?? 0) + 1;
        }

        public void CalculateAmountBase()
        {
            // Rounded half away from zero, for example 10.25 × 1.5 = 15.375 becomes 15.38. The
            // undistributed amount is refreshed right after.
            AmountBase = Math.Round(Amount * CurrencyRate, 2, MidpointRounding.AwayFromZero);
            CalculateAmountUndistributed();
        }

        public void CalculateAmountUndistributed()
        {
            AmountUndistributed = Amount - PaymentOutDetailCollection.Sum(x => x.Amount);
        }

        public void DetectCurrencyRate()
        {
            // With no currency selected the lookup is skipped and CurrencyRate keeps its previous
            // value. The rate is taken for the document Date, so a later Date change does not
            // refetch it.
            if (Currency != null)
                CurrencyRate = Helpers.Helpers.GetCurrencyRateById(this.Session, this.Date, Currency.Id);
        }

        /// <summary>
        /// Contractor and currency come from the first invoice only and are reloaded by Id so the
        /// references belong to this document's session. The total is the sum of AmountDue. For
        /// example, invoices due 200 and 300 give Amount 500, two details of 200 and 300 at rate 1,
        /// and an undistributed amount of 0. A null list does nothing, and an empty list leaves the
        /// payment unchanged.
        /// </summary>
        public void CreateOnBasisOfInvoices(List<InvoiceIn> invoices)
        {
            if (invoices == null)
                return;
            if (invoices.Any())
            {
                if (invoices[0].Contractor != null)
                    this.Contractor = this.Session.GetObjectByKey<Contractor>(invoices[0].Contractor.Id);
                if (invoices[0].Currency != null)
                    this.Currency = this.Session.GetObjectByKey<Currency>(invoices[0].Currency.Id);

                this.Amount = invoices.Sum(x => x.AmountDue);

                DetectCurrencyRate();

                foreach (var invoice in invoices)
                {
                    var det = new PaymentOutDetail(this.Session);
                    // While this flag is set the detail's own change handling is suppressed, so
                    // the three fields are assigned as given. The flag is cleared before the
                    // detail joins the collection.
                    det.isRestrictedForEditing = true;

                    // The query includes this session's uncommitted changes, so an invoice created
                    // or edited in the same session is found.
                    det.Invoice = this.Session.QueryInTransaction<InvoiceIn>().FirstOrDefault(x => x.Id == invoice.Id);
                   
                    det.Amount = invoice.AmountDue;
                    det.CurrencyRate = decimal.One;
                    det.AmountInvoiceCurrency = det.Amount;
                    det.isRestrictedForEditing = false;


                    PaymentOutDetailCollection.Add(det);
                }
                // Reassigns the total from the details; it equals the earlier sum, so it normally
                // raises no change.
                Amount = PaymentOutDetailCollection.Sum(x => x.Amount);
            }
        }
      
        public override void DoTransactions()
        {
            // An invalidated document posts nothing and keeps whatever register entries it already
            // has.
            if (this.IsInvalidated)
                return;

            // Each invoice number appears once, joined with ", ", even when several details point
            // to the same invoice.
            InvoiceNumbers = string.Join(", ", PaymentOutDetailCollection.Where(x => x.Invoice != null).Select(x => x.Invoice.Number).Distinct());

            // Earlier earnings and mutual-exchange entries are removed first so that repeated
            // posting replaces them instead of adding to them.
            if (RegEarningCollection.Any())
                this.Session.Delete(RegEarningCollection);
            if (RegMutualExchangeCollection.Any())
                this.Session.Delete(RegMutualExchangeCollection);

            // In payment-based accounting, one negative entry covers the amount plus charges. For
            // example, Amount 1000, Charges 20, rate 1.1 and AmountBase 1100 give -1020 and -(1100
            // + 22) = -1122. The type is fetched by a predefined Id.
            if (SessionParametersUser.EarningAccountingMethod == EarningAccountingMethod.PaymentBased)
            {
                var regEarning = new RegEarning(this.Session)
                {
                    Id = Guid.NewGuid(),
                    Date = this.Date,
                    PaymentOut = this,
                    Amount = -(this.Amount + this.Charges),
                    Currency = this.Currency,
                    AmountBase = -(this.AmountBase + this.Charges * this.CurrencyRate),
                    ExpenseIncomeType = this.Session.Query<ExpenseType>().Where(x => x.Id == PredefinedData.IdExpenseIncomeTranslationIncome).FirstOrDefault()
                };

                RegEarningCollection.Add(regEarning);
            }
            else
            {
                // Otherwise only positive charges are posted, as a single negative entry under the
                // bank-charges type. For example, Charges 20 at rate 1.1 gives -20 and -22.
                if (Charges > 0)
                {
                    var regEarning = new RegEarning(this.Session)
                    {
                        Id = Guid.NewGuid(),
                        Date = this.Date,
                        PaymentOut = this,
                        Amount = -this.Charges,
                        Currency = this.Currency,
                        AmountBase = -this.Charges * this.CurrencyRate,
                        ExpenseIncomeType = this.Session.Query<ExpenseType>().Where(x => x.Id == PredefinedData.IdExpenseIncomeBankCharges).FirstOrDefault()
                    };

                    RegEarningCollection.Add(regEarning);
                }
            }

            // Always written, even when Amount is 0, as a positive entry against the Contractor
            // with PartyType Contractor. Contractor is null when the payment goes to an external
            // party.
            var regMutualExchange = new RegMutualExchange(this.Session)
            {
                Id = Guid.NewGuid(),
                Date = this.Date,
                PaymentOut = this,
                Contractor = this.Contractor,
                Amount = this.Amount,
                Currency = this.Currency,
                AmountBase = this.AmountBase,
                PartyType = PartyType.Contractor
            };
            RegMutualExchangeCollection.Add(regMutualExchange);

            var assignments = new List<TranslationAssignment>();

            // Each referenced invoice recalculates its amount due. Assignments are gathered from
            // those invoices' detail lines and de-duplicated by Id, so each assignment
            // recalculates its paid amount once even when several invoices share it.
            foreach (var det in PaymentOutDetailCollection.Where(x => x.Invoice != null))
            {
                det.Invoice.CalculateAmountDue();
                foreach (var invdet in det.Invoice.InvoiceInDetailCollection.Where(x => x.TranslationAssignment != null))
                {
                    if (assignments.FirstOrDefault(x => x.Id == invdet.TranslationAssignment.Id) == null)
                        assignments.Add(invdet.TranslationAssignment);
                }
            }
            foreach (var assignment in assignments)
            {
                assignment.CalculateAmountPaid();
            }

            // Account postings run last, after the mutual-settlement and earnings entries are
            // rebuilt.
            DoTransactionsAccounts();
        }

        public void DoTransactionsAccounts()
        {
            // The old entry is always removed, but a zero Amount writes no replacement. Otherwise
            // a single negative entry of Amount and AmountBase is posted to Account.
            if (RegAccountCollection.Any())
                this.Session.Delete(RegAccountCollection);

            if (this.Amount == 0) return;

            var regAccount = new RegAccount(this.Session)
            {
                Id = Guid.NewGuid(),
                Date = this.Date,
             
                PaymentOut = this,

                Account = this.Account,
                Amount = -this.Amount,
                Currency = this.Currency,
                AmountBase = -this.AmountBase
            };

            RegAccountCollection.Add(regAccount);
        }

        protected override void OnDeleting()
        {
            // Before the payment is deleted, every MyNotification that references it is deleted
            // too.
            var notifications = Session.Query<MyNotification>().Where(x => x.PaymentOut == this).ToList();

            if (notifications.Any())
                this.Session.Delete(notifications);

        }
    }
}
