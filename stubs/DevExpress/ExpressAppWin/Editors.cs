// Stand-in for DevExpress.ExpressApp.Win.Editors (Windows Forms property editors, lookup and grid list editors): only what NorneVio calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.ExpressApp.Win.Editors
{
    /// <summary>
    /// Property editor showing a Windows Forms control: the value goes to and from the control
    /// property named by ControlBindingProperty. Both ways: the user's changes are written to the
    /// object at once, and the object's change notifications for the property are read back.
    /// </summary>
    public abstract class WinPropertyEditor : PropertyEditor
    {
        private Control boundControl;
        private bool isReadingValue;
        private bool isWritingValue;
        private object valueRead;
        private INotifyPropertyChanged watchedObject;

        protected WinPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
            ControlBindingProperty = "Text";
            AllowEdit.ResultValueChanged += (s, e) => UpdateControlReadOnly();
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
            if (boundControl != null)
            {
                // The control's "<property>Changed" event (EditValueChanged, CheckedChanged...), else TextChanged.
                EventInfo changed = boundControl.GetType().GetEvent(ControlBindingProperty + "Changed") ?? boundControl.GetType().GetEvent("TextChanged");
                if (changed != null && changed.EventHandlerType == typeof(EventHandler))
                {
                    changed.AddEventHandler(boundControl, new EventHandler(BoundControl_ValueChanged));
                }
                // Read again when first shown: a value set without notification after the controls were made
                // (in a controller's OnViewControlsCreated) shows then.
                // A value the editor itself put in place while reading is not read again.
                EventHandler shown = null;
                shown = (s, e) =>
                {
                    boundControl.HandleCreated -= shown;
                    if (!ReferenceEquals(PropertyValue, valueRead)) ReadValue();
                };
                boundControl.HandleCreated += shown;
            }
            WatchCurrentObject();
            ReadValue();
            valueRead = PropertyValue;
            UpdateControlReadOnly();
        }

        /// <summary>Changes made by the user (not by reading the property into the control) go to the object.</summary>
        private void BoundControl_ValueChanged(object sender, EventArgs e)
        {
            if (isReadingValue)
            {
                return;
            }
            if (!ImmediatePostData)
            {
                WriteValueSafe();
            }
            OnControlValueChanged();
        }

        private void WriteValueSafe()
        {
            if (CurrentObject == null || MemberInfo == null || MemberInfo.IsReadOnly || !AllowEdit.ResultValue)
            {
                return;
            }
            isWritingValue = true;
            try
            {
                WriteValue();
            }
            catch (FormatException)
            {
            }
            catch (InvalidCastException)
            {
            }
            catch (OverflowException)
            {
            }
            finally
            {
                isWritingValue = false;
            }
        }

        protected override void WriteValueCore()
        {
            PropertyValue = ConvertToMemberType(GetControlValueCore());
        }

        /// <summary>The control's value as the member's type (decimal spins into ints, empty text into null).</summary>
        protected object ConvertToMemberType(object value)
        {
            Type memberType = MemberType;
            if (memberType == null || value == null || memberType.IsInstanceOfType(value))
            {
                return value;
            }
            Type target = Nullable.GetUnderlyingType(memberType) ?? memberType;
            if (value is string text && text.Length == 0 && target != typeof(string))
            {
                return memberType.IsValueType && Nullable.GetUnderlyingType(memberType) == null ? Activator.CreateInstance(memberType) : null;
            }
            if (target.IsEnum)
            {
                return value is string name ? Enum.Parse(target, name) : Enum.ToObject(target, value);
            }
            return value is IConvertible ? Convert.ChangeType(value, target, System.Globalization.CultureInfo.CurrentCulture) : value;
        }

        protected override void OnCurrentObjectChanged()
        {
            WatchCurrentObject();
            base.OnCurrentObjectChanged();
        }

        /// <summary>Reads the value again when the object reports a change of this property (or of all).</summary>
        private void WatchCurrentObject()
        {
            if (watchedObject != null)
            {
                watchedObject.PropertyChanged -= CurrentObject_PropertyChanged;
            }
            watchedObject = IsControlCreated ? CurrentObject as INotifyPropertyChanged : null;
            if (watchedObject != null)
            {
                watchedObject.PropertyChanged += CurrentObject_PropertyChanged;
            }
        }

        private void CurrentObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string name = PropertyName ?? string.Empty;
            int dot = name.IndexOf('.');
            if (isWritingValue || IsDisposed || !IsControlCreated || Control.IsDisposed
                || !(string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == (dot < 0 ? name : name.Substring(0, dot))))
            {
                return;
            }
            ReadValue();
        }

        /// <summary>Locks the control while editing is not allowed (DevExpress editors lock through their settings instead).</summary>
        protected virtual void UpdateControlReadOnly()
        {
            if (Control != null && !(Control is BaseEdit))
            {
                Control.Enabled = AllowEdit.ResultValue;
            }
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
                if (value != null || !property.PropertyType.IsValueType || Nullable.GetUnderlyingType(property.PropertyType) != null)
                {
                    property.SetValue(Control, value, null);
                }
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

        protected override void Dispose(bool disposing)
        {
            if (disposing && watchedObject != null)
            {
                watchedObject.PropertyChanged -= CurrentObject_PropertyChanged;
                watchedObject = null;
            }
            base.Dispose(disposing);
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
            if (Control != null)
            {
                SetupRepositoryItem(Control.Properties);
            }
            base.OnControlCreated();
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

    /// <summary>Text editor of strings: masked for passwords, several lines for unlimited sizes.</summary>
    [PropertyEditor(typeof(string), true)]
    public class StringPropertyEditor : DXPropertyEditor
    {
        public StringPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }

        protected override object CreateControlCore()
        {
            StringEdit edit = new StringEdit();
            edit.UseSystemPasswordChar = IsPassword;
            if (MemberInfo != null && MemberInfo.Size == -1 && !IsPassword)
            {
                edit.Multiline = true;
                edit.ScrollBars = ScrollBars.Vertical;
                edit.AcceptsReturn = true;
                edit.Height = 80;
            }
            return edit;
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemTextEdit();
        }
    }

    /// <summary>The string editor the "PasswordEditor" alias names: always masked.</summary>
    [PropertyEditor(typeof(string), "PasswordEditor", false)]
    public class PasswordPropertyEditor : StringPropertyEditor
    {
        public PasswordPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
            IsPassword = true;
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

    [PropertyEditor(typeof(Enum), true)]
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

    /// <summary>Editor of Color properties: the colour's name (or #RRGGBB), typed or chosen in the colour dialog of its button.</summary>
    [PropertyEditor(typeof(System.Drawing.Color), true)]
    public class ColorPropertyEditor : DXPropertyEditor
    {
        public ColorPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }

        protected override object CreateControlCore()
        {
            return new ColorEdit();
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemColorEdit();
        }
    }

    /// <summary>Settings of the colour editor: a colour shows as its name, or as #RRGGBB when it has none.</summary>
    public class RepositoryItemColorEdit : RepositoryItemButtonEdit
    {
        public override string GetDisplayText(object editValue)
        {
            if (editValue is System.Drawing.Color color) return color.IsEmpty ? NullText : color.IsNamedColor ? color.Name : System.Drawing.ColorTranslator.ToHtml(color);
            return base.GetDisplayText(editValue);
        }
    }

    /// <summary>Colour editor control: typed text is read as a colour name or #RRGGBB; the button opens the colour dialog.</summary>
    public class ColorEdit : ButtonEdit
    {
        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemColorEdit();
        }

        protected override object ParseText(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            try
            {
                return System.Drawing.ColorTranslator.FromHtml(text.Trim());
            }
            catch (Exception ex) when (!(ex is FormatException))
            {
                throw new FormatException(ex.Message, ex);
            }
        }

        protected override void OnButtonClick(DevExpress.XtraEditors.Controls.EditorButton button)
        {
            base.OnButtonClick(button);
            if (Properties.ReadOnly) return;
            using (var dialog = new ColorDialog())
            {
                if (EditValue is System.Drawing.Color color) dialog.Color = color;
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK) EditValue = dialog.Color;
            }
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

        /// <summary>Opens the calendar when the user clicks into the editor (not when the focus comes back to it with its form).</summary>
        public bool CanShowPopupOnEnter { get; set; }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemDateTimeEdit();
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (CanShowPopupOnEnter && !Properties.ReadOnly && (MouseButtons & MouseButtons.Left) != 0 && ClientRectangle.Contains(PointToClient(MousePosition)))
            {
                ShowPopup();
            }
        }
    }

    [PropertyEditor(typeof(DateTime), true)]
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

    /// <summary>Editor of numbers: a spin editor whose decimal is converted to the member's type.</summary>
    [PropertyEditor(typeof(int), true)]
    [PropertyEditor(typeof(long), true)]
    [PropertyEditor(typeof(short), true)]
    [PropertyEditor(typeof(byte), true)]
    public class IntegerPropertyEditor : DXPropertyEditor
    {
        public IntegerPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }

        protected override object CreateControlCore()
        {
            return new SpinEdit();
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemSpinEdit();
        }
    }

    [PropertyEditor(typeof(decimal), true)]
    [PropertyEditor(typeof(double), true)]
    [PropertyEditor(typeof(float), true)]
    public class DecimalPropertyEditor : IntegerPropertyEditor
    {
        public DecimalPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
        }
    }

    /// <summary>Check box of bool properties; the caption is the check box's text.</summary>
    [PropertyEditor(typeof(bool), true)]
    public class BooleanPropertyEditor : WinPropertyEditor
    {
        public BooleanPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
            ControlBindingProperty = "Checked";
        }

        protected override object CreateControlCore()
        {
            return new CheckBox { Text = Caption ?? string.Empty, Height = 20 };
        }
    }

    /// <summary>Picture of Image properties (shown as they are; a read-only property just shows its picture).</summary>
    [PropertyEditor(typeof(System.Drawing.Image), true)]
    public class ImagePropertyEditor : WinPropertyEditor
    {
        public ImagePropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model)
        {
            ControlBindingProperty = "EditValue";
        }

        protected override object CreateControlCore()
        {
            PictureEdit edit = new PictureEdit { Height = 64 };
            edit.SizeMode = PictureBoxSizeMode.Zoom;
            return edit;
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

        /// <summary>The editor whose model may narrow the objects ([DataSourceProperty], [DataSourceCriteria]).</summary>
        public PropertyEditor Editor { get; set; }

        /// <summary>
        /// A lookup of objects that are not persistent lists them as XAF does: through the lookup list
        /// view in a LookupControl frame over the editor's object space, whose controllers (the program's
        /// list controllers) fill it and offer their actions. Null for persistent objects.
        /// </summary>
        public Frame CreateLookupFrame()
        {
            DevExpress.ExpressApp.DC.ITypeInfo typeInfo = LookupObjectType == null ? null : DevExpress.ExpressApp.XafTypesInfo.Instance.FindTypeInfo(LookupObjectType);
            if (Application == null || ObjectSpace == null || typeInfo == null || typeInfo.IsPersistent)
            {
                return null;
            }
            string viewId = Application.FindLookupListViewId(LookupObjectType) ?? Application.FindListViewId(LookupObjectType);
            DevExpress.ExpressApp.ListView view = Application.CreateListView(viewId, Application.CreateCollectionSource(ObjectSpace, LookupObjectType, viewId), false);
            Frame frame = Application.CreateFrame(TemplateContext.LookupControl);
            frame.SetView(view);
            view.CreateControls();
            return frame;
        }

        public IList GetObjects()
        {
            IModelMemberViewItem model = Editor != null ? Editor.Model : null;
            object owner = Editor != null ? Editor.CurrentObject : null;
            if (model != null && !string.IsNullOrEmpty(model.DataSourceProperty) && owner != null)
            {
                IMemberInfo source = DevExpress.ExpressApp.XafTypesInfo.Instance.FindTypeInfo(owner.GetType()).FindMember(model.DataSourceProperty);
                IEnumerable items = source != null ? source.GetValue(owner) as IEnumerable : null;
                if (items != null)
                {
                    return new ArrayList(items.Cast<object>().ToList());
                }
            }
            if (ObjectSpace == null || LookupObjectType == null)
            {
                return new ArrayList();
            }
            IList objects = null;
            if (model != null && !string.IsNullOrEmpty(model.DataSourceCriteria))
            {
                try
                {
                    objects = ObjectSpace.GetObjects(LookupObjectType, DevExpress.Data.Filtering.CriteriaOperator.Parse(model.DataSourceCriteria));
                }
                catch (Exception)
                {
                }
            }
            // The lookup offers only the objects the logged-on user may read.
            return new ArrayList((objects ?? ObjectSpace.GetObjects(LookupObjectType)).Cast<object>()
                .Where(x => DevExpress.ExpressApp.SecuritySystem.IsGranted(ObjectSpace, x.GetType(), "Read", x)).ToList());
        }
    }

    /// <summary>The popup of a lookup editor: a list view of the objects to choose from.</summary>
    public class PopupLookupForm : DevExpress.XtraEditors.XtraForm
    {
        public DevExpress.ExpressApp.ListView ListView { get; set; }
    }

    /// <summary>Settings of the lookup editor: objects are shown by their default property.</summary>
    public class RepositoryItemLookupEdit : RepositoryItemPopupBase
    {
        public RepositoryItemLookupEdit()
        {
            TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
        }

        public LookupEditorHelper Helper { get; set; }

        protected override string FormatValue(object editValue)
        {
            return DevExpress.ExpressApp.Utils.CaptionHelper.GetDisplayText(editValue);
        }
    }

    /// <summary>Editor of reference properties: shows the chosen object and opens a list of the objects (and none) to choose another.</summary>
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

        protected override object ParseText(string text)
        {
            return EditValue;
        }

        private Frame lookupFrame;

        /// <summary>The objects (and none) in a list; a lookup list frame's RecordActions actions above it.</summary>
        protected override Form CreatePopupForm()
        {
            lookupFrame = Properties.Helper != null ? Properties.Helper.CreateLookupFrame() : null;
            PopupListBoxForm form = (PopupListBoxForm)CreateListPopup(GetItems());
            DevExpress.ExpressApp.ListView view = lookupFrame != null ? lookupFrame.View as DevExpress.ExpressApp.ListView : null;
            if (view != null)
            {
                var toolbar = new DevExpress.ExpressApp.Win.Templates.ActionToolStrip(lookupFrame, IsLookupAction) { Dock = DockStyle.Top };
                form.Controls.Add(toolbar);
                toolbar.SendToBack();
                form.Height += toolbar.Height;
                view.CollectionSource.CollectionChanged += (s, e) =>
                {
                    if (!form.IsDisposed) form.SetItems(GetItems());
                };
            }
            return form;
        }

        /// <summary>The drop-down stays open while one of its actions runs (its dialog open).</summary>
        protected internal override bool KeepPopupOpen
        {
            get { return lookupFrame != null && lookupFrame.Controllers.SelectMany(c => c.Actions).Any(a => a.IsExecuting); }
        }

        /// <summary>The lookup list's record actions and the Edit actions its (the program's) list controllers add.</summary>
        private static bool IsLookupAction(DevExpress.ExpressApp.Actions.ActionBase action)
        {
            return action.Category == "RecordActions"
                || (action.Category == "Edit" && action.Controller != null && action.Controller.GetType().Assembly != typeof(DevExpress.ExpressApp.Actions.ActionBase).Assembly);
        }

        private List<KeyValuePair<object, string>> GetItems()
        {
            var items = new List<KeyValuePair<object, string>> { new KeyValuePair<object, string>(null, "(none)") };
            DevExpress.ExpressApp.ListView view = lookupFrame != null ? lookupFrame.View as DevExpress.ExpressApp.ListView : null;
            // The model's data source property gives the objects (else the lookup list view's collection).
            LookupEditorHelper helper = Properties.Helper;
            bool dataSourceProperty = helper != null && helper.Editor != null && helper.Editor.Model != null && !string.IsNullOrEmpty(helper.Editor.Model.DataSourceProperty);
            IEnumerable objects = view != null && !dataSourceProperty ? (IEnumerable)view.CollectionSource.List : helper != null ? helper.GetObjects() : null;
            if (objects != null)
            {
                foreach (object obj in objects)
                {
                    items.Add(new KeyValuePair<object, string>(obj, Properties.GetDisplayText(obj)));
                }
            }
            return items;
        }

        protected override void OnPopupClosed(Form form)
        {
            PopupListBoxForm list = form as PopupListBoxForm;
            if (list != null && list.Picked)
            {
                EditValue = list.SelectedValue;
            }
            if (lookupFrame != null)
            {
                Frame frame = lookupFrame;
                lookupFrame = null;
                // An action of the drop-down still running (its dialog open) keeps the frame until it has finished.
                List<DevExpress.ExpressApp.Actions.ActionBase> running = frame.Controllers.SelectMany(c => c.Actions).Where(a => a.IsExecuting).ToList();
                Action dispose = () =>
                {
                    if (running.Any(a => a.IsExecuting) || frame.View == null) { return; }
                    frame.SetView(null);
                    frame.Dispose();
                };
                foreach (DevExpress.ExpressApp.Actions.ActionBase action in running)
                {
                    action.ExecuteCompleted += (s, e) => dispose();
                }
                dispose();
            }
        }
    }

    /// <summary>Editor of references to business objects (the editors factory's lookup editor).</summary>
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
            helper = new LookupEditorHelper(application, objectSpace, MemberInfo != null ? MemberInfo.MemberType : null) { Editor = this };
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

        /// <summary>Makes the object of a new row (the list editor asks its list view); null: none.</summary>
        internal Func<object> NewRowObject { get; set; }

        /// <summary>The new row is a new object of the list view, focused.</summary>
        public override void AddNewRow()
        {
            object obj = NewRowObject != null ? NewRowObject() : null;
            if (obj == null)
            {
                base.AddNewRow();
                return;
            }
            RefreshData();
            MoveLast();
        }
    }

    /// <summary>
    /// List editor showing the list view in a read-only grid: the model's visible columns (objects
    /// and enums shown by their display text), the selection as SelectedObjects, double click or
    /// Enter on a row as ProcessSelectedItem.
    /// </summary>
    [ListEditor(typeof(object), true)]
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
            // Cells are edited in place in list views whose model allows editing (ListView AllowEdit, [DefaultListViewOptions(true)]).
            gridView.OptionsBehavior.Editable = AllowEdit && Model != null && Model.AllowEdit;
            gridView.NewRowObject = () => gridView.OptionsBehavior.Editable ? OnNewObjectAdding() : null;
            AddModelColumns();
            grid.MainView = gridView;
            // The list view's model filter is the grid's active filter (shown rows only), on while FilterEnabled.
            if (Model != null && !string.IsNullOrEmpty(Model.Filter))
            {
                gridView.ActiveFilterEnabled = Model.FilterEnabled;
                gridView.ActiveFilterString = Model.Filter;
            }
            grid.DataSource = dataSource;
            gridView.SelectionChanged += GridView_SelectionChanged;
            gridView.KeyDown += GridView_KeyDown;
            grid.MouseDoubleClick += Grid_MouseDoubleClick;
            return grid;
        }

        /// <summary>One grid column per visible model column, in the model's order.</summary>
        private void AddModelColumns()
        {
            if (Model == null || Model.Columns == null)
            {
                return;
            }
            DevExpress.ExpressApp.DC.ITypeInfo typeInfo = Model.ModelClass != null ? Model.ModelClass.TypeInfo : null;
            foreach (IModelColumn modelColumn in Model.Columns.GetVisibleColumns())
            {
                string fieldName = modelColumn.PropertyName ?? modelColumn.Id;
                IMemberInfo member = typeInfo != null ? typeInfo.FindMember(fieldName) : null;
                if (member != null && member.IsList)
                {
                    continue;
                }
                DevExpress.XtraGrid.Columns.GridColumn column = gridView.Columns.AddVisible(fieldName);
                column.Name = modelColumn.Id;
                column.Caption = modelColumn.Caption;
                if (modelColumn.Width > 0)
                {
                    column.Width = modelColumn.Width;
                }
                if (!string.IsNullOrEmpty(modelColumn.DisplayFormat))
                {
                    column.DisplayFormat.FormatString = modelColumn.DisplayFormat;
                }
                Type memberType = member != null ? Nullable.GetUnderlyingType(member.MemberType) ?? member.MemberType : null;
                if (memberType != null && (memberType.IsEnum || (memberType.IsClass && memberType != typeof(string))))
                {
                    column.ColumnEdit = new RepositoryItemLookupEdit();
                }
            }
        }

        protected override void AssignDataSourceToControl(object dataSource)
        {
            this.dataSource = dataSource;
            if (grid != null)
            {
                object focused = base.FocusedObject;
                grid.DataSource = null;
                grid.DataSource = dataSource;
                // Objects read again are new instances: the focus stays on the one with the same key.
                if (focused != null && List != null && !List.Contains(focused))
                {
                    IMemberInfo key = XafTypesInfo.Instance.FindTypeInfo(focused.GetType())?.KeyMember;
                    object keyValue = key?.GetValue(focused);
                    focused = keyValue == null ? null : List.Cast<object>().FirstOrDefault(o => o != null && o.GetType() == focused.GetType() && Equals(key.GetValue(o), keyValue));
                }
                if (focused != null && List.Contains(focused))
                {
                    FocusedObject = focused;
                }
            }
            EventHandler handler = ControlDataSourceChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public override object FocusedObject
        {
            get { return gridView != null && grid != null && !grid.IsDisposed ? gridView.GetFocusedRow() : base.FocusedObject; }
            set
            {
                if (gridView != null && value != null)
                {
                    int index = List.IndexOf(value);
                    if (index >= 0 && gridView.IsValidRowHandle(index))
                    {
                        gridView.ClearSelection();
                        gridView.FocusedRowHandle = index;
                        gridView.SelectRow(index);
                    }
                }
                base.FocusedObject = value;
            }
        }

        public override IList GetSelectedObjects()
        {
            if (gridView == null)
            {
                return base.GetSelectedObjects();
            }
            var result = new ArrayList();
            foreach (int handle in gridView.GetSelectedRows())
            {
                object row = gridView.GetRow(handle);
                if (row != null)
                {
                    result.Add(row);
                }
            }
            if (result.Count == 0 && gridView.GetFocusedRow() != null)
            {
                result.Add(gridView.GetFocusedRow());
            }
            return result;
        }

        private void GridView_SelectionChanged(object sender, EventArgs e)
        {
            base.FocusedObject = gridView.GetFocusedRow();
            OnSelectionChanged();
        }

        private void GridView_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in a cell's editor belongs to the editing (and the program's key handlers), not to opening the row.
            if (e.KeyCode == Keys.Enter && !gridView.IsEditing && gridView.GetFocusedRow() != null)
            {
                e.Handled = true;
                OnProcessSelectedItem();
            }
        }

        private void Grid_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && gridView.CalcHitInfo(e.Location).InRow)
            {
                OnProcessSelectedItem();
            }
        }

        public override void Refresh()
        {
            if (gridView != null)
            {
                gridView.RefreshData();
            }
        }

        public override void Dispose()
        {
            if (grid != null && !grid.IsDisposed)
            {
                grid.Dispose();
            }
            grid = null;
            gridView = null;
            base.Dispose();
        }
    }

    /// <summary>View item showing a fixed text from the model; links in the text raise HyperlinkClick.</summary>
    [ViewItem(typeof(IModelStaticText))]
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
