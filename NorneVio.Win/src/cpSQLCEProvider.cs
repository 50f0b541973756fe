/*
 * An XPO data store for SQL Server Compact that takes over the base class's transaction handling.
 * BeginTransactionCore opens the connection, starts a local SqlCeTransaction unless an ambient
 * System.Transactions transaction exists, and creates a command pool. Commit and Rollback release
 * that pool and then finish the transaction. The pool field is private to an ancestor class, so it
 * is reached through reflection. Register maps the XpoProviderTypeString name to
 * CreateProviderFromString, so connection strings with that XpoProvider value build this class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Helpers;
using DevExpress.Xpo.DB.Helpers;
using System.Data.SqlServerCe;
using System.Transactions;
using DevExpress.Xpo.DB.Exceptions;
using System.Reflection;
namespace NorneVio.Win
{
    #region cpSQLCEProvider
    public class cpSQLCEProvider : MSSqlCEConnectionProvider
    {
        /// <summary>
        /// Null when no local transaction is open, including under an ambient transaction; the
        /// Transaction property returns this field.
        /// </summary>
        SqlCeTransaction sqlCeTransaction;
        /// <summary>
        /// Caches the lookup of the ancestor's commandPool field; it is filled on first access by
        /// either accessor.
        /// </summary>
        FieldInfo commandPoolFieldInfo;
        public const string XpoProviderTypeString = "cpSQLCEProvider";
        public cpSQLCEProvider(IDbConnection connection, AutoCreateOption autoCreateOption) : base(connection, autoCreateOption)
        {
        }
        public override IDbTransaction Transaction { get { return sqlCeTransaction; } }
        void DoReconnect()
        {
            OpenConnectionInternal();
            OnReconnected();
        }

        IDbTransaction ConnectionBeginTransaction(object il)
        {
            if (il == null)
                return Connection.BeginTransaction();
            return Connection.BeginTransaction((System.Data.IsolationLevel)il);
        }

        //Exposes the base provider's private command pool via reflection
        public List<System.Data.IDbCommand> commandPool
        {
            get
            {
                if (commandPoolFieldInfo == null)
                {
                    // Starts at the runtime type and goes two levels up, to the base class of
                    // MSSqlCEConnectionProvider, to find the private instance field.
                    commandPoolFieldInfo = this.GetType().BaseType.BaseType.GetField("commandPool", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

                }
                return commandPoolFieldInfo.GetValue(this) as List<IDbCommand>;
            }
            set
            {
                if (commandPoolFieldInfo == null)
                {
                    commandPoolFieldInfo = this.GetType().BaseType.BaseType.GetField("commandPool", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                }
                commandPoolFieldInfo.SetValue(this, value);
            }
        }

        void CreateCommandPool()
        {
            // A new pool is created only when the provider supports prepared commands; otherwise
            // the field keeps its current value.
            if (this.SupportCommandPrepare)
            {
                commandPool = new List<IDbCommand>();
            }
        }
        void ReleaseCommandPool()
        {
            // Each pooled command is disposed before the field is set to null, so a second call
            // with no pool does nothing.
            if (commandPool != null)
            {
                for (int i = 0; i < commandPool.Count; i++)
                {
                    commandPool[i].Dispose();
                }
                commandPool = null;
            }
        }

        protected override void BeginTransactionCore(object il)
        {
            try
            {
                OpenConnection();
                // Under an ambient transaction no local transaction is started, so Commit and
                // Rollback find the field null and only release the pool.
                if (System.Transactions.Transaction.Current == null)
                {
                    sqlCeTransaction = (SqlCeTransaction)ConnectionBeginTransaction(il);
                }
                CreateCommandPool();
            }
            catch (Exception exc)
            {
                // A broken connection is reopened once and the transaction is started again. A
                // failure during that retry propagates, as does any other exception.
                if (IsConnectionBroken(exc))
                {
                    DoReconnect();
                    if (System.Transactions.Transaction.Current == null)
                    {
                        sqlCeTransaction = (SqlCeTransaction)ConnectionBeginTransaction(il);
                    }
                    CreateCommandPool();
                }
                else
                    throw;
            }
        }

        protected override void CommitTransactionCore()
        {
            ReleaseCommandPool();
            if (sqlCeTransaction != null)
            {
                // Immediate mode flushes the commit to the database file at once rather than
                // deferring it.
                sqlCeTransaction.Commit(CommitMode.Immediate);
            }
            sqlCeTransaction = null;
        }

        protected override void RollbackTransactionCore()
        {
            ReleaseCommandPool();
            if (sqlCeTransaction != null)
            {
                // Rollback errors are swallowed so that the field is still cleared and a new
                // transaction can begin.
                try
                {
                    sqlCeTransaction.Rollback();
                }
                catch { }
                sqlCeTransaction = null;
            }
        }
        public static new IDataStore CreateProviderFromString(string connectionString, AutoCreateOption autoCreateOption, out IDisposable[] objectsToDisposeOnDisconnect)
        {
            // The connection is created by reflection from the SqlServerCe assembly and returned
            // for disposal when XPO disconnects.
            IDbConnection connection = ReflectConnectionHelper.GetConnection("System.Data.SqlServerCe", "System.Data.SqlServerCe.SqlCeConnection", connectionString);
            objectsToDisposeOnDisconnect = new IDisposable[] { connection };
            return CreateProviderFromConnection(connection, autoCreateOption);
        }
        public static new IDataStore CreateProviderFromConnection(IDbConnection connection, AutoCreateOption autoCreateOption)
        {
            return new cpSQLCEProvider(connection, autoCreateOption);
        }
        public static string GetConnectionString(string database, string password)
        {
            // For example, database data.sdf gives "XpoProvider=cpSQLCEProvider;data
            // source=data.sdf;Mode=Exclusive;AutoShrink Threshold=100".
            string connectionString = string.Format(@"{1}={2};data source={0};Mode=Exclusive;AutoShrink Threshold=100", database, "XpoProvider", XpoProviderTypeString);
            if (!string.IsNullOrEmpty(password))
            {
                connectionString += ";password=" + password;
            }
            return connectionString;
        }
        public static string GetConnectionString(string database)
        {
            return GetConnectionString(database, String.Empty);
        }
        public static new void Register()
        {
            try
            {
                // An ArgumentException from the registration call is ignored; any other exception
                // propagates.
                RegisterDataStoreProvider(XpoProviderTypeString, new DataStoreCreationFromStringDelegate(cpSQLCEProvider.CreateProviderFromString));
            }
            catch (ArgumentException) { }
        }
    }
    #endregion
}
