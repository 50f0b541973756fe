/*
 * Lets a string setting pick a purchase-order report template from an image combo box that also
 * accepts typed text and has a clear button. CreateControlCore builds the combo, wires the clear
 * button and calls FillCombo. FillCombo offers one fixed entry plus every stored, non-predefined
 * report built on the translation assignment type.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.ReportsV2;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using NorneVio.Module.BusinessObjects.Other;

namespace NorneVio.Module.Win.Editors.Settings
{
    [PropertyEditor(typeof(string), "POTemplateEditor", false)]
    public class POTemplateEditor : StringPropertyEditor
    {
        private ImageComboBoxEdit combo;

        public POTemplateEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {

        }

        protected override object CreateControlCore()
        {
            combo = new ImageComboBoxEdit();
            combo.Properties.TextEditStyle = TextEditStyles.Standard;
            combo.Properties.AllowNullInput = DefaultBoolean.True;

            EditorButton clrb = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete);
            clrb.Click += Clrb_Click;
            combo.Properties.Buttons.Add(clrb);

            FillCombo();
            return combo;
        }

        private void Clrb_Click(object sender, EventArgs e)
        {
            combo.SelectedItem = null;
            // Setting PropertyValue as well writes null to the object at once instead of waiting
            // for the control's value to be read back.
            PropertyValue = null;
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemImageComboBox();
        }

        private void FillCombo()
        {
            if (combo == null)
                return;

            var ric = combo.Properties;
            ric.Items.Clear();
            // Here the shown text and the stored value differ: the user sees Built-in PO template,
            // but the property receives Purchase order.
            ric.Items.Add("Built-in PO template", "Purchase order", 0);

            IObjectSpace propOS = ReportDataProvider.ReportObjectSpaceProvider.CreateObjectSpace(typeof(ReportDataV2Evvavo));
            var dbObjects = propOS.GetObjects<ReportDataV2Evvavo>();
            foreach (ReportDataV2Evvavo tpl in dbObjects)
            {
                // Only user-made reports built on the translation assignment type qualify, and
                // predefined reports are skipped.
                if (tpl.DataTypeName == "NorneVio.Module.BusinessObjects.Doc.TranslationAssignment" && !tpl.IsPredefined)
                {
                    // For these reports the display name is both the shown text and the stored
                    // value, and -1 means no image.
                    ric.Items.Add(tpl.DisplayName, tpl.DisplayName, -1);
                }
            }
            propOS.Dispose();
        }
    }
}
