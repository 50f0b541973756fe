/*
 * Pairs an assignment with a candidate translator and estimates what that translator would charge
 * for it. PossibleContractors feeds the Contractor lookup and narrows it by language when the
 * assignment's job has a complete language combination. CalculateEstimatedAmount prices every task
 * of the assignment with the chosen contractor's rates and stores the total with its currency;
 * nothing in this class calls it on a property change.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Enums;

namespace NorneVio.Module.BusinessObjects.Doc {
    public class TranslationAssignmentPick : EntityBase {
        private TranslationAssignment fTranslationAssignment;
        private Contractor fContractor;
        private ProjectAssignmentPickupStatus fStatus;
        private decimal fEstimatedAmount;
        private Currency fEstimatedAmountCurrency;

        [Association]
        public TranslationAssignment TranslationAssignment {
            get { return fTranslationAssignment; }
            set { SetPropertyValue(nameof(TranslationAssignment), ref fTranslationAssignment, value); }
        }

        [Association]
        [DataSourceProperty("PossibleContractors")]
        public Contractor Contractor {
            get { return fContractor; }
            set { SetPropertyValue(nameof(Contractor), ref fContractor, value); }
        }

        /// <summary>
        /// QueryInTransaction also sees unsaved objects in the session. Every contractor is
        /// returned when there is no assignment or job, when the combination lacks a source or
        /// target, or when no language row matches, so the lookup never ends up empty because of
        /// the filter.
        /// </summary>
        [Browsable(false)]
        public List<Contractor> PossibleContractors {
            get {
                var result = Session.QueryInTransaction<Contractor>();

                if (TranslationAssignment == null) {
                    return result.ToList();
                }

                var job = TranslationAssignment.TranslationJob;

                if (job == null || job.LanguageCombination == null ||
                    job.LanguageCombination.LanguageSource == null ||
                    job.LanguageCombination.LanguageTarget == null) {
                    return result.ToList();
                }

                // Keeps ContractorLanguage rows whose Language Id equals the job's
                // LanguageCombination Id; Distinct drops contractors listed more than once.
                var contractorList = Session.QueryInTransaction<ContractorLanguage>()
                    .Where(x => x.Language != null && x.Language.Id == job.LanguageCombination.Id && x.Contractor != null)
                    .Select(x => x.Contractor)
                    .Distinct().ToList();

                if (contractorList.Any()) {
                    return contractorList;
                }

                return result.ToList();
            }
        }

        public ProjectAssignmentPickupStatus Status {
            get { return fStatus; }
            set { SetPropertyValue(nameof(Status), ref fStatus, value); }
        }

        [XafDisplayName("Estimated amount")]
        public decimal EstimatedAmount {
            get { return fEstimatedAmount; }
            set { SetPropertyValue(nameof(EstimatedAmount), ref fEstimatedAmount, value); }
        }

        [Association]
        [XafDisplayName("Currency")]
        public Currency EstimatedAmountCurrency {
            get { return fEstimatedAmountCurrency; }
            set { SetPropertyValue(nameof(EstimatedAmountCurrency), ref fEstimatedAmountCurrency, value); }
        }

        public TranslationAssignmentPick(Session session) : base(session) { }

        /// <summary>
        /// Returns false and leaves the stored estimate untouched when the contractor, assignment
        /// or job is missing.
        /// </summary>
        public bool CalculateEstimatedAmount() {
            if (Contractor == null || TranslationAssignment == null || TranslationAssignment.TranslationJob == null) {
                return false;
            }
            
            decimal total = 0;
            bool rateNotFound = false;
            // The contractor's own currency wins and the assignment's is the fallback; rates are
            // looked up in whichever is chosen.
            Currency currency = Contractor.DefaultCurrency;

            if (currency == null) {
                currency = TranslationAssignment.Currency;
            }
            
            FuzzyTypeKit cFuzzyKit = Helpers.Helpers.DetectDefaultFuzzyKit(TranslationAssignment, Session);

            foreach (var item in TranslationAssignment.TranslationAssignmentDetailCollection) {
                decimal? rate = Helpers.Helpers.GetContractorDefaultRate(
                    Session, 
                    Contractor, 
                    currency, 
                    cFuzzyKit, 
                    item.FuzzyType, 
                    item.Unit, 
                    item.WorkingType, 
                    TranslationAssignment.TranslationJob.LanguageCombination, 
                    TranslationAssignment.TranslationJob.Field, 
                    TranslationAssignment.Date);

                // A task with no rate is skipped rather than stopping the loop: 1000 at 0.10 plus
                // 500 with no rate stores 100.00 and returns false. An assignment with no tasks
                // stores 0 and returns true.
                if (rate != null) {
                    total += (decimal)rate * item.Quantity;
                }
                else {
                    rateNotFound = true;
                }
            }

            // The partial total is saved even when a rate was missing, so false means incomplete,
            // not absent.
            EstimatedAmount = total;
            EstimatedAmountCurrency = currency;
            
            if (rateNotFound) {
                return false;
            }

            return true;
        }
    }
}
