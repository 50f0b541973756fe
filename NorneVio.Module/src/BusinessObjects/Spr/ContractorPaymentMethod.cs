/*
 * Holds a contractor's own payment details in one currency, as a reference entry owned by that
 * contractor through an XPO association.
 */
using NorneVio.Module.BusinessObjects.Base;
namespace NorneVio.Module.BusinessObjects.Spr {
    [DevExpress.ExpressApp.DefaultListViewOptions(true, DevExpress.ExpressApp.NewItemRowPosition.Bottom), DevExpress.ExpressApp.DC.XafDisplayName("Contractor payment method")]
    public class ContractorPaymentMethod : EntityBaseSpr {
        [DevExpress.Xpo.Association]
        public Contractor Contractor {
            get => fContractor;
            set => SetPropertyValue(nameof(Contractor), ref fContractor, value);
        }

        /// <summary>
        /// Size(4000) widens the column beyond the XPO default so that full bank details fit in one
        /// field.
        /// </summary>
        [DevExpress.Xpo.Size(4000)]
        public string Details {
            get => fDetails;
            set => SetPropertyValue(nameof(Details), ref fDetails, value);
        }

        /// <summary>
        /// The currency is stored per method, so a contractor paid in two currencies needs two
        /// rows.
        /// </summary>
        [DevExpress.Xpo.Association]
        public Currency Currency {
            get => fCurrency;
            set => SetPropertyValue(nameof(Currency), ref fCurrency, value);
        }

        public ContractorPaymentMethod(DevExpress.Xpo.Session session) : 
            base(session) {
        }

        private Contractor fContractor;
        private string fDetails;
        private Currency fCurrency;
    }
}
