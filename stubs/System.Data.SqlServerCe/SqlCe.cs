// Stand-in for SQL Server Compact 4.0 (System.Data.SqlServerCe): connection, command and transaction handing on to a SQLite file through Mono.Data.Sqlite.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>How a commit is written to the file; SQLite always writes it at once.</summary>
    public enum CommitMode
    {
        Deferred = 0,
        Immediate = 1
    }

    /// <summary>
    /// A connection to the database file named by "Data Source". The file is a SQLite database;
    /// of the SQL CE keywords only "Data Source" and "Mode" (Read Only) carry over, the others
    /// (AutoShrink Threshold, Max Database Size, ...) have no SQLite counterpart.
    /// </summary>
    public sealed class SqlCeConnection : DbConnection
    {
        string connectionString = string.Empty;
        internal SqliteConnection Inner { get; private set; } = new SqliteConnection();

        public SqlCeConnection()
        {
        }

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value ?? string.Empty;
                Inner.ConnectionString = ToSqliteConnectionString(connectionString);
            }
        }

        public override string Database { get { return string.Empty; } }
        public override string DataSource { get { return DataSourceOf(connectionString); } }
        public override string ServerVersion { get { return Inner.State == ConnectionState.Open ? Inner.ServerVersion : string.Empty; } }
        public override ConnectionState State { get { return Inner.State; } }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("A SQL CE connection has no other database to change to.");
        }

        /// <summary>
        /// Opening a Data Source file that does not exist creates an empty SQLite database in this
        /// stub, unlike SQL Server Compact, which throws and needs the file made beforehand with
        /// SqlCeEngine.CreateDatabase.
        /// </summary>
        public override void Open()
        {
            Inner.Open();
        }

        public override void Close()
        {
            Inner.Close();
        }

        public new SqlCeTransaction BeginTransaction()
        {
            return (SqlCeTransaction)BeginDbTransaction(IsolationLevel.Unspecified);
        }

        public new SqlCeTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            return (SqlCeTransaction)BeginDbTransaction(isolationLevel);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // SQLite knows two levels: serializable (an immediate write lock) and read committed
            // (a deferred lock); every weaker level maps to the deferred one.
            IsolationLevel sqliteLevel = isolationLevel == IsolationLevel.Serializable || isolationLevel == IsolationLevel.RepeatableRead || isolationLevel == IsolationLevel.Snapshot
                ? IsolationLevel.Serializable
                : IsolationLevel.ReadCommitted;
            return new SqlCeTransaction(this, Inner.BeginTransaction(sqliteLevel), isolationLevel);
        }

        public new SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(Inner.CreateCommand(), this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }

        static string DataSourceOf(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object value;
            return builder.TryGetValue("Data Source", out value) ? Convert.ToString(value) : string.Empty;
        }

        static string ToSqliteConnectionString(string connectionString)
        {
            var source = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var target = new DbConnectionStringBuilder();
            object value;
            if (source.TryGetValue("Data Source", out value))
            {
                target["Data Source"] = value;
            }
            target["Version"] = 3;
            // A second connection to the same file waits for the first one's lock, as SQL CE does.
            target["Default Timeout"] = 30;
            if (source.TryGetValue("Mode", out value) && string.Equals(Convert.ToString(value), "Read Only", StringComparison.OrdinalIgnoreCase))
            {
                target["Read Only"] = true;
            }
            return target.ConnectionString;
        }
    }

    /// <summary>A local transaction of a SqlCeConnection.</summary>
    public sealed class SqlCeTransaction : DbTransaction
    {
        readonly SqlCeConnection connection;
        readonly IsolationLevel isolationLevel;
        internal SqliteTransaction Inner { get; }

        internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction inner, IsolationLevel isolationLevel)
        {
            this.connection = connection;
            this.isolationLevel = isolationLevel;
            Inner = inner;
        }

        public override IsolationLevel IsolationLevel { get { return isolationLevel; } }
        protected override DbConnection DbConnection { get { return connection; } }

        public override void Commit()
        {
            Inner.Commit();
        }

        /// <summary>
        /// The mode argument is ignored, and both modes commit alike; in SQL Server Compact,
        /// Deferred lets the engine flush the commit to disk later, while Immediate flushes it
        /// before returning.
        /// </summary>
        public void Commit(CommitMode mode)
        {
            Inner.Commit();
        }

        public override void Rollback()
        {
            Inner.Rollback();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A command on a SqlCeConnection; parameters and readers are SQLite's own.</summary>
    public sealed class SqlCeCommand : DbCommand
    {
        readonly SqliteCommand inner;
        SqlCeConnection connection;
        SqlCeTransaction transaction;

        internal SqlCeCommand(SqliteCommand inner, SqlCeConnection connection)
        {
            this.inner = inner;
            this.connection = connection;
        }

        public override string CommandText { get { return inner.CommandText; } set { inner.CommandText = value; } }
        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
        public override bool DesignTimeVisible { get { return inner.DesignTimeVisible; } set { inner.DesignTimeVisible = value; } }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }
        protected override DbParameterCollection DbParameterCollection { get { return inner.Parameters; } }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set
            {
                connection = (SqlCeConnection)value;
                inner.Connection = connection?.Inner;
            }
        }

        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set
            {
                transaction = (SqlCeTransaction)value;
                inner.Transaction = transaction?.Inner;
            }
        }

        public override void Cancel()
        {
            inner.Cancel();
        }

        public override int ExecuteNonQuery()
        {
            return inner.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            return inner.ExecuteScalar();
        }

        public override void Prepare()
        {
            inner.Prepare();
        }

        protected override DbParameter CreateDbParameter()
        {
            return inner.CreateParameter();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return inner.ExecuteReader(behavior);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
