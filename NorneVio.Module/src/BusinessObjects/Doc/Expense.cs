/*
 * Keeps an "other expense" document and its posting to the earnings ledger. Property changes flow
 * through the Changed handler: a change to AmountNet or Tax recomputes Amount, and that new Amount
 * in turn recomputes AmountBase from the currency rate on the document date. New documents get the
 * next free number, the current date and a one-month distribution. DoTransactions replaces the
 * document's ledger rows with Distribution negative monthly shares of Amount and AmountBase. If a
 * translation project is linked, DoTransactions then has that project rerun its own postings.
 */
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.DC;
using System;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using NorneVio.Module.Helpers;
using System.ComponentModel;
using DevExpress.Persistent.Validation;
using DevExpress.Data.Filtering;
using NorneVio.Module.BusinessObjects.Reg;
using DevExpress.Persistent.BaseImpl;

namespace NorneVio.Module.BusinessObjects.Doc
{
    [DefaultClassOptions]
    [NavigationItem("Workspace")]
    [XafDisplayName("Expense (other)")]
    [DefaultProperty("Str")]
    public class Expense : EntityBaseDoc
    {
        public Expense(Session session) : base(session) {
            // Subscribing here means the handler runs for both new and loaded objects, so every
            // property change passes through Expense_Changed.
            this.Changed += new ObjectChangeEventHandler(Expense_Changed);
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
                // Fills the localized "ExpenseStr" caption template with the number and the
                // short-format date, for example number 17 with the date in the current culture's
                // short pattern.
                return string.Format(CaptionHelper.GetLocalizedText("Captions\\doc", "ExpenseStr"), DocNum, Date.ToString("d"));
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

        private Currency fCurrency;
        [Association]
        public Currency Currency
        {
            get { return fCurrency; }
            set { SetPropertyValue("Currency", ref fCurrency, value); }
        }

        private decimal fAmountNet;
        [XafDisplayName("Net amount")]
        public decimal AmountNet
        {
            get { return fAmountNet; }
            set { SetPropertyValue("AmountNet", ref fAmountNet, value); }
        }

        private Tax fTax;
        [Association]
        public Tax Tax
        {
            get { return fTax; }
            set { SetPropertyValue("Tax", ref fTax, value); }
        }

        private decimal fAmountTax;
        [XafDisplayName("Tax amount")]
        public decimal AmountTax
        {
            get { return fAmountTax; }
            set { SetPropertyValue("AmountTax", ref fAmountTax, value); }
        }

        private decimal fAmount;
        public decimal Amount
        {
            get { return fAmount; }
            set { SetPropertyValue("Amount", ref fAmount, value); }
        }

        private decimal fAmountBase;
        [XafDisplayName("Amount (base cur)")]
        public decimal AmountBase
        {
            get { return fAmountBase; }
            set { SetPropertyValue("AmountBase", ref fAmountBase, value); }
        }

        /// <summary>
        /// Number of months DoTransactions spreads the expense over, starting at Date; a value of 0
        /// or less makes the loop post no ledger rows at all.
        /// </summary>
        private int fDistribution;
        [XafDisplayName("Distribution (months)")]
        public int Distribution
        {
            get { return fDistribution; }
            set { SetPropertyValue("Distribution", ref fDistribution, value); }
        }

        private string fNotes;
        [Size(4000)]
        public string Notes
        {
            get { return fNotes; }
            set { SetPropertyValue("Notes", ref fNotes, value); }
        }

        private string fPayee;
        [Size(4000)]
        public string Payee
        {
            get { return fPayee; }
            set { SetPropertyValue("Payee", ref fPayee, value); }
        }

        private ExpenseType fExpenseType;
        [Association]
        [XafDisplayName("Expense type")]
        public ExpenseType ExpenseType
        {
            get { return fExpenseType; }
            set { SetPropertyValue("ExpenseType", ref fExpenseType, value); }
        }

        private TranslationProject fTranslationProject;
        [Association]
        [XafDisplayName("Translation project")]
        [VisibleInListView(false)]
        [ToolTip("Allows to link this expense with a translation project.")]
        public TranslationProject TranslationProject
        {
            get { return fTranslationProject; }
            set { SetPropertyValue("TranslationProject", ref fTranslationProject, value); }
        }

        private TranslationJob fTranslationJob;
        [Association]
        [XafDisplayName("Translation job")]
        [VisibleInListView(false)]
        [ToolTip("Allows to link this expense with a translation job. When invoice will be created over that job, this expense will be automatically included in an invoice.")]
        public TranslationJob TranslationJob
        {
            get { return fTranslationJob; }
            set { SetPropertyValue("TranslationJob", ref fTranslationJob, value); }
        }

        private User fUser;
        [NonPersistent()]
        [VisibleInListView(false)]
        [VisibleInReports(true)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public User User {
            get
            {
                // Cached lazily from the first User the session returns; while no user exists the
                // field stays null and every read queries again.
                if (fUser == null)
                    fUser = Session.Query<User>().FirstOrDefault();
                return fUser;
            }
        }

        /// <summary>
        /// Aggregated, so these ledger rows belong to this document; DoTransactions deletes and
        /// rebuilds them, so they are not edited one by one.
        /// </summary>
        [XafDisplayName("Book (ledger)")]
        [DevExpress.Xpo.Association, DevExpress.Xpo.Aggregated()]
        [VisibleInDetailView(false)]
        public XPCollection<RegEarning> RegEarningCollection
        {
            get { return GetCollection<RegEarning>("RegEarningCollection"); }
        }

        #endregion

        #region Events
        private void Expense_Changed(Object sender, ObjectChangeEventArgs e)
        {
            // No recalculation happens while editing is restricted, for an unnamed change or on a
            // deleted object, so derived amounts are left as they are in those states.
            if (isRestrictedForEditing || e.PropertyName.IsNullOrWhiteSpace() || IsDeleted) return;

            // CalculateAmount assigns Amount, which raises Changed again and lands in this branch,
            // so editing AmountNet or Tax ends with both Amount and AmountBase updated.
            if (e.PropertyName == "Currency" || e.PropertyName == "Amount" || e.PropertyName == "Date")
            {
                CalculateAmountBase();
            }
            else if (e.PropertyName == "AmountNet" || e.PropertyName == "Tax")
            {
                CalculateAmount();
            }
            else if (e.PropertyName == "TranslationProject")
            {
                TranslationProject oldProject = (TranslationProject)e.OldValue;
                TranslationProject newProject = (TranslationProject)e.NewValue;

                // Clearing or switching the link triggers this: the previously linked project reruns
                // its postings once this expense is detached.
                if (oldProject != null && oldProject != newProject)
                {
                    oldProject.DoTransactions();
                }
            }
        }
        #endregion

        #region Public methods
        public void CalculateAmount()
        {
            // Without a tax, Amount mirrors the net amount and AmountTax is reset to zero.
            if (Tax == null)
            {
                this.AmountTax = 0;
                this.Amount = this.AmountNet;
            }
            else
            {
                this.AmountTax = Tax.CalculateTaxAmount(this.AmountNet, 2);
                // Tax is worked out to 2 places, then the sum is rounded half away from zero, e.g.
                // net 100.00 with a tax amount of 20.00 gives 120.00.
                this.Amount = Math.Round(this.AmountNet + this.AmountTax, 2, MidpointRounding.AwayFromZero);
            }
        }

        public void CalculateAmountBase()
        {
            var currencyRate = default(decimal);
            // With no currency the rate stays 0, so AmountBase becomes 0 rather than equal to
            // Amount.
            if(this.Currency != null)
                currencyRate = Helpers.Helpers.GetCurrencyRateById(this.Session, this.Date, this.Currency.Id);
            // Rounded half away from zero to 2 places, e.g. Amount 50 at rate 1.2345 gives 61.725,
            // stored as 61.73.
            this.AmountBase = Math.Round(this.Amount * currencyRate, 2, MidpointRounding.AwayFromZero);
        }

        public static int GetNewNumber(Session session)
        {
            // Numbers continue from the highest DocNum in the session's Expense query, e.g. a
            // highest number of 41 gives 42 for the next new document.
            return (session.Query<Expense>().Max(x => (int?)x.DocNum) ?? 0) + 1;
        }
        #endregion

        #region XAF events
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            DocNum = GetNewNumber(Session);
            Date = DateTime.Now;
            // A default of 1 makes DoTransactions post the whole amount as a single row in the
            // document's own month.
            Distribution = 1;
        }

        public override void DoTransactions()
        {
            if (this.IsInvalidated) return;

            // Old rows are removed first so that reposting after an edit replaces the entries
            // instead of adding duplicates.
            if (RegEarningCollection.Any())
                Session.Delete(RegEarningCollection);

            // Each row is dated i months after Date and holds a negative share. For example,
            // Amount 300 with Distribution 3 gives three rows of -100, dated Date, Date+1 month
            // and Date+2 months. The shares are not rounded, so 100 over 3 months gives -33.333…
            // per row.
            for (int i = 0; i < Distribution; i++)
            {
                RegEarning regEarning = new RegEarning(Session)
                {
                    Id = Guid.NewGuid(),
                    Date = this.Date.AddMonths(i),
                    Expense = this,
                    Amount = -this.Amount / Distribution,
                    Currency = this.Currency,
                    AmountBase = -this.AmountBase / Distribution,
                    ExpenseIncomeType = this.ExpenseType
                };

                RegEarningCollection.Add(regEarning);
            }


            // Runs after this expense's own rows are rebuilt, so the linked project reposts
            // against up-to-date figures.
            if (this.TranslationProject != null)
            {
                this.TranslationProject.DoTransactions();
            }
        }
        #endregion
    }
}
