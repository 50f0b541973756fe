/*
 * Holds a translation quote: its number and dates, defaults copied from the customer, three tax
 * slots, totals in the quote currency and the base currency, and links to items, jobs, mail
 * messages, attachments and messages. Quote_Changed keeps the derived values current by reacting
 * to one property name at a time. Each recalculation assigns further properties, so one edit
 * cascades: adding or removing items updates AmountNet, then the tax amounts, then Amount, then
 * AmountBase, and a Customer change updates DocNum, then Number, then Folder. AfterConstruction
 * and AfterClone assign the starting values, GetNewNumber picks the next number, and OnDeleting
 * detaches related jobs and messages.
 */
using System;
using System.ComponentModel;
using System.Linq;

using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;

using NorneVio.Module.Helpers;
using System.IO;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Interfaces;

namespace NorneVio.Module.BusinessObjects.Doc
{
    /// <summary>
    /// AmountNet, the tax amounts, Amount and AmountBase are stored fields that the Calculate
    /// methods overwrite, so a value typed in by hand lasts only until the next cascade reaches it.
    /// </summary>
    [XafDisplayName("Quote")]
    [ImageName("BO_Quote")]
    [NavigationItem("Workspace")]
    [DefaultProperty("Str")]
    [VisibleInReports(true)]
    [FriendlyKeyProperty("Number")]
    [VisibleInDashboards(true)]
    public class Quote : EntityBaseDoc, ISupportDownloadRates
    {
        [XafDisplayName("Full number")]
        [NonPersistent]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInReports(false)]
        [VisibleInDashboards(false)]
        public string Str
        {
            // Built on every read from the localized caption pattern, with Number as {0} and Date
            // in short date format as {1}; nothing is stored.
            get { return string.Format(CaptionHelper.GetLocalizedText("Captions\\doc", "QuoteStr"), Number, Date.ToString("d")); }
        }

