/*
 * A reference-data region that groups countries through an association. A rule refuses deletion
 * while any saved Country still refers to it.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using System.ComponentModel;

namespace NorneVio.Module.BusinessObjects.Spr
{
    [DefaultClassOptions]
    [NavigationItem("Reference data")]
    [ImageName("spr.region")]
    [RuleIsReferenced("IsRf.Region.Country", DefaultContexts.Delete, typeof(Country), "Region", InvertResult = true, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.", CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction)]
    [XafDisplayName("Region")]
    public class Region : EntityBaseSpr
    {
        public Region(Session session) : base(session) { }

        /// <summary>
        /// Read-only and computed, with no setter, so nothing is stored for it. It is hidden from
        /// every view.
        /// </summary>
        [VisibleInDetailView(false)]
        [VisibleInDashboards(false), VisibleInListView(false), VisibleInLookupListView(false)]
        [VisibleInReports(false)]
        public bool IsPredefined
        {
            get
            {
                // True only for the single region whose Id equals PredefinedData.IdRegionEU. Every
                // other region returns false.
                if (Id == PredefinedData.IdRegionEU)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The many-object end of the association with Country.Region, hidden from views.
        /// </summary>
        [Association]
        [Browsable(false)]
        public XPCollection<Country> CountryCollection
        {
            get { return GetCollection<Country>(nameof(CountryCollection)); }
        }
    }
}
