/*
 * Gives each user extra free-form CV fields that the fixed CV records don't cover: two text slots,
 * a long memo and a date. All of them are tied to one user through an XPO association. Setters run
 * through SetPropertyValue, so edits are tracked for saving, and the list view edits rows in place
 * with new rows added at the bottom.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.SystemModule;

namespace NorneVio.Module.BusinessObjects.CV
{ 
    [DefaultListViewOptions(true, NewItemRowPosition.Bottom)]
    [XafDisplayName("CV custom data")]
    public class UserCVCustomData : EntityBase
    {
        public UserCVCustomData(Session session) : base(session)
        {
        }

        private string fCustomValue1;
        private string fCustomValue2;
        private string fMemoValue;
        private DateTime fDateValue;
        private User fUser;

        /// <summary>
        /// The two text slots differ only in column length, 1000 against 100 characters, so longer
        /// text belongs in this first one.
        /// </summary>
        [XafDisplayName("Custom string value 1")]
        [Size(1000)]
        public string CustomValue1
        {
            get => fCustomValue1;
            set => SetPropertyValue(nameof(CustomValue1), ref fCustomValue1, value);
        }

        [XafDisplayName("Custom string value 2")]
        [Size(100)]
        public string CustomValue2
        {
            get => fCustomValue2;
            set => SetPropertyValue(nameof(CustomValue2), ref fCustomValue2, value);
        }

        [XafDisplayName("Custom memo value")]
        [Size(4000)]
        public string MemoValue
        {
            get => fMemoValue;
            set => SetPropertyValue(nameof(MemoValue), ref fMemoValue, value);
        }

        /// <summary>
        /// DateValue is not nullable, so a record saved without a date keeps DateTime.MinValue
        /// rather than an empty value.
        /// </summary>
        [XafDisplayName("Custom date value")]
        public DateTime DateValue
        {
            get => fDateValue;
            set => SetPropertyValue(nameof(DateValue), ref fDateValue, value);
        }

        [Association, XafDisplayName("User")]
        public User User_Id
        {
            get => fUser;
            set => SetPropertyValue(nameof(User_Id), ref fUser, value);
        }
    }
}
