/*
 * Defines a workflow as an ordered list of work types. A Workflow owns WorkflowDetail rows, and
 * each row names one WorkingType and its position. When a row is attached to a workflow, its
 * change handler numbers it from the size of that workflow's detail collection. Str builds the
 * text the UI shows for a row. A workflow cannot be deleted while a TranslationProject still
 * points to it.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Base;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using System.Linq.Expressions;
using System.Reflection;

namespace NorneVio.Module.BusinessObjects.Spr
{
    /// <summary>
    /// With InvertResult set, the rule fails when a reference exists. Deleting the workflow is
    /// therefore rejected while any TranslationProject refers to it through its Workflow property,
    /// including projects changed in the current transaction.
    /// </summary>
    [DefaultClassOptions]
    [NavigationItem("Reference data")]
    [ImageName("spr.workflow")]
    [XafDisplayName("Workflow")]
    [RuleIsReferenced("IsRef.Workflow.TranslationProject", DefaultContexts.Delete, typeof(TranslationProject),
        "Workflow", InvertResult = true, CriteriaEvaluationBehavior = CriteriaEvaluationBehavior.InTransaction,
        MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")]
    public class Workflow : EntityBaseSpr
    {
        /// <summary>
        /// Aggregated makes the details part of the workflow, so they are edited inside its detail
        /// view and removed along with it.
        /// </summary>
        [Association]
        [Aggregated]
        [XafDisplayName("Included work types")]
        public XPCollection<WorkflowDetail> WorkflowDetailCollection
        {
            get { return GetCollection<WorkflowDetail>(nameof(WorkflowDetailCollection)); }
        }
        #region Реализация
        public Workflow(Session session) : base(session) { }

        #region Ассоциации
        [Association]
        [Browsable(false)]
        public XPCollection<TranslationProject> TranslationProjectCollection
        {
            get { return GetCollection<TranslationProject>(nameof(TranslationProjectCollection)); }
        }
        #endregion
        #endregion
    }

    [XafDisplayName("Workflow detail")]
    [DefaultProperty(nameof(Str))]
    public class WorkflowDetail : EntityBase
    {
        public WorkflowDetail(Session session) : base(session)
        {
            Changed += WorkflowDetail_Changed;
        }

        
        /// <summary>
        /// Returns early while isRestrictedForEditing is set, for changes with no property name,
        /// and for deleted objects. Only assigning a non-null Workflow renumbers the row: Order
        /// becomes the count of that workflow's detail collection at that moment, so attaching to a
        /// workflow whose collection holds two rows gives 2. An Order set before the assignment is
        /// overwritten, and clearing the workflow leaves Order unchanged.
        /// </summary>
        private void WorkflowDetail_Changed(object sender, ObjectChangeEventArgs e)
        {
            if (isRestrictedForEditing || Helpers.Helpers.IsNullOrWhiteSpace(e.PropertyName) || IsDeleted) return;

            if (e.PropertyName == nameof(Workflow))
            {
                if (e.NewValue != null)
                {
                    Order = Workflow.WorkflowDetailCollection.Count;
                }
            }
        }

        [VisibleInDetailView(false)]
        [VisibleInDashboards(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInReports(false)]
        public string Str
        {
            get
            {
                // Captions come from the application model, so the text follows display names. A
                // workflow named Standard with Order 2 reads like "Workflow Standard - Workflow
                // detail 2", and "n/a" stands in when no workflow is set.
                string className = DevExpress.ExpressApp.Utils.CaptionHelper.GetClassCaption(typeof(Workflow).FullName);
                string detailClassName = DevExpress.ExpressApp.Utils.CaptionHelper.GetClassCaption(typeof(WorkflowDetail).FullName);
                string wName = (Workflow == null ? "n/a" : Workflow.Name);

                return $"{className} {wName} - {detailClassName} {Order}";

            }
        }

        #region Свойства
        Workflow fWorkflow;
        [Association]
        public Workflow Workflow
        {
            get { return fWorkflow; }
            set { SetPropertyValue(nameof(Workflow), ref fWorkflow, value); }
        }

        int fOrder;
        [XafDisplayName("Order")]
        public int Order
        {
            get { return fOrder; }
            set { SetPropertyValue(nameof(Order), ref fOrder, value); }
        }

        WorkingType fWorkType;
        [XafDisplayName("Work type")]
        [Association]
        
        public WorkingType WorkType
        {
            get { return fWorkType; }
            set { SetPropertyValue(nameof(WorkType), ref fWorkType, value); }
        }
        #endregion
    }
}
