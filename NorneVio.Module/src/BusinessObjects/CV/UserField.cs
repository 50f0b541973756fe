/*
 * Holds one specialization of a user, a field name with a longer comment. It is a child record
 * linked to the user by an XPO association and edited inline in its list, with new rows at the
 * bottom.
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
    [XafDisplayName("Specializations")]
    public class UserField : EntityBase
    {
        public UserField(Session session) : base(session)
        {
        }

        private string fFieldName;
        private string fComment;
        private User fUser;

        /// <summary>
        /// The specialization is typed as text up to 100 characters rather than chosen from a list,
        /// so different spellings stay separate entries.
        /// </summary>
        [Size(100)]
        [XafDisplayName("Specialization")]
        public string FieldName
        {
            get => fFieldName;
            set => SetPropertyValue(nameof(FieldName), ref fFieldName, value);
        }

        /// <summary>
        /// Up to 4000 characters of notes on the specialization.
        /// </summary>
        [Size(4000)]
        public string Comment
        {
            get => fComment;
            set => SetPropertyValue(nameof(Comment), ref fComment, value);
        }

        [Association, Browsable(false), XafDisplayName("User")]
        public User User_Id
        {
            get => fUser;
            set => SetPropertyValue(nameof(User_Id), ref fUser, value);
        }
    }
}
