/*
 * Adds three editors to the property editor choices. One is an enum dropdown that removes three
 * assignment states from its list, so users pick only from the remaining values. The other two
 * show a RatingControl as stars: one for double values with fractional fill and one for int
 * values. Each editor builds a standalone control for detail views and a repository item for grid
 * cells. The two rating editors also keep the application handed to Setup.
 */
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using System;
using System.Collections.Generic;

namespace NorneVio.Module.Win.Editors.Assignment
{
    /// <summary>
    /// The false argument means it is not a default editor; a model member must name
    /// AssignmentStatusEditor to use it.
    /// </summary>
    [PropertyEditor(typeof(Enum), "AssignmentStatusEditor", false)]
    public class AssignmentStatusEditor : EnumPropertyEditor
    {
        public AssignmentStatusEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }
        protected override void SetupRepositoryItem(RepositoryItem item)
        {
            base.SetupRepositoryItem(item);
            RepositoryItemEnumEdit enumEditorItem = (RepositoryItemEnumEdit)item;
            if (enumEditorItem != null)
            {
                // GetItem returns null when the value is not in the list, so each removal is
                // skipped when that entry is already absent.
                var itemValue = enumEditorItem.Items.GetItem(ProjectAssignmentStatus.PendingAcceptance);
                if (itemValue != null)
                {
                    enumEditorItem.Items.Remove(itemValue);
                }


                itemValue = enumEditorItem.Items.GetItem(ProjectAssignmentStatus.Completed);
                if (itemValue != null)
                {
                    enumEditorItem.Items.Remove
                        (itemValue);
                }

                // After the three removals, a member shown with this editor cannot be set to
                // PendingAcceptance, Completed or Accepted from the dropdown.
                itemValue = enumEditorItem.Items.GetItem(ProjectAssignmentStatus.Accepted);
                if (itemValue != null)
                {
                    enumEditorItem.Items.Remove
                        (itemValue);
                }




            }
        }


    }

    /// <summary>
    /// Registered for double with no name and not as a default editor, so a model member must
    /// select it.
    /// </summary>
    [PropertyEditor(typeof(double), false)]
    public class RatingEditorDouble : DXPropertyEditor, IComplexViewItem
    {
        XafApplication app;
        DevExpress.XtraEditors.RatingControl control;

        private bool isGetFocus;

        public RatingEditorDouble(Type objectType, IModelMemberViewItem model)
            : base(objectType, model)
        { }

        protected override object CreateControlCore()
        {
            control = new DevExpress.XtraEditors.RatingControl();
            // Exact fill draws part of a star, so a value of 3.5 shows three full stars and half
            // of the fourth.
            control.Properties.FillPrecision = DevExpress.XtraEditors.RatingItemFillPrecision.Exact;
            return control;
        }
        protected override RepositoryItem CreateRepositoryItem()
        {

            RepositoryItemRatingControl ratingItem = new RepositoryItemRatingControl();
            ratingItem.FillPrecision = DevExpress.XtraEditors.RatingItemFillPrecision.Exact;
            return ratingItem;
        }

        protected override void SetupRepositoryItem(RepositoryItem item)
        {
            base.SetupRepositoryItem(item);
            RepositoryItemRatingControl ratingBoxItem = (RepositoryItemRatingControl)item;

        }
        protected override void SetRepositoryItemReadOnly(RepositoryItem item, bool readOnly)
        {
            base.SetRepositoryItemReadOnly(item, readOnly);

        }
        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            app = application;

        }
    }

    /// <summary>
    /// Registered for int under the name RatingEditor; its control keeps the default fill
    /// precision.
    /// </summary>
    [PropertyEditor(typeof(int), "RatingEditor", false)]
    public class RatingEditor : DXPropertyEditor, IComplexViewItem
    {
        XafApplication app;
        DevExpress.XtraEditors.RatingControl control;

        private bool isGetFocus;

        public RatingEditor(Type objectType, IModelMemberViewItem model)
            : base(objectType, model)
        { }

        protected override object CreateControlCore()
        {
            control = new DevExpress.XtraEditors.RatingControl();
             return control;
        }
        protected override RepositoryItem CreateRepositoryItem()
        {

            return new RepositoryItemRatingControl();
        }

        protected override void SetupRepositoryItem(RepositoryItem item)
        {
            base.SetupRepositoryItem(item);
            RepositoryItemRatingControl ratingBoxItem = (RepositoryItemRatingControl)item;

        }
        protected override void SetRepositoryItemReadOnly(RepositoryItem item, bool readOnly)
        {
            base.SetRepositoryItemReadOnly(item, readOnly);

        }
        public void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            app = application;

        }
    }
}
