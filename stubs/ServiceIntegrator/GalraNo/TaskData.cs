// Stand-in for the task message the host framework hands to a module.
using System;

namespace GalraNo.ManagedServiceIntegrator.Framework.Messages
{
    public class TaskData
    {
        // The host builds a task from its queue record; the stand-in takes the values through
        // the properties.
        public TaskData(object record)
        {
        }

        public string ClientName { get; set; }
        public int TaskId { get; set; }
        public string QueryOverride { get; set; }
        public string TaskType { get; set; }
        public string Etc { get; set; }
        public DateTime ExtractDate { get; set; }
        public Version VersionNumber { get; set; }
        public long ExecutionTime { get; set; }
    }
}
