/*
 * Names a customer and one of its contacts who can give a reference for a user. It links to
 * Customer, Employee and User through three XPO associations. The list view edits rows inline,
 * with new rows at the bottom.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Security;

namespace NorneVio.Module.BusinessObjects.CV
{ 
    [DefaultListViewOptions(true, NewItemRowPosition.Bottom)]
    [XafDisplayName("References")]
    public class UserReference : EntityBase
    {
        public UserReference(Session session) : base(session)
        {
        }

        private Customer fCustomer;
        private Employee fCustomerContact;
        private User fUser;



        [Association]
        public Customer Customer
        {
            get => fCustomer;
            set => SetPropertyValue(nameof(Customer), ref fCustomer, value);
        }

        /// <summary>
        /// The contact lookup offers only employees whose Customer equals this record's Customer,
        /// so the customer should be chosen first. Changing the customer later does not clear a
        /// contact already picked.
        /// </summary>
        [Association]
        [DataSourceCriteria("Customer = '@This.Customer'")]
        [XafDisplayName("Customer contact")]
        public Employee CustomerContact
        {
            get => fCustomerContact;
            set => SetPropertyValue(nameof(CustomerContact), ref fCustomerContact, value);
        }

        [Association, Browsable(false), XafDisplayName("User")]
        public User User_Id
        {
            get => fUser;
            set => SetPropertyValue(nameof(User_Id), ref fUser, value);
        }
    }
}
