/*
 * Keeps one education entry of a user: a period from start to finish, the institution, subject
 * area, degree and comments. It is a child record tied to one user by an XPO association. The list
 * view lets rows be added and edited in place at the bottom. All setters go through
 * SetPropertyValue, so changes are tracked for saving.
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
    [XafDisplayName("Education")]
    public class UserEducation : EntityBase
    {
        public UserEducation(Session session) : base(session)
        {
        }

        private int fStartYear;
        private string fStartMonth;
        private int fFinishYear;
        private string fFinishMonth;
        private string fInstitution;
        private string fSubjectArea;
        private string fDegree;
        private string fComments;
        private User fUser;

        /// <summary>
        /// A period is split into an int year and a free-text month. An unset year reads 0, and a
        /// month takes any text up to 50 characters, so entries such as a year with no month are
        /// allowed.
        /// </summary>
        [XafDisplayName("Start year")]
        public int StartYear
        {
            get => fStartYear;
            set => SetPropertyValue(nameof(StartYear), ref fStartYear, value);
        }

        [XafDisplayName("Start month")]
        [Size(50)]
        public string StartMonth
        {
            get => fStartMonth;
            set => SetPropertyValue(nameof(StartMonth), ref fStartMonth, value);
        }

        /// <summary>
        /// The finish year and month mirror the start pair and are set on their own, defaulting to
        /// 0 and null.
        /// </summary>
        [XafDisplayName("Finish year")]
        public int FinishYear
        {
            get => fFinishYear;
            set => SetPropertyValue(nameof(FinishYear), ref fFinishYear, value);
        }

        [XafDisplayName("Finish month")]
        [Size(50)]
        public string FinishMonth
        {
            get => fFinishMonth;
            set => SetPropertyValue(nameof(FinishMonth), ref fFinishMonth, value);
        }

        [Size(100)]
        public string Institution
        {
            get => fInstitution;
            set => SetPropertyValue(nameof(Institution), ref fInstitution, value);
        }

        [XafDisplayName("Subject area")]
        [Size(100)]
        public string SubjectArea
        {
            get => fSubjectArea;
            set => SetPropertyValue(nameof(SubjectArea), ref fSubjectArea, value);
        }

        [Size(100)]
        public string Degree
        {
            get => fDegree;
            set => SetPropertyValue(nameof(Degree), ref fDegree, value);
        }

        /// <summary>
        /// Free notes up to 500 characters, kept apart from the structured fields above.
        /// </summary>
        [XafDisplayName("Comments")]
        [Size(500)]
        public string Comments
        {
            get => fComments;
            set => SetPropertyValue(nameof(Comments), ref fComments, value);
        }

        /// <summary>
        /// Hidden from views and editors, so the owning user is not picked by hand; this is the
        /// record's end of the association with User.
        /// </summary>
        [Association, Browsable(false), XafDisplayName("User")]
        public User User_Id
        {
            get => fUser;
            set => SetPropertyValue(nameof(User_Id), ref fUser, value);
        }
    }
}
