/*
 * One row of the batch invoicing list, filled by NPBatchInvoicing.FillData: one customer and
 * currency pair with its job count, the summed job Amount and the payment term date.
 */
using DevExpress.ExpressApp.DC;
using OpenExchangeRates;
using System;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent()]
    [XafDisplayName("Batch invoicing row")]
    public class NPBatchInvoicingEntry
    {
        [System.ComponentModel.Browsable(false)]
        [DevExpress.ExpressApp.Data.Key()]
        public Int32 ID { get; set; }

        /// <summary>
        /// Hidden Ids keep the row tied to the grouped Customer and Currency objects; the visible
        /// strings hold only their names.
        /// </summary>
        [Browsable(false)]
        public Guid CustomerId {get;set;}

        public String Customer { get; set; }

        [Browsable(false)]
        public Guid CurrencyId{get;set;}

        public String Currency { get; set; }

        [XafDisplayName("Number of jobs")]
        public Int32 Jobs { get; set; }

        public Decimal Amount { get; set; }

        public DateTime Term { get; set; }
    }
}
