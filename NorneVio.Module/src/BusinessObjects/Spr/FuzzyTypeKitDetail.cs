/*
 * Defines one line of a fuzzy scheme, tying a scheme to a band and storing the decimal factor for
 * that pair. The line is owned by the scheme's aggregated collection and also appears in the
 * band's collection, so it links the two reference lists.
 */
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;

namespace NorneVio.Module.BusinessObjects.Spr
{
    public class FuzzyTypeKitDetail : EntityBase
    {
        public FuzzyTypeKitDetail(Session session) : base(session) { }

        private FuzzyTypeKit fFuzzyTypeKit;
        [Association]
        public FuzzyTypeKit FuzzyTypeKit
        {
            get { return fFuzzyTypeKit; }
            set { SetPropertyValue(nameof(FuzzyTypeKit), ref fFuzzyTypeKit, value); }
        }

        private FuzzyType fFuzzyType;
        [Association, XafDisplayName("Fuzzy type")]
        public FuzzyType FuzzyType
        {
            get { return fFuzzyType; }
            set { SetPropertyValue(nameof(FuzzyType), ref fFuzzyType, value); }
        }

        /// <summary>
        /// Decimal keeps the factor exact rather than binary-rounded; a new line starts at zero and
        /// the value is stored as entered.
        /// </summary>
        private decimal fFactor;
        public decimal Factor
        {
            get { return fFactor; }
            set { SetPropertyValue(nameof(Factor), ref fFactor, value); }
        }
    }
}
