/*
 * Turns failures from the native layer into exceptions. HandleError reads the errors recorded in a
 * native error context, converts them through ToErrors into OracleError objects with "ORA-"
 * messages, and throws an OracleException carrying them. When no errors were recorded, it uses the
 * message kept for the error code instead. OracleErrorCollection holds the errors in order, and
 * the exception derives its Number and Message from it. The exception also carries a data source,
 * a procedure and a recoverable flag, and serializes its errors, data source and procedure.
 */
using System;
using System.Collections;
using System.Data.Common;
using System.Runtime.Serialization;
using System.Text;
using OracleInternal.Common;

namespace Oracle.DataAccess.Client {
    /// <summary>One error reported by the database or the driver.</summary>
    [Serializable]
    public sealed class OracleError {
        /// <summary>Error codes the driver raises for access tokens.</summary>
        internal enum ErrorCode {
            InvalidDbToken = 25707,
            DbTokenExpired = 25708
        }

        internal int m_number;
        internal string m_message;
        internal string m_source;
        internal string m_dataSource;
        internal string m_procedure;
        /// <summary>
        /// Starts at -1.
        /// </summary>
        internal int m_arrayBindIndex = -1;

        internal OracleError(int number, string message, string source, string dataSource, string procedure) {
            m_number = number;
            m_message = message;
            m_source = source;
            m_dataSource = dataSource;
            m_procedure = procedure;
        }

        public int Number { get { return m_number; } }
        public string Message { get { return m_message; } }
        public string Source { get { return m_source; } }
        public string DataSource { get { return m_dataSource; } }
        public string Procedure { get { return m_procedure; } }
        public int ArrayBindIndex { get { return m_arrayBindIndex; } }

        public override string ToString() {
            // Gives just the message, which already holds the error number when built by ToErrors.
            return m_message;
        }
    }

    /// <summary>The errors of an OracleException, as the list the developer tools read.</summary>
    [Serializable]
    public sealed class OracleErrorCollection : ArrayList {
        internal OracleErrorCollection() {
        }

        internal void Add(OracleError err) {
            base.Add(err);
        }

        /// <summary>
        /// The typed indexer hides ArrayList's indexer, is read-only and casts each item to
        /// OracleError.
        /// </summary>
        public new OracleError this[int index] { get { return (OracleError)base[index]; } }
        public void CopyTo(OracleError[] array, int index) { base.CopyTo(array, index); }
    }

    /// <summary>An error or errors the database or the driver reported.</summary>
    [Serializable]
    public sealed class OracleException : DbException {
        OracleErrorCollection m_errors = new OracleErrorCollection();
        string m_dataSource;
        string m_procedure;
        bool m_isRecoverable;

        /// <summary>
        /// With only a code, data source and procedure are empty and the message comes from the
        /// resource manager.
        /// </summary>
        internal OracleException(int errCode)
            : this(errCode, String.Empty, String.Empty, OpoErrResManager.GetErrorMesg(errCode)) {
        }

        internal OracleException(int errCode, string dataSrc, string procedure, string errMsg)
            : this(errCode, dataSrc, procedure, errMsg, 0) {
        }

        internal OracleException(OracleError.ErrorCode errCode, string dataSrc, string procedure, string errMsg)
            : this((int)errCode, dataSrc, procedure, errMsg, 0) {
        }

        internal OracleException(int errCode, string dataSrc, string procedure, string errMsg, int isRecoverable)
            : base(errMsg) {
            m_dataSource = dataSrc;
            m_procedure = procedure;
            // Any non-zero isRecoverable makes the flag true.
            m_isRecoverable = isRecoverable != 0;
            // The single error gets the same code, message, data source and procedure as the
            // exception, and HResult takes the code too.
            m_errors.Add(new OracleError(errCode, errMsg, ClientVersion.Name, dataSrc, procedure));
            HResult = errCode;
        }

        /// <summary>
        /// The base message is the first error's message, or empty when there are none.
        /// </summary>
        internal OracleException(OracleErrorCollection errors, string dataSrc, string procedure, int isRecoverable)
            : base(errors.Count > 0 ? errors[0].Message : String.Empty) {
            m_errors = errors;
            m_dataSource = dataSrc;
            m_procedure = procedure;
            m_isRecoverable = isRecoverable != 0;
        }

