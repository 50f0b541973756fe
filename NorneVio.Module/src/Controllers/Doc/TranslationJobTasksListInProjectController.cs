/*
 * Adds a service line with a known volume to the jobs of the translation project that hosts a
 * nested list of job services. Both popup actions share one popup setup and one execute handler.
 * The handler works on the parent view's object space, then commits there and refreshes the parent
 * view.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Xpo;
using System;
using System.Linq;
using NorneVio.Module.BusinessObjects;
using DevExpress.ExpressApp.Validation;
using NorneVio.Module.Helpers;
using Npgsql;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Spr;

namespace NorneVio.Module.Controllers.Doc
{
    public partial class TranslationJobTasksListInProjectController : ViewController
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TranslationJobTasksListInProjectController()
        {
            InitializeComponent();

            this.TargetObjectType = typeof(TranslationJobDetail);
            this.TargetViewType = ViewType.ListView;
            this.TargetViewNesting = Nesting.Nested;
            this.TargetViewId = "TranslationProject_TranslationJobTasks_ListView";
        }

        /// <summary>
        /// Do something when controller activated
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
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
            base.OnDeactivated();
        }

        private void ProjectJobDetailsAddServiceAll_Execute(object sender, PopupWindowShowActionExecuteEventArgs e)
        {
            // The project and the object space come from the parent view that hosts the nested
            // list, so the handler does nothing outside a nested frame.
            if (!(Frame is NestedFrame)) return;

            TranslationProject project = (TranslationProject)((NestedFrame)Frame).ViewItem.View.CurrentObject;
            NPBatchJobCreationService param = (NPBatchJobCreationService)e.PopupWindowViewCurrentObject;
            IObjectSpace os = ((NestedFrame)Frame).ViewItem.View.ObjectSpace;

            // A project with no jobs stops both actions here, including the single-job action.
            if (param == null || project == null || !project.TranslationJobCollection.Any()) return;

            // Both actions call this handler, so the action id picks the branch: one new detail
            // per job of the project, or one detail for the job of the current row.
            if (e.Action.Id == "ProjectJobDetailsAddServiceAll")
            {
                foreach (TranslationJob job in project.TranslationJobCollection)
                {
                    TranslationJobDetail detail = os.CreateObject<TranslationJobDetail>();
                    detail.Id = Guid.NewGuid();
                    detail.TranslationProject = job;
                    // The parameter's references belong to the popup's own object space, so
                    // GetObject fetches their counterparts in this object space before they are
                    // assigned.
                    detail.WorkingType = os.GetObject(param.WorkType);
                    if (param.FuzzyType != null) detail.FuzzyType = os.GetObject(param.FuzzyType);
                    detail.Unit = os.GetObject(param.Unit);
                    detail.Quantity = (decimal)param.Quantity;
                    // DetectRate is called only after work type, fuzzy type, unit and quantity are
                    // set.
                    detail.DetectRate();
                }
            }
            else
            {
                object obj = View.CurrentObject;
                if (obj is TranslationJobDetail)
                {
                    TranslationJobDetail jd = (TranslationJobDetail)obj;
                    if (jd.TranslationProject != null)
                    {
                        TranslationJobDetail detail = os.CreateObject<TranslationJobDetail>();
                        detail.Id = Guid.NewGuid();
                        detail.TranslationProject = jd.TranslationProject;
                        detail.WorkingType = os.GetObject(param.WorkType);
                        if (param.FuzzyType != null) detail.FuzzyType = os.GetObject(param.FuzzyType);
                        detail.Unit = os.GetObject(param.Unit);
                        detail.Quantity = (decimal)param.Quantity;
                        detail.DetectRate();
                    }
                }
            }
            // Committing the parent view's object space saves the new details at once, before the
            // project itself is saved.
            os.CommitChanges();
            ((NestedFrame)Frame).ViewItem.View.Refresh();
        }

        private void ProjectJobDetailsAddServiceAll_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // The non-persistent parameter object gets its own object space, so popup edits stay
            // apart from the project's object space.
            IObjectSpace os = Application.CreateObjectSpace(typeof(NPBatchJobCreationService));
            NPBatchJobCreationService task = os.CreateObject<NPBatchJobCreationService>();
            e.View = Application.CreateDetailView(os, task);
        }


    }
}