        /// <summary>
        /// Numeric part of the quote number, unique only within the scope that GetNewNumber
        /// searches; changing it rebuilds Number through Quote_Changed, and NonCloneable stops a
        /// copy from inheriting it.
        /// </summary>
        private int fDocNum;
        [XafDisplayName("Sequential number")]
        [NonCloneable]
        public int DocNum
        {
            get { return fDocNum; }
            set { SetPropertyValue(nameof(DocNum), ref fDocNum, value); }
        }
        /// <summary>
        /// Text built by UpdateNumber from DocNum; changing it rebuilds Folder through
        /// Quote_Changed.
        /// </summary>
        private string fNumber;
        [XafDisplayName("Document number")]
        public string Number
        {
            get { return fNumber; }
            set { SetPropertyValue(nameof(Number), ref fNumber, value); }
        }
        private DateTime fQuoteDueDate;
        [XafDisplayName("Quote due date")]
        public DateTime QuoteDueDate
        {
            get { return fQuoteDueDate; }
            set { SetPropertyValue(nameof(QuoteDueDate), ref fQuoteDueDate, value); }
        }
        private string fDeliveryDate;
        [XafDisplayName("Delivery date and time")]
        public string DeliveryDate
        {
            get { return fDeliveryDate; }
            set { SetPropertyValue(nameof(DeliveryDate), ref fDeliveryDate, value); }
        }
        private QuoteStatus fStatus;
        [XafDisplayName("Status")]
        [NonCloneable]
        public QuoteStatus Status
        {
            get { return fStatus; }
            set { SetPropertyValue(nameof(Status), ref fStatus, value); }
        }
        /// <summary>
        /// ImmediatePostData sends each pick straight to the object, so the defaults that
        /// Quote_Changed copies from the customer appear at once.
        /// </summary>
        private Customer fCustomer;
        [XafDisplayName("Customer")]
        [Association]
        [ImmediatePostData]
        public Customer Customer
        {
            get { return fCustomer; }
            set { SetPropertyValue(nameof(Customer), ref fCustomer, value); }
        }
        /// <summary>
        /// The lookup offers only employees of the currently selected customer.
        /// </summary>
        private Employee fCustomerContact;
        [XafDisplayName("Customer contact")]
        [Association]
        [DataSourceCriteria("[Customer] = '@This.Customer'")]
        [DataSourceProperty("Customer.EmployeeCollection")]
        public Employee CustomerContact
        {
            get { return fCustomerContact; }
            set { SetPropertyValue(nameof(CustomerContact), ref fCustomerContact, value); }
        }
        private Currency fCurrency;
        [XafDisplayName("Currency")]
        [Association]
        [ImmediatePostData]
        public Currency Currency
        {
            get { return fCurrency; }
            set { SetPropertyValue(nameof(Currency), ref fCurrency, value); }
        }
        private string fJobTitle;
        [XafDisplayName("Job title")]
        [Size(1000)]
        public string JobTitle
        {
            get { return fJobTitle; }
            set { SetPropertyValue(nameof(JobTitle), ref fJobTitle, value); }
        }
        private string fNotes;
        [XafDisplayName("Additional notes")]
        [Size(SizeAttribute.Unlimited)]
        [EditorAlias("RichTextPropertyEditor")]
        public string Notes
        {
            get { return fNotes; }
            set { SetPropertyValue(nameof(Notes), ref fNotes, value); }
        }
        private string fPaymentPolicy;
        [XafDisplayName("Payment policy")]
        [VisibleInListView(false)]
        [Size(1000)]
        public string PaymentPolicy
        {
            get { return fPaymentPolicy; }
            set { SetPropertyValue(nameof(PaymentPolicy), ref fPaymentPolicy, value); }
        }
        /// <summary>
        /// Choosing a project fills an empty ResponsiblePerson and supplies the project number used
        /// in folder names.
        /// </summary>
        private TranslationProject fTranslationProject;
        [XafDisplayName("Translation project")]
        [ToolTip("Select, if this quote is a part of some existing translation project. When a job will be created based on this quote, selected project will be automatically selected in a newly created job.")]
        [Association]
        [DataSourceCriteria("Customer = '@This.Customer'")]
        public TranslationProject TranslationProject
        {
            get { return fTranslationProject; }
            set { SetPropertyValue(nameof(TranslationProject), ref fTranslationProject, value); }
        }
        private Contractor fResponsiblePerson;
        [XafDisplayName("Responsible person")]
        [VisibleInListView(false)]
        public Contractor ResponsiblePerson
        {
            get { return fResponsiblePerson; }
            set { SetPropertyValue(nameof(ResponsiblePerson), ref fResponsiblePerson, value); }
        }
        private decimal fAmountNet;
        [XafDisplayName("Net amount")]
        public decimal AmountNet
        {
            get { return fAmountNet; }
            set { SetPropertyValue(nameof(AmountNet), ref fAmountNet, value); }
        }
        private decimal fAdditionalExpenses;
        [XafDisplayName("Additional expenses")]
        public decimal AdditionalExpenses
        {
            get { return fAdditionalExpenses; }
            set { SetPropertyValue(nameof(AdditionalExpenses), ref fAdditionalExpenses, value); }
        }
        private string fAdditionalExpensesDescription;
        [XafDisplayName("Description of additional expenses")]
        [VisibleInListView(false)]
        [VisibleInDashboards(false)]
        public string AdditionalExpensesDescription
        {
            get { return fAdditionalExpensesDescription; }
            set { SetPropertyValue(nameof(AdditionalExpensesDescription), ref fAdditionalExpensesDescription, value); }
        }
        /// <summary>
        /// The three tax slots need separately named associations because they all point at the
        /// same Tax type; CalculateAmountTax taxes each slot on the same base.
        /// </summary>
        private Tax fTax1;
        [XafDisplayName("Tax 1")]
        [VisibleInListView(false)]
        [Association("Tax-Quote1")]
        [ImmediatePostData]
        public Tax Tax1
        {
            get { return fTax1; }
            set { SetPropertyValue(nameof(Tax1), ref fTax1, value); }
        }
        /// <summary>
        /// Set by CalculateAmountTax; editing it by hand recomputes only Amount and leaves the
        /// other tax amounts alone.
        /// </summary>
        private decimal fTax1Amount;
        [XafDisplayName("Tax 1 amount")]
        public decimal Tax1Amount
        {
            get { return fTax1Amount; }
            set { SetPropertyValue(nameof(Tax1Amount), ref fTax1Amount, value); }
        }
        private Tax fTax2;
        [XafDisplayName("Tax 2")]
        [VisibleInListView(false)]
        [Association("Tax-Quote2")]
        [ImmediatePostData]
        public Tax Tax2
        {
            get { return fTax2; }
            set { SetPropertyValue(nameof(Tax2), ref fTax2, value); }
        }
        private decimal fTax2Amount;
        [XafDisplayName("Tax 2 amount")]
        public decimal Tax2Amount
        {
            get { return fTax2Amount; }
            set { SetPropertyValue(nameof(Tax2Amount), ref fTax2Amount, value); }
        }
        private Tax fTax3;
        [XafDisplayName("Tax 3")]
        [VisibleInListView(false)]
        [Association("Tax-Quote3")]
        [ImmediatePostData]
        public Tax Tax3
        {
            get { return fTax3; }
            set { SetPropertyValue(nameof(Tax3), ref fTax3, value); }
        }
        private decimal fTax3Amount;
        [XafDisplayName("Tax 3 amount")]
        public decimal Tax3Amount
        {
            get { return fTax3Amount; }
            set { SetPropertyValue(nameof(Tax3Amount), ref fTax3Amount, value); }
        }
        /// <summary>
        /// Gross total in the quote currency: AmountNet plus AdditionalExpenses plus the three tax
        /// amounts.
        /// </summary>
        private decimal fAmount;
        [XafDisplayName("Amount")]
        public decimal Amount
        {
            get { return fAmount; }
            set { SetPropertyValue(nameof(Amount), ref fAmount, value); }
        }
        /// <summary>
        /// Rate to the base currency, filled by DetectCurrencyRate; it multiplies Amount, so a rate
        /// of 0 gives an AmountBase of 0.
        /// </summary>
        private decimal fCurrencyRate;
        [XafDisplayName("Currency rate")]
        [ImmediatePostData]
        [EditorAlias("CurrencyRateEditor")]
        public decimal CurrencyRate
        {
            get { return fCurrencyRate; }
            set { SetPropertyValue(nameof(CurrencyRate), ref fCurrencyRate, value); }
        }
        private decimal fAmountBase;
        [XafDisplayName("Amount (base cur)")]
        public decimal AmountBase
        {
            get { return fAmountBase; }
            set { SetPropertyValue(nameof(AmountBase), ref fAmountBase, value); }
        }
        private InternalFileAttachment fQuoteFile;
        [XafDisplayName("Quote file")]
        [ToolTip("A file appears here when you generate a quote and save it as PDF from Print Preview window")]
        [VisibleInListView(false)]
        [VisibleInDetailView(true)]
        [VisibleInDashboards(false)]
        [VisibleInReports(false)]
        [VisibleInLookupListView(false)]
        public InternalFileAttachment QuoteFile
        {
            get { return fQuoteFile; }
            set { SetPropertyValue(nameof(QuoteFile), ref fQuoteFile, value); }
        }
        private FuzzyTypeKit fFuzzyScheme;
        [XafDisplayName("Fuzzy scheme")]
        [Association]
        public FuzzyTypeKit FuzzyScheme
        {
            get { return fFuzzyScheme; }
            set { SetPropertyValue(nameof(FuzzyScheme), ref fFuzzyScheme, value); }
        }
        private string fFolder;
        [XafDisplayName("Folder with quote files")]
        [Size(1000)]
        [ImmediatePostData]
        [EditorAlias("FolderFilesBrowseEditor")]
        public string Folder
        {
            get { return fFolder; }
            set { SetPropertyValue(nameof(Folder), ref fFolder, value); }
        }
        /// <summary>
        /// While set, UpdateFolder leaves Folder untouched, so a path chosen by hand survives later
        /// changes to the number, customer or title.
        /// </summary>
        private bool fFolderFixed;
        [VisibleInListView(false)]
        [XafDisplayName("Fix folder name")]
        [NonCloneable]
        public bool FolderFixed
        {
            get { return fFolderFixed; }
            set { SetPropertyValue(nameof(FolderFixed), ref fFolderFixed, value); }
        }
        private string fTradosProjectId;
        [Browsable(false)]
        [NonCloneable]
        public string TradosProjectId
        {
            get { return fTradosProjectId; }
            set { SetPropertyValue(nameof(TradosProjectId), ref fTradosProjectId, value); }
        }
        private string fTradosProjectFilePath;
        [Browsable(false)]
        [Size(1000)]
        public string TradosProjectFilePath
        {
            get { return fTradosProjectFilePath; }
            set { SetPropertyValue(nameof(TradosProjectFilePath), ref fTradosProjectFilePath, value); }
        }

