/*
 * Shows a decimal property as bold text that the user cannot change, when a view item selects the
 * UneditableLabel alias.
 */
using System;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using System.Drawing;
using DevExpress.XtraEditors;

namespace NorneVio.Module.Win.Editors
{
    [PropertyEditor(typeof(Decimal), "UneditableLabel", false)]
    public class UneditableLabelDecimal : WinPropertyEditor
    {
        public UneditableLabelDecimal(System.Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {

        }

        protected override object CreateControlCore()
        {
            LabelControl label = new LabelControl();
            label.Dock = System.Windows.Forms.DockStyle.Fill;
            label.Appearance.Font = new Font(label.Appearance.Font, FontStyle.Bold);
            // Binding to Text makes the label show the decimal as converted to text by the
            // binding. A LabelControl takes no input, so the value stays unchanged.
            ControlBindingProperty = "Text";

            return label;
        }
    }
}
