using AbStartup.Enums;

namespace AbStartup.Models
{
    /// <summary>
    /// A scheduled task that starts a program at boot or logon; a deactivated one is a disabled task.
    /// </summary>
    public class TaskSchedulerEntry : AutostartEntry
    {
        private readonly object _folder;
        private readonly object _task;

        internal TaskSchedulerEntry(object folder, object task, string name, string path, string arguments)
            : base(name, path, arguments)
        {
            _folder = folder;
            _task = task;
            TaskSchedulerFolderPath = (string)TaskSchedulerReader.Get(folder, "Path");
            Status = (bool)TaskSchedulerReader.Get(task, "Enabled") ? Status.Activated : Status.Deactivated;
        }

        public override Location Location => Location.TASKSCHEDULER;

        /// <summary>
        /// The task's folder in the Task Scheduler, e.g. <c>\Microsoft\Windows</c>.
        /// </summary>
        public string TaskSchedulerFolderPath { get; }

        public override void Delete()
        {
            TaskSchedulerReader.Call(_folder, "DeleteTask", Name, 0);
        }

        public override void ChangeStatus(Status status)
        {
            if (status != Status.Delayed)
            {
                TaskSchedulerReader.Set(_task, "Enabled", status == Status.Activated);
                Status = status;
            }
        }
    }
}
