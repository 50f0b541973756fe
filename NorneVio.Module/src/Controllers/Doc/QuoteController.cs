/*
 * Turns a quote and its line items into translation jobs and projects, changes quote status, and
 * builds customer messages, each through a toolbar action wired in InitializeComponent. Quote
 * edits go through the view's ObjectSpace, while new jobs, projects, dialogs and mail messages
 * live in separately created object spaces and are brought across with GetObject. Jobs are grouped
 * by the quote item's Language, so each distinct language value yields one job, and
 * QuoteAcceptCreateJobs is the shared job builder for the accept and create-project actions.
 * Several handlers commit the quote first so the other object spaces read its saved state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Editors;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.ExpressApp.Updating;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;

namespace NorneVio.Module.Controllers.Doc
{
    public partial class QuoteController : ViewController
    {
        /// <summary>
        /// Binds the controller to Quote views only; the actions and their handlers are created in
        /// InitializeComponent.
        /// </summary>
        public QuoteController()
        {
            InitializeComponent();
            TargetObjectType = typeof(Quote);
        }
        /// <summary>
        /// Shows or hides the mail-and-notify action according to the first UISettings record.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.
            UISettings settings = ObjectSpace.GetObjects<UISettings>().FirstOrDefault();
            // With no UISettings record the "UISettings" key is never set, so the action keeps
            // whatever activity other keys give it.
            if (settings != null)
            {
                if (!settings.MailSender)
                {
                    QuoteWriteMessageAction.Active["UISettings"] = false;
                }
                else
                {
                    QuoteWriteMessageAction.Active["UISettings"] = true;
                }
            }
        }
        /// <summary>
        /// A view passed in through this view's Tag is shown as a popup when its current object is
        /// an NPImportAnalysisResults.
        /// </summary>
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
            if (this.View.Tag is View)
            {
                View viewWin = (View)View.Tag;

                if (viewWin.CurrentObject is NPImportAnalysisResults)
                {
                    Application.ShowViewStrategy.ShowViewInPopupWindow(viewWin, null, null);
                }
            }
        }
        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }
        /// <summary>
        /// Marks the quote accepted and creates one TranslationJob per distinct item language,
        /// copying every item of that language as a job detail. Example: items EN-DE, EN-DE, EN-FR
        /// give two jobs, the first with two details and the second with one.
        /// </summary>
        private void QuoteCreateJobAction_Execute(System.Object sender, SimpleActionExecuteEventArgs e)
        {
            Quote quote = Helpers.Helpers.GetSelectedObjectByType<BusinessObjects.Doc.Quote>(View.CurrentObject, ObjectSpace);
            if (quote == null)
            {
                return;
            }
            // The status change is committed before the jobs are built, so the quote stays
            // accepted even when it has no items and the method returns below.
            quote.Status = QuoteStatus.Accepted; 
            ObjectSpace.CommitChanges();
            // Jobs are built in their own object space, so each quote reference must be fetched
            // into it with GetObject.
            IObjectSpace os1 = Application.CreateObjectSpace();
            var languages = quote.QuoteItemCollection.Select(x => x.Language).Distinct().ToList();
            // The early return comes before the long-operation indicator starts, so nothing is
            // left running when there are no items.
            if (!languages.Any())
            {
                return;
            }
            LongOperations.StartLongTermOperation(Application, "Creating jobs...");

            StringBuilder sb = new StringBuilder();
            foreach (var lang in languages)
            {
                TranslationJob job = os1.CreateObject<TranslationJob>();
                job.Customer = os1.GetObject(quote.Customer);
                job.Currency = os1.GetObject(quote.Currency);
                job.CustomerContact = os1.GetObject(quote.CustomerContact);
                // Quote, attachments and optional project are linked by reference, while the job
                // title is copied as a plain value.
                job.Quote = os1.GetObject(quote);
                job.ProjectName = quote.JobTitle;
                if (quote.TranslationProject != null)
                {
                    job.TranslationProjectBig = os1.GetObject(quote.TranslationProject);
                }
                // A null language still produces a job, holding the items that have no language,
                // but its LanguageCombination is left empty.
                if (lang != null)
                {
                    job.LanguageCombination = os1.GetObject(lang);
                }
                foreach (InternalFileAttachment att in quote.InternalFileAttachmentCollection)
                {
                    job.InternalFileAttachmentCollection.Add(os1.GetObject(att));
                }
                // Setting the detail's TranslationProject is what ties it to the job; the detail
                // is not added to the job's collection here.
                foreach (var item in quote.QuoteItemCollection.Where(x => x.Language == lang))
                {
                    TranslationJobDetail detail = os1.CreateObject<TranslationJobDetail>();
                    detail.TranslationProject = job;
                    detail.WorkingType = os1.GetObject(item.WorkType);
                    detail.Unit = os1.GetObject(item.Unit);
                    detail.Notes = item.Description;
                    detail.Quantity = item.Quantity;
                    detail.Rate = item.Price;
                    detail.DiscountMarkup = item.DiscountPercent;
                    detail.RateWithDiscountMarkup = item.PriceWithDiscount;
                    detail.Amount = item.Amount;
                }
                // With exactly one language the job is not saved; it opens in a detail view so the
                // user can review and save it.
                if (languages.Count == 1)
                {
                    DetailView dv = Application.CreateDetailView(os1, job);
                    e.ShowViewParameters.CreatedView = dv;
                    continue;
                }

                // With several languages each job is saved and committed on its own, and its
                // display text is collected for the summary message.
                job.Save();
                os1.CommitChanges();
                sb.AppendLine(job.Str);
            }
            if (languages.Count > 1)
            {
                string message = CaptionHelper.GetLocalizedText(@"Messages\Quote", "JobCreated");
                message += Environment.NewLine;
                message += Environment.NewLine;
                message += sb;
                Helpers.Helpers.ShowMessage(Application, message, InformationType.Info, null, null, true);
            }
            LongOperations.StopLongOperation(Application);
        }

        /// <summary>
        /// Applies the chosen status to every selected quote, then commits them all with a single
        /// commit.
        /// </summary>
        private void QuoteChangeStatus_Execute(Object sender, SingleChoiceActionExecuteEventArgs e)
        {
            foreach (object o in e.SelectedObjects)
            {
                Quote quote = Helpers.Helpers.GetSelectedObjectByType<Quote>(o, ObjectSpace);
                if (quote != null)
                {
                    // The ids must match the ChoiceActionItem ids set in InitializeComponent; any
                    // other id leaves the status unchanged.
                    string itemid = e.SelectedChoiceActionItem.Id;
                    if (itemid == "prepare")
                    {
                        quote.Status = QuoteStatus.Prepare;
                    }
                    else if (itemid == "sent")
                    {
                        quote.Status = QuoteStatus.Sent;
                    }
                    else if (itemid == "accept")
                    {
                        quote.Status = QuoteStatus.Accepted;
                    }
                    else if (itemid == "cancel")
                    {
                        quote.Status = QuoteStatus.Cancelled;
                    }
                }
            }
            ObjectSpace.CommitChanges();
        }
        /// <summary>
        /// Accepts the quote and creates jobs, wrapping them in a new project when the items span
        /// more than one language or the user setting asks for it. It then notifies about the
        /// acceptance and commits.
        /// </summary>
        private void QuoteAcceptQuoteAction_Execute(Object sender, SimpleActionExecuteEventArgs e)
        {
            Quote quote = Helpers.Helpers.GetSelectedObjectByType<Quote>(View.CurrentObject, ObjectSpace);
            if (quote == null)
            {
                return;
            }
            // Reloading discards unsaved edits in this object space, so the job data is built from
            // the stored quote.
            ObjectSpace.ReloadObject(quote);
            quote.Status = QuoteStatus.Accepted;
            // Counts distinct Language values on the items, with a null language counted as one
            // value; two pairs, or one pair with the setting on, take the project branch.
            var languages = quote.QuoteItemCollection.Select(x => x.Language).Distinct().Count();
            bool alwaysCreateProject = Helpers.SessionParametersUser.QuoteAlwaysCreateProjectOnAccept;
            if (languages > 1 || alwaysCreateProject)
            {
                // The project's fields come from the quote; the source language is the first
                // non-null one found among the items.
                IObjectSpace os1 = Application.CreateObjectSpace(typeof(TranslationProject));
                TranslationProject project = os1.CreateObject<TranslationProject>();
                project.Customer = os1.GetObject(quote.Customer);
                project.CustomerContact = os1.GetObject(quote.CustomerContact);
                project.ProjectName = quote.JobTitle;
                project.ResponsiblePerson = os1.GetObject(quote.ResponsiblePerson);
                project.Folder = quote.Folder;
                project.FolderFixed = quote.FolderFixed;
                project.TradosProjectId = quote.TradosProjectId;
                project.TradosProjectFilePath = quote.TradosProjectFilePath;
                var srclang = quote.QuoteItemCollection.Where(x => x.Language != null).FirstOrDefault(x => x.Language.LanguageSource != null);
                if (srclang != null)
                {
                    project.SourceLanguage = os1.GetObject(srclang.Language.LanguageSource);
                }
                // Each distinct non-null target language is added once. For items EN-DE, EN-DE and
                // EN-FR the list becomes DE and FR.
                List<Language> targets = quote.QuoteItemCollection.Where(x => x.Language != null && x.Language.LanguageTarget != null).Select(x => x.Language.LanguageTarget).Distinct().ToList();
                foreach (var l in targets)
                {
                    Language lang = os1.GetObject(l);
                    if (lang != null)
                    {
                        project.TargetLanguageCollection.Add(os1.GetObject(lang));
                    }
                }
                foreach (InternalFileAttachment att in quote.InternalFileAttachmentCollection)
                {
                    project.InternalFileAttachmentCollection.Add(os1.GetObject(att));
                }
                // Jobs are created in the same object space as the project, so a single commit
                // saves the project and its jobs together.
                QuoteAcceptCreateJobs(quote, project, os1);
                os1.CommitChanges();
                // The project is committed before it is linked, because GetObject in the view's
                // object space needs it stored to find it.
                quote.TranslationProject = ObjectSpace.GetObject(project);
                ObjectSpace.CommitChanges();
                // The view uses os1, which is already committed, so it shows the saved project.
                e.ShowViewParameters.CreatedView = Application.CreateDetailView(os1, project, true);
            }
            else
            {
                IObjectSpace os3 = Application.CreateObjectSpace(typeof(TranslationJob));
                // Here the project argument is the quote's existing project, possibly null; with
                // null, the jobs take customer and title straight from the quote.
                KeyValuePair<int, TranslationJob> kvp = QuoteAcceptCreateJobs(quote, os3.GetObject(quote.TranslationProject), os3);
                os3.CommitChanges();
                // The result's Key is the number of jobs: more than one opens the job list,
                // exactly one opens that job, and zero opens nothing.
                if (kvp.Key > 1)
                {
                    string message = CaptionHelper.GetLocalizedText(@"Messages\Quote", "QuoteAcceptResults");
                    Helpers.Helpers.ShowMessage(Application, String.Format(message, kvp.Key), InformationType.Info, null, null, true);
                    e.ShowViewParameters.CreatedView = Application.CreateListView(typeof(TranslationJob), true);
                }
                else if (kvp.Key == 1)
                {
                    e.ShowViewParameters.CreatedView = Application.CreateDetailView(os3, kvp.Value, true);
                }
                View.Refresh(true);
            }
            
            // The notification is raised through the view's object space, so the final commit
            // below stores anything it changed.
            HelpersNotifications.SendNotification(ObjectSpace, quote, "Customer accepted quote number " + quote.Number);
            if (ObjectSpace.IsModified)
            {
                ObjectSpace.CommitChanges();
            }
        }
        /// <summary>
        /// Builds one job per Language group of the quote's items and returns the number of jobs
        /// made with the last job created, or 0 and null when there are no items. The caller must
        /// commit os.
        /// </summary>
        private KeyValuePair<int, TranslationJob> QuoteAcceptCreateJobs(Quote quote, TranslationProject project, IObjectSpace os)
        {
            int i = 0;
            TranslationJob job = null;
            foreach (var group in quote.QuoteItemCollection.GroupBy(x => x.Language))
            {
                job = os.CreateObject<TranslationJob>();
                job.CustomerContact = os.GetObject(quote.CustomerContact);
                job.Currency = os.GetObject(quote.Currency);
                // Group order follows the first item of each language, so the returned job belongs
                // to the last language seen.
                job.LanguageCombination = os.GetObject(group.Key);
                job.Instructions = quote.Notes;
                job.LinkedCatToolProjectId = quote.TradosProjectId;
                job.LinkedCatToolFilePath = quote.TradosProjectFilePath;
                // When a project is given, its values take priority: customer, PO number, person,
                // field, fuzzy scheme and name are copied from it instead of the quote.
                if (project != null)
                {
                    job.Customer = project.Customer;
                    job.PONumber = project.PONumber;
                    job.ResponsiblePerson = project.ResponsiblePerson;
                    job.Field = project.Field;
                    job.FuzzyScheme = project.FuzzyScheme;
                    job.ProjectName = project.ProjectName;
                    job.TranslationProjectBig = os.GetObject(project);
                }
                else
                {
                    job.Customer = os.GetObject(quote.Customer);
                    job.ProjectName = quote.JobTitle;
                }
                job.Quote = os.GetObject(quote);
                foreach (var item in group)
                {
                    TranslationJobDetail detail = os.CreateObject<TranslationJobDetail>();
                    detail.TranslationProject = job;
                    detail.WorkingType = os.GetObject(item.WorkType);
                    detail.Unit = os.GetObject(item.Unit);
                    detail.Quantity = item.Quantity;
                    detail.Rate = item.Price;
                    detail.DiscountMarkup = item.DiscountPercent;
                    detail.Amount = item.Amount;
                    // Unlike the create-job action, no discounted rate is copied here, and each
                    // detail is also added to the job's collection.
                    job.TranslationJobDetailCollection.Add(detail);

                }
                foreach (InternalFileAttachment att in quote.InternalFileAttachmentCollection)
                {
                    job.InternalFileAttachmentCollection.Add(os.GetObject(att));
                }
                // DoTransactions runs on each finished job after its details and attachments are
                // attached.
                job.DoTransactions();
                i++;
            }
            return new KeyValuePair<int, TranslationJob>(i, job);
        }

        /// <summary>
        /// Asks for an optional reason, then cancels the quote, stores any reason as a message,
        /// notifies and commits. All of this happens only in the popup's accept callback.
        /// </summary>
        private void QuoteDeclineQuoteAction_Execute(Object sender, SimpleActionExecuteEventArgs e)
        {
            Quote quote = Helpers.Helpers.GetSelectedObjectByType<Quote>(View.CurrentObject, ObjectSpace);
            if (quote == null)
            {
                return;
            }
            // The reload happens before the dialog opens, so unsaved edits are dropped even if the
            // user then closes the dialog without accepting.
            ObjectSpace.ReloadObject(quote);
            string caption = CaptionHelper.GetLocalizedText(@"Messages\Quote", "QuoteDeclineQuestion");

            // The dialog object lives in its own object space, which is never committed, so only
            // its typed string is used.
            IObjectSpace os = Application.CreateObjectSpace(typeof(DialogOneString));
            DialogOneString dlg = os.CreateObject<DialogOneString>();
            DetailView dd = Application.CreateDetailView(os, dlg);
            dd.Caption = caption;
            Application.ShowViewStrategy.ShowViewInPopupWindow(dd, delegate ()
            {
                quote.Status = QuoteStatus.Cancelled;
                // A blank or whitespace reason adds no message; the quote is still cancelled.
                if (!dlg.StringValue.IsNullOrWhiteSpace())
                {
                    DocumentMessage message = ObjectSpace.CreateObject<DocumentMessage>();
                    // The author is the logged-in user, cast to PermissionPolicyUserEvvavo and
                    // fetched into the view's object space.
                    message.Author = ObjectSpace.GetObject((PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser);
                    message.Date = DateTime.Now;
                    message.Message = dlg.StringValue;
                    quote.QuoteMessageCollection.Add(message);
                }
                HelpersNotifications.SendNotification(ObjectSpace, quote, "Customer declined quote number " + quote.Number);
                ObjectSpace.CommitChanges();
                View.Refresh(true);
            });
        }
        /// <summary>
        /// The choice arguments are passed on as simple-action arguments, and the two helpers use
        /// only CurrentObject and ShowViewParameters from them.
        /// </summary>
        private void QuoteWriteMessageAction_Execute(Object sender, SingleChoiceActionExecuteEventArgs e)
        {
            if (e.SelectedChoiceActionItem.Id == "mail")
            {
                SendMessageByEmail(e);
            }
            else if (e.SelectedChoiceActionItem.Id == "notify")
            {
                SendMessageByNotification(e);
            }
        }
        /// <summary>
        /// Prepares an unsaved mail message addressed to the quote's contact and opens it for
        /// editing.
        /// </summary>
        private void SendMessageByEmail(SimpleActionExecuteEventArgs e)
        {
            // Pending edits are committed first so the new object space reads the quote's current
            // values from storage.
            if (ObjectSpace.IsModified)
            {
                ObjectSpace.CommitChanges();
            }
            Quote quote = Helpers.Helpers.GetSelectedObjectByType<Quote>(e.CurrentObject, ObjectSpace);
            if (quote == null)
            {
                return;
            }
            // A contact with a usable e-mail address is required; without one an error is shown
            // and nothing changes.
            if (quote.CustomerContact == null || quote.CustomerContact.Email.IsNullOrWhiteSpace())
            {
                string message = CaptionHelper.GetLocalizedText(@"Messages\Quote", "MailContactNotSelected");
                Helpers.Helpers.ShowMessage(Application, message, InformationType.Error, null, null, true);
                return;
            }
            // Only a New quote moves to Sent; quotes in any other status keep it.
            if (quote.Status == QuoteStatus.New)
            {
                quote.Status = QuoteStatus.Sent;
                ObjectSpace.CommitChanges();
            }
            IObjectSpace os1 = Application.CreateObjectSpace();
            MailSenderMessage mess = os1.CreateObject<MailSenderMessage>();
            mess.Quote = os1.GetObject(quote);
            MailMessageRecipient rec = os1.CreateObject<MailMessageRecipient>();
            rec.MailMessage = mess;

            // The contact's alternative address, when present, goes into CC on the same recipient.
            rec.Email = quote.CustomerContact.Email;
            if (!quote.CustomerContact.EmailAlternative.IsNullOrWhiteSpace())
            {
                rec.CC = quote.CustomerContact.EmailAlternative;
            }
            rec.Name = quote.CustomerContact.FirstName;
            rec.LastName = quote.CustomerContact.LastName;
            rec.Title = quote.CustomerContact.Title;
            mess.MailMessageRecipientCollection.Add(rec);
            // The first template targeting quotes fills the text, subject and read-receipt flag;
            // with none, these stay empty.
            MessageTemplate template = os1.GetObjects<MessageTemplate>().FirstOrDefault(x => x.DefaultTargetMessagetype == MessageType.Quote);
            if (template != null)
            {
                mess.Text = template.Text;
                mess.Subject = template.Subject;
                mess.NotificationRead = template.IncludeReadNotificationRequest;
            }
            if (quote.QuoteFile != null)
            {
                InternalFileAttachment current = os1.GetObject(quote.QuoteFile);
                if (current != null)
                {
                    mess.InternalFileAttachmentCollection.Add(current);
                }
            }
            // Nothing in os1 is committed here, so the message exists only in the opened view
            // until it is saved.
            DetailView view = Application.CreateDetailView(os1, mess);
            e.ShowViewParameters.CreatedView = view;
        }
        /// <summary>
        /// Opens two popups in turn, an editable message text and then the customer's users, and
        /// sends the text to each selected user.
        /// </summary>
        private void SendMessageByNotification(SimpleActionExecuteEventArgs e)
        {
            Quote quote = Helpers.Helpers.GetSelectedObjectByType<Quote>(e.CurrentObject, ObjectSpace);
            // A quote without a customer has no users to select, so the method stops before
            // changing the status.
            if (quote == null || quote.Customer == null)
            {
                return;
            }
            if (quote.Status == QuoteStatus.New)
            {
                quote.Status = QuoteStatus.Sent;
                ObjectSpace.CommitChanges();
            }
            IObjectSpace os = Application.CreateObjectSpace(typeof(DialogOneString));
            DialogOneString dlg = os.CreateObject<DialogOneString>();
            // The default text uses the short date format of the current culture, and the user can
            // edit it before accepting.
            dlg.StringValue = $"Your quote is ready: quote number {quote.Number} dated {quote.Date:d}";
            DetailView dv = Application.CreateDetailView(os, dlg, true);
            dv.Caption = CaptionHelper.GetLocalizedText(@"Messages\Quote", "SendMessageWindowTitle");
            Application.ShowViewStrategy.ShowViewInPopupWindow(dv, delegate ()
            {
                IObjectSpace os1 = Application.CreateObjectSpace();
                CollectionSource src = new CollectionSource(os1, typeof(PermissionPolicyUserEvvavo));
                // The list shows only users whose Customer Id equals the quote's customer Id.
                src.Criteria["Selection"] = CriteriaOperator.Parse("[Customer.Id] == ?", quote.Customer.Id);
                ListView userList = Application.CreateListView("PermissionPolicyUserEvvavo_ListView", src, true);
                userList.Caption = CaptionHelper.GetLocalizedText(@"Messages\Quote", "SendMessageWindowCaption");
                // This callback runs when the user accepts the user list, and it reads the message
                // text from the first dialog.
                Application.ShowViewStrategy.ShowViewInPopupWindow(userList, delegate ()
                {
                    foreach (object o in userList.SelectedObjects)
                    {
                        PermissionPolicyUserEvvavo user = Helpers.Helpers.GetSelectedObjectByType<PermissionPolicyUserEvvavo>(o, os1);
                        if (user != null)
                        {
                            HelpersNotifications.SendNotificationToUser(os1, user, os1.GetObject(quote), dlg.StringValue);
                        }
                    }
                    Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText(@"Messages\Quote", "MessagesSent"), InformationType.Info, null, null, true);
                    // The notifications are stored in os1, and this commit saves them; the
                    // confirmation is shown just before it.
                    os1.CommitChanges();
                });
            });
        }
        /// <summary>
        /// Always builds a project, whatever the number of languages, and creates one job per
        /// language inside it. It is the project branch of the accept action without the contact
        /// copied onto the project.
        /// </summary>
        private void QuoteCreateProjectAction_Execute(System.Object sender, SimpleActionExecuteEventArgs e)
        {
            Quote quote = Helpers.Helpers.GetSelectedObjectByType<BusinessObjects.Doc.Quote>(View.CurrentObject, ObjectSpace);
            if (quote == null)
            {
                return;
            }
            ObjectSpace.ReloadObject(quote);
            // Reloading and setting the status happen in the view's object space, which is
            // committed only after the project is saved.
            quote.Status = QuoteStatus.Accepted;
            IObjectSpace os1 = Application.CreateObjectSpace(typeof(TranslationProject));
            TranslationProject project = os1.CreateObject<TranslationProject>();
            project.Customer = os1.GetObject(quote.Customer);
            project.ProjectName = quote.JobTitle;
            project.ResponsiblePerson = os1.GetObject(quote.ResponsiblePerson);
            project.Folder = quote.Folder;
            project.FolderFixed = quote.FolderFixed;
            project.TradosProjectId = quote.TradosProjectId;
            project.TradosProjectFilePath = quote.TradosProjectFilePath;
            var srclang = quote.QuoteItemCollection.Where(x => x.Language != null).FirstOrDefault(x => x.Language.LanguageSource != null);
            if (srclang != null)
            {
                project.SourceLanguage = os1.GetObject(srclang.Language.LanguageSource);
            }
            List<Language> targets = quote.QuoteItemCollection.Where(x => x.Language != null && x.Language.LanguageTarget != null).Select(x => x.Language.LanguageTarget).Distinct().ToList();
            foreach (var l in targets)
            {
                Language lang = os1.GetObject(l);
                if (lang != null)
                {
                    project.TargetLanguageCollection.Add(os1.GetObject(lang));
                }
            }
            foreach (InternalFileAttachment att in quote.InternalFileAttachmentCollection)
            {
                project.InternalFileAttachmentCollection.Add(os1.GetObject(att));
            }
            // The returned count and job are not needed here because the project's detail view is
            // opened below.
            QuoteAcceptCreateJobs(quote, project, os1);
            os1.CommitChanges();
            // The project is committed before it is linked, so the view's object space can find it
            // by key.
            quote.TranslationProject = ObjectSpace.GetObject(project);
            ObjectSpace.CommitChanges();
            e.ShowViewParameters.CreatedView = Application.CreateDetailView(os1, project, true);
            HelpersNotifications.SendNotification(ObjectSpace, quote, "Customer accepted quote number " + quote.Number);
            if (ObjectSpace.IsModified)
            {
                ObjectSpace.CommitChanges();
            }
        }
        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container that owns the action components.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem1 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem2 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem3 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem4 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem5 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            DevExpress.ExpressApp.Actions.ChoiceActionItem choiceActionItem6 = new DevExpress.ExpressApp.Actions.ChoiceActionItem();
            this.QuoteCreateJobAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.QuoteChangeStatus = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            this.QuoteAcceptQuoteAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.QuoteDeclineQuoteAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            this.QuoteWriteMessageAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            this.QuoteCreateProjectAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // QuoteCreateJobAction
            // 
            this.QuoteCreateJobAction.Caption = "Create translation job(s)";
            this.QuoteCreateJobAction.Category = "Edit";
            this.QuoteCreateJobAction.ConfirmationMessage = null;
            this.QuoteCreateJobAction.Id = "QuoteCreateJobAction";
            this.QuoteCreateJobAction.ImageName = "doc.jobcreate";
            this.QuoteCreateJobAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.QuoteCreateJobAction.ToolTip = "Create translation job(s) based on a selected quote. If a quote includes multiple" +
    " languages, corresponding number of jobs will be created.";
            this.QuoteCreateJobAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.QuoteCreateJobAction_Execute);
            // 
            // QuoteChangeStatus
            // 
            this.QuoteChangeStatus.Caption = "Change status";
            this.QuoteChangeStatus.Category = "Edit";
            this.QuoteChangeStatus.ConfirmationMessage = null;
            this.QuoteChangeStatus.Id = "QuoteChangeStatus";
            this.QuoteChangeStatus.ImageName = "other.Action_Change_State";
            this.QuoteChangeStatus.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.QuoteChangeStatus.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireMultipleObjects;
            this.QuoteChangeStatus.Shortcut = "CtrlShiftQ";
            this.QuoteChangeStatus.ShowItemsOnClick = true;
            this.QuoteChangeStatus.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
            this.QuoteChangeStatus.ToolTip = "Change status of the selected quotes";
            this.QuoteChangeStatus.TypeOfView = typeof(DevExpress.ExpressApp.ListView);
            this.QuoteChangeStatus.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.QuoteChangeStatus_Execute);
            choiceActionItem1.Caption = "Prepare";
            choiceActionItem1.Id = "prepare";
            choiceActionItem1.ImageName = "status.prepare";
            choiceActionItem1.Shortcut = null;
            choiceActionItem1.ToolTip = null;
            choiceActionItem2.Caption = "Sent";
            choiceActionItem2.Id = "sent";
            choiceActionItem2.ImageName = "status.sent";
            choiceActionItem2.Shortcut = null;
            choiceActionItem2.ToolTip = null;
            choiceActionItem3.Caption = "Accepted";
            choiceActionItem3.Id = "accept";
            choiceActionItem3.ImageName = "status.accept";
            choiceActionItem3.Shortcut = null;
            choiceActionItem3.ToolTip = null;
            choiceActionItem4.Caption = "Cancelled";
            choiceActionItem4.Id = "cancel";
            choiceActionItem4.ImageName = "status.cancel";
            choiceActionItem4.Shortcut = null;
            choiceActionItem4.ToolTip = null;
            this.QuoteChangeStatus.Items.Add(choiceActionItem1);
            this.QuoteChangeStatus.Items.Add(choiceActionItem2);
            this.QuoteChangeStatus.Items.Add(choiceActionItem3);
            this.QuoteChangeStatus.Items.Add(choiceActionItem4);
            // 
            // QuoteAcceptQuoteAction
            // 
            this.QuoteAcceptQuoteAction.Caption = "Accept quote";
            this.QuoteAcceptQuoteAction.Category = "Edit";
            this.QuoteAcceptQuoteAction.ConfirmationMessage = null;
            this.QuoteAcceptQuoteAction.Id = "QuoteAcceptQuoteAction";
            this.QuoteAcceptQuoteAction.ImageName = "other.Action_Grant";
            this.QuoteAcceptQuoteAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.QuoteAcceptQuoteAction.TargetObjectsCriteria = "Status = 0 Or Status = 1";
            this.QuoteAcceptQuoteAction.ToolTip = null;
            this.QuoteAcceptQuoteAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.QuoteAcceptQuoteAction_Execute);
            // 
            // QuoteDeclineQuoteAction
            // 
            this.QuoteDeclineQuoteAction.Caption = "Decline quote";
            this.QuoteDeclineQuoteAction.Category = "Edit";
            this.QuoteDeclineQuoteAction.ConfirmationMessage = null;
            this.QuoteDeclineQuoteAction.Id = "QuoteDeclineQuoteAction";
            this.QuoteDeclineQuoteAction.ImageName = "other.Action_Deny";
            this.QuoteDeclineQuoteAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.QuoteDeclineQuoteAction.TargetObjectsCriteria = "Status = 0 Or Status = 1";
            this.QuoteDeclineQuoteAction.ToolTip = null;
            this.QuoteDeclineQuoteAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.QuoteDeclineQuoteAction_Execute);
            // 
            // QuoteWriteMessageAction
            // 
            this.QuoteWriteMessageAction.Caption = "Send a message to customer";
            this.QuoteWriteMessageAction.Category = "Edit";
            this.QuoteWriteMessageAction.ConfirmationMessage = null;
            this.QuoteWriteMessageAction.Id = "QuoteWriteMessageAction";
            this.QuoteWriteMessageAction.ImageName = "other.mailadd";
            this.QuoteWriteMessageAction.ItemType = DevExpress.ExpressApp.Actions.SingleChoiceActionItemType.ItemIsOperation;
            this.QuoteWriteMessageAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.QuoteWriteMessageAction.ShowItemsOnClick = true;
            this.QuoteWriteMessageAction.ToolTip = "Allows to send an e-mail to a customer or send notifications to users linked with" +
    " this customer.";
            this.QuoteWriteMessageAction.Execute += new DevExpress.ExpressApp.Actions.SingleChoiceActionExecuteEventHandler(this.QuoteWriteMessageAction_Execute);
            choiceActionItem5.Caption = "Using built-in mail sender";
            choiceActionItem5.Id = "mail";
            choiceActionItem5.ImageName = null;
            choiceActionItem5.Shortcut = null;
            choiceActionItem5.ToolTip = null;
            choiceActionItem6.Caption = "Send notifications to customer's users";
            choiceActionItem6.Id = "notify";
            choiceActionItem6.ImageName = null;
            choiceActionItem6.Shortcut = null;
            choiceActionItem6.ToolTip = null;
            this.QuoteWriteMessageAction.Items.Add(choiceActionItem5);
            this.QuoteWriteMessageAction.Items.Add(choiceActionItem6);
            // 
            // QuoteCreateProjectAction
            // 
            this.QuoteCreateProjectAction.Caption = "Create translation project";
            this.QuoteCreateProjectAction.Category = "Edit";
            this.QuoteCreateProjectAction.ConfirmationMessage = null;
            this.QuoteCreateProjectAction.Id = "QuoteCreateProjectAction";
            this.QuoteCreateProjectAction.ImageName = "doc.projectcreate";
            this.QuoteCreateProjectAction.SelectionDependencyType = DevExpress.ExpressApp.Actions.SelectionDependencyType.RequireSingleObject;
            this.QuoteCreateProjectAction.ToolTip = "Create translation project from this quote with jobs per each language pair..";
            this.QuoteCreateProjectAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.QuoteCreateProjectAction_Execute);
            // 
            // QuoteController
            // 
            this.Actions.Add(this.QuoteCreateJobAction);
            this.Actions.Add(this.QuoteChangeStatus);
            this.Actions.Add(this.QuoteAcceptQuoteAction);
            this.Actions.Add(this.QuoteDeclineQuoteAction);
            this.Actions.Add(this.QuoteWriteMessageAction);
            this.Actions.Add(this.QuoteCreateProjectAction);

        }

        #endregion
        /// <summary>
        /// Action fields created and wired in InitializeComponent and referenced by the handlers,
        /// for example to toggle the write-message action.
        /// </summary>
        private DevExpress.ExpressApp.Actions.SimpleAction QuoteCreateJobAction;
        private DevExpress.ExpressApp.Actions.SingleChoiceAction QuoteChangeStatus;
        private DevExpress.ExpressApp.Actions.SimpleAction QuoteAcceptQuoteAction;
        private DevExpress.ExpressApp.Actions.SimpleAction QuoteDeclineQuoteAction;
        private DevExpress.ExpressApp.Actions.SingleChoiceAction QuoteWriteMessageAction;
        private DevExpress.ExpressApp.Actions.SimpleAction QuoteCreateProjectAction;
    }
}
