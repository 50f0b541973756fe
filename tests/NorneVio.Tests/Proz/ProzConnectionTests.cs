/*
 * Connecting the program to a ProZ.com account: the manual mode of the User view (the sign-in page
 * gives a code that is pasted back and traded for tokens), the auto mode (the sign-in page sends the
 * browser back to the program, which trades the code it carries), and the token refresh the licensing
 * check runs when the access token is about to expire.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.Controllers;
using NorneVio.Module.Helpers;
using NorneVio.Module.Win.Licensing;
using Xunit;

namespace NorneVio.Tests.Proz
{
    public class ProzConnectionTests
    {
        /// <summary>What the user does in the browser: opens the address and reads the code the last page shows.</summary>
        private static string SignInAndReadCode(string url)
        {
            using (var client = new WebClient())
                return Regex.Match(client.DownloadString(url), "<pre id=\"code\">([^<]*)</pre>").Groups[1].Value;
        }

        [Fact]
        public void ManualModeTradesThePastedCodeForTokensAndReadsTheAccount()
        {
            using (var app = new ProzTestApp())
            {
                IObjectSpace os = app.CreateObjectSpace();
                User user = os.CreateObject<User>();
                user.FirstName = "Ana";
                os.CommitChanges();

                SessionParameters.ProzConnected = false;
                var controller = app.Show(new UserController(), app.CreateDetailView(os, user, true));
                ProzTestApp.Run(controller, "UserProzConnectManualAction");
                var mode = (ProzConnectManualMode)app.Popup.View.CurrentObject;
                mode.Response = SignInAndReadCode(mode.Url);
                app.AcceptPopup();

                // The exchange runs after the dialog closed; it ends with the success message.
                for (int i = 0; i < 100 && !app.ShowViewStrategy.ShownMessages.Any(); i++)
                    Thread.Sleep(100);
                Assert.Equal(InformationType.Success, app.ShowViewStrategy.ShownMessages.Single().Type);
                Assert.True(user.ProzManualMode);
                Assert.True(app.Proz.IsAccessTokenValid(user.ProzAccessToken));
                Assert.False(string.IsNullOrWhiteSpace(user.ProzRefreshToken));
                Assert.Equal(app.Proz.SignInUuid, user.ProzId);
                Assert.False(HelpersCrypt.DecryptBool(user.ProzPlusSubscriber));
                Assert.Equal(user.ProzAccessToken, SessionParametersUser.ProzAccessToken);
                // The Blue Board, feedback and WIWO actions ask the session whether it is connected.
                Assert.True(SessionParameters.ProzConnected);
            }
        }

        [Fact]
        public void AutoModeTakesASignInTheUserFinishesAfterHalfAMinute()
        {
            // The browser the user then works in is the script ShellTests puts on PATH.
            NorneVio.Tests.ReferenceData.ShellTests.WithBrowserOnPath(opened =>
            {
                using (var app = new ProzTestApp())
                {
                    app.OpenMainWindow();
                    IObjectSpace os = app.CreateObjectSpace();
                    User user = os.CreateObject<User>();
                    user.FirstName = "Ana";
                    os.CommitChanges();

                    var controller = app.Show(new NorneVio.Module.Win.Controllers.UserController(), app.CreateDetailView(os, user, true));
                    ProzTestApp.Run(controller, "UserProzConnectAction");
                    for (int i = 0; i < 50 && !File.Exists(opened); i++)
                        Thread.Sleep(100);
                    // The user types the credentials and approves the access, which takes half a minute;
                    // the sign-in page then sends the browser back to the program.
                    Thread.Sleep(TimeSpan.FromSeconds(30));
                    string page;
                    using (var client = new WebClient())
                        page = client.DownloadString(File.ReadAllText(opened).Trim());

                    for (int i = 0; i < 100 && !app.Proz.IsAccessTokenValid(user.ProzAccessToken); i++)
                        Thread.Sleep(100);
                    Assert.Contains("Connection operation with your ProZ.com profile is finished", page);
                    Assert.True(app.Proz.IsAccessTokenValid(user.ProzAccessToken));
                    Assert.False(user.ProzManualMode);
                    Assert.Empty(app.ShowViewStrategy.ShownMessages.Where(x => x.Type == InformationType.Error));
                }
            });
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AnExpiringTokenIsRefreshedOrTheConnectionCleared(bool refreshTokenKnown)
        {
            using (var app = new ProzTestApp())
            {
                string oldToken = app.Token;
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    User user = app.NewUser(os);
                    user.ProzAccessTokenDue = DateTime.Now.AddHours(20);
                    user.ProzRefreshToken = refreshTokenKnown ? app.RefreshToken : "forgotten";
                    os.CommitChanges();
                }
                app.OpenMainWindow();

                LicenseInfo info = LicenseHelper.UpdateLicensingState(app);

                Assert.False(info.IsLicensed);
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    User user = os.GetObjects<User>().Single();
                    if (refreshTokenKnown)
                    {
                        Assert.NotEqual(oldToken, user.ProzAccessToken);
                        Assert.True(app.Proz.IsAccessTokenValid(user.ProzAccessToken));
                        Assert.False(app.Proz.IsAccessTokenValid(oldToken));
                        Assert.True(user.ProzAccessTokenDue > DateTime.Now.AddDays(12));
                    }
                    else
                    {
                        Assert.Equal("", user.ProzAccessToken);
                        Assert.Equal(DateTime.Today, user.ProzAccessTokenDue);
                    }
                    Assert.Equal(user.ProzAccessToken, SessionParametersUser.ProzAccessToken);
                }
            }
        }
    }
}
