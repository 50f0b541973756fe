/*
 * Controller for translation jobs that connects the actions declared in the designer part to their
 * handlers and adds checks that run when jobs are saved. In list views it rebuilds the
 * quick-filter menu on every refresh and handles batch edits, status and deadline changes, invoice
 * and assignment creation, and marketplace postings. In detail views it hooks the three save
 * actions so that a chain of yes/no dialogs runs before the save is allowed through: minimum
 * charge first, then the task/receivable total, then the linked full invoice. The flags
 * committingSequenceStarted, committingSequenceEnded and preventAskingMinCharge are shared between
 * that save hook and the dialog callbacks, and they decide whether a save is intercepted or passed
 * on. Every commit in any view also goes through a checklist rule for closed jobs, and the
 * subscriptions made in OnActivated are removed in OnDeactivated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.CloneObject;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Security;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.Memsource;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.Controllers.MainWindow;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Other;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.NonPersistent.CATImport;
using NorneVio.Module.BusinessObjects.NonPersistent.Dialog;

namespace NorneVio.Module.Controllers.Doc
{
    public partial class TranslationJobController : ViewController
    {
        /// <summary>
        /// Set while the add-to-existing-invoice popup is open, so that SaveAction_Executing lets
        /// saves through without its dialog chain. Both the accept and the cancel callback of that
        /// popup clear it again.
        /// </summary>
        private bool preventAskingMinCharge;
        /// <summary>
        /// Set when SaveAction_Executing starts its checks. While it is true, any further save
        /// execution passes through without checks. ObjectSpace_Committing_Question3 clears it when
        /// the dialog chain finishes.
        /// </summary>
        private bool committingSequenceStarted;
        /// <summary>
        /// Set by ObjectSpace_Committing_Question3 just before it re-executes the intercepted save
        /// action. The re-entered SaveAction_Executing sees it, resets it and lets exactly that one
        /// save proceed.
        /// </summary>
        private bool committingSequenceEnded;
        /// <summary>
        /// Contractor that other code can preset before the assignment action runs.
        /// JobCreateAssignmentAction_Execute copies it into the new assignments, re-prices their details
        /// and then sets it back to null, so a preset applies to one run only.
        /// </summary>
        public Contractor CreateAssignmentContractor;
        public TranslationJobController()
        {
            // Creates the actions and their choice items, and attaches their Execute handlers, so
            // all of them exist before OnActivated sets their Active and Enabled conditions.
            InitializeComponent();
        }
        /// <summary>
        /// Subscribes to events that depend on the view type and sets the visibility of the actions
        /// from session settings and from the first UISettings record.
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();

            DeleteObjectsViewController DeleteObjectsViewController = Frame.GetController<DeleteObjectsViewController>();
            if (DeleteObjectsViewController != null)
            {
                // Replaces the standard delete confirmation with the localized job-specific text.
                // It also adds a pre-delete hook that offers to clean up invoice lines linked to
                // the jobs being deleted.
                DeleteObjectsViewController.DeleteAction.ConfirmationMessage = CaptionHelper.GetLocalizedText(@"Captions\delete", "DeleteJob");
                DeleteObjectsViewController.DeleteAction.Executing += DeleteAction_Executing;
            }
            // Cloning stays available in a nested job list even when the parent object has unsaved
            // changes, which the clone controller blocks by default.
            if (Frame is NestedFrame && View is ListView)
            {
                CloneObjectViewController CloneObjectViewController = Frame.GetController<CloneObjectViewController>();
                if (CloneObjectViewController != null)
                {
                    CloneObjectViewController.AllowCloneWhenModified = true;
                }
            }
            if (View is ListView)
            {
                // The quick-filter menu is built now and rebuilt on every ObjectSpace refresh, so
                // its monthly and customer totals follow the data.
                FillQuickFilter();
                ObjectSpace.Refreshing += ObjectSpace_Refreshing;
            }
            if (View is DetailView)
            {
                // The mail-to-PM action is disabled while the detail view has unsaved changes (see
                // ObjectSpace_ModifiedChanged).
                ObjectSpace.ModifiedChanged += ObjectSpace_ModifiedChanged;
                ModificationsController mc = Frame.GetController<ModificationsController>();
                if (mc != null)
                {
                    // Save, Save and Close and Save and New all go through SaveAction_Executing,
                    // which may cancel the save and start the confirmation dialogs instead.
                    mc.SaveAction.Executing += SaveAction_Executing;
                    mc.SaveAndCloseAction.Executing += SaveAction_Executing;
                    mc.SaveAndNewAction.Executing += SaveAction_Executing;
                }
            }

            // This handler is registered for every view type, so the checklist rule also covers
            // commits made from list views, such as status changes and batch edits.
            ObjectSpace.Committing += ObjectSpace_CommittingAllViews;

            // The marketplace actions are visible only when SessionParameters.ProzConnected is
            // set. The "unneed" key is one entry in each action's Active list, and an action is
            // shown only when every entry is true.
            if (!SessionParameters.ProzConnected)
            {
                JobCreateProzJobPostingAction.Active["unneed"] = false;
                JobAddUpdateWIWOEntry.Active["unneed"] = false;
            }
            else
            {
                JobCreateProzJobPostingAction.Active["unneed"] = true;
                JobAddUpdateWIWOEntry.Active["unneed"] = true;
            }

            // Only the first UISettings record is read. When none exists, the mail and assignment
            // actions keep whatever Active state they already have.
            UISettings UIS = ObjectSpace.GetObjects<UISettings>().FirstOrDefault();
            if (UIS != null)
            {
                if (!UIS.MailSender)
                {
                    JobWriteMessageToPMAction.Active["UISettings"] = false;
                }
                else
                {
                    JobWriteMessageToPMAction.Active["UISettings"] = true;
                }
                if (!UIS.TranslationAssignments)
                {
                    JobCreateAssignmentAction.Active["AdvancedUI"] = false;
                }
                else
                {
                    JobCreateAssignmentAction.Active["AdvancedUI"] = true;
                }
            }
        }
        /// <summary>
        /// Cancels a commit when any modified job is Finished, Sent or Paid but still has
        /// uncompleted to-do items, and shows the CantSaveChecklist warning. There is no check when
        /// no user is logged in, when the user is in the Customer or Vendor role, or when the
        /// commit deletes objects.
        /// </summary>
        private void ObjectSpace_CommittingAllViews(object sender, CancelEventArgs e)
        {
            if (ObjectSpace == null || ObjectSpace.ModifiedObjects == null)
            {
                return;
            }
            PermissionPolicyUserEvvavo CurrentUser = (PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser;
            if (CurrentUser == null
                || CurrentUser.IsUserInRole("Customer")
                || CurrentUser.IsUserInRole("Vendor"))
            {
                return;
            }
            // Deletion commits skip the rule, so finished jobs with open to-dos can still be
            // removed.
            if (!ObjectSpace.IsDeleting)
            {
                foreach (object obj in ObjectSpace.ModifiedObjects)
                {
                    if (obj is TranslationJob)
                    {
                        TranslationJob job = (TranslationJob)obj;

                        // Example: a job whose Status is Processing but whose StatusPayment is
                        // Paid, with 2 uncompleted to-dos, counts as closed and blocks the commit.
                        if (job.Status == ProjectStatus.Finished || job.StatusPayment == JobStatusPayment.Paid || job.Status == ProjectStatus.Sent)
                        {
                            if (job.UncompletedTodo > 0)
                            {
                                Helpers.Helpers.ShowMessage(Application, message: null, infoType: InformationType.Warning, messagePath: @"Messages\Job", messageId: "CantSaveChecklist", autoCloseOnWeb: true);
                                // Cancelling stops the commit for every modified object, not only
                                // for this job. The scan ends at the first job that breaks the
                                // rule.
                                e.Cancel = true;
                                return;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Runs before the ObjectSpace reloads, so the menu is rebuilt together with the data it
        /// summarises.
        /// </summary>
        private void ObjectSpace_Refreshing(object sender, CancelEventArgs e)
        {
            FillQuickFilter();
        }

        /// <summary>
        /// Builds two blocks of quick-filter items. The first block has one item per month of the
        /// last year, with that month's AmountBase total. The second block has the 15 customers
        /// with the highest total AmountBase. Each item carries its filter value in Data.
        /// </summary>
        private void FillQuickFilter()
        {
            // Clearing first keeps repeated refreshes from adding duplicate items.
            JobQuickFilterAction.Items.Clear();

            // Jobs dated within twelve months before now are grouped by calendar month, newest
            // first, and each group's AmountBase values are summed. Example: jobs of 100 and 250.5
            // in the same month give one item whose caption ends with "350.50" and the default
            // currency name. Because the cut-off is exactly twelve months back from now, the
            // oldest month can include only its later days.
            var l = ObjectSpace.GetObjects<TranslationJob>().Select(x => new { x.Date, x.AmountBase }).Where(x => x.Date > DateTime.Now.AddMonths(-12)).GroupBy(x => new { x.Date.Year, x.Date.Month }).OrderByDescending(x => x.Key.Year).ThenByDescending(x => x.Key.Month);
            int Counter = 1;
            foreach (var grp in l)
            {
                // The item data is the first day of the month. JobQuickFilterAction_Execute
                // recognises month items by this DateTime.
                var dt = new DateTime(grp.Key.Year, grp.Key.Month, 1);
                // Item ids come from the running counter, and the counter restarts at 1 for the
                // customer block, so ids repeat between the blocks. A selection is told apart by
                // the type of its Data, not by its id.
                JobQuickFilterAction.Items.Add(new ChoiceActionItem(Counter.ToString(), dt.ToString("MMM-yyyy") + " - " + grp.Sum(x => x.AmountBase).ToString("n2") + " " + SessionParametersUser.DefaulCurrencyName, dt));
                Counter++;
            }

            // Customer totals cover all jobs regardless of date, and jobs without a customer are
            // left out. The 15 customers with the largest AmountBase sum are kept. ToList
            // materialises the grouping before the sort runs in memory.
            var al = ObjectSpace.GetObjects<TranslationJob>().Where(x => x.Customer != null).Select(x => new { x.Date, x.Customer, Amount = x.AmountBase }).GroupBy(x => x.Customer).Select(x => new { Customer = x.Key, Amount = x.Sum(y => y.Amount) }).ToList().OrderByDescending(x => x.Amount).Take(15);
            Counter = 1;
            // The 15 kept customers are then listed in customer order rather than by amount.
            foreach (var grp in al.OrderBy(x => x.Customer))
            {
                ChoiceActionItem cai = new ChoiceActionItem(Counter.ToString(), grp.Customer.Name + " - " + grp.Amount.ToString("n2") + " " + SessionParametersUser.DefaulCurrencyName, grp.Customer);
                if (Counter == 1)
                {
                    // BeginGroup on the first customer item draws a separator between the month
                    // block and the customer block.
                    cai.BeginGroup = true;
                }
                JobQuickFilterAction.Items.Add(cai);
                Counter++;
            }
        }

        /// <summary>
        /// Runs before the selected jobs are deleted. If any of them has invoice lines, it asks
        /// whether to delete those lines and recalculate the invoices they belonged to. The job
        /// deletion itself is not cancelled, whatever the answer.
        /// </summary>
        private void DeleteAction_Executing(object sender, CancelEventArgs e)
        {
            // find all invoice details linked with the selected jobs
            List<InvoiceDetail> deletionInvoices = new List<InvoiceDetail>();
            foreach (var obj in View.SelectedObjects)
            {
                // Resolves each selected list record into this ObjectSpace's TranslationJob.
                // Records that resolve to null are skipped.
                TranslationJob job = Helpers.Helpers.GetSelectedObjectByType<TranslationJob>(obj, ObjectSpace);
                if (job != null)
                {
                    if (job.InvoiceDetailCollection != null && job.InvoiceDetailCollection.Any())
                    {
                        deletionInvoices.AddRange(job.InvoiceDetailCollection.ToList());
                    }
                }
            }
            // if any found - ask user for the help
            if (deletionInvoices.Any())
            {
                // The lambda is passed as the confirm callback. It deletes the collected lines,
                // recalculates each affected invoice and commits.
                Helpers.Helpers.ShowDialogQuestion(Application,
                    "One or few translation jobs you're going to delete has linked invoices. Would you like to automatically correct those invoices by excluding deleted jobs from them and recalculating total amounts?",
                    () =>
                    {
                        ObjectSpace.Delete(deletionInvoices);
                        // Distinct makes sure that an invoice shared by several deleted lines is
                        // recalculated only once. Lines without an invoice are ignored.
                        var changedInvoices = deletionInvoices.Where(x => x.Invoice != null).Select(x => x.Invoice).Distinct().ToList();
                        foreach (Invoice invoice in changedInvoices)
                        {
                            // CalculateAmountDetails and DoTransactions run for each invoice
                            // before the single commit below saves all of these changes together.
                            invoice.CalculateAmountDetails();
                            invoice.DoTransactions();
                        }
                        if (ObjectSpace.IsModified)
                        {
                            ObjectSpace.CommitChanges();
                        }
                    });
            }
        }

        /// <summary>
        /// Intercepts the three save actions in job detail views. On first entry it evaluates
        /// NeedCheck1 to NeedCheck3. If any of them is true, it cancels this save and starts a
        /// dialog chain (minimum charge, then amount mismatch, then linked invoice). The last step
        /// of that chain commits and re-executes the same action.
        /// </summary>
        private void SaveAction_Executing(object sender, CancelEventArgs e)
        {
            #region Обработка многоэтапного при помощи событий диалогов. О многоэтапном при помощи таймера см. тут, там более общий подход https://stackoverflow.com/questions/3053905/how-to-automate-user-input-in-a-dialog-box

            // A save issued while the dialog chain is still running passes through unchecked.
            if (committingSequenceStarted)
            {
                return;
            }
            // This is the save re-executed at the end of the chain. The flag is reset so that only
            // this one save skips the checks.
            if (committingSequenceEnded)
            {
                committingSequenceEnded = false;
                return;
            }

            // When no user is logged in, or the user is in the Customer or Vendor role, the save
            // is never intercepted.
            PermissionPolicyUserEvvavo CurrentUser = (PermissionPolicyUserEvvavo)SecuritySystem.CurrentUser;
            if (CurrentUser == null
                || CurrentUser.IsUserInRole("Customer")
                || CurrentUser.IsUserInRole("Vendor"))
            {
                return;
            }

            if (View == null || View.CurrentObject == null)
            {
                return;
            }
            // GetObject returns this ObjectSpace's instance of the current object.
            TranslationJob job = (TranslationJob)ObjectSpace.GetObject(View.CurrentObject);
            if (job == null)
            {
                return;
            }

            // While the add-to-existing-invoice popup is open, saves skip the checks.
            if (preventAskingMinCharge)
            {
                return;
            }

            // do everything which requires confirmation from user within this sequence of checks
            // first - check if we don't exceed minimal charge
            // second - check if job amount corresponds to tasks or receivables table
            // At first we perform all the check and depending on them - launch subsequent dialogs if needed
            committingSequenceStarted = true;
            // All three checks are evaluated up front. If none applies, the save goes ahead.
            // Otherwise this save is cancelled and the dialogs below decide what happens.
            if (NeedCheck1(job) || NeedCheck2(job) || NeedCheck3(job))
            {
                e.Cancel = true;
            }
            else
            {
                committingSequenceStarted = false;
                return;
            }

            // Minimum-charge step. With exactly one receivable, or with no receivables and exactly
            // one task, a yes raises that line to the minimum. With several lines the dialog only
            // informs. Either answer continues to the amount-mismatch step.
            if (NeedCheck1(job))
            {
                string currencyName = string.Empty;
                if (job.Currency != null)
                {
                    currencyName = job.Currency.Name;
                }
                string msgCaption1 = CaptionHelper.GetLocalizedText(@"Messages\Job", "MinCharge1");
                string msgCaption2 = CaptionHelper.GetLocalizedText(@"Messages\Job", "MinCharge2");
                // Both captions take the job amount, the currency name (empty when the job has no
                // currency) and the customer's minimum charge, in that order, as format
                // placeholders.
                msgCaption1 = string.Format(msgCaption1, job.Amount.ToString("n2"), currencyName, job.Customer.MinCharge.ToString("n2"));
                msgCaption2 = string.Format(msgCaption2, job.Amount.ToString("n2"), currencyName, job.Customer.MinCharge.ToString("n2"));
                // Receivables take precedence over tasks, in the same order that NeedCheck2 and
                // AdjustJobUpToMinimalCharge use.
                if (job.TranslationJobReceivableCollection.Any())
                {
                    if (job.TranslationJobReceivableCollection.Count == 1)
                    {
                        Helpers.Helpers.ShowDialogQuestion(Application, msgCaption2, () =>
                        {
                            // Yes raises the single receivable to the minimum charge before the
                            // chain moves on. No moves on unchanged.
                            AdjustJobUpToMinimalCharge(job);
                            ObjectSpace_Committing_Question2(job, sender);
                        }, () =>
                        {
                            ObjectSpace_Committing_Question2(job, sender);
                        });
                    }
                    else
                    {
                        Helpers.Helpers.ShowDialogQuestion(Application, msgCaption1, () =>
                        {
                            ObjectSpace_Committing_Question2(job, sender);
                        }, () =>
                        {
                            ObjectSpace_Committing_Question2(job, sender);
                        });
                    }
                }
                else if (job.TranslationJobDetailCollection.Any())
                {
                    // The same choice as above, applied to tasks when the job has no receivables.
                    if (job.TranslationJobDetailCollection.Count == 1)
                    {
                        Helpers.Helpers.ShowDialogQuestion(Application, msgCaption2, () =>
                        {
                            AdjustJobUpToMinimalCharge(job);
                            ObjectSpace_Committing_Question2(job, sender);
                        }, () =>
                        {
                            ObjectSpace_Committing_Question2(job, sender);
                        });
                    }
                    else
                    {
                        Helpers.Helpers.ShowDialogQuestion(Application, msgCaption1, () =>
                        {
                            ObjectSpace_Committing_Question2(job, sender);
                        }, () =>
                        {
                            ObjectSpace_Committing_Question2(job, sender);
                        });
                    }
                }
                else
                {
                    ObjectSpace_Committing_Question2(job, sender);
                }
            }
            else
            {
                // No minimum-charge issue, so the chain goes straight to the amount-mismatch step.
                ObjectSpace_Committing_Question2(job, sender);
            }

            #endregion
        }

        /// <summary>
        /// Returns true when the customer has a positive MinCharge that is above the job Amount.
        /// Example: MinCharge 50 and Amount 30 return true. A MinCharge of 0 turns the check off,
        /// and a job without a customer is never flagged.
        /// </summary>
        private bool NeedCheck1(TranslationJob job)
        {
            // returns true if the job amount is below the customer's minimal charge

            if (job.Customer != null)
            {
                if (job.Customer.MinCharge > 0)
                {
                    if (job.Customer.MinCharge > job.Amount)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Compares amounts rounded to whole units, with halves rounded away from zero. The
        /// reference is the receivables sum when any receivables exist, and the tasks sum
        /// otherwise. Example: tasks of 100.40 and 50.30 sum to 150.70 and round to 151. A job
        /// Amount of 150.50 also rounds to 151, so there is no mismatch, while 150.49 rounds to 150
        /// and is flagged.
        /// </summary>
        private bool NeedCheck2(TranslationJob job)
        {
            // this one calculates total amount of all the tasks and receivables
            // return true if job amount differs from it, false otherwise

            decimal amountTasks = Math.Round(job.TranslationJobDetailCollection.Sum(x => x.Amount), 0, MidpointRounding.AwayFromZero);
            decimal amountTotal = 0;
            if (job.TranslationJobReceivableCollection.Any())
            {
                amountTotal = Math.Round(job.TranslationJobReceivableCollection.Sum(x => x.Amount), 0, MidpointRounding.AwayFromZero);
            }
            else
            {
                amountTotal = amountTasks;
            }

            // An empty receivables and tasks collection gives a reference of 0, so any job whose
            // rounded amount is not 0 is flagged.
            if (Math.Round(job.Amount, 0, MidpointRounding.AwayFromZero) != amountTotal)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Looks at the first invoice line of this job that belongs to an invoice and has
        /// PartialFactor 100. Returns true when that line's Amount differs from the job Amount by
        /// any amount, with no rounding. Partial invoice lines are not compared.
        /// </summary>
        private bool NeedCheck3(TranslationJob job)
        {
            // returns true if an existing full invoice line for this job has an amount different from the job's

            InvoiceDetail existingInvoice = job.InvoiceDetailCollection.Where(x => x.Invoice != null).FirstOrDefault(x => x.PartialFactor == 100);
            if (existingInvoice != null)
            {
                if (existingInvoice.Amount != job.Amount)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Second step of the chain. If the job amount disagrees with its tasks or receivables, it
        /// offers CalculateAmount, and either answer moves on to the invoice step. NeedCheck2 is
        /// evaluated again here because the first step may have changed a line amount.
        /// </summary>
        private void ObjectSpace_Committing_Question2(TranslationJob job, object sourceAction)
        {
            if (NeedCheck2(job))
            {
                Helpers.Helpers.ShowDialogQuestion(Application, "Amount of this job differs from amount of tasks/receivables table. This is incorrect. Correct job amount?", () =>
                {
                    job.CalculateAmount();
                    ObjectSpace_Committing_Question3(job, sourceAction);
                }, () =>
                {
                    ObjectSpace_Committing_Question3(job, sourceAction);
                });
            }
            else
            {
                ObjectSpace_Committing_Question3(job, sourceAction);
            }
        }

        /// <summary>
        /// Last step of the chain. It offers to recalculate an existing full invoice line that no
        /// longer matches the job, then ends the chain. Every branch clears
        /// committingSequenceStarted, sets committingSequenceEnded, runs job.DoTransactions and
        /// commits if anything is modified, and then re-executes the intercepted save action.
        /// </summary>
        private void ObjectSpace_Committing_Question3(TranslationJob job, object sourceAction)
        {
            // Same lookup as in NeedCheck3. The line is fetched here so that the yes branch can
            // recalculate it.
            InvoiceDetail existingInvoice = job.InvoiceDetailCollection.Where(x => x.Invoice != null).FirstOrDefault(x => x.PartialFactor == 100);
            if (NeedCheck3(job) && existingInvoice != null)
            {
                string msgCaption1 = CaptionHelper.GetLocalizedText(@"Messages\Job", "SavingInvoiceExists");
                Helpers.Helpers.ShowDialogQuestion(Application, msgCaption1, () =>
                {
                    // Yes recalculates the invoice line and runs DoTransactions on its invoice,
                    // when it has one, before the closing steps that all branches share.
                    existingInvoice.CalculateAmount();
                    existingInvoice.Invoice?.DoTransactions();
                    // The flags are set before DoExecute, so the re-entered SaveAction_Executing
                    // sees committingSequenceEnded and lets the save through instead of starting
                    // the chain again.
                    committingSequenceEnded = true;
                    committingSequenceStarted = false;
                    if (ObjectSpace.IsModified)
                    {
                        // DoTransactions runs before CommitChanges, so anything it changes is
                        // saved in the same commit.
                        job.DoTransactions();
                        ObjectSpace.CommitChanges();
                    }
                    // sourceAction is the sender of the original Executing event, which is the
                    // save variant the user chose. Re-executing it completes the save, close or
                    // new-object step that was cancelled.
                    if (sourceAction is SimpleAction)
                    {
                        ((SimpleAction)sourceAction).DoExecute();
                    }
                }, () =>
                {
                    // No leaves the invoice line as it is, but the chain is closed in the same
                    // way.
                    committingSequenceEnded = true;
                    committingSequenceStarted = false;
                    if (ObjectSpace.IsModified)
                    {
                        job.DoTransactions();
                        ObjectSpace.CommitChanges();
                    }
                    if (sourceAction is SimpleAction)
                    {
                        ((SimpleAction)sourceAction).DoExecute();
                    }
                });
            }
            else
            {
                // No invoice discrepancy, so the chain is closed directly.
                committingSequenceEnded = true;
                committingSequenceStarted = false;
                if (ObjectSpace.IsModified)
                {
                    job.DoTransactions();
                    ObjectSpace.CommitChanges();
                }
                if (sourceAction is SimpleAction)
                {
                    ((SimpleAction)sourceAction).DoExecute();
                }
            }
        }

        /// <summary>
        /// Sets the first receivable, or the first task when there are no receivables, to the
        /// customer's MinCharge. For units that are not flat-rate it works the quantity back from
        /// the rate. Example: MinCharge 50 at a discounted rate of 0.10 gives Quantity 500. The
        /// discounted rate is used first and the plain rate as a fallback. When both are 0 or less,
        /// the quantity is left alone.
        /// </summary>
        private void AdjustJobUpToMinimalCharge(TranslationJob job)
        {
            decimal mc = job.Customer.MinCharge;
            if (job.TranslationJobReceivableCollection.Any())
            {
                TranslationJobReceivable rec = job.TranslationJobReceivableCollection.FirstOrDefault();
                if (rec == null)
                {
                    return;
                }
                rec.Amount = mc;
                // A null Unit makes this comparison false, so the quantity is left unchanged, just
                // as for flat-rate units.
                if (rec.Unit?.FlatRate == false)
                {
                    if (rec.RateWithDiscountMarkup > 0)
                    {
                        rec.Quantity = rec.Amount / rec.RateWithDiscountMarkup;
                    }
                    else if (rec.Rate > 0)
                    {
                        rec.Quantity = rec.Amount / rec.Rate;
                    }
                }
            }
            else if (job.TranslationJobDetailCollection.Any())
            {
                TranslationJobDetail det = job.TranslationJobDetailCollection.FirstOrDefault();
                if (det == null)
                {
                    return;
                }
                det.Amount = mc;
                if (det.Unit?.FlatRate == false)
                {
                    if (det.RateWithDiscountMarkup > 0)
                    {
                        det.Quantity = det.Amount / det.RateWithDiscountMarkup;
                    }
                    else if (det.Rate > 0)
                    {
                        det.Quantity = det.Amount / det.Rate;
                    }
                }
            }
        }

        /// <summary>
        /// The Enabled entry "Unsaved" disables the mail-to-PM action whenever the ObjectSpace
        /// holds unsaved changes and enables it again once they are saved or cancelled.
        /// </summary>
        private void ObjectSpace_ModifiedChanged(object sender, EventArgs e)
        {
            if (ObjectSpace.IsModified)
            {
                JobWriteMessageToPMAction.Enabled["Unsaved"] = false;
            }
            else
            {
                JobWriteMessageToPMAction.Enabled["Unsaved"] = true;
            }
        }

        /// <summary>
        /// In detail views it reopens an import container view, fills the default checklist for new
        /// jobs and wires status-change tracking on the current job.
        /// </summary>
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();

            if (View is DetailView)
            {
                #region import analysis results
                // When the detail view was opened with another view in its Tag, and that view's
                // current object is NPImportAnalysisResults, the container view is shown again in
                // a popup.
                if (View.Tag is View)
                {
                    View containerView = (View)View.Tag;
                    if (containerView.CurrentObject is NPImportAnalysisResults)
                    {
                        Application.ShowViewStrategy.ShowViewInPopupWindow(containerView);
                    }
                }
                #endregion

                TranslationJob job = (TranslationJob)View.CurrentObject;

                #region default checklist for new jobs
                // A new job gets a copy of the content and priority of each item in its User's
                // default job checklist.
                if (job != null && ObjectSpace.IsNewObject(job))
                {
                    if (job.User.DefaultChecklistJob != null)
                    {
                        foreach (ChecklistItem i in job.User.DefaultChecklistJob.ChecklistItemCollection)
                        {
                            DocumentChecklistItem dci = ObjectSpace.CreateObject<DocumentChecklistItem>();
                            dci.Contents = i.Contents;
                            dci.Priority = i.Priority;
                            job.ChecklistItemCollection.Add(dci);
                        }
                    }
                }
                #endregion

                // reset all status-related bindings, etc. whenever it is changed
                if (job != null && ((DetailView)View).ViewEditMode == DevExpress.ExpressApp.Editors.ViewEditMode.Edit)
                {
                    // Job_Changed is attached here only in edit mode. View_CurrentObjectChanged
                    // attaches it to every job that later becomes current.
                    job.Changed += Job_Changed;
                }
                View.CurrentObjectChanged += View_CurrentObjectChanged;
            }
        }

        /// <summary>
        /// When the detail view switches to another job, Job_Changed is attached to that job as
        /// well.
        /// </summary>
        private void View_CurrentObjectChanged(object sender, EventArgs e)
        {
            if(View?.CurrentObject == null)
            {
                return;
            }
            TranslationJob job = (TranslationJob)View.CurrentObject;
            if (job != null)
            {
                job.Changed += Job_Changed;
            }
        }

        /// <summary>
        /// When Status is set to Sent in the detail view, it runs the undelivered-assignment check
        /// with the previous status and then calls RefreshStatus on the job.
        /// </summary>
        private void Job_Changed(object sender, DevExpress.Xpo.ObjectChangeEventArgs e)
        {
            if (View?.CurrentObject == null)
            {
                return;
            }
            if(e.PropertyName == "Status")
            {
                TranslationJob job = (TranslationJob)View.CurrentObject;
                if (job != null)
                {
                    if(job.Status == ProjectStatus.Sent)
                    {
                        // e.OldValue is the status before the change. The assignment check
                        // restores it if the user declines to mark the assignments as delivered.
                        ChangeStatusToDoneCheckAssignments((ProjectStatus)e.OldValue, job);
                        job.RefreshStatus();
                    }
                }
            }
        }

        /// <summary>
        /// Removes the handlers attached in OnActivated, using the same view-type conditions,
        /// before calling the base method.
        /// </summary>
        protected override void OnDeactivated()
        {
            if (View is DetailView)
            {
                ObjectSpace.ModifiedChanged -= ObjectSpace_ModifiedChanged;
                ModificationsController mc = Frame.GetController<ModificationsController>();
                if (mc != null)
                {
                    mc.SaveAction.Executing -= SaveAction_Executing;
                    mc.SaveAndCloseAction.Executing -= SaveAction_Executing;
                    mc.SaveAndNewAction.Executing -= SaveAction_Executing;
                }
            }
            ObjectSpace.Committing -= ObjectSpace_CommittingAllViews;
            if (View is ListView)
            {
                ObjectSpace.Refreshing -= ObjectSpace_Refreshing;
            }

            DeleteObjectsViewController DeleteObjectsViewController = Frame.GetController<DeleteObjectsViewController>();
            if (DeleteObjectsViewController != null)
            {
                DeleteObjectsViewController.DeleteAction.Executing -= DeleteAction_Executing;
            }

            base.OnDeactivated();
        }

        /// <summary>
        /// Applies the chosen status to every selected job, runs each job's DoTransactions, then
        /// commits once and reloads the jobs. The item Id selects the branch. An id with no branch
        /// leaves the status as it is, but the job is still processed and committed.
        /// </summary>
        private void ChangeStatus_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            List<TranslationJob> l = new List<TranslationJob>();
            foreach (object obj in e.SelectedObjects)
            {
                TranslationJob job = Helpers.Helpers.GetSelectedObjectByType<TranslationJob>(obj, ObjectSpace);
                if (job != null)
                {
                    // always make sure we have the latest version
                    ObjectSpace.ReloadObject(job);
                    // The job and its customer are reloaded first, so the change starts from the
                    // values currently stored in the database.
                    if (job.Customer != null)
                    {
                        ObjectSpace.ReloadObject(job.Customer);
                    }

                    #region Status changing actions
                    string status = e.SelectedChoiceActionItem.Id;
                    if (status == "Received")
                    {
                        job.Status = ProjectStatus.Received;
                    }
                    else if (status == "Quote")
                    {
                        job.Status = ProjectStatus.Quote;
                    }
                    else if (status == "Processing")
                    {
                        job.Status = ProjectStatus.Processing;
                    }
                    else if (status == "Finished")
                    {
                        // The previous status is kept so that the assignment check can restore it
                        // if the user refuses to mark the assignments as delivered.
                        ProjectStatus ps = job.Status;
                        job.Status = ProjectStatus.Finished;
                        ChangeStatusToDoneCheckAssignments(ps, job);
                    }
                    else if (status == "PartiallyFinished")
                    {
                        job.Status = ProjectStatus.PartiallyFinished;
                    }
                    else if (status == "Rejected")
                    {
                        // Rejection records the rejection time and also cancels the payment
                        // status.
                        job.RejectionDate = DateTime.Now;
                        job.Status = ProjectStatus.Rejected;
                        job.StatusPayment = JobStatusPayment.Cancelled;
                    }
                    else if (status == "Sent")
                    {
                        ProjectStatus ps = job.Status;
                        // DeliveryDate is stamped only when the job moves to Sent from Processing,
                        // Received, PartiallyFinished or Finished. For example, going from OnHold
                        // to Sent keeps the existing delivery date.
                        if (ps == ProjectStatus.Processing || ps == ProjectStatus.Received || ps == ProjectStatus.PartiallyFinished || ps == ProjectStatus.Finished) 
                        {
                            job.DeliveryDate = DateTime.Now;
                        }
                        job.Status = ProjectStatus.Sent;
                        ChangeStatusToDoneCheckAssignments(ps, job);
                    }
                    else if (status == "Invoiced")
                    {
                        // The payment ids keep the work status at Sent and record the payment
                        // stage in StatusPayment.
                        job.Status = ProjectStatus.Sent;
                        job.StatusPayment = JobStatusPayment.Invoiced;
                    }
                    else if (status == "Paid")
                    {
                        job.Status = ProjectStatus.Sent;
                        job.StatusPayment = JobStatusPayment.Paid;
                    }
                    else if (status == "Cancel")
                    {
                        job.Status = ProjectStatus.Cancelled;
                        job.StatusPayment = JobStatusPayment.Cancelled;
                    }
                    else if (status == "OnHold")
                    {
                        job.Status = ProjectStatus.OnHold;
                    }
                    #endregion

                    #region Status changing actions for linked CAT tool's system
                    // When the job is linked to a CAT tool project of type CATTool.Memsource,
                    // choosing Finished or Sent asks whether to set the status there too. Finished
                    // maps to COMPLETED_BY_LINGUIST and Sent to COMPLETED, and a success or error
                    // message reports the result. The question is asked once for each linked job
                    // in the selection.
                    if (!Helpers.Helpers.IsNullOrWhiteSpace(job.LinkedCatToolProjectId))
                    {
                        // memsource integration
                        if (job.LinkedCatTool == BusinessObjects.Enums.CATTool.Memsource)
                        {
                            if (status == "Finished" || status == "Sent")
                            {
                                Helpers.Helpers.ShowDialogQuestion(Application, CaptionHelper.GetLocalizedText(@"Messages\Job", "ChangeStatusMemsource"), () =>
                                {
                                    string msStatus = string.Empty;
                                    if (status == "Finished")
                                    {
                                        msStatus = "COMPLETED_BY_LINGUIST";
                                    }
                                    else if (status == "Sent")
                                    {
                                        msStatus = "COMPLETED";
                                    }
                                    if (HelpersMemsource.SetJobStatus(Application, ObjectSpace, job.LinkedCatToolProjectId, msStatus))
                                    {
                                        Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText(@"Messages\Job", "StatusChanged"), InformationType.Success, null, null, true);
                                    }
                                    else
                                    {
                                        Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText(@"Messages\Job", "StatusChangeFail"), InformationType.Error, null, null, true);
                                    }
                                });
                            }
                        }
                    }
                    #endregion

                    // DoTransactions runs for each job before the single commit below.
                    job.DoTransactions();

                    l.Add(job);
                }
            }
            // One commit covers all selected jobs. The assignment and CAT tool dialogs opened
            // above act through their own callbacks.
            ObjectSpace.CommitChanges();

            foreach (var item in l)
            {
                // Each job is reloaded after the commit so the list shows the stored values.
                ObjectSpace.ReloadObject(item);
            }
            View.Refresh();
        }

        /// <summary>
        /// Called after a job has been set to Finished or Sent. If the job has assignments still in
        /// Created or Sent status, a yes/no popup asks whether to mark them delivered. Yes sets
        /// each one to Delivered, stamps DeliveryDate only where it is empty and runs its
        /// DoTransactions. No restores the job to sourceStatus and has
        /// TranslationJobDetailViewController, when present, refresh its status editor.
        /// </summary>
        private void ChangeStatusToDoneCheckAssignments(ProjectStatus sourceStatus, TranslationJob job)
        {
            // assignments is a deferred query, so it is evaluated again when the yes callback
            // enumerates it.
            var assignments = job.TranslationAssignmentCollection.Where(x => x.Status == ProjectAssignmentStatus.Created || x.Status == ProjectAssignmentStatus.Sent);
            if (assignments.Any())
            {
                // The dialog object lives in its own ObjectSpace, so it is not part of the job's
                // commit.
                IObjectSpace osdialog = Application.CreateObjectSpace(typeof(DialogYesNo));
                DialogYesNo dialog = osdialog.CreateObject<DialogYesNo>();
                dialog.ConfirmationMessage = "Job " + job.Number + " has undelivered assignments. Mark these assignments as delivered today? Otherwise, this job's status won't be changed.";
                DetailView dv = Application.CreateDetailView(osdialog, dialog);
                Application.ShowViewStrategy.ShowViewInPopupWindow(dv, () =>
                {
                    foreach (TranslationAssignment assignment in assignments)
                    {
                        assignment.Status = ProjectAssignmentStatus.Delivered;
                        if (!assignment.DeliveryDate.HasValue)
                        {
                            assignment.DeliveryDate = DateTime.Now;
                        }
                        assignment.DoTransactions();
                    }
                }, () =>
                {
                    job.Status = sourceStatus;
                    TranslationJobDetailViewController TranslationJobDetailViewController = Frame.GetController<TranslationJobDetailViewController>();
                    if (TranslationJobDetailViewController != null)
                    {
                        TranslationJobDetailViewController.UpdateStatusEditor();
                    }
                });
            }
        }

        /// <summary>
        /// Copies each popup field whose Active flag is ticked onto every selected job, then
        /// commits once. Lookup values from the popup are fetched again by Id into this
        /// ObjectSpace, because the popup uses its own ObjectSpace.
        /// </summary>
        private void BatchChange_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            BatchChangeParameters parameters = (BatchChangeParameters)e.PopupWindowViewCurrentObject;
            foreach (object obj in View.SelectedObjects)
            {
                TranslationJob job = Helpers.Helpers.GetSelectedObjectByType<TranslationJob>(obj, ObjectSpace);
                if (job != null)
                {
                    if (parameters.ActiveStatus)
                    {
                        // A change from Processing to Sent stamps the delivery time. Other
                        // transitions do not.
                        if (job.Status == ProjectStatus.Processing && parameters.Status == ProjectStatus.Sent)
                        {
                            job.DeliveryDate = DateTime.Now;
                        }
                        job.Status = parameters.Status;
                    }
                    if (parameters.ActiveWorkField && parameters.WorkField != null)
                    {
                        // A ticked WorkField or Language with no value chosen leaves the job's
                        // value as it is. A ticked Project with no value chosen clears the job's
                        // project.
                        job.Field = ObjectSpace.GetObjectByKey<WorkingField>(parameters.WorkField.Id);
                    }
                    if (parameters.ActiveProject && parameters.Project != null)
                    {
                        job.TranslationProjectBig = ObjectSpace.GetObjectByKey<TranslationProject>(parameters.Project.Id);
                    }
                    else if (parameters.ActiveProject)
                    {
                        job.TranslationProjectBig = null;
                    }
                    if (parameters.ActiveLanguage && parameters.Language != null)
                    {
                        job.LanguageCombination = ObjectSpace.GetObjectByKey<LanguageCombination>(parameters.Language.Id);
                    }
                    // The deadline and delivery date change only when a value was entered. The
                    // name, PO and notes are overwritten even with an empty value.
                    if (parameters.ActiveDeadline)
                    {
                        if (parameters.Deadline.HasValue)
                        {
                            job.Term = parameters.Deadline;
                        }
                    }
                    if (parameters.ActiveDeliveryDate)
                    {
                        if (parameters.DeliveryDate.HasValue)
                        {
                            job.DeliveryDate = parameters.DeliveryDate;
                        }
                    }
                    if (parameters.ActiveJobName)
                    {
                        job.ProjectName = parameters.JobName;
                    }
                    if (parameters.ActivePO)
                    {
                        job.PONumber = parameters.PO;
                    }
                    if (parameters.ActiveNotes)
                    {
                        job.Notes = parameters.Notes;
                    }
                    job.Save();
                }
            }
            if (ObjectSpace.IsModified)
            {
                ObjectSpace.CommitChanges();
            }
        }
        /// <summary>
        /// Each time the popup opens it gets a new BatchChangeParameters object in a separate
        /// ObjectSpace, so edits in the popup do not mark the job list as modified.
        /// </summary>
        private void BatchChange_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(BatchChangeParameters));
            e.View = Application.CreateDetailView(objectSpace, objectSpace.CreateObject(typeof(BatchChangeParameters)));
        }
        /// <summary>
        /// Builds one invoice from the selected jobs and opens it unsaved. The jobs must share one
        /// customer and one currency.
        /// </summary>
        private void CreateInvoiceAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            if (View.SelectedObjects.Count < 1)
            {
                return;
            }
            // Pending edits are saved first, so the invoice is built from committed job data.
            if (ObjectSpace.IsModified)
            {
                ObjectSpace.CommitChanges();
            }

            List<TranslationJob> jobs = new List<TranslationJob>();
            foreach (object obj in View.SelectedObjects)
            {
                TranslationJob job = Helpers.Helpers.GetSelectedObjectByType<TranslationJob>(obj, ObjectSpace);
                if (job != null)
                {
                    jobs.Add(job);
                }
            }
            // Distinct counts null as a value of its own, so a job without a customer selected
            // together with a job that has one is also rejected.
            if (jobs.Select(x => x.Customer).Distinct().Count() > 1)
            {
                Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText(@"Captions\messages", "CantCreateInvoiceCustomer"), InformationType.Warning, null, null, true);
                return;
            }
            if (jobs.Select(x => x.Currency).Distinct().Count() > 1)
            {
                Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText(@"Captions\messages", "CantCreateInvoiceCurrency"), InformationType.Warning, null, null, true);
                return;
            }

            // The invoice is created in a new ObjectSpace. Nothing is stored until the user saves
            // that view.
            IObjectSpace os = Application.CreateObjectSpace();
            Invoice inv = os.CreateObject<Invoice>();
            if (e.SelectedChoiceActionItem.Id == "advance")
            {
                inv.AdvanceInvoice = true;
            }
            try
            {
                inv.CreateOnBasisOfTranslationProject(jobs);
            }
            catch (Exception ex)
            {
                // An error while copying job data is shown as information, and the invoice view
                // still opens with whatever was filled in.
                Helpers.Helpers.ShowMessage(Application, "Error during importing job's data:" + Environment.NewLine + ex.Message, InformationType.Info, null, null, true);
            }
            DetailView dv = Application.CreateDetailView(os, inv);
            e.ShowViewParameters.CreatedView = dv;
        }
        private void CreateAssignmentAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {

        }

        /// <summary>
        /// Opens the marketplace WIWO entry for the selected job. It loads the existing entry, or
        /// prepares a new one filled from the job when no entry is found. The user must be linked
        /// to the marketplace through SessionParametersUser.ProZId.
        /// </summary>
        private void AddUpdateWIWOEntry_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (Helpers.Helpers.IsNullOrWhiteSpace(SessionParametersUser.ProZId))
            {
                Helpers.Helpers.ShowMessage(Application, message: null, infoType: InformationType.Warning, messagePath: "Captions\\messages", messageId: "not_connected_with_proz", autoCloseOnWeb: true);
                return;
            }
            if (View.SelectedObjects.Count != 1)
            {
                return;
            }
            TranslationJob job = (TranslationJob)View.SelectedObjects[0];
            WIWOEntry wiwoEntry = null;
            // The stored WIWOId is looked up on the marketplace, and a null result is treated as
            // "no entry exists".
            wiwoEntry = ProzIntegration.GetWIWOEntry(job.WIWOId);
            if (wiwoEntry == null)
            {
                // The job's link is reset and committed before the new entry is prepared, so even
                // a cancelled popup leaves the job marked as not posted.
                job.WIWOPosted = false;
                job.WIWOId = 0;
                ObjectSpace.CommitChanges();
                wiwoEntry = new WIWOEntry();
                if (job.LanguageCombination != null)
                {
                    // The language codes are copied only when they are not blank, so a new entry
                    // keeps its own defaults for a missing code.
                    if (!Helpers.Helpers.IsNullOrWhiteSpace(job.LanguageCombination.LanguageSource?.Iso3))
                    {
                        wiwoEntry.source_language = job.LanguageCombination.LanguageSource.Iso3;
                    }
                    if (!Helpers.Helpers.IsNullOrWhiteSpace(job.LanguageCombination.LanguageTarget?.Iso3))
                    {
                        wiwoEntry.target_language = job.LanguageCombination.LanguageTarget.Iso3;
                    }
                }
                wiwoEntry.discipline = job.Field?.Name;
                wiwoEntry.is_public = true;
                // The cast truncates, so a WeightQuantity of 1234.9 gives a word count of 1234.
                wiwoEntry.wordcount = (int)job.WeightQuantity;
            }
            // Linked so that posting the entry stores its id on the job (WIWOEditController).
            wiwoEntry.Job = job;
            using (IObjectSpace objectSpace = Application.CreateObjectSpace(typeof(WIWOEntry)))
            {
                DetailView entryView = Application.CreateDetailView(objectSpace, wiwoEntry);
                // Accepting the popup commits the controller's ObjectSpace.
                Application.ShowViewStrategy.ShowViewInPopupWindow(entryView, () =>
                {
                    ObjectSpace.CommitChanges();
                }, null);
            }
        }

        /// <summary>
        /// Prepares a mail message to the job's customer contact, fills it from the default
        /// delivery template, then lets the user pick files to attach before opening the message
        /// view.
        /// </summary>
        private void JobWriteMessageToPMAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (ObjectSpace.IsModified)
            {
                ObjectSpace.CommitChanges();
            }

            TranslationJob job = Helpers.Helpers.GetSelectedObjectByType<TranslationJob>(e.CurrentObject, ObjectSpace);
            if (job == null)
            {
                return;
            }
            // A customer contact with an email address is required. Without one, an error message
            // is shown and nothing opens.
            if (job.CustomerContact == null)
            {
                Helpers.Helpers.ShowMessage(Application, message: null, infoType: InformationType.Error, messagePath: @"Messages\Job", messageId: "SendMessagePMEmpty", autoCloseOnWeb: true);
                return;
            }
            if (Helpers.Helpers.IsNullOrWhiteSpace(job.CustomerContact.Email))
            {
                Helpers.Helpers.ShowMessage(Application, message: null, infoType: InformationType.Error, messagePath: @"Messages\Job", messageId: "SendMessagePMEmailEmpty", autoCloseOnWeb: true);
                return;
            }

            // The message and its recipient live in their own ObjectSpace. The job is brought into
            // that ObjectSpace with GetObject so the message can reference it.
            IObjectSpace osmail = Application.CreateObjectSpace(typeof(MailSenderMessage));
            MailSenderMessage message = osmail.CreateObject<MailSenderMessage>();
            MailMessageRecipient mcontact = osmail.CreateObject<MailMessageRecipient>();
            mcontact.Name = job.CustomerContact.FirstName;
            mcontact.LastName = job.CustomerContact.LastName;
            mcontact.Email = job.CustomerContact.Email;
            mcontact.Title = job.CustomerContact.Title;
            if (!Helpers.Helpers.IsNullOrWhiteSpace(job.CustomerContact.EmailAlternative))
            {
                // The alternative address is used as CC.
                mcontact.CC = job.CustomerContact.EmailAlternative;
            }
            message.MailMessageRecipientCollection.Add(mcontact);
            // The first template whose default target type is Delivery fills the text, the subject
            // and the read-receipt request.
            MessageTemplate template = osmail.GetObjects<MessageTemplate>().Where(x => x.DefaultTargetMessagetype == MessageType.Delivery).FirstOrDefault();
            if (template != null)
            {
                message.Text = template.Text;
                message.Subject = template.Subject;
                message.NotificationRead = template.IncludeReadNotificationRequest;
            }
            message.Job = osmail.GetObject<TranslationJob>(job);
            if (message.Job != null && message.Job.TranslationProjectBig != null)
            {
                message.Project = message.Job.TranslationProjectBig;
            }

            // The file selector decides which view opens. The first callback receives the chosen
            // files and attaches the internal and external ones before showing the message. The
            // second callback shows the message without attachments.
            Helpers.HelpersFileSender.PrepareAndShowFileSelector(Application, job, message, osmail, delegate (List<NPMailSenderFileSelectionFile> selectedFiles)
            {
                message.InternalFileAttachmentCollection.AddRange(Helpers.HelpersFileSender.GetInternalAttachmentsFromList(Application, osmail, selectedFiles));
                message.MailMessageExternalAttachmentCollection.AddRange(Helpers.HelpersFileSender.GetExternalAttachmentsFromList(Application, osmail, selectedFiles));

                DetailView dv = Application.CreateDetailView(osmail, message);
                e.ShowViewParameters.CreatedView = dv;
            }, delegate ()
            {
                DetailView dv = Application.CreateDetailView(osmail, message);
                e.ShowViewParameters.CreatedView = dv;
            });
        }

        /// <summary>
        /// Prepares an unsaved marketplace job posting from the current job, filling in its
        /// language pair, the translation service, the required native language, the discipline,
        /// contact info, deadline, description and summary.
        /// </summary>
        private void JobCreateProzJobPostingAction_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            TranslationJob job = null;
            // Depending on the list's data access mode, the current row can be a real job, an
            // instant-feedback record or a data-view record. Each kind is resolved into this
            // ObjectSpace.
            if (View.CurrentObject is TranslationJob)
            {
                job = (TranslationJob)View.CurrentObject;
            }
            else if (View.CurrentObject is XafInstantFeedbackRecord)
            {
                job = ObjectSpace.GetObjectByKey<TranslationJob>(((XafInstantFeedbackRecord)View.CurrentObject).ObjectKeyValue);
            }
            else if (View.CurrentObject is XafDataViewRecord)
            {
                job = (TranslationJob)ObjectSpace.GetObject(View.CurrentObject);
            }
            if (job == null)
            {
                return;
            }
            IObjectSpace os = Application.CreateObjectSpace();
            ProzJobPosting jp = os.CreateObject<ProzJobPosting>();
            if (job.LanguageCombination != null)
            {
                jp.LanguageCombinationCollection.Add(os.GetObject<LanguageCombination>(job.LanguageCombination));
            }

            // The service, language and discipline lists come from SessionParametersProz. When a
            // list is null, the matching part of the posting is left empty.
            List<ProzLanguageService> langserv = SessionParametersProz.GetProzLanguageServices();
            List<ProzLanguage> langsProz = SessionParametersProz.GetProzLanguages();
            if (langserv != null)
            {
                // Only the service named Translation is added.
                ProzLanguageService pls = langserv.FirstOrDefault(x => x.lang_service_name == "Translation");
                if (pls != null)
                {
                    var lang = os.CreateObject<ProzJobPostingLanguageService>();
                    lang.Code = pls.lang_service_id;
                    lang.Name = pls.lang_service_name;
                    jp.ProzJobPostingLanguageServiceCollection.Add(lang);
                }
            }

            if (job.LanguageCombination != null && job.LanguageCombination.LanguageTarget != null && langsProz != null)
            {
                // The target language is matched to a marketplace language by ISO3 code or by
                // name. A match makes that language a required native language.
                ProzLanguage pl = langsProz.FirstOrDefault(x => x.language_name == job.LanguageCombination.LanguageTarget.Iso3 || x.language_name == job.LanguageCombination.LanguageTarget.Name);
                if (pl != null)
                {
                    jp.req_native_language_id = pl.language_code;
                    jp.req_native_language_importance = JobPostingImportance.required;
                    jp.req_native_language = pl;
                }
            }

            if (job.Field != null)
            {
                List<ProzDiscipline> pds = SessionParametersProz.GetProzDisciplinsSpecific();
                if (pds != null)
                {
                    // The discipline is matched by the field's full path, then by its own name,
                    // then by its category name. The first match sets disc_spec_id.
                    ProzDiscipline pd = pds.FirstOrDefault(x => x.disc_spec_name == job.Field.FullPath);
                    if (pd == null)
                    {
                        pd = pds.FirstOrDefault(x => x.disc_spec_name == job.Field.Name);
                    }
                    if (pd == null && job.Field.Category != null)
                    {
                        pd = pds.FirstOrDefault(x => x.disc_spec_name == job.Field.Category.Name);
                    }
                    if (pd != null)
                    {
                        jp.disc_spec_id = pd.disc_spec_id;
                    }
                }
            }

            // The first stored contact-info record, if there is one, is used.
            jp.contact_info = os.GetObjects<ProzJobPostingContactInfo>().FirstOrDefault();
            jp.delivery_deadline = job.Term;
            jp.description = job.Notes;
            jp.req_account_type = JobPostingAccountType.freelancers;
            jp.req_account_type_importance = JobPostingImportance.required;
            jp.summary = job.ProjectName;

            // The posting is shown unsaved in its own ObjectSpace.
            DetailView dv = Application.CreateDetailView(os, jp);
            e.ShowViewParameters.CreatedView = dv;
        }

        /// <summary>
        /// Fills in the date dialog from the current job: its Term when set, otherwise its Date,
        /// otherwise the current time. The current row is resolved in the same way as in
        /// JobCreateProzJobPostingAction_Execute.
        /// </summary>
        private void JobChangeDeadlineAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            IObjectSpace os = Application.CreateObjectSpace(typeof(DialogDate));
            DialogDate dialog = os.CreateObject<DialogDate>();

            object obj = View.CurrentObject;
            TranslationJob job = null;
            if (obj is TranslationJob)
            {
                job = (TranslationJob)obj;
            }
            else if (obj is XafInstantFeedbackRecord)
            {
                job = ObjectSpace.GetObjectByKey<TranslationJob>(((XafInstantFeedbackRecord)obj).ObjectKeyValue);
            }
            else if (obj is XafDataViewRecord)
            {
                job = (TranslationJob)ObjectSpace.GetObject(obj);
            }
            if (job != null && job.Term != null)
            {
                dialog.Date = job.Term.Value;
            }
            else if (job != null)
            {
                dialog.Date = job.Date;
            }
            else
            {
                dialog.Date = DateTime.Now;
            }

            DetailView dv = Application.CreateDetailView(os, dialog);
            e.View = dv;
        }

        /// <summary>
        /// Sets the chosen date as Term on every selected job and commits. The starting value comes
        /// from the current row, but the result applies to all selected rows.
        /// </summary>
        private void JobChangeDeadlineAction_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            DialogDate dialog = (DialogDate)e.PopupWindowView.CurrentObject;
            if (dialog == null)
            {
                return;
            }
            foreach (object obj in View.SelectedObjects)
            {
                TranslationJob job = Helpers.Helpers.GetSelectedObjectByType<TranslationJob>(obj, ObjectSpace);
                if (job != null)
                {
                    job.Term = dialog.Date;
                }
            }
            ObjectSpace.CommitChanges();
        }

        /// <summary>
        /// Handles the detail-view save variants. Each item Id has its own block, and the blocks
        /// are checked one after another on the same Id.
        /// </summary>
        private void JobSaveOptionsAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            #region invoicing

            if (e.SelectedChoiceActionItem.Id == "invoice_create" || e.SelectedChoiceActionItem.Id == "invoice_create_advance")
            {
                ModificationsController mc = Frame.GetController<ModificationsController>();
                // When it is enabled, Save runs through SaveAction_Executing, so the confirmation
                // dialogs may open. The invoice below is then built from the current job straight
                // away.
                if (mc.SaveAction.Enabled.ResultValue)
                {
                    mc.SaveAction.DoExecute();
                }

                IObjectSpace os = Application.CreateObjectSpace(typeof(Invoice));
                Invoice inv = os.CreateObject<Invoice>();
                if (e.SelectedChoiceActionItem.Id == "invoice_create_advance")
                {
                    inv.AdvanceInvoice = true;
                }
                List<TranslationJob> l = new List<TranslationJob>();
                l.Add((TranslationJob)View.CurrentObject);
                // The invoice is created from the current job object. The true argument makes the
                // invoice view a root view with its own ObjectSpace.
                inv.CreateOnBasisOfTranslationProject(l);
                DetailView dv = Application.CreateDetailView(os, inv, true);
                e.ShowViewParameters.CreatedView = dv;
            }

            #endregion

            #region user_templates

            if (e.SelectedChoiceActionItem.Id == "template")
            {
                if (View?.CurrentObject == null || !(View.CurrentObject is TranslationJob))
                {
                    return;
                }
                // The job is committed before the template refers to it.
                ObjectSpace.CommitChanges();
                string descr = CaptionHelper.GetLocalizedText(@"Messages\Job", "SpecifyTemplateName");
                string templateName = Helpers.Helpers.ShowDialogOneString(Application, descr);
                // A null name ends the action without creating a template.
                if (templateName == null)
                {
                    return;
                }
                using (IObjectSpace os = Application.CreateObjectSpace())
                {
                    JobTemplate template = os.CreateObject<JobTemplate>();
                    template.Name = templateName;
                    template.Job = os.GetObject<TranslationJob>((TranslationJob)View.CurrentObject);
                    os.CommitChanges();
                    // Refreshes the main window's template gallery so the new template appears
                    // there.
                    MainWindowController mwc = Frame.GetController<MainWindowController>();
                    if (mwc != null)
                    {
                        mwc.FillGallery();
                    }
                }
            }

            #endregion

            #region add to existing invoice

            if (e.SelectedChoiceActionItem.Id == "invoice_add")
            {
                TranslationJob job = (TranslationJob)View.CurrentObject;
                if (job != null)
                {
                    // не задавать вопрос про минимальный платеж
                    preventAskingMinCharge = true;

                    // The invoice picker shows this customer's invoices, except those whose Status
                    // is Quote.
                    IObjectSpace os = Application.CreateObjectSpace();
                    ListView list = Application.CreateListView(os, typeof(Invoice), true);
                    list.CollectionSource.Criteria["Customer"] = job.Customer != null ? (CriteriaOperator)new BinaryOperator("Customer.Id", job.Customer.Id) : new NullOperator("Customer");
                    list.CollectionSource.Criteria["Status"] = new BinaryOperator("Status", ProjectStatus.Quote, BinaryOperatorType.NotEqual);
                    Application.ShowViewStrategy.ShowViewInPopupWindow(list, () =>
                    {
                        object obj = list.CurrentObject;
                        Invoice inv = null;
                        if (obj is Invoice)
                        {
                            // The chosen invoice is fetched again into the controller's
                            // ObjectSpace so it can be committed together with the job.
                            inv = ObjectSpace.GetObjectByKey<Invoice>(((Invoice)obj).Id);
                        }
                        else if (obj is XafInstantFeedbackRecord)
                        {
                            inv = ObjectSpace.GetObjectByKey<Invoice>(((XafInstantFeedbackRecord)obj).ObjectKeyValue);
                        }
                        else if (obj is XafDataViewRecord)
                        {
                            inv = (Invoice)ObjectSpace.GetObject(obj);
                        }
                        if (inv != null)
                        {
                            // Reload drops cached values so the invoice lines are current.
                            inv.Reload();
                            InvoiceDetail existingInvoiceDetail = inv.InvoiceDetailCollection.Where(x => x.TranslationJob != null).FirstOrDefault(x => x.TranslationJob.Id == job.Id);
                            if (existingInvoiceDetail != null)
                            {
                                // If the job is already on the invoice, its line is refreshed with
                                // LoadJobData and committed. Comparing against the old amount
                                // decides whether a success or an "unchanged" notice is shown.
                                decimal amount = existingInvoiceDetail.Amount;
                                existingInvoiceDetail.LoadJobData();
                                ObjectSpace.CommitChanges();
                                if (amount != existingInvoiceDetail.Amount)
                                {
                                    Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText(@"Messages\Job", "SaveFixInvoice"), InformationType.Success, null, null, true);
                                }
                                else
                                {
                                    Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText(@"Messages\Job", "SaveFixInvoice1") + Environment.NewLine + Environment.NewLine + CaptionHelper.GetLocalizedText(@"Messages\Job", "SaveFixInvoice2"), InformationType.Info, null, null, true);
                                }
                            }
                            else
                            {
                                // Otherwise a new line is created and filled from the job, the
                                // invoice's DoTransactions runs, and everything is committed
                                // together.
                                InvoiceDetail newDetail = ObjectSpace.CreateObject<InvoiceDetail>();
                                newDetail.Invoice = inv;
                                newDetail.TranslationJob = job;
                                newDetail.LoadJobData();
                                inv.InvoiceDetailCollection.Add(newDetail);
                                inv.DoTransactions();
                                ObjectSpace.CommitChanges();
                                Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText(@"Messages\Job", "SaveAddToInvoice") + Environment.NewLine + Environment.NewLine + CaptionHelper.GetLocalizedText(@"Messages\Job", "SaveFixInvoice2"), InformationType.Success, null, null, true);
                            }
                        }

                        // The flag is cleared in both the accept callback and the cancel callback.
                        preventAskingMinCharge = false;
                        View.Refresh();
                    }, () =>
                    {
                        preventAskingMinCharge = false;
                    });
                }
            }

            #endregion
        }

        /// <summary>
        /// Month items carry a DateTime and customer items carry a Customer. For a month, the range
        /// runs from the first day of that month to one second before the next month begins, ending
        /// at 23:59:59 on its last day, and the criteria text goes to ApplyFilter with no customer.
        /// For a customer, ApplyFilter gets an empty filter and the customer.
        /// </summary>
        private void JobQuickFilterAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            string filter = string.Empty;
            if (e.SelectedChoiceActionItem.Data is DateTime)
            {
                DateTime startDate = ((DateTime)e.SelectedChoiceActionItem.Data);
                DateTime endDate = startDate.AddMonths(1).AddSeconds(-1);
                filter = CriteriaOperator.Parse("[Date]>=? And [Date]<=?", startDate, endDate).ToString();
                ApplyFilter(filter, null);
            }
            else if (e.SelectedChoiceActionItem.Data is Customer)
            {
                Customer cust = ((Customer)e.SelectedChoiceActionItem.Data);
                ApplyFilter(string.Empty, cust);
            }
        }

        public virtual void ApplyFilter(string filter, Customer customer)
        {

        }

        /// <summary>
        /// Creates translation assignments from the current job. "single" makes one assignment and
        /// opens it unsaved. "multiple" makes one assignment per work type that still has
        /// unassigned quantity and saves them right away.
        /// </summary>
        private void JobCreateAssignmentAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e)
        {
            if (ObjectSpace.IsModified)
            {
                ObjectSpace.CommitChanges();
            }

            TranslationJob Job = Helpers.Helpers.GetSelectedObjectByType<TranslationJob>(View.CurrentObject, ObjectSpace);
            if (Job == null)
            {
                return;
            }
            if (View is DetailView)
            {
                ModificationsController modCont = Frame.GetController<ModificationsController>();
                if (modCont == null)
                {
                    return;
                }
                // In a detail view, Save runs first if it is both enabled and active. If Save
                // reports failure, no assignment is created.
                if (modCont.SaveAction.Enabled.ResultValue && modCont.SaveAction.Active.ResultValue)
                {
                    if (!modCont.SaveAction.DoExecute())
                    {
                        return;
                    }
                }
            }

            IObjectSpace os = Application.CreateObjectSpace();

            #region single

            if (e.SelectedChoiceActionItem.Id == "single")
            {
                TranslationAssignment ass = os.CreateObject<TranslationAssignment>();
                ass.TranslationJob = os.GetObject<TranslationJob>(Job);
                // LoadJobData with no argument fills the assignment from the job as a whole.
                ass.LoadJobData();
                if(CreateAssignmentContractor != null)
                {
                    // A preset contractor is fetched again into the new ObjectSpace, and each
                    // detail is re-priced with GetPrice for that contractor.
                    ass.Contractor = os.GetObject<Contractor>(CreateAssignmentContractor);
                    if (ass.Contractor != null)
                    {
                        foreach (var detail in ass.TranslationAssignmentDetailCollection)
                        {
                            detail.GetPrice();
                        }
                    }
                }
                // The preset is cleared right after use.
                CreateAssignmentContractor = null;
                DetailView dv = Application.CreateDetailView(os, ass, true);     // единичное назначение, не нужно 2 окна !!
                e.ShowViewParameters.CreatedView = dv;
                return;
            }

            #endregion

            #region multiple

            if (e.SelectedChoiceActionItem.Id == "multiple")
            {
                List<TranslationAssignment> assignments = new List<TranslationAssignment>();
                // One assignment is created per distinct WorkingType among tasks that still have
                // unassigned quantity, and tasks without a work type are skipped. Example: two
                // translation tasks and one proofreading task, all partly unassigned, give two
                // assignments.
                foreach (WorkingType typ in Job.TranslationJobDetailCollection.Where(x => x.WorkingType != null && x.QuantityUnassigned > 0).Select(x => x.WorkingType).Distinct())
                {
                    TranslationAssignment ass = os.CreateObject<TranslationAssignment>();
                    ass.TranslationJob = os.GetObject<TranslationJob>(Job);
                    ass.LoadJobData(typ);
                    if (CreateAssignmentContractor != null)
                    {
                        ass.Contractor = os.GetObject<Contractor>(CreateAssignmentContractor);
                        if (ass.Contractor != null)
                        {
                            foreach (var detail in ass.TranslationAssignmentDetailCollection)
                            {
                                detail.GetPrice();
                            }
                        }
                    }
                    assignments.Add(ass);
                }
                CreateAssignmentContractor = null;
                // The assignments are committed here, unlike the single case, which leaves saving
                // to the user.
                os.CommitChanges();
                // In a detail view this shows a message and a refresh. In a desktop list each
                // assignment opens in its own window. In a web list a list view over the creation
                // ObjectSpace is shown.
                if (View is DetailView)
                {
                    Helpers.Helpers.ShowMessage(Application, CaptionHelper.GetLocalizedText(@"Messages\Job", "CreateAssignments"), InformationType.Success, null, null, true);
                    View.Refresh(true);
                }
                else
                {
                    if (!SessionParameters.Web)
                    {
                        foreach (TranslationAssignment ass in assignments)
                        {
                            // A separate ObjectSpace for each window keeps edits in one assignment
                            // from being saved together with another.
                            IObjectSpace os2 = Application.CreateObjectSpace();
                            TranslationAssignment ass2 = os2.GetObject<TranslationAssignment>(ass);
                            DetailView dv = Application.CreateDetailView(os2, ass2, true);
                            Application.ShowViewStrategy.ShowView(new ShowViewParameters(dv), new ShowViewSource(Frame, JobCreateAssignmentAction));
                        }
                    }
                    else
                    {
                        ListView lv = Application.CreateListView(os, typeof(TranslationAssignment), true);
                        e.ShowViewParameters.CreatedView = lv;
                    }
                }
            }

            #endregion
        }
    }
}
