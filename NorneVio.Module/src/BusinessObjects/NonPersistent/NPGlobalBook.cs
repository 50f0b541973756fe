/*
 * Describes one row of an overview book that lists documents of every kind side by side. A row has
 * a document type tag, shared columns such as number, date, party and amounts, and one reference
 * per document class, hidden in the list view. Nothing in the class fills these values: whoever
 * builds the rows sets them, and each setter only stores the value and raises PropertyChanged with
 * the property's name. The object space link and the empty IXafEntityObject hooks let XAF host the
 * row as a non-persistent object.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using System;
using System.ComponentModel;
using NorneVio.Module.BusinessObjects.Doc;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent()]
    [NavigationItem("Workspace")]
    [ImageName("reg.book")]
    [XafDisplayName("Global book")]
    [VisibleInDashboards(true)]
    [VisibleInReports(true)]
    public class NPGlobalBook:IObjectSpaceLink,IXafEntityObject,INotifyPropertyChanged
    {
        private IObjectSpace objectSpace;

        /// <summary>
        /// One backing field per document class. Together with the DocumentType tag, these let a
        /// row refer back to its source document.
        /// </summary>
        private TranslationJob fTranslationJob;

        private TranslationProject fTranslationProject;

        private Quote fQuote;

        private Invoice fInvoice;

        private InvoiceIn fInvoiceIn;

        private Payment fPayment;

        private PaymentOut fPaymentOut;

        private TranslationAssignment fTranslationAssignment;

        private CreditNote fCreditNote;

        private Expense fExpense;

        private IncomeOther fIncomeOther;

        /// <summary>
        /// Backing fields for the columns that all document kinds share and that the list view
        /// shows.
        /// </summary>
        private NorneVio.Module.BusinessObjects.Enums.DocumentType fDocumentType;

        private String fNumber;

        private DateTime fDate;

        private DateTime? fTerm;

        private String fParty;

        private Decimal fAmount;

        private NorneVio.Module.BusinessObjects.Spr.Currency fCurrency;

        private Decimal fAmountBase;

        private Decimal fVolume;

        private String fResponsiblePerson;

        /// <summary>
        /// All setters use this. The string passed must match the property name exactly, or bound
        /// editors will not refresh that column.
        /// </summary>
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Leaves every field at its default: null references, zero amounts and DateTime.MinValue
        /// for Date.
        /// </summary>
        public NPGlobalBook()
        {

        }

        /// <summary>
        /// The row identifier is hidden from the UI and set by whoever creates the row; the class
        /// itself never assigns it.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Guid ID { get; set; }

        /// <summary>
        /// Each document reference is hidden only in the list view, so the list shows just the
        /// shared columns while the detail view still shows the reference.
        /// </summary>
        [XafDisplayName("Translation job")]
        [VisibleInListView(false)]
        public TranslationJob TranslationJob
        {
            get { return fTranslationJob; }
            set
            {
                fTranslationJob = value;
                OnPropertyChanged("TranslationJob");
            }
        }

        [XafDisplayName("Translation project")]
        [VisibleInListView(false)]
        public TranslationProject TranslationProject
        {
            get { return fTranslationProject; }
            set
            {
                fTranslationProject = value;
                OnPropertyChanged("TranslationProject");
            }
        }

        [XafDisplayName("Quote")]
        [VisibleInListView(false)]
        public Quote Quote
        {
            get { return fQuote; }
            set
            {
                fQuote = value;
                OnPropertyChanged("Quote");
            }
        }

        [XafDisplayName("Invoice")]
        [VisibleInListView(false)]
        public Invoice Invoice
        {
            get { return fInvoice; }
            set
            {
                fInvoice = value;
                OnPropertyChanged("Invoice");
            }
        }

        [XafDisplayName("Invoice incoming")]
        [VisibleInListView(false)]
        public InvoiceIn InvoiceIn
        {
            get { return fInvoiceIn; }
            set
            {
                fInvoiceIn = value;
                OnPropertyChanged("InvoiceIn");
            }
        }

        [XafDisplayName("Payment incoming")]
        [VisibleInListView(false)]
        public Payment Payment
        {
            get { return fPayment; }
            set
            {
                fPayment = value;
                OnPropertyChanged("Payment");
            }
        }

        [XafDisplayName("Payment outgoing")]
        [VisibleInListView(false)]
        public PaymentOut PaymentOut
        {
            get { return fPaymentOut; }
            set
            {
                fPaymentOut = value;
                OnPropertyChanged("PaymentOut");
            }
        }

        [XafDisplayName("Translation assignment")]
        [VisibleInListView(false)]
        public TranslationAssignment TranslationAssignment
        {
            get { return fTranslationAssignment; }
            set
            {
                fTranslationAssignment = value;
                OnPropertyChanged("TranslationAssignment");
            }
        }

        [XafDisplayName("Credit note")]
        [VisibleInListView(false)]
        public CreditNote CreditNote
        {
            get { return fCreditNote; }
            set
            {
                fCreditNote = value;
                OnPropertyChanged("CreditNote");
            }
        }

        [XafDisplayName("Other expense")]
        [VisibleInListView(false)]
        public Expense Expense
        {
            get { return fExpense; }
            set
            {
                fExpense = value;
                OnPropertyChanged("Expense");
            }
        }

        [XafDisplayName("Other income")]
        [VisibleInListView(false)]
        public IncomeOther IncomeOther
        {
            get { return fIncomeOther; }
            set
            {
                fIncomeOther = value;
                OnPropertyChanged("IncomeOther");
            }
        }

        /// <summary>
        /// Tags which kind of document the row stands for. Nothing here checks that it agrees with
        /// the reference that is set.
        /// </summary>
        [XafDisplayName("Document type")]
        public NorneVio.Module.BusinessObjects.Enums.DocumentType DocumentType
        {
            get { return fDocumentType; }
            set
            {
                fDocumentType = value;
                OnPropertyChanged("DocumentType");
            }
        }

        /// <summary>
        /// Stored as text, so any document's numbering can be shown as it is.
        /// </summary>
        [XafDisplayName("Number")]
        public String Number
        {
            get { return fNumber; }
            set
            {
                fNumber = value;
                OnPropertyChanged("Number");
            }
        }

        /// <summary>
        /// Unlike Term, Date is not nullable, so a row whose Date is never set shows
        /// DateTime.MinValue.
        /// </summary>
        [XafDisplayName("Date")]
        public DateTime Date
        {
            get { return fDate; }
            set
            {
                fDate = value;
                OnPropertyChanged("Date");
            }
        }

        /// <summary>
        /// Null leaves the cell empty for rows whose document has no deadline or payment term.
        /// </summary>
        [XafDisplayName("Term")]
        [ToolTip("Deadline for jobs, projects, assignments, or payment term for invoices")]
        public DateTime? Term
        {
            get { return fTerm; }
            set
            {
                fTerm = value;
                OnPropertyChanged("Term");
            }
        }

        /// <summary>
        /// Plain text rather than a reference, so one column can hold any kind of counterparty.
        /// </summary>
        [XafDisplayName("Party")]
        public String Party
        {
            get { return fParty; }
            set
            {
                fParty = value;
                OnPropertyChanged("Party");
            }
        }

        /// <summary>
        /// Amount is in the row's own Currency. Only AmountBase can be summed meaningfully across
        /// rows in different currencies.
        /// </summary>
        [XafDisplayName("Amount")]
        public Decimal Amount
        {
            get { return fAmount; }
            set
            {
                fAmount = value;
                OnPropertyChanged("Amount");
            }
        }

        [XafDisplayName("Currency")]
        public NorneVio.Module.BusinessObjects.Spr.Currency Currency
        {
            get { return fCurrency; }
            set
            {
                fCurrency = value;
                OnPropertyChanged("Currency");
            }
        }

        /// <summary>
        /// Stored as given; it is not converted here from Amount and Currency.
        /// </summary>
        [XafDisplayName("Amount in base currency")]
        public Decimal AmountBase
        {
            get { return fAmountBase; }
            set
            {
                fAmountBase = value;
                OnPropertyChanged("AmountBase");
            }
        }

        /// <summary>
        /// Stays at zero unless the row builder sets it.
        /// </summary>
        [ToolTip("Only for projects, jobs, quotes and assignments")]
        [XafDisplayName("Volume")]
        public Decimal Volume
        {
            get { return fVolume; }
            set
            {
                fVolume = value;
                OnPropertyChanged("Volume");
            }
        }

        /// <summary>
        /// Plain text, not a reference to a user or employee object.
        /// </summary>
        [XafDisplayName("Responsible person")]
        public String ResponsiblePerson
        {
            get { return fResponsiblePerson; }
            set
            {
                fResponsiblePerson = value;
                OnPropertyChanged("ResponsiblePerson");
            }
        }

        #region IXafEntityObject
        /// <summary>
        /// The IXafEntityObject hooks are empty: a new or loaded row gets no default values, and
        /// saving does nothing.
        /// </summary>
        void IXafEntityObject.OnCreated()
        { }

        void IXafEntityObject.OnLoaded()
        { }

        void IXafEntityObject.OnSaving()
        { }
        #endregion


        #region IObjectSpaceLink
        /// <summary>
        /// Stored for XAF; no member of this class reads it.
        /// </summary>
        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }
        #endregion


        #region Property Change Event
        /// <summary>
        /// OnPropertyChanged raises this after each setter stores its value. There is no check for
        /// an unchanged value, so assigning the same value still notifies.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
