/*
 * Users, handled as Admin: "Send login details" opens an unsaved mail to the user's contractor (a
 * user without one gets the program's warning); "Manage user UI customizations" opens the list of
 * stored UI customizations; a user of the Vendor role can't be saved with a second role. Registering
 * as a new vendor (RegisterUserParameters on the logon window) is switched off by
 * ManageUsersOnLogonController in the Windows client, so its processing is run directly: it makes a
 * Vendor user with a candidate freelancer and notifies the staff. A password Admin resets on a user
 * must be changed at the user's next logon; the user then changes it again with Change My Password
 * on their own record, opened from My Details.
 */
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using DevExpress.Persistent.BaseImpl.PermissionPolicy;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.NonPersistent.Auth;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Security
{
    public class UserTests
    {
        /// <summary>
        /// Creates and commits a user in its own object space, so the user exists in the database
        /// before a view opens it. When withContractor is true, the user gets a contractor named
        /// Vera whose email becomes the mail recipient.
        /// </summary>
        private static PermissionPolicyUserEvvavo NewUser(HeadlessApp app, string userName, bool withContractor)
        {
            using (IObjectSpace os = app.CreateObjectSpace(typeof(PermissionPolicyUserEvvavo)))
            {
                PermissionPolicyUserEvvavo user = os.CreateObject<PermissionPolicyUserEvvavo>();
                user.UserName = userName;
                if (withContractor)
                {
                    Contractor vera = os.CreateObject<Contractor>();
                    vera.Name = "Vera";
                    vera.Email = "vera@example.org";
                    user.Contractor = vera;
                }
                os.CommitChanges();
                return user;
            }
        }

        [Fact]
        public void SendLoginDetailsOpensAMailToTheUsersContractor()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window detail = app.ShowDetail(NewUser(app, "vera", true));
                Window mail = app.Execute(detail, "SecurityUserSendDetailsAction");

                // The mail window's current object is the message the action prepared. The message
                // is addressed from the user's contractor, not from the user record.
                var message = (MailSenderMessage)mail.View.CurrentObject;
                Assert.Equal("Vera", message.Contractor.Name);
                Assert.Equal("vera@example.org", message.MailMessageRecipientCollection.Single().Email);
                Assert.False(string.IsNullOrEmpty(message.Subject));
                // The message is still a new object: the action opens the mail without saving it.
                Assert.True(mail.View.ObjectSpace.IsNewObject(message));
            }
        }

        [Fact]
        public void SendLoginDetailsWithoutAContractorWarns()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window detail = app.ShowDetail(NewUser(app, "nobody", false));
                // Without a contractor, the action returns the same detail window, so no mail
                // window opens.
                Assert.Same(detail, app.Execute(detail, "SecurityUserSendDetailsAction"));

                // StartsWith is used because the warning text goes on after this first sentence.
                Assert.Contains(app.Messages, x => x.StartsWith("You did not select a contractor for this user."));
            }
        }

        [Fact]
        public void ManageUserUiCustomizationsOpensTheirList()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                // The action runs from the user list, not from a user's detail view. It opens a
                // list of the stored ModelDifference records, the UI customizations.
                Window list = app.Execute(app.ShowList<PermissionPolicyUserEvvavo>(), "SecurityManageUserSettingsAction");

                Assert.IsType<ListView>(list.View);
                Assert.Equal(typeof(DevExpress.Persistent.BaseImpl.ModelDifference), list.View.ObjectTypeInfo.Type);
            }
        }

        [Fact]
        public void AVendorUserCantBeSavedWithASecondRole()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window detail = app.ShowDetail(NewUser(app, "vera", true));
                var user = (PermissionPolicyUserEvvavo)detail.View.CurrentObject;
                // Vendor is added together with Default, which breaks the rule that a Vendor or
                // Customer role must be the user's only role.
                user.Roles.Add(detail.View.ObjectSpace.FindObject<PermissionPolicyRole>(new BinaryOperator("Name", "Vendor")));
                user.Roles.Add(detail.View.ObjectSpace.FindObject<PermissionPolicyRole>(new BinaryOperator("Name", "Default")));
                app.Execute(detail, "Save");

                // The save is refused, so the object space stays modified with the two roles
                // uncommitted.
                Assert.True(detail.View.ObjectSpace.IsModified);
                Assert.Contains(app.Messages, x => x.StartsWith("If you assign 'Vendor' or 'Customer' role to a user, this role must be the only role"));
            }
        }

        [Fact]
        public void AResetPasswordIsChangedAtTheNextLogonAndByTheUser()
        {
            using (var db = new LocalDatabase())
            {
                // vera gets the Default role, the email and Password. Prepare also sets
                // AdminPassword on Admin, so the next step logs on with it.
                SecurityTestApp.Prepare(db, os => SecurityTestApp.User(os, "vera", "Default").Email = "vera@example.org");
                using (HeadlessApp app = db.Start(SecurityTestApp.AdminPassword))
                using (IObjectSpace os = app.CreateObjectSpace(typeof(PermissionPolicyUserEvvavo)))
                {
                    // ResetPassword opens a popup of ResetPasswordParameters; accepting it sets
                    // vera's password to "temp".
                    Window reset = app.Execute(app.ShowDetail(os.FindObject<PermissionPolicyUserEvvavo>(new BinaryOperator("UserName", "vera"))), "ResetPassword");
                    ((ResetPasswordParameters)reset.View.CurrentObject).Password = "temp";
                    app.Accept(reset);
                }
                // db.Create is used here instead of SecurityTestApp.LogOn, because LogOn always
                // supplies Password and the password now is "temp".
                using (HeadlessApp app = db.Create())
                {
                    app.LogonUserName = "vera";
                    app.LogonPasswords.Add("temp");
                    // The popup handler is registered before Start, because the change-password
                    // popup appears during the logon itself. The handler sets the new password to
                    // "mine" and accepts it.
                    app.AnswerPopup(window =>
                    {
                        var parameters = (ChangePasswordOnLogonParameters)window.View.CurrentObject;
                        parameters.NewPassword = parameters.ConfirmPassword = "mine";
                        app.Accept(window);
                    });
                    app.Setup();
                    app.Start();
                    // A completed logon shows that "temp" was accepted and the forced change went
                    // through.
                    Assert.True(app.IsLoggedOn);
                }
                using (HeadlessApp app = db.Create())
                {
                    app.LogonUserName = "vera";
                    app.LogonPasswords.Add("mine");
                    app.Setup();
                    app.Start();
                    // The first Execute opens the MyDetails navigation item, vera's own record;
                    // the second runs ChangePasswordByUser on it.
                    Window change = app.Execute(app.Execute(app.MainWindow, "ShowNavigationItem", "MyDetails"), "ChangePasswordByUser");
                    var parameters = (ChangePasswordParameters)change.View.CurrentObject;
                    parameters.OldPassword = "mine";
                    // The password is set back to SecurityTestApp.Password, so the LogOn helper
                    // below can log vera on.
                    parameters.NewPassword = parameters.ConfirmPassword = SecurityTestApp.Password;
                    app.Accept(change);
                }
                // LogOn throws if the logon fails, so reaching the assertion already proves the
                // password was changed. The flag must now be false, otherwise a change would be
                // forced again.
                using (HeadlessApp app = SecurityTestApp.LogOn(db, "vera"))
                    Assert.False(((PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser).ChangePasswordOnFirstLogon);
            }
        }

        [Fact]
        public void RegisteringAsAVendorMakesAVendorUserWithAFreelancerAndNotifiesStaff()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                using (IObjectSpace os = app.CreateObjectSpace(typeof(PermissionPolicyUserEvvavo)))
                {
                    // Admin gets the in-app notification settings that SecurityTestApp.Prepare
                    // gives, but keeps no password. This makes Admin's notifications the staff
                    // notifications read below.
                    PermissionPolicyUserEvvavo admin = os.FindObject<PermissionPolicyUserEvvavo>(new BinaryOperator("UserName", "Admin"));
                    admin.SendNotifications = true;
                    admin.NotificationMethod = NotificationMethod.InApp;
                    os.CommitChanges();
                }
                var parameters = new RegisterUserParameters { UserName = "newvendor", FirstName = "Nina", LastName = "Berg", Email = "nina@example.org" };
                // The registration runs directly on a fresh object space, without going through
                // the logon window.
                parameters.Process(app.CreateObjectSpace(typeof(PermissionPolicyUserEvvavo)));

                using (IObjectSpace os = app.CreateObjectSpace(typeof(PermissionPolicyUserEvvavo)))
                {
                    PermissionPolicyUserEvvavo user = os.FindObject<PermissionPolicyUserEvvavo>(new BinaryOperator("UserName", "newvendor"));
                    // Registration makes the user a Vendor and links a contractor built from the
                    // entered names. That contractor starts as a Candidate.
                    Assert.True(user.IsUserInRole("Vendor"));
                    Assert.Equal("Berg", user.Contractor.LastName);
                    Assert.Equal(EmploymentStatus.Candidate, user.Contractor.EmploymentStatus);
                }
                Assert.Contains(SecurityTestApp.StaffNotifications(app), x => x.StartsWith("New vendor registered: Nina Berg. Login: newvendor."));
                // A second registration with the same user name throws ArgumentException, so a
                // name already taken is rejected.
                Assert.Throws<System.ArgumentException>(() => parameters.Process(app.CreateObjectSpace(typeof(PermissionPolicyUserEvvavo))));
            }
        }
    }
}
