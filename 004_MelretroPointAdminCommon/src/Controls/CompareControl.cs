using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BBS.TracerX;
using Melretro.SharePoint.Shared;

namespace Melretro.PointAdmin.Common.Controls
{
    /// <summary>
    /// Shows configurations: the first tab one object's configuration, grouped by category; the
    /// second a comparison list (lvwComparison) with a row per property and a column per snapshot.
    /// The left pane holds the tool's tree (AddControlToScopePane). The Open Snapshot, Add to
    /// Comparison and Refresh buttons only raise their events; Save Snapshot of the menu that a
    /// click on a comparison column's header opens hands that column's snapshot to m_SaveSnapshot.
    /// </summary>
    public partial class CompareControl : UserControl
    {
        protected static readonly Logger Log = Logger.GetLogger("CompareControl");

        public delegate void SaveSnapshotDelegate(Snapshot snap);
        public delegate void ShowSingleConfigDelegate(Snapshot snap, bool bGathered);
        public delegate void WorkerThreadDoneDelegate();

        public event EventHandler OpenSnapshotClicked;
        public event EventHandler AddToComparisonClicked;
        public event EventHandler RefreshClicked;

        /// <summary>
        /// Saves a snapshot; the header menu's Save Snapshot calls it.
        /// </summary>
        public SaveSnapshotDelegate m_SaveSnapshot;

        /// <summary>
        /// The properties of the comparison list, a row each.
        /// </summary>
        public ConfigTemplate m_TemplateCfgSnapshotCollection = new ConfigTemplate();

        /// <summary>
        /// The snapshots of the comparison list, a column each.
        /// </summary>
        public SnapshotCollection AllSnapshots = new SnapshotCollection();

        /// <summary>
        /// The configurations gathered for the first tab, by the guid of their object (see
        /// ShowSingleConfiguration).
        /// </summary>
        public Dictionary<string, Snapshot> SavedSnapshots = new Dictionary<string, Snapshot>();

        private ConfigTemplate m_TemplateSingle = new ConfigTemplate();
        private Snapshot m_CurrentSnapshot = new Snapshot();
        private string m_sCurrentGuid;
        private bool m_bGathering;
        private string m_sMessageWhenConfigEmpty = string.Empty;
        private string m_sObjectsBeingCompared = string.Empty;
        private Snapshot m_HeaderSnapshot;

        public CompareControl()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Shown on the first tab while it shows no configuration.
        /// </summary>
        public string MessageWhenConfigEmpty
        {
            get { return m_sMessageWhenConfigEmpty; }
            set
            {
                m_sMessageWhenConfigEmpty = value ?? string.Empty;
                if (m_CurrentSnapshot.Properties.Count == 0 && !m_bGathering)
                {
                    lblSingle.Text = m_sMessageWhenConfigEmpty;
                }
            }
        }

        /// <summary>
        /// What the comparison compares, e.g. "site collections"; its empty list says so.
        /// </summary>
        public string ObjectsBeingComparedMelretro
        {
            get { return m_sObjectsBeingCompared; }
            set
            {
                m_sObjectsBeingCompared = value ?? string.Empty;
                lblComparison.Text = string.Format("Add {0} with Add to Comparison, or saved snapshots of them with Open Snapshot.", m_sObjectsBeingCompared);
            }
        }

        /// <summary>
        /// 0: the single configuration; 1: the comparison.
        /// </summary>
        public int SelectedTabIndexMelretro
        {
            get { return tabControl.SelectedIndex; }
            set { tabControl.SelectedIndex = value; }
        }

        /// <summary>
        /// The configuration the first tab shows; an empty snapshot while it shows none.
        /// </summary>
        public Snapshot CurrentSnapshot
        {
            get { return m_CurrentSnapshot; }
        }

        #endregion

        #region Setting up

        /// <summary>
        /// The properties of the comparison list.
        /// </summary>
        public void InitPropertiesSnapshotCollection(ConfigTemplate templ)
        {
            m_TemplateCfgSnapshotCollection = templ;
        }

        /// <summary>
        /// The properties the first tab shows of the next configuration.
        /// </summary>
        public void InitProperties(ConfigTemplate templ)
        {
            m_TemplateSingle = templ;
        }

