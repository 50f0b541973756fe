/*
 * Notifications: a message posted on a job (as DocumentMessageController posts it for staff) notifies the
 * customer's users through HelpersNotifications, in the program (MyNotification) and by mail from the
 * notification account to the server of the NotificationSmtpServer setting, each as the user's method says.
 * A due notification shows in the notifications window; opening it (MyWinNotificationsMessageListViewController)
 * shows the record behind it.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Notifications;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using MimeKit;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Tests.Harness;
using Xunit;

namespace NorneVio.Tests.Mail
{
    /// <summary>
    /// Checks who gets notified, and how, when the program posts notifications through
    /// HelpersNotifications. Mail is read back from the shared SMTP server fixture of the Mail
    /// server collection. The first two tests create users in one unit of work, commit, call the
    /// helper and then read MyNotification records from the same object space and the messages
    /// received for each address. The third starts an application on a local database, waits for
    /// the notifications window and opens the due notification from it. Since the server is shared,
    /// mail is always looked up per address, never counted in total.
    /// </summary>
    [Collection("Mail server")]
    public class NotificationTests
    {
        /// <summary>
        /// xUnit hands every class of the collection this same instance, so its folder also holds
        /// mail that earlier tests received.
        /// </summary>
        private readonly SmtpServer server;

        public NotificationTests(SmtpServer server)
        {
            this.server = server;
        }

        /// <summary>
        /// User name and email are the same address, so mail for the user can be found on the
        /// server by that address. The customer stays null for the staff users of the theory.
        /// </summary>
        private static PermissionPolicyUserEvvavo User(IObjectSpace os, string email, NotificationMethod method, Customer customer = null)
        {
            PermissionPolicyUserEvvavo user = os.CreateObject<PermissionPolicyUserEvvavo>();
            user.UserName = email;
            user.Email = email;
            user.Customer = customer;
            user.NotificationMethod = method;
            return user;
        }

        [Fact]
        public void JobMessageNotifiesTheCustomersUsersInAppAndByMailAsTheirSettingSays()
        {
            using (UnitOfWork uow = new UnitOfWork())
            {
                IObjectSpace os = new XPObjectSpace(uow);
                Customer acme = os.CreateObject<Customer>();
                acme.Name = "Acme";
                Customer other = os.CreateObject<Customer>();
                other.Name = "Other";
                // Acme's three users cover the three methods. A fourth user, with Both, belongs to
                // another customer and must get nothing, so only the job's customer is looked at.
                PermissionPolicyUserEvvavo inApp = User(os, "inapp@acme.example", NotificationMethod.InApp, acme);
                PermissionPolicyUserEvvavo byMail = User(os, "mail@acme.example", NotificationMethod.Email, acme);
                PermissionPolicyUserEvvavo both = User(os, "both@acme.example", NotificationMethod.Both, acme);
                User(os, "both@other.example", NotificationMethod.Both, other);
                TranslationJob job = os.CreateObject<TranslationJob>();
                job.Customer = acme;
                os.CommitChanges();

                // The message is added to the job but not committed. The later check that the
                // object space is unmodified means the helper leaves nothing pending, this message
                // included.
                DocumentMessage posted = os.CreateObject<DocumentMessage>();
                posted.Date = DateTime.Now;
                posted.Message = "The files are ready";
                job.DocumentMessageCollection.Add(posted);
                // The notification stores this text whole. The mail body need only contain the
                // posted message.
                string text = "You've got a new message for a job. Message contents:" + Environment.NewLine + posted.Message;
                HelpersNotifications.SendNotificationToCustomer(os, job.Customer, job, text);

                Assert.False(os.IsModified);
                var notifications = os.GetObjects<MyNotification>().ToList();
                // Only the InApp and Both users of the job's customer get a record; the Email user
                // gets none. Both sides are sorted by user name so the comparison does not depend
                // on the order the records come back in.
                Assert.Equal(new[] { inApp, both }.OrderBy(u => u.UserName), notifications.Select(n => n.User).OrderBy(u => u.UserName));
                Assert.All(notifications, n =>
                {
                    Assert.Same(job, n.TranslationJob);
                    Assert.Equal(NotificationLinkedObjectType.TranslationJob, n.LinkedObjectType);
                    Assert.Equal(text, n.NotificationMessage);
                    Assert.NotNull(n.AlarmTime);
                });
                // The InApp user gets no mail, the Both user exactly one, and the other customer's
                // user none.
                Assert.Empty(server.ReceivedFor("inapp@acme.example"));
                Assert.Empty(server.ReceivedFor("both@other.example"));
                Assert.Single(server.ReceivedFor("both@acme.example"));
                // The Email user's mail is sent from the notification account, not the account the
                // tests send from. Its body names the job by its Str.
                MimeMessage mail = server.ReceivedFor("mail@acme.example").Single();
                Assert.Equal("New notification", mail.Subject);
                Assert.Equal(SmtpServer.NotificationLogin, mail.From.Mailboxes.Single().Address);
                Assert.Contains("Entity: " + job.Str, mail.TextBody);
                Assert.Contains("The files are ready", mail.TextBody);
            }
        }

        /// <summary>
        /// SendNotification (what vendors' and customers' actions call) reaches users who receive notifications: in the
        /// program and by mail as each user's method says, by mail too when the caller forces it. Here about a vendor's invoice.
        /// </summary>
        [Theory]
        [InlineData(NotificationMethod.InApp, false, true, false)]
        [InlineData(NotificationMethod.Email, false, false, true)]
        [InlineData(NotificationMethod.Both, false, true, true)]
        [InlineData(NotificationMethod.InApp, true, true, true)]
        public void StaffAreNotifiedByTheirMethod(NotificationMethod method, bool forceMail, bool inApp, bool byMail)
        {
            // The address holds the method and the flag, so each case of the theory reads only its
            // own mail on the shared server.
            string address = "staff-" + method + "-" + forceMail + "@agency.example";
            using (UnitOfWork uow = new UnitOfWork())
            {
                IObjectSpace os = new XPObjectSpace(uow);
                // The staff user has no customer and has SendNotifications set. It is the only
                // user the cases expect to reach.
                PermissionPolicyUserEvvavo staff = User(os, address, method);
                staff.SendNotifications = true;
                // The quiet user has SendNotifications off. The listening user has it on but lists
                // the quiet user in LimitNotificationUsers. Neither may be reached, in the program
                // or by mail.
                PermissionPolicyUserEvvavo quiet = User(os, "quiet-" + address, NotificationMethod.Both);
                PermissionPolicyUserEvvavo listening = User(os, "listening-" + address, NotificationMethod.Both);
                listening.SendNotifications = true;
                listening.LimitNotificationUsers.Add(quiet);
                InvoiceIn invoice = os.CreateObject<InvoiceIn>();
                os.CommitChanges();

                // With forceMail true an InApp user gets mail as well, which is the fourth case.
                // With false, the user's method alone decides.
                HelpersNotifications.SendNotification(os, invoice, "Vendor saved an invoice", forceMail);

                // SingleOrDefault throws if there is more than one record, so this also proves
                // that neither the quiet nor the listening user got one in the program.
                MyNotification notification = os.GetObjects<MyNotification>().SingleOrDefault();
                Assert.Equal(inApp, notification != null);
                if (inApp)
                {
                    Assert.Same(staff, notification.User);
                    Assert.Same(invoice, notification.InvoiceIn);
                    Assert.Equal(NotificationLinkedObjectType.InvoiceIn, notification.LinkedObjectType);
                }
                // For the staff address, exactly one message when mail is expected and none
                // otherwise.
                Assert.Equal(byMail ? 1 : 0, server.ReceivedFor(address).Count);
                Assert.Empty(server.ReceivedFor("quiet-" + address));
                Assert.Empty(server.ReceivedFor("listening-" + address));
            }
        }

        /// <summary>A due notification shows in the notifications window after logon; opening it shows the record behind it.</summary>
        [Fact]
        public void OpeningANotificationShowsTheRecordBehindIt()
        {
            // Runs a started application rather than a bare unit of work, so the notifications
            // window can open and be read.
            using (var db = new LocalDatabase())
            using (var app = db.Start())
            {
                Guid quoteId;
                using (IObjectSpace os = app.CreateObjectSpace(typeof(MyNotification)))
                {
                    Quote quote = os.CreateObject<Quote>();
                    // The admin is found by the user name "Admin"; Single fails if the database
                    // has none or several.
                    PermissionPolicyUserEvvavo admin = os.GetObjects<PermissionPolicyUserEvvavo>().Single(x => x.UserName == "Admin");
                    HelpersNotifications.SendNotificationToUser(os, admin, quote, "Customer declined the quote");
                    // The Id is kept because the quote's object space is disposed at the end of
                    // this block, and the quote reopened later belongs to another object space.
                    quoteId = quote.Id;
                }
                Window notifications = null;
                // Polls for up to ten seconds, pumping Windows Forms messages each turn so pending
                // UI work can run. The last open window whose view shows Notification objects is
                // taken.
                DateTime until = DateTime.Now.AddSeconds(10);
                while (notifications == null && DateTime.Now < until)
                {
                    System.Windows.Forms.Application.DoEvents();
                    notifications = app.ShowViewStrategy.Windows.LastOrDefault(x => x.View?.ObjectTypeInfo?.Type == typeof(Notification));
                }
                Assert.NotNull(notifications);
                // The list must hold exactly one due notification: the one just sent, with the
                // helper's text as its subject.
                var due = (Notification)((ListView)notifications.View).CollectionSource.List.Cast<object>().Single();
                Assert.Equal("Customer declined the quote", due.Subject);

                app.Select(notifications, due);
                // ListViewShowObject opens the selected notification's linked record. The quote is
                // compared by Id, not by instance.
                Window opened = app.Execute(notifications, "ListViewShowObject");

                Assert.Equal(quoteId, ((Quote)opened.View.CurrentObject).Id);
            }
        }
    }
}
