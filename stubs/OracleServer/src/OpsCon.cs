// Stand-in of the native client layer: connection calls (OpsCon, OpsConEx) and local
// transactions (OpsDTCTxn). A connection context is an Npgsql session on the database stand-in.
using System;
using System.Data;
using Npgsql;

namespace Oracle.DataAccess.Client
{
    /// <summary>The session behind an opsConCtx.</summary>
    internal class OpsSession
    {
        internal NpgsqlConnection Connection;
        internal NpgsqlTransaction Transaction;
        /// <summary>The session's error context, where calls without one of their own report.</summary>
        internal IntPtr ErrCtx;
        /// <summary>Warnings (notices) the server sent since they were last taken.</summary>
        internal System.Collections.Generic.List<OpsError> Notices = new System.Collections.Generic.List<OpsError>();
    }

    internal static unsafe class OpsCon
    {
        internal static void AllocValCtx(ref OpoConValCtx* pValCtx)
        {
            pValCtx = (OpoConValCtx*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(OpoConValCtx));
            *pValCtx = new OpoConValCtx();
        }

        internal static void FreeValCtx(ref OpoConValCtx* pValCtx)
        {
            if (pValCtx != (OpoConValCtx*)0)
                System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)pValCtx);
            pValCtx = (OpoConValCtx*)0;
        }

        /// <summary>
        /// Opens a session for refCtx.userID/password on refCtx.dataSource. The data source is an
        /// easy-connect string host[:port][/service]; the service is the stand-in's database. An
        /// empty data source or a net service name means the stand-in from the settings.
        /// Returns 0 or the error number; the error is in opsErrCtx.
        /// </summary>
        internal static int Open(ref IntPtr opsConCtx, ref IntPtr opsErrCtx, OpoConValCtx* pValCtx, OpoConRefCtx refCtx)
        {
            if (opsErrCtx == IntPtr.Zero)
                opsErrCtx = OpsErr.AllocErrCtx();

            string host = OpsSettings.Host, database = OpsSettings.Database;
            int port = OpsSettings.Port;
            string ds = refCtx.dataSource;
            if (!String.IsNullOrEmpty(ds) && (ds.IndexOf('/') >= 0 || ds.IndexOf(':') >= 0))
            {
                string hostPort = ds.TrimStart('/');
                int slash = hostPort.IndexOf('/');
                if (slash >= 0)
                {
                    database = hostPort.Substring(slash + 1);
                    hostPort = hostPort.Substring(0, slash);
                }
                int colon = hostPort.IndexOf(':');
                if (colon >= 0)
                {
                    port = int.Parse(hostPort.Substring(colon + 1));
                    hostPort = hostPort.Substring(0, colon);
                }
                if (hostPort.Length > 0)
                    host = hostPort;
            }

            NpgsqlConnectionStringBuilder sb = new NpgsqlConnectionStringBuilder();
            sb.Host = host;
            sb.Port = port;
            sb.Database = database;
            // Oracle takes an unquoted user name in any case (SCOTT is scott); PostgreSQL's role
            // names fold to lower case.
            string user = refCtx.userID;
            sb.Username = user != null && user.Length > 1 && user[0] == '"' && user[user.Length - 1] == '"' ? user.Substring(1, user.Length - 2) : user?.ToLowerInvariant();
            sb.Password = refCtx.password;
            sb.Pooling = false;   // the driver pools
            if (pValCtx->ConnectionTimeout > 0)
                sb.Timeout = pValCtx->ConnectionTimeout;

            NpgsqlConnection con = new NpgsqlConnection(sb.ConnectionString);
            try
            {
                con.Open();
            }
            catch (Exception e)
            {
                con.Dispose();
                pValCtx->SessionBegin = 0;
                int err = OpsErr.SetError(opsErrCtx, e);
                pValCtx->OpsConOpenExResult = err;
                return err;
            }

            // orafce's VARCHAR2/NVARCHAR2 (the types of columns made from Oracle DDL) read as text
            foreach (string type in new[] { "oracle.varchar2", "oracle.nvarchar2" })
            {
                try { con.TypeMapper.AddMapping(new Npgsql.TypeMapping.NpgsqlTypeMappingBuilder { PgTypeName = type, TypeHandlerFactory = new Npgsql.TypeHandlers.TextHandlerFactory() }.Build()); }
                catch (ArgumentException) { }   // a database without orafce has no such type
            }

            OpsSession session = new OpsSession { Connection = con, ErrCtx = opsErrCtx };
            con.Notice += (sender, e) => { lock (session.Notices) session.Notices.Add(OpsErr.ToError(e.Notice)); };
            opsConCtx = OpsHandles.Alloc(session);
            string[] parts = OpsSettings.ServerVersion.Split('.');
            pValCtx->MajorVersion = parts.Length > 0 ? int.Parse(parts[0]) : 0;
            pValCtx->MinorVersion = parts.Length > 1 ? int.Parse(parts[1]) : 0;
            pValCtx->PatchSetVersion = parts.Length > 3 ? int.Parse(parts[3]) : 0;
            pValCtx->sessid = con.ProcessID;
            pValCtx->serial = 1;
            pValCtx->SessionBegin = 1;
            pValCtx->OpsConOpenExResult = 0;
            refCtx.serverVersion = OpsSettings.ServerVersion;
            refCtx.dbName = database;
            refCtx.instanceName = database;
            refCtx.serviceName = database;
            refCtx.hostName = host;
            return 0;
        }

        internal static void Close(ref IntPtr opsConCtx, ref IntPtr opsErrCtx, OpoConValCtx* pValCtx, OpoConRefCtx refCtx)
        {
            OpsSession s = OpsHandles.Get<OpsSession>(opsConCtx);
            if (s != null && s.Connection != null)
            {
                s.Connection.Dispose();
                s.Connection = null;
            }
        }

        internal static void Dispose(ref IntPtr opsConCtx, ref IntPtr opsErrCtx, ref OpoConValCtx* pValCtx, OpoConRefCtx refCtx)
        {
            Close(ref opsConCtx, ref opsErrCtx, pValCtx, refCtx);
            OpsHandles.Free(ref opsConCtx);
            OpsHandles.Free(ref opsErrCtx);
            FreeValCtx(ref pValCtx);
        }

        internal static int OpenUsingExtProcContext(IntPtr pOciSvcCtx, ref IntPtr opsConCtx, ref IntPtr opsErrCtx, OpoConValCtx* pValCtx, ref OpoConRefCtx refCtx)
        {
            // The session that called the external procedure: the stand-in's user.
            refCtx.userID = OpsSettings.User;
            refCtx.password = OpsSettings.Password;
            refCtx.dataSource = null;
            int ret = Open(ref opsConCtx, ref opsErrCtx, pValCtx, refCtx);
            refCtx.password = null;
            return ret;
        }

        /// <summary>1 when the session answers, else 0.</summary>
        internal static int GetServerStatus(IntPtr opsConCtx, IntPtr opsErrCtx, out int status)
        {
            OpsSession s = OpsHandles.Get<OpsSession>(opsConCtx);
            status = (s != null && s.Connection != null && s.Connection.State == ConnectionState.Open) ? 1 : 0;
            return 0;
        }

        internal static int GetStatementCacheSize(IntPtr opsConCtx, IntPtr opsErrCtx, out int size)
        {
            size = 0;
            return 0;
        }

        // Application continuity, TAF, sharding, charset, translation profiles and array poolers
        // are features of the Oracle client the stand-in has not: they report "off".
        internal static int IsACEnabled(IntPtr opsConCtx, IntPtr opsErrCtx, out int enabled) { enabled = 0; return 0; }
        internal static int RequestBegin(IntPtr opsConCtx, IntPtr opsErrCtx) { return 0; }
        internal static int GetCharsetInfo(IntPtr opsConCtx, IntPtr opsErrCtx) { return 0; }
        internal static int EnableShardFlag(IntPtr opsConCtx) { return 0; }
        internal static int SetFetchArrayGetFuncPtr(IntPtr opsConCtx, object f) { return 0; }
        internal static int SetDescArrayGetFuncPtr(IntPtr opsConCtx, object f) { return 0; }
        internal static int SetDescArrayPutFuncPtr(IntPtr opsConCtx, object f) { return 0; }
        internal static int GetSqlTranslationProfile(IntPtr opsConCtx, IntPtr opsErrCtx, out string profile) { profile = null; return 0; }
    }

    internal static class OpsConEx
    {
        /// <summary>1 when the session has an open local transaction.</summary>
        internal static int IsInLocalTxn(IntPtr opsConCtx, IntPtr opsErrCtx)
        {
            OpsSession s = OpsHandles.Get<OpsSession>(opsConCtx);
            return (s != null && s.Transaction != null) ? 1 : 0;
        }
    }

    /// <summary>Local transactions of a session.</summary>
    internal static class OpsDTCTxn
    {
        internal static int LocalTxnStart(IntPtr opsConCtx, out IntPtr errorHandle)
        {
            return Run(opsConCtx, out errorHandle, s => s.Transaction = s.Connection.BeginTransaction());
        }

        internal static int LocalTxnCommit(IntPtr opsConCtx, out IntPtr errorHandle)
        {
            return Run(opsConCtx, out errorHandle, s => { if (s.Transaction != null) s.Transaction.Commit(); s.Transaction = null; });
        }

        internal static int LocalTxnAbort(IntPtr opsConCtx, out IntPtr errorHandle)
        {
            return Run(opsConCtx, out errorHandle, s => { if (s.Transaction != null) s.Transaction.Rollback(); s.Transaction = null; });
        }

        static int Run(IntPtr opsConCtx, out IntPtr errorHandle, Action<OpsSession> a)
        {
            errorHandle = IntPtr.Zero;
            OpsSession s = OpsHandles.Get<OpsSession>(opsConCtx);
            try
            {
                a(s);
                return 0;
            }
            catch (Exception e)
            {
                if (s != null && s.Transaction != null && s.Transaction.IsCompleted)
                    s.Transaction = null;
                errorHandle = s != null ? s.ErrCtx : IntPtr.Zero;
                return OpsErr.SetError(errorHandle, e);
            }
        }
    }
}
