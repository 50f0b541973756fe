/*
 * Connecting the cloud drives from the User view (UserController and UserControllerWin): the code the
 * connect page shows is pasted into the dialog and kept (the Dropbox access token on the User, the
 * Google Drive and OneDrive refresh tokens in the settings), after which the drive's list shows its
 * root folder. A refresh token the service does not know reads as not connected. (The program has no
 * disconnect for the drives: the User view offers only the connect actions.)
 */
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.NonPersistent.Dropbox;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Tests.Harness;
using StandInServers;
using Xunit;

namespace NorneVio.Tests.Cloud
{
    public class CloudConnectTests
    {
        [Theory]
        [InlineData("SettingsDropboxConnectAction")]
        [InlineData("SettingsGoogleDriveConnectAction")]
        [InlineData("SettingsOneDriveConnectAction")]
        public void ConnectKeepsThePastedCodeAndTheDriveListShowsItsRoot(string connectActionId)
        {
            string drive = CloudDrives.Drive(connectActionId);
            string name = CloudDrives.Unique("offer.docx");
            CloudDrives.Service.AddFile(drive, null, name, new byte[] { 1, 2, 3 });
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                int messages = app.Messages.Count;
                CloudDrives.Connect(app, connectActionId);

                Assert.Equal(messages + 1, app.Messages.Count);
                if (drive == CloudService.Dropbox)
                    Assert.Equal(CloudService.Dropbox, CloudDrives.Service.AccessTokens[CloudDrives.CurrentUser(app).DropboxAccessToken]);
                else
                    Assert.Equal(drive, CloudDrives.Service.RefreshTokens[AppSetting.GetStringValue(drive == CloudService.Google ? "GoogleDriveRefreshToken" : "OnedriveRefreshToken", "")]);

                Window list = CloudDrives.ShowDrive(app, drive);
                Assert.Contains(name, CloudDrives.Rows(list).Select(CloudDrives.Name));
            }
        }

        [Theory]
        [InlineData(CloudService.Google, "GoogleDrive", "You're not connected to Google Drive")]
        [InlineData(CloudService.Microsoft, "Onedrive", "You're not connected to OneDrive")]
        public void AnUnknownRefreshTokenReadsAsNotConnected(string drive, string setting, string message)
        {
            Assert.False(CloudDrives.Service.RefreshTokens.ContainsKey("forgotten"));
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                AppSetting.SaveStringValue(setting + "RefreshToken", "forgotten");
                AppSetting.SaveStringValue(setting + "AccessToken", "due");
                AppSetting.SaveDateValue(setting + "AccessTokenDue", System.DateTime.Now.AddDays(-1));

                Assert.Empty(CloudDrives.Rows(CloudDrives.ShowDrive(app, drive)));
                Assert.StartsWith(message, app.Messages.Last());
            }
        }
    }
}
