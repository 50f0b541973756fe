/*
 * Uses the standard enum editor but takes the CheckedByPM, Accepted and InUse values of
 * ProjectStatus out of the drop-down list, so users cannot pick them there.
 */
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;

namespace NorneVio.Module.Win.Editors.Job
{
    [PropertyEditor(typeof(Enum), "JobStatusEditor", false)]
    public class JobStatusEditor : EnumPropertyEditor
    {
        public JobStatusEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }

        protected override void SetupRepositoryItem(RepositoryItem item)
        {
            base.SetupRepositoryItem(item);
            // Each of the three values is removed only when GetItem finds it, so a list lacking
            // one of them is left as it is.
            RepositoryItemEnumEdit rie = (RepositoryItemEnumEdit)item;
            
            if (rie != null)
            {
                var toRemove = rie.Items.GetItem(ProjectStatus.CheckedByPM);
                if (toRemove != null) rie.Items.Remove(toRemove);
                toRemove = rie.Items.GetItem(ProjectStatus.Accepted);
                if (toRemove != null) rie.Items.Remove(toRemove);
                toRemove = rie.Items.GetItem(ProjectStatus.InUse);
                if (toRemove != null) rie.Items.Remove(toRemove);
            }            
        }
    }
}