        private OracleException(SerializationInfo info, StreamingContext context) : base(info, context) {
            // Restores the three values GetObjectData writes, under the same names.
            m_errors = (OracleErrorCollection)info.GetValue("Errors", typeof(OracleErrorCollection));
            m_dataSource = info.GetString("DataSource");
            m_procedure = info.GetString("Procedure");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            base.GetObjectData(info, context);
            info.AddValue("Errors", m_errors, typeof(OracleErrorCollection));
            info.AddValue("DataSource", m_dataSource);
            info.AddValue("Procedure", m_procedure);
        }

        /// <summary>
        /// Returns the first error's code, or 0 when there are no errors.
        /// </summary>
        public int Number { get { return m_errors.Count > 0 ? m_errors[0].Number : 0; } }
        public OracleErrorCollection Errors { get { return m_errors; } }
        public string DataSource { get { return m_dataSource; } }
        public string Procedure { get { return m_procedure; } }
        public bool IsRecoverable { get { return m_isRecoverable; } }
        public override string Source { get { return ClientVersion.Name; } }

        public override string Message {
            get {
                // One error gives its message and none gives the base message; several are joined
                // by newlines, so "A" and "B" give "A\nB".
                if (m_errors.Count <= 1)
                    return m_errors.Count == 1 ? m_errors[0].Message : base.Message;
                StringBuilder sb = new StringBuilder();
                foreach (OracleError e in m_errors) {
                    if (sb.Length > 0)
                        sb.Append("\n");
                    sb.Append(e.Message);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Raises the error of a failed call: the errors the native layer recorded in opsErrCtx
        /// when there are any, else the message of errCode. The driver's own (negative) codes
        /// are usage errors and raise InvalidOperationException.
        /// </summary>
        internal static void HandleError(int errCode, OracleConnection con, IntPtr opsErrCtx, object src, object obj) {
            // Both public-facing overloads treat the error as not recoverable.
            HandleError(errCode, con, opsErrCtx, 0);
        }

        internal static void HandleError(int errCode, OracleConnection con, IntPtr opsErrCtx, object src) {
            HandleError(errCode, con, opsErrCtx, 0);
        }

        internal static void HandleError(int errCode, OracleConnection con, object src, int isRecoverable) {
            // Passing IntPtr.Zero means no native errors are read, so only the message for errCode
            // is used.
            HandleError(errCode, con, IntPtr.Zero, isRecoverable);
        }

        static void HandleError(int errCode, OracleConnection con, IntPtr opsErrCtx, int isRecoverable) {
            // SUCCESS raises nothing, so callers can pass any return code through.
            if (errCode == ErrRes.SUCCESS)
                return;
            string dataSource = con != null ? con.m_dataSource : String.Empty;
            // Without a context the list is empty, and the code's own message is used.
            OpsError[] opsErrors = opsErrCtx != IntPtr.Zero ? OpsErr.GetErrors(opsErrCtx) : new OpsError[0];
            if (opsErrors.Length == 0) {
                // A negative code with no recorded errors becomes InvalidOperationException, not
                // OracleException.
                if (errCode < 0)
                    throw new InvalidOperationException(OpoErrResManager.GetErrorMesg(errCode));
                throw new OracleException(errCode, dataSource, String.Empty, OpoErrResManager.GetErrorMesg(errCode), isRecoverable);
            }
            // The recorded errors are cleared after being read and before the throw.
            OpsErr.Clear(opsErrCtx);
            throw new OracleException(ToErrors(opsErrors, dataSource), dataSource, String.Empty, isRecoverable);
        }

        /// <summary>The native layer's errors (or warnings) as OracleErrors.</summary>
        internal static OracleErrorCollection ToErrors(OpsError[] opsErrors, string dataSource) {
            OracleErrorCollection errors = new OracleErrorCollection();
            // Each message gets the number padded to five digits: number 12 with message "x" gives
            // "ORA-00012: x".
            foreach (OpsError e in opsErrors)
                errors.Add(new OracleError(e.Number, String.Format("ORA-{0:D5}: {1}", e.Number, e.Message), ClientVersion.Name, dataSource, String.Empty));
            return errors;
        }
    }
}
