/*
 * Keeps one outsourced translation assignment as a persistent XPO document and keeps its derived
 * values in step as it is edited. The constructor registers one Changed handler and handlers on
 * the task, invoice-line and candidate collections. When Status, Date, Contractor, Amount,
 * CurrencyRate, Currency, TranslationJob or DocNum is edited, the Changed handler recomputes the
 * formatted number, PO number, currency rate and base amount, and raises flagUpdateTransactions.
 * DoTransactions later refreshes volume, invoice text and payment status, and rebuilds the ledger
 * and contractor settlement entries while that flag is set. Numbering formats, the earning method
 * and planner use come from SessionParametersUser, and defaults come from the first User record in
 * the session.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Interfaces;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Reg;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.BusinessObjects.Doc
{
    /// <summary>
    /// Assignment document with header fields, computed values for lists and reports, owned
    /// collections and the calculations that fill Amount, AmountBase, WeightQuantity,
    /// InvoiceNumber, PaymentTerm and StatusPayment.
    /// </summary>
    [DefaultClassOptions]
    [DefaultProperty("Str")]
    [ImageName("doc.assignment")]
    [NavigationItem("Workspace")]
    [XafDisplayName("Translation assignment")]
    public class TranslationAssignment : EntityBaseDoc, ISupportDownloadRates, ISupportFileAttchments
    {
        private int fDocNum;
        private ProjectAssignmentStatus fStatus;
        private ProjectAssignmentStatusPayment fStatusPayment;
        private TranslationJob fTranslationJob;
        private DateTime? fTerm;
        private DateTime? fDeliveryDate;
        private Contractor fContractor;
        private string fPONumber;
        private DateTime? fPODate;
        private string fJobName;
        private decimal fAmount;
        private decimal fCurrencyRate;
        private decimal fAmountBase;
        /// <summary>
        /// Set only by the Changed handler, to the value before the first WeightQuantity change
        /// since the last processing.
        /// DoTransactions runs the job planner only when this differs from fWeightQuantity.
        /// </summary>
        private decimal fWeightQuantityInitial;
        private decimal fWeightQuantity;
        private string fNotes;
        private string fInstructions;
        private int fRating;
        private string fInvoiceNumber;
        private DateTime? fPaymentTerm;
        private string fNumber;
        private Currency fCurrency;
        private FuzzyTypeKit fFuzzyScheme;
        private string fNoteFromVendor;
        private AutomationRule fAutomationRule;
        private string fTradosFileIds;

        #region PERSISTENT

        /// <summary>
        /// Fills a localized caption template with Number as argument 0 and Date in short date
        /// format as argument 1. The PersistentAlias makes criteria on Str use the stored Number.
        /// </summary>
        [PersistentAlias("Number")]
        [XafDisplayName(@"Full number")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInReports(false)]
        [VisibleInDashboards(false)]
        public string Str => string.Format(CaptionHelper.GetLocalizedText("Captions\\doc", "AssignmentStr"), Number, Date.ToString("d"));         

        /// <summary>
        /// Sequential number from GetNewNumber. A change reaches UpdateNumber through the Changed
        /// handler, which rewrites Number and then PONumber.
        /// </summary>
        [NonCloneable]
        [ToolTip("Numeric internal number")]
        [ImmediatePostData]
        [XafDisplayName("Number")]
        public int DocNum
        {
            get => fDocNum;
            set => SetPropertyValue(nameof(DocNum), ref fDocNum, value);
        }

        /// <summary>
        /// The Changed handler watches two transitions. Entering or leaving Rejected raises
        /// flagUpdateTransactions. Going from Sent to Delivered raises flagAutomation and has the
        /// job correct its work status.
        /// </summary>
        [ToolTip("Displays current state of work")]
        [XafDisplayName("Status of work")]
        [EditorAlias("AssignmentStatusEditor")]
        public ProjectAssignmentStatus Status
        {
            get => fStatus;
            set => SetPropertyValue(nameof(Status), ref fStatus, value);
        }

        [XafDisplayName("Status of payment")]
        [ToolTip("Displays current state of payment")]
        public ProjectAssignmentStatusPayment StatusPayment
        {
            get => fStatusPayment;
            set => SetPropertyValue(nameof(StatusPayment), ref fStatusPayment, value);
        }

        /// <summary>
        /// Required on save. Picking a job reformats PONumber through DetectPONumber. Tasks are
        /// copied from the job only when LoadJobData is called.
        /// </summary>
        [Association]
        [RuleRequiredField(DefaultContexts.Save)]
        [XafDisplayName("Job")]
        [ImmediatePostData]
        public TranslationJob TranslationJob
        {
            get => fTranslationJob;
            set => SetPropertyValue(nameof(TranslationJob), ref fTranslationJob, value);
        }

        /// <summary>
        /// Deadline as entered, which TermLocal treats as the user's time zone. The setter also
        /// raises a change notice for TermLocal, so views showing the converted deadline refresh.
        /// </summary>
        [NonCloneable]
        [XafDisplayName("Deadline")]        
        [EditorAlias("DeadlineEditor")]
        public DateTime? Term
        {
            get => fTerm;
            set
            {
                SetPropertyValue(nameof(Term), ref fTerm, value);
                RaisePropertyChangedEvent(nameof(TermLocal));
            }
        }

        /// <summary>
        /// Converts Term from the time zone of the User record to the contractor's time zone. Term
        /// is returned unchanged when it is empty, when there is no user or contractor, or when
        /// either side has a blank time zone id. Example: a Term of 10:00 with the user at UTC+2
        /// and the contractor at UTC-5, no daylight saving in effect, gives 03:00.
        /// </summary>
        [NonPersistent]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [XafDisplayName("Deadline (vendor's timezone)")]
        public DateTime? TermLocal
        {
            get
            {
                if (!Term.HasValue || this.User == null || Helpers.Helpers.IsNullOrWhiteSpace(this.User.TimeZoneId) || Contractor == null || Helpers.Helpers.IsNullOrWhiteSpace(Contractor.TimeZoneId))
                {
                    return Term;
                }
                // Both ids must name time zones known to the operating system.
                TimeZoneInfo userTimeZone = TimeZoneInfo.FindSystemTimeZoneById(this.User.TimeZoneId);
                TimeZoneInfo contractorTimeZone = TimeZoneInfo.FindSystemTimeZoneById(this.Contractor.TimeZoneId);
                if (userTimeZone != null && contractorTimeZone != null)
                {
                    // This overload needs Term's DateTime Kind to be Unspecified or to match the
                    // source zone.
                    return TimeZoneInfo.ConvertTime(DateTime.SpecifyKind(Term.Value, DateTimeKind.Unspecified), userTimeZone, contractorTimeZone);
                }
                else
                {
                    return this.Term;
                }                
            }            
        }

        [XafDisplayName("Date of delivery")]
        public DateTime? DeliveryDate
        {
            get => fDeliveryDate;
            set => SetPropertyValue(nameof(DeliveryDate), ref fDeliveryDate, value);
        }

        /// <summary>
        /// Choices are limited to PossibleContractors. The setter raises a change notice for
        /// TermLocal because the target zone depends on the contractor. The Changed handler then
        /// copies the contractor's default currency and fuzzy scheme.
        /// </summary>
        [Association]
        [ImmediatePostData]
        [DataSourceProperty("PossibleContractors")]
        public Contractor Contractor
        {
            get => fContractor;
            set
            {
                SetPropertyValue(nameof(Contractor), ref fContractor, value);
                RaisePropertyChangedEvent(nameof(TermLocal));
            }
        }

        /// <summary>
        /// Lookup source for Contractor. If the job has no language combination with both a source
        /// and a target language, every non-archived contractor is offered. Otherwise the list
        /// holds the distinct non-archived contractors that have a ContractorLanguage whose
        /// Language id equals the combination's id. It falls back to all non-archived contractors
        /// when none match. QueryInTransaction also sees objects created or changed in this session
        /// but not yet committed.
        /// </summary>
        [Browsable(false)]
        public List<Contractor> PossibleContractors
        {
            get
            {
                if (this.TranslationJob == null || this.TranslationJob.LanguageCombination == null || this.TranslationJob.LanguageCombination.LanguageSource == null || this.TranslationJob.LanguageCombination.LanguageTarget == null)
                {
                    return Session.QueryInTransaction<Contractor>().Where(x => x.Archived == false).ToList();
                }
                                   
                var filteredList = Session.QueryInTransaction<ContractorLanguage>().Where(x => x.Language != null && x.Language.Id == this.TranslationJob.LanguageCombination.Id && x.Contractor != null && x.Contractor.Archived == false).Select(x => x.Contractor).Distinct().ToList();
                
                if (filteredList.Any())
                {                    
                    return filteredList;
                }
                else
                {                    
                    return Session.QueryInTransaction<Contractor>().Where(x => x.Archived == false).ToList();
                }
            }

            
        }

        /// <summary>
        /// Overwritten by DetectPONumber whenever a PO number format is configured. LoadJobData
        /// copies the job's PO number only while this is blank.
        /// </summary>
        [Size(1000)]
        [XafDisplayName("PO number")]
        public string PONumber
        {
            get => fPONumber;
            set => SetPropertyValue(nameof(PONumber), ref fPONumber, value);
        }

        [XafDisplayName("PO date")]
        public DateTime? PODate
        {
            get => fPODate;
            set => SetPropertyValue(nameof(PODate), ref fPODate, value);
        }

        [Size(1000)]
        [XafDisplayName("Job name")]
        public string JobName
        {
            get => fJobName;
            set => SetPropertyValue(nameof(JobName), ref fJobName, value);
        }

        /// <summary>
        /// Total cost in the assignment currency, filled by CalculateAmount. Each change
        /// recalculates AmountBase and raises flagUpdateTransactions.
        /// </summary>
        public decimal Amount
        {
            get => fAmount;
            set => SetPropertyValue(nameof(Amount), ref fAmount, value);
        }

        /// <summary>
        /// Multiplier from the assignment currency to the base currency, normally filled by
        /// DetectCurrencyRate. Editing it recalculates AmountBase. Ledger entries are flagged for
        /// rebuild only when AmountBase actually changes as a result.
        /// </summary>
        [ImmediatePostData]
        [XafDisplayName("Currency rate")]
        [VisibleInListView(false)]
        [EditorAlias("CurrencyRateEditor")]
        public decimal CurrencyRate
        {
            get => fCurrencyRate;
            set => SetPropertyValue(nameof(CurrencyRate), ref fCurrencyRate, value);
        }

        /// <summary>
        /// Amount times CurrencyRate, rounded by CalculateAmountBase. A change raises
        /// flagUpdateTransactions.
        /// </summary>
        [XafDisplayName("Amount (base cur)")]
        public decimal AmountBase
        {
            get => fAmountBase;
            set => SetPropertyValue(nameof(AmountBase), ref fAmountBase, value);
        }

        /// <summary>
        /// Weighted volume from CalculateWeightQuantity, rounded to two decimals.
        /// </summary>
        [XafDisplayName("Average volume")]
        public decimal WeightQuantity
        {
            get => fWeightQuantity;
            set => SetPropertyValue(nameof(WeightQuantity), ref fWeightQuantity, value);
        }

        [Size(4000)]
        public string Notes
        {
            get => fNotes;
            set => SetPropertyValue(nameof(Notes), ref fNotes, value);
        }

        [Size(SizeAttribute.Unlimited)]
        [EditorAlias("RichTextPropertyEditor")]
        public string Instructions
        {
            get => fInstructions;
            set => SetPropertyValue(nameof(Instructions), ref fInstructions, value);
        }

        [EditorAlias("RatingEditor")]
        public int Rating
        {
            get => fRating;
            set => SetPropertyValue(nameof(Rating), ref fRating, value);
        }

        /// <summary>
        /// Semicolon-joined numbers of the linked incoming invoices, cut to 100 characters by
        /// CalculateAmountPaid. NonCloneable, so a copy starts without it.
        /// </summary>
        [NonCloneable]
        [XafDisplayName("Invoices")]
        public string InvoiceNumber
        {
            get => fInvoiceNumber;
            set => SetPropertyValue(nameof(InvoiceNumber), ref fInvoiceNumber, value);
        }

        /// <summary>
        /// Latest Term among the linked invoices, set by CalculateAmountPaid. It keeps its previous
        /// value when no linked invoice has a term.
        /// </summary>
        [NonCloneable]
        [XafDisplayName("Payment term")]
        public DateTime? PaymentTerm
        {
            get => fPaymentTerm;
            set => SetPropertyValue(nameof(PaymentTerm), ref fPaymentTerm, value);
        }
        /// <summary>
        /// Built by UpdateNumber from the configured format, DocNum, Date, the customer code and
        /// the currency name.
        /// </summary>
        [NonCloneable]
        [Size(100)]
        [XafDisplayName("Number (formatted)")]
        [ToolTip("Full invoice number, determined based on numeric number and numbering format settings")]
        public string Number
        {
            get => fNumber;
            set => SetPropertyValue(nameof(Number), ref fNumber, value);
        }

        [Association]
        public Currency Currency
        {
            get => fCurrency;
            set => SetPropertyValue(nameof(Currency), ref fCurrency, value);
        }

        [Association]
        [XafDisplayName("Fuzzy scheme")]
        public FuzzyTypeKit FuzzyScheme
        {
            get => fFuzzyScheme;
            set => SetPropertyValue(nameof(FuzzyScheme), ref fFuzzyScheme, value);
        }

        [Size(4000)]
        [XafDisplayName("Notes from vendor")]
        public string NoteFromVendor
        {
            get => fNoteFromVendor;
            set => SetPropertyValue(nameof(NoteFromVendor), ref fNoteFromVendor, value);
        }

        [Association]
        [XafDisplayName("Automation rule")]
        [VisibleInReports(false)]
        [VisibleInDashboards(false)]
        [VisibleInListView(false)]
        public AutomationRule AutomationRule
        {
            get => fAutomationRule;
            set => SetPropertyValue(nameof(AutomationRule), ref fAutomationRule, value);
        }

        [Browsable(false)]
        [Size(2000)]
        public string TradosFileIds
        {
            get => fTradosFileIds;
            set => SetPropertyValue(nameof(TradosFileIds), ref fTradosFileIds, value);
        }

        #endregion

        #region TRANSIENT


        /// <summary>
        /// Cache for User. It is filled on first read and kept while the object lives in memory.
        /// </summary>
        private User fUser;
        
        /// <summary>
        /// First User record the session query returns, loaded lazily. TermLocal takes the source
        /// time zone from it. It is read-only and shown only in reports.
        /// </summary>
        [NonPersistent]
        [VisibleInListView(false)]
        [VisibleInReports(true)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public User User
        {
            get
            {
                if (fUser == null)
                {
                    fUser = Session.Query<User>().FirstOrDefault();
                }
                return fUser;
            }
        }
        
        /// <summary>
        /// True when any attachment has the file type whose id is PredefinedData.IdFileTypePO.
        /// Attachments without a file type never count.
        /// </summary>
        [NonPersistent]
        [VisibleInDetailView(false)]
        [VisibleInDashboards(false)]
        [VisibleInReports(false)]
        [VisibleInListView(false)]
        [XafDisplayName("PO")]
        [ToolTip("Shows if PO file has been generated and attached to this assignment")]
        public bool HasPO
        {
            get
            {
                if (InternalFileAttachmentCollection != null)
                {
                    if (InternalFileAttachmentCollection.Any(x => (x.FileType != null) && x.FileType.Id == PredefinedData.IdFileTypePO))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>
        /// Builds report rows from the payables when any exist, otherwise from the assignment
        /// tasks, never from both. Lines are taken in Sort order, and lines whose amount and
        /// quantity are both zero are dropped. ID and Sort are renumbered from 1 without gaps.
        /// Example: three payables sorted 0, 1, 2 where the middle one has zero amount and quantity
        /// give two rows numbered 1 and 2.
        /// </summary>
        [NonPersistent]
        [VisibleInDetailView(false)]
        [VisibleInDashboards(true)]
        [VisibleInListView(false)]
        [VisibleInReports(true)]
        [XafDisplayName("Rows to print")]
        public List<NPAssignmentPrintRow> RowsToPrint
        {
            get
            {
                List<NPAssignmentPrintRow> result = new List<NPAssignmentPrintRow>();
                int id = 1;
                if (this.TranslationAssignmentPayableCollection.Any())
                {
                    var all = TranslationAssignmentPayableCollection.OrderBy(x => x.Sort).ToList();
                    foreach (TranslationAssignmentPayable det in all)
                    {
                        if (det.Amount == decimal.Zero && det.Quantity == decimal.Zero)
                        {
                            continue;
                        }
                        NPAssignmentPrintRow row = new NPAssignmentPrintRow
                        {
                            Amount = det.Amount,
                            Notes = det.Notes,
                            Rate = det.Rate,
                            Quantity = det.Quantity,
                            Unit = det.Unit,
                            ID = id,
                            WorkType = det.WorkType,
                            Sort = id
                        };
                        result.Add(row);
                        id++;
                    }
                }
                else if (this.TranslationAssignmentDetailCollection.Any())
                {
                    var all = TranslationAssignmentDetailCollection.OrderBy(x => x.Sort).ToList();
                    foreach (TranslationAssignmentDetail det in all)
                    {
                        if (det.Amount == decimal.Zero && det.Quantity == decimal.Zero)
                        {
                            continue;
                        }
                        // Task rows take unit, work type and fuzzy type from the linked job line,
                        // so a task without one prints those as null.
                        NPAssignmentPrintRow row = new NPAssignmentPrintRow
                        {
                            Amount = det.Amount,
                            Rate = det.Rate,
                            Quantity = det.Quantity,
                            Unit = det.TranslationJobDetail?.Unit,
                            ID = id,
                            WorkType = det.TranslationJobDetail?.WorkingType,
                            Sort = id,
                            FuzzyType = det.TranslationJobDetail?.FuzzyType,
                            Notes = det.Notes
                        };
                        result.Add(row);
                        id++;
                    }
                }
                return result;
            }
        }

        
        [VisibleInLookupListView(false)]
        [VisibleInDashboards(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [XafDisplayName("Candidates")]
        public int NumberOfCandidates
        {
            // Counts every candidate in the pickup collection, which loads that collection.
            get
            {
                return this.TranslationAssignmentPickCollection.Count;
            }
        }

        /// <summary>
        /// Distinct work type names of the tasks, joined with commas in order of first appearance.
        /// Tasks without a work type are skipped, and an empty string comes back when none has one.
        /// </summary>
        [NonPersistent]
        [VisibleInReports(true)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [XafDisplayName("Services")]
        public string ServicesStr
        {
            get
            {
                List<string> services = this.TranslationAssignmentDetailCollection.
                    Where(x => x.WorkingType != null).Select(x => x.WorkingType.Name).Distinct().ToList();
                return String.Join(", ", services);
            }
        }

        
        /// <summary>
        /// Counts checklist items not marked completed whose Priority casts to a nonzero int. Items
        /// at the enum's zero value are never counted.
        /// </summary>
        [VisibleInDashboards(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [XafDisplayName("To-do")]
        [ToolTip("Checklist items not marked as completed")]
        public int UncompletedTodo
        {
            get
            {
                return this.ChecklistItemCollection.Count(x => x.Completed == false && x.Priority != ChecklistPriority.Optional);
            }
        }

        /// <summary>
        /// Outgoing payment lines that point at this assignment. OnDeleting deletes the payments
        /// these lines belong to.
        /// </summary>
        [Association]
        [Browsable(false)]
        public XPCollection<PaymentOutDetail> PaymentOutDetailCollection
        {
            get { return GetCollection<PaymentOutDetail>("PaymentOutDetailCollection"); }
        }

        /// <summary>
        /// Incoming invoice lines for this assignment. Each add or remove reruns
        /// CalculateAmountPaid through the handler attached in the constructor.
        /// </summary>
        [Association]
        [Browsable(false)]
        public XPCollection<InvoiceInDetail> InvoiceInDetailCollection
        {
            get { return GetCollection<InvoiceInDetail>("InvoiceInDetailCollection"); ; }
        }

        [Association]
        [XafDisplayName("Mail messages")]
        public XPCollection<MailSenderMessage> MailMessageCollection
        {
            get { return GetCollection<MailSenderMessage>("MailMessageCollection"); }
        }

        /// <summary>
        /// Both this and AssignmentsDependentCollection are ends of one many-to-many self
        /// association. Adding assignment A to B's masters makes B appear among A's dependents.
        /// </summary>
        [Association("AssignmentsMasterDependent")]
        [XafDisplayName("Master assignments")]
        [ToolTip("Assignments needed to be delivered for starting this assignment")]
        [VisibleInReports(false)]
        [VisibleInDashboards(false)]
        public XPCollection<TranslationAssignment> AssignmentsMasterCollection
        {
            get { return GetCollection<TranslationAssignment>("AssignmentsMasterCollection"); }
        }

        [Association("AssignmentsMasterDependent")]
        [Browsable(false)]
        public XPCollection<TranslationAssignment> AssignmentsDependentCollection
        {
            get { return GetCollection<TranslationAssignment>("AssignmentsDependentCollection"); }
        }

        /// <summary>
        /// Aggregated, so the attachments are owned by the assignment and go with it. HasPO scans
        /// this collection.
        /// </summary>
        [Association("Attachments-Assignments")]
        [Aggregated]
        [XafDisplayName("File attachments")]
        [VisibleInDashboards(false)]
        public XPCollection<InternalFileAttachment> InternalFileAttachmentCollection
        {
            get { return GetCollection<InternalFileAttachment>("InternalFileAttachmentCollection"); }
        }

        /// <summary>
        /// Contractor settlement entries. DoTransactions deletes and recreates them while
        /// flagUpdateTransactions is set.
        /// </summary>
        [Association]
        [Aggregated]
        [XafDisplayName("Book (mutual exchanges)")]
        [VisibleInDashboards(false)]
        public XPCollection<RegMutualExchange> RegMutualExchangesCollection
        {
            get { return GetCollection<RegMutualExchange>("RegMutualExchangesCollection"); }
        }

        /// <summary>
        /// Expense ledger entries. They are rebuilt by DoTransactions together with the settlement
        /// entries.
        /// </summary>
        [Association]
        [Aggregated]
        [XafDisplayName("Book (ledger)")]
        [VisibleInDashboards(false)]
        public XPCollection<RegEarning> RegEarningCollection
        {
            get { return GetCollection<RegEarning>("RegEarningCollection"); }
        }

        /// <summary>
        /// Removing a task recalculates WeightQuantity and Amount through the collection handler.
        /// Additions trigger nothing here, so LoadJobData recalculates on its own.
        /// </summary>
        [Association]
        [Aggregated]
        [XafDisplayName("Assignment tasks")]
        [VisibleInDashboards(false)]
        public XPCollection<TranslationAssignmentDetail> TranslationAssignmentDetailCollection
        {
            get { return GetCollection<TranslationAssignmentDetail>("TranslationAssignmentDetailCollection"); }
        }

        /// <summary>
        /// When it holds any line, it replaces the tasks as the source of Amount and of the printed
        /// rows.
        /// </summary>
        [Association]
        [Aggregated]
        [XafDisplayName("Payables")]
        [VisibleInDashboards(false)]
        public XPCollection<TranslationAssignmentPayable> TranslationAssignmentPayableCollection
        {
            get { return GetCollection<TranslationAssignmentPayable>("TranslationAssignmentPayableCollection"); }
        }

        /// <summary>
        /// Seeded in AfterConstruction from the user's default checklist. NonCloneable, so a copy
        /// gets no checklist items.
        /// </summary>
        [Association]
        [Aggregated]
        [XafDisplayName("Checklist")]
        [NonCloneable]
        [VisibleInDashboards(false)]
        public XPCollection<DocumentChecklistItem> ChecklistItemCollection
        {
            get { return GetCollection<DocumentChecklistItem>("ChecklistItemCollection"); }
        }

        /// <summary>
        /// Each candidate added here computes its estimated amount right away.
        /// </summary>
        [Association]
        [Aggregated]
        [XafDisplayName("Contractor pickup")]
        [VisibleInDashboards(false)]
        public XPCollection<TranslationAssignmentPick> TranslationAssignmentPickCollection
        {
            get { return GetCollection<TranslationAssignmentPick>("TranslationAssignmentPickCollection"); }
        }

        /// <summary>
        /// Distinct invoices reached through the invoice lines. Lines without an invoice are
        /// skipped.
        /// </summary>
        [NonPersistent]
        [XafDisplayName("Linked invoices")]
        [VisibleInDashboards(false)]
        public List<InvoiceIn> LinkedInvoices
        {
            get
            {                
                return InvoiceInDetailCollection.Where(x => x.Invoice != null).Select(x => x.Invoice).Distinct().ToList();
            }
        }

        /// <summary>
        /// Walks the payment lines of every linked invoice. Each payment is returned once even when
        /// it settles several invoices: one payment covering two invoices of this assignment
        /// appears once.
        /// </summary>
        [NonPersistent]
        [XafDisplayName("Linked payments")]
        [VisibleInDashboards(false)]
        public List<PaymentOut> LinkedPayments
        {
            get
            {
                var invoices = InvoiceInDetailCollection.Where(x => x.Invoice != null).Select(x => x.Invoice).Distinct().ToList();
                List<PaymentOut> payments = new List<PaymentOut>();
                foreach (InvoiceIn inv in invoices)
                {
                    var pm = inv.PaymentOutDetailCollection.Where(x => x.PaymentOut != null).Select(x => x.PaymentOut).Distinct();
                    payments.AddRange(pm);
                }
                return payments.Distinct().ToList();
            }
        }

        #endregion

        #region NONPERSISTENT

        /// <summary>
        /// Raised by the Changed handler when Status moves from Sent to Delivered. NonPersistent,
        /// so the value exists only in memory.
        /// </summary>
        [NonPersistent]
        [Browsable(false)]
        public bool flagAutomation = false;

        [NonPersistent]
        [Browsable(false)]
        public bool flagUpdateJobPlanner = false;

        /// <summary>
        /// Raised by the Changed handler when a change affects amounts, dates, currency, contractor
        /// or rejection. DoTransactions rebuilds the ledger and settlement entries only while it is
        /// true.
        /// </summary>
        [NonPersistent]
        [Browsable(false)]
        public bool flagUpdateTransactions = false;
        #endregion

        #region COLLECTION CHANGED

        /// <summary>
        /// Runs after every property change. It returns at once while isRestrictedForEditing is
        /// set, for notices without a property name, and once the object is deleted or marked for
        /// deletion. Bulk filling and deletion therefore never trigger renumbering, rate lookups or
        /// flag changes.
        /// </summary>
        private void TranslationAssignment_Changed(object sender, ObjectChangeEventArgs e)
        {
            if (isRestrictedForEditing)
            {
                return;
            }
            if (Helpers.Helpers.IsNullOrWhiteSpace(e.PropertyName))            
            {
                return;
            }           

            if(base.IsDeleted || base.Session.IsObjectMarkedDeleted(this))
            {
                return;
            }
            // Entering or leaving Rejected matters because DoTransactions writes the settlement
            // entry only for assignments that are not rejected.
            if (e.PropertyName == "Status")
            {
                ProjectAssignmentStatus? oldVar = (ProjectAssignmentStatus?)e.OldValue;


                ProjectAssignmentStatus? newVar = (ProjectAssignmentStatus?)e.NewValue;

                // Casting to nullable lets a missing old or new value end status handling quietly
                // instead of throwing.
                if (oldVar == null || newVar == null)
                {
                    return;
                }

                if (newVar == ProjectAssignmentStatus.Rejected || oldVar == ProjectAssignmentStatus.Rejected)
                {
                    flagUpdateTransactions = true;
                }

                // Only the direct Sent to Delivered step counts. Other paths to Delivered leave
                // flagAutomation and the job's work status alone.
                if (oldVar == ProjectAssignmentStatus.Sent && newVar == ProjectAssignmentStatus.Delivered)
                {
                    this.flagAutomation = true;
                    if (this.TranslationJob != null)
                    {
                        this.TranslationJob.AutoCorrectWorkStatus();
                    }
                }
            }
            else if (e.PropertyName == "Date")
            {
                // Date feeds argument 1 of the number format, the rate lookup date and the ledger
                // entry dates, so all three are refreshed.
                UpdateNumber();
                DetectCurrencyRate();
                flagUpdateTransactions = true;
            }
            else if (e.PropertyName == "Contractor")
            {
                Contractor oldContractor = (Contractor)e.OldValue;
                Contractor newContractor = (Contractor)e.NewValue;

                // Clearing the contractor changes nothing here. A new contractor is reloaded from
                // the store before its default currency and fuzzy scheme are copied. Blank
                // defaults leave the current values in place.
                if (newContractor != null)
                {
                    newContractor.Reload();
                    if (newContractor.DefaultCurrency != null)
                    {
                        this.Currency = newContractor.DefaultCurrency;
                    }
                    if (newContractor.DefaultFuzzyTypeSet != null)
                    {
                        this.FuzzyScheme = newContractor.DefaultFuzzyTypeSet;
                    }

                    // Tasks are repriced only when a contractor is set for the first time.
                    // Switching from one contractor to another keeps the existing task prices.
                    if (oldContractor == null)
                    {
                        foreach (TranslationAssignmentDetail det in this.TranslationAssignmentDetailCollection)
                        {
                            det.GetPrice();
                        }
                    }
                    flagUpdateTransactions = true;
                }
            }
            else if (e.PropertyName == "Amount")
            {
                // Recomputing AmountBase fires its own change notice, which raises
                // flagUpdateTransactions as well.
                CalculateAmountBase();
                flagUpdateTransactions = true;
            }
            else if (e.PropertyName == "CurrencyRate")
            {
                // The flag is not raised here directly. It rises only if the new rate actually
                // changes AmountBase.
                CalculateAmountBase();
            }
            else if (e.PropertyName == "AmountBase")
            {
                flagUpdateTransactions = true;
            }
            else if (e.PropertyName == "WeightQuantity")
            {
                // Keeps the value that DoTransactions compares against fWeightQuantity before
                // running the planner.
                if (!flagUpdateJobPlanner)
                {
                    this.fWeightQuantityInitial = (decimal)e.OldValue;
                    flagUpdateJobPlanner = true;
                }
            }
            else if (e.PropertyName == "Currency")
            {
                // The currency name is argument 3 of the number format, so the number is rebuilt
                // only when the format uses {3}. The rate is always looked up again.
                if (!Helpers.Helpers.IsNullOrWhiteSpace(SessionParametersUser.AssignmentNumberFormat) && SessionParametersUser.AssignmentNumberFormat.Contains("{3}"))
                {
                    this.UpdateNumber();
                }
                DetectCurrencyRate();
                flagUpdateTransactions = true;
            }
            else if (e.PropertyName == "TranslationJob")
            {
                // PO number formats can use the job's number, date, project and customer, so a new
                // job reformats it.
                this.DetectPONumber();
            }
            else if (e.PropertyName == "DocNum")
            {
                UpdateNumber();
            }
        }

        /// <summary>
        /// Any change refreshes the invoice text, payment term and payment status. After a removal
        /// that leaves no invoice number, Invoiced or InvoicedPartially falls back to NotInvoiced.
        /// This also covers an Amount of zero or less, where AdjustStatus returns without changes.
        /// </summary>
        private void InvoiceInDetailCollection_CollectionChanged(object sender, XPCollectionChangedEventArgs e)
        {
            CalculateAmountPaid();

            if (e.CollectionChangedType == XPCollectionChangedType.AfterRemove)
            {
                if (Helpers.Helpers.IsNullOrWhiteSpace(this.InvoiceNumber))
                {
                    if (this.StatusPayment == ProjectAssignmentStatusPayment.Invoiced || this.StatusPayment == ProjectAssignmentStatusPayment.InvoicedPartially)
                    {
                        this.StatusPayment = ProjectAssignmentStatusPayment.NotInvoiced;
                    }
                }
            }
        }

        /// <summary>
        /// Only additions are handled. Each new candidate computes its estimated amount, and a null
        /// changed object is ignored.
        /// </summary>
        private void TranslationAssignmentPickCollection_CollectionChanged(object sender, XPCollectionChangedEventArgs e)
        {
            if (e.CollectionChangedType == XPCollectionChangedType.AfterAdd)
            {
                TranslationAssignmentPick pick = ((TranslationAssignmentPick)e.ChangedObject);
                if (pick != null)
                {
                    pick.CalculateEstimatedAmount();
                }
            }
        }


        /// <summary>
        /// Removing a task changes both weighted volume and total, so both are recalculated. Weight
        /// is computed first, though the two do not depend on each other.
        /// </summary>
        private void TranslationAssignmentDetailCollection_CollectionChanged(object sender, XPCollectionChangedEventArgs e)
        {
            if (e.CollectionChangedType == XPCollectionChangedType.AfterRemove)
            {
                CalculateWeightQuantity();
                CalculateAmount();
            }
        }
        #endregion

        #region CONSTRUCTOR

        /// <summary>
        /// XPO runs this constructor both for new objects and for objects loaded from the store, so
        /// the handlers are active in both cases.
        /// </summary>
        public TranslationAssignment(Session session) : base(session)
        {
            this.TranslationAssignmentDetailCollection.CollectionChanged += TranslationAssignmentDetailCollection_CollectionChanged;
            this.InvoiceInDetailCollection.CollectionChanged += InvoiceInDetailCollection_CollectionChanged;
            this.TranslationAssignmentPickCollection.CollectionChanged += TranslationAssignmentPickCollection_CollectionChanged;
            this.Changed += TranslationAssignment_Changed;

        }

        /// <summary>
        /// Runs only for newly created objects. DocNum and Date are set first so UpdateNumber can
        /// format them, and Currency is set before DetectCurrencyRate reads it. Defaults come from
        /// the first User record. Each item of the user's default checklist is copied, contents and
        /// priority only, into a new item owned by this assignment.
        /// </summary>
        public override void AfterConstruction()
        {
            this.DocNum = GetNewNumber(this.Session);            
            Date = DateTime.Now;            
            this.PODate = Date;
            this.Term = DateTime.Now;            
            this.UpdateNumber();
            // A new assignment starts from no volume, so its first weighted volume counts as a
            // change for the job planner even when it is filled while editing is restricted.
            flagUpdateJobPlanner = true;
            User user = this.Session.Query<User>().FirstOrDefault();
            if (user != null)
            {
                var curr = user.Currency;
                if (curr != null)
                {
                    this.Currency = curr;
                    this.DetectCurrencyRate();
                }
                this.FuzzyScheme = user.DefaultFuzzyTypeSet;
                if (user.DefaultChecklistAssignments != null)
                {
                    foreach (ChecklistItem item in user.DefaultChecklistAssignments.ChecklistItemCollection)
                    {
                        DocumentChecklistItem newItem = new DocumentChecklistItem(this.Session);
                        newItem.Contents = item.Contents;
                        newItem.Priority = item.Priority;
                        this.ChecklistItemCollection.Add(newItem);
                    }
                }
            }
        }

        /// <summary>
        /// A copy gets a fresh number and starts at Prepare and NotInvoiced, whatever the statuses
        /// of its source.
        /// </summary>
        public override void AfterClone()
        {
            this.DocNum = GetNewNumber(this.Session);
            this.UpdateNumber();
            this.Status = ProjectAssignmentStatus.Prepare;
            this.StatusPayment = ProjectAssignmentStatusPayment.NotInvoiced;
        }

        /// <summary>
        /// Returns one more than the highest DocNum. Only assignments dated in the current year
        /// count when AssignmentNumberResetEachYear is set, and currentId is excluded so an object
        /// being renumbered does not count itself. It returns 1 when no assignment exists at all.
        /// Example: with yearly reset and this year's numbers 1 to 41, the result is 42.
        /// </summary>
        public static int GetNewNumber(Session session, Guid? currentId = null)
        {
            // QueryInTransaction includes assignments created in this session but not yet
            // committed, so several new assignments in one session get increasing numbers.
            var all = session.QueryInTransaction<TranslationAssignment>();
            IQueryable<TranslationAssignment> lastYear;
            if (SessionParametersUser.AssignmentNumberResetEachYear)
            {
                lastYear = all.Where(x => x.Date.Year == DateTime.Now.Year);
            }
            else
            {
                lastYear = all.AsQueryable();
            }
            int newNum = 1;
            if (lastYear.Any())
            {
                if (currentId != null)
                {
                    newNum = (lastYear.Where(x => x.Id != currentId.Value).Max(x => (int?)x.DocNum) ?? 0) + 1;
                }
                else
                {
                    newNum = lastYear.Max(x => x.DocNum) + 1;
                }
            }
            return newNum;
        }

        #endregion

        #region PROCESS

        /// <summary>
        /// Fills the configured format with DocNum as {0}, Date as {1}, a partner code as {2} and a
        /// currency name as {3}. The partner code is the job customer's Code, else its NameShort,
        /// else empty. The currency name is this assignment's, else the job's. If formatting
        /// throws, as with a null or malformed format, Number becomes DocNum padded to four digits,
        /// so 7 gives 0007. It ends by reformatting the PO number.
        /// </summary>
        public void UpdateNumber()
        {
            string format = SessionParametersUser.AssignmentNumberFormat;
            string partnerCode = string.Empty;
            string currCode = string.Empty;
            if (this.TranslationJob != null && this.TranslationJob.Customer != null)
            {
                if (!Helpers.Helpers.IsNullOrWhiteSpace(this.TranslationJob.Customer.Code))
                {
                    partnerCode = this.TranslationJob.Customer.Code;
                }
                else if (!Helpers.Helpers.IsNullOrWhiteSpace(this.TranslationJob.Customer.NameShort))
                {
                    partnerCode = this.TranslationJob.Customer.NameShort;
                }
            }
            if (Currency != null)
            {
                currCode = Currency.Name;
            }
            if (Helpers.Helpers.IsNullOrWhiteSpace(currCode) && this.TranslationJob != null && this.TranslationJob.Currency != null)
            {
                currCode = this.TranslationJob.Currency.Name;
            }
            try
            {
                Number = string.Format(format, DocNum, Date, partnerCode, currCode);
            }
            catch (Exception)
            {
                Number = string.Format("{0:d4}", DocNum);
            }
            this.DetectPONumber();
        }

        /// <summary>
        /// Processing step inherited from the base document, skipped for invalidated objects. It
        /// refreshes weighted volume and invoice status, lets the contractor and the job update
        /// their own totals, and runs the job planner when the weighted volume moved and the
        /// planner is enabled. Last, when flagUpdateTransactions is set, it recreates the ledger
        /// and settlement entries.
        /// </summary>
        public override void DoTransactions()
        {
            if (IsInvalidated)
            {
                return;
            }
            CalculateWeightQuantity();
            CalculateAmountPaid();
            if (Contractor != null)
            {
                Contractor.DoTransactions();
            }
            
            // Any exception from the job's volume recalculation is swallowed, so the planner and
            // entry steps below still run.
            try
            {
                this.TranslationJob?.CalculateAssignedVolumes();
            }
            catch
            {

            }

            if (this.TranslationJob != null && flagUpdateJobPlanner && this.fWeightQuantity != this.fWeightQuantityInitial && SessionParametersUser.UseWorkLoadPlanner)
            {
                this.TranslationJob.ProcessPlanner();
            }
            flagUpdateJobPlanner = false;
            if (flagUpdateTransactions)
            {
                // Existing entries are deleted before new ones are written, so running this again
                // replaces rather than duplicates them.
                if (RegEarningCollection.Any())
                {
                    Session.Delete(RegEarningCollection);
                }
                if (RegMutualExchangesCollection.Any())
                {
                    Session.Delete(RegMutualExchangesCollection);
                }
                // Only under the BeforeSending earning method does a positive Amount produce one
                // ledger entry, with Amount and AmountBase negated. It is typed as the predefined
                // translation expense when that expense type exists. Example: Amount 120 and
                // AmountBase 130 give an entry of -120 and -130.
                if (SessionParametersUser.EarningAccountingMethod == PredefinedData.RegEarningAccountingMethod.BeforeSending)
                {
                    if (Amount > 0)
                    {
                        RegEarning earning = new RegEarning(Session)
                        {
                            Id = Guid.NewGuid(),
                            Date = Date,
                            TranslationAssignment = this,
                            Amount = -Amount,
                            Currency = this.Currency,
                            AmountBase = -AmountBase
                        };
                        var expenseType = Session.QueryInTransaction<ExpenseType>().FirstOrDefault(x => x.Id == PredefinedData.IdExpenseIncomeTranslationExpense);
                        if (expenseType != null)
                        {
                            earning.ExpenseIncomeType = expenseType;
                        }
                        RegEarningCollection.Add(earning);
                    }
                }
                // The settlement entry carries positive amounts and the contractor, and is skipped
                // for rejected assignments. The expense entry above is written even for rejected
                // ones.
                if (SessionParametersUser.EarningAccountingMethod == PredefinedData.RegEarningAccountingMethod.BeforeSending &&
                    Status != ProjectAssignmentStatus.Rejected)
                {
                    if (Amount > 0)
                    {
                        RegMutualExchange exch = new RegMutualExchange(Session)
                        {
                            Id = Guid.NewGuid(),
                            Date = Date,
                            TranslationAssignment = this,
                            Contractor = this.Contractor,
                            Amount = Amount,
                            Currency = Currency,
                            AmountBase = AmountBase,
                            PartyType = PartyType.Contractor
                        };
                        RegMutualExchangesCollection.Add(exch);
                    }
                }
            }
        }

        /// <summary>
        /// Sums each task's quantity, converted by a unit factor and scaled by a fuzzy percentage.
        /// The fuzzy grid is the job customer's default set, else the first user's default set,
        /// else empty, meaning no scaling. The unit factor is the unit's AdjustmentFactor times its
        /// base unit's factor. A UnitWeight for the task's work type replaces that product
        /// outright. Tasks without a unit add 0. Example: 1,000 at factor 1 with a fuzzy factor of
        /// 30 gives 300.
        /// </summary>
        public void CalculateWeightQuantity()
        {
            List<FuzzyTypeKitDetail> gridTypes = null;
            if (this.TranslationJob?.Customer?.DefaultFuzzyTypeSet != null)
            {
                gridTypes = this.TranslationJob.Customer.DefaultFuzzyTypeSet.FuzzyTypeKitDetailCollection.ToList();
            }
            var user = this.Session.Query<User>().FirstOrDefault();
            if (gridTypes == null && user != null)
            {
                gridTypes = user.DefaultFuzzyTypeSet?.FuzzyTypeKitDetailCollection.ToList();
            }
            if (gridTypes == null)
            {
                gridTypes = new List<FuzzyTypeKitDetail>();
            }
            decimal total = 0;           
            // Iterates a copied array of the tasks rather than the live collection.
            foreach (TranslationAssignmentDetail det in this.TranslationAssignmentDetailCollection.ToArray())
            {
                decimal detQuantity = 0;
                if (det.Unit != null)
                {
                    decimal factor = det.Unit.AdjustmentFactor;
                    if (det.Unit.BaseUnit != null)
                    {
                        factor = factor * det.Unit.BaseUnit.AdjustmentFactor;
                    }
                    if (det.WorkingType != null)
                    {
                        UnitWeight wt = det.Unit.UnitWeightCollection.FirstOrDefault(x => x.WorkType.Id == det.WorkingType.Id);
                        if (wt != null)
                        {
                            factor = wt.AdjustmentFactor;
                        }
                    }
                    detQuantity = det.Quantity * factor;
                }
                if (det.FuzzyType != null)
                {
                    var kitDetail = gridTypes.FirstOrDefault(x => x.FuzzyType.Id == det.FuzzyType.Id);
                    if (kitDetail != null)
                    {
                        // The fuzzy factor is a percentage: 100 leaves the quantity as it is, 50
                        // halves it.
                        detQuantity = detQuantity * kitDetail.Factor / 100;
                    }
                }
                total += detQuantity;
            }
            // Setting WeightQuantity fires the Changed handler, which records the value before the
            // change in fWeightQuantityInitial.
            this.WeightQuantity = Math.Round(total, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Reprices every task, then recomputes Amount from the new task amounts, or from the
        /// payables when there are any.
        /// </summary>
        public virtual void RedetectPrices()
        {
            foreach (TranslationAssignmentDetail s in this.TranslationAssignmentDetailCollection)
            {
                s.GetPrice();
            }
            this.CalculateAmount();
        }

        /// <summary>
        /// Replaces all tasks with one task for each job line that still has unassigned quantity.
        /// When wt is given, only lines of that work type are copied, and lines without a work type
        /// are skipped. Each new task takes the line's full unassigned quantity. It then recomputes
        /// Amount and weight and copies instructions, currency, project name, deadline and a blank
        /// PO number from the job. Without a job nothing changes.
        /// </summary>
        public void LoadJobData(WorkingType wt = null)
        {
            if (this.TranslationJob == null)
            {
                return;
            }
            // Existing tasks are deleted first, so calling this twice does not duplicate lines.
            this.Session.Delete(this.TranslationAssignmentDetailCollection);
            foreach (TranslationJobDetail detail in this.TranslationJob.TranslationJobDetailCollection)
            {
                if (detail.QuantityUnassigned > 0)
                {
                    if (wt != null && (detail.WorkingType == null || detail.WorkingType.Id != wt.Id))
                    {
                        continue;
                    }
                    TranslationAssignmentDetail newDet = new TranslationAssignmentDetail(this.Session);
                    newDet.isRestrictedForEditing = true;
                    newDet.TranslationAssignment = this;
                    newDet.TranslationJobDetail = detail;
                    // Sort takes the count before the add, so tasks are numbered 0, 1, 2 in job
                    // order.
                    newDet.Sort = TranslationAssignmentDetailCollection.Count;
                    newDet.FuzzyType = detail.FuzzyType;
                    newDet.Unit = detail.Unit;
                    newDet.WorkingType = detail.WorkingType;
                    newDet.Quantity = detail.QuantityUnassigned;
                    newDet.isRestrictedForEditing = false;
                    this.TranslationAssignmentDetailCollection.Add(newDet);
                    
                }
            }
            this.CalculateAmount();
            this.CalculateWeightQuantity();
            this.Instructions = this.TranslationJob.Instructions;
            this.Currency = this.TranslationJob.Currency;
            // The contractor's default currency wins over the job's currency, because it is
            // assigned after it.
            if (this.Contractor != null && this.Contractor.DefaultCurrency != null)
            {
                this.Currency = this.Contractor.DefaultCurrency;
            }
           
            this.JobName = this.TranslationJob.ProjectName;
            this.Term = this.TranslationJob.Term;
            if (Helpers.Helpers.IsNullOrWhiteSpace(this.PONumber))
            {
                this.PONumber = this.TranslationJob.PONumber;                
            }
        }

        /// <summary>
        /// Reuses the job's rate when the job has the same currency object, so job and assignment
        /// convert at one rate. Otherwise it looks up the rate for this assignment's Date and
        /// currency. If the assignment has no currency, the job's rate is taken only when the job
        /// also has none, and otherwise CurrencyRate keeps its previous value.
        /// </summary>
        public void DetectCurrencyRate()
        {
            if (this.TranslationJob != null && this.TranslationJob.Currency == this.Currency)
            {
                this.CurrencyRate = this.TranslationJob.CurrencyRate;
            }
            else if (Currency != null)
            {
                this.CurrencyRate = Helpers.Helpers.GetCurrencyRateById(this.Session, this.Date, Currency.Id);
            }
        }

        /// <summary>
        /// Payables, when present, replace tasks as the source of the total. The sum is rounded
        /// away from zero to the job customer's Round digits, or 2 without a customer: 10.125 with
        /// 2 digits becomes 10.13. Last, the job recalculates its assigned volumes.
        /// </summary>
        public void CalculateAmount()
        {
            if (this.TranslationAssignmentPayableCollection.Any())
            {
                this.Amount = this.TranslationAssignmentPayableCollection.Sum(x => x.Amount);
            }
            else
            {
                this.Amount = this.TranslationAssignmentDetailCollection.Sum(x => x.Amount);
            }
            int round = 2;
            if (this.TranslationJob != null && this.TranslationJob.Customer != null)
            {
                round = this.TranslationJob.Customer.Round;
            }
            this.Amount = Math.Round(this.Amount, round, MidpointRounding.AwayFromZero);
            this.TranslationJob?.CalculateAssignedVolumes();
        }
        /// <summary>
        /// Uses the same rounding digits as CalculateAmount. Example: Amount 100 and rate 1.23456
        /// with 2 digits give 123.456, rounded to 123.46.
        /// </summary>
        private void CalculateAmountBase()
        {
            int round = 2;
            if (this.TranslationJob != null && this.TranslationJob.Customer != null)
            {
                round = this.TranslationJob.Customer.Round;
            }
            this.AmountBase = Math.Round(Amount * CurrencyRate, round, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Rebuilds InvoiceNumber from the distinct numbers of the linked invoices, such as "A1;
        /// A2", cut to 100 characters. PaymentTerm becomes the latest invoice term. The payment
        /// status is then derived from the invoices.
        /// </summary>
        public void CalculateAmountPaid()
        {
            string inv = String.Join("; ", this.InvoiceInDetailCollection.Where(x => x.Invoice != null).Select(x => x.Invoice.Number).Distinct());
            if (inv.Length > 100)
            {
                inv = Helpers.Helpers.Truncate(inv, 100);
            }
            this.InvoiceNumber = inv;
            InvoiceIn lastInv = this.InvoiceInDetailCollection.Where(x => x.Invoice != null && x.Invoice.Term != null).Select(x => x.Invoice).Distinct().OrderByDescending(x => x.Term).FirstOrDefault();
            if (lastInv != null)
            {
                this.PaymentTerm = lastInv.Term;
            }
            AdjustStatus();
        }

        /// <summary>
        /// Leaves the status alone when Amount is zero or less. With no linked invoices it becomes
        /// NotInvoiced. When the due amounts of the distinct invoices sum to 0 it becomes Paid. A
        /// positive sum gives Invoiced unless the status is already InvoicedPartially, which is
        /// kept, and a negative sum changes nothing. Example: invoices due 50 and 0 sum to 50,
        /// giving Invoiced.
        /// </summary>
        public void AdjustStatus()
        {
            if (this.Amount <= 0)
            {
                return;
            }
            var invoices = this.InvoiceInDetailCollection.Where(x => x.Invoice != null).Select(x => x.Invoice).Distinct().ToList();
            var due = invoices.Sum(x => x.AmountDue);
            if (invoices.Any())
            {
                if (due > 0 && this.StatusPayment != ProjectAssignmentStatusPayment.InvoicedPartially)
                {
                    this.StatusPayment = ProjectAssignmentStatusPayment.Invoiced;
                }
                else if (due == 0)
                {
                    this.StatusPayment = ProjectAssignmentStatusPayment.Paid;
                }
            }
            else
            {
                this.StatusPayment = ProjectAssignmentStatusPayment.NotInvoiced;
            }
        }

        /// <summary>
        /// Runs before the assignment is deleted. It deletes the payments behind its payment lines
        /// and detaches mail messages so they remain. It deletes this assignment's invoice lines
        /// and removes any invoice whose recalculated net amount drops to 0. Last, it deletes
        /// notifications pointing at the assignment.
        /// </summary>
        protected override void OnDeleting()
        {
            base.OnDeleting();

            var invoiceDetails = this.PaymentOutDetailCollection.Where(x => x.PaymentOut != null).Select(x => x.PaymentOut).Distinct().ToList();
            if (invoiceDetails.Any())
            {
                this.Session.Delete(invoiceDetails);
            }
            foreach (MailSenderMessage mm in this.MailMessageCollection.ToArray())
            {
                mm.Assignment = null;
            }
            // The affected invoices are collected before their lines are deleted, since afterwards
            // the lines no longer lead to them.
            List<InvoiceIn> invoices = this.InvoiceInDetailCollection.Where(x => x.Invoice != null).Select(x => x.Invoice).Distinct().ToList();
            if (InvoiceInDetailCollection.Any())
            {
                Session.Delete(InvoiceInDetailCollection);
            }
            foreach (InvoiceIn inv in invoices)
            {
                inv.CalculateAmountNet();
                if (inv.AmountNet == 0)
                {
                    this.Session.Delete(inv);
                }
            }
            var notifications = this.Session.Query<MyNotification>().Where(x => x.TranslationAssignment == this).ToList();
            if (notifications.Any())
            {
                Session.Delete(notifications);
            }
        }

        /// <summary>
        /// Formats the PO number only when a PO format is configured. The arguments are {0} DocNum,
        /// {1} job number, {2} assignment date, {3} job date, {4} project number, {5} project name,
        /// {6} customer short name or else full name, {7} customer code. Without a job, {3} is the
        /// current time and the job values are empty or 0. A formatting error leaves PONumber
        /// unchanged.
        /// </summary>
        public void DetectPONumber()
        {
            string format = SessionParametersUser.AssignmentPONumberFormat;
            if (Helpers.Helpers.IsNullOrWhiteSpace(format))
            {
                return;
            }
            string jobNum = string.Empty;
            DateTime jobDate = DateTime.Now;
            int projectNum = 0;
            string projectName = string.Empty;
            string projectCustomer = string.Empty;
            string projectCustomerCode = string.Empty;
            if (this.TranslationJob != null)
            {
                jobNum = this.TranslationJob.Number;
                jobDate = this.TranslationJob.Date;
                if (this.TranslationJob.TranslationProjectBig != null)
                {
                    projectNum = this.TranslationJob.TranslationProjectBig.DocNum;
                    projectName = this.TranslationJob.TranslationProjectBig.ProjectName;
                }
                if (this.TranslationJob.Customer != null)
                {
                    projectCustomer = this.TranslationJob.Customer.NameShort;
                    if (Helpers.Helpers.IsNullOrWhiteSpace(projectCustomer))
                    {
                        projectCustomer = this.TranslationJob.Customer.Name;
                    }
                    projectCustomerCode = this.TranslationJob.Customer.Code;
                }
            }
            try
            {
                this.PONumber = string.Format(format, this.DocNum, jobNum, this.Date, jobDate, projectNum, projectName, projectCustomer, projectCustomerCode);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only raises a change notice for the mail collection so bound views reload it. Nothing is
        /// recalculated.
        /// </summary>
        public void RefreshMessages()
        {
            RaisePropertyChangedEvent(nameof(MailMessageCollection));
        }
       
        #endregion
    }
}
