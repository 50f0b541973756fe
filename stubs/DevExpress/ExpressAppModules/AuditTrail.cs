// Stand-in for DevExpress.Persistent.AuditTrail and DevExpress.ExpressApp.AuditTrail (audit settings, audit records): only what NorneVio calls.
using System;
using System.Collections.Generic;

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
    }
}

namespace DevExpress.ExpressApp.AuditTrail
{
    public sealed class AuditTrailModule : DevExpress.ExpressApp.ModuleBase
    {
        public AuditTrailModule()
        {
            AuditDataItemPersistentType = typeof(DevExpress.Persistent.BaseImpl.AuditDataItemPersistent);
        }

        public Type AuditDataItemPersistentType { get; set; }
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
