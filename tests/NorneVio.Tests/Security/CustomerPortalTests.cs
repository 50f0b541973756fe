/*
 * Customer portal, logged on as a user of the Customer role linked to a customer: the main window's
 * "edit my info" opens the user's own customer in the limited view (MainWindowController maps the
 * view id) and saves it; new jobs, projects and quotes opened in their limited views get their
 * initial status and the user's customer. Each save notifies the staff (Admin). Views are given
 * their controls as showing them does. Download of an invoice or quote PDF
 * (CustomerPortalInvoiceListController, CustomerPortalQuoteListController) writes through
 * ResponseWriter of the web front end, which is not part of this program, so it has no test here.
 */
using DevExpress.ExpressApp;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Security
{
    public class CustomerPortalTests
    {
        internal static void PrepareCustomer(LocalDatabase db)
        {
            SecurityTestApp.Prepare(db, os =>
            {
                Customer acme = os.CreateObject<Customer>();
                acme.Name = "Acme";
                Customer other = os.CreateObject<Customer>();
                other.Name = "Other";
                SecurityTestApp.User(os, "acme", "Customer").Customer = acme;
            });
        }

        [Fact]
        public void EditMyInfoOpensAndSavesTheOwnCustomer()
        {
            using (var db = new LocalDatabase())
            {
                PrepareCustomer(db);
                using (HeadlessApp app = SecurityTestApp.LogOn(db, "acme"))
                {
                    Window profile = app.Execute(app.MainWindow, "CustomerPortalEditMyInfoAction");
                    profile.View.CreateControls();

                    Assert.Equal("Customer_DetailView_Limited", profile.View.Id);
                    Customer acme = (Customer)profile.View.CurrentObject;
                    Assert.Equal("Acme", acme.Name);
                    acme.City = "Oslo";
                    app.Execute(profile, "Save");
                    Assert.False(app.Action(profile, "SaveAndClose").Active.ResultValue);
                    Assert.Contains(SecurityTestApp.StaffNotifications(app), x => x.StartsWith("Customer Acme changed own profile."));
                }
                using (HeadlessApp app = db.Start(SecurityTestApp.AdminPassword))
                using (IObjectSpace os = app.CreateObjectSpace(typeof(Customer)))
                    Assert.Equal("Oslo", os.FindObject<Customer>(DevExpress.Data.Filtering.CriteriaOperator.Parse("Name = 'Acme'")).City);
            }
        }

        [Theory]
        [InlineData(typeof(TranslationJob))]
        [InlineData(typeof(TranslationProject))]
        [InlineData(typeof(Quote))]
        public void NewRecordGetsInitialStatusAndTheUsersCustomer(System.Type type)
        {
            SecurityTestApp.Run(PrepareCustomer, "acme", app =>
            {
                Window detail = app.Execute(app.ShowList(type), "New");
                detail.View.CreateControls();

                Assert.EndsWith("_DetailView_Limited", detail.View.Id);
                object record = detail.View.CurrentObject;
                if (record is TranslationJob job)
                {
                    Assert.Equal(ProjectStatus.Received, job.Status);
                    Assert.Equal("Acme", job.Customer?.Name);
                }
                else if (record is TranslationProject project)
                {
                    Assert.Equal(ProjectBigStatus.Received, project.Status);
                    Assert.Equal("Acme", project.Customer?.Name);
                }
                else
                {
                    Assert.Equal(QuoteStatus.Prepare, ((Quote)record).Status);
                    Assert.Equal("Acme", ((Quote)record).Customer?.Name);
                }
                app.Execute(detail, "Save");
                Assert.False(detail.View.ObjectSpace.IsNewObject(record));
                Assert.Contains(SecurityTestApp.StaffNotifications(app), x => x.StartsWith("A customer has created a new " + type.Name.Replace("Translation", string.Empty).ToLowerInvariant() + "."));
            });
        }
    }
}
