/*
 * Turns a string property into a combo box whose drop-down lists the preset values of the custom
 * field with the same name, looked up in the shared SessionParameters.CustomFields list.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using NorneVio.Module;

namespace NorneVio.Module.Win.Editors
{
    [PropertyEditor(typeof(string), "CustomFieldEditor",false)]
    public class CustomFieldEditor : StringPropertyEditor
    {
        public CustomFieldEditor(Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model)
            : base(objectType, model)
        {

        }


        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemComboBox();
        }

        protected override object CreateControlCore()
        {
            return new ComboBoxEdit();
        }

        protected override void SetupRepositoryItem(RepositoryItem item)
        {
            base.SetupRepositoryItem(item);
            RepositoryItemComboBox itemcombo = (RepositoryItemComboBox)item;

            // The field is matched by Name against this editor's PropertyName. With no match or
            // blank PredefinedValues the list stays empty, and free typing is still allowed.
            BusinessObjects.Other.CustomField customField = NorneVio.Module.Helpers.SessionParameters.CustomFields.FirstOrDefault(x => x.Name == PropertyName);
            if(customField != null && !NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(customField.PredefinedValues))
            {
                // Values are comma-separated and trimmed, so A, B ,C gives the items A, B and C.
                foreach (string value in customField.PredefinedValues.Split(','))
                {
                    itemcombo.Items.Add(value.Trim());
                }
            }
        }

        
    }
}
