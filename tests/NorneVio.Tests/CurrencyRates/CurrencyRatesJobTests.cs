/*
 * The currency-rate jobs as the program runs them: the "Download currency rates" dialog of the rate list
 * (CurrencyRatesController, with the DownloadCurrencyRates view and its controllers), the download at start for
 * the user's currencies (MainWindowController) and the download button of the rate editor (SpinCurrencyRateEditor)
 * on a job. The feeds are the stand-in RatesService on 127.0.0.1:18081; the user's base currency is USD.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.XtraEditors;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using StandInServers;
using Xunit;

namespace NorneVio.Tests.CurrencyRates
{
    public class CurrencyRatesJobTests : IDisposable
    {
        /// <summary>
        /// The feed service comes from a host shared by every test class, so the rates one test
        /// sets stay in it until they are cleared.
        /// </summary>
        private readonly RatesService feeds = StandIns.Host.Get<RatesService>();

        public CurrencyRatesJobTests()
        {
            // Clears all six providers before each test, so the outcome rests only on the rates
            // this test sets and not on rates left behind by any other test.
            foreach (string provider in new[] { RatesService.OpenExchangeRates, RatesService.Fixer, RatesService.Ecb, RatesService.Cbr, RatesService.Hmrc, RatesService.Hnb })
                feeds.Clear(provider);
        }

        public void Dispose()
        {
            // Only the ECB and Open Exchange Rates feeds are cleared here, because they are the
            // two feeds these tests fill.
            feeds.Clear(RatesService.Ecb);
            feeds.Clear(RatesService.OpenExchangeRates);
        }

        /// <summary>The stored rates of the currency, by date.</summary>
        private static List<decimal> Rates(HeadlessApp app, string currency, DateTime date)
        {
            // Compares only the date part, so a stored time of day never hides a row. The result
            // is a list, so a duplicate row shows up as a second entry and fails a one-element
            // equality check.
            using (IObjectSpace os = app.CreateObjectSpace(typeof(CurrencyRate)))
                return os.GetObjects<CurrencyRate>().Where(x => x.Currency.Name == currency && x.Date.Date == date).Select(x => x.Rate).ToList();
        }

        /// <summary>Selects the currencies in the download view's "Currencies" list.</summary>
        private static void Choose(HeadlessApp app, Window popup, params string[] currencies)
        {
            // The "CurrencyCollection" item is a nested list property editor, and its Frame holds
            // the list view whose rows can be selected.
            Frame list = ((ListPropertyEditor)((DetailView)popup.View).FindItem("CurrencyCollection")).Frame;
            // Selects only the listed names that exist as currencies, and skips unknown names
            // without an error.
            app.Select(list, ((ListView)list.View).CollectionSource.List.Cast<Currency>().Where(x => currencies.Contains(x.Name)).ToArray());
        }

        [Fact]
        public void TheRateListDialogDownloadsTheChosenCurrenciesOfTheDayFromTheChosenFeed()
        {
            var date = new DateTime(2024, 3, 14);
            // The ECB feed is EUR-based. It quotes 1.1 USD and 0.88 GBP for one euro, so each rate
            // stored against the USD base has to be derived from these quotes.
            feeds.SetRates(RatesService.Ecb, date, "EUR", new Dictionary<string, decimal> { { "USD", 1.1m }, { "GBP", 0.88m } });
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window list = app.ShowList<CurrencyRate>();
                // The action opens the download popup, whose current object holds the date, the
                // source and the chosen currencies.
                Window popup = app.Execute(list, "DownloadCurrencyRates");
                var download = (DownloadCurrencyRates)popup.View.CurrentObject;
                download.Date = date;
                download.Source = CurrencyRatesSource.CentralBank;
                Choose(app, popup, "EUR", "GBP");
                // Accepting the popup runs the download for the two chosen currencies.
                app.Accept();

                // The message counts downloaded currencies against chosen ones: both EUR and GBP
                // succeeded.
                Assert.Contains("Downloaded currency rates: 2/2.", app.Messages);
                Assert.Equal(new[] { 1.1m }, Rates(app, "EUR", date));
                // GBP is converted to the USD base through EUR: 1.1 / 0.88 = 1.25 USD per pound.
                Assert.Equal(new[] { 1.25m }, Rates(app, "GBP", date));
                // The rate list behind the dialog is refreshed and shows the two new rows.
                Assert.Equal(2, ((ListView)list.View).CollectionSource.List.Count);
                // The chosen source is kept as its integer value in the application settings for
                // the next time the dialog opens.
                Assert.Equal((int)CurrencyRatesSource.CentralBank, AppSetting.GetIntValue("CurrencyRateDownloadSource"));
            }
        }

        [Fact]
        public void AtStartTheUsersCurrenciesWithoutTodaysRateAreDownloaded()
        {
            // Uses today's date, because the download at start only looks for rates of today.
            feeds.SetRates(RatesService.Ecb, DateTime.Today, "EUR", new Dictionary<string, decimal> { { "USD", 1.05m }, { "GBP", 0.84m } });
            using (var db = new LocalDatabase())
            {
                // The first start only saves the user's download settings. Its own start-up
                // download ran before these settings existed.
                using (HeadlessApp app = db.Start())
                using (IObjectSpace os = app.CreateObjectSpace(typeof(User)))
                {
                    User user = os.GetObjects<User>().First();
                    user.CurrencyRateDownloadSource = CurrencyRatesSource.CentralBank;
                    user.CurrencyRateDownload1 = os.GetObjects<Currency>().Single(x => x.Name == "EUR");
                    user.CurrencyRateDownload2 = os.GetObjects<Currency>().Single(x => x.Name == "USD");
                    // Both the source and the two currencies must be committed before the next
                    // start reads them.
                    os.CommitChanges();
                }
                using (HeadlessApp app = db.Start())
                {
                    // At this start EUR had no rate for today, so it was downloaded: the feed's
                    // 1.05 USD per euro.
                    Assert.Equal(new[] { 1.05m }, Rates(app, "EUR", DateTime.Today));
                    // USD is the base currency, so no rate is stored for it even though the user
                    // listed it.
                    Assert.Empty(Rates(app, "USD", DateTime.Today));
                }
                // Today's rate is there now: the next start asks the feed nothing.
                int asked = feeds.Requests.Count;
                using (HeadlessApp app = db.Start())
                    Assert.Equal(new[] { 1.05m }, Rates(app, "EUR", DateTime.Today));
                // The request count is unchanged, so the third start skipped the feed entirely.
                Assert.Equal(asked, feeds.Requests.Count);
            }
        }

        [Fact]
        public void TheRateEditorDownloadsTheJobsCurrencyAndShowsItsRate()
        {
            var date = new DateTime(2024, 3, 14);
            // The Open Exchange Rates feed is USD-based and quotes 0.8 EUR per dollar.
            feeds.SetRates(RatesService.OpenExchangeRates, date, "USD", new Dictionary<string, decimal> { { "EUR", 0.8m } });
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window detail = app.ShowDetail(typeof(TranslationJob));
                var job = (TranslationJob)detail.View.CurrentObject;
                job.Date = date;
                job.Currency = detail.View.ObjectSpace.GetObjects<Currency>().Single(x => x.Name == "EUR");
                // The property editor only gets its ButtonEdit control once the view's controls
                // are created.
                detail.View.CreateControls();
                var editor = ((DetailView)detail.View).GetItems<PropertyEditor>().Single(x => x is NorneVio.Module.Win.Editors.SpinCurrencyRateEditor);
                var box = (ButtonEdit)editor.Control;

                // The download button: its popup shows the job's date and preselects the job's currency.
                app.AnswerPopup(popup =>
                {
                    ((DownloadCurrencyRates)popup.View.CurrentObject).Source = CurrencyRatesSource.OpenExchange;
                    Choose(app, popup, "EUR");
                    app.Accept(popup);
                });
                // The last button of the rate editor is the download button.
                box.Properties.Buttons.Last().PerformClick();

                // The USD-based quote is inverted: 1 / 0.8 = 1.25 USD per euro, stored for the
                // job's date.
                Assert.Equal(new[] { 1.25m }, Rates(app, "EUR", date));
                // The editor itself now shows the downloaded rate, not only the database.
                Assert.Equal(1.25m, Convert.ToDecimal(box.EditValue));
            }
        }

        [Fact]
        public void TheRateEditorOfAReadOnlyJobLeavesItsRate()
        {
            var date = new DateTime(2024, 3, 14);
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                using (IObjectSpace os = app.CreateObjectSpace(typeof(CurrencyRate)))
                {
                    // A stored rate of 1.25 for the job's currency and date exists, so a refresh
                    // would have a different value to put in.
                    CurrencyRate stored = os.CreateObject<CurrencyRate>();
                    stored.Currency = os.GetObjects<Currency>().Single(x => x.Name == "EUR");
                    stored.Date = date;
                    stored.Rate = 1.25m;
                    os.CommitChanges();
                }
                Window detail = app.ShowDetail(typeof(TranslationJob));
                var job = (TranslationJob)detail.View.CurrentObject;
                job.Date = date;
                job.Currency = detail.View.ObjectSpace.GetObjects<Currency>().Single(x => x.Name == "EUR");
                job.CurrencyRate = 1.1m;
                ((DetailView)detail.View).ViewEditMode = ViewEditMode.View;
                detail.View.CreateControls();
                var editor = ((DetailView)detail.View).GetItems<PropertyEditor>().Single(x => x is NorneVio.Module.Win.Editors.SpinCurrencyRateEditor);
                var box = (ButtonEdit)editor.Control;

                // Buttons[1] is the refresh button, as distinct from the last button, which
                // downloads.
                box.PerformClick(box.Properties.Buttons[1]);   // the refresh button

                // The job keeps its own 1.1 rather than taking the stored 1.25.
                Assert.Equal(1.1m, job.CurrencyRate);
            }
        }
    }
}
