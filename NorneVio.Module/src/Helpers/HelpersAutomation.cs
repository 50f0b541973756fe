/*
 * Automates the hand-off between dependent translation assignments once one is delivered.
 * CheckAssignment reloads the delivered assignment in its own object space and copies its
 * translated files to each Ready dependent. Once no other master of a dependent is still Ready or
 * Sent, that dependent is marked Sent. Under a standard rule it then gets a purchase-order message
 * built by PreparePOMessage and a notification about the send result. All changes are committed
 * together at the end.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorneVio.Module.Helpers
{
    public static class HelpersAutomation
    {
        public static void CheckAssignment(XafApplication application, TranslationAssignment sa)
        {
            // Only a Delivered assignment triggers anything; any other status, or null, returns at
            // once.
            if (sa == null || sa.Status != ProjectAssignmentStatus.Delivered)
                return;

            // A separate object space on the default connection keeps this work and its commit
            // apart from the caller's object space. GetObject then reloads sa into it.
            var provider = new XPObjectSpaceProvider(Session.DefaultSession.ConnectionString, null);
            IObjectSpace os = provider.CreateObjectSpace();
            try
            {

            TranslationAssignment assignment = ((XPObjectSpace)os).GetObject<TranslationAssignment>(sa);
            if (assignment == null)
                return;

            if (!assignment.AssignmentsDependentCollection.Any())
                return;

            foreach (var item in assignment.AssignmentsDependentCollection)
            {
                // Only dependents still waiting in Ready are handled; ones already Sent or further
                // along are left alone.
                if (item.Status != ProjectAssignmentStatus.Ready)
                    continue;

                //передача обработанного файла (назначения-родителя) назначению-потомку
                foreach (InternalFileAttachment ifa in assignment.InternalFileAttachmentCollection.Where(x => x.FileType != null && x.FileType.Id == PredefinedData.IdFileTypeTranslatedFile).ToList())
                    item.InternalFileAttachmentCollection.Add(ifa);


                //если нет других родительских назначений в статусе не доставлено, то смена статуса назначения на Sent с отсылкой письма
                int count = item.AssignmentsMasterCollection.Count(x => x.Status == ProjectAssignmentStatus.Ready || x.Status == ProjectAssignmentStatus.Sent);
                // Files are copied before this check, so each delivered master adds its own
                // translated files. Example: a dependent has masters A and B. When A is delivered
                // while B is Sent, count is 1 and the dependent stays Ready with A's files. When B
                // is later delivered, count is 0 and the dependent becomes Sent.
                if (count > 0)
                    continue;

                item.Status = ProjectAssignmentStatus.Sent;
                // Standard rules e-mail the vendor automatically; any other rule behavior only
                // notifies that the work can start.
                if (item.AutomationRule != null && item.AutomationRule.RuleBehavior == AutomationRuleBehavior.Standard)
                {
                    MailSenderMessage sm = PreparePOMessage(os, item);
                    var result = HelpersMail.SendMailSenderMessage(application, os, sm);
                    // The Key of the send result picks the notification text. The status stays
                    // Sent either way, and the failure text points the user to resending by hand.
                    if (result.Key)
                    {
                        string text = "Status of assignment " + item.Number + " has been changed to 'Sent', and a new mail message has been successfully sent to a vendor";
                        if (item.Contractor != null)
                            text += " (" + item.Contractor.Name + ")";
                        text += ".";
                        HelpersNotifications.SendNotification(os, item, text);
                    }
                    else
                    {
                        string text = "Status of assignment " + item.Number + " has been changed to 'Sent', but there were errors during sending a message to a vendor";
                        if (item.Contractor != null)
                            text += " (" + item.Contractor.Name + ")";
                        text += ". Please open messages list and try to send this message manually.";

                        HelpersNotifications.SendNotification(os, item, text);
                    }
                }
                else
                {
                    HelpersNotifications.SendNotification(os, item, "Assignment number " + item.Number + " can be started, as all master assignments has been delivered");
                }
            }

            // Nothing is saved on the early returns. This single commit stores the copied files,
            // the new statuses and the messages created in os.
            if (os.IsModified)
                os.CommitChanges();
            }
            finally
            {
                os.Dispose();
                (provider as IDisposable)?.Dispose();
            }
        }




        /// <summary>
        /// Builds an unsaved purchase-order message in os for the assignment's contractor. It
        /// returns null when the assignment is null or no template is found.
        /// </summary>
        public static MailSenderMessage PreparePOMessage(IObjectSpace os, TranslationAssignment assignment)
        {
            if (assignment == null)
                return null;

            // The first User in the object space supplies the BCC address; it is not a user linked
            // to the assignment.
            User user = os.GetObjects<User>().FirstOrDefault();

            AutomationRule rule = assignment.AutomationRule;

            MessageTemplate template = null;
            if (rule != null)
                template = rule.MessageTemplate;
            // Templates are looked up in order: the rule's own template first, then the first
            // template whose default target is PO.
            if (template == null)
                template= os.GetObjects<MessageTemplate>().FirstOrDefault(x => x.DefaultTargetMessagetype == MessageType.PO);
            if (template == null)
                return null;


            MailSenderMessage sm = os.CreateObject<MailSenderMessage>();
            sm.Text = template.Text;
            // A non-blank subject on the rule overrides the template subject, while the body
            // always comes from the template.
            if (rule == null || string.IsNullOrWhiteSpace(rule.MessageSubject))
                sm.Subject = template.Subject;
            else
                sm.Subject = rule.MessageSubject;

            MailMessageRecipient mms = null;
            sm.Contractor = assignment.Contractor;
            if (sm.Contractor != null)
            {
            mms = os.CreateObject<MailMessageRecipient>();
            mms.Email = sm.Contractor.Email;
            mms.Name = sm.Contractor.Name;
            mms.LastName = sm.Contractor.LastName;
            mms.Title = sm.Contractor.Title;
            if (user != null && user.MailSenderSendCopy)
            {
                mms.BCC = user.Email;
            }
            sm.MailMessageRecipientCollection.Add(mms);
            }



            sm.Assignment = assignment;

            if (rule != null)
            {
                // Rule file types without a FileType are skipped. Source decides where matching
                // attachments come from: the assignment itself, each of its masters, or both. For
                // example, Both with one match on the assignment and one on each of two masters
                // attaches three files.
                foreach (var fileType in rule.AutomationRuleFileTypeCollection.Where(x => x.FileType != null).ToList())
                {
                    if (fileType.Source == FileTypeSource.TaskAssignment || fileType.Source == FileTypeSource.Both)
                    {

                        var attachments = assignment.InternalFileAttachmentCollection.Where(x => x.FileType != null && x.FileType.Id == fileType.FileType.Id).ToList();
                        if (attachments.Any())
                            sm.InternalFileAttachmentCollection.AddRange(attachments);
                    }
                    if (fileType.Source == FileTypeSource.BaseAssignment || fileType.Source == FileTypeSource.Both)
                    {
                        foreach (var masterAssignment in assignment.AssignmentsMasterCollection)
                        {
                            var attachments = masterAssignment.InternalFileAttachmentCollection.Where(x => x.FileType != null && x.FileType.Id == fileType.FileType.Id).ToList();
                            if (attachments.Any())
                                sm.InternalFileAttachmentCollection.AddRange(attachments);
                        }
                    }
                }
            }



            return sm;
        }

    }
}
