// Stand-in for DevExpress.Persistent.AuditTrail and DevExpress.ExpressApp.AuditTrail (audit settings, audit records): only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace DevExpress.Persistent.AuditTrail
{
    public enum ObjectAuditingMode
    {
        Full,
        Lightweight,
        CreationOnly
    }

    /// <summary>Which types are audited, and which of their properties are left out.</summary>
    public class AuditTrailSettings
    {
        private readonly Dictionary<Type, HashSet<string>> excludedProperties = new Dictionary<Type, HashSet<string>>();

        public IEnumerable<Type> Types
        {
            get { return excludedProperties.Keys; }
        }

        public void Clear()
        {
            excludedProperties.Clear();
        }

        public void AddType(Type type)
        {
            if (type != null && !excludedProperties.ContainsKey(type))
            {
                excludedProperties.Add(type, new HashSet<string>());
            }
        }

        public void RemoveProperties(Type type, params string[] propertyNames)
        {
            AddType(type);
            if (type != null && propertyNames != null)
            {
                excludedProperties[type].UnionWith(propertyNames);
            }
        }

        /// <summary>True when the type (or a base type) is listed and the property is not left out.</summary>
        public bool IsAudited(Type type, string propertyName)
        {
            for (Type current = type; current != null; current = current.BaseType)
            {
                HashSet<string> excluded;
                if (excludedProperties.TryGetValue(current, out excluded))
                {
                    return propertyName == null || !excluded.Contains(propertyName);
                }
            }
            return false;
        }
    }

    public class CustomizeAuditTrailSettingsEventArgs : EventArgs
    {
        public CustomizeAuditTrailSettingsEventArgs(AuditTrailSettings auditTrailSettings)
        {
            AuditTrailSettings = auditTrailSettings;
        }

        public AuditTrailSettings AuditTrailSettings { get; private set; }
    }

    /// <summary>
    /// Keeps the audit settings and records the changes of audited objects. An audited object
    /// space (AuditTrailModule audits every XPO object space the application creates) is
    /// watched: property changes of audited types are noted as they happen, the objects to
    /// delete are noted when the commit starts, and once the commit went through the records
    /// (AuditDataItemPersistent under an AuditedObjectWeakReference per object) are written in
    /// the same session and saved. Full mode records ObjectCreated with the initial values
    /// (InitialValueAssigned), ObjectChanged per changed property and ObjectDeleted;
    /// Lightweight leaves out the initial values; CreationOnly records only ObjectCreated.
    /// </summary>
    public class AuditTrailService
    {
        private static readonly AuditTrailService instance = new AuditTrailService();
        private AuditTrailSettings settings;

        public static AuditTrailService Instance
        {
            get { return instance; }
        }

        public ObjectAuditingMode ObjectAuditingMode { get; set; }

        public event EventHandler<CustomizeAuditTrailSettingsEventArgs> CustomizeAuditTrailSettings;

        /// <summary>The settings, built on first use and passed once to the CustomizeAuditTrailSettings handlers.</summary>
        public AuditTrailSettings Settings
        {
            get
            {
                if (settings == null)
                {
                    settings = new AuditTrailSettings();
                    EventHandler<CustomizeAuditTrailSettingsEventArgs> handler = CustomizeAuditTrailSettings;
                    if (handler != null)
                    {
                        handler(this, new CustomizeAuditTrailSettingsEventArgs(settings));
                    }
                }
                return settings;
            }
        }

        /// <summary>Starts auditing an XPO object space (nested object spaces are covered by their parent).</summary>
        public void BeginObjectSpaceAudit(DevExpress.ExpressApp.Xpo.XPObjectSpace objectSpace)
        {
            if (objectSpace == null || objectSpace is DevExpress.ExpressApp.Xpo.XPNestedObjectSpace)
            {
                return;
            }
            new ObjectSpaceAudit(this, objectSpace);
        }

        /// <summary>Whether changes of the member (null: the object itself) of objects of this type are recorded.</summary>
        public bool IsAudited(Type type, string memberName)
        {
            return Settings.IsAudited(type, memberName);
        }

        /// <summary>The audit bookkeeping of one object space.</summary>
        private sealed class ObjectSpaceAudit
        {
            private readonly AuditTrailService service;
            private readonly DevExpress.ExpressApp.Xpo.XPObjectSpace objectSpace;
            private readonly DevExpress.Xpo.Session session;
            private readonly List<ObjectChanges> changes = new List<ObjectChanges>();
            private readonly List<DeletedObject> deleted = new List<DeletedObject>();
            private bool writing;

            public ObjectSpaceAudit(AuditTrailService service, DevExpress.ExpressApp.Xpo.XPObjectSpace objectSpace)
            {
                this.service = service;
                this.objectSpace = objectSpace;
                session = objectSpace.Session;
                session.ObjectChanged += Session_ObjectChanged;
                objectSpace.Committing += ObjectSpace_Committing;
                objectSpace.Committed += ObjectSpace_Committed;
                objectSpace.RolledBack += ObjectSpace_Reset;
                objectSpace.Reloaded += ObjectSpace_Reset;
                objectSpace.Disposed += ObjectSpace_Disposed;
            }

            private ObjectChanges Track(DevExpress.Xpo.XPBaseObject obj)
            {
                ObjectChanges entry = changes.FirstOrDefault(x => ReferenceEquals(x.Target, obj));
                if (entry == null)
                {
                    entry = new ObjectChanges(obj, session.IsNewObject(obj));
                    changes.Add(entry);
                }
                return entry;
            }

            private void Session_ObjectChanged(object sender, DevExpress.Xpo.ObjectChangeEventArgs e)
            {
                DevExpress.Xpo.XPBaseObject obj = e.Object as DevExpress.Xpo.XPBaseObject;
                if (writing || obj == null || obj.IsLoading || string.IsNullOrEmpty(e.PropertyName) || !service.IsAudited(obj.GetType(), null))
                {
                    return;
                }
                DevExpress.Xpo.Metadata.XPMemberInfo member = obj.ClassInfo.FindMember(e.PropertyName);
                // Collection members are skipped here, so this stub writes no records when objects
                // are added to or removed from a collection, unlike the XAF audit trail, which
                // also logs those collection changes.
                if (member == null || !member.IsPersistent || member.IsCollection || member.IsKey || !service.IsAudited(obj.GetType(), member.Name))
                {
                    return;
                }
                ObjectChanges entry = Track(obj);
                if (!entry.OldValues.ContainsKey(member.Name))
                {
                    entry.OldValues.Add(member.Name, e.OldValue);
                }
            }

            private void ObjectSpace_Committing(object sender, CancelEventArgs e)
            {
                deleted.Clear();
                foreach (DevExpress.Xpo.XPBaseObject obj in session.GetObjectsToSave().OfType<DevExpress.Xpo.XPBaseObject>())
                {
                    if (session.IsNewObject(obj) && service.IsAudited(obj.GetType(), null))
                    {
                        Track(obj);
                    }
                }
                foreach (DevExpress.Xpo.XPBaseObject obj in session.GetObjectsToDelete().OfType<DevExpress.Xpo.XPBaseObject>())
                {
                    ObjectChanges entry = changes.FirstOrDefault(x => ReferenceEquals(x.Target, obj));
                    if (entry != null && entry.IsNew)
                    {
                        continue;
                    }
                    if (service.IsAudited(obj.GetType(), null))
                    {
                        deleted.Add(new DeletedObject(obj.GetType().FullName, KeyText(obj), DisplayText(obj)));
                    }
                }
            }

            private void ObjectSpace_Committed(object sender, EventArgs e)
            {
                List<object> written = new List<object>();
                writing = true;
                try
                {
                    DateTime now = DateTime.Now;
                    string userName = DevExpress.ExpressApp.SecuritySystem.CurrentUserName;
                    foreach (ObjectChanges entry in changes)
                    {
                        DevExpress.Xpo.XPBaseObject obj = entry.Target;
                        if (obj.IsDeleted || obj.IsInvalidated)
                        {
                            continue;
                        }
                        if (entry.IsNew)
                        {
                            Write(written, obj.GetType().FullName, KeyText(obj), DisplayText(obj), "ObjectCreated", null, null, null, now, userName);
                            if (service.ObjectAuditingMode == ObjectAuditingMode.Full)
                            {
                                foreach (string name in entry.OldValues.Keys)
                                {
                                    string value = ValueText(obj.ClassInfo.FindMember(name).GetValue(obj));
                                    if (!string.IsNullOrEmpty(value))
                                    {
                                        Write(written, obj.GetType().FullName, KeyText(obj), DisplayText(obj), "InitialValueAssigned", name, null, value, now, userName);
                                    }
                                }
                            }
                        }
                        else if (service.ObjectAuditingMode != ObjectAuditingMode.CreationOnly)
                        {
                            foreach (KeyValuePair<string, object> pair in entry.OldValues)
                            {
                                string oldValue = ValueText(pair.Value);
                                string newValue = ValueText(obj.ClassInfo.FindMember(pair.Key).GetValue(obj));
                                if (oldValue != newValue)
                                {
                                    Write(written, obj.GetType().FullName, KeyText(obj), DisplayText(obj), "ObjectChanged", pair.Key, oldValue, newValue, now, userName);
                                }
                            }
                        }
                    }
                    if (service.ObjectAuditingMode != ObjectAuditingMode.CreationOnly)
                    {
                        foreach (DeletedObject gone in deleted)
                        {
                            Write(written, gone.TypeName, gone.Key, gone.DisplayName, "ObjectDeleted", null, null, null, now, userName);
                        }
                    }
                    changes.Clear();
                    deleted.Clear();
                    if (written.Count > 0)
                    {
                        session.CommitTransaction();
                    }
                }
                finally
                {
                    writing = false;
                }
                foreach (object obj in written)
                {
                    objectSpace.RemoveFromModifiedObjects(obj);
                }
            }

            private void Write(List<object> written, string typeName, string key, string displayName, string operation, string propertyName, string oldValue, string newValue, DateTime now, string userName)
            {
                DevExpress.Persistent.BaseImpl.AuditedObjectWeakReference reference = written.OfType<DevExpress.Persistent.BaseImpl.AuditedObjectWeakReference>()
                    .FirstOrDefault(x => x.TargetType == typeName && x.TargetKey == key);
                if (reference == null)
                {
                    reference = session.Query<DevExpress.Persistent.BaseImpl.AuditedObjectWeakReference>().FirstOrDefault(x => x.TargetType == typeName && x.TargetKey == key);
                }
                if (reference == null)
                {
                    reference = new DevExpress.Persistent.BaseImpl.AuditedObjectWeakReference(session);
                    reference.TargetType = typeName;
                    reference.TargetKey = key;
                    written.Add(reference);
                }
                reference.DisplayName = displayName;
                DevExpress.Persistent.BaseImpl.AuditDataItemPersistent item = new DevExpress.Persistent.BaseImpl.AuditDataItemPersistent(session);
                item.ModifiedOn = now;
                item.OperationType = operation;
                item.PropertyName = propertyName;
                item.OldValue = oldValue;
                item.NewValue = newValue;
                item.UserName = userName;
                item.Description = propertyName == null ? operation + " " + displayName : operation + " " + displayName + "." + propertyName;
                item.AuditedObject = reference;
                written.Add(item);
            }

            private string KeyText(object obj)
            {
                return Convert.ToString(session.GetKeyValue(obj), CultureInfo.InvariantCulture);
            }

            private static string DisplayText(object obj)
            {
                if (obj == null)
                {
                    return null;
                }
                DefaultPropertyAttribute attribute = (DefaultPropertyAttribute)Attribute.GetCustomAttribute(obj.GetType(), typeof(DefaultPropertyAttribute), true);
                if (attribute != null && !string.IsNullOrEmpty(attribute.Name))
                {
                    System.Reflection.PropertyInfo property = obj.GetType().GetProperty(attribute.Name);
                    if (property != null && property.GetIndexParameters().Length == 0)
                    {
                        try
                        {
                            return Convert.ToString(property.GetValue(obj, null), CultureInfo.CurrentCulture);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                return Convert.ToString(obj, CultureInfo.CurrentCulture);
            }

            private static string ValueText(object value)
            {
                if (value == null)
                {
                    return null;
                }
                if (value is DevExpress.Xpo.XPBaseObject)
                {
                    return DisplayText(value);
                }
                if (value is byte[])
                {
                    return "(" + ((byte[])value).Length + " bytes)";
                }
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            private void ObjectSpace_Reset(object sender, EventArgs e)
            {
                changes.Clear();
                deleted.Clear();
            }

            private void ObjectSpace_Disposed(object sender, EventArgs e)
            {
                session.ObjectChanged -= Session_ObjectChanged;
                objectSpace.Committing -= ObjectSpace_Committing;
                objectSpace.Committed -= ObjectSpace_Committed;
                objectSpace.RolledBack -= ObjectSpace_Reset;
                objectSpace.Reloaded -= ObjectSpace_Reset;
                objectSpace.Disposed -= ObjectSpace_Disposed;
            }
        }

        /// <summary>An object's audited properties changed since the last commit, with their first old values.</summary>
        private sealed class ObjectChanges
        {
            public ObjectChanges(DevExpress.Xpo.XPBaseObject target, bool isNew)
            {
                Target = target;
                IsNew = isNew;
                OldValues = new Dictionary<string, object>();
            }

            public DevExpress.Xpo.XPBaseObject Target { get; private set; }
            public bool IsNew { get; private set; }
            public Dictionary<string, object> OldValues { get; private set; }
        }

        private sealed class DeletedObject
        {
            public DeletedObject(string typeName, string key, string displayName)
            {
                TypeName = typeName;
                Key = key;
                DisplayName = displayName;
            }

            public string TypeName { get; private set; }
            public string Key { get; private set; }
            public string DisplayName { get; private set; }
        }
    }
}

namespace DevExpress.ExpressApp.AuditTrail
{
    /// <summary>Audits every XPO object space the application creates (see AuditTrailService).</summary>
    public sealed class AuditTrailModule : DevExpress.ExpressApp.ModuleBase
    {
        public AuditTrailModule()
        {
            AuditDataItemPersistentType = typeof(DevExpress.Persistent.BaseImpl.AuditDataItemPersistent);
        }

        public Type AuditDataItemPersistentType { get; set; }

        public override void Setup(XafApplication application)
        {
            base.Setup(application);
            if (application != null)
            {
                application.ObjectSpaceCreated += Application_ObjectSpaceCreated;
            }
        }

        private void Application_ObjectSpaceCreated(object sender, ObjectSpaceCreatedEventArgs e)
        {
            DevExpress.Persistent.AuditTrail.AuditTrailService.Instance.BeginObjectSpaceAudit(e.ObjectSpace as DevExpress.ExpressApp.Xpo.XPObjectSpace);
        }
    }
}

namespace DevExpress.Persistent.BaseImpl
{
    /// <summary>One audit record: what changed on which object, when and by whom.</summary>
    public class AuditDataItemPersistent : DevExpress.Persistent.BaseImpl.BaseObject
    {
        private DateTime modifiedOn;
        private string operationType;
        private string description;
        private AuditedObjectWeakReference auditedObject;
        private string propertyName;
        private string oldValue;
        private string newValue;
        private string userName;

        public AuditDataItemPersistent(DevExpress.Xpo.Session session) : base(session)
        {
        }

        public DateTime ModifiedOn
        {
            get { return modifiedOn; }
            set { SetPropertyValue("ModifiedOn", ref modifiedOn, value); }
        }

        public string OperationType
        {
            get { return operationType; }
            set { SetPropertyValue("OperationType", ref operationType, value); }
        }

        public string Description
        {
            get { return description; }
            set { SetPropertyValue("Description", ref description, value); }
        }

        [DevExpress.Xpo.Association("AuditedObjectWeakReference-AuditDataItemPersistent")]
        public AuditedObjectWeakReference AuditedObject
        {
            get { return auditedObject; }
            set { SetPropertyValue("AuditedObject", ref auditedObject, value); }
        }

        public string PropertyName
        {
            get { return propertyName; }
            set { SetPropertyValue("PropertyName", ref propertyName, value); }
        }

        public string OldValue
        {
            get { return oldValue; }
            set { SetPropertyValue("OldValue", ref oldValue, value); }
        }

        public string NewValue
        {
            get { return newValue; }
            set { SetPropertyValue("NewValue", ref newValue, value); }
        }

        public string UserName
        {
            get { return userName; }
            set { SetPropertyValue("UserName", ref userName, value); }
        }
    }

    /// <summary>Points at an audited object by type name and key, and holds its audit records.</summary>
    public class AuditedObjectWeakReference : DevExpress.Persistent.BaseImpl.BaseObject
    {
        private string targetType;
        private string targetKey;
        private string displayName;

        public AuditedObjectWeakReference(DevExpress.Xpo.Session session) : base(session)
        {
        }

        public string TargetType
        {
            get { return targetType; }
            set { SetPropertyValue("TargetType", ref targetType, value); }
        }

        public string TargetKey
        {
            get { return targetKey; }
            set { SetPropertyValue("TargetKey", ref targetKey, value); }
        }

        public string DisplayName
        {
            get { return displayName; }
            set { SetPropertyValue("DisplayName", ref displayName, value); }
        }

        [DevExpress.Xpo.Association("AuditedObjectWeakReference-AuditDataItemPersistent")]
        public DevExpress.Xpo.XPCollection<AuditDataItemPersistent> AuditDataItems
        {
            get { return GetCollection<AuditDataItemPersistent>("AuditDataItems"); }
        }

        /// <summary>The audit records of the given object, newest first not guaranteed.</summary>
        public static DevExpress.Xpo.XPCollection<AuditDataItemPersistent> GetAuditTrail(DevExpress.Xpo.Session session, object obj)
        {
            if (session == null || obj == null)
            {
                return null;
            }
            string key = Convert.ToString(session.GetKeyValue(obj));
            string typeName = obj.GetType().FullName;
            foreach (AuditedObjectWeakReference reference in session.Query<AuditedObjectWeakReference>())
            {
                if (reference.TargetType == typeName && reference.TargetKey == key)
                {
                    return reference.AuditDataItems;
                }
            }
            return new DevExpress.Xpo.XPCollection<AuditDataItemPersistent>(session, false);
        }
    }
}
