/*
 * Edits a string property with a DevExpress FontEdit drop-down when a view item selects the
 * FontEditor alias. The property stores the chosen font's name.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Mask;

namespace NorneVio.Module.Win.Editors
{
	[PropertyEditor(typeof(String), "FontEditor", false)]
	public class FontEditor : DXPropertyEditor, IComplexViewItem
	{
		private FontEdit editor;

		public FontEditor(Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model) : base(objectType, model)
		{
			
		}

		protected override Object CreateControlCore()
		{
			editor = new FontEdit();
			return editor;
		}
		protected override RepositoryItem CreateRepositoryItem()
		{
			// Uses the font-edit repository item to match the FontEdit control created above.
			return new RepositoryItemFontEdit();
		}
		protected override void SetupRepositoryItem(RepositoryItem item)
		{
			base.SetupRepositoryItem(item);

		}
		public void Setup(IObjectSpace objectSpace, XafApplication application)
		{

		}
	}
}
