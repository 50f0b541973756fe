/*
 * Stores one specific specialization of a job posting, shaped like the general one. It holds a
 * name and a hidden integer code, persisted by XPO and tied to its parent ProzJobPosting through
 * an association, with setters going through SetPropertyValue.
 */
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.ExpressApp.DC;
using System.ComponentModel;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Editors;

namespace NorneVio.Module.BusinessObjects.Other
{
    public class ProzJobPostingSpecializationSpecific : EntityBase
    {
        #region ctor

        public ProzJobPostingSpecializationSpecific(Session session) : base(session) { }

        #endregion

        #region Association

        private ProzJobPosting fProzJobPosting;

        /// <summary>
        /// The parent link is hidden in views and, unlike the software entry's, has no JsonIgnore,
        /// so it is serialized along with the object.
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
        
        [XafDisplayName("Specialization name")]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue(nameof(Name), ref fName, value); }
        }

        private int fCode;

        /// <summary>
        /// Code is hidden from users and stays 0 unless code assigns it.
        /// </summary>
        [Browsable(false)]
        public int Code
        {
            get { return fCode; }
            set { SetPropertyValue(nameof(Code), ref fCode, value); }
        }

        #endregion
    }
}
