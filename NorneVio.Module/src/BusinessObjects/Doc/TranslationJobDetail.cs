/*
 * Keeps one billable task of a translation job consistent as its fields are edited. A single
 * Changed handler sends each edit down a chain. Work type, fuzzy type or unit fills Rate from
 * customer defaults. Rate or DiscountMarkup gives RateWithDiscountMarkup, which with Quantity
 * gives Amount. Amount then makes the parent job re-total. The isRestrictedForEditing flag stops
 * the handler while a method writes fields itself, so one edit can't bounce between Amount and
 * Quantity. Read-only properties derive weighted quantity, fuzzy weight, taxes, assignees and
 * hourly earnings, falling back from job to customer to the first User record.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorneVio.Module.BusinessObjects.Doc
{
    /// <summary>
    /// New rows are entered at the bottom of list views, and Str is the caption shown wherever this
    /// object is referenced.
    /// </summary>
    [DefaultListViewOptions(true, NewItemRowPosition.Bottom), VisibleInReports(true), VisibleInDashboards(true)]
    [XafDisplayName("Translation job task"), FriendlyKeyProperty("Sort")]
    [XafDefaultProperty("Str")]
    public class TranslationJobDetail : EntityBase
    {
        /// <summary>
        /// Runs after every property change and cascades the recalculations. Because it also runs
        /// for the changes it makes itself, each branch relies on the next property's branch to
        /// carry the chain on.
        /// </summary>
        private void TranslationJobDetail_Changed(object sender, ObjectChangeEventArgs e)
        {
            // Set by CalculateAmount and by the Amount branch while they write fields, so their
            // own writes don't start another round of recalculation.
            if (isRestrictedForEditing) return;
            if (Helpers.Helpers.IsNullOrWhiteSpace(e.PropertyName)) return;
            if (this.IsDeleted) return;

            // When the task is attached to a job, it is numbered after the rows already in that
            // job's collection. Unit and WorkingType are taken from the job user's defaults, and
            // those assignments fire this handler again to look up the rate. The early return
            // skips everything below.
            if (e.PropertyName == "TranslationProject")
            {
                if (e.NewValue != null)
                {
                    this.Sort = this.TranslationProject.TranslationJobDetailCollection.Count + 1;
                    if (this.TranslationProject.User != null)
                    {
                        this.Unit = TranslationProject.User.DefaultUnit;
                        this.WorkingType = TranslationProject.User.DefaultWorkType;
                    }
                }
                return;
            }
            else if (e.PropertyName == "WorkingType")
            {
                // A unit already chosen is kept; the work type's default unit is used only when
                // none is set yet.
                if (Unit == null && e.NewValue != null) Unit = WorkingType.DefaultUnit;
                this.DetectRate();
            }
            else if (e.PropertyName == "FuzzyType")
            {
                this.DetectRate();
            }
            else if (e.PropertyName == "Unit")
            {
                if (e.NewValue != null)
                {
                    // A flat-rate unit bills the whole task as one item, so the quantity is forced
                    // to 1 before the rate lookup, which sets both rates to 1.
                    if (Unit.FlatRate)
                    {
                        this.Quantity = 1;
                    }
                    this.DetectRate();
                }
            }
            else if (e.PropertyName == "Rate" || e.PropertyName == "DiscountMarkup")
            {
                // Either input changes the effective rate, and writing that rate re-enters this
                // handler under RateWithDiscountMarkup.
                CalculateRateWithDiscount();
            }
            else if (e.PropertyName == "RateWithDiscountMarkup")
            {
                // Covers a rate typed in directly as well as one derived from Rate and
                // DiscountMarkup.
                CalculateAmount();
            }
            else if (e.PropertyName == "Quantity")
            {
                // The assigned and unassigned figures depend on Quantity but are not stored, so
                // the UI is told to re-read them.
                CalculateAmount();
                this.RaisePropertyChangedEvent("QuantityAssigned");
                this.RaisePropertyChangedEvent("QuantityUnassigned");
            }
            else if (e.PropertyName == "Amount")
            {
                // recalculate quantity and header amount
                this.isRestrictedForEditing = true;
                // Turns a hand-typed Amount back into a quantity. For example, Amount 50 at an
                // effective rate of 0.10 gives Quantity 500.00. A zero rate would divide by zero,
                // and flat-rate units keep their fixed quantity of 1.
                if (this.RateWithDiscountMarkup != (decimal)0)
                {
                    if (Unit == null || !Unit.FlatRate)
                        this.Quantity = Math.Round(this.Amount / this.RateWithDiscountMarkup, 2, MidpointRounding.AwayFromZero);
                }
                // Reset before the header recalculation, so later edits are handled normally
                // again.
                this.isRestrictedForEditing = false;

                // Amount changes the header total, so the parent job re-totals directly.
                if (this.TranslationProject != null)
                {
                    this.TranslationProject.CalculateAmount();
                    this.TranslationProject.CalculateWeightQuantity();
                }
            }
            else if (e.PropertyName == "EditTime")
            {
                // Lets the job re-add the work time of all its tasks whenever one task's time
                // changes.
                if (this.TranslationProject != null)
                    this.TranslationProject.TotalEditTime();
            }
        }

        /// <summary>
        /// Fills Rate from the customer's price list for this combination of currency, fuzzy kit,
        /// fuzzy type, unit, work type, language pair, field and job date. Writing Rate fires the
        /// handler, which recomputes the discounted rate and the amount. Nothing happens before the
        /// task belongs to a job, or once the object is disposed or invalidated.
        /// </summary>
        public void DetectRate()
        {
            if (this.TranslationProject == null) return;
            if (this.IsDisposed) return;
            if (this.IsInvalidated) return;

            // Flat-rate units always price at 1 per item, with or without a discount or markup.
            if (this.Unit != null && Unit.FlatRate)
            {
                this.Rate = 1;
                this.RateWithDiscountMarkup = 1;
            }
            else
            {
                try
                {
                    FuzzyTypeKit fuzzyTypeKit = Helpers.Helpers.DetectDefaultFuzzyKit(this.TranslationProject, this.Session);
                    // If no default price matches, GetCalculatedRate returns null and the current
                    // Rate is kept, so a price the user typed is not replaced by zero.
                    decimal? defaultRate = Helpers.Helpers.GetCustomerDefaultRate(Session, this.TranslationProject.Customer, this.TranslationProject.Currency, fuzzyTypeKit, this.FuzzyType, this.Unit, this.WorkingType, this.TranslationProject.LanguageCombination, this.TranslationProject.Field, this.TranslationProject.Date);
                    if (defaultRate != null) this.Rate = (decimal)defaultRate;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// DiscountMarkup is a signed percentage. Rate 0.10 with -10 gives 0.09, and with 20 gives
        /// 0.12.
        /// </summary>
        private void CalculateRateWithDiscount()
        {
            this.RateWithDiscountMarkup = this.Rate + this.Rate * this.DiscountMarkup / 100;
            // Called directly as well as through the RateWithDiscountMarkup branch of the handler.
            CalculateAmount();
        }

        /// <summary>
        /// Computes Amount as effective rate × Quantity, rounded to the customer's number of
        /// decimals (2 when there is no customer). It then makes the parent job re-total its amount
        /// and weighted quantity. Public so that code outside the handler can force a
        /// recalculation.
        /// </summary>
        public void CalculateAmount()
        {
            // Keeps the Amount write below from reaching the handler's Amount branch, which would
            // turn it back into a quantity.
            this.isRestrictedForEditing = true;
            decimal rateToUse = Rate;
            // The discounted rate is used only when a discount or markup is set; otherwise plain
            // Rate is used, even if RateWithDiscountMarkup holds another value.
            if (DiscountMarkup != 0) rateToUse = this.RateWithDiscountMarkup;
            // Flat-rate tasks keep whatever Amount they have, and the flag must be cleared on this
            // early exit too.
            if (Unit != null && Unit.FlatRate)
            {
                this.isRestrictedForEditing = false;
                return;
            }
            short round = 2;
            if (this.TranslationProject != null && this.TranslationProject.Customer != null) round = this.TranslationProject.Customer.Round;
            // Example: rate 0.12 × 1234 words = 148.08 at 2 decimals; at 0 decimals 148.08 becomes
            // 148.
            this.Amount = Math.Round(rateToUse * this.Quantity, round, MidpointRounding.AwayFromZero);

            if (this.TranslationProject != null)
            {
                this.TranslationProject.CalculateAmount();
                this.TranslationProject.CalculateWeightQuantity();
            }
            this.isRestrictedForEditing = false;
        }

        /// <summary>
        /// A new task starts with the unit of the first User record in the database. The job is not
        /// set yet, so the resulting rate lookup does nothing until a job is assigned.
        /// </summary>
        public override void AfterConstruction()
        {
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
                // Joins job caption and number, row number, work type, fuzzy type, quantity and
                // unit with " / ". Empty or zero parts are left out.
                List<string> lFields = new List<string>();
                if (this.TranslationProject != null)
                    lFields.Add(CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Doc.TranslationJob") + " " + this.TranslationProject.Number);
                if (Sort > 0)
                    lFields.Add("#" + Sort);
                if (WorkingType != null)
                    lFields.Add(WorkingType.Name);
                if (FuzzyType != null)
                    lFields.Add(FuzzyType.Name);
                if (Quantity > 0)
                    lFields.Add(Quantity.ToString("n2"));
                if (Unit != null)
                    lFields.Add(Unit.Name);

                return string.Join(" / ", lFields);
            }
        }

        /// <summary>
        /// The required back-reference to the owning job. Changing it triggers numbering and the
        /// copying of defaults in the handler.
        /// </summary>
        [Association, RuleRequiredField]
        [XafDisplayName("Translation job")]
        public TranslationJob TranslationProject
        {
            get
            {
                return fTranslationProject;
            }
            set
            {
                SetPropertyValue<TranslationJob>("TranslationProject", ref fTranslationProject, value);
            }
        }
        private TranslationJob fTranslationProject;

        [Association, XafDisplayName("Work type"), RuleRequiredField]
        public WorkingType WorkingType
        {
            get
            {
                return fWorkingType;
            }
            set
            {
                SetPropertyValue<WorkingType>("WorkingType", ref fWorkingType, value);
            }
        }
        private WorkingType fWorkingType;

        [Association, XafDisplayName("Fuzzy type")]
        public FuzzyType FuzzyType
        {
            get
            {
                return fFuzzyType;
            }
            set
            {
                SetPropertyValue<FuzzyType>("FuzzyType", ref fFuzzyType, value);
            }
        }
        private FuzzyType fFuzzyType;


        /// <summary>
        /// Percentage factor for this task's fuzzy type. The kit is chosen from the job's scheme,
        /// then the larger project's scheme, then the customer's default set, then the first user's
        /// default set. With no fuzzy type, no kit or no matching entry, the weight is 100.
        /// </summary>
        [NonPersistent, XafDisplayName("Fuzzy weight"), VisibleInListView(false)]
        public decimal FuzzyWeight
        {
            get
            {
                if (this.FuzzyType == null) return 100;

                FuzzyTypeKit fuzzyKit = null;
                if (this.TranslationProject != null) fuzzyKit = this.TranslationProject.FuzzyScheme;
                if (fuzzyKit == null && this.TranslationProject != null && this.TranslationProject.TranslationProjectBig != null)
                    fuzzyKit = this.TranslationProject.TranslationProjectBig.FuzzyScheme;
                if (fuzzyKit == null && this.TranslationProject != null && this.TranslationProject.Customer != null)
                    fuzzyKit = this.TranslationProject.Customer.DefaultFuzzyTypeSet;

                if (fuzzyKit == null)
                {
                    User user = new XPQuery<User>(Session).FirstOrDefault();
                    if (user != null)
                        fuzzyKit = user.DefaultFuzzyTypeSet;
                }

                if (fuzzyKit != null)
                {
                    var kitDetail = fuzzyKit.FuzzyTypeKitDetailCollection.FirstOrDefault(x => x.FuzzyType == FuzzyType);
                    if (kitDetail != null)
                    {
                        return kitDetail.Factor;
                    }
                }
                return 100;
            }
        }

        /// <summary>
        /// Required. A unit marked FlatRate switches the task to one item at a rate of 1.
        /// </summary>
        [Association, RuleRequiredField]
        public Unit Unit
        {
            get
            {
                return fUnit;
            }
            set
            {
                SetPropertyValue<Unit>("Unit", ref fUnit, value);
            }
        }
        private Unit fUnit;

        [XafDisplayName("Price")]
        public decimal Rate
        {
            get
            {
                return fRate;
            }
            set
            {
                SetPropertyValue<decimal>("Rate", ref fRate, value);
            }
        }
        private decimal fRate;

        [XafDisplayName("Discount/markup")]
        public decimal DiscountMarkup
        {
            get
            {
                return fDiscountMarkup;
            }
            set
            {
                SetPropertyValue<decimal>("DiscountMarkup", ref fDiscountMarkup, value);
            }
        }
        private decimal fDiscountMarkup;

        /// <summary>
        /// Effective unit price after the discount or markup. CalculateAmount uses it only when
        /// DiscountMarkup is non-zero, but the Amount branch always divides by it.
        /// </summary>
        [XafDisplayName("Rate with discount/markup")]
        public decimal RateWithDiscountMarkup
        {
            get
            {
                return fRateWithDiscountMarkup;
            }
            set
            {
                SetPropertyValue<decimal>("RateWithDiscountMarkup", ref fRateWithDiscountMarkup, value);
            }
        }
        private decimal fRateWithDiscountMarkup;

        public decimal Quantity
        {
            get
            {
                return fQuantity;
            }
            set
            {
                SetPropertyValue<decimal>("Quantity", ref fQuantity, value);
            }
        }
        private decimal fQuantity;

        /// <summary>
        /// Total of the quantities in this task's assignments. The UI refresh for this value is
        /// raised from the Quantity branch of the handler.
        /// </summary>
        [NonPersistent, XafDisplayName("Qty assigned"), VisibleInDetailView(false), VisibleInListView(false)]
        public decimal QuantityAssigned
        {
            get
            {
                return TranslationAssignmentDetailCollection.Sum(x => x.Quantity);
            }
        }

        /// <summary>
        /// Can go negative when assignments add up to more than the task quantity.
        /// </summary>
        [NonPersistent, XafDisplayName("Qty unassigned"), VisibleInDetailView(false), VisibleInListView(false)]
        public decimal QuantityUnassigned
        {
            get
            {
                return Quantity - QuantityAssigned;
            }
        }


        /// <summary>
        /// Quantity converted to the base unit and scaled by the fuzzy factor, rounded to 2
        /// decimals. It reads as 0 while the object is disposed, invalidated, saving or deleted.
        /// </summary>
        [NonPersistent, VisibleInListView(false), XafDisplayName("Quantity (weighted)")]
        public decimal QuantityWeighted
        {
            get
            {
                if (this.IsDisposed) return 0;
                if (this.IsInvalidated) return 0;

                if (this.IsSaving || IsDeleted) return 0;

                // Kit lookup order differs from FuzzyWeight: the job's scheme, then the customer's
                // default set, then the first user's default set. The larger project's scheme is
                // not consulted.
                List<FuzzyTypeKitDetail> fuzzyKitDetails = null;
                if (this.TranslationProject?.FuzzyScheme != null) fuzzyKitDetails = this.TranslationProject.FuzzyScheme.FuzzyTypeKitDetailCollection.ToList();
                else if (this.TranslationProject?.Customer?.DefaultFuzzyTypeSet != null) fuzzyKitDetails = this.TranslationProject.Customer.DefaultFuzzyTypeSet.FuzzyTypeKitDetailCollection.ToList();
                if (fuzzyKitDetails == null)
                {
                    User user = new XPQuery<User>(Session).FirstOrDefault();
                    if (user != null)
                        fuzzyKitDetails = user.DefaultFuzzyTypeSet?.FuzzyTypeKitDetailCollection.ToList();
                }
                // An empty list makes the fuzzy step below find nothing, so the quantity stays
                // unweighted.
                if (fuzzyKitDetails == null) fuzzyKitDetails = new List<FuzzyTypeKitDetail>();

                // With no unit the weighted quantity is 0 whatever the fuzzy factor.
                decimal currentQuantity = 0;
                if (this.Unit != null)
                {
                    decimal unitFactor = Unit.AdjustmentFactor;
                    // A unit defined through a base unit multiplies both adjustment factors.
                    if (Unit.BaseUnit != null) unitFactor *= Unit.BaseUnit.AdjustmentFactor;

                    if (this.WorkingType != null)
                    {
                        // A weight defined for this unit and this work type replaces the combined
                        // factor entirely instead of multiplying it.
                        UnitWeight wt = Unit.UnitWeightCollection.FirstOrDefault(x => x.WorkType != null && x.WorkType == this.WorkingType);
                        if (wt != null)
                        {
                            unitFactor = wt.AdjustmentFactor;
                        }
                    }
                    currentQuantity = this.Quantity * unitFactor;
                }
                // Example: 1000 words with unit factor 1 and a fuzzy factor of 30 give 300.00.
                // Without a matching kit entry the result stays 1000.00.
                if (this.FuzzyType != null)
                {
                    FuzzyTypeKitDetail fuzzyScheme = fuzzyKitDetails.FirstOrDefault(x => x.FuzzyType != null && x.FuzzyType == this.FuzzyType);
                    if (fuzzyScheme != null)
                    {
                        currentQuantity = currentQuantity * fuzzyScheme.Factor / 100;
                    }
                }
                return Math.Round(currentQuantity, 2, MidpointRounding.AwayFromZero);
            }
        }

        public decimal Amount
        {
            get
            {
                return fAmount;
            }
            set
            {
                SetPropertyValue<decimal>("Amount", ref fAmount, value);
            }
        }
        private decimal fAmount;

        /// <summary>
        /// Row number within the job. NonCloneable, so a copied task is numbered again when it is
        /// attached to a job.
        /// </summary>
        [NonCloneable]
        public int Sort
        {
            get
            {
                return fSort;
            }
            set
            {
                SetPropertyValue<int>("Sort", ref fSort, value);
            }
        }
        private int fSort;

        [Size(1000)]
        public string Notes
        {
            get
            {
                return fNotes;
            }
            set
            {
                SetPropertyValue<string>("Notes", ref fNotes, value);
            }
        }
        private string fNotes;

        /// <summary>
        /// Comma-separated contractor names from this task's assignments, each name once, in
        /// alphabetical order. Assignments with no assignment header or no contractor are skipped,
        /// and an empty string means none.
        /// </summary>
        [NonPersistent, ToolTip("Contractor(s) assigned to this task"), VisibleInListView(false)]
        public string Assignee
        {
            get
            {
                if (this.TranslationAssignmentDetailCollection == null || this.TranslationAssignmentDetailCollection.Count < 1) return string.Empty;

                var vls = this.TranslationAssignmentDetailCollection.Where(x => x.TranslationAssignment != null && x.TranslationAssignment.Contractor != null).Select(x => x.TranslationAssignment.Contractor.FullName).Distinct().OrderBy(x => x).Select(x => x).ToList();

                if (vls.Any()) return string.Join(", ", vls);

                return string.Empty;
            }
        }

        /// <summary>
        /// ImmediatePostData sends each edit straight to the object, so the job's total work time
        /// updates while the user types.
        /// </summary>
        [ImmediatePostData, XafDisplayName("Work time"), ToolTip("Days:Hours:Minutes:Seconds"), EditorAlias("TimeSpanEditor"), NonCloneable, VisibleInListView(false)]
        public TimeSpan EditTime
        {
            get
            {
                return fEditTime;
            }
            set
            {
                // DateTime.MinValue.Ticks is zero, so any negative duration is stored as
                // TimeSpan.Zero.
                if (value.Ticks < DateTime.MinValue.Ticks) value = TimeSpan.Zero;
                SetPropertyValue<TimeSpan>("EditTime", ref fEditTime, value);
            }
        }
        private TimeSpan fEditTime;

        [NonPersistent, VisibleInReports(true), VisibleInDashboards(true), VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false), XafDisplayName("Work time, hours")]
        public double EditTimeHours
        {
            get
            {
                return this.EditTime.TotalHours;
            }
        }

        /// <summary>
        /// Earnings per hour worked. For example, Amount 90 with 1:30 of work gives 60.00. It is 0
        /// when no time has been recorded, which avoids dividing by zero.
        /// </summary>
        [NonPersistent, VisibleInReports(true), VisibleInDashboards(true), VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false), XafDisplayName("Amount per hour")]
        public double EditTimeAmountPerHour
        {
            get
            {
                if (this.EditTimeHours > 0) return Math.Round((double)this.Amount / this.EditTimeHours, 2, MidpointRounding.AwayFromZero);

                return 0;
            }
        }


        /// <summary>
        /// Name of the customer's first default tax, else the first user's default tax, else an
        /// empty string. This matches the choice made in Tax.
        /// </summary>
        [NonPersistent, VisibleInDetailView(false), VisibleInDashboards(false), VisibleInListView(false), VisibleInReports(true), XafDisplayName("Tax 1 name")]
        public virtual string Tax1Name
        {
            get
            {
                if (this.TranslationProject?.Customer?.DefaultTax1 != null) return this.TranslationProject.Customer.DefaultTax1.Name;
                User user = new XPQuery<User>(Session).FirstOrDefault();
                if (user?.DefaultTax != null) return user.DefaultTax.Name;
                return string.Empty;
            }
        }

        /// <summary>
        /// First tax on Amount, rounded to the customer's decimals (2 if there is no customer). It
        /// uses the customer's DefaultTax1, or else the first user's DefaultTax. It is 0 without a
        /// job.
        /// </summary>
        [NonPersistent, VisibleInDetailView(false), VisibleInDashboards(false), VisibleInListView(false), VisibleInReports(true), XafDisplayName("Tax 1 amount")]
        public virtual decimal Tax
        {
            get
            {
                if (this.TranslationProject == null) return 0;
                short round = 2;
                if (this.TranslationProject.Customer != null)
                {
                    round = this.TranslationProject.Customer.Round;
                    if (this.TranslationProject.Customer.DefaultTax1 != null)
                        return this.TranslationProject.Customer.DefaultTax1.CalculateTaxAmount(this.Amount, round);
                }

                User user = new XPQuery<User>(Session).FirstOrDefault();
                if (user != null && user.DefaultTax != null)
                    return user.DefaultTax.CalculateTaxAmount(this.Amount, round);

                return 0;
            }
        }

        /// <summary>
        /// Unlike the first tax, the second tax comes only from the customer, with no user-level
        /// fallback.
        /// </summary>
        [NonPersistent, VisibleInDetailView(false), VisibleInDashboards(false), VisibleInListView(false), VisibleInReports(true), XafDisplayName("Tax 2 name")]
        public virtual string Tax2Name
        {
            get
            {
                if (this.TranslationProject?.Customer?.DefaultTax2 != null) return this.TranslationProject.Customer.DefaultTax2.Name;
                return string.Empty;
            }
        }

        [NonPersistent, VisibleInDetailView(false), VisibleInDashboards(false), VisibleInListView(false), VisibleInReports(true), XafDisplayName("Tax 2 name")]
        public virtual decimal Tax2
        {
            get
            {
                if (this.TranslationProject == null) return 0;
                short round = 2;
                if (this.TranslationProject.Customer != null)
                {
                    round = this.TranslationProject.Customer.Round;
                    if (this.TranslationProject.Customer.DefaultTax2 != null)
                        return this.TranslationProject.Customer.DefaultTax2.CalculateTaxAmount(this.Amount, round);
                }
                return 0;
            }
        }

        /// <summary>
        /// Amount plus both tax amounts, each worked out from Amount on its own, so the taxes do
        /// not compound.
        /// </summary>
        [NonPersistent, VisibleInDetailView(false), VisibleInDashboards(false), VisibleInListView(false), VisibleInReports(true), XafDisplayName("Amount with default tax")]
        public virtual decimal AmountWithTax
        {
            get
            {
                return this.Amount + this.Tax + this.Tax2;
            }
        }

        /// <summary>
        /// Aggregated, so the assignments are owned by this task and are deleted with it.
        /// NonCloneable keeps them off copies.
        /// </summary>
        [Association, Aggregated, XafDisplayName("Task assignments"), NonCloneable]
        public XPCollection<TranslationAssignmentDetail> TranslationAssignmentDetailCollection
        {
            get
            {
                return GetCollection<TranslationAssignmentDetail>("TranslationAssignmentDetailCollection");
            }
        }

        #endregion

        /// <summary>
        /// Subscribing here means the handler already runs for the defaults set in
        /// AfterConstruction.
        /// </summary>
        public TranslationJobDetail(DevExpress.Xpo.Session session) : base(session) { Changed += TranslationJobDetail_Changed; }
    }
}
