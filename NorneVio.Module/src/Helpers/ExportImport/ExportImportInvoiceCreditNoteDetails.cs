/*
 * Records for customer invoice lines, incoming-invoice lines, message templates and payment
 * methods. Line records name their parent invoice through a non-nullable InvoiceId, so every line
 * carries one; all other references are optional Guid? values.
 */
namespace NorneVio.Module.Helpers.ExportImport
{
    using System;

    public class ExportImportInvoiceDetail
    {
        public Guid Id { get; set; }
        public Guid? WorkTypeId { get; set; }
        public string Description { get; set; }
        public decimal Quantity { get; set; }
        public Guid? UnitId { get; set; }
        public decimal Price { get; set; }
        public decimal Amount { get; set; }
        public string Notes { get; set; }
        public Guid? TranslationJobId { get; set; }
        public Guid InvoiceId { get; set; }
        /// <summary>
        /// PartialFactor is a double while the money fields are decimal, so it holds a binary
        /// floating-point value.
        /// </summary>
        public double PartialFactor { get; set; }
        /// <summary>
        /// Nothing here keeps Sort values unique among lines of one invoice.
        /// </summary>
        public int Sort { get; set; }
    }

    public class ExportImportInvoiceInDetail
    {
        public Guid Id { get; set; }
        public Guid InvoiceId { get; set; }
        public Guid? TranslationAssignmentId { get; set; }
        public decimal Amount { get; set; }
        public string Description { get; set; }
    }

    public class ExportImportMessageTemplate
    {
        public Guid Id { get; set; }
        public string Text { get; set; }
        public string Notes { get; set; }
        public string Subject { get; set; }
    }

    public class ExportImportPaymentMethod
    {
        public Guid Id { get; set; }
        public string Details { get; set; }
        public Guid? CurrencyId { get; set; }
        public string Name { get; set; }
        public string NameL1 { get; set; }
        public string NameL2 { get; set; }
        public string NameL3 { get; set; }
        public bool Archived { get; set; }
        public string ArchiveNotes { get; set; }
        /// <summary>
        /// IsDefault is a plain flag, and nothing here stops several payment methods from setting
        /// it at once.
        /// </summary>
        public bool IsDefault { get; set; }
        public string Notes { get; set; }
    }

}
