/*
 * Records one diploma of a user as an institution text and a year. It is linked to the user by an
 * XPO association and edited in place in a list, with new rows at the bottom.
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
    [XafDisplayName("Diplomas")]
    public class UserDiploma : EntityBase
    {
        public UserDiploma(Session session) : base(session)
        {
        }

        private string fName;
        private int fYear;
        private User fUser;



        /// <summary>
        /// The property is called Name but is shown as Institution, with room for 4000 characters.
        /// </summary>
        [XafDisplayName("Institution")]
        [Size(4000)]
        public string Name
        {
            get => fName;
            set => SetPropertyValue(nameof(Name), ref fName, value);
        }

        /// <summary>
        /// Year has no range rule, so an unset year is saved as 0.
        /// </summary>
        public int Year
        {
            get => fYear;
            set => SetPropertyValue(nameof(Year), ref fYear, value);
        }


        /// <summary>
        /// Hidden from views and editors, so the user link is not changed by hand in the UI.
        /// </summary>
        [Association]
        [Browsable(false)]
        [XafDisplayName("User")]
        public User User_Id
        {
            get => fUser;
            set => SetPropertyValue(nameof(User_Id), ref fUser, value);
        }
    }
}
