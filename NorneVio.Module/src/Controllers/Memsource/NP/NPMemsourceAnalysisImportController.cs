/*
 * Shows the word-count analysis parts that belong to one translation job, as a list of
 * non-persistent MemsourceAnalysisLanguagePart objects. When the view controls are created,
 * LoadData reads the job from View.Tag, fetches the analyses of the job's project and keeps only
 * the language parts that reference the job. The ObjectSpace.Refresh that follows makes the
 * non-persistent object space raise ObjectsGetting, and the handler hands back the collected list.
 * The handler is attached on activation and removed on deactivation.
 */
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.NonPersistent.Memsource;
using NorneVio.Module.Helpers.Memsource;
using DevExpress.ExpressApp;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace NorneVio.Module.Controllers.Memsource.NP
{
    public class NPMemsourceAnalysisImportController : ViewController
    {
        /// <summary>
        /// Filled by LoadData and returned by the ObjectsGetting handler; stays unassigned until a
        /// job has been loaded.
        /// </summary>
        List<MemsourceAnalysisLanguagePart> list;

        private IContainer components;

        public NPMemsourceAnalysisImportController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            TargetObjectType = typeof(MemsourceAnalysisLanguagePart);
        }


        protected override void OnActivated()
        {
            base.OnActivated();
            //Fill non-persistant object
            if (ObjectSpace is NonPersistentObjectSpace)
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting += NPMemsourceAnalysisImportController_ObjectsGetting;
        }

        private void LoadData()
        {
            // The job is expected in View.Tag; with anything else in the tag, nothing is fetched
            // and no refresh happens.
            if (View.Tag is TranslationJob)
            {
                TranslationJob job = (TranslationJob)View.Tag;
                // Only page 0 of the project's analyses is requested. This local list shadows the
                // field, which is why the field is written as this.list below.
                List<MemsourceAnalysis> list = HelpersMemsource.GetAnalysisByProject(ObjectSpace, 0, job.TranslationProjectBig.MemsourceId);
                this.list = new List<MemsourceAnalysisLanguagePart>();
                foreach (MemsourceAnalysis item in list)
                {
                    foreach (MemsourceAnalysisLanguagePart item2 in item.analyseLanguageParts)
                    {
                        // A part is kept when any of its jobs has a uid equal to the job's
                        // LinkedCatToolProjectId. For example, if an analysis has two parts and
                        // only one lists that uid, only that part is added.
                        if (item2.jobs.FirstOrDefault(x => x.uid == job.LinkedCatToolProjectId) != null)
                        {
                            this.list.Add(item2);
                        }
                    }
                }

                //Refresh the list
                ObjectSpace.Refresh();
            }
        }

        private void NPMemsourceAnalysisImportController_ObjectsGetting(object sender, ObjectsGettingEventArgs e)
        {
            if (e.ObjectType == typeof(MemsourceAnalysisLanguagePart))
            {
                e.Objects = list;
            }
        }

        //Load data when the controller is showing
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            LoadData();
        }
        protected override void OnDeactivated()
        {
            //Remove injection
            if (ObjectSpace is NonPersistentObjectSpace)
                ((NonPersistentObjectSpace)ObjectSpace).ObjectsGetting -= NPMemsourceAnalysisImportController_ObjectsGetting;
            base.OnDeactivated();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
