namespace Melretro.PointAdmin.Common.TaskScheduler
{
    /// <summary>
    /// The scheduled tasks of one computer, as <see cref="Scheduler"/> holds them. Only the
    /// target computer is kept; no task is read or written.
    /// </summary>
    public class TaskList
    {
        private string m_sTargetComputer;

        public TaskList()
        {
        }

        /// <summary>
        /// Name of the computer whose tasks these are; null means the local computer.
        /// </summary>
        public string TargetComputer
        {
            get { return m_sTargetComputer; }
            set { m_sTargetComputer = value; }
        }
    }
}
