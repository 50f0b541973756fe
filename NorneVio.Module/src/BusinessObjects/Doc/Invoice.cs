/*
 * Defines a persistent invoice whose amounts form one recalculation chain: detail rows are summed
 * into AmountDetails, adjusted by a percentage and a fixed discount, taxed three times on the
 * discounted amount, and summed with expenses into Amount. Amount is then converted with
 * CurrencyRate into AmountBase and set against payments and credit notes to give AmountPaid,
 * AmountDue and the status. The Changed handler and the two collection handlers start this chain
 * from whichever value was edited. They also renumber the invoice and refresh its due date, rate
 * and payment methods when the date, customer or currency change. DoTransactions deletes and
 * rebuilds the invoice's earning and customer-balance postings, including exchange-rate
 * differences on payments, and keeps a calendar reminder for the due date, with
 * SessionParametersUser settings deciding numbering, formats and accounting method.
 */
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Interfaces;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Reg;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Base;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace NorneVio.Module.BusinessObjects.Doc
{
    /// <summary>
    /// Every value in the amount chain is stored, so lists and reports read saved totals; they
    /// change only through the Calculate methods or direct edits, never on read.
    /// </summary>
    [DefaultClassOptions]
    [NavigationItem("Workspace")]
    [XafDisplayName("Invoice")]
    [DefaultProperty("Str")]
    public class Invoice : EntityBaseDoc, ISupportDownloadRates
    {
        #region [ Private variables ]

            private InvoiceStatus fStatus;
            private int fDocNum;
            private string fNumber;
            private DateTime fTerm;
            private bool fPaymentReminderSent;
            private string fContractNumber;
            private DateTime? fContractDate;
            private string fNotes;
            private Customer fCustomer;
            private Employee fCustomerContact;
            private Currency fCurrency;
            private string fPaymentMethods;
            private decimal fAmountDetails;
            private decimal fDiscount;
            private decimal fDiscountFixed;
            private Tax fTax1;
            private decimal fAmountTax1;
            private Tax fTax2;
            private decimal fAmountTax2;
            private Tax fTax3;
            private decimal fAmountTax3;
            private decimal fChargedExpenses;
            private decimal fAmount;
            private decimal fCurrencyRate;
            private decimal fAmountBase;
            private decimal fAmountPaid;
            private decimal fAmountDue;
            private bool fImported;
            private InternalFileAttachment fInvoiceFile;
            private bool fAdvanceInvoice;
            /// <summary>
            /// Cache for the User property, filled on its first read and kept for the life of this
            /// object.
            /// </summary>
            private User fUser;
        
        #endregion

        #region [ Persistent properties ]

            [NonPersistent, XafDisplayName("Full number"), VisibleInDetailView(false), VisibleInListView(false), VisibleInReports(false), VisibleInDashboards(false)]
            public string Str
            { get {
                    // Built on every read from a localized format that receives Number, Date,
                    // Amount and the currency name as arguments 0 to 3; a missing currency gives
                    // an empty name rather than null.
                    string c = "";
                    if (Currency != null)
                        c = Currency.Name;
                    return String.Format(CaptionHelper.GetLocalizedText("Captions\\doc", "InvoiceStr"), this.Number, this.Date, this.Amount, c);
                } }

            /// <summary>
            /// AutoCorrectStatus moves this between Paid, PartiallyPaid and Sent; Proforma forces
            /// AmountDue to zero and stops DoTransactions from posting, while Rejected and
            /// PartiallyRejected are never changed automatically.
            /// </summary>
            [XafDisplayName("Status")]
            public InvoiceStatus Status
            {
                get { return fStatus; }
                set { SetPropertyValue(nameof(Status), ref fStatus, value); }
            }

            /// <summary>
            /// Integer sequence number taken from GetNewNumber; any change to it rebuilds Number
            /// through the Changed handler.
            /// </summary>
            [XafDisplayName("Number"), ToolTip("Numeric internal number"), ImmediatePostData]
            public int DocNum
            {
                get { return fDocNum; }
                set { SetPropertyValue(nameof(DocNum), ref fDocNum, value); }
            }

            /// <summary>
            /// Rewritten by UpdateNumber whenever DocNum or Date changes, and on Customer or
            /// Currency changes when the format uses them, so a hand-typed value lasts only until
            /// then.
            /// </summary>
            [XafDisplayName("Number (f)"), ToolTip("Full invoice number, determined based on numeric number and numbering format settings")]
            public string Number
            {
                get { return fNumber; }
                set { SetPropertyValue(nameof(Number), ref fNumber, value); }
            }

            /// <summary>
            /// Set from DetectTerm when Date or Customer changes, and used by DoTransactions as the
            /// time of the payment reminder.
            /// </summary>
            [EditorAlias("DeadlineEditor")]
            public DateTime Term
            {
                get { return fTerm; }
                set { SetPropertyValue(nameof(Term), ref fTerm, value); }
            }

            [XafDisplayName("Payment reminder sent")]
            public bool PaymentReminderSent
            {
                get { return fPaymentReminderSent; }
                set { SetPropertyValue(nameof(PaymentReminderSent), ref fPaymentReminderSent, value); }
            }

            [XafDisplayName("Contract number")]
            public string ContractNumber
            {
                get { return fContractNumber; }
                set { SetPropertyValue(nameof(ContractNumber), ref fContractNumber, value); }
            }

            [XafDisplayName("Contract date")]
            public DateTime? ContractDate
            {
                get { return fContractDate; }
                set { SetPropertyValue(nameof(ContractDate), ref fContractDate, value); }
            }

            [Size(4000)]
            public string Notes
            {
                get { return fNotes; }
                set { SetPropertyValue(nameof(Notes), ref fNotes, value); }
            }

            [Association, RuleRequiredField, ImmediatePostData]
            public Customer Customer
            {
                get { return fCustomer; }
                set { SetPropertyValue(nameof(Customer), ref fCustomer, value); }
            }

            [Association, XafDisplayName("Contact person"), DataSourceProperty("Customer.EmployeeCollection")]
            public Employee CustomerContact
            {
                get { return fCustomerContact; }
                set { SetPropertyValue(nameof(CustomerContact), ref fCustomerContact, value); }
            }

            [Association, RuleRequiredField, ImmediatePostData]
            public Currency Currency
            {
                get { return fCurrency; }
                set { SetPropertyValue(nameof(Currency), ref fCurrency, value); }
            }

            /// <summary>
            /// Comma-separated PaymentMethod Ids, written by DetectPaymentMethods and parsed back
            /// by PaymentMethodsList.
            /// </summary>
            [XafDisplayName("Payment methods"), VisibleInReports(false), VisibleInDashboards(false), VisibleInListView(false), Size(500), EditorAlias("PaymentMethodsSelector")]
            public string PaymentMethods
            {
                get { return fPaymentMethods; }
                set { SetPropertyValue(nameof(PaymentMethods), ref fPaymentMethods, value); }
            }

            /// <summary>
            /// Net total of the detail rows before discount and tax; an edit here starts the chain
            /// at Tax1.
            /// </summary>
            [XafDisplayName("Amount Net"), ImmediatePostData]
            public decimal AmountDetails
            {
                get { return fAmountDetails; }
                set { SetPropertyValue(nameof(AmountDetails), ref fAmountDetails, value); }
            }

            /// <summary>
            /// Percentage applied as a factor of (100 + Discount) / 100, so a negative value lowers
            /// the amount and a positive one is a markup.
            /// </summary>
            [XafDisplayName("Discount/markup, %"), ImmediatePostData]
            public decimal Discount
            {
                get { return fDiscount; }
                set { SetPropertyValue(nameof(Discount), ref fDiscount, value); }
            }

            /// <summary>
            /// Added after the percentage is applied; a negative value acts as a fixed discount.
            /// </summary>
            [XafDisplayName("Discount/markup, amount"), ImmediatePostData]
            public decimal DiscountFixed
            {
                get { return fDiscountFixed; }
                set { SetPropertyValue(nameof(DiscountFixed), ref fDiscountFixed, value); }
            }

            /// <summary>
            /// Each of the three taxes is computed on AmountWithDiscount, not on the total after
            /// the previous tax, so the taxes do not compound.
            /// </summary>
            [Association("InvoiceTax1-Tax"), XafDisplayName("Tax 1"), ImmediatePostData]
            public Tax Tax1
            {
                get { return fTax1; }
                set { SetPropertyValue(nameof(Tax1), ref fTax1, value); }
            }

            [XafDisplayName("Tax 1 amount"), ImmediatePostData]
            public decimal AmountTax1
            {
                get { return fAmountTax1; }
                set { SetPropertyValue(nameof(AmountTax1), ref fAmountTax1, value); }
            }

            [Association("InvoiceTax2-Tax"), XafDisplayName("Tax 2"), ImmediatePostData]
            public Tax Tax2
            {
                get { return fTax2; }
                set { SetPropertyValue(nameof(Tax2), ref fTax2, value); }
            }

            [XafDisplayName("Tax 2 amount"), ImmediatePostData]
            public decimal AmountTax2
            {
                get { return fAmountTax2; }
                set { SetPropertyValue(nameof(AmountTax2), ref fAmountTax2, value); }
            }

            [Association("InvoiceTax3-Tax"), XafDisplayName("Tax 3"), ImmediatePostData]
            public Tax Tax3
            {
                get { return fTax3; }
                set { SetPropertyValue(nameof(Tax3), ref fTax3, value); }
            }

            [XafDisplayName("Tax 3 amount"), ImmediatePostData]
            public decimal AmountTax3
            {
                get { return fAmountTax3; }
                set { SetPropertyValue(nameof(AmountTax3), ref fAmountTax3, value); }
            }

            [XafDisplayName("Charged expenses"), ImmediatePostData]
            public decimal ChargedExpenses
            {
                get { return fChargedExpenses; }
                set { SetPropertyValue(nameof(ChargedExpenses), ref fChargedExpenses, value); }
            }

            /// <summary>
            /// Gross total in invoice currency; a change recomputes AmountBase and, through it, the
            /// paid and due amounts.
            /// </summary>
            [ImmediatePostData]
            public decimal Amount
            {
                get { return fAmount; }
                set { SetPropertyValue(nameof(Amount), ref fAmount, value); }
            }

            /// <summary>
            /// Multiplier from invoice currency to base currency, looked up for the invoice date by
            /// DetectCurrencyRate when Date or Currency changes.
            /// </summary>
            [XafDisplayName("Currency rate"), ImmediatePostData, EditorAlias("CurrencyRateEditor")]
            public decimal CurrencyRate
            {
                get { return fCurrencyRate; }
                set { SetPropertyValue(nameof(CurrencyRate), ref fCurrencyRate, value); }
            }

            [XafDisplayName("Amount (base cur)")]
            public decimal AmountBase
            {
                get { return fAmountBase; }
                set { SetPropertyValue(nameof(AmountBase), ref fAmountBase, value); }
            }

            /// <summary>
            /// Payment lines in invoice currency plus credit notes; every change runs
            /// AutoCorrectStatus.
            /// </summary>
            [XafDisplayName("Paid")]
            public decimal AmountPaid
            {
                get { return fAmountPaid; }
                set { SetPropertyValue(nameof(AmountPaid), ref fAmountPaid, value); }
            }

            /// <summary>
            /// Amount minus AmountPaid, so it turns negative on overpayment; forced to zero for
            /// Proforma invoices.
            /// </summary>
            [XafDisplayName("Due")]
            public decimal AmountDue
            {
                get { return fAmountDue; }
                set { SetPropertyValue(nameof(AmountDue), ref fAmountDue, value); }
            }

            [Browsable(false)]
            public bool Imported
            {
                get { return fImported; }
                set { SetPropertyValue(nameof(Imported), ref fImported, value); }
            }

            /// <summary>
            /// Raised when Date changes; DoTransactions refreshes the calendar event only while it
            /// is true. It is not stored, so an invoice read from the database starts with it
            /// false.
            /// </summary>
            [NonPersistent, Browsable(false)]
            public bool flagUpdateScheduler;

            [XafDisplayName("Invoice file"), ToolTip("A file appears here when you generate invoice and save it as PDF from Print Preview window")]
            [VisibleInDetailView(true), VisibleInListView(false), VisibleInLookupListView(false), VisibleInDashboards(false), VisibleInReports(false)]
            [Association, NonCloneable]
            public InternalFileAttachment InvoiceFile
            {
                get { return fInvoiceFile; }
                set { SetPropertyValue(nameof(InvoiceFile), ref fInvoiceFile, value); }
            }

            [XafDisplayName("In-advance invoice"), ToolTip("When this box is checked, this invoice is considered as in-advance invoice. This means that any payment over this invoice won't lead to marking of linked jobs as Paid. After delivering of these jobs you have to manually set their status as Paid.")]
            public bool AdvanceInvoice
            {
                get { return fAdvanceInvoice; }
                set { SetPropertyValue(nameof(AdvanceInvoice), ref fAdvanceInvoice, value); }
            }

            [NonPersistent, VisibleInListView(false), VisibleInReports(true), VisibleInLookupListView(false), VisibleInDetailView(false)]
            public User User
            {
                get
                {
                    // Reads the first User in the session once and caches it;
                    // DoTransactionsCurrencyRates uses its Currency as the base currency.
                    if (fUser == null)
                        fUser = this.Session.Query<User>().FirstOrDefault();
                    return fUser;
                }
            }

            [NonPersistent, VisibleInDetailView(false), VisibleInReports(false), VisibleInDashboards(false), VisibleInLookupListView(false)]
            public bool PDF
            {
                get
                {
                    // True once a generated invoice file has been attached.
                    return this.InvoiceFile != null;
                }
            }

            [NonPersistent, XafDisplayName("Date paid in full"), VisibleInListView(false), VisibleInDashboards(false), VisibleInDetailView(false), VisibleInReports(false), VisibleInLookupListView(false)]
            public virtual DateTime? DatePaid
            {
                get
                {
                    // Only a Paid invoice with at least one payment line has a date, namely the
                    // latest date among its distinct payments; any exception during the lookup,
                    // such as a line with no Payment, yields null instead of failing the read.
                    if (Status != InvoiceStatus.Paid || !PaymentDetailCollection.Any())
                        return null;
                    try
                    {
                        return PaymentDetailCollection.Select(x => x.Payment).Distinct().ToList().Max(x => x.Date);
                    }
                    catch
                    {
                        return null;
                    }
                }
            }

            [NonPersistent, VisibleInDetailView(false), VisibleInListView(false), VisibleInReports(true), VisibleInDashboards(false), XafDisplayName("Amount with discount")]
            public decimal AmountWithDiscount
            {
                // The percentage result is rounded to 2 places before the fixed part is added:
                // 1000 with Discount -10 and DiscountFixed 5 gives 900.00 + 5 = 905.
                get { return Math.Round(AmountDetails * (100 + Discount) / 100, 2, MidpointRounding.AwayFromZero) + DiscountFixed; }
            }

            [NonPersistent, VisibleInDetailView(false), VisibleInListView(false), VisibleInReports(true), VisibleInDashboards(false), XafDisplayName("Discount amount")]
            public decimal AmountDiscount
            {
                // Negative for a discount and positive for a markup; in the example above, 905 -
                // 1000 = -95.
                get { return AmountWithDiscount - AmountDetails; }
            }

            [NonPersistent, VisibleInDetailView(false), VisibleInListView(false), VisibleInReports(true), VisibleInDashboards(false), XafDisplayName("Payment methods list")]
            public List<PaymentMethod> PaymentMethodsList
            {
                get
                {
                    List<PaymentMethod> paymentMethods = new List<PaymentMethod>();
                    PaymentMethod[] collection = this.Session.Query<PaymentMethod>().ToArray();
                    if (PaymentMethods.IsNullOrWhiteSpace())
                        return paymentMethods;
                    // Each stored Id is trimmed and matched by its string form against all
                    // methods; Ids with no matching record are skipped, and the result keeps the
                    // stored order.
                    string[] arr = PaymentMethods.Split(',');
                    foreach (string s in arr)
                    {
                        var method = collection.FirstOrDefault(x => x.Id.ToString() == s.Trim());
                        if (method != null)
                            paymentMethods.Add(method);
                    }
                    return paymentMethods;
                }
            }

            [NonPersistent, VisibleInDetailView(true), VisibleInListView(false), VisibleInReports(true), VisibleInDashboards(true), XafDisplayName("Rows to print")]
            public List<NPInvoicePrintRow> RowsToPrint
            {
                // Rebuilt by HelpersInvoice on every read; UpdateRowsToPrint only raises the
                // change notice so that bound views read it again.
                get { return HelpersInvoice.GetRowsToPrint(null, this); }
            }

            /// <summary>
            /// Aggregated, so the detail rows are saved and deleted together with the invoice.
            /// </summary>
            [Association, Aggregated, XafDisplayName("Invoice details")]
            public XPCollection<InvoiceDetail> InvoiceDetailCollection
            {
                get { return GetCollection<InvoiceDetail>(nameof(InvoiceDetailCollection)); }
            }

            [Association, Aggregated, XafDisplayName("Payments")]
            public XPCollection<PaymentDetail> PaymentDetailCollection
            {
                get { return GetCollection<PaymentDetail>(nameof(PaymentDetailCollection)); }
            }

            [Association, Aggregated, Browsable(false)]
            public XPCollection<CreditNote> CreditNoteCollection
            {
                get { return GetCollection<CreditNote>(nameof(CreditNoteCollection)); }
            }

            [Association, XafDisplayName("Mail message history"), VisibleInDashboards(false), VisibleInReports(false)]
            public XPCollection<MailSenderMessage> MailMessageCollection
            {
                get { return GetCollection<MailSenderMessage>(nameof(MailMessageCollection)); }
            }

            /// <summary>
            /// Postings owned by the invoice; DoTransactions clears both collections and refills
            /// them on each run.
            /// </summary>
            [Association, Aggregated, XafDisplayName("Book (earnings)")]
            public XPCollection<RegMutualExchange> RegMutualExchangeCollection
            {
                get { return GetCollection<RegMutualExchange>(nameof(RegMutualExchangeCollection)); }
            }

            [Association, Aggregated, XafDisplayName("Book (mutual exchanges)")]
            public XPCollection<RegEarning> RegEarningCollection
            {
                get { return GetCollection<RegEarning>(nameof(RegEarningCollection)); }
            }
#endregion

        #region [ Constructors ]
        
        /// <summary>
        /// The handlers are attached in the constructor, so every instance reacts to property and
        /// collection edits from the first change onward.
        /// </summary>
        public Invoice(Session session) : base(session)
        {
            InvoiceDetailCollection.CollectionChanged += InvoiceDetailCollection_CollectionChanged;
            PaymentDetailCollection.CollectionChanged += PaymentDetailCollection_CollectionChanged;
            this.Changed += Invoice_Changed;
        }

        /// <summary>
        /// Dispatches on the changed property name to the matching step of the chain. Later steps
        /// set further properties, which re-enter this handler, but SetPropertyValue raises Changed
        /// only when a value actually changes, so the cascade settles.
        /// </summary>
        private void Invoice_Changed(object sender, ObjectChangeEventArgs e)
        {
            // Nothing is recalculated while isRestrictedForEditing is set, and deleted objects or
            // notices without a property name are ignored.
            if (isRestrictedForEditing)
                return;
            if (e.PropertyName.IsNullOrWhiteSpace() || IsDeleted)
                return;
            if (e.PropertyName == nameof(DocNum))
            {
                UpdateNumber();
            }
            else if (e.PropertyName == nameof(Date))
            {
                // Only new invoices are renumbered on a date change, and only under monthly or
                // yearly reset, because there the period decides the sequence. The invoice's own
                // Id is excluded so it is not counted against itself: with yearly reset, moving it
                // into a year whose highest DocNum is 7 gives 8.
                if (this.Session.IsNewObject(this))
                {
                    if (SessionParametersUser.InvoiceNumberResetEachMonth || SessionParametersUser.InvoiceNumberResetEachYear)
                        DocNum = GetNewNumber(this.Session, Date, Customer, this.Id);
                }
                // Number is rebuilt even without renumbering, because the format may show the date
                // as argument {1}; the rate and term also depend on the date.
                UpdateNumber();
                DetectCurrencyRate();
                Term = DetectTerm(Date, Customer);
                flagUpdateScheduler = true;
            }
            else if (e.PropertyName == nameof(Customer))
            {
                var val = (Customer)e.NewValue;
                // Per-client or separated numeration ties the sequence to the customer, so a new
                // customer draws a new DocNum and the DocNum branch rebuilds Number. Otherwise
                // only a format that shows the customer code as {2} needs rebuilding.
                if (SessionParametersUser.NumberingSystemInvoices == NumberingSystem.PerClientCode || IndividualFunctions.SeparatedNumeration)
                {
                    DocNum = GetNewNumber(this.Session, this.Date, val);
                }
                else
                {
                    if (!SessionParametersUser.InvoiceNumberFormat.IsNullOrWhiteSpace() && SessionParametersUser.InvoiceNumberFormat.Contains("{2}"))
                        UpdateNumber();
                }
                // Customer defaults overwrite only the taxes they define, so a tax the customer
                // leaves empty keeps its current value; payment methods are re-detected only when
                // the customer has a default method.
                if (val != null)
                {
                    if (val.DefaultTax1 != null)
                        Tax1 = val.DefaultTax1;
                    if (val.DefaultTax2 != null)
                        Tax2 = val.DefaultTax2;
                    if (val.DefaultTax3 != null)
                        Tax3 = val.DefaultTax3;
                    Term = DetectTerm(Date, val);
                    if (val.DefaultPaymentMethod != null)
                    {
                        DetectPaymentMethods();
                    }
                }
            }
            else if (e.PropertyName == nameof(Currency))
            {
                // A new currency needs a new rate, a rebuilt Number when the format shows the
                // currency name as {3}, and payment methods in that currency.
                DetectCurrencyRate();
                if (!SessionParametersUser.InvoiceNumberFormat.IsNullOrWhiteSpace() && SessionParametersUser.InvoiceNumberFormat.Contains("{3}"))
                    UpdateNumber();
                DetectPaymentMethods();
            }
            else if (e.PropertyName == nameof(AmountDetails))
            {
                // The next branches form a chain: net amount, discounts or Tax1 start at Tax1, tax
                // 1 output or Tax2 start at Tax2, and so on, so each edit recalculates only the
                // steps after it.
                CalculateTax1();
            }
            else if (e.PropertyName == nameof(Discount) || e.PropertyName == nameof(DiscountFixed))
            {
                RaisePropertyChangedEvent("AmountDiscount");
                RaisePropertyChangedEvent("AmountWithDiscount");
                CalculateTax1();
            }
            else if (e.PropertyName == nameof(Tax1))
            {
                CalculateTax1();
            }
            else if (e.PropertyName == nameof(AmountTax1) || e.PropertyName == nameof(Tax2))
            {
                CalculateTax2();
            }
            else if (e.PropertyName == nameof(AmountTax2) || e.PropertyName == nameof(Tax3))
            {
                CalculateTax3();
            }
            else if (e.PropertyName == nameof(AmountTax3) || e.PropertyName == nameof(ChargedExpenses))
            {
                CalculateAmount();
            }
            else if (e.PropertyName == nameof(Amount) || e.PropertyName == nameof(CurrencyRate))
            {
                // Rate or gross changes affect only the base amount and what follows it.
                CalculateAmountBase();
            }
            else if (e.PropertyName == nameof(AmountPaid))
            {
                // Paid-amount changes decide the payment status.
                AutoCorrectStatus();
            }
        }

        private void PaymentDetailCollection_CollectionChanged(object sender, XPCollectionChangedEventArgs e)
        {
            // Adding or removing a payment line recomputes the paid amount; a removal also
            // rebuilds the exchange-rate earnings from the remaining lines.
            if (e.CollectionChangedType == XPCollectionChangedType.AfterAdd || e.CollectionChangedType == XPCollectionChangedType.AfterRemove)
            {
                CalculateAmountPaid();
            }
            if (e.CollectionChangedType == XPCollectionChangedType.AfterRemove)
            {
                DoTransactionsCurrencyRates();
            }
        }

        private void InvoiceDetailCollection_CollectionChanged(object sender, XPCollectionChangedEventArgs e)
        {
            // Only removals are handled here. The totals drop and the removed row's job recounts
            // its invoiced volumes; its status is corrected only for ordinary invoices, because
            // advance invoices leave job status to the user.
            if (e.CollectionChangedType == XPCollectionChangedType.AfterRemove)
            {
                InvoiceDetail c = (InvoiceDetail)e.ChangedObject;
                CalculateAmountDetails();
                if (c != null && c.TranslationJob != null)
                {
                    TranslationJob job = c.TranslationJob;
                    job.CalculateInvoicedVolumes();

                    if (!AdvanceInvoice)
                        job.AutoCorrectJobStatus(false);
                }
            }
        }

        #endregion

        /// <summary>
        /// Sums the row amounts and rounds them to the customer's Round digits, or to 2 without a
        /// customer, then continues the chain at Tax1.
        /// </summary>
        public void CalculateAmountDetails()
        {
            int rnd = 2;
            if (Customer != null)
                rnd = Customer.Round;
            AmountDetails = Math.Round(InvoiceDetailCollection.Sum(x => x.Amount), rnd, MidpointRounding.AwayFromZero);
            CalculateTax1();
        }

        /// <summary>
        /// Tax amounts are always rounded to 2 places whatever the customer's setting, and a
        /// missing tax gives zero, so clearing Tax1 also clears its amount.
        /// </summary>
        public void CalculateTax1()
        {
            if (Tax1 != null)
            {
                AmountTax1 = Tax1.CalculateTaxAmount(AmountWithDiscount, 2);
            }
            else
            {
                AmountTax1 = 0;
            }
            CalculateTax2();
        }

        public void CalculateTax2()
        {
            if (Tax2 != null)
            {
                AmountTax2 = Tax2.CalculateTaxAmount(AmountWithDiscount, 2);
            }
            else
            {
                AmountTax2 = 0;
            }
            CalculateTax3();
        }

        public void CalculateTax3()
        {
            if (Tax3 != null)
            {
                AmountTax3 = Tax3.CalculateTaxAmount(AmountWithDiscount, 2);
            }
            else
            {
                AmountTax3 = 0;
            }
            CalculateAmount();
        }

        /// <summary>
        /// AmountWithDiscount 905, tax amounts 181, 0 and 0, and ChargedExpenses 10 give 1096,
        /// rounded to the customer's digits; the base amount and printable rows are then refreshed.
        /// </summary>
        public void CalculateAmount()
        {
            int rnd = 2;
            if (Customer != null)
                rnd = Customer.Round;
            Amount = Math.Round(AmountWithDiscount + AmountTax1 + AmountTax2 + AmountTax3 + ChargedExpenses, rnd, MidpointRounding.AwayFromZero);
            CalculateAmountBase();
            UpdateRowsToPrint();
        }

        public void UpdateRowsToPrint()
        {
            RaisePropertyChangedEvent("RowsToPrint");
        }

        /// <summary>
        /// Example: Amount 1096 at CurrencyRate 1.1 gives a base amount of 1205.60, and a rate of
        /// zero gives zero.
        /// </summary>
        private void CalculateAmountBase()
        {
            //Base amount
            int rnd = 2;
            if (Customer != null)
                rnd = Customer.Round;
            AmountBase = Math.Round(Amount * CurrencyRate, rnd, MidpointRounding.AwayFromZero);
            CalculateAmountPaid();
        }

        /// <summary>
        /// Performs recalculation of Amount paid and Amount due fields
        /// </summary>
        public void CalculateAmountPaid()
        {
            // Credit notes count as payments in invoice currency: payments of 500 and a credit
            // note of 96 on an amount of 1096 give AmountPaid 596 and AmountDue 500, while a
            // Proforma shows AmountDue 0 whatever was paid.
            AmountPaid = PaymentDetailCollection.Sum(x => x.AmountInvoiceCurrency) + CreditNoteCollection.Sum(x => x.Amount);
            AmountDue = Amount - AmountPaid;
            if (Status == InvoiceStatus.Proforma)
            {
                AmountDue = 0;
            }
            // Job statuses follow the payment state only for ordinary invoices, and each distinct
            // job is corrected once even when several rows refer to it.
            if (!AdvanceInvoice)
            {
                foreach (TranslationJob job in InvoiceDetailCollection.Select(x => x.TranslationJob).Distinct())
                {
                    if (job != null)
                        job.AutoCorrectJobStatus(false);
                }
            }
        }

        /// <summary>
        /// Recounts a job's invoiced volumes and status on request; unlike the removal handler, it
        /// corrects status even on advance invoices.
        /// </summary>
        public void UpdateAvailableJob(TranslationJob job)
        {
            if (job == null)
                return;
            job.CalculateInvoicedVolumes();
            job.AutoCorrectJobStatus(false);
        }
        #region [ Overrided functions ]

        /// <summary>
        /// A new invoice starts dated now and due in 30 days, with Tax1 and Currency taken from the
        /// first user record. The rate is set to 1 after the currency is assigned, and the next
        /// number is drawn for that date with no customer yet.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Date = DateTime.Now;
            Term = Date.AddDays(30);

            User user = this.Session.Query<User>().FirstOrDefault();
            if (user != null && user.DefaultTax != null)
                Tax1 = user.DefaultTax;
            if (user != null && user.Currency != null)
                Currency = user.Currency;
            CurrencyRate = 1;
            DocNum = GetNewNumber(this.Session, this.Date, Customer);
            UpdateNumber();
            DetectPaymentMethods();
        }

        /// <summary>
        /// A copy gets a fresh number and starts as Created; InvoiceFile is marked NonCloneable and
        /// is not carried over.
        /// </summary>
        public override void AfterClone()
        {
            DocNum = GetNewNumber(this.Session, this.Date, Customer);
            UpdateNumber();
            Status = InvoiceStatus.Created;
        }

        #endregion

        /// <summary>
        /// Returns one more than the highest DocNum in this invoice's sequence, or 1 when the
        /// sequence is empty. Candidates are narrowed in order: invoices dated on or after the
        /// reset date, then all but the invoice with currentId, then the same year or month as date
        /// when yearly or monthly reset is on.
        /// </summary>
        public static int GetNewNumber(Session session, DateTime date, Customer cust = null, Guid? currentId = null)
        {
            IQueryable<Invoice> query;

            if (SessionParametersUser.InvoiceNumberResetDate != null)
            {
                DateTime dt = (DateTime)SessionParametersUser.InvoiceNumberResetDate;
                query = session.Query<Invoice>().Where(x => x.Date >= new DateTime(dt.Year, dt.Month, dt.Day));
            }
            else
                query = session.Query<Invoice>();

            if (currentId != null)
                query = query.Where(x => x.Id != currentId);

            if (SessionParametersUser.InvoiceNumberResetEachYear)
                query = query.Where(x => x.Date.Year == date.Year);
            else if (SessionParametersUser.InvoiceNumberResetEachMonth)
                query = query.Where(x => x.Date.Year == date.Year && x.Date.Month == date.Month);
            else
                query = query.AsQueryable();
            
            // Common numbering takes the maximum over all candidates; otherwise only the given
            // customer's invoices count, and with no customer the result is 1. Example: that
            // customer's invoices numbered 2 and 5 give 6.
            int maxnum = 0;
            if (SessionParametersUser.NumberingSystemInvoices == NumberingSystem.CommonPerUserSetting && query.Any())
                maxnum = query.Max(x => x.DocNum);
            else if (cust != null)
            {
                if (query.Any(x => x.Customer.Id == cust.Id))
                    maxnum = query.Where(x => x.Customer.Id == cust.Id).Max(x => x.DocNum);
            }
            // Separated numeration replaces that maximum with one taken over customers in the same
            // NumerationSequence as cust, or sequence 1 when no customer is given, so each
            // sequence counts on its own; per-client numbering also requires the same customer.
            if (IndividualFunctions.SeparatedNumeration)
            {
                if (cust == null && SessionParametersUser.NumberingSystemInvoices == NumberingSystem.CommonPerUserSetting && query.Any())
                    maxnum = query.Where(x => x.Customer != null && x.Customer.NumerationSequence == 1).Max(x => x.DocNum);
                else if (SessionParametersUser.NumberingSystemInvoices == NumberingSystem.CommonPerUserSetting && query.Any())
                    maxnum = query.Where(x => x.Customer != null && x.Customer.NumerationSequence == cust.NumerationSequence).Max(x => x.DocNum);
                else if (cust != null && SessionParametersUser.NumberingSystemInvoices == NumberingSystem.PerClientCode && query.Any())
                    maxnum = query.Where(x => x.Customer != null && x.Customer.Id == cust.Id && x.Customer.NumerationSequence == cust.NumerationSequence).Max(x => x.DocNum);
            }
            return maxnum + 1;
        }

        /// <summary>
        /// Formats the user's pattern with DocNum as {0}, Date as {1}, the customer code (or the
        /// short name if the code is blank) as {2}, and the currency name as {3}. Pattern
        /// "{2}-{0:d3}" with code ABC and DocNum 7 gives ABC-007, and a missing or invalid pattern
        /// falls back to four padded digits, 0007.
        /// </summary>
        public void UpdateNumber()
        {
            string t = SessionParametersUser.InvoiceNumberFormat;
            string c = string.Empty;
            string cur = string.Empty;
            if (Customer != null)
            {
                if (!Customer.Code.IsNullOrWhiteSpace())
                    c = Customer.Code;
                else if (!Customer.NameShort.IsNullOrWhiteSpace())
                    c = Customer.NameShort;
            }
            if (Currency != null)
                cur = Currency.Name;
            try
            {
                Number = String.Format(t, this.DocNum, this.Date, c, cur);
            }
            catch (Exception ex)
            {
                Number = String.Format("{0:d4}", DocNum);
            }
        }

        /// <summary>
        /// Rebuilds every posting from the invoice's current state, so it can run repeatedly: paid
        /// amounts and invoiced volumes are refreshed, existing earnings and mutual exchanges are
        /// deleted, then new ones are added. It returns at once for an invalidated object.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        #region [ Do transactions ]
        public override void DoTransactions()
        {
            if (IsInvalidated)
                return;
            CalculateAmountPaid();

            foreach (TranslationJob job in InvoiceDetailCollection.Where(x => x.TranslationJob != null).Select(x => x.TranslationJob).Distinct())
            {
                job.CalculateInvoicedVolumes();
            }

            // Old postings go first, so repeated runs never double the books.
            if (RegMutualExchangeCollection.Any())
                this.Session.Delete(RegMutualExchangeCollection);
            if (RegEarningCollection.Any())
                this.Session.Delete(RegEarningCollection);

            #region Do mutual exchanges

            // Proforma invoices post nothing, and their earlier postings stay deleted.
            if (this.Status != InvoiceStatus.Proforma)
            {
                // Under invoice-based accounting the net amount, AmountDetails, is booked as
                // translation income dated with the invoice.
                if (SessionParametersUser.EarningAccountingMethod == EarningAccountingMethod.InvoiceBased)
                {
                    RegEarning regEarning = new RegEarning(this.Session)
                    {
                        Id = Guid.NewGuid(),
                        Date = this.Date,
                        Invoice = this,
                        Amount = this.AmountDetails,
                        Currency = this.Currency,
                        AmountBase = this.Amount != 0 ? (this.AmountDetails * this.AmountBase) / this.Amount : this.AmountDetails * this.CurrencyRate,
                        ExpenseIncomeType = this.Session.Query<ExpenseType>().FirstOrDefault(x => x.Id == PredefinedData.IdExpenseIncomeTranslationIncome)
                    };
                    RegEarningCollection.Add(regEarning);
                }

                // Under any method but operation-based the customer is charged the full Amount as a
                // negative mutual-exchange entry, in both invoice and base currency. Under
                // operation-based accounting the jobs have charged the net, so only the rest is added.
                if (SessionParametersUser.EarningAccountingMethod != EarningAccountingMethod.JobBased)
                {
                    RegMutualExchange regMutualExchange = new RegMutualExchange(this.Session)
                    {
                        Id = Guid.NewGuid(),
                        Date = this.Date,
                        Invoice = this,
                        Customer = this.Customer,
                        Amount = -this.Amount,
                        Currency = this.Currency,
                        AmountBase = -this.AmountBase,
                        PartyType = PartyType.Customer
                    };
                    RegMutualExchangeCollection.Add(regMutualExchange);
                }
                else if (SessionParametersUser.EarningAccountingMethod == EarningAccountingMethod.JobBased && Amount - AmountDetails > 0)
                {
                    decimal amount = Amount - AmountDetails;
                    decimal amountBase = amount;
                    if (Amount > 0)
                        amountBase = (amount * AmountBase) / Amount;
                    RegMutualExchange regMutualExchange = new RegMutualExchange(this.Session)
                    {
                        Id = Guid.NewGuid(),
                        Date = Date,
                        Invoice = this,
                        Customer = Customer,
                        Amount = -amount,
                        Currency = Currency,
                        AmountBase = -amountBase,
                        PartyType = PartyType.Customer
                    };
                    RegMutualExchangeCollection.Add(regMutualExchange);
                }

                // Exchange-rate differences on payments are rebuilt after the main postings.
                DoTransactionsCurrencyRates();
            }

            #endregion

            // Refreshes the customer's recent jobs and invoices; skipped when there is no
            // customer.
            Customer?.FillRecentJobsInvoices();

            #region [ Do Google calendar ]

            // The reminder is updated only after a date change and only when the user adds
            // invoices to the scheduler. The event is found by a JobId equal to the invoice Id, so
            // each invoice has at most one event.
            if (flagUpdateScheduler && SessionParametersUser.SchedulerAddInvoices)
            {
                MyEvent sevent = this.Session.Query<MyEvent>().Where(x => x.JobId == this.Id).FirstOrDefault();
                if (sevent == null)
                {
                    sevent = new MyEvent(this.Session);
                    sevent.AfterConstruction();
                    sevent.JobId = this.Id;
                    sevent.Label = 2;
                    sevent.Status = 2;
                }

                // Events edited by hand keep their time and text. Otherwise the event ends at noon
                // on the due date and starts one minute earlier, and the customer's resource is
                // matched by name or created.
                if (!sevent.ManualEditFlag)
                {
                    sevent.EndOn = new DateTime(Term.Year, Term.Month, Term.Day, 12, 0, 0);
                    Resource res = this.Session.Query<Resource>().Where(x => x.Caption == Customer.Name).FirstOrDefault();
                    if (res == null)
                    {
                        res = new Resource(Session) { Caption = Customer.Name };
                        sevent.Resources.Add(res);
                    }
                    else
                    {
                        sevent.Resources.Add(res);
                    }
                    sevent.StartOn = sevent.EndOn.AddMinutes(-1);
                    if (sevent.EndOn < sevent.StartOn)
                    {
                        sevent.EndOn = sevent.StartOn.AddSeconds(1);
                    }
                    string strCust = "";
                    string strCur = "";
                    if (Customer != null)
                        strCust = Customer.Name;
                    if (Currency != null)
                        strCur = Currency.Name;
                    // Subject placeholders are {0} number, {1} date, {2} due date, {3} customer,
                    // {4} amount due with two decimals and {5} currency; a missing or invalid
                    // configured pattern falls back to a fixed one that leaves out the due date.
                    string format = SessionParametersUser.GoogleCalendarTextInvoice;
                    string subj = "";
                    try
                    {
                        subj = String.Format(format, this.Number, this.Date.ToString("d"), this.Term.ToString("d"), strCust, AmountDue.ToString("n2"), strCur);
                    }
                    catch (Exception ex)
                    {
                        format = "Payment over invoice {0} dated {1} for {3} ({4} {5})";
                        subj = String.Format(format, this.Number, this.Date.ToString("d"), this.Term.ToString("d"), strCust, AmountDue.ToString("n2"), strCur);
                    }
                    sevent.Subject = subj;

                }
                // Google Calendar is updated only for events not edited by hand, only outside a
                // bulk recreation of transactions, and only when the user has turned it on.
                if (!sevent.ManualEditFlag && !SessionParameters.RecreatingTransactions && SessionParametersUser.UseGoogleCalendarInvoice)
                    HelpersCalendar.CheckGoogleCalendar(sevent, 2);
            }
            #endregion
        }

        /// <summary>
        /// Books the gain or loss from the rate change between invoicing and each payment. This
        /// happens only under invoice-based accounting and only when the invoice currency differs
        /// from the user's currency. Existing rate-difference earnings are deleted first, so it can
        /// run after every payment edit.
        /// </summary>
        public void DoTransactionsCurrencyRates()
        {
            if (SessionParametersUser.EarningAccountingMethod != EarningAccountingMethod.InvoiceBased)
                return;
            ExpenseType expenseRateDif = this.Session.FindObject<ExpenseType>(new BinaryOperator("Id", PredefinedData.IdExpenseIncomeCurrencyDiff));
            if (expenseRateDif == null)
                return;
            var books = RegEarningCollection.Where(x => x.ExpenseIncomeType == expenseRateDif).ToList();
            if (books.Any())
                this.Session.Delete(books);
            Currency userCurrency = null;
            User user = this.User;
            if (user != null && user.Currency != null)
                userCurrency = user.Currency;
            if (userCurrency == null || this.Currency == userCurrency)
                return;
            foreach (var detail in PaymentDetailCollection)
            {
                if (Amount == 0)
                    continue;
                if (detail.Payment != null)
                {
                    // The paid share is worth AmountInvoiceCurrency × AmountBase / Amount at the
                    // invoice rate, and the line's Amount × the payment's AmountBase / Amount at
                    // the payment rate. Paying 500 of 1000 with AmountBase 1100 gives 550; a 520
                    // line on a payment of 520 with base 572 gives 572, so 22 is booked on the
                    // payment date.
                    decimal amountToExclude = (detail.AmountInvoiceCurrency * AmountBase) / Amount;
                    decimal amountRateDif = (detail.Amount * detail.Payment.AmountBase) / detail.Payment.Amount - amountToExclude;
                    if (amountRateDif != 0)
                    {
                        RegEarning regEarning = new RegEarning(this.Session)
                        {
                            Id = Guid.NewGuid(),
                            Date = detail.Payment.Date,
                            Invoice = this,
                            Amount = amountRateDif,
                            Currency = userCurrency,
                            AmountBase = amountRateDif,
                            ExpenseIncomeType = expenseRateDif
                        };
                        RegEarningCollection.Add(regEarning);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Looks up the rate for the invoice date; without a currency the current rate is kept.
        /// </summary>
        public void DetectCurrencyRate()
        {
            if (Currency != null)
                CurrencyRate = Helpers.Helpers.GetCurrencyRateById(this.Session, Date, Currency.Id);
        }

        /// <summary>
        /// Picks, in order, the customer's default method alone, then every default method in the
        /// invoice currency, then every method in that currency; if none match, PaymentMethods
        /// keeps its value. An invalidated object is left unchanged.
        /// </summary>
        public void DetectPaymentMethods()
        {
            if (IsInvalidated)
                return;
            if (Customer != null && Customer.DefaultPaymentMethod != null)
            {
                PaymentMethods = Customer.DefaultPaymentMethod.Id.ToString();
                return;
            }
            if (this.Currency != null)
            {
                var methods = this.Session.Query<PaymentMethod>().Where(x => x.Currency != null && x.Currency.Id == this.Currency.Id && x.IsDefault).ToList();
                if (methods.Any())
                {
                    PaymentMethods = string.Join(",", methods.Select(x => x.Id.ToString()));
                    return;
                }
                methods = this.Session.Query<PaymentMethod>().Where(x => x.Currency != null && x.Currency.Id == this.Currency.Id).ToList();
                if (methods.Any())
                {
                    PaymentMethods = string.Join(",", methods.Select(x => x.Id.ToString()));
                }
            }
        }

        /// <summary>
        /// Standard adds the customer's StandardTerm days to the date. With N =
        /// DefaultInvoiceDueDateDays, MonthDay gives day N of the next month and SecondMonthDay day
        /// N of the month after: N = 15 turns any March date into 15 April or 15 May. N = 0 gives
        /// the last day of the preceding month, and N larger than the month runs into the next.
        /// With no customer or any other type, the term is 30 days from now, not from the date.
        /// </summary>
        public static DateTime DetectTerm(DateTime date, Customer customer)
        {
            if (customer == null)
                return DateTime.Now.AddDays(30);
            if (customer.DefaultInvoiceDueDateType == InvoiceDefaultDueDateType.DaysFromInvoiceDate)
                return date.AddDays(customer.StandardTerm);
            else if (customer.DefaultInvoiceDueDateType == InvoiceDefaultDueDateType.MonthDay)
            {
                DateTime dt = date.AddMonths(1);
                dt = new DateTime(dt.Year, dt.Month, 1);
                dt = dt.AddDays(customer.DefaultInvoiceDueDateDays - 1);
                return dt;
            }
            else if (customer.DefaultInvoiceDueDateType == InvoiceDefaultDueDateType.SecondMonthDay)
            {
                DateTime dt = date.AddMonths(2);
                dt = new DateTime(dt.Year, dt.Month, 1);
                dt = dt.AddDays(customer.DefaultInvoiceDueDateDays - 1);
                return dt;
            }
            return DateTime.Now.AddDays(30);
        }

        /// <summary>
        /// Fills the invoice from translation jobs. Customer and currency come from the first job
        /// and are fetched again by key so they belong to this invoice's session; number, rate,
        /// term and payment methods then follow. An empty list leaves the header unchanged.
        /// </summary>
        public void CreateOnBasisOfTranslationProject(List<TranslationJob> jobs)
        {
            if (jobs.Count > 0)
            {
                if (jobs[0].Customer != null)
                {
                    Customer customer = this.Session.GetObjectByKey<Customer>(jobs[0].Customer.Id);
                    if (customer != null)
                        Customer = customer;
                }
                DocNum = GetNewNumber(this.Session, Date, Customer);
                if (jobs[0].Currency != null)
                    Currency = this.Session.GetObjectByKey<Currency>(jobs[0].Currency.Id);
                DetectCurrencyRate();
                Term = DetectTerm(Date, Customer);
                // The customer's default method wins when both customer and currency are known;
                // otherwise every method in the invoice currency is listed.
                if (Customer != null && Currency != null && Customer.DefaultPaymentMethod != null)
                {
                    PaymentMethods = Customer.DefaultPaymentMethod.Id.ToString();
                }
                else
                {
                    var methodIds = this.Session.Query<PaymentMethod>().Where(x => x.Currency == this.Currency).Select(x => x.Id.ToString());
                    if (methodIds.Any())
                        PaymentMethods = string.Join(",", methodIds);
                }
            }

            // One row per job, with Sort numbered from the current row count so rows keep the
            // order of the jobs.
            foreach (var job in jobs)
            {
                InvoiceDetail detail = new InvoiceDetail(this.Session);
                detail.AfterConstruction();
                detail.Id = Guid.NewGuid();
                detail.Sort = InvoiceDetailCollection.Count + 1;
                detail.Invoice = this;
                detail.TranslationJob = this.Session.GetObjectByKey<TranslationJob>(job.Id);
                InvoiceDetailCollection.Add(detail);

                if (job.ExpenseCollection.Any())
                {
                    // For each expense with a currency, a row amount is computed by converting the
                    // expense into the invoice currency at the invoice date.
                    foreach (var expense in job.ExpenseCollection)
                    {
                        if (Currency != null && expense.Currency != null)
                        {
                            InvoiceDetail detailExp = new InvoiceDetail(this.Session);
                            detailExp.AfterConstruction();
                            detailExp.Id = Guid.NewGuid();
                            detailExp.Sort = InvoiceDetailCollection.Count + 1;
                            detailExp.Invoice = this;
                            detailExp.Amount = Helpers.Helpers.CurrencyCast(this.Session, this.Date, expense.Amount, expense.Currency.Id, Currency.Id);
                        }
                    }
                }
            }

            // Recalculates from the base amount onward, which also refreshes the paid and due
            // amounts.
            CalculateAmountBase();
        }

        /// <summary>
        /// Derives the status from payments unless the invoice was rejected. With Amount 1096,
        /// paying 1096 or more gives Paid, paying 596 gives PartiallyPaid, and falling back to 0
        /// turns Paid or PartiallyPaid into Sent. Any other status with nothing paid is kept.
        /// </summary>
        public void AutoCorrectStatus()
        {
            if (Status == InvoiceStatus.Rejected || Status == InvoiceStatus.PartiallyRejected)
                return;
            if (AmountPaid >= Amount && AmountPaid > 0)
            {
                Status = InvoiceStatus.Paid;
            }
            else if (AmountPaid > 0 && AmountPaid < Amount)
            {
                Status = InvoiceStatus.PartiallyPaid;
            }
            else if (Status == InvoiceStatus.Paid || Status == InvoiceStatus.PartiallyPaid)
            {
                if (AmountPaid == 0)
                    Status = InvoiceStatus.Sent;
            }
        }

        #region [ Overrided functions ]
        /// <summary>
        /// Before deletion, entries carrying this invoice's Id are removed from the
        /// InvoiceCollection of each linked mail message, with errors ignored so one failing
        /// message does not stop the deletion; notifications that point at the invoice are deleted
        /// too.
        /// </summary>
        protected override void OnDeleting()
        {
            base.OnDeleting();
            foreach (MailSenderMessage mailMessage in MailMessageCollection)
            {
                try
                {
                    this.Session.Delete(mailMessage.InvoiceCollection.Where(x => x.Id == this.Id).ToList());
                }
                catch
                {

                }
            }
            var notifications = this.Session.Query<MyNotification>().Where(x => x.Invoice == this).ToList();
            if (notifications.Any())
                this.Session.Delete(notifications);
        }
        #endregion
    }
}
