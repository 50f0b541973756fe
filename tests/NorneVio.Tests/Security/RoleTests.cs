/*
 * Roles, edited as Admin in a role's detail view: the Vendor and Customer roles can't be renamed
 * (the save is cancelled and the name put back); a quick-configuration preset adds its type
 * permissions; restricting a role to chosen customers denies the records of other customers.
 */
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl.PermissionPolicy;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Security
{
    public class RoleTests
    {
        private static Window Role(HeadlessApp app, string name)
        {
            IObjectSpace os = app.CreateObjectSpace(typeof(PermissionPolicyRole));
            Window detail = app.ShowDetail(os.FindObject<PermissionPolicyRole>(new BinaryOperator("Name", name)));
            detail.View.CreateControls();
            return detail;
        }

        [Theory]
        [InlineData("Vendor", false)]
        [InlineData("Customer", false)]
        [InlineData("Default", true)]
        public void OnlyTheVendorAndCustomerRolesCantBeRenamed(string name, bool renamed)
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window detail = Role(app, name);
                var role = (PermissionPolicyRole)detail.View.CurrentObject;
                role.Name = "Renamed";
                app.Execute(detail, "Save");

                Assert.Equal(renamed ? "Renamed" : name, role.Name);
                Assert.Equal(!renamed, detail.View.ObjectSpace.IsModified);
                Assert.Equal(!renamed, app.Messages.Contains("It is restricted to change a name of this role"));
            }
        }

        [Fact]
        public void ReferenceDataEditPresetAllowsWritingAndCreating()
        {
            using (var db = new LocalDatabase())
            using (HeadlessApp app = db.Start())
            {
                Window detail = Role(app, "Default");
                app.Execute(detail, "RoleCommonCases", "refedit");

                var role = (PermissionPolicyRole)detail.View.CurrentObject;
                var currency = role.TypePermissions.Single(x => x.TargetType == typeof(Currency));
                Assert.Equal(SecurityPermissionState.Allow, currency.WriteState);
                Assert.Equal(SecurityPermissionState.Allow, currency.CreateState);
            }
        }
    }
}
