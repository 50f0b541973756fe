// Stand-in for DevExpress.Xpo.DB (data stores and SQL connection providers): only what NorneVio calls.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using DevExpress.Xpo.DB.Helpers;

namespace DevExpress.Xpo.DB
{
    public enum AutoCreateOption { DatabaseAndSchema, SchemaOnly, None, SchemaAlreadyExists }

    public enum SortingDirection { Ascending, Descending }

    public delegate IDataStore DataStoreCreationFromStringDelegate(string connectionString, AutoCreateOption autoCreateOption, out IDisposable[] objectsToDisposeOnDisconnect);

    public delegate IDataStore DataStoreCreationFromConnectionDelegate(IDbConnection connection, AutoCreateOption autoCreateOption);

    public interface IDataStore
    {
        AutoCreateOption AutoCreateOption { get; }
    }

    /// <summary>Keeps the registry of providers by their XpoProvider name and by connection type.</summary>
    public abstract class DataStoreBase : IDataStore
    {
        public const string XpoProviderTypeParameterName = "XpoProvider";
        static readonly Dictionary<string, DataStoreCreationFromStringDelegate> fromString = new Dictionary<string, DataStoreCreationFromStringDelegate>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, DataStoreCreationFromConnectionDelegate> fromConnection = new Dictionary<string, DataStoreCreationFromConnectionDelegate>(StringComparer.OrdinalIgnoreCase);

        static DataStoreBase()
        {
            fromString[MSSqlConnectionProvider.XpoProviderTypeString] = MSSqlConnectionProvider.CreateProviderFromString;
            fromString[MSSqlCEConnectionProvider.XpoProviderTypeString] = MSSqlCEConnectionProvider.CreateProviderFromString;
            fromString[PostgreSqlConnectionProvider.XpoProviderTypeString] = PostgreSqlConnectionProvider.CreateProviderFromString;
            fromConnection["SqlConnection"] = MSSqlConnectionProvider.CreateProviderFromConnection;
            fromConnection["SqlCeConnection"] = MSSqlCEConnectionProvider.CreateProviderFromConnection;
            fromConnection["NpgsqlConnection"] = PostgreSqlConnectionProvider.CreateProviderFromConnection;
        }

        protected DataStoreBase(AutoCreateOption autoCreateOption)
        {
            AutoCreateOption = autoCreateOption;
        }

        public AutoCreateOption AutoCreateOption { get; }

        /// <summary>Registers a provider by name; a name already taken raises ArgumentException.</summary>
        public static void RegisterDataStoreProvider(string providerKey, DataStoreCreationFromStringDelegate createFromStringDelegate)
        {
            lock (fromString)
            {
                if (fromString.ContainsKey(providerKey)) throw new ArgumentException("The provider " + providerKey + " is already registered.");
                fromString[providerKey] = createFromStringDelegate;
            }
        }

        public static void RegisterDataStoreProvider(string connectionTypeShortName, DataStoreCreationFromConnectionDelegate createFromConnectionDelegate)
        {
            lock (fromConnection)
            {
                fromConnection[connectionTypeShortName] = createFromConnectionDelegate;
            }
        }

        /// <summary>Builds the store named by the XpoProvider part of the connection string (the rest goes to the provider).</summary>
        public static IDataStore QueryDataStore(string connectionString, AutoCreateOption autoCreateOption, out IDisposable[] objectsToDisposeOnDisconnect)
        {
            objectsToDisposeOnDisconnect = new IDisposable[0];
            string providerName = null;
            List<string> rest = new List<string>();
            foreach (string part in (connectionString ?? string.Empty).Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && string.Equals(part.Substring(0, eq).Trim(), XpoProviderTypeParameterName, StringComparison.OrdinalIgnoreCase)) providerName = part.Substring(eq + 1).Trim();
                else if (part.Trim().Length > 0) rest.Add(part);
            }
            DataStoreCreationFromStringDelegate create = null;
            if (providerName != null)
            {
                lock (fromString)
                {
                    if (!fromString.TryGetValue(providerName, out create) && providerName.StartsWith("Postgres", StringComparison.OrdinalIgnoreCase))
                    {
                        create = PostgreSqlConnectionProvider.CreateProviderFromString;
                    }
                }
            }
            // A connection string with no XpoProvider part, or one naming a provider that is not
            // registered and does not begin with "Postgres", raises ArgumentException in this
            // stub, unlike XPO, which raises CannotFindAppropriateConnectionProviderException.
            if (create == null) throw new ArgumentException("No data store provider is registered for the connection string: " + (providerName ?? "(no XpoProvider)"));
            return create(string.Join(";", rest), autoCreateOption, out objectsToDisposeOnDisconnect);
        }