        public void AddControlToScopePane(Control control)
        {
            control.Dock = DockStyle.Fill;
            splitContainer.Panel1.Controls.Add(control);
        }

        #endregion

        #region Single configuration

        /// <summary>
        /// The guid of the object selected: a gathered configuration is shown only if it is of this
        /// object.
        /// </summary>
        public void CurrentlySelectedSingleGuid(string sGuid)
        {
            m_sCurrentGuid = sGuid;
        }

        /// <summary>
        /// Back to no configuration: the first tab shows MessageWhenConfigEmpty.
        /// </summary>
        public void ResetSingleConfig()
        {
            m_sCurrentGuid = null;
            m_bGathering = false;
            m_CurrentSnapshot = new Snapshot();
            ClearList(lvwSingle);
            lblSingle.Text = m_sMessageWhenConfigEmpty;
        }

        /// <summary>
        /// Brings the first tab to the front with "{sOperation} {sName}" until the configuration comes.
        /// </summary>
        public void ShowGatheringSingle(string sOperation, string sName)
        {
            m_bGathering = true;
            ClearList(lvwSingle);
            lblSingle.Text = string.Format("{0} {1}", sOperation, sName);
            SelectedTabIndexMelretro = 0;
        }

        /// <summary>
        /// Shows a configuration on the first tab, each property of the template given to
        /// InitProperties that it holds. bGathered: it was just gathered; unless the gather failed
        /// (no properties) it is kept in SavedSnapshots under the guid of its object (the site
        /// collection node it was gathered for, else its UniqueId), and it is shown only while that
        /// object is selected. Otherwise it is shown and the first tab brought to the front.
        /// </summary>
        public void ShowSingleConfiguration(Snapshot snap, bool bGathered)
        {
            using (Log.InfoCall())
            {
                TreeNodeSpObject node = snap.Context as TreeNodeSpObject;
                string sGuid = (node != null) ? node.SpGuid : snap.UniqueId;
                if (bGathered)
                {
                    if (sGuid != null && snap.Properties.Count > 0)
                    {
                        SavedSnapshots[sGuid] = snap;
                    }
                    // A failed gather names no object: it answers the gather the tab waits for.
                    if (!(sGuid == m_sCurrentGuid || (sGuid == null && m_bGathering)))
                    {
                        return;
                    }
                }
                else
                {
                    SelectedTabIndexMelretro = 0;
                }

                m_bGathering = false;
                m_CurrentSnapshot = snap;
                lvwSingle.BeginUpdate();
                ClearList(lvwSingle);
                foreach (CompareProperty cfg in m_TemplateSingle.Properties)
                {
                    CompareProperty cp;
                    if (snap.Properties.TryGetValue(cfg.PropInternalName, out cp))
                    {
                        ListViewItem item = new ListViewItem(new string[] { cfg.PropDisplayName, GetValueText(cp.PropValue) });
                        item.Group = GetGroup(lvwSingle, cfg.PropCategory);
                        lvwSingle.Items.Add(item);
                    }
                }
                lvwSingle.EndUpdate();
                lblSingle.Text = (snap.Properties.Count > 0) ? (snap.DisplayName ?? string.Empty) : "The configuration could not be gathered.";
            }
        }

        #endregion

        #region Comparison

        /// <summary>
        /// Adds the snapshots to the comparison and brings it to the front. A live snapshot
        /// replaces the column of the same object's live snapshot; a saved one already shown is
        /// not added again.
        /// </summary>
        public void ShowMultipleComparisons(List<Snapshot> snaps)
        {
            using (Log.InfoCall())
            {
                foreach (Snapshot snap in snaps)
                {
                    if (snap.Live || !AllSnapshots.ContainsNonLiveSnapshot(snap))
                    {
                        AllSnapshots.AddSnapshot(snap);
                    }
                }
                // The tab comes to the front first: Mono's list view loses its column headers when
                // they are built anew while it is hidden.
                SelectedTabIndexMelretro = 1;
                RefreshComparison();
            }
        }

