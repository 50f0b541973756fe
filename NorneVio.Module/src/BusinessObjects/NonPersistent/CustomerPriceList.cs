/*
 * One row of a customer's price list: work type, fuzzy type and factor, sort order, language,
 * specialization category, unit, price and currency, mostly held as strings. Newtonsoft.Json skips
 * the [JsonIgnore] entity references, so serialized rows carry only these flat values.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.DC.Xpo;
using DevExpress.ExpressApp.Data;

using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Spr;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    /// <summary>
    /// Implements no interfaces, so setting a property raises no change event.
    /// </summary>
    [DomainComponent]
    [XafDisplayName("Price")]
    public class CustomerPriceList
    {
        /// <summary>
        /// A hidden int key that distinguishes rows.
        /// </summary>
        [Key][Browsable(false)]
        public int ID { get; set; }
        /// <summary>
        /// Excluded from JSON but, unlike the other entity references, still visible in views.
        /// </summary>
        [JsonIgnore]
        public Spr.Customer Customer { get; set; }
        [XafDisplayName("Work type")]
        public string WorkType { get; set; }
        [XafDisplayName("Fuzzy type")]
        public string FuzzyType { get; set; }
        [XafDisplayName("Fuzzy factor")]
        public decimal FuzzyFactor { get; set; }
        /// <summary>
        /// An entity kept alongside the FuzzyType string and hidden from both views and JSON.
        /// UnitEntity below pairs with Unit in the same way.
        /// </summary>
        [JsonIgnore][Browsable(false)]
        public Spr.FuzzyType FuzzyTypeEntity { get; set; }
        [XafDisplayName("Sort order")]
        public int FuzzyTypeOrder { get; set; }
        public string Language { get; set; }
        [XafDisplayName("Specialization category")]
        public string FieldCategory { get; set; }
        public string Unit { get; set; }
        [JsonIgnore][Browsable(false)]
        public Spr.Unit UnitEntity { get; set; }
        public decimal Price { get; set; }
        public string Currency { get; set; }
    }
}
