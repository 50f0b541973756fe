/*
 * Import from TO3000, run from the program's start: on the "ImportTO3000" dashboard, opened by its
 * navigation item (Default group), ImportTO3000Controller's "Open database file (TO3000 v11)" reads
 * the TO3000 Firebird database chosen in the file dialog into the ImportTO3000 control, which maps
 * its units, taxes and services to this program's units, taxes and work types by name (taxes by
 * rate); "Begin import" creates what has no match. The database is one the test makes on Debian's
 * Firebird server (FirebirdServer).
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using FirebirdSql.Data.FirebirdClient;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.DataExchange
{
    [Collection("Firebird server")]
    public class TO3000ImportTests
    {
        private readonly FirebirdServer server;

        public TO3000ImportTests(FirebirdServer server)
        {
            this.server = server;
        }

        /// <summary>Runs each statement on the database, with the values as parameters @p0, @p1...</summary>
        private static void Execute(FbConnection connection, string sql, params object[] values)
        {
            using (FbCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>A TO3000 database: base currency EUR and default unit "hours", three units, two taxes, two services and a variant of one.</summary>
        private string MakeDatabase()
        {
            string file = Path.Combine(server.Folder, Guid.NewGuid().ToString("N") + ".fdb");
            var builder = new FbConnectionStringBuilder { DataSource = "localhost", Database = file, UserID = "SYSDBA", Password = "masterkey", Charset = "UTF8" };
            FbConnection.CreateDatabase(builder.ConnectionString);
            using (var connection = new FbConnection(builder.ConnectionString))
            {
                connection.Open();
                Execute(connection, "CREATE TABLE Settings (CurrencyId VARCHAR(3), UnitId VARCHAR(10))");
                Execute(connection, "CREATE TABLE Units (UnitId VARCHAR(10), Name VARCHAR(50))");
                Execute(connection, "CREATE TABLE Taxes (TaxId VARCHAR(10), Name VARCHAR(50), \"VALUE\" NUMERIC(9, 2))");
                Execute(connection, "CREATE TABLE Services (ServiceId VARCHAR(10), Name VARCHAR(50), ParentId VARCHAR(10))");
                Execute(connection, "INSERT INTO Settings VALUES (@p0, @p1)", "EUR", "2");
                foreach (var unit in new[] { new[] { "1", "Words" }, new[] { "2", "hours" }, new[] { "3", "pages" } })
                    Execute(connection, "INSERT INTO Units VALUES (@p0, @p1)", unit[0], unit[1]);
                Execute(connection, "INSERT INTO Taxes VALUES (@p0, @p1, @p2)", "1", "IVA", 22m);
                Execute(connection, "INSERT INTO Taxes VALUES (@p0, @p1, @p2)", "2", "Reduced", 10m);
                Execute(connection, "INSERT INTO Services VALUES (@p0, @p1, @p2)", "1", "Translation", null);
                Execute(connection, "INSERT INTO Services VALUES (@p0, @p1, @p2)", "2", "Translation, legal", "1");
                Execute(connection, "INSERT INTO Services VALUES (@p0, @p1, @p2)", "3", "Subtitling", null);
            }
            return file;
        }

        /// <summary>Opens the dashboard from its navigation item, as the user does, and the database in it; returns its window.</summary>
        private static Window OpenDatabase(HeadlessApp app, string file)
        {
            app.Execute(app.MainWindow, "ShowNavigationItem", "ImportTO3000");
            Window window = app.ShowViewStrategy.Windows.Last(x => x.View?.Id == "ImportTO3000");
            // As the Windows Forms layout does when it shows the dashboard: the item's control, then the view's.
            ((DashboardView)window.View).FindItem("ImportTO3000").CreateControl();
            window.View.CreateControls();
            app.AnswerFile(file);
            app.Execute(window, "ImportTO3000OpenDatabaseFile");
            return window;
        }

        [Fact]
        public void TO3000MappingGridsShowTheNamesOfTheMappedRecords()
        {
            string file = MakeDatabase();
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                var control = (Control)((DashboardView)OpenDatabase(app, file).View).FindItem("ImportTO3000").Control;
                // The last column of each grid (units, taxes, services) shows what the row maps to.
                string[][] shown = control.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>()
                    .Select(p => p.Controls.OfType<DataGridView>().Single())
                    .Select(g => g.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[g.Columns.Count - 1].FormattedValue).ToArray()).ToArray();
                Assert.Equal(new[] { "Words", "Hours", "(create new)" }, shown[0]);
                Assert.Equal(new[] { "(create new)", "(create new)" }, shown[1]);
                Assert.Equal(new[] { "Translation", "Translation", "" }, shown[2]);
            }
        }

        [Fact]
        public void TO3000DatabaseImportCreatesTheUnitsTaxesAndWorkTypesThatHaveNoMatch()
        {
            string file = MakeDatabase();
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // The new database holds the units Words, Hours and Flat rate and the work types
                // Translation, Proofreading, DTP and Editing; a tax is added.
                using (IObjectSpace setup = app.CreateObjectSpace(typeof(Tax)))
                {
                    Tax vat = setup.CreateObject<Tax>();
                    vat.Name = "VAT";
                    vat.Rate = 22;
                    setup.CommitChanges();
                }
                Window window = OpenDatabase(app, file);
                app.Execute(window, "ImportTO3000BeginImport");

                Assert.Equal("Import finished. Created 1 unit(s), 1 tax(es) and 1 work type(s).", app.Messages.Last());
                using (IObjectSpace check = app.CreateObjectSpace(typeof(Unit)))
                {
                    Assert.Equal(new[] { "Flat rate", "Hours", "pages", "Words" }, check.GetObjects<Unit>().Select(x => x.Name).OrderBy(x => x));
                    Assert.Equal(new[] { "Reduced 10", "VAT 22" }, check.GetObjects<Tax>().Select(x => x.Name + " " + x.Rate.ToString("0.##")).OrderBy(x => x));
                    // The variant "Translation, legal" goes with its parent's work type; the new one
                    // takes the unit TO3000's default unit (hours) maps to.
                    Assert.Single(check.GetObjects<WorkingType>(), x => x.Name == "Translation");
                    Assert.Equal("Hours", check.GetObjects<WorkingType>().Single(x => x.Name == "Subtitling").DefaultUnit.Name);
                }
            }
        }

        [Fact]
        public void TO3000ImportUsesTheMappingPickedInTheGrid()
        {
            string file = MakeDatabase();
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window window = OpenDatabase(app, file);
                app.Execute(window, "ImportTO3000BeginImport");
                var control = (Control)((DashboardView)window.View).FindItem("ImportTO3000").Control;
                DataGridView units = control.Controls.OfType<TabControl>().Single().TabPages[0].Controls.OfType<DataGridView>().Single();
                // The user enters the cell of "pages" (now the unit just made) and leaves it, then picks "(create new)" for "hours" (Hours).
                units.CurrentCell = units.Rows[2].Cells[2];
                units.CurrentCell = units.Rows[1].Cells[2];
                ((ComboBox)units.EditingControl).SelectedIndex = ((ComboBox)units.EditingControl).FindStringExact("(create new)");
                app.Execute(window, "ImportTO3000BeginImport");

                Assert.Equal("Import finished. Created 1 unit(s), 0 tax(es) and 0 work type(s).", app.Messages.Last());
            }
        }
    }
}
