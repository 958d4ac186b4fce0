namespace Melretro.PointAdmin.SpaceTrends
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using System.Windows.Forms;
    using BBS.TracerX;

    /// <summary>
    /// Runs one size gathering for a SiteInfo on a thread-pool thread and hands the filled-in
    /// SiteInfo back to the form's UI thread.
    /// </summary>
    class ThreadGatherSpaceStats
    {
        #region Browsable, NonSerialized

        protected static readonly Logger Log = Logger.GetLogger("ThreadGatherSpaceStats");

        #endregion

        #region Private members

        private Main_Form ParentForm;

        // used to store thread status information from another class.
        private bool m_ThreadRunning = false;

        // Private members to manage thread safe access to member variables
        private object ThreadRunningLock = new Object();

        #endregion

        #region Constructors

        public ThreadGatherSpaceStats(Main_Form parentForm)
        {
            ParentForm = parentForm;
        }

        #endregion

        #region Thread Safe accessor properties

        /// <summary>
        /// Set true before work is queued and false when the worker ends, including after an
        /// exception, so the form can poll it.
        /// </summary>
        public bool ThreadRunning
        {
            get
            {
                bool ReturnValue;
                lock (ThreadRunningLock)
                {
                    Trace.WriteLine("ThreadRunning returning: " + m_ThreadRunning.ToString());
                    ReturnValue = m_ThreadRunning;
                }
                return ReturnValue;
            }
            set
            {
                lock (ThreadRunningLock)
                {
                    Trace.WriteLine("ThreadRunning set to : " + value.ToString());
                    m_ThreadRunning = value;
                }
            }
        }

        #endregion

        #region Delegate

        // used to delegate work to the main thread after a background thread completes.
        public delegate void WorkerThreadDoneDelegate(object parm);

        #endregion

        #region begin gathering statistics

        internal void StartGathering(object oSiteInfo)
        {
            // Set before queuing so a poll straight after StartGathering cannot see false while
            // the work item is still waiting.
            ThreadRunning = true; // thread safe accessor

            object[] parms = new object[1] { oSiteInfo };
            ThreadPool.QueueUserWorkItem(
                new WaitCallback(GatherSizeStatistics), parms);
        }

        #endregion
        #region GatherSizeStatistics

        private void GatherSizeStatistics(object parm)
        {
            using (Log.InfoCall())
            {
                try
                {
                    // if there is no thread name, name this thread
                    if(Thread.CurrentThread.Name == null)
					    Thread.CurrentThread.Name = "GatherSizeStatistics";

                    // parm is the one-element array built in StartGathering; any other shape
                    // throws and ends in the catch below.
                    object[] parms = parm as object[];
                    SiteInfo si = parms[0] as SiteInfo;

                    WebDocLibSpaceUsage webUsage = new WebDocLibSpaceUsage(si, ParentForm);

                    // The result goes into a copy: the row's SiteInfo keeps its saved size and time
                    // unless WorkerThreadDone takes the result, which it does not after an abort.
                    SiteInfo siResult = new SiteInfo();
                    siResult.FriendlyName = si.FriendlyName;
                    siResult.URL = si.URL;
                    siResult.AllSubsites = si.AllSubsites;
                    siResult.SpaceUsedMB = webUsage.GetSpaceUsed();
                    // Snapshot time is local time.
                    siResult.LastSnapshot = DateTime.Now;

                    // put this result back into the main thread
                    ParentForm.txtStatus.BeginInvoke(
                        new WorkerThreadDoneDelegate(
                            ParentForm.WorkerThreadDone), new object[]{siResult});
                }
                catch (Exception e)
                {
                    // On an exception WorkerThreadDone is never invoked, so the form receives no
                    // result for this site.
                    Log.ErrorFormat("Exception occurred: {0}", e);
                }

                ThreadRunning = false;
            }
        }

        #endregion
    }
}
