/*
 * Turns the driver's error codes into message text. ErrRes names the negative codes of the
 * driver's own errors. OpoErrResManager looks a code up in a fixed table, falls back to a generic
 * text, and then fills {0}-style placeholders from the given arguments. MELTALINResourceManager
 * answers a few extra codes itself and passes every other code to OpoErrResManager.
 */
using System;
using System.Collections.Generic;

namespace Oracle.DataAccess.Client {
    /// <summary>The driver's own error codes (negative) and the server's it raises itself.</summary>
    internal static class ErrRes {
        /// <summary>
        /// OracleCommand compares native return codes with this value.
        /// </summary>
        internal const int SUCCESS = 0;
        internal const int INT_ERR = -3000;
        internal const int CON_CLOSED = -3001;
        internal const int CON_ALREADY_OPEN = -3002;
        internal const int CON_STR_NOT_UPDATABLE = -3003;
        internal const int CON_REOPENED = -3004;
        internal const int CON_MTS_ENLIST_FAIL = -3005;
        internal const int OBJECT_CLOSED = -3006;
        internal const int MELTALIN_INVALID_VALUE = -3007;
        internal const int MELTALIN_OCI_AUTO_TUNING_INCOMPATIBLE = -3008;
        internal const int CLR_NOTSUPPORTED_DOTNET_SP = -3009;
        internal const int CLR_NOTSUPPORTED_NONORACLR_THREAD = -3010;
        internal const int CLR_NOTSUPPORTED_CTX_CONN = -3011;
        internal const int CLR_CTX_CONN_OPENED_ALREADY = -3012;
        internal const int CMD_NO_CONNECTION = -3013;
        internal const int CMD_TEXT_EMPTY = -3014;
        internal const int RDR_CLOSED = -3015;
        internal const int RDR_NO_DATA = -3016;
        internal const int TXN_COMPLETED = -3017;
        internal const int PRM_NOT_FOUND = -3018;
        internal const int CON_STR_INVALID_KEYWORD = -3019;
    }

    /// <summary>Messages of the driver's error codes; {0}, {1} take the given values.</summary>
    internal static class OpoErrResManager {
        /// <summary>
        /// Keys are either ErrRes values or positive server numbers. The table is only read after
        /// construction, so concurrent lookups need no lock.
        /// </summary>
        static readonly Dictionary<int, string> s_msgs = new Dictionary<int, string> {
            { ErrRes.INT_ERR, "Internal error" },
            { ErrRes.CON_CLOSED, "Connection must be open for this operation" },
            { ErrRes.CON_ALREADY_OPEN, "Connection is already open" },
            { ErrRes.CON_STR_NOT_UPDATABLE, "Connection string cannot be changed while the connection is open" },
            { ErrRes.CON_REOPENED, "Connection was closed and reopened since the object was created" },
            { ErrRes.CON_MTS_ENLIST_FAIL, "Unable to enlist in a distributed transaction" },
            { ErrRes.OBJECT_CLOSED, "Object is closed" },
            { ErrRes.MELTALIN_INVALID_VALUE, "Invalid value: {0}" },
            { ErrRes.MELTALIN_OCI_AUTO_TUNING_INCOMPATIBLE, "Self Tuning cannot be used while statement cache auto-tuning is on" },
            { ErrRes.CLR_NOTSUPPORTED_DOTNET_SP, "Not supported in a .NET stored procedure" },
            { ErrRes.CLR_NOTSUPPORTED_NONORACLR_THREAD, "Context connection is available only inside the database's .NET host" },
            { ErrRes.CLR_NOTSUPPORTED_CTX_CONN, "Not supported on a context connection" },
            { ErrRes.CLR_CTX_CONN_OPENED_ALREADY, "A context connection is already open" },
            { ErrRes.CMD_NO_CONNECTION, "Connection property has not been set" },
            { ErrRes.CMD_TEXT_EMPTY, "CommandText has not been set" },
            { ErrRes.RDR_CLOSED, "Invalid operation: the OracleDataReader is closed" },
            { ErrRes.RDR_NO_DATA, "Invalid operation: there is no current row" },
            { ErrRes.TXN_COMPLETED, "The transaction has already been committed or rolled back" },
            { ErrRes.PRM_NOT_FOUND, "Parameter not found: {0}" },
            { ErrRes.CON_STR_INVALID_KEYWORD, "Invalid connection string attribute: {0}" },
            { -1054, "A connection cannot be opened inside a transaction scope when UseDotNetAPIForPromotion is false" },
            { -7501, "{0} must be set when {1} is set" },
            { 1031, "ORA-01031: insufficient privileges" },
            { 3113, "ORA-03113: end-of-file on communication channel" },
            { 25707, "ORA-25707: The token is invalid." },
            { 25708, "ORA-25708: The token has expired." },
        };

        internal static string GetErrorMesg(int code) {
            return GetErrorMesg(code, null);
        }

        internal static string GetErrorMesg(int code, string[] args) {
            string msg;
            if (!s_msgs.TryGetValue(code, out msg))
                msg = code > 0 ? String.Format("ORA-{0:D5}", code) : "Error " + code;
            if (args != null && args.Length > 0)
                msg = String.Format(msg, args);
            return msg;
        }

        internal static string GetErrorMesgWithErrCode(OracleError.ErrorCode code) {
            // The enum's numeric value is used directly as the lookup code.
            return GetErrorMesg((int)code);
        }
    }

    internal static class MELTALINResourceStringConstants {
        /// <summary>
        /// Outside the ErrRes range; only MELTALINResourceManager has text for it.
        /// </summary>
        internal const int CON_ALREADY_TXNED = -3100;
    }

    internal static class MELTALINResourceManager {
        internal static string GetErrorMesg(int code) {
            switch (code) {
                case MELTALINResourceStringConstants.CON_ALREADY_TXNED:
                    return "Connection is already part of a local or a distributed transaction";
                case 50131:
                    return "The identifier or literal could not be enquoted";
                default:
                    // Codes it does not know get the OpoErrResManager text. OpoErrResManager alone
                    // would turn -3100 into "Error -3100".
                    return OpoErrResManager.GetErrorMesg(code);
            }
        }
    }
}
