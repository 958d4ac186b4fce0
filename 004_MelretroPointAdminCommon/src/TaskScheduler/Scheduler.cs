/*
 * Thin wrapper around one TaskList that exposes it and forwards the target computer name to it.
 */
namespace Melretro.PointAdmin.Common.TaskScheduler
{
    public class Scheduler
    {
        private readonly TaskList tasks; 

        public Scheduler()
        {
            tasks = new TaskList();
        }

        /// <summary>
        /// Sets the target computer after the list exists, since the property writes straight
        /// through to tasks.
        /// </summary>
        public Scheduler(string computer)
        {
            tasks = new TaskList();
            TargetComputer = computer;
        }

        public string TargetComputer
        {
            get
            {
                return tasks.TargetComputer;
            }
            set
            {
                tasks.TargetComputer = value;
            }
        }

        public TaskList Tasks
        {
            get { return tasks; }
        }
    }
}
