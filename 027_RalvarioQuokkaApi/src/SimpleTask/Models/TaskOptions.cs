using System;

namespace Ralvario.Quokka.SimpleTask.Models
{
    /// <summary>
    /// One scheduled task: the job class Quartz runs, its name and group (the job key), and how
    /// often it fires.
    /// </summary>
    public class TaskOptions
    {
        public string taskName { get; set; }

        public string groupName { get; set; }

        public Type jobType { get; set; }

        /// <summary>
        /// Seconds between two firings; the first firing is at once.
        /// </summary>
        public int intervalSeconds { get; set; }
    }
}
