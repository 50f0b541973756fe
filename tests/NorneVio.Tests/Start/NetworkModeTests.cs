/*
 * Network mode with PostgreSQL: ProgramSettings name the server, and Program.PrepareDatabase
 * connects through Npgsql ("PostgresEx" provider). The server is Debian's PostgreSQL, run by this
 * test from a temp data folder on 127.0.0.1 (as the postgres user when the tests run as root).
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Start
{
    public class NetworkModeTests
    {
        /// <summary>A PostgreSQL server of its own on 127.0.0.1:Port with one database; stopped and removed on Dispose.</summary>
        private sealed class PostgresServer : IDisposable
        {
            public const int Port = 18432;
            public const string Password = "pg-stand-in";
            private readonly string bin;
            private readonly string folder = Path.Combine(Path.GetTempPath(), "nornevio-pg-" + Guid.NewGuid().ToString("N"));

            public PostgresServer(string database)
            {
                bin = Directory.GetDirectories("/usr/lib/postgresql").OrderBy(x => int.Parse(Path.GetFileName(x))).Last() + "/bin/";
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "pw"), Password);
                Run("chown", "-R postgres:postgres " + folder, false);
                Run(bin + "initdb", "-D " + folder + "/data -U postgres --pwfile=" + folder + "/pw --auth-local=trust --auth-host=scram-sha-256", true);
                Run(bin + "pg_ctl", "-D " + folder + "/data -l " + folder + "/log -w -o \"-p " + Port + " -k " + folder + " -c listen_addresses=127.0.0.1\" start", true);
                Run(bin + "createdb", "-h " + folder + " -p " + Port + " -U postgres " + database, true);
            }

            private void Run(string file, string arguments, bool asPostgres)
            {
                bool root = Environment.UserName == "root";
                if (!root && !asPostgres)
                    return;
                var info = new ProcessStartInfo(root && asPostgres ? "runuser" : file, root && asPostgres ? "-u postgres -- " + file + " " + arguments : arguments)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                // The server takes the C locale: the program's locale may not be installed on the machine.
                info.EnvironmentVariables["LC_ALL"] = "C";
                using (Process process = Process.Start(info))
                {
                    string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    if (process.ExitCode != 0)
                        throw new InvalidOperationException(file + " " + arguments + ": " + output);
                }
            }

            public void Dispose()
            {
                try { Run(bin + "pg_ctl", "-D " + folder + "/data -m fast -w stop", true); } catch (Exception) { }
                try { Directory.Delete(folder, true); } catch (Exception) { }
            }
        }

        private static void UseServer(LocalDatabase db)
        {
            db.Settings.NetworkMode = true;
            db.Settings.NetworkDatabaseEngine = DatabaseEngine.PostgreSql;
            // The server name goes into the connection string as it is, so it can carry a port.
            db.Settings.NetworkModeDatabaseServerName = "127.0.0.1;Port=" + PostgresServer.Port;
            db.Settings.NetworkModeDatabaseServerUserName = "postgres";
            db.Settings.NetworkModeDatabaseServerUserPassword = PostgresServer.Password;
            db.Settings.NetworkModeDatabaseName = "nornevio";
        }

        [Fact]
        public void ProgramStoresAndReadsItsDataOnThePostgresServer()
        {
            using (var server = new PostgresServer("nornevio"))
            using (var db = new LocalDatabase())
            {
                UseServer(db);
                using (HeadlessApp app = db.Start())
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                {
                    Assert.IsType<Npgsql.NpgsqlConnection>(app.Connection);
                    Assert.Single(os.GetObjects<User>());
                    os.CreateObject<Customer>().Name = "Stored on the server";
                    os.CommitChanges();
                }
                Assert.Equal(0, new FileInfo(db.File).Length);

                using (HeadlessApp app = db.Start())
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                {
                    Assert.True(SessionParameters.ProgramSettings.NetworkMode);
                    Assert.Contains(os.GetObjects<Customer>(), x => x.Name == "Stored on the server");
                }
            }
        }

        [Fact]
        public void TwoInstancesOnOneServerSeeEachOthersRecordsAndTakeDistinctKeys()
        {
            using (var server = new PostgresServer("nornevio"))
            using (var db = new LocalDatabase())
            {
                UseServer(db);
                using (HeadlessApp first = db.Start())
                {
                    // The second instance keeps its own copy of the database, as another process does.
                    DevExpress.Xpo.ObjectStoreCache.Drop(first.Connection.ConnectionString);
                    using (HeadlessApp second = db.Start())
                    {
                        // Both read the settings before either saves a new one, which takes a new integer key.
                        IObjectSpace[] spaces = { first.CreateObjectSpace(typeof(AppSetting)), second.CreateObjectSpace(typeof(AppSetting)) };
                        foreach (IObjectSpace os in spaces)
                            os.GetObjects<AppSetting>();
                        foreach (IObjectSpace os in spaces)
                        {
                            os.CreateObject<AppSetting>().ParameterName = os == spaces[0] ? "first" : "second";
                            os.CommitChanges();
                        }
                        foreach (HeadlessApp app in new[] { first, second })
                            using (IObjectSpace os = app.CreateObjectSpace(typeof(AppSetting)))
                                Assert.Equal(new[] { "first", "second" }, os.GetObjects<AppSetting>().Select(x => x.ParameterName).Where(x => x == "first" || x == "second").OrderBy(x => x));

                        // A record reloaded in an object space the second instance keeps open takes what the first saved since.
                        using (IObjectSpace os = first.CreateObjectSpace(typeof(AppSetting)))
                        {
                            // As the program saves a setting: its values are plain properties, so Save marks it changed.
                            AppSetting changed = os.GetObjects<AppSetting>().Single(x => x.ParameterName == "second");
                            changed.ValueString = "changed by the first";
                            changed.Save();
                            os.CommitChanges();
                        }
                        AppSetting kept = spaces[1].GetObjects<AppSetting>().Single(x => x.ParameterName == "second");
                        spaces[1].ReloadObject(kept);
                        Assert.Equal("changed by the first", kept.ValueString);
                    }
                }
            }
        }
    }
}
