using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;
using Melretro.PointAdmin.Common;
using Melretro.PointAdmin.Common.Controls;
using Xunit;

namespace Melretro.PointAdmin.Tests
{
    /// <summary>
    /// Rules of the shared library that the tools rest on.
    /// </summary>
    public class CommonTests
    {
        [Fact]
        public void SnapshotDatabaseIsCreatedOnceFromItsScriptAndTakesValuesAsStrings()
        {
            // A fresh file name per run means the first EnsureDatabaseExists never finds a
            // database left over from an earlier run.
            string sDb = Path.Combine(Path.GetTempPath(), "melretro-test-" + Guid.NewGuid().ToString("N") + ".sdf");
            try
            {
                string sScript = "CREATE TABLE Farms (FarmID INTEGER PRIMARY KEY AUTOINCREMENT, FarmTitle NVARCHAR(200), Flag BIT)\r\nGO\r\n";
                // a script that fails leaves no half-built file behind
                Assert.False(MelretroSqlCeSupport.EnsureDatabaseExists(sDb, sScript + "CREATE TABLE Farms (FarmID INTEGER)\r\nGO\r\n"));
                Assert.False(File.Exists(sDb));
                // True means the file was created from the script. The second call finds the file,
                // returns false and runs nothing.
                Assert.True(MelretroSqlCeSupport.EnsureDatabaseExists(sDb, sScript));
                Assert.False(MelretroSqlCeSupport.EnsureDatabaseExists(sDb, sScript));

                using (SqlCeConnection conn = MelretroSqlCeSupport.GetDatabaseConnection(sDb))
                {
                    conn.Open();
                    SqlCeCommand cmd = new SqlCeCommand("INSERT INTO Farms (FarmTitle, Flag) VALUES (@Title, @Flag)", conn);
                    cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@Title", DbType.String, "Farm A"));
                    // Values go in as strings and are converted to the parameter's DbType, here
                    // "True" to a Boolean.
                    cmd.Parameters.Add(MelretroSqlCeSupport.GetParameter("@Flag", DbType.Boolean, "True"));
                    int nRows;
                    Assert.True(MelretroSqlCeSupport.ExecuteNonQuery(cmd, out nRows));
                    Assert.Equal(1, nRows);

                    SqlCeCommand bad = new SqlCeCommand("INSERT INTO Farms (FarmTitle, Flag) VALUES ('x', @Flag)", conn);
                    bad.Parameters.Add(MelretroSqlCeSupport.GetParameter("@Flag", DbType.Boolean, "not a bool"));
                    // A value that does not convert makes ExecuteNonQuery return false instead of
                    // throwing.
                    Assert.False(MelretroSqlCeSupport.ExecuteNonQuery(bad, out nRows));

                    IDataReader reader = MelretroSqlCeSupport.ExecuteReader(new SqlCeCommand("SELECT * FROM Farms", conn));
                    Assert.True(reader.Read());
                    Assert.Equal("Farm A", reader.GetString(reader.GetOrdinal("FarmTitle")));
                    Assert.True(reader.GetBoolean(reader.GetOrdinal("Flag")));
                    // Only the one row exists, because the failed insert added nothing.
                    Assert.False(reader.Read());
                    reader.Close();
                }
            }
            finally
            {
                File.Delete(sDb);
            }
        }

        [Fact]
        public void ObjectKindsNamedByEachToolShareTheirIcons()
        {
            TreeNodeSpObject node = new TreeNodeSpObject();
            node.SpObjectType = SpObjectTypesEnum.otSiteColl;
            Assert.Equal("site", node.ImageKey);
            // otSiteColl and SiteCollection are the same enum value, so both names give the same
            // icon key.
            Assert.Equal(SpObjectTypesEnum.SiteCollection, node.SpObjectType);

            node.SpObjectType = SpObjectTypesEnum.otFarm;
            Assert.Equal("farm", node.ImageKey);
        }

        [Fact]
        public void OutOfRangeNumbersFallBackToTheDefault()
        {
            // 250 is outside 0..100, so the default 5 comes back. The next line shows that the
            // bound 100 itself is accepted.
            Assert.Equal(5, ConvertSafe.ToInt32("250", 5, 0, 100));
            Assert.Equal(100, ConvertSafe.ToInt32("100", 5, 0, 100));
            Assert.Equal(7, ConvertSafe.ToInt32("seven", 7));
        }
    }
}
