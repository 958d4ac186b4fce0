// Stand-in for System.Data.SqlServerCe.SqlCeConnection (SQL Server Compact): the database file is an
// SQLite database, opened through Mono's Mono.Data.Sqlite.

using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// A connection to one database file, named by "Data Source = path" in the connection string.
    /// Open switches on foreign keys, so ON DELETE CASCADE in the schema is honoured.
    /// </summary>
    public sealed class SqlCeConnection : IDbConnection
    {
        private string m_sConnectionString = string.Empty;
        private SqliteConnection m_Connection;

        public SqlCeConnection()
        {
        }

        /// <summary>
        /// Can only be changed while the connection is closed.
        /// </summary>
        public string ConnectionString
        {
            get { return m_sConnectionString; }
            set
            {
                if (State != ConnectionState.Closed)
                {
                    throw new InvalidOperationException("The connection string cannot be changed while the connection is open.");
                }
                m_sConnectionString = value ?? string.Empty;
            }
        }

        public int ConnectionTimeout
        {
            get { return 0; }
        }

        public string Database
        {
            get { return string.Empty; }
        }

        public ConnectionState State
        {
            get { return (m_Connection == null) ? ConnectionState.Closed : m_Connection.State; }
        }

        /// <summary>
        /// The open SQLite connection that commands run on; null while closed.
        /// </summary>
        internal SqliteConnection SqliteConnection
        {
            get { return (State == ConnectionState.Open) ? m_Connection : null; }
        }

        public void Open()
        {
            if (State == ConnectionState.Open)
            {
                throw new InvalidOperationException("The connection is already open.");
            }
            var builder = new DbConnectionStringBuilder();
            builder["Data Source"] = GetDataSource(m_sConnectionString);

            var connection = new SqliteConnection(builder.ConnectionString);
            connection.Open();
            try
            {
                using (SqliteCommand pragma = connection.CreateCommand())
                {
                    pragma.CommandText = "PRAGMA foreign_keys = ON";
                    pragma.ExecuteNonQuery();
                }
            }
            catch
            {
                connection.Dispose();
                throw;
            }
            m_Connection = connection;
        }

        public void Close()
        {
            if (m_Connection != null)
            {
                m_Connection.Dispose();
                m_Connection = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        public IDbCommand CreateCommand()
        {
            return new SqlCeCommand(string.Empty, this);
        }

        public IDbTransaction BeginTransaction()
        {
            throw new NotSupportedException("Transactions are not supported by the SQL CE stand-in.");
        }

        public IDbTransaction BeginTransaction(IsolationLevel il)
        {
            throw new NotSupportedException("Transactions are not supported by the SQL CE stand-in.");
        }

        public void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("ChangeDatabase is not supported by the SQL CE stand-in.");
        }

        /// <summary>
        /// The file path of "Data Source = path" (the key's case and the spaces do not matter).
        /// </summary>
        internal static string GetDataSource(string sConnectionString)
        {
            var builder = new DbConnectionStringBuilder();
            builder.ConnectionString = sConnectionString;
            object oPath;
            if (!builder.TryGetValue("Data Source", out oPath) || string.IsNullOrWhiteSpace(Convert.ToString(oPath)))
            {
                throw new ArgumentException("The connection string names no Data Source: " + sConnectionString);
            }
            return Convert.ToString(oPath).Trim();
        }
    }
}
