/*
 * Records one priced task line of a translator's assignment and keeps its figures in step through
 * a single Changed handler. Every setter goes through XPO's SetPropertyValue, which raises
 * Changed, so one edit cascades: picking a job task copies its work type, fuzzy type and unit;
 * each of these looks up a rate; a new rate or quantity recomputes the amount; and a new amount
 * makes the parent assignment re-total.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Enums;

namespace NorneVio.Module.BusinessObjects.Doc {
    [XafDefaultProperty("Str")]
    [DefaultListViewOptions(true, NewItemRowPosition.Bottom)]
    [XafDisplayName("Translation assignment task")]
    [VisibleInDashboards(true)]
    [FriendlyKeyProperty("Sort")]
    public class TranslationAssignmentDetail : EntityBase {

        public TranslationAssignmentDetail(Session session) : base(session) {
            // Because the handler is wired here, setters called from inside the handler re-enter
            // it, which is what drives the cascade.
            Changed += TranslationAssignmentDetail_Changed;
        }

        #region Fields

        private TranslationAssignment fTranslationAssignment;
        private TranslationJobDetail fTranslationJobDetail;
        private WorkingType fWorkingType;
        private FuzzyType fFuzzyType;
        private Unit fUnit;
        private decimal fRate;
        private decimal fQuantity;
        private decimal fAmount;
        private int fSort;
        private string fNotes;

        #endregion

        #region Properties
        [VisibleInReports(false)]
        [VisibleInDashboards(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public string Str {
            get {
                List<string> list = new List<string>();
                if (TranslationAssignment != null) {
                    list.Add(CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Doc.TranslationAssignment") + " " + TranslationAssignment.Number);
                }
                if (Sort > 0) {
                    list.Add("#" + Sort);
                }
                if (Quantity > 0) {
                    list.Add(Quantity.ToString("n2"));
                }
                if (Unit != null) {
                    list.Add(Unit.Name);
                }
                return string.Join(" / ", list);
            }
        }

        [XafDisplayName("Translation assignment")]
        [Association]
        public TranslationAssignment TranslationAssignment {
            get { return fTranslationAssignment; }
            set { SetPropertyValue(nameof(TranslationAssignment), ref fTranslationAssignment, value); }
        }

        [XafDisplayName("Translation job task")]
        [DataSourceProperty("TranslationAssignment.TranslationJob.TranslationJobDetailCollection")]
        [Association]
        public TranslationJobDetail TranslationJobDetail {
            get { return fTranslationJobDetail; }
            set { SetPropertyValue(nameof(TranslationJobDetail), ref fTranslationJobDetail, value); }
        }

        [XafDisplayName("Work type")]
        [Association]
        public WorkingType WorkingType {
            get { return fWorkingType; }
            set { SetPropertyValue(nameof(WorkingType), ref fWorkingType, value); }
        }

        [XafDisplayName("Fuzzy type")]
        [Association]
        public FuzzyType FuzzyType {
            get { return fFuzzyType; }
            set { SetPropertyValue(nameof(FuzzyType), ref fFuzzyType, value); }
        }

        [Association]
        public Unit Unit {
            get { return fUnit; }
            set { SetPropertyValue(nameof(Unit), ref fUnit, value); }
        }

        [XafDisplayName("Price")]
        public decimal Rate {
            get { return fRate; }
            set { SetPropertyValue(nameof(Rate), ref fRate, value); }
        }

        public decimal Quantity {
            get { return fQuantity; }
            set { SetPropertyValue(nameof(Quantity), ref fQuantity, value); }
        }

        /// <summary>
        /// Scales this task's quantity by the job task's weighted-to-raw ratio, rounded to two
        /// decimals away from zero: job Quantity 1000, QuantityWeighted 600 and this Quantity 200
        /// give 600 / 1000 * 200 = 120.00. Without a job task, or when its Quantity is zero or less
        /// (avoiding a division by zero), the raw Quantity is returned.
        /// </summary>
        [NonPersistent]
        [XafDisplayName("Quantity average")]
        public decimal QuantityAverage
        {
            get
            {
                if (TranslationJobDetail == null)
                {
                    return Quantity;
                }
                if (TranslationJobDetail.Quantity > 0 )
                {
                    return Math.Round(TranslationJobDetail.QuantityWeighted / TranslationJobDetail.Quantity * Quantity, 2, MidpointRounding.AwayFromZero);
                }
                return Quantity;
            }
        }

        public decimal Amount {
            get { return fAmount; }
            set { SetPropertyValue(nameof(Amount), ref fAmount, value); }
        }

        public int Sort {
            get { return fSort; }
            set { SetPropertyValue(nameof(Sort), ref fSort, value); }
        }

        [Size(1000)]
        public string Notes {
            get { return fNotes; }
            set { SetPropertyValue(nameof(Notes), ref fNotes, value); }
        }

        #endregion

        private void TranslationAssignmentDetail_Changed(object sender, ObjectChangeEventArgs e) {
            // Deletions, nameless notifications and a set isRestrictedForEditing flag stop here,
            // so none of the recalculations below run for them.
            if (isRestrictedForEditing || Helpers.Helpers.IsNullOrWhiteSpace(e.PropertyName) || IsDeleted) {
                return;
            }
            // Only the first attachment (old value null) numbers the row, so moving it to another
            // assignment keeps its Sort; a collection count of 3 gives Sort 4.
            if (e.PropertyName == nameof(TranslationAssignment) && e.NewValue != null && e.OldValue == null) {
                Sort = TranslationAssignment.TranslationAssignmentDetailCollection.Count + 1;

                if (TranslationAssignment.Contractor != null) {
                    TranslationAssignment.Contractor.Reload();
                }
            }
            else if (e.PropertyName == nameof(TranslationJobDetail)) {
                // Clearing the job task changes nothing. Picking one fills Quantity with its
                // QuantityUnassigned only while Quantity is zero or less, so an entered quantity
                // is never overwritten; the three copied references then each re-enter the handler
                // and reprice.
                if (e.NewValue != null) {
                    if (Quantity <= 0) {
                        Quantity = TranslationJobDetail.QuantityUnassigned;
                    }
                    WorkingType = TranslationJobDetail.WorkingType;
                    FuzzyType = TranslationJobDetail.FuzzyType;
                    Unit = TranslationJobDetail.Unit;
                }
            }
            else if (e.PropertyName == nameof(WorkingType) || e.PropertyName == nameof(FuzzyType) || e.PropertyName == nameof(Unit)) {
                // A null reference skips the lookup, so clearing work type, fuzzy type or unit
                // keeps the last Rate.
                if (e.NewValue != null) {
                    GetPrice();
                }
            }
            else if (e.PropertyName == nameof(Rate) || e.PropertyName == nameof(Quantity)) {
                CalculateAmount();
            }
            else if (e.PropertyName == nameof(Amount)) {
                // A row without an assignment updates only its own Amount.
                if (TranslationAssignment != null) {
                    TranslationAssignment.CalculateAmount();
                    TranslationAssignment.CalculateWeightQuantity();
                }
            }
        }

        /// <summary>
        /// Looks up the contractor's rate for this task's fuzzy type, unit and work type, plus the
        /// job's language combination and field, the assignment's currency and date, and the
        /// detected fuzzy kit. Without a job or contractor, when no rate is found, or when the
        /// lookup throws, Rate stays as it was; otherwise setting Rate recomputes Amount through
        /// the handler.
        /// </summary>
        public void GetPrice() {
            if (TranslationAssignment == null) {
                return;
            }

            Doc.TranslationJob job = TranslationAssignment.TranslationJob;
            TranslationAssignment assignment = TranslationAssignment;

            if (job != null && assignment != null && assignment.Contractor != null) {
                try {
                    decimal? cRate = Helpers.Helpers.GetContractorDefaultRate(Session, TranslationAssignment.Contractor, assignment.Currency, Helpers.Helpers.DetectDefaultFuzzyKit(assignment, Session), FuzzyType, Unit, WorkingType, job.LanguageCombination, job.Field, assignment.Date);
                    if (cRate != null) {
                        Rate = (decimal)cRate;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Runs only for newly created objects, not for rows loaded from the database.
        /// </summary>
        public override void AfterConstruction() {
            Rate = 0;
            Quantity = 0;
            Amount = 0;
        }

        /// <summary>
        /// Unrounded product, e.g. 1500 * 0.08 = 120.00; setting it fires the Amount branch of the
        /// handler.
        /// </summary>
        private void CalculateAmount() {
            Amount = Quantity * Rate;
        }
    }
}
