/*
 * Edits a TranslationJob's delivery date with a masked short-date-and-time editor and two buttons,
 * both of which mark the job as Sent. One button sets the delivery date to the job's Term, the
 * other to the current time. Both handlers cast the view's current object to TranslationJob and
 * change the business object directly, not PropertyValue.
 */
using System;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace NorneVio.Module.Win.Editors.Job
{
    [PropertyEditor(typeof(DateTime?), "JobDeliveryDateEditor", false)]
    public class JobDeliveryDateEditor : DXPropertyEditor
    {
        bool isGetFocus = false;
        DevExpress.ExpressApp.Win.Editors.DateTimeEdit editor;

        public JobDeliveryDateEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }

        protected override object CreateControlCore()
        {
            // The mask, formats and calendar settings match DeadlineEditor's, but with no week
            // numbers, no minimum date and no wheel handling.
            editor = new DevExpress.ExpressApp.Win.Editors.DateTimeEdit();
            editor.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTimeAdvancingCaret;
            editor.Properties.DisplayFormat.FormatString = "g";
            editor.Properties.EditFormat.FormatString = "g";
            editor.Properties.CalendarView = DevExpress.XtraEditors.Repository.CalendarView.Classic;
            editor.Properties.EditMask = "g";
            editor.Properties.VistaDisplayMode = DevExpress.Utils.DefaultBoolean.True;
            editor.Properties.VistaEditTime = DevExpress.Utils.DefaultBoolean.True;
            // Null input is allowed so the delivery date can be cleared.
            editor.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            var b = new EditorButton(ButtonPredefines.Delete, "Set status as 'Sent' and 'Date delivered' as 'Deadline'");
            b.Click += Btn_Click;
            editor.Properties.Buttons.Add(b);
            var c = new EditorButton(ButtonPredefines.Close, "Set status as 'Sent' and 'Date delivered' as 'Now'");
            c.Click += Btn1_Click;
            editor.Properties.Buttons.Add(c);
            return editor;
        }

        void Btn1_Click(object sender, EventArgs e)
        {
            var tj = (TranslationJob)View.CurrentObject;
            if (tj == null) return;
            // Status is set before the date; e.g. a click at 14:05 gives Sent with today at 14:05
            // as the delivery date.
            tj.Status = ProjectStatus.Sent;
            tj.DeliveryDate = DateTime.Now;
        }

        void Btn_Click(object sender, EventArgs e)
        {
            var tj = (TranslationJob)View.CurrentObject;
            if (tj == null) return;
            tj.Status = ProjectStatus.Sent;
            // Term is copied as it stands, so the delivery date equals the deadline whatever time
            // the job actually went out.
            tj.DeliveryDate = tj.Term;
        }
    }
}
