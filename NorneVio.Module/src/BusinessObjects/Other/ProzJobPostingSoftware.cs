/*
 * Stores one software entry of a job posting as a persisted XPO object. It holds a display name
 * and a hidden integer code and links to its parent ProzJobPosting through an association. Every
 * setter goes through SetPropertyValue, so XPO tracks each change.
 */
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Model;
using System.ComponentModel;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.Persistent.Base;
using Newtonsoft.Json;

namespace NorneVio.Module.BusinessObjects.Other
{
    public class ProzJobPostingSoftware : EntityBase
    {
        #region ctor

        public ProzJobPostingSoftware(Session session) : base(session) { }

        #endregion

        #region Association

        private ProzJobPosting fProzJobPosting;

        /// <summary>
        /// JsonIgnore keeps this parent link out of Newtonsoft.Json output, so serializing this
        /// object does not follow the link back to the posting.
        /// </summary>
        [Browsable(false), Association]
        [JsonIgnore]
        public ProzJobPosting ProzJobPosting
        {
            get { return fProzJobPosting; }
            set { SetPropertyValue(nameof(ProzJobPosting), ref fProzJobPosting, value); }
        }

        #endregion

        #region Fields

        private string fName;
        
        [XafDisplayName("Software name")]
        public string Name
        {
            get { return fName; }
            set { SetPropertyValue(nameof(Name), ref fName, value); }
        }

        private int fCode;

        /// <summary>
        /// Code is hidden from views, so only code sets it; it is 0 until then.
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
