/*
 * Describes one language pair a user works in: the pair itself, fluency, a default rate with a
 * comment, and daily capacity. The record sits on two associations, one to LanguageCombination and
 * one to User, so it can be reached from both sides. Setters go through SetPropertyValue for
 * change tracking, and the list view edits rows in place with new ones at the bottom.
 */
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
    [XafDisplayName("Languages")]
    public class UserLanguage : EntityBase
    {
        public UserLanguage(Session session) : base(session)
        {
        }

        private LanguageCombination fLanguagePair;
        private string fFluency;
        private string fDefaultRate;
        private string fDefaultRateComment;
        private string fDayVolume;
        private User user;

        [Association]
        public LanguageCombination LanguagePair
        {
            get => fLanguagePair;
            set => SetPropertyValue(nameof(LanguagePair), ref fLanguagePair, value);
        }

        [Size(100)]
        public string Fluency
        {
            get => fFluency;
            set => SetPropertyValue(nameof(Fluency), ref fFluency, value);
        }

        /// <summary>
        /// Rate and capacity are stored as text up to 100 characters. They hold whatever is typed
        /// and must be parsed before any arithmetic or numeric sorting.
        /// </summary>
        [Size(100)]
        [XafDisplayName("Default rate")]
        public string DefaultRate
        {
            get => fDefaultRate;
            set => SetPropertyValue(nameof(DefaultRate), ref fDefaultRate, value);
        }

        [Size(1000)]
        [XafDisplayName("Comment")]
        public string DefaultRateComment
        {
            get => fDefaultRateComment;
            set => SetPropertyValue(nameof(DefaultRateComment), ref fDefaultRateComment, value);
        }

        [Size(100)]
        [XafDisplayName("Daily capacity")]
        public string DayVolume
        {
            get => fDayVolume;
            set => SetPropertyValue(nameof(DayVolume), ref fDayVolume, value);
        }

        /// <summary>
        /// Unlike most CV records, this user link is not hidden and shows in views.
        /// </summary>
        [Association, XafDisplayName("User")]
        public User User
        {
            get => user;
            set => SetPropertyValue(nameof(User), ref user, value);
        }
    }
}
