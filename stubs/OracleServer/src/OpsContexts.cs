// Stand-in of the native client layer (OraOps) of the unmanaged driver: the value and reference
// contexts it shares with the driver, the handle table behind the IntPtr contexts, and the
// settings that point it at the database stand-in (PostgreSQL 15 + orafce, see start.sh).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: InternalsVisibleTo("Oracle.DataAccess")]

namespace Oracle.DataAccess.Client
{
    /// <summary>Per-connection values shared with the native layer (lives in unmanaged memory).</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct OpoConValCtx
    {
        internal IntPtr newPassw;
        internal int bShardKeySet;
        internal int bShardGroupKeySet;
        internal int OpsConOpenExResult;
        internal int SessionBegin;
        internal int bIsRecoverable;
        internal int bIsTimesTen;
        internal int bCharSertInfoFetched;
        internal int MajorVersion;
        internal int MinorVersion;
        internal int PatchSetVersion;
        internal int ConSignature;
        internal int StmtCacheSize;
        internal int Enlist;
        internal int sessid;
        internal int serial;
        internal int PSPE;
        internal int DBAPrivilege;
        internal int ConnectionTimeout;
    }

    /// <summary>Per-connection references (strings) shared with the native layer.</summary>
    internal class OpoConRefCtx
    {
        internal object pITransaction;
        internal string userID;
        internal string password;
        internal string proxyUserId;
        internal string dataSource;
        internal string serverVersion;
        internal string instanceName = String.Empty;
        internal string serviceName = String.Empty;
        internal string dbName = String.Empty;
        internal string dbDomainName = String.Empty;
        internal string hostName = String.Empty;
        internal string ttOpsConOpenErrMssg = String.Empty;
        internal string clientID = String.Empty;
        internal string moduleName = String.Empty;
        internal string actionName = String.Empty;
        internal string clientInfo = String.Empty;
    }

    /// <summary>Where the database stand-in is: environment variables, localhost defaults.</summary>
    internal static class OpsSettings
    {
        internal static string Host => Env("ORACLE_STANDIN_HOST", "localhost");
        internal static int Port => int.Parse(Env("ORACLE_STANDIN_PORT", "5432"));
        internal static string Database => Env("ORACLE_STANDIN_DATABASE", "orcl");
        /// <summary>The session user of external procedure calls (context connections).</summary>
        internal static string User => Env("ORACLE_STANDIN_USER", "scott");
        internal static string Password => Env("ORACLE_STANDIN_PASSWORD", "tiger");
        /// <summary>The Oracle server version the driver reports.</summary>
        internal static string ServerVersion => Env("ORACLE_STANDIN_SERVER_VERSION", "19.0.0.0.0");

        static string Env(string name, string def)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return String.IsNullOrEmpty(v) ? def : v;
        }
    }

    /// <summary>Hands out the IntPtr contexts of the native API for managed objects.</summary>
    internal static class OpsHandles
    {
        internal static IntPtr Alloc(object o)
        {
            return GCHandle.ToIntPtr(GCHandle.Alloc(o));
        }

        internal static T Get<T>(IntPtr h) where T : class
        {
            if (h == IntPtr.Zero)
                return null;
            return GCHandle.FromIntPtr(h).Target as T;
        }

        internal static void Free(ref IntPtr h)
        {
            if (h != IntPtr.Zero)
                GCHandle.FromIntPtr(h).Free();
            h = IntPtr.Zero;
        }
    }

    /// <summary>One error as the native layer reports it.</summary>
    internal class OpsError
    {
        internal int Number;
        internal string Message;
        internal string Source;
    }

    /// <summary>Error context: the errors of the last failed call.</summary>
    internal class OpsErrCtx
    {
        internal List<OpsError> Errors = new List<OpsError>();
    }
}
