/*
 * Windows-side helpers that locate or create the application's folders and database file, keep a
 * short series of database backups, post a work-in-progress entry to the portal and find the
 * translation tool's projects list. Where the database goes depends on three things: the saved
 * DatabasePath setting, whether the executable sits under Program Files and, in the older variant,
 * whether the user is an administrator. Several methods show the shared default wait form while
 * they work.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using DevExpress.XtraSplashScreen;
using System.Diagnostics;
using System.Linq;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Other;
using DevExpress.ExpressApp;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Win.Helpers
{
  public static class HelpersWin
  {
    /// <summary>
    /// Only a Win32Exception is caught. For a web page the address is retried with IExplore.exe,
    /// and any other exception propagates to the caller.
    /// </summary>
    public static bool StartProcess(string process, bool isWebPage)
    {
      try
      {
        Process.Start(process);
        return true;
      }
      catch (System.ComponentModel.Win32Exception ex)
      {
        if (isWebPage)
        {
          try
          {
            Process.Start("IExplore.exe", process);
            return true;
          }
          catch (Exception)
          {
            return false;
          }
        }
        else
        {
          return false;
        }
      }
    }

    /// <summary>
    /// Both folder helpers create their EvvaVo subfolder on demand, so the returned path exists
    /// unless creating it throws.
    /// </summary>
    public static string ProgramDataPath()
    {
      string path = System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
      path = Path.Combine(path, @"EvvaVo");
      if (!Directory.Exists(path))
        Directory.CreateDirectory(path);
      return path;
    }

    public static string MyDocumentsPath()
    {
      string path = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
      path = Path.Combine(path, @"EvvaVo");
      if (!Directory.Exists(path))
        Directory.CreateDirectory(path);
      return path;
    }

    public static bool IspProgramFilesFolder()
    {
      string appPath = HelpersWin.GetAppPath();
      string progFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
      string progFilesx86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
      // A substring test, so any application path that contains either Program Files path counts;
      // an empty one (Mono on Linux has no Program Files) counts for nothing.
      if ((progFiles.Length > 0 && appPath.Contains(progFiles)) || (progFilesx86.Length > 0 && appPath.Contains(progFilesx86)))
        return true;
      else
        return false;
    }

    public static string GetDatabaseDirOld()
    {
      string dbFolder = Path.Combine(Module.Helpers.Helpers.GetAppPath(), @"database");
      // Is there EvvaVoPath defined in Settings!!!
      string path = SessionParameters.ProgramSettings.DatabasePath;
      // The saved folder is used only if it exists and holds baccsdb.sdf. Otherwise, a Program
      // Files install run without administrator rights moves to the common application data
      // folder, and every other case keeps the application's database subfolder.
      if (!Module.Helpers.Helpers.IsNullOrWhiteSpace(path) && Directory.Exists(path) && File.Exists(Path.Combine(path, "baccsdb.sdf")))
        dbFolder = path;
      // Application is in Program File (x64) folder and user is not in admin role
      // (security reduction to write into Program File (x64) folder)
      else if (HelpersWin.IspProgramFilesFolder() && !HelpersWin.IsUserAdministrator())
      {
        dbFolder = HelpersWin.ProgramDataPath();
      }

      return dbFolder;
    }

    public static string GetDatabasePath()
    {
      string appPath = Module.Helpers.Helpers.GetAppPath();
      string defaultPath = System.IO.Path.Combine(appPath, @"database");

      NorneVio.Module.Helpers.ProgramSettings settings = Module.Helpers.ProgramSettings.LoadProgramSettings();
      string path = settings.DatabasePath;

      // Uses the same saved-folder test as above, but a Program Files install always falls back to
      // the Documents folder, whatever the user's rights.
      if (!Module.Helpers.Helpers.IsNullOrWhiteSpace(path) && Directory.Exists(path) && File.Exists(Path.Combine(path, "baccsdb.sdf")))
      {
        defaultPath = path;
      }
      else if (HelpersWin.IspProgramFilesFolder())
        defaultPath = Path.Combine(HelpersWin.MyDocumentsPath(), "database");

      // A path outside the application folder is saved as the setting, and a path inside it clears
      // the setting, so only relocated databases are persisted.
      if (!defaultPath.Contains(appPath))
      {
        SessionParameters.ProgramSettings.DatabasePath = defaultPath;
        SessionParameters.ProgramSettings.SaveProgramSettings();
      }
      else
      {
        SessionParameters.ProgramSettings.DatabasePath = string.Empty;
        SessionParameters.ProgramSettings.SaveProgramSettings();
      }

      // The folder is created if missing, but the returned file path may not exist yet.
      if (!Directory.Exists(defaultPath))
        Directory.CreateDirectory(defaultPath);

      return Path.Combine(defaultPath, "baccsdb.sdf");
    }

    /// <summary>
    /// Any exception while reading the identity counts as non-administrator, and the identity is
    /// disposed in every case.
    /// </summary>
    public static bool IsUserAdministrator()
    {
      bool isAdmin;
      WindowsIdentity user = null;
      try
      {
        user = WindowsIdentity.GetCurrent();
        WindowsPrincipal principal = new WindowsPrincipal(user);
        isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
      }
      catch (UnauthorizedAccessException ex)
      {
        isAdmin = false;
      }
      catch (Exception ex)
      {
        isAdmin = false;
      }
      finally
      {
        if (user != null)
          user.Dispose();
      }
      return isAdmin;
    }

    public static string GetAppPath()
    {
      return AppDomain.CurrentDomain.BaseDirectory;
    }

    public static void CreateBackup()
    {
      // An empty backup path turns backups off, and a folder that cannot be created ends the call
      // without a message.
      string backupLocation = SessionParametersUser.BackupPath;
      if (Module.Helpers.Helpers.IsNullOrWhiteSpace(backupLocation))
        return;

      if (!System.IO.Directory.Exists(backupLocation))
      {
        try
        {
          System.IO.Directory.CreateDirectory(backupLocation);
        }
        catch (Exception e)
        {
          return;
        }
      }

      SplashScreenManager.ShowDefaultWaitForm("Creating backup...", null);

      List<string> backups = System.IO.Directory.GetFiles(backupLocation, "baccsdb_*").ToList();
      // Keeps deleting the file with the oldest creation time until four remain. With seven
      // matches, three are deleted, and the new copy makes five unless it overwrites a same-day
      // file. A failed delete closes the wait form and skips the backup.
      for (int count = backups.Count; count > 4; count--)
      {
        // delete older backup
        DateTime older = DateTime.MaxValue;
        string pathForDelete = "";
        foreach (string backup in backups)
        {
          DateTime createDate = System.IO.File.GetCreationTime(backup);
          if (createDate < older)
          {
            older = createDate;
            pathForDelete = backup;
          }
        }
        if (!Module.Helpers.Helpers.IsNullOrWhiteSpace(pathForDelete))
        {
          try
          {
            System.IO.File.Delete(pathForDelete);
            backups.Remove(pathForDelete);
          }
          catch (Exception e)
          {
            SplashScreenManager.CloseDefaultWaitForm();
            return;
          }
        }
      }

      // create new backup
      var now = DateTime.Now;
      string source = GetDatabasePath();
      // Copies from the database file that GetDatabasePath resolves to "baccsdb_" plus the
      // year and the two-digit month and day. That gives one file per day, and a rerun on the same
      // day replaces it.
      string dest = System.IO.Path.Combine(backupLocation, "baccsdb_" + now.Year + now.Month.ToString("D2") + now.Day.ToString("D2") + ".sdf");

      if (!System.IO.File.Exists(source))
      {
        SplashScreenManager.CloseDefaultWaitForm();
        return;
      }

      try
      {
        System.IO.File.Copy(source, dest, true);
      }
      catch (Exception e)
      {
        // If the managed copy throws, a shell copy with /Y is started without waiting for it; the
        // wait form closes either way.
        string command = @"copy """ + source + @""" """ + dest + @""" /Y";
        Process.Start("cmd.exe", "/C " + command);
      }
      finally
      {
        SplashScreenManager.CloseDefaultWaitForm();
      }
    }

    /// <summary>
    /// Sends a fresh copy of the entry, with null languages turned into empty strings. On success
    /// it shows a message and, for a non-empty job id, stores the returned id on that job and marks
    /// it posted. Returns the posted entry, or null after showing an error message.
    /// </summary>
    public static WIWOEntry ProcessWIWO(WIWOEntry baseEntry, Guid jobId)
    {
      SplashScreenManager.ShowDefaultWaitForm("Posting WIWO...", null);
      var data = new WIWOEntry();
      data.cat_tool = baseEntry.cat_tool;
      data.source_language = baseEntry.source_language;
      data.target_language = baseEntry.target_language;
      if (data.source_language == null) data.source_language = "";
      if (data.target_language == null) data.target_language = "";
      data.message = baseEntry.message;
      data.is_public = baseEntry.is_public;
      data.discipline = baseEntry.discipline;
      data.representative_terms = baseEntry.representative_terms;
      data.wordcount = baseEntry.wordcount;
      data.image_media_id = baseEntry.image_media_id;
      data.id = baseEntry.id;
      var resultWIWO = ProzIntegration.WIWOPost(data, null);
      SplashScreenManager.CloseDefaultWaitForm();
      if (resultWIWO != null)
      {
        Module.Helpers.Helpers.ShowMessage(SessionParameters.app, null, InformationType.Success, "Proz", "WiwoEntrySuccess", true);

        // Guid.Empty means the entry is not tied to a job, so nothing is saved.
        if (jobId != Guid.Empty)
        {
          using (IObjectSpace os = SessionParameters.app.CreateObjectSpace())
          {
            BusinessObjects.Doc.TranslationJob job = os.GetObjects<BusinessObjects.Doc.TranslationJob>().FirstOrDefault(x => x.Id == jobId);
            if (job != null)
            {
              job.WIWOId = resultWIWO.id;
              job.WIWOPosted = true;
              os.CommitChanges();
            }
          }
        }
        return resultWIWO;
      }
      else
      {
        Module.Helpers.Helpers.ShowMessage(SessionParameters.app, null, InformationType.Error, "Proz", "WiwoEntryErrors", true);
        return null;
      }
    }

    /// <summary>
    /// An empty app setting falls back to the first Documents subfolder. If the chosen path, saved
    /// or default, has no file, it is replaced by the second subfolder's path, which is returned
    /// whether or not that file exists.
    /// </summary>
    public static string DetectTradosProjectsFile()
    {
      string projectsFile = AppSetting.GetStringValue("TradosProjectsFile", "");

      if (Module.Helpers.Helpers.IsNullOrWhiteSpace(projectsFile))
        projectsFile = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Studio 2019", "Projects", "projects.xml");

      if (!File.Exists(projectsFile))
        projectsFile = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Studio 2017", "Projects", "projects.xml");

      return projectsFile;
    }

    /// <summary>
    /// Swallows any exception thrown while closing the shared wait form.
    /// </summary>
    public static void CloseWaitForm()
    {
      try
      {
        SplashScreenManager.CloseDefaultWaitForm();
      }
      catch { }
    }
  }
}
