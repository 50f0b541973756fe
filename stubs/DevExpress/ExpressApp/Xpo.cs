// Stand-in for DevExpress.ExpressApp.Xpo (object spaces over XPO sessions, their provider, ModuleInfo): only what NorneVio calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp.Xpo
{
    /// <summary>An object space over an XPO session (a unit of work): commit saves the session's changes.</summary>
    public class XPObjectSpace : BaseObjectSpace
    {
        public XPObjectSpace(ITypesInfo typesInfo, Session session) : base(typesInfo)
        {
            Session = session ?? new UnitOfWork();
            Session.ObjectChanged += Session_ObjectChanged;
        }

        public XPObjectSpace(Session session) : this(XafTypesInfo.Instance, session)
        {
        }

        public Session Session { get; private set; }

        /// <summary>Refresh: the changes are dropped and a root session over a data layer is replaced by a fresh one, so stored objects are read again (objects of the old session are left as they were; GetObject finds their fresh copies).</summary>
        protected override void DoRefresh()
        {
            Session.RollbackTransaction();
            if (this is XPNestedObjectSpace || Session.ParentSession != null || Session.DataLayer == null) return;
            Session.ObjectChanged -= Session_ObjectChanged;
            Session = new UnitOfWork(Session.DataLayer);
            Session.ObjectChanged += Session_ObjectChanged;
        }

        private void Session_ObjectChanged(object sender, ObjectChangeEventArgs e)
        {
            if (e.Object == null || IsCommitting) return;
            if (e.Object is XPBaseObject persistent && persistent.IsLoading) return;
            OnObjectChanged(e.Object, e.PropertyName, e.OldValue, e.NewValue);
        }

        public override bool IsModified
        {
            get { return base.IsModified || Session.IsModified; }
        }

        public override IList ModifiedObjects
        {
            get
            {
                var result = new ArrayList(base.ModifiedObjects);
                foreach (object obj in Session.GetObjectsToSave()) if (!result.Contains(obj)) result.Add(obj);
                foreach (object obj in Session.GetObjectsToDelete()) if (!result.Contains(obj)) result.Add(obj);
                return result;
            }
        }

        protected override object CreateObjectCore(Type type)
        {
            if (typeof(XPBaseObject).IsAssignableFrom(type)) return Activator.CreateInstance(type, Session);
            return Activator.CreateInstance(type);
        }

        protected override IEnumerable GetObjectsCore(Type type, CriteriaOperator criteria, bool inTransaction)
        {
            if (!typeof(XPBaseObject).IsAssignableFrom(type) && !type.IsInterface) return new object[0];
            return Session.GetObjects(type, criteria);
        }

        public override object GetObject(object obj)
        {
            if (obj == null) return null;
            var persistent = obj as XPBaseObject;
            if (persistent == null || persistent.Session == Session) return obj;
            object key = persistent.Session.GetKeyValue(persistent);
            return key == null ? null : Session.GetObjectByKey(obj.GetType(), key);
        }

        public override object GetObjectByKey(Type type, object key)
        {
            if (key == null) return null;
            if (!typeof(XPBaseObject).IsAssignableFrom(type)) return base.GetObjectByKey(type, key);
            return Session.GetObjectByKey(type, key);
        }

        public override object GetKeyValue(object obj)
        {
            return obj is XPBaseObject ? Session.GetKeyValue(obj) : base.GetKeyValue(obj);
        }

        public override bool Contains(object obj)
        {
            return obj is XPBaseObject persistent ? persistent.Session == Session : base.Contains(obj);
        }

        protected override void DeleteCore(object obj)
        {
            Session.Delete(obj);
        }

        public override bool IsNewObject(object obj)
        {
            return Session.IsNewObject(obj) || base.IsNewObject(obj);
        }

        public override bool IsObjectToDelete(object obj)
        {
            return Session.IsObjectToDelete(obj) || base.IsObjectToDelete(obj);
        }

        public override bool IsDeletedObject(object obj)
        {
            return Session.IsObjectMarkedDeleted(obj) || base.IsDeletedObject(obj);
        }

        public override bool IsObjectToSave(object obj)
        {
            return Session.IsObjectToSave(obj) || base.IsObjectToSave(obj);
        }

        public override void SetModified(object obj)
        {
            if (obj is XPBaseObject persistent && persistent.Session == Session && !persistent.IsDeleted) Session.Save(obj);
            base.SetModified(obj);
        }

        protected override void DoCommit()
        {
            Session.CommitTransaction();
        }

        protected override void DoRollback()
        {
            Session.RollbackTransaction();
        }

        public override object ReloadObject(object obj)
        {
            Session.Reload(obj);
            return base.ReloadObject(obj);
        }

        public override IObjectSpace CreateNestedObjectSpace()
        {
            return new XPNestedObjectSpace(this);
        }

        /// <summary>Runs SQL on the session's database (through its data layer).</summary>
        public int ExecuteNonQuery(string sql)
        {
            return Session.ExecuteNonQuery(sql);
        }

        /// <summary>Runs SQL that returns one value on the session's database; null without an SQL data store.</summary>
        public object ExecuteScalar(string sql)
        {
            var store = (Session.DataLayer as SimpleDataLayer)?.DataStore as DevExpress.Xpo.DB.ConnectionProviderSql;
            return store?.ExecuteScalar(sql);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Session.ObjectChanged -= Session_ObjectChanged;
                Session.Dispose();
            }
        }
    }

    /// <summary>
    /// A nested object space over a NestedUnitOfWork of the parent's session: it sees the
    /// parent's objects, its commit hands the changes to the parent (the parent's commit saves
    /// them) and its rollback undoes only what was changed through it.
    /// </summary>
    public class XPNestedObjectSpace : XPObjectSpace
    {
        public XPNestedObjectSpace(XPObjectSpace parentObjectSpace) : base(parentObjectSpace.TypesInfo, new NestedUnitOfWork(parentObjectSpace.Session))
        {
            ParentObjectSpace = parentObjectSpace;
            Owner = parentObjectSpace;
        }

        public XPObjectSpace ParentObjectSpace { get; private set; }

        public override bool Contains(object obj)
        {
            return base.Contains(obj) || ParentObjectSpace.Contains(obj);
        }

        protected override void DoCommit()
        {
            var modified = ModifiedObjectsList.ToList();
            bool deleted = DeletedObjectsList.Count > 0;
            Session.CommitTransaction();
            foreach (object obj in modified) ParentObjectSpace.SetModified(obj);
            if (deleted) ParentObjectSpace.SetModified(null);
        }
    }

    /// <summary>Creates object spaces over units of work on one XPO data layer (from a connection or a connection string).</summary>
    public class XPObjectSpaceProvider : IObjectSpaceProvider, IDisposable
    {
        private IDataLayer dataLayer;

        public XPObjectSpaceProvider(string connectionString, IDbConnection connection)
        {
            ConnectionString = connectionString;
            Connection = connection;
            TypesInfo = XafTypesInfo.Instance;
        }

        public XPObjectSpaceProvider(string connectionString) : this(connectionString, null)
        {
        }

        public XPObjectSpaceProvider(IXpoDataStoreProvider dataStoreProvider, bool threadSafe)
            : this(dataStoreProvider?.ConnectionString, dataStoreProvider?.Connection)
        {
        }

        public string ConnectionString { get; set; }
        public IDbConnection Connection { get; private set; }
        public ITypesInfo TypesInfo { get; private set; }

        /// <summary>The data layer all object spaces of this provider share; made on first use.</summary>
        public IDataLayer DataLayer
        {
            get
            {
                if (dataLayer == null)
                {
                    if (Connection != null) dataLayer = XpoDefault.GetDataLayer(Connection, DevExpress.Xpo.DB.AutoCreateOption.DatabaseAndSchema);
                    else if (!string.IsNullOrEmpty(ConnectionString)) dataLayer = XpoDefault.GetDataLayer(ConnectionString, DevExpress.Xpo.DB.AutoCreateOption.DatabaseAndSchema);
                }
                return dataLayer;
            }
        }

        public IObjectSpace CreateObjectSpace()
        {
            return new XPObjectSpace(TypesInfo, new UnitOfWork(DataLayer));
        }

        public IObjectSpace CreateUpdatingObjectSpace(bool allowUpdateSchema)
        {
            return CreateObjectSpace();
        }

        public void UpdateSchema()
        {
        }

        public static IXpoDataStoreProvider GetDataStoreProvider(string connectionString, IDbConnection connection, bool enablePoolingInConnectionString)
        {
            return new ConnectionStringDataStoreProvider(connectionString, connection);
        }

        public void Dispose()
        {
            dataLayer?.Dispose();
            dataLayer = null;
        }
    }

    /// <summary>Where an XPO object space provider gets its database from.</summary>
    public interface IXpoDataStoreProvider
    {
        string ConnectionString { get; }
        IDbConnection Connection { get; }
    }

    public class ConnectionStringDataStoreProvider : IXpoDataStoreProvider
    {
        public ConnectionStringDataStoreProvider(string connectionString, IDbConnection connection)
        {
            ConnectionString = connectionString;
            Connection = connection;
        }

        public ConnectionStringDataStoreProvider(string connectionString) : this(connectionString, null)
        {
        }

        public string ConnectionString { get; private set; }
        public IDbConnection Connection { get; private set; }
    }

    /// <summary>Hooks calculated (PersistentAlias) members into type information; the XPO layer evaluates them.</summary>
    public static class CalculatedPersistentAliasHelper
    {
        public static void CustomizeTypesInfo(ITypesInfo typesInfo)
        {
        }
    }

    /// <summary>A list row in data-view mode for an XPO object.</summary>
    public class XpoDataViewRecord : XafDataViewRecord
    {
        public XpoDataViewRecord(Type objectType, object objectKeyValue) : base(objectType, objectKeyValue)
        {
        }
    }
}