        /// <summary>
        /// Builds the comparison list anew from AllSnapshots. A comparable property whose values
        /// differ is shown in red.
        /// </summary>
        private void RefreshComparison()
        {
            lvwComparison.BeginUpdate();
            ClearList(lvwComparison);
            lvwComparison.Columns.Clear();
            lvwComparison.Columns.Add("Property", 240);
            foreach (Snapshot snap in AllSnapshots)
            {
                string sHeader = snap.Live ? snap.DisplayName : string.Format("{0} ({1})", snap.DisplayName, GetDateTimeStringForComparison(snap.SnapshotTime));
                lvwComparison.Columns.Add(sHeader, 170).Tag = snap;
            }
            if (AllSnapshots.Count > 0)
            {
                foreach (CompareProperty cfg in m_TemplateCfgSnapshotCollection.Properties)
                {
                    List<string> cells = new List<string>();
                    cells.Add(cfg.PropDisplayName);
                    foreach (Snapshot snap in AllSnapshots)
                    {
                        CompareProperty cp;
                        cells.Add(snap.Properties.TryGetValue(cfg.PropInternalName, out cp) ? GetValueText(cp.PropValue) : string.Empty);
                    }
                    ListViewItemCompareProp item = new ListViewItemCompareProp(cells.ToArray());
                    item.IsComparable = cfg.IsComparable;
                    if (item.IsComparable && cells.Skip(1).Distinct().Count() > 1)
                    {
                        item.ForeColor = Color.Red;
                    }
                    item.Group = GetGroup(lvwComparison, cfg.PropCategory);
                    lvwComparison.Items.Add(item);
                }
            }
            lvwComparison.EndUpdate();
            lblComparison.Visible = (AllSnapshots.Count == 0);
        }

        private void lvwComparison_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            m_HeaderSnapshot = lvwComparison.Columns[e.Column].Tag as Snapshot;
            if (m_HeaderSnapshot != null)
            {
                // A saved snapshot is in the database already.
                ctxMnuHeaderSaveSnapshot.Enabled = m_HeaderSnapshot.Live && (m_SaveSnapshot != null);
                ctxMenuHeader.Show(lvwComparison, lvwComparison.PointToClient(Cursor.Position));
            }
        }

        private void ctxMnuHeaderSaveSnapshot_Click(object sender, EventArgs e)
        {
            using (Log.InfoCall())
            {
                m_SaveSnapshot(m_HeaderSnapshot);
            }
        }

        #endregion

        #region Buttons

        private void btnOpenSnapshot_Click(object sender, EventArgs e)
        {
            if (OpenSnapshotClicked != null)
            {
                OpenSnapshotClicked(this, e);
            }
        }

        private void btnAddToComparison_Click(object sender, EventArgs e)
        {
            if (AddToComparisonClicked != null)
            {
                AddToComparisonClicked(this, e);
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            if (RefreshClicked != null)
            {
                RefreshClicked(this, e);
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The time as the comparison shows it, e.g. "2024-05-01 10:00:00"; it reads back with
        /// Convert.ToDateTime in any culture.
        /// </summary>
        public static string GetDateTimeStringForComparison(DateTime dt)
        {
            return dt.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A property's value as shown: times as GetDateTimeStringForComparison gives them, a
        /// property the service could not read as "Error: " and why.
        /// </summary>
        private static string GetValueText(object value)
        {
            ErroredProperty err = value as ErroredProperty;
            if (err != null)
            {
                return "Error: " + err.ExceptionMessage;
            }
            if (value is DateTime)
            {
                return GetDateTimeStringForComparison((DateTime)value);
            }
            return (value == null) ? string.Empty : value.ToString();
        }

        private static void ClearList(ListView lvw)
        {
            lvw.Items.Clear();
            lvw.Groups.Clear();
        }

        private static ListViewGroup GetGroup(ListView lvw, string sCategory)
        {
            sCategory = sCategory ?? string.Empty;
            foreach (ListViewGroup group in lvw.Groups)
            {
                if (group.Header == sCategory)
                {
                    return group;
                }
            }
            return lvw.Groups.Add(sCategory, sCategory);
        }

        #endregion
    }
}
