/*
 * The membership check of the licensing state: a user who was once told of a Plus package is asked
 * about again every five days; ProZ.com (the stand-in) never reports one, so the program stays in
 * demo mode, and after fourteen days without an answer the user is warned and the flag is dropped.
 * The program runs the check when it starts, before it offers the ProZ.com actions of the main window.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.Helpers;
using NorneVio.Module.Win.Licensing;
using NorneVio.Tests.Harness;
using StandInServers;
using Xunit;

namespace NorneVio.Tests.Proz
{
    public class ProzMembershipTests
    {
        /// <summary>
        /// Creates a user through NewUser, so it is linked to the session's signed-in account, then
        /// gives it the Plus flag and a last-check date, both encrypted with HelpersCrypt as the
        /// User stores them. The user is committed in an object space of its own, so object spaces
        /// opened later read it from the database.
        /// </summary>
        private static void StoredPlusUser(ProzTestApp app, int daysSinceCheck)
        {
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                User user = app.NewUser(os);
                user.ProzPlusSubscriber = HelpersCrypt.EncryptBool(true);
                // The check date lies daysSinceCheck days back from now; for example, 15 stores a
                // date fifteen days before the test runs.
                user.ProzLastCheck = HelpersCrypt.EncryptDate(DateTime.Now.AddDays(-daysSinceCheck));
                os.CommitChanges();
            }
        }

        [Fact]
        public void TheMembershipAnswerHasNoPlusPackageSoTheProgramStaysInDemoMode()
        {
            using (var app = new ProzTestApp())
            {
                // The account answers as a member, but the assertions below show that the answer
                // carries no Plus package.
                app.Me.MembershipStatus = "member";
                StoredPlusUser(app, 6);
                // The CaptionTemplate keeps the caption that the licensing update sets, so it can
                // be compared afterwards.
                CaptionTemplate main = app.OpenMainWindow();

                LicenseInfo info = LicenseHelper.UpdateLicensingState(app);

                Assert.False(info.IsLicensed);
                Assert.Null(info.Edition);
                // The returned info is the same object that LicenseHelper keeps in its static
                // LicenseInfo.
                Assert.Same(info, LicenseHelper.LicenseInfo);
                Assert.Equal(LicenseHelper.GenerateWindowCaption(app), main.Caption);
                using (IObjectSpace os = app.CreateObjectSpace())
                {
                    User user = os.GetObjects<User>().Single();
                    Assert.False(HelpersCrypt.DecryptBool(user.ProzPlusSubscriber));
                    // A last check within the past five minutes means the check ran during this
                    // test and stored its time.
                    Assert.True(HelpersCrypt.DecryptDate(user.ProzLastCheck) > DateTime.Now.AddMinutes(-5));
                    // The stored user got only a first name, so the last name was written by the
                    // check from the account.
                    Assert.Equal("Horvat", user.LastName);
                }
            }
        }

        [Fact]
        public void AtStartTheMembershipIsAskedAgainAndTheProzComActionsAreOffered()
        {
            // ConnectedDatabase resets the service and signs the database's first user in. The
            // lambda adds the Plus flag and a six-day-old check before the commit, and Start then
            // runs the program's startup.
            using (LocalDatabase db = ProzTestApp.ConnectedDatabase(StandIns.Host.Get<ProzService>(), user =>
            {
                user.ProzPlusSubscriber = HelpersCrypt.EncryptBool(true);
                user.ProzLastCheck = HelpersCrypt.EncryptDate(DateTime.Now.AddDays(-6));
            }))
            using (HeadlessApp app = db.Start())
            using (IObjectSpace os = app.CreateObjectSpace())
            {
                User user = os.GetObjects<User>().First();
                Assert.False(HelpersCrypt.DecryptBool(user.ProzPlusSubscriber));
                Assert.True(HelpersCrypt.DecryptDate(user.ProzLastCheck) > DateTime.Now.AddMinutes(-5));
                Assert.Equal("Horvat", user.LastName);
                // Without a Plus package the program stays unlicensed, and its caption ends with
                // "(demo)".
                Assert.EndsWith("(demo)", app.Caption);
                // The ProZ.com action stays active even in demo mode.
                Assert.True(app.Action(app.MainWindow, "QuickCreateWiwo").Active.ResultValue);
            }
        }

        /// <summary>
        /// Six days keeps the flag and shows no warning. Fifteen days drops the flag and shows an
        /// error.
        /// </summary>
        [Theory]
        [InlineData(6, true, false)]
        [InlineData(15, false, true)]
        public void WithoutAnAnswerTheFlagHoldsForFourteenDaysThenTheUserIsWarned(int daysSinceCheck, bool flagKept, bool warned)
        {
            using (var app = new ProzTestApp())
            {
                StoredPlusUser(app, daysSinceCheck);
                // Revoking the tokens leaves the check without an answer.
                app.Proz.RevokeTokens();
                app.OpenMainWindow();

                LicenseInfo info = LicenseHelper.UpdateLicensingState(app);

                Assert.False(info.IsLicensed);
                // Messages are collected rather than shown, and a warning counts here only if it
                // has the Error type.
                Assert.Equal(warned, app.ShowViewStrategy.ShownMessages.Any(x => x.Type == InformationType.Error));
                using (IObjectSpace os = app.CreateObjectSpace())
                    Assert.Equal(flagKept, HelpersCrypt.DecryptBool(os.GetObjects<User>().Single().ProzPlusSubscriber));
            }
        }
    }
}