        /// <summary>
        /// Cache for User, which takes the first User row in the session without any filter; only a
        /// non-null result is cached, so a missing row is queried again on every read.
        /// </summary>
        private User fUser;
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
                    fUser = new XPQuery<User>(Session).FirstOrDefault();
                return fUser;
            }
        }

        [NonPersistent]
        [XafDisplayName("Converted into job")]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInDashboards(true)]
        [VisibleInReports(true)]
        public bool ConvertedIntoJob
        {
            // True as soon as any translation job references this quote.
            get { return TranslationJobCollection.Any(); }
        }
        [NonPersistent]
        [XafDisplayName("Amount of jobs")]
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInDashboards(true)]
        [VisibleInReports(true)]
        public decimal AmountOfJobs
        {
            // Sums the jobs' base-currency amounts, giving 0 when there are no jobs.
            get { return TranslationJobCollection.Sum(x => x.AmountBase); }
        }
        [NonPersistent]
        [VisibleInDetailView(false)]
        [VisibleInReports(false)]
        [VisibleInDashboards(false)]
        [VisibleInLookupListView(false)]
        public bool PDF
        { 
            // True when a generated quote file is attached.
            get { return QuoteFile != null; }
        }

        /// <summary>
        /// Aggregated, so items belong to the quote and are deleted with it; adding or removing an
        /// item recalculates AmountNet through the handler wired in the constructor.
        /// </summary>
        [Association, Aggregated]
        [XafDisplayName("Quote items")]
        public XPCollection<QuoteItem> QuoteItemCollection
        {
            get { return GetCollection<QuoteItem>(nameof(QuoteItemCollection)); }
        }
        [Association("Attachments-Quotes"), Aggregated]
        [XafDisplayName("File attachments")]
        [VisibleInDashboards(false)]
        public XPCollection<InternalFileAttachment> InternalFileAttachmentCollection
        {
            get { return GetCollection<InternalFileAttachment>(nameof(InternalFileAttachmentCollection)); }
        }
        /// <summary>
        /// Not aggregated: OnDeleting detaches these jobs instead of deleting them.
        /// </summary>
        [Association]
        [XafDisplayName("Translation jobs")]
        [NonCloneable]
        public XPCollection<TranslationJob> TranslationJobCollection
        {
            get { return GetCollection<TranslationJob>(nameof(TranslationJobCollection)); }
        }
        [Association]
        [Browsable(false)]
        [NonCloneable]
        public XPCollection<MailSenderMessage> MailSenderMessageCollection
        {
            get { return GetCollection<MailSenderMessage>(nameof(MailSenderMessageCollection)); }
        }

        [Association, Aggregated]
        [NonCloneable]
        [XafDisplayName("Messages")]
        public XPCollection<DocumentMessage> QuoteMessageCollection
        {
            get { return GetCollection<DocumentMessage>(nameof(QuoteMessageCollection)); }
        }

        /// <summary>
        /// Both handlers are attached in the constructor because it runs for quotes loaded from the
        /// database as well as for new ones, so loaded quotes also recalculate.
        /// </summary>
        public Quote(Session session)
            : base(session)
        {
            QuoteItemCollection.CollectionChanged += QuoteItemCollection_CollectionChanged;
            Changed += Quote_Changed;
        }

        private void Quote_Changed(object sender, ObjectChangeEventArgs e)
        {
            // Skips the handler when the inherited isRestrictedForEditing flag is set, when the
            // event names no property, and once the object is deleted.
            if (isRestrictedForEditing || e.PropertyName.IsNullOrWhiteSpace() || IsDeleted)
                return;

            // XPO's SetPropertyValue raises Changed only when the value actually differs, which is
            // what ends the cascades below: each setter re-enters this handler once, for its own
            // property.
            if (e.PropertyName == "DocNum")
            {
                UpdateNumber();
            }
            else if (e.PropertyName == "Number")
            {
                UpdateFolder();
            }
            else if (e.PropertyName == "Customer")
            {
                Customer cust = (Customer)e.NewValue;
                if (cust != null)
                {
                    // Under per-client numbering the sequence runs separately for each customer,
                    // so a new DocNum is taken; assigning it re-enters this handler and rebuilds
                    // Number and then Folder.
                    if (SessionParametersUser.NumberingSystem == NumberingSystem.PerClientCode)
                    {
                        // The quote itself already carries cust, so its own number is left out
                        // of the search and put back before the new one is assigned.
                        int docNum = fDocNum;
                        fDocNum = 0;
                        int newDocNum = GetNewNumber(Session, cust);
                        fDocNum = docNum;
                        DocNum = newDocNum;
                    }

                    // Each default replaces the current value only when the customer defines one;
                    // the Currency and tax assignments re-enter this handler, which fetches a rate
                    // or recalculates the taxes.
                    if (cust.DefaultFuzzyTypeSet != null)
                        FuzzyScheme = cust.DefaultFuzzyTypeSet;

                    if (cust.DefaultCurrency != null)
                        Currency = cust.DefaultCurrency;

                    if (cust.DefaultTax1 != null)
                        Tax1 = cust.DefaultTax1;

                    if (cust.DefaultTax2 != null)
                        Tax2 = cust.DefaultTax2;

                    if (cust.DefaultTax3 != null)
                        Tax3 = cust.DefaultTax3;

                    // Called here as well because the folder name uses the customer's name even
                    // when DocNum stays the same.
                    UpdateFolder();
                }
            }
            else if (e.PropertyName == "Currency")
            {
                DetectCurrencyRate();
            }
            else if (e.PropertyName == "JobTitle")
            {
                // Only a non-blank title rebuilds the folder; clearing the title keeps the
                // previous folder name.
                if (!((string)e.NewValue).IsNullOrWhiteSpace())
                {
                    UpdateFolder();
                }
            }
            else if (e.PropertyName == "TranslationProject")
            {
                // Copies the project's responsible person only when none is set yet, so a choice
                // made earlier is kept.
                if (e.NewValue != null)
                {
                    if (ResponsiblePerson == null && TranslationProject.ResponsiblePerson != null)
                    {
                        ResponsiblePerson = TranslationProject.ResponsiblePerson;
                    }
                }
            }
            else if (e.PropertyName == "AmountNet" || e.PropertyName == "AdditionalExpenses" || e.PropertyName == "Tax1" || e.PropertyName == "Tax2" || e.PropertyName == "Tax3")
            {
                // A change to the tax base or to a tax slot recomputes all three tax amounts and
                // then Amount.
                CalculateAmountTax();
            }
            else if (e.PropertyName == "Tax1Amount" || e.PropertyName == "Tax2Amount" || e.PropertyName == "Tax3Amount")
            {
                // A tax amount edited by hand updates only the total.
                CalculateAmount();
            }
            else if (e.PropertyName == "Amount" || e.PropertyName == "CurrencyRate")
            {
                // AmountBase is the last step of every cascade.
                CalculateAmountBase();
            }
        }

        protected override void OnDeleting()
        {
            // Jobs and mail messages are not owned by the quote, so their reference is cleared and
            // they survive. ToList copies each collection first, because clearing the reference
            // removes the item from the association collection being looped over.
            foreach (TranslationJob job in TranslationJobCollection.ToList())
            {
                job.Quote = null;
            }

            foreach (MailSenderMessage mailMsg in MailSenderMessageCollection.ToList())
            {
                mailMsg.Quote = null;
            }

            // QueryInTransaction also sees unsaved objects in the session, so notifications that
            // point to this quote are found and deleted even before they are committed.
            var notifications = Session.QueryInTransaction<MyNotification>().Where(x => x.Quote == this).ToList();
            if (notifications.Any())
                Session.Delete(notifications);
        }

        private void QuoteItemCollection_CollectionChanged(object sender, XPCollectionChangedEventArgs e)
        {
            // Only additions and removals trigger a recalculation; editing the amount of an
            // existing item does not pass through here.
            if (e.CollectionChangedType == XPCollectionChangedType.AfterRemove || e.CollectionChangedType == XPCollectionChangedType.AfterAdd)
                CalculateAmountNet();
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // DocNum is assigned before Date, so UpdateNumber is called explicitly once Date holds
            // the current time. QuoteDueDate defaults to seven days after creation.
            DocNum = GetNewNumber(Session);
            Date = DateTime.Now;
            QuoteDueDate = Date.AddDays(7);
            UpdateNumber();
            Status = QuoteStatus.Prepare;
            // Currency and fuzzy scheme come from the first User row. The Currency assignment can
            // already fetch a rate through Quote_Changed, and DetectCurrencyRate runs again below
            // once all the defaults are in place.
            if (User != null)
            {
                Currency = User.Currency;
                FuzzyScheme = User.DefaultFuzzyTypeSet;
            }
            // Runs after DocNum, Date and the User defaults are set, because all of them feed the
            // folder name.
            UpdateFolder();
            DetectCurrencyRate();
            PaymentPolicy = User?.QuoteDefaultPaymentTerms;
        }

        public override void AfterClone()
        {
            // Takes a fresh number for the copy, passing the copied DocNum so it is left out of
            // the search, and restarts the copy in the Prepare status.
            DocNum = GetNewNumber(Session, Customer, DocNum);
            UpdateNumber();
            Status = QuoteStatus.Prepare;
        }

        public static int GetNewNumber(Session session, Customer cust = null, int currentNumber = 0)
        {
            // QueryInTransaction includes quotes created or changed in this session but not yet
            // saved, so they count when finding the maximum.
            var quotes = session.QueryInTransaction<Quote>();
            IQueryable<Quote> quotesf;
            // With the yearly reset, only quotes dated in the current calendar year count, so the
            // first quote of a new year gets 1.
            if (SessionParametersUser.JobNumberResetEachYear)
                quotesf = quotes.Where(x => x.Date.Year == DateTime.Now.Year);
            else
                quotesf = quotes.AsQueryable();

            // Every quote carrying the passed number is left out, not just one. For example,
            // existing numbers 1, 2 and 5 with currentNumber 5 give maxnum 2 and a result of 3.
            if (currentNumber > 0)
                quotesf = quotesf.Where(x => x.DocNum != currentNumber);

            int maxnum = 0;

            // General numbering takes the maximum over all counted quotes; otherwise only the
            // given customer's quotes count. With no customer under per-client numbering, or no
            // counted quotes, maxnum stays 0 and the result is 1. For example, a customer's quotes
            // numbered 4 and 9 give 10.
            if (SessionParametersUser.NumberingSystem == NumberingSystem.GeneralSequential && quotesf.Any())
            {
                maxnum = quotesf.Max(x => x.DocNum);
            }
            else if (cust != null)
            {
                if (quotesf.Any(x => x.Customer.Id == cust.Id))
                {
                    maxnum = quotesf.Where(x => x.Customer.Id == cust.Id).Max(x => x.DocNum);
                }
            }

            return maxnum + 1;
        }

        public void UpdateNumber()
        {
            // JobNumberFormat is a composite format string: {0} is DocNum, {1} is Date, and {2} is
            // the customer code or, if that is blank, the short name. For example, "{2}-{0:d3}"
            // with code ABC and DocNum 7 gives ABC-007.
            string format = SessionParametersUser.JobNumberFormat;
            string cstcode = "";
            if (Customer != null)
            {
                if (!Customer.Code.IsNullOrWhiteSpace())
                    cstcode = Customer.Code;
                else if (!Customer.NameShort.IsNullOrWhiteSpace())
                    cstcode = Customer.NameShort;
            }

            // A null or malformed format throws, and the number falls back to DocNum padded to
            // four digits, so 7 becomes 0007.
            try
            {
                Number = string.Format(format, DocNum, Date, cstcode);
            }
            catch (Exception)
            {
                Number = string.Format("{0:d4}", DocNum);
            }
        }

        public void UpdateFolder()
        {
            if (FolderFixed)
                return;

            string dir = "";
            string format = "";
            if (User != null)
            {
                dir = User.DefaultJobsDir;
                format = User.DefaultJobFolderName;
            }

            // Unless the User supplies both a base directory and a name pattern, Folder keeps its
            // current value.
            if (format.IsNullOrWhiteSpace() || dir.IsNullOrWhiteSpace())
                return;

            // Uses the short name, then the full name, and stays empty when there is no customer.
            string cstshort = "";
            if (Customer != null)
                cstshort = Customer.NameShort;
            if (cstshort.IsNullOrWhiteSpace() && Customer != null)
                cstshort = Customer.Name;

            string jobtitle = JobTitle;

            int projnum = 0;
            if (TranslationProject != null)
                projnum = TranslationProject.DocNum;

            try
            {
                // Pattern positions: 0 is DocNum, 1 is the date as yyMMdd, 2 is the customer name,
                // 5 and 10 are the job title, 6 is the customer code, 7, 8 and 9 are the two-digit
                // year, month and day, 11 is the four-digit year, and 13 is the project number; 3,
                // 4 and 12 are always empty. For example, dir D:\Work with pattern "{2}_{0}",
                // DocNum 12 and short name Client gives D:\Work\Client_12.
                Folder = Path.Combine(dir, string.Format(format, DocNum, Date.ToString("yyMMdd"), cstshort, string.Empty, string.Empty, jobtitle, Customer?.Code, Date.ToString("yy"), Date.ToString("MM"), Date.ToString("dd"), jobtitle, Date.Year, string.Empty, projnum));
            }
            catch (Exception)
            {
                Folder = "";
            }

            // Collapses every pair of backslashes in the result into one, keeping the leading pair
            // of a network path.
            Folder = Helpers.Helpers.CollapseDoubledBackslashes(Folder);
        }

        public void CalculateAmountNet()
        {
            // The number of decimal places comes from the customer's Round setting, or 2 without a
            // customer. AwayFromZero turns 10.005 into 10.01, where banker's rounding would give
            // 10.00.
            int round = 2;
            if (Customer != null)
                round = Customer.Round;

            AmountNet = Math.Round(QuoteItemCollection.Sum(x => x.Amount), round, MidpointRounding.AwayFromZero);

            // Called directly as well, so the taxes are refreshed even when the rounded AmountNet
            // comes out unchanged and no Changed event fires.
            CalculateAmountTax();
        }
        public void CalculateAmountTax()
        {
            int round = 2;
            if (Customer != null)
                round = Customer.Round;

            // All three taxes take the same base of net amount plus expenses, and none is charged
            // on another tax. For example, net 100 plus expenses 20 passes 120 to each tax; an
            // empty slot gets 0 so that no stale amount remains.
            decimal baseAmount = AmountNet + AdditionalExpenses;

            if (Tax1 != null)
            {
                Tax1Amount = Tax1.CalculateTaxAmount(baseAmount, round);
            }
            else
            {
                Tax1Amount = decimal.Zero;
            }

            if (Tax2 != null)
            {
                Tax2Amount = Tax2.CalculateTaxAmount(baseAmount, round);
            }
            else
            {
                Tax2Amount = decimal.Zero;
            }

            if (Tax3 != null)
            {
                Tax3Amount = Tax3.CalculateTaxAmount(baseAmount, round);
            }
            else
            {
                Tax3Amount = decimal.Zero;
            }

            // Each tax amount that changes already triggers CalculateAmount through Changed; this
            // call covers the case where none of them changed.
            CalculateAmount();
        }
        public void CalculateAmount()
        {
            // A plain sum without further rounding, for example 100 + 20 + 12 + 6 + 0 = 138.
            Amount = AmountNet + AdditionalExpenses + Tax1Amount + Tax2Amount + Tax3Amount;
        }
        private void CalculateAmountBase()
        {
            int round = 2;
            if (Customer != null)
                round = Customer.Round;

            // For example, Amount 138 at rate 1.5 gives 207.00; a rate of 0 gives 0.
            AmountBase = Math.Round(Amount * CurrencyRate, round, MidpointRounding.AwayFromZero);
        }

        public void DetectCurrencyRate()
        {
            // Fetches the rate in effect on the quote's Date rather than today; with no Currency,
            // the previous rate is kept.
            if (Currency != null)
                CurrencyRate = Helpers.Helpers.GetCurrencyRateById(Session, Date, Currency.Id);
        }
    }
}
