/*
 * Joins a contractor to one field of specialisation, so a contractor with several fields has one
 * row per field. Both references are XPO associations, so either side can list the pairs.
 */
using NorneVio.Module.BusinessObjects.Base;

namespace NorneVio.Module.BusinessObjects.Spr {
    [DevExpress.ExpressApp.DefaultListViewOptions(true, DevExpress.ExpressApp.NewItemRowPosition.Bottom), DevExpress.ExpressApp.DC.XafDisplayName("Contractor work field")]
    public class ContractorWorkField : EntityBase {
        [DevExpress.Xpo.Association]
        public Contractor Contractor {
            get => fContractor;
            set => SetPropertyValue(nameof(Contractor), ref fContractor, value);
        }

        /// <summary>
        /// This references the individual field, whereas ContractorDefaultPrice prices by
        /// WorkingFieldCategory.
        /// </summary>
        [DevExpress.ExpressApp.DC.XafDisplayName("Work field"), DevExpress.Xpo.Association]
        public WorkingField WorkField {
            get => fWorkField;
            set => SetPropertyValue(nameof(WorkField), ref fWorkField, value);
        }

        public ContractorWorkField(DevExpress.Xpo.Session session) : 
            base(session) {
        }

        private Contractor fContractor;
        private WorkingField fWorkField;
    }
}
