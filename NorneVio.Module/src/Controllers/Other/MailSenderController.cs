/*
 * Drives a bulk mail composer for MailSenderMessage objects. Two popup actions copy people from
 * contractor or client-contact lists into the message's recipient collection, and a third stores
 * the subject and text as a reusable template. The static FillParameters is the shared
 * substitution engine: for one recipient it swaps brace-delimited tokens in a subject or HTML body
 * for values from the linked invoice, assignment, job, quote and project, the first User record
 * and the resolved sender. Preview calls it twice per recipient to build one HTML page, while
 * sending hands each whole message to a mail helper. Sending is disabled while the object space
 * holds unsaved changes, so recipients added through the popups must be saved first.
 */
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.ModelExtenders;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace NorneVio.Module.Controllers.Other
{
    /// <summary>
    /// Attached only to views of MailSenderMessage, as set in InitializeComponent. The send
    /// action's enabled state follows the object space it subscribes to while active.
    /// </summary>
    public class MailSenderController : ViewController
    {
        ListPropertyEditor viewTemplates;
        /// <summary>
        /// Container that owns the five actions, so that Dispose releases them together.
        /// </summary>
        private IContainer components;
        private PopupWindowShowAction MailSederSelectFromContractors;
        private PopupWindowShowAction MailSederSelectFromContacts;
        private SimpleAction MailSenderSaveMessageAsTemplate;
        private SimpleAction MailSenderPreviewMessage;
        private SimpleAction MailSenderSendMessage;

        public MailSenderController()
        {
            InitializeComponent();
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Subscribing on activation ties the handler to the current view's object space.
            // OnDeactivated removes it again, so a reused controller does not keep toggling the
            // action for a closed view.
            this.ObjectSpace.ModifiedChanged += ObjectSpace_ModifiedChanged;
        }

        private void ObjectSpace_ModifiedChanged(object sender, EventArgs e)
        {
            // Uses its own "Unsaved" key in the action's Enabled list, so it only adds or lifts
            // this one reason, and other keys can still disable the action on their own. For
            // example, adding a recipient makes IsModified true and greys out Send until Save
            // commits the change.
            if (ObjectSpace.IsModified)
                this.MailSenderSendMessage.Enabled["Unsaved"] = false;
            else
                this.MailSenderSendMessage.Enabled["Unsaved"] = true;
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }

        protected override void OnDeactivated()
        {
            // Unsubscribes before the base deactivation so the handler never fires against a view
            // that is being torn down.
            this.ObjectSpace.ModifiedChanged -= ObjectSpace_ModifiedChanged;
            base.OnDeactivated();
        }

        /// <summary>
        /// Copies contact data from each contractor picked in the popup into a new recipient
        /// object. The strings are copied, so later edits to the contractor do not reach this
        /// message's recipients.
        /// </summary>
        private void selectFromContractorsAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            IList objs = e.PopupWindowView.SelectedObjects;
            MailSenderMessage message = (MailSenderMessage)View.CurrentObject;
            // The cast in the foreach relies on the popup listing only Contractor objects, which
            // its CustomizePopupWindowParams handler arranges. An empty selection adds nothing.
            foreach (Contractor con in objs)
            {
                // Created in the controller's object space but not committed. This marks the space
                // as modified, which disables sending until the user saves.
                MailMessageRecipient recipient = ObjectSpace.CreateObject<MailMessageRecipient>();
                recipient.Email = con.Email;
                recipient.Name = con.Name;
                recipient.LastName = con.LastName;
                recipient.Title = con.Title;
                message.MailMessageRecipientCollection.Add(recipient);
            }
        }

        private void selectFromContractorsAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // isRoot true gives the list its own object space, separate from the message being
            // edited. The Execute handler only copies strings from the selected objects, so no
            // object crosses between the spaces.
            DevExpress.ExpressApp.ListView lookupListView = Application.CreateListView(typeof(Contractor), isRoot: true);
            e.View = lookupListView;
        }

        private void selectFromContactsAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // Same pattern as the contractor picker, but listing Employee objects, which
            // selectFromContactsAction_Execute casts to.
            DevExpress.ExpressApp.ListView lookupListView = Application.CreateListView(typeof(Employee), isRoot: true);
            e.View = lookupListView;
        }

        /// <summary>
        /// Mirrors the contractor handler, except that the first name comes from FirstName rather
        /// than Name and an alternative address can fill CC.
        /// </summary>
        private void selectFromContactsAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            IList objs = e.PopupWindowView.SelectedObjects;
            MailSenderMessage message = (MailSenderMessage)View.CurrentObject;
            foreach (Employee con in objs)
            {
                MailMessageRecipient recipient = ObjectSpace.CreateObject<MailMessageRecipient>();
                recipient.Email = con.Email;
                // A non-blank alternative address goes to CC, so the contact's second mailbox
                // receives a copy of the same personalised message. A blank one leaves CC as it
                // was.
                if (!Helpers.Helpers.IsNullOrWhiteSpace(con.EmailAlternative))
                {
                    recipient.CC = con.EmailAlternative;
                }
                recipient.Name = con.FirstName;
                recipient.LastName = con.LastName;
                recipient.Title = con.Title;
                message.MailMessageRecipientCollection.Add(recipient);
            }
        }

        /// <summary>
        /// Saves the subject, text and read-notification flag of the current message as a
        /// MessageTemplate, under a name typed into a one-string dialog.
        /// </summary>
        private void MailSenderSaveMessageAsTemplate_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Resolves the current object to a MailSenderMessage in this object space. When that
            // yields null, the action stops before any dialog opens.
            MailSenderMessage message = Helpers.Helpers.GetSelectedObjectByType<MailSenderMessage>(View.CurrentObject, ObjectSpace);
            if (message == null) return;

            // The dialog object lives in its own object space, so the entered name never becomes a
            // pending change in the message's space.
            IObjectSpace os = Application.CreateObjectSpace(typeof(DialogOneString));
            DialogOneString dlg = os.CreateObject<DialogOneString>();
            DetailView dv = Application.CreateDetailView(os, dlg);
            dv.Caption = CaptionHelper.GetLocalizedText("Captions\\messages", "MailSender_SaveAsTemplate");

            // The lambda runs only when the user accepts the popup, and it reads dlg.StringValue
            // at that point, so the name is whatever was typed. A blank name is not checked here.
            Application.ShowViewStrategy.ShowViewInPopupWindow(dv, () => {
                // The template is created in the message's object space, so the CommitChanges
                // below also saves every other pending edit of the message, such as newly added
                // recipients.
                MessageTemplate template = ObjectSpace.CreateObject<MessageTemplate>();
                template.Name = dlg.StringValue;
                template.Text = message.Text;
                template.Subject = message.Subject;
                template.IncludeReadNotificationRequest = message.NotificationRead;
                template.IncludeReadNotificationRequest = message.NotificationRead;
                template.Save();
                ObjectSpace.CommitChanges();
                // Reloads the message's template list so the new template can be selected without
                // reopening the view.
                message.RefreshAvailableTemplates();
            }, null, null, null);
        }

        /// <summary>
        /// Returns the text with every known token replaced for one recipient. It returns an empty
        /// string when the message is null, has no recipients or the text is blank, and it trims
        /// the result. subjectMode true skips the HTML footer, so a subject line never receives
        /// markup. Values are gathered in region blocks and substituted at the end; a block whose
        /// source object is absent leaves its values empty, so those tokens disappear rather than
        /// staying in the text.
        /// </summary>
        public static string FillParameters(XafApplication application, IObjectSpace os, string text, MailSenderMessage message, MailMessageRecipient recipient, bool subjectMode = false)
        {
            if (message == null || message.MailMessageRecipientCollection == null || !message.MailMessageRecipientCollection.Any()) return string.Empty;
            if (Helpers.Helpers.IsNullOrWhiteSpace(text)) return string.Empty;

            // Recipient fields are trimmed, and blank ones become empty: a name with surrounding
            // spaces loses them, and a missing title simply removes {RecipientTitle}.
            // String.Replace is ordinal and case-sensitive, so a token with different casing is
            // not matched.
            text = text.Replace("{RecipientFirstName}", !Helpers.Helpers.IsNullOrWhiteSpace(recipient.Name) ? recipient.Name.Trim() : string.Empty);
            text = text.Replace("{RecipientLastName}", !Helpers.Helpers.IsNullOrWhiteSpace(recipient.LastName) ? recipient.LastName.Trim() : string.Empty);
            text = text.Replace("{RecipientTitle}", !Helpers.Helpers.IsNullOrWhiteSpace(recipient.Title) ? recipient.Title.Trim() : string.Empty);

            // Collects attachment names from internal files and external paths, joined with a
            // comma and a space. Path.GetFileName drops an external path's directory part, so a
            // path ending in report.pdf contributes just report.pdf.
            List<string> files = new List<string>();
            foreach (var file in message.InternalFileAttachmentCollection)
            {
                files.Add(file.File.FileName);
            }
            foreach (var file in message.MailMessageExternalAttachmentCollection)
            {
                files.Add(Path.GetFileName(file.FilePath));
            }
            text = text.Replace("{Files}", string.Join(", ", files));

            // The footer is added only to bodies, and only when the session setting is on. It
            // works by replacing the closing body tag with the footer followed by the tag. A body
            // without "</body>" gets no footer, and every occurrence of the tag would get one.
            if (SessionParametersUser.MailSenderAddSentWithEvvavo && !subjectMode)
            {
                string footerFront = "<br/><br/>" +
                    "<p style=\"color: #8C8C8C; font-size: 12px\">Sent with " +
                    "<a style=\"color: #ff6600;\" href=\"https://evvavo.example/products/evvavo/\" target=\"_blank\">EvvaVo software</a>" +
                    " - progressive TMS for freelancers and small teams</p>";
                footerFront = footerFront + Environment.NewLine + "</body>";
                text = text.Replace("</body>", footerFront);
            }

            // Every token value starts empty, so any section whose source object is missing
            // substitutes an empty string in the final replacement passes.
            string invoiceNumber = string.Empty;
            string invoiceDate = string.Empty;
            string assignmentDate = string.Empty;
            string invoiceTerm = string.Empty;
            string invoiceAmount = string.Empty;
            string invoiceTermAmount = string.Empty;
            string invoiceCurrency = string.Empty;
            string invoiceCurrencyEvvavo = string.Empty;
            string assignmentNumber = string.Empty;
            string AssignmentDeadline = string.Empty;
            string AssignmentDeadlineTime = string.Empty;
            string AssignmentDeadlineLocal = string.Empty;
            string assignmentPONumber = string.Empty;
            string assignmentJobName = string.Empty;
            string assignmentWeightedVolume = string.Empty;
            string assignmentSpecialization = string.Empty;
            string assignmentLanguagePair = string.Empty;
            string assignmentServices = string.Empty;
            string assignmentAmount = string.Empty;
            string assignmentCurrency = string.Empty;
            string assignmentInstructions = string.Empty;
            string assignmentURL = string.Empty;
            string jobNumber = string.Empty;
            string jobDate = string.Empty;
            string jobDeadline = string.Empty;
            string jobPONumber = string.Empty;
            string jobName = string.Empty;
            string jobWeightedVolume = string.Empty;
            string jobSpecialization = string.Empty;
            string quoteItemsInfo = string.Empty;
            string jobAmount = string.Empty;
            string jobCurrency = string.Empty;
            string jobServices = string.Empty;
            string jobLanguagePair = string.Empty;
            string jobInstructions = string.Empty;
            string jobCustomerName = string.Empty;
            string quoteNumber = string.Empty;
            string quoteDate = string.Empty;
            string quoteDueDate = string.Empty;
            string quoteDeliveryDate = string.Empty;
            string QuoteJobTitle = string.Empty;
            string QuoteAmount = string.Empty;
            string QuoteCurrency = string.Empty;
            string QuotePaymentPolicy = string.Empty;
            string projectNumber = string.Empty;
            string projectDate = string.Empty;
            string projectTerm = string.Empty;
            string projectCustomer = string.Empty;
            string projectCustomerContact = string.Empty;
            string quoteResponsiblePerson = string.Empty;
            string projectJobName = string.Empty;
            string projectSpecialization = string.Empty;
            string projectPONumber = string.Empty;
            string projectSourceLanguage = string.Empty;
            string projectSourceLanguageISO2 = string.Empty;
            string projectTargetLanguagesISO2 = string.Empty;
            string projectTotalAmount = string.Empty;
            string projectTotalAmountCurrency = string.Empty;
            string projectTotalAveVolume = string.Empty;
            string targetLanguages = string.Empty;
            string allFiles = string.Empty;

            string AssignmentVendorPickAmount = string.Empty;

            // The first User that the object space returns supplies the user tokens and the portal
            // base address. It is null when no User exists.
            User localUser = (User)os.GetObjects<User>().FirstOrDefault();

            #region Invoice
            // Only the first invoice in the collection feeds the invoice tokens. "d" is the
            // current culture's short date pattern, and "n2" is a grouped number with two
            // decimals; for example, 1234.5 becomes 1,234.50 under en-US.
            if (message.InvoiceCollection.Any()) //Invoice
            {
                invoiceNumber = message.InvoiceCollection[0].Number;
                invoiceDate = message.InvoiceCollection[0].Date.ToString("d");
                invoiceTerm = message.InvoiceCollection[0].Term.ToString("d");
                invoiceAmount = message.InvoiceCollection[0].Amount.ToString("n2");
                invoiceTermAmount = message.InvoiceCollection[0].AmountDue.ToString("n2");
                invoiceCurrency = message.InvoiceCollection[0].Currency.Name;
                invoiceCurrencyEvvavo = message.InvoiceCollection[0].Currency.Symbol;
            }
            #endregion Invoice

            #region Assignment
            if (message.Assignment != null) //Asisgnment details
            {
                // The culture for assignment numbers is chosen in rising priority: the thread
                // culture, then the model's PreferredCulture, then the contractor's LanguageCode.
                // An unknown culture name makes the CultureInfo constructor throw. Only the
                // weighted volume, the amount and the pick amount use ci; the dates in this block
                // use the thread culture.
                CultureInfo ci = Thread.CurrentThread.CurrentCulture;
                if (application != null)
                {
                    var modelApplication = (IModelExtenderApplication)application.Model;
                    if (modelApplication != null && !Helpers.Helpers.IsNullOrWhiteSpace(modelApplication.PreferredCulture))
                    {
                        ci = new System.Globalization.CultureInfo(modelApplication.PreferredCulture);
                    }
                }
                if (message.Assignment.Contractor != null && !Helpers.Helpers.IsNullOrWhiteSpace(message.Assignment.Contractor.LanguageCode))
                {
                    ci = new System.Globalization.CultureInfo(message.Assignment.Contractor.LanguageCode);
                }
                // Falls back to the thread culture when the chosen culture reports a blank display
                // name.
                if (Helpers.Helpers.IsNullOrWhiteSpace(ci.DisplayName))
                {
                    ci = Thread.CurrentThread.CurrentCulture;
                }

                assignmentNumber = message.Assignment.Number;
                assignmentDate = message.Assignment.Date.ToString("d");
                // Deadline tokens are filled only when Term has a value. The local variant formats
                // TermLocal with the general "g" pattern (short date plus short time), using the
                // contractor's culture when a language code is set.
                if (message.Assignment.Term != null)
                {
                    AssignmentDeadline = message.Assignment.Term.Value.ToString("d");
                    AssignmentDeadlineTime = message.Assignment.Term.Value.ToString("HH:mm");
                    if (message.Assignment.Contractor!=null && !Helpers.Helpers.IsNullOrWhiteSpace(message.Assignment.Contractor.LanguageCode))
                    {
                        System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(message.Assignment.Contractor.LanguageCode);
                        AssignmentDeadlineLocal = message.Assignment.TermLocal.Value.ToString("g", culture);
                    }
                    else
                    {
                        AssignmentDeadlineLocal = message.Assignment.TermLocal.Value.ToString("g");
                    }
                }
                assignmentPONumber = message.Assignment.PONumber;
                assignmentJobName = message.Assignment.JobName;
                // Every digit in this custom pattern is optional. For example, 12345.678 becomes
                // 12,345.68 in en-US and 12.345,68 in de-DE, and zero becomes an empty string.
                assignmentWeightedVolume = message.Assignment.WeightQuantity.ToString("###,###,###,###,###.##", ci);
                if (message.Assignment.Instructions != null)
                    assignmentInstructions = message.Assignment.Instructions;
                assignmentAmount = message.Assignment.Amount.ToString("n2", ci);
                if (message.Assignment.Currency != null)
                    assignmentCurrency = message.Assignment.Currency.Name;

                // Takes the distinct names of work types across the assignment details, in
                // first-seen order, skipping details without a work type. For example, two
                // Translation rows and one Proofreading row give "Translation, Proofreading".
                var workings = message.Assignment.TranslationAssignmentDetailCollection.Where(x => x.WorkingType != null).Select(x => x.WorkingType.Name).Distinct().ToList();
                if (workings.Any())
                {
                    assignmentServices = string.Join(", ", workings);
                }
                if (message.Assignment.TranslationJob != null)
                {
                    if (message.Assignment.TranslationJob.Field != null)
                    {
                        assignmentSpecialization = message.Assignment.TranslationJob.Field.FullPath;
                    }
                    if (message.Assignment.TranslationJob.LanguageCombination != null)
                    {
                        assignmentLanguagePair = message.Assignment.TranslationJob.LanguageCombination.Name;
                    }
                }
                if (!Helpers.Helpers.IsNullOrWhiteSpace(text))
                {
                    // The portal link is built only when the text uses the token and the User has
                    // a WebPortal value. A trailing slash is ensured before the XAF view fragment
                    // is appended with the assignment Id as ObjectKey. The address is then wrapped
                    // in an anchor that opens in a new tab.
                    if (text.Contains("{AssignmentURL}"))
                    {
                        if (localUser != null && !Helpers.Helpers.IsNullOrWhiteSpace(localUser.WebPortal))
                        {
                            string webPortal = localUser.WebPortal;
                            if (webPortal.Length > 0)
                            {
                                if (webPortal[webPortal.Length - 1] != '/')
                                {
                                    webPortal += "/";
                                }
                            }
                            webPortal = webPortal + "#ViewID=TranslationAssignment_DetailView&" + "ObjectKey=" + message.Assignment.Id;
                            webPortal = "<a href=\"" + webPortal + "\" target=\"_blank\">Click to view assignment details</a>";
                            assignmentURL = webPortal;
                        }
                    }
                }

                if (!Helpers.Helpers.IsNullOrWhiteSpace(text))
                {
                    // Looked up only when the token is used. It finds the first pick whose
                    // contractor's Email equals the recipient's Email exactly, so one template
                    // shows each vendor their own estimate; with no match the token becomes empty.
                    // For example, an estimate of 150 with a currency named EUR gives "150.00 EUR"
                    // under en-US, because "n" uses the culture's default decimals.
                    if (text.Contains("{AssignmentVendorPickAmount}"))
                    {
                        TranslationAssignmentPick pick = message.Assignment.TranslationAssignmentPickCollection.Where(x=>x.Contractor!=null && x.Contractor.Email==recipient.Email).FirstOrDefault();
                        string tmpAmount = string.Empty;
                        if (pick!=null)
                        {
                            tmpAmount = pick.EstimatedAmount.ToString("n", ci);
                            if (pick.EstimatedAmountCurrency != null)
                            {
                                tmpAmount = tmpAmount + " " + pick.EstimatedAmountCurrency.Name;
                            }
                        }
                        AssignmentVendorPickAmount = tmpAmount;
                    }
                }
            }
            #endregion Assignment

            #region Job
            // Job values use the thread culture throughout, unlike the assignment block's ci.
            if (message.Job != null) //Job details
            {
                jobNumber = message.Job.Number;
                jobDate = message.Job.Date.ToString("d");
                if (message.Job.Term != null)
                {
                    jobDeadline = message.Job.Term.Value.ToString("d");
                }
                jobName = message.Job.ProjectName;
                jobPONumber = message.Job.PONumber;
                jobWeightedVolume = message.Job.WeightQuantity.ToString("###,###,###,###,###.##");
                if (message.Job.Field != null)
                    jobSpecialization = message.Job.Field.FullPath;
                jobAmount = message.Job.Amount.ToString("n2");
                if (message.Job.Currency != null)
                    jobCurrency = message.Job.Currency.Name;
                if (message.Job.Customer != null)
                {
                    jobCustomerName = message.Job.Customer.Name;
                }
                if (message.Job.LanguageCombination != null)
                {
                    jobLanguagePair = message.Job.LanguageCombination.Name;
                }
                // Builds the same distinct, first-seen list of work type names as the assignment
                // block, here from the job's detail rows.
                var workings = message.Job.TranslationJobDetailCollection.Where(x => x.WorkingType != null).Select(x => x.WorkingType.Name).Distinct().ToList();
                if (workings.Any())
                {
                    jobServices = string.Join(", ", workings);
                }
                if (message.Job.Instructions != null)
                    jobInstructions = message.Job.Instructions;
            }
            
            #endregion Job

            #region Quote
            if (message.Quote != null) //Quote
            {
                quoteNumber = message.Quote.Number;
                quoteDate = message.Quote.Date.ToString("d");
                quoteDueDate = message.Quote.QuoteDueDate.ToString("d");
                // DeliveryDate is inserted as text without formatting, while Date and QuoteDueDate
                // use the short date pattern.
                quoteDeliveryDate = message.Quote.DeliveryDate;
                QuoteJobTitle = message.Quote.JobTitle;
                QuotePaymentPolicy = message.Quote.PaymentPolicy;
                quoteResponsiblePerson = message.Quote.ResponsiblePerson == null ? string.Empty : message.Quote.ResponsiblePerson.FullName;
                QuoteAmount = message.Quote.Amount.ToString("n2");
                if (message.Quote.Currency != null)
                    QuoteCurrency = message.Quote.Currency.Name;
 
                if (!Helpers.Helpers.IsNullOrWhiteSpace(text))
                {
                    // Builds a numbered HTML list of quote items with one line per item, each
                    // ending in <br/>. A line holds the number, the work type if any, then
                    // quantity and unit times the discounted price equals the amount, with parts
                    // joined by " | ". Example under en-US: 1000 words at 0.05 with amount 50
                    // gives "1. Translation | 1,000.00 words x 0.050 = 50.00<br/>". An item
                    // without a unit leaves a double space before "x".
                    if (text.Contains("{QuoteItemsInfo}"))
                    {
                        string quoteInfo = string.Empty;
                        int count = 1;
                        foreach (QuoteItem qit in message.Quote.QuoteItemCollection)
                        {
                            string baseForm = count + ". ";
                            List<string> itemInfo = new List<string>();
                            if (qit.WorkType!=null)
                            {
                                itemInfo.Add(qit.WorkType.Name);
                            }
                            string tmpQty = qit.Quantity.ToString("n2");
                            string tmpUnit = string.Empty;
                            if(qit.Unit!=null)
                            {
                                tmpUnit = qit.Unit.Name;
                            }
                            string qtyString = tmpQty + " " + tmpUnit + " x " + qit.PriceWithDiscount.ToString("n3") + " = " + qit.Amount.ToString("n2");
                            itemInfo.Add(qtyString);
                            baseForm = baseForm + string.Join(" | ", itemInfo);
                            baseForm = baseForm + "<br/>";
                            quoteInfo = quoteInfo + baseForm;
                            count++;
                        }
                        quoteItemsInfo = quoteInfo;
                    }
                }
            }
            #endregion Quote

            #region Project
            // The project comes from the message itself or, failing that, from the job's
            // TranslationProjectBig. The outer condition guarantees that one of them is non-null
            // before its members are read.
            if (message.Project != null || (message.Job!=null && message.Job.TranslationProjectBig!=null)) //Project
            {
                TranslationProject project = message.Project;
                if (project == null)
                {
                    if (message.Job != null && message.Job.TranslationProjectBig != null)
                    {
                        project = message.Job.TranslationProjectBig;
                    }
                }
                projectNumber= project.DocNum.ToString();
                projectDate = project.Date.ToString("d");
                if (project.Term != null)
                {
                    projectTerm = project.Term.Value.ToString("d");
                }
                if (project.Customer != null)
                {
                    projectCustomer = project.Customer.Name;
                }
                if (project.CustomerContact != null)
                {
                    projectCustomerContact = project.CustomerContact.FullName;
                }
                projectJobName = project.ProjectName;
                if (project.Field != null)
                    projectSpecialization = project.Field.FullPath;
                projectPONumber = project.PONumber;
                if (project.SourceLanguage != null)
                {
                    projectSourceLanguage = project.SourceLanguage.Name;
                    projectSourceLanguageISO2 = project.SourceLanguage.Iso2;
                }
                // Names and ISO codes are de-duplicated and sorted separately, so their positions
                // need not line up. For example, German (de) and French (fr) give "French, German"
                // and "de, fr".
                if (project.TargetLanguageCollection.Any())
                {
                    targetLanguages = string.Join(", ", project.TargetLanguageCollection.Select(x => x.Name).Distinct().OrderBy(x => x));
                    projectTargetLanguagesISO2 = string.Join(", ", project.TargetLanguageCollection.Select(x => x.Iso2).Distinct().OrderBy(x => x));
                }
                projectTotalAmount = project.Amount.ToString("n2");
                // The currency comes from the project's User rather than from the project. With no
                // user or no currency, the token is emptied.
                if (project.User?.Currency != null)
                { 
                    projectTotalAmountCurrency = project.User.Currency.Name;
                }
                // The {ProjectAverageVolume} value is the sum of the jobs' weighted quantities;
                // for example, jobs of 1200 and 800 give 2,000.00 under en-US.
                projectTotalAveVolume = project.TranslationJobCollection.Sum(x => x.WeightQuantity).ToString("n2");
            }
            #endregion Project

            List<string> files2 = new List<string>();
            foreach (var file in message.InternalFileAttachmentCollection)
            {
                files2.Add(file.FileName);
            }
            foreach (var file in message.MailMessageExternalAttachmentCollection)
            {
                files2.Add(Path.GetFileName(file.FilePath));
            }
            allFiles = string.Join("; ", files2);

            // User tokens are replaced only when a User exists. A null field removes its token,
            // because String.Replace treats a null replacement as an empty string.
            if (localUser != null)
            {
                text = text.Replace("{UserFirstName}", localUser.FirstName); 
                text = text.Replace("{UserLastName}", localUser.LastName);
                text = text.Replace("{UserCompany}", localUser.CompanyName);
                text = text.Replace("{UserAddress}", localUser.Address);
                text = text.Replace("{UserEmail}", localUser.Email);
                text = text.Replace("{UserPhone}", localUser.Phone);
                text = text.Replace("{UserWeb}", localUser.Web);
                text = text.Replace("{UserWebPortal}", localUser.WebPortal);
                text = text.Replace("{UserSkype}", localUser.Skype);
                text = text.Replace("{UserWebLinkedin}", localUser.WebLinkedIn);
                text = text.Replace("{UserWebTwitter}", localUser.WebTwitter);
                text = text.Replace("{UserWebFacebook}", localUser.WebFacebook);
                text = text.Replace("{UserWebProz}", localUser.WebProz);
            }

            string senderFirstName = string.Empty;
            string senderLastName = string.Empty;
            string senderEmail = string.Empty;
            // The sender is resolved from the message's job, or else from the assignment's job.
            // That job's ResponsiblePerson wins; otherwise the responsible contractor of the job's
            // project is used.
            TranslationJob job = message.Job;
            if (job == null)
            {
                if (message.Assignment != null && message.Assignment.TranslationJob!=null)
                {
                    job = message.Assignment.TranslationJob;
                }
            }

            if (job!=null)
            {
                if (job.ResponsiblePerson != null)
                {
                    senderFirstName = job.ResponsiblePerson.Name;
                    senderLastName = job.ResponsiblePerson.LastName;
                    senderEmail = job.ResponsiblePerson.Email;
                }
                else if (job.TranslationProjectBig!=null && job.TranslationProjectBig.ResponsiblePerson!=null)
                {
                    Contractor cont = job.TranslationProjectBig.ResponsiblePerson;
                    senderFirstName = cont.Name;
                    senderLastName = cont.LastName;
                    senderEmail = cont.Email;
                }
            }

            // Each sender field that is still blank falls back on its own to the logged-in
            // security user, then to that user's contractor. So the first name and the email can
            // come from different sources. The direct cast throws if the current user is of
            // another type.
            PermissionPolicyUserEvvavo curUser = (PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser;
            if (curUser != null)
            {
                if (Helpers.Helpers.IsNullOrWhiteSpace(senderFirstName))
                {
                    if (!Helpers.Helpers.IsNullOrWhiteSpace(curUser.FirstName))
                    {
                        senderFirstName = curUser.FirstName;
                    }
                    else if (curUser.Contractor != null && !Helpers.Helpers.IsNullOrWhiteSpace(curUser.Contractor.Name))
                    {
                        senderFirstName = curUser.Contractor.Name;
                    }
                }
                if (Helpers.Helpers.IsNullOrWhiteSpace(senderLastName))
                {
                    if (!Helpers.Helpers.IsNullOrWhiteSpace(curUser.LastName))
                    {
                        senderLastName = curUser.LastName;
                    }
                    else if (curUser.Contractor != null && !Helpers.Helpers.IsNullOrWhiteSpace(curUser.Contractor.LastName))
                    {
                        senderLastName = curUser.Contractor.LastName;
                    }
                }
                if (Helpers.Helpers.IsNullOrWhiteSpace(senderEmail))
                {
                    if (!Helpers.Helpers.IsNullOrWhiteSpace(curUser.Email))
                    {
                        senderEmail = curUser.Email;
                    }
                    else if (curUser.Contractor != null && !Helpers.Helpers.IsNullOrWhiteSpace(curUser.Contractor.Email))
                    {
                        senderEmail = curUser.Contractor.Email;
                    }
                }
            }
            text = text.Replace("{SenderFirstName}", senderFirstName);
            text = text.Replace("{SenderLastName}", senderLastName);
            text = text.Replace("{SenderEmail}", senderEmail);

            // The login lookup runs only when the message has a Contractor and the text mentions
            // RecipientLogin. It takes the user name of the first security user linked to that
            // contractor by Id, or empties the token when there is none.
            if (message.Contractor != null && !Helpers.Helpers.IsNullOrWhiteSpace(text) && text.Contains("RecipientLogin"))
            {
                PermissionPolicyUserEvvavo tmpPermUser = os.GetObjects<PermissionPolicyUserEvvavo>().Where(x => x.Contractor != null && x.Contractor.Id == message.Contractor.Id).FirstOrDefault();
                if (tmpPermUser != null)
                {
                    text = text.Replace("{RecipientLogin}", tmpPermUser.UserName);
                }
                else
                {
                    text = text.Replace("{RecipientLogin}", string.Empty);
                }
            }

            // The remaining tokens are replaced in a fixed order. Because values are inserted
            // before later passes run, a value that itself contains a later token, such as
            // {JobNumber} inside the instructions, is expanded too.
            text = text.Replace("{InvoiceNumber}", invoiceNumber);
            text = text.Replace("{InvoiceDate}", invoiceDate);
            text = text.Replace("{InvoiceTerm}", invoiceTerm);
            text = text.Replace("{InvoiceFullAmount}", invoiceAmount);
            text = text.Replace("{InvoiceDueAmount}", invoiceTermAmount);
            text = text.Replace("{InvoiceCurrencyName}", invoiceCurrency);
            text = text.Replace("{InvoiceCurrencySymbol}", invoiceCurrencyEvvavo);

            text = text.Replace("{AssignmentNumber}", assignmentNumber);
            text = text.Replace("{AssignmentDate}", assignmentDate);
            text = text.Replace("{AssignmentDeadline}", AssignmentDeadline);

            text = text.Replace("{AssignmentDeadlineTime}", AssignmentDeadlineTime);
            text = text.Replace("{AssignmentDeadlineLocal}", AssignmentDeadlineLocal);

            text = text.Replace("{AssignmentPONumber}", assignmentPONumber);
            text = text.Replace("{AssignmentJobName}", assignmentJobName);
            text = text.Replace("{AssignmentWeightedVolume}", assignmentWeightedVolume);
            text = text.Replace("{AssignmentSpecialization}", assignmentSpecialization);
            text = text.Replace("{AssignmentLanguagePair}", assignmentLanguagePair);
            text = text.Replace("{AssignmentServices}", assignmentServices);
            text = text.Replace("{AssignmentAmount}", assignmentAmount);
            text = text.Replace("{AssignmentCurrency}", assignmentCurrency);
            text = text.Replace("{AssignmentInstructions}", assignmentInstructions);
            text = text.Replace("{AssignmentURL}", assignmentURL);
            text = text.Replace("{JobNumber}", jobNumber);
            text = text.Replace("{JobDate}", jobDate);
            text = text.Replace("{JobDeadline}", jobDeadline);
            text = text.Replace("{JobPONumber}", jobPONumber);
            text = text.Replace("{JobName}", jobName);
            text = text.Replace("{JobWeightedVolume}", jobWeightedVolume);
            text = text.Replace("{JobSpecialization}", jobSpecialization);
            text = text.Replace("{JobAmount}", jobAmount);
            text = text.Replace("{JobCurrency}", jobCurrency);
            text = text.Replace("{JobLanguagePair}", jobLanguagePair);
            text = text.Replace("{JobServices}", jobServices);
            text = text.Replace("{JobInstructions}", jobInstructions);

            text = text.Replace("{JobCustomerName}", jobCustomerName);
            text = text.Replace("{Files}", allFiles);
            
            text = text.Replace("{AssignmentVendorPickAmount}", AssignmentVendorPickAmount);

            text = text.Replace("{QuoteDate}", quoteDate);
            text = text.Replace("{QuoteDueDate}", quoteDueDate);
            text = text.Replace("{QuoteDeliveryTerms}", quoteDeliveryDate);
            text = text.Replace("{QuoteJobName}", QuoteJobTitle);
            text = text.Replace("{QuoteAmount}", QuoteAmount);
            text = text.Replace("{QuoteCurrency}", QuoteCurrency);
            text = text.Replace("{QuotePaymentPolicy}", QuotePaymentPolicy);
            text = text.Replace("{QuoteItemsInfo}", quoteItemsInfo);
            text = text.Replace("{QuoteNumber}", quoteNumber);
            text = text.Replace("{QuoteCreatedBy}", quoteResponsiblePerson);

            text = text.Replace("{ProjectNumber}", projectNumber);
            text = text.Replace("{ProjectDate}", projectDate);
            text = text.Replace("{ProjectTerm}", projectTerm);
            text = text.Replace("{ProjectCustomer}", projectCustomer);
            text = text.Replace("{ProjectCustomerContact}", projectCustomerContact);
            text = text.Replace("{ProjectName}", projectJobName);
            text = text.Replace("{ProjectSpecialization}", projectSpecialization);
            text = text.Replace("{ProjectPO}", projectPONumber);
            text = text.Replace("{ProjectSourceLanguage}", projectSourceLanguage);
            text = text.Replace("{ProjectSourceLanguageCode}", projectSourceLanguageISO2);
            text = text.Replace("{ProjectTargetLanguages}", targetLanguages);
            text = text.Replace("{ProjectTargetLanguageCodes}", projectTargetLanguagesISO2);
            text = text.Replace("{ProjectTotalAmount}", projectTotalAmount);
            text = text.Replace("{ProjectTotalAmountCurrency}", projectTotalAmountCurrency);
            text = text.Replace("{ProjectAverageVolume}", projectTotalAveVolume);

            // Trim removes leading and trailing whitespace, including line breaks left behind
            // where tokens at the edges became empty.
            text = text.Trim();
            return text;
        }

        /// <summary>
        /// Builds one HTML page that shows, for each recipient, the To, subject, CC and BCC lines
        /// and the personalised body, then opens it in a modal window. It does nothing when there
        /// are no recipients or no email account.
        /// </summary>
        private void MailSenderPreviewMessage_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (View == null || View.CurrentObject == null) return;
            MailSenderMessage message = (MailSenderMessage)View.CurrentObject;
            if (!message.MailMessageRecipientCollection.Any() || message.EmailAccount == null) return;
            User localUser = ObjectSpace.GetObjects<User>().FirstOrDefault();
            String fromAccount = message.EmailAccount.Name;
            string result = string.Empty;
            int count = 1;
            foreach (MailMessageRecipient recipient in message.MailMessageRecipientCollection)
            {
                // Recipients with neither To nor BCC are skipped and do not use up a message
                // number. A CC-only recipient is skipped as well.
                if (Helpers.Helpers.IsNullOrWhiteSpace(recipient.Email) && Helpers.Helpers.IsNullOrWhiteSpace(recipient.BCC))
                    continue;
                
                string email = recipient.Email;
                string cc = recipient.CC;
                string bcc = recipient.BCC;
                // When the User enables send-copy, the account's Name is appended to the displayed
                // BCC, after ", " if a BCC already exists. Only the local copy changes; the
                // recipient object keeps its BCC.
                if (localUser!=null && localUser.MailSenderSendCopy)
                {
                    if (message?.EmailAccount != null)
                    {
                        if (!Helpers.Helpers.IsNullOrWhiteSpace(bcc))
                        {
                            bcc = bcc + ", ";
                        }
                        bcc = bcc + message.EmailAccount.Name;
                    }
                }
                
                string subjectMessage = message.Subject;
                // The subject is filled in subject mode so that no footer markup is added to it.
                subjectMessage = FillParameters(Application, ObjectSpace, subjectMessage, message, recipient, true);

                string htmlMessage = FillParameters(Application, ObjectSpace, message.Text, message, recipient, false);

                // Each block is headed "Message n", numbered only over the recipients that were
                // not skipped.
                result = result + "<h1 align=\"center\">Message " + count + "</h1>";
                result = result + "<p>To: " + email + "</p>" + Environment.NewLine;
                result = result + "<h3>Subject: " + subjectMessage + "</h3>" + Environment.NewLine;
                if (!Helpers.Helpers.IsNullOrWhiteSpace(cc))
                {
                    result = result + "<p style=\"color:grey\">Copy: " + cc + "</p>" + Environment.NewLine;
                }
                if (!Helpers.Helpers.IsNullOrWhiteSpace(bcc))
                {
                    result = result + "<p style=\"color:grey\">Bcc: " + bcc + "</p>" + Environment.NewLine;
                }
                result = result + "<hr/>" + htmlMessage;
                result = result + "<br/><br/><hr/><br/><br/>";
                count++;
            }

            // The preview text is held by a non-persistent object in its own object space and
            // shown through the HTML detail view, so nothing is written to the database.
            IObjectSpace os = Application.CreateObjectSpace(typeof(NPSimpleMessage));
            NPSimpleMessage nsm = os.CreateObject<NPSimpleMessage>();
            nsm.Message = result;

            DetailView dv = Application.CreateDetailView(os, "NPSimpleMessage_DetailView_Html", false, nsm);
            dv.Caption = "Messages preview";
            e.ShowViewParameters.CreatedView = dv;
            e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
        }

        /// <summary>
        /// Sends every selected object that resolves to a MailSenderMessage with an email account.
        /// Objects that fail either check are dropped without a message.
        /// </summary>
        private void MailSenderSendMessage_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (View == null || View.SelectedObjects.Count < 1)
                return;

            List<MailSenderMessage> messages = new List<MailSenderMessage>();
            foreach (object obj in this.View.SelectedObjects)
            {
                MailSenderMessage message = Helpers.Helpers.GetSelectedObjectByType<MailSenderMessage>(obj, ObjectSpace);
                if (message != null && message.EmailAccount != null)
                {
                    messages.Add(message);
                }
            }
            if (!messages.Any())
            {
                return;
            }
            
            // Shows a progress indicator for the whole batch; it is stopped once after the loop.
            LongOperations.StartLongTermOperation(Application, "Sending messages");
            int counter = 0;
            int errors = 0;
            StringBuilder sbMessages = new StringBuilder();
            foreach (var message in messages)
            {
                // The helper returns a pair: Key is true on success, and otherwise Value carries
                // an error text that is collected for the summary. A failure does not stop the
                // remaining messages.
                var res = Helpers.HelpersMail.SendMailSenderMessage(Application, ObjectSpace, message);
                if (res.Key)
                {
                    counter++;
                }
                else
                {
                    errors++;
                    sbMessages.AppendLine(res.Value);
                };
            }
            LongOperations.StopLongOperation(Application);
            // Commits anything left pending in the object space after sending. Doing so also
            // clears IsModified, which lifts the "Unsaved" block on this action.
            if (ObjectSpace.IsModified)
                ObjectSpace.CommitChanges();

            // Any success shows the localized summary, with counter and errors as format
            // arguments, and appends the error texts when some sends failed. If nothing succeeded,
            // only an error box is shown, and when the list produced neither successes nor errors
            // nothing is shown.
            if (counter > 0)
            {
                string mess = string.Format(CaptionHelper.GetLocalizedText("Captions\\mail", "Mail_send_finish"), counter, errors);
                if (errors > 0)
                {
                    mess = mess + Environment.NewLine + "Errors:" + Environment.NewLine + sbMessages;
                }
                Helpers.Helpers.ShowMessage(Application, mess, InformationType.Success, null, null, true);
            }
            else
            {
                if (errors > 0)
                {
                    Helpers.Helpers.ShowMessage(Application, "Errors during sending:" + Environment.NewLine + sbMessages, InformationType.Error, null, null, true);
                }
            }
        }

        /// <summary>
        /// Disposes the actions owned by components before the base controller releases its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the five actions, sets their captions and images, hooks their handlers and
        /// registers them with the controller. The Id strings are the keys the application model
        /// uses for these actions, so changing them detaches existing model customisations.
        /// TargetObjectType limits the controller to views of MailSenderMessage. Preview sets no
        /// TargetViewType, so it is not limited to detail views. RequireMultipleObjects enables
        /// Send for one or more selected objects.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.MailSederSelectFromContractors = new PopupWindowShowAction(this.components);
            this.MailSederSelectFromContacts = new PopupWindowShowAction(this.components);
            this.MailSenderSaveMessageAsTemplate = new SimpleAction(this.components);
            this.MailSenderPreviewMessage = new SimpleAction(this.components);
            this.MailSenderSendMessage = new SimpleAction(this.components);
            // 
            // MailSederSelectFromContractors
            // 
            this.MailSederSelectFromContractors.AcceptButtonCaption = null;
            this.MailSederSelectFromContractors.CancelButtonCaption = null;
            this.MailSederSelectFromContractors.Caption = "Add recipients from contractors list";
            this.MailSederSelectFromContractors.ConfirmationMessage = null;
            this.MailSederSelectFromContractors.Id = "MailSederSelectFromContractors";
            this.MailSederSelectFromContractors.ImageName = "spr.cat_contractor";
            this.MailSederSelectFromContractors.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.MailSederSelectFromContractors.TargetViewType = ViewType.DetailView;
            this.MailSederSelectFromContractors.ToolTip = null;
            this.MailSederSelectFromContractors.TypeOfView = typeof(DetailView);
            this.MailSederSelectFromContractors.CustomizePopupWindowParams += new CustomizePopupWindowParamsEventHandler(this.selectFromContractorsAction_CustomizePopupWindowParams);
            this.MailSederSelectFromContractors.Execute += new PopupWindowShowActionExecuteEventHandler(this.selectFromContractorsAction_Execute);
            // 
            // MailSederSelectFromContacts
            // 
            this.MailSederSelectFromContacts.AcceptButtonCaption = null;
            this.MailSederSelectFromContacts.CancelButtonCaption = null;
            this.MailSederSelectFromContacts.Caption = "Add recipients from client contacts list";
            this.MailSederSelectFromContacts.ConfirmationMessage = null;
            this.MailSederSelectFromContacts.Id = "MailSederSelectFromContacts";
            this.MailSederSelectFromContacts.ImageName = "BO_Employee";
            this.MailSederSelectFromContacts.PaintStyle = DevExpress.ExpressApp.Templates.ActionItemPaintStyle.CaptionAndImage;
            this.MailSederSelectFromContacts.TargetViewType = ViewType.DetailView;
            this.MailSederSelectFromContacts.ToolTip = null;
            this.MailSederSelectFromContacts.TypeOfView = typeof(DetailView);
            this.MailSederSelectFromContacts.CustomizePopupWindowParams += new CustomizePopupWindowParamsEventHandler(this.selectFromContactsAction_CustomizePopupWindowParams);
            this.MailSederSelectFromContacts.Execute += new PopupWindowShowActionExecuteEventHandler(this.selectFromContactsAction_Execute);
            // 
            // MailSenderSaveMessageAsTemplate
            // 
            this.MailSenderSaveMessageAsTemplate.Caption = "Save as a template";
            this.MailSenderSaveMessageAsTemplate.Category = "Save";
            this.MailSenderSaveMessageAsTemplate.ConfirmationMessage = null;
            this.MailSenderSaveMessageAsTemplate.Id = "MailSenderSaveMessageAsTemplate";
            this.MailSenderSaveMessageAsTemplate.ImageName = "other.savetemplate";
            this.MailSenderSaveMessageAsTemplate.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            this.MailSenderSaveMessageAsTemplate.TargetViewType = ViewType.DetailView;
            this.MailSenderSaveMessageAsTemplate.ToolTip = "Save current message as a template";
            this.MailSenderSaveMessageAsTemplate.TypeOfView = typeof(DetailView);
            this.MailSenderSaveMessageAsTemplate.Execute += new SimpleActionExecuteEventHandler(this.MailSenderSaveMessageAsTemplate_Execute);
            // 
            // MailSenderPreviewMessage
            // 
            this.MailSenderPreviewMessage.Caption = "Preview final message";
            this.MailSenderPreviewMessage.ConfirmationMessage = null;
            this.MailSenderPreviewMessage.Id = "MailSenderPreviewMessage";
            this.MailSenderPreviewMessage.ImageName = "Preview";
            this.MailSenderPreviewMessage.SelectionDependencyType = SelectionDependencyType.RequireSingleObject;
            this.MailSenderPreviewMessage.ToolTip = "Displays all messages as they will be sent to recipients, with all variables replaced by their actual values";
            this.MailSenderPreviewMessage.Execute += new SimpleActionExecuteEventHandler(this.MailSenderPreviewMessage_Execute);
            // 
            // MailSenderSendMessage
            // 
            this.MailSenderSendMessage.Caption = "Send message(s)";
            this.MailSenderSendMessage.Category = "Edit";
            this.MailSenderSendMessage.ConfirmationMessage = "Send message to all listed recipients including all attached files?";
            this.MailSenderSendMessage.Id = "MailSenderSendMessage";
            this.MailSenderSendMessage.ImageName = "Actions_Send";
            this.MailSenderSendMessage.SelectionDependencyType = SelectionDependencyType.RequireMultipleObjects;
            this.MailSenderSendMessage.ToolTip = "Send current or selected messages to all recipients";
            this.MailSenderSendMessage.Execute += new SimpleActionExecuteEventHandler(this.MailSenderSendMessage_Execute);
            // 
            // MailSenderController
            // 
            this.Actions.Add(this.MailSederSelectFromContractors);
            this.Actions.Add(this.MailSederSelectFromContacts);
            this.Actions.Add(this.MailSenderSaveMessageAsTemplate);
            this.Actions.Add(this.MailSenderPreviewMessage);
            this.Actions.Add(this.MailSenderSendMessage);
            this.TargetObjectType = typeof(MailSenderMessage);
            this.TypeOfView = typeof(View);
        }
    }
}
