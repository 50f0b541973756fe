using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Dashboards;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Security;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.Security;
using DevExpress.Persistent.BaseImpl.PermissionPolicy;
using System.Diagnostics;
using System.Reflection;
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using System.Collections.ObjectModel;
using DevExpress.Persistent.Validation;
using NorneVio.Module.Helpers;
using Npgsql;
using System.Data;

namespace NorneVio.Module.DatabaseUpdate
{
    // For more typical usage scenarios, be sure to check out https://docs.devexpress.com/eXpressAppFramework/DevExpress.ExpressApp.Updating.ModuleUpdater
    public class Updater : ModuleUpdater
    {
        public Updater(IObjectSpace objectSpace, Version currentDBVersion) : base(objectSpace, currentDBVersion)
        {
        }

        /// <summary>
        /// Runs after the schema matches the persistent classes, so the data steps here can use
        /// every current column. The local user is read once, before anything is created, and stays
        /// null on a database with no User row even after the helpers create one. That null skips
        /// the account migration and makes AfterAppUpdate return right after its custom field
        /// cleanup. Changes made through ObjectSpace in this method are committed together by the
        /// final CommitChanges.
        /// </summary>
        public override void UpdateDatabaseAfterUpdateSchema()
        {
            base.UpdateDatabaseAfterUpdateSchema();

            // The first User row holds DatabaseVersion, which every version check below reads;
            // null here means the database has no User row yet.
            User user = ObjectSpace.GetObjects<User>().FirstOrDefault();
            if (user == null)
            {
                // The helpers run in this order against ObjectSpace, and their result is not
                // stored in user, so the rest of this method still treats the database as having
                // no User.
                Helpers.Helpers.CreateUser(ObjectSpace);
                Helpers.Helpers.CreateUserBaseData(ObjectSpace);
            }
            
            // For Dashboards

            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Dashboard (customers)", Reports.Dashboards.dashboard1);
            // These titles are also the keys of the role filters: the Vendor role reads only
            // 'Vendor performance' and the Customer role reads seven titles from this list, so
            // renaming a title here without changing those criteria hides that dashboard from the
            // role.
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Performance report", Reports.Dashboards.performance_report);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Number of jobs", Reports.Dashboards.number_of_jobs);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Time analysis", Reports.Dashboards.TimeAnalysis);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Earnings analysis", Reports.Dashboards.earning_analysis);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Contractors - due amounts", Reports.Dashboards.contractors_due);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Customers - job amounts", Reports.Dashboards.customers_amounts);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Profitability by time (pivot & chart)", Reports.Dashboards.profit_pivot);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Profitability by time (tabular)", Reports.Dashboards.profit_table);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Jobs - Quotes conversion analysis", Reports.Dashboards.job_quote_conversion);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Jobs (amounts/volumes analysis)", Reports.Dashboards.jobs_amounts_volumes);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Vendor performance", Reports.Dashboards.vendorperformance);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Performance of responsible persons", Reports.Dashboards.responsiblepersons);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Customers - list of jobs", Reports.Dashboards.customers_joblist);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Costs (by customers, projects, languages, PMs)", Reports.Dashboards.costs_custprojects);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Costs (by vendors)", Reports.Dashboards.costs_vendors);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Customers (amounts by languages)", Reports.Dashboards.customers_amountsbylanguage);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Number of projects (by customers, managers)", Reports.Dashboards.number_of_projects);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Projects (amounts/volumes analysis)", Reports.Dashboards.projects_amounts_volumes);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Projects (amounts by languages)", Reports.Dashboards.projects_languages);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Volumes (by customers)", Reports.Dashboards.volumes_customers);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Volumes (by managers)", Reports.Dashboards.volumes_managers);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Volumes (by project)", Reports.Dashboards.volumes_projects);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Volumes (by vendors)", Reports.Dashboards.volumes_vendors);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Volumes (tree map)", Reports.Dashboards.volumes_tree);
            DashboardsModule.AddDashboardData<DashboardData>(ObjectSpace, @"Productivity dashboard", Reports.Dashboards.productivitydashboard);

            // End Dashboards

            if (user != null && user.DatabaseVersion > 0 && user.DatabaseVersion < 3023)
            {
                // Runs only when the stored version lies between 1 and 3022 inclusive, using the
                // value read before AfterAppUpdate changes it. Every security user of the base
                // PermissionPolicyUser type, excluding the PermissionPolicyUserEvvavo subtype, is
                // replaced by a PermissionPolicyUserEvvavo with the same user name.
                var otherUsers = ObjectSpace.GetObjects<PermissionPolicyUser>().Where(x => x != null && !(x is PermissionPolicyUserEvvavo)).ToList();
                if(otherUsers.Any())
                {
                    foreach (var otherUser in otherUsers)
                    {
                        // Matching is by UserName, so an Evvavo account with that name that
                        // already exists is kept as it is and receives nothing from the old
                        // record.
                        var userEvvavo = ObjectSpace.FindObject<PermissionPolicyUserEvvavo>(new BinaryOperator("UserName", otherUser.UserName));
                        if(userEvvavo == null)
                        {
                            // The new account copies the old one's active flag, first-logon flag,
                            // user name and every role.
                            userEvvavo = ObjectSpace.CreateObject<PermissionPolicyUserEvvavo>();
                            userEvvavo.IsActive = otherUser.IsActive;
                            userEvvavo.ChangePasswordOnFirstLogon = otherUser.ChangePasswordOnFirstLogon;
                            userEvvavo.UserName = otherUser.UserName;
                            foreach (var role in otherUser.Roles)
                            {
                                userEvvavo.Roles.Add(role);
                            }
                        }
                        // The old account is deleted whether or not a new one was created, so
                        // after the commit the name is held by the Evvavo account alone.
                        ObjectSpace.Delete(otherUser);
                    }
                }
            }

            // The account named User is looked up by name and created only when missing; in either
            // case it is then given the Default role.
            PermissionPolicyUserEvvavo userPowerUser = ObjectSpace.FindObject<PermissionPolicyUserEvvavo>(new BinaryOperator("UserName", "User"));
            if (userPowerUser == null)
            {
                userPowerUser = ObjectSpace.CreateObject<PermissionPolicyUserEvvavo>();
                userPowerUser.UserName = "User";
                userPowerUser.SetPassword("");
            }
            // CreateDefaultRole finds or builds the role, so an existing Default role keeps
            // whatever permissions it already has.
            PermissionPolicyRole defaultRole = CreateDefaultRole();
            userPowerUser.Roles.Add(defaultRole);

            PermissionPolicyUserEvvavo userAdmin = ObjectSpace.FindObject<PermissionPolicyUserEvvavo>(new BinaryOperator("UserName", "Admin"));
            if (userAdmin == null)
            {
                userAdmin = ObjectSpace.CreateObject<PermissionPolicyUserEvvavo>();
                userAdmin.UserName = "Admin";
                userAdmin.SetPassword("");
            }
            // An existing Administrators role is reused, but IsAdministrative is set to true on
            // every run, so a role that was cleared by hand becomes administrative again.
            PermissionPolicyRole adminRole = ObjectSpace.FindObject<PermissionPolicyRole>(new BinaryOperator("Name", "Administrators"));
            if (adminRole == null)
            {
                adminRole = ObjectSpace.CreateObject<PermissionPolicyRole>();
                adminRole.Name = "Administrators";
            }
            adminRole.IsAdministrative = true;
            userAdmin.Roles.Add(adminRole);

            // Both role builders create their role only when no role with that name exists, so on
            // later runs they change nothing.
            CreateOrUpdateVendorRole();

            CreateOrUpdateCustomerRole();

            // AfterAppUpdate runs after the roles and accounts are in the object space and before
            // the single commit, so its data changes and the version it records are saved in the
            // same commit as the roles and accounts.
            AfterAppUpdate(user);

            ObjectSpace.CommitChanges();
        }

        /// <summary>
        /// Applies the per-version data steps after custom field housekeeping. Each block compares
        /// user.DatabaseVersion with its number, does its work and stores that number. A database
        /// at 3058 therefore skips the 3057 and 3058 blocks and runs those from 3059 through 3068
        /// in order. Nothing is saved here; the caller commits.
        /// </summary>
        private void AfterAppUpdate(User user)
        {
            // Every CustomField is loaded and filtered in memory, and the RequireUpdate flag is
            // cleared on each one that has it set.
            foreach (CustomField cf in ObjectSpace.GetObjects<CustomField>().Where(x => x.RequireUpdate).ToList())
            {
                cf.RequireUpdate = false;
            }

            // Custom fields flagged RequireDelete are removed as one list; an empty list skips the
            // Delete call.
            List<CustomField> rmCf = ObjectSpace.GetObjects<CustomField>().Where(x => x.RequireDelete).ToList();
            if (rmCf != null && rmCf.Any())
            {
                ObjectSpace.Delete(rmCf);
            }

            // The cleanup above runs even without a User; everything below needs one because the
            // version is stored on it.
            if (user == null)
            {
                return;
            }

            SessionParametersUser.FillData(user);

            // A version of 0 means none was recorded, so it is set to the current
            // SessionParameters.DatabaseVersion; when that value is 3068 or higher, none of the
            // steps below run.
            if (user.DatabaseVersion == 0)
            {
                user.DatabaseVersion = SessionParameters.DatabaseVersion;
            }

            // ver 3.5.7 -> update InvoicedVolumes
            if (user.DatabaseVersion < 3057)
            {
                // Assigns the EU region from PredefinedData to each country whose Code is one of
                // the 28 listed two-letter codes. All countries are loaded and filtered in memory,
                // and the codes compare case-sensitively.
                Region rg = PredefinedData.GetRegionEU(ObjectSpace);
                foreach (Country co in ObjectSpace.GetObjects<Country>().ToList().Where(x => x.Code == "AT" || x.Code == "BE" || x.Code == "BG" || x.Code == "HR" || x.Code == "CY" || x.Code == "CZ" || x.Code == "DK" || x.Code == "EE" || x.Code == "FI" || x.Code == "FR" || x.Code == "DE" || x.Code == "GR" || x.Code == "HU" || x.Code == "IE" || x.Code == "IT" || x.Code == "LV" || x.Code == "LT" || x.Code == "LU" || x.Code == "MT" || x.Code == "NL" || x.Code == "PL" || x.Code == "PT" || x.Code == "RO" || x.Code == "SK" || x.Code == "SI" || x.Code == "ES" || x.Code == "SE" || x.Code == "GB"))
                {
                    co.Region = rg;
                }
                // After the regions are set, invoiced volumes are recomputed on every translation
                // job.
                foreach (BusinessObjects.Doc.TranslationJob tj in ObjectSpace.GetObjects<BusinessObjects.Doc.TranslationJob>())
                {
                    tj.CalculateInvoicedVolumes();
                }
                user.DatabaseVersion = 3057;
            }

            if (user.DatabaseVersion < 3058)
            {
                // Every incoming invoice, whatever its current type, is set to FromContractor.
                foreach (BusinessObjects.Doc.InvoiceIn ii in ObjectSpace.GetObjects<BusinessObjects.Doc.InvoiceIn>())
                {
                    ii.InvoiceType = IncomingInvoiceType.FromContractor;
                }
                user.DatabaseVersion = 3058;
            }

            if (user.DatabaseVersion < 3059)
            {
                // Each quote has its tax computed before its amount, in that order; afterwards
                // every contractor re-runs DoTransactions.
                foreach (BusinessObjects.Doc.Quote q in ObjectSpace.GetObjects<BusinessObjects.Doc.Quote>())
                {
                    q.CalculateAmountTax();
                    q.CalculateAmount();
                }
                foreach (Contractor c in ObjectSpace.GetObjects<Contractor>())
                {
                    c.DoTransactions();
                }
                user.DatabaseVersion = 3059;
            }

            if (user.DatabaseVersion < 3060)
            {
                // Calls GenerateAddress on the User, then recomputes assigned volumes on every
                // translation job.
                user.GenerateAddress();
                foreach (BusinessObjects.Doc.TranslationJob tj in ObjectSpace.GetObjects<BusinessObjects.Doc.TranslationJob>())
                {
                    tj.CalculateAssignedVolumes();
                }
                user.DatabaseVersion = 3060;
            }

            if (user.DatabaseVersion < 3062)
            {
                // Re-runs DoTransactionsBooks for every translation job.
                foreach (BusinessObjects.Doc.TranslationJob tj in ObjectSpace.GetObjects<BusinessObjects.Doc.TranslationJob>())
                {
                    tj.DoTransactionsBooks();
                }
                user.DatabaseVersion = 3062;
            }

            if (user.DatabaseVersion < 3063)
            {
                // Only outgoing payments with no Contractor are touched. Each one's details are
                // scanned in collection order, and the Party of the first linked invoice with a
                // non-blank Party is copied; for example, invoices with Party '', then 'X', then
                // 'Y' give 'X'. Details without an invoice are skipped.
                foreach (BusinessObjects.Doc.PaymentOut po in ObjectSpace.GetObjects<BusinessObjects.Doc.PaymentOut>().Where(x => x.Contractor == null))
                {
                    var party = string.Empty;
                    foreach (BusinessObjects.Doc.PaymentOutDetail pod in po.PaymentOutDetailCollection)
                    {
                        if(pod.Invoice != null)
                        {
                            var invoice = pod.Invoice;
                            if(!Helpers.Helpers.IsNullOrWhiteSpace(invoice.Party))
                            {
                                party = invoice.Party;
                                break;
                            }
                        }
                    }
                    // When no detail supplies a party, PartyExternal keeps its previous value.
                    if (!Helpers.Helpers.IsNullOrWhiteSpace(party))
                    {
                        po.PartyExternal = party;
                    }
                }
                user.DatabaseVersion = 3063;
            }

            if (user.DatabaseVersion < 3064)
            {
                // Only invoices in Proforma status re-run DoTransactions.
                foreach (BusinessObjects.Doc.Invoice iv in ObjectSpace.GetObjects<BusinessObjects.Doc.Invoice>().Where(x => x.Status == InvoiceStatus.Proforma))
                {
                    iv.DoTransactions();
                }
                user.DatabaseVersion = 3064;
            }

            if (user.DatabaseVersion < 3065)
            {
                // Each non-blank time zone id on the User and on every Contractor is replaced by
                // the result of ConvertOldTimeZone, which is an empty string when no system zone
                // has the matching offset.
                if (!Helpers.Helpers.IsNullOrWhiteSpace(user.TimeZoneId))
                {
                    user.TimeZoneId = ConvertOldTimeZone(user.TimeZoneId);
                }
                foreach (Contractor c in ObjectSpace.GetObjects<Contractor>())
                {
                    if (!Helpers.Helpers.IsNullOrWhiteSpace(c.TimeZoneId))
                    {
                        c.TimeZoneId = ConvertOldTimeZone(c.TimeZoneId);
                    }
                }
                user.DatabaseVersion = 3065;
            }

            if (user.DatabaseVersion < 3066)
            {
                // Repeats the conversion, but only for non-blank ids that match no Id in
                // TimeZoneInfo.GetSystemTimeZones, so ids that already resolve on this machine are
                // left unchanged.
                if (!Helpers.Helpers.IsNullOrWhiteSpace(user.TimeZoneId) && !TimeZoneInfo.GetSystemTimeZones().Any(x => x.Id == user.TimeZoneId))
                {
                    user.TimeZoneId = ConvertOldTimeZone(user.TimeZoneId);
                }
                foreach (Contractor c in ObjectSpace.GetObjects<Contractor>())
                {
                    if (!Helpers.Helpers.IsNullOrWhiteSpace(c.TimeZoneId) && !TimeZoneInfo.GetSystemTimeZones().Any(x => x.Id == c.TimeZoneId))
                    {
                        c.TimeZoneId = ConvertOldTimeZone(c.TimeZoneId);
                    }
                }
                user.DatabaseVersion = 3066;
            }

            if (user.DatabaseVersion < 3067)
            {
                Process process = new Process();

                var path = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                if(path != null)
                {
                    process.StartInfo.FileName = System.IO.Path.Combine(path, @"lsinit.exe");

                    process.StartInfo.UseShellExecute = true;
                    process.StartInfo.Verb = "runas";

                    try
                    {
                        process.Start();
                    }
                    catch
                    {

                    }
                }
                process.Dispose();
                // The version is raised even when the directory is null or starting the process
                // throws, so this step is tried only once per database.
                user.DatabaseVersion = 3067;
            }

            if (user.DatabaseVersion < 3068)
            {
                // Creates a settings record named Default with word units and makes it the User's
                // default. Its WorkType is the first WorkingType whose Name contains 'Translation'
                // (an ordinal, case-sensitive match), or null when none does. No existing Default
                // record is looked for; the version check keeps this to a single run.
                AnalysisImportSettings analysisImportSetting = ObjectSpace.CreateObject<AnalysisImportSettings>();
                analysisImportSetting.Name = "Default";
                analysisImportSetting.UnitType = UnitType.Words;
                analysisImportSetting.WorkType = ObjectSpace.GetObjects<WorkingType>().FirstOrDefault(x => x.Name != null && x.Name.Contains("Translation"));
                user.DefaultAnalysisImportSettings = analysisImportSetting;
                user.DatabaseVersion = 3068;
            }
        }

        /// <summary>
        /// Maps an old time zone string to a system zone id by its trailing whole-hour offset. The
        /// suffix sets hours anywhere from +12 down to -12, and a string with none of these endings
        /// leaves hours at 0. The result is the Id of the first system zone whose BaseUtcOffset
        /// equals that many hours, or an empty string when none matches. For example, a value
        /// ending in '+3' gives hours 3 and the first zone listed with a base offset of three
        /// hours. Half-hour offsets cannot result, and daylight saving is not considered.
        /// </summary>
        private static string ConvertOldTimeZone(string source)
        {
            ReadOnlyCollection<TimeZoneInfo> zones = TimeZoneInfo.GetSystemTimeZones();
            int hours = 0;
            if(source.EndsWith("+12"))
            {
                hours = 12;
            }
            else if (source.EndsWith("+11"))
            {
                hours = 11;
            }
            else if (source.EndsWith("+10"))
            {
                hours = 10;
            }
            else if (source.EndsWith("+9"))
            {
                hours = 9;
            }
            else if (source.EndsWith("+8"))
            {
                hours = 8;
            }
            else if (source.EndsWith("+7"))
            {
                hours = 7;
            }
            else if (source.EndsWith("+6"))
            {
                hours = 6;
            }
            else if (source.EndsWith("+5"))
            {
                hours = 5;
            }
            else if (source.EndsWith("+4"))
            {
                hours = 4;
            }
            else if (source.EndsWith("+3"))
            {
                hours = 3;
            }
            else if (source.EndsWith("+2"))
            {
                hours = 2;
            }
            else if (source.EndsWith("+1"))
            {
                hours = 1;
            }
            else if (source.EndsWith("-1"))
            {
                hours = -1;
            }
            else if (source.EndsWith("-2"))
            {
                hours = -2;
            }
            else if (source.EndsWith("-3"))
            {
                hours = -3;
            }
            else if (source.EndsWith("-4"))
            {
                hours = -4;
            }
            else if (source.EndsWith("-5"))
            {
                hours = -5;
            }
            else if (source.EndsWith("-6"))
            {
                hours = -6;
            }
            else if (source.EndsWith("-7"))
            {
                hours = -7;
            }
            else if (source.EndsWith("-8"))
            {
                hours = -8;
            }
            else if (source.EndsWith("-9"))
            {
                hours = -9;
            }
            else if (source.EndsWith("-10"))
            {
                hours = -10;
            }
            else if (source.EndsWith("-11"))
            {
                hours = -11;
            }
            else if (source.EndsWith("-12"))
            {
                hours = -12;
            }
            // The first match wins, so when several zones share an offset, every input with that
            // offset maps to whichever one the system list returns first.
            TimeZoneInfo z = zones.FirstOrDefault(x => x.BaseUtcOffset == new TimeSpan(hours, 0, 0));
            if (z != null)
            {
                return z.Id;
            }
            // Callers write this empty string back into TimeZoneId when no zone has the offset.
            return string.Empty;
        }

        /// <summary>
        /// Runs before the schema is updated, while the old column layout is still in place, and
        /// alters or drops columns with raw SQL. It first loads ProgramSettings into the session,
        /// then reads the stored version from the first User row. If that read throws, returns
        /// nothing usable, or finds the version already current, no fix runs. Each fix is keyed
        /// either to CurrentDBVersion or to the version read here, and all but the last are wrapped
        /// so that a failing statement is skipped and the next fix still runs.
        /// </summary>
        public override void UpdateDatabaseBeforeUpdateSchema()
        {
            base.UpdateDatabaseBeforeUpdateSchema();

            // The later engine branches read SessionParameters.ProgramSettings, so this assignment
            // has to come before them.
            SessionParameters.ProgramSettings = ProgramSettings.LoadProgramSettings();
            
            int dbVersion = 0;
            try
            {
                ProgramSettings ps = ProgramSettings.LoadProgramSettings();

                // Web mode or a networked PostgreSQL database uses quoted identifiers and LIMIT;
                // otherwise the SQL Server form with TOP and a bracketed [User] is used, because
                // User is a reserved word in both dialects.
                if (SessionParameters.Web || (ps.NetworkMode && ps.NetworkDatabaseEngine == DatabaseEngine.PostgreSql))
                {
                    string sql = @"SELECT ""DatabaseVersion"" FROM ""User"" Limit 1";
                    object queryDBVersion = ExecuteScalarCommand(sql, false);
                    // Only a boxed int is accepted; null, DBNull or any other type leaves
                    // dbVersion at 0.
                    if(queryDBVersion is int)
                    {
                        dbVersion = (int)queryDBVersion;
                    }
                }
                else
                {
                    object queryDBVersion = ExecuteScalarCommand("SELECT TOP 1 DatabaseVersion FROM [User]", false);
                    if(queryDBVersion is int)
                    {
                        dbVersion = (int)queryDBVersion;
                    }
                }
            }
            catch
            {
                // Any failure, such as a missing User table, ends the method with no fixes
                // applied.
                return;
            }
            // A version of 0, or one at or above SessionParameters.DatabaseVersion, leaves nothing
            // to fix. For example, a stored 3040 with a current version of 3068 passes this check,
            // and then the 3046 and 3066 blocks below run.
            if (dbVersion == 0 || dbVersion >= SessionParameters.DatabaseVersion)
            {
                return;
            }

            # region fixes

            // ver 3.1.3 -> Language field sizes
            if (CurrentDBVersion < new Version("3.1.3.0") && CurrentDBVersion > new Version("0.0.0.0"))
            {
                try
                {
                    string sql = "ALTER TABLE Language ALTER COLUMN Iso2 nvarchar(10)";
                    // Iso2 and Iso3 are widened to 10 characters here and to 20 in the next block;
                    // an older database runs both blocks, in that order.
                    ExecuteNonQueryCommand(sql, false);

                    sql = "ALTER TABLE Language ALTER COLUMN Iso3 nvarchar(10)";
                    ExecuteNonQueryCommand(sql, false);
                }
                catch
                {
                    // ignored
                }
            }

            // ver 3.1.4 -> Language field sizes
            if (CurrentDBVersion < new Version("3.1.4.0") && CurrentDBVersion > new Version("0.0.0.0"))
            {
                try
                {
                    string sql = "ALTER TABLE Language ALTER COLUMN Iso2 nvarchar(20)";
                    ExecuteNonQueryCommand(sql, false);

                    sql = "ALTER TABLE Language ALTER COLUMN Iso3 nvarchar(20)";
                    ExecuteNonQueryCommand(sql, false);

                    // PaymentMethods shares the try block with the Iso columns, so a failure on
                    // either Iso statement also skips this one.
                    sql = "ALTER TABLE Invoice ALTER COLUMN PaymentMethods nvarchar(500)";
                    ExecuteNonQueryCommand(sql, false);
                }
                catch
                {
                    // ignored
                }
            }

            // ver 3.1.6 -> PONumber size
            if (CurrentDBVersion < new Version("3.1.6.0") && CurrentDBVersion > new Version("0.0.0.0"))
            {
                try
                {
                    string sql = "ALTER TABLE TranslationJob ALTER COLUMN PONumber nvarchar(300)";
                    ExecuteNonQueryCommand(sql, false);
                }
                catch
                {
                    // ignored
                }
            }

            // ver 3.1.10 -> truncate audit tables
            if (CurrentDBVersion < new Version("3.1.10.0") && CurrentDBVersion > new Version("0.0.0.0"))
            {
                try
                {
                    // Empties both audit tables, removing all stored audit rows.
                    string sql = "DELETE From AuditDataItemPersistent";
                    ExecuteNonQueryCommand(sql, false);

                    sql = "DELETE From AuditedObjectWeakReference";
                    ExecuteNonQueryCommand(sql, false);
                }
                catch (Exception)
                {
                    // ignored
                }
            }

            // ver 3.1.13 -> Customer DefaultRate
            if (CurrentDBVersion < new Version("3.1.13.0") && CurrentDBVersion > new Version("0.0.0.0"))
            {
                try
                {
                    string sql = "ALTER TABLE Customer ALTER COLUMN DefaultRate nvarchar(4000)";
                    ExecuteNonQueryCommand(sql, false);
                }
                catch (Exception)
                {
                    // ignored
                }
            }

            // ver 3.1.16 -> MailMessage Recipients
            if (CurrentDBVersion < new Version("3.1.16.0") && CurrentDBVersion > new Version("0.0.0.0"))
            {
                try
                {
                    string sql = "ALTER TABLE MailMessage ALTER COLUMN Recipients nvarchar(2000)";
                    ExecuteNonQueryCommand(sql, false);
                }
                catch (Exception)
                {
                    // ignored
                }
            }

            // This block, and each later one that tests dbVersion, uses the number read from the
            // User table rather than CurrentDBVersion.
            if (dbVersion < 3011)
            {
                try
                {
                    ExecuteNonQueryCommand("ALTER TABLE [User] ALTER COLUMN DefaultInternalDirs nvarchar(500)", false);
                }
                catch
                {
                    // ignored
                }
            }

            // ver 3.2.7 -> TranslationJob LinkedCatToolFilePath - longer field
            if (CurrentDBVersion < new Version("3.2.7.0") && CurrentDBVersion > new Version("0.0.0.0"))
            {
                // This block picks PostgreSQL syntax from the saved network settings alone,
                // without the Web check that the dbVersion blocks use.
                if (SessionParameters.ProgramSettings.NetworkMode && SessionParameters.ProgramSettings.NetworkDatabaseEngine == DatabaseEngine.PostgreSql)
                {
                    try
                    {
                        // PostgreSQL changes a column type with TYPE and character varying, while
                        // SQL Server takes the new type directly after ALTER COLUMN.
                        string sql = @"ALTER TABLE ""TranslationJob"" ALTER COLUMN ""LinkedCatToolFilePath"" TYPE character varying(1000)";
                        ExecuteNonQueryCommand(sql, false);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
                else
                {
                    try
                    {
                        string sql = "ALTER TABLE TranslationJob ALTER COLUMN LinkedCatToolFilePath nvarchar(1000)";
                        ExecuteNonQueryCommand(sql, false);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
            }

            if (dbVersion < 3027)
            {
                if (SessionParameters.Web || (SessionParameters.ProgramSettings.NetworkMode && SessionParameters.ProgramSettings.NetworkDatabaseEngine == DatabaseEngine.PostgreSql))
                {
                    try
                    {
                        // NotificationMessage becomes 1000 characters here and 2000 in the 3046
                        // block; a database below 3027 runs both, in that order.
                        string sql = @"ALTER TABLE ""MyNotification"" ALTER COLUMN ""NotificationMessage"" TYPE character varying(1000)";
                        ExecuteNonQueryCommand(sql, false);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
                else
                {
                    try
                    {
                        string sql = "ALTER TABLE MyNotification ALTER COLUMN NotificationMessage nvarchar(1000)";
                        ExecuteNonQueryCommand(sql, false);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
            }

            if (dbVersion < 3029)
            {
                try
                {
                    // The true argument asks DropTable to remove the table's constraints as well.
                    DropTable("InvoicePaymentMethodSet", true);
                }
                catch
                {
                    // ignored
                }
            }

            if (dbVersion < 3033)
            {
                try
                {
                    // All six drops share one try block, so the first one that throws skips the
                    // drops after it.
                    DropColumn("InternalFileAttachment", "Contractor");
                    DropColumn("InternalFileAttachment", "Customer");
                    DropColumn("InternalFileAttachment", "TranslationJob");
                    DropColumn("InternalFileAttachment", "TranslationAssignment");
                    DropColumn("InternalFileAttachment", "TranslationProject");
                    DropColumn("InternalFileAttachment", "MailMessage");
                }
                catch
                {
                    // ignored
                }
            }

            if (dbVersion < 3034)
            {
                if (SessionParameters.Web || (SessionParameters.ProgramSettings.NetworkMode && SessionParameters.ProgramSettings.NetworkDatabaseEngine == DatabaseEngine.PostgreSql))
                {
                    try
                    {
                        string sql = @"ALTER TABLE ""MyEvent"" ALTER COLUMN ""GoogleId"" TYPE character varying(300)";
                        ExecuteNonQueryCommand(sql, false);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
                else
                {
                    try
                    {
                        string sql = "ALTER TABLE MyEvent ALTER COLUMN GoogleId nvarchar(300)";
                        ExecuteNonQueryCommand(sql, false);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
            }

            if(dbVersion < 3035)
            {
                if (SessionParameters.Web || (SessionParameters.ProgramSettings.NetworkMode && SessionParameters.ProgramSettings.NetworkDatabaseEngine == DatabaseEngine.PostgreSql))
                {
                    try
                    {
                        // CC and BCC become unbounded text columns: text on PostgreSQL and ntext
                        // on SQL Server.
                        string sql = @"ALTER TABLE ""MailMessageRecipient"" ALTER COLUMN ""CC"" TYPE text";
                        ExecuteNonQueryCommand(sql, false);
                        sql = @"ALTER TABLE ""MailMessageRecipient"" ALTER COLUMN ""BCC"" TYPE text";
                        ExecuteNonQueryCommand(sql, false);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
                else
                {
                    try
                    {
                        string sql = "ALTER TABLE MailMessageRecipient ALTER COLUMN BCC ntext";
                        ExecuteNonQueryCommand(sql, false);
                        sql = "ALTER TABLE MailMessageRecipient ALTER COLUMN CC ntext";
                        ExecuteNonQueryCommand(sql, false);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
            }

            if (dbVersion < 3046)
            {
                if (SessionParameters.Web || (SessionParameters.ProgramSettings.NetworkMode && SessionParameters.ProgramSettings.NetworkDatabaseEngine == DatabaseEngine.PostgreSql))
                {
                    try
                    {
                        string sql = @"ALTER TABLE ""MyNotification"" ALTER COLUMN ""NotificationMessage"" TYPE character varying(2000)";
                        ExecuteNonQueryCommand(sql, false);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
                else
                {
                    try
                    {
                        string sql = "ALTER TABLE MyNotification ALTER COLUMN NotificationMessage nvarchar(2000)";
                        ExecuteNonQueryCommand(sql, false);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
            }

            if(dbVersion < 3066)
            {
                // This drop sits outside any try block, so an exception from DropColumn leaves
                // this method and reaches its caller.
                DropColumn("Payment", "InvoiceNumbers");
            }

            #endregion
        }

        #region role settings

        /// <summary>
        /// Returns the role named Default and builds it only when it is absent. A new role lets a
        /// user read their own user record, reach the MyDetails navigation item, and write the
        /// ChangePasswordOnFirstLogon and StoredPassword members of that record, all limited by the
        /// criterion [Oid] = CurrentUserId(). It also denies reading roles and grants access to the
        /// model difference types that hold per-user UI model changes. An existing role is returned
        /// untouched, so edits here affect only databases that lack one.
        /// </summary>
        private PermissionPolicyRole CreateDefaultRole()
        {
            PermissionPolicyRole defaultRole = ObjectSpace.FindObject<PermissionPolicyRole>(new BinaryOperator("Name", "Default"));
            if (defaultRole == null)
            {
                defaultRole = ObjectSpace.CreateObject<PermissionPolicyRole>();
                defaultRole.Name = "Default";
                defaultRole.AddObjectPermission<BusinessObjects.PermissionPolicyUserEvvavo>(SecurityOperations.Read, "[Oid] = CurrentUserId()", SecurityPermissionState.Allow);
                defaultRole.AddNavigationPermission(@"Application/NavigationItems/Items/Default/Items/MyDetails", SecurityPermissionState.Allow);
                defaultRole.AddMemberPermission<BusinessObjects.PermissionPolicyUserEvvavo>(SecurityOperations.Write, "ChangePasswordOnFirstLogon", "[Oid] = CurrentUserId()", SecurityPermissionState.Allow);
                defaultRole.AddMemberPermission<BusinessObjects.PermissionPolicyUserEvvavo>(SecurityOperations.Write, "StoredPassword", "[Oid] = CurrentUserId()", SecurityPermissionState.Allow);
                defaultRole.AddTypePermissionsRecursively<PermissionPolicyRole>(SecurityOperations.Read, SecurityPermissionState.Deny);
                defaultRole.AddTypePermissionsRecursively<DevExpress.Persistent.BaseImpl.ModelDifference>(SecurityOperations.ReadWriteAccess, SecurityPermissionState.Allow);
                defaultRole.AddTypePermissionsRecursively<DevExpress.Persistent.BaseImpl.ModelDifferenceAspect>(SecurityOperations.ReadWriteAccess, SecurityPermissionState.Allow);
                // Create is granted on top of ReadWriteAccess for both model difference types.
                defaultRole.AddTypePermissionsRecursively<DevExpress.Persistent.BaseImpl.ModelDifference>(SecurityOperations.Create, SecurityPermissionState.Allow);
                defaultRole.AddTypePermissionsRecursively<DevExpress.Persistent.BaseImpl.ModelDifferenceAspect>(SecurityOperations.Create, SecurityPermissionState.Allow);
            }
            return defaultRole;
        }

        /// <summary>
        /// Registers a vendor login. A blank user name, e-mail, first name or last name throws
        /// ArgumentException, checked in that order. When the user name is already taken, the
        /// existing account is returned and nothing else happens. Otherwise it builds an active
        /// PermissionPolicyUserEvvavo with a random password, the Vendor role if that role exists,
        /// and a linked Contractor marked as a freelance candidate. It commits only when save
        /// validation passes, and it returns the new account in either case.
        /// </summary>
        public static IAuthenticationStandardUser CreateSecuritySystemUser(IObjectSpace os, string userName, string email, string firstName, string lastName, bool isAdministrator)
        {
            if (string.IsNullOrWhiteSpace(userName))
            {
                throw new ArgumentException("User name is not specified!");
            }
            if (string.IsNullOrWhiteSpace(email))
            {
                throw new ArgumentException("E-mail is not specified!");
            }
            if (string.IsNullOrWhiteSpace(firstName))
            {
                throw new ArgumentException("First name is not specified!");
            }
            if (string.IsNullOrWhiteSpace(lastName))
            {
                throw new ArgumentException("Last name is not specified!");
            }
            PermissionPolicyUserEvvavo user = os.FindObject<PermissionPolicyUserEvvavo>(new BinaryOperator("UserName", userName));
            if (user == null)
            {
                user = os.CreateObject<PermissionPolicyUserEvvavo>();
                user.UserName = userName;
                user.IsActive = true;
                // Six random bytes encode to an eight-character Base64 string, because every 3
                // bytes become 4 characters and 6 needs no padding.
                byte[] bytes = new byte[6];
                new System.Security.Cryptography.RNGCryptoServiceProvider().GetBytes(bytes);
                string pass = Convert.ToBase64String(bytes);
                user.SetPassword(pass);

                // Without a Vendor role, the account is created with no role at all.
                PermissionPolicyRole vendorRole = os.FindObject<PermissionPolicyRole>(new BinaryOperator("Name", "Vendor"));
                if (vendorRole != null)
                {
                    user.Roles.Add(vendorRole);
                }

                Contractor freelancer = os.CreateObject<Contractor>();
                freelancer.ContractorType = ContractorType.Freelancer;
                freelancer.EmploymentStatus = EmploymentStatus.Candidate;
                freelancer.Name = firstName;
                freelancer.LastName = lastName;
                freelancer.Email = email;

                user.Contractor = freelancer;
                
                user.Save();
                freelancer.Save();

                // When validation fails, nothing is committed and no message is sent, but the new
                // objects remain in os for the caller.
                if (Validator.RuleSet.ValidateTarget(os, user, DefaultContexts.Save).State == ValidationState.Valid)
                {
                    os.CommitChanges();

                    // The e-mail needs both the first User, for the portal address and company
                    // name, and the default e-mail account; if either is missing, only the
                    // notification below is sent.
                    User admn = os.GetObjects<User>().FirstOrDefault();
                    EmailAccount ea = os.GetObjects<EmailAccount>().FirstOrDefault(x => x.Default);
                    if (admn != null && ea != null)
                    {
                        string mail = string.Format(Resources.DefaultMessageTemplates.Register, firstName, admn.WebPortal, userName, pass, admn.CompanyName);
                        Helpers.HelpersMail.SendMessage(admn, ea, email, @"Vendor registration", mail);
                    }

                    // The notification is raised for the new contractor after the commit, whether
                    // or not the e-mail was sent.
                    Helpers.HelpersNotifications.SendNotification(os, freelancer,
                        "New vendor registered: " + firstName + " " + lastName + ". Login: " +
                        userName + ".", false);
                }
            }
            return user;
        }

        /// <summary>
        /// Builds the Vendor role when no role with that name exists and leaves an existing one
        /// untouched, so permission changes here reach only databases that do not have the role
        /// yet. The role opens the assignment list, the incoming invoice list and the vendor's own
        /// details. Records are limited to the vendor's contractor by criteria comparing a
        /// Contractor Id with CurrentUserVendorOrClientId().
        /// </summary>
        private void CreateOrUpdateVendorRole()
        {
            if (ObjectSpace.FindObject<PermissionPolicyRole>(new BinaryOperator("Name", "Vendor")) == null)
            {
                PermissionPolicyRole vendorRole = ObjectSpace.CreateObject<PermissionPolicyRole>();
                vendorRole.Name = "Vendor";
                vendorRole.CanEditModel = false;
                vendorRole.IsAdministrative = false;

                vendorRole.AddNavigationPermission(@"Application/NavigationItems/Items/Workspace/Items/TranslationAssignment_ListView", SecurityPermissionState.Allow);
                vendorRole.AddNavigationPermission(@"Application/NavigationItems/Items/Workspace/Items/InvoiceIn_ListView", SecurityPermissionState.Allow);
                vendorRole.AddNavigationPermission(@"Application/NavigationItems/Items/Default/Items/MyDetails", SecurityPermissionState.Allow);
                // Access to the vendor's own user record mirrors the Default role.
                vendorRole.AddObjectPermission<BusinessObjects.PermissionPolicyUserEvvavo>(SecurityOperations.Read, "[Oid] = CurrentUserId()", SecurityPermissionState.Allow);
                vendorRole.AddMemberPermission<BusinessObjects.PermissionPolicyUserEvvavo>(SecurityOperations.Write, "ChangePasswordOnFirstLogon", "[Oid] = CurrentUserId()", SecurityPermissionState.Allow);
                vendorRole.AddMemberPermission<BusinessObjects.PermissionPolicyUserEvvavo>(SecurityOperations.Write, "StoredPassword", "[Oid] = CurrentUserId()", SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<PermissionPolicyRole>(SecurityOperations.Read, SecurityPermissionState.Deny);
                vendorRole.AddTypePermission<DevExpress.Persistent.BaseImpl.ModelDifference>(SecurityOperations.CRUDAccess, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<DevExpress.Persistent.BaseImpl.ModelDifferenceAspect>(SecurityOperations.CRUDAccess, SecurityPermissionState.Allow);
                // Each object permission follows the owning contractor along the record's own
                // path: an assignment's Contractor, a checklist item's TranslationAssignment, an
                // invoice detail's Invoice, and the Contractor's own Id.
                vendorRole.AddObjectPermission<BusinessObjects.Doc.TranslationAssignment>(SecurityOperations.ReadWriteAccess, "[Contractor.Id] = CurrentUserVendorOrClientId()", SecurityPermissionState.Allow);
                vendorRole.AddObjectPermission<BusinessObjects.Doc.DocumentChecklistItem>(SecurityOperations.ReadWriteAccess, "[TranslationAssignment.Contractor.Id] = CurrentUserVendorOrClientId()", SecurityPermissionState.Allow);
                vendorRole.AddObjectPermission<BusinessObjects.Doc.InvoiceIn>(SecurityOperations.ReadWriteAccess, "[Contractor.Id] = CurrentUserVendorOrClientId()", SecurityPermissionState.Allow);
                vendorRole.AddObjectPermission<BusinessObjects.Doc.InvoiceInDetail>(SecurityOperations.ReadWriteAccess, "[Invoice.Contractor.Id] = CurrentUserVendorOrClientId()", SecurityPermissionState.Allow);
                vendorRole.AddObjectPermission<BusinessObjects.Spr.Contractor>(SecurityOperations.ReadWriteAccess, "[Id] = CurrentUserVendorOrClientId()", SecurityPermissionState.Allow);

                // This title must equal the dashboard registered in
                // UpdateDatabaseAfterUpdateSchema, or vendors see no dashboard.
                vendorRole.AddObjectPermission<DashboardData>(SecurityOperations.Read, "[Title] = 'Vendor performance'", SecurityPermissionState.Allow);
                
                // Lookup and reference types are readable type-wide, with no criterion.
                vendorRole.AddTypePermission<User>(SecurityOperations.Read, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<Currency>(SecurityOperations.Read, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<Language>(SecurityOperations.Read, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<LanguageCombination>(SecurityOperations.Read, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<WorkingField>(SecurityOperations.Read, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<WorkingFieldCategory>(SecurityOperations.Read, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<WorkingType>(SecurityOperations.Read, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<Country>(SecurityOperations.Read, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<FuzzyTypeKit>(SecurityOperations.Read, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<FuzzyTypeKitDetail>(SecurityOperations.Read, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<FuzzyType>(SecurityOperations.Read, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<SoftwareApplication>(SecurityOperations.Read, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<Tax>(SecurityOperations.Read, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<Unit>(SecurityOperations.Read, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<BusinessObjects.Other.AppSetting>(SecurityOperations.ReadWriteAccess, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<BusinessObjects.Other.ReportDataV2Evvavo>(SecurityOperations.Read);


                //actions
                vendorRole.AddTypePermission<BusinessObjects.Doc.TranslationAssignment>(SecurityOperations.CRUDAccess, SecurityPermissionState.Deny);
                // The type-wide deny on assignments and contractors stands alongside the object
                // permissions above that allow the vendor's own rows; incoming invoices and their
                // details may also be created.
                vendorRole.AddTypePermission<BusinessObjects.Doc.InvoiceIn>(SecurityOperations.Create, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<BusinessObjects.Doc.InvoiceInDetail>(SecurityOperations.Create, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<BusinessObjects.Spr.Contractor>(SecurityOperations.CRUDAccess, SecurityPermissionState.Deny);
      
                vendorRole.AddTypePermission<BusinessObjects.Spr.ContractorDefaultPrice>(SecurityOperations.CRUDAccess, SecurityPermissionState.Deny);
                // Contractor default prices are denied type-wide and then allowed for reading.
                vendorRole.AddTypePermission<BusinessObjects.Spr.ContractorDefaultPrice>(SecurityOperations.Read, SecurityPermissionState.Allow);

                // Attachments and file data receive full CRUD access, and Delete is then denied on
                // each of them.
                vendorRole.AddTypePermission<BusinessObjects.Other.InternalFileAttachment>(SecurityOperations.CRUDAccess, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<BusinessObjects.Other.InternalFileAttachment>(SecurityOperations.Delete, SecurityPermissionState.Deny);
                vendorRole.AddTypePermission<DevExpress.Persistent.BaseImpl.FileData>(SecurityOperations.CRUDAccess, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<DevExpress.Persistent.BaseImpl.FileData>(SecurityOperations.Delete, SecurityPermissionState.Deny);
                vendorRole.AddTypePermission<BusinessObjects.Spr.FileType>(SecurityOperations.Read, SecurityPermissionState.Allow);
                vendorRole.AddTypePermission<BusinessObjects.Other.MyNotification>(SecurityOperations.CRUDAccess, SecurityPermissionState.Allow);
                // Assignment picks are denied every operation listed in the single
                // semicolon-separated string.
                vendorRole.AddTypePermission<BusinessObjects.Doc.TranslationAssignmentPick>("Read;Write;Delete;Navigate;Create", SecurityPermissionState.Deny);

                // Read access on TranslationJobDetail is granted for the FuzzyType, Unit and
                // WorkingType members, with no criterion.
                vendorRole.AddMemberPermission<BusinessObjects.Doc.TranslationJobDetail>(SecurityOperations.Read, "FuzzyType;Unit;WorkingType", null, SecurityPermissionState.Allow);
                // Save only marks the role; it is written by the commit at the end of
                // UpdateDatabaseAfterUpdateSchema.
                vendorRole.Save();
            }
        }

        /// <summary>
        /// Builds the Customer role only when it is absent, the same way as the Vendor role. The
        /// role opens quotes, jobs, projects, invoices, credit notes, payments, dashboards and the
        /// customer's own details. Records are limited by criteria comparing the owning Customer Id
        /// with CurrentUserVendorOrClientId().
        /// </summary>
        private void CreateOrUpdateCustomerRole()
        {
            if (ObjectSpace.FindObject<PermissionPolicyRole>(new BinaryOperator("Name", "Customer")) == null)
            {
                PermissionPolicyRole customerRole = ObjectSpace.CreateObject<PermissionPolicyRole>();
                customerRole.Name = "Customer";
                customerRole.CanEditModel = false;
                customerRole.IsAdministrative = false;

                customerRole.AddNavigationPermission(@"Application/NavigationItems/Items/Workspace/Items/CreditNote_ListView", SecurityPermissionState.Allow);
                customerRole.AddNavigationPermission(@"Application/NavigationItems/Items/Workspace/Items/Invoice_ListView", SecurityPermissionState.Allow);
                customerRole.AddNavigationPermission(@"Application/NavigationItems/Items/Workspace/Items/Payment_ListView", SecurityPermissionState.Allow);
                customerRole.AddNavigationPermission(@"Application/NavigationItems/Items/Workspace/Items/Quote_ListView", SecurityPermissionState.Allow);
                customerRole.AddNavigationPermission(@"Application/NavigationItems/Items/Workspace/Items/TranslationJob_ListView", SecurityPermissionState.Allow);
                customerRole.AddNavigationPermission(@"Application/NavigationItems/Items/Workspace/Items/TranslationProject_ListView", SecurityPermissionState.Allow);
                customerRole.AddNavigationPermission(@"Application/NavigationItems/Items/Default/Items/MyDetails", SecurityPermissionState.Allow);
                customerRole.AddNavigationPermission(@"Application/NavigationItems/Items/Reports/Items/Dashboards", SecurityPermissionState.Allow);

                customerRole.AddObjectPermission<BusinessObjects.PermissionPolicyUserEvvavo>(SecurityOperations.Read, "[Oid] = CurrentUserId()", SecurityPermissionState.Allow);
                customerRole.AddMemberPermission<BusinessObjects.PermissionPolicyUserEvvavo>(SecurityOperations.Write, "ChangePasswordOnFirstLogon", "[Oid] = CurrentUserId()", SecurityPermissionState.Allow);
                customerRole.AddMemberPermission<BusinessObjects.PermissionPolicyUserEvvavo>(SecurityOperations.Write, "StoredPassword", "[Oid] = CurrentUserId()", SecurityPermissionState.Allow);
                customerRole.AddTypePermission<PermissionPolicyRole>(SecurityOperations.Read, SecurityPermissionState.Deny);
                customerRole.AddTypePermission<DevExpress.Persistent.BaseImpl.ModelDifference>(SecurityOperations.CRUDAccess, SecurityPermissionState.Allow);
                customerRole.AddTypePermission<DevExpress.Persistent.BaseImpl.ModelDifferenceAspect>(SecurityOperations.CRUDAccess, SecurityPermissionState.Allow);

                // Each detail type reaches the customer through its parent: invoice details
                // through Invoice, payment details through Payment, and quote items and document
                // messages through Quote.
                customerRole.AddObjectPermission<Reports.CreditNote>(SecurityOperations.ReadWriteAccess, "[Customer.Id] = CurrentUserVendorOrClientId()", SecurityPermissionState.Allow);
                customerRole.AddObjectPermission<BusinessObjects.Doc.Invoice>(SecurityOperations.ReadWriteAccess, "[Customer.Id] = CurrentUserVendorOrClientId()", SecurityPermissionState.Allow);
                customerRole.AddObjectPermission<BusinessObjects.Doc.InvoiceDetail>(SecurityOperations.ReadWriteAccess, "[Invoice.Customer.Id] = CurrentUserVendorOrClientId()", SecurityPermissionState.Allow);
                customerRole.AddObjectPermission<BusinessObjects.Doc.Payment>(SecurityOperations.ReadWriteAccess, "[Customer.Id] = CurrentUserVendorOrClientId()", SecurityPermissionState.Allow);
                customerRole.AddObjectPermission<BusinessObjects.Doc.PaymentDetail>(SecurityOperations.ReadWriteAccess, "[Payment.Customer.Id] = CurrentUserVendorOrClientId()", SecurityPermissionState.Allow);
                customerRole.AddObjectPermission<BusinessObjects.Doc.Quote>(SecurityOperations.ReadWriteAccess, "[Customer.Id] = CurrentUserVendorOrClientId()", SecurityPermissionState.Allow);
                // Quotes, and below them jobs and projects, also get a type-wide Create grant
                // alongside the object-level read and write on the customer's own records.
                customerRole.AddTypePermission<BusinessObjects.Doc.Quote>(SecurityOperations.Create, SecurityPermissionState.Allow);
                customerRole.AddObjectPermission<BusinessObjects.Doc.QuoteItem>(SecurityOperations.ReadWriteAccess, "[Quote.Customer.Id] = CurrentUserVendorOrClientId()", SecurityPermissionState.Allow);
                customerRole.AddObjectPermission<BusinessObjects.Doc.DocumentMessage>(SecurityOperations.ReadWriteAccess, "[Quote.Customer.Id] = CurrentUserVendorOrClientId()", SecurityPermissionState.Allow);
                
                customerRole.AddObjectPermission<BusinessObjects.Doc.TranslationJob>(SecurityOperations.ReadWriteAccess, "[Customer.Id] = CurrentUserVendorOrClientId()", SecurityPermissionState.Allow);
                customerRole.AddTypePermission<BusinessObjects.Doc.TranslationJob>(SecurityOperations.Create, SecurityPermissionState.Allow);
                // Job details are matched through TranslationProject rather than a job, and
                // receivables through TranslationJob.
                customerRole.AddObjectPermission<BusinessObjects.Doc.TranslationJobDetail>(SecurityOperations.ReadWriteAccess, "[TranslationProject.Customer.Id] = CurrentUserVendorOrClientId()", SecurityPermissionState.Allow);
                customerRole.AddObjectPermission<BusinessObjects.Doc.TranslationJobReceivable>(SecurityOperations.ReadWriteAccess, "[TranslationJob.Customer.Id] = CurrentUserVendorOrClientId()", SecurityPermissionState.Allow);
                customerRole.AddObjectPermission<BusinessObjects.Doc.TranslationProject>(SecurityOperations.ReadWriteAccess, "[Customer.Id] = CurrentUserVendorOrClientId()", SecurityPermissionState.Allow);
                customerRole.AddTypePermission<BusinessObjects.Doc.TranslationProject>(SecurityOperations.Create, SecurityPermissionState.Allow);

                customerRole.AddObjectPermission<BusinessObjects.Spr.Customer>(SecurityOperations.ReadWriteAccess, "[Id] = CurrentUserVendorOrClientId()", SecurityPermissionState.Allow);
                customerRole.AddTypePermission<User>(SecurityOperations.Read, SecurityPermissionState.Allow);
                customerRole.AddTypePermission<Currency>(SecurityOperations.Read, SecurityPermissionState.Allow);
                customerRole.AddTypePermission<Language>(SecurityOperations.Read, SecurityPermissionState.Allow);
                customerRole.AddTypePermission<LanguageCombination>(SecurityOperations.Read, SecurityPermissionState.Allow);
                customerRole.AddTypePermission<WorkingField>(SecurityOperations.Read, SecurityPermissionState.Allow);
                customerRole.AddTypePermission<WorkingFieldCategory>(SecurityOperations.Read, SecurityPermissionState.Allow);
                customerRole.AddTypePermission<WorkingType>(SecurityOperations.Read, SecurityPermissionState.Allow);
                customerRole.AddTypePermission<Country>(SecurityOperations.Read, SecurityPermissionState.Allow);
                customerRole.AddTypePermission<FuzzyTypeKit>(SecurityOperations.Read, SecurityPermissionState.Allow);
                customerRole.AddTypePermission<FuzzyTypeKitDetail>(SecurityOperations.Read, SecurityPermissionState.Allow);
                customerRole.AddTypePermission<FuzzyType>(SecurityOperations.Read, SecurityPermissionState.Allow);
                customerRole.AddTypePermission<SoftwareApplication>(SecurityOperations.Read, SecurityPermissionState.Allow);
                customerRole.AddTypePermission<Tax>(SecurityOperations.Read, SecurityPermissionState.Allow);
                customerRole.AddTypePermission<Unit>(SecurityOperations.Read, SecurityPermissionState.Allow);
                // AppSetting gets read-write access plus a separate Create grant.
                customerRole.AddTypePermission<BusinessObjects.Other.AppSetting>(SecurityOperations.ReadWriteAccess, SecurityPermissionState.Allow);
                customerRole.AddTypePermission<BusinessObjects.Other.AppSetting>(SecurityOperations.Create, SecurityPermissionState.Allow);
                customerRole.AddTypePermission<BusinessObjects.Other.ReportDataV2Evvavo>(SecurityOperations.Read);

                //actions
                customerRole.AddTypePermission<BusinessObjects.Other.InternalFileAttachment>("Create;Read;Write", SecurityPermissionState.Allow);
                // Attachments and file data allow Create, Read and Write, leaving out Delete and
                // Navigate.
                customerRole.AddTypePermission<DevExpress.Persistent.BaseImpl.FileData>("Create;Read;Write", SecurityPermissionState.Allow);
                customerRole.AddTypePermission<BusinessObjects.Spr.FileType>(SecurityOperations.Read, SecurityPermissionState.Allow);
                customerRole.AddTypePermission<BusinessObjects.Other.MyNotification>(SecurityOperations.CRUDAccess, SecurityPermissionState.Allow);

                customerRole.AddMemberPermission<BusinessObjects.Doc.TranslationJobDetail>(SecurityOperations.Read, "FuzzyType;Unit;WorkingType", null, SecurityPermissionState.Allow);

                // dashboards filter
                customerRole.AddObjectPermission<DashboardData>(SecurityOperations.Read, "[Title] = 'Customers - list of jobs' Or [Title] = 'Customers (amounts by languages)' Or [Title] = 'Jobs - Quotes conversion analysis' Or [Title] = 'Projects (amounts by languages)' Or [Title] = 'Projects (amounts/volumes analysis)' Or [Title] = 'Jobs (amounts/volumes analysis)' Or [Title] = 'Volumes (by customers)'", SecurityPermissionState.Allow);
                // The dashboard criterion above lists seven titles that must match those
                // registered in UpdateDatabaseAfterUpdateSchema; a dashboard renamed there drops
                // out of what customers can see.
                customerRole.Save();
            }
        }

        #endregion
    }
}
