/*
 * Default editor for decimal properties. It is a spin box whose mask comes from the model, and it
 * selects its whole value on the first click after gaining focus.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Mask;
using System.Windows.Forms;

namespace NorneVio.Module.Win.Editors
{
	[PropertyEditor(typeof(decimal), true)]
	public class SpinEditorEx : DXPropertyEditor, IComplexViewItem
	{
		private XafApplication app;
		private SpinEdit spin;
		private bool isGetFocus = false;

		public SpinEditorEx(Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model) : base(objectType, model)
		{
			// Binding to Value instead of Text keeps the property numeric rather than formatted
			// text.
			ControlBindingProperty = "Value";
		}

		protected override Object CreateControlCore()
		{
			spin = new SpinEdit();		
			spin.Properties.EditMask = Model.EditMask;
			spin.Properties.Mask.UseMaskAsDisplayFormat = true;

			// GotFocus only sets a flag. The next MouseUp comes after the click has placed the
			// caret; it selects all text and clears the flag, so later clicks place the caret
			// normally.
			spin.GotFocus += (s, e) =>
			{
				isGetFocus = true;
			};

			spin.MouseUp += (s, e) =>
			{
				if(isGetFocus)
				{
					spin.SelectAll();
					isGetFocus = false;
				}
			};

			return spin;
		}
		protected override RepositoryItem CreateRepositoryItem()
		{
			RepositoryItemSpinEdit item = new RepositoryItemSpinEdit();
			item.EditMask = Model.EditMask;
			item.Mask.UseMaskAsDisplayFormat = true;
			return item;
		}
		protected override void SetupRepositoryItem(RepositoryItem item)
		{
			base.SetupRepositoryItem(item);
			RepositoryItemSpinEdit spinEditItem = (RepositoryItemSpinEdit)item;		
		}
		protected override void SetRepositoryItemReadOnly(RepositoryItem item, Boolean readOnly)
		{
			base.SetRepositoryItemReadOnly(item, readOnly);
			// The spin repository item derives from the button-edit item, and its first button is
			// the spin button. That button is disabled while the editor is read-only.
			RepositoryItemButtonEdit buttonEditItem = (RepositoryItemButtonEdit)item;

			buttonEditItem.Buttons[0].Enabled = !readOnly;
		}
		public void Setup(IObjectSpace objectSpace, XafApplication application)
		{
			app = application;
		}
	}
}
