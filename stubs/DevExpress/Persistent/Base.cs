// Stand-in for DevExpress.Persistent.Base (UI attributes, security enums, value managers, tracing, cloner): only what NorneVio calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Persistent
{
    /// <summary>Namespace imported by NorneVio; none of its types are called.</summary>
    internal static class NamespaceMarker { }
}

namespace DevExpress.Persistent.Base
{
    #region UI attributes
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Enum | AttributeTargets.Field | AttributeTargets.Property, Inherited = true)]
    public sealed class ImageNameAttribute : Attribute
    {
        public ImageNameAttribute(string imageName) { ImageName = imageName; }
        public string ImageName { get; }
    }

    /// <summary>Shows the class in navigation, reports and dashboards.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = true)]
    public sealed class DefaultClassOptionsAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = true)]
    public sealed class NavigationItemAttribute : Attribute
    {
        public NavigationItemAttribute() : this(true) { }
        public NavigationItemAttribute(bool isNavigationItem) { IsNavigationItem = isNavigationItem; }
        public NavigationItemAttribute(string groupName) : this(true) { GroupName = groupName; }
        public NavigationItemAttribute(bool isNavigationItem, string groupName) : this(isNavigationItem) { GroupName = groupName; }
        public bool IsNavigationItem { get; }
        public string GroupName { get; }
    }

    public abstract class VisibilityAttributeBase : Attribute
    {
        protected VisibilityAttributeBase(bool value) { Value = value; }
        public bool Value { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class, Inherited = true)]
    public sealed class VisibleInListViewAttribute : VisibilityAttributeBase
    {
        public VisibleInListViewAttribute(bool value) : base(value) { }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class VisibleInDetailViewAttribute : VisibilityAttributeBase
    {
        public VisibleInDetailViewAttribute(bool value) : base(value) { }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class VisibleInLookupListViewAttribute : VisibilityAttributeBase
    {
        public VisibleInLookupListViewAttribute(bool value) : base(value) { }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class, Inherited = true)]
    public sealed class VisibleInReportsAttribute : VisibilityAttributeBase
    {
        public VisibleInReportsAttribute() : base(true) { }
        public VisibleInReportsAttribute(bool value) : base(value) { }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class, Inherited = true)]
    public sealed class VisibleInDashboardsAttribute : VisibilityAttributeBase
    {
        public VisibleInDashboardsAttribute() : base(true) { }
        public VisibleInDashboardsAttribute(bool value) : base(value) { }
    }

    [AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = false)]
    public sealed class ToolTipAttribute : Attribute
    {
        public ToolTipAttribute(string toolTip) { ToolTip = toolTip; }
        public string ToolTip { get; }
    }

    /// <summary>The editor sends each change to the object at once.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class ImmediatePostDataAttribute : Attribute
    {
        public ImmediatePostDataAttribute() : this(true) { }
        public ImmediatePostDataAttribute(bool value) { Value = value; }
        public bool Value { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class, Inherited = true)]
    public sealed class EditorAliasAttribute : Attribute
    {
        public EditorAliasAttribute(string alias) { Alias = alias; }
        public string Alias { get; }
    }

    /// <summary>The Cloner leaves the member at its default in the copy.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class NonCloneableAttribute : Attribute
    {
    }

    /// <summary>Names the collection property that supplies a lookup's choices.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class DataSourcePropertyAttribute : Attribute
    {
        public DataSourcePropertyAttribute(string dataSourceProperty) { DataSourceProperty = dataSourceProperty; }
        public string DataSourceProperty { get; }
    }

    /// <summary>Criteria that narrows a lookup's choices ('@This.X' stands for the edited object's X).</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class DataSourceCriteriaAttribute : Attribute
    {
        public DataSourceCriteriaAttribute(string dataSourceCriteria) { DataSourceCriteria = dataSourceCriteria; }
        public string DataSourceCriteria { get; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = true)]
    public sealed class FriendlyKeyPropertyAttribute : Attribute
    {
        public FriendlyKeyPropertyAttribute(string memberName) { MemberName = memberName; }
        public string MemberName { get; }
    }

    /// <summary>Names the key property of a non-persistent class.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = true)]
    public sealed class KeyPropertyAttribute : Attribute
    {
        public KeyPropertyAttribute(string memberName) { MemberName = memberName; }
        public string MemberName { get; }
    }

    /// <summary>The property that holds the class's file for the file-attachment actions.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class FileAttachmentAttribute : Attribute
    {
        public FileAttachmentAttribute(string fileDataPropertyName) { FileDataPropertyName = fileDataPropertyName; }
        public string FileDataPropertyName { get; }
    }

    /// <summary>The member whose value names the type a criteria property is built for.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class CriteriaOptionsAttribute : Attribute
    {
        public CriteriaOptionsAttribute(string objectTypeMemberName) { ObjectTypeMemberName = objectTypeMemberName; }
        public string ObjectTypeMemberName { get; }
    }

    public enum ImageEditorMode { PictureEdit, DropDownPictureEdit, PopupPictureEdit }

    public enum ImageSizeMode { Normal, StretchImage, AutoSize, CenterImage, Zoom, Squeeze }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public sealed class ImageEditorAttribute : Attribute
    {
        public ImageEditorMode ListViewImageEditorMode { get; set; } = ImageEditorMode.PopupPictureEdit;
        public ImageEditorMode DetailViewImageEditorMode { get; set; } = ImageEditorMode.PictureEdit;
        public int ListViewImageEditorCustomHeight { get; set; }
        public int DetailViewImageEditorFixedWidth { get; set; }
        public int DetailViewImageEditorFixedHeight { get; set; }
        public ImageSizeMode ImageSizeMode { get; set; }
    }

    /// <summary>Shows a System.Type property as the caption of the class it holds.</summary>
    public class LocalizedClassInfoTypeConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// In this stub a Type becomes its bare Name, and ConvertFrom matches a type by full or
        /// short name; the real converter shows the class caption from the application model
        /// instead.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            Type type = value as Type;
            if (destinationType == typeof(string)) return type != null ? type.Name : string.Empty;
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            string name = value as string;
            if (name == null) return base.ConvertFrom(context, culture, value);
            if (name.Length == 0) return null;
            return AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(t => t.FullName == name || t.Name == name);
        }
    }
    #endregion

    /// <summary>Action categories of the toolbar (SimpleAction(controller, id, category)).</summary>
    public enum PredefinedCategory
    {
        Unspecified, Edit, RecordEdit, RecordActions, View, Reports, Export, Tools, Search, Filters, FullTextSearch,
        ObjectsCreation, OpenObject, Save, SaveAs, UndoRedo, Print, PopupActions, Menu, Options, Appearance, Diagnostic, Notifications
    }

    #region security
    public enum SecurityPermissionState { Allow, Deny }

    public enum SecurityPermissionPolicy { DenyAllByDefault, ReadOnlyAllByDefault, AllowAllByDefault }

    public interface IPermissionPolicyObjectPermissionsObject
    {
        string Criteria { get; set; }
        SecurityPermissionState? ReadState { get; set; }
        SecurityPermissionState? WriteState { get; set; }
        SecurityPermissionState? DeleteState { get; set; }
        SecurityPermissionState? NavigateState { get; set; }
    }

    public interface IPermissionPolicyMemberPermissionsObject
    {
        string Members { get; set; }
        string Criteria { get; set; }
        SecurityPermissionState? ReadState { get; set; }
        SecurityPermissionState? WriteState { get; set; }
    }

    /// <summary>A role's permissions for one type: type-wide states plus object and member permissions with criteria.</summary>
    public interface IPermissionPolicyTypePermissionObject
    {
        Type TargetType { get; set; }
        SecurityPermissionState? ReadState { get; set; }
        SecurityPermissionState? WriteState { get; set; }
        SecurityPermissionState? CreateState { get; set; }
        SecurityPermissionState? DeleteState { get; set; }
        SecurityPermissionState? NavigateState { get; set; }
        IEnumerable<IPermissionPolicyObjectPermissionsObject> ObjectPermissions { get; }
        IEnumerable<IPermissionPolicyMemberPermissionsObject> MemberPermissions { get; }
        IPermissionPolicyObjectPermissionsObject AddObjectPermission(string operations, string criteria, SecurityPermissionState state);
        IPermissionPolicyMemberPermissionsObject AddMemberPermission(string operations, string members, string criteria, SecurityPermissionState state);
    }
    #endregion

    #region files and dashboards
    public interface IFileData
    {
        string FileName { get; set; }
        int Size { get; }
        void LoadFromStream(string fileName, Stream stream);
        void SaveToStream(Stream destination);
        void Clear();
    }

    public interface IDashboardData
    {
        string Title { get; set; }
        string Content { get; set; }
        bool SynchronizeTitle { get; set; }
    }
    #endregion

    #region value managers and tracing
    public interface IValueManager<ValueType>
    {
        ValueType Value { get; set; }
        bool CanManageValue { get; }
        void Clear();
    }

    /// <summary>Named values shared across the program (one store per AppDomain).</summary>
    public static class ValueManager
    {
        static readonly Dictionary<string, object> managers = new Dictionary<string, object>();

        class SimpleValueManager<T> : IValueManager<T>
        {
            public T Value { get; set; }
            public bool CanManageValue => true;
            public void Clear() { Value = default(T); }
        }

        /// <summary>
        /// This stub keeps every value in one static dictionary for the whole AppDomain, keyed by
        /// value type and key; the real ValueManager chooses its store by platform, for example one
        /// per web session.
        /// </summary>
        public static IValueManager<ValueType> GetValueManager<ValueType>(string key)
        {
            lock (managers)
            {
                string fullKey = typeof(ValueType).FullName + "|" + key;
                object manager;
                if (!managers.TryGetValue(fullKey, out manager))
                {
                    manager = new SimpleValueManager<ValueType>();
                    managers[fullKey] = manager;
                }
                return (IValueManager<ValueType>)manager;
            }
        }
    }

    public enum FileLocation { None, ApplicationFolder, CurrentUserApplicationDataFolder }

    /// <summary>
    /// The program's log file: LogName.log in the program folder (the program's config names no other
    /// location), begun at each start with a line naming the program and where it runs.
    /// </summary>
    public static class Tracing
    {
        static TextWriterTraceListener listener;

        public static string LogName { get; set; } = "eXpressAppFramework";

        public static string LocalUserAppDataPath { get; set; }

        public static string OutputDirectory { get; private set; }

        /// <summary>
        /// Always gives ApplicationFolder in this stub, whatever the configuration holds, so
        /// LocalUserAppDataPath is never used by Initialize; the real XAF method reads the log
        /// location from the application's settings and can return None or the user's application
        /// data folder.
        /// </summary>
        public static FileLocation GetFileLocationFromSettings()
        {
            return FileLocation.ApplicationFolder;
        }

        public static void Initialize()
        {
            FileLocation location = GetFileLocationFromSettings();
            if (location == FileLocation.None) return;
            string folder = location == FileLocation.ApplicationFolder || string.IsNullOrEmpty(LocalUserAppDataPath)
                ? AppDomain.CurrentDomain.BaseDirectory
                : LocalUserAppDataPath;
            try
            {
                Directory.CreateDirectory(folder);
                OutputDirectory = folder;
                if (listener != null) Trace.Listeners.Remove(listener);
                listener = new TextWriterTraceListener(Path.Combine(folder, LogName + ".log"));
                Trace.Listeners.Add(listener);
                Trace.AutoFlush = true;
                LogText("Started " + (System.Reflection.Assembly.GetEntryAssembly()?.GetName().ToString() ?? AppDomain.CurrentDomain.FriendlyName)
                    + " in " + folder + " on " + Environment.OSVersion + ", runtime " + Environment.Version);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
        }

        public static void LogText(string text)
        {
            Trace.WriteLine(DateTime.Now.ToString("s") + " " + text);
        }

        public static void LogError(Exception exception)
        {
            LogText(exception.ToString());
        }
    }
    #endregion

    /// <summary>
    /// Copies persistent objects: values and references as they are, [Aggregated] parts cloned
    /// with their owner, many-to-many links shared, [NonCloneable] members and keys left out.
    /// </summary>
    public class Cloner
    {
        readonly Dictionary<object, IXPSimpleObject> clonedObjects = new Dictionary<object, IXPSimpleObject>();

        public virtual IXPSimpleObject CreateObject(Session session, Type type)
        {
            return (IXPSimpleObject)XPClassInfo.Get(type).CreateNewObject(session);
        }

        /// <summary>A copy of the object (in its own session) as the target type; an object already copied by this cloner gives that copy.</summary>
        public object CloneTo(object sourceObject, Type targetType)
        {
            IXPSimpleObject source = sourceObject as IXPSimpleObject;
            if (source == null) return null;
            IXPSimpleObject existing;
            if (clonedObjects.TryGetValue(source, out existing)) return existing;
            return InternalCloneTo(source, targetType);
        }

        protected virtual IXPSimpleObject InternalCloneTo(IXPSimpleObject sourceObject, Type targetType)
        {
            return DefaultCloneTo(sourceObject, targetType);
        }

        public IXPSimpleObject DefaultCloneTo(IXPSimpleObject sourceObject, Type targetType)
        {
            if (sourceObject == null) return null;
            IXPSimpleObject target = CreateObject(sourceObject.Session, targetType);
            clonedObjects[sourceObject] = target;
            XPClassInfo targetInfo = XPClassInfo.Get(targetType);
            foreach (XPMemberInfo member in XPClassInfo.Get(sourceObject.GetType()).Members)
            {
                XPMemberInfo targetMember = targetInfo.FindMember(member.Name);
                if (targetMember == null || member.IsKey || member.Property.IsDefined(typeof(NonCloneableAttribute), true)) continue;
                if (member.IsAssociationList)
                {
                    CloneCollection(sourceObject, target, member, targetMember);
                    continue;
                }
                if (!member.IsPersistent || targetMember.IsReadOnly) continue;
                object value = member.GetValue(sourceObject);
                IXPSimpleObject reference = value as IXPSimpleObject;
                if (reference != null)
                {
                    IXPSimpleObject cloned;
                    if (clonedObjects.TryGetValue(reference, out cloned)) value = cloned;
                    else if (member.IsAggregated) value = CloneTo(reference, reference.GetType());
                }
                targetMember.SetValue(target, value);
            }
            return target;
        }

        void CloneCollection(IXPSimpleObject source, IXPSimpleObject target, XPMemberInfo member, XPMemberInfo targetMember)
        {
            IList targetList = targetMember.GetValue(target) as IList;
            IEnumerable sourceItems = member.GetValue(source) as IEnumerable;
            if (targetList == null || sourceItems == null) return;
            XPMemberInfo paired = member.GetAssociatedMember();
            bool manyToMany = paired != null && paired.IsAssociationList;
            if (!member.IsAggregated && !manyToMany) return;
            foreach (object item in sourceItems.Cast<object>().ToList())
            {
                IXPSimpleObject part = item as IXPSimpleObject;
                if (part == null) continue;
                targetList.Add(member.IsAggregated ? CloneTo(part, part.GetType()) : part);
            }
        }
    }
}

