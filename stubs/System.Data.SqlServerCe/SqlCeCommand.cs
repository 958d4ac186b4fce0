// Stand-in for System.Data.SqlServerCe.SqlCeCommand (SQL Server Compact): runs its text on the
// connection's SQLite database through Mono's Mono.Data.Sqlite.

using System;
using System.Data;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// One SQL statement (or several separated by ';') with named parameters such as @FarmID.
    /// The parameter values are converted to their DbTypes each time the command runs, so a value
    /// that does not convert fails that run only.
    /// </summary>
    public sealed class SqlCeCommand : IDbCommand
    {
        private readonly SqlCeParameterCollection m_Parameters = new SqlCeParameterCollection();
        private string m_sCommandText = string.Empty;
        private SqlCeConnection m_Connection;
        /// <summary>
        /// The SQLite command behind the last reader; it must live as long as that reader.
        /// </summary>
        private SqliteCommand m_ReaderCommand;

        public SqlCeCommand()
        {
        }

        public SqlCeCommand(string sCommandText, SqlCeConnection connection)
        {
            CommandText = sCommandText;
            m_Connection = connection;
        }

        public string CommandText
        {
            get { return m_sCommandText; }
            set { m_sCommandText = value ?? string.Empty; }
        }

        /// <summary>
        /// Only CommandType.Text is supported; another type fails when the command runs.
        /// </summary>
        public CommandType CommandType { get; set; } = CommandType.Text;

        public int CommandTimeout { get; set; }

        /// <summary>
        /// Must be a <see cref="SqlCeConnection"/>.
        /// </summary>
        public IDbConnection Connection
        {
            get { return m_Connection; }
            set
            {
                if (value != null && !(value is SqlCeConnection))
                {
                    throw new ArgumentException("The connection of a SqlCeCommand must be a SqlCeConnection.");
                }
                m_Connection = (SqlCeConnection)value;
            }
        }

        /// <summary>
        /// Holds <see cref="SqlCeParameter"/>s only.
        /// </summary>
        public IDataParameterCollection Parameters
        {
            get { return m_Parameters; }
        }

        /// <summary>
        /// Always null: the stand-in has no transactions.
        /// </summary>
        public IDbTransaction Transaction
        {
            get { return null; }
            set
            {
                if (value != null)
                {
                    throw new NotSupportedException("Transactions are not supported by the SQL CE stand-in.");
                }
            }
        }

        public UpdateRowSource UpdatedRowSource { get; set; }

        /// <summary>
        /// Runs the command and returns the number of rows changed. Text that is empty or only
        /// white space (such as the piece after the last "GO" of a script) runs nothing and gives 0.
        /// </summary>
        public int ExecuteNonQuery()
        {
            if (string.IsNullOrWhiteSpace(m_sCommandText))
            {
                return 0;
            }
            using (SqliteCommand command = CreateSqliteCommand())
            {
                return command.ExecuteNonQuery();
            }
        }

        public IDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        /// <summary>
        /// Returns the SQLite reader. The SQLite command behind it is disposed with this command;
        /// an earlier reader's command is left to the garbage collector, since that reader may
        /// still be open.
        /// </summary>
        public IDataReader ExecuteReader(CommandBehavior behavior)
        {
            SqliteCommand command = CreateSqliteCommand();
            IDataReader reader = command.ExecuteReader(behavior);
            m_ReaderCommand = command;
            return reader;
        }

        public object ExecuteScalar()
        {
            using (SqliteCommand command = CreateSqliteCommand())
            {
                return command.ExecuteScalar();
            }
        }

        public IDbDataParameter CreateParameter()
        {
            throw new NotSupportedException("Use new SqlCeParameter(name, value).");
        }

        public void Prepare()
        {
        }

        public void Cancel()
        {
        }

        public void Dispose()
        {
            if (m_ReaderCommand != null)
            {
                m_ReaderCommand.Dispose();
                m_ReaderCommand = null;
            }
        }

        /// <summary>
        /// SQL CE's identity column "int IDENTITY(1,1) PRIMARY KEY", which the text is given as SQLite's
        /// INTEGER PRIMARY KEY AUTOINCREMENT.
        /// </summary>
        private static readonly Regex s_Identity = new Regex(@"\bint\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)\s+PRIMARY\s+KEY\b", RegexOptions.IgnoreCase);

        /// <summary>
        /// Builds the SQLite command for one run, with every parameter's value converted to its DbType.
        /// </summary>
        private SqliteCommand CreateSqliteCommand()
        {
            if (m_Connection == null || m_Connection.SqliteConnection == null)
            {
                throw new InvalidOperationException("The command needs an open SqlCeConnection.");
            }
            if (CommandType != CommandType.Text)
            {
                throw new NotSupportedException("Only CommandType.Text is supported by the SQL CE stand-in.");
            }

            SqliteCommand command = m_Connection.SqliteConnection.CreateCommand();
            command.CommandText = s_Identity.Replace(m_sCommandText, "INTEGER PRIMARY KEY AUTOINCREMENT");
            foreach (SqlCeParameter parameter in m_Parameters)
            {
                if (parameter.Direction != ParameterDirection.Input)
                {
                    throw new NotSupportedException("Only input parameters are supported by the SQL CE stand-in.");
                }
                var sqliteParameter = new SqliteParameter();
                sqliteParameter.ParameterName = parameter.ParameterName;
                sqliteParameter.Value = parameter.GetConvertedValue();
                command.Parameters.Add(sqliteParameter);
            }
            return command;
        }
    }
}
