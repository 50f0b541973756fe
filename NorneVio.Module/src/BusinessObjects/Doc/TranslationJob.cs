/*
 * Keeps one translation job as a persisted XPO document, from its numbering, folder and default
 * values when created, through its totals, invoicing and payment status, to its bookkeeping
 * entries, workload plan, calendar events and progress display. Property edits arrive in
 * TranslationJob_Changed, which recalculates dependent values at once and raises the
 * flagUpdateScheduler, flagUpdatePlanner and flagUpdateTransactions flags. DoTransactions later
 * reads those flags to decide whether to repost the earning books, rebuild the workload planner or
 * refresh calendar events. Changes to the detail, receivable, invoice-detail and assignment
 * collections recalculate volumes, amounts and payment status through handlers wired in the
 * constructor. Read-only properties derive progress from a linked Trados project file, GroupShare,
 * Memsource, the workload schedule or the deadline, in that order of preference.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Interfaces;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Reg;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using NorneVio.Module.Helpers.Memsource;
using NorneVio.Module.Helpers.Trados;
using NorneVio.Module.Other.Attributes;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace NorneVio.Module.BusinessObjects.Doc
{
    /// <summary>
    /// Shown and looked up by Str, which combines the formatted Number with the short job date.
    /// </summary>
    [DefaultClassOptions,
    DefaultProperty("Str"),
    FriendlyKeyProperty("Str"),
    NavigationItem("Workspace"),
    XafDisplayName("Translation job"),
    ImageName("doc.job")]
    public class TranslationJob : EntityBaseDoc, ISupportDownloadRates, ISupportFileAttchments
    {
        /// <summary>
        /// Set whenever the job's calendar event needs refreshing, including on creation;
        /// DoTransactions clears it after the scheduler step when UseScheduler is on.
        /// </summary>
        [NonPersistent, Browsable(false)]
        public bool flagUpdateScheduler = false;

        /// <summary>
        /// Set when volume, deadline or date changes so that the next DoTransactions rebuilds the
        /// workload planner; FillPlanner's caller resets it after a successful allocation.
        /// </summary>
        [NonPersistent, Browsable(false)]
        public bool flagUpdatePlanner = false;

        /// <summary>
        /// Tells DoTransactions to delete and repost the earning and mutual exchange entries;
        /// raised by changes to status, amounts, currency, customer, deadline and date.
        /// </summary>
        [NonPersistent, Browsable(false)]
        public bool flagUpdateTransactions = false;

        /// <summary>
        /// Raised by the Status branch of TranslationJob_Changed; nothing shown here reads or
        /// clears it.
        /// </summary>
        [NonPersistent, Browsable(false)]
        public bool statusChanged = false;

        /// <summary>
        /// Sets up a new job: date and PO date are now, the deadline is today at the user's
        /// productivity day-end time, and currency, fuzzy scheme and language come from the first
        /// User record.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Date = DateTime.Now;
            UpdateNumber();
            PODate = Date;
            EditTime = TimeSpan.Zero;
            // Only the hour and minute of ProductivityDayEnd are used, so a day end of 18:30 gives
            // a deadline of today at 18:30:00.
            DateTime end = SessionParametersUser.ProductivityDayEnd;
            DateTime now = DateTime.Now;
            Term = new DateTime(now.Year, now.Month, now.Day, end.Hour, end.Minute, 0);
            DeliveryDate = null;
            if (SessionParametersUser.ProductivityIncludeWeekends)
                ScheduleWeekends = true;

            // The customer is normally still null here, so under per-client numbering GetNewNumber
            // returns 1; a later Customer assignment renumbers the job in TranslationJob_Changed.
            DocNum = GetNewNumber(Session, Customer, null);
            // Number is rebuilt after DocNum is set so the visible number carries the newly
            // assigned numeric part.
            UpdateNumber();

            // default from user
            if (User != null)
            {
                LanguageCombination = User.DefaultLanguageCombination;
                FuzzyScheme = User.DefaultFuzzyTypeSet;
                Currency cur = User.Currency;
                if (cur != null)
                {
                    Currency = cur;
                    // The rate is looked up for the job date, which has already been set to now
                    // above.
                    DetectCurrencyRate();
                }
            }
            Status = ProjectStatus.Processing;
            // When exactly one working field exists it becomes the default; otherwise the one
            // named "General" is used, and Field stays null if there is none.
            var q = new XPQuery<WorkingField>(Session);
            if (q.Count() == 1)
                Field = q.FirstOrDefault();
            else
                Field = q.FirstOrDefault(x => x.Name == "General");
            // Called after Field and the number are set because both feed into the folder name
            // template.
            UpdateFolder();

            // Makes the first DoTransactions create a calendar event for the new job.
            flagUpdateScheduler = true;
        }

        /// <summary>
        /// A cloned job receives a fresh number, excluding its own Id from the maximum, and starts
        /// over as a processing, uninvoiced job.
        /// </summary>
        public override void AfterClone()
        {
            DocNum = GetNewNumber(Session, Customer, Id);
            UpdateNumber();
            Status = ProjectStatus.Processing;
            StatusPayment = JobStatusPayment.NotInvoiced;
        }

        /// <summary>
        /// Only removals are handled here; they recompute the weighted volume first and then the
        /// amount, which also refreshes AmountBase.
        /// </summary>
        private void TranslationJobDetailCollection_CollectionChanged(object sender, XPCollectionChangedEventArgs e)
        {
            if (e.CollectionChangedType == XPCollectionChangedType.AfterRemove)
            {
                CalculateWeightQuantity();
                CalculateAmount();
            }
        }

        /// <summary>
        /// Receivables take priority over task lines in CalculateAmount, so removing one can switch
        /// the amount back to the task totals.
        /// </summary>
        private void TranslationJobReceivableCollection_CollectionChanged(object sender, XPCollectionChangedEventArgs e)
        {
            if (e.CollectionChangedType == XPCollectionChangedType.AfterRemove)
                CalculateAmount();
        }

        /// <summary>
        /// Both adding and removing an invoice line recompute invoiced totals and force the payment
        /// status check, so a job left with no invoice lines reverts to NotInvoiced even under the
        /// earning accumulation method.
        /// </summary>
        private void InvoiceDetailCollection_CollectionChanged(object sender, XPCollectionChangedEventArgs e)
        {
            if (e.CollectionChangedType == XPCollectionChangedType.AfterRemove || e.CollectionChangedType == XPCollectionChangedType.AfterAdd)
            {
                CalculateInvoicedVolumes();
                AutoCorrectJobStatus(true);
            }
        }

        /// <summary>
        /// Sums the work time of all task lines and fixes the result, so CalculateEditTime will no
        /// longer replace it with an estimate.
        /// </summary>
        public void TotalEditTime()
        {
            EditTime = new TimeSpan(TranslationJobDetailCollection.Sum(x => x.EditTime.Ticks));
            EditTimeFixed = true;
        }

        /// <summary>
        /// Any change to the assignments, not only removals, refreshes assigned volumes, margin and
        /// the contractor list.
        /// </summary>
        private void TranslationAssignmentCollection_CollectionChanged(object sender, XPCollectionChangedEventArgs e)
        {
            CalculateAssignedVolumes();
        }

        /// <summary>
        /// Returns the next numeric job number: one more than the highest existing DocNum in scope,
        /// or 1 when nothing is in scope.
        /// </summary>
        public static int GetNewNumber(Session session, Customer cust = null, Guid? currentId = null)
        {
            // QueryInTransaction also sees jobs created in the current session but not yet
            // committed, so two new jobs in one session get different numbers.
            XPQuery<TranslationJob> jobs = session.QueryInTransaction<TranslationJob>();
            IQueryable<TranslationJob> query;
            // With yearly reset only jobs dated in the current calendar year count, so the first
            // job of a new year gets 1.
            if (SessionParametersUser.JobNumberResetEachYear)
                query = jobs.Where(x => x.Date.Year == DateTime.Now.Year);
            else
                query = jobs.AsQueryable();
            // Excluding the current job stops it from counting its own number, as when a job is
            // cloned or its customer changes.
            if (currentId != null)
                query = query.Where(x => x.Id != currentId.Value);
            int newNumber = 0;

            // Cascade numbering uses one sequence for all jobs: if the highest DocNum in scope is
            // 41, the result is 42.
            if (SessionParametersUser.NumberingSystem == NumberingSystem.Cascade)
            {
                if (query.Any())
                    newNumber = query.Max(x => x.DocNum);
            }
            else if (cust != null)
            {
                // Per-customer numbering: if this customer's highest job number is 7 the result is
                // 8; a first job for the customer, or a call with no customer, gets 1.
                if (query.Any(x => x.Customer.Id == cust.Id)) // first job by this customer?
                    newNumber = query.Where(x => x.Customer.Id == cust.Id).Max(x => x.DocNum);
            }

            return newNumber + 1;
        }

        /// <summary>
        /// Updates a job folder path, will not update if FolderFixed is true.
        /// </summary>
        public void UpdateFolder()
        {
            // Stops early when no User record exists or either the jobs directory or the folder
            // name template is blank, leaving Folder unchanged.
            if (FolderFixed)
                return;
            string defaultJobsDir = "";
            string defaultJobFolderName = "";

            // Folder settings always come from the first User record, not from a user tied to this
            // job.
            User user = new XPQuery<User>(Session).FirstOrDefault();
            if (user != null)
            {
                defaultJobsDir = user.DefaultJobsDir;
                defaultJobFolderName = user.DefaultJobFolderName;
            }

            if (Helpers.Helpers.IsNullOrWhiteSpace(defaultJobFolderName) || Helpers.Helpers.IsNullOrWhiteSpace(defaultJobsDir))
                return;

            // The customer short name is preferred, with the full name as fallback, so the folder
            // shows the short name where one is set.
            string siCode = "";
            if (Customer != null)
                siCode = Customer.NameShort;
            if (Helpers.Helpers.IsNullOrWhiteSpace(siCode) && Customer != null)
                siCode = Customer.Name;

            // Placeholder {3} holds the field's category name when it has one and the field name
            // otherwise, while {4} always holds the field name.
            string field = "";
            if (Field?.Category != null)
                field = Field.Category.Name;
            else if (Field != null)
                field = Field.Name;

            string specialization = "";
            if (Field != null)
                specialization = Field.Name;

            string bigProjectName = "";
            int bigProjectNumber = 0;
            if (TranslationProjectBig != null)
            {
                bigProjectName = TranslationProjectBig.ProjectName;
                bigProjectNumber = TranslationProjectBig.DocNum;
            }

            string clientRef = "";
            if (PONumber != null)
                clientRef = PONumber;

            // "{0} {1} [{2}] [{3}, {4}] {5}\\"
            // Number, Date, Customer.NameShort, Field.Category, Field, ProjectName
            try
            {
                // Template placeholders: {0} number, {1} date as yyMMdd, {2} customer short name,
                // {3} category, {4} field, {5} job name, {6} customer code, {7} to {9} year, month
                // and day as two digits, {10} project name, {11} four-digit year, {12} PO number,
                // {13} project number.
                Folder = Path.Combine(defaultJobsDir, string.Format(defaultJobFolderName, Number, Date.ToString("yyMMdd"), siCode,
                    field, specialization, ProjectName, Customer?.Code, Date.ToString("yy"), Date.ToString("MM"), Date.ToString("dd"),
                    bigProjectName, Date.Year, clientRef, bigProjectNumber));
            }
            catch (Exception)
            {
                // A template that asks for a placeholder beyond {13}, or a path that Path.Combine
                // rejects, leaves an empty Folder instead of throwing.
                Folder = "";
            }
            // Collapses doubled backslashes, for example those left when a template ends in a
            // backslash or an empty placeholder sits between separators, keeping a leading
            // network-share prefix.
            Folder = Helpers.Helpers.CollapseDoubledBackslashes(Folder);
        }

        /// <summary>
        /// Updates a visible number of job.
        /// </summary>
        public void UpdateNumber()
        {
            // Format placeholders: {0} DocNum, {1} job date, {2} customer code or short name, {3}
            // currency name.
            string format = SessionParametersUser.JobNumberFormat;
            string customer = string.Empty;
            string currency = string.Empty;

            if (Customer != null)
            {
                if (!Helpers.Helpers.IsNullOrWhiteSpace(Customer.Code))
                    customer = Customer.Code;
                else if (!Helpers.Helpers.IsNullOrWhiteSpace(Customer.NameShort))
                    customer = Customer.NameShort;
            }
            if (Currency != null)
                currency = Currency.Name;
            try
            {
                // With the format "{0:d4}/{1:yy}" and DocNum 12 dated in 2024 the result would be
                // "0012/24".
                Number = string.Format(format, DocNum, Date, customer, currency);
            }
            catch (Exception)
            {
                // A format that fails, such as a null setting or a placeholder beyond {3}, falls
                // back to the four-digit number, so DocNum 7 becomes "0007".
                Number = string.Format("{0:d4}", DocNum);
            }
        }

        /// <summary>
        /// Sums receivable lines when any exist and the task lines otherwise, rounds half away from
        /// zero to the customer's decimal places or 2, then recomputes AmountBase.
        /// </summary>
        public void CalculateAmount()
        {
            if (TranslationJobReceivableCollection.Any())
                Amount = TranslationJobReceivableCollection.Sum(x => x.Amount);
            else
                Amount = TranslationJobDetailCollection.Sum(x => x.Amount);
            int round = 2;
            if (Customer != null)
                round = Customer.Round;
            // With Customer.Round at 2, a total of 123.455 becomes 123.46; with 0 it becomes 123.
            Amount = Math.Round(Amount, round, MidpointRounding.AwayFromZero);
            CalculateAmountBase();
        }

        private void CalculateAmountBase()
        {
            int round = 2;
            if (Customer != null)
                round = Customer.Round;
            // Converts with the stored CurrencyRate and rounds the same way as Amount, so 100.00
            // at a rate of 1.2345 gives 123.45.
            AmountBase = Math.Round(Amount * CurrencyRate, round, MidpointRounding.AwayFromZero);
        }

        public void DetectCurrencyRate()
        {
            // Without a currency the previous rate stays in place.
            if (Currency != null)
                CurrencyRate = Helpers.Helpers.GetCurrencyRateById(Session, Date, Currency.Id);
        }

        /// <summary>
        /// Computes the weighted volume from the task lines and the average rate per weighted unit.
        /// </summary>
        public void CalculateWeightQuantity()
        {
            // The fuzzy factor table comes from the customer's default scheme, then the first
            // User's default scheme, and is empty if neither exists, so fuzzy types then add no
            // discount.
            List<FuzzyTypeKitDetail> kit = null;
            if (Customer?.DefaultFuzzyTypeSet != null)
                kit = Customer.DefaultFuzzyTypeSet.FuzzyTypeKitDetailCollection.ToList();
            User user = new XPQuery<User>(Session).FirstOrDefault();
            if (kit == null && user != null)
                kit = user.DefaultFuzzyTypeSet?.FuzzyTypeKitDetailCollection.ToList();
            if (kit == null)
                kit = new List<FuzzyTypeKitDetail>();
            decimal total = 0;
            // The collection is copied to an array before the loop, so it is not enumerated
            // directly while the totals are built.
            foreach (TranslationJobDetail det in TranslationJobDetailCollection.ToArray())
            {
                decimal detQuantity = 0;
                if (det.Unit != null)
                {
                    decimal unit = det.Unit.AdjustmentFactor;
                    // Combines the unit factor with its base unit factor, for example a page
                    // factor of 250 over a base unit factor of 1 gives 250 words per page.
                    if (det.Unit.BaseUnit != null)
                        unit *= det.Unit.BaseUnit.AdjustmentFactor;
                    if (det.WorkingType != null)
                    {
                        // we have work type, lets check if a different conversion factor is set for that type
                        UnitWeight wt = det.Unit.UnitWeightCollection.FirstOrDefault(x => x.WorkType.Id == det.WorkingType.Id);
                        // A work-type-specific factor replaces the combined factor outright,
                        // including the base unit part.
                        if (wt != null)
                            unit = wt.AdjustmentFactor;
                    }
                    // A line without a unit contributes nothing, whatever its quantity.
                    detQuantity = det.Quantity * unit;
                }
                if (det.FuzzyType != null)
                {
                    FuzzyTypeKitDetail kitDetail = kit.FirstOrDefault(x => x.FuzzyType != null && x.FuzzyType.Id == det.FuzzyType.Id);
                    // Factors are percentages: 1000 words in a fuzzy band rated 30 count as 300.
                    if (kitDetail != null)
                        detQuantity = detQuantity * kitDetail.Factor / 100;
                }
                total += detQuantity;
            }
            // Rounded to 2 decimals; WeightRate, Amount divided by this volume to 4 decimals,
            // keeps its old value when the volume is zero, which avoids a division by zero.
            WeightQuantity = Math.Round(total, 2, MidpointRounding.AwayFromZero);

            // WeightRate
            if (WeightQuantity != 0)
                WeightRate = Math.Round(Amount / WeightQuantity, 4, MidpointRounding.AwayFromZero);
        }

        protected override void OnDeleting()
        {
            // Before the job is removed, its related rows are deleted or detached in the order
            // below.
            base.OnDeleting();

            // delete events
            MyEvent[] events = new XPQuery<MyEvent>(Session).Where(x => x.JobId == Id).ToArray();
            // Calendar events are found by JobId rather than through an association, so they have
            // to be deleted explicitly.
            if (events.Any())
                Session.Delete(events);

            // remove back-reference
            foreach (InvoiceDetail det in InvoiceDetailCollection.ToList())
            {
                // Invoice lines are kept but detached; they are marked isRestrictedForEditing
                // before their job reference is cleared.
                det.isRestrictedForEditing = true;
                det.TranslationJob = null;
            }

            // Assignments and file attachments are deleted with the job.
            Session.Delete(TranslationAssignmentCollection);

            Session.Delete(InternalFileAttachmentCollection);

            // -- clear reference instead of delete
            foreach (MailSenderMessage msg in new XPQuery<MailSenderMessage>(Session).Where(x => x.Job == this).ToList())
            {
                // Sent mail messages survive the deletion with their job reference cleared.
                msg.Job = null;
            }


            // Job templates and notifications tied to this job are deleted as well.
            Session.Delete(JobTemplateCollection);

            // notification
            List<MyNotification> notifications = new XPQuery<MyNotification>(Session).Where(x => x.TranslationJob == this).ToList();
            if (notifications.Any())
                Session.Delete(notifications);
        }

        /// <summary>
        /// Calculate invoiced volumes
        /// </summary>
        public void CalculateInvoicedVolumes()
        {
            // Sums the job's invoice line amounts, not the full invoice totals.
            InvoicedAmount = InvoiceDetailCollection.Sum(x => x.Amount);
            // Lists each invoice once, joined by "; ", skipping lines with no invoice, for example
            // "INV-1; INV-2".
            Invoices = string.Join("; ", InvoiceDetailCollection.Select(x => x.Invoice).Distinct().Where(x => x != null).ToList().Select(x => x.Number));

            // Lets the parent project recheck its status once invoicing changes.
            if (TranslationProjectBig != null)
                TranslationProjectBig.AutoCorrectProjectStatus();
        }

        /// <summary>
        /// Calculate assigned volumes
        /// </summary>
        public void CalculateAssignedVolumes()
        {
            // Assigned volume and assigned cost in base currency are summed over all assignments.
            AssignedQuantity = TranslationAssignmentCollection.Sum(x => x.WeightQuantity);
            AssignedAmount = TranslationAssignmentCollection.Sum(x => x.AmountBase);

            // expenses
            decimal expAmount = 0;
            if (ExpenseCollection.Any())
                expAmount = ExpenseCollection.Sum(x => x.AmountBase);

            // Margin is the base amount less contractor costs and linked expenses: 500 - 300 - 50
            // gives 150.
            Margin = AmountBase - AssignedAmount - expAmount;

            // contractors
            if (TranslationAssignmentCollection.Any())
                Contractors = string.Join(Environment.NewLine, TranslationAssignmentCollection.Where(x => x.Contractor != null).Select(x => x.Contractor.FullName).Distinct());
            else
                Contractors = string.Empty;
        }

        /// <summary>
        /// Allocate edit time to a job based on a volume
        /// </summary>
        public void CalculateEditTime()
        {
            // A fixed work time, set by hand or by TotalEditTime, is never overwritten.
            if (EditTimeFixed)
                return;
            // Loads every job into memory and keeps the others that have a positive work time.
            IEnumerable<TranslationJob> jobs = new XPQuery<TranslationJob>(Session).ToList().Where(x => !x.EditTime.Equals(null)).Where(x => x != this).Where(x => x.EditTime.TotalMinutes > 0);
            double minutes = 0;
            // Totals the other jobs' work time in hours, which the result below is then built
            // from.
            foreach (TranslationJob job in jobs)
            {
                minutes += job.EditTime.TotalHours;
            }
            decimal volumeTotal = 0;
            if (jobs.Any())
                volumeTotal = jobs.Sum(x => x.WeightQuantity);
            // Gives this job the same share of the total work time as its share of volume: with
            // other jobs totalling 10 hours over 5000 units, a 1000-unit job gets 2 hours.
            if (minutes > 0 && volumeTotal > 0)
                EditTime = TimeSpan.FromHours(((double)WeightQuantity / ((double)volumeTotal)) * minutes);
        }

        /// <summary>
        /// Automatically changed a job status based on an amount
        /// </summary>
        public void AutoCorrectJobStatus(bool force = false)
        {
            // A zero-amount job keeps its payment status.
            if (Amount == 0)
                return;

            // Sums whole amounts of the distinct non-advance invoices, which may include other
            // jobs' lines; this is what payments are measured against.
            decimal invoicedAmount = InvoiceDetailCollection.Where(x => x.Invoice != null && !x.Invoice.AdvanceInvoice).Select(x => x.Invoice).Distinct().Sum(x => x.Amount);
            // Advance invoice lines only serve to block the revert to NotInvoiced below.
            decimal advanceAmount = InvoiceDetailCollection.Where(x => x.Invoice != null && x.Invoice.AdvanceInvoice).Sum(x => x.Amount);

            // amount paid could be greater than amount... (15,00 + 15,00 = 40,00)
            decimal amountPaid = InvoiceDetailCollection.Where(x => x.Invoice != null && !x.Invoice.AdvanceInvoice).Select(x => x.Invoice).Distinct().Sum(x => x.AmountPaid);
            // Only this job's own lines on non-advance invoices, compared against the job Amount
            // to decide full or partial invoicing.
            decimal amountInvoiced = InvoiceDetailCollection.Where(x => x.Invoice != null && !x.Invoice.AdvanceInvoice).Sum(x => x.Amount);

            // Fully paid means every linked non-advance invoice is paid at least in full, and
            // something has been paid at all.
            bool isFullyPaid = (amountPaid >= invoicedAmount) && (amountPaid > 0); // they might pay with an advance fee...

            // Example: Amount 100, lines totalling 100 on an invoice paid in full give Paid.
            if (amountInvoiced > 0 && amountInvoiced == Amount && isFullyPaid)
                StatusPayment = JobStatusPayment.Paid;
            else if (amountInvoiced > 0 && !isFullyPaid && amountInvoiced < Amount && StatusPayment != JobStatusPayment.Paid && Status != ProjectStatus.Rejected)
                StatusPayment = JobStatusPayment.PartiallyInvoiced;
            else if (amountInvoiced > 0 && !isFullyPaid && StatusPayment != JobStatusPayment.Cancelled)
                StatusPayment = JobStatusPayment.Invoiced;
            else if (amountInvoiced == 0 && advanceAmount == 0) // only revert if there is no advance fee. if there is only advnce fee, leave it as is
            {
                // With no invoice lines and no advances left, only the Invoiced, PartiallyInvoiced
                // or Paid statuses revert; other statuses are kept.
                if (StatusPayment == JobStatusPayment.Invoiced || StatusPayment == JobStatusPayment.PartiallyInvoiced || StatusPayment == JobStatusPayment.Paid)
                {
                    // A forced call always reverts; an unforced one keeps the status when the
                    // first User uses the earning accumulation method.
                    if (force) // force false to leave it as is
                        StatusPayment = JobStatusPayment.NotInvoiced;
                    else
                    {
                        if (User == null || User.EarningAccountingMethod != EarningAccountingMethod.JobBased)
                            StatusPayment = JobStatusPayment.NotInvoiced;
                    }
                }
            }
        }

        /// <summary>
        /// Auto-complete job if all assignments are delivered
        /// </summary>
        public void AutoCorrectWorkStatus()
        {
            // Only a job in Processing is completed automatically; other statuses are left
            // untouched.
            if (Status == ProjectStatus.Processing)
            {
                // Completes once delivered assignments cover at least the job's weighted volume;
                // with a job volume of zero this already holds without any assignments.
                if (TranslationAssignmentCollection.Where(x => x.Status == ProjectAssignmentStatus.Delivered).Sum(x => x.WeightQuantity) >= WeightQuantity)
                    Status = ProjectStatus.Finished;
            }
        }



        /// <summary>
        /// Recomputes all derived figures and acts on the pending flags; the order matters because
        /// later steps read values set by earlier ones.
        /// </summary>
        public override void DoTransactions()
        {
            // Invalidated or deleted jobs are skipped, so nothing is posted for a job being
            // removed.
            if (IsInvalidated)
                return;
            if (IsDeleted)
                return;

            // The customer is reloaded first so CalculateWeightQuantity reads its current fuzzy
            // scheme.
            if (Customer != null)
                Customer.Reload();

            // Weighted volume comes first because the hourly figures below divide by it, and
            // invoiced totals come before the payment status check that reads them.
            CalculateWeightQuantity();
            CalculateInvoicedVolumes();
            AutoCorrectJobStatus();
            // With 3000 weighted units over 120 minutes, WordsPerHour is 1500; with an AmountBase
            // of 240, AmountPerHour is 120.
            EditTimeMinutes = EditTime.TotalMinutes;
            if (EditTimeMinutes > 0)
            {
                WordsPerHour = Math.Round(((double)WeightQuantity / EditTimeMinutes) * 60, 2, MidpointRounding.AwayFromZero);
                AmountPerHour = Math.Round((AmountBase / (decimal)EditTimeMinutes) * 60, 2, MidpointRounding.AwayFromZero);
            }
            else
            {
                WordsPerHour = 0;
                AmountPerHour = 0;
            }
            // Runs after the hourly figures and needs the AmountBase already in place for the
            // margin.
            CalculateAssignedVolumes();

            // Books are reposted only when a relevant property changed since the flag was last
            // raised.
            if (flagUpdateTransactions)
                DoTransactionsBooks();

            // The parent project is reloaded and recalculated so its totals include this job's new
            // values.
            if (TranslationProjectBig != null)
            {
                TranslationProjectBig.Reload();
                TranslationProjectBig.DoTransactions();
            }

            if (Customer != null)
                Customer.FillRecentJobsInvoices();

            // recreate calendar
            if (flagUpdatePlanner)
                ProcessPlanner();

            // Without workload planner sync there is one calendar event per job, found by JobId
            // and created when missing.
            if (SessionParametersUser.UseScheduler)
            {
                if (flagUpdateScheduler && !SessionParametersUser.UseSchedulerWorkloadPlannerSync)
                {
                    MyEvent e = new XPQuery<MyEvent>(Session).Where(x => x.JobId == Id).FirstOrDefault();
                    FillEventData(e);
                }
                // Cleared whenever the scheduler is on, even when sync mode skipped the update
                // above.
                flagUpdateScheduler = false;
            }
        }

        /// <summary>
        /// Replaces this job's earning and mutual exchange entries with fresh ones, so repeated
        /// calls never pile up entries.
        /// </summary>
        public void DoTransactionsBooks()
        {
            // delete previously added entries
            if (RegEarningCollection.Any())
            {
                try
                {
                    // If the bulk delete fails, entries are deleted one by one from the end,
                    // skipping any already disposed or deleted.
                    Session.Delete(RegEarningCollection);
                }
                catch
                {
                    for (int i = RegEarningCollection.Count - 1; i >= 0; i -= 1)
                    {
                        RegEarning item = RegEarningCollection[i];
                        if (!item.IsDisposed && !item.IsDeleted)
                            Session.Delete(item);
                    }
                }
            }

            if (RegMutualExchangeCollection.Any())
            {
                try
                {
                    Session.Delete(RegMutualExchangeCollection);
                }
                catch
                {
                    for (int i = RegMutualExchangeCollection.Count - 1; i >= 0; i -= 1)
                    {
                        RegMutualExchange item = RegMutualExchangeCollection[i];
                        if (!item.IsDisposed && !item.IsDeleted)
                            Session.Delete(item);
                    }
                }
            }

            // earnings
            if (Status != ProjectStatus.Rejected && Status != ProjectStatus.None && Status != ProjectStatus.Quote && SessionParametersUser.EarningAccountingMethod == EarningAccountingMethod.JobBased)
            {
                // When EarnAccountType is false and a deadline exists, the earning is dated on the
                // deadline instead of the job date.
                DateTime date = Date; // default to document date

                if (!SessionParametersUser.EarnAccountType)
                    if (Term.HasValue)
                        date = Term.Value;

                // The earning records the job amount in its own currency and in base currency
                // under the predefined translation income type.
                RegEarning earning = new RegEarning(Session)
                {
                    Id = Guid.NewGuid(),
                    Date = date,
                    TranslationJob = this,
                    Amount = this.Amount,
                    Currency = this.Currency,
                    AmountBase = this.AmountBase,
                    ExpenseIncomeType = new XPQuery<ExpenseType>(Session).FirstOrDefault(x => x.Id == PredefinedData.IdExpenseIncomeTranslationIncome)
                };
                RegEarningCollection.Add(earning);

                // The matching customer exchange entry carries the same amounts negated, so it
                // appears as a receivable from the customer.
                RegMutualExchange rme = new RegMutualExchange(Session)
                {
                    Id = Guid.NewGuid(),
                    Date = date,
                    TranslationJob = this,
                    Customer = this.Customer,
                    Amount = -this.Amount, // plus the receivable received
                    Currency = this.Currency,
                    AmountBase = -this.AmountBase, // plus the receivable received
                    PartyType = PartyType.Customer
                };
                RegMutualExchangeCollection.Add(rme);
            }
        }

        /// <summary>
        /// Fills or creates a calendar event for the job, or for a single workload planner entry
        /// when scheduleEntry is given, and saves it.
        /// </summary>
        private void FillEventData(MyEvent sevent, TranslationJobSchedule scheduleEntry = null)
        {
            if (sevent == null)
            {
                sevent = new MyEvent(Session);
                sevent.AfterConstruction();
                // New events get fixed Label and Status values and are tied to the job through
                // JobId.
                sevent.Label = 2;
                sevent.Status = 2;
                sevent.JobId = Id;
            }
            // The schedule link is set even on manually edited events, while their times and
            // subject are kept.
            if (scheduleEntry != null)
                sevent.SchedulerId = scheduleEntry.Id;
            // ManualEditFlag protects an event the user has changed from being overwritten.
            if (!sevent.ManualEditFlag)
            {
                sevent.JobId = Id;
                if (scheduleEntry != null)
                {
                    // Times are the entry's day plus its start and end times of day, for example a
                    // day plus 09:00 and 13:00.
                    sevent.StartOn = scheduleEntry.Date.Date.AddSeconds(scheduleEntry.TimeStart.TotalSeconds);
                    sevent.EndOn = scheduleEntry.Date.Date.AddSeconds(scheduleEntry.TimeEnd.TotalSeconds);
                }
                else
                {
                    // Without a schedule entry the event runs from the job date to the deadline,
                    // or to 23:59:59 of the job date if there is none.
                    sevent.StartOn = Date;
                    if (Term.HasValue)
                        sevent.EndOn = Term.Value;
                    else
                        sevent.EndOn = new DateTime(Date.Year, Date.Month, Date.Day, 23, 59, 59);
                }

                // always fix broken planner
                if (sevent.EndOn < sevent.StartOn)
                    sevent.EndOn = sevent.StartOn.AddHours(6);

                // customer data
                try
                {
                    // Looks up a scheduler resource by customer name and creates it when missing;
                    // any failure here only skips the resource.
                    Resource res = Session.QueryInTransaction<Resource>().FirstOrDefault(x => x.Caption == Customer.Name);
                    if (res == null)
                        res = new DevExpress.Persistent.BaseImpl.Resource(Session) { Caption = Customer.Name };
                    sevent.Resources.Add(res);
                }
                catch
                {
                }

                //- {subject} - default: Working on the job {number} {starts} ({customer}, {field} {specialization})
                string customer = "";
                string field = "";
                if (Customer != null)
                    customer = Customer.Name;
                if (Field != null)
                    field = Field.FullPath;
                // Subject placeholders: {0} number, {1} short date, {2} job name, {3} customer,
                // {4} field path, {5} weighted volume to 2 decimals.
                string format = new XPQuery<User>(Session).FirstOrDefault()?.StandardSchedulerSubject;
                string subject = "";
                try
                {
                    subject = string.Format(format, Number, Date.ToString("d"), ProjectName, customer, field, WeightQuantity.ToString("n2"));
                }
                catch (Exception)
                {
                    // A missing or faulty template falls back to the number followed by job name
                    // and customer in brackets.
                    format = "Working on the job {0} ({2}, {3})";
                    subject = string.Format(format, Number, Date.ToString("d"), ProjectName, customer, field);
                }

                // Subjects are cut to their first 250 characters.
                if (subject.Length >= 250)
                    subject = subject.Substring(0, 250);
                sevent.Subject = subject;
            }

            // External calendar sync runs only for automatically filled events, and never while
            // transactions are being recreated.
            if (!sevent.ManualEditFlag && !SessionParameters.RecreatingTransactions && SessionParametersUser.UseGoogleCalendar)
            {
                HelpersCalendar.CheckCalendar(sevent);
            }

            sevent.Save();
        }

        /// <summary>
        /// Rebuilds the workload schedule and, in sync mode, replaces the calendar events with one
        /// per schedule entry.
        /// </summary>
        public void ProcessPlanner()
        {
            // Makes the next DoTransactions refresh the calendar even when sync mode handles
            // events here.
            flagUpdateScheduler = true;
            if (SessionParametersUser.UseSchedulerWorkloadPlannerSync)
            {
                //delete calendar entries
                foreach (TranslationJobSchedule schedule in TranslationJobScheduleCollection)
                {
                    // In sync mode every event for the current schedule entries is deleted, along
                    // with its external calendar entry when it has a GoogleId.
                    MyEvent sevent = new XPQuery<MyEvent>(Session).FirstOrDefault(x => x.SchedulerId == schedule.Id);
                    if (sevent != null)
                    {
                        if (!Helpers.Helpers.IsNullOrWhiteSpace(sevent.GoogleId))
                        {
                            HelpersCalendar.DeleteCalendarEntry(sevent.GoogleId);
                        }
                        Session.Delete(sevent);
                    }
                }
                // Also removes any remaining events tied to the job by JobId, such as a single
                // job-level event.
                Session.Delete(new XPQuery<MyEvent>(Session).Where(x => x.JobId == Id).ToList());
            }

            // Automatic planning runs only for active jobs: not manual and not Finished, Rejected
            // or Sent.
            if (SessionParametersUser.UseWorkLoadPlanner && !ScheduleManual && Status != ProjectStatus.Finished && Status != ProjectStatus.Rejected && Status != ProjectStatus.Sent)
            {
                FillPlanner();
                flagUpdatePlanner = false;
            }
            else if (TranslationJobScheduleCollection.Any() && !ScheduleManual)
            {
                // Jobs that are no longer active lose their automatic schedule; a manual schedule
                // is always kept.
                Session.Delete(TranslationJobScheduleCollection);
            }

            // Events are recreated from whatever schedule now exists, whether automatic or manual.
            if (SessionParametersUser.UseSchedulerWorkloadPlannerSync && TranslationJobScheduleCollection.Any())
            {
                //create calendar entries
                foreach (TranslationJobSchedule schedule in TranslationJobScheduleCollection)
                {
                    //create main calendar entry
                    MyEvent sevent = Session.QueryInTransaction<MyEvent>().FirstOrDefault(x => x.SchedulerId == schedule.Id);
                    // Passes any surviving event found for the entry, or null so FillEventData
                    // creates one.
                    FillEventData(sevent, schedule);
                }
            }
        }

        /// <summary>
        /// Fill workload planner
        /// </summary>
        private void FillPlanner()
        {
            // While transactions are recreated, jobs are reallocated only when that is explicitly
            // requested.
            if (SessionParameters.RecreatingTransactions && !SessionParameters.RecreatingTransactionsAllocateJobs)
                return;

            // The previous schedule is always discarded before allocating again.
            if (TranslationJobScheduleCollection.Any())
                Session.Delete(TranslationJobScheduleCollection);

            JobAllocationMethod allMethod = SessionParametersUser.ProductivityAllocationMethod;

            // QuickLoad spreads the work over 1 day, or 3 when weekends are allowed.
            if (allMethod == JobAllocationMethod.QuickLoad)
            {
                // allocate 1 work day, or 3 days with weekends. simple planner, skip existing jobs, remove fractions.
                int days = 1;
                if (ScheduleWeekends)
                    days += 2;
                List<TranslationJobSchedule> newItems = HelpersWorkLoadPlanner.PrepareAllocation(Session, this, days, Id);
                TranslationJobScheduleCollection.AddRange(newItems);
            }
            else if (allMethod == JobAllocationMethod.LatestDelivery)
            {
                // always 100% allocation, smart planner
                int days = 4;
                // LatestDelivery uses 4 days, or 6 with weekends allowed.
                if (ScheduleWeekends)
                    days += 2;
                List<TranslationJobSchedule> newItems = HelpersWorkLoadPlanner.PrepareAllocation(Session, this, days, Id);
                TranslationJobScheduleCollection.AddRange(newItems);
            }
            else if (allMethod == JobAllocationMethod.Evenly)
            {
                // 7 work days. simple planner, skip existing jobs, remove fractions.
                List<TranslationJobSchedule> newItems = HelpersWorkLoadPlanner.PrepareAllocation(Session, this, 7, Id);
                // Evenly always uses 7 days; ScheduleWeekends does not change this count.
                TranslationJobScheduleCollection.AddRange(newItems);
            }
        }

        /// <summary>
        /// Raises a Status change notification without changing the value, so bound views refresh.
        /// </summary>
        public void RefreshStatus()
        {
            RaisePropertyChangedEvent("Status");
        }

        /// <summary>
        /// The localized JobStr caption is the format, with the number as {0} and the short job
        /// date as {1}.
        /// </summary>
        [PersistentAlias("Number"), XafDisplayName("Full number"), VisibleInDetailView(false), VisibleInListView(false), VisibleInReports(false), VisibleInDashboards(false)]
        public string Str
        {
            get
            {
                return string.Format(CaptionHelper.GetLocalizedText(@"Captions\doc", "JobStr"), Number, Date.ToString("d"));
            }
        }

        /// <summary>
        /// Same text as Str, followed by the language combination name when one is set.
        /// </summary>
        [NonPersistent, XafDisplayName("Full number"), VisibleInDetailView(false), VisibleInListView(false), VisibleInReports(false), VisibleInDashboards(false)]
        public string StrLanguage
        {
            get
            {
                string r = string.Format(CaptionHelper.GetLocalizedText(@"Captions\doc", "JobStr"), Number, Date.ToString("d"));
                if (LanguageCombination != null)
                    r += ", " + LanguageCombination.Name;
                return r;
            }
        }        

        /// <summary>
        /// Numeric part of the job number; a change rebuilds Number through TranslationJob_Changed.
        /// </summary>
        int fDocNum;
        /// <summary>
        /// Numeric ID of job
        /// </summary>
        [ToolTip("Numeric internal number"), XafDisplayName("Number"), ImmediatePostData, NonCloneable]
        public int DocNum
        {
            get { return fDocNum; }
            set { SetPropertyValue("DocNum", ref fDocNum, value); }
        }

        /// <summary>
        /// Changing the deadline raises all three update flags, so calendar, planner and books
        /// follow it.
        /// </summary>
        DateTime? fTerm;
        /// <summary>
        /// Job deadline
        /// </summary>
        [XafDisplayName("Deadline"), EditorAlias("JobDeadlineEditor"), ImmediatePostData, NonCloneable]
        public DateTime? Term
        {
            get { return fTerm; }
            set { SetPropertyValue("Term", ref fTerm, value); }
        }

        DateTime? fDeliveryDate;
        /// <summary>
        /// Date of delivery
        /// </summary>
        [XafDisplayName("Date of delivery"), EditorAlias("JobDeliveryDateEditor"), ImmediatePostData, NonCloneable]
        public DateTime? DeliveryDate
        {
            get { return fDeliveryDate; }
            set { SetPropertyValue("DeliveryDate", ref fDeliveryDate, value); }
        }
        /// <summary>
        /// Stored as entered; nothing in this class sets it.
        /// </summary>
        DateTime? fRejectionDate;
        /// <summary>
        /// Date of rejection
        /// </summary>
        [XafDisplayName("Date of rejection"), ImmediatePostData, NonCloneable]
        public DateTime? RejectionDate
        {
            get { return fRejectionDate; }
            set { SetPropertyValue("RejectionDate", ref fRejectionDate, value); }
        }

        /// <summary>
        /// A change to Sent sets DeliveryDate in TranslationJob_Changed and marks the books for
        /// reposting.
        /// </summary>
        ProjectStatus fStatus;
        /// <summary>
        /// Status of job
        /// </summary>
        [ToolTip("Displays current state of work"), EditorAlias("JobStatusEditor"), ImmediatePostData, NonCloneable]
        public ProjectStatus Status
        {
            get { return fStatus; }
            set { SetPropertyValue("Status", ref fStatus, value); }
        }

        /// <summary>
        /// Normally kept by AutoCorrectJobStatus from the invoice lines, not entered by hand.
        /// </summary>
        private JobStatusPayment fStatusPayment;
        /// <summary>
        /// Status of payment
        /// </summary>
        [XafDisplayName("Status of payment"), ToolTip("Displays current state of payment"), NonCloneable]
        public JobStatusPayment StatusPayment
        {
            get { return fStatusPayment; }
            set { SetPropertyValue("StatusPayment", ref fStatusPayment, value); }
        }

        /// <summary>
        /// Setting a customer pulls in contact, currency, fuzzy scheme and, under per-client
        /// numbering, a new number.
        /// </summary>
        private Customer fCustomer;
        /// <summary>
        /// Source of job
        /// </summary>
        [Association, XafDisplayName("Customer"), ImmediatePostData, RuleRequiredField]
        public Customer Customer
        {
            get { return fCustomer; }
            set { SetPropertyValue("Customer", ref fCustomer, value); }
        }

        /// <summary>
        /// Selecting a contact stores it as the customer's LastPM, which the next job for that
        /// customer picks up.
        /// </summary>
        Employee fCustomerContact;
        /// <summary>
        /// Customer's contact person handling current job
        /// </summary>
        [Association, XafDisplayName("PM")]
        public Employee CustomerContact
        {
            get { return fCustomerContact; }
            set { SetPropertyValue("CustomerContact", ref fCustomerContact, value); }
        }

        string fPONumber;
        /// <summary>
        /// Purchase order number (number assigned by customer)
        /// </summary>
        [Size(300), XafDisplayName("PO number"), NonCloneable]
        public string PONumber
        {
            get { return fPONumber; }
            set { SetPropertyValue("PONumber", ref fPONumber, value); }
        }

        /// <summary>
        /// Follows the job date until set separately, and is set to today when a PO number is first
        /// entered.
        /// </summary>
        DateTime? fPODate;
        /// <summary>
        /// Purchase order date
        /// </summary>
        [XafDisplayName("PO date"), NonCloneable]
        public DateTime? PODate
        {
            get { return fPODate; }
            set { SetPropertyValue("PODate", ref fPODate, value); }
        }

        string fProjectName;
        /// <summary>
        /// Job name.
        /// </summary>
        [Size(1000), XafDisplayName("Job name"), NonCloneable]
        public string ProjectName
        {
            get { return fProjectName; }
            set { SetPropertyValue("ProjectName", ref fProjectName, value); }
        }

        Currency fCurrency;
        /// <summary>
        /// Default currency of product
        /// </summary>
        [Association, RuleRequiredField, ImmediatePostData]
        public Currency Currency
        {
            get { return fCurrency; }
            set { SetPropertyValue("Currency", ref fCurrency, value); }
        }

        WorkingField fField;
        /// <summary>
        /// Category of translation job
        /// </summary>
        [Association, XafDisplayName("Specialization"), ImmediatePostData]
        public WorkingField Field
        {
            get { return fField; }
            set { SetPropertyValue("Field", ref fField, value); }
        }

        LanguageCombination fLanguageCombination;
        /// <summary>
        /// Language combination associated with job.
        /// </summary>
        [Association, XafDisplayName("Language direction")]
        public LanguageCombination LanguageCombination
        {
            get { return fLanguageCombination; }
            set { SetPropertyValue("LanguageCombination", ref fLanguageCombination, value); }
        }

        /// <summary>
        /// Usually derived by CalculateAmount; every change recomputes AmountBase.
        /// </summary>
        decimal fAmount;
        /// <summary>
        /// Amount of job
        /// </summary>
        [ImmediatePostData]
        public decimal Amount
        {
            get { return fAmount; }
            set { SetPropertyValue("Amount", ref fAmount, value); }
        }

        decimal fAmountBase;
        /// <summary>
        /// Amount of job in customer currency.
        /// </summary>
        [ImmediatePostData, XafDisplayName("Amount (base cur)")]
        public decimal AmountBase
        {
            get { return fAmountBase; }
            set { SetPropertyValue("AmountBase", ref fAmountBase, value); }
        }

        /// <summary>
        /// Weighted volume from CalculateWeightQuantity; a change of value schedules a planner
        /// rebuild.
        /// </summary>
        decimal fWeightQuantity;
        /// <summary>
        /// Weight quantity of product
        /// </summary>
        [ImmediatePostData, XafDisplayName("Average volume"), ExportImportIgnore]
        public decimal WeightQuantity
        {
            get { return fWeightQuantity; }
            set { SetPropertyValue("WeightQuantity", ref fWeightQuantity, value); }
        }

        decimal fWeightRate;
        [XafDisplayName("Avg rate"), VisibleInDetailView(false), VisibleInListView(false)]
        public decimal WeightRate
        {
            get { return fWeightRate; }
            set { SetPropertyValue("WeightRate", ref fWeightRate, value); }
        }

        TranslationProject fTranslationProjectBig;
        /// <summary>
        /// If job is part of a big project, it is reference'd here.
        /// </summary>
        [XafDisplayName("Project"), Association, ImmediatePostData]
        public TranslationProject TranslationProjectBig
        {
            get { return fTranslationProjectBig; }
            set { SetPropertyValue("TranslationProjectBig", ref fTranslationProjectBig, value); }
        }

        /// <summary>
        /// Built by UpdateFolder from the user's template unless FolderFixed is set.
        /// </summary>
        string fFolder;
        /// <summary>
        /// A path to a folder location where files are stored.
        /// </summary>
        [Size(1000), XafDisplayName("Folder with job files"), VisibleInDashboards(false), EditorAlias("FolderFilesBrowseEditor"), ImmediatePostData]
        public string Folder
        {
            get { return fFolder; }
            set { SetPropertyValue("Folder", ref fFolder, value); }
        }

        bool fFolderFixed;
        /// <summary>
        /// Boolean if job folder is fixed and prevented from updating by a various handlers.
        /// </summary>
        [XafDisplayName("Fix folder name"), VisibleInListView(false), NonCloneable, VisibleInDashboards(false)]
        public bool FolderFixed
        {
            get { return fFolderFixed; }
            set { SetPropertyValue("FolderFixed", ref fFolderFixed, value); }
        }

        string fNotes;
        /// <summary>
        /// Internal job notes.
        /// </summary>
        [Size(4000), NonCloneable]
        public string Notes
        {
            get { return fNotes; }
            set { SetPropertyValue("Notes", ref fNotes, value); }
        }

        string fInstructions;
        /// <summary>
        /// Instructions, Remarks
        /// </summary>
        [Size(SizeAttribute.Unlimited), EditorAlias("RichTextPropertyEditor")]
        public string Instructions
        {
            get { return fInstructions; }
            set { SetPropertyValue("Instructions", ref fInstructions, value); }
        }

        /// <summary>
        /// Stored separately from PONumber; only PONumber feeds the folder template.
        /// </summary>
        string fClientRef;
        /// <summary>
        /// Return document number or PO number.
        /// </summary>
        [Size(50), ImmediatePostData, XafDisplayName("Client ref number")]
        public string ClientRef
        {
            get { return fClientRef; }
            set { SetPropertyValue("ClientRef", ref fClientRef, value); }
        }

        /// <summary>
        /// Derived by CalculateInvoicedVolumes; not meant for direct editing.
        /// </summary>
        string fInvoices;
        /// <summary>
        /// Invoices job is part of.
        /// </summary>
        [Size(4000), VisibleInDetailView(false), ExportImportIgnore]
        public string Invoices
        {
            get { return fInvoices; }
            set { SetPropertyValue("Invoices", ref fInvoices, value); }
        }

        decimal fInvoicedAmount;
        /// <summary>
        /// Amount that has been invoiced already.
        /// </summary>
        [VisibleInDetailView(false), XafDisplayName("Invoiced amount"), ExportImportIgnore]
        public decimal InvoicedAmount
        {
            get { return fInvoicedAmount; }
            set
            {
                // UninvoicedAmount depends on this value, so its change is announced as well.
                SetPropertyValue("InvoicedAmount", ref fInvoicedAmount, value);
                RaisePropertyChangedEvent("UninvoicedAmount");
            }
        }

        string fDeliveryMethod;
        /// <summary>
        /// Delivery method: "E-Mail", "Site Upload", "Server Upload", "FTP Upload", "CD-ROM", "Diskette", "Fax", "Hand Delivered", "Mail", "Super Mail", "Courier", "Other".
        /// Can record any value of delivery method. Default values with controls set for the most popular methods will appear.
        /// </summary>
        [Size(100), XafDisplayName("Delivery method"), EditorAlias("DeliveryMethodEditor"), ToolTip("If a method is missing, type it here, and next time it will appear in the selection list")]
        [VisibleInDashboards(false)]

        public string DeliveryMethod
        {
            get { return fDeliveryMethod; }
            set { SetPropertyValue("DeliveryMethod", ref fDeliveryMethod, value); }
        }

        string fNumber;
        /// <summary>
        /// String that is displaying job number.
        /// </summary>
        [Size(100), ImmediatePostData, NonCloneable, XafDisplayName("Number (f)"), ToolTip("Full job number, determined based on numeric number and numbering format settings")]
        public string Number
        {
            get { return fNumber; }
            set { SetPropertyValue("Number", ref fNumber, value); }
        }

        TimeSpan fEditTime;
        /// <summary>
        /// Time-to-time of how long it takes to translate a current job 
        /// </summary>
        [VisibleInListView(false), ToolTip("Days:Hours:Minutes:Seconds"), EditorAlias("TimeSpanEditor"), ImmediatePostData, NonCloneable, XafDisplayName("Work time")]
        public TimeSpan EditTime
        {
            get { return fEditTime; }
            set
            {
                // DateTime.MinValue.Ticks is zero, so any negative time span is stored as zero.
                if (value.Ticks < DateTime.MinValue.Ticks)
                    value = TimeSpan.Zero;
                SetPropertyValue("EditTime", ref fEditTime, value);
            }
        }

        /// <summary>
        /// Copied from EditTime's total minutes in DoTransactions, so it can be sorted and filtered
        /// as a plain number.
        /// </summary>
        [XafDisplayName("Work time (minutes)"), VisibleInDetailView(false), VisibleInListView(false)]
        public double EditTimeMinutes
        {
            get { return fEditTimeMinutes; }
            set { SetPropertyValue("EditTimeMinutes", ref fEditTimeMinutes, value); }
        }

        double fEditTimeMinutes;
        /// <summary>
        /// Prevents work time from automatic re-calculation.
        /// </summary>
        [XafDisplayName("Fix work time"), NonCloneable, VisibleInDashboards(false), VisibleInListView(false), ToolTip("Allows to fix time to prevent from automatic re-calculation")]
        public bool EditTimeFixed
        {
            get { return fEditTimeFixed; }
            set { SetPropertyValue("EditTimeFixed", ref fEditTimeFixed, value); }
        }

        /// <summary>
        /// Stored by DoTransactions; zero when no work time is recorded.
        /// </summary>
        bool fEditTimeFixed;
        /// <summary>
        /// Volume per hour productivity measurements.
        /// Value is determined based on WeightQuantity and EditTime.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false), ExportImportIgnore, XafDisplayName("Volume per hour")]
        public double WordsPerHour
        {
            get { return fAverageVolumePerHour; }
            set { SetPropertyValue("WordsPerHour", ref fAverageVolumePerHour, value); }
        }

        double fAverageVolumePerHour;
        /// <summary>
        /// Total job amount per hour productivity measurements.
        /// Value is determined based on WeightQuantity and EditTime.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false), ExportImportIgnore, XafDisplayName("Amount per hour")]
        public decimal AmountPerHour
        {
            get { return fAmountPerHour; }
            set { SetPropertyValue("AmountPerHour", ref fAmountPerHour, value); }
        }

        /// <summary>
        /// Only the Trados and GroupShare progress checks use the project id and file path below;
        /// MemoQId is not read here.
        /// </summary>
        decimal fAmountPerHour;

        /// <summary>
        /// memoQ project GUID
        /// </summary>
        [Size(100)]
        [Browsable(false)]
        public string MemoQId
        {
            get { return fMemoQId; }
            set { SetPropertyValue("MemoQId", ref fMemoQId, value); }
        }

        string fMemoQId;

        /// <summary>
        /// CAT tool that is linked to a job
        /// </summary>
        [Browsable(false), NonCloneable]
        public CATTool? LinkedCatTool
        {
            get { return fLinkedCatTool; }
            set
            {
                // The CAT image and link state depend on this value, so their changes are
                // announced too.
                SetPropertyValue("LinkedCatTool", ref fLinkedCatTool, value);
                RaisePropertyChangedEvent("LinkedWithCatProject");
                RaisePropertyChangedEvent("CATImage");
            }
        }

        CATTool? fLinkedCatTool;


        [Browsable(false), NonCloneable]
        public string LinkedCatToolProjectId
        {
            get { return fLinkedCatToolProjectId; }
            set { SetPropertyValue("LinkedCatToolProjectId", ref fLinkedCatToolProjectId, value); }
        }

        string fLinkedCatToolProjectId;

        /// <summary>
        /// SDL project file path for a linked project.
        /// </summary>
        [Size(1000), Browsable(false), NonCloneable]
        public string LinkedCatToolFilePath
        {
            get { return fLinkedCatToolFilePath; }
            set { SetPropertyValue("LinkedCatToolFilePath", ref fLinkedCatToolFilePath, value); }
        }
        string fLinkedCatToolFilePath;


        /// <summary>
        /// Names of contractors the job is assigned to.
        /// </summary>
        [Size(4000), NonCloneable, VisibleInDetailView(false), ExportImportIgnore]
        public string Contractors
        {
            get { return fContractors; }
            set { SetPropertyValue("Contractors", ref fContractors, value); }
        }

        /// <summary>
        /// Derived by CalculateAssignedVolumes.
        /// </summary>
        string fContractors;

        /// <summary>
        /// Total volume that has been assigned in assignments
        /// </summary>
        [VisibleInDetailView(false), XafDisplayName("Assigned volume"), ExportImportIgnore]
        public decimal AssignedQuantity
        {
            get { return fAssignedQuantity; }
            set { SetPropertyValue("AssignedQuantity", ref fAssignedQuantity, value); }
        }

        decimal fAssignedQuantity;

        /// <summary>
        /// Total amount that has been assigned in assignments
        /// </summary>
        [XafDisplayName("Assigned amount"), ExportImportIgnore]
        public decimal AssignedAmount
        {
            get { return fAssignedAmount; }
            set { SetPropertyValue("AssignedAmount", ref fAssignedAmount, value); }
        }

        decimal fAssignedAmount;

        /// <summary>
        /// Assignments margin
        /// </summary>
        [ExportImportIgnore]
        public decimal Margin
        {
            get { return fMargin; }
            set { SetPropertyValue("Margin", ref fMargin, value); }
        }
        decimal fMargin;
        /// <summary>
        /// Margin as a share of base amount to 2 decimals: 150 of 500 gives 30.00; zero when
        /// AmountBase is zero.
        /// </summary>
        [VisibleInListView(false), VisibleInDetailView(false), XafDisplayName("Margin %")]
        public decimal MarginPercentage
        {
            get
            {
                if (AmountBase != 0)
                    return Math.Round((Margin / AmountBase) * 100, 2, MidpointRounding.AwayFromZero);
                return 0;
            }
        }

        decimal fCurrencyRate;
        [ImmediatePostData, XafDisplayName("Currency rate"), EditorAlias("CurrencyRateEditor")]
        public decimal CurrencyRate
        {
            get { return fCurrencyRate; }
            set { SetPropertyValue("CurrencyRate", ref fCurrencyRate, value); }
        }

        bool fWIWOPosted;
        /// <summary>
        /// WIWO posted flag
        /// </summary>
        [XafDisplayName("WIWO"), VisibleInDashboards(false)]
        public bool WIWOPosted
        {
            get { return fWIWOPosted; }
            set { SetPropertyValue("WIWOPosted", ref fWIWOPosted, value); }
        }

        int fWIWOId;
        /// <summary>
        /// WIWO Document number
        /// </summary>
        [Browsable(false)]
        public int WIWOId
        {
            get { return fWIWOId; }
            set { SetPropertyValue("WIWOId", ref fWIWOId, value); }
        }

        Contractor fResponsiblePerson;
        /// <summary>
        /// Job's project manager. Do not mix with PO's Project manager, it has a different user interface and entities.
        /// </summary>
        [XafDisplayName("Responsible person"), VisibleInListView(false)]
        public Contractor ResponsiblePerson
        {
            get { return fResponsiblePerson; }
            set { SetPropertyValue("ResponsiblePerson", ref fResponsiblePerson, value); }
        }

        bool fScheduleManual;
        /// <summary>
        /// Allows to manually adjust working schedule inside of a job
        /// </summary>
        [XafDisplayName("Manual allocation"), VisibleInDashboards(false), VisibleInListView(false), VisibleInReports(false), VisibleInLookupListView(false)]
        public bool ScheduleManual
        {
            get { return fScheduleManual; }
            set { SetPropertyValue("ScheduleManual", ref fScheduleManual, value); }
        }

        private bool fScheduleWeekends;
        /// <summary>
        /// Allows to use weekends for scheduling
        /// </summary>
        [XafDisplayName("Allow weekends"), VisibleInDashboards(false), VisibleInListView(false), VisibleInReports(false), VisibleInLookupListView(false)]
        public bool ScheduleWeekends
        {
            get { return fScheduleWeekends; }
            set { SetPropertyValue("ScheduleWeekends", ref fScheduleWeekends, value); }
        }

        Quote fQuote;
        [Association, XafDisplayName("Base quote"), VisibleInListView(false), VisibleInDetailView(false), ToolTip("A quote served as a base for this job")]
        public Quote Quote
        {
            get { return fQuote; }
            set { SetPropertyValue("Quote", ref fQuote, value); }
        }

        private FuzzyTypeKit fFuzzyScheme;
        [Association, XafDisplayName("Fuzzy scheme"), ToolTip("Allows to override default fuzzy scheme")]
        public FuzzyTypeKit FuzzyScheme
        {
            get { return fFuzzyScheme; }
            set { SetPropertyValue("FuzzyScheme", ref fFuzzyScheme, value); }
        }

        AnalysisImportSettings fAnalysisImportSettings;

        [XafDisplayName("Analysis import settings"), ToolTip("Allows to override default analysis import settings set in global application settings or customer settings."), VisibleInListView(false), Association]
        public AnalysisImportSettings AnalysisImportSettings
        {
            get { return fAnalysisImportSettings; }
            set { SetPropertyValue("AnalysisImportSettings", ref fAnalysisImportSettings, value); }
        }

        [NonPersistent, XafDisplayName("Has instructions"), VisibleInDetailView(false), VisibleInDashboards(false)]
        public bool HasInstructions
        {
            get
            {
                if (!Helpers.Helpers.IsNullOrWhiteSpace(Instructions))
                    return true;
                return false;
            }
        }

        [NonPersistent, XafDisplayName("Uninvoiced amount"), VisibleInDetailView(false)]
        public virtual decimal UninvoicedAmount
        {
            // Computed on read, so it follows both Amount and InvoicedAmount.
            get { return Amount - InvoicedAmount; }
        }

        /// <summary>
        /// Derive paid date from invoices and exchange books if job is paid. Otherwise returns null
        /// </summary>
        [NonPersistent, XafDisplayName("Paid date"), VisibleInDashboards(false), VisibleInListView(false), VisibleInDetailView(false), VisibleInReports(false), VisibleInLookupListView(false)]
        public virtual DateTime? DatePaid
        {
            get
            {
                // Only a paid job with invoice lines can have a paid date.
                if (StatusPayment == JobStatusPayment.Paid && InvoiceDetailCollection.Any())
                {
                    DateTime? maxDate = DateTime.MinValue;
                    foreach (InvoiceDetail invoice in InvoiceDetailCollection)
                    {
                        if (invoice.Invoice != null && invoice.Invoice.PaymentDetailCollection.Any())
                        {
                            // Takes the latest payment date across each invoice's payments, so a
                            // job paid over several payments reports the last one.
                            DateTime maxPaymentDate = invoice.Invoice.PaymentDetailCollection.Select(x => x.Payment).Distinct().Max(x => x.Date);
                            if (maxPaymentDate > maxDate)
                                maxDate = maxPaymentDate;
                        }
                    }
                    // Null if none of the invoices has a recorded payment.
                    if (maxDate > DateTime.MinValue)
                        return maxDate;
                }
                return null;
            }
        }

        [NonPersistent, VisibleInDetailView(false), VisibleInListView(false), XafDisplayName("In-work assignments")]
        public int UndeliveredAssignments
        {
            // Counts assignments that are new or sent, that is, not yet delivered.
            get { return TranslationAssignmentCollection.Count(x => x.Status == ProjectAssignmentStatus.None || x.Status == ProjectAssignmentStatus.Sent); }
        }

        /// <summary>
        /// Cached Memsource progress; -1 means not fetched yet.
        /// </summary>
        int fProgress = -1;
        [NonPersistent, XafDisplayName("Progress"), VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false), VisibleInReports(false), EditorAlias("ProgressViewer")]
        public int Progress
        {
            get
            {
                // Jobs that are not processing always show 100.
                if (Status != ProjectStatus.Processing)
                    return 100;

                // trados

                if (LinkedCatTool == CATTool.Trados && File.Exists(LinkedCatToolFilePath) && !SessionParameters.Web)
                {
                    // Trados progress is read from the local project file, only outside the web
                    // client; any read or parse error shows 0.
                    try
                    {
                        return DetectTradosProgress();
                    }
                    catch
                    {
                        return 0;
                    }
                }

                // GroupShare progress comes from the server by project id; errors show 0.
                if (LinkedCatTool == CATTool.GroupShare && !Helpers.Helpers.IsNullOrWhiteSpace(LinkedCatToolProjectId))
                {
                    try
                    {
                        return DetectGroupShareProgress();
                    }
                    catch
                    {
                        return 0;
                    }
                }

                // Memsource progress is fetched once and cached; fProgressCalled stops a second
                // request when the first returned nothing.
                if (LinkedCatTool == CATTool.Memsource && TranslationProjectBig != null)
                {
                    if (fProgress > -1)
                    {
                        return fProgress;
                    }
                    if (fProgressCalled)
                    {
                        return 0;
                    }
                    fProgressCalled = true;
                    // The request runs on a pool thread while this getter blocks until it ends.
                    Task.Run(() =>
                    {
                        JToken progress = HelpersMemsource.GetJobProgress(Session, LinkedCatToolProjectId);
                        if (progress != null)
                        {
                            try
                            {
                                int wordCount = (int)progress["counts"]["wordsCount"];
                                int translated = (int)progress["counts"]["completedWordsCount"];
    
                                // Rounded share of completed words: 750 of 1000 gives 75; any
                                // missing or invalid counts give 0.
                                fProgress = (int)Math.Round(((double)translated / (double)wordCount) * 100, 0 ,MidpointRounding.AwayFromZero);
                            }
                            catch
                            {
                                fProgress = 0;
                            }
                        }
                    }).Wait();
                    // When no progress came back, evaluation continues with the schedule and
                    // deadline checks below.
                    if (fProgress > -1)
                    {
                        return fProgress;
                    }
                }
                
                // scheduler entries
                if (TranslationJobScheduleCollection != null && TranslationJobScheduleCollection.Any() && WeightQuantity > 0)
                {
                    DateTime now = DateTime.Now;
                    DateTime todayStart = new DateTime(now.Year, now.Month, now.Day, 0, 0, 0);
                    DateTime todayEnd = todayStart.AddDays(1).AddSeconds(-1);

                    decimal totalWorked = 0;
                    // Volume planned before today is counted as done; today's volume is counted as
                    // far as the workday has gone.
                    decimal todayVolume = TranslationJobScheduleCollection.Where(x => x.Date < todayStart).Sum(x => x.Volume);
                    decimal todayTotalVolume = TranslationJobScheduleCollection.Where(x => x.Date >= todayStart && x.Date <= todayEnd).Sum(x => x.Volume);

                    totalWorked += todayVolume;
                    if (todayTotalVolume > 0)
                    {
                        DateTime start = SessionParametersUser.ProductivityDayStart;
                        DateTime end = SessionParametersUser.ProductivityDayEnd;

                        DateTime startDateTime = new DateTime(now.Year, now.Month, now.Day, start.Hour, start.Minute, 0);
                        // Length of the productivity day, for example 09:00 to 17:00 gives 480
                        // minutes.
                        decimal dayMinutes = (decimal)(new DateTime(now.Year, now.Month, now.Day, end.Hour, end.Minute, 0) - startDateTime).TotalMinutes;
                        decimal currentMinutes = (decimal)(now - startDateTime).TotalMinutes;
                        if (currentMinutes < 0)
                            currentMinutes = 0;

                        // workday taken into account, but weekends will mark 100% progress longer...

                        if (dayMinutes > 0)
                        {
                            // With 240 of 480 minutes gone and 1000 units planned today, 500 are
                            // counted as done.
                            decimal isTaken = (currentMinutes / (dayMinutes)) * todayTotalVolume;
                            totalWorked += isTaken;
                        }
                        else
                        {
                            // A workday of zero or negative length counts all of today's volume as
                            // done.
                            totalWorked += todayTotalVolume;
                        }
                    }
                    // Example: 1000 earlier plus 500 today over a 3000 volume gives 50; the
                    // percent is truncated, not rounded.
                    return (int)((totalWorked / WeightQuantity) * 100);
                }

                // term
                if (Term.HasValue)
                {
                    // Elapsed share of the time from job date to deadline: from 09:00 to 19:00, at
                    // 14:00 it gives 50.
                    double total = (Term.Value - Date).TotalMinutes;
                    double worked = (DateTime.Now - Date).TotalMinutes;
                    if (total > 0)
                        return (int)Math.Round((worked / total) * 100, MidpointRounding.AwayFromZero);
                }

                // No linked tool, schedule or usable deadline yields 0.
                return 0;
            }
        }

        [NonPersistent, XafDisplayName("CAT"), VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false), VisibleInReports(false)]
        [ImageEditor(ListViewImageEditorMode = ImageEditorMode.DropDownPictureEdit, ListViewImageEditorCustomHeight = 16, DetailViewImageEditorFixedWidth = 16, DetailViewImageEditorFixedHeight = 16, DetailViewImageEditorMode = ImageEditorMode.DropDownPictureEdit, ImageSizeMode = ImageSizeMode.Normal)]
        public CATTool_Short CATImage
        {
            get
            {
                // Maps the linked tool to its short image value; no tool or another tool shows
                // none.
                if (LinkedCatTool.HasValue && LinkedCatTool.Value == CATTool.Trados)
                    return CATTool_Short.Trados;
                if (LinkedCatTool.HasValue && LinkedCatTool.Value == CATTool.Memsource)
                    return CATTool_Short.Memsource;
                if (LinkedCatTool.HasValue && LinkedCatTool.Value == CATTool.GroupShare)
                    return CATTool_Short.GroupShare;
                return CATTool_Short.Empty;
            }
        }

        [NonPersistent, XafDisplayName("Assigned PO numbers"), VisibleInReports(false), VisibleInDashboards(false), VisibleInDetailView(false), VisibleInListView(false)]
        public string ContractorsPONumbers
        {
            get
            {
                if (!TranslationAssignmentCollection.Any())
                    return string.Empty;
                // Shows at most two distinct non-blank assignment PO numbers, one per line, with
                // "..." added when there are more.
                IEnumerable<string> poNumbers = TranslationAssignmentCollection.Where(x => !Helpers.Helpers.IsNullOrWhiteSpace(x.PONumber)).Select(x => x.PONumber).Distinct();
                string r = string.Join(Environment.NewLine, poNumbers.Take(2));
                if (poNumbers.Count() > 2)
                    r += "...";
                return r;
            }
        }

        [NonPersistent, XafDisplayName("List of services"), VisibleInReports(true), VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        public string ServicesStr
        {
            get
            {
                // Distinct work type names of the task lines, comma-separated, for printed
                // documents.
                return string.Join(", ", TranslationJobDetailCollection.Where(x => x.WorkingType != null).Select(x => x.WorkingType.Name).Distinct().ToList());
            }
        }

        /// <summary>
        /// Reads the Trados project XML and returns translated words as a rounded percentage of all
        /// counted words over all target language files.
        /// </summary>
        public int DetectTradosProgress()
        {
            int total = 0;
            int progress = 0;

            // A file without a Project root or with no project files counts as 100.
            XElement xdoc = XDocument.Load(LinkedCatToolFilePath).Element("Project");
            if (xdoc == null)
                return 100;
            XElement projectFiles = xdoc.Element("ProjectFiles");
            if (projectFiles == null || !projectFiles.HasElements)
                return 100;

            foreach (XElement projectFile in projectFiles.Elements("ProjectFile"))
            {
                foreach (XElement languageFile in projectFile.Elements("LanguageFiles").Nodes())
                {
                    // Only LanguageFile elements with a LanguageCode are counted.
                    if (languageFile.Name != "LanguageFile" || languageFile.Attribute("LanguageCode") == null)
                        continue;
                    // counter
                    foreach (XElement counter in languageFile.Elements("ConfirmationStatistics").Nodes())
                    {
                        string counterName = counter.Name.ToString();
                        try
                        {
                            // Every counter adds to the total; one with a missing or non-numeric
                            // Words attribute is skipped entirely.
                            total += Int32.Parse(counter.Attribute("Words").Value);
                        }
                        catch
                        {
                            continue;
                        }

                        // Counters whose names start with "Translated" also count as progress.
                        if (counterName.StartsWith("Translated"))
                        {
                            try
                            {
                                progress += Int32.Parse(counter.Attribute("Words").Value);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }

            // With no words counted the result is 0 rather than a division by zero.
            if (total == 0)
                return 0;

            // For example 640 translated of 800 words gives 80.
            return (int)Math.Round((progress / (decimal)total) * 100, 0, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Returns translated words as a truncated percentage of total words over the project's
        /// translatable files on GroupShare.
        /// </summary>
        public int DetectGroupShareProgress()
        {
            int total = 0;
            int progress = 0;

            // An unavailable client, shown by a false Key, gives 0.
            var result = HelpersGroupShare.GetGroupShareClient();
            if (!result.Key)
                return 0;

            Sdl.Community.GroupShareKit.GroupShareClient client = (Sdl.Community.GroupShareKit.GroupShareClient)result.Value;
            IReadOnlyList<Sdl.Community.GroupShareKit.Models.Response.File> files = null;
            TaskFactory factory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);
            try
            {
                // The asynchronous call is started on the default scheduler and waited on
                // synchronously; any failure gives 0.
                files = factory.StartNew(() => client.Project.GetAllFilesForProject(LinkedCatToolProjectId)).Unwrap().GetAwaiter().GetResult();
            }
            catch
            {
                return 0;
            }

            if (files != null)
            {
                if (LanguageCombination != null && LanguageCombination.LanguageTarget != null)
                {
                    // The target language code is normalised to lower case with hyphens, so
                    // "DE_de" becomes "de-de", to match GroupShare file language codes.
                    string lang = LanguageCombination.LanguageTarget.Iso2.Replace('_', '-').ToLower();

                    total = files.Where(x => x.LanguageCode.ToLower() == lang && x.FileRole == "Translatable" && x.Statistics != null).Sum(x => x.Statistics.TotalWords);
                    progress = files.Where(x => x.LanguageCode.ToLower() == lang && x.FileRole == "Translatable" && x.Statistics != null).Sum(x => x.Statistics.TranslatedWords);

                    // main 
                    if (total > 0)
                    {
                        return (int)(((decimal)progress / (decimal)total) * 100);
                    }
                }
                else
                {
                    // Without a target language all translatable files count, whatever their
                    // language.
                    total = files.Where(x=> x.FileRole == "Translatable" && x.Statistics != null).Sum(x => x.Statistics.TotalWords);
                    progress = files.Where(x => x.FileRole == "Translatable" && x.Statistics != null).Sum(x => x.Statistics.TranslatedWords);

                    // main 
                    if (total > 0)
                    {
                        return (int)(((decimal)progress / (decimal)total) * 100);
                    }
                }
            }

            return 0;
        }

        User fUser;
        [NonPersistent, VisibleInListView(false), VisibleInReports(true), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public User User
        {
            get
            {
                // Caches the first User record for the lifetime of this object.
                if (fUser == null)
                    fUser = new XPQuery<User>(Session).FirstOrDefault();
                return fUser;
            }
        }

        [Association, XafDisplayName("Job tasks"), DevExpress.Xpo.Aggregated, VisibleInDashboards(false)]
        public XPCollection<TranslationJobDetail> TranslationJobDetailCollection
        {
            get { return GetCollection<TranslationJobDetail>("TranslationJobDetailCollection"); }
        }

        [Association, XafDisplayName("Receivables"), DevExpress.Xpo.Aggregated, VisibleInDashboards(false)]
        public XPCollection<TranslationJobReceivable> TranslationJobReceivableCollection
        {
            get { return GetCollection<TranslationJobReceivable>("TranslationJobReceivableCollection"); }
        }

        [Association("Attachments-Jobs"), XafDisplayName("File attachments"), DevExpress.Xpo.Aggregated, VisibleInDashboards(false)]
        public XPCollection<InternalFileAttachment> InternalFileAttachmentCollection
        {
            get { return GetCollection<InternalFileAttachment>("InternalFileAttachmentCollection"); }
        }

        /// <summary>
        /// Issue tracking list
        /// </summary>
        [Association, XafDisplayName("Checklist"), DevExpress.Xpo.Aggregated, VisibleInDashboards(false), NonCloneable]
        public XPCollection<DocumentChecklistItem> ChecklistItemCollection
        {
            get { return GetCollection<DocumentChecklistItem>("ChecklistItemCollection"); }
        }

        [Association, XafDisplayName("Workload planner"), VisibleInDashboards(false), DevExpress.Xpo.Aggregated, NonCloneable]
        public XPCollection<TranslationJobSchedule> TranslationJobScheduleCollection
        {
            get { return GetCollection<TranslationJobSchedule>("TranslationJobScheduleCollection"); }
        }

        [Association, XafDisplayName("Assignments"), VisibleInDashboards(false), NonCloneable]
        public XPCollection<TranslationAssignment> TranslationAssignmentCollection
        {
            get { return GetCollection<TranslationAssignment>("TranslationAssignmentCollection"); }
        }

        /// <summary>
        /// Issue tracking list
        /// </summary>
        [Association, XafDisplayName("Messages"), DevExpress.Xpo.Aggregated, VisibleInDashboards(false), NonCloneable]
        public XPCollection<DocumentMessage> DocumentMessageCollection
        {
            get { return GetCollection<DocumentMessage>("DocumentMessageCollection"); }
        }

        [Association, XafDisplayName("Linked expenses"), VisibleInDashboards(false), NonCloneable]
        public XPCollection<Expense> ExpenseCollection
        {
            get { return GetCollection<Expense>("ExpenseCollection"); }
        }

        [Association, XafDisplayName("Book (earnings)"), VisibleInDetailView(false), VisibleInDashboards(false), DevExpress.Xpo.Aggregated, NonCloneable]
        public XPCollection<RegEarning> RegEarningCollection
        {
            get { return GetCollection<RegEarning>("RegEarningCollection"); }
        }

        [Association, XafDisplayName("Book (mutual exchanges)"), VisibleInDetailView(false), VisibleInDashboards(false), DevExpress.Xpo.Aggregated, NonCloneable]
        public XPCollection<RegMutualExchange> RegMutualExchangeCollection
        {
            get { return GetCollection<RegMutualExchange>("RegMutualExchangeCollection"); }
        }

        [Association, VisibleInDashboards(false), Browsable(false), NonCloneable]
        public XPCollection<InvoiceDetail> InvoiceDetailCollection
        {
            get { return GetCollection<InvoiceDetail>("InvoiceDetailCollection"); }
        }

        [NonPersistent, XafDisplayName("Invoices"), VisibleInDashboards(false)]
        public BindingList<Invoice> InvoiceCollection
        {
            get
            {
                // Wraps the invoices of the lines in a new list on every read; an invoice appears
                // once per line it has on this job.
                if (InvoiceDetailCollection == null)
                    return null;
                return new BindingList<Invoice>(InvoiceDetailCollection.Where(x => x.Invoice != null).Select(x => x.Invoice).ToList());
            }
        }

        // emails
        [Association, VisibleInDashboards(false), Browsable(false), NonCloneable]
        public XPCollection<MailSenderMessage> MailSenderMessageCollection
        {
            get { return GetCollection<MailSenderMessage>("MailSenderMessageCollection"); }
        }

        [Association, VisibleInDashboards(false), Browsable(false), NonCloneable]
        public XPCollection<JobTemplate> JobTemplateCollection
        {
            get { return GetCollection<JobTemplate>("JobTemplateCollection"); }
        }

        [NonPersistent, XafDisplayName("To-do"), VisibleInDetailView(false), VisibleInDashboards(false), VisibleInListView(false), VisibleInLookupListView(false), ToolTip("Checklist items not marked as completed")]
        public int UncompletedTodo
        {
            // Counts unfinished checklist items that have a priority; items with no priority are
            // ignored.
            get { return ChecklistItemCollection.Count(x => !x.Completed && x.Priority != ChecklistPriority.Optional); }
        }

        [NonPersistent, XafDisplayName("Rows to print"), VisibleInDetailView(false), VisibleInDashboards(false), VisibleInListView(false), VisibleInReports(true)]
        public List<NPJobPrintRow> RowsToPrint
        {
            get
            {
                List<NPJobPrintRow> rows = new List<NPJobPrintRow>();
                int i = 1;
                // Receivable lines are printed when any exist; otherwise task lines, both sorted
                // by Sort.
                if (TranslationJobReceivableCollection.Any())
                {
                    foreach (TranslationJobReceivable det in TranslationJobReceivableCollection.OrderBy(x => x.Sort).ToList())
                    {
                        // Zero-amount lines are left out, and ID and Sort are numbered 1, 2, 3
                        // over the printed rows only.
                        if (det.Amount == 0)
                            continue;
                        rows.Add(new NPJobPrintRow() { Amount = det.Amount, Notes = det.Notes, Rate = det.Rate, Quantity = det.Quantity, Unit = det.Unit, ID = i, WorkType = det.WorkType, Sort = i, AmountTax = det.Tax, AmountTax2 = det.Tax2, Tax1Name = det.Tax1Name, Tax2Name = det.Tax2Name, AmountWithTax = det.AmountWithTax, DiscountMarkup = det.DiscountMarkup, RateWithDiscountMarkup = det.RateWithDiscountMarkup});
                        i++;
                    }
                }
                else if (TranslationJobDetailCollection.Any())
                {
                    foreach (TranslationJobDetail det in TranslationJobDetailCollection.OrderBy(x => x.Sort).ToList())
                    {
                        if (det.Amount == 0)
                            continue;
                        rows.Add(new NPJobPrintRow() { Amount = det.Amount, Notes = det.Notes, Rate = det.Rate, Quantity = det.Quantity, Unit = det.Unit, ID = i, WorkType = det.WorkingType, Sort = i, FuzzyType = det.FuzzyType, AmountTax = det.Tax, AmountTax2 = det.Tax2, Tax1Name = det.Tax1Name, Tax2Name = det.Tax2Name, DiscountMarkup = det.DiscountMarkup, RateWithDiscountMarkup = det.RateWithDiscountMarkup, AmountWithTax = det.AmountWithTax });
                        i++;
                    }
                }
                return rows;
            }
        }

        /// <summary>
        /// Set once a Memsource progress request has been made for this object.
        /// </summary>
        private bool fProgressCalled;

        public TranslationJob(Session session) : base(session) {
            // Handlers are wired in the constructor, so loaded jobs react to collection changes
            // just as new ones do.
            TranslationAssignmentCollection.CollectionChanged += TranslationAssignmentCollection_CollectionChanged;
            InvoiceDetailCollection.CollectionChanged += InvoiceDetailCollection_CollectionChanged;
            TranslationJobDetailCollection.CollectionChanged += TranslationJobDetailCollection_CollectionChanged;
            TranslationJobReceivableCollection.CollectionChanged += TranslationJobReceivableCollection_CollectionChanged;
            Changed += TranslationJob_Changed;
        }

        /// <summary>
        /// Reacts to each property change by recalculating dependent values or raising update flags
        /// for the next DoTransactions.
        /// </summary>
        private void TranslationJob_Changed(object sender, ObjectChangeEventArgs e)
        {
            // Nothing happens while editing is restricted, for a change without a property name,
            // or for a deleted job.
            if (isRestrictedForEditing || Helpers.Helpers.IsNullOrWhiteSpace(e.PropertyName))
                return;
            if (IsDeleted)
                return;

            if (e.PropertyName == "WeightQuantity")
            {
                decimal oldValue = (decimal)e.OldValue;
                decimal newValue = (decimal)e.NewValue;

                // Only a real change of volume triggers a planner rebuild.
                if (oldValue != newValue)
                    flagUpdatePlanner = true;
            }
            else if (e.PropertyName == "DocNum")
            {
                // Rebuilding Number also updates the folder through the Number branch below.
                UpdateNumber();
            }
            else if (e.PropertyName == "Term")
            {
                flagUpdateScheduler = true;
                flagUpdatePlanner = true;
                flagUpdateTransactions = true;
            }
            else if (e.PropertyName == "Status")
            {
                flagUpdateTransactions = true;

                // Delivery before the deadline, or with no deadline, records now; a late delivery
                // records the deadline itself.
                if (Status == ProjectStatus.Sent && (DateTime.Now < Term))
                    DeliveryDate = DateTime.Now;
                else if (Status == ProjectStatus.Sent && (Term == null))
                    DeliveryDate = DateTime.Now;
                else if (Status == ProjectStatus.Sent)
                    DeliveryDate = Term;
                
                // Marks that a status change took place for code that reads statusChanged.
                if (e.NewValue != e.OldValue)
                    statusChanged = true;
            }
            else if (e.PropertyName == "Customer")
            {
                if (e.NewValue != null)
                {
                    // A new customer clears the contact, then prefers the customer's last used
                    // contact and falls back to its first employee.
                    CustomerContact = null;
                    if (Customer.LastPM != Guid.Empty)
                    {
                        try
                        {
                            // A stored contact id that cannot be loaded is ignored.
                            Employee employee = Session.GetObjectByKey<Employee>(Customer.LastPM);
                            if (employee != null)
                                CustomerContact = employee;
                        }
                        catch
                        {
                            // not found, move on                           
                        }
                    }

                    if (CustomerContact == null && Customer.EmployeeCollection != null)
                        CustomerContact = Customer.EmployeeCollection.FirstOrDefault();

                    // Customer defaults override the current currency and fuzzy scheme only when
                    // the customer has them.
                    if (Customer.DefaultCurrency != null)
                        Currency = Customer.DefaultCurrency;

                    if (Customer.DefaultFuzzyTypeSet != null)
                        FuzzyScheme = Customer.DefaultFuzzyTypeSet;

                    // Per-client numbering gives the job the next number in the new customer's
                    // sequence.
                    if (SessionParametersUser.NumberingSystem == NumberingSystem.PerClientCode)
                        DocNum = GetNewNumber(Session, Customer, Id);

                    // The number is rebuilt only when its format shows the customer through {2}.
                    if (!Helpers.Helpers.IsNullOrWhiteSpace(SessionParametersUser.JobNumberFormat) && SessionParametersUser.JobNumberFormat.Contains("{2}"))
                        UpdateNumber();

                    flagUpdateScheduler = true;
                    flagUpdateTransactions = true;
                    UpdateFolder();
                }
            }
            else if (e.PropertyName == "CustomerContact")
            {
                if (e.NewValue != null && Customer != null)
                {
                    // Remembers this contact on the customer for its next job.
                    Customer.LastPM = CustomerContact.Id;
                }
            }
            else if (e.PropertyName == "PONumber")
            {
                UpdateFolder();
                // The PO date is set to today only when the PO number was blank before, so later
                // edits keep the date.
                if (e.OldValue == null || Helpers.Helpers.IsNullOrWhiteSpace(e.OldValue.ToString()))
                    PODate = DateTime.Today;
            }
            else if (e.PropertyName == "ProjectName" || e.PropertyName == "Field")
            {
                // Job name and field appear in the event subject and the folder name.
                flagUpdateScheduler = true;
                UpdateFolder();
            }
            else if (e.PropertyName == "Currency")
            {
                // A new currency fetches the rate for the job date; the number is rebuilt only
                // when its format contains {3}.
                DetectCurrencyRate();

                if (!Helpers.Helpers.IsNullOrWhiteSpace(SessionParametersUser.JobNumberFormat) && SessionParametersUser.JobNumberFormat.Contains("{3}"))
                    UpdateNumber();
                flagUpdateTransactions = true;
            }
            else if (e.PropertyName == "Amount")
            {
                // AmountBase follows every change of Amount.
                flagUpdateTransactions = true;
                CalculateAmountBase();
            }
            else if (e.PropertyName == "AmountBase")
            {
                flagUpdateTransactions = true;

                // The parent project totals follow the job's base amount.
                if (TranslationProjectBig != null)
                    TranslationProjectBig.CalculateAmounts();
            }
            else if (e.PropertyName == "TranslationProjectBig")
            {
                if (e.NewValue != null)
                {
                    // Joining a project fills blank customer, PO number and job name from it and
                    // takes its deadline, fuzzy scheme, responsible person and field; each
                    // assignment can trigger its own handler branch here.
                    UpdateFolder();
                    if (TranslationProjectBig.Customer != null && Customer == null)
                        Customer = TranslationProjectBig.Customer;
                    if (Helpers.Helpers.IsNullOrWhiteSpace(PONumber))
                        PONumber = TranslationProjectBig.PONumber;
                    if (TranslationProjectBig.Term != null)
                        Term = TranslationProjectBig.Term;
                    if (Helpers.Helpers.IsNullOrWhiteSpace(ProjectName))
                        ProjectName = TranslationProjectBig.ProjectName;
                    if (TranslationProjectBig.FuzzyScheme != null)
                        FuzzyScheme = TranslationProjectBig.FuzzyScheme;
                    if (TranslationProjectBig.ResponsiblePerson != null)
                        ResponsiblePerson = TranslationProjectBig.ResponsiblePerson;
                    if (TranslationProjectBig.Field != null)
                        Field = TranslationProjectBig.Field;
                }
            }
            else if (e.PropertyName == "Number")
            {
                UpdateFolder();
            }
            else if (e.PropertyName == "EditTime")
            {
                // Announces a change of the hourly figure, which DoTransactions recomputes.
                RaisePropertyChangedEvent("WordsPerHour");
            }
            else if (e.PropertyName == "AssignedAmount")
            {
                // The parent project totals follow changes in assigned cost.
                if (TranslationProjectBig != null)
                    TranslationProjectBig.CalculateAmounts();
            }
            else if (e.PropertyName == "CurrencyRate")
            {
                // A new rate recomputes AmountBase and marks the books for reposting.
                flagUpdateTransactions = true;
                CalculateAmountBase();
            }
            else if (e.PropertyName == "Date")
            {
                // PODate follows the date while it was empty or equal to the old date: both 5
                // March, the date moved to 7 March, gives a PODate of 7 March.
                if (e.OldValue is DateTime && (PODate == null || PODate == (DateTime)e.OldValue))
                    PODate = Date;

                // The date feeds the number, the folder and the currency rate, and moves the
                // calendar, the planner and the books.
                UpdateNumber();
                UpdateFolder();
                DetectCurrencyRate();

                flagUpdateScheduler = true;
                flagUpdatePlanner = true;
                flagUpdateTransactions = true;
            }
        }
    }
}
