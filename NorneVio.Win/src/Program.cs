/*
 * Starts the Windows Forms XAF application. It chooses where the JIT startup profile is stored,
 * trims the trace log, configures auditing and tracing, and attaches the application's event
 * handlers. It then builds a database connection and calls Setup and Start. PrepareDatabase must
 * run before Setup, because it assigns the application's Connection and ConnectionString and the
 * default XPO session string from the settings it stores in SessionParameters.ProgramSettings. If
 * startup throws while network mode is on, network mode is turned off and saved, so the next
 * launch uses the local database file.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Persistent.BaseImpl.PermissionPolicy;
using DevExpress.Xpo.Logger;
using DevExpress.ExpressApp.Win.Utils;
using DevExpress.Persistent.Base;
using System.Globalization;
using System.Threading;
using DevExpress.ExpressApp.Xpo.Updating;
using System.Security.AccessControl;
using System.IO;
using Npgsql;
using DevExpress.ExpressApp.Model;
using System.ComponentModel.DataAnnotations;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.Persistent.AuditTrail;
using System.Runtime;
using System.Net.Sockets;
using System.Diagnostics;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using NorneVio.Module.ModelExtenders;
using NorneVio.Module.Win.Helpers;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Enums;

namespace NorneVio.Win
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // When the program runs from Program Files, profile data goes to the user's documents
            // folder; otherwise it goes beside the application. StartProfile then records the
            // startup JIT profile, and later runs replay it.
            if (NorneVio.Module.Win.Helpers.HelpersWin.IspProgramFilesFolder())
            {
                ProfileOptimization.SetProfileRoot(HelpersWin.MyDocumentsPath());
            }
            else 
            {
                ProfileOptimization.SetProfileRoot(HelpersWin.GetAppPath());
            }
            ProfileOptimization.StartProfile("Startup.Profile");
            Application.EnableVisualStyles();
            // The version the window caption shows (LicenseHelper.GenerateWindowCaption), as the splash screen shows it.
            SessionParameters.CurrentVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(3);

            //Log clean up
            string path = Path.Combine(NorneVio.Module.Win.Helpers.HelpersWin.GetAppPath(), "evvavo.log");
            // The log is emptied, not deleted, once it grows past 10,000,000 bytes (10 * 1000 *
            // 1000). A failure to write, such as a locked file, is ignored so that startup
            // continues.
            if (File.Exists(path) && new System.IO.FileInfo(path).Length > 10 * 1000 * 1000)
            {
                try
                {
                    File.WriteAllText(path, String.Empty);
                }
                catch
                {
                }
            }
            Tracing.LogName = "evvavo";
            // Full mode audits every change; the handler attached next narrows auditing to chosen
            // types and properties.
            AuditTrailService.Instance.ObjectAuditingMode = ObjectAuditingMode.Full;
            AuditTrailService.Instance.CustomizeAuditTrailSettings += Instance_CustomizeAuditTrailSettings;

            // Model editing is always permitted while a debugger is attached; otherwise the normal
            // permission checks decide.
            DevExpress.ExpressApp.Security.EditModelPermission.AlwaysGranted = Debugger.IsAttached;

            // When trace settings place the log in the user's application data folder, the Windows
            // Forms path is supplied here. Initialize runs after LogName and this path are set.
            if (Tracing.GetFileLocationFromSettings() == FileLocation.CurrentUserApplicationDataFolder)
            {
                Tracing.LocalUserAppDataPath = Application.LocalUserAppDataPath;
            }
            Tracing.Initialize();


            NorneVioWindowsFormsApplication winApplication = new NorneVioWindowsFormsApplication();

            // The splash form is passed as a type, not an instance, for the splash screen to
            // create and show during startup.
            DXSplashScreen splash = new DXSplashScreen(typeof(SplashScreen1));
            winApplication.SplashScreen = splash;

            winApplication.LogonFormShowing += WinApplication_LogonFormShowing;
            winApplication.CustomHandleException += WinApplication_CustomHandleException;
            winApplication.CustomCheckCompatibility += WinApplication_CustomCheckCompatibility;
            winApplication.CustomizeFormattingCulture += WinApplication_CustomizeFormattingCulture;

            DevExpress.ExpressApp.Security.SecurityAdapterHelper.Enable();

            //Store application settings in common ProgramData folder in Windows Vista and further
            if (NorneVio.Module.Win.Helpers.HelpersWin.IspProgramFilesFolder() && !NorneVio.Module.Win.Helpers.HelpersWin.IsUserAdministrator())
            {
                // Only non-administrators running from Program Files are redirected. The EvvaVo
                // subfolder is created on first use, and everyone else keeps the default model
                // difference location.
                string pdPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
                pdPath = Path.Combine(pdPath, "EvvaVo");
                if (!Directory.Exists(pdPath))
                {
                    Directory.CreateDirectory(pdPath);
                }
                winApplication.UserModelDifferenceFilePath = pdPath;
            }

            try
            {
                // PrepareDatabase comes before Setup, which relies on the connection it assigns.
                PrepareDatabase(winApplication);
                winApplication.Setup();
                winApplication.Start();
            }
            catch (Exception e)
            {
                try
                {
                    var settings = ProgramSettings.LoadProgramSettings();
                    // Only network mode is reset; local mode is left unchanged. An error while
                    // resetting it is reported, and the original exception is still handled
                    // afterwards.
                    if (settings.NetworkMode)
                    {
                        settings.NetworkMode = false;
                        settings.SaveProgramSettings();
                        DevExpress.XtraEditors.XtraMessageBox.Show("Error during connection with database. "
                            + "If you're running the program from Program Files, please run it as administrator. "
                            + "If you use network mode, it will be turned off. In this case, restart the application - it will be launched in local mode");
                    }
                }
                catch (Exception ex)
                {
                    winApplication.HandleException(ex);
                }

                winApplication.HandleException(e);
            }
        }

        /// <summary>
        /// The formatting culture comes from the model's PreferredCulture. On first run the value
        /// is empty, so the current thread culture name (for example "en-US") is saved into the
        /// model and the event's culture is left unchanged. On later runs that saved name builds
        /// the CultureInfo.
        /// </summary>
        private static void WinApplication_CustomizeFormattingCulture(object sender, CustomizeFormattingCultureEventArgs e)
        {
            if (sender is WinApplication)
            {
                WinApplication winApplication = (WinApplication)sender;
                IModelExtenderApplication extender = (IModelExtenderApplication)winApplication.Model;
                if (Helpers.IsNullOrWhiteSpace(extender.PreferredCulture))
                {
                    extender.PreferredCulture = Thread.CurrentThread.CurrentCulture.Name;
                    winApplication.SaveModelChanges();
                }
                else
                {
                    e.FormattingCulture = new System.Globalization.CultureInfo(extender.PreferredCulture);
                }
            }
        }


        private static void WinApplication_CustomCheckCompatibility(object sender, CustomCheckCompatibilityEventArgs e)
        {
            if (e.IsCompatibilityChecked)
                return;

            using (IObjectSpace os = e.ObjectSpaceProvider.CreateUpdatingObjectSpace(true))
            {
                ModuleInfo moduleInfo = (from info in os.GetObjects<ModuleInfo>()
                                         where info.Name == "NorneVioModule"
                                         select info).FirstOrDefault();
                if (moduleInfo == null || moduleInfo.Version != System.Windows.Forms.Application.ProductVersion || SessionParameters.DatabaseUpdateRequired)
                {
                    ((WinApplication)sender).DatabaseUpdateMode = DevExpress.ExpressApp.DatabaseUpdateMode.UpdateDatabaseAlways;

                }
            }
        }

        /// <summary>
        /// Clear drops the default audit list, so only Contractor and Customer are audited. Changes
        /// to the listed properties produce no audit entries.
        /// </summary>
        private static void Instance_CustomizeAuditTrailSettings(object sender, CustomizeAuditTrailSettingsEventArgs e)
        {
            e.AuditTrailSettings.Clear();
            e.AuditTrailSettings.AddType(typeof(Contractor));
            e.AuditTrailSettings.RemoveProperties(typeof(Contractor), new string[] { "CATImage", "MemsourceId", "Rates", "Languages", "AverageRating" });
            e.AuditTrailSettings.AddType(typeof(Customer));
            e.AuditTrailSettings.RemoveProperties(typeof(Customer), new string[] { "Logo", "BlueBoardId", "BlueBoardFeedbackLeft", "DefaultRate", "NumberOfJobs",
                "NumberOfInvoices", "LatestJob", "LatestInvoice", "LastPM", "HideFromQuickJobCreation",
                "BlueBoardURL", "LWAOverall", "LWARecords", "LWA12", "LWARecords12", "BlueBoardEntries"});
        }

        /// <summary>
        /// With a debugger attached, the handler does nothing further. It also does nothing further
        /// when either the wrapped or the original exception is one of the listed expected kinds:
        /// validation, security, concurrency, user-friendly, invalid operation, IO, timeout, socket
        /// or Npgsql errors.
        /// </summary>
        private static void WinApplication_CustomHandleException(object sender, CustomHandleExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
                return;
            if (e.Exception is ValidationException || e.OriginalException is ValidationException ||
                e.Exception is DevExpress.Persistent.Validation.ValidationException || e.OriginalException is DevExpress.Persistent.Validation.ValidationException ||
                e.Exception is DevExpress.ExpressApp.Security.AuthenticationException || e.OriginalException is DevExpress.ExpressApp.Security.AuthenticationException ||
                e.Exception is UnauthorizedAccessException || e.OriginalException is UnauthorizedAccessException ||
                e.Exception is DevExpress.ExpressApp.Win.SystemModule.SimultaneousDataModificationException || e.OriginalException is DevExpress.ExpressApp.Win.SystemModule.SimultaneousDataModificationException ||
                e.Exception is UserFriendlyException || e.OriginalException is UserFriendlyException || 
                e.Exception is DevExpress.Xpo.Exceptions.ObjectLayerSecurityException || e.OriginalException is DevExpress.Xpo.Exceptions.ObjectLayerSecurityException ||
                e.Exception is InvalidOperationException || e.OriginalException is InvalidOperationException ||
                e.Exception is DevExpress.ExpressApp.UserFriendlyException || e.OriginalException is DevExpress.ExpressApp.UserFriendlyException ||
                e.Exception is System.IO.IOException || e.OriginalException is System.IO.IOException || e.Exception is TimeoutException || e.OriginalException is TimeoutException ||
                e.Exception is SocketException || e.OriginalException is SocketException || e.Exception is NpgsqlException || e.OriginalException is NpgsqlException)
            return;
            // Any other exception is passed, as the original exception, to ProcessException.
            Helpers.ProcessException(e.OriginalException);
        }

        /// <summary>
        /// Pre-fills the logon user name with Admin when it is empty. The cast means this handler
        /// expects standard logon parameters.
        /// </summary>
        private static void WinApplication_LogonFormShowing(object sender, WinWindowShowingEventArgs e)
        {
            if (Helpers.IsNullOrWhiteSpace(((AuthenticationStandardLogonParameters)(SecuritySystem.LogonParameters)).UserName))
            {
                ((AuthenticationStandardLogonParameters)(SecuritySystem.LogonParameters)).UserName = "Admin";
            }
        }

        /// <summary>
        /// Builds the connection from the saved settings in two forms. The XPO string keeps its
        /// XpoProvider prefix and goes to the default session, while app.Connection gets a plain
        /// ADO.NET string without that prefix.
        /// </summary>
        static void PrepareDatabase(NorneVioWindowsFormsApplication app)
        {
            SessionParameters.ProgramSettings = ProgramSettings.LoadProgramSettings();

            string connectionString = string.Empty;


            string providerString = string.Empty;


            if (SessionParameters.ProgramSettings.NetworkMode)
            {
                string dataServer = SessionParameters.ProgramSettings.NetworkModeDatabaseServerName;
                string dbName = SessionParameters.ProgramSettings.NetworkModeDatabaseName;
                string userName = SessionParameters.ProgramSettings.NetworkModeDatabaseServerUserName;
                string password = SessionParameters.ProgramSettings.NetworkModeDatabaseServerUserPassword;

                if (SessionParameters.ProgramSettings.NetworkDatabaseEngine == DatabaseEngine.MSSQL)
                {
                    connectionString = MSSqlConnectionProvider.GetConnectionString(dataServer, userName, password, dbName);
                    // The XpoProvider part is stripped for SqlConnection, while the full XPO
                    // string still goes to the default session.
                    app.Connection = new SqlConnection(connectionString.Replace("XpoProvider=MSSqlServer;", ""));
                    DevExpress.Xpo.Session.DefaultSession.ConnectionString = connectionString;
                }
                else if (SessionParameters.ProgramSettings.NetworkDatabaseEngine == DatabaseEngine.PostgreSql)
                {
                    // The provider name is changed to PostgresEx so that XPO uses the provider
                    // registered under that name. The Npgsql string drops the prefix and replaces
                    // the Encoding option with settings that turn pooling off and set a 300-second
                    // command timeout.
                    connectionString = PostgreSqlConnectionProvider.GetConnectionString(dataServer, userName, password, dbName).Replace("XpoProvider=Postgres", "XpoProvider=PostgresEx");

                    string sConnStr = connectionString.Replace("XpoProvider=PostgresEx;", "").Replace("Encoding=UNICODE;", "Persist Security Info=true;Pooling=false;CommandTimeout=300");
                    app.Connection = new Npgsql.NpgsqlConnection(sConnStr);
                    app.ConnectionString = connectionString;
                    DevExpress.Xpo.Session.DefaultSession.ConnectionString = connectionString;
                }
            }
            else
            {
                string path = HelpersWin.GetDatabasePath();
                // For a database path of data.sdf, the ADO.NET string becomes "Data
                // Source=data.sdf;AutoShrink Threshold=100;Mode=Read Write". The XPO string adds
                // "XpoProvider=cpSQLCEProvider;" in front, so XPO builds the custom provider.
                connectionString = "Data Source=" + path + ";AutoShrink Threshold=100";
                string sqlceWinConn = connectionString + ";Mode=Read Write";
                cpSQLCEProvider.Register();
                providerString = "XpoProvider=" + cpSQLCEProvider.XpoProviderTypeString + ";" + sqlceWinConn;
                app.Connection = new SqlCeConnection(sqlceWinConn);
                app.ConnectionString = providerString;
                DevExpress.Xpo.Session.DefaultSession.ConnectionString = providerString;
            }
        }
    }
}
