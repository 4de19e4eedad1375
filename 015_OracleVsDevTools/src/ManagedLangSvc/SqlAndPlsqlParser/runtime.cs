/*
 * Keeps one shared Runtime object whose two methods read system-wide memory figures, in bytes,
 * from the Windows "Memory" performance counters rather than figures for this process.
 */
namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    using System;
    using System.Diagnostics;

    using Microsoft.VisualStudio.Package;
    using Microsoft.VisualStudio.Shell.Interop;

    internal class Runtime
    {
        private static Runtime instance;
        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static Runtime getRuntime()
        {
            if (instance == null)
            {
                instance = new Runtime();
            }
            return instance;

        }

        public long totalMemory()
        {
            PerformanceCounter vPerfCounter = new PerformanceCounter("Memory", "Committed Bytes");
            return (long)vPerfCounter.NextValue();
        }

        public long freeMemory()
        {
            PerformanceCounter vPerfCounter = new PerformanceCounter("Memory", "Available Bytes");
            return (long)vPerfCounter.NextValue();
        }
    }
}
