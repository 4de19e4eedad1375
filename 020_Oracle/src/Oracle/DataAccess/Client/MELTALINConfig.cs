/*
 * Initializes the native Oracle environment once and derives the trace flags from the configured
 * trace level.
 */
using OracleInternal.Common;

using System.EnterpriseServices;

namespace Oracle.DataAccess.Client
{
    internal class MELTALINConfig : OraTrace
    {
        static MELTALINConfig()
        {
            if (!OracleInit.bSetDllDirectoryInvoked)
            {
                // Skipped when the DLL directory setup has already run.
                OracleInit.Initialize();
            }
            InitTraceSettings();
        }

        internal static void InitTraceSettings()
        {
            // Any level above zero turns on both public and private tracing, and zero or less
            // turns both off; the other flags are not set here.
            if (ConfigBaseClass.m_TraceLevel > 0)
            {
                m_bTraceLevelPublic = m_bTraceLevelPrivate = true;
            }
            else
            {
                m_bTraceLevelPublic = m_bTraceLevelPrivate = false;
            }
        }

        internal static bool m_bTraceLevelPublic = false;
        internal static bool m_bTraceLevelPrivate = false;
        internal static bool m_bTraceLevelNetwork = false;
        internal static bool m_bTraceLevelSecure = false;
        internal static bool m_bTraceLevelPrivate_NoTrace = false;
    }
}
