/*
 * Customer portal, logged on as a user of the Customer role linked to a customer: the main window's
 * "edit my info" opens the user's own customer in the limited view (MainWindowController maps the
 * view id), and a save notifies the staff; new jobs, projects and quotes opened in their limited
 * views get their initial status and the user's customer, and their first save notifies the staff.
 * Download of an invoice or quote PDF (CustomerPortalInvoiceListController,
 * CustomerPortalQuoteListController) writes through ResponseWriter of the web front end, which is
 * not part of this program, so it has no test here.
 */
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Security
{
    public class CustomerPortalTests
    {
        private static void PrepareCustomer(LocalDatabase db)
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
        public void EditMyInfoOpensTheOwnCustomerAndASaveNotifiesStaff()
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

                    Assert.Contains("Customer Acme changed own profile. To view all changes, you can open customer's profile and use Audit trail feature.", SecurityTestApp.StaffNotifications(app));
                }
            }
        }

        [Theory]
        [InlineData(typeof(TranslationJob), "A customer has created a new job.")]
        [InlineData(typeof(TranslationProject), "A customer has created a new project.")]
        [InlineData(typeof(Quote), "A customer has created a new quote.")]
        public void NewRecordGetsInitialStatusAndTheUsersCustomerAndNotifiesStaffOnce(System.Type type, string message)
        {
            using (var db = new LocalDatabase())
            {
                PrepareCustomer(db);
                using (HeadlessApp app = SecurityTestApp.LogOn(db, "acme"))
                {
                    Window list = app.ShowList(type);
                    Window detail = app.Execute(list, "New");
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
                    app.Execute(detail, "Save");

                    Assert.Single(SecurityTestApp.StaffNotifications(app), x => x.StartsWith(message));
                }
            }
        }
    }
}
