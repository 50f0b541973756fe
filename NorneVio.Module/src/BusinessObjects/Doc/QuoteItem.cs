/*
 * Keeps one line of a quote consistent as its fields are edited. A single Changed handler sends
 * each edit down a chain, as on a job task. Work type, unit or language pair fills Price from the
 * customer's default prices. Price or DiscountPercent gives PriceWithDiscount, which with Quantity
 * gives Amount. Amount then makes the parent quote re-total. The isRestrictedForEditing flag stops
 * the handler while a method writes fields itself, and callers set it while they fill a line in
 * one go (the import keeps stored amounts that way).
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Spr;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorneVio.Module.BusinessObjects.Doc
{
    /// <summary>
    /// New rows are entered at the bottom of list views, and Str is the caption shown wherever this
    /// object is referenced.
    /// </summary>
    [DefaultListViewOptions(true, NewItemRowPosition.Bottom), VisibleInReports(true), VisibleInDashboards(false)]
    [XafDisplayName("Quote item")]
    [XafDefaultProperty("Str")]
    public class QuoteItem : EntityBase
    {
        /// <summary>
        /// Runs after every property change and cascades the recalculations. Because it also runs
        /// for the changes it makes itself, each branch relies on the next property's branch to
        /// carry the chain on.
        /// </summary>
        private void QuoteItem_Changed(object sender, ObjectChangeEventArgs e)
        {
            if (isRestrictedForEditing) return;
            if (Helpers.Helpers.IsNullOrWhiteSpace(e.PropertyName)) return;
            if (this.IsLoading || this.IsDeleted) return;

            if (e.PropertyName == "WorkType")
            {
                // A unit already chosen is kept; the work type's default unit is used only when
                // none is set yet.
                if (Unit == null && e.NewValue != null) Unit = WorkType.DefaultUnit;
                this.DetectRate();
            }
            else if (e.PropertyName == "Language")
            {
                this.DetectRate();
            }
            else if (e.PropertyName == "Unit")
            {
                if (e.NewValue != null)
                {
                    // A flat-rate unit bills the whole line as one item.
                    if (Unit.FlatRate)
                    {
                        this.Quantity = 1;
                    }
                    this.DetectRate();
                }
            }
            else if (e.PropertyName == "Price" || e.PropertyName == "DiscountPercent")
            {
                CalculatePriceWithDiscount();
            }
            else if (e.PropertyName == "PriceWithDiscount" || e.PropertyName == "Quantity")
            {
                CalculateAmount();
            }
            else if (e.PropertyName == "Amount")
            {
                // Turns a hand-typed Amount back into a quantity. For example, Amount 50 at a
                // discounted price of 0.10 gives Quantity 500.00. A zero price would divide by
                // zero, and flat-rate units keep their fixed quantity of 1.
                this.isRestrictedForEditing = true;
                if (this.PriceWithDiscount != (decimal)0)
                {
                    if (Unit == null || !Unit.FlatRate)
                        this.Quantity = Math.Round(this.Amount / this.PriceWithDiscount, 2, MidpointRounding.AwayFromZero);
                }
                this.isRestrictedForEditing = false;

                // The quote re-totals only on added or removed lines by itself, so a changed
                // amount is passed on here.
                if (this.Quote != null)
                    this.Quote.CalculateAmountNet();
            }
        }

        /// <summary>
        /// Fills Price from the customer's price list for this combination of currency, fuzzy kit,
        /// unit, work type, language pair and quote date, then works out the discounted price and
        /// the amount. Nothing happens before the line belongs to a quote, or once the object is
        /// disposed or invalidated. The amount is computed here directly, so a line filled with the
        /// handler held back still gets its amount.
        /// </summary>
        public void DetectRate()
        {
            if (this.Quote == null) return;
            if (this.IsDisposed) return;
            if (this.IsInvalidated) return;

            bool restricted = this.isRestrictedForEditing;
            this.isRestrictedForEditing = true;
            // Flat-rate units always price at 1 per item.
            if (this.Unit != null && Unit.FlatRate)
            {
                this.Price = 1;
            }
            else
            {
                try
                {
                    FuzzyTypeKit fuzzyTypeKit = Helpers.Helpers.DetectDefaultFuzzyKit(this.Quote, this.Session);
                    // If no default price matches, GetCustomerDefaultRate returns null and the
                    // current Price is kept, so a price the user typed is not replaced by zero.
                    decimal? defaultRate = Helpers.Helpers.GetCustomerDefaultRate(Session, this.Quote.Customer, this.Quote.Currency, fuzzyTypeKit, null, this.Unit, this.WorkType, this.Language, null, this.Quote.Date);
                    if (defaultRate != null) this.Price = (decimal)defaultRate;
                }
                catch
                {
                }
            }
            this.isRestrictedForEditing = restricted;
            CalculatePriceWithDiscount();
        }

        /// <summary>
        /// DiscountPercent is a signed percentage. Price 0.10 with -10 gives 0.09, and with 20 gives
        /// 0.12.
        /// </summary>
        private void CalculatePriceWithDiscount()
        {
            bool restricted = this.isRestrictedForEditing;
            this.isRestrictedForEditing = true;
            this.PriceWithDiscount = this.Price + this.Price * this.DiscountPercent / 100;
            this.isRestrictedForEditing = restricted;
            CalculateAmount();
        }

        /// <summary>
        /// Computes Amount as discounted price × Quantity, rounded to the customer's number of
        /// decimals (2 when there is no customer), and makes the quote re-total. Flat-rate lines
        /// are priced at 1 per item, so their amount is the discounted price.
        /// </summary>
        public void CalculateAmount()
        {
            bool restricted = this.isRestrictedForEditing;
            this.isRestrictedForEditing = true;
            short round = 2;
            if (this.Quote != null && this.Quote.Customer != null) round = this.Quote.Customer.Round;
            this.Amount = Math.Round(this.PriceWithDiscount * this.Quantity, round, MidpointRounding.AwayFromZero);
            this.isRestrictedForEditing = restricted;

            if (this.Quote != null)
                this.Quote.CalculateAmountNet();
        }

        /// <summary>
        /// A new line starts with the unit of the first User record in the database. The quote is
        /// not set yet, so no price is looked up until it is.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            var user = new XPQuery<User>(Session).FirstOrDefault();
            if (user != null && user.DefaultUnit != null)
                this.Unit = user.DefaultUnit;
        }

        #region Properties

        /// <summary>
        /// Hidden everywhere. It serves only as the default caption that XafDefaultProperty points
        /// to.
        /// </summary>
        [VisibleInReports(false), VisibleInDashboards(false), VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        public string Str
        {
            get
            {
                // Joins quote number, row number, work type, language pair, quantity and unit with
                // " / ". Empty or zero parts are left out.
                List<string> lFields = new List<string>();
                if (this.Quote != null)
                    lFields.Add(this.Quote.Number);
                if (Order > 0)
                    lFields.Add("#" + Order);
                if (WorkType != null)
                    lFields.Add(WorkType.Name);
                if (Language != null)
                    lFields.Add(Language.Name);
                if (Quantity > 0)
                    lFields.Add(Quantity.ToString("n2"));
                if (Unit != null)
                    lFields.Add(Unit.Name);

                return string.Join(" / ", lFields);
            }
        }

        [Association, RuleRequiredField]
        [XafDisplayName("Quote"), VisibleInListView(false)]
        public Quote Quote
        {
            get => fQuote;
            set => SetPropertyValue(nameof(Quote), ref fQuote, value);
        }
        private Quote fQuote;

        /// <summary>
        /// Row number within the quote. NonCloneable, so a copied line is numbered again.
        /// </summary>
        [NonCloneable, XafDisplayName("#")]
        public int Order
        {
            get => fOrder;
            set => SetPropertyValue(nameof(Order), ref fOrder, value);
        }
        private int fOrder;

        [Association, XafDisplayName("Work type"), RuleRequiredField]
        public WorkingType WorkType
        {
            get => fWorkType;
            set => SetPropertyValue(nameof(WorkType), ref fWorkType, value);
        }
        private WorkingType fWorkType;

        [Size(1000), XafDisplayName("Description")]
        public string Description
        {
            get => fDescription;
            set => SetPropertyValue(nameof(Description), ref fDescription, value);
        }
        private string fDescription;

        /// <summary>
        /// Accepting the quote makes one job per distinct language pair of its lines.
        /// </summary>
        [Association, XafDisplayName("Language pair")]
        public LanguageCombination Language
        {
            get => fLanguage;
            set => SetPropertyValue(nameof(Language), ref fLanguage, value);
        }
        private LanguageCombination fLanguage;

        public decimal Quantity
        {
            get => fQuantity;
            set => SetPropertyValue(nameof(Quantity), ref fQuantity, value);
        }
        private decimal fQuantity;

        [Association, RuleRequiredField]
        public Unit Unit
        {
            get => fUnit;
            set => SetPropertyValue(nameof(Unit), ref fUnit, value);
        }
        private Unit fUnit;

        [XafDisplayName("Price")]
        public decimal Price
        {
            get => fPrice;
            set => SetPropertyValue(nameof(Price), ref fPrice, value);
        }
        private decimal fPrice;

        [XafDisplayName("Discount/markup, %")]
        public decimal DiscountPercent
        {
            get => fDiscountPercent;
            set => SetPropertyValue(nameof(DiscountPercent), ref fDiscountPercent, value);
        }
        private decimal fDiscountPercent;

        [XafDisplayName("Price with discount/markup")]
        public decimal PriceWithDiscount
        {
            get => fPriceWithDiscount;
            set => SetPropertyValue(nameof(PriceWithDiscount), ref fPriceWithDiscount, value);
        }
        private decimal fPriceWithDiscount;

        public decimal Amount
        {
            get => fAmount;
            set => SetPropertyValue(nameof(Amount), ref fAmount, value);
        }
        private decimal fAmount;

        #endregion

        /// <summary>
        /// Subscribing here means the handler already runs for the defaults set in
        /// AfterConstruction.
        /// </summary>
        public QuoteItem(Session session) : base(session) { Changed += QuoteItem_Changed; }
    }
}
