/*
 * The main dashboard's widgets on records made in the program: a job typed into its detail view and
 * saved posts its ledger (RegEarning) and customer register (RegMutualExchange) rows, and the
 * widgets' lists compute their figures from them (balance per customer and currency, earnings per
 * month in a chosen currency, the global book and the registers, whose rows open their document).
 * A group folded on the dashboard is folded again at the next start (DashboardControllerWin keeps it
 * in the model when the dashboard closes).
 */
using System;
using System.Collections;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.NonPersistent.Dashboard;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Reg;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Win.Extenders;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Dashboards
{
    /// <summary>
    /// Jobs are made with DashboardsTestData.SavedJob, and each widget list is opened or built to
    /// check the figures it computes.
    /// </summary>
    public class DashboardWidgetTests
    {
        [Fact]
        public void BalanceWidgetShowsWhatEachCustomerOwesPerCurrency()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // Acme's two jobs come to 2000 × 0.12 + 500 × 0.1 = 240 + 50 = 290.
                DashboardsTestData.SavedJob(app, "Acme", 2000, 0.12m, DateTime.Today, DateTime.Today.AddDays(3));
                DashboardsTestData.SavedJob(app, "Acme", 500, 0.1m, DateTime.Today, DateTime.Today.AddDays(3));
                // Beta's one job comes to 100 × 1 = 100.
                DashboardsTestData.SavedJob(app, "Beta", 100, 1m, DateTime.Today, DateTime.Today.AddDays(3));

                IList rows = DashboardsTestData.Rows(app.ShowList<DashboardBalance>());

                // Invariant formatting keeps the decimal point the same in any culture.
                Assert.Equal(new[] { "Acme 290.00", "Beta 100.00" }, rows.Cast<DashboardBalance>().Select(x => x.Client + " " + x.Amount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)));
                // Every balance is in the user's base currency, USD.
                Assert.All(rows.Cast<DashboardBalance>(), x => Assert.Equal("USD", x.Currency));
            }
        }

        [Fact]
        public void EarningsWidgetSumsTheMonthAndConvertsToTheChosenCurrency()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Currency)))
                {
                    // A currency "XTS" with a rate of 1.25, dated yesterday. The test expects the
                    // conversion to find this rate for today's month.
                    Currency eur = os.CreateObject<Currency>();
                    eur.Name = "XTS";
                    CurrencyRate rate = os.CreateObject<CurrencyRate>();
                    rate.Currency = eur;
                    rate.Rate = 1.25m;
                    rate.Date = DateTime.Today.AddDays(-1);
                    os.CommitChanges();
                }
                DashboardsTestData.SavedJob(app, "Acme", 2000, 0.12m, DateTime.Today, DateTime.Today.AddDays(3));

                Window list = app.ShowList<NPDashboardEarning>();
                // Earnings rows are keyed by the first day of their month.
                NPDashboardEarning month = DashboardsTestData.Rows(list).Cast<NPDashboardEarning>().Single(x => x.Date == new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1));
                // The month's amount is the job's 2000 × 0.12 = 240, with an average of 20.
                Assert.Equal(240m, month.Amount);
                Assert.Equal(20m, month.Average);

                // The action takes the currency name as its chosen item and recomputes the list.
                app.Execute(list, "NPEarningsChartSelectCurrency", "XTS");

                month = DashboardsTestData.Rows(list).Cast<NPDashboardEarning>().Single(x => x.Date == new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1));
                // Both figures are divided by the rate: 240 / 1.25 = 192 and 20 / 1.25 = 16.
                Assert.Equal(192m, month.Amount);
                Assert.Equal(16m, month.Average);
            }
        }

        [Fact]
        public void NotepadWidgetKeepsItsTextInTheSettings()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                var notepad = new NorneVio.Module.Win.Controls.DashboardNotepad();
                // The rich text box may sit at any depth, so all descendants are searched.
                var editor = notepad.Controls.OfType<System.Windows.Forms.Control>().SelectMany(Descendants).OfType<System.Windows.Forms.RichTextBox>().First();
                editor.Text = "Call Acme about the glossary";
                // Save writes the text to the "DashboardNotepadText" application setting.
                notepad.Save();

                Assert.Contains("Call Acme about the glossary", AppSetting.GetStringValue("DashboardNotepadText", ""));
                var again = new NorneVio.Module.Win.Controls.DashboardNotepad();
                // Creating the control of a new notepad loads the saved text back into its editor.
                again.CreateControl();
                Assert.Contains("Call Acme about the glossary", Descendants(again).OfType<System.Windows.Forms.RichTextBox>().First().Text);
            }
        }

        [Fact]
        public void FoldedGroupIsFoldedAgainAfterTheDashboardClosesAndTheProgramEnds()
        {
            using (var db = new LocalDatabase())
            {
                using (HeadlessApp app = db.Start())
                {
                    Window dashboard = DashboardsTestData.Dashboard(app, "Dashboard");
                    Window configuration = DashboardsTestData.ConfigurationWithNewGroup(app, dashboard, "Money");
                    app.Execute(configuration, "ManageDashboardApplyChanges");
                    configuration.Close();
                    dashboard.View.CreateControls();
                    ((DevExpress.ExpressApp.Win.Layout.WinLayoutManager)((DashboardView)dashboard.View).LayoutManager).Container.Items.OfType<DevExpress.XtraLayout.LayoutGroup>().Single(x => x.Text == "Money").Expanded = false;
                    // Closing the dashboard is what stores the folded state in the model.
                    dashboard.Close();
                }
                using (HeadlessApp app = db.Start())
                {
                    // A new start sees the folded state, read from the saved model.
                    var money = ((IModelDashboardView)app.Model.Views["Dashboard"]).Layout.OfType<IModelLayoutGroup>().Single().OfType<IModelLayoutGroup>().Single(x => x.Caption == "Money");
                    Assert.False(((IModelWinLayoutGroupExtender)money).Expanded);
                }
            }
        }

        private static System.Collections.Generic.IEnumerable<System.Windows.Forms.Control> Descendants(System.Windows.Forms.Control control)
        {
            // Yields the control itself first, then each child's subtree in turn, depth first.
            return new[] { control }.Concat(control.Controls.OfType<System.Windows.Forms.Control>().SelectMany(Descendants));
        }

        [Fact]
        public void GlobalBookRowOpensItsJob()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid id = DashboardsTestData.SavedJob(app, "Acme", 2000, 0.12m, DateTime.Today, DateTime.Today.AddDays(3));

                Window book = app.ShowList<NPGlobalBook>();
                // Only the job's row is checked; the book may hold other rows that have no job.
                NPGlobalBook row = DashboardsTestData.Rows(book).Cast<NPGlobalBook>().Single(x => x.TranslationJob != null);
                Assert.Equal("Acme", row.Party);
                // The book row carries the job's 2000 × 0.12 = 240.
                Assert.Equal(240m, row.Amount);

                // Opening the row shows the very job that was saved, matched by its Id.
                Assert.Equal(id, DashboardsTestData.Open(app, book, row).Id);
            }
        }

        [Fact]
        public void LedgerRowOpensItsJob()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Guid id = DashboardsTestData.SavedJob(app, "Acme", 2000, 0.12m, DateTime.Today, DateTime.Today.AddDays(3));

                Window ledger = app.ShowList<RegEarning>();
                RegEarning row = DashboardsTestData.Rows(ledger).Cast<RegEarning>().Single();
                // The job posts one ledger row of 240 in the base currency.
                Assert.Equal(240m, row.AmountBase);

                Assert.Equal(id, DashboardsTestData.Open(app, ledger, row).Id);
            }
        }
    }
}
