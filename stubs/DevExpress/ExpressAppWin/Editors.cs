// Stand-in for DevExpress.ExpressApp.Win.Editors (Windows Forms property editors, lookup and grid list editors): only what NorneVio calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.ExpressApp.Win.Editors
{
    /// <summary>
    /// Property editor showing a Windows Forms control: the value goes to and from the control
    /// property named by ControlBindingProperty.
    /// </summary>
    public abstract class WinPropertyEditor : PropertyEditor
    {
        private Control boundControl;
        private bool isReadingValue;

        protected WinPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
            ControlBindingProperty = "Text";
        }

        /// <summary>Name of the control property that holds the value.</summary>
        public string ControlBindingProperty { get; protected set; }

        public new Control Control
        {
            get { return base.Control as Control; }
        }

        protected override void OnControlCreated()
        {
            base.OnControlCreated();
            boundControl = Control;
            BaseEdit edit = boundControl as BaseEdit;
            if (edit != null)
            {
                edit.EditValueChanged += BoundControl_ValueChanged;
            }
            else if (boundControl != null)
            {
                boundControl.TextChanged += BoundControl_ValueChanged;
            }
        }

        /// <summary>Changes made by the user (not by reading the property into the control) are reported.</summary>
        private void BoundControl_ValueChanged(object sender, EventArgs e)
        {
            if (!isReadingValue)
            {
                OnControlValueChanged();
            }
        }

        private PropertyInfo FindBindingProperty()
        {
            if (Control == null || string.IsNullOrEmpty(ControlBindingProperty))
            {
                return null;
            }
            // The most derived declaration wins, so a property hidden with "new" is not ambiguous.
            for (Type type = Control.GetType(); type != null; type = type.BaseType)
            {
                PropertyInfo property = type.GetProperty(ControlBindingProperty, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null)
                {
                    return property;
                }
            }
            return null;
        }

        protected override void ReadValueCore()
        {
            isReadingValue = true;
            try
            {
                WriteToControl(PropertyValue);
            }
            finally
            {
                isReadingValue = false;
            }
        }

        private void WriteToControl(object value)
        {
            PropertyInfo property = FindBindingProperty();
            if (property == null || !property.CanWrite)
            {
                return;
            }
            if (property.PropertyType == typeof(string))
            {
                property.SetValue(Control, value == null ? string.Empty : Convert.ToString(value), null);
            }
            else if (value == null || property.PropertyType.IsInstanceOfType(value))
            {
                property.SetValue(Control, value, null);
            }
            else
            {
                try
                {
                    property.SetValue(Control, Convert.ChangeType(value, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType), null);
                }
                catch (InvalidCastException)
                {
                }
                catch (FormatException)
                {
                }
            }
        }

        protected override object GetControlValueCore()
        {
            PropertyInfo property = FindBindingProperty();
            return property != null && property.CanRead ? property.GetValue(Control, null) : null;
        }
    }

    /// <summary>
    /// Property editor over a DevExpress editor: the editor's settings come from a repository item
    /// (also used for in-place editing in grids), set up by SetupRepositoryItem.
    /// </summary>
    public abstract class DXPropertyEditor : WinPropertyEditor
    {
        protected DXPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
            ControlBindingProperty = "EditValue";
        }

        public new BaseEdit Control
        {
            get { return base.Control as BaseEdit; }
        }

        /// <summary>The settings used when this editor edits in place (in a grid cell).</summary>
        public RepositoryItem RepositoryItem { get; private set; }

        protected override object CreateControlCore()
        {
            return new TextEdit();
        }

        protected virtual RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemTextEdit();
        }

        /// <summary>Applies the display format, edit mask, null text and read-only state to the settings.</summary>
        protected virtual void SetupRepositoryItem(RepositoryItem item)
        {
            if (item == null)
            {
                return;
            }
            if (!string.IsNullOrEmpty(DisplayFormat))
            {
                item.DisplayFormat.FormatString = DisplayFormat;
            }
            if (!string.IsNullOrEmpty(EditMask))
            {
                RepositoryItemTextEdit textItem = item as RepositoryItemTextEdit;
                if (textItem != null)
                {
                    textItem.EditMask = EditMask;
                }
            }
            if (!string.IsNullOrEmpty(NullText))
            {
                item.NullText = NullText;
            }
            SetRepositoryItemReadOnly(item, !AllowEdit.ResultValue);
        }

        protected virtual void SetRepositoryItemReadOnly(RepositoryItem item, bool readOnly)
        {
            if (item != null)
            {
                item.ReadOnly = readOnly;
            }
        }

        /// <summary>Creates and sets up the repository item for in-place editing.</summary>
        public RepositoryItem CreateRepositoryItemForGrid()
        {
            RepositoryItem = CreateRepositoryItem();
            SetupRepositoryItem(RepositoryItem);
            return RepositoryItem;
        }

        protected override void OnControlCreated()
        {
            base.OnControlCreated();
            if (Control != null)
            {
                SetupRepositoryItem(Control.Properties);
            }
            AllowEdit.ResultValueChanged -= AllowEdit_ResultValueChanged;
            AllowEdit.ResultValueChanged += AllowEdit_ResultValueChanged;
        }

        private void AllowEdit_ResultValueChanged(object sender, EventArgs e)
        {
            if (Control != null)
            {
                SetRepositoryItemReadOnly(Control.Properties, !AllowEdit.ResultValue);
            }
        }
    }

    /// <summary>Text editor control of string properties.</summary>
    public class StringEdit : TextEdit
    {
        public StringEdit()
        {
        }

        public StringEdit(int maxLength)
        {
            Properties.MaxLength = maxLength;
        }
    }

    public class StringPropertyEditor : DXPropertyEditor
    {
        public StringPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }

        protected override object CreateControlCore()
        {
            return new StringEdit();
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemTextEdit();
        }
    }

    /// <summary>Settings of the enum editor: one item per enum value.</summary>
    public class RepositoryItemEnumEdit : RepositoryItemImageComboBox
    {
        public RepositoryItemEnumEdit()
        {
        }

        public RepositoryItemEnumEdit(Type enumType)
        {
            Init(enumType);
        }

        public Type EnumType { get; private set; }

        /// <summary>Fills the items with the values of the enum type (nullable enums allowed).</summary>
        public void Init(Type enumType)
        {
            Type type = enumType != null ? (Nullable.GetUnderlyingType(enumType) ?? enumType) : null;
            EnumType = type;
            Items.Clear();
            if (type == null || !type.IsEnum)
            {
                return;
            }
            foreach (object value in Enum.GetValues(type))
            {
                Items.Add(DevExpress.ExpressApp.Utils.CaptionHelper.GetDisplayText(value), value, -1);
            }
        }
    }

    /// <summary>Drop-down editor of enum properties.</summary>
    public class EnumEdit : ImageComboBoxEdit
    {
        private readonly Type enumType;

        public EnumEdit(Type enumType)
        {
            this.enumType = enumType;
        }

        public new RepositoryItemEnumEdit Properties
        {
            get { return (RepositoryItemEnumEdit)base.Properties; }
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemEnumEdit(enumType);
        }
    }

    public class EnumPropertyEditor : DXPropertyEditor
    {
        public EnumPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }

        protected override object CreateControlCore()
        {
            return new EnumEdit(MemberInfo != null ? MemberInfo.MemberType : null);
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemEnumEdit(MemberInfo != null ? MemberInfo.MemberType : null);
        }
    }

    /// <summary>Settings of the date and time editor.</summary>
    public class RepositoryItemDateTimeEdit : RepositoryItemDateEdit
    {
        public RepositoryItemDateTimeEdit()
        {
        }
    }

    /// <summary>Date and time editor control.</summary>
    public class DateTimeEdit : DateEdit
    {
        public DateTimeEdit()
        {
        }

        public new RepositoryItemDateTimeEdit Properties
        {
            get { return (RepositoryItemDateTimeEdit)base.Properties; }
        }

        /// <summary>Opens the calendar when the editor gets the focus.</summary>
        public bool CanShowPopupOnEnter { get; set; }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemDateTimeEdit();
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (CanShowPopupOnEnter && !Properties.ReadOnly)
            {
                ShowPopup();
            }
        }
    }

    public class DatePropertyEditor : DXPropertyEditor
    {
        public DatePropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }

        protected override object CreateControlCore()
        {
            return new DateTimeEdit();
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemDateTimeEdit();
        }
    }

    /// <summary>Helps lookup editors: the object space and type of the objects to choose from.</summary>
    public class LookupEditorHelper
    {
        public LookupEditorHelper(XafApplication application, IObjectSpace objectSpace, Type lookupObjectType)
        {
            Application = application;
            ObjectSpace = objectSpace;
            LookupObjectType = lookupObjectType;
        }

        public XafApplication Application { get; private set; }
        public IObjectSpace ObjectSpace { get; set; }
        public Type LookupObjectType { get; private set; }

        public IList GetObjects()
        {
            return ObjectSpace != null && LookupObjectType != null ? ObjectSpace.GetObjects(LookupObjectType) : new ArrayList();
        }
    }

    /// <summary>The popup of a lookup editor: a list view of the objects to choose from.</summary>
    public class PopupLookupForm : DevExpress.XtraEditors.XtraForm
    {
        public DevExpress.ExpressApp.ListView ListView { get; set; }
    }

    public class RepositoryItemLookupEdit : RepositoryItemPopupBase
    {
        public LookupEditorHelper Helper { get; set; }
    }

    /// <summary>Editor of reference properties: shows the chosen object and opens a list to choose another.</summary>
    public class LookupEdit : PopupBaseEdit
    {
        public LookupEdit()
        {
        }

        public new RepositoryItemLookupEdit Properties
        {
            get { return (RepositoryItemLookupEdit)base.Properties; }
        }

        public PopupLookupForm PopupForm { get; protected set; }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemLookupEdit();
        }
    }

    public class LookupPropertyEditor : DXPropertyEditor, IComplexViewItem
    {
        private LookupEditorHelper helper;

        public LookupPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }

        public LookupEditorHelper Helper
        {
            get { return helper; }
        }

        public virtual void Setup(IObjectSpace objectSpace, XafApplication application)
        {
            helper = new LookupEditorHelper(application, objectSpace, MemberInfo != null ? MemberInfo.MemberType : null);
        }

        protected override object CreateControlCore()
        {
            LookupEdit edit = new LookupEdit();
            edit.Properties.Helper = helper;
            return edit;
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            RepositoryItemLookupEdit item = new RepositoryItemLookupEdit();
            item.Helper = helper;
            return item;
        }
    }

    /// <summary>Editor of Type properties: a drop-down of the business classes.</summary>
    public class TypePropertyEditor : DXPropertyEditor
    {
        public TypePropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }

        /// <summary>Whether the type is offered in the drop-down.</summary>
        protected virtual bool IsSuitableType(Type type)
        {
            return type != null && type.IsClass && type.IsPublic && !type.IsAbstract;
        }

        protected override object CreateControlCore()
        {
            return new ComboBoxEdit();
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemComboBox();
        }

        protected override void SetupRepositoryItem(RepositoryItem item)
        {
            base.SetupRepositoryItem(item);
            RepositoryItemComboBox comboItem = item as RepositoryItemComboBox;
            if (comboItem == null)
            {
                return;
            }
            comboItem.Items.Clear();
            foreach (DevExpress.ExpressApp.DC.ITypeInfo typeInfo in DevExpress.ExpressApp.XafTypesInfo.Instance.PersistentTypes)
            {
                if (IsSuitableType(typeInfo.Type))
                {
                    comboItem.Items.Add(typeInfo.Type);
                }
            }
        }
    }

    /// <summary>The data binding of an editor that edits in place in a grid.</summary>
    public interface IGridInplaceEdit
    {
        object GridEditingObject { get; set; }
        ControlBindingsCollection DataBindings { get; }
    }

    /// <summary>The grid view of list views.</summary>
    public class XafGridView : DevExpress.XtraGrid.Views.Grid.GridView
    {
        public XafGridView()
        {
        }
    }

    /// <summary>List editor showing the list view in a grid.</summary>
    public class GridListEditor : DevExpress.ExpressApp.Editors.ListEditor
    {
        private DevExpress.XtraGrid.GridControl grid;
        private XafGridView gridView;
        private object dataSource;

        public GridListEditor(IModelListView model) : base(model)
        {
        }

        public XafGridView GridView
        {
            get { return gridView; }
        }

        public DevExpress.XtraGrid.GridControl Grid
        {
            get { return grid; }
        }

        public event EventHandler ControlDataSourceChanged;

        protected override object CreateControlsCore()
        {
            grid = new DevExpress.XtraGrid.GridControl();
            gridView = new XafGridView();
            grid.MainView = gridView;
            grid.DataSource = dataSource;
            return grid;
        }

        protected override void AssignDataSourceToControl(object dataSource)
        {
            this.dataSource = dataSource;
            if (grid != null)
            {
                grid.DataSource = dataSource;
            }
            EventHandler handler = ControlDataSourceChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>View item showing a fixed text from the model; links in the text raise HyperlinkClick.</summary>
    public class StaticTextViewItem : DevExpress.ExpressApp.Editors.StaticText
    {
        private LabelControl label;

        public StaticTextViewItem(IModelStaticText model, Type objectType) : base(model, objectType)
        {
        }

        public LabelControl Label
        {
            get { return label; }
        }

        protected override object CreateControlCore()
        {
            label = new LabelControl();
            label.AllowHtmlString = true;
            label.Text = Text;
            return label;
        }
    }
}
