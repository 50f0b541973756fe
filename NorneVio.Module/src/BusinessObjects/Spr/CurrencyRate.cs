/*
 * Stores one exchange rate of a currency for a given date, as a decimal value. The rate is owned
 * by Currency through its aggregated rate collection. A new rate defaults to today's date at
 * midnight.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;

using NorneVio.Module.BusinessObjects.Base;

namespace NorneVio.Module.BusinessObjects.Spr {
    [DefaultClassOptions, NavigationItem("Reference data"), XafDisplayName("Currency rate"), ImageName("spr.cat_currate")]
    public class CurrencyRate : EntityBase {
        // Fields...
        private System.DateTime fDate;
        /// <summary>
        /// Paired with Currency.CurrencyRateCollection. While any rate points at a currency, that
        /// currency's Delete rule refuses its removal.
        /// </summary>
        private Currency fCurrency;
        /// <summary>
        /// Rate is kept as a decimal, so the value is stored without binary rounding.
        /// </summary>
        private decimal fRate;

        public System.DateTime Date
        {
            get { return fDate; }
            set { SetPropertyValue<System.DateTime>("Date", ref fDate, value); }
        }

        [Association]
        public Currency Currency {
            get { return fCurrency; }
            set { SetPropertyValue<Currency>("Currency", ref fCurrency, value); }
        }

        public decimal Rate
        {
            get { return fRate; }
            set { SetPropertyValue<decimal>("Rate", ref fRate, value); }
        }

        public CurrencyRate(Session session) : base(session) { }

        public override void AfterConstruction() {
            base.AfterConstruction();
            // Runs only for new objects. Today gives the date with the time at 00:00, unlike
            // CustomerMilestone, which uses Now and keeps the time of day.
            this.Date = System.DateTime.Today;
        }
    }
}
