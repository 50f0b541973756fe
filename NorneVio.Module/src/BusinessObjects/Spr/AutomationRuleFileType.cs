/*
 * One file-type entry of an automation rule: which file type to attach to generated messages and
 * the FileTypeSource it is taken from. The entry is owned by its rule through an aggregated
 * association.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Enums;
namespace NorneVio.Module.BusinessObjects.Spr
{
    /// <summary>
    /// DefaultProperty("FileType") makes the file type the caption shown for a row, for example in
    /// lookups and in the rule's list.
    /// </summary>
    [DevExpress.ExpressApp.DC.XafDisplayName("Automation rule - file type"), DefaultProperty("FileType")]
    public class AutomationRuleFileType : EntityBase
    {
        #region Fields
        private AutomationRule fAutomationRule;
        private FileType fFileType;
        private FileTypeSource fSource;
        #endregion

        #region Properties
        /// <summary>
        /// This is hidden because rows are edited only from their parent rule, which fills the link
        /// when a row is added to its collection.
        /// </summary>
        [Association, Browsable(false)]
        public AutomationRule AutomationRule { get => fAutomationRule; set => SetPropertyValue(nameof(AutomationRule), ref fAutomationRule, value); }

        [DevExpress.ExpressApp.DC.XafDisplayName("File type"), DevExpress.Xpo.Association]
        public FileType FileType { get => fFileType; set => SetPropertyValue(nameof(FileType), ref fFileType, value); }

        [DevExpress.ExpressApp.DC.XafDisplayName("File source"), DevExpress.Persistent.Base.ToolTip("Source for attaching files to generates mail messages")]
        public FileTypeSource Source { get => fSource; set => SetPropertyValue(nameof(Source), ref fSource, value); }
        #endregion

        public AutomationRuleFileType(Session session) : base(session) { }
    }
}
