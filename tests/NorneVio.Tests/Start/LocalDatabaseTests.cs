/*
 * Local mode: Program.PrepareDatabase opens the database file HelpersWin.GetDatabasePath picks, the
 * first start seeds it (DatabaseUpdate/Updater, NorneVioModule.Application_SetupComplete), data
 * committed in one run is there in the next, and Program's CustomCheckCompatibility handler asks
 * for a database update when the stored NorneVioModule version differs from the program's.
 */
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo.Updating;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Start
{
    /// <summary>
    /// Checks local mode across restarts of one LocalDatabase. The first start creates and seeds
    /// the file, and a second start sees committed data without updating. One run sets the stored
    /// NorneVioModule version, the static DatabaseUpdateRequired flag or an old user
    /// DatabaseVersion, and the next run shows what the update does.
    /// </summary>
    public class LocalDatabaseTests
    {
        [Fact]
        public void FirstStartCreatesAndSeedsTheFileBesideTheProgramAndARestartKeepsTheData()
        {
            // programFolder: true puts the file beside the program under database/baccsdb.sdf, and
            // it must not exist before the first start.
            using (var db = new LocalDatabase(programFolder: true))
            {
                Assert.False(File.Exists(db.File));
                using (HeadlessApp app = db.Start())
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                {
                    Assert.Equal(Path.Combine(NorneVio.Module.Helpers.Helpers.GetAppPath(), "database", "baccsdb.sdf"), db.File);
                    Assert.True(new FileInfo(db.File).Length > 0);
                    // Seeding makes exactly one User, an Admin logon user and some currencies.
                    Assert.Single(os.GetObjects<User>());
                    Assert.Contains(os.GetObjects<PermissionPolicyUserEvvavo>(), x => x.UserName == "Admin");
                    Assert.NotEmpty(os.GetObjects<Currency>());
                    os.CreateObject<Customer>().Name = "Saved before the restart";
                    os.CommitChanges();
                }

                using (HeadlessApp app = db.Start())
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                {
                    Assert.Contains(os.GetObjects<Customer>(), x => x.Name == "Saved before the restart");
                    Assert.Single(os.GetObjects<User>());
                    // The stored version already matches, so this start does not update.
                    Assert.Equal(DatabaseUpdateMode.Never, app.DatabaseUpdateMode);
                }
            }
        }

        /// <summary>The stored NorneVioModule version against the program's (3.2.7.0, the updater's newest step, which the update stores); a missing record or a pending custom-field change also updates.</summary>
        [Theory]
        [InlineData("9.9.9.9", false, true)]
        [InlineData(null, false, true)]
        [InlineData("same", false, false)]
        [InlineData("same", true, true)]
        public void StoredModuleVersionDecidesTheUpdate(string storedVersion, bool updateRequired, bool updated)
        {
            using (var db = new LocalDatabase())
            {
                using (HeadlessApp app = db.Start())
                using (IObjectSpace os = app.CreateObjectSpace(typeof(ModuleInfo)))
                {
                    ModuleInfo info = os.GetObjects<ModuleInfo>().Single(x => x.Name == "NorneVioModule");
                    if (storedVersion == null)
                        os.Delete(info);
                    else
                        info.Version = storedVersion == "same" ? "3.2.7.0" : storedVersion;
                    os.CommitChanges();
                }

                // DatabaseUpdateRequired is static and outlives the app, so the finally block
                // resets it before the next test.
                SessionParameters.DatabaseUpdateRequired = updateRequired;
                try
                {
                    using (HeadlessApp app = db.Start())
                    using (IObjectSpace os = app.CreateObjectSpace(typeof(ModuleInfo)))
                    {
                        Assert.Equal(updated ? DatabaseUpdateMode.UpdateDatabaseAlways : DatabaseUpdateMode.Never, app.DatabaseUpdateMode);
                        string version = os.GetObjects<ModuleInfo>().Single(x => x.Name == "NorneVioModule").Version;
                        Assert.Equal("3.2.7.0", version);
                    }
                }
                finally
                {
                    SessionParameters.DatabaseUpdateRequired = false;
                }
            }
        }

        [Fact]
        public void AnUpdateFromVersion3065KeepsTheUsersTimeZone()
        {
            // Any system zone whose base offset is not zero; First throws if the machine lists
            // none.
            string zone = System.TimeZoneInfo.GetSystemTimeZones().First(x => x.BaseUtcOffset != System.TimeSpan.Zero).Id;
            using (var db = new LocalDatabase())
            {
                using (HeadlessApp app = db.Start())
                using (IObjectSpace os = app.CreateObjectSpace(typeof(User)))
                {
                    User user = os.GetObjects<User>().Single();
                    user.TimeZoneId = zone;
                    // DatabaseVersion 3065 marks the user data as that old, and the changed module
                    // version makes the next start run the update over it.
                    user.DatabaseVersion = 3065;
                    os.GetObjects<ModuleInfo>().Single(x => x.Name == "NorneVioModule").Version = "9.9.9.9";
                    os.CommitChanges();
                }

                using (HeadlessApp app = db.Start())
                using (IObjectSpace os = app.CreateObjectSpace(typeof(User)))
                {
                    // The zone id is unchanged after the update.
                    Assert.Equal(zone, os.GetObjects<User>().Single().TimeZoneId);
                }
            }
        }
    }
}
