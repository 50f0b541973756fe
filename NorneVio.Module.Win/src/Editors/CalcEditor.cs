/*
 * Calculator drop-down for decimal properties. It is registered as non-default, so a view item
 * must select it in the model.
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
	[PropertyEditor(typeof(decimal), false)]
	public class CalcEditor : DXPropertyEditor, IComplexViewItem
	{
		private XafApplication app;
		private CalcEdit editor;
		private bool isGetFocus = false;

		public CalcEditor(Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model) : base(objectType, model)
		{
			
		}

		protected override Object CreateControlCore()
		{
			editor = new CalcEdit();
			return editor;
		}
		protected override RepositoryItem CreateRepositoryItem()
		{
			RepositoryItemCalcEdit item = new RepositoryItemCalcEdit();
			// Both the edit mask and its use as display format come from the model's EditMask. The
			// value therefore reads the same whether or not the editor is focused.
			item.EditMask = Model.EditMask;
			item.Mask.UseMaskAsDisplayFormat = true;
			return item;
		}
		protected override void SetupRepositoryItem(RepositoryItem item)
		{
			base.SetupRepositoryItem(item);

		}
		public void Setup(IObjectSpace objectSpace, XafApplication application)
		{
			app = application;
		}
	}
}
