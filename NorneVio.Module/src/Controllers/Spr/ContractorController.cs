/*
 * Wires three toolbar actions for Contractor views: archiving the selected contractors after a
 * popup asks for a reason, opening a new e-mail message addressed to them, and building one report
 * per contractor for a date period chosen in a popup. Each handler first turns the selected list
 * rows into Contractor objects, because a list can hand back the objects themselves or lightweight
 * records that carry only a key. The report action then either asks for a message template and
 * creates one e-mail with a PDF attachment per report, or collects the reports and hands them to
 * an overridable method once the period popup has closed.
 */
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Data.Filtering;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.Other;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Spr;
using System.IO;
using DevExpress.XtraReports.UI;

namespace NorneVio.Module.Controllers.Spr {
    public partial class ContractorController : ViewController {
        public ContractorController() {
            InitializeComponent();
            TargetObjectType = typeof(Contractor);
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
        /// <summary>
        /// The popup's callback runs only when the user accepts it, and a blank or whitespace-only
        /// reason leaves every contractor unchanged.
        /// </summary>
        private void ContractorArchiveAction_Execute(object sender, SimpleActionExecuteEventArgs e) {
            // The dialog object lives in its own object space, so it never joins the view's
            // pending changes or gets saved with them.
            IObjectSpace os = Application.CreateObjectSpace(typeof(DialogOneString));
            DialogOneString dialog = os.CreateObject<DialogOneString>();
            DetailView dialogView = Application.CreateDetailView(os, dialog);
            dialogView.Caption = CaptionHelper.GetLocalizedText("Messages\\Contractor", "ProvideArchiveReason");
            Application.ShowViewStrategy.ShowViewInPopupWindow(dialogView, delegate () {
                string reason = dialog.StringValue;
                if (Helpers.Helpers.IsNullOrWhiteSpace(reason)) {
                    return;
                }
                // Depending on how the list loads data, a selected item is a Contractor, an
                // instant-feedback record holding only a key, or a data-view record. Each is
                // resolved through the view's own object space so the change is tracked there, and
                // items of any other type are skipped.
                foreach (object obj in View.SelectedObjects) {
                    Contractor contractor = null;
                    if (obj is Contractor) {
                        contractor = (Contractor)obj;
                    } else if (obj is XafInstantFeedbackRecord) {
                        contractor = ObjectSpace.GetObjectByKey<Contractor>(((XafInstantFeedbackRecord)obj).ObjectKeyValue);
                    } else if (obj is XafDataViewRecord) {
                        contractor = (Contractor)ObjectSpace.GetObject(obj);
                    }
                    if (contractor != null) {
                        contractor.Archived = true;
                        contractor.ArchiveReason = reason;
                    }
                }
                // One commit saves every archived contractor together, along with any other
                // unsaved edits already in the view's object space.
                ObjectSpace.CommitChanges();
            });
        }
        private void ContractorWriteMessageAction_Execute(object sender, SimpleActionExecuteEventArgs e) {
            if (View.SelectedObjects.Count < 1) {
                return;
            }
            // A fresh object space means the message and its recipients are saved only if the user
            // saves the shown view; the list's object space is not touched.
            IObjectSpace os = Application.CreateObjectSpace();
            MailSenderMessage newMessage = os.CreateObject<MailSenderMessage>();
            foreach (object obj in View.SelectedObjects) {
                Contractor contractor = null;
                if (obj is Contractor) {
                    contractor = (Contractor)obj;
                } else if (obj is XafInstantFeedbackRecord) {
                    contractor = os.GetObjectByKey<Contractor>(((XafInstantFeedbackRecord)obj).ObjectKeyValue);
                } else if (obj is XafDataViewRecord) {
                    contractor = (Contractor)os.GetObject(obj);
                }
                if (contractor != null) {
                    if (View.SelectedObjects.Count == 1) {
                        // With exactly one selected contractor the message is also linked to it;
                        // with several, the message stays unlinked and only the recipient list
                        // reflects the selection.
                        newMessage.Contractor = os.GetObject<Contractor>(contractor);
                    }
                    // One recipient per contractor, copying its contact fields, so three selected
                    // contractors give three recipients.
                    MailMessageRecipient newRecipient = os.CreateObject<MailMessageRecipient>();
                    newRecipient.MailMessage = newMessage;
                    newRecipient.Email = contractor.Email;
                    newRecipient.Name = contractor.Name;
                    newRecipient.LastName = contractor.LastName;
                    newRecipient.Title = contractor.Title;
                    newMessage.MailMessageRecipientCollection.Add(newRecipient);
                }
            }
            DetailView messageView = Application.CreateDetailView(os, newMessage);
            e.ShowViewParameters.CreatedView = messageView;
        }
        private void ContractorGenerateReport_Execute(object sender, SingleChoiceActionExecuteEventArgs e) {
            // Committing pending edits first means the IsModified check at the end of the e-mail
            // branch is true only when messages were actually created there.
            if (ObjectSpace.IsModified) {
                ObjectSpace.CommitChanges();
            }
            IObjectSpace osDialog = Application.CreateObjectSpace(typeof(DialogDatePeriod));
            DialogDatePeriod dlg = osDialog.CreateObject<DialogDatePeriod>();
            DetailView dlgView = Application.CreateDetailView(osDialog, dlg, true);
            // Runs when the period dialog is accepted, so dlg.DateStart and dlg.DateEnd hold the
            // chosen range. The chosen item's Id picks the branch: "email" builds messages, and
            // any other item builds files.
            Application.ShowViewStrategy.ShowViewInPopupWindow(dlgView, delegate () {
                if (e.SelectedChoiceActionItem.Id == "email") {
                    // Email
                    IObjectSpace osTemplate = Application.CreateObjectSpace(typeof(MessageTemplate));
                    ListView dlgTemplate = Application.CreateListView(osTemplate, typeof(MessageTemplate), true);
                    dlgTemplate.Caption = CaptionHelper.GetLocalizedText("Messages\\Contractor", "GenerateReportMessage");
                    Application.ShowViewStrategy.ShowViewInPopupWindow(dlgTemplate, delegate () {
                        // The template is resolved in the template list's own object space; if
                        // nothing is selected, no messages are made.
                        MessageTemplate messageTemplate = Helpers.Helpers.GetSelectedObjectByType<MessageTemplate>(dlgTemplate.CurrentObject, osTemplate);
                        if (messageTemplate == null) {
                            return;
                        }
                        // Each selected contractor whose report is not null gets its own message
                        // in the view's object space, built from the template, with one recipient
                        // and the report attached as a PDF. A contractor whose report is null gets
                        // no message.
                        foreach (object obj in View.SelectedObjects) {
                            Contractor contractor = Helpers.Helpers.GetSelectedObjectByType<Contractor>(obj, ObjectSpace);
                            if (contractor != null) {
                                XtraReport report = HelpersReports.GenerateVendorsReport(contractor, dlg.DateStart, dlg.DateEnd);
                                if (report != null) {
                                    // Prepare email message
                                    MailSenderMessage email = ObjectSpace.CreateObject<MailSenderMessage>();
                                    email.ApplyTemplate(messageTemplate);
                                    MailMessageRecipient recipient = ObjectSpace.CreateObject<MailMessageRecipient>();
                                    // The recipient is named by company name when one is given;
                                    // otherwise the person's name and last name are used.
                                    if (!Helpers.Helpers.IsNullOrWhiteSpace(contractor.CompanyName)) {
                                        recipient.Name = contractor.CompanyName;
                                    } else {
                                        recipient.Name = contractor.Name;
                                        recipient.LastName = contractor.LastName;
                                    }
                                    recipient.Email = contractor.Email;
                                    recipient.Title = contractor.Title;
                                    email.MailMessageRecipientCollection.Add(recipient);
                                    // Prepare file attachment - Create PDF file in memory
                                    using (MemoryStream ms = new MemoryStream()) {
                                        report.ExportToPdf(ms);
                                        // The export leaves the stream at its end; the file is read from the start.
                                        ms.Position = 0;
                                        InternalFileAttachment attachment = ObjectSpace.CreateObject<InternalFileAttachment>();
                                        FileData file = ObjectSpace.CreateObject<FileData>();
                                        file.LoadFromStream(report.DisplayName + ".pdf", ms);
                                        attachment.File = file;
                                        email.InternalFileAttachmentCollection.Add(attachment);
                                    }
                                }
                            }
                        }
                        // All created messages, attachments and files are saved in one commit, and
                        // the success message appears only when at least one message was made.
                        if (ObjectSpace.IsModified) {
                            ObjectSpace.CommitChanges();
                            Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText("Messages\\Contractor", "GenerateReportSuccess"));
                        }
                    });
                } else {
                    // The reports are built right away, but they are handed over only from the
                    // period dialog's Closed event, so the popup is gone before the file step
                    // runs. The list is empty if no report could be built.
                    List<XtraReport> reports = new List<XtraReport>();
                    foreach (object obj in View.SelectedObjects) {
                        Contractor contractor = Helpers.Helpers.GetSelectedObjectByType<Contractor>(obj, ObjectSpace);
                        if (contractor != null) {
                            XtraReport report = HelpersReports.GenerateVendorsReport(contractor, dlg.DateStart, dlg.DateEnd);
                            if (report != null) {
                                reports.Add(report);
                            }
                        }
                    }
                    dlgView.Closed += delegate (object s, EventArgs args) {
                        ContractorGenerateReport_GenerateFiles(reports);
                    };
                }
            });
        }
        /// <summary>
        /// Does nothing in this class; because it is public and virtual, a derived controller can
        /// override it to receive the list of reports.
        /// </summary>
        public virtual void ContractorGenerateReport_GenerateFiles(List<XtraReport> reports) {
        }
    }
}
