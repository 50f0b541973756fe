/*
 * Stores one language service of a job posting as a persisted XPO object. It holds a service name
 * and a hidden integer code and is attached to its parent ProzJobPosting through an association.
 * Every setter goes through SetPropertyValue, so XPO tracks the change.
 */
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.ExpressApp.DC;
using System.ComponentModel;
using DevExpress.Xpo;

namespace NorneVio.Module.BusinessObjects.Other
{
    public class ProzJobPostingLanguageService : EntityBase
    {
        #region ctor

        public ProzJobPostingLanguageService(Session session) : base(session) { }

        #endregion

        #region Association

        private ProzJobPosting fProzJobPosting;

        /// <summary>
        /// As an XPO association, setting this reference also places the object in the posting's
        /// matching collection. It has no JsonIgnore, so it is serialized with the object.
        /// </summary>
        [Browsable(false), Association]
        public ProzJobPosting ProzJobPosting
        {
            get { return fProzJobPosting; }
            set { SetPropertyValue(nameof(ProzJobPosting), ref fProzJobPosting, value); }
        }

        #endregion

        #region Fields

        private string fName;

        [XafDisplayName("Service name")]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue(nameof(Name), ref fName, value); }
        }

        private int fCode;

        [Browsable(false)]
        public int Code
        {
            get { return fCode; }
            set { SetPropertyValue(nameof(Code), ref fCode, value); }
        }

        #endregion
    }
}
