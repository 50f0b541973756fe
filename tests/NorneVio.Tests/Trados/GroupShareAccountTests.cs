/*
 * GroupShare accounts: a contractor linked to a server user, server users imported as contractors,
 * a server user made for a contractor (TradosContractorController, NPTradosCreateUserController,
 * NPTradosRoleNestedListController) and for a staff user, whose GroupShare password is set too
 * (SecurityUserDetailController); run from the program's contractor list and user detail against the
 * GroupShare stand-in.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.NonPersistent.Trados;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using StandInServers;
using Xunit;

namespace NorneVio.Tests.Trados
{
    /// <summary>
    /// Runs the GroupShare account actions end to end inside TradosTestData.Run, which hands each
    /// test a headless app and exposes the server's users and roles through TradosTestData.Server.
    /// Each test puts server users or local records in place first, runs an action by id and item,
    /// then fills and accepts the popups as a user would. Results are read back through a new
    /// object space and from the server's own lists, so both sides of each call are checked.
    /// Messages are compared word for word with the last one the app showed.
    /// </summary>
    public class GroupShareAccountTests
    {
        private static string Unique(string name)
        {
            // Six hex characters from a new GUID keep names apart from users already on the
            // server; "anna" becomes "anna" followed by six characters.
            return name + Guid.NewGuid().ToString("N").Substring(0, 6);
        }

        /// <summary>
        /// Commits a new contractor in its own object space, opens the contractor list and selects
        /// it. The record is fetched again through the list's object space so that the selected
        /// object belongs to that view.
        /// </summary>
        private static Window ContractorList(HeadlessApp app, out Guid id, string name = "Anna Weber")
        {
            using (IObjectSpace os = app.CreateObjectSpace(typeof(Contractor)))
            {
                Contractor contractor = os.CreateObject<Contractor>();
                contractor.Name = name;
                os.CommitChanges();
                id = contractor.Id;
            }
            Window list = app.ShowList<Contractor>();
            app.Select(list, list.View.ObjectSpace.GetObjectByKey<Contractor>(id));
            return list;
        }

        /// <summary>Fills the new server user's popup: password, the root organization and the role picked through "Add role(s)".</summary>
        private static void FillNewUser(HeadlessApp app, string password, string role)
        {
            Window popup = app.Popup;
            var user = (NPTradosUser)popup.View.CurrentObject;
            user.Password = password;
            user.EmailAddress = "anna@example.com";
            // The new user is placed in the server's "Root Organization".
            user.Organization = user.OrganizationList.First(x => x.Name == "Root Organization");
            ListPropertyEditor roles = TradosTestData.Nested(popup.View, "Roles");
            // Roles are added through the nested Roles list's own "Add role(s)" popup, where
            // exactly one role with that name must exist.
            Window rolesPopup = app.Execute(roles.Frame, "NPTradosUserAddRole");
            app.Select(rolesPopup, ((ListView)rolesPopup.View).CollectionSource.List.Cast<NPTradosRole>().Single(x => x.Name == role));
            // This Accept closes only the roles popup; callers accept the new-user popup
            // themselves.
            app.Accept();
        }

        [Fact]
        public void LinkStoresTheChosenServerUserOnTheContractor()
        {
            TradosTestData.Run(app =>
            {
                // The user is added on the server directly, so the link popup has it to offer.
                GroupShareService.GsUser anna = TradosTestData.Server.AddUser(Unique("anna"), "pw", "Anna Weber", "anna@example.com");
                Guid id;
                Window popup = app.Execute(ContractorList(app, out id), "ContractorGroupShareIntegrationAction", "link");
                // Picks the server user by UniqueId, the same value that the asserts expect in
                // GroupShareId.
                TradosTestData.Pick<NPTradosUser>((ListView)popup.View, x => x.UserId == anna.UniqueId);
                app.Accept();

                using (IObjectSpace os = app.CreateObjectSpace(typeof(Contractor)))
                {
                    Contractor contractor = os.GetObjectByKey<Contractor>(id);
                    Assert.Equal(anna.UniqueId, contractor.GroupShareId);
                    Assert.Equal(anna.Name, contractor.GroupShareUserName);
                }
            });
        }

        [Fact]
        public void ImportMakesAContractorForEachServerUserNotYetLinked()
        {
            TradosTestData.Run(app =>
            {
                GroupShareService.GsUser petr = TradosTestData.Server.AddUser(Unique("petr"), "pw", "Petr Novak", "petr@example.com");
                Guid id;
                Window list = ContractorList(app, out id);

                app.Execute(list, "ContractorGroupShareIntegrationAction", "import");

                // The expected count is every user on the server at this point, so the message is
                // built from the live count instead of a fixed number.
                int users = TradosTestData.Server.Users.Count;
                Assert.Equal("Number of created users: " + users + ". You can now edit them and add necessary data (languages, prices, contact info, etc.).", app.Messages.Last());
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Contractor)))
                {
                    // The imported contractor is found through its GroupShareId, and its name and
                    // email come from the server user's full name and address.
                    Contractor contractor = os.GetObjects<Contractor>().Single(x => x.GroupShareId == petr.UniqueId);
                    Assert.Equal("Petr Novak", contractor.Name);
                    Assert.Equal(petr.Name, contractor.GroupShareUserName);
                    Assert.Equal("petr@example.com", contractor.Email);
                }

                // A second import has no unlinked users left, so it reports 0.
                app.Execute(list, "ContractorGroupShareIntegrationAction", "import");
                Assert.StartsWith("Number of created users: 0.", app.Messages.Last());
            });
        }

        [Fact]
        public void CreateMakesAServerUserWithTheChosenRoleForTheContractor()
        {
            TradosTestData.Run(app =>
            {
                // Unique keeps the trailing space, so the name reads "Anna Weber " followed by six
                // characters, and the server user is looked up by that exact name.
                string name = Unique("Anna Weber ");
                Guid id;
                Window list = ContractorList(app, out id, name);
                app.Execute(list, "ContractorGroupShareIntegrationAction", "create");
                FillNewUser(app, "Secret-1", "Translator");
                // The second Accept submits the new-user popup that FillNewUser left open.
                app.Accept();

                GroupShareService.GsUser created = TradosTestData.Server.Users.Single(x => x.Name == name);
                Assert.Equal("Secret-1", created.Password);
                // The created user must hold exactly one role id, the UniqueId of the server's
                // Translator role.
                Assert.Equal(new[] { (string)TradosTestData.Server.Roles.Single(x => (string)x["Name"] == "Translator")["UniqueId"] }, created.RoleIds);
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Contractor)))
                    Assert.Equal(created.UniqueId, os.GetObjectByKey<Contractor>(id).GroupShareId);
                Assert.Equal("User has been created", app.Messages.Last());
            });
        }

        [Fact]
        public void RefusedUserIsReportedAndTheDialogStaysOpen()
        {
            TradosTestData.Run(app =>
            {
                Guid id;
                // The contractor takes the server admin's user name, so the server refuses to
                // create a second user with it.
                app.Execute(ContractorList(app, out id, GroupShareService.AdminUserName), "ContractorGroupShareIntegrationAction", "create");
                FillNewUser(app, "Secret-1", "Translator");
                // The popup is kept so that the test can show it is still the one open after the
                // refused Accept.
                Window dialog = app.Popup;
                app.Accept();

                Assert.Same(dialog, app.Popup);
                // The app passes on the server's own refusal text after a line break.
                Assert.Equal("User has not been created. Server returned the following message:" + Environment.NewLine + "A user named admin already exists.", app.Messages.Last());
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Contractor)))
                    Assert.Null(os.GetObjectByKey<Contractor>(id).GroupShareId);
            });
        }

        [Fact]
        public void StaffUserGetsAServerAccountAndAPassword()
        {
            TradosTestData.Run(app =>
            {
                string name = Unique("clerk");
                Guid id;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(PermissionPolicyUserEvvavo)))
                {
                    var clerk = os.CreateObject<PermissionPolicyUserEvvavo>();
                    clerk.UserName = name;
                    clerk.Email = name + "@agency.example";
                    os.CommitChanges();
                    id = clerk.Oid;
                }
                // The detail view gets its own object space, separate from the one that created
                // the clerk.
                Window detail = app.ShowDetail(app.CreateObjectSpace(typeof(PermissionPolicyUserEvvavo)).GetObjectByKey<PermissionPolicyUserEvvavo>(id));

                app.Execute(detail, "SecurityUserCreateGroupShareAccount");
                FillNewUser(app, "First-1", "Project Manager");
                app.Accept();
                // The first password goes to the server user made for the clerk's user name.
                Assert.Equal("First-1", TradosTestData.Server.Users.Single(x => x.Name == name).Password);

                // The password dialog changes the GroupShare password after the account already
                // exists.
                Window password = app.Execute(detail, "SecurityUserSetGroupSharePassword");
                ((DialogPassword)password.View.CurrentObject).Value = "Second-2";
                app.Accept();
                // Saved, so that the new object space below reads the login and password stored on
                // the user.
                app.Execute(detail, "Save");

                using (IObjectSpace os = app.CreateObjectSpace(typeof(PermissionPolicyUserEvvavo)))
                {
                    PermissionPolicyUserEvvavo clerk = os.GetObjectByKey<PermissionPolicyUserEvvavo>(id);
                    Assert.Equal(name, clerk.GroupShareLogin);
                    Assert.Equal("Second-2", clerk.GroupSharePassword);
                }
            });
        }
    }
}
