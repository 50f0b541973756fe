/*
 * Mutual settlement register record: each row holds a date, an amount in its Currency and the same
 * amount in base currency, plus links to source documents of several types and to a customer or
 * contractor. XPO persists the stored fields through SetPropertyValue, which also raises change
 * notifications. Document and Party are computed read-only strings built from whichever link is
 * set. Both test their links in a fixed order, so if a row links to more than one document or
 * party, the first match in that order wins.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using System;

namespace NorneVio.Module.BusinessObjects.Reg
{
    [NavigationItem("Reports"), XafDisplayName("Mutual settlement"),
    VisibleInDashboards(true), VisibleInReports(true),
    ImageName("reg.reg_mutual")]
    public class RegMutualExchange : EntityBase
    {
        private TranslationJob fTranslationJob;
        private Payment fPayment;
        private DateTime fDate;
        private Customer fCustomer;
        private Contractor fContractor;
        private decimal fAmount;
        private Currency fCurrency;
        private decimal fAmountBase;
        private TranslationAssignment fTranslationAssignment;
        /// <summary>
        /// Stored as its own value; Party below does not read it, so it is not derived from which
        /// link is filled.
        /// </summary>
        private PartyType fPartyType;
        private PaymentOut fPaymentOut;
        private Invoice fInvoice;
        private InvoiceIn fInvoiceIn;
        private CreditNote fCreditNote;

        [Association, VisibleInListView(false)]
        public TranslationJob TranslationJob { get => fTranslationJob; set => SetPropertyValue(nameof(TranslationJob), ref fTranslationJob, value); }
        [Association, VisibleInListView(false)]
        public Payment Payment { get => fPayment; set => SetPropertyValue(nameof(Payment), ref fPayment, value); }
        public DateTime Date { get => fDate; set => SetPropertyValue(nameof(Date), ref fDate, value); }
        [Association, VisibleInListView(false)]
        public Customer Customer { get => fCustomer; set => SetPropertyValue(nameof(Customer), ref fCustomer, value); }
        [Association, VisibleInListView(false)]
        public Contractor Contractor { get => fContractor; set => SetPropertyValue(nameof(Contractor), ref fContractor, value); }

        public decimal Amount { get => fAmount; set => SetPropertyValue(nameof(Amount), ref fAmount, value); }
        [Association]
        public Currency Currency { get => fCurrency; set => SetPropertyValue(nameof(Currency), ref fCurrency, value); }

        [XafDisplayName("Amount (base cur)")]
        public decimal AmountBase { get => fAmountBase; set => SetPropertyValue(nameof(AmountBase), ref fAmountBase, value); }

        [Association, VisibleInListView(false)]
        public TranslationAssignment TranslationAssignment { get => fTranslationAssignment; set => SetPropertyValue(nameof(TranslationAssignment), ref fTranslationAssignment, value); }

        [XafDisplayName("Party type")]
        public PartyType PartyType { get => fPartyType; set => SetPropertyValue(nameof(PartyType), ref fPartyType, value); }
        [Association, VisibleInListView(false)]
        public PaymentOut PaymentOut { get => fPaymentOut; set => SetPropertyValue(nameof(PaymentOut), ref fPaymentOut, value); }

        [Association, VisibleInListView(false)]
        public Invoice Invoice { get => fInvoice; set => SetPropertyValue(nameof(Invoice), ref fInvoice, value); }
        [Association, VisibleInListView(false)]
        public InvoiceIn InvoiceIn { get => fInvoiceIn; set => SetPropertyValue(nameof(InvoiceIn), ref fInvoiceIn, value); }
        [Association, VisibleInListView(false)]
        public CreditNote CreditNote { get => fCreditNote; set => SetPropertyValue(nameof(CreditNote), ref fCreditNote, value); }

        /// <summary>
        /// Returns the Str of the first non-null link in the order job, incoming payment, outgoing
        /// payment, assignment, invoice, incoming invoice, credit note, and an empty string when
        /// none is set; RegEarning.Document uses a different order and checks the assignment
        /// second.
        /// </summary>
        [XafDisplayName("Document")]
        public string Document
        {
            get
            {
                if (TranslationJob != null) return TranslationJob.Str;
                if (Payment != null) return Payment.Str;
                if (PaymentOut != null) return PaymentOut.Str;
                if (TranslationAssignment != null) return TranslationAssignment.Str;
                if (Invoice != null) return Invoice.Str;
                if (InvoiceIn != null) return InvoiceIn.Str;
                if (CreditNote != null) return CreditNote.Str;
                return string.Empty;
            }
        }

        /// <summary>
        /// An outgoing payment's own Party wins over Customer and Contractor, so a row with both
        /// PaymentOut and Customer shows the payment's party; customers show Name and contractors
        /// FullName, and a row with none of the three shows an empty string.
        /// </summary>
        [XafDisplayName("Party")]
        public string Party { get 
        {
                if (PaymentOut != null) return PaymentOut.Party;
                if (Customer != null) return Customer.Name;
                if (Contractor != null) return Contractor.FullName;
                return string.Empty;
            }
        }

        /// <summary>
        /// XPO constructor; the session ties the object to its unit of work for loading and saving.
        /// </summary>
        public RegMutualExchange(Session session) : base(session) { }
    }
}
