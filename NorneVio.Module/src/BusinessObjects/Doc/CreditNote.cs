/*
 * Represents a customer credit note. It keeps its base-currency amount in step with its amount and
 * currency, and writes ledger entries when posted. A change handler set up in the constructor
 * reacts to edits. Picking an invoice copies that invoice's amount due and currency, and changing
 * the amount or currency recomputes the base amount at the rate for the note's date.
 * DoTransactions refreshes the linked invoice's paid amount and removes the entries this note
 * wrote before. For a nonzero amount it then adds one negative earnings entry and one positive
 * mutual-settlement entry for the customer.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Reg;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Controllers;
using NorneVio.Module.Helpers;
using System;
using System.ComponentModel;
using System.Linq;
using NorneVio.Module.BusinessObjects.Enums;

namespace NorneVio.Module.BusinessObjects.Doc
{
    [DefaultClassOptions]
    [NavigationItem("Workspace")]
    [XafDisplayName("Credit note")]
    [DefaultProperty("Str")]
    [ImageName("doc.Refund")]
    public class CreditNote : EntityBaseDoc
    {
        public CreditNote(Session session)
            : base(session)
        {
            // Subscribing in the constructor attaches the handler to every instance, whether newly
            // created or loaded.
            this.Changed += CreditNote_Changed;
        }
        private void CreditNote_Changed(object sender, ObjectChangeEventArgs e)
        {
            // Restricted editing, notifications without a property name and deleted objects all
            // leave the amounts untouched.
            if (isRestrictedForEditing || Helpers.Helpers.IsNullOrWhiteSpace(e.PropertyName) || IsDeleted) return;

            if (e.PropertyName == nameof(Amount) || e.PropertyName == nameof(Currency))
            {
                // Date is not watched here, so AmountBase keeps the rate for the date in force at
                // the last amount or currency change.
                CalculateAmountBase();
            }
            else if (e.PropertyName == nameof(Invoice))
            {
                Invoice invoice = (Invoice)e.NewValue;
                if (invoice != null)
                {
                    // Assigning Amount raises Changed again, which reaches the branch above and
                    // recomputes AmountBase. The currency is copied only when the invoice has one,
                    // so an invoice without a currency keeps the note's current currency.
                    Amount = invoice.AmountDue;
                    if (invoice.Currency != null) Currency = invoice.Currency;
                }
            }
        }

        #region Properties
        [NonPersistent]
        [XafDisplayName("Full number")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInReports(false)]
        [VisibleInDashboards(false)]
        public string Str => string.Format(CaptionHelper.GetLocalizedText("Captions\\doc", "CreditNoteStr"), DocNum, Date.ToString("d"));

        private int fDocNum;
        [ImmediatePostData]
        [XafDisplayName("Number")]
        public int DocNum
        {
            get => fDocNum;
            set => SetPropertyValue(nameof(DocNum), ref fDocNum, value);
        }

        private Customer fCustomer;
        [Association]
        public Customer Customer
        {
            get => fCustomer;
            set => SetPropertyValue(nameof(Customer), ref fCustomer, value);
        }

        private decimal fAmount;
        public decimal Amount
        {
            get => fAmount;
            set => SetPropertyValue(nameof(Amount), ref fAmount, value);
        }

        private Currency fCurrency;
        [Association]
        public Currency Currency
        {
            get => fCurrency;
            set => SetPropertyValue(nameof(Currency), ref fCurrency, value);
        }

        private decimal fAmountBase;
        [XafDisplayName("Amount (base cur)")]
        public decimal AmountBase
        {
            get => fAmountBase;
            set => SetPropertyValue(nameof(AmountBase), ref fAmountBase, value);
        }

        private string fNotes;
        [Size(4000)]
        public string Notes
        {
            get => fNotes;
            set => SetPropertyValue(nameof(Notes), ref fNotes, value);
        }

        private Invoice fInvoice;
        [Association]
        public Invoice Invoice
        {
            get => fInvoice;
            set => SetPropertyValue(nameof(Invoice), ref fInvoice, value);
        }

        private User fUser;
        [NonPersistent]
        [VisibleInListView(false)]
        [VisibleInReports(true)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public User User
        {
            get
            {
                if (fUser == null)
                {
                    // Caches the first User the session query returns, on first read; the value is
                    // not stored with the note.
                    fUser = Session.Query<User>().FirstOrDefault();
                }
                return fUser;
            }
        }
        #endregion Properties

        #region Collections
        /// <summary>
        /// Aggregated, so these ledger rows belong to the note, and DoTransactions deletes and
        /// rebuilds them as a whole.
        /// </summary>
        [Association]
        [Aggregated]
        [XafDisplayName("Book (mutual exchanges)")]
        public XPCollection<RegMutualExchange> RegMutualExchangeCollection => GetCollection<RegMutualExchange>(nameof(RegMutualExchangeCollection));

        [Association]
        [Aggregated]
        [XafDisplayName("Book (earnings)")]
        public XPCollection<RegEarning> RegEarningCollection => GetCollection<RegEarning>(nameof(RegEarningCollection));
        #endregion Collections

        #region Operations
        public override void DoTransactions()
        {
            // An invalidated note posts nothing and keeps its existing entries.
            if (IsInvalidated) return;

            // Is Invoice changed, we need to update AmountPaid of Invoice
            if (Invoice != null)
            {
                // This runs before the note's own entries are rebuilt, and it runs even when
                // Amount is zero.
                Invoice.CalculateAmountPaid();
            }

            // Delete old records
            if (RegMutualExchangeCollection.Any())
            {
                // Clearing both collections first makes posting repeatable: reposting an edited
                // note replaces its rows instead of adding a second set.
                Session.Delete(RegMutualExchangeCollection);
            }
            if (RegEarningCollection.Any())
            {
                Session.Delete(RegEarningCollection);
            }

            if (Amount == 0) return; // We need old records delete (above), then somewhere stop

            // Exp/inc
            RegEarning re = new RegEarning(Session)
            {
                Id = Guid.NewGuid(),
                Date = Date,
                CreditNote = this,
                Amount = -Amount,
                Currency = Currency,
                AmountBase = -AmountBase,
                ExpenseIncomeType = Session.Query<ExpenseType>().FirstOrDefault(x => x.Id == PredefinedData.IdExpenseIncomeTranslationIncome)
            };
            // The earnings row has negated signs: a note of 100 with AmountBase 98.50 writes -100
            // and -98.50. Its type is the ExpenseType whose Id equals
            // PredefinedData.IdExpenseIncomeTranslationIncome, or null if none matches.
            RegEarningCollection.Add(re);

            // Mutual exchanges
            RegMutualExchange rme = new RegMutualExchange(Session)
            {
                Id = Guid.NewGuid(),
                Date = Date,
                CreditNote = this,
                Amount = Amount,
                Currency = Currency,
                AmountBase = AmountBase,
                PartyType = PartyType.Customer,
                Customer = Customer
            };
            // The settlement row keeps the note's signs and records the note's customer as the
            // Customer party.
            RegMutualExchangeCollection.Add(rme);
        }
        #endregion Operations

        public static int GetNewNumber(Session session)
        {
            // Takes the highest DocNum over all stored credit notes and adds one, so 41 gives 42.
            return (session.Query<CreditNote>().Max(x => (int?)x.DocNum) ?? 0) + 1;
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();

            // AfterConstruction runs only for newly created objects, so loaded notes keep their
            // number and date. These assignments raise Changed, but the handler ignores both
            // properties.
            DocNum = GetNewNumber(Session);
            Date = DateTime.Now;
        }

        /// <summary>
        /// Without a currency, or when the rate for Date is not positive, the amount is taken as it
        /// is. Otherwise it is Amount times the rate, rounded to two places with halves away from
        /// zero: 100 × 1.23456 = 123.456 gives 123.46.
        /// </summary>
        public void CalculateAmountBase()
        {
            if (Currency == null)
            {
                AmountBase = Amount;
                return;
            }

            decimal rate = Helpers.Helpers.GetCurrencyRateById(Session, Date, Currency.Id);
            if (rate > 0)
            {
                if (Customer != null) _ = Customer.Round;
                else if (Invoice != null && Invoice.Customer != null) _ = Invoice.Customer.Round;
                AmountBase = Math.Round(Amount * rate, 2, MidpointRounding.AwayFromZero);
            }
            else
            {
                AmountBase = Amount;
            }
        }
    }
}
