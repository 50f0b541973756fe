/*
 * Defines checklists, each an aggregated list of prioritised text items, and ties them to users
 * through three named associations for job, project and assignment default checklists.
 * ChecklistItem rows exist only inside their checklist: they are edited there and removed with it.
 * Three validation rules are checked on delete against committed data. Each is broken while any user
 * still holds the checklist as DefaultChecklistJob, DefaultChecklistProjects or
 * DefaultChecklistAssignments.
 */
using NorneVio.Module.BusinessObjects.Base;
using System.ComponentModel;
using NorneVio.Module.BusinessObjects.Enums;

namespace NorneVio.Module.BusinessObjects.Spr
{
    /// <summary>
    /// All three rules target User and differ only in the property checked. Each rule id must stay
    /// unique, since the validation system tells rules apart by id.
    /// </summary>
    [
        DevExpress.Persistent.Base.DefaultClassOptions,
        DevExpress.ExpressApp.DC.XafDisplayName("Checklist"),
        DevExpress.Persistent.Base.NavigationItem("Reference data"),
        DevExpress.Persistent.Base.ImageName("spr.checklist"),
        DevExpress.Persistent.Validation.RuleIsReferenced("IsRef.Checklist.UserJob", DevExpress.Persistent.Validation.DefaultContexts.Delete, typeof(User), "DefaultChecklistJob", InvertResult = true, CriteriaEvaluationBehavior = DevExpress.Persistent.Validation.CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced."),
        DevExpress.Persistent.Validation.RuleIsReferenced("IsRef.Checklist.UserProject", DevExpress.Persistent.Validation.DefaultContexts.Delete, typeof(User), "DefaultChecklistProjects", InvertResult = true, CriteriaEvaluationBehavior = DevExpress.Persistent.Validation.CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced."),
        DevExpress.Persistent.Validation.RuleIsReferenced("IsRef.Checklist.UserAssignment", DevExpress.Persistent.Validation.DefaultContexts.Delete, typeof(User), "DefaultChecklistAssignments", InvertResult = true, CriteriaEvaluationBehavior = DevExpress.Persistent.Validation.CriteriaEvaluationBehavior.BeforeTransaction, MessageTemplateMustBeReferenced = "The {TargetObject} object must not be referenced.")
    ]

    public class Checklist : EntityBaseSpr
    {
        public Checklist(DevExpress.Xpo.Session session) : base(session) { }

        #region Properties
        [DevExpress.Xpo.Association, DevExpress.Xpo.Aggregated, DevExpress.ExpressApp.DC.XafDisplayName("Items")]
        public DevExpress.Xpo.XPCollection<ChecklistItem> ChecklistItemCollection { get { return GetCollection<ChecklistItem>(); } }

        // The association names ChecklistJob, ChecklistProject and ChecklistAssignment must match
        // those declared on the User side, or XPO cannot pair the ends. All three collections are
        // hidden from views.
        [DevExpress.Xpo.Association("ChecklistJob"), Browsable(false)]
        public DevExpress.Xpo.XPCollection<User> UserJobCollection { get { return GetCollection<User>(); } }

        [DevExpress.Xpo.Association("ChecklistProject"), Browsable(false)]
        public DevExpress.Xpo.XPCollection<User> UserProjectCollection { get { return GetCollection<User>(); } }

        [DevExpress.Xpo.Association("ChecklistAssignment"), Browsable(false)]
        public DevExpress.Xpo.XPCollection<User> UserAssignmentCollection { get { return GetCollection<User>(); } }
        #endregion
    }

    /// <summary>
    /// ChecklistItem carries no display or navigation attributes, so it has no navigation entry of
    /// its own and is reached through the Items collection of a checklist.
    /// </summary>
    public class ChecklistItem : EntityBase
    {
        #region Fields
        private Checklist fChecklist;
        private ChecklistPriority fPriority;
        private string fContents;
        #endregion
        #region Properties
        [DevExpress.ExpressApp.DC.XafDisplayName("Checklist"), DevExpress.Xpo.Association]
        public Checklist Checklist { get => fChecklist; set => SetPropertyValue(nameof(Checklist), ref fChecklist, value); }
        /// <summary>
        /// A new item starts with the enum's zero value as its priority.
        /// </summary>
        [DevExpress.ExpressApp.DC.XafDisplayName("Priority")]
        public ChecklistPriority Priority { get => fPriority; set => SetPropertyValue(nameof(Priority), ref fPriority, value); }
        /// <summary>
        /// Size(300) limits the text column of each item.
        /// </summary>
        [DevExpress.ExpressApp.DC.XafDisplayName("Contents"), DevExpress.Xpo.Size(300)]
        public string Contents { get => fContents; set => SetPropertyValue(nameof(Contents), ref fContents, value); }
        #endregion

        public ChecklistItem(DevExpress.Xpo.Session session) : base(session) { }
    }
}
