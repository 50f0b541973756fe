/*
 * Stores one general specialization of a job posting: a display name and a hidden integer code.
 * XPO persists it and ties it to its parent ProzJobPosting through an association. Every setter
 * goes through SetPropertyValue, so each change is tracked.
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
    public class ProzJobPostingSpecializationGeneral : EntityBase
    {
        #region ctor

        public ProzJobPostingSpecializationGeneral(Session session) : base(session) { }

        #endregion

        #region Association

        private ProzJobPosting fProzJobPosting;

        /// <summary>
        /// Unlike the software entry, this parent link has no JsonIgnore, so Newtonsoft.Json
        /// includes it when serializing this object.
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
        /// Code is hidden from views and defaults to 0 until code assigns it.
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
