/*
 * Keeps one job in a user's work history: the period, workplace, position, a description, clients
 * and comments. The record is a child of one user through an XPO association, and its list view
 * edits rows inline with new ones at the bottom. Each setter goes through SetPropertyValue, so the
 * change is tracked until the session saves it.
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
    [XafDisplayName("Experience")]
    public class UserWorkExperience : EntityBase
    {
        public UserWorkExperience(Session session) : base(session)
        {
        }

        private int fStartYear;
        private string fStartMonth;
        private int fFinishYear;
        private string fFinishMonth;
        private string fWorkplace;
        private string fPosition;
        private string fDescription;
        private string fClients;
        private string fComments;
        private User fUser;

        /// <summary>
        /// As in education entries, a period is an int year plus a free-text month. An unset year
        /// is 0 and a month is any text up to 100 characters, so the pair can't be sorted as a date
        /// without parsing the month.
        /// </summary>
        [XafDisplayName("Start year")]
        public int StartYear
        {
            get => fStartYear;
            set => SetPropertyValue(nameof(StartYear), ref fStartYear, value);
        }

        [XafDisplayName("Start month")]
        [Size(100)]
        public string StartMonth
        {
            get => fStartMonth;
            set => SetPropertyValue(nameof(StartMonth), ref fStartMonth, value);
        }

        [XafDisplayName("Finish year")]
        public int FinishYear
        {
            get => fFinishYear;
            set => SetPropertyValue(nameof(FinishYear), ref fFinishYear, value);
        }

        [Size(100)]
        [XafDisplayName("Finish month")]
        public string FinishMonth
        {
            get => fFinishMonth;
            set => SetPropertyValue(nameof(FinishMonth), ref fFinishMonth, value);
        }

        [Size(400)]
        public string Workplace
        {
            get => fWorkplace;
            set => SetPropertyValue(nameof(Workplace), ref fWorkplace, value);
        }


        [Size(100)]
        public string Position
        {
            get => fPosition;
            set => SetPropertyValue(nameof(Position), ref fPosition, value);
        }

        [Size(1000)]
        public string Description
        {
            get => fDescription;
            set => SetPropertyValue(nameof(Description), ref fDescription, value);
        }

        /// <summary>
        /// Clients is free text up to 1000 characters, not links to customer records, so the named
        /// clients are not tied to Customer entries.
        /// </summary>
        [Size(1000)]
        public string Clients
        {
            get => fClients;
            set => SetPropertyValue(nameof(Clients), ref fClients, value);
        }

        /// <summary>
        /// Up to 4000 characters, the largest text column in this record.
        /// </summary>
        [Size(4000)]
        public string Comments
        {
            get => fComments;
            set => SetPropertyValue(nameof(Comments), ref fComments, value);
        }

        /// <summary>
        /// Hidden from views and editors, so the owning user is set through the association, not in
        /// the form.
        /// </summary>
        [Association, Browsable(false), XafDisplayName("User")]
        public User User_Id
        {
            get => fUser;
            set => SetPropertyValue(nameof(User_Id), ref fUser, value);
        }
    }
}
