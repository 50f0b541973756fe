/*
 * Ledger entry for one movement on an account, recording its date, payment method, amount in its
 * currency and in the base currency, and a link to an incoming Payment or an outgoing PaymentOut.
 * The document, type, number, party and notes columns are read-only values computed from whichever
 * payment is linked, checking Payment first. FinancialYearDate shifts Date back by the offset of
 * the user's financial-year start, so that FinancialYear and FinancialMonth group entries by
 * financial period.
 */
using System;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.BusinessObjects.Reg
{
    [NavigationItem("Reports")]
    [XafDisplayName("Book of accounts")]
    [VisibleInDashboards(true)]
    [VisibleInReports(true)]
    [ImageName("reg.account")]
    public class RegAccount : EntityBase
    {
        public RegAccount(Session session) : base(session)
        {
        }

        #region Properties

        /// <summary>
        /// The getters below test Payment before PaymentOut, so if both are set, the incoming
        /// payment supplies the document details.
        /// </summary>
        [Association]
        [VisibleInListView(false)]
        public Payment Payment
        {
            get => fPayment;
            set => SetPropertyValue(nameof(Payment), ref fPayment, value);
        }

        [Association]
        [VisibleInListView(false)]
        public PaymentOut PaymentOut
        {
            get => fPaymentOut;
            set => SetPropertyValue(nameof(PaymentOut), ref fPaymentOut, value);
        }

        public DateTime Date
        {
            get => fDate;
            set => SetPropertyValue(nameof(Date), ref fDate, value);
        }

        [XafDisplayName("Date in financial year")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public DateTime FinancialYearDate
        {
            get
            {
                // A disposed or invalidated object returns DateTime.MinValue, which makes
                // FinancialYear and FinancialMonth both 1.
                if (IsDisposed || this.IsInvalidated)
                    return DateTime.MinValue;

                // Only the Month and Day of the session's financial-year start are used; the year
                // always comes from Date.
                var sessionParametersFinancialYearStart = SessionParametersUser.FinancialYearStart;

                var yearStart = new DateTime(Date.Year, 1, 1);

                var financialYearStart = new DateTime(Date.Year, sessionParametersFinancialYearStart.Month,
                    sessionParametersFinancialYearStart.Day);

                // The offset is the number of days from 1 January to the financial-year start in
                // Date's own year. Example: a 1 April start in a non-leap year gives 90 days. 15
                // May then moves back to 14 February, which is financial month 2. 10 March moves
                // back to 10 December of the previous calendar year, so FinancialYear is the year
                // in which that financial year began.
                var daysToSubtract = (financialYearStart - yearStart).TotalDays;

                return Date.AddDays(-daysToSubtract);
            }
        }

        [XafDisplayName("Financial year")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public int FinancialYear => FinancialYearDate.Year;

        [XafDisplayName("Financial month")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public int FinancialMonth => FinancialYearDate.Month;

        [Association]
        [XafDisplayName("Account")]
        public PaymentMethod Account
        {
            get => fAccount;
            set => SetPropertyValue(nameof(Account), ref fAccount, value);
        }

        public decimal Amount
        {
            get => fAmount;
            set => SetPropertyValue(nameof(Amount), ref fAmount, value);
        }

        [Association]
        public Currency Currency
        {
            get => fCurrency;
            set => SetPropertyValue(nameof(Currency), ref fCurrency, value);
        }

        /// <summary>
        /// AmountBase is stored as given; nothing here derives it from Amount and Currency.
        /// </summary>
        [XafDisplayName("Amount (base cur)")]
        public decimal AmountBase
        {
            get => fAmountBase;
            set => SetPropertyValue(nameof(AmountBase), ref fAmountBase, value);
        }

        [XafDisplayName("Document")]
        public string Document
        {
            get
            {
                if (IsDisposed || this.IsInvalidated)
                    return string.Empty;

                // Any exception thrown while reading Str is caught, and the column shows an empty
                // string instead of the error propagating.
                try
                {
                    if (Payment != null)
                        return Payment.Str;
                    if (PaymentOut != null)
                        return PaymentOut.Str;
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
                if (IsDisposed || this.IsInvalidated)
                    return string.Empty;

                // The caption comes from the application model for the class, so it follows any
                // renamed or localized class caption.
                if (Payment != null)
                    return CaptionHelper.GetClassCaption(typeof(Payment).FullName);
                if (PaymentOut != null)
                    return CaptionHelper.GetClassCaption(typeof(PaymentOut).FullName);
                return "";
            }
        }

        [XafDisplayName("Document number")]
        [VisibleInListView(false)]
        public string DocumentNumber
        {
            get
            {
                if (IsDisposed || this.IsInvalidated)
                    return string.Empty;

                if (Payment != null)
                    return Payment.DocNum.ToString();
                if (PaymentOut != null)
                    return PaymentOut.DocNum.ToString();

                return string.Empty;
            }
        }

        [XafDisplayName("Party name")]
        public string Customer
        {
            get
            {
                if (IsDisposed || this.IsInvalidated)
                    return string.Empty;

                // Incoming payments give the linked Customer's name, which is null when no
                // customer is set. Outgoing payments give their Party text directly.
                if (Payment != null)
                    return Payment.Customer?.Name;
                if (PaymentOut != null)
                    return PaymentOut.Party;
                return "";
            }
        }

        [XafDisplayName("Notes")]
        public string Notes
        {
            get
            {
                if (IsDisposed || this.IsInvalidated)
                    return string.Empty;

                if (Payment != null)
                    return Payment.Notes;
                if (PaymentOut != null)
                    return PaymentOut.Notes;
                return "";
            }
        }

        #endregion

        #region Variable

        private Payment fPayment;
        private PaymentOut fPaymentOut;
        private DateTime fDate;
        private PaymentMethod fAccount;
        private decimal fAmount;
        private Currency fCurrency;
        private decimal fAmountBase;

        #endregion
    }
}
