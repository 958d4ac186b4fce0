/*
 * Wraps SQL Server Compact access around a database file path. EnsureDatabaseExists takes an
 * unopened connection from GetDatabaseConnection, has CreateSqlCeDatabaseIfNecessary create the
 * file and open that connection, then runs the setup script through DatabaseExecuteScriptFile on a
 * command bound to it. ExecuteNonQuery and ExecuteReader log and swallow exceptions, so callers
 * learn of failure only through a false result or a null reader. GetParameter builds SqlCe
 * parameters to add to these commands.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlServerCe;
using System.IO;
using System.Text.RegularExpressions;
using BBS.TracerX;

namespace Melretro.PointAdmin.Common
{
    /// <summary>
   /// provides wrappers around some fun ADO calls
   /// </summary>
    public class MelretroSqlCeSupport
   {
      protected static readonly BBS.TracerX.Logger Log = BBS.TracerX.Logger.GetLogger("MelretroSqlCeSupport");

      public MelretroSqlCeSupport()
      {
      }

      /// <summary>
      /// Returns true only when the file was newly created and the script ran. An existing file
      /// gives false. A script error gives false too and removes the new file, so that the next
      /// call runs the script again.
      /// </summary>
      public static bool EnsureDatabaseExists(String sDbFilePath, String sDbScript)
      {
         bool bRet = false;

         IDbConnection Connection = MelretroSqlCeSupport.GetDatabaseConnection(sDbFilePath);
         IDbCommand oSqlCommand = null;
         bool bAlreadyExists = false;

         // The connection is opened only when a new file is created, so the script always runs on
         // an open connection; an existing file or a failed creation leaves it unopened and runs
         // nothing.
         if (CreateSqlCeDatabaseIfNecessary(sDbFilePath, Connection, out bAlreadyExists)) {
            if (bAlreadyExists) {
               Log.InfoFormat("Database already exists {0}", sDbFilePath);
            } else {
               try {
                  oSqlCommand = new SqlCeCommand();
                  oSqlCommand.Connection = Connection;

                  DatabaseExecuteScriptFile(sDbScript, oSqlCommand);
                  bRet = true;

                  Log.Info("Finished ensuring database exists.");
               } catch (Exception ex) {
                  Log.WarnFormat("Exception in EnsureDatabaseExists exec table create: {0}", ex.ToString());
                  // The connection is closed before the delete so it no longer uses the file.
                  Connection.Close();
                  File.Delete(sDbFilePath);
               } finally {
                  // After the catch the connection is already closed, so the state check keeps the
                  // success path from needing a separate close.
                  if (Connection.State != ConnectionState.Closed)
                     Connection.Close();
               }
            }
         }
         return bRet;
      }

      private static void DatabaseExecuteScriptFile(String sDbScript, IDbCommand oSqlCommand)
      {
         try {
            // split at "GO" followed by a line break
            string[] sSqlCmdList = Regex.Split(sDbScript, "GO\r\n");

            // execute each part as a non-query
            foreach(string sCommand in sSqlCmdList) {
               // Each piece between "GO" plus CRLF is sent as its own command, e.g. "CREATE TABLE
               // A (...)\r\nGO\r\nCREATE TABLE B (...)" runs as two commands; a GO followed only
               // by "\n" stays inside the text.
               oSqlCommand.CommandType = CommandType.Text;
               oSqlCommand.CommandText = sCommand;

               Log.InfoFormat("About to execute line:\r\n\t{0}", sCommand);
               oSqlCommand.ExecuteNonQuery();
            }

         } catch (Exception ex) {
            Log.WarnFormat("Exception occurred in DatabaseExecuteScriptFile:\r\n\r\n {1}\r\n\r\n{0}",
                           sDbScript,
                           ex.ToString());
            // Rethrowing lets EnsureDatabaseExists remove the new file; the log prints the
            // exception first, then the whole script.
            throw;
         }
      }

      private static bool CreateSqlCeDatabaseIfNecessary(String sDbFilePath, IDbConnection Connection, out bool bAlreadyExists)
      {
         // Both outputs start false, so any exception below returns false with bAlreadyExists
         // false.
         bool bSuccess = bAlreadyExists = false;
         SqlCeEngine engine;

         try {
            // check to see if the DbFile exists... If it doesn't, create it...
            if (File.Exists(sDbFilePath)) {

               Log.Info("Database already exists. Not creating.");
               bAlreadyExists = true;
               bSuccess = true;

            } else {

               // The engine uses the connection's "Data Source = path" string to create an empty
               // database file; the connection can only be opened once that file exists.
               engine = new SqlCeEngine(Connection.ConnectionString);
               engine.CreateDatabase();
               engine.Dispose();
               // The connection is left open for the caller, who closes it.
               Connection.Open();
               bSuccess = true;

            }
         } catch (Exception ex) {
            Log.ErrorFormat("Exception creating database: {0}", ex.ToString());
         }

         return bSuccess;
      }


      public static bool ExecuteNonQuery(IDbCommand cmd, out int nRowsAffected)
      {
         using(Logger.CallEnder e = Log.InfoCall()) {
         
            // Set before the try so a failed call reports 0 rows.
            nRowsAffected = 0;
            bool bRet = false;
            try {

               Log.InfoFormat("EXEC SQL {0}", cmd.CommandText);
               nRowsAffected = cmd.ExecuteNonQuery();
               Log.InfoFormat("Returned {0} rows", nRowsAffected);
               bRet = true;
            } catch (Exception ex) {
               Log.ErrorFormat("Exception occurred ExecuteNonQuery: {0}", ex);
            }

            return bRet;
         }
      }

      public static IDataReader ExecuteReader(IDbCommand cmd)
      {
         using(Logger.CallEnder e = Log.InfoCall()) {
         
            // Any exception from the provider turns into a null return, which callers must test
            // before reading.
            IDataReader reader = null;

            try {
               Log.InfoFormat("EXEC SQL {0}", cmd.CommandText);
               reader = cmd.ExecuteReader();

            } catch (Exception ex) {
               Log.ErrorFormat("Exception occurred ExecuteReader: {0}", ex);
            }

            // On success the caller owns the reader and must dispose it.
            return reader;
         }
      }

      public static SqlCeConnection GetDatabaseConnection(String sDbFilePath)
      {
         using(Logger.CallEnder e = Log.InfoCall()) {
         
            SqlCeConnection oConn = new SqlCeConnection();
            // The path is put in unquoted, e.g. C:\data\x.sdf gives "Data Source = C:\data\x.sdf";
            // the connection comes back unopened.
            oConn.ConnectionString = String.Format(@"Data Source = {0}", sDbFilePath);
            return oConn;
         }
      }

      /// <summary>
      /// creates a parameter to use in an IDbCommand and returns it
      /// </summary>
      /// <param name="ParameterName"></param>
      /// <param name="ParameterType"></param>
      /// <param name="ParameterValue"></param>
      /// <returns></returns>
      public static IDataParameter GetParameter(String ParameterName, DbType ParameterType, object ParameterValue)
      {
         // Input is the direction used by this shorter overload.
         return GetParameter(ParameterName, ParameterType, ParameterValue, ParameterDirection.Input);
      }

      public static IDataParameter GetParameter(String ParameterName, DbType ParameterType, object ParameterValue, ParameterDirection Direction)
      {
         IDataParameter retval = null;

         // The DbType is fixed at construction; the value is set separately and can be any object
         // the provider accepts for that type.
         retval = new SqlCeParameter(ParameterName, ParameterType);
         retval.Value = ParameterValue;
         retval.Direction = Direction;

         return retval;
      }
   }
}
