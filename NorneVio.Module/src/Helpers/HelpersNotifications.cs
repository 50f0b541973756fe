/*
 * Tells users about an object by creating an in-app notification record, sending a plain-text
 * e-mail from a fixed system account, or both, according to each user's NotificationMethod.
 * SendNotification reaches every user with notifications turned on, filtered by each user's own
 * list of users they want to hear about. SendNotificationToUser reaches one user, and
 * SendNotificationToCustomer reaches the users linked to a customer. The public methods share the
 * two private senders and each commits the object space once at the end, if records were added.
 * E-mail failures surface only as a false return, which these callers do not read.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.ExpressApp;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;
using System.Linq;
using System.Net.Mail;
using System;
using SmtpClient = MailKit.Net.Smtp.SmtpClient;

namespace NorneVio.Module.Helpers {

    public static class HelpersNotifications {

        /// <summary>
        /// forceSendEmail sends an e-mail to every selected user, even when their method is InApp
        /// only.
        /// </summary>
        public static void SendNotification (IObjectSpace os, object linkedObject, string message, bool forceSendEmail = false) {
            var users = os.GetObjects<PermissionPolicyUserEvvavo>().Where(x => x.SendNotifications).ToList();
            if (users.Any()) {
                foreach (var user in users) {
                    // A non-empty LimitNotificationUsers list means the user hears only about
                    // actions by the listed users, matched by user name against the current user.
                    // An empty list lets every action through.
                    if (user.LimitNotificationUsers.Any()) {
                        if (user.LimitNotificationUsers.FirstOrDefault(x => x.UserName == DevExpress.ExpressApp.SecuritySystem.CurrentUserName) == null) continue;
                    }
                    if (user.NotificationMethod == NotificationMethod.Both || user.NotificationMethod == NotificationMethod.InApp) {
                        SendNotificationInApp(os, user, message, linkedObject);
                    }
                    if (user.NotificationMethod == NotificationMethod.Email || user.NotificationMethod == NotificationMethod.Both || forceSendEmail) {
                        SendNotificationEmail(message, user, linkedObject);
                    }
                }
                // One commit covers all the records created in the loop. With no qualifying users,
                // nothing is committed.
                if (os.IsModified) os.CommitChanges();
            }
        }

        /// <summary>
        /// Unlike SendNotification, this ignores the SendNotifications flag and the sender filter.
        /// Any method value other than the three checked sends nothing.
        /// </summary>
        public static void SendNotificationToUser(IObjectSpace os, PermissionPolicyUserEvvavo user, object linkedObject, string message)
        {
            if (user.NotificationMethod == NotificationMethod.Both || user.NotificationMethod == NotificationMethod.InApp)
            {
                SendNotificationInApp(os, user, message, linkedObject);
            }
            if (user.NotificationMethod == NotificationMethod.Email || user.NotificationMethod == NotificationMethod.Both)
            {
                SendNotificationEmail(message, user, linkedObject);
            }
            if (os.IsModified) os.CommitChanges();
        }

        public static void SendNotificationToCustomer(IObjectSpace os, Customer customer, object linkedObject, string message)
        {
            // A null customer is ignored. Users are matched by customer Id, and neither the
            // SendNotifications flag nor the sender filter is applied.
            if (customer == null) return;
            foreach (var user in os.GetObjects<PermissionPolicyUserEvvavo>().Where(x => x.Customer != null && x.Customer.Id == customer.Id).ToList())
            {
                if (user.NotificationMethod == NotificationMethod.Both || user.NotificationMethod == NotificationMethod.InApp)
                {
                    SendNotificationInApp(os, user, message, linkedObject);
                }
                if (user.NotificationMethod == NotificationMethod.Email || user.NotificationMethod == NotificationMethod.Both)
                {
                    SendNotificationEmail(message, user, linkedObject);
                }
            }
            if (os.IsModified) os.CommitChanges();
        }

        /// <summary>
        /// Creates a MyNotification for the user and stores linkedObject in the reference property
        /// matching its type. Null or any unlisted type leaves the notification unlinked. The
        /// record is persisted by the caller's commit.
        /// </summary>
        private static void SendNotificationInApp(IObjectSpace os, PermissionPolicyUserEvvavo user, string message, object linkedObject) {
            var newNotification = os.CreateObject<MyNotification>();
            if (linkedObject is Contractor) {
                newNotification.Contractor = (Contractor)linkedObject;
                newNotification.LinkedObjectType = NotificationLinkedObjectType.Contractor;
            }
            else if (linkedObject is TranslationAssignment) {
                newNotification.TranslationAssignment = (TranslationAssignment)linkedObject;
                newNotification.LinkedObjectType = NotificationLinkedObjectType.TranslationAssignment;
            } else if (linkedObject is InvoiceIn) {
                newNotification.InvoiceIn = (InvoiceIn)linkedObject;
                newNotification.LinkedObjectType = NotificationLinkedObjectType.InvoiceIn;
            } else if (linkedObject is Customer) {
                newNotification.Customer = (Customer)linkedObject;
                newNotification.LinkedObjectType = NotificationLinkedObjectType.Customer;
            } else if (linkedObject is Invoice) {
                newNotification.Invoice = (Invoice)linkedObject;
                newNotification.LinkedObjectType = NotificationLinkedObjectType.Invoice;
            } else if (linkedObject is TranslationJob) {
                newNotification.TranslationJob = (TranslationJob)linkedObject;
                newNotification.LinkedObjectType = NotificationLinkedObjectType.TranslationJob;
            } else if (linkedObject is TranslationProject) {
                newNotification.TranslationProject = (TranslationProject)linkedObject;
                newNotification.LinkedObjectType = NotificationLinkedObjectType.TranslationProject;
            } else if (linkedObject is Quote) {
                newNotification.Quote = (Quote)linkedObject;
                newNotification.LinkedObjectType = NotificationLinkedObjectType.Quote;
            }
            newNotification.User = user;
            newNotification.NotificationMessage = message;
            // AlarmTime is recorded in local time.
            newNotification.AlarmTime = DateTime.Now;
            newNotification.Save();
        }

        /// <summary>
        /// Builds a plain-text body from a header, the sender's origin, an entity description and
        /// the message, then sends it from a fixed notification account. Returns false when the
        /// recipient has no e-mail address or any SMTP step throws.
        /// </summary>
        private static bool SendNotificationEmail(string message, PermissionPolicyUserEvvavo recipient, object linkedObject) {
            var messageBody = "Automated notification from EvvaVo." + Environment.NewLine + Environment.NewLine;
            if (recipient == null || Helpers.IsNullOrWhiteSpace(recipient.Email)) {
                return false;
            }
            var recipientEmail = recipient.Email;
            // The origin line is added only when the current user is linked to a contractor, or
            // failing that, to a customer.
            var sender = (PermissionPolicyUserEvvavo)DevExpress.ExpressApp.SecuritySystem.CurrentUser;
            if (sender != null) {
                if (sender.Contractor != null) {
                    messageBody += "Notification generated by contractor: " + sender.Contractor.FullName;
                } else if (sender.Customer != null) {
                    messageBody += "Notification generated by customer: " + sender.Customer.Name;
                }
            }
            messageBody += Environment.NewLine;
            // The entity line checks the same types in the same order as SendNotificationInApp. An
            // unmatched type leaves the line empty.
            if (linkedObject is Contractor) {
                messageBody += "Entity: Contractor - "+ ((Contractor)linkedObject).FullName;
            } else if (linkedObject is TranslationAssignment) {
                messageBody += "Entity: " + ((TranslationAssignment)linkedObject).Str;
            } else if (linkedObject is InvoiceIn) {
                messageBody += "Entity: " + ((InvoiceIn)linkedObject).Str;
            } else if (linkedObject is Customer) {
                messageBody += "Entity: Customer - " + ((Customer)linkedObject).Name;
            } else if (linkedObject is Invoice) {
                messageBody += "Entity: " + ((Invoice)linkedObject).Str;
            } else if (linkedObject is TranslationJob) {
                messageBody += "Entity: " + ((TranslationJob)linkedObject).Str;
            } else if (linkedObject is TranslationProject) {
                messageBody += "Entity: " + ((TranslationProject)linkedObject).Str;
            } else if (linkedObject is Quote) {
                messageBody += "Entity: " + ((Quote)linkedObject).Str;
            }
            messageBody += Environment.NewLine + Environment.NewLine + "Message:" + Environment.NewLine + message;
            var email = new MailMessage();
            email.From = new MailAddress("notifications@notify.example", "EvvaVo notification system");
            email.To.Add(recipientEmail);
            email.Subject = "New notification";
            email.IsBodyHtml = false;
            email.Body = messageBody;
            using (var client = new SmtpClient()) {
                // Connect, authenticate and send share one try block, so any failure returns
                // false, and the disconnect in finally still runs.
                // The server comes from the NotificationSmtpServer setting as a URI: smtps:// is TLS
                // from the start, smtp:// plain or STARTTLS when offered.
                try {
                    client.Connect(new Uri(Helpers.ServiceAddress("NotificationSmtpServer", "smtps://mail.notify.example:25")));
                    client.AuthenticationMechanisms.Remove ("XOAUTH2");
                    client.Authenticate("notifications@notify.example", "<SMTP_PASSWORD>");
                    client.Send(MimeMessage.CreateFromMailMessage(email));
                    return true;
                } catch (Exception) {
                    return false;
                } finally {
                    client.Disconnect(true);
                }
            }
        }
    }
}
