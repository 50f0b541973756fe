/*
 * Integer counterpart of the decimal label: an Int32 property selected with the UneditableLabel
 * alias appears as bold, non-editable text.
 */
using System;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using System.Drawing;
using DevExpress.XtraEditors;

namespace NorneVio.Module.Win.Editors
{
    [PropertyEditor(typeof(Int32), "UneditableLabel", false)]
    public class UneditableLabelInt : WinPropertyEditor
    {
        public UneditableLabelInt(System.Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {

        }

        protected override object CreateControlCore()
        {
            LabelControl label = new LabelControl();
            // Docking to Fill lets the label use the whole layout cell XAF gives it, and binding
            // to Text shows the number's text form.
            label.Dock = System.Windows.Forms.DockStyle.Fill;
            label.Appearance.Font = new Font(label.Appearance.Font, FontStyle.Bold);
            ControlBindingProperty = "Text";

            return label;
        }
    }
}
