/*
 * Extends XAF's stored report template with a Category and a Disabled switch. Both are persisted
 * through SetPropertyValue, so XPO tracks each change and raises change notifications.
 */
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;

namespace NorneVio.Module.BusinessObjects.Other
{
    [XafDisplayName("Report")]
    public class ReportDataV2Evvavo : ReportDataV2
    {
        /// <summary>
        /// Both constructors only pass their arguments to ReportDataV2; the second one also
        /// supplies the report's data type.
        /// </summary>
        public ReportDataV2Evvavo(Session session) : base(session) { }
        public ReportDataV2Evvavo(Session session, System.Type dataType) : base(session, dataType) { }

        private ReportType fCategory;

        [XafDisplayName("Category")]
        public ReportType Category
        {
            get { return fCategory; }
            set { SetPropertyValue(nameof(Category), ref fCategory, value); }
        }

        private bool fDisabled;

        /// <summary>
        /// Disabled starts as false, so a template stays enabled until someone switches it off.
        /// </summary>
        [XafDisplayName("Disabled"), ToolTip("For inplace templates, you can disable them so they don't appear under Print button. For example, this option may be used for built-in template which you never use.")]
        public bool Disabled
        {
            get { return fDisabled; }
            set { SetPropertyValue(nameof(Disabled), ref fDisabled, value); }
        }
    }
}
