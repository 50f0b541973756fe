/*
 * Stores a piece of feedback about a user: the feedback text and who gave it. It is tied to the
 * user by an XPO association and edited in place in a list, with new rows at the bottom.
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
    [XafDisplayName("Feedback")]
    public class UserFeedback : EntityBase
    {
        public UserFeedback(Session session) : base(session)
        {
        }

        private string fText;
        private string fAuthor;
        private User fUser;

        [Size(4000)]
        public string Text
        {
            get => fText;
            set => SetPropertyValue(nameof(Text), ref fText, value);
        }

        /// <summary>
        /// Author is plain text of up to 100 characters, not a link to a person record, so any name
        /// can be entered.
        /// </summary>
        [Size(100)]
        public string Author
        {
            get => fAuthor;
            set => SetPropertyValue(nameof(Author), ref fAuthor, value);
        }

        /// <summary>
        /// Hidden from the UI, so the owning user is set through the association rather than picked
        /// in the form.
        /// </summary>
        [Association, Browsable(false), XafDisplayName("User")]
        public User User_Id
        {
            get => fUser;
            set => SetPropertyValue(nameof(User_Id), ref fUser, value);
        }

    }
}
