using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Melretro.PointAdmin.Common;
using Melretro.PointAdmin.Common.Controls;
using Melretro.PointAdmin.ScConfiguration;
using Xunit;
using static Melretro.PointAdmin.Tests.FormDriver;
using static Melretro.PointAdmin.Tests.ScConfigurationTests;

namespace Melretro.PointAdmin.Tests
{
    /// <summary>
    /// The snapshot jobs of Site Collection Configuration (006): its database (the SQL Server CE
    /// stand-in), saving, opening and deleting snapshots, through Form_Main, Form_OpenSnapshot and
    /// Queries against the hosted IPSA.
    /// </summary>
    [Collection("SharePoint host")]
    public class ScConfigurationSnapshotTests
    {
        private readonly string m_sDbFile;

        public ScConfigurationSnapshotTests(SharePointHost host)
        {
            UseTool(host);
            m_sDbFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Melretro", "ScCfg", "ScConfiguration.sdf");
            // Every test starts without a database file, so the first start creates it and every
            // row count starts from zero.
            File.Delete(m_sDbFile);
        }

        #region Jobs

        [Fact]
        public void FirstStartCreatesTheDatabaseAndLaterStartsKeepIt()
        {
            using (Form_Main form = StartForm())
            {
                Assert.True(File.Exists(m_sDbFile));
                Select(form, "Team Site");
                TreeMenu(form, "ctxMnuScSaveSnapshot");
            }
            // A second start must open the same file rather than create a new one; the snapshot
            // saved by the first start proves it.
            using (Form_Main form = StartForm())
            {
                using (Form_OpenSnapshot dlg = new Form_OpenSnapshot(Field<Queries>(form, "m_Queries")))
                {
                    // Below the root come the site collections, and below each of them its
                    // snapshots, so one child node means exactly one saved snapshot.
                    TreeNode tnSite = Field<TreeView>(dlg, "tvw").Nodes[0].Nodes[0];
                    Assert.Equal("Team Site", tnSite.Text);
                    Assert.Equal(1, tnSite.Nodes.Count);
                }
            }
        }

