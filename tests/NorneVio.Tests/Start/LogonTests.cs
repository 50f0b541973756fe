/*
 * Logon as Program joins it: MyAuthenticationStandard signs Admin in silently while Admin has an
 * empty password; otherwise the logon form (user name pre-filled "Admin" by Program's
 * LogonFormShowing handler) checks the password, and NorneVioModule.Application_LoggingOn refuses a
 * user another session marked as logged on within the last 30 minutes.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Utils;
using NorneVio.Module.BusinessObjects;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Start
{
    public class LogonTests
    {
        [Fact]
        public void AdminWithEmptyPasswordLogsOnWithoutTheForm()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            using (IObjectSpace os = app.CreateObjectSpace(typeof(PermissionPolicyUserEvvavo)))
            {
                Assert.True(app.IsLoggedOn);
                Assert.Equal("Admin", SecuritySystem.CurrentUserName);
                Assert.Empty(app.LogonErrors);
                Assert.True(os.GetObjects<PermissionPolicyUserEvvavo>().Single(x => x.UserName == "Admin").IsLoggedIn);
                Assert.NotNull(app.MainWindow);
            }
        }

        [Fact]
        public void WrongPasswordIsRefusedAndTheFormStaysForTheRightOne()
        {
            using (var db = new LocalDatabase())
            {
                SetAdmin(db, "s3cret", null);

                using (HeadlessApp app = db.Start(false, "wrong"))
                {
                    Assert.False(app.IsLoggedOn);
                    AuthenticationException refused = Assert.IsType<AuthenticationException>(Assert.Single(app.LogonErrors));
                    Assert.Contains("Admin", refused.Message);
                }

                using (HeadlessApp app = db.Start("wrong", "s3cret"))
                {
                    Assert.Single(app.LogonErrors);
                    Assert.Equal("Admin", SecuritySystem.CurrentUserName);
                }
            }
        }

        /// <summary>Another session left the user logged on; its last activity decides.</summary>
        [Theory]
        [InlineData(10, true)]
        [InlineData(40, false)]
        public void UserLoggedOnElsewhereWithinHalfAnHourIsRefused(int minutesAgo, bool refused)
        {
            using (var db = new LocalDatabase())
            {
                SetAdmin(db, "s3cret", DateTime.Now.AddMinutes(-minutesAgo));

                using (HeadlessApp app = db.Start(false, "s3cret"))
                {
                    Assert.Equal(!refused, app.IsLoggedOn);
                    if (refused)
                        Assert.Equal(CaptionHelper.GetLocalizedText("Messages\\General", "UserAlreadyLoggedOn"), Assert.Single(app.LogonErrors).Message);
                }
            }
        }

        /// <summary>Gives Admin a password; with an activity time, leaves Admin logged on as a session that did not log off would.</summary>
        private static void SetAdmin(LocalDatabase db, string password, DateTime? lastActivity)
        {
            using (HeadlessApp app = db.Start())
            {
                app.LoggedOff += (s, e) =>
                {
                    using (IObjectSpace os = app.ObjectSpaceProvider.CreateUpdatingObjectSpace(false))
                    {
                        PermissionPolicyUserEvvavo admin = os.GetObjects<PermissionPolicyUserEvvavo>().Single(x => x.UserName == "Admin");
                        admin.SetPassword(password);
                        if (lastActivity != null)
                        {
                            admin.IsLoggedIn = true;
                            admin.LastActivityTime = lastActivity.Value;
                        }
                        os.CommitChanges();
                    }
                };
            }
        }
    }
}
