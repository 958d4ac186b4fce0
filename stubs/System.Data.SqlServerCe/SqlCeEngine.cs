// Stand-in for System.Data.SqlServerCe.SqlCeEngine (SQL Server Compact): creates the database file as
// an empty SQLite database through Mono's Mono.Data.Sqlite.

using System;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Creates the database file named by a connection string.
    /// </summary>
    public sealed class SqlCeEngine : IDisposable
    {
        private readonly string m_sConnectionString;

        public SqlCeEngine(string sConnectionString)
        {
            m_sConnectionString = sConnectionString;
        }

        /// <summary>
        /// Creates the empty database file. Fails if the file already exists or its folder does not.
        /// </summary>
        public void CreateDatabase()
        {
            string sPath = SqlCeConnection.GetDataSource(m_sConnectionString);
            if (File.Exists(sPath))
            {
                throw new IOException("The database file already exists: " + sPath);
            }
            string sFolder = Path.GetDirectoryName(Path.GetFullPath(sPath));
            if (!Directory.Exists(sFolder))
            {
                throw new DirectoryNotFoundException("The folder of the database file does not exist: " + sFolder);
            }
            SqliteConnection.CreateFile(sPath);
        }

        /// <summary>
        /// Holds nothing open.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
