/*
 * A printed invoice line: each row carries its job, work details, prices, discount and two taxes,
 * plus an Invoice reference kept for reports. Two values are computed on read, the PO text from
 * the job and the total with taxes; every other value is stored as given.
 */
using System;
using DevExpress.ExpressApp.Data;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent()]
    [XafDisplayName("Invoice item printed")]
    [ImageName("Print")]
    [VisibleInDashboards(true)]
    public class NPInvoicePrintRow 
    {
        [DevExpress.ExpressApp.Data.Key()]
        [System.ComponentModel.Browsable(false)]
        public Int32 ID { get; set; }

        /// <summary>
        /// Labelled Job group. The number is whatever the row builder assigns.
        /// </summary>
        [XafDisplayName("Job group")]
        public Int32 Sort { get; set; }

        [XafDisplayName("Job")]
        public NorneVio.Module.BusinessObjects.Doc.TranslationJob Job { get; set; }

        /// <summary>
        /// Returns the job's PO number followed by its short date in parentheses when PODate has a
        /// value, for example "PO-17 (date)". Without a date it returns only the number, and with
        /// no job an empty string.
        /// </summary>
        [XafDisplayName("PO and date")]
        public String POAndDate
        {
            get
            {
                if (Job != null)
                {
                    String st = Job.PONumber;
                    if (Job.PODate.HasValue)
                    {
                        st += " (" + Job.PODate.Value.ToString("d") + ")";
                    }
                    return st;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [XafDisplayName("Description")]
        public String Description { get; set; }

        [XafDisplayName("Work type")]
        public NorneVio.Module.BusinessObjects.Spr.WorkingType WorkType { get; set; }

        [XafDisplayName("Unit")]
        public NorneVio.Module.BusinessObjects.Spr.Unit Unit { get; set; }

        [XafDisplayName("Quantity")]
        public decimal Quantity { get; set; }

        [XafDisplayName("Fuzzy type")]
        public NorneVio.Module.BusinessObjects.Spr.FuzzyType FuzzyType { get; set; }

        /// <summary>
        /// Net price, discount percent and Price are stored independently; nothing here derives
        /// Price from the other two.
        /// </summary>
        [XafDisplayName("Net price")]
        public decimal PriceWithoutDiscount { get; set; }

        [XafDisplayName("Discount%")]
        public decimal DiscountPercent { get; set; }

        [XafDisplayName("Price")]
        public decimal Price { get; set; }

        [XafDisplayName("Amount")]
        public decimal Amount { get; set; }

        [XafDisplayName("Tax 1 rate")]
        public Decimal Tax1Rate { get; set; }

        [XafDisplayName("Tax 1 amount")]
        public Decimal Tax1Amount { get; set; }

        [XafDisplayName("Tax 2 rate")]
        public Decimal Tax2Rate { get; set; }

        [XafDisplayName("Tax 2 amount")]
        public Decimal Tax2Amount { get; set; }

        /// <summary>
        /// Sums the stored parts on every read: Amount 100 with tax amounts 20 and 0 gives 120. The
        /// tax rates are not used.
        /// </summary>
        [XafDisplayName("Amount with tax")]
        public Decimal AmountWithTaxes { get { return this.Amount + this.Tax1Amount + this.Tax2Amount; } }

        [XafDisplayName("Notes")]
        public String Notes { get; set; }

        /// <summary>
        /// Hidden in detail and list views but visible in reports, so a report over these rows can
        /// reach the invoice they belong to.
        /// </summary>
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInReports(true)]
        public NorneVio.Module.BusinessObjects.Doc.Invoice Invoice { get; set; }
    }
}
