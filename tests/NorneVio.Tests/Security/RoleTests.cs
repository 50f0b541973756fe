/*
 * Roles, edited as Admin in a role's detail view: the Vendor and Customer roles can't be renamed
 * (the save is cancelled and the name put back); a quick-configuration preset adds its type
 * permissions; pre-filling adds the reference types; restricting a role to chosen customers hides
 * the other customers from a user of the role who logs on.
 */
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl.PermissionPolicy;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Security
{
    public class RoleTests
    {
        /// <summary>
        /// Finds the role by Name in a fresh object space and shows it in a detail view. Its
        /// controls are created the way showing the view creates them.
        /// </summary>
        private static Window Role(HeadlessApp app, string name)
        {
            IObjectSpace os = app.CreateObjectSpace(typeof(PermissionPolicyRole));
            Window detail = app.ShowDetail(os.FindObject<PermissionPolicyRole>(new BinaryOperator("Name", name)));
            detail.View.CreateControls();
            return detail;
        }

        /// <summary>
        /// Each case gives the role name and whether the rename should stay: Vendor and Customer
        /// keep their names, while Default takes the new one.
        /// </summary>
        [Theory]
        [InlineData("Vendor", false)]
        [InlineData("Customer", false)]
        [InlineData("Default", true)]
        public void OnlyTheVendorAndCustomerRolesCantBeRenamed(string name, bool renamed)
        {
            // db.Start() takes no password, so this logs on as the database's Admin without one.
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window detail = Role(app, name);
                var role = (PermissionPolicyRole)detail.View.CurrentObject;
                role.Name = "Renamed";
                app.Execute(detail, "Save");

                // For "Vendor", renamed is false. The name is expected back as "Vendor", the
                // object space is still modified because nothing was committed, and the
                // restriction message was shown. For "Default", all three checks flip.
                Assert.Equal(renamed ? "Renamed" : name, role.Name);
                Assert.Equal(!renamed, detail.View.ObjectSpace.IsModified);
                Assert.Equal(!renamed, app.Messages.Contains("It is restricted to change a name of this role"));
            }
        }

        [Fact]
        public void RestrictingARoleToChosenCustomersHidesTheOthersFromItsUsers()
        {
            using (var db = new LocalDatabase())
            {
                // Builds two customers and a role "Sales" with no permissions set here, plus user
                // sam in that role. Prepare also gives Admin a password, which is why the next
                // logon passes AdminPassword.
                SecurityTestApp.Prepare(db, os =>
                {
                    os.CreateObject<Customer>().Name = "Acme";
                    os.CreateObject<Customer>().Name = "Other";
                    PermissionPolicyRole sales = os.CreateObject<PermissionPolicyRole>();
                    sales.Name = "Sales";
                    PermissionPolicyUserEvvavo sam = os.CreateObject<PermissionPolicyUserEvvavo>();
                    sam.UserName = "sam";
                    sam.SetPassword(SecurityTestApp.Password);
                    sam.Roles.Add(sales);
                });
                using (HeadlessApp app = db.Start(SecurityTestApp.AdminPassword))
                {
                    Window detail = Role(app, "Sales");
                    // The action opens a popup list of customers. Only Acme is selected and
                    // accepted, and the role is then saved so the restriction reaches the
                    // database.
                    Window popup = app.Execute(detail, "RoleRestrictByCustomerAction");
                    app.Select(popup, ((ListView)popup.View).CollectionSource.List.Cast<Customer>().Single(x => x.Name == "Acme"));
                    app.Accept();
                    app.Execute(detail, "Save");
                }
                using (HeadlessApp app = SecurityTestApp.LogOn(db, "sam"))
                {
                    Window list = app.ShowList<Customer>();
                    // Equal compares the whole sequence, so the list must hold Acme and nothing
                    // else; Other is hidden.
                    Assert.Equal(new[] { "Acme" }, ((ListView)list.View).CollectionSource.List.Cast<Customer>().Select(x => x.Name));
                }
            }
        }

        [Fact]
        public void PreFillAddsTheReferenceTypesTheRoleLacks()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window detail = Role(app, "Customer");
                var role = (PermissionPolicyRole)detail.View.CurrentObject;
                // The Customer role starts without a Contractor permission, so the check after the
                // action shows the action added it.
                Assert.DoesNotContain(role.TypePermissions, x => x.TargetType == typeof(Contractor));
                app.Execute(detail, "PerimissionPolicyRoleFillNavigationListAction");

                // Single shows the action added exactly one Contractor permission. Its ReadState
                // is null, meaning no read state is set: the type is listed without being granted.
                Assert.Null(role.TypePermissions.Single(x => x.TargetType == typeof(Contractor)).ReadState);
                // AppSetting must appear exactly once after the fill, with no duplicate entry.
                Assert.Single(role.TypePermissions, x => x.TargetType == typeof(NorneVio.Module.BusinessObjects.Other.AppSetting));
                // TranslationAssignment is not one of the types the fill adds to this role.
                Assert.DoesNotContain(role.TypePermissions, x => x.TargetType == typeof(NorneVio.Module.BusinessObjects.Doc.TranslationAssignment));
            }
        }

        [Fact]
        public void ReferenceDataEditPresetAllowsWritingAndCreating()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window detail = Role(app, "Default");
                // The third argument picks the "refedit" item of the RoleCommonCases choice
                // action.
                app.Execute(detail, "RoleCommonCases", "refedit");

                var role = (PermissionPolicyRole)detail.View.CurrentObject;
                // Single requires the preset to leave exactly one Currency type permission.
                var currency = role.TypePermissions.Single(x => x.TargetType == typeof(Currency));
                Assert.Equal(SecurityPermissionState.Allow, currency.WriteState);
                Assert.Equal(SecurityPermissionState.Allow, currency.CreateState);
            }
        }
    }
}
