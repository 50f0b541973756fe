/*
 * Describes an extra field that users attach to one kind of record. It holds the entity type, an
 * internal name, a caption, a value type, an optional list of predefined values and a maximum
 * length. Two extra flags, shown as "Database update required" and "Marked for deletion", are kept
 * with each definition. AfterConstruction makes every newly created definition start with
 * RequireUpdate set.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using System.Drawing;
using DevExpress.Persistent.Base.General;
using DevExpress.ExpressApp.ConditionalAppearance;
using NorneVio.Module.BusinessObjects.Base;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl.PermissionPolicy;
using patrOth = NorneVio.Module.BusinessObjects.Other;
using NorneVio.Module.BusinessObjects.Enums;
using ValueType = NorneVio.Module.BusinessObjects.Enums.ValueType;

namespace NorneVio.Module.BusinessObjects.Other
{
    // CustomField
    [XafDisplayName("Custom field"), ImageName("other.customfields"), VisibleInReports(false), VisibleInDashboards(false)]
    public class CustomField : EntityBase
    {
        public CustomField(Session session)
            : base(session)
        {
        }

        private EntityType fEntityType;
        [XafDisplayName("Entity type")]
        public EntityType EntityType
        {
            get
            {
                return fEntityType;
            }
            set
            {
                SetPropertyValue(nameof(EntityType), ref fEntityType, value);
            }

        }

        /// <summary>
        /// A validation rule stops a definition from being saved with an empty name.
        /// ImmediatePostData pushes each edit to the object at once rather than when the editor is
        /// left.
        /// </summary>
        private string fName;
        [XafDisplayName("Field name")]
        [RuleRequiredField, ImmediatePostData]
        public string Name
        {
            get
            {
                return fName;
            }
            set
            {
                SetPropertyValue(nameof(Name), ref fName, value);
            }

        }

        /// <summary>
        /// Same required-field and immediate-post behaviour as Name.
        /// </summary>
        private string fCaption;
        [XafDisplayName("Field caption")]
        [RuleRequiredField, ImmediatePostData]
        public string Caption
        {
            get
            {
                return fCaption;
            }
            set
            {
                SetPropertyValue(nameof(Caption), ref fCaption, value);
            }

        }

        /// <summary>
        /// Kept as one comma-separated string of up to 1000 characters, e.g. "Value1, Value2";
        /// nothing in this class splits or checks it.
        /// </summary>
        private string fPredefinedValues;
        [XafDisplayName("Predefined values"), DevExpress.Persistent.Base.ToolTip("Separate values by comma. Example: Value1, Value2."), Size(1000)]
        public string PredefinedValues
        {
            get
            {
                return fPredefinedValues;
            }
            set
            {
                SetPropertyValue(nameof(PredefinedValues), ref fPredefinedValues, value);
            }

        }

        private ValueType fValueType;
        [XafDisplayName("Value type")]
        public ValueType ValueType
        {
            get
            {
                return fValueType;
            }
            set
            {
                SetPropertyValue(nameof(ValueType), ref fValueType, value);
            }
        }

        /// <summary>
        /// The tooltip describes 0 as unlimited and limits the setting to String fields; this class
        /// stores the number without checking it against ValueType.
        /// </summary>
        private int fMaxLength;
        [XafDisplayName("Max length"), DevExpress.Persistent.Base.ToolTip("Only for String fields. Leave 0 for unlimited length.")]
        public int MaxLength
        {
            get
            {
                return fMaxLength;
            }
            set
            {
                SetPropertyValue(nameof(MaxLength), ref fMaxLength, value);
            }

        }

        /// <summary>
        /// Hidden from both detail and list views, so users never edit it directly.
        /// </summary>
        private bool fRequireUpdate;
        [VisibleInDetailView(false), VisibleInListView(false), XafDisplayName("Database update required")]
        public bool RequireUpdate
        {
            get
            {
                return fRequireUpdate;
            }
            set
            {
                SetPropertyValue(nameof(RequireUpdate), ref fRequireUpdate, value);
            }
        }

        /// <summary>
        /// Hidden only in the detail view, so it still appears as a list column.
        /// </summary>
        private bool fRequireDelete;
        [VisibleInDetailView(false), XafDisplayName("Marked for deletion")]
        public bool RequireDelete
        {
            get
            {
                return fRequireDelete;
            }
            set
            {
                SetPropertyValue(nameof(RequireDelete), ref fRequireDelete, value);
            }
        }

        /// <summary>
        /// XPO calls AfterConstruction only for newly created objects, not for rows loaded from the
        /// database, so only fresh definitions get RequireUpdate set. The base call comes first, so
        /// inherited initialization runs before the flag is set.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            RequireUpdate = true;
        }
    }
}
