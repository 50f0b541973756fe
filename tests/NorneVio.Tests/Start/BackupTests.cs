/*
 * Backups of the local database file (<program>/database/baccsdb.sdf, or baccsdb.sdf in the folder
 * the database was moved to): Create backup copies it to the file chosen in the save dialog
 * (BackupRestore.BackupCreate), Restore backup copies a chosen file over it and ends the program,
 * and closing the main window copies it to the user's backup folder as baccsdb_<yyyyMMdd>.sdf,
 * keeping at most five backups (HelpersWin.CreateBackup).
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Start
{
    public class BackupTests
    {
        private static string Text(string id)
        {
            return CaptionHelper.GetLocalizedText(@"Captions\messages", id);
        }

        private static void AddCustomer(XafApplication app, string name)
        {
            using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
            {
                os.CreateObject<Customer>().Name = name;
                os.CommitChanges();
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void BackupNowThenRestoreBringsBackTheDataOfTheBackup(bool programFolder)
        {
            using (var db = new LocalDatabase(programFolder))
            {
                string backup = Path.Combine(db.Folder, "saved", "before-b.sdf");
                Directory.CreateDirectory(Path.GetDirectoryName(backup));
                using (HeadlessApp app = db.Start())
                {
                    AddCustomer(app, "A");
                    app.AnswerFile(backup);
                    app.Execute(app.MainWindow, "CreateBackup");
                    Assert.True(File.Exists(backup));
                    Assert.Equal(Text("Backup_restore_created"), app.Messages.Last());
                    AddCustomer(app, "B");

                    app.Answer(System.Windows.Forms.DialogResult.Yes);
                    app.AnswerFile(backup);
                    // The program ends itself once the restore is reported; the harness stops it at that message.
                    app.StopAt(Text("Backup_restore_finish"));
                    app.Execute(app.MainWindow, "RestoreBackup");
                    Assert.Contains(Text("Backup_restore_confirmation"), app.Messages);
                    Assert.Contains(Text("Backup_restore_finish"), app.Messages);
                    app.EndProcess();
                }

                using (HeadlessApp app = db.Start())
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                {
                    Assert.Equal(new[] { "A" }, os.GetObjects<Customer>().Select(x => x.Name).ToArray());
                }
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]  // a database in a folder of its own, saved in the settings
        public void ClosingTheProgramBacksUpAndKeepsAtMostFiveBackups(bool programFolder)
        {
            string folder = Path.Combine(Path.GetTempPath(), "nornevio-backups-" + Guid.NewGuid().ToString("N"));
            try
            {
                using (var db = new LocalDatabase(programFolder: programFolder))
                {
                    using (HeadlessApp app = db.Start())
                    using (IObjectSpace os = app.CreateObjectSpace(typeof(User)))
                    {
                        User user = os.GetObjects<User>().Single();
                        user.BackupOn = true;
                        user.BackupPath = folder;
                        os.CommitChanges();
                    }
                    Directory.CreateDirectory(folder);
                    // Six older daily backups, oldest first.
                    for (int day = 1; day <= 6; day++)
                    {
                        string old = Path.Combine(folder, "baccsdb_2024010" + day + ".sdf");
                        File.WriteAllText(old, "old " + day);
                        File.SetCreationTime(old, new DateTime(2024, 1, day));
                        Thread.Sleep(20);
                    }

                    using (HeadlessApp app = db.Start())
                    {
                        AddCustomer(app, "Backed up");
                    }

                    string[] names = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(x => x).ToArray();
                    string today = "baccsdb_" + DateTime.Now.ToString("yyyyMMdd") + ".sdf";
                    Assert.Equal(new[] { "baccsdb_20240103.sdf", "baccsdb_20240104.sdf", "baccsdb_20240105.sdf", "baccsdb_20240106.sdf", today }, names);
                    Assert.Equal(File.ReadAllBytes(db.File), File.ReadAllBytes(Path.Combine(folder, today)));
                }
            }
            finally
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }
    }
}
