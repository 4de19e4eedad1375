// Stand-in for the host framework's module interface: the host calls Run for each task.
using GalraNo.ManagedServiceIntegrator.Framework.Messages;

namespace GalraNo.ManagedServiceIntegrator.Framework.Interfaces
{
    public interface IModule
    {
        void Run(TaskData taskData, string connString, bool obscure);
    }
}
