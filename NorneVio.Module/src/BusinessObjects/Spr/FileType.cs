/*
 * Defines a file-type reference record used to classify internal file attachments and
 * automation-rule file types. Deleting a file type is refused while either kind of record still
 * points at it. IsPredefined tells apart the eight types whose Id matches a PredefinedData
 * constant.
 */
using System.ComponentModel;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace NorneVio.Module.BusinessObjects.Spr
{
    [DefaultClassOptions]
    [NavigationItem("Reference data")]
    [ImageName("spr.filetype")]
    [XafDisplayName("File type")]
    [RuleIsReferenced(name: "IsRf.FiileType.InternalFileAttachment", DefaultContexts.Delete,
        typeof(InternalFileAttachment), nameof(InternalFileAttachment.FileType), InvertResult = true,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.",
        CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction)]
    [RuleIsReferenced(name: "IsRf.FiileType.AutomationRuleFile", DefaultContexts.Delete,
        typeof(AutomationRuleFileType), nameof(AutomationRuleFileType.FileType), InvertResult = true,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.",
        CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.BeforeTransaction)]
    public class FileType : EntityBaseSpr
    {
        public FileType(Session session) : base(session)
        {
        }


        #region Properties

        /// <summary>
        /// Hidden from every view, lookup, dashboard and report. Computed from Id alone on each
        /// read: true when Id equals any of the eight PredefinedData constants, and false
        /// otherwise.
        /// </summary>
        [VisibleInDetailView(false), VisibleInDashboards(false), VisibleInListView(false), VisibleInLookupListView(false),
                 VisibleInReports(false)]
        public bool IsPredefined
        {
            get
            {
                if ((Id == PredefinedData.IdFileTypeInvoice) ||
                    (Id == PredefinedData.IdFileTypeReferenceFile) ||
                    (Id == PredefinedData.IdFileTypeTranslatableFile) ||
                    (Id == PredefinedData.IdFileTypeTranslatedFile) ||
                    (Id == PredefinedData.IdFileTypeGlossary) ||
                    (Id == PredefinedData.IdFileTypeCV) ||
                    (Id == PredefinedData.IdFileTypePO) ||
                    (Id == PredefinedData.IdFileTypeProofreadFile))
                    return true;

                return false;
            }
        }
        #endregion

        #region Collections

        /// <summary>
        /// The many sides of the FileType associations on the two referencing types. They are
        /// hidden from the UI and loaded on first access.
        /// </summary>
        [Association, Browsable(false)]
        public XPCollection<InternalFileAttachment> FileAttachmentCollection => GetCollection<InternalFileAttachment>(nameof(FileAttachmentCollection));

        [Association, Browsable(false)]
        public XPCollection<AutomationRuleFileType> AutomationRuleFileTypeCollection => GetCollection<AutomationRuleFileType>(nameof(AutomationRuleFileTypeCollection));

        #endregion
    }
}
