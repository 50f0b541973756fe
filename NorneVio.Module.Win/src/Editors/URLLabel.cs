/*
 * Shows a string property in a HyperLinkEdit made read-only. A view item selects this editor
 * through the URLLabel alias, and the value is bound to the control's Text.
 */
using System;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Xpo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using NorneVio.Module.Helpers;
using System.Windows.Forms;
using NorneVio.Module.Win.Helpers;

namespace NorneVio.Module.Win.Editors
{
    [PropertyEditor(typeof(string), "URLLabel", false)]
    public class URLLabel : WinPropertyEditor
    {
        HyperLinkEdit label;

        public URLLabel(System.Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {

        }

        protected override object CreateControlCore()
		{
            label = new HyperLinkEdit();
			label.Properties.ReadOnly = true;
			// XAF binds the property value through this control property. Because it is set while
			// creating the control, the binding targets the Text of the HyperLinkEdit returned
			// here.
			ControlBindingProperty = "Text";
            return label;
        }

		private void Label_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e)
		{

            if (PropertyValue != null)
            {
                String url = PropertyValue.ToString();

                if (!NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(url))
                {
                    HelpersWin.StartProcess(url, true);
                }
            }
        }
    }
}
