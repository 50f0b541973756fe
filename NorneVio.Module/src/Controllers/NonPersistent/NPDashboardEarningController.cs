/*
 * Builds the rows of a monthly earnings chart on demand. Whenever the non-persistent object space
 * is asked for NPDashboardEarning objects, the ObjectsGetting handler sums RegEarning amounts per
 * calendar month and pads the covered years with zero months. It then optionally converts the
 * amounts to the currency picked in the currency action and stamps every row with the overall
 * average. Choosing a filter, creating the view controls and picking a currency all call
 * ObjectSpace.Refresh, which reruns the handler, so the chart follows the current filter and
 * currency.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Reg;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace NorneVio.Module.Controllers.NonPersistent
{
    public partial class NPDashboardEarningController : ViewController
    {
        public NPDashboardEarningController()
        {
            InitializeComponent();
            //https://documentation.devexpress.com/eXpressAppFramework/113292/Concepts/BusinessObjects/NonPersistentObjects/Controller-and-ListView-for-NonPersistent-Objects
            TargetObjectType = typeof(NPDashboardEarning);
            TargetViewType = ViewType.ListView;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPDashboardEarningController_ObjectsGetting;
            var filterController = Frame.GetController<FilterController>();
            if (filterController != null)
            {
                filterController.SetFilterAction.Executing += SetFilterAction_Executing;
            }

            // Items are rebuilt on every activation so they match the Currency records at that
            // moment; each item carries the currency Id as Data, which the handler later resolves
            // with GetObjectByKey.
            NPEarningsChartSelectCurrency.Items.Clear();

            var allCurrencies = ObjectSpace.GetObjects<Currency>().OrderBy(x => x.Name).ToList();
            foreach (Currency currency in allCurrencies)
            {
                ChoiceActionItem listOfCurrency = new ChoiceActionItem(currency.Id.ToString(), currency.Name, currency.Id);
                NPEarningsChartSelectCurrency.Items.Add(listOfCurrency);
            }

        }

        private void SetFilterAction_Executing(object sender, CancelEventArgs e)
        {
            // Reloading the object space makes the ObjectsGetting handler run again and rebuild
            // the chart rows.
            ObjectSpace.Refresh();
        }

        private void NPDashboardEarningController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            string filterString = string.Empty;
            /**intercept CriteriaExpression*/
            var controllerFilter = Frame.GetController<FilterController>();
            // Only string Data of the selected filter item is used as criteria; with no filter
            // chosen or non-string Data, filterString stays empty.
            if (controllerFilter != null && controllerFilter.SetFilterAction.SelectedItem != null && controllerFilter.SetFilterAction.SelectedItem.Data is string)
            {
                filterString = controllerFilter.SetFilterAction.SelectedItem.Data.ToString();
            }

            if (e.ObjectType == typeof(NPDashboardEarning))
            {
                
                // Each year-and-month group becomes one chart point dated on the first day of that
                // month, with AmountBase summed over the group.
                var list = ObjectSpace.GetObjects<RegEarning>(CriteriaOperator.Parse(filterString)).GroupBy(x => new { x.Date.Year, x.Date.Month });

                List<NPDashboardEarning> npedashboardlist = new List<NPDashboardEarning>();

                foreach (var currentRow in list)
                {
                    npedashboardlist.Add(new NPDashboardEarning { Amount = currentRow.Sum(x => x.AmountBase), Date = new DateTime(currentRow.Key.Year, currentRow.Key.Month, 1) });
                }

                // Returning here keeps the Min/Max and the average division below from running on
                // an empty list.
                if (!npedashboardlist.Any())
                {
                    e.Objects = npedashboardlist;
                    return;
                }
                // Padding spans whole calendar years: earnings only in March 2020 and February
                // 2021 give years 2020 to 2021, so 22 zero rows are added for 24 months, including
                // months after the last earning.
                int firstYear = npedashboardlist.Min(x => x.Date).Year;
                int lastYear = npedashboardlist.Max(x => x.Date).Year;

                //Fill missing months with 0s
                
                for (int year = firstYear; year <= lastYear; year++)
                {
                    for (int month = 1; month < 13; month++)
                    {
                        var sDate = new DateTime(year, month, 1);
                        var existingRow = npedashboardlist.FirstOrDefault(x => x.Date == sDate);
                        if (existingRow == null)
                        {
                            npedashboardlist.Add(new NPDashboardEarning { Date = sDate, Amount = 0m});
                        }
                    }
                }

                if (NPEarningsChartSelectCurrency.SelectedItem != null)
                {
                    var currencyTo = ObjectSpace.GetObjectByKey<Currency>(NPEarningsChartSelectCurrency.SelectedItem.Data);
                    Currency currencyFrom = null;
                    // The source currency is the Currency of the first User the object space
                    // returns; with no user, no chosen currency, or the same currency on both
                    // sides, amounts stay unconverted.
                    var currentUser = ObjectSpace.GetObjects<User>().FirstOrDefault();
                    if (currentUser != null)
                    {
                        currencyFrom = currentUser.Currency;
                    }

                    if (currencyTo != null && currencyFrom != null && currencyTo.Id != currencyFrom.Id)
                    {
                        foreach (var dashboardRecord in npedashboardlist)
                        {
                            // Every month is converted at today's rate, not at the rate of its own
                            // date.
                            dashboardRecord.Amount = Helpers.Helpers.CurrencyCast(ObjectSpace, DateTime.Today, dashboardRecord.Amount, currencyFrom.Id, currencyTo.Id);
                        }
                    }
                }

                npedashboardlist = npedashboardlist.OrderBy(x => x.Date.Year).ThenBy(x => x.Date.Month).ToList();
                // The average covers all rows after conversion, zero-filled months included: a
                // total of 1200 over 24 rows gives 50.00, rounded to two places.
                decimal average = Math.Round(npedashboardlist.Sum(x => x.Amount) / npedashboardlist.Count, 2);
                foreach (var item in npedashboardlist)
                {
                    item.Average = average;
                }
                e.Objects = npedashboardlist;
            }

            
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            ObjectSpace.Refresh();
        }

        protected override void OnDeactivated()
        {
            ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPDashboardEarningController_ObjectsGetting;
            var filterController = Frame.GetController<FilterController>();
            if (filterController != null)
            {
                filterController.SetFilterAction.Executing -= SetFilterAction_Executing;
            }
            base.OnDeactivated();
        }

        private void NPEarningsChartSelectCurrency_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            ObjectSpace.Refresh();
        }
    }
}
