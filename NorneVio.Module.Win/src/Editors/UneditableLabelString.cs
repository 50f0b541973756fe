/*
 * String counterpart of the bold UneditableLabel editors. It also sizes the label to its text, so
 * longer values stay fully visible.
 */
using System;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.Utils;

namespace NorneVio.Module.Win.Editors
{
    [PropertyEditor(typeof(String), "UneditableLabel", false)]
    public class UneditableLabelString : WinPropertyEditor
    {
        public UneditableLabelString(System.Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {

        }

        protected override object CreateControlCore()
        {
            LabelControl label = new LabelControl();
            label.Dock = System.Windows.Forms.DockStyle.Fill;
            label.Appearance.Font = new Font(label.Appearance.Font, FontStyle.Bold);
            // With wrapping on, text breaks at the layout width and at its own line breaks. Vertical auto-size then
            // makes the height follow the number of lines, while the layout sets the width.
            label.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
            label.AutoSizeMode = LabelAutoSizeMode.Vertical;
            label.AutoSize = true;
            ControlBindingProperty = "Text";

            return label;
        }
    }
}
