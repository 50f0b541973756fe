/*
 * Adds a button to the deadline editor that copies the current TranslationJob's delivery date into
 * its Term. The preset-time button and the calendar behaviour come from the base class. The click
 * handler casts the view's current object to TranslationJob.
 */
using System;
using NorneVio.Module.BusinessObjects.Doc;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.XtraEditors.Controls;
using NorneVio.Module.BusinessObjects;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp;
using DevExpress.XtraEditors;

namespace NorneVio.Module.Win.Editors.Job
{
    [PropertyEditor(typeof(DateTime?), "JobDeadlineEditor", false)]
    public class JobDeadlineEditor : DeadlineEditor
    {
        bool isGetFocus = false;
        /// <summary>
        /// Separate from the base class's private editor field, though it is set to the same
        /// control the base returns.
        /// </summary>
        DevExpress.ExpressApp.Win.Editors.DateTimeEdit editor;

        public JobDeadlineEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }

        protected override object CreateControlCore()
        {            
            editor = base.CreateControlCore() as DevExpress.ExpressApp.Win.Editors.DateTimeEdit;
            // The button is added only when the base returned a DateTimeEdit.
            if(editor!=null)
            {
                var b = new EditorButton(ButtonPredefines.Delete, "Copy 'Date delivered' to 'Deadline'");
                b.Click += Btn_Click;
                editor.Properties.Buttons.Add(b);
            }            
            return editor;
        }

        void Btn_Click(object sender, EventArgs e)
        {
            var tj = (TranslationJob)View.CurrentObject;
            if (tj == null) return;           
            // The copy is made on the business object itself, not through PropertyValue.
            tj.Term = tj.DeliveryDate;
        }
       
    }
}