        [Fact]
        public void SaveSnapshotStoresEachGatheredConfigurationOnce()
        {
            using (Form_Main form = StartForm())
            {
                Snapshot snap = Compare(form).SavedSnapshots[Select(form, "Team Site").SpGuid];
                TreeMenu(form, "ctxMnuScSaveSnapshot");
                Assert.Equal(1L, Count(form, "Snapshots"));
                // Each property is stored as one SnapshotNameValues row.
                Assert.Equal((long)snap.Properties.Count, Count(form, "SnapshotNameValues"));
                // the tree menu's state as it opens
                form.GetType().GetMethod("TreeViewSetCtxMenuEnabled", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
                Assert.False(Field<ToolStripMenuItem>(form, "ctxMnuScSaveSnapshot").Enabled);

                AddAllOfTheFarm(form);
                SaveColumn(form, 3);
                // The second save of the same column must add nothing: Snapshots grows from 1 to
                // 2, not 3, and one more site collection row is added.
                SaveColumn(form, 3);
                Assert.Equal(2L, Count(form, "Snapshots"));
                Assert.Equal(2L, Count(form, "SiteCollections"));
            }
        }

        [Fact]
        public void OpenSnapshotShowsTheSavedValuesAsColumns()
        {
            using (Form_Main form = StartForm())
            {
                Select(form, "Melretro Portal");
                TreeMenu(form, "ctxMnuScSaveSnapshot");
                Select(form, "Archive");
                TreeMenu(form, "ctxMnuScSaveSnapshot");
                AddAllOfTheFarm(form);

                CompareControl cc = Compare(form);
                using (AnswerDialogs(dlg =>
                {
                    Field<TreeView>(dlg, "tvw").Nodes[0].Checked = true;
                    Field<CheckBox>(dlg, "chkClearExisting").Checked = true;
                    Click(dlg, "Open");
                }))
                {
                    Field<ToolStripButton>(cc, "btnOpenSnapshot").PerformClick();
                    // Opening completes asynchronously, so this waits up to 10000 for two
                    // snapshots and three columns: the name column plus one per snapshot.
                    Pump(() => cc.AllSnapshots.Count == 2 && cc.lvwComparison.Columns.Count == 3, 10000);
                }

                Assert.StartsWith("Melretro Portal (", cc.lvwComparison.Columns[1].Text);
                Assert.StartsWith("Archive (", cc.lvwComparison.Columns[2].Text);
                Assert.Equal(new[] { "WSS_Content_8081", "WSS_Content_Archive" }, ComparisonRow(cc, "Content Database"));
                Assert.Equal(new[] { "2048", "0" }, ComparisonRow(cc, "Quota Maximum Disk Space (MB)"));
                Assert.Equal(new[] { "False", "True" }, ComparisonRow(cc, "Read-only (blocks additions, updates, and deletions)"));
                // A date that was never set is saved and read back as DateTime.MinValue, shown as
                // 0001-01-01 00:00:00.
                Assert.Equal(new[] { "2024-03-01 00:00:00", "0001-01-01 00:00:00" }, ComparisonRow(cc, "Certification Date"));
            }
        }

        [Fact]
        public void DeleteRemovesASnapshotOrAllSnapshotsOfASiteCollection()
        {
            using (Form_Main form = StartForm())
            {
                CompareControl cc = Compare(form);
                Select(form, "Team Site");
                Snapshot first = cc.CurrentSnapshot;
                TreeMenu(form, "ctxMnuScSaveSnapshot");
                TreeMenu(form, "ctxMnuTreeRefresh");
                // Refresh replaces CurrentSnapshot; the test waits until the new one is filled,
                // because otherwise the second save would be the same configuration and the menu
                // would stay disabled.
                Pump(() => cc.CurrentSnapshot != first && cc.CurrentSnapshot.Properties.Count > 0, 20000);
                TreeMenu(form, "ctxMnuScSaveSnapshot");
                Select(form, "Archive");
                TreeMenu(form, "ctxMnuScSaveSnapshot");
                long nValues = Count(form, "SnapshotNameValues");

                using (Form_OpenSnapshot dlg = new Form_OpenSnapshot(Field<Queries>(form, "m_Queries")))
                using (AnswerDialogs(msg => Click(msg, "Yes")))
                {
                    dlg.Show();
                    TreeView tvw = Field<TreeView>(dlg, "tvw");
                    // A node at the third level is a single snapshot, so Delete removes only that
                    // snapshot.
                    tvw.SelectedNode = tvw.Nodes[0].Nodes[0].Nodes[0];
                    Click(dlg, "Delete");
                    Assert.Equal(new[] { "Team Site:1", "Archive:1" }, tvw.Nodes[0].Nodes.Cast<TreeNode>().Select(tn => tn.Text + ":" + tn.Nodes.Count));
                    Assert.Equal(2L, Count(form, "Snapshots"));
                    Assert.True(Count(form, "SnapshotNameValues") < nValues);
                    // Deleting a snapshot must also delete its values, leaving none without a
                    // snapshot.
                    Assert.Equal(0L, Count(form, Orphans));

                    // A node at the second level is a site collection, so Delete removes all of
                    // its snapshots and its own row.
                    tvw.SelectedNode = tvw.Nodes[0].Nodes[1];
                    Click(dlg, "Delete");
                    Assert.Equal(new[] { "Team Site:1" }, tvw.Nodes[0].Nodes.Cast<TreeNode>().Select(tn => tn.Text + ":" + tn.Nodes.Count));
                    Assert.Equal(1L, Count(form, "SiteCollections"));
                    Assert.Equal(1L, Count(form, "Snapshots"));
                    Assert.Equal(0L, Count(form, Orphans));
                }
            }
        }

        #endregion

        #region Rules

        /// <summary>
        /// A value of each property type goes into its own column with its type as a number
        /// (SSType), and comes back as it was.
        /// </summary>
        [Fact]
        public void EachPropertyTypeIsSavedWithItsTypeAndReadBackAsItWas()
        {
            Queries queries = new Queries();
            // No form exists here, so the test builds the database from the CreateDb.sql script in
            // the form's assembly and opens the connection itself.
            Assert.True(MelretroSqlCeSupport.EnsureDatabaseExists(m_sDbFile, MelretroResource.GetString(typeof(Form_Main).Assembly, "CreateDb.sql")));
            queries.Connection = MelretroSqlCeSupport.GetDatabaseConnection(m_sDbFile);
            queries.Connection.Open();
            try
            {
                TreeNodeSpObject tnFarm = new TreeNodeSpObject();
                tnFarm.Text = "Farm";
                tnFarm.SpGuid = "farm-guid";
                TreeNodeSpObject tnSite = new TreeNodeSpObject();
                tnSite.Text = "Site";
                tnSite.SpGuid = "site-guid";
                tnSite.URL = "http://server/sites/site";
                tnSite.ParentFarm = tnFarm;
                Snapshot snap = new Snapshot();
                snap.Context = tnSite;
                snap.SnapshotTime = new DateTime(2024, 5, 6, 7, 8, 9);
                object[] values = { "Frozen, for now", true, 42L, new DateTime(2023, 12, 31, 23, 59, 58) };
                for (int n = 0; n < values.Length; n++)
                {
                    // The cast relies on the enum values 0 to 3 matching the order of the values:
                    // string, bool, long, DateTime.
                    snap.Properties.Add("P" + n, new CompareProperty("P" + n, "P" + n, "C", (EnumPropType)n, null, values[n]));
                }
                queries.SaveSnapshot(snap);

                // Ordering by name puts P0 to P3 in sequence, so each list index equals n.
                using (SqlCeCommand cmd = new SqlCeCommand("SELECT SSType FROM SnapshotNameValues ORDER BY SSPropname", queries.Connection))
                using (System.Data.IDataReader reader = cmd.ExecuteReader())
                {
                    List<int> types = new List<int>();
                    while (reader.Read())
                    {
                        types.Add(reader.GetInt32(0));
                    }
                    Assert.Equal(new[] { 0, 1, 2, 3 }, types);
                }
                using (Form_OpenSnapshot dlg = new Form_OpenSnapshot(queries))
                {
                    dlg.Show();
                    Field<TreeView>(dlg, "tvw").Nodes[0].Checked = true;
                    Click(dlg, "Open");
                    Snapshot read = dlg.SnapshotsToAdd.Single();
                    Assert.False(read.Live);
                    Assert.Equal(snap.SnapshotTime, read.SnapshotTime);
                    Assert.Equal(values, Enumerable.Range(0, values.Length).Select(n => read.Properties["P" + n].PropValue));
                    Assert.Equal(new[] { 0, 1, 2, 3 }, Enumerable.Range(0, values.Length).Select(n => (int)read.Properties["P" + n].PropType));
                }
            }
            finally
            {
                // The connection is closed even when an assert fails, so the next test can delete
                // the file.
                queries.Connection.Close();
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The values whose snapshot is gone.
        /// </summary>
        private const string Orphans = "SnapshotNameValues WHERE SnapshotID NOT IN (SELECT SnapshotID FROM Snapshots)";

        /// <summary>
        /// The rows of a table (or of a selection) in the window's database.
        /// </summary>
        private static long Count(Form_Main form, string sTable)
        {
            // sTable is appended as text, so it may also be a table with a WHERE clause, as
            // Orphans is; the form's own connection sees what the form wrote.
            using (SqlCeCommand cmd = new SqlCeCommand("SELECT COUNT(*) FROM " + sTable, Field<Queries>(form, "m_Queries").Connection))
            {
                return Convert.ToInt64(cmd.ExecuteScalar());
            }
        }

        /// <summary>
        /// Save Snapshot of the menu that a click on the comparison column's header opens.
        /// </summary>
        private static void SaveColumn(Form_Main form, int nColumn)
        {
            CompareControl cc = Compare(form);
            // Calling the header click handler directly opens the header menu for that column
            // without a mouse.
            typeof(CompareControl).GetMethod("lvwComparison_ColumnClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(cc, new object[] { cc.lvwComparison, new ColumnClickEventArgs(nColumn) });
            Field<ToolStripMenuItem>(cc, "ctxMnuHeaderSaveSnapshot").PerformClick();
            // The menu is closed so it does not stay open for the next save.
            Field<ContextMenuStrip>(cc, "ctxMenuHeader").Close();
        }

        #endregion
    }
}
