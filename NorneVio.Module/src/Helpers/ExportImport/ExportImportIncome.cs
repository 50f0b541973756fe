/*
 * Flat transfer records for the money side of the bundle: other income, customer invoices,
 * incoming invoices, payments, payments out, their detail rows, and fuzzy-type kit details. Each
 * record is only public get/set properties with the implicit parameterless constructor, and
 * nothing here reads, computes or checks them. Records refer to one another only through Guid ids.
 * Detail rows carry a non-nullable parent id, while optional links use Guid?, so a missing link is
 * null rather than Guid.Empty.
 */
namespace NorneVio.Module.Helpers.ExportImport
{
    using System;
    using NorneVio.Module.BusinessObjects.Enums;

    /// <summary>
    /// One factor row of a fuzzy-type kit. FuzzyTypeKitId and FuzzyTypeId are non-nullable, so if
    /// they are never assigned they hold Guid.Empty rather than null.
    /// </summary>
    public class ExportImportFuzzyTypeKitDetail
    {
        public Guid Id { get; set; }
        public Guid FuzzyTypeKitId { get; set; }
        public Guid FuzzyTypeId { get; set; }
        public decimal Factor { get; set; }
    }

    public class ExportImportIncomeOther
    {
        public Guid Id { get; set; }
        public decimal Amount { get; set; }
        public Guid? CurrencyId { get; set; }
        public decimal AmountBase { get; set; }
        public string Notes { get; set; }
        public string Payer { get; set; }
        public Guid? IncomeTypeId { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// DocNum is a plain int with no uniqueness kept here, so duplicates or zero pass through
        /// unchanged.
        /// </summary>
        public int DocNum { get; set; }
    }

    /// <summary>
    /// Customer invoice header. Its line items are ExportImportInvoiceDetail rows whose InvoiceId
    /// equals this Id.
    /// </summary>
    public class ExportImportInvoice
    {
        public Guid Id { get; set; }
        public InvoiceStatus Status { get; set; }
        public DateTime Term { get; set; }
        public Guid? CustomerId { get; set; }
        public decimal Amount { get; set; }
        public decimal AmountPaid { get; set; }
        public decimal AmountDue { get; set; }
        public decimal AmountBase { get; set; }
        public Guid? CurrencyId { get; set; }
        public string Notes { get; set; }
        public string ContractNumber { get; set; }
        /// <summary>
        /// ContractDate is nullable while Date and Term are not, so an unassigned Date or Term
        /// holds DateTime.MinValue instead of null.
        /// </summary>
        public DateTime? ContractDate { get; set; }
        public DateTime Date { get; set; }
        public decimal Discount { get; set; }
        public int DocNum { get; set; }
        public decimal AmountDetails { get; set; }
        /// <summary>
        /// There are three fixed tax slots, each pairing a nullable tax id with an amount. Nothing
        /// here ties an amount to its id, so an amount can sit beside a null id.
        /// </summary>
        public Guid? Tax1Id { get; set; }
        public decimal Tax1Amount { get; set; }
        public Guid? Tax2Id { get; set; }
        public decimal Tax2Amount { get; set; }
        public Guid? Tax3Id { get; set; }
        public decimal Tax3Amount { get; set; }
        public decimal DiscountFixed { get; set; }
        public decimal ChargedExpenses { get; set; }
        public string Number { get; set; }
        public decimal CurrencyRate { get; set; }
        public Guid? CustomerContactId { get; set; }
        /// <summary>
        /// Payment methods are carried as one string here, not as ids.
        /// </summary>
        public string PaymentMethods { get; set; }
        public bool PaymentReminderSent { get; set; }
    }

    /// <summary>
    /// Incoming invoice header. InvoiceType is a plain int rather than an enum, so any integer is
    /// accepted.
    /// </summary>
    public class ExportImportInvoiceIn
    {
        public Guid Id { get; set; }
        public DateTime Date { get; set; }
        public string Number { get; set; }
        public DateTime? Term { get; set; }
        public Guid? ContractorId { get; set; }
        public Guid? CurrencyId { get; set; }
        public string Notes { get; set; }
        public decimal AmountNet { get; set; }
        public decimal Discount { get; set; }
        public Guid? Tax1Id { get; set; }
        public decimal Tax1Amount { get; set; }
        public Guid? Tax2Id { get; set; }
        public decimal Tax2Amount { get; set; }
        public Guid? Tax3Id { get; set; }
        public decimal Tax3Amount { get; set; }
        public decimal CurrencyRate { get; set; }
        public decimal Amount { get; set; }
        public decimal AmountBase { get; set; }
        public decimal AmountPaid { get; set; }
        public decimal AmountDue { get; set; }
        public string PaymentMethodInfo { get; set; }
        public string Party { get; set; }
        public int InvoiceType { get; set; }
    }

    /// <summary>
    /// Joins a payment (PaymentId, required) to an invoice (InvoiceId, optional). Amount,
    /// AmountInvoiceCurrency and CurrencyRate are stored side by side, and no conversion between
    /// them happens here.
    /// </summary>
    public class ExportImportPaymentDetail
    {
        public Guid Id { get; set; }
        public Guid PaymentId { get; set; }
        public Guid? InvoiceId { get; set; }
        public decimal Amount { get; set; }
        public decimal AmountInvoiceCurrency { get; set; }
        public decimal CurrencyRate { get; set; }
    }

    public class ExportImportPaymentOut
    {
        public Guid Id { get; set; }
        public Guid? ContractorId { get; set; }
        public decimal Amount { get; set; }
        public Guid? CurrencyId { get; set; }
        public string PaymentMethod { get; set; }
        public string Notes { get; set; }
        public DateTime Date { get; set; }
        public int DocNum { get; set; }
        /// <summary>
        /// Holds both the free-text PaymentMethod and an optional PaymentMethodId, and the two are
        /// not reconciled here.
        /// </summary>
        public Guid? PaymentMethodId { get; set; }
        public string PartyExternal { get; set; }
    }

    /// <summary>
    /// Detail row of a payment out, bound to its parent by PaymentOutId. TranslationssignmentId and
    /// InvoiceInId are both optional and may both be null.
    /// </summary>
    public class ExportImportPaymentOutDetail
    {
        public Guid Id { get; set; }
        public Guid PaymentOutId { get; set; }
        public Guid? TranslationssignmentId { get; set; }
        public Guid? InvoiceInId { get; set; }
        public decimal Amount { get; set; }
        public decimal AmountInvoiceCurrency { get; set; }
        public decimal CurrencyRate { get; set; }
    }

    public class ExportImportPayment
    {
        public Guid Id { get; set; }
        public Guid? CustomerId { get; set; }
        public decimal Amount { get; set; }
        public decimal Amountndistributed { get; set; }
        public Guid? CurrencyId { get; set; }
        public decimal Charges { get; set; }
        public DateTime Date { get; set; }
        public int DocNum { get; set; }
        public Guid? PaymentMethodId { get; set; }
        public string Invoices { get; set; }
        public string Notes { get; set; }
        public decimal CurrencyRate { get; set; }
        public decimal AmountBase { get; set; }
        public decimal InvoiceAmountTax { get; set; }
        public decimal InvoiceAmountWithoutTax { get; set; }
    }
}
