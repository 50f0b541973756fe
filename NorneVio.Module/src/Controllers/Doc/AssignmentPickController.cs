/*
 * Drives the candidate-vendor list nested inside an assignment's detail view. Availability
 * requests run in two steps: a file selector is shown, and its callback builds one mail per
 * selected pick in the parent view's object space, marking each pick Offered. The other actions
 * assign a single pick's contractor to the assignment, or ask each selected pick with a contractor
 * to calculate its estimate and warn about failures.
 */
using NorneVio.Module.BusinessObjects.Doc;
using System.Collections.Generic;
using DevExpress.ExpressApp;
using System;
using System.Linq;
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.Persistent.Base;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Other;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Utils;

namespace NorneVio.Module.Controllers.Doc {
    public partial class AssignmentPickController : ViewController {
        public AssignmentPickController() {
            InitializeComponent();
        }
        protected override void OnActivated() {
            base.OnActivated();

        }
        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
        }
        protected override void OnDeactivated() {
            base.OnDeactivated();
        }
        private void SendAvailabilityRequestAction_Execute(object sender, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e) {
            if (!(Frame is NestedFrame))
                return;
            // The assignment is read from the composite view that hosts this nested list; any
            // other host ends the action.
            var fparent = ((NestedFrame)Frame).ViewItem.View as CompositeView;
            if (fparent == null || !(fparent.CurrentObject is TranslationAssignment))
                return;
            var assignment = (TranslationAssignment)fparent.CurrentObject;
                        
            // Both callbacks end in Step2: selected files are passed through, and the empty option
            // passes null.
            HelpersFileSender.PrepareAndShowFileSelector(Application, assignment, null, null, okAction:
                    new Action<List<BusinessObjects.NonPersistent.NPMailSenderFileSelectionFile>>(SendAvailabilityRequestAction_Execute_Step2),
                    cancelAction:
                    new Action(()=> SendAvailabilityRequestAction_Execute_Step2(null))
                );

        }
        /// <summary>
        /// The frame and assignment are resolved again because this runs later, as a callback from
        /// the file selector.
        /// </summary>
        private void SendAvailabilityRequestAction_Execute_Step2(List<BusinessObjects.NonPersistent.NPMailSenderFileSelectionFile> files) {
            if (!(Frame is NestedFrame))
                return;
            var fparent = ((NestedFrame)Frame).ViewItem.View as CompositeView;
            if (fparent == null || !(fparent.CurrentObject is TranslationAssignment))
                return;
            var assignment = (TranslationAssignment)fparent.CurrentObject;

            // Mails are created in the parent view's object space. Selected picks are therefore
            // moved from the nested space into it, so edits and new objects share one space.
            IObjectSpace os = fparent.ObjectSpace;
            List<TranslationAssignmentPick> objs = new List<TranslationAssignmentPick>();
            foreach (var item in View.SelectedObjects) {
                var x = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignmentPick>(item, ObjectSpace);
                if (x != null) {
                    var ox = os.GetObject<TranslationAssignmentPick>(x);
                    if (ox != null) {
                        objs.Add(ox);
                    }
                }
            }
            // With no resolvable picks, nothing is created and no confirmation is shown.
            if (!objs.Any())
                return;
            foreach (var item in objs) {
                // Picks without a contractor are skipped silently, and their status is left
                // unchanged.
                if (item.Contractor != null) {
                    var mail = os.CreateObject<MailSenderMessage>();
                    mail.Subject = "Availability request";
                    var recipient = os.CreateObject<MailMessageRecipient>();
                    recipient.Email = item.Contractor.Email;
                    recipient.Name = item.Contractor.Name;
                    recipient.LastName = item.Contractor.LastName;
                    // If both name parts are blank, the full name is used as the recipient name.
                    if (recipient.Name.IsNullOrWhiteSpace() && recipient.LastName.IsNullOrWhiteSpace()) {
                        recipient.Name = item.Contractor.FullName;
                    }
                    recipient.Title = item.Contractor.Title;
                    mail.MailMessageRecipientCollection.Add(recipient);
                    item.Status = ProjectAssignmentPickupStatus.Offered;
                    mail.Assignment = os.GetObject<TranslationAssignment>(item.TranslationAssignment);
                    // Takes the first template whose default target is JobOffer. Without one, the
                    // mail keeps the fixed subject and gets no text.
                    var defaultmailtext = os.GetObjects<MessageTemplate>().FirstOrDefault(x => x.DefaultTargetMessagetype == MessageType.JobOffer);
                    if (defaultmailtext != null) {
                        mail.Text = defaultmailtext.Text;
                        // A blank template subject does not override the fixed "Availability
                        // request" subject.
                        if (!defaultmailtext.Subject.IsNullOrWhiteSpace())
                            mail.Subject = defaultmailtext.Subject;
                        mail.NotificationRead = defaultmailtext.IncludeReadNotificationRequest;
                    }
                    // The same selected files are attached to every mail created in this loop.
                    mail.InternalFileAttachmentCollection.AddRange(HelpersFileSender.GetInternalAttachmentsFromList(Application, os, files));
                    mail.MailMessageExternalAttachmentCollection.AddRange(HelpersFileSender.GetExternalAttachmentsFromList(Application, os, files));
                    mail.DoTransactions();
                }
            }
            // The confirmation is shown once after the loop, even if every pick was skipped for
            // lacking a contractor.
            Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText("Messages\\Assignment", "PickConfirmation"));
            // Reloads the assignment's messages so the new mails appear in the parent view.
            assignment.RefreshMessages();
        }

        private void AssignmentApplyContractor_Execute(object sender, SimpleActionExecuteEventArgs e) {
            var detail = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignmentPick>(View.CurrentObject, ObjectSpace);
            if (detail == null || detail.TranslationAssignment == null)
                return;
            var assignment = detail.TranslationAssignment;
            // Only this pick becomes Assigned; other picks keep their current status.
            detail.Status = ProjectAssignmentPickupStatus.Assigned;
            assignment.Contractor = detail.Contractor;

        }

        private void AssignmentPickCalculateEstimateAction_Execute(object sender, SimpleActionExecuteEventArgs e) {
            if (Frame is NestedFrame) {
                var nested = ((NestedFrame)Frame);
                // The host object is cast directly, so this expects the list to be nested in a
                // TranslationAssignment composite view.
                var main = (TranslationAssignment)((CompositeView)nested.ViewItem.View).CurrentObject;
                if (main == null)
                    return;
                foreach (var item in View.SelectedObjects) {
                    TranslationAssignmentPick assignment = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignmentPick>(item, ObjectSpace);
                    if (assignment != null) {
                        // Short-circuit evaluation means CalculateEstimatedAmount runs only when a
                        // contractor is set. A false result produces one warning per affected
                        // vendor.
                        if (assignment.Contractor != null && !assignment.CalculateEstimatedAmount()) {
                            Helpers.Helpers.ShowMessage(Application, "There were errors during amount calculation for the vendor: " + assignment.Contractor.FullName + ". Estimation could be incorrect.", DevExpress.ExpressApp.InformationType.Warning);
                        }
                    }
                }
            }
        }
    }
}
