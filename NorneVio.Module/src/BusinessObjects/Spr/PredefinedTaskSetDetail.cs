/*
 * One line of a predefined task set: a work type, unit, fuzzy type and quantity, with a position
 * number and notes, owned by its set through the aggregated association. Only the link to the set
 * is an association. The other references are plain lookups, so WorkingType, Unit and FuzzyType
 * get no back-collection of these lines.
 */
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.Xpo;


namespace NorneVio.Module.BusinessObjects.Spr
{
    [DevExpress.ExpressApp.DC.XafDisplayName("Predefined task")]
    [DevExpress.Persistent.Base.ImageName("BO_List")]
    public class PredefinedTaskSetDetail : EntityBase
    {
        #region Members
        private PredefinedTaskSet fPredefinedTaskSet;
        private int fOrder;
        private WorkingType fWorkType;
        private Unit fUnit;
        private FuzzyType fFuzzyType;
        private decimal fQuantity;
        private string fNotes;
        #endregion

        #region Properties

        [DevExpress.ExpressApp.DC.XafDisplayName("Set of tasks")]
        [DevExpress.Xpo.Association]
        public PredefinedTaskSet PredefinedTaskSet { get => fPredefinedTaskSet; set => SetPropertyValue(nameof(PredefinedTaskSet), ref fPredefinedTaskSet, value); }

        /// <summary>
        /// Order is a plain stored int that starts at 0 on a new line. Any sequencing of the set's
        /// lines has to read it, since the collection itself carries no order.
        /// </summary>
        [DevExpress.ExpressApp.DC.XafDisplayName("Order")]
        public int Order { get => fOrder; set => SetPropertyValue(nameof(Order), ref fOrder, value); }
        [DevExpress.ExpressApp.DC.XafDisplayName("Work type")]
        public WorkingType WorkType { get => fWorkType; set => SetPropertyValue(nameof(WorkType), ref fWorkType, value); }
        [DevExpress.ExpressApp.DC.XafDisplayName("Unit")]
        public Unit Unit { get => fUnit; set => SetPropertyValue(nameof(Unit), ref fUnit, value); }
        [DevExpress.ExpressApp.DC.XafDisplayName("Fuzzy type")]
        public FuzzyType FuzzyType { get => fFuzzyType; set => SetPropertyValue(nameof(FuzzyType), ref fFuzzyType, value); }
        [DevExpress.ExpressApp.DC.XafDisplayName("Quantity")]
        public decimal Quantity { get => fQuantity; set => SetPropertyValue(nameof(Quantity), ref fQuantity, value); }
        /// <summary>
        /// Notes has no Size attribute, so it gets the XPO default string column length.
        /// </summary>
        [DevExpress.ExpressApp.DC.XafDisplayName("Notes")]
        public string Notes { get => fNotes; set => SetPropertyValue(nameof(Notes), ref fNotes, value); }
        #endregion

        public PredefinedTaskSetDetail(Session session) : base(session) {}
    }
}
