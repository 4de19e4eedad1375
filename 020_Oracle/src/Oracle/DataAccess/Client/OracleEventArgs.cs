/*
 * Holds the small types the client exchanges with applications: event arguments for info messages,
 * failover, connection open, access-token refresh and adapter row updates; a credential; a
 * permission class; and a table of dependency checksums. Every secret handed in, whether a
 * SecureString password or a token array, ends up in an OracleOpaqueString. That class copies its
 * input and returns only copies, so outside code never holds its buffer and Clear can zero it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Permissions;

namespace Oracle.DataAccess.Client {
    /// <summary>Warnings the server sent with a successful call.</summary>
    public sealed class OracleInfoMessageEventArgs : EventArgs {
        internal OracleErrorCollection m_errors;
        internal string m_source;

        internal OracleInfoMessageEventArgs(OracleErrorCollection errors) {
            m_errors = errors;
            // Source is always the client's name.
            m_source = ClientVersion.Name;
        }

        public OracleErrorCollection Errors { get { return m_errors; } }
        /// <summary>
        /// Returns the first warning's message, or empty when there are no warnings.
        /// </summary>
        public string Message { get { return m_errors.Count > 0 ? m_errors[0].Message : String.Empty; } }
        public string Source { get { return m_source; } }
    }

    public sealed class OracleFailoverEventArgs : EventArgs {
        internal FailoverEvent m_failoverEvent;
        internal OracleFailoverEventArgs(FailoverEvent failoverEvent) { m_failoverEvent = failoverEvent; }
        public FailoverEvent FailoverEvent { get { return m_failoverEvent; } }
    }

    public delegate void OracleConnectionOpenEventHandler(OracleConnectionOpenEventArgs eventArgs);

    /// <summary>Passed to the handlers of OracleConnection.ConnectionOpen after each open.</summary>
    public sealed class OracleConnectionOpenEventArgs : EventArgs {
        /// <summary>
        /// The field is static, so one handler list serves every connection.
        /// </summary>
        internal static OracleConnectionOpenEventHandler s_connectionOpen;
        internal OracleConnection m_con;

        internal OracleConnectionOpenEventArgs(OracleConnection con) { m_con = con; }

        public string DataSource { get { return m_con.DataSource; } }
        /// <summary>
        /// Returns null when the connection holds no parsed connection-string data.
        /// </summary>
        public string UserId { get { return m_con.m_cs != null ? m_con.m_cs.m_userId : null; } }
        public string ServiceName { get { return m_con.ServiceName; } }
        public string InstanceName { get { return m_con.InstanceName; } }
    }

    public delegate void OracleRefreshAccessTokenEventHandler(OracleRefreshAccessTokenEventArgs eventArgs);

    /// <summary>Asks the application for a fresh access token; it sets one of the two.</summary>
    public sealed class OracleRefreshAccessTokenEventArgs : EventArgs {
        internal OracleAccessToken m_accessToken;
        internal OracleOpaqueString m_refreshedDbToken;
        internal OracleOpaqueString m_refreshedPrivateKey;
        internal OracleOpaqueString m_refreshedToken;

        /// <summary>
        /// The refreshed values start null; a handler fills them through SetDbToken or SetToken.
        /// </summary>
        internal OracleRefreshAccessTokenEventArgs(OracleAccessToken accessToken) { m_accessToken = accessToken; }

        public void SetDbToken(char[] dbToken, char[] privateKey) {
            // Both arrays are copied, so the caller may clear its own arrays once this returns; a
            // null array stores null.
            m_refreshedDbToken = OracleOpaqueString.NewOracleOpaqueString(dbToken);
            m_refreshedPrivateKey = OracleOpaqueString.NewOracleOpaqueString(privateKey);
        }

        public void SetToken(char[] token) {
            m_refreshedToken = OracleOpaqueString.NewOracleOpaqueString(token);
        }
    }

    public sealed class OracleRowUpdatingEventArgs : RowUpdatingEventArgs {
        public OracleRowUpdatingEventArgs(DataRow row, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
            : base(row, command, statementType, tableMapping) { }
        /// <summary>
        /// The setter lets a RowUpdating handler swap in another command for the row.
        /// </summary>
        public new OracleCommand Command { get { return (OracleCommand)base.Command; } set { base.Command = value; } }
    }

    public sealed class OracleRowUpdatedEventArgs : RowUpdatedEventArgs {
        public OracleRowUpdatedEventArgs(DataRow row, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
            : base(row, command, statementType, tableMapping) { }
        public new OracleCommand Command { get { return (OracleCommand)base.Command; } }
    }

    /// <summary>A user id and password kept apart from the connection string.</summary>
    public sealed class OracleCredential {
        internal string m_userId;
        internal OracleOpaqueString m_opaquePassw;
        internal DBAPrivilege m_dbaPrivilege;

        /// <summary>
        /// Omitting the privilege is the same as passing DBAPrivilege.NONE.
        /// </summary>
        public OracleCredential(string userId, SecureString password) : this(userId, password, DBAPrivilege.NONE) {
        }

        public OracleCredential(string userId, SecureString password, DBAPrivilege dbaPrivilege) {
            m_userId = userId;
            m_dbaPrivilege = dbaPrivilege;
            if (password != null) {
                // The SecureString is copied into unmanaged memory and read into the opaque
                // string. The unmanaged copy is zeroed and freed in the finally block even if
                // reading throws. A null password leaves m_opaquePassw null.
                IntPtr p = Marshal.SecureStringToGlobalAllocUnicode(password);
                try {
                    m_opaquePassw = OracleOpaqueString.NewOracleOpaqueString(Marshal.PtrToStringUni(p));
                }
                finally {
                    Marshal.ZeroFreeGlobalAllocUnicode(p);
                }
            }
        }

        public string UserId { get { return m_userId; } }
        public DBAPrivilege DBAPrivilege { get { return m_dbaPrivilege; } }
    }

    /// <summary>Code access permission to connect with given connection strings.</summary>
    [Serializable]
    public sealed class OraclePermission : DBDataPermission {
        public OraclePermission(PermissionState state) : base(state) { }

        /// <summary>
        /// Makes the base Clear callable from inside the assembly.
        /// </summary>
        internal new void Clear() {
            base.Clear();
        }
    }

    /// <summary>A password or token kept as characters, cleared when done with.</summary>
    internal sealed class OracleOpaqueString {
        char[] m_chars;

        /// <summary>
        /// Copies the array, so later changes to the caller's array don't reach this object.
        /// </summary>
        OracleOpaqueString(char[] chars) { m_chars = (char[])chars.Clone(); }

        internal static OracleOpaqueString NewOracleOpaqueString(string value) {
            return value == null ? null : new OracleOpaqueString(value.ToCharArray());
        }

        internal static OracleOpaqueString NewOracleOpaqueString(char[] value) {
            return value == null ? null : new OracleOpaqueString(value);
        }

        internal int Length { get { return m_chars.Length; } }
        /// <summary>
        /// Each call returns a new string, which Clear cannot reach.
        /// </summary>
        internal string GetString() { return new string(m_chars); }
        /// <summary>
        /// Returns a copy, so a caller's edits or clearing leave the stored characters intact.
        /// </summary>
        internal char[] GetChars() { return (char[])m_chars.Clone(); }

        /// <summary>A copy in unmanaged memory, freed with Marshal.ZeroFreeGlobalAllocUnicode.</summary>
        internal IntPtr MarshalUnicode() {
            // The caller owns the returned memory and must free it as the summary says.
            return Marshal.StringToHGlobalUni(GetString());
        }

        internal void Clear() { Array.Clear(m_chars, 0, m_chars.Length); }

        /// <summary>
        /// Two nulls or the same object are equal. Otherwise the lengths, then each char, must
        /// match; "ab" and "abc" differ on length without any char being compared.
        /// </summary>
        internal static bool Equals(OracleOpaqueString a, OracleOpaqueString b) {
            if (ReferenceEquals(a, b)) return true;
            if (a == null || b == null || a.m_chars.Length != b.m_chars.Length) return false;
            for (int i = 0; i < a.m_chars.Length; i++)
                if (a.m_chars[i] != b.m_chars[i]) return false;
            return true;
        }
    }

    /// <summary>SHA512 checksums of the dependency assemblies the driver may load itself.</summary>
    internal static class AssemblyChecksums {
        /// <summary>
        /// Keys match regardless of case.
        /// </summary>
        internal static readonly Dictionary<string, string> HashMapDlls = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }
}
