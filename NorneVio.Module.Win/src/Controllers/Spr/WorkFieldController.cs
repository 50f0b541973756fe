/*
 * Imports specialization entries returned by ProzIntegration.GetDisciplines into WorkingField
 * records and creates WorkingFieldCategory records as needed. It runs from the list-view action
 * set up in the designer part. Each entry is split into a category and a name and matched against
 * the fields already loaded, and only unmatched entries become new records. The in-memory list and
 * the object space together keep a single run from creating the same field or category twice, and
 * everything is saved in one commit before the list refreshes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Xpo;
using DevExpress.XtraSplashScreen;
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.BusinessObjects.NonPersistent;
using NorneVio.Module.Helpers;

namespace NorneVio.Module.Win.Controllers.Spr
{
    public partial class WorkFieldController : ViewController
    {
        #region Controller events

        public WorkFieldController()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            // Perform various tasks depending on the target View.
        }

        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Access and customize the target View control.
        }

        protected override void OnDeactivated()
        {
            // Unsubscribe from previously subscribed events and release other references and resources.
            base.OnDeactivated();
        }
        #endregion

        private void WorkFieldImportFromProz_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            SplashScreenManager.ShowDefaultWaitForm();
            try
            {
            List<ProzDiscipline> targetEntries = ProzIntegration.GetDisciplines();
            // A null or empty result ends the import with nothing written; the wait form is
            // closed in the finally block.
            if(targetEntries == null || !targetEntries.Any())
            {
                return;
            }

            // This list is loaded once. New fields are appended to it below, so later entries in
            // the same run match them instead of creating duplicates.
            List<WorkingField> existing = ObjectSpace.GetObjects<WorkingField>().ToList();
            foreach(ProzDiscipline entry in targetEntries)
            {
                string category = "";
                string name = "";
                // Only the first two pieces are used. "A: B" gives category "A" and name "B", and
                // "A:B:C" also gives "A" and "B". "B" alone keeps the untrimmed text as the name,
                // with no category.
                string[] details = entry.disc_spec_name.Split(':');
                if (details.Length > 1)
                {
                    category = details[0].Trim();
                    name = details[1].Trim();
                }
                else
                {
                    name = entry.disc_spec_name;
                }

                WorkingField field = null;
                if (!NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(category))
                {
                    field = existing.FirstOrDefault(x => x.Category != null && x.Category.Name == category && x.Name == name);
                }
                else
                {
                    // Entries without a category match only fields without a category, so "X" and
                    // "A: X" stay separate records.
                    field = existing.FirstOrDefault(x => x.Category == null && x.Name == name);
                }
                
                if(field == null)
                {
                    field = ObjectSpace.CreateObject<WorkingField>();
                    if (!NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(category))
                    {
                        // Passing true also searches objects created earlier in this run but not
                        // yet committed, so each category is created at most once.
                        var cat = ObjectSpace.FindObject<WorkingFieldCategory>(new BinaryOperator("Name", category), true);
                        if (cat == null)
                        {
                            cat = ObjectSpace.CreateObject<WorkingFieldCategory>();
                            cat.Name = category;
                            cat.Save();
                        }
                        field.Category = cat;
                    }
                    field.Name = name;
                    field.Save();
                    existing.Add(field);
                }
            }
            // One commit saves the whole batch, and the list view is refreshed afterwards to show
            // the new rows.
            ObjectSpace.CommitChanges();
            }
            finally
            {
            SplashScreenManager.CloseDefaultWaitForm();
            }
            View.Refresh(true);
        }
    }
}
