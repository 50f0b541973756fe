/*
 * Replaces the editor for Type-valued properties with one that offers the same types as the base
 * editor, except PermissionPolicyUser.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.ListEditors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Logic;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Persistent.BaseImpl.PermissionPolicy;
using DevExpress.ExpressApp.Xpo;

namespace NorneVio.Module.Win.Editors
{
	[PropertyEditor(typeof(Type), "TypePropertyEditor", true)]
	public class TypePropertyEditorMy : TypePropertyEditor
	{
		public TypePropertyEditorMy(Type objectType, IModelMemberViewItem model) : base(objectType, model)
		{

		}

		protected override bool IsSuitableType(Type type)
		{
			// The test is exact type equality, so only PermissionPolicyUser itself is dropped;
			// types derived from it still go to the base check.
			if(type == typeof(PermissionPolicyUser))
			{
				return false;
			}

			return base.IsSuitableType(type);
		}
	}
}
