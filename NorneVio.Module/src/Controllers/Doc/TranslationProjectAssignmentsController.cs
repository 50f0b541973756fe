/*
 * Builds work assignments for every job of the project that hosts a nested assignment list, one
 * for each workflow step whose work type appears among the job's services. Each assignment copies
 * data from the job, collects the job's matching service lines with their unassigned quantity, and
 * computes its amount and weight. Deadlines are then spread over the job's period by weight. If an
 * automation rule is set, each step's assignments take the previous step's assignments as masters.
 * Everything is created in the parent view's object space and committed once at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Security;
using NorneVio.Module.BusinessObjects;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.Helpers;
using NorneVio.Module.BusinessObjects.Spr;

namespace NorneVio.Module.Controllers.Doc
{
    public partial class TranslationProjectAssignmentsController : ViewController
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TranslationProjectAssignmentsController()
        {
            InitializeComponent();

            this.TargetObjectType = typeof(TranslationAssignment);
            this.TargetViewType = ViewType.ListView;
            this.TargetViewNesting = Nesting.Nested;
            this.TargetViewId = "TranslationProject_TranslationAssignmentCollection_ListView";
        }

        /// <summary>
        /// Do something when controller activated
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();


            // The action is switched off under the "Security" key when the user may not create
            // assignments, and switched back on otherwise.
            if (!SecuritySystem.IsGranted(ObjectSpace, typeof(TranslationAssignment), SecurityOperations.Create, null, null))
            {
                ProjectCreateAssignments.Active["Security"] = false;
            }
            else
            {
                ProjectCreateAssignments.Active["Security"] = true;
            }

            // Hooks the standard delete controller so that each assignment chosen for deletion is
            // also deleted through its own XPO session.
            DeleteObjectsViewController dc = Frame.GetController<DevExpress.ExpressApp.SystemModule.DeleteObjectsViewController>();
            if (dc != null)
                dc.Deleting += new System.EventHandler<DevExpress.ExpressApp.DeletingEventArgs>(Dc_Deleting);
        }

        private void Dc_Deleting(object sender, DeletingEventArgs e)
        {
            foreach (object item in e.Objects)
            {
                if (item is TranslationAssignment)
                {
                    TranslationAssignment ta = (TranslationAssignment)item;
                    ta.Session.Delete(ta);
                }
            }
        }

        /// <summary>
        /// Do something when controller view controls created
        /// </summary>
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
        }

        /// <summary>
        /// Do something when controller deactivated
        /// </summary>
        protected override void OnDeactivated()
        {
            DeleteObjectsViewController dc = Frame.GetController<DevExpress.ExpressApp.SystemModule.DeleteObjectsViewController>();
            if (dc != null)
                dc.Deleting -= new System.EventHandler<DevExpress.ExpressApp.DeletingEventArgs>(Dc_Deleting);
            base.OnDeactivated();
        }

        private void ProjectCreateAssignments_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            if (!(Frame is NestedFrame)) return;

            TranslationProject project = (TranslationProject)((NestedFrame)Frame).ViewItem.View.CurrentObject;
            if (project == null) return;
            if (project.Workflow == null)
            {
                Helpers.Helpers.ShowMessage(Application, "Please select workflow");
                return;
            }
            IObjectSpace os = ((NestedFrame)Frame).ViewItem.View.ObjectSpace;

            foreach (TranslationJob Job in project.TranslationJobCollection)
            {
                //  Set new assignments
                bool isFirst = true;
                List<TranslationAssignment> assignments = new List<TranslationAssignment>();
                // Without a term, the length stays zero and the deadline spreading below is
                // skipped, so each assignment keeps the job term.
                TimeSpan jobLength = Job.Term.HasValue ? Job.Term.Value - Job.Date : TimeSpan.Zero;
                // Steps without a work type are skipped, and the rest run in Order, which fixes
                // both the assignment order and the deadline order.
                foreach (WorkflowDetail detail in project.Workflow.WorkflowDetailCollection.Where(x => x.WorkType != null).OrderBy(x => x.Order).ToList())
                {
                    if (Job.TranslationJobDetailCollection.Where(x => x.WorkingType != null).Any(x => x.WorkingType.Id == detail.WorkType.Id))
                    {
                        TranslationAssignment ta = os.CreateObject<TranslationAssignment>();
                        ta.Id = Guid.NewGuid();
                        // The restriction flag stays raised while the assignment is filled and is
                        // lowered once totals and transactions are done.
                        ta.isRestrictedForEditing = true;
                        ta.TranslationJob = Job;
                        ta.Term = Job.Term;
                        // The Id is set first because GetNewNumber receives it.
                        ta.DocNum = TranslationAssignment.GetNewNumber(ta.Session, ta.Id);
                        ta.Instructions = Job.Instructions;
                        ta.JobName = Job.ProjectName;
                        ta.Currency = Job.Currency;
                        ta.DetectPONumber();

                        if (Job.FuzzyScheme != null)
                            ta.FuzzyScheme = Job.FuzzyScheme;

                        // isFirst is cleared after the first step even when that step created no
                        // assignment. Services outside the workflow are therefore picked up only
                        // when the first step applies to the job.
                        foreach (var det in Job.TranslationJobDetailCollection.Where(x => x.WorkingType != null))
                        {
                            // Skip services of other steps; services missing from the workflow go with the first step
                            if (det.WorkingType.Id != detail.WorkType.Id &&
                                !(isFirst && project.Workflow.WorkflowDetailCollection.FirstOrDefault(x => x.WorkType != null && x.WorkType.Id == det.WorkingType.Id) == null))
                                continue;
                            TranslationAssignmentDetail ad = os.CreateObject<TranslationAssignmentDetail>();
                            ad.isRestrictedForEditing = true;
                            ad.TranslationAssignment = ta;
                            ad.TranslationJobDetail = det;
                            // Sort takes the collection count at this point, so detail lines are
                            // numbered in creation order.
                            ad.Sort = ta.TranslationAssignmentDetailCollection.Count;
                            ad.FuzzyType = det.FuzzyType;
                            ad.Unit = det.Unit;
                            ad.WorkingType = det.WorkingType;
                            // The line takes the service's still unassigned quantity, not its full
                            // quantity.
                            ad.Quantity = det.QuantityUnassigned;
                            ad.isRestrictedForEditing = false;
                            ad.GetPrice();
                            ta.TranslationAssignmentDetailCollection.Add(ad);
                        }
                        // The amount and the weight are computed before DoTransactions, and
                        // WeightQuantity also drives the deadline spreading below.
                        ta.CalculateAmount();
                        ta.CalculateWeightQuantity();
                        ta.DoTransactions();
                        ta.isRestrictedForEditing = false;
                        assignments.Add(ta);
                    }
                    isFirst = false;
                }
                // Term minus Date must be positive, and total weight must be positive, or the
                // assignments keep Job.Term.
                if (jobLength > TimeSpan.Zero)
                {
                    decimal totalWeightQuantity = assignments.Sum(x => x.WeightQuantity);
                    if (totalWeightQuantity > 0)
                    {
                        DateTime currentDeadline = Job.Date;
                        foreach (var asnmnt in assignments)
                        {
                            // Deadlines accumulate in step order. For a job of 540 minutes with
                            // weights 3 and 6, the first assignment ends 180 minutes after
                            // Job.Date and the second 360 minutes later, at the job term.
                            currentDeadline = currentDeadline.AddMinutes((double)asnmnt.WeightQuantity / (double)totalWeightQuantity * jobLength.TotalMinutes);
                            asnmnt.Term = currentDeadline;
                        }
                    }
                }
                //  Create chain
                if (project.AutomationRule != null)
                {
                    // Holds one batch per workflow step in Order. A step with no matching
                    // assignment still adds an empty batch, and the next step then gets no
                    // masters.
                    List<List<TranslationAssignment>> batches = new List<List<TranslationAssignment>>();
                    foreach (WorkflowDetail step in project.Workflow.WorkflowDetailCollection.Where(x => x.WorkType != null).OrderBy(x => x.Order))
                    {
                        List<TranslationAssignment> bb = new List<TranslationAssignment>();
                        foreach (TranslationAssignment ass in assignments)
                        {
                            if (ass.TranslationAssignmentDetailCollection.Where(x => x.WorkingType != null)
                                .Any(x => x.WorkingType.Id == step.WorkType.Id))
                            {
                                bb.Add(ass);
                            }
                        }
                        batches.Add(bb);
                    }

                    if (batches.Count > 1)
                    {
                        // Batch 0 gets neither rule nor masters. Each later assignment gets the
                        // project's rule and every assignment of the preceding batch as masters:
                        // for translate, edit and proofread, the edit assignments get the
                        // translate assignments as masters.
                        for (int i = 1; i < batches.Count; i++)
                        {
                            foreach (TranslationAssignment wt in batches[i])
                            {
                                wt.AutomationRule = project.AutomationRule;
                                wt.AssignmentsMasterCollection.AddRange(batches[i - 1]);
                            }
                        }
                    }
                }
            }
            // A single commit saves assignments, detail lines and links for all jobs together,
            // after which the parent view is refreshed.
            os.CommitChanges();
            ((NestedFrame)Frame).ViewItem.View.Refresh();
        }
    }
}
