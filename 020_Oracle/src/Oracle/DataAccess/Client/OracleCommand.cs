/*
 * Holds a statement and its settings, and runs it on an open connection. Each Execute method first
 * checks that a connection and text exist and turns CommandType into SQL text. It then calls
 * Execute, which packs the parameters into native binds, calls OpsSql under the connection's lock,
 * raises server notices as an InfoMessage event and copies output values back into the parameters.
 * ExecuteReader wraps the native statement context in an OracleDataReader registered with the
 * connection, and ExecuteScalar reads through such a reader. With ArrayBindCount above 0,
 * ExecuteNonQuery runs the statement once per array element.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Text;
using Oracle.DataAccess.Types;
using OracleInternal.Common;

namespace Oracle.DataAccess.Client {
    /// <summary>A SQL statement or stored procedure run on a connection.</summary>
    public sealed class OracleCommand : DbCommand, ICloneable {
        string m_commandText = String.Empty;
        CommandType m_commandType = CommandType.Text;
        OracleConnection m_connection;
        OracleTransaction m_transaction;
        OracleParameterCollection m_parameters = new OracleParameterCollection();
        int m_commandTimeout;
        bool m_bindByName;
        long m_fetchSize = 131072;
        int m_initialLONGFetchSize;
        int m_initialLOBFetchSize;
        bool m_addToStatementCache = true;
        int m_arrayBindCount;
        UpdateRowSource m_updatedRowSource = UpdateRowSource.Both;
        bool m_designTimeVisible = true;
        OracleXmlCommandType m_xmlCommandType = OracleXmlCommandType.None;
        /// <summary>
        /// Cleared at the start of each Execute call.
        /// </summary>
        OracleRefCursor[] m_implicitRefCursors;

        public OracleCommand() {
        }

        public OracleCommand(string cmdText) {
            // Goes through the setter, so a null text becomes empty.
            CommandText = cmdText;
        }

        public OracleCommand(string cmdText, OracleConnection conn) : this(cmdText) {
            m_connection = conn;
        }

        public OracleCommand(string cmdText, OracleConnection conn, OracleTransaction txn) : this(cmdText, conn) {
            m_transaction = txn;
        }

        [DefaultValue("")]
        public override string CommandText {
            get { return m_commandText; }
            // Null becomes empty, so CheckState can test Length without a null check.
            set { m_commandText = value ?? String.Empty; }
        }

        public override CommandType CommandType {
            get { return m_commandType; }
            set { m_commandType = value; }
        }

        public override int CommandTimeout {
            get { return m_commandTimeout; }
            set { m_commandTimeout = value; }
        }

        public new OracleConnection Connection {
            get { return m_connection; }
            set { m_connection = value; }
        }

        protected override DbConnection DbConnection {
            get { return m_connection; }
            // The cast throws InvalidCastException when a connection of another provider is
            // assigned through the base type; the same holds for DbTransaction.
            set { m_connection = (OracleConnection)value; }
        }

        public new OracleParameterCollection Parameters {
            get { return m_parameters; }
        }

        protected override DbParameterCollection DbParameterCollection {
            get { return m_parameters; }
        }

        public new OracleTransaction Transaction {
            get { return m_transaction; }
            set { m_transaction = value; }
        }

        protected override DbTransaction DbTransaction {
            get { return m_transaction; }
            set { m_transaction = (OracleTransaction)value; }
        }

        public override bool DesignTimeVisible {
            get { return m_designTimeVisible; }
            set { m_designTimeVisible = value; }
        }

        public override UpdateRowSource UpdatedRowSource {
            get { return m_updatedRowSource; }
            set { m_updatedRowSource = value; }
        }

        /// <summary>Binds parameters by name rather than by position.</summary>
        public bool BindByName {
            get { return m_bindByName; }
            set { m_bindByName = value; }
        }

        public long FetchSize {
            get { return m_fetchSize; }
            set { m_fetchSize = value; }
        }

        public int InitialLONGFetchSize {
            get { return m_initialLONGFetchSize; }
            set { m_initialLONGFetchSize = value; }
        }

        public int InitialLOBFetchSize {
            get { return m_initialLOBFetchSize; }
            set { m_initialLOBFetchSize = value; }
        }

        public bool AddToStatementCache {
            get { return m_addToStatementCache; }
            set { m_addToStatementCache = value; }
        }

        /// <summary>With a count above 0, each parameter value is an array and the statement runs once per element.</summary>
        public int ArrayBindCount {
            get { return m_arrayBindCount; }
            set { m_arrayBindCount = value; }
        }

        public OracleXmlCommandType XmlCommandType {
            get { return m_xmlCommandType; }
            set { m_xmlCommandType = value; }
        }

        /// <summary>
        /// The REF CURSORs the last run of the command returned implicitly (DBMS_SQL.RETURN_RESULT);
        /// null when it returned none.
        /// </summary>
        public OracleRefCursor[] ImplicitRefCursors {
            get { return m_implicitRefCursors; }
        }

        public new OracleParameter CreateParameter() {
            return new OracleParameter();
        }

        protected override DbParameter CreateDbParameter() {
            return CreateParameter();
        }

        public object Clone() {
            // The copy shares the connection and transaction but gets its own clone of each
            // parameter, so changing a copied parameter leaves this command untouched.
            // XmlCommandType, DesignTimeVisible and the implicit cursors are not copied and keep
            // their defaults.
            OracleCommand cmd = new OracleCommand(m_commandText, m_connection, m_transaction);
            cmd.m_commandType = m_commandType;
            cmd.m_commandTimeout = m_commandTimeout;
            cmd.m_bindByName = m_bindByName;
            cmd.m_fetchSize = m_fetchSize;
            cmd.m_initialLONGFetchSize = m_initialLONGFetchSize;
            cmd.m_initialLOBFetchSize = m_initialLOBFetchSize;
            cmd.m_addToStatementCache = m_addToStatementCache;
            cmd.m_arrayBindCount = m_arrayBindCount;
            cmd.m_updatedRowSource = m_updatedRowSource;
            foreach (OracleParameter p in m_parameters)
                cmd.m_parameters.Add((OracleParameter)p.Clone());
            return cmd;
        }

        public override void Prepare() {
            // Only validates the command; nothing is sent to the server.
            CheckState();
        }

        public override void Cancel() {
        }

        public override int ExecuteNonQuery() {
            CheckState();
            string sql = GetSqlText();
            // Array binding makes one native call per element, each binding element i of every
            // parameter, and sums the reported row counts. For example, three elements that each
            // touch one row return 3.
            if (m_arrayBindCount > 0) {
                int total = 0;
                for (int i = 0; i < m_arrayBindCount; i++) {
                    IntPtr opsSqlCtx;
                    total += Execute(sql, i, false, CommandBehavior.Default, out opsSqlCtx);
                }
                return total;
            }
            else {
                IntPtr opsSqlCtx;
                // Passing -1 makes Execute bind whole parameter values and copy output values
                // back.
                return Execute(sql, -1, false, CommandBehavior.Default, out opsSqlCtx);
            }
        }

        public new OracleDataReader ExecuteReader() {
            return ExecuteReader(CommandBehavior.Default);
        }

        public new OracleDataReader ExecuteReader(CommandBehavior behavior) {
            CheckState();
            IntPtr opsSqlCtx;
            // query=true asks for a result set, and the native statement context that comes back
            // is handed to the reader.
            Execute(GetSqlText(), -1, true, behavior, out opsSqlCtx);
            OracleDataReader rdr = new OracleDataReader(this, m_connection, opsSqlCtx, behavior);
            // The connection keeps every reader handed out in m_DataReaderList.
            m_connection.m_DataReaderList.Add(rdr);
            return rdr;
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) {
            return ExecuteReader(behavior);
        }

        public override object ExecuteScalar() {
            // SingleRow behavior and the using block dispose the reader after the first value. An
            // empty result or a result with no columns returns null.
            using (OracleDataReader rdr = ExecuteReader(CommandBehavior.SingleRow)) {
                if (rdr.Read() && rdr.FieldCount > 0)
                    return rdr.GetValue(0);
                return null;
            }
        }

        void CheckState() {
            // Checks run in this order, so a command without a connection reports that before a
            // closed connection or an empty text.
            if (m_connection == null)
                throw new InvalidOperationException(OpoErrResManager.GetErrorMesg(ErrRes.CMD_NO_CONNECTION));
            m_connection.CheckOpen();
            if (m_commandText.Length == 0)
                throw new InvalidOperationException(OpoErrResManager.GetErrorMesg(ErrRes.CMD_TEXT_EMPTY));
        }

        /// <summary>
        /// The statement for the command type: the text itself; a call of the named procedure with
        /// its parameters in an anonymous block; or a query of the whole table.
        /// </summary>
        internal string GetSqlText() {
            switch (m_commandType) {
                case CommandType.StoredProcedure: {
                    // With parameters ":ret" (ReturnValue), "a" and "b" and the text "pkg.f", this
                    // builds "Begin :ret := pkg.f(:a, :b); End;". Leading colons are trimmed from
                    // the names, so ":a" and "a" give the same placeholder.
                    StringBuilder sb = new StringBuilder("Begin ");
                    OracleParameter ret = null;
                    foreach (OracleParameter p in m_parameters)
                        if (p.Direction == ParameterDirection.ReturnValue)
                            ret = p;
                    if (ret != null)
                        sb.Append(':').Append(ret.ParameterName.TrimStart(':')).Append(" := ");
                    sb.Append(m_commandText).Append('(');
                    bool first = true;
                    foreach (OracleParameter p in m_parameters) {
                        if (p == ret)
                            continue;
                        if (!first)
                            sb.Append(", ");
                        sb.Append(':').Append(p.ParameterName.TrimStart(':'));
                        first = false;
                    }
                    sb.Append("); End;");
                    return sb.ToString();
                }
                case CommandType.TableDirect:
                    // TableDirect takes the text as a table name, so "emp" gives "Select * from
                    // emp".
                    return "Select * from " + m_commandText;
                default:
                    return m_commandText;
            }
        }

        /// <summary>Hands the statement and bind values to the native layer; out values come back into the parameters.</summary>
        int Execute(string sql, int arrayIndex, bool query, CommandBehavior behavior, out IntPtr opsSqlCtx) {
            // Binds follow the collection's order, which is the order positional binding uses.
            OpsBind[] binds = new OpsBind[m_parameters.Count];
            for (int i = 0; i < binds.Length; i++) {
                OracleParameter p = m_parameters[i];
                binds[i] = new OpsBind();
                binds[i].Name = p.ParameterName;
                binds[i].Direction = p.Direction;
                // In array mode arrayIndex selects each parameter's element; otherwise -1 takes
                // the whole value.
                binds[i].Value = p.GetBindValue(m_arrayBindCount > 0 ? arrayIndex : -1);
                binds[i].Size = p.Size;
                // DbType is sent only when the parameter's type was set explicitly; otherwise the
                // bind keeps whatever OpsBind starts with.
                if (p.IsTypeSet)
                    binds[i].DbType = p.BindDbType;
            }
            // A stored procedure's parameters are in the call by name.
            bool byName = m_bindByName || m_commandType == CommandType.StoredProcedure;

            // Writes the statement text to the trace only when a trace level is set.
            if (ConfigBaseClass.m_TraceLevel != 0)
                OraTrace.Trace(MELTALINTrace.PUBNAMVERBEG, " OracleCommand::Execute() " + sql + "\n");

            int rows;
            // the native layer (the PostgreSQL stand-in) hands back no implicit result sets
            m_implicitRefCursors = null;
            // Every command on the connection shares its native context, so the call runs under
            // that context's m_lock, allowing one native call at a time per connection.
            OpoConCtx ctx = m_connection.m_opoConCtx;
            int ret;
            lock (ctx.m_lock) {
                ret = OpsSql.Execute(ctx.opsConCtx, ctx.opsErrCtx, sql, binds, byName, m_commandTimeout, query,
                                     behavior, out opsSqlCtx, out rows);
            }
            // Any nonzero code goes to OracleException.HandleError with the connection's error
            // context.
            if (ret != ErrRes.SUCCESS)
                OracleException.HandleError(ret, m_connection, ctx.opsErrCtx, this);

            // warnings the server sent with the statement
            OpsError[] warnings = OpsSql.TakeNotices(ctx.opsConCtx);
            // All notices from the call are raised together in one InfoMessage event, labeled with
            // the connection's data source.
            if (warnings.Length > 0)
                m_connection.OnInfoMessage(new OracleInfoMessageEventArgs(OracleException.ToErrors(warnings, m_connection.m_dataSource)));

            for (int i = 0; i < binds.Length; i++) {
                // Output, InputOutput and ReturnValue values are copied back only for a single
                // run. In array mode (arrayIndex >= 0) the parameters are left unchanged.
                if (binds[i].Direction != ParameterDirection.Input && arrayIndex < 0)
                    m_parameters[i].SetOutValue(binds[i].Value);
            }
            // The row count the native call reported, which ExecuteNonQuery returns or adds up.
            return rows;
        }
    }
}
