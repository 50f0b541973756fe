/*
 * Ledger register record for income and expenses: each row holds a date, an amount with its
 * currency and base-currency value, an expense/income type, and links to the source document it
 * came from. Read-only properties build display columns from whichever document link is filled.
 * They check links in the same order (job, assignment, expense, other income, incoming payment,
 * outgoing payment, invoice, incoming invoice, credit note), so the first non-null link decides
 * all of them alike. Date feeds both calendar Year/Month and a financial-year view shifted by the
 * user's financial-year start. Most getters return empty values once the object is disposed or
 * invalidated, so they do not touch its links.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using System;

namespace NorneVio.Module.BusinessObjects.Reg
{
    [NavigationItem("Reports"), XafDisplayName("Ledger"),
      VisibleInDashboards(true), VisibleInReports(true),
      ImageName("reg.reg_earning")]
    public class RegEarning : EntityBase
    {
        private TranslationJob fTranslationJob;
        private Invoice fInvoice;
        private InvoiceIn fInvoiceIn;
        private IncomeOther fIncomeOther;
        private Expense fExpense;
        private Payment fPayment;
        private PaymentOut fPaymentOut;
        private TranslationAssignment fTranslationAssignment;
        private CreditNote fCreditNote;
        private DateTime fDate;
        private decimal fAmount;
        private Currency fCurrency;
        /// <summary>
        /// One ExpenseType reference serves as either the expense or the income category, as its
        /// display name says.
        /// </summary>
        private ExpenseType fExpenseIncomeType;
        private decimal fAmountBase;

        public RegEarning(Session session) : base(session) { }

        [Association, VisibleInListView(false)]
        public TranslationJob TranslationJob { get => fTranslationJob; set => SetPropertyValue(nameof(TranslationJob), ref fTranslationJob, value); }
        [Association, VisibleInListView(false)]
        public Invoice Invoice { get => fInvoice; set => SetPropertyValue(nameof(Invoice), ref fInvoice, value); }
        [Association, VisibleInListView(false)]
        public InvoiceIn InvoiceIn { get => fInvoiceIn; set => SetPropertyValue(nameof(InvoiceIn), ref fInvoiceIn, value); }
        [Association, VisibleInListView(false)]
        public IncomeOther IncomeOther { get => fIncomeOther; set => SetPropertyValue(nameof(IncomeOther), ref fIncomeOther, value); }
        [Association, VisibleInListView(false)]
        public Expense Expense { get => fExpense; set => SetPropertyValue(nameof(Expense), ref fExpense, value); }
        [Association, VisibleInListView(false)]
        public Payment Payment { get => fPayment; set => SetPropertyValue(nameof(Payment), ref fPayment, value); }
        [Association, VisibleInListView(false)]
        public PaymentOut PaymentOut { get => fPaymentOut; set => SetPropertyValue(nameof(PaymentOut), ref fPaymentOut, value); }
        [Association, VisibleInListView(false)]
        public TranslationAssignment TranslationAssignment { get => fTranslationAssignment; set => SetPropertyValue(nameof(TranslationAssignment), ref fTranslationAssignment, value); }
        [Association, VisibleInListView(false)]
        public CreditNote CreditNote { get => fCreditNote; set => SetPropertyValue(nameof(CreditNote), ref fCreditNote, value); }
        public DateTime Date { get => fDate; set => SetPropertyValue(nameof(Date), ref fDate, value); }

        /// <summary>
        /// Shifts Date back by the distance from 1 January to the financial-year start, so
        /// financial months count from that start: with a start of 1 April, 2023-05-10 minus 90
        /// days is 2023-02-09, financial year 2023 month 2, while 2023-02-15 becomes 2022-11-17,
        /// financial year 2022 month 11.
        /// </summary>
        [XafDisplayName("Date in financial year"), VisibleInDetailView(false), VisibleInListView(false)]
        public DateTime FinancialYearDate
        {
            get
            {
                // Disposed or invalidated objects yield DateTime.MinValue, so FinancialYear and
                // FinancialMonth both read as 1 for them.
                if (IsDisposed || IsInvalidated) return DateTime.MinValue;
                // Only the month and day of this setting are used; its year is replaced by Date's
                // year.
                DateTime finYearStart = SessionParametersUser.FinancialYearStart;
                DateTime searchedYearStart = new DateTime(Date.Year, 1, 1);
                // The offset is counted within Date's own year, so it can differ by a day across
                // leap years: 1 January to 1 April is 90 days in 2023 but 91 in 2024.
                TimeSpan days = new DateTime(Date.Year, finYearStart.Month, finYearStart.Day) - searchedYearStart;
                return Date.AddDays(-days.TotalDays);
            }
        }

        [XafDisplayName("Financial year"), VisibleInDetailView(false), VisibleInListView(false)]
        public int FinancialYear { get => FinancialYearDate.Year; }

        [XafDisplayName("Financial month"), VisibleInDetailView(false), VisibleInListView(false)]
        public int FinancialMonth { get => FinancialYearDate.Month; }

        /// <summary>
        /// Year and Month are plain calendar values, unlike the financial pair above.
        /// </summary>
        [XafDisplayName("Year"), VisibleInDetailView(false), VisibleInListView(false)]
        public int Year { get => Date.Year; }

        [XafDisplayName("Month"), VisibleInDetailView(false), VisibleInListView(false)]
        public int Month { get => Date.Month; }

        public decimal Amount { get => fAmount; set => SetPropertyValue(nameof(Amount), ref fAmount, value); }

        [Association]
        public Currency Currency { get => fCurrency; set => SetPropertyValue(nameof(Currency), ref fCurrency, value); }

        [Association, XafDisplayName("Expense/income type")]
        public ExpenseType ExpenseIncomeType { get => fExpenseIncomeType; set => SetPropertyValue(nameof(ExpenseIncomeType), ref fExpenseIncomeType, value); }

        [XafDisplayName("Amount (base cur)")]
        public decimal AmountBase { get => fAmountBase; set => SetPropertyValue(nameof(AmountBase), ref fAmountBase, value); }

        [XafDisplayName("Document")]
        public string Document
        {
            get
            {
                if (IsDisposed || IsInvalidated) return String.Empty;
                // Any exception while reading a linked document's Str is caught and shown as an
                // empty string, so a failing link does not break the list or report.
                try
                {
                    if (TranslationJob != null) return TranslationJob.Str;
                    if (TranslationAssignment != null) return TranslationAssignment.Str;
                    if (Expense != null) return Expense.Str;
                    if (IncomeOther != null) return IncomeOther.Str;
                    if (Payment != null) return Payment.Str;
                    if (PaymentOut != null) return PaymentOut.Str;
                    if (Invoice != null) return Invoice.Str;
                    if (InvoiceIn != null) return InvoiceIn.Str;
                    if (CreditNote != null) return CreditNote.Str;
                }
                catch (Exception)
                {
                    return "";
                }
                return "";
            }
        }

        [XafDisplayName("Document type")]
        public string DocumentType
        {
            get
            {
                if (IsDisposed || IsInvalidated) return String.Empty;
                // Captions are looked up by full type name in the application model, so renaming
                // or moving a document class needs these strings changed too.
                if (TranslationJob != null) return CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Doc.TranslationJob");
                if (TranslationAssignment != null) return CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Doc.TranslationAssignment");
                if (Expense != null) return CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Doc.Expense");
                if (IncomeOther != null) return CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Doc.IncomeOther");
                if (Payment != null) return CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Doc.Payment");
                if (PaymentOut != null) return CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Doc.PaymentOut");
                if (Invoice != null) return CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Doc.Invoice");
                if (InvoiceIn != null) return CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Doc.InvoiceIn");
                if (CreditNote != null) return CaptionHelper.GetClassCaption("NorneVio.Module.BusinessObjects.Doc.CreditNote");
                return "";
            }
        }

        [XafDisplayName("Document number"), VisibleInListView(false)]
        public string DocumentNumber
        {
            get
            {
                if (IsDisposed || IsInvalidated) return String.Empty;
                // Some documents expose a string Number and others a DocNum converted with
                // ToString, so the column mixes both formats.
                if (TranslationJob != null) return TranslationJob.Number;
                if (TranslationAssignment != null) return TranslationAssignment.Number;
                if (Expense != null) return Expense.DocNum.ToString();
                if (IncomeOther != null) return IncomeOther.DocNum.ToString();
                if (Payment != null) return Payment.DocNum.ToString();
                if (PaymentOut != null) return PaymentOut.DocNum.ToString();
                if (Invoice != null) return Invoice.Number;
                if (InvoiceIn != null) return InvoiceIn.Number;
                if (CreditNote != null) return CreditNote.DocNum.ToString();
                return String.Empty;
            }
        }

        /// <summary>
        /// Returns the party for every document type: customer names for sales documents,
        /// contractor names for assignments and incoming invoices, the payee for expenses and the
        /// outgoing payment's Party.
        /// </summary>
        [XafDisplayName("Party name")]
        public string Customer
        {
            get
            {
                if (IsDisposed || IsInvalidated) return String.Empty;
                // The null-conditional operators return null, not an empty string, when the linked
                // document has no customer or contractor.
                if (TranslationJob != null) return TranslationJob.Customer?.Name;
                if (TranslationAssignment != null) return TranslationAssignment.Contractor?.Name;
                if (Expense != null) return Expense.Payee;
                // No party field of other income is read here, so its Str, the same text as
                // Document, fills the column.
                if (IncomeOther != null) return IncomeOther.Str;
                if (Payment != null) return Payment.Customer?.Name;
                if (PaymentOut != null) return PaymentOut.Party;
                if (Invoice != null) return Invoice.Customer?.Name;
                if (InvoiceIn != null) return InvoiceIn.Contractor?.Name;
                if (CreditNote != null) return CreditNote.Customer?.Name;
                return "";
            }
        }
        /// <summary>
        /// Only customer-side documents have a category; rows linked to any other document get an
        /// empty string, and the result is null when the customer or its category is missing.
        /// </summary>
        [XafDisplayName("Party category")]
        public string CustomerCategory
        {
            get
            {
                if (IsDisposed || IsInvalidated) return String.Empty;
                if (TranslationJob != null) return TranslationJob.Customer?.Category?.Name;
                if (Payment != null) return Payment.Customer?.Category?.Name;
                if (Invoice != null) return Invoice.Customer?.Category?.Name;
                if (CreditNote != null) return CreditNote.Customer?.Category?.Name;
                return "";
            }
        }

        /// <summary>
        /// Follows the same link order as Document, so the notes always come from the document that
        /// Document shows.
        /// </summary>
        [XafDisplayName("Notes")]
        public string Notes
        {
            get
            {
                if (IsDisposed || IsInvalidated) return String.Empty;
                if (TranslationJob != null) return TranslationJob.Notes;
                if (TranslationAssignment != null) return TranslationAssignment.Notes;
                if (Expense != null) return Expense.Notes;
                if (IncomeOther != null) return IncomeOther.Notes;
                if (Payment != null) return Payment.Notes;
                if (PaymentOut != null) return PaymentOut.Notes;
                if (Invoice != null) return Invoice.Notes;
                if (InvoiceIn != null) return InvoiceIn.Notes;
                if (CreditNote != null) return CreditNote.Notes;
                return "";
            }
        }
    }
}
