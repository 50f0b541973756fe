/*
 * Works out a job price for a customer by first searching that customer's own dated rates and, if
 * none qualify, the general default prices, using the same steps for both. Both tables are loaded
 * into memory in full and filtered in LINQ. A strict mode admits only rows whose work type, unit
 * and currency all match, while the loose mode admits any row matching one attribute. Admitted
 * rows are scored per attribute, and the highest score wins. The winner's RateValue is then scaled
 * by a percentage factor built from fuzzy-match and unit adjustments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;

namespace NorneVio.Module.Helpers
{
    public static partial class Helpers
    {
        /// <summary>
        /// Returns null when the date is implausible, no User row or work type or customer is
        /// given, or no candidate rate qualifies; otherwise returns the adjusted price.
        /// </summary>
        public static decimal? GetCustomerDefaultRate(
            Session session,
            Customer customer,
            Currency currency,
            FuzzyTypeKit fuzzyTypeSet,
            FuzzyType fuzzyType,
            Unit unit,
            WorkingType workType,
            LanguageCombination languageCombination,
            WorkingField workField,
            DateTime date)
        {
            // A default DateTime has year 1, so an unset date ends here before any query runs.
            if (date.Year < 1800)
            {
                return null;
            }

            // Takes the first User record the session returns, whatever it is; its
            // DefaultFuzzyTypeSet is only one of the fallbacks below.
            User currentUser = new XPQuery<User>(session).FirstOrDefault();

            if (currentUser == null)
                return null;

            if (workType == null || customer == null)
            {
                return null;
            }

            // Both arrays are fetched whole; every later filter and equality test runs in memory
            // over these rows, and both tiers reuse them.
            CustomerDefaultRate[] customerDefaultRateCollection = (from x in new XPQuery<CustomerDefaultRate>(session) select x).ToArray();
            DefaultPrice[] defaultPriceCollection = (from x in new XPQuery<DefaultPrice>(session) select x).ToArray();

            // Factor is a percentage where 100 means no change; the result is RateValue * factor /
            // 100. For example, a fuzzy factor of 60 on a rate of 0.10 gives 0.06.
            decimal factor = 100;
            // Kit resolution order: the argument, then the user's default kit, then a kit named
            // "Default", then any kit at all.
            var fuzzyTypeKit = fuzzyTypeSet ?? currentUser.DefaultFuzzyTypeSet ?? new XPQuery<FuzzyTypeKit>(session).FirstOrDefault(x => x.Name == "Default") ?? new XPQuery<FuzzyTypeKit>(session).FirstOrDefault();

            // Without a fuzzy type, or without a kit row for it, the factor stays at 100.
            if (fuzzyType != null && fuzzyTypeKit != null)
            {
                var detail =
                    fuzzyTypeKit.FuzzyTypeKitDetailCollection.FirstOrDefault(
                        x => x.FuzzyType != null && x.FuzzyType.Id == fuzzyType.Id);
                if (detail != null)
                {
                    factor = detail.Factor;
                }
            }

            // The category is derived from the work field, so a null work field leaves the
            // category null for matching and scoring.
            WorkingFieldCategory workFieldCategory = null;

            if (workField != null)
            {
                workFieldCategory = workField.Category;
            }

            if (customer != null)
            {
                List<CustomerDefaultRate> allFitted = null;

                // In strict mode only exact work type, unit and currency matches qualify; in loose
                // mode one matching attribute is enough, and the scoring decides among the
                // candidates.
                if (SessionParametersUser.DisablePricePickupMechanism)
                {
                    allFitted = (from x in customerDefaultRateCollection
                                 where x.DateActive <= date
                                 where
                                     x.Customer == customer && x.WorkType != null && x.WorkType.Id == workType.Id &&
                                     x.Unit != null && x.Unit == unit
                                     && x.Currency != null && x.Currency == currency
                                 select x).ToList();
                }
                else
                {
                    allFitted = (from x in customerDefaultRateCollection
                                 where x.DateActive <= date
                                 where x.Customer == customer
                                 where
                                     (x.WorkType != null && x.WorkType.Id == workType.Id) ||
                                     (x.Unit != null && x.Unit == unit) || (x.Currency != null && x.Currency == currency) ||
                                     (x.LanguageCombination != null && x.LanguageCombination == languageCombination) ||
                                     (x.WorkFieldCategory != null && x.WorkFieldCategory == workFieldCategory)
                                 select x).ToList();
                }

                // When nothing is priced in the requested unit, the search is repeated with the
                // unit's BaseUnit, and the price is converted from it further down.
                if (allFitted.Count == 0 && unit != null && unit.BaseUnit != null)
                {
                    if (SessionParametersUser.DisablePricePickupMechanism)
                    {
                        allFitted = (from x in customerDefaultRateCollection
                                     where x.DateActive <= date
                                     where
                                         x.Customer == customer && x.WorkType != null && x.WorkType.Id == workType.Id &&
                                         x.Unit != null && x.Unit == unit.BaseUnit
                                         && x.Currency != null && x.Currency == currency
                                     select x).ToList();
                    }
                    else
                    {
                        allFitted = (from x in customerDefaultRateCollection
                                     where x.DateActive <= date
                                     where x.Customer == customer
                                     where
                                         (x.WorkType != null && x.WorkType.Id == workType.Id) ||
                                         (x.Unit != null && x.Unit == unit.BaseUnit) || (x.Currency != null && x.Currency == currency) ||
                                         (x.LanguageCombination != null && x.LanguageCombination == languageCombination) ||
                                         (x.WorkFieldCategory != null && x.WorkFieldCategory == workFieldCategory)
                                     select x).ToList();
                    }
                }

                if (allFitted.Count != 0)
                {
                    // Scores weight currency 3, work type 2, and fuzzy type, unit, language pair
                    // and category 1 each. A rate matching currency and work type only scores 5
                    // and loses to one that also matches the language pair (6).
                    Dictionary<CustomerDefaultRate, int> values = new Dictionary<CustomerDefaultRate, int>();

                    foreach (var fitted in allFitted)
                    {
                        int counter = 0;

                        if (fitted.Currency == currency)
                        {
                            counter += 3;
                        }

                        // Equality here also holds when both sides are null, so a rate without a
                        // fuzzy type gains a point when no fuzzy type was requested.
                        if (fitted.FuzzyType == fuzzyType)
                        {
                            counter += 1;
                        }

                        if (fitted.WorkType == workType)
                        {
                            counter += 2;
                        }

                        if (fitted.Unit != null && fitted.Unit == unit)
                        {
                            counter += 1;
                        }
                        else if (fitted.Unit != null && fitted.Unit == unit?.BaseUnit)
                        {
                            counter += 1;
                        }

                        if (fitted.LanguageCombination == languageCombination)
                        {
                            counter += 1;
                        }

                        if (fitted.WorkFieldCategory == workFieldCategory)
                        {
                            counter += 1;
                        }

                        values.Add(fitted, counter);
                    }

                    // Among equal scores the rate with the latest DateActive wins.
                    var foundRate = values.OrderByDescending(x => x.Value).ThenByDescending(x => x.Key.DateActive).First().Key;

                    // A rate defined for the same fuzzy type already carries that discount, so the
                    // kit factor is dropped to avoid applying it twice.
                    if (foundRate.FuzzyType == fuzzyType)
                    {
                        factor = 100;
                    }

                    // A rate priced in the base unit is scaled by the unit's AdjustmentFactor. For
                    // example, factor 100 and adjustment 0.5 give 50, and a base rate of 20
                    // becomes 10. Switching unit to the base unit keeps the next block from
                    // converting a second time.
                    if (unit != null && unit.BaseUnit != null && foundRate.Unit == unit.BaseUnit)
                    {
                        factor *= unit.AdjustmentFactor;
                        unit = unit.BaseUnit;
                    }

                    // Runs only in loose mode, where a rate in an unrelated unit can win. The
                    // unit's general AdjustmentFactor applies unless its UnitWeightCollection
                    // holds an entry for this work type, which takes precedence.
                    if (unit != null && foundRate.Unit != unit && !SessionParametersUser.DisablePricePickupMechanism)
                    {
                        decimal unitFactor = unit.AdjustmentFactor;

                        if (unit.UnitWeightCollection.Any())
                        {
                            var newFactor = unit.UnitWeightCollection.FirstOrDefault(x => x.WorkType == workType);

                            if (newFactor != null)
                            {
                                unitFactor = newFactor.AdjustmentFactor;
                            }
                        }

                        factor *= unitFactor;
                    }

                    // The customer rate is final; default prices are searched only when no
                    // customer rate qualified.
                    return foundRate.RateValue * factor / 100;
                }
            }

            // This fallback uses the same strict and loose filters as the customer tier without
            // the customer condition, and it compares work types by reference rather than by Id.
            List<DefaultPrice> result = null;

            if (SessionParametersUser.DisablePricePickupMechanism)
            {
                result = (from x in defaultPriceCollection
                          where x.DateActive <= date
                          where x.WorkType != null && x.WorkType == workType
                              && x.Unit != null && x.Unit == unit
                              && x.Currency != null && x.Currency == currency
                          select x).ToList();
            }
            else
            {
                result = (from x in defaultPriceCollection
                          where x.DateActive <= date
                          where
                              (x.WorkType != null && x.WorkType == workType) || (x.Unit != null && x.Unit == unit)
                              || (x.Currency != null && x.Currency == currency) ||
                              (x.LanguageCombination != null && x.LanguageCombination == languageCombination)
                              || (x.WorkFieldCategory != null && x.WorkFieldCategory == workFieldCategory)
                          select x).ToList();
            }

            // As with customer rates, an empty result triggers a second search priced in the base
            // unit.
            if (result.Count == 0 && unit != null && unit.BaseUnit != null)
            {
                if (SessionParametersUser.DisablePricePickupMechanism)
                {
                    result = (from x in defaultPriceCollection
                              where x.DateActive <= date
                              where x.WorkType != null && x.WorkType == workType
                                  && x.Unit != null && x.Unit == unit.BaseUnit
                                  && x.Currency != null && x.Currency == currency
                              select x).ToList();
                }
                else
                {
                    result = (from x in defaultPriceCollection
                              where x.DateActive <= date
                              where
                                  (x.WorkType != null && x.WorkType == workType) ||
                                  (x.Unit != null && x.Unit == unit.BaseUnit) || (x.Currency != null && x.Currency == currency) ||
                                  (x.LanguageCombination != null && x.LanguageCombination == languageCombination) ||
                                  (x.WorkFieldCategory != null && x.WorkFieldCategory == workFieldCategory)
                              select x).ToList();
                }
            }


            if (result.Count == 0)
            {
                return null;
            }

            // Scoring here matches the customer tier except that a unit match is worth 3 instead
            // of 1. For example, a currency plus unit match (6) beats a currency plus work type
            // match (5).
            Dictionary<DefaultPrice, int> foundDefaultRates = new Dictionary<DefaultPrice, int>();

            foreach (var defaultRate in result)
            {
                int counter = 0;

                if (defaultRate.Currency != null && defaultRate.Currency == currency)
                {
                    counter += 3;
                }

                if (defaultRate.FuzzyType == fuzzyType)
                {
                    counter += 1;
                }

                if (defaultRate.WorkType != null && defaultRate.WorkType == workType)
                {
                    counter += 2;
                }

                if (defaultRate.Unit != null && defaultRate.Unit == unit)
                {
                    counter += 3;
                }
                else if (defaultRate.Unit != null && defaultRate.Unit == unit?.BaseUnit)
                {
                    counter += 3;
                }

                if (defaultRate.LanguageCombination != null && defaultRate.LanguageCombination == languageCombination)
                {
                    counter += 1;
                }

                if (defaultRate.WorkFieldCategory != null && defaultRate.WorkFieldCategory == workFieldCategory)
                {
                    counter += 1;
                }

                foundDefaultRates.Add(defaultRate, counter);
            }

            // The factor may still hold the fuzzy kit value computed earlier, because the customer
            // tier returned before changing it whenever it found a rate.
            // Among equal scores the default price with the latest DateActive wins.
            var foundDefaultRate = foundDefaultRates.OrderByDescending(x => x.Value).ThenByDescending(x => x.Key.DateActive).First().Key;

            if (foundDefaultRate.FuzzyType == fuzzyType)
            {
                factor = 100;
            }

            // Same base-unit conversion as for customer rates: multiply by the unit's
            // AdjustmentFactor, then treat the base unit as the unit already handled.
            if (unit != null && unit.BaseUnit != null && foundDefaultRate.Unit == unit.BaseUnit)
            {
                factor *= unit.AdjustmentFactor;
                unit = unit.BaseUnit;
            }

            // Unlike the customer tier, this also requires the default price to have a unit, so a
            // unitless default price is never unit-adjusted.
            if (unit != null && foundDefaultRate.Unit != null && foundDefaultRate.Unit != unit && !SessionParametersUser.DisablePricePickupMechanism)
            {
                decimal unitFactor = unit.AdjustmentFactor;

                if (unit.UnitWeightCollection.Any())
                {
                    var newFactor = unit.UnitWeightCollection.FirstOrDefault(x => x.WorkType == workType);

                    if (newFactor != null)
                    {
                        unitFactor = newFactor.AdjustmentFactor;
                    }
                }

                factor *= unitFactor;
            }

            // For example, a default rate of 0.12 with factor 100 multiplied by a unit weight of
            // 1.5 gives 150, and the result is 0.18.
            return foundDefaultRate.RateValue * factor / 100;
        }
    }
}
