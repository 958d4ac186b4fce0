/*
 * Keeps a list of web sites whose space usage is sampled, saves that list and each site's snapshot
 * history in flat key/value application settings, and charts the history with ZedGraph. Sites are
 * picked in an object browser dialog and stored under numbered "Site.N.*" keys, and each snapshot
 * is appended under "Snapshot.<url>.N.*" keys. btnStart_Click hands the selected SiteInfo to a
 * ThreadGatherSpaceStats worker. WorkerThreadDone takes a finished SiteInfo, records it unless
 * Abort is set, resaves the list and redraws. Selection and slider changes only arm a short timer,
 * and its tick calls ChartRender. Button states come from threadGather.ThreadRunning in
 * SetControlEnabledState.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Melretro.PointAdmin.Common;
using BBS.TracerX;
using Melretro.PointAdmin.Common.BaseForms;
using Melretro.PointAdmin.Common.Controls;
using Melretro.SqlAdminToolset.Core;
using ZedGraph;
using System.Diagnostics;

namespace Melretro.PointAdmin.SpaceTrends
{
    public class Main_Form : BaseMainForm
    {
        /// <summary>
        /// Hides the base form's logger with `new`, so calls made in this class log under their own
        /// name.
        /// </summary>
        protected new static readonly Logger Log = Logger.GetLogger("SpaceTrends MainForm");

        /// <summary>
        /// Passed to the IPSA web service lookup in IsLargeSite; it starts as a fresh default
        /// instance.
        /// </summary>
        public AlternateCredentials altCreds = new AlternateCredentials();
        
        // Guards the StatusThreadSafe method
        private static object StatusLock = new object();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelMiddle;
        private DevComponents.DotNetBar.Controls.GroupPanel groupInput;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private DevComponents.DotNetBar.Controls.ListViewEx lvwSites;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ContextMenuStrip contextMenuListview;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuDelete;
        private DevComponents.DotNetBar.ButtonX btnAddSite;
        private DevComponents.DotNetBar.ButtonX btnStart;
        private DevComponents.DotNetBar.ButtonX btnStop;
        public System.Windows.Forms.TextBox txtStatus;
        private ZedGraph.ZedGraphControl zed;
        private System.Windows.Forms.Timer tmrSelectionChanged;
        private DevComponents.DotNetBar.ButtonX btnDeleteSite;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel_Status;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel_Graph;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.Controls.Slider slider1;
        private DevComponents.DotNetBar.LabelX labelX_CountSnapshots;
        private DevComponents.DotNetBar.Controls.ProgressBarX progressBar_SnapshotProgress;
        private DevComponents.DotNetBar.LabelX labelX_SnapshotInProgress;

        public Main_Form()
            : base()
        {
            using (Log.InfoCall())
            {
                InitializeComponent();

                // Must exist before OnLoad, because SetControlEnabledState reads
                // threadGather.ThreadRunning.
                threadGather = new ThreadGatherSpaceStats(this);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Base load runs first so the base form's controls are ready before the site list and
            // chart are filled.
            base.OnLoad(e);

            // Set the control enabled states off the supplied action.
            SetControlEnabledState();
            SitesLoad();
            ChartInit();

            // Selecting the first row raises ItemSelectionChanged, which arms tmrSelectionChanged,
            // so that site's chart is drawn on the next tick rather than here.
            if (lvwSites.Items.Count > 0)
                lvwSites.Items[0].Selected = true;

            expandablePanel_Status.Expanded = false;

            contextMenuListview.Visible = false;
        }

        private void SetControlEnabledState()
        {            
            // Start and Delete act on the selected row, so both also need a selection; Add, Start
            // and Delete are all locked while a gather runs.
            ListViewItem lvi = GetSelectedListViewItem();

            // Enabled state.
            this.btnAddSite.Enabled = !threadGather.ThreadRunning;
            this.btnStart.Enabled = !threadGather.ThreadRunning && (lvi != null);
            this.btnStop.Enabled = threadGather.ThreadRunning;
            this.btnDeleteSite.Enabled = !threadGather.ThreadRunning && (lvi != null);

            // Start and Stop swap visibility, so only one of the pair is shown at a time.
            this.btnStart.Visible = !threadGather.ThreadRunning;
            this.btnStop.Visible = threadGather.ThreadRunning;
            this.labelX_SnapshotInProgress.Visible = threadGather.ThreadRunning;
            this.progressBar_SnapshotProgress.Visible = threadGather.ThreadRunning;
            
            this.groupInput.Invalidate();
        }

        protected override void FarmsChanged()
        {
        }

        /// <summary>
        /// Adds the selected site unless it's already in the list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddSite_Click(object sender, EventArgs e)
        {
            SpObjectBrowser spob = new SpObjectBrowser(SpObjectTypesEnum.Web, this);

            DialogResult dr = spob.ShowDialog(this);
            if (dr == DialogResult.OK)
            {
                SiteInfo si = new SiteInfo();
                        
                si.URL = spob.SelectedUrl;
                string title = spob.SelectedTitle;

                bool bAllSubsites = false;

                // The subsite question is asked before the duplicate check, so a duplicate URL is
                // only rejected after both dialogs.
                DialogResult dr2 = MessageBox.Show("Would you like to track space usage for all subsites of this site also?", "Subsites?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                bAllSubsites = (dr2 == DialogResult.Yes);
                
                // Store it in the listview.
                si.FriendlyName = title;
                si.AllSubsites = bAllSubsites;

                foreach (ListViewItem lvi in lvwSites.Items)
                {
                    SiteInfo s = lvi.Tag as SiteInfo;
                    if (s.URL.ToLower() == si.URL.ToLower())
                    {
                        System.Windows.Forms.MessageBox.Show("Site already exists in the list of sites.", "Duplicate", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                }

                // The new row goes at the end of the list, so SitesSave gives it the highest
                // index.
                AddListviewItem(si);

                // Save the new site to the appSettings.
                SitesSave();
            }
        }

        /// <summary>
        /// Marks a site that was never snapshotted; AddListviewItem shows "Never" for it. DateTime
        /// equality compares ticks only, so the value still matches after SitesSave writes it as a
        /// UTC file time and SitesLoad reads it back with FromFileTimeUtc.
        /// </summary>
        public static DateTime m_DateTime1980 = new DateTime(1980, 1, 1);

        private void SitesLoad()
        {
            this.lvwSites.Items.Clear();

            // Indices are 1-based: a count of "2" reads Site.1.* and Site.2.*. A missing Friendly
            // or URL key loads as an empty string.
            int cSites = Convert.ToInt32(AppSettings.GetSetting("Site.Count", "0"));

            for (int i = 1; i <= cSites; i++)
            {
                // Friendly name.
                string key = string.Format("Site.{0}.Friendly", i);
                string friendly = AppSettings.GetSetting(key, string.Empty);

                // Url.
                key = string.Format("Site.{0}.URL", i);
                string url = AppSettings.GetSetting(key, string.Empty);

                // LastSnapshot
                key = string.Format("Site.{0}.LastSnapshot", i);
                DateTime dt = m_DateTime1980;
                string s = AppSettings.GetSetting(key, string.Empty);
                // The stored value is the Windows file time written by SitesSave; an empty or
                // missing value keeps the "never" marker.
                if (s.Length > 0)
                    dt = DateTime.FromFileTimeUtc(Convert.ToInt64(s));

                // AllSubsites
                key = string.Format("Site.{0}.AllSubsites", i);
                bool bAllSubsites = Convert.ToBoolean(AppSettings.GetSetting(key, "false"));

                key = string.Format("Site.{0}.UsageMB", i);
                int SpaceUsedMB = Convert.ToInt32(AppSettings.GetSetting(key, "0"));

                SiteInfo si = new SiteInfo();
                si.FriendlyName = friendly;
                si.URL = url;
                si.AllSubsites = bAllSubsites;
                si.LastSnapshot = dt;
                si.SpaceUsedMB = SpaceUsedMB;

                AddListviewItem(si);
            }
        }

        private void SitesSave()
        {
            // Every "Site." key is cleared first, so entries at indices past the new count are
            // removed. For example, with three sites and the middle one deleted, the old Site.3.*
            // keys go, the former third becomes Site.2, and Count becomes 2. Snapshot keys start
            // with "Snapshot." and are left alone.
            AppSettings.RemoveSettingsStartingWith("Site.");

            int i = 0;
            // Numbering follows listview order, which is the order SitesLoad reads back.
            foreach (ListViewItem lvi in lvwSites.Items)
            {
                i++;

                SiteInfo si = lvi.Tag as SiteInfo;
                
                // Friendly name.
                string key = string.Format("Site.{0}.Friendly", i);
                AppSettings.SetValue(key, si.FriendlyName);

                // Url.
                key = string.Format("Site.{0}.URL", i);
                AppSettings.SetValue(key, si.URL);

                // AllSubsites
                key = string.Format("Site.{0}.AllSubsites", i);
                AppSettings.SetValue(key, si.AllSubsites.ToString());

                // LastSnapshot
                key = string.Format("Site.{0}.LastSnapshot", i);
                // Written as a UTC file time string, the form SitesLoad parses with
                // FromFileTimeUtc.
                AppSettings.SetValue(key, si.LastSnapshot.ToFileTimeUtc().ToString());

                // SpaceUsed
                key = string.Format("Site.{0}.UsageMB", i);
                AppSettings.SetValue(key, si.SpaceUsedMB.ToString());
            }

            // Add counter.
            AppSettings.SetValue("Site.Count", i.ToString());

            // Save.
            AppSettings.SaveSettingsFile();
        }        

        /// <summary>
        /// Builds a row whose cells follow the column order: name, subsites Y/N, usage, last
        /// snapshot, URL. That puts usage at SubItems[2] and last snapshot at SubItems[3], the
        /// indices WorkerThreadDone overwrites. The SiteInfo goes in Tag, and every other handler
        /// reads it back from there.
        /// </summary>
        private void AddListviewItem(SiteInfo si)
        {
            // Insert it into the listview.
            ListViewItem lviNew = new ListViewItem(si.FriendlyName);

            string sUsedSpace = string.Empty;

            // Zero or negative usage leaves the cell blank.
            if (si.SpaceUsedMB > 0)
            {
                double trunced = Math.Truncate(si.SpaceUsedMB);
                sUsedSpace = trunced.ToString();
            }

            string sLastSnapshot = string.Empty;
            if (si.LastSnapshot == m_DateTime1980)
            {
                sLastSnapshot = "Never";                
            }
            else
            {
                // Stored times are UTC file times and are shown here in local time.
                sLastSnapshot = si.LastSnapshot.ToLocalTime().ToString();
            }

            lviNew.SubItems.AddRange(new string[] { (si.AllSubsites ? "Y" : "N"), sUsedSpace, sLastSnapshot, si.URL } );
            lviNew.Tag = si;

            // Make it selected.
            lviNew.Selected = true;

            lvwSites.Items.Add(lviNew);
        }


        private void toolStripMenuDelete_Click(object sender, EventArgs e)
        {

        }

    	/// <summary>
    	/// Backing field for Abort; it is read and written only under AbortLock.
    	/// </summary>
    	private bool m_bAbort;
        /// <summary>
        /// btnStart_Click clears this flag, btnStop_Click sets it, and WorkerThreadDone checks it
        /// to decide whether the result is saved.
        /// </summary>
        public bool Abort
        {
            set
            {
                lock (AbortLock)
                {
                    m_bAbort = value;
                }
            }
            get
            {
                bool b;
                lock (AbortLock)
                {
                    b = m_bAbort;
                }
                return b;
            }
        }

        /// <summary>
        /// Same signature as StatusThreadSafe, so BeginInvoke can queue that method onto the UI
        /// thread.
        /// </summary>
        public delegate void PostMessageToStatus(string sMsg, params object[] args);
        private object AbortLock = new object();

        private void Status(string s, params object[] args)
        {
            Melretro.PointAdmin.Common.GuiHelpers.Status(this.txtStatus, s, args);
        }

        /// <summary>
        /// Off the UI thread, this queues a second call to itself on txtStatus's thread without
        /// waiting. The queued call finds InvokeRequired false and writes the text. args travels as
        /// the second array element, so it binds to the params parameter unchanged.
        /// </summary>
        public void StatusThreadSafe(string sMsg, params object[] args)
        {
            lock (StatusLock)
            {
                if (txtStatus.InvokeRequired)
                {
                    this.txtStatus.BeginInvoke(new PostMessageToStatus(this.StatusThreadSafe), new object[] { sMsg, args });
                }
                else
                {
                    Status(sMsg, args);
                }
            }
        }

        private void Main_Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Save the settings.
            AppSettings.SaveSettingsFile();
        }

        private ListViewItem GetSelectedListViewItem()
        {
            ListView.SelectedListViewItemCollection slvic = this.lvwSites.SelectedItems;
            // lvwSites has MultiSelect off, so at most one row is selected; null means no
            // selection.
            if (slvic.Count >= 1)
            {
                return slvic[0];
            }

            return null;
        }

        /// <summary>
        /// Read from the application config when the form is built. Convert.ToInt64 returns 0 for a
        /// missing key, so every site reporting a size above zero then counts as large. IsLargeSite
        /// uses a strict greater-than comparison against it.
        /// </summary>
        long LargeSiteSize = Convert.ToInt64(System.Configuration.ConfigurationSettings.AppSettings["LargeSiteSize"]);
        
        private void btnStart_Click(object sender, EventArgs e)
        {
            // Cleared before anything else, so a Stop left over from the previous run cannot cause
            // this run's result to be thrown away.
            Abort = false;

            if (threadGather.ThreadRunning)
            {
                System.Diagnostics.Trace.WriteLine("Waiting for previous test to complete");
            }
            else
            {
                this.Cursor = Cursors.WaitCursor;

                ListViewItem lvi = GetSelectedListViewItem();
                if (lvi != null)
                {
                    SiteInfo si = (SiteInfo) lvi.Tag;

                    // check to see its not too big....
                    if (IsLargeSite(si.URL))
                    {
                        this.Cursor = Cursors.Default;
                        DialogResult dr = Messaging.ShowConfirmation(string.Format("'{0}' may contain a large amount of data. Gathering Space usage can take a long time.\r\n\r\nDo you want to continue?", si.FriendlyName));
                        // Only an explicit No cancels; the buttons are refreshed and no gather
                        // starts.
                        if (dr == DialogResult.No)
                        {
                            SetControlEnabledState();
                            return;
                        }
                    }
                    labelX_SnapshotInProgress.Text = string.Format("Collecting - {0}", si.FriendlyName);
                    Status("Beginning size gathering.");
                    // The same SiteInfo held in the row's Tag is handed to the worker.
                    threadGather.StartGathering(lvi.Tag);
                }
                this.Cursor = Cursors.Default;
            }

            // Runs after StartGathering, so the buttons reflect whatever ThreadRunning reports at
            // this point.
            SetControlEnabledState();
        }

        /// <summary>
        /// Takes a finished SiteInfo. Exceptions are logged and swallowed, so a bad result never
        /// reaches the caller.
        /// </summary>
        public void WorkerThreadDone(object parm)
        {
            using (Log.InfoCall())
            {
                try
                {
                    SiteInfo siNew = parm as SiteInfo;

                    // If the user clicked Abort, we need to not do anything.
                    if (Abort)
                    {
                        // The aborted result is dropped: no row update, no snapshot record and no
                        // save. The chart is still redrawn below.
                        Status("Snapshot was aborted. No information will be saved.");
                    }
                    else
                    {
                        // Update the info on the screen.
                        Status("Gathering stats completed. Site {0} has {1} MB in its document libraries.", siNew.FriendlyName, siNew.SpaceUsedMB);

                        // Find the corresponding item in the listview.
                        foreach (ListViewItem lvi in this.lvwSites.Items)
                        {
                            SiteInfo si = lvi.Tag as SiteInfo;
                            // Matching here is exact and case-sensitive, unlike the lowercase
                            // check in btnAddSite_Click.
                            if (si.URL == siNew.URL)
                            {                                
                                // OMG, we finally have spaceused.
                                lvi.SubItems[2].Text = siNew.SpaceUsedMB.ToString();
                                lvi.SubItems[3].Text = siNew.LastSnapshot.ToString();
                                
                                // The row now holds the new SiteInfo, so a later SitesSave stores
                                // its usage and snapshot time.
                                lvi.Tag = siNew;

                                break;
                            }
                        }

                        // RecordSnapshotInfo only sets values; the SaveSettingsFile call inside
                        // SitesSave is what writes them to the file, so this order matters.
                        RecordSnapshotInfo(siNew);

                        // Save the info for this site before the app sees the info.
                        SitesSave();
                    }

                    // Update the chart even if the user hit abort.
                    ChartRender();
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);

                }
            }
        }

        /// <summary>
        /// Appends one snapshot at the next index. For example, with a stored Count of 3 it writes
        /// Snapshot.&lt;url&gt;.4.Time and Snapshot.&lt;url&gt;.4.UsageMB, then sets Count to 4.
        /// The keys embed the URL exactly as given, so reading them back needs the identical URL
        /// string.
        /// </summary>
        private void RecordSnapshotInfo(SiteInfo si)
        {
            using (Log.InfoCall())
            {
                try
                {
                    // i know i want to store the date/time plus amount of space.
                    // each site might have many of these....
                    // so how to store them?

                    // Snapshot.URL.Count
                    // Snapshot.URL.1.Time
                    // Snapshot.URL.1.UsageMB
                    // Snapshot.URL.2.Time
                    // Snapshot.URL.2.UsageMB    
                    // etc

                    string key = string.Format("Snapshot.{0}.Count", si.URL);

                    int cSnapshots = Convert.ToInt32(AppSettings.GetSetting(key, "0"));

                    cSnapshots = cSnapshots + 1;

                    // Now save the new snapshot.
                    key = string.Format("Snapshot.{0}.{1}.Time", si.URL, cSnapshots.ToString());
                    AppSettings.SetValue(key, si.LastSnapshot.ToFileTimeUtc().ToString());

                    key = string.Format("Snapshot.{0}.{1}.UsageMB", si.URL, cSnapshots.ToString());
                    AppSettings.SetValue(key, si.SpaceUsedMB.ToString());

                    // Now save the counter.
                    key = string.Format("Snapshot.{0}.Count", si.URL);
                    // The counter is written only after both values are set, so a failure part-way
                    // leaves Count pointing at the last complete snapshot.
                    AppSettings.SetValue(key, cSnapshots.ToString());
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);

                }
            }
            
        }

        private void Main_Form_KeyUp(object sender, KeyEventArgs e)
        {
            System.Diagnostics.Trace.WriteLine("KEY UP");
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // Only sets the flag; the gather keeps running, and its result is discarded when
            // WorkerThreadDone sees Abort.
            this.Abort = true;
        }

        // Clicking on the button ensures we view the usage trend for the currently selected item.
        private void btnHistorical_Click(object sender, EventArgs e)
        {
            // Retrieve info for selected item.
            ListViewItem lvi = GetSelectedListViewItem();
            if (lvi != null)
            {
                SiteInfo si = lvi.Tag as SiteInfo;
                ChartUsageTrend(si);
            }
        }
       
        private ThreadGatherSpaceStats threadGather = null;

        /// <summary>
        /// Resets the chart to its empty state: a 12-month time axis, automatic label format, no
        /// curves, and a centred placeholder message. It is used when nothing is selected or the
        /// selected site has no snapshots.
        /// </summary>
        public void ChartInit()
        {
            GraphPane myPane = zed.GraphPane;

            // Set the Titles
            myPane.Title.Text = "Historical Space Usage";
            myPane.Title.FontSpec.IsAntiAlias = true;

            zed.IsShowPointValues = true;
            zed.IsShowContextMenu = true;
            zed.IsZoomOnMouseCenter = false;
            zed.IsShowCopyMessage = false;
            zed.IsEnableZoom = true;            

            XDate dtStart;
            XDate dtEnd;
            DateTime dt = DateTime.Now;
            // The window ends one minute after now so that a snapshot taken just now still falls
            // inside the axis.
            dtStart = new XDate(dt.AddMonths(-12));
            dtEnd = new XDate(DateTime.Now.AddMinutes(1));
            
            myPane.XAxis.Title.Text = "Snapshot Time";
            myPane.XAxis.Title.FontSpec.IsAntiAlias = true;

            myPane.YAxis.Title.Text = "Usage (MB)";
            myPane.YAxis.Title.FontSpec.IsAntiAlias = true;

            myPane.XAxis.Type = AxisType.Date;
            myPane.XAxis.Scale.FormatAuto = true;

            // Set the Chart background color to a custom gradient
            myPane.Chart.Fill = new Fill(Color.FromArgb(255, 255, 230), Color.FromArgb(255, 255, 200), 90f);

            // Show the x axis grid
            myPane.XAxis.MajorGrid.IsVisible = true;
            myPane.YAxis.MajorGrid.IsVisible = true;
            
            myPane.YAxis.Scale.FontSpec.IsAntiAlias = true;
            
            // Time range.
            myPane.XAxis.Scale.Min = dtStart;
            myPane.XAxis.Scale.Max = dtEnd;

            // Rotate by 40 degrees
            myPane.XAxis.Scale.FontSpec.Angle = 40;
            myPane.XAxis.Scale.FontSpec.IsAntiAlias = true;

            myPane.Legend.FontSpec.Size = 14;
            myPane.Legend.FontSpec.IsAntiAlias = true;

            // ChartFraction coordinates of 0.5, 0.5 place the text at the centre of the plot area.
            TextObj msg = new TextObj("No snapshot information available", 0.5, 0.5, CoordType.ChartFraction);
            msg.FontSpec.Angle = 8;
            msg.FontSpec.FontColor = System.Drawing.Color.Red;
            msg.FontSpec.IsBold = true;
            msg.FontSpec.Size = 28;
            msg.FontSpec.IsAntiAlias = true;
            msg.FontSpec.Border.IsVisible = false;
            msg.FontSpec.Fill.IsVisible = false;
            msg.Location.AlignH = AlignH.Center;
            msg.Location.AlignV = AlignV.Center;
            myPane.GraphObjList.Add(msg);

            // Clear any graph lines.
            myPane.CurveList.Clear();
            
            // Calculate the Axis Scale Ranges
            zed.AxisChange();
            zed.Refresh();
        }

        public void ChartUsageTrend(SiteInfo siteInfo)
        {
            GraphPane myPane = zed.GraphPane;
            myPane.Title.Text = string.Format("Historical Space Usage - {0}", siteInfo.FriendlyName);
            // Removes the placeholder text that ChartInit added.
            myPane.GraphObjList.Clear();

            PointPairList list = new PointPairList();

            string key = string.Format("Snapshot.{0}.Count", siteInfo.URL);
            // Reads the snapshot count that RecordSnapshotInfo maintains for this URL.
            int cSnapshots = ConvertSafe.ToInt32(AppSettings.GetSetting(key, "0"), 0, 0, 10000);

            // See if this is the same site we last graphed - if not, max out the slider.
            
            if (lastSiteFriendlyName != siteInfo.FriendlyName)
            {
                lastSiteFriendlyName = siteInfo.FriendlyName;
                this.slider1.Maximum = cSnapshots;
                this.slider1.Value = cSnapshots;
            }

            if (slider1.Maximum != cSnapshots)
            {
                slider1.Maximum = cSnapshots;
            }

            // With no snapshots, the chart falls back to the empty placeholder.
            if (cSnapshots <= 0)
            {
                ChartInit();
                return;
            }

            // dtStart begins at now and dtEnd at MinValue, so the first point read moves both;
            // each ends as the earliest and latest local time shown.
            DateTime dtStart = DateTime.Now;
            DateTime dtEnd = DateTime.MinValue;

            // Shows the newest slider1.Value snapshots. For example, with a count of 10 and a
            // value of 4, indices 7 through 10 are plotted.
            int iStart = cSnapshots - slider1.Value + 1;

            for (int i = iStart; i <= cSnapshots; i++)
            {
                key = string.Format("Snapshot.{0}.{1}.Time", siteInfo.URL, i);
                // A missing or unreadable time falls back to the 1980 marker, so that point plots
                // at the start of 1980.
                long ticks = ConvertSafe.ToInt64(AppSettings.GetSetting(key, string.Empty), m_DateTime1980.ToFileTimeUtc(), 0L, long.MaxValue);
                DateTime dtTemp = DateTime.FromFileTimeUtc(ticks).ToLocalTime();
                XDate dtSnapshot = new XDate(dtTemp);

                key = string.Format("Snapshot.{0}.{1}.UsageMB", siteInfo.URL, i);
                string sUsageMB = AppSettings.GetSetting(key, "0");
                int UsageMB = ConvertSafe.ToInt32(sUsageMB, 0);

                list.Add(dtSnapshot, UsageMB);

                if (dtTemp < dtStart)
                    dtStart = dtTemp;

                if (dtTemp > dtEnd)
                    dtEnd = dtTemp;
            }

            // Sorted by time so the line runs left to right even if the snapshot indices are not
            // in time order.
            list.Sort(SortType.XValues);

            // Clear any graph lines.
            myPane.CurveList.Clear();

            // Add a curve
            LineItem curve = myPane.AddCurve(siteInfo.FriendlyName, list, Color.FromArgb(220, 15, 57, 129), SymbolType.Diamond);

            // Turn on the antialiasing
            curve.Symbol.IsAntiAlias = true;

            // Fill the symbols with gold
            curve.Symbol.Fill = new Fill(Color.Gold);

            // Give the symbols a dark goldenrod border
            curve.Symbol.Border = new Border(Color.DarkGoldenrod, 1.0f);

            // Set the size of the symbol
            curve.Symbol.Size = 8f;

            curve.Line.Width = 2.0f;
           
            // Turn on the antialiasing
            curve.Line.IsAntiAlias = true;

            // Fill the area under the line with a green gradient
            curve.Line.Fill = new Fill(Color.FromArgb(50, 60, 190, 50), Color.FromArgb(180, 60, 190, 50), 90f);
            
            myPane.XAxis.Scale.FormatAuto = false;

            // Figure out how long the time range is
            TimeSpan tsRange = dtEnd.Subtract(dtStart);
            
            // A span over 48 hours gets date-only labels; shorter spans include the time of day.
            // For example, three days of snapshots use "M/d/yy".
            if (tsRange.TotalHours > 48)
            {
                myPane.XAxis.Scale.Format = "M/d/yy";
            }
            else
            {
                myPane.XAxis.Scale.Format = "M/d/yy h:mm tt";
            }
            myPane.YAxis.MinorTic.IsAllTics = false;
            // A magnitude of 0 keeps ZedGraph from scaling the Y labels by a power of ten, so
            // values show in plain MB.
            myPane.YAxis.Scale.Mag = 0;

            // The axis limits are set by hand below, so automatic min and max are turned off.
            myPane.XAxis.Scale.MinAuto = false;
            myPane.XAxis.Scale.MaxAuto = false;

            // So if there's only 1 item, special case around that too - add +/- 1 min from item
            if (dtStart >= dtEnd)
            {
                // A single point, or points all at one time, gets a two-minute window centred on
                // it, giving the axis a non-zero span.
                dtStart = dtEnd.AddSeconds(-60);
                dtEnd = dtEnd.AddSeconds(60);
            }

            // Calculate padding amount for each side separately.
            TimeSpan ts = dtEnd - dtStart;
            // Pads each side by 1/500 of the span. For the two-minute window that is 1,200,000,000
            // ticks divided by 500, which is 2,400,000 ticks or 0.24 seconds.
            long add = ts.Ticks / 500;

            myPane.XAxis.Scale.Min = new XDate(dtStart.AddTicks(-add));
            myPane.XAxis.Scale.Max = new XDate(dtEnd.AddTicks(add));

            // Calculate the Axis Scale Ranges
            zed.AxisChange();

            zed.Refresh();
        }

        private void lvwSites_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Only arms the timer. Setting Enabled on a timer that is already running does not
            // restart it, so the deselect and select events of one click lead to a single redraw.
            tmrSelectionChanged.Enabled = true;    
        }

        /// <summary>
        /// Draws the chart for the selected row, or the placeholder when no row is selected, then
        /// refreshes the button states. Exceptions are logged and swallowed.
        /// </summary>
        private void ChartRender()
        {
            using (Log.InfoCall())
            {
                try
                {
                    ListViewItem lvi = GetSelectedListViewItem();
                    if (lvi == null)
                    {
                        ChartInit();
                    }
                    else
                    {
                        SiteInfo si = lvi.Tag as SiteInfo;

                        expandablePanel_Graph.TitleText = string.Format("Historical Space Usage - {0}", si.FriendlyName);

                        ChartUsageTrend(si);
                    }
                    SetControlEnabledState();
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Exception occurred: {0}", ex);

                }
            }
        }

        private void tmrSelectionChanged_Tick(object sender, EventArgs e)
        {
            // Turned off first so each arming gives exactly one redraw.
            tmrSelectionChanged.Enabled = false;
            ChartRender();            
        }

        private void btnDeleteSite_Click(object sender, EventArgs e)
        {
            ListViewItem lvi = GetSelectedListViewItem();
            if (lvi != null)
            {
                SiteInfo si = lvi.Tag as SiteInfo;

                DialogResult dr = MessageBox.Show(this, string.Format("Are you sure you want to delete the selected site ({0})?", lvi.Text), "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.Yes)
                {                    
                    // The trailing dot in the prefix below keeps one site's snapshots separate
                    // from another whose URL merely starts with the same text.
                    lvwSites.Items.Remove(lvi);

                    // Delete all the snapshot info.
                    AppSettings.RemoveSettingsStartingWith("Snapshot." + si.URL + ".");
                }
                
                // This saves everything.
                SitesSave();               
            }
        }        

        private void expandablePanel_Status_ExpandedChanged(object sender, DevComponents.DotNetBar.ExpandedChangeEventArgs e)
        {
            if (e.NewExpandedValue == true)
            {
                // Expanding gives the chart three quarters of its current pane; for example, a
                // pane 400 pixels high leaves the splitter at 300.
                splitContainer1.SplitterDistance = (int) (splitContainer1.Panel1.Height * .75);
            }
            else
            {
                // Collapsing moves the splitter down by the status panel's body height, keeping
                // only its title bar plus 2 pixels.
                splitContainer1.SplitterDistance += expandablePanel_Status.Height - expandablePanel_Status.TitleHeight - 2;
            }
        }        
        
        // show how many snapshots
        private void slider1_ValueChanged(object sender, EventArgs e)
        {
            string strSnapshots;
            
            // Picks the singular word for a value of 1 so the label reads "1 snapshot".
            if (slider1.Value == 1)
                strSnapshots = "snapshot";
            else
                strSnapshots = "snapshots";

            labelX_CountSnapshots.Text = string.Format("{0} {1}", slider1.Value, strSnapshots);
            // Arms the same timer as a selection change, so dragging the slider redraws once it
            // pauses.
            this.tmrSelectionChanged.Enabled = true;
        }

        /// <summary>
        /// Compared in ChartUsageTrend by friendly name, so two sites sharing a name keep the
        /// slider position when switching between them.
        /// </summary>
        public string lastSiteFriendlyName = string.Empty;

        /// <summary>
        /// Any failure in the lookup is logged and returns false, so a snapshot then goes ahead
        /// without the large-site prompt.
        /// </summary>
        private bool IsLargeSite(string siteURL)
        {
            bool blret = false;
            //code added to give credentials to run IPSA from different user -  start
            try
            {
                IpsaWs IWS = new IpsaWs();
                string ipsaURL = string.Empty;
                // Resolves the service address for this site into ipsaURL, which is then used with
                // altCreds to reach the service.
                Melretro.PointAdmin.Common.IpsaRelated.GetIpsaServiceAddress(siteURL, out ipsaURL);

                Melretro.PointAdmin.Common.SharePointService service = IWS.GetIpsaWs(ipsaURL, altCreds);
                long ret = service.GetSiteCollectionSize(siteURL);
                if (ret > LargeSiteSize)
                blret = true;

            }
            catch (Exception ex)
            {
                //Log the message
                Log.ErrorFormat("Error in IsLargeSite - {0}", ex);

            }
            //code added to give credentials to run IPSA from different user -  end

            return blret;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the site list and buttons in the top group, and below it a split
        /// container holding the chart under a slider bar, with a collapsible status box
        /// underneath. It wires every handler used here. Add, Delete and Stop start disabled until
        /// SetControlEnabledState runs. The slider runs from 1 to 24, and the selection timer fires
        /// every 150 ms.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main_Form));
            this.panelMiddle = new System.Windows.Forms.Panel();
            this.groupInput = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.btnDeleteSite = new DevComponents.DotNetBar.ButtonX();
            this.lvwSites = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.btnAddSite = new DevComponents.DotNetBar.ButtonX();
            this.btnStart = new DevComponents.DotNetBar.ButtonX();
            this.btnStop = new DevComponents.DotNetBar.ButtonX();
            this.labelX_SnapshotInProgress = new DevComponents.DotNetBar.LabelX();
            this.progressBar_SnapshotProgress = new DevComponents.DotNetBar.Controls.ProgressBarX();
            this.contextMenuListview = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.expandablePanel_Graph = new DevComponents.DotNetBar.ExpandablePanel();
            this.zed = new ZedGraph.ZedGraphControl();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.labelX_CountSnapshots = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.slider1 = new DevComponents.DotNetBar.Controls.Slider();
            this.expandablePanel_Status = new DevComponents.DotNetBar.ExpandablePanel();
            this.txtStatus = new System.Windows.Forms.TextBox();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.tmrSelectionChanged = new System.Windows.Forms.Timer(this.components);
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTitle)).BeginInit();
            this.panelMiddle.SuspendLayout();
            this.groupInput.SuspendLayout();
            this.contextMenuListview.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.expandablePanel_Graph.SuspendLayout();
            this.panelEx1.SuspendLayout();
            this.expandablePanel_Status.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.Text = "<b><font size=\"+6\"> <font color=\"#fd4703\">Melretro SharePoint admin toolset</font></font></b>";
            // 
            // labelSubtitle
            // 
            this.labelSubtitle.Text = "";
            // 
            // panelMiddle
            // 
            this.panelMiddle.Controls.Add(this.groupInput);
            this.panelMiddle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelMiddle.Location = new System.Drawing.Point(0, 76);
            this.panelMiddle.Name = "panelMiddle";
            this.panelMiddle.Padding = new System.Windows.Forms.Padding(6);
            this.panelMiddle.Size = new System.Drawing.Size(802, 213);
            this.panelMiddle.TabIndex = 14;
            // 
            // groupInput
            // 
            this.groupInput.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupInput.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupInput.Controls.Add(this.btnDeleteSite);
            this.groupInput.Controls.Add(this.lvwSites);
            this.groupInput.Controls.Add(this.btnAddSite);
            this.groupInput.Controls.Add(this.btnStart);
            this.groupInput.Controls.Add(this.btnStop);
            this.groupInput.Controls.Add(this.labelX_SnapshotInProgress);
            this.groupInput.Controls.Add(this.progressBar_SnapshotProgress);
            this.groupInput.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupInput.IsShadowEnabled = true;
            this.groupInput.Location = new System.Drawing.Point(6, 6);
            this.groupInput.Name = "groupInput";
            this.groupInput.Size = new System.Drawing.Size(790, 201);
            this.groupInput.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupInput.Style.BackColorGradientAngle = 90;
            this.groupInput.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupInput.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupInput.Style.BorderBottomWidth = 1;
            this.groupInput.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupInput.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupInput.Style.BorderLeftWidth = 1;
            this.groupInput.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupInput.Style.BorderRightWidth = 1;
            this.groupInput.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupInput.Style.BorderTopWidth = 1;
            this.groupInput.Style.CornerDiameter = 4;
            this.groupInput.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupInput.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupInput.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupInput.TabIndex = 0;
            // 
            // btnDeleteSite
            // 
            this.btnDeleteSite.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnDeleteSite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteSite.BackColor = System.Drawing.Color.White;
            this.btnDeleteSite.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnDeleteSite.Enabled = false;
            this.btnDeleteSite.Image = ((System.Drawing.Image)(resources.GetObject("btnDeleteSite.Image")));
            this.btnDeleteSite.Location = new System.Drawing.Point(635, 157);
            this.btnDeleteSite.Name = "btnDeleteSite";
            this.btnDeleteSite.Size = new System.Drawing.Size(147, 34);
            this.btnDeleteSite.TabIndex = 20;
            this.btnDeleteSite.Text = "&Delete Site";
            this.btnDeleteSite.Click += new System.EventHandler(this.btnDeleteSite_Click);
            // 
            // lvwSites
            // 
            this.lvwSites.Border.Class = "ListViewBorder";
            this.lvwSites.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader3});
            this.lvwSites.Dock = System.Windows.Forms.DockStyle.Top;
            this.lvwSites.FullRowSelect = true;
            this.lvwSites.Location = new System.Drawing.Point(0, 0);
            this.lvwSites.MultiSelect = false;
            this.lvwSites.Name = "lvwSites";
            this.lvwSites.Size = new System.Drawing.Size(784, 148);
            this.lvwSites.TabIndex = 14;
            this.lvwSites.UseCompatibleStateImageBehavior = false;
            this.lvwSites.View = System.Windows.Forms.View.Details;
            this.lvwSites.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.lvwSites_ItemSelectionChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Site";
            this.columnHeader1.Width = 147;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "All Subsites";
            this.columnHeader2.Width = 71;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Usage (MB)";
            this.columnHeader4.Width = 110;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Last Snapshot";
            this.columnHeader5.Width = 150;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Site URL";
            this.columnHeader3.Width = 280;
            // 
            // btnAddSite
            // 
            this.btnAddSite.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnAddSite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddSite.BackColor = System.Drawing.Color.White;
            this.btnAddSite.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnAddSite.Enabled = false;
            this.btnAddSite.Image = ((System.Drawing.Image)(resources.GetObject("btnAddSite.Image")));
            this.btnAddSite.Location = new System.Drawing.Point(475, 157);
            this.btnAddSite.Name = "btnAddSite";
            this.btnAddSite.Size = new System.Drawing.Size(147, 34);
            this.btnAddSite.TabIndex = 19;
            this.btnAddSite.Text = "Add Site";
            this.btnAddSite.Click += new System.EventHandler(this.btnAddSite_Click);
            // 
            // btnStart
            // 
            this.btnStart.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnStart.BackColor = System.Drawing.Color.White;
            this.btnStart.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnStart.Image = ((System.Drawing.Image)(resources.GetObject("btnStart.Image")));
            this.btnStart.Location = new System.Drawing.Point(7, 157);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(136, 34);
            this.btnStart.TabIndex = 18;
            this.btnStart.Text = "&Snapshot now";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // btnStop
            // 
            this.btnStop.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnStop.BackColor = System.Drawing.Color.White;
            this.btnStop.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnStop.Enabled = false;
            this.btnStop.Image = ((System.Drawing.Image)(resources.GetObject("btnStop.Image")));
            this.btnStop.Location = new System.Drawing.Point(268, 160);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(147, 34);
            this.btnStop.TabIndex = 17;
            this.btnStop.Text = "S&top";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // labelX_SnapshotInProgress
            // 
            this.labelX_SnapshotInProgress.BackColor = System.Drawing.Color.Transparent;
            this.labelX_SnapshotInProgress.Location = new System.Drawing.Point(7, 151);
            this.labelX_SnapshotInProgress.Name = "labelX_SnapshotInProgress";
            this.labelX_SnapshotInProgress.Size = new System.Drawing.Size(255, 18);
            this.labelX_SnapshotInProgress.TabIndex = 22;
            this.labelX_SnapshotInProgress.Text = "Collecting - ";
            // 
            // progressBar_SnapshotProgress
            // 
            this.progressBar_SnapshotProgress.BackColor = System.Drawing.Color.Transparent;
            this.progressBar_SnapshotProgress.Location = new System.Drawing.Point(5, 169);
            this.progressBar_SnapshotProgress.Name = "progressBar_SnapshotProgress";
            this.progressBar_SnapshotProgress.ProgressType = DevComponents.DotNetBar.eProgressItemType.Marquee;
            this.progressBar_SnapshotProgress.Size = new System.Drawing.Size(257, 25);
            this.progressBar_SnapshotProgress.TabIndex = 21;
            this.progressBar_SnapshotProgress.Text = "progressBarX1";
            // 
            // contextMenuListview
            // 
            this.contextMenuListview.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuDelete});
            this.contextMenuListview.Name = "contextMenuListview";
            this.contextMenuListview.Size = new System.Drawing.Size(117, 26);
            // 
            // toolStripMenuDelete
            // 
            this.toolStripMenuDelete.Name = "toolStripMenuDelete";
            this.toolStripMenuDelete.Size = new System.Drawing.Size(116, 22);
            this.toolStripMenuDelete.Text = "&Delete";
            this.toolStripMenuDelete.Click += new System.EventHandler(this.toolStripMenuDelete_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitContainer1.Location = new System.Drawing.Point(6, 3);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.expandablePanel_Graph);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.expandablePanel_Status);
            this.splitContainer1.Size = new System.Drawing.Size(790, 419);
            this.splitContainer1.SplitterDistance = 285;
            this.splitContainer1.SplitterWidth = 6;
            this.splitContainer1.TabIndex = 5;
            // 
            // expandablePanel_Graph
            // 
            this.expandablePanel_Graph.CanvasColor = System.Drawing.SystemColors.Control;
            this.expandablePanel_Graph.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.expandablePanel_Graph.Controls.Add(this.zed);
            this.expandablePanel_Graph.Controls.Add(this.panelEx1);
            this.expandablePanel_Graph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.expandablePanel_Graph.ExpandButtonVisible = false;
            this.expandablePanel_Graph.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.expandablePanel_Graph.Location = new System.Drawing.Point(0, 0);
            this.expandablePanel_Graph.Name = "expandablePanel_Graph";
            this.expandablePanel_Graph.Padding = new System.Windows.Forms.Padding(1);
            this.expandablePanel_Graph.Size = new System.Drawing.Size(790, 285);
            this.expandablePanel_Graph.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.expandablePanel_Graph.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.expandablePanel_Graph.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.expandablePanel_Graph.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.expandablePanel_Graph.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.expandablePanel_Graph.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.expandablePanel_Graph.Style.GradientAngle = 90;
            this.expandablePanel_Graph.TabIndex = 12;
            this.expandablePanel_Graph.TitleStyle.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.expandablePanel_Graph.TitleStyle.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.expandablePanel_Graph.TitleStyle.Border = DevComponents.DotNetBar.eBorderType.RaisedInner;
            this.expandablePanel_Graph.TitleStyle.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.expandablePanel_Graph.TitleStyle.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.expandablePanel_Graph.TitleStyle.GradientAngle = 90;
            this.expandablePanel_Graph.TitleStyle.MarginLeft = 10;
            this.expandablePanel_Graph.TitleText = "Historical Space Usage";
            // 
            // zed
            // 
            this.zed.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zed.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(57)))), ((int)(((byte)(129)))));
            this.zed.Location = new System.Drawing.Point(1, 73);
            this.zed.Name = "zed";
            this.zed.ScrollGrace = 0;
            this.zed.ScrollMaxX = 0;
            this.zed.ScrollMaxY = 0;
            this.zed.ScrollMaxY2 = 0;
            this.zed.ScrollMinX = 0;
            this.zed.ScrollMinY = 0;
            this.zed.ScrollMinY2 = 0;
            this.zed.Size = new System.Drawing.Size(788, 211);
            this.zed.TabIndex = 4;
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this.labelX_CountSnapshots);
            this.panelEx1.Controls.Add(this.labelX2);
            this.panelEx1.Controls.Add(this.slider1);
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelEx1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelEx1.Location = new System.Drawing.Point(1, 27);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(788, 46);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 1;
            // 
            // labelX_CountSnapshots
            // 
            this.labelX_CountSnapshots.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelX_CountSnapshots.Location = new System.Drawing.Point(563, 12);
            this.labelX_CountSnapshots.Name = "labelX_CountSnapshots";
            this.labelX_CountSnapshots.Size = new System.Drawing.Size(121, 23);
            this.labelX_CountSnapshots.TabIndex = 4;
            this.labelX_CountSnapshots.Text = "24 snapshots";
            // 
            // labelX2
            // 
            this.labelX2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelX2.Location = new System.Drawing.Point(168, 12);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(58, 23);
            this.labelX2.TabIndex = 3;
            this.labelX2.Text = "Show last";
            // 
            // slider1
            // 
            this.slider1.FocusCuesEnabled = false;
            this.slider1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.slider1.LabelPosition = DevComponents.DotNetBar.eSliderLabelPosition.Right;
            this.slider1.LabelVisible = false;
            this.slider1.LabelWidth = 100;
            this.slider1.Location = new System.Drawing.Point(231, 12);
            this.slider1.Maximum = 24;
            this.slider1.Minimum = 1;
            this.slider1.Name = "slider1";
            this.slider1.Size = new System.Drawing.Size(326, 23);
            this.slider1.TabIndex = 2;
            this.slider1.Text = "24 snapshots";
            this.slider1.Value = 24;
            this.slider1.ValueChanged += new System.EventHandler(this.slider1_ValueChanged);
            // 
            // expandablePanel_Status
            // 
            this.expandablePanel_Status.CanvasColor = System.Drawing.SystemColors.Control;
            this.expandablePanel_Status.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.expandablePanel_Status.Controls.Add(this.txtStatus);
            this.expandablePanel_Status.Dock = System.Windows.Forms.DockStyle.Fill;
            this.expandablePanel_Status.ExpandOnTitleClick = true;
            this.expandablePanel_Status.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.expandablePanel_Status.Location = new System.Drawing.Point(0, 0);
            this.expandablePanel_Status.Name = "expandablePanel_Status";
            this.expandablePanel_Status.Padding = new System.Windows.Forms.Padding(1);
            this.expandablePanel_Status.Size = new System.Drawing.Size(790, 128);
            this.expandablePanel_Status.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.expandablePanel_Status.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.expandablePanel_Status.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.expandablePanel_Status.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.expandablePanel_Status.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.expandablePanel_Status.Style.GradientAngle = 90;
            this.expandablePanel_Status.TabIndex = 13;
            this.expandablePanel_Status.TitleStyle.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.expandablePanel_Status.TitleStyle.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.expandablePanel_Status.TitleStyle.Border = DevComponents.DotNetBar.eBorderType.RaisedInner;
            this.expandablePanel_Status.TitleStyle.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.expandablePanel_Status.TitleStyle.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.expandablePanel_Status.TitleStyle.GradientAngle = 90;
            this.expandablePanel_Status.TitleStyle.MarginLeft = 10;
            this.expandablePanel_Status.TitleText = "Details";
            this.expandablePanel_Status.ExpandedChanged += new DevComponents.DotNetBar.ExpandChangeEventHandler(this.expandablePanel_Status_ExpandedChanged);
            // 
            // txtStatus
            // 
            this.txtStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtStatus.Location = new System.Drawing.Point(1, 27);
            this.txtStatus.Multiline = true;
            this.txtStatus.Name = "txtStatus";
            this.txtStatus.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtStatus.Size = new System.Drawing.Size(788, 100);
            this.txtStatus.TabIndex = 0;
            this.txtStatus.WordWrap = false;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.splitContainer1);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBottom.Location = new System.Drawing.Point(0, 289);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Padding = new System.Windows.Forms.Padding(6, 3, 6, 6);
            this.panelBottom.Size = new System.Drawing.Size(802, 428);
            this.panelBottom.TabIndex = 17;
            // 
            // tmrSelectionChanged
            // 
            this.tmrSelectionChanged.Interval = 150;
            this.tmrSelectionChanged.Tick += new System.EventHandler(this.tmrSelectionChanged_Tick);
            // 
            // Main_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(802, 717);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelMiddle);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Main_Form";
            this.Text = "Space Trends (Community Technology Preview)";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_Form_FormClosing);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.Main_Form_KeyUp);
            this.Controls.SetChildIndex(this.panelTop, 0);
            this.Controls.SetChildIndex(this.panelMiddle, 0);
            this.Controls.SetChildIndex(this.panelBottom, 0);
            this.panelTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTitle)).EndInit();
            this.panelMiddle.ResumeLayout(false);
            this.groupInput.ResumeLayout(false);
            this.contextMenuListview.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.expandablePanel_Graph.ResumeLayout(false);
            this.panelEx1.ResumeLayout(false);
            this.expandablePanel_Status.ResumeLayout(false);
            this.expandablePanel_Status.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }


}
