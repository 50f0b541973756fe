/*
 * Links a TranslationJob to a named template entry, through an association whose other end on
 * TranslationJob pairs with it by type.
 */
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;

namespace NorneVio.Module.BusinessObjects.Other
{
    [XafDisplayName("Job template")]
    [ImageName("other.template")]
    public class JobTemplate : EntityBaseSpr
    {
        public JobTemplate(Session session)
            : base(session)
        {
        }
        
        private TranslationJob fJob;

        [Association]
        [XafDisplayName("Job")]
        public TranslationJob Job
        {
            get { return fJob; }
            set { SetPropertyValue("Job", ref fJob, value); }
        }
    }
}
