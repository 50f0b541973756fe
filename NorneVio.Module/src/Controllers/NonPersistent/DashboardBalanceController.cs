/*
 * Feeds two non-persistent list types from persistent registers. While the window controller is
 * active, every non-persistent object space the application creates gets an ObjectsGetting
 * handler. That handler builds either per-customer, per-currency balances from RegMutualExchange
 * or monthly earning totals from RegEarning. Each branch reads through an object space of its own,
 * because the requesting space holds no persistent data.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Reg;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Controllers.NonPersistent
{
    public partial class DashboardBalanceController : WindowController
    {
        public DashboardBalanceController()
        {
            InitializeComponent();
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // Only object spaces created after activation get the handler, and OnDeactivated
            // removes this subscription.
            Application.ObjectSpaceCreated += Application_ObjectSpaceCreated;
        }
        private void Application_ObjectSpaceCreated(Object sender, ObjectSpaceCreatedEventArgs e)
        {
            if (e.ObjectSpace is NonPersistentObjectSpace)
            {
                ((NonPersistentObjectSpace)e.ObjectSpace).ObjectsGetting += DashboardBalanceController_ObjectsGetting;
            }
        }
        private void DashboardBalanceController_ObjectsGetting(object sender, DevExpress.ExpressApp.ObjectsGettingEventArgs e)
        {
            if (Application == null)
            {
                return;
            }

            // For any other object type neither branch runs, so e.Objects is left as it was.
            if (e.ObjectType == typeof(DashboardBalance))
            {
                IObjectSpace os = Application.CreateObjectSpace(typeof(RegMutualExchange));

                List<DashboardBalance> db = new List<DashboardBalance>();
                Guid baseCurrencyId = Guid.Empty;
                // The base currency comes from the first User returned; baseCurrencyId stays
                // Guid.Empty when there is no user or the user has no Currency.
                BusinessObjects.User user = os.GetObjects<BusinessObjects.User>().FirstOrDefault();
                if (user != null && user.Currency != null)
                {
                    baseCurrencyId = user.Currency.Id;
                }
                // Rows are loaded into memory and those missing a customer or currency are
                // dropped. The rest are grouped by customer and, inside each customer, by
                // currency, giving one group of currency groups per customer.
                var regs = os.GetObjects<RegMutualExchange>()
                    .ToList()
                    .Where(p => p.Customer != null)
                    .Where(p => p.Currency != null)
                    .GroupBy(p => p.Customer)
                    .SelectMany(CustGroup => CustGroup.GroupBy(g => g.Currency), (CustGroup, CurGroup) => new
                    {
                        CustGroup,
                        CurGroup
                    })
                    .GroupBy(c => c.CustGroup.Key, c => c.CurGroup);
                foreach (var customerGroup in regs)
                {
                    foreach (var reg in customerGroup)
                    {
                        // The register sum is negated, so only a net negative sum becomes a listed
                        // balance: entries of 30 and -100 sum to -70, giving Amount 70, while a
                        // zero or positive net sum is skipped.
                        decimal Amount = -reg.Sum(x => x.Amount);
                        decimal AmountBase = Helpers.Helpers.CurrencyCast(os, DateTime.Now, Amount, reg.Key.Id, baseCurrencyId);
                        if (Amount > 0)
                        {
                            db.Add(new DashboardBalance()
                            {
                                Client = customerGroup.Key.Name,
                                Currency = reg.Key.Name,
                                Amount = Amount,
                                AmountBase = AmountBase
                            });
                        }
                    }
                }
                os.Dispose();
                e.Objects = db.OrderBy(x => x.Client).ToList();
            }
            else if (e.ObjectType == typeof(NPLedgerByMonths))
            {
                using (IObjectSpace os = Application.CreateObjectSpace(typeof(RegEarning)))
                {
                    // Each earning's date is cut to day 1 of its month, so all entries in a month
                    // share one key and their AmountBase values add up to one row.
                    List<NPLedgerByMonths> db = os.GetObjects<RegEarning>()
                    .Select(x => new { date = new DateTime(x.Date.Year, x.Date.Month, 1), amount = x.AmountBase })
                    .GroupBy(x => x.date)
                    .Select(x => new NPLedgerByMonths() { Date = x.Key, Amount = x.Sum(y => y.amount) }).ToList();
                    e.Objects = db;
                }


            }
        }
        protected override void OnDeactivated()
        {
            Application.ObjectSpaceCreated -= Application_ObjectSpaceCreated;
            base.OnDeactivated();
        }
    }
}
