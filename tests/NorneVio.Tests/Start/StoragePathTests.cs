/*
 * The storage folders in Settings (the company User's detail view): the backup folder's move button
 * (BackupPathEditor) moves the backups (baccsdb*.sdf) from the current folder to the chosen one and
 * points the setting there; the database folder's "..." button (DatabasePathEditor) copies the
 * database to the chosen folder, saves it in ProgramSettings and ends the program, the next start
 * uses it, and its "<-" button clears the setting (stored when the view's object space is saved, so
 * the view is edited first), copies the database back to the default folder and ends the program.
 * The editors' buttons are clicked as the user does; folder dialogs and message boxes are answered.
 */
using System;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using DevExpress.XtraEditors;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Start
{
    /// <summary>
    /// Drives the Settings view's storage-path editors through a headless app on a throwaway local
    /// database, then checks the files and saved settings left behind. Each test opens Settings
    /// through Editor, queues the folder or Yes answer the button will ask for, and clicks a button
    /// by index: 1 on the backup editor, 0 and 1 on the database editor. Database moves end the
    /// program, so those clicks stop at the path-set message. The test then ends the process
    /// itself, reloads ProgramSettings from disk and starts again with them.
    /// </summary>
    public class StoragePathTests
    {
        /// <summary>
        /// Reads the message from the Messages\Settings caption group, so assertions compare
        /// against the same text the editors show instead of a hard-coded copy.
        /// </summary>
        private static string Text(string id)
        {
            return CaptionHelper.GetLocalizedText(@"Messages\Settings", id);
        }

        /// <summary>The Settings view with its controls, and the button edit of the member's editor.</summary>
        private static ButtonEdit Editor(HeadlessApp app, string member, out Window settings)
        {
            settings = app.Execute(app.MainWindow, "SettingsAction");
            // The property editor's Control is what the tests click, so the view's controls are
            // built here before the cast to ButtonEdit.
            settings.View.CreateControls();
            return (ButtonEdit)((PropertyEditor)((DetailView)settings.View).FindItem(member)).Control;
        }

        [Fact]
        public void MovingTheBackupFolderMovesTheBackups()
        {
            // A GUID-named root keeps runs apart and lets the finally block remove both folders
            // with one recursive delete.
            string root = Path.Combine(Path.GetTempPath(), "nornevio-backup-move-" + Guid.NewGuid().ToString("N"));
            string from = Path.Combine(root, "old"), to = Path.Combine(root, "new");
            Directory.CreateDirectory(from);
            Directory.CreateDirectory(to);
            // Two files here match baccsdb*.sdf and notes.txt does not, so two backups should move
            // and notes.txt should stay behind.
            File.WriteAllText(Path.Combine(from, "baccsdb_20240101.sdf"), "1");
            File.WriteAllText(Path.Combine(from, "baccsdb-manual.sdf"), "2");
            File.WriteAllText(Path.Combine(from, "notes.txt"), "3");
            try
            {
                using (var db = new LocalDatabase())
                using (HeadlessApp app = db.Start())
                {
                    ButtonEdit edit = Editor(app, "BackupPath", out Window settings);
                    var user = (User)settings.View.CurrentObject;
                    // The current folder is set straight on the view's object, so the move starts
                    // from the prepared old folder.
                    user.BackupPath = from;
                    // Queued before the click, because the move button asks for the target folder
                    // during PerformClick.
                    app.AnswerFile(to);
                    edit.Properties.Buttons[1].PerformClick();

                    Assert.Equal(to, user.BackupPath);
                    // Ordinal order puts '-' (0x2D) before '_' (0x5F), so baccsdb-manual.sdf comes
                    // first whatever order GetFiles returns.
                    Assert.Equal(new[] { "baccsdb-manual.sdf", "baccsdb_20240101.sdf" }, Directory.GetFiles(to).Select(Path.GetFileName).OrderBy(x => x, StringComparer.Ordinal).ToArray());
                    Assert.Equal(new[] { "notes.txt" }, Directory.GetFiles(from).Select(Path.GetFileName).ToArray());
                    // Both placeholders are filled with 2, the number of matching backups in this
                    // setup.
                    Assert.Contains(string.Format(Text("BackupPathEditorSuccess"), 2, 2), app.Messages);
                }
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void TheDatabaseMovesToAnotherFolderAndBack()
        {
            string moved = Path.Combine(Path.GetTempPath(), "nornevio-db-move-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(moved);
            try
            {
                using (var db = new LocalDatabase(programFolder: true))
                {
                    using (HeadlessApp app = db.Start())
                    {
                        // A saved customer lets the later starts prove that the same data came
                        // through each move.
                        using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                        {
                            os.CreateObject<Customer>().Name = "Kept";
                            os.CommitChanges();
                        }
                        ButtonEdit edit = Editor(app, "DatabasePath", out Window settings);
                        app.AnswerFile(moved);
                        app.StopAt(Text("DatabasePathEditorPathSet"));
                        // The "..." click must stop at the path-set message; EndProcess then
                        // closes this run the way the program would.
                        Assert.Throws<DialogStoppedException>(() => edit.Properties.Buttons[0].PerformClick());
                        app.EndProcess();
                    }
                    Assert.Equal(moved, ProgramSettings.LoadProgramSettings().DatabasePath);
                    // With the default file gone, the next start can only find "Kept" in the copy
                    // in the moved folder.
                    File.Delete(db.File);

                    // Reloads the settings the editor wrote, so the next Start opens the database
                    // at the moved path.
                    db.Settings = ProgramSettings.LoadProgramSettings();
                    using (HeadlessApp app = db.Start())
                    {
                        using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                            Assert.Equal("Kept", os.GetObjects<Customer>().Single().Name);
                        ButtonEdit edit = Editor(app, "DatabasePath", out Window settings);
                        ((User)settings.View.CurrentObject).FirstName = "Ola";
                        // Yes answers the confirmation that the "<-" button asks before copying
                        // the database back.
                        app.Answer(System.Windows.Forms.DialogResult.Yes);
                        app.StopAt(Text("DatabasePathEditorPathSet"));
                        Assert.Throws<DialogStoppedException>(() => edit.Properties.Buttons[1].PerformClick());
                        app.EndProcess();
                    }
                    Assert.True(string.IsNullOrEmpty(ProgramSettings.LoadProgramSettings().DatabasePath));
                    Assert.True(File.Exists(db.File));

                    db.Settings = ProgramSettings.LoadProgramSettings();
                    // Removing the moved copy proves that the third start reads the database
                    // copied back to the default folder.
                    File.Delete(Path.Combine(moved, "baccsdb.sdf"));
                    using (HeadlessApp app = db.Start())
                    using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                        Assert.Equal("Kept", os.GetObjects<Customer>().Single().Name);
                }
            }
            finally
            {
                Directory.Delete(moved, true);
            }
        }

        [Fact]
        public void AFailedCopyBackIsReportedAndTheProgramGoesOn()
        {
            // The default database folder beside the program; any leftover folder is removed so
            // that a plain file can take its name.
            string blocked = Path.Combine(NorneVio.Module.Helpers.Helpers.GetAppPath(), "database");
            if (Directory.Exists(blocked))
                Directory.Delete(blocked, true);
            File.WriteAllText(blocked, string.Empty); // a file where the copy needs the default folder
            try
            {
                using (var db = new LocalDatabase())
                using (HeadlessApp app = db.Start())
                {
                    ButtonEdit edit = Editor(app, "DatabasePath", out Window settings);
                    ((User)settings.View.CurrentObject).FirstName = "Ola";
                    app.Answer(System.Windows.Forms.DialogResult.Yes);
                    app.StopAt(Text("DatabasePathEditorPathSet"));
                    // This click is not expected to throw: the copy fails first, so the path-set
                    // message is never reached.
                    edit.Properties.Buttons[1].PerformClick();

                    Assert.DoesNotContain(Text("DatabasePathEditorPathSet"), app.Messages);
                    // The failure report names the database file it could not copy.
                    Assert.Contains(app.Messages, m => m.Contains("baccsdb.sdf"));
                }
            }
            finally
            {
                // Deletes the blocking file so that later starts can create the default folder
                // again.
                File.Delete(blocked);
            }
        }
    }
}
