// Stand-in for the host framework's module interface: the host calls Run for each task.
using ManagedServiceIntegrator.Framework.Messages;

namespace ManagedServiceIntegrator.Framework.Interfaces
{
    public interface IModule
    {
        void Run(TaskData taskData, string connString, bool obscure);
    }
}
