// Stand-in of the native client layer: error reporting. Turns what PostgreSQL (through Npgsql)
// reports into the numbered errors the driver raises as OracleException; the text is the
// server's own message.
using System;
using System.Net.Sockets;
using Npgsql;

namespace Oracle.DataAccess.Client
{
    internal static class OpsErr
    {
        /// <summary>Errors recorded in an error context by the last failed call.</summary>
        internal static OpsError[] GetErrors(IntPtr opsErrCtx)
        {
            OpsErrCtx ctx = OpsHandles.Get<OpsErrCtx>(opsErrCtx);
            return ctx == null ? new OpsError[0] : ctx.Errors.ToArray();
        }

        internal static IntPtr AllocErrCtx()
        {
            return OpsHandles.Alloc(new OpsErrCtx());
        }

        /// <summary>Records the error in the context and returns its number.</summary>
        internal static int SetError(IntPtr opsErrCtx, Exception e)
        {
            OpsError err = ToError(e);
            OpsErrCtx ctx = OpsHandles.Get<OpsErrCtx>(opsErrCtx);
            if (ctx != null)
            {
                ctx.Errors.Clear();
                ctx.Errors.Add(err);
            }
            return err.Number;
        }

        internal static void Clear(IntPtr opsErrCtx)
        {
            OpsErrCtx ctx = OpsHandles.Get<OpsErrCtx>(opsErrCtx);
            if (ctx != null)
                ctx.Errors.Clear();
        }

        internal static OpsError ToError(PostgresNotice n)
        {
            return new OpsError { Number = MapSqlState(n.SqlState), Message = n.MessageText, Source = n.SqlState };
        }

        static OpsError ToError(Exception e)
        {
            PostgresException pe = e as PostgresException;
            if (pe != null)
                return new OpsError { Number = MapSqlState(pe.SqlState), Message = pe.MessageText, Source = pe.SqlState };

            // Connection failures: no server listening at the data source.
            for (Exception x = e; x != null; x = x.InnerException)
                if (x is SocketException)
                    return new OpsError { Number = 12541, Message = x.Message, Source = "TNS" };

            return new OpsError { Number = 3113, Message = e.Message, Source = e.GetType().Name };
        }

        /// <summary>SQLSTATE of the stand-in server to the Oracle error number of the same fault.</summary>
        static int MapSqlState(string sqlState)
        {
            switch (sqlState)
            {
                case "28P01":
                case "28000": return 1017;   // invalid username/password; logon denied
                case "3D000": return 12514;  // service (database) not known
                case "42P01": return 942;    // table or view does not exist
                case "42703": return 904;    // invalid identifier
                case "42601": return 900;    // invalid SQL statement
                case "42883": return 904;    // unknown function
                case "23505": return 1;      // unique constraint violated
                case "23502": return 1400;   // cannot insert NULL
                case "23503": return 2291;   // integrity constraint violated
                case "22012": return 1476;   // divisor is equal to zero
                case "42501": return 1031;   // insufficient privileges
                case "57014": return 1013;   // user requested cancel
                case "25P02": return 1002;   // current transaction aborted
                default: return 604;         // error at recursive SQL level (other server error)
            }
        }
    }
}
