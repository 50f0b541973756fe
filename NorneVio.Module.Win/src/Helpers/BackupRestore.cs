/*
 * Copies the local database file to a file the user picks in a save dialog, then either reports
 * success or offers a shell copy as a second attempt.
 */
using System;
using DevExpress.ExpressApp.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using System.IO;
using System.Diagnostics;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Win.Helpers
{
  public static class BackupRestore
  {
    public static void BackupCreate()
    {
      // Dialog for file
      System.Windows.Forms.SaveFileDialog fileDialog = new System.Windows.Forms.SaveFileDialog();
      fileDialog.Filter = CaptionHelper.GetLocalizedText(@"Messages\General", "DialogFilterBackupFiles");
      // The default name is "baccsdb-" followed by the two-digit year, month and day, six digits
      // in all.
      fileDialog.FileName = "baccsdb-" + DateTime.Now.ToString("yy") + DateTime.Now.ToString("MM") + DateTime.Now.ToString("dd");
      System.Windows.Forms.DialogResult dialogResult = fileDialog.ShowDialog();
      string fileCopy = fileDialog.FileName;
      fileDialog.Dispose();
      if (dialogResult != System.Windows.Forms.DialogResult.OK)
        return;

      string dbFolder = Path.Combine(HelpersWin.GetAppPath(), @"database");
      string path = SessionParameters.ProgramSettings.DatabasePath;
      // The configured folder is used only when it exists and already holds baccsdb.sdf; otherwise
      // the file in the application's database subfolder is copied.
      if (!Module.Helpers.Helpers.IsNullOrWhiteSpace(path) && System.IO.Directory.Exists(path) && System.IO.File.Exists(Path.Combine(path, "baccsdb.sdf")))
      {
        dbFolder = path;
      }

      string sourcePath = Path.Combine(dbFolder, @"baccsdb.sdf");
      // Returns silently when no database file exists at the chosen source.
      if (!File.Exists(sourcePath))
        return;

      try
      {
        File.Copy(sourcePath, fileCopy, true);
        XtraMessageBox.Show(CaptionHelper.GetLocalizedText(@"Captions\messages", "Backup_restore_created"));
      }
      catch (Exception ex)
      {
        Module.Helpers.Helpers.ProcessException(ex);
        // After the failure is logged, a Yes answer retries through cmd.exe copy with /Y
        // overwrite. Any failure to start that process is ignored, and its outcome is not checked.
        if (XtraMessageBox.Show(CaptionHelper.GetLocalizedText(@"Captions\messages", "Backup_restore_create_error_question"), CaptionHelper.GetLocalizedText(@"Texts", "Error"), System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
        {
          string command = @"copy """ + sourcePath + @""" """ + fileCopy + @""" /Y";
          try
          {
            Process.Start("cmd.exe", "/C " + command);
          }
          catch { }
        }
      }
    }
  }
}
