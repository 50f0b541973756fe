/*
 * Holds one message posted on a document: its text, when it was written and by whom. Through three
 * separate associations the message can belong to a translation job, a translation project or a
 * quote; each owner keeps its messages aggregated, so they are deleted with it. The links are
 * hidden from detail and list views, so a message is reached from its owner's Messages list. The
 * author is a plain reference to the user, without a collection on the user's side.
 */
using System;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Base;

namespace NorneVio.Module.BusinessObjects.Doc
{
    /// <summary>
    /// Hidden from reports and dashboards, so messages show up only in their owners' views.
    /// </summary>
    [XafDisplayName("Message")]
    [XafDefaultProperty("Message")]
    [VisibleInReports(false)]
    [VisibleInDashboards(false)]
    public class DocumentMessage : EntityBase
    {
        public DocumentMessage(Session session) : base(session) { }

        /// <summary>
        /// A new message is dated now; the code that posts one sets the date again anyway.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Date = DateTime.Now;
        }

        private DateTime fDate;
        [XafDisplayName("Date")]
        public DateTime Date
        {
            get => fDate;
            set => SetPropertyValue(nameof(Date), ref fDate, value);
        }

        private PermissionPolicyUserEvvavo fAuthor;
        [XafDisplayName("Author")]
        public PermissionPolicyUserEvvavo Author
        {
            get => fAuthor;
            set => SetPropertyValue(nameof(Author), ref fAuthor, value);
        }

        private string fMessage;
        [XafDisplayName("Message")]
        [Size(SizeAttribute.Unlimited)]
        public string Message
        {
            get => fMessage;
            set => SetPropertyValue(nameof(Message), ref fMessage, value);
        }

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

        private Quote fQuote;
        [Association]
        [XafDisplayName("Quote")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public Quote Quote
        {
            get => fQuote;
            set => SetPropertyValue(nameof(Quote), ref fQuote, value);
        }
    }
}
