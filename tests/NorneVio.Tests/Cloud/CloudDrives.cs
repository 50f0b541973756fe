/*
 * The cloud drives of the tests: the stand-in (CloudService on 127.0.0.1:18081), the user's connect
 * as the program joins it (the User view's connect action, the code read from the connect page as
 * the user reads it in the browser and pasted into the dialog), and the drive rows the program's
 * lists and tree show.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.NonPersistent.Dropbox;
using NorneVio.Module.Controllers;
using NorneVio.Module.Helpers;
using NorneVio.Tests.Harness;
using StandInServers;
using Xunit;
using ListView = DevExpress.ExpressApp.ListView;

namespace NorneVio.Tests.Cloud
{
    public static class CloudDrives
    {
        public static CloudService Service
        {
            get { return StandIns.Host.Get<CloudService>(); }
        }

        /// <summary>The drive of the stand-in each connect action is for.</summary>
        public static string Drive(string connectActionId)
        {
            switch (connectActionId)
            {
                case "SettingsDropboxConnectAction": return CloudService.Dropbox;
                case "SettingsGoogleDriveConnectAction": return CloudService.Google;
                default: return CloudService.Microsoft;
            }
        }

        /// <summary>The list type of the drive's rows.</summary>
        public static Type RowType(string drive)
        {
            return drive == CloudService.Dropbox ? typeof(NPDropboxFolder) : drive == CloudService.Google ? typeof(NPGoogleDriveItem) : typeof(NPOnedriveItem);
        }

        /// <summary>What the user does in the browser: opens the connect page and reads the code it shows.</summary>
        public static string SignIn(string url)
        {
            using (var client = new WebClient())
                return Regex.Match(client.DownloadString(url), "<code>([^<]*)</code>").Groups[1].Value;
        }

        /// <summary>Connects the drive from the logged-on user's view: opens the connect page, pastes its code into the dialog, OK.</summary>
        public static void Connect(HeadlessApp app, string connectActionId)
        {
            Window detail = app.ShowDetail(CurrentUser(app));
            UserController controller = detail.GetController<UserController>();
            string url = connectActionId == "SettingsDropboxConnectAction" ? controller.UrlDropboxConnect
                : connectActionId == "SettingsGoogleDriveConnectAction" ? controller.UrlGoogleDriveConnect : controller.UrlOneDriveConnect;
            Window popup = app.Execute(detail, connectActionId);
            ((DialogOneString)popup.View.CurrentObject).StringValue = " " + SignIn(url) + "\n";
            app.Accept();
        }

        public static User CurrentUser(HeadlessApp app)
        {
            return app.CreateObjectSpace(typeof(User)).GetObjects<User>().First();
        }

        /// <summary>The drive's list as the window shows it (its controls made, which makes the list read the drive).</summary>
        public static Window ShowDrive(HeadlessApp app, string drive)
        {
            // The stand-in XafApplication reloads every open root list after any commit, so a OneDrive list
            // that refreshes the Microsoft token (which commits the settings) would reload itself without
            // end; so the token is refreshed before the list opens.
            if (drive == CloudService.Microsoft)
                HelpersCalendar.GetOutlooktoken();
            Window list = app.ShowList(RowType(drive));
            // XAF hands a complex list editor its object space before making its controls; the stand-in
            // ListView does not, so this does it for the tree editor (TreeListEditorMy).
            (((ListView)list.View).Editor as IComplexViewItem)?.Setup(list.View.ObjectSpace, app);
            list.View.CreateControls();
            return list;
        }

        /// <summary>The rows the drive's list shows (its root folder).</summary>
        public static object[] Rows(Window list)
        {
            return ((ListView)list.View).CollectionSource.List.Cast<object>().ToArray();
        }

        public static string Name(object row)
        {
            return (string)row.GetType().GetProperty("Name").GetValue(row);
        }

        public static string Unique(string name)
        {
            return Guid.NewGuid().ToString("N").Substring(0, 6) + "-" + name;
        }
    }
}
