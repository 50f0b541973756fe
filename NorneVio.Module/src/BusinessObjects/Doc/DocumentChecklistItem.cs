/*
 * Holds one checklist entry: a text of up to 300 characters, a priority and a completed flag.
 * Through three separate associations the entry can belong to a translation job, a translation
 * project or a translation assignment. All three links are hidden from detail and list views, so
 * the entry is reached from its owner's collection. The class itself sets no rule on how many of
 * the links are filled.
 */
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Enums;

namespace NorneVio.Module.BusinessObjects.Doc
{
    /// <summary>
    /// Hidden from reports and dashboards, so checklist entries show up only in their owners'
    /// views.
    /// </summary>
    [XafDisplayName("Document checklist item")]
    [VisibleInReports(false)]
    [VisibleInDashboards(false)]
    public class DocumentChecklistItem : EntityBase
    {
        public DocumentChecklistItem(Session session) : base(session) { }

        private TranslationJob fTranslationJob;
        [Association]
        [XafDisplayName("Job")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public TranslationJob TranslationJob
        {
            get => fTranslationJob;
            set => SetPropertyValue(nameof(TranslationJob), ref fTranslationJob, value);
        }

        private TranslationProject fTranslationProject;
        [Association]
        [XafDisplayName("Project")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public TranslationProject TranslationProject
        {
            get => fTranslationProject;
            set => SetPropertyValue(nameof(TranslationProject), ref fTranslationProject, value);
        }

        private TranslationAssignment fTranslationAssignment;
        [Association]
        [XafDisplayName("Assignment")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public TranslationAssignment TranslationAssignment
        {
            get => fTranslationAssignment;
            set => SetPropertyValue(nameof(TranslationAssignment), ref fTranslationAssignment, value);
        }

        private bool fCompleted;
        /// <summary>
        /// ImmediatePostData sends a change of Completed to the object at once, so the view can
        /// react without waiting for focus to leave the editor.
        /// </summary>
        [ImmediatePostData]
        [XafDisplayName("Completed")]
        public bool Completed
        {
            get => fCompleted;
            set => SetPropertyValue(nameof(Completed), ref fCompleted, value);
        }

        private ChecklistPriority fPriority;
        [XafDisplayName("Priority")]
        public ChecklistPriority Priority
        {
            get => fPriority;
            set => SetPropertyValue(nameof(Priority), ref fPriority, value);
        }

        private string fContents;
        [XafDisplayName("Contents")]
        [Size(300)]
        public string Contents
        {
            get => fContents;
            set => SetPropertyValue(nameof(Contents), ref fContents, value);
        }
    }
}