namespace DevExpress.Persistent.Base.General
{
    public interface ITreeNode
    {
        string Name { get; }
        ITreeNode Parent { get; }
        IBindingList Children { get; }
    }

    public interface ITreeNodeImageProvider
    {
        System.Drawing.Image GetImage(out string imageName);
    }

    /// <summary>An object the notifications module reminds about at AlarmTime.</summary>
    public interface ISupportNotifications
    {
        DateTime? AlarmTime { get; set; }
        bool IsPostponed { get; set; }
        string NotificationMessage { get; }
        object UniqueId { get; }
    }

    /// <summary>A scheduler appointment.</summary>
    public interface IEvent
    {
        string Subject { get; set; }
        string Description { get; set; }
        DateTime StartOn { get; set; }
        DateTime EndOn { get; set; }
        bool AllDay { get; set; }
        string Location { get; set; }
        int Label { get; set; }
        int Status { get; set; }
        int Type { get; set; }
        string ResourceId { get; set; }
        object AppointmentId { get; }
    }

    public class CustomizeCollectionCriteriaEventArgs : EventArgs
    {
        public CustomizeCollectionCriteriaEventArgs(Type type) { Type = type; }
        public Type Type { get; }
        public DevExpress.Data.Filtering.CriteriaOperator Criteria { get; set; }
    }
}
