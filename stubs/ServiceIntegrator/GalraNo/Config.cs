// Stand-in for the host framework's settings.
namespace GalraNo.ManagedServiceIntegrator.Framework
{
    public static class Config
    {
        public static bool DevEnvironment { get; set; }
    }
}