namespace DevExpress.ExpressApp.Xpo.Updating
{
    /// <summary>The stored version of each module, compared with the running modules to decide on database updates.</summary>
    public class ModuleInfo : XPBaseObject
    {
        private Guid oid;
        private string name;
        private string version;
        private string assemblyFileName;
        private bool isMain;

        public ModuleInfo(Session session) : base(session)
        {
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            Oid = Guid.NewGuid();
        }

        [Key(true)]
        public Guid Oid
        {
            get { return oid; }
            set { SetPropertyValue(nameof(Oid), ref oid, value); }
        }

        public string Name
        {
            get { return name; }
            set { SetPropertyValue(nameof(Name), ref name, value); }
        }

        public string Version
        {
            get { return version; }
            set { SetPropertyValue(nameof(Version), ref version, value); }
        }

        public string AssemblyFileName
        {
            get { return assemblyFileName; }
            set { SetPropertyValue(nameof(AssemblyFileName), ref assemblyFileName, value); }
        }

        public bool IsMain
        {
            get { return isMain; }
            set { SetPropertyValue(nameof(IsMain), ref isMain, value); }
        }
    }
}

namespace DevExpress.ExpressApp.Xpo.DB
{
    /// <summary>Keeps the namespace that NorneVio imports; nothing in it is called.</summary>
    public static class NamespaceMarker
    {
    }
}

namespace DevExpress.ExpressApp.Xpo.NonpersistentObjects
{
    /// <summary>Keeps the namespace that NorneVio imports; nothing in it is called.</summary>
    public static class NamespaceMarker
    {
    }
}