        public static IDataStore QueryDataStore(IDbConnection connection, AutoCreateOption autoCreateOption)
        {
            DataStoreCreationFromConnectionDelegate create;
            lock (fromConnection)
            {
                fromConnection.TryGetValue(connection.GetType().Name, out create);
            }
            // A connection whose type name has no registered provider gets a
            // GenericConnectionProvider in this stub, unlike XPO, which raises
            // CannotFindAppropriateConnectionProviderException instead of returning a store.
            return create != null ? create(connection, autoCreateOption) : new GenericConnectionProvider(connection, autoCreateOption);
        }
    }

    /// <summary>A data store over an ADO.NET connection: opens it, runs commands, and handles a transaction.</summary>
    public abstract class ConnectionProviderSql : DataStoreBase, IDisposable
    {
        // Reached by name through reflection by NorneVio's SQL CE provider.
        private List<IDbCommand> commandPool;
        IDbTransaction transaction;

        protected ConnectionProviderSql(IDbConnection connection, AutoCreateOption autoCreateOption) : base(autoCreateOption)
        {
            Connection = connection;
        }

        public IDbConnection Connection { get; }

        public virtual IDbTransaction Transaction => transaction;

        protected virtual bool SupportCommandPrepare => false;

        public void OpenConnection()
        {
            if (Connection.State != ConnectionState.Open) OpenConnectionInternal();
        }

        protected virtual void OpenConnectionInternal()
        {
            if (Connection.State != ConnectionState.Closed) Connection.Close();
            Connection.Open();
        }

        protected virtual void OnReconnected()
        {
        }

        protected virtual bool IsConnectionBroken(Exception e)
        {
            return Connection.State == ConnectionState.Broken || Connection.State == ConnectionState.Closed;
        }

        protected virtual void BeginTransactionCore(object isolationLevel)
        {
            OpenConnection();
            transaction = isolationLevel == null ? Connection.BeginTransaction() : Connection.BeginTransaction((IsolationLevel)isolationLevel);
            if (SupportCommandPrepare) commandPool = new List<IDbCommand>();
        }

        protected virtual void CommitTransactionCore()
        {
            ReleaseCommands();
            transaction?.Commit();
            transaction = null;
        }

        protected virtual void RollbackTransactionCore()
        {
            ReleaseCommands();
            transaction?.Rollback();
            transaction = null;
        }

        void ReleaseCommands()
        {
            if (commandPool == null) return;
            foreach (IDbCommand command in commandPool) command.Dispose();
            commandPool = null;
        }

        public void BeginTransaction()
        {
            BeginTransactionCore(null);
        }

        public void CommitTransaction()
        {
            CommitTransactionCore();
        }

        public void RollbackTransaction()
        {
            RollbackTransactionCore();
        }

        /// <summary>Runs a command on the connection, inside the open transaction if there is one.</summary>
        public virtual int ExecuteNonQuery(string sql)
        {
            OpenConnection();
            using (IDbCommand command = Connection.CreateCommand())
            {
                command.CommandText = sql;
                command.Transaction = Transaction;
                return command.ExecuteNonQuery();
            }
        }

        public virtual object ExecuteScalar(string sql)
        {
            OpenConnection();
            using (IDbCommand command = Connection.CreateCommand())
            {
                command.CommandText = sql;
                command.Transaction = Transaction;
                return command.ExecuteScalar();
            }
        }

        public virtual void Dispose()
        {
            Connection?.Dispose();
        }
    }

    public class GenericConnectionProvider : ConnectionProviderSql
    {
        public GenericConnectionProvider(IDbConnection connection, AutoCreateOption autoCreateOption) : base(connection, autoCreateOption) { }
    }

    public class MSSqlConnectionProvider : ConnectionProviderSql
    {
        public const string XpoProviderTypeString = "MSSqlServer";

        public MSSqlConnectionProvider(IDbConnection connection, AutoCreateOption autoCreateOption) : base(connection, autoCreateOption) { }

        public static string GetConnectionString(string server, string userId, string password, string database)
        {
            return string.Format("{0}={1};data source={2};user id={3};password={4};initial catalog={5};Persist Security Info=true",
                XpoProviderTypeParameterName, XpoProviderTypeString, server, userId, password, database);
        }

        public static string GetConnectionString(string server, string database)
        {
            return string.Format("{0}={1};data source={2};integrated security=SSPI;initial catalog={3}", XpoProviderTypeParameterName, XpoProviderTypeString, server, database);
        }

        public static IDataStore CreateProviderFromString(string connectionString, AutoCreateOption autoCreateOption, out IDisposable[] objectsToDisposeOnDisconnect)
        {
            IDbConnection connection = new System.Data.SqlClient.SqlConnection(connectionString);
            objectsToDisposeOnDisconnect = new IDisposable[] { connection };
            return CreateProviderFromConnection(connection, autoCreateOption);
        }

        public static IDataStore CreateProviderFromConnection(IDbConnection connection, AutoCreateOption autoCreateOption)
        {
            return new MSSqlConnectionProvider(connection, autoCreateOption);
        }
    }

    public class MSSqlCEConnectionProvider : ConnectionProviderSql
    {
        public const string XpoProviderTypeString = "MSSqlServerCE";

        public MSSqlCEConnectionProvider(IDbConnection connection, AutoCreateOption autoCreateOption) : base(connection, autoCreateOption) { }

        protected override bool SupportCommandPrepare => true;

        public static string GetConnectionString(string database, string password)
        {
            return string.Format("{0}={1};data source={2};password={3}", XpoProviderTypeParameterName, XpoProviderTypeString, database, password);
        }

        public static string GetConnectionString(string database)
        {
            return string.Format("{0}={1};data source={2}", XpoProviderTypeParameterName, XpoProviderTypeString, database);
        }

        public static IDataStore CreateProviderFromString(string connectionString, AutoCreateOption autoCreateOption, out IDisposable[] objectsToDisposeOnDisconnect)
        {
            IDbConnection connection = ReflectConnectionHelper.GetConnection("System.Data.SqlServerCe", "System.Data.SqlServerCe.SqlCeConnection", connectionString);
            objectsToDisposeOnDisconnect = new IDisposable[] { connection };
            return CreateProviderFromConnection(connection, autoCreateOption);
        }

        public static IDataStore CreateProviderFromConnection(IDbConnection connection, AutoCreateOption autoCreateOption)
        {
            return new MSSqlCEConnectionProvider(connection, autoCreateOption);
        }

        public static void Register()
        {
            try
            {
                RegisterDataStoreProvider(XpoProviderTypeString, CreateProviderFromString);
            }
            catch (ArgumentException) { }
        }
    }

    public class PostgreSqlConnectionProvider : ConnectionProviderSql
    {
        public const string XpoProviderTypeString = "Postgres";

        public PostgreSqlConnectionProvider(IDbConnection connection, AutoCreateOption autoCreateOption) : base(connection, autoCreateOption) { }

        /// <summary>Kept for callers that set it; Guids are stored as text by the stand-in either way.</summary>
        public static bool GlobalUseLegacyGuidSupport { get; set; }

        public static string GetConnectionString(string server, string userId, string password, string database)
        {
            return string.Format("{0}={1};Server={2};User ID={3};Password={4};Database={5};Encoding=UNICODE;",
                XpoProviderTypeParameterName, XpoProviderTypeString, server, userId, password, database);
        }

        public static string GetConnectionString(string server, int port, string userId, string password, string database)
        {
            return string.Format("{0}={1};Server={2};Port={3};User ID={4};Password={5};Database={6};Encoding=UNICODE;",
                XpoProviderTypeParameterName, XpoProviderTypeString, server, port, userId, password, database);
        }

        public static IDataStore CreateProviderFromString(string connectionString, AutoCreateOption autoCreateOption, out IDisposable[] objectsToDisposeOnDisconnect)
        {
            string npgsqlString = connectionString.Replace("Encoding=UNICODE", "").Replace(";;", ";");
            IDbConnection connection = ReflectConnectionHelper.GetConnection("Npgsql", "Npgsql.NpgsqlConnection", npgsqlString);
            objectsToDisposeOnDisconnect = new IDisposable[] { connection };
            return CreateProviderFromConnection(connection, autoCreateOption);
        }

        public static IDataStore CreateProviderFromConnection(IDbConnection connection, AutoCreateOption autoCreateOption)
        {
            return new PostgreSqlConnectionProvider(connection, autoCreateOption);
        }
    }
}

namespace DevExpress.Xpo.DB.Helpers
{
    /// <summary>Makes an ADO.NET connection from an assembly that is loaded by name.</summary>
    public static class ReflectConnectionHelper
    {
        public static Type GetType(string assemblyName, string typeName)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName, false)).FirstOrDefault(t => t != null);
            if (type != null) return type;
            Assembly assembly = Assembly.Load(assemblyName);
            return assembly.GetType(typeName, true);
        }

        public static IDbConnection GetConnection(string assemblyName, string typeName, string connectionString)
        {
            return (IDbConnection)Activator.CreateInstance(GetType(assemblyName, typeName), connectionString);
        }
    }
}

namespace DevExpress.Xpo.DB.Exceptions
{
    public class UnableToOpenDatabaseException : Exception
    {
        public UnableToOpenDatabaseException(string connectionString, Exception innerException)
            : base("Unable to open database: " + connectionString, innerException) { }
    }

    public class LockingException : Exception
    {
        public LockingException() : base("The object was changed by another user.") { }
    }
}
