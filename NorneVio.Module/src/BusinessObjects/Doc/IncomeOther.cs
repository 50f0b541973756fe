/*
 * Keeps an "other income" document and its single entry in the earnings ledger. Changes to Amount
 * or Currency recompute AmountBase from the currency rate on the document date. A new document
 * gets the next free number and the current date. DoTransactions replaces the ledger rows with one
 * positive row carrying Amount, AmountBase and the income type.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Reg;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using System.ComponentModel;
using System.Linq;

namespace NorneVio.Module.BusinessObjects.Doc
{
    [DefaultClassOptions]
    [NavigationItem("Workspace")]
    [XafDisplayName("Income (other)")]
    [DefaultProperty("Str")]
    public class IncomeOther : EntityBaseDoc
    {
        public IncomeOther(Session session) : base(session) {
            // Attached in the constructor so that loaded and new documents alike keep AmountBase
            // in step through IncomeOther_Changed.
            this.Changed += new ObjectChangeEventHandler(IncomeOther_Changed);
        }

        #region Getter/Setter
        [NonPersistent]
        [XafDisplayName("Full number")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInReports(false)]
        [VisibleInDashboards(false)]
        public string Str
        {
            get
            {
                return string.Format(CaptionHelper.GetLocalizedText("Captions\\doc", "IncomeStr"), DocNum, Date.ToString("d"));
            }
        }

        private int fDocNum;
        [XafDisplayName("Number")]
        [ImmediatePostData()]
        [NonCloneable()]
        public int DocNum
        {
            get { return fDocNum; }
            set { SetPropertyValue("DocNum", ref fDocNum, value); }
        }


        private decimal fAmount;
        public decimal Amount
        {
            get { return fAmount; }
            set { SetPropertyValue("Amount", ref fAmount, value); }
        }

        private Currency fCurrency;
        [Association]
        public Currency Currency
        {
            get { return fCurrency; }
            set { SetPropertyValue("Currency", ref fCurrency, value); }
        }

        private decimal fAmountBase;
        [XafDisplayName("Amount (base cur)")]
        public decimal AmountBase
        {
            get { return fAmountBase; }
            set { SetPropertyValue("AmountBase", ref fAmountBase, value); }
        }

        private string fNotes;
        [Size(4000)]
        public string Notes
        {
            get { return fNotes; }
            set { SetPropertyValue("Notes", ref fNotes, value); }
        }

        private string fPayer;
        [Size(1000)]
        public string Payer
        {
            get { return fPayer; }
            set { SetPropertyValue("Payer", ref fPayer, value); }
        }

        /// <summary>
        /// Typed as ExpenseType, the same lookup expenses use; it is written to the ledger row's
        /// ExpenseIncomeType.
        /// </summary>
        private ExpenseType fIncomeType;
        [Association]
        [XafDisplayName("Income type")]
        public ExpenseType IncomeType
        {
            get { return fIncomeType; }
            set { SetPropertyValue("IncomeType", ref fIncomeType, value); }
        }

        private User fUser;
        [NonPersistent()]
        [VisibleInListView(false)]
        [VisibleInReports(true)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public User User
        {
            get
            {
                // Lazily cached first User from the session; stays null, and is queried again on
                // each read, while no user exists.
                if (fUser == null)
                    fUser = Session.Query<User>().FirstOrDefault();
                return fUser;
            }
        }

        [XafDisplayName("Book (earnings)")]
        [DevExpress.Xpo.Association, DevExpress.Xpo.Aggregated()]
        public XPCollection<RegEarning> RegEarningCollection
        {
            get { return GetCollection<RegEarning>("RegEarningCollection"); }
        }

        #endregion

        #region Events
        private void IncomeOther_Changed(Object sender, ObjectChangeEventArgs e)
        {
            // Skips recalculation while editing is restricted, for an unnamed change or on a
            // deleted object.
            if (isRestrictedForEditing || e.PropertyName.IsNullOrWhiteSpace() || IsDeleted) return;

            if (e.PropertyName == "Amount" || e.PropertyName == "Currency")
            {
                this.CalculateAmountBase();
            }
        }
        #endregion

        #region Public methods
        public static int GetNewNumber(Session session)
        {
            // Next number is one above the highest existing IncomeOther DocNum, e.g. a highest
            // number of 9 gives 10.
            return (session.Query<IncomeOther>().Max(x => (int?)x.DocNum) ?? 0) + 1;
        }
        #endregion

        #region XAF events
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            DocNum = GetNewNumber(Session);
            // Unlike expenses there is no distribution period, so posting always yields exactly
            // one ledger row.
            Date = DateTime.Now;
        }

        public void CalculateAmountBase()
        {
            var currencyRate = default(decimal);
            // Without a currency the rate stays 0 and AmountBase becomes 0.
            if (this.Currency != null)
                currencyRate = Helpers.Helpers.GetCurrencyRateById(this.Session, this.Date, this.Currency.Id);
            // Rounded to 2 places half away from zero, e.g. 200 at rate 0.8765 gives 175.30.
            this.AmountBase = Math.Round(this.Amount * currencyRate, 2, MidpointRounding.AwayFromZero);
        }

        public override void DoTransactions()
        {
            if (this.IsInvalidated) return;

            // Existing rows are deleted before the new one is added, so reposting replaces the
            // entry instead of stacking copies.
            if (RegEarningCollection.Any())
                Session.Delete(RegEarningCollection);

            
                // Income is posted with a positive sign on the document date, where an expense's
                // rows carry negative amounts.
                RegEarning regEarning = new RegEarning(Session)
                {
                    Id = Guid.NewGuid(),
                    Date = this.Date,
                    IncomeOther = this,
                    Amount = this.Amount,
                    Currency = this.Currency,
                    AmountBase = this.AmountBase,
                    ExpenseIncomeType = this.IncomeType
                };

                RegEarningCollection.Add(regEarning);
            
        }
        #endregion
    }
}
