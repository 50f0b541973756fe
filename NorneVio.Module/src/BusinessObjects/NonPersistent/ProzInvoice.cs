/*
 * Models an invoice as nested JSON-shaped objects. ProzInvoice holds amounts, dates, currency and
 * status, embeds one ProzClient and a list of ProzInvoiceItem lines, and adds notes and fine
 * print. None of these types is persisted, and they have no logic, so nothing here recomputes
 * totals or balances from the line items.
 */
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    /// <summary>
    /// ProZ.com invoice
    /// </summary>
    [DomainComponent]
    [Browsable(false)]
    public class ProzInvoice
    {
        public int id { get; set; }
        public string uuid { get; set; }
        public string invoice_number { get; set; }
        /// <summary>
        /// total_amount and balance_due are decimal, so sums keep exact decimal fractions. Their
        /// currency is given only by the currency string below.
        /// </summary>
        public decimal total_amount { get; set; }
        public decimal balance_due { get; set; }
        public DateTime time_created { get; set; }
        /// <summary>
        /// These DateTime fields are non-nullable, so any one missing from the JSON stays at
        /// DateTime.MinValue. An absent date_paid_in_full therefore reads as DateTime.MinValue, not
        /// null.
        /// </summary>
        public DateTime invoice_date { get; set; }
        public DateTime due_date { get; set; }
        /// <summary>
        /// If invoice is paid, this will contain the date.
        /// </summary>
        public DateTime date_paid_in_full { get; set; }
        public string currency { get; set; }
        public string status { get; set; }

        public ProzClient client { get; set; }
        public List<ProzInvoiceItem> invoice_items { get; set; }

        public string invoice_notes { get; set; }
        public string fine_print { get; set; }
    }

    /// <summary>
    /// A client of a freelancer, as returned in a ProzInvoice object
    /// </summary>
    [DomainComponent]
    [Browsable(false)]
    public class ProzClient
    {
        public int id { get; set; }
        public string name { get; set; }
        public string proz_profile_url { get; set; }
        public string blue_board_url { get; set; }
        /// <summary>
        /// blue_board_id is an int, so a client without one reads as 0.
        /// </summary>
        public int blue_board_id { get; set; }
        public string address_line1 { get; set; }
        public string address_line2 { get; set; }
        public string address_line3 { get; set; }
        public string city { get; set; }
        public string region { get; set; }
        public string postal_code { get; set; }
        public string country_code { get; set; }
        public string phone_number { get; set; }
        public string fax_number { get; set; }
        public string tax_id { get; set; }
    }

    /// <summary>
    /// A line item in a ProzInvoice object
    /// </summary>
    [DomainComponent]
    [Browsable(false)]
    public class ProzInvoiceItem
    {
        public int id { get; set; }
        public string description { get; set; }
        public decimal volume { get; set; }
        public string unit { get; set; }
        public decimal rate { get; set; }
        /// <summary>
        /// Each line carries up to three taxes, each a name with a percentage. Only the second and
        /// third have an applies_to string; the first has none.
        /// </summary>
        public string tax_1_name { get; set; }
        public decimal tax_1_percent { get; set; }
        public string tax_2_name { get; set; }
        public decimal tax_2_percent { get; set; }
        public string tax_2_applies_to { get; set; }
        public string tax_3_name { get; set; }
        public decimal tax_3_percent { get; set; }
        public string tax_3_applies_to { get; set; }
        /// <summary>
        /// The adjustment is an amount plus a type string. Nothing in these classes applies it to
        /// volume times rate.
        /// </summary>
        public decimal adjustment_amount { get; set; }
        public string adjustment_type { get; set; }
    }
}
