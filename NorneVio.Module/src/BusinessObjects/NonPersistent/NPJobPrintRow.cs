/*
 * A flat row for printing a translation job's line items: work type, unit, quantity, fuzzy type,
 * price, discount or markup, amounts and two named taxes. Every value is a plain auto-property and
 * nothing is derived here, so the builder must fill Amount, the tax amounts and AmountWithTax so
 * they agree. Unlike in NPInvoicePrintRow, the total with tax is stored, not computed.
 */
using System;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent()]
    [XafDisplayName("Row to print")]
    [ImageName("Print")]
    public class NPJobPrintRow
    {
        /// <summary>
        /// Hidden from the UI and, unlike the batch invoicing and invoice rows, not marked with the
        /// Key attribute.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public int ID { get; set; }

        [XafDisplayName("Sort")]
        public Int32 Sort { get; set; }

        [XafDisplayName("Work type")]
        public NorneVio.Module.BusinessObjects.Spr.WorkingType WorkType { get; set; }

        [XafDisplayName("Unit")]
        public NorneVio.Module.BusinessObjects.Spr.Unit Unit { get; set; }

        [XafDisplayName("Quantity")]
        public decimal Quantity { get; set; }

        [XafDisplayName("Fuzzy type")]
        public NorneVio.Module.BusinessObjects.Spr.FuzzyType FuzzyType { get; set; }

        /// <summary>
        /// Shown as Price. RateWithDiscountMarkup is stored separately and is not recalculated when
        /// Rate or DiscountMarkup changes.
        /// </summary>
        [XafDisplayName("Price")]
        public decimal Rate { get; set; }

        [XafDisplayName("Discount/markup")]
        public Decimal DiscountMarkup { get; set; }

        [XafDisplayName("Rate with discount/markup")]
        public Decimal RateWithDiscountMarkup { get; set; }

        [XafDisplayName("Amount")]
        public decimal Amount { get; set; }

        [XafDisplayName("Tax 1 name")]
        public String Tax1Name { get; set; }

        [XafDisplayName("Tax 1 amount")]
        public Decimal AmountTax { get; set; }

        [XafDisplayName("Tax 2 name")]
        public String Tax2Name { get; set; }

        [XafDisplayName("Tax 2 amount")]
        public Decimal AmountTax2 { get; set; }

        [XafDisplayName("Amount with tax")]
        public Decimal AmountWithTax { get; set; }

        [XafDisplayName("Notes")]
        public String Notes { get; set; }
    }
}
