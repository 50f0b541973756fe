/*
 * A row for printing an assignment's items: stored work, quantity and price values plus a computed
 * one-line Desc summary.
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
    public class NPAssignmentPrintRow
    {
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

        [XafDisplayName("Price")]
        public decimal Rate { get; set; }

        [XafDisplayName("Amount")]
        public decimal Amount { get; set; }

        [XafDisplayName("Notes")]
        public String Notes { get; set; }

        /// <summary>
        /// Builds the text step by step and skips missing parts. With WorkType Translation,
        /// Quantity 1500, Unit words, FuzzyType No match and Rate 0.08, an English culture gives
        /// "Translation / 1,500.00 words (No match) x 0.08". Quantity always has two decimals,
        /// while Rate shows two to six decimals with group separators, so 0.0825 prints as 0.0825.
        /// With all references null, only the quantity and the rate remain.
        /// </summary>
        [XafDisplayName("Summary")]
        public String Desc
        {
            get
            {
                String st = String.Empty;
                if (this.WorkType != null)
                {
                    st += this.WorkType.Name + " / ";
                }
                st += this.Quantity.ToString("n2");
                if (this.Unit != null)
                {
                    st += " " + this.Unit.Name;
                }
                if (this.FuzzyType != null)
                {
                    st += " (" + this.FuzzyType.Name + ")";
                }
                st += " x " + this.Rate.ToString("###,###,###,###,##0.00####");
                return st;
            }
        }
    }
}
