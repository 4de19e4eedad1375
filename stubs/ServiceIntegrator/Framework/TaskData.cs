// Stand-in for the task message the host framework hands to a module.
namespace ManagedServiceIntegrator.Framework.Messages
{
    public class TaskData
    {
        // The host builds a task from its queue record; the stand-in takes the values through
        // the properties.
        public TaskData(object record)
        {
        }

        public string TaskType { get; set; }
        public string Etc { get; set; }
    }
}
