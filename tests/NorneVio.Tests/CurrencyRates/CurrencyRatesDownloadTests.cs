/*
 * Downloading exchange rates the way the rate dialog, the rate editor and the start of the main window do it:
 * HelpersCurrencyRates.DownloadCurrencyRate(date, currency ids, source, object space) asks the chosen feed (the
 * stand-in RatesService on 127.0.0.1:18081, which App.config points the feeds at) and stores one CurrencyRate per
 * usable rate, in base-currency units per unit of the currency. A feed that is down or answers nonsense gives no rate.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using StandInServers;
using Xunit;

namespace NorneVio.Tests.CurrencyRates
{
    /// <summary>
    /// Runs HelpersCurrencyRates.DownloadCurrencyRate against the RatesService instance for each
    /// feed and checks the CurrencyRate rows it stores. The constructor gives each test instance
    /// its own SQL Server Compact file and XPO data layer, and clears every feed on the shared
    /// service; Dispose closes the layer and deletes the file. Download works in three separate
    /// units of work: it seeds the currencies and a user who holds the base currency, calls the
    /// helper, then reads back what was stored. The feed tests set rates in the feed's own base and
    /// expect them converted into the user's base currency.
    /// </summary>
    public class CurrencyRatesDownloadTests : IDisposable
    {
        private readonly string databaseFile = Path.Combine(Path.GetTempPath(), "nornevio-rates-" + Guid.NewGuid().ToString("N") + ".sdf");
        private readonly IDataLayer dataLayer;
        private readonly RatesService feeds = StandIns.Host.Get<RatesService>();

        public CurrencyRatesDownloadTests()
        {
            // DatabaseAndSchema lets XPO create the file and its tables on first use.
            dataLayer = XpoDefault.GetDataLayer(new SqlCeConnection("Data Source=" + databaseFile), AutoCreateOption.DatabaseAndSchema);
            // Clear is called for all six feeds because the service is shared with tests that ran
            // earlier.
            foreach (string provider in new[] { RatesService.OpenExchangeRates, RatesService.Fixer, RatesService.Ecb, RatesService.Cbr, RatesService.Hmrc, RatesService.Hnb })
                feeds.Clear(provider);
        }

        public void Dispose()
        {
            dataLayer.Dispose();
            File.Delete(databaseFile);
        }

        /// <summary>
        /// A database with the user (base currency userBase) and the currencies named; downloads the rates of the
        /// currencies asked for and returns how many the helper reports, and the rates then stored, by currency.
        /// </summary>
        private int Download(DateTime date, CurrencyRatesSource source, string userBase, string[] asked, out Dictionary<string, decimal> stored)
        {
            using (IObjectSpace os = new XPObjectSpace(new UnitOfWork(dataLayer)))
            {
                // Distinct keeps a base that is also asked for from being created twice; asking
                // for USD and GBP with base GBP gives two currencies, not three.
                var currencies = asked.Concat(new[] { userBase }).Distinct().ToDictionary(n => n, n => { var c = os.CreateObject<Currency>(); c.Name = n; return c; });
                var user = os.CreateObject<User>();
                user.Currency = currencies[userBase];
                os.CommitChanges();
            }
            int count;
            using (IObjectSpace os = new XPObjectSpace(new UnitOfWork(dataLayer)))
            {
                // Only the asked currencies are passed, and the base is among them only when it
                // was asked for.
                Guid[] ids = os.GetObjects<Currency>().Where(c => asked.Contains(c.Name)).Select(c => c.Id).ToArray();
                // The helper's own count is returned unchanged, so tests can compare it with the
                // rows actually stored.
                count = HelpersCurrencyRates.DownloadCurrencyRate(date, ids, (int)source, os);
            }
            using (IObjectSpace os = new XPObjectSpace(new UnitOfWork(dataLayer)))
            {
                List<CurrencyRate> rates = os.GetObjects<CurrencyRate>().ToList();
                Assert.All(rates, r => Assert.Equal(date, r.Date));
                // ToDictionary throws on a second rate for the same currency, so this also asserts
                // one row per currency.
                stored = rates.ToDictionary(r => r.Currency.Name, r => r.Rate);
            }
            return count;
        }

        [Fact]
        public void OpenExchangeRatesConvertsThroughItsDollarBase()
        {
            var date = new DateTime(2024, 3, 14);
            feeds.SetRates(RatesService.OpenExchangeRates, date, "USD", new Dictionary<string, decimal> { { "EUR", 0.8m }, { "GBP", 0.64m } });

            Dictionary<string, decimal> stored;
            // Feed rates are per dollar and the base is GBP: EUR gives 0.64 / 0.8 = 0.8 pounds per
            // euro, and USD is the pound rate itself, 0.64.
            Assert.Equal(2, Download(date, CurrencyRatesSource.OpenExchange, "GBP", new[] { "EUR", "USD" }, out stored));

            Assert.Equal(0.8m, stored["EUR"]);
            Assert.Equal(0.64m, stored["USD"]);
        }

        [Fact]
        public void FixerAsksForTheCurrencyAsBaseAndTheUserBaseAsSymbol()
        {
            var date = new DateTime(2024, 3, 14);
            feeds.SetRates(RatesService.Fixer, date, "EUR", new Dictionary<string, decimal> { { "USD", 1.25m }, { "CHF", 0.95m } });

            Dictionary<string, decimal> stored;
            // USD is the base, so only EUR is asked for; the stored 1.25 is dollars per euro.
            Assert.Equal(1, Download(date, CurrencyRatesSource.Fixer, "USD", new[] { "EUR" }, out stored));

            Assert.Equal(1.25m, stored["EUR"]);
            // The feed is asked with the currency as base and the user's base as the only symbol.
            Assert.Contains("/rates/fixer/2024-03-14?base=EUR&symbols=USD", feeds.Requests);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void EcbReadsThePastDayFromTheHistoryAndTodayFromTheDailyFile(bool today)
        {
            DateTime date = today ? DateTime.Today : new DateTime(2024, 3, 14);
            feeds.SetRates(RatesService.Ecb, date, "EUR", new Dictionary<string, decimal> { { "USD", 1.08m }, { "GBP", 0.864m } });
            // The previous day carries other rates, which would give 0.9 / 1.5 = 0.6 for USD if
            // the wrong day were read.
            feeds.SetRates(RatesService.Ecb, date.AddDays(-1), "EUR", new Dictionary<string, decimal> { { "USD", 1.5m }, { "GBP", 0.9m } });

            Dictionary<string, decimal> stored;
            Assert.Equal(2, Download(date, CurrencyRatesSource.CentralBank, "GBP", new[] { "USD", "EUR" }, out stored));

            // With base GBP, USD is 0.864 / 1.08 = 0.8 pounds per dollar, and EUR is the feed's
            // pound rate, 0.864.
            Assert.Equal(0.8m, stored["USD"]);
            Assert.Equal(0.864m, stored["EUR"]);
            // Today's rates come from the daily file and earlier days' rates from the history
            // file.
            Assert.Contains(today ? "/rates/ecb/eurofxref-daily.xml" : "/rates/ecb/eurofxref-hist.xml", feeds.Requests);
        }

        [Fact]
        public void BankOfRussiaValuesAreRoublesPerUnit()
        {
            var date = new DateTime(2024, 3, 14);
            // Held as units per rouble: 80 roubles a dollar, 100 roubles a euro.
            feeds.SetRates(RatesService.Cbr, date, "RUB", new Dictionary<string, decimal> { { "USD", 0.0125m }, { "EUR", 0.01m } });

            Dictionary<string, decimal> stored;
            Assert.Equal(2, Download(date, CurrencyRatesSource.CBR, "EUR", new[] { "USD", "RUB" }, out stored));

            // 80 roubles a dollar over 100 roubles a euro gives 0.8 euro per dollar, and a rouble
            // is 1 / 100 = 0.01 euro.
            Assert.Equal(0.8m, stored["USD"]);
            Assert.Equal(0.01m, stored["RUB"]);
        }

        [Fact]
        public void HmrcGivesEveryDayOfTheMonthTheMonthlyRate()
        {
            feeds.SetRates(RatesService.Hmrc, new DateTime(2024, 3, 1), "GBP", new Dictionary<string, decimal> { { "USD", 1.25m }, { "EUR", 1.15m } });

            Dictionary<string, decimal> stored;
            // Rates are set only for the first day of the month but asked for a later day of the
            // same month.
            Assert.Equal(2, Download(new DateTime(2024, 3, 14), CurrencyRatesSource.HMRC, "EUR", new[] { "USD", "GBP" }, out stored));

            // With base EUR, USD is 1.15 / 1.25 = 0.92 euro per dollar, and GBP is the feed's euro
            // rate, 1.15.
            Assert.Equal(0.92m, stored["USD"]);
            Assert.Equal(1.15m, stored["GBP"]);
            // The monthly file is named by the month and two-digit year of the date asked for.
            Assert.Contains("/rates/hmrc/exrates-monthly-0324.xml", feeds.Requests);
        }

        [Fact]
        public void CroatianNationalBankMiddleRatesAreKunaPerUnit()
        {
            var date = new DateTime(2022, 6, 14);
            // Held as units per kuna: 7.5 kuna a euro, 6.25 kuna a dollar.
            feeds.SetRates(RatesService.Hnb, date, "HRK", new Dictionary<string, decimal> { { "EUR", 1m / 7.5m }, { "USD", 0.16m } });

            Dictionary<string, decimal> stored;
            Assert.Equal(2, Download(date, CurrencyRatesSource.CroatianBank, "HRK", new[] { "EUR", "USD" }, out stored));

            // The user's base is the kuna itself, so each rate is the reciprocal of the feed
            // value: 1 / 0.16 = 6.25 kuna a dollar, and 7.5 kuna a euro.
            Assert.Equal(7.5m, stored["EUR"]);
            Assert.Equal(6.25m, stored["USD"]);
        }

        /// <summary>
        /// Yields twelve rows, with each of the six feeds once down and once answering nonsense;
        /// each row holds the source, the provider key, the feed's base and the down flag.
        /// </summary>
        public static IEnumerable<object[]> BrokenFeeds()
        {
            var feedBases = new object[][]
            {
                new object[] { CurrencyRatesSource.OpenExchange, RatesService.OpenExchangeRates, "USD" },
                new object[] { CurrencyRatesSource.Fixer, RatesService.Fixer, "EUR" },
                new object[] { CurrencyRatesSource.CentralBank, RatesService.Ecb, "EUR" },
                new object[] { CurrencyRatesSource.CBR, RatesService.Cbr, "RUB" },
                new object[] { CurrencyRatesSource.HMRC, RatesService.Hmrc, "GBP" },
                new object[] { CurrencyRatesSource.CroatianBank, RatesService.Hnb, "HRK" },
            };
            foreach (object[] feed in feedBases)
            {
                yield return feed.Concat(new object[] { true }).ToArray();
                yield return feed.Concat(new object[] { false }).ToArray();
            }
        }

        [Theory]
        [MemberData(nameof(BrokenFeeds))]
        public void AFeedThatIsDownOrAnswersNonsenseStoresNothing(CurrencyRatesSource source, string provider, string feedBase, bool down)
        {
            var date = new DateTime(2024, 3, 1);
            var rates = new Dictionary<string, decimal> { { "USD", 2m }, { "EUR", 4m }, { "GBP", 5m } };
            // The feed's own base is taken out of the rates; for OpenExchangeRates that leaves EUR
            // 4 and GBP 5.
            rates.Remove(feedBase);
            // Usable rates are set first, so the outage or the nonsense reply is all that stands
            // between the helper and a result.
            feeds.SetRates(provider, date, feedBase, rates);
            if (down)
                feeds.Down.Add(provider);
            else
                feeds.Nonsense[provider] = "<html><body>Scheduled maintenance</body></html>";

            Dictionary<string, decimal> stored;
            // Zero is reported and nothing is stored, for both kinds of failure.
            Assert.Equal(0, Download(date, source, "GBP", new[] { "USD", "EUR" }, out stored));
            Assert.Empty(stored);
        }

        [Fact]
        public void ACurrencyTheFeedLacksOrThatEqualsTheBaseIsLeftOut()
        {
            var date = new DateTime(2024, 3, 14);
            feeds.SetRates(RatesService.Ecb, date, "EUR", new Dictionary<string, decimal> { { "USD", 1.08m }, { "GBP", 0.864m } });

            Dictionary<string, decimal> stored;
            // JPY is missing from the feed and GBP equals the user's base, so of the three
            // currencies asked for, only USD is stored and counted.
            Assert.Equal(1, Download(date, CurrencyRatesSource.CentralBank, "GBP", new[] { "USD", "JPY", "GBP" }, out stored));

            Assert.Equal(new[] { "USD" }, stored.Keys.ToArray());
        }
    }
}
