/*
 * Builds and sends HTML mail over SMTP with MailKit: each message is composed with System.Net.Mail
 * types and converted to a MimeMessage only when it is sent. SendMessage sends one message and
 * reports nothing back. SendMailSenderMessage first loads every stored or cloud attachment into
 * memory streams. It then builds and sends a separate message for each recipient, reusing those
 * streams each time. Its result pair holds success plus a localized or exception text, and it
 * returns at the first failure, so earlier recipients may already have received mail. Only after
 * every recipient succeeds does it mark the message and its invoices as sent, and nothing here
 * commits those changes.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Net.Mime;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using SMail = System.Net.Mail;
using SmtpClient = MailKit.Net.Smtp.SmtpClient;

namespace NorneVio.Module.Helpers {

    public static class HelpersMail {

        /// <summary>
        /// Sends one HTML message through the given account. Connection, authentication and send
        /// errors are all caught, so callers cannot tell whether the mail went out. The user
        /// argument is not read.
        /// </summary>
        public static void SendMessage (User user, EmailAccount ec, string recipient, string subject, string text) {
            var from_name = ec.FromName;
            var from_email = ec.Name;
            var login = ec.Login;
            var password = ec.Password;
            var smtp = ec.Smtp;
            var port = ec.Port;
            // An account with no positive port, login, password, server or sender address is
            // skipped without sending. The account's Name is used as the sender address.
            if (port < 1 || Helpers.IsNullOrWhiteSpace(login) || Helpers.IsNullOrWhiteSpace(password) || Helpers.IsNullOrWhiteSpace(smtp) || Helpers.IsNullOrWhiteSpace(from_email)) return;
            SMail.MailMessage email = new SMail.MailMessage ();
            email.From = new SMail.MailAddress (from_email, from_name);
            email.To.Add (recipient);
            email.Subject = subject;
            email.IsBodyHtml = true;
            email.Body = text;
            using (var client = new SmtpClient ()) {
                // Tries implicit TLS first, as used on port 465. If that throws, it retries with
                // Auto, which lets MailKit choose the mode from the port, for example STARTTLS on
                // 587. A second failure is ignored here and shows up as an exception from
                // Authenticate, which the empty catch below absorbs.
                try { client.Connect (smtp, port, SecureSocketOptions.SslOnConnect); } catch (Exception) {
                    try { client.Connect (smtp, port, SecureSocketOptions.Auto); } catch (Exception) { }
                }
                try {
                    // Removing XOAUTH2 stops MailKit from picking OAuth, so the plain login and
                    // password are used.
                    client.AuthenticationMechanisms.Remove ("XOAUTH2");
                    client.Authenticate (login, password);
                    client.Send (MimeMessage.CreateFromMailMessage (email));
                } catch {
                } finally {
                    client.Disconnect (true);
                }
            }
        }

        /// <summary>
        /// Sends a composed MailSenderMessage to each of its recipient rows. Returns (true, empty)
        /// on full success, or (false, text) at the first problem. The sender display name is the
        /// account's FromName, or else the full name of the first User in the object space. The
        /// account's Name is the sender address and also receives read receipts and self-copies.
        /// </summary>
        public static KeyValuePair<bool, string> SendMailSenderMessage (XafApplication application, IObjectSpace os, MailSenderMessage message) {
            var currentUser = os.GetObjects<User> ().FirstOrDefault ();
            var fromName = string.Empty;
            var fromEmail = string.Empty;
            fromName = currentUser?.FullName;
            fromEmail = message.EmailAccount.Name;
            var login = message.EmailAccount.Login;
            var password = message.EmailAccount.Password;
            var smtp = message.EmailAccount.Smtp;
            var port = message.EmailAccount.Port;
            var fromDisplayName = message.EmailAccount.FromName;
            if (Helpers.IsNullOrWhiteSpace (fromDisplayName)) {
                fromDisplayName = fromName;
            }
            // Missing account settings stop the method before any attachment is loaded.
            if (port < 1 || Helpers.IsNullOrWhiteSpace (login) || Helpers.IsNullOrWhiteSpace (password) || Helpers.IsNullOrWhiteSpace (smtp) || Helpers.IsNullOrWhiteSpace (fromEmail)) {
                string mess = CaptionHelper.GetLocalizedText (@"Captions\mail", "Email_settings_not_configured");
                return new KeyValuePair<bool, string> (false, mess);
            }
            // Attachment bytes keyed by file name. They are loaded once and attached to every
            // recipient's message. A repeated file name makes Add throw; for a local file that
            // exception is caught and reported as the file-in-use message.
            Dictionary<string, MemoryStream> attachments = new Dictionary<string, MemoryStream> ();
            foreach (var attachment in message.InternalFileAttachmentCollection) {
                // An empty DropboxId means the bytes are stored in File itself. Otherwise the
                // cloud source is chosen by the marker text in File.FileName. An item with a
                // DropboxId but none of the three markers is skipped without error.
                if (Helpers.IsNullOrWhiteSpace (attachment.DropboxId)) {
                    try {
                        var fileSourceStream = new MemoryStream ();
                        // Saving can fail while the file is held open. The position is reset to 0
                        // so the attachment is later read from the start.
                        attachment.File.SaveToStream (fileSourceStream);
                        fileSourceStream.Position = 0;
                        attachments.Add (attachment.FileName, fileSourceStream);
                        continue;
                    } catch (Exception) {
                        var mess = string.Format (CaptionHelper.GetLocalizedText (@"Captions\mail", "Cant_attach_file_opened_please_close"), attachment.File.FileName);
                        return new KeyValuePair<bool, string> (false, mess);
                    }
                }
                if (attachment.File?.FileName == "dropbox") {
                    // Runs the async Dropbox download on the thread pool and blocks for its
                    // result. Because that task starts with no UI synchronization context, the
                    // blocking wait does not need the calling thread to finish. Dropbox items are
                    // located by DropboxFilePath; the other two providers use DropboxId.
                    var stream = new TaskFactory (CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default).StartNew (() => Dropbox.HelpersDropbox.DropboxGetFileAsync (os, attachment.DropboxFilePath)).Unwrap ().GetAwaiter ().GetResult ();
                    if (stream != null) {
                        attachments.Add (attachment.FileName, stream);
                        continue;
                    }
                    var mess = string.Format (CaptionHelper.GetLocalizedText (@"Captions\mail", "Cant_attach_file_opened_please_close"), attachment.File.FileName);
                    return new KeyValuePair<bool, string> (false, mess);
                }
                // A null result from any cloud provider aborts the whole send with the file-in-use
                // message.
                if (attachment.File?.FileName == "onedrive") {
                    var stream = CloudDrives.HelpersOnedrive.DownloadOneDriveFile (attachment.DropboxId);
                    if (stream != null) {
                        attachments.Add (attachment.FileName, stream);
                        continue;
                    }
                    var mess = string.Format (CaptionHelper.GetLocalizedText (@"Captions\mail", "Cant_attach_file_opened_please_close"), attachment.File.FileName);
                    return new KeyValuePair<bool, string> (false, mess);
                }
                if (attachment.File?.FileName == "googledrive") {
                    var item = CloudDrives.HelpersGoogleDrive.DownloadGoogleDriveFile (attachment.DropboxId);
                    if (item != null) {
                        attachments.Add (attachment.FileName, item.Stream);
                    } else {
                        var mess = string.Format (CaptionHelper.GetLocalizedText (@"Captions\mail", "Cant_attach_file_opened_please_close"), attachment.File.FileName);
                        return new KeyValuePair<bool, string> (false, mess);
                    }
                }
            }
            // Each recipient row gets its own message. A row needs a To address or a BCC list. An
            // empty row aborts the send, possibly after earlier rows were already mailed.
            foreach (var recipient in message.MailMessageRecipientCollection) {
                if (Helpers.IsNullOrWhiteSpace (recipient.Email) && Helpers.IsNullOrWhiteSpace (recipient.BCC)) {
                    var mess = CaptionHelper.GetLocalizedText (@"Captions\mail", "Email_address_not_specified");
                    return new KeyValuePair<bool, string> (false, mess);
                }
                MailMessage email = new MailMessage ();
                // An invalid sender or recipient address is reported using the framework's
                // exception text.
                try { email.From = new MailAddress (fromEmail, fromDisplayName); } catch (Exception ex) {return new KeyValuePair<bool, string> (false, ex.Message);}
                if (!Helpers.IsNullOrWhiteSpace (recipient.Email)) { try { email.To.Add (recipient.Email); } catch (Exception ex) {return new KeyValuePair<bool, string> (false, ex.Message);} }
                // Delivery and read receipts are both directed back to the account address.
                if (message.NotificationDelivery) { email.DeliveryNotificationOptions = DeliveryNotificationOptions.OnSuccess; }
                if (message.NotificationRead) {                
                    email.Headers.Add ("Disposition-Notification-To", fromEmail);
                    email.Headers.Add ("Return-Receipt-To", fromEmail);
                }
                // CC is a comma-separated list and each part is trimmed. An empty part, such as
                // one left by a trailing comma, is skipped; a malformed part is reported using the
                // framework's exception text. Malformed BCC parts below are instead skipped one at
                // a time.
                if (!Helpers.IsNullOrWhiteSpace (recipient.CC)) {
                    var separator = new char[1] { ',' };
                    var emails = recipient.CC.Split (separator);
                    if (emails.Length > 0) {
                        foreach (var mail in emails) {
                            if (Helpers.IsNullOrWhiteSpace (mail)) { continue; }
                            try { email.CC.Add (mail.Trim()); } catch (Exception ex) {return new KeyValuePair<bool, string> (false, ex.Message);}
                        }
                    }
                }
                // A session-wide setting blind-copies every outgoing message to the sending
                // account.
                if (SessionParametersUser.EmailSendCopy) { email.Bcc.Add (fromEmail); }

                if (!Helpers.IsNullOrWhiteSpace (recipient.BCC)) {
                    var separator = new char[1] { ',' };
                    var emailsBCC = recipient.BCC.Split (separator);
                    if (emailsBCC.Length > 0) {
                        foreach (var mail in emailsBCC) {
                            try {email.Bcc.Add (mail.Trim());} catch {}
                        }
                    }
                }
                // Subject and body both pass through FillParameters. The final flag tells it
                // whether it is filling the subject (true) or the body (false).
                email.Subject = Controllers.Other.MailSenderController.FillParameters (application, os, message.Subject, message, recipient, true);
                email.IsBodyHtml = true;
                var body = message.Text;
                if (body == null) {
                    body = string.Empty;
                }
                // Escaped double angle brackets in the stored HTML are turned into braces before
                // substitution, so &lt;&lt;X&gt;&gt; becomes {X} for FillParameters.
                body = body.Replace ("&lt;&lt;", "{").Replace ("&gt;&gt;", "}");
                body = Controllers.Other.MailSenderController.FillParameters (application, os, body, message, recipient, false);
                // Group 1 captures an img tag's src value, up to the first space or quote. For
                // example, src="data:image/png;base64,AAA" yields data:image/png;base64,AAA.
                var imageRegex = new Regex ("<img[^>]*?src\\s*=\\s*[\"']?([^'\" >]+?)[ '\"][^>]*?>");
                // Find matches.
                var matches = imageRegex.Matches (body);
                var resources = new List<LinkedResource> ();
                foreach (Match match in matches) {
                    // Only a src of inline base64 PNG, JPEG or BMP data is embedded, and stripping
                    // the prefix leaves just the payload. Any other src, such as a web URL, is
                    // left in the body as it is.
                    if (!Regex.IsMatch (match.Groups[1].Value, "^data:image/(png|jpeg|bmp);base64,")) { continue; }
                    Byte[] bytes = Convert.FromBase64String (match.Groups[1].Value.Replace ("data:image/png;base64,", "").Replace ("data:image/jpeg;base64,", "").Replace ("data:image/bmp;base64,", ""));
                    var guid = Guid.NewGuid ();
                    var id = guid.ToString ();
                    // Each image becomes a linked resource with a fresh GUID content id. The src
                    // in the body is rewritten to cid:<id>, so mail clients show the attached part
                    // inline.
                    var resource = new LinkedResource (new MemoryStream (bytes), "image/jpeg") { ContentId = id, TransferEncoding = TransferEncoding.Base64 };
                    body = body.Replace (match.Groups[1].Value,"cid:"+ resource.ContentId);
                    resources.Add (resource);
                }
                // The HTML view carries the rewritten body together with the linked images, and
                // Body holds the same HTML.
                var html = AlternateView.CreateAlternateViewFromString (body, System.Text.Encoding.UTF8, "text/html");
                email.AlternateViews.Add (html);
                foreach (var resource in resources) {
                    html.LinkedResources.Add (resource);
                }
                email.Body = body;
                // External attachments are opened from their disk paths again for every recipient.
                // A file that cannot be opened aborts the send.
                foreach (var attachment in message.MailMessageExternalAttachmentCollection) {
                    try {
                        email.Attachments.Add (new SMail.Attachment (attachment.FilePath));
                    } catch (Exception) {
                        var mess = CaptionHelper.GetLocalizedText (@"Captions\mail", "Cant_attach_file_opened_please_close");
                        return new KeyValuePair<bool, string> (false, mess);
                    }
                }
                // Shared streams are rewound before each reuse, because building the previous
                // recipient's message may have advanced them. Every one of these attachments is
                // labelled as PDF, whatever its content.
                foreach (var att in attachments) {
                    att.Value.Position = 0;
                    email.Attachments.Add (new SMail.Attachment (att.Value, att.Key, MediaTypeNames.Application.Pdf));
                }
                // Opens a new connection for each recipient. Unlike in SendMessage, connect errors
                // here are returned, with any inner exception text appended on a new line.
                using (SmtpClient client = new SmtpClient ()) {
                    try { client.Connect (smtp, port, SecureSocketOptions.SslOnConnect); } catch (Exception) {
                        try {
                            client.Connect (smtp, port, SecureSocketOptions.Auto);
                        } catch (Exception ex) {
                            var mess = ex.Message;
                            if (ex.InnerException != null && !Helpers.IsNullOrWhiteSpace (ex.InnerException.Message)) {
                                mess += Environment.NewLine + ex.InnerException.Message;
                            }
                            return new KeyValuePair<bool, string> (false, mess);
                        }
                    }
                    try {
                        client.AuthenticationMechanisms.Remove ("XOAUTH2");
                        client.Authenticate (login, password);
                        client.Send (MimeMessage.CreateFromMailMessage (email));
                        // continue moves on to the next recipient after the finally block has
                        // disconnected.
                        continue;
                    } catch (Exception ex) {
                        var mess = ex.Message;
                        if (ex.InnerException != null && !Helpers.IsNullOrWhiteSpace (ex.InnerException.Message)) {
                            mess += Environment.NewLine + ex.InnerException.Message;
                        }
                        return new KeyValuePair<bool, string>(false, mess);
                    } finally {
                        client.Disconnect (true);
                    }
                }
            }
            // The shared streams are disposed only after every recipient has been sent.
            try {
                foreach (var att in attachments) {
                    att.Value.Dispose();
                }
            } catch {}
            // Flags the message and every linked invoice as sent on the objects in the object
            // space. Persisting these changes is left to the caller.
            message.Sent = true;
            if (message.InvoiceCollection.Any()) {
                foreach (var invoice in message.InvoiceCollection) {
                    invoice.Status = BusinessObjects.Enums.InvoiceStatus.Sent;
                }
            }
            return new KeyValuePair<bool, string>(true, string.Empty);
        }
    }
}
