/*
 * Manages translation project views. When activated, it subscribes to the frame's delete,
 * new-object and validation controllers and to the object space, and it removes those
 * subscriptions on deactivation. Every commit passes through a hook that blocks saving finished,
 * delivered or closed projects that still have open checklist items, and that calls DoTransactions
 * on modified assignments and jobs. In list views, a quick-filter menu of month totals and
 * top-customer totals is rebuilt on each refresh, and the chosen item becomes a criteria string
 * handed to ApplyFilter. Projects created inside a job or quote are prefilled from it, and the
 * mail action chains a template popup, an attachment popup and the message detail view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.Helpers;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Validation;

namespace NorneVio.Module.Controllers.Doc {
    public partial class TranslationProjectController : ViewController
    {
        private string previousDeleteConfirmationMessage;

        public TranslationProjectController() {
            InitializeComponent();
        }
        /// <summary>
        /// The subscriptions made here must match the removals in OnDeactivated. Each controller is
        /// looked up on the frame and skipped when it is absent.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();

            DeleteObjectsViewController dc = Frame.GetController<DeleteObjectsViewController>();
            if (dc != null)
            {
                previousDeleteConfirmationMessage = dc.DeleteAction.ConfirmationMessage;
                dc.DeleteAction.ConfirmationMessage = CaptionHelper.GetLocalizedText(@"Captions\delete", @"DeleteProject");
            }
            NewObjectViewController nc = Frame.GetController<NewObjectViewController>();
            if (nc != null)
            {
                nc.ObjectCreated += Nc_ObjectCreated;
            }
            PersistenceValidationController vc = Frame.GetController<PersistenceValidationController>();
            if (vc != null)
            {
                vc.NeedToValidateObject += Vc_NeedToValidateObject;
            }

            // Only list views carry the quick filter, so only they build it and rebuild it on
            // refresh.
            if (View is ListView)
            {
                FillQuickFilter();
                ObjectSpace.Refreshing += ObjectSpace_Refreshing;
            }
            ObjectSpace.Committing += ObjectSpace_Committing;
        }

        /// <summary>
        /// Runs before every commit of this object space, including the one in
        /// ProjectChangeStatus_Execute. When there is no current user, or the user is a customer or
        /// vendor, both the checklist check and the DoTransactions calls are skipped.
        /// </summary>
        private void ObjectSpace_Committing(object sender, CancelEventArgs e)
        {
            PermissionPolicyUserEvvavo currentUserEvvavo = (PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser;
            if (currentUserEvvavo == null ||
                currentUserEvvavo.IsUserInRole("Customer") ||
                currentUserEvvavo.IsUserInRole("Vendor"))
                return;
            if (ObjectSpace != null && !ObjectSpace.IsDisposed && !ObjectSpace.IsDeleting && ObjectSpace.ModifiedObjects != null)
            {
                foreach (object obj in ObjectSpace.ModifiedObjects)
                {
                    if (obj is TranslationProject)
                    {
                        TranslationProject project = obj as TranslationProject;
                        // A project with status Delivered, Finished or Closed cannot be saved
                        // while UncompletedTodo is above zero. For example, two open items block
                        // the commit, while a Canceled or InWork project with the same items
                        // passes.
                        if ((project.Status == ProjectBigStatus.Delivered || project.Status == ProjectBigStatus.Finished || project.Status == ProjectBigStatus.Closed) &&
                            project.UncompletedTodo > 0)
                        {
                            Helpers.Helpers.ShowMessage(Application, null, InformationType.Warning, @"Messages\Project", @"CantSaveChecklist");
                            // Cancelling stops the whole commit, not just this project. The early
                            // return also means objects later in ModifiedObjects get no
                            // DoTransactions call.
                            e.Cancel = true;
                            return;
                        }
                    }
                    else if (obj is TranslationAssignment)
                    {
                        // Assignments and jobs get DoTransactions on every commit in which they
                        // are modified, before the data is written.
                        TranslationAssignment assignment = obj as TranslationAssignment;
                        assignment.DoTransactions();
                    }
                    else if (obj is TranslationJob)
                    {
                        TranslationJob job = obj as TranslationJob;
                        job.DoTransactions();
                    }
                }
            }
        }

        /// <summary>
        /// Builds the quick-filter menu in two blocks, months first and then top customers. The
        /// execute handler tells the blocks apart only by the type of each item's Data.
        /// </summary>
        private void FillQuickFilter()
        {
            // Cleared first because the method runs again on every refresh and would otherwise
            // duplicate the items.
            TranslationProjectQuickFilterAction.Items.Clear();

            // Keeps projects dated after the same moment twelve months ago, so the oldest month
            // may be only partly counted.
            var allItems = ObjectSpace.GetObjects<TranslationProject>().Select(x => new { x.Date, x.Amount }).Where(x => x.Date > DateTime.Now.AddMonths(-12));
            // Months are grouped by year and month and listed newest first.
            var groupedYearMonths = allItems.GroupBy(x => new { x.Date.Year, x.Date.Month }).OrderByDescending(x => x.Key.Year).ThenByDescending(x => x.Key.Month);

            int counter = 1;
            foreach (var groupedItem in groupedYearMonths) {
                DateTime parsedDate = new DateTime(groupedItem.Key.Year, groupedItem.Key.Month, 1);
                // Data holds the first day of the month as a DateTime. The caption adds the
                // month's summed Amount and the default currency name; for example, amounts 100
                // and 250 in one month show as 350.00 in the current culture's number format.
                TranslationProjectQuickFilterAction.Items.Add(new ChoiceActionItem(counter.ToString(), parsedDate.ToString("MMM-yyyy") + " - " + groupedItem.Sum(x => x.Amount).ToString("n2") + " " + SessionParametersUser.DefaulCurrencyName, parsedDate));
                counter++;
            }

            // Customers are ranked over all projects regardless of date. They are grouped by name
            // and Id, summed, and the 15 highest totals are kept.
            var customers = ObjectSpace.GetObjects<TranslationProject>()
                .Where(x => x.Customer != null)
                .Select(x => new { x.Date, CustomerName = x.Customer.Name, x.Amount, CustomerId = x.Customer.Id })
                .GroupBy(x => new { Customer = x.CustomerName, x.CustomerId })
                .Select(x => new { Customer = x.Key.Customer, Amount = x.Sum(y => y.Amount), Id = x.Key.CustomerId })
                .ToList()
                .OrderByDescending(x => x.Amount)
                .Take(15);

            counter = 1;
            // The kept customers are listed alphabetically. The first one begins a new group,
            // separating it from the months.
            foreach (var customer in customers.OrderBy(x => x.Customer)) {
                // Data is the customer Id as a string, which the execute handler turns into a
                // customer criteria.
                ChoiceActionItem customerItem = new ChoiceActionItem(counter.ToString(), customer.Customer + " - " + customer.Amount.ToString("n2") + " " + SessionParametersUser.DefaulCurrencyName, customer.Id.ToString());
                if (counter == 1) {
                    customerItem.BeginGroup = true;
                }
                TranslationProjectQuickFilterAction.Items.Add(customerItem);
                counter++;
            }
        }

        /// <summary>
        /// Keeps the menu totals current after the list is refreshed.
        /// </summary>
        private void ObjectSpace_Refreshing(object sender, CancelEventArgs e) {
            FillQuickFilter();
        }

        /// <summary>
        /// Acts only when the list sits in a nested frame whose owning detail object is a job or a
        /// quote. Otherwise the new project is left as created.
        /// </summary>
        private void Nc_ObjectCreated(object sender, ObjectCreatedEventArgs e) {
            if (e.CreatedObject is TranslationProject) {
                NestedFrame frame = Frame as NestedFrame;
                if (frame != null) {
                    TranslationProject newProject = (TranslationProject)e.CreatedObject;
                    if (newProject != null && frame.ViewItem != null && frame.ViewItem.CurrentObject is TranslationJob) {
                        TranslationJob job = (TranslationJob)frame.ViewItem.CurrentObject;
                        if (job != null) {
                            newProject.ProjectName = job.ProjectName;
                            newProject.Term = job.Term;
                            if (job.Customer != null) {
                                // Referenced objects are re-fetched into the new project's own
                                // object space, because the parent's instances belong to a
                                // different one.
                                newProject.Customer = e.ObjectSpace.GetObject(job.Customer);
                            }
                            newProject.PONumber = job.PONumber;
                            NorneVio.Module.BusinessObjects.Spr.LanguageCombination sourceLanguage = job.LanguageCombination;
                            if (sourceLanguage != null && sourceLanguage.LanguageTarget != null) {
                                // The job's single language pair supplies one target language and
                                // the source language.
                                newProject.TargetLanguageCollection.Add(e.ObjectSpace.GetObject(sourceLanguage.LanguageTarget));
                            }
                            if (sourceLanguage != null && sourceLanguage.LanguageSource != null) {
                                newProject.SourceLanguage = e.ObjectSpace.GetObject(sourceLanguage.LanguageSource);
                            }
                            if (job.Field != null) {
                                newProject.Field = e.ObjectSpace.GetObject(job.Field);
                            }
                        }
                    }
                    else {
                        if (newProject != null && frame.ViewItem != null && frame.ViewItem.CurrentObject is Quote) {
                            Quote quote = (Quote)frame.ViewItem.CurrentObject;
                            if (quote != null) {
                                newProject.ProjectName = quote.JobTitle;
                                newProject.Term = quote.QuoteDueDate;
                                if (quote.Customer != null) {
                                    newProject.Customer = e.ObjectSpace.GetObject(quote.Customer);
                                }

                                // A quote can hold several language pairs, and duplicates are
                                // dropped before use.
                                List<NorneVio.Module.BusinessObjects.Spr.LanguageCombination> languages = quote.QuoteItemCollection
                                    .Where(x => x.Language != null)
                                    .Select(x => x.Language)
                                    .Distinct()
                                    .ToList();
                                foreach (NorneVio.Module.BusinessObjects.Spr.LanguageCombination language in languages) {
                                    // The first pair that has a source language sets it, and later
                                    // sources are ignored.
                                    if (newProject.SourceLanguage == null && language.LanguageSource != null) {
                                        newProject.SourceLanguage = e.ObjectSpace.GetObject(language.LanguageSource);
                                    }
                                    // A target is added only if no target with the same Id is
                                    // present, so pairs that share a target add it once.
                                    if (language.LanguageTarget != null && newProject.TargetLanguageCollection.FirstOrDefault(x => x.Id == language.LanguageTarget.Id) == null) {
                                        newProject.TargetLanguageCollection.Add(e.ObjectSpace.GetObject(language.LanguageTarget));
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }

        private void Vc_NeedToValidateObject(object sender, NeedToValidateObjectEventArgs e) {
            if (e.CurrentObject is TranslationAssignment) {
                TranslationAssignment assignment = (TranslationAssignment)e.CurrentObject;
                if (!ObjectSpace.IsObjectToDelete(assignment) && !assignment.IsDeleted && !assignment.Session.IsObjectToDelete(assignment)) {
                    assignment.Session.IsObjectToDelete(assignment);
                }
            }
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }
        /// <summary>
        /// Mirrors the subscriptions in OnActivated so that no handler stays attached to the
        /// frame's controllers or the object space after the view changes.
        /// </summary>
        protected override void OnDeactivated()
        {
            DeleteObjectsViewController dc = Frame.GetController<DeleteObjectsViewController>();
            if (dc != null)
            {
                dc.DeleteAction.ConfirmationMessage = previousDeleteConfirmationMessage;
            }
            NewObjectViewController nc = Frame.GetController<NewObjectViewController>();
            if (nc != null)
            {
                nc.ObjectCreated -= Nc_ObjectCreated;
            }
            PersistenceValidationController vc = Frame.GetController<PersistenceValidationController>();
            if (vc != null)
            {
                vc.NeedToValidateObject -= Vc_NeedToValidateObject;
            }

            if (View is ListView)
            {
                ObjectSpace.Refreshing -= ObjectSpace_Refreshing;
            }
            ObjectSpace.Committing -= ObjectSpace_Committing;

            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }

        /// <summary>
        /// Applies the chosen status to every selected project and then saves in one commit.
        /// </summary>
        private void ProjectChangeStatus_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            foreach (object obj in e.SelectedObjects)
            {
                // Each selected object is resolved into this view's object space before it is
                // changed.
                TranslationProject project = Helpers.Helpers.GetSelectedObjectByType<TranslationProject>(obj, ObjectSpace);
                if (project != null)
                {
                    // Each choice Id maps to the status of the same name, except Sent, which is
                    // captioned Delivered and maps to ProjectBigStatus.Delivered.
                    string id = e.SelectedChoiceActionItem.Id;
                    if (id == "Received") { project.Status = ProjectBigStatus.Received; }
                    else if (id == "Quoted") { project.Status = ProjectBigStatus.Quoted; }
                    else if (id == "InWork") { project.Status = ProjectBigStatus.InWork; }
                    else if (id == "Finished") { project.Status = ProjectBigStatus.Finished; }
                    else if (id == "Sent") { project.Status = ProjectBigStatus.Delivered; }
                    else if (id == "Closed") { project.Status = ProjectBigStatus.Closed; }
                    else if (id == "Canceled") { project.Status = ProjectBigStatus.Canceled; }
                }

            }
            // This commit passes through ObjectSpace_Committing. One blocked project with open
            // checklist items therefore cancels saving for the whole selection.
            ObjectSpace.CommitChanges();
        }

        /// <summary>
        /// Turns the chosen quick-filter item into a criteria string, based on the type of its
        /// Data.
        /// </summary>
        private void TranslationProjectQuickFilterAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            string filter = string.Empty;
            if (e.SelectedChoiceActionItem.Data is DateTime) {
                DateTime dateFrom = (DateTime)e.SelectedChoiceActionItem.Data;
                // Covers the whole month inclusively, from the first day at midnight to one second
                // before the next month starts, that is, the last day at 23:59:59.
                DateTime dateTo = dateFrom.AddMonths(1).AddSeconds(-1);
                filter = CriteriaOperator.Parse("[Date]>=? And [Date]<=?", dateFrom, dateTo).ToString();
            }
            else if (e.SelectedChoiceActionItem.Data is string)
            {
                string customerId = e.SelectedChoiceActionItem.Data.ToString();
                filter = CriteriaOperator.Parse("[Customer.Id] = ?", customerId).ToString();
            }
            
            // When Data is neither type, an empty string is passed.
            ApplyFilter(filter);
        }

        /// <summary>
        /// Does nothing here; because it is virtual, a derived controller can override it to apply
        /// the string to the list.
        /// </summary>
        public virtual void ApplyFilter(string filter) { }

        /// <summary>
        /// Runs as a chain: template choice, then attachment choice, then the message detail view,
        /// and each step continues even when cancelled.
        /// </summary>
        private void ProjectWriteMessageAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Pending edits are saved first so that the separate object space created below loads
            // the project as saved.
            if (ObjectSpace.IsModified)
            {
                ObjectSpace.CommitChanges();
            }
            var project = Helpers.Helpers.GetSelectedObjectByType<TranslationProject>(e.CurrentObject, ObjectSpace);
            if (project == null) {
                return;
            }

            // Stops with an error when no contact is set or the contact's e-mail is blank.
            if (project.CustomerContact == null || NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(project.CustomerContact.Email))
            {
                string text = CaptionHelper.GetLocalizedText(@"Messages\Project", @"MailContactNotSelected");
                NorneVio.Module.Helpers.Helpers.ShowMessage(Application, text, InformationType.Error, null, null);
                return;
            }

            //prepare email and attachment collection
            IObjectSpace os = Application.CreateObjectSpace();
            // The message and recipient live in a new object space shared by both popups and the
            // final detail view; nothing is committed in this method.
            DevExpress.ExpressApp.ListView templateView = null;

            //prepare sender message
            BusinessObjects.Other.MailSenderMessage message = os.CreateObject<BusinessObjects.Other.MailSenderMessage>();
            message.Project = os.GetObject(project);

            //prepare recipients
            BusinessObjects.Other.MailMessageRecipient mr = os.CreateObject<BusinessObjects.Other.MailMessageRecipient>();
            mr.MailMessage = message;
            mr.Email = project.CustomerContact.Email;
            // The alternative address becomes the CC only when it is not blank.
            if (!NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(project.CustomerContact.EmailAlternative))
            {
                mr.CC = project.CustomerContact.EmailAlternative;
            }
            mr.Name = project.CustomerContact.FirstName;
            mr.LastName = project.CustomerContact.LastName;
            mr.Title = project.CustomerContact.Title;
            message.MailMessageRecipientCollection.Add(mr);

            //show popup to select template
            templateView = Application.CreateListView(typeof(BusinessObjects.Other.MessageTemplate), true);
            // Accepting uses the current template, if any, to fill the text, subject and
            // read-notification flag, while cancelling skips the template. Both paths go on to the
            // attachment step.
            Application.ShowViewStrategy.ShowViewInPopupWindow(templateView, (() => {
                BusinessObjects.Other.MessageTemplate template = Helpers.Helpers.GetSelectedObjectByType<BusinessObjects.Other.MessageTemplate>(templateView.CurrentObject, templateView.ObjectSpace);
                //put template body/subject
                if (template != null) {
                    message.Text = template.Text;
                    message.Subject = template.Subject;
                    message.NotificationRead = template.IncludeReadNotificationRequest;
                }

                ProjectWriteMessageAction_Execute_Step2(os, project, message);
            }), (Action)(() => {
                ProjectWriteMessageAction_Execute_Step2(os, project, message);
            }), null, null);
        }

        /// <summary>
        /// Accepting the file selector adds the chosen files as internal and external attachments,
        /// while cancelling opens the message without them. Either way, the message detail view is
        /// shown with this frame and action as its source.
        /// </summary>
        private void ProjectWriteMessageAction_Execute_Step2(IObjectSpace os, TranslationProject project, BusinessObjects.Other.MailSenderMessage message) {
            //prepare attachment selection popup
            HelpersFileSender.PrepareAndShowFileSelector(Application, project, message, os, files => {
                //add internal attachments
                message.InternalFileAttachmentCollection.AddRange(HelpersFileSender.GetInternalAttachmentsFromList(Application, os, files));
                //add external attachments
                message.MailMessageExternalAttachmentCollection.AddRange(HelpersFileSender.GetExternalAttachmentsFromList(Application, os, files));

                DetailView dv = Application.CreateDetailView(os, message);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(dv), new ShowViewSource(Frame, ProjectWriteMessageAction));
            }, () => {
                DetailView dv = Application.CreateDetailView(os, message);
                Application.ShowViewStrategy.ShowView(new ShowViewParameters(dv), new ShowViewSource(Frame, ProjectWriteMessageAction));
            });
        }
    }
}
