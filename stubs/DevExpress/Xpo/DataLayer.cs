// Stand-in for DevExpress.Xpo data layers and XpoDefault: the hook through which a data store serves sessions.
using System;
using System.Collections.Generic;
using System.Data;
using DevExpress.Xpo.DB;

namespace DevExpress.Xpo
{
    /// <summary>
    /// What a session asks of the storage behind it. The stand-in keeps objects in memory per
    /// session; a data store plugs in here to load stored objects into a session, to write a
    /// session's commit, and to run SQL.
    /// </summary>
    public interface IDataLayer : IDisposable
    {
        AutoCreateOption AutoCreateOption { get; }

        IDbConnection Connection { get; }

        /// <summary>Puts the stored objects of the type into the session (called once per type and session, while the session is loading).</summary>
        void LoadObjects(Session session, Type type);

        /// <summary>Stores the session's committed changes.</summary>
        void CommitChanges(Session session, IList<object> savedObjects, IList<object> deletedObjects);

        void PurgeDeletedObjects(Session session);

        int ExecuteNonQuery(string sql);
    }

    /// <summary>
    /// A data layer over one data store. Over an SQL connection, objects are loaded from and
    /// committed to the ObjectStore of that database (one table of serialized objects, shared by
    /// every data layer on the same database in the process); SQL goes to the store's connection.
    /// Without a connection nothing is loaded or written and objects stay in their sessions.
    /// </summary>
    public class SimpleDataLayer : IDataLayer
    {
        readonly ObjectStore objectStore;

        public SimpleDataLayer(IDataStore provider)
        {
            DataStore = provider;
            if (SqlStore?.Connection != null) objectStore = ObjectStore.For(SqlStore.Connection);
        }

        public IDataStore DataStore { get; }

        ConnectionProviderSql SqlStore => DataStore as ConnectionProviderSql;

        public AutoCreateOption AutoCreateOption => DataStore != null ? DataStore.AutoCreateOption : AutoCreateOption.None;

        public IDbConnection Connection => SqlStore?.Connection;

        public virtual void LoadObjects(Session session, Type type)
        {
            objectStore?.LoadObjects(SqlStore, session, type);
        }

        public virtual void CommitChanges(Session session, IList<object> savedObjects, IList<object> deletedObjects)
        {
            objectStore?.CommitChanges(SqlStore, session, savedObjects, deletedObjects);
        }

        /// <summary>Deleted objects are removed from the store at commit, so there is nothing left to purge.</summary>
        public virtual void PurgeDeletedObjects(Session session)
        {
        }

        public virtual int ExecuteNonQuery(string sql)
        {
            return SqlStore != null ? SqlStore.ExecuteNonQuery(sql) : 0;
        }

        /// <summary>Whether the store holds the object with the id ("Type|key"); null without a store.</summary>
        internal bool? IsStored(string storedId)
        {
            return objectStore?.Contains(SqlStore, storedId);
        }

        /// <summary>Gives the object the values the store holds for it now.</summary>
        internal void ReloadObject(Session session, XPBaseObject theObject)
        {
            objectStore?.ReloadObject(SqlStore, session, theObject);
        }

        /// <summary>The next free integer key of the type in the store; null without a store.</summary>
        internal int? NextIntegerKey(Type type)
        {
            return objectStore?.NextIntegerKey(SqlStore, type);
        }

        public virtual void Dispose()
        {
            (DataStore as IDisposable)?.Dispose();
        }
    }

    public class ThreadSafeDataLayer : SimpleDataLayer
    {
        public ThreadSafeDataLayer(IDataStore provider) : base(provider) { }
    }

    public static class XpoDefault
    {
        public static IDataLayer DataLayer { get; set; }

        public static string ConnectionString { get; set; }

        public static bool TrackPropertiesModifications { get; set; }

        public static bool? IsObjectModifiedOnNonPersistentPropertyChange { get; set; }

        public static Session Session { get; set; }

        public static Guid NewGuid()
        {
            return Guid.NewGuid();
        }

        /// <summary>A data layer for an XPO connection string ("XpoProvider=Name;...").</summary>
        public static IDataLayer GetDataLayer(string connectionString, AutoCreateOption autoCreateOption)
        {
            IDisposable[] toDispose;
            return new SimpleDataLayer(GetConnectionProvider(connectionString, autoCreateOption, out toDispose));
        }

        /// <summary>A data layer over an open or closed ADO.NET connection.</summary>
        public static IDataLayer GetDataLayer(IDbConnection connection, AutoCreateOption autoCreateOption)
        {
            return new SimpleDataLayer(GetConnectionProvider(connection, autoCreateOption));
        }

        public static IDataStore GetConnectionProvider(string connectionString, AutoCreateOption autoCreateOption)
        {
            IDisposable[] toDispose;
            return GetConnectionProvider(connectionString, autoCreateOption, out toDispose);
        }

        public static IDataStore GetConnectionProvider(string connectionString, AutoCreateOption autoCreateOption, out IDisposable[] objectsToDisposeOnDisconnect)
        {
            return DataStoreBase.QueryDataStore(connectionString, autoCreateOption, out objectsToDisposeOnDisconnect);
        }

        public static IDataStore GetConnectionProvider(IDbConnection connection, AutoCreateOption autoCreateOption)
        {
            return DataStoreBase.QueryDataStore(connection, autoCreateOption);
        }
    }
}
