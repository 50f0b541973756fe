/*
 * Collects the settings for one batch change to the selected customers. Each option is a bool
 * ...Active flag paired with a value: invoicing threshold, rounding, minimum charge, two taxes,
 * currency, payment method, invoice template and comments. Three standalone flags for clearing or
 * deleting contacts and deleting milestones follow. All members are auto-properties, so editing
 * them raises no PropertyChanged. The class holds no logic of its own and only carries the user's
 * choices to the code that reads them.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;

namespace NorneVio.Module.BusinessObjects.NonPersistent
{
    [DomainComponent]
    [XafDisplayName("Customer batch change parameters")]
    public class BatchChangeParametersCustomer : IXafEntityObject, IObjectSpaceLink, INotifyPropertyChanged
    {
        private IObjectSpace objectSpace;
        public BatchChangeParametersCustomer() : base()
        {
        }

        /// <summary>
        /// An int starts at 0 and a reference starts at null. The Active flag is therefore the only
        /// way to tell a deliberately chosen 0 or empty value from an option the user left alone.
        /// Every pair below follows this pattern.
        /// </summary>
        [XafDisplayName("Active")]
        public bool InvoicingThresholdActive { get; set; }
        [XafDisplayName("Value")]
        public int InvoicingThreshold { get; set; }


        [XafDisplayName("Active")]
        public bool DefaultRoundingActive { get; set; }
        /// <summary>
        /// A short, unlike the int threshold and minimum charge, so it holds values only from
        /// -32768 to 32767.
        /// </summary>
        [XafDisplayName("Value")]
        public short DefaultRounding { get; set; }


        [XafDisplayName("Active")]
        public bool MinChargeActive { get; set; }
        [XafDisplayName("Value")]
        public int MinCharge { get; set; }


        [XafDisplayName("Active")]
        public bool DefaultTax1Active { get; set; }
        /// <summary>
        /// DefaultTax1 and DefaultTax2 are separate Tax references, each with its own flag, so
        /// either one can be marked on its own.
        /// </summary>
        [XafDisplayName("Value")]
        public BusinessObjects.Spr.Tax DefaultTax1 { get; set; }



        [XafDisplayName("Active")]
        public bool DefaultTax2Active { get; set; }
        [XafDisplayName("Value")]
        public BusinessObjects.Spr.Tax DefaultTax2 { get; set; }



        [XafDisplayName("Active")]
        public bool DefaultCurrencyActive { get; set; }
        [XafDisplayName("Value")]
        public BusinessObjects.Spr.Currency DefaultCurrency { get; set; }


        [XafDisplayName("Active")]
        public bool DefaultPaymentMethodActive { get; set; }
        [XafDisplayName("Value")]
        public BusinessObjects.Spr.PaymentMethod DefaultPaymentMethod { get; set; }


        [XafDisplayName("Active")]
        public bool DefaultInvoiceTemplateActive { get; set; }
        /// <summary>
        /// EditorAlias selects the editor registered under the alias InvoiceTemplate for this
        /// string, instead of a plain text box.
        /// </summary>
        [XafDisplayName("Value")]
        [EditorAlias("InvoiceTemplate")]
        public string DefaultInvoiceTemplate { get; set; }


        [XafDisplayName("Active")]
        public bool CommentsActive { get; set; }
        [XafDisplayName("Value")]
        public string Comments { get; set; }

        /// <summary>
        /// The three clean-up options have no paired value: the flag alone is the choice, and all
        /// three are false on a new instance.
        /// </summary>
        [XafDisplayName("Clear 'Contacts' table")]
        [ToolTip("Clear names and e-mails of all contacts for the selected customers")]
        public bool ClearContacts { get; set; }
        [XafDisplayName("Delete contacts")]
        [ToolTip("Warning! It deletes all contacts for the selected customers and erases all fields where these contacts are used (as PMs, contact persons, etc.).")]
        public bool DeleteContacts { get; set; }

        [XafDisplayName("Delete Milestones")]
        public bool DeleteMilestones { get; set; }

        #region Miscellaneous / boilerplate

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        void IXafEntityObject.OnCreated()
        {
        }
        void IXafEntityObject.OnLoaded()
        {
        }
        void IXafEntityObject.OnSaving()
        {
        }
        #endregion
        #region IObjectSpaceLink Members
        IObjectSpace IObjectSpaceLink.ObjectSpace
        {
            get { return objectSpace; }
            set { objectSpace = value; }
        }
        #endregion
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
