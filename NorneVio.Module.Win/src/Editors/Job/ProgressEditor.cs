/*
 * Displays an integer property as a progress bar with the range 0 to 100, showing the value as a
 * percentage title in list cells.
 */
using System;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace NorneVio.Module.Win.Editors.Job
{   
    [PropertyEditor(typeof(int), "ProgressViewer", false)]
    public class ProgressEditor : DXPropertyEditor
    {
        public ProgressEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
            
        }
        protected override object CreateControlCore()
        {
            // The detail-view control sets only the range; the percent title is configured on the
            // repository item.
            return new ProgressBarControl() { Properties = { Minimum = 0, Maximum = 100 }};
        }
        protected override RepositoryItem CreateRepositoryItem()
        {
            var rp = new RepositoryItemProgressBar() { Maximum = 100, Minimum = 0 };
            rp.ShowTitle = true;
            // With this format a value of 42 is titled 42%.
            rp.DisplayFormat.FormatString = "{0}%";
            return rp;
        }
    }
}
