/*
 * Holds one named skill of a user with a score, as a child row of the user's profile. Every setter
 * goes through SetPropertyValue, so XPO tracks the change for saving and the UI sees it. The skill
 * list is edited in place, with the new-item row at the bottom.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.SystemModule;

namespace NorneVio.Module.BusinessObjects.CV
{ 
    [DefaultListViewOptions(true, NewItemRowPosition.Bottom)]
    [XafDisplayName("Skills")]
    public class UserSkill : EntityBase
    {
        public UserSkill(Session session) : base(session)
        {
        }

        private string fSkill;
        private int fValue;
        private User fUser;

        [XafDisplayName("Skill")]
        [Size(100)]
        public string Skill
        {
            get => fSkill;
            set => SetPropertyValue(nameof(Skill), ref fSkill, value);
        }

        /// <summary>
        /// XAF validation checks RuleRange on save. An unset int reads 0, so a new skill can't be
        /// saved until a score from 1 to 10 is entered.
        /// </summary>
        [XafDisplayName("Skill value")]
        [RuleRange(1, 10)]
        public int Value
        {
            get => fValue;
            set => SetPropertyValue(nameof(Value), ref fValue, value);
        }

        [Association]
        [Browsable(false)]
        [XafDisplayName("User")]
        public User User
        {
            get => fUser;
            set => SetPropertyValue(nameof(User), ref fUser, value);
        }
    }
}
