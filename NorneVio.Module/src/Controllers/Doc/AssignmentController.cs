/*
 * Handles the list and detail views of translation assignments: bulk status changes, supplier
 * invoices and payments built from a selection, contractor emails with attachments, PO PDFs and
 * previews, a minimum-charge warning on save, and quick filters by month and contractor.
 * OnActivated subscribes to object-space events by view kind, and OnDeactivated removes the same
 * handlers. The invoice and payment actions first pass CheckBeforeInvoiceCreation, then build
 * their documents in a separate object space shown to the user. Every message path runs template
 * choice, then a Step1 that picks the object whose files are offered, then a Step2 that builds
 * messages, commits and calls the Finalise method.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.Helpers;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.ExpressApp.Security;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.XtraReports.UI;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.NonPersistent;

namespace NorneVio.Module.Controllers.Doc
{
    public partial class AssignmentController : ViewController
    {
        /// <summary>
        /// The actions and their Execute handlers are created and wired in InitializeComponent, so
        /// the handlers below are only reached through those actions.
        /// </summary>
        public AssignmentController()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Which handlers get attached depends on the view kind: list views get quick filters,
        /// detail views get the save check, and every view gets the post-commit automation hook.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            // The quick-filter items are built from the whole assignment set at activation and
            // rebuilt on every refresh, so the totals follow the stored data.
            if (View is DevExpress.ExpressApp.ListView)
            {
                FillQuickFilter();
                ObjectSpace.Refreshing += ObjectSpace_Refreshing;
            }
            // The minimum-charge and checklist checks only run when an assignment is saved from
            // its detail view.
            if (View is DevExpress.ExpressApp.DetailView)
            {
                ObjectSpace.Committing += new EventHandler<CancelEventArgs>(ObjectSpace_Committing);
            }
            // Only the first UISettings record is read; if none exists, the "UISettings" key is
            // never set and the message action keeps whatever activity other keys give it.
            var uisettings = ObjectSpace.GetObjects<NorneVio.Module.BusinessObjects.UISettings>().FirstOrDefault();
            if (uisettings != null)
            {
                if (!uisettings.MailSender)
                {
                    AssignmentCreateMessageToContractorAction.Active["UISettings"] = false;
                }
                else
                {
                    AssignmentCreateMessageToContractorAction.Active["UISettings"] = true;
                }
            }
            // Subscribed for every view kind, which is why OnDeactivated removes it outside the
            // view-type checks.
            ObjectSpace.Committed += new EventHandler(ObjectSpace_Committed);
        }
        /// <summary>
        /// Runs before the object space saves and can block the save through e.Cancel; the
        /// checklist rule covers every modified assignment, while the minimum-charge rule only
        /// looks at the view's current object.
        /// </summary>
        private void ObjectSpace_Committing(object sender, CancelEventArgs e)
        {
            PermissionPolicyUserEvvavo currentUser = (PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser;
            // With no user, or a user in the Customer or Vendor role, neither check runs and the
            // save always goes ahead.
            if (currentUser == null || currentUser.IsUserInRole("Customer") || currentUser.IsUserInRole("Vendor"))
            {
                return;
            }
            // Any assignment that is marked Delivered but still has open checklist items stops the
            // whole commit, even if it is not the one on screen, and the loop returns at the first
            // such assignment.
            foreach (var spaceObject in ObjectSpace.ModifiedObjects)
            {
                if (spaceObject is TranslationAssignment)
                {
                    var obj = (TranslationAssignment)spaceObject;
                    // Example: Status Delivered with UncompletedTodo 2 blocks the save; the same
                    // assignment with UncompletedTodo 0 passes.
                    if (obj.Status == ProjectAssignmentStatus.Delivered && obj.UncompletedTodo > 0)
                    {
                        Helpers.Helpers.ShowMessage(Application, null, InformationType.Error, "Messages\\Assignment", "CantSaveChecklist");
                        e.Cancel = true;
                        return;
                    }
                }
            }
            // The minimum-charge part needs a current object; without one, the save goes on after
            // the checklist loop.
            if (View == null || View.CurrentObject == null)
            {
                return;
            }
            var assignment = (TranslationAssignment)View.CurrentObject;
            if (assignment == null)
            {
                return;
            }

            // The minimum charge is only checked when a contractor is set and their MinCharge is
            // above zero, so a zero or negative value turns the warning off.
            if (assignment.Contractor != null)
            {
                if (assignment.Contractor.MinCharge > 0)
                {
                    // The amount is compared in the contractor's default currency and converted at
                    // the assignment date, because MinCharge is taken to be in that currency.
                    decimal sum = assignment.Amount;
                    // The conversion is skipped when either currency is missing or both are the
                    // same, and the raw amount is then compared as it stands.
                    if (assignment.Contractor.DefaultCurrency != null && assignment.Currency != null && assignment.Currency.Id != assignment.Contractor.DefaultCurrency.Id)
                    {
                        sum = Helpers.Helpers.CurrencyCast(ObjectSpace, assignment.Date, sum, assignment.Currency.Id, assignment.Contractor.DefaultCurrency.Id);
                    }

                    // Example: amount 40 in the assignment currency converts to 44 in the
                    // contractor currency; with MinCharge 50, 44 < 50 and the user is asked
                    // whether to save anyway.
                    if (sum < assignment.Contractor.MinCharge)
                    {
                        // show a confirmation dialog and set Cancel property for the ObjectSpace.Committing event to true if necessary
                        var currencyFrom = string.Empty;
                        if (assignment.Currency != null)
                        {
                            currencyFrom = assignment.Currency.Name;
                        }
                        var currencyTo = string.Empty;
                        if (assignment.Contractor.DefaultCurrency != null)
                        {
                            currencyTo = assignment.Contractor.DefaultCurrency.Name;
                        }
                        string msg = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages\\Assignment", "MinCharge1");
                        // The text shows the unconverted assignment amount with the assignment
                        // currency name, next to MinCharge with the contractor currency name, both
                        // in "n2" format; a missing currency shows as an empty name.
                        msg = String.Format(msg, assignment.Amount.ToString("n2"), currencyFrom, assignment.Contractor.MinCharge.ToString("n2"), currencyTo);
                        // Answering yes leaves e.Cancel unchanged, so the save goes on; answering
                        // no cancels it.
                        Helpers.Helpers.ShowDialogQuestion(Application, msg,
                            delegate // yes
                            {
                                // don't do anything, just continue
                            },
                            delegate  // no
                            {
                                e.Cancel = true;
                            });
                    }
                }
            }
        }
        
        /// <summary>
        /// After a save, an assignment whose flagAutomation is set gets its automation check run
        /// once; the flag is then cleared and the view reloaded so any changes from the check are
        /// shown.
        /// </summary>
        private void ObjectSpace_Committed(object sender, EventArgs e)
        {
            if (View?.CurrentObject == null || ObjectSpace == null)
            {
                return;
            }
            // The current object can be a list record wrapper rather than the business object, so
            // it is resolved to a TranslationAssignment in this object space first.
            TranslationAssignment assignment = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignment>(View.CurrentObject, ObjectSpace);
            if (assignment != null && assignment.flagAutomation)
            {
                HelpersAutomation.CheckAssignment(Application, assignment);
                // The flag is cleared only after CheckAssignment returns, so the next commit does
                // not run the automation again unless something sets the flag once more.
                assignment.flagAutomation = false;
                View.Refresh(true);
            }
        }
        /// <summary>
        /// Builds two groups of quick-filter items: monthly totals for the last twelve months, then
        /// the fifteen contractors with the highest totals, each group numbered from 1.
        /// </summary>
        private void FillQuickFilter()
        {
            // The items are cleared first, so each refresh rebuilds the list instead of adding
            // duplicates.
            AssignmentQuickFilterAction.Items.Clear();
            // Keeps assignments dated within twelve months before now, groups them by calendar
            // month, and orders the groups newest first by year and then by month.
            var groupedAssignmentsByMonth = ObjectSpace.GetObjects<TranslationAssignment>().Select(x => new { x.Date, x.Amount }).Where(x => x.Date > DateTime.Now.AddMonths(-12)).GroupBy(x => new { x.Date.Year, x.Date.Month }).OrderByDescending(x => x.Key.Year).ThenByDescending(x => x.Key.Month);
            // Item ids restart at 1 in the contractor group below, so ids repeat between the two
            // groups; the Execute handler tells the groups apart by the type of Data, not by id.
            int iid = 1;
            foreach (var item in groupedAssignmentsByMonth)
            {
                DateTime dt = new DateTime(item.Key.Year, item.Key.Month, 1);
                // The caption is month, sum and default currency name, for example "Mar-yyyy -
                // 1,250.00 EUR"; Data holds the first day of that month as a DateTime.
                AssignmentQuickFilterAction.Items.Add(new ChoiceActionItem(iid.ToString(), dt.ToString("MMM-yyyy") + " - " + item.Sum(x => x.Amount).ToString("n2") + " " + SessionParametersUser.DefaulCurrencyName, dt));
                iid++;
            }

            // Totals are summed per contractor over all assignments with a contractor, with no
            // date limit, then the fifteen largest totals are kept.
            var groupedAssignmentsByContractor = ObjectSpace.GetObjects<TranslationAssignment>().Where(x => x.Contractor != null).Select(x => new { x.Date, ContractorName = x.Contractor.FullName, x.Amount, ContractorId = x.Contractor.Id }).GroupBy(x => new { Contractor = x.ContractorName, x.ContractorId }).Select(x => new { Contractor = x.Key.Contractor, Amount = x.Sum(y => y.Amount), Id = x.Key.ContractorId }).ToList().OrderByDescending(x => x.Amount).Take(15);
            iid = 1;
            // The top fifteen are then shown alphabetically by contractor name; Data carries the
            // contractor Id as a string, which is what the Execute handler tests for.
            foreach (var item in groupedAssignmentsByContractor.OrderBy(x => x.Contractor))
            {
                ChoiceActionItem cai = new ChoiceActionItem(iid.ToString(), item.Contractor + " - " + item.Amount.ToString("n2") + " " + SessionParametersUser.DefaulCurrencyName, item.Id.ToString());
                // Only the first contractor item starts a new group, which separates the
                // contractor block from the month items above it.
                if (iid == 1)
                {
                    cai.BeginGroup = true;
                }
                AssignmentQuickFilterAction.Items.Add(cai);
                iid++;
            }
        }
        /// <summary>
        /// Rebuilds the quick-filter items whenever the list's object space is refreshed, so totals
        /// keep up with saved changes.
        /// </summary>
        private void ObjectSpace_Refreshing(object sender, CancelEventArgs e)
        {
            FillQuickFilter();
        }

        /// <summary>
        /// Once the detail view controls exist, the current assignment's Changed event is hooked so
        /// that edits can prompt reloads of prices or job data.
        /// </summary>
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
            if (View is DevExpress.ExpressApp.DetailView)
            {
                var detailView = (DevExpress.ExpressApp.DetailView)View;
                var entity = (TranslationAssignment)detailView.CurrentObject;
                if (entity != null)
                {
                    // Unsubscribing before subscribing keeps a single handler attached when
                    // controls are created more than once for the same object.
                    entity.Changed -= Entity_Changed;
                    entity.Changed += Entity_Changed;
                }
            }
        }

        /// <summary>
        /// Set just before a dialog is raised; the next Changed event then only clears it and
        /// returns, which stops that event from starting a second prompt.
        /// </summary>
        bool changing;

        /// <summary>
        /// Reacts to edits on the detail view's assignment; the property name chooses the
        /// follow-up: contractor change, job change, or status change to Delivered.
        /// </summary>
        void Entity_Changed(object sender, ObjectChangeEventArgs e)
        {
            // Whatever property the next event is about, it is swallowed once after a prompt, and
            // the flag is then reset.
            if (changing)
            {
                changing = false;
                return;  // this is to prevent recursion.
            }
            var entity = (TranslationAssignment)View.CurrentObject;
            if (entity == null)
            {
                return;
            }

            // The price reload is offered only when one contractor replaces another; setting the
            // first contractor or clearing it does not prompt.
            if (e.PropertyName == "Contractor")
            {
                // Example: contractor A changed to B prompts; null changed to A, or A changed to
                // null, does not prompt.
                if (e.NewValue != null && e.NewValue != e.OldValue && e.OldValue != null)
                {
                    // Accepting calls GetPrice on every detail line so that prices are read from
                    // the new contractor; declining keeps the current prices.
                    changing = true;  // to prevent recursion.
                    Helpers.Helpers.ShowDialogQuestion(Application, DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages\\Assignment", "ReloadContractorPrices"), delegate
                    {
                        foreach (TranslationAssignmentDetail ad in entity.TranslationAssignmentDetailCollection)
                        {
                            ad.GetPrice();
                        }
                    }, null);
                    // do not reset value, it would again trigger this method and everything would slow down
                }
            }
            else if (e.PropertyName == "TranslationJob")
            {
                // Any change to a non-null job offers to reload the job data into the assignment;
                // clearing the job does nothing.
                if (e.NewValue != null && e.NewValue != e.OldValue)
                {
                    // The flag is set before the null check, so it stays set even when the method
                    // returns early on the next line.
                    changing = true;  // to prevent recursion.
                    if (entity.TranslationJob == null)
                    {
                        return;
                    }
                    Helpers.Helpers.ShowDialogQuestion(Application, DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages\\Assignment", "ReloadJob"), delegate
                    {
                        entity.LoadJobData(null);
                    }, null);
                    // do not reset value, it would again trigger this method and everything would slow down
                }
            }
            else if (e.PropertyName == "Status")
            {
                // Moving the assignment to Delivered triggers a check of its base job status for
                // this single assignment.
                if (e.NewValue != null && e.NewValue != e.OldValue && entity.Status == ProjectAssignmentStatus.Delivered)
                {
                    var items = new List<TranslationAssignment>() { entity };
                    // CheckBaseJobStatus gets a one-element list here; the bulk status action
                    // passes every changed assignment in the same way.
                    Helpers.HelpersUIActions.HelpersAssignmentsUI.CheckBaseJobStatus(Application, ObjectSpace, items, true, false);
                }
            }

        }
        /// <summary>
        /// Removes each handler that OnActivated or OnViewControlsCreated attached, using the same
        /// view-type split so that nothing stays subscribed after the view closes.
        /// </summary>
        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            if (View is DevExpress.ExpressApp.DetailView)
            {
                var detailView = (DevExpress.ExpressApp.DetailView)View;
                var entity = (TranslationAssignment)detailView.CurrentObject;
                if (entity != null)
                {
                    entity.Changed -= Entity_Changed;
                }
                // Committing was only attached for detail views, so it is only removed there.
                ObjectSpace.Committing -= ObjectSpace_Committing;
            }
            if (View is DevExpress.ExpressApp.ListView)
            {
                ObjectSpace.Refreshing -= ObjectSpace_Refreshing;
            }
            // Committed was attached for every view kind, so it is removed for every view kind.
            ObjectSpace.Committed -= ObjectSpace_Committed;
            base.OnDeactivated();
        }

        /// <summary>
        /// Allows an invoice over the selection only if no assignment in it is paid or rejected and
        /// it spans at most one contractor and one currency; it shows an error and returns false at
        /// the first rule broken.
        /// </summary>
        private bool CheckBeforeInvoiceCreation()
        {
            // An empty selection returns false without a message.
            if (View.SelectedObjects.Count < 1)
            {
                return false;
            }
            // The first selected item must resolve to an assignment; otherwise the method returns
            // false without a message.
            if (Helpers.Helpers.GetSelectedObjectByType<TranslationAssignment>(View.SelectedObjects[0], ObjectSpace) == null)
            {
                return false;
            }
            List<Guid> contractors = new List<Guid>();
            List<Guid> currencies = new List<Guid>();
            foreach (var selectedObject in View.SelectedObjects)
            {
                TranslationAssignment obj = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignment>(selectedObject, ObjectSpace);
                // One paid, rejected or unresolved item fails the whole selection with the general
                // error.
                if (obj == null || obj.StatusPayment == ProjectAssignmentStatusPayment.Paid || obj.Status == ProjectAssignmentStatus.Rejected)
                {
                    Helpers.Helpers.ShowMessage(Application, DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages\\Assignment", "CreateInvoiceCheckGeneral"), InformationType.Error);
                    return false;
                }
                // FirstOrDefault over Guids returns Guid.Empty when there is no match, so this
                // adds each contractor Id once; assignments without a contractor are skipped and
                // do not count.
                if (obj.Contractor != null && contractors.FirstOrDefault(x => x == obj.Contractor.Id) == Guid.Empty)
                {
                    contractors.Add(obj.Contractor.Id);
                }
                if (obj.Currency != null && currencies.FirstOrDefault(x => x == obj.Currency.Id) == Guid.Empty)
                {
                    currencies.Add(obj.Currency.Id);
                }
            }
            // Example: two assignments for contractor A and one for B give two Ids and fail; A, A
            // and one with no contractor give one Id and pass.
            if (contractors.Count > 1)
            {
                Helpers.Helpers.ShowMessage(Application, DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages\\Assignment", "CreateInvoiceCheckContractor"), InformationType.Error);
                return false;
            }
            if (currencies.Count > 1)
            {
                Helpers.Helpers.ShowMessage(Application, DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages\\Assignment", "CreateInvoiceCheckCurrency"), InformationType.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds an unsaved supplier invoice over the selected assignments and opens it in a modal
        /// window for the user to finish and save.
        /// </summary>
        private void AssignmentRegisterInvoiceAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (!CheckBeforeInvoiceCreation())
            {
                return;
            }
            // The invoice header copies its contractor and currency from the first selected item,
            // which the check above has shown to be the same across the selection when they are
            // set.
            TranslationAssignment firstAssignment = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignment>(View.SelectedObjects[0], ObjectSpace);
            if (firstAssignment == null)
            {
                return;
            }
            // A separate object space keeps the invoice and its lines apart from the list; closing
            // the window without saving discards them.
            IObjectSpace newOS = Application.CreateObjectSpace(typeof(InvoiceIn));
            InvoiceIn invoice = newOS.CreateObject<InvoiceIn>();
            invoice.Date = DateTime.Today;
            if (firstAssignment.Contractor != null)
            {
                // Objects from the list's object space have to be fetched into the new object
                // space before they can be referenced by the new invoice.
                invoice.Contractor = newOS.GetObject(firstAssignment.Contractor);
            }
            if (firstAssignment.Currency != null)
            {
                invoice.Currency = newOS.GetObject(firstAssignment.Currency);
            }
            foreach (var selectedObject in View.SelectedObjects)
            {
                TranslationAssignment assignment = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignment>(selectedObject, ObjectSpace);
                if (assignment != null)
                {
                    InvoiceInDetail detailN = newOS.CreateObject<InvoiceInDetail>();
                    detailN.TranslationAssignment = newOS.GetObject(assignment);
                    // The Invoiced payment status is set on the copy in the new object space, so
                    // it is only stored if the invoice itself is saved.
                    detailN.TranslationAssignment.StatusPayment = ProjectAssignmentStatusPayment.Invoiced;
                    invoice.InvoiceInDetailCollection.Add(detailN);
                }
            }
            // The detail view owns newOS and shows the invoice in a new modal window.
            DetailView createdView = Application.CreateDetailView(newOS, invoice, true);
            e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
            e.ShowViewParameters.CreatedView = createdView;
            // When the invoice window closes, the list reloads so it shows payment statuses the
            // invoice may have saved.
            createdView.Closed += (s, args) => { View.Refresh(true); };
        }

        /// <summary>
        /// Applies the chosen status to every selected assignment, saves once, and for Delivered
        /// then checks the base job status of all changed assignments.
        /// </summary>
        private void AssignmentChangeStatusAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            string action = e.SelectedChoiceActionItem.Id;
            List<TranslationAssignment> changedAssignments = new List<TranslationAssignment>();
            // Selected items differ by list mode: plain objects, instant-feedback records carrying
            // only a key, or data-view records; each is resolved to an assignment in this object
            // space.
            foreach (var item in e.SelectedObjects)
            {
                TranslationAssignment assignment = null;
                if (item is TranslationAssignment)
                {
                    assignment = (TranslationAssignment)item;
                }
                else if (item is XafInstantFeedbackRecord)
                {
                    // An instant-feedback record only holds the key, so the assignment is loaded
                    // by that key.
                    assignment = ObjectSpace.GetObjectByKey<TranslationAssignment>(((XafInstantFeedbackRecord)item).ObjectKeyValue);
                }
                else if (item is XafDataViewRecord)
                {
                    assignment = (TranslationAssignment)ObjectSpace.GetObject(item);
                }

                if (assignment != null)
                {
                    // Each assignment is kept once in the list passed to the job-status check,
                    // even if it is selected twice.
                    if (changedAssignments.FirstOrDefault(x => x.Id == assignment.Id) == null)
                    {
                        changedAssignments.Add(assignment);
                    }
                    // The choice item ids come from the action set-up; "Sent" is the item
                    // captioned "In work".
                    if (action == "Prepare")
                    {
                        assignment.Status = ProjectAssignmentStatus.Prepare;
                    }
                    else if (action == "Sent")
                    {
                        assignment.Status = ProjectAssignmentStatus.Sent;
                    }
                    else if (action == "Delivered")
                    {
                        assignment.Status = ProjectAssignmentStatus.Delivered;
                        // Delivered also stamps the delivery time with the local current time.
                        assignment.DeliveryDate = DateTime.Now;
                    }
                    else if (action == "Invoiced")
                    {
                        // Invoiced and Paid only change the payment status and leave the work
                        // status as it is.
                        assignment.StatusPayment = ProjectAssignmentStatusPayment.Invoiced;
                    }
                    else if (action == "Paid")
                    {
                        assignment.StatusPayment = ProjectAssignmentStatusPayment.Paid;
                    }
                    else if (action == "Rejected")
                    {
                        // Rejected sets both the work status and the payment status.
                        assignment.Status = ProjectAssignmentStatus.Rejected;
                        assignment.StatusPayment = ProjectAssignmentStatusPayment.Rejected;
                    }
                    // DoTransactions runs on each assignment before the single commit below, so
                    // whatever it changes is saved together with the status.
                    assignment.DoTransactions();
                }
            }
            // One commit covers all selected assignments, and the list is refreshed to show the
            // new statuses.
            ObjectSpace.CommitChanges();
            View.Refresh();
            // The job-status check runs after the commit, so it sees the statuses already saved.
            if (action == "Delivered")
            {
                Helpers.HelpersUIActions.HelpersAssignmentsUI.CheckBaseJobStatus(Application, ObjectSpace, changedAssignments, true, true);
            }
        }

        /// <summary>
        /// Saves pending edits, then shows message templates in a popup and, on accept, starts the
        /// generator for the chosen item: individual, group or availability messages.
        /// </summary>
        private void AssignmentCreateMessageToContractorAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            // In a nested list inside a detail view, the owning detail view's object space is
            // saved, since the assignments shown may belong to it; otherwise this view's own
            // object space is saved.
            if (Frame is DevExpress.ExpressApp.NestedFrame)
            {
                CompositeView detailView = ((NestedFrame)Frame).ViewItem?.View;
                if (detailView != null)
                {
                    if (detailView.ObjectSpace != null && detailView.ObjectSpace.IsModified)
                    {
                        detailView.ObjectSpace.CommitChanges();
                    }
                }
            }
            else if (ObjectSpace.IsModified)
            {
                ObjectSpace.CommitChanges();
            }

            // The templates are listed in their own object space, so choosing one does not change
            // the assignment data.
            IObjectSpace os = Application.CreateObjectSpace(typeof(MessageTemplate));
            ListView listView = Application.CreateListView(os, typeof(MessageTemplate), true);
            listView.Caption = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages", "MessageSelectTemplate");
            // The delegate runs when the popup is accepted; with no template selected it returns
            // and nothing is generated.
            Application.ShowViewStrategy.ShowViewInPopupWindow(listView, delegate
            {
                MessageTemplate template = Helpers.Helpers.GetSelectedObjectByType<MessageTemplate>(listView.CurrentObject, os);
                if (template == null)
                {
                    return;
                }
                // The ids come from the action's choice items, and each id leads to a different
                // Step1 method.
                if (e.SelectedChoiceActionItem.Id == "multiple")
                {
                    this.GenerateAssignmentMessages_Step1(template, e);
                    return;
                }
                if (e.SelectedChoiceActionItem.Id == "group")
                {
                    this.GenerateAssignmentGroupMessage_Step1(template, e);
                    return;
                }
                if (e.SelectedChoiceActionItem.Id == "availability")
                {
                    GenerateAvailabilityMessages_Step1(template, e);
                    return;
                }
            });
        }

        /// <summary>
        /// Ends every message path: opens the single created message, moves to the message list
        /// when there are several, or only reports the count, then refreshes a parent project's
        /// message list.
        /// </summary>
        private void AssignmentCreateMessageToContractorAction_Execute_Finalise(List<MailSenderMessage> createdMessages, SingleChoiceActionExecuteEventArgs viewParams, string additionalMessage = "")
        {
            // One message from a root frame opens in its own detail view and object space: the web
            // client shows it through ShowViewStrategy, the other client through the action's
            // ShowViewParameters.
            if (!(Frame is DevExpress.ExpressApp.NestedFrame) && createdMessages != null && createdMessages.Count == 1)
            {
                var os = Application.CreateObjectSpace();
                var obj = os.GetObject<MailSenderMessage>(createdMessages[0]);
                var dv = Application.CreateDetailView(os, obj, true);
                if (SessionParameters.Web)
                {
                    var svp = new ShowViewParameters(dv);
                    Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(null, null));
                }
                else
                {
                    viewParams.ShowViewParameters.CreatedView = dv;
                }
            }
            else if (!(Frame is DevExpress.ExpressApp.NestedFrame) && View is DevExpress.ExpressApp.ListView && createdMessages != null)
            {
                // With several messages from a root list view, the user is told the count, plus
                // any extra text such as assignments skipped for lack of picks, and is then moved
                // to the message list.
                string message = string.Format("Number of created messages: {0}. You will now be moved to list of messages, from where you can view, edit and send them. If list is already opened in another tab, please refresh it to display new records.", createdMessages.Count);
                if (!Helpers.Helpers.IsNullOrWhiteSpace(additionalMessage))
                {
                    message += Environment.NewLine + Environment.NewLine + additionalMessage;
                }
                Helpers.Helpers.ShowMessage(Application, message, InformationType.Info);
                // The message list is created with its own object space; the web and other clients
                // show it in different ways, as with the single message above.
                var lv = Application.CreateListView(typeof(MailSenderMessage), true);
                if (SessionParameters.Web)
                {
                    var svp = new ShowViewParameters(lv);
                    Application.ShowViewStrategy.ShowView(svp, new ShowViewSource(null, null));
                }
                else
                {
                    viewParams.ShowViewParameters.CreatedView = lv;
                }
            }
            else if (createdMessages != null)
            {
                // In nested frames the count is only reported, with a localized format; the format
                // step is skipped when no text is found.
                string message = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages\\Assignment", "CreatedMessages");
                if (message != null)
                {
                    message = string.Format(message, createdMessages.Count);
                }
                if (!Helpers.Helpers.IsNullOrWhiteSpace(additionalMessage))
                {
                    message += Environment.NewLine + Environment.NewLine + additionalMessage;
                }
                Helpers.Helpers.ShowMessage(Application, message, InformationType.Info);
            }
            // When the assignments belong to a project shown in a detail view, the project's
            // message list is refreshed so the new messages appear in it.
            if (Frame is DevExpress.ExpressApp.NestedFrame)
            {
                DevExpress.ExpressApp.NestedFrame nestedFrame = (DevExpress.ExpressApp.NestedFrame)Frame;
                if (nestedFrame.ViewItem.View.CurrentObject is TranslationProject)
                {
                    ((TranslationProject)nestedFrame.ViewItem.View.CurrentObject).UpdateMailMessages();
                }
            }

        }

        /// <summary>
        /// Gathers the selected assignments, picks the object whose files are offered for
        /// attachment, and shows an automatic file selector that continues in Step2.
        /// </summary>
        private void GenerateAvailabilityMessages_Step1(MessageTemplate template, SingleChoiceActionExecuteEventArgs viewParams)
        {
            List<TranslationAssignment> assignments = new List<TranslationAssignment>();
            foreach (var selectedObject in View.SelectedObjects)
            {
                TranslationAssignment assignment = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignment>(selectedObject, ObjectSpace);
                if (assignment != null)
                {
                    assignments.Add(assignment);
                }
            }
            if (assignments.Count < 1)
            {
                return;
            }

            // The object offered is the narrowest one shared by the selection: the assignment
            // itself when one is selected, their job when all share one, or the project when their
            // jobs share one.
            if (assignments.Count == 1)
            {
                HelpersFileSender.PrepareAndShowFileSelectorAuto(Application, assignments[0], delegate (NPMailSenderFileSelectionAuto selectedAutoFiles)
                {
                    GenerateAvailabilityMessages_Step2(selectedAutoFiles, assignments, template, viewParams);
                });
            }
            else if (assignments.Count > 1)
            {
                // Assignments without a job are left out, so one job here means every assignment
                // with a job uses that same job.
                List<TranslationJob> jobs = assignments.Where(x => x.TranslationJob != null).Select(x => x.TranslationJob).Distinct().ToList();
                if (jobs.Count == 1)
                {
                    HelpersFileSender.PrepareAndShowFileSelectorAuto(Application, jobs[0], delegate (NPMailSenderFileSelectionAuto selectedAutoFiles)
                    {
                        GenerateAvailabilityMessages_Step2(selectedAutoFiles, assignments, template, viewParams);
                    });
                }
                else if (jobs.Count > 1)
                {
                    // When the jobs span several projects, or no selected assignment has a job,
                    // neither branch runs and no messages are made.
                    List<TranslationProject> projects = jobs.Where(x => x.TranslationProjectBig != null).Select(x => x.TranslationProjectBig).Distinct().ToList();
                    if (projects.Count == 1)
                    {
                        HelpersFileSender.PrepareAndShowFileSelectorAuto(Application, projects[0], delegate (NPMailSenderFileSelectionAuto selectedAutoFiles)
                        {
                            GenerateAvailabilityMessages_Step2(selectedAutoFiles, assignments, template, viewParams);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Builds one availability request per assignment, addressed to every contractor picked for
        /// it, and marks those picks as Offered.
        /// </summary>
        private void GenerateAvailabilityMessages_Step2(NPMailSenderFileSelectionAuto files, List<TranslationAssignment> assignments, MessageTemplate template, SingleChoiceActionExecuteEventArgs viewParams)
        {
            List<MailSenderMessage> createdMessages = new List<MailSenderMessage>();
            string additionalText = string.Empty;
            // Manual selectors may close after this method returns, so the commit and finalise
            // run once the loop has ended and every selector has closed.
            int pendingSelections = 0;
            bool loopDone = false;
            System.Action completeIfDone = delegate
            {
                if (loopDone && pendingSelections == 0)
                {
                    ObjectSpace.CommitChanges();
                    AssignmentCreateMessageToContractorAction_Execute_Finalise(createdMessages, viewParams, additionalText);
                }
            };
            foreach (TranslationAssignment assignment in assignments)
            {
                // An assignment with no picked contractors gets no message; its text is added
                // under a localized heading that is written only once, and the text is shown when
                // the path finishes.
                if (!assignment.TranslationAssignmentPickCollection.Any())
                {
                    if (Helpers.Helpers.IsNullOrWhiteSpace(additionalText))
                    {
                        additionalText += DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages\\Assignment", "OfferFail");
                    }
                    additionalText += Environment.NewLine + assignment.Str;
                    continue;
                }
                // Created in the controller's object space, so the later commit saves messages and
                // pick status changes together.
                MailSenderMessage message = ObjectSpace.CreateObject<MailSenderMessage>();
                message.Assignment = assignment;
                if (assignment.TranslationJob != null)
                {
                    message.Job = assignment.TranslationJob;
                }
                message.Subject = "Availability request";
                // Each picked contractor with a contact becomes one recipient of the same message,
                // so one request can reach several contractors.
                foreach (var pickedContractor in assignment.TranslationAssignmentPickCollection)
                {
                    if (pickedContractor.Contractor != null)
                    {
                        MailMessageRecipient mr = ObjectSpace.CreateObject<MailMessageRecipient>();
                        mr.Email = pickedContractor.Contractor.Email;
                        mr.Name = pickedContractor.Contractor.Name;
                        mr.LastName = pickedContractor.Contractor.LastName;
                        mr.Title = pickedContractor.Contractor.Title;
                        message.MailMessageRecipientCollection.Add(mr);
                        // Every recipient's pick is moved to Offered, and the change is saved with
                        // the message.
                        pickedContractor.Status = ProjectAssignmentPickupStatus.Offered;
                        message.Assignment = assignment;
                    }
                }
                // The template gives the body and the read-notification flag, and gives the
                // subject only when it is not blank; otherwise the subject stays "Availability
                // request".
                if (template != null)
                {
                    message.Text = template.Text;
                    message.NotificationRead = template.IncludeReadNotificationRequest;
                    if (!Helpers.Helpers.IsNullOrWhiteSpace(template.Subject))
                    {
                        message.Subject = template.Subject;
                    }
                }

                // With automatic selections, files are collected from the assignment, its job and
                // the job's project.
                if (files != null)
                {
                    AttachFiles(message, files, assignment.TranslationJob?.TranslationProjectBig, assignment, assignment.TranslationJob);
                }
                else
                {
                    // With no automatic selection, a manual selector is shown for this assignment
                    // and the message is completed in its accept delegate; the loop goes on with
                    // the next assignment.
                    pendingSelections++;
                    HelpersFileSender.PrepareAndShowFileSelector(Application, assignment, message, ObjectSpace, delegate (List<NPMailSenderFileSelectionFile> selectedfiles)
                    {
                        message.InternalFileAttachmentCollection.AddRange(HelpersFileSender.GetInternalAttachmentsFromList(Application, ObjectSpace, selectedfiles));
                        message.MailMessageExternalAttachmentCollection.AddRange(HelpersFileSender.GetExternalAttachmentsFromList(Application, ObjectSpace, selectedfiles));
                        message.DoTransactions();
                        createdMessages.Add(message);
                        pendingSelections--;
                        completeIfDone();
                    }, delegate
                    {
                        pendingSelections--;
                        completeIfDone();
                    });
                    continue; // the current message is completed in the delegate function above
                }
                createdMessages.Add(message);
                message.DoTransactions();
            }
            // One commit saves every message, recipient and pick status change made in the loop.
            loopDone = true;
            completeIfDone();
        }

        /// <summary>
        /// Builds one confirmation message for all selected assignments, blind-copied to every
        /// contractor email, with an optional HTML table of the assignments put into the template
        /// text.
        /// </summary>
        private void GenerateAssignmentGroupMessage_Step1(MessageTemplate template, SingleChoiceActionExecuteEventArgs viewParams)
        {
            List<TranslationAssignment> assignments = new List<TranslationAssignment>();
            foreach (var selectedObject in View.SelectedObjects)
            {
                TranslationAssignment assignment = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignment>(selectedObject, ObjectSpace);
                if (assignment != null)
                {
                    assignments.Add(assignment);
                }
            }
            // The object whose files are offered is chosen as in the other Step1 methods; when the
            // selection spans several projects it stays null and the selector still opens.
            XPBaseObject link = null;
            if (assignments.Count < 1)
            {
                return;
            }
            else if (assignments.Count == 1)
            {
                link = assignments[0];
            }
            else if (assignments.Count > 1)
            {
                // The number of distinct jobs decides whether the shared job or the shared project
                // is offered.
                List<TranslationJob> jobs = assignments.Where(x => x.TranslationJob != null).Select(x => x.TranslationJob).Distinct().ToList();
                if (jobs.Count == 1)
                {
                    link = jobs[0];
                }
                else if (jobs.Count > 1)
                {
                    List<TranslationProject> projects = jobs.Where(x => x.TranslationProjectBig != null).Select(x => x.TranslationProjectBig).Distinct().ToList();
                    if (projects.Count == 1)
                    {
                        link = projects[0];
                    }
                }
            }

            // One recipient record carries every address in its BCC field, so contractors do not
            // see each other.
            MailSenderMessage message = ObjectSpace.CreateObject<MailSenderMessage>();
            MailMessageRecipient mr = ObjectSpace.CreateObject<MailMessageRecipient>();
            // Contractors without an email are left out; two addresses become one string joined by
            // ", ".
            mr.BCC = string.Join(", ", assignments.Where(x => x.Contractor != null && !Helpers.Helpers.IsNullOrWhiteSpace(x.Contractor.Email)).Select(x => x.Contractor.Email).ToList());
            message.MailMessageRecipientCollection.Add(mr);
            message.Subject = "Assignment confirmation";
            List<MailSenderMessage> createdMessages = new List<MailSenderMessage>();

            if (template != null)
            {
                message.Text = template.Text;
                message.NotificationRead = template.IncludeReadNotificationRequest;
                if (!Helpers.Helpers.IsNullOrWhiteSpace(template.Subject))
                {
                    message.Subject = template.Subject;
                }
            }

            // The table is only built when the body contains the AdditionalText placeholder.
            if (!Helpers.Helpers.IsNullOrWhiteSpace(message.Text) && message.Text.Contains("AdditionalText"))
            {
                string html = @"<table style=""border: 1px solid lightgray; border-collapse: collapse; width: 70%;"" >
                            <tr><td>Language</td><td>Contractor</td><td>Service type</td></tr>";
                // Only assignments with a contractor, a job and a language combination get a row;
                // the others are left out of the table.
                foreach (var assignment in assignments.Where(x => x.Contractor != null && x.TranslationJob != null && x.TranslationJob.LanguageCombination != null))
                {
                    // The service types are the distinct working-type names of the assignment's
                    // details, joined by "; ".
                    string worktype = string.Join("; ", assignment.TranslationAssignmentDetailCollection.Where(x => x.WorkingType != null).Select(x => x.WorkingType.Name).Distinct());
                    html += @"<tr><td style=""border-top: 1px solid #ddd"">" + assignment.TranslationJob.LanguageCombination.Name + @"</td><td style=""border-top: 1px solid #ddd"">" + assignment.Contractor.FullName + @"</td><td style=""border-top: 1px solid #ddd"">" + worktype + @"</td></tr>";
                }
                html += @"</table>";
                // An HTML editor stores the placeholder's double angle brackets as entities; they
                // are first turned into braces so that the replace below can find
                // "{AdditionalText}".
                message.Text = message.Text.Replace("&lt;&lt;", "{").Replace("&gt;&gt;", "}");
                message.Text = message.Text.Replace("{AdditionalText}", html);
            }

            // Accepting adds the chosen internal and external attachments first; cancelling still
            // goes on to Step2, so the message is saved without attachments.
            HelpersFileSender.PrepareAndShowFileSelector(Application, link, message, ObjectSpace, delegate (List<NPMailSenderFileSelectionFile> files)
            {
                message.InternalFileAttachmentCollection.AddRange(HelpersFileSender.GetInternalAttachmentsFromList(Application, ObjectSpace, files));
                message.MailMessageExternalAttachmentCollection.AddRange(HelpersFileSender.GetExternalAttachmentsFromList(Application, ObjectSpace, files));
                GenerateAssignmentGroupMessage_Step2(message, createdMessages, viewParams);
            }, delegate
            {
                GenerateAssignmentGroupMessage_Step2(message, createdMessages, viewParams);
            });
        }

        /// <summary>
        /// Completes the group message: marks its linked assignment Sent when there is one, saves,
        /// and runs the shared finalisation.
        /// </summary>
        private void GenerateAssignmentGroupMessage_Step2(MailSenderMessage message, List<MailSenderMessage> createdMessages, SingleChoiceActionExecuteEventArgs viewParams)
        {
            if (message != null)
            {
                if (message.Assignment != null)
                {
                    // The group path never links one assignment to the message, so this runs only
                    // when Assignment is set by some other means.
                    message.Assignment.Status = ProjectAssignmentStatus.Sent;
                }
                message.DoTransactions();
                createdMessages.Add(message);
            }
            // Commits even when message is null, so other pending changes in the object space are
            // saved as well.
            ObjectSpace.CommitChanges();
            AssignmentCreateMessageToContractorAction_Execute_Finalise(createdMessages, viewParams);
        }

        /// <summary>
        /// Gathers the selected assignments and shows an automatic file selector over the narrowest
        /// object they share, then continues in Step2.
        /// </summary>
        private void GenerateAssignmentMessages_Step1(MessageTemplate template, SingleChoiceActionExecuteEventArgs viewParams)
        {
            List<TranslationAssignment> assignments = new List<TranslationAssignment>();
            foreach (var selectedObject in View.SelectedObjects)
            {
                TranslationAssignment assignment = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignment>(selectedObject, ObjectSpace);
                if (assignment != null)
                {
                    assignments.Add(assignment);
                }
            }
            if (assignments.Count < 1)
            {
                return;
            }

            if (assignments.Count == 1)
            {
                HelpersFileSender.PrepareAndShowFileSelectorAuto(Application, assignments[0], delegate (NPMailSenderFileSelectionAuto selectedAutoFiles)
                {
                    GenerateAssignmentMessages_Step2(selectedAutoFiles, assignments, template, viewParams);
                });
            }
            else if (assignments.Count > 1)
            {
                List<TranslationJob> jobs = assignments.Where(x => x.TranslationJob != null).Select(x => x.TranslationJob).Distinct().ToList();
                if (jobs.Count == 1)
                {
                    HelpersFileSender.PrepareAndShowFileSelectorAuto(Application, jobs[0], delegate (NPMailSenderFileSelectionAuto selectedAutoFiles)
                    {
                        GenerateAssignmentMessages_Step2(selectedAutoFiles, assignments, template, viewParams);
                    });
                }
                else if (jobs.Count > 1)
                {
                    List<TranslationProject> projects = jobs.Where(x => x.TranslationProjectBig != null).Select(x => x.TranslationProjectBig).Distinct().ToList();
                    if (projects.Count == 1)
                    {
                        HelpersFileSender.PrepareAndShowFileSelectorAuto(Application, projects[0], delegate (NPMailSenderFileSelectionAuto selectedAutoFiles)
                        {
                            GenerateAssignmentMessages_Step2(selectedAutoFiles, assignments, template, viewParams);
                        });
                    }
                    else
                    {
                        // Unlike the availability path, jobs spread over several projects still
                        // get a selector, with no linked object; several assignments with no job
                        // at all still get none.
                        HelpersFileSender.PrepareAndShowFileSelectorAuto(Application, null, delegate (NPMailSenderFileSelectionAuto selectedAutoFiles)
                        {
                            GenerateAssignmentMessages_Step2(selectedAutoFiles, assignments, template, viewParams);
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Builds one confirmation message per assignment that has a contractor, addressed to that
        /// contractor alone, and marks each assignment Sent.
        /// </summary>
        private void GenerateAssignmentMessages_Step2(NPMailSenderFileSelectionAuto files, List<TranslationAssignment> assignments, MessageTemplate template, SingleChoiceActionExecuteEventArgs viewParams)
        {
            List<MailSenderMessage> createdMessages = new List<MailSenderMessage>();
            int pendingSelections = 0;
            bool loopDone = false;
            System.Action completeIfDone = delegate
            {
                if (loopDone && pendingSelections == 0)
                {
                    ObjectSpace.CommitChanges();
                    AssignmentCreateMessageToContractorAction_Execute_Finalise(createdMessages, viewParams, "");
                }
            };
            // Assignments without a contractor are skipped, since the recipient is taken from the
            // contractor.
            foreach (TranslationAssignment assignment in assignments.Where(x => x.Contractor != null).ToList())
            {
                MailSenderMessage message = ObjectSpace.CreateObject<MailSenderMessage>();
                message.Assignment = assignment;
                // Status moves to Sent as soon as the message is built and is saved with the
                // commit below.
                assignment.Status = ProjectAssignmentStatus.Sent;
                if (assignment.TranslationJob != null)
                {
                    message.Job = assignment.TranslationJob;
                }
                MailMessageRecipient mr = ObjectSpace.CreateObject<MailMessageRecipient>();
                mr.Email = assignment.Contractor.Email;
                mr.Name = assignment.Contractor.Name;
                mr.LastName = assignment.Contractor.LastName;
                mr.Title = assignment.Contractor.Title;
                message.MailMessageRecipientCollection.Add(mr);
                message.Subject = "Assignment confirmation";
                if (template != null)
                {
                    message.Text = template.Text;
                    message.NotificationRead = template.IncludeReadNotificationRequest;
                    if (!Helpers.Helpers.IsNullOrWhiteSpace(template.Subject))
                    {
                        message.Subject = template.Subject;
                    }
                }

                // Files come from the automatic selection when one exists; otherwise a manual
                // selector is shown for this assignment.
                if (files != null)
                {
                    AttachFiles(message, files, assignment.TranslationJob?.TranslationProjectBig, assignment, assignment.TranslationJob);
                }
                else
                {
                    pendingSelections++;
                    HelpersFileSender.PrepareAndShowFileSelector(Application, assignment, message, ObjectSpace, delegate (List<NPMailSenderFileSelectionFile> selectedfiles)
                    {
                        message.InternalFileAttachmentCollection.AddRange(HelpersFileSender.GetInternalAttachmentsFromList(Application, ObjectSpace, selectedfiles));
                        message.MailMessageExternalAttachmentCollection.AddRange(HelpersFileSender.GetExternalAttachmentsFromList(Application, ObjectSpace, selectedfiles));
                        createdMessages.Add(message);
                        message.DoTransactions();
                        pendingSelections--;
                        completeIfDone();
                    }, delegate
                    {
                        pendingSelections--;
                        completeIfDone();
                    });
                    // Here too, the loop goes on with the next assignment, and the commit and
                    // finalise run once every selector has closed.
                    continue; // the current message is completed in the delegate function above
                }
                createdMessages.Add(message);
                message.DoTransactions();
            }
            loopDone = true;
            completeIfDone();
        }

        /// <summary>
        /// Copies into the message every internal attachment of the chosen file types found on the
        /// project, the assignment and the job, then adds each file picked one by one.
        /// </summary>
        private void AttachFiles(MailSenderMessage message, NPMailSenderFileSelectionAuto files, TranslationProject project, TranslationAssignment assignment, TranslationJob job)
        {
            // For each selected file type, the three sources are scanned in turn, and a document
            // is attached when its file type Id matches.
            foreach (FileType type in files.Filetypes)
            {
                if (project != null)
                {
                    foreach (InternalFileAttachment doc in project.InternalFileAttachmentCollection)
                    {
                        if (doc.FileType != null && doc.FileType.Id == type.Id)
                        {
                            message.InternalFileAttachmentCollection.Add(doc);
                        }
                    }
                }
                if (assignment != null)
                {
                    foreach (InternalFileAttachment doc in assignment.InternalFileAttachmentCollection)
                    {
                        if (doc.FileType != null && doc.FileType.Id == type.Id)
                        {
                            message.InternalFileAttachmentCollection.Add(doc);
                        }
                    }
                }
                if (job != null)
                {
                    foreach (InternalFileAttachment doc in job.InternalFileAttachmentCollection)
                    {
                        if (doc.FileType != null && doc.FileType.Id == type.Id)
                        {
                            message.InternalFileAttachmentCollection.Add(doc);
                        }
                    }
                }
            }
            // Picked files either refer to an existing attachment by Id or give a path on disk.
            foreach (NPMailSenderFileSelectionFile file in files.Files)
            {
                // A non-empty Id means a stored internal attachment, which is loaded by key into
                // this object space.
                if (file.FileAttachmentId != Guid.Empty)
                {
                    message.InternalFileAttachmentCollection.Add(ObjectSpace.GetObjectByKey<InternalFileAttachment>(file.FileAttachmentId));
                }
                else
                {
                    // Without an Id, the file is attached by its full path as an external
                    // attachment.
                    MailMessageExternalAttachment attachm = ObjectSpace.CreateObject<MailMessageExternalAttachment>();
                    attachm.FilePath = file.FullPath;
                    message.MailMessageExternalAttachmentCollection.Add(attachm);
                }
            }
        }

        /// <summary>
        /// Builds the popup that asks for the supplier invoice number, in its own object space,
        /// before the payment is created.
        /// </summary>
        private void AssignmentCreatePaymentAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            IObjectSpace os = Application.CreateObjectSpace(typeof(BusinessObjects.NonPersistent.Dialog.DialogOneString));
            BusinessObjects.NonPersistent.Dialog.DialogOneString dialog = os.CreateObject<BusinessObjects.NonPersistent.Dialog.DialogOneString>();
            DetailView detailView = Application.CreateDetailView(os, dialog);
            detailView.Caption = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages\\Assignment", "AskInvoiceNumber");
            e.View = detailView;
        }

        /// <summary>
        /// Creates an invoice over the selection with the entered number, computes its net amount,
        /// and opens a new outgoing payment built from it, without saving either.
        /// </summary>
        private void AssignmentCreatePaymentAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            if (!CheckBeforeInvoiceCreation())
            {
                return;
            }
            // The header contractor and currency come from the view's current object here, not
            // from the first selected item as in the invoice action.
            TranslationAssignment firstAssignment = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignment>(View.CurrentObject, ObjectSpace);
            if (firstAssignment == null)
            {
                return;
            }
            IObjectSpace newOS = Application.CreateObjectSpace(typeof(InvoiceIn));
            InvoiceIn invoice = newOS.CreateObject<InvoiceIn>();
            // The number typed in the popup becomes the invoice number; when it is blank, "n/a" is
            // used.
            invoice.Number = ((BusinessObjects.NonPersistent.Dialog.DialogOneString)e.PopupWindowViewCurrentObject).StringValue;
            if (Helpers.Helpers.IsNullOrWhiteSpace(invoice.Number))
            {
                invoice.Number = "n/a";
            }
            invoice.Date = DateTime.Today;
            if (firstAssignment.Contractor != null)
            {
                invoice.Contractor = newOS.GetObject(firstAssignment.Contractor);
            }
            if (firstAssignment.Currency != null)
            {
                invoice.Currency = newOS.GetObject(firstAssignment.Currency);
            }
            foreach (var selectedObject in View.SelectedObjects)
            {
                TranslationAssignment assignment = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignment>(selectedObject, ObjectSpace);
                if (assignment != null)
                {
                    InvoiceInDetail detailN = newOS.CreateObject<InvoiceInDetail>();
                    detailN.TranslationAssignment = newOS.GetObject(assignment);
                    detailN.TranslationAssignment.StatusPayment = ProjectAssignmentStatusPayment.Invoiced;
                    invoice.InvoiceInDetailCollection.Add(detailN);
                }
            }
            // The net amount is computed before the payment is built, so the payment starts from
            // the invoice's final total.
            invoice.CalculateAmountNet();
            PaymentOut payment = newOS.CreateObject<PaymentOut>();
            // The payment is built from a one-invoice list, and the view shown is the payment's;
            // the invoice is saved only if that view's object space is.
            payment.CreateOnBasisOfInvoices(new List<InvoiceIn>() { invoice });
            DetailView createdView = Application.CreateDetailView(newOS, payment, true);
            e.ShowViewParameters.CreatedView = createdView;
        }

        /// <summary>
        /// Generates a PDF from the report held in the chosen item's Data for every selected
        /// assignment and attaches it as a PO file, then saves once.
        /// </summary>
        private void AssignmentCreatePOAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            ReportsModuleV2 module = ReportsModuleV2.FindReportsModule(Application.Modules);
            if (module == null)
            {
                return;
            }
            // The report comes from the chosen item's Data; when it is null the method returns
            // before doing anything.
            ReportDataV2 report = (ReportDataV2)e.SelectedChoiceActionItem.Data;
            if (report == null)
            {
                return;
            }
            foreach (var selectedObject in View.SelectedObjects)
            {
                TranslationAssignment obj = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignment>(selectedObject, ObjectSpace);
                if (obj != null)
                {
                    // Each assignment gets its own freshly loaded report, filtered to that
                    // assignment's Id.
                    XtraReport rep = ReportDataProvider.ReportsStorage.LoadReport(report);
                    // The criterion limits the report data to the one assignment with this Id.
                    module.ReportsDataSourceHelper.SetupBeforePrint(rep, null, new BinaryOperator("Id", obj.Id), true, null);
                    using (System.IO.MemoryStream strm = new System.IO.MemoryStream())
                    {
                        rep.ExportToPdf(strm);

                        InternalFileAttachment doc = ObjectSpace.CreateObject<InternalFileAttachment>();
                        doc.FileType = PredefinedData.GetFileTypePO(ObjectSpace);
                        FileData file = ObjectSpace.CreateObject<FileData>();
                        // The export leaves the stream at its end, so it is rewound before
                        // LoadFromStream reads it into the file.
                        strm.Seek(0, System.IO.SeekOrigin.Begin);
                        file.LoadFromStream("PO_" + obj.DocNum + ".pdf", strm);
                        doc.File = file;
                        doc.FileType = PredefinedData.GetFileTypePO(ObjectSpace);
                        obj.InternalFileAttachmentCollection.Add(doc);
                    }
                }
            }

            // All attachments are saved in one commit; on failure the message shows the localized
            // failure text with the exception message, and the exception is not thrown further.
            try
            {
                ObjectSpace.CommitChanges();
                Helpers.Helpers.ShowMessage(Application, DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages\\Assignment", "POSuccess"), InformationType.Success, null, null);
            }
            catch (Exception ex)
            {
                string msg = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages\\Assignment", "POFail");
                Helpers.Helpers.ShowMessage(Application, msg + Environment.NewLine + ex.Message, InformationType.Error, null, null);
            }
        }

        /// <summary>
        /// Turns the chosen quick-filter item into a criterion string: a whole month for a date
        /// item, or one contractor for a string item.
        /// </summary>
        private void AssignmentQuickFilterAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            string newFilter = string.Empty;
            if (e.SelectedChoiceActionItem.Data is DateTime)
            {
                DateTime dtFrom = (DateTime)e.SelectedChoiceActionItem.Data;
                // Covers the whole month: from the first day at midnight to one second before the
                // first day of the next month.
                DateTime dtTo = dtFrom.AddMonths(1).AddSeconds(-1);
                newFilter = CriteriaOperator.Parse("[Date]>=? And [Date]<=?", dtFrom, dtTo).ToString();
            }
            else if (e.SelectedChoiceActionItem.Data is string)
            {
                string clientId = e.SelectedChoiceActionItem.Data.ToString();
                // The contractor Id from Data is put between quotes to build a criterion on
                // Contractor.Id.
                newFilter = "[Contractor.Id] = '" + clientId + "'";
            }
            ApplyFilter(newFilter);
        }

        /// <summary>
        /// The body is empty, so the criterion built above only has an effect where an override of
        /// this method uses it.
        /// </summary>
        public virtual void ApplyFilter(string filter)
        {
        }

        /// <summary>
        /// Opens a preview of the current assignment's PO, choosing the template from the
        /// contractor, else from the first User record, else "Purchase order".
        /// </summary>
        private void AssignmentPrintDefaultAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // The custom template is defined in the contact, which needs to be "saved and read" from the database before we can set it up. The assignment contains only the link to the contractor GUID,
            // therefore it is necessary to "reset" or "reload" the data first.

            if (View.CurrentObject == null)
            {
                return;
            }

            TranslationAssignment assignment = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignment>(View.CurrentObject, ObjectSpace);
            if (assignment == null)
            {
                return;
            }

            // Both objects are reloaded so the contractor's template name is read from the stored
            // data.
            assignment.Reload();
            if (assignment.Contractor != null)
            {
                assignment.Contractor.Reload();
            }

            string templateName = "";

            // A non-blank template name on the contractor takes priority over every other source.
            if (assignment.Contractor != null && !Helpers.Helpers.IsNullOrWhiteSpace(assignment.Contractor.DefaultPOTemplate))
            {
                templateName = assignment.Contractor.DefaultPOTemplate;
            }

            // Without a contractor template, the first User record in a short-lived object space
            // is asked for its default PO template.
            if (Helpers.Helpers.IsNullOrWhiteSpace(templateName))
            {
                using (IObjectSpace objectSpace = Application.CreateObjectSpace())
                {
                    User user = objectSpace.GetObjects<User>().FirstOrDefault();
                    if (user != null)
                    {
                        templateName = user.DefaultPOTemplate;
                    }
                }
            }

            // When neither source gives a name, the default "Purchase order" template is used.
            if (Helpers.Helpers.IsNullOrWhiteSpace(templateName))
            {
                templateName = "Purchase order";
            }

            // Reports are looked up through the reports module's own object space, which is
            // disposed after the preview is started.
            using (IObjectSpace osReport = ReportDataProvider.ReportObjectSpaceProvider.CreateObjectSpace(typeof(ReportDataV2)))
            {
                // The template is matched by exact display name; when it is not found, a warning
                // is shown and no preview opens.
                IReportDataV2 report = osReport.FindObject<ReportDataV2Evvavo>(DevExpress.Data.Filtering.CriteriaOperator.Parse("[DisplayName] = ?", templateName));

                if (report == null)
                {
                    Helpers.Helpers.ShowMessage(Application, null, InformationType.Warning, "Captions\\messages", "ErrorInvoiceTemplateNotFound");
                    return;
                }

                CriteriaOperator criteria = CriteriaOperator.Parse("Id = ?", assignment.Id);
                // The preview is opened through the report's container handle and a criterion on
                // the assignment Id.
                string t = ReportDataProvider.ReportsStorage.GetReportContainerHandle(report);
                var reportServiceController = Frame.GetController<ReportServiceController>();
                if (reportServiceController != null)
                {
                    // The PO number is stored in SessionParameters just before the preview opens;
                    // the preview only runs when the report service controller is present in the
                    // frame.
                    SessionParameters.PrintedInvoiceName = "PO " + assignment.PONumber;
                    reportServiceController.ShowPreview(t, criteria);
                }
            }
        }
        /// <summary>
        /// Generates and attaches a PO PDF for each selected assignment, picking for each one the
        /// template of its contractor, else of the first User record, else "Purchase order".
        /// </summary>
        private void AssignmentCreatePOAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // Only in-place reports whose data type name contains "TranslationAssignment" are
            // candidates.
            List<ReportDataV2> reports = ObjectSpace.GetObjects<ReportDataV2>().Where(x => x.IsInplaceReport && x.DataTypeName.Contains("TranslationAssignment")).ToList();
            ReportsModuleV2 module = ReportsModuleV2.FindReportsModule(Application.Modules);
            if (module == null)
            {
                return; 
            }
            // The template is chosen separately for each assignment, so one selection can produce
            // POs from different templates.
            foreach (var selectedObject in View.SelectedObjects)
            {
                TranslationAssignment obj = Helpers.Helpers.GetSelectedObjectByType<TranslationAssignment>(selectedObject, ObjectSpace);
                if (obj != null)
                {
                    string templateName = "";

                    if (obj.Contractor != null && !Helpers.Helpers.IsNullOrWhiteSpace(obj.Contractor.DefaultPOTemplate))
                    {
                        templateName = obj.Contractor.DefaultPOTemplate;
                    }

                    // Unlike the preview action, a blank user template is skipped here so the
                    // default name applies.
                    if (Helpers.Helpers.IsNullOrWhiteSpace(templateName))
                    {
                        User user = ObjectSpace.GetObjects<User>().FirstOrDefault();
                        if (user != null && !Helpers.Helpers.IsNullOrWhiteSpace(user.DefaultPOTemplate))
                        {
                            templateName = user.DefaultPOTemplate;
                        }
                    }

                    if (Helpers.Helpers.IsNullOrWhiteSpace(templateName))
                    {
                        templateName = "Purchase order";
                    }

                    // A template name not found among the candidates falls back to "Purchase
                    // order"; when that is missing too, the assignment gets no PO.
                    ReportDataV2 report = reports.FirstOrDefault(x => x.DisplayName == templateName);
                    if (report == null)
                    {
                        report = reports.FirstOrDefault(x => x.DisplayName == "Purchase order");
                    }

                    // The PDF is exported, rewound and attached in the same way as in the
                    // choice-based overload above.
                    if (report != null)
                    {
                        XtraReport rep = ReportDataProvider.ReportsStorage.LoadReport(report);
                        module.ReportsDataSourceHelper.SetupBeforePrint(rep, null, new BinaryOperator("Id", obj.Id), true, null);
                        using (System.IO.MemoryStream strm = new System.IO.MemoryStream())
                        {
                            rep.ExportToPdf(strm);

                            InternalFileAttachment doc = ObjectSpace.CreateObject<InternalFileAttachment>();
                            doc.FileType = PredefinedData.GetFileTypePO(ObjectSpace);
                            FileData file = ObjectSpace.CreateObject<FileData>();
                            strm.Seek(0, System.IO.SeekOrigin.Begin);
                            file.LoadFromStream("PO_" + obj.DocNum + ".pdf", strm);
                            doc.File = file;
                            doc.FileType = PredefinedData.GetFileTypePO(ObjectSpace);
                            obj.InternalFileAttachmentCollection.Add(doc);
                        }
                    }
                }
            }
            // One commit saves every attachment; failures are reported with the exception message
            // and not thrown further.
            try
            {
                ObjectSpace.CommitChanges();
                Helpers.Helpers.ShowMessage(Application, DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages\\Assignment", "POSuccess"), InformationType.Success, null, null);
            }
            catch (Exception ex)
            {
                string msg = DevExpress.ExpressApp.Utils.CaptionHelper.GetLocalizedText("Messages\\Assignment", "POFail");
                Helpers.Helpers.ShowMessage(Application, msg + Environment.NewLine + ex.Message, InformationType.Error, null, null);
            }
        }
    }
}
