/*
 * Import of reference data from a TO3000 database, shown on the "ImportTO3000" dashboard.
 * ImportTO3000Controller hands in the application and object space and calls FillSourceData,
 * which loads this program's units, taxes and work types as the choices of the mapping columns.
 * Opening a TO3000 v11 database (Firebird .fdb) or a TO3000 3D database (SQL Server .mdf) reads
 * its settings, units, taxes and services into three grids and maps every row whose name (for
 * taxes: rate) matches an existing record. The user may change the mappings; ImportTO3000Data then
 * creates a record for every row still marked "(create new)" (services without a work type get
 * one named after their top-level service) and commits them.
 *
 * The TO3000 tables read are named in the *Sql constants below; both database kinds are read with
 * the same statements. Nothing in the program names TO3000's own table layout, so the statements
 * read one table per kind of record, with the columns named after the members of the data classes
 * in Helpers/TO3000.cs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using FirebirdSql.Data.FirebirdClient;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Win.Helpers;

namespace NorneVio.Module.Win.Controls
{
    public class ImportTO3000 : UserControl
    {
        // TO3000 statements: settings (base currency and default unit), units, taxes and the
        // service tree (a service with a ParentId is a variant of its parent service).
        // VALUE is quoted, as Firebird reserves the word.
        private const string SettingsSql = "SELECT CurrencyId, UnitId FROM Settings";
        private const string UnitsSql = "SELECT UnitId, Name FROM Units";
        private const string TaxesSql = "SELECT TaxId, Name, \"VALUE\" FROM Taxes";
        private const string ServicesSql = "SELECT ServiceId, Name, ParentId FROM Services";

        /// <summary>
        /// Application and object space of the hosting dashboard, set by ImportTO3000Controller
        /// before it calls FillSourceData; created records go into os.
        /// </summary>
        public XafApplication app;
        public IObjectSpace os;

        private TO3000Setting setting;
        private BindingList<ImportUnitTO3000> units = new BindingList<ImportUnitTO3000>();
        private BindingList<ImportTaxTO3000> taxes = new BindingList<ImportTaxTO3000>();
        private BindingList<ImportServiceTO3000> services = new BindingList<ImportServiceTO3000>();

        // Choices of the mapping columns; Guid.Empty stands for "(create new)".
        private List<KeyValuePair<Guid, string>> unitChoices = new List<KeyValuePair<Guid, string>>();
        private List<KeyValuePair<Guid, string>> taxChoices = new List<KeyValuePair<Guid, string>>();
        private List<WorkingType> workTypeChoices = new List<WorkingType>();

        private Label labelInfo;
        private TabControl tabs;
        private DataGridView gridUnits;
        private DataGridView gridTaxes;
        private DataGridView gridServices;
        private DataGridViewComboBoxColumn columnUnitTarget;
        private DataGridViewComboBoxColumn columnTaxTarget;
        private DataGridViewComboBoxColumn columnServiceWorkType;

        public ImportTO3000()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads this program's units, taxes and work types from os as the mapping choices and
        /// maps any rows already read again.
        /// </summary>
        public void FillSourceData()
        {
            if (os == null)
            {
                return;
            }
            unitChoices = new List<KeyValuePair<Guid, string>> { new KeyValuePair<Guid, string>(Guid.Empty, "(create new)") };
            unitChoices.AddRange(os.GetObjects<Unit>().OrderBy(x => x.Name).Select(x => new KeyValuePair<Guid, string>(x.Id, x.Name)));
            taxChoices = new List<KeyValuePair<Guid, string>> { new KeyValuePair<Guid, string>(Guid.Empty, "(create new)") };
            taxChoices.AddRange(os.GetObjects<Tax>().OrderBy(x => x.Name).Select(x => new KeyValuePair<Guid, string>(x.Id, x.Name + " (" + x.Rate.ToString("0.##") + ")")));
            workTypeChoices = os.GetObjects<WorkingType>().OrderBy(x => x.Name).ToList();

            columnUnitTarget.DataSource = unitChoices;
            columnTaxTarget.DataSource = taxChoices;
            columnServiceWorkType.DataSource = workTypeChoices;
            AutoMap();
        }

        /// <summary>
        /// Reads a TO3000 v11 database: a Firebird file, opened through the local Firebird server
        /// with its default administrator account.
        /// </summary>
        public void ProcessTO3000File(string fileName)
        {
            FbConnectionStringBuilder builder = new FbConnectionStringBuilder();
            builder.DataSource = "localhost";
            builder.Database = fileName;
            builder.UserID = "SYSDBA";
            builder.Password = "masterkey";
            builder.Charset = "UTF8";
            using (FbConnection connection = new FbConnection(builder.ConnectionString))
            {
                ProcessDatabase(connection, fileName);
            }
        }

        /// <summary>
        /// Reads a TO3000 3D database: a SQL Server data file, attached to the local SQL Server
        /// Express LocalDB instance for the time of the read.
        /// </summary>
        public void ProcessTO30003DFile(string fileName)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = @"(LocalDB)\MSSQLLocalDB";
            builder.AttachDBFilename = fileName;
            builder.IntegratedSecurity = true;
            builder.ConnectTimeout = 30;
            using (SqlConnection connection = new SqlConnection(builder.ConnectionString))
            {
                ProcessDatabase(connection, fileName);
            }
        }

        /// <summary>
        /// Creates the records of the rows marked "(create new)", links the rows to them and
        /// commits. Reports how many units, taxes and work types were created.
        /// </summary>
        public void ImportTO3000Data()
        {
            if (os == null)
            {
                return;
            }
            if (units.Count == 0 && taxes.Count == 0 && services.Count == 0)
            {
                NorneVio.Module.Helpers.Helpers.ShowMessage(app, "Open a TO3000 database first.", InformationType.Info);
                return;
            }
            gridUnits.EndEdit();
            gridTaxes.EndEdit();
            gridServices.EndEdit();

            int newUnits = 0;
            foreach (ImportUnitTO3000 item in units.Where(x => x.Id == null || x.Id == Guid.Empty))
            {
                Unit unit = os.CreateObject<Unit>();
                unit.Name = item.Name;
                item.Id = unit.Id;
                newUnits++;
            }

            int newTaxes = 0;
            foreach (ImportTaxTO3000 item in taxes.Where(x => x.Id == null || x.Id == Guid.Empty))
            {
                Tax tax = os.CreateObject<Tax>();
                tax.Name = item.Name;
                tax.Rate = item.Value;
                item.Id = tax.Id;
                newTaxes++;
            }

            // New work types take the unit mapped to TO3000's default unit as their default unit.
            Unit defaultUnit = null;
            if (setting != null && !string.IsNullOrWhiteSpace(setting.UnitId))
            {
                ImportUnitTO3000 mappedUnit = units.FirstOrDefault(x => x.UnitId == setting.UnitId);
                if (mappedUnit != null && mappedUnit.Id != null)
                {
                    defaultUnit = os.GetObjectByKey<Unit>(mappedUnit.Id.Value);
                }
            }

            int newWorkTypes = 0;
            Dictionary<string, WorkingType> created = new Dictionary<string, WorkingType>(StringComparer.CurrentCultureIgnoreCase);
            foreach (ImportServiceTO3000 item in services.Where(x => x.WorkType == null))
            {
                string name = string.IsNullOrWhiteSpace(item.ParentName) ? item.Name : item.ParentName;
                WorkingType workType;
                if (!created.TryGetValue(name, out workType))
                {
                    workType = os.CreateObject<WorkingType>();
                    workType.Name = name;
                    if (defaultUnit != null)
                    {
                        workType.DefaultUnit = defaultUnit;
                    }
                    created.Add(name, workType);
                    newWorkTypes++;
                }
                item.WorkType = workType;
            }

            os.CommitChanges();
            FillSourceData();
            gridUnits.Refresh();
            gridTaxes.Refresh();
            gridServices.Refresh();
            NorneVio.Module.Helpers.Helpers.ShowMessage(app, string.Format("Import finished. Created {0} unit(s), {1} tax(es) and {2} work type(s).", newUnits, newTaxes, newWorkTypes),
                InformationType.Success);
        }

        /// <summary>
        /// Reads settings, units, taxes and services through an open connection, then maps and
        /// shows them. A database that can't be opened or read is reported and leaves the
        /// previous rows in place.
        /// </summary>
        private void ProcessDatabase(DbConnection connection, string fileName)
        {
            TO3000Setting newSetting = null;
            List<ImportUnitTO3000> newUnits = new List<ImportUnitTO3000>();
            List<ImportTaxTO3000> newTaxes = new List<ImportTaxTO3000>();
            List<ImportServiceTO3000> newServices = new List<ImportServiceTO3000>();
            try
            {
                connection.Open();
                ReadRows(connection, SettingsSql, r =>
                {
                    if (newSetting == null)
                    {
                        newSetting = new TO3000Setting { CurrencyId = AsString(r[0]), UnitId = AsString(r[1]) };
                    }
                });
                ReadRows(connection, UnitsSql, r => newUnits.Add(new ImportUnitTO3000 { UnitId = AsString(r[0]), Name = AsString(r[1]) }));
                ReadRows(connection, TaxesSql, r => newTaxes.Add(new ImportTaxTO3000 { TaxId = AsString(r[0]), Name = AsString(r[1]), Value = AsDecimal(r[2]) }));
                ReadRows(connection, ServicesSql, r => newServices.Add(new ImportServiceTO3000 { ServiceId = AsString(r[0]), Name = AsString(r[1]), ParentId = AsString(r[2]) }));
            }
            catch (DbException ex)
            {
                NorneVio.Module.Helpers.Helpers.ShowMessage(app, "The TO3000 database could not be read:" + Environment.NewLine + ex.Message, InformationType.Warning);
                return;
            }
            catch (InvalidOperationException ex)
            {
                NorneVio.Module.Helpers.Helpers.ShowMessage(app, "The TO3000 database could not be read:" + Environment.NewLine + ex.Message, InformationType.Warning);
                return;
            }

            // A variant carries the name of its parent service, which names its work type.
            foreach (ImportServiceTO3000 service in newServices.Where(x => !string.IsNullOrWhiteSpace(x.ParentId)))
            {
                service.ParentName = newServices.FirstOrDefault(x => x.ServiceId == service.ParentId)?.Name;
            }

            setting = newSetting;
            units = new BindingList<ImportUnitTO3000>(newUnits);
            taxes = new BindingList<ImportTaxTO3000>(newTaxes);
            services = new BindingList<ImportServiceTO3000>(newServices);
            AutoMap();
            gridUnits.DataSource = units;
            gridTaxes.DataSource = taxes;
            gridServices.DataSource = services;
            labelInfo.Text = string.Format("{0}: {1} unit(s), {2} tax(es), {3} service(s). Base currency: {4}. Rows marked \"(create new)\" or without a work type are created on import.",
                fileName, units.Count, taxes.Count, services.Count, setting?.CurrencyId ?? "-");
        }

        private static void ReadRows(DbConnection connection, string sql, Action<DbDataReader> read)
        {
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                using (DbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        read(reader);
                    }
                }
            }
        }

        private static string AsString(object value)
        {
            return value == null || value is DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
        }

        private static decimal AsDecimal(object value)
        {
            return value == null || value is DBNull ? 0m : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Maps every unmapped row to a record of the same name (taxes: of the same rate, then of
        /// the same name); rows left without a match are marked "(create new)".
        /// </summary>
        private void AutoMap()
        {
            if (os == null)
            {
                return;
            }
            List<Unit> allUnits = os.GetObjects<Unit>().ToList();
            foreach (ImportUnitTO3000 item in units)
            {
                if (item.Id == null || item.Id == Guid.Empty || unitChoices.All(x => x.Key != item.Id))
                {
                    item.Id = allUnits.FirstOrDefault(x => SameName(x.Name, item.Name))?.Id ?? Guid.Empty;
                }
            }
            List<Tax> allTaxes = os.GetObjects<Tax>().ToList();
            foreach (ImportTaxTO3000 item in taxes)
            {
                if (item.Id == null || item.Id == Guid.Empty || taxChoices.All(x => x.Key != item.Id))
                {
                    Tax match = allTaxes.FirstOrDefault(x => x.Rate == item.Value) ?? allTaxes.FirstOrDefault(x => SameName(x.Name, item.Name));
                    item.Id = match?.Id ?? Guid.Empty;
                }
            }
            foreach (ImportServiceTO3000 item in services)
            {
                if (item.WorkType == null || !workTypeChoices.Contains(item.WorkType))
                {
                    item.WorkType = workTypeChoices.FirstOrDefault(x => SameName(x.Name, item.ParentName))
                        ?? workTypeChoices.FirstOrDefault(x => SameName(x.Name, item.Name));
                }
            }
        }

        private static bool SameName(string a, string b)
        {
            return !string.IsNullOrWhiteSpace(a) && !string.IsNullOrWhiteSpace(b)
                && string.Equals(a.Trim(), b.Trim(), StringComparison.CurrentCultureIgnoreCase);
        }

        private void Grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // A mapped value that is no longer among the choices shows as empty instead of
            // raising a dialog for every painted cell.
            e.ThrowException = false;
        }

        /// <summary>
        /// Mapping cell. Mono's combo box cell keeps the choices it was made with, shows the raw value
        /// (a Guid or a WorkingType), doesn't select the cell's choice when editing starts and hands
        /// the picked choice's text to the row; this one lists the column's choices, shows the
        /// DisplayMember of the choice that holds the value, opens on the cell's choice and hands the
        /// picked choice's value (ValueMember, or the item itself).
        /// </summary>
        private class ChoiceCell : DataGridViewComboBoxCell
        {
            protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
            {
                var column = (DataGridViewComboBoxColumn)OwningColumn;
                object item = ((System.Collections.IList)column.DataSource).Cast<object>().FirstOrDefault(x => Equals(Member(x, column.ValueMember), value));
                return item != null ? Convert.ToString(Member(item, column.DisplayMember)) : base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
            }

            public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
            {
                DataSource = ((DataGridViewComboBoxColumn)OwningColumn).DataSource;
                base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
                ComboBox comboBox = (ComboBox)DataGridView.EditingControl;
                comboBox.SelectedIndex = comboBox.FindStringExact(Convert.ToString(initialFormattedValue));
            }

            public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
            {
                object item = ((System.Collections.IList)DataSource).Cast<object>().FirstOrDefault(x => Equals(Convert.ToString(Member(x, DisplayMember)), formattedValue));
                return item == null ? null : Member(item, ValueMember);
            }

            /// <summary>The named member's value of a choice, or the choice itself when no member is named.</summary>
            private static object Member(object choice, string member)
            {
                return string.IsNullOrEmpty(member) ? choice : TypeDescriptor.GetProperties(choice)[member].GetValue(choice);
            }
        }

        private static DataGridView CreateGrid()
        {
            DataGridView grid = new DataGridView();
            grid.Dock = DockStyle.Fill;
            grid.AutoGenerateColumns = false;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.RowHeadersVisible = false;
            grid.BackgroundColor = Color.White;
            grid.EditMode = DataGridViewEditMode.EditOnEnter;
            return grid;
        }

        private static DataGridViewTextBoxColumn TextColumn(string property, string header, int width)
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            column.DataPropertyName = property;
            column.HeaderText = header;
            column.Width = width;
            column.ReadOnly = true;
            return column;
        }

        private void InitializeComponent()
        {
            labelInfo = new Label();
            tabs = new TabControl();
            gridUnits = CreateGrid();
            gridTaxes = CreateGrid();
            gridServices = CreateGrid();
            SuspendLayout();

            labelInfo.Dock = DockStyle.Top;
            labelInfo.Height = 36;
            labelInfo.Padding = new Padding(4);
            labelInfo.Text = "Open a TO3000 database file to read its units, taxes and services.";

            columnUnitTarget = new DataGridViewComboBoxColumn();
            columnUnitTarget.CellTemplate = new ChoiceCell();
            columnUnitTarget.DataPropertyName = "Id";
            columnUnitTarget.HeaderText = "Unit in this program";
            columnUnitTarget.ValueMember = "Key";
            columnUnitTarget.DisplayMember = "Value";
            columnUnitTarget.Width = 220;
            gridUnits.Columns.AddRange(new DataGridViewColumn[] { TextColumn("UnitId", "TO3000 id", 90), TextColumn("Name", "TO3000 unit", 200), columnUnitTarget });
            gridUnits.DataError += Grid_DataError;

            columnTaxTarget = new DataGridViewComboBoxColumn();
            columnTaxTarget.CellTemplate = new ChoiceCell();
            columnTaxTarget.DataPropertyName = "Id";
            columnTaxTarget.HeaderText = "Tax in this program";
            columnTaxTarget.ValueMember = "Key";
            columnTaxTarget.DisplayMember = "Value";
            columnTaxTarget.Width = 220;
            gridTaxes.Columns.AddRange(new DataGridViewColumn[] { TextColumn("TaxId", "TO3000 id", 90), TextColumn("Name", "TO3000 tax", 200), TextColumn("Value", "Rate", 70), columnTaxTarget });
            gridTaxes.DataError += Grid_DataError;

            columnServiceWorkType = new DataGridViewComboBoxColumn();
            columnServiceWorkType.CellTemplate = new ChoiceCell();
            columnServiceWorkType.DataPropertyName = "WorkType";
            columnServiceWorkType.HeaderText = "Work type";
            columnServiceWorkType.DisplayMember = "Name";
            columnServiceWorkType.Width = 220;
            gridServices.Columns.AddRange(new DataGridViewColumn[] { TextColumn("ServiceId", "TO3000 id", 90), TextColumn("Name", "TO3000 service", 200), TextColumn("ParentName", "Parent service", 160), columnServiceWorkType });
            gridServices.DataError += Grid_DataError;

            TabPage pageUnits = new TabPage("Units");
            pageUnits.Controls.Add(gridUnits);
            TabPage pageTaxes = new TabPage("Taxes");
            pageTaxes.Controls.Add(gridTaxes);
            TabPage pageServices = new TabPage("Services");
            pageServices.Controls.Add(gridServices);
            tabs.TabPages.AddRange(new[] { pageUnits, pageTaxes, pageServices });
            tabs.Dock = DockStyle.Fill;

            Controls.Add(tabs);
            Controls.Add(labelInfo);
            Name = "ImportTO3000";
            Size = new Size(720, 420);
            ResumeLayout(false);
        }
    }
}
