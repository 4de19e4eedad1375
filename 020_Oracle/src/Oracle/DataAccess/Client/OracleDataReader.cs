/*
 * Reads one query result at a time from a native statement context through OpsSql. The
 * constructor, and NextResult for each later result, describes the columns and maps each server
 * type name to an OracleDbType. That type then decides the column's .NET type, Oracle type name
 * and provider-specific type. Read takes rows from FetchRow, and HasRows can fetch one row ahead
 * into m_nextRow for Read to consume next. Value getters go through Raw, which requires an open
 * reader positioned on a row, and convert the stored object by the column's mapped type. Close
 * releases the native context, leaves the connection's reader list and, under CloseConnection,
 * closes the connection.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using Oracle.DataAccess.Types;

namespace Oracle.DataAccess.Client {
    /// <summary>Reads the rows of a query forward only.</summary>
    public sealed class OracleDataReader : DbDataReader, IDisposable {
        OracleCommand m_command;
        OracleConnection m_connection;
        /// <summary>
        /// The native statement context every OpsSql call works on; Close passes it by reference.
        /// </summary>
        IntPtr m_opsSqlCtx;
        CommandBehavior m_behavior;
        /// <summary>
        /// m_columns and m_types are parallel arrays indexed by ordinal, rebuilt by Describe for
        /// each result.
        /// </summary>
        OpsColumn[] m_columns;
        OracleDbType[] m_types;
        /// <summary>
        /// m_row is the current row: null before the first Read and after the end. m_nextRow is a
        /// row HasRows already fetched that Read has not yet taken.
        /// </summary>
        object[] m_row;
        object[] m_nextRow;
        bool m_closed;
        /// <summary>
        /// Set once the native layer reports no more rows or SingleRow cuts the result short; after
        /// that Read fetches nothing.
        /// </summary>
        bool m_done;
        long m_fetchSize;
        /// <summary>
        /// Rows Read has returned for the current result, counted so SingleRow can stop at the
        /// second.
        /// </summary>
        int m_rowCount;

        internal OracleDataReader(OracleCommand cmd, OracleConnection con, IntPtr opsSqlCtx, CommandBehavior behavior) {
            m_command = cmd;
            m_connection = con;
            m_opsSqlCtx = opsSqlCtx;
            m_behavior = behavior;
            // Without a command the fetch size falls back to 131072; the value is kept here and
            // exposed through FetchSize.
            m_fetchSize = cmd != null ? cmd.FetchSize : 131072;
            // Describe runs in the constructor, so column metadata is available before the first
            // Read.
            Describe();
        }

        /// <summary>
        /// Loads the current result's columns and clears both row slots. Under SchemaOnly it marks
        /// the result done, so no row is ever fetched; otherwise it clears m_done.
        /// </summary>
        void Describe() {
            m_columns = OpsSql.Describe(m_opsSqlCtx);
            m_types = new OracleDbType[m_columns.Length];
            for (int i = 0; i < m_columns.Length; i++)
                m_types[i] = ToOracleDbType(m_columns[i].TypeName);
            m_row = null;
            m_nextRow = null;
            m_done = (m_behavior & CommandBehavior.SchemaOnly) != 0;
        }

        /// <summary>Oracle type of a column of the server's type name (its size and precision left out).</summary>
        static OracleDbType ToOracleDbType(string typeName) {
            // The regex strips a parenthesised size or precision before matching. For example,
            // "numeric(10,2)" becomes "numeric" and maps to Decimal. "character varying(20)"
            // becomes "character varying", matches no case and falls to Varchar2.
            switch (System.Text.RegularExpressions.Regex.Replace(typeName, @"\(\d+(,\d+)?\)", "")) {
                case "smallint":
                case "integer":
                case "bigint":
                case "numeric":
                case "oid": return OracleDbType.Decimal;
                case "real": return OracleDbType.Single;
                case "double precision": return OracleDbType.Double;
                case "date": return OracleDbType.Date;
                case "timestamp without time zone":
                case "timestamp": return OracleDbType.TimeStamp;
                case "timestamp with time zone": return OracleDbType.TimeStampTZ;
                case "interval": return OracleDbType.IntervalDS;
                case "bytea": return OracleDbType.Raw;
                case "character":
                case "char":
                case "bpchar": return OracleDbType.Char;
                case "text": return OracleDbType.Clob;
                // Every unlisted name becomes Varchar2, which GetFieldType, GetValue and
                // GetOracleValue treat as a column whose own reported FieldType may win.
                default: return OracleDbType.Varchar2;
            }
        }

        /// <summary>
        /// Supplies the name GetDataTypeName and NativeDataType report; Varchar2 and any type
        /// without a case read "VARCHAR2".
        /// </summary>
        static string OracleTypeName(OracleDbType t) {
            switch (t) {
                case OracleDbType.Decimal: return "NUMBER";
                case OracleDbType.Single: return "BINARY_FLOAT";
                case OracleDbType.Double: return "BINARY_DOUBLE";
                case OracleDbType.Date: return "DATE";
                case OracleDbType.TimeStamp: return "TIMESTAMP";
                case OracleDbType.TimeStampTZ: return "TIMESTAMP WITH TIME ZONE";
                case OracleDbType.IntervalDS: return "INTERVAL DAY TO SECOND";
                case OracleDbType.Raw: return "RAW";
                case OracleDbType.Char: return "CHAR";
                case OracleDbType.Clob: return "CLOB";
                default: return "VARCHAR2";
            }
        }

        /// <summary>
        /// All three date and time types come back as DateTime; Char, Clob and Varchar2 fall to
        /// string.
        /// </summary>
        static Type FieldTypeOf(OracleDbType t) {
            switch (t) {
                case OracleDbType.Decimal: return typeof(decimal);
                case OracleDbType.Single: return typeof(float);
                case OracleDbType.Double: return typeof(double);
                case OracleDbType.Date:
                case OracleDbType.TimeStamp:
                case OracleDbType.TimeStampTZ: return typeof(DateTime);
                case OracleDbType.IntervalDS: return typeof(TimeSpan);
                case OracleDbType.Raw: return typeof(byte[]);
                default: return typeof(string);
            }
        }

        public override int FieldCount { get { CheckOpen(); return m_columns.Length; } }
        public override int VisibleFieldCount { get { return FieldCount; } }
        public override int Depth { get { return 0; } }
        public override bool IsClosed { get { return m_closed; } }
        /// <summary>
        /// Returns -1 once closed; otherwise it returns the native layer's count for the statement.
        /// </summary>
        public override int RecordsAffected { get { return m_closed ? -1 : OpsSql.RecordsAffected(m_opsSqlCtx); } }
        public long FetchSize { get { return m_fetchSize; } set { m_fetchSize = value; } }
        public long RowSize { get { return 0; } }

        /// <summary>
        /// Returns true at once when a row is current. Otherwise it fetches the next row ahead into
        /// m_nextRow, so asking loses no row: the following Read returns that same row.
        /// </summary>
        public override bool HasRows {
            get {
                CheckOpen();
                if (m_row != null)
                    return true;
                if (m_nextRow == null && !m_done)
                    m_nextRow = FetchRow();
                return m_nextRow != null;
            }
        }

        public override object this[int i] { get { return GetValue(i); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }

        /// <summary>
        /// Takes the row HasRows peeked at if there is one; otherwise it fetches, unless the result
        /// is done.
        /// </summary>
        public override bool Read() {
            CheckOpen();
            if (m_nextRow != null) {
                m_row = m_nextRow;
                m_nextRow = null;
            }
            else
                m_row = m_done ? null : FetchRow();
            if (m_row != null)
                m_rowCount++;
            // With SingleRow the second row is discarded and the result marked done, so a loop
            // over Read sees one row. When m_rowCount is 1 the row passes; at 2 the method clears
            // m_row and returns false.
            if (m_row != null && (m_behavior & CommandBehavior.SingleRow) != 0 && m_rowCount > 1) {
                m_row = null;
                m_done = true;
            }
            return m_row != null;
        }

        /// <summary>
        /// Fetches one row from the native layer, with any errors recorded in the connection's
        /// error context.
        /// </summary>
        object[] FetchRow() {
            object[] row;
            int ret = OpsSql.Fetch(m_opsSqlCtx, m_connection.m_opoConCtx.opsErrCtx, out row);
            // A return of 100 ends the result: m_done is set and null is returned, which Read and
            // HasRows treat as no row.
            if (ret == 100) {
                m_done = true;
                return null;
            }
            if (ret != ErrRes.SUCCESS)
                OracleException.HandleError(ret, m_connection, m_connection.m_opoConCtx.opsErrCtx, this);
            return row;
        }

        /// <summary>
        /// Moves the native context to the next result. A return of 100 means there is none, and
        /// the reader keeps its current columns and rows.
        /// </summary>
        public override bool NextResult() {
            CheckOpen();
            int ret = OpsSql.NextResult(m_opsSqlCtx, m_connection.m_opoConCtx.opsErrCtx);
            if (ret == 100)
                return false;
            if (ret != ErrRes.SUCCESS)
                OracleException.HandleError(ret, m_connection, m_connection.m_opoConCtx.opsErrCtx, this);
            // The row count and columns are reset only after a successful move, and Describe
            // clears m_done so Read fetches from the new result.
            m_rowCount = 0;
            Describe();
            return true;
        }

        /// <summary>
        /// A second call returns at once. m_closed is set before the native close, so every member
        /// that calls CheckOpen throws from then on.
        /// </summary>
        public override void Close() {
            if (m_closed)
                return;
            m_closed = true;
            OpsSql.Close(ref m_opsSqlCtx);
            // Takes the reader off the connection's list before, under CloseConnection, closing
            // the connection itself.
            m_connection.m_DataReaderList.Remove(this);
            if ((m_behavior & CommandBehavior.CloseConnection) != 0)
                m_connection.Close();
        }

        protected override void Dispose(bool disposing) {
            // Close runs only when disposing is true, not on a finalizer path.
            if (disposing)
                Close();
            base.Dispose(disposing);
        }

        void CheckOpen() {
            if (m_closed)
                throw new InvalidOperationException(OpoErrResManager.GetErrorMesg(ErrRes.RDR_CLOSED));
        }

        /// <summary>
        /// Returns the stored value of column i in the current row, before any conversion. It
        /// throws when the reader is closed or when no row is current, that is, before the first
        /// Read or after Read returned false.
        /// </summary>
        object Raw(int i) {
            CheckOpen();
            if (m_row == null)
                throw new InvalidOperationException(OpoErrResManager.GetErrorMesg(ErrRes.RDR_NO_DATA));
            return m_row[i];
        }

        public override string GetName(int i) { CheckOpen(); return m_columns[i].Name; }
        public override string GetDataTypeName(int i) { CheckOpen(); return OracleTypeName(m_types[i]); }
        public override Type GetFieldType(int i) {
            CheckOpen();
            // A column that mapped to the Varchar2 fallback keeps the native layer's FieldType
            // when that type is set and is not string. Every other column gets the type of its
            // mapping; for example, "integer" gives decimal.
            return m_types[i] == OracleDbType.Varchar2 && m_columns[i].FieldType != null && m_columns[i].FieldType != typeof(string)
                ? m_columns[i].FieldType : FieldTypeOf(m_types[i]);
        }

        /// <summary>
        /// Char, Varchar2 and any type without a case report OracleString.
        /// </summary>
        public override Type GetProviderSpecificFieldType(int i) {
            switch (m_types[i]) {
                case OracleDbType.Decimal: return typeof(OracleDecimal);
                case OracleDbType.Date: return typeof(OracleDate);
                case OracleDbType.TimeStamp: return typeof(OracleTimeStamp);
                case OracleDbType.TimeStampTZ: return typeof(OracleTimeStampTZ);
                case OracleDbType.IntervalDS: return typeof(OracleIntervalDS);
                case OracleDbType.Raw: return typeof(OracleBinary);
                case OracleDbType.Clob: return typeof(OracleClob);
                default: return typeof(OracleString);
            }
        }

        /// <summary>
        /// An exact, case-sensitive match is tried first, then a case-insensitive one. With columns
        /// "id" and "ID", the name "ID" finds the second and "Id" the first. No match throws
        /// IndexOutOfRangeException carrying the name.
        /// </summary>
        public override int GetOrdinal(string name) {
            CheckOpen();
            for (int i = 0; i < m_columns.Length; i++)
                if (m_columns[i].Name == name)
                    return i;
            for (int i = 0; i < m_columns.Length; i++)
                if (String.Equals(m_columns[i].Name, name, StringComparison.OrdinalIgnoreCase))
                    return i;
            throw new IndexOutOfRangeException(name);
        }

        /// <summary>The column's value as the .NET type of its Oracle type.</summary>
        public override object GetValue(int i) {
            // Both null and DBNull come back as DBNull.Value.
            object v = Raw(i);
            if (v == null || v is DBNull)
                return DBNull.Value;
            switch (m_types[i]) {
                case OracleDbType.Decimal: return Convert.ToDecimal(v);
                case OracleDbType.Single: return Convert.ToSingle(v);
                case OracleDbType.Double: return Convert.ToDouble(v);
                case OracleDbType.Date:
                case OracleDbType.TimeStamp:
                // A DateTimeOffset keeps only its DateTime part here, so the offset is dropped;
                // GetOracleTimeStampTZ keeps it.
                case OracleDbType.TimeStampTZ: return v is DateTimeOffset ? ((DateTimeOffset)v).DateTime : Convert.ToDateTime(v);
                // Varchar2 columns become strings only when their reported FieldType is string;
                // other fallback columns return the stored object unchanged, matching
                // GetFieldType.
                case OracleDbType.Varchar2: return m_columns[i].FieldType == typeof(string) ? Convert.ToString(v) : v;
                default: return v;
            }
        }

        public override int GetValues(object[] values) {
            // Copies min(array length, FieldCount) values. A 3-slot array on a 5-column row gets
            // columns 0 to 2, and the method returns 3.
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++)
                values[i] = GetValue(i);
            return n;
        }

        public override bool IsDBNull(int i) {
            object v = Raw(i);
            return v == null || v is DBNull;
        }

        /// <summary>
        /// The typed getters convert the result of GetValue, so a null column reaches Convert or
        /// the direct casts as DBNull and throws InvalidCastException.
        /// </summary>
        public override bool GetBoolean(int i) { return Convert.ToBoolean(GetValue(i)); }
        public override byte GetByte(int i) { return Convert.ToByte(GetValue(i)); }
        public override char GetChar(int i) { return Convert.ToChar(GetValue(i)); }
        public override DateTime GetDateTime(int i) { return (DateTime)GetValue(i); }
        public override decimal GetDecimal(int i) { return Convert.ToDecimal(GetValue(i)); }
        public override double GetDouble(int i) { return Convert.ToDouble(GetValue(i)); }
        public override float GetFloat(int i) { return Convert.ToSingle(GetValue(i)); }
        public override Guid GetGuid(int i) { return new Guid((byte[])GetValue(i)); }
        public override short GetInt16(int i) { return Convert.ToInt16(GetValue(i)); }
        public override int GetInt32(int i) { return Convert.ToInt32(GetValue(i)); }
        public override long GetInt64(int i) { return Convert.ToInt64(GetValue(i)); }
        public override string GetString(int i) {
            object v = GetValue(i);
            // A null column throws here instead of becoming an empty string; any non-string value
            // is converted with Convert.ToString.
            if (v is DBNull)
                throw new InvalidCastException();
            return v as string ?? Convert.ToString(v);
        }
        public TimeSpan GetTimeSpan(int i) { return (TimeSpan)GetValue(i); }

        public override long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferOffset, int length) {
            // With a null buffer the method returns the whole length, for sizing. Otherwise n is
            // what both fits and remains: a 10-byte value read from offset 4 with length 8 copies
            // min(8, 6) = 6 bytes.
            byte[] data = (byte[])GetValue(i);
            if (buffer == null)
                return data.Length;
            int n = (int)Math.Max(0, Math.Min(length, data.Length - fieldOffset));
            Array.Copy(data, fieldOffset, buffer, bufferOffset, n);
            return n;
        }

        public override long GetChars(int i, long fieldOffset, char[] buffer, int bufferOffset, int length) {
            // Reads through GetString, so a null column throws InvalidCastException.
            string data = GetString(i);
            if (buffer == null)
                return data.Length;
            int n = (int)Math.Max(0, Math.Min(length, data.Length - fieldOffset));
            data.CopyTo((int)fieldOffset, buffer, bufferOffset, n);
            return n;
        }

        public OracleDecimal GetOracleDecimal(int i) {
            // Uses Raw, so the stored value converts straight to decimal.
            return IsDBNull(i) ? OracleDecimal.Null : new OracleDecimal(Convert.ToDecimal(Raw(i)));
        }

        public OracleDate GetOracleDate(int i) {
            return IsDBNull(i) ? OracleDate.Null : new OracleDate((DateTime)GetValue(i));
        }

        public OracleTimeStamp GetOracleTimeStamp(int i) {
            return IsDBNull(i) ? OracleTimeStamp.Null : new OracleTimeStamp((DateTime)GetValue(i));
        }

        public OracleTimeStampTZ GetOracleTimeStampTZ(int i) {
            if (IsDBNull(i))
                return OracleTimeStampTZ.Null;
            object v = Raw(i);
            // From a DateTimeOffset the offset is kept. A plain DateTime gets offset zero when its
            // Kind is Utc; otherwise it gets the local zone's offset for that moment, which can
            // differ by date under daylight saving time.
            if (v is DateTimeOffset)
                return new OracleTimeStampTZ(((DateTimeOffset)v).DateTime, ((DateTimeOffset)v).Offset);
            DateTime dt = Convert.ToDateTime(v);
            return dt.Kind == DateTimeKind.Utc ? new OracleTimeStampTZ(dt, TimeSpan.Zero)
                : new OracleTimeStampTZ(dt, TimeZoneInfo.Local.GetUtcOffset(dt));
        }

        public OracleTimeStampLTZ GetOracleTimeStampLTZ(int i) {
            return IsDBNull(i) ? OracleTimeStampLTZ.Null : new OracleTimeStampLTZ((DateTime)GetValue(i));
        }

        public OracleIntervalDS GetOracleIntervalDS(int i) {
            // The stored value is cast straight to TimeSpan.
            return IsDBNull(i) ? OracleIntervalDS.Null : new OracleIntervalDS((TimeSpan)Raw(i));
        }

        public OracleString GetOracleString(int i) {
            return IsDBNull(i) ? OracleString.Null : new OracleString(GetString(i));
        }

        public OracleBinary GetOracleBinary(int i) {
            return IsDBNull(i) ? OracleBinary.Null : new OracleBinary((byte[])Raw(i));
        }

        public OracleClob GetOracleClob(int i) {
            if (IsDBNull(i))
                return OracleClob.Null;
            // Each call builds a new OracleClob on the reader's connection and writes the whole
            // string into it, so repeated calls give separate objects.
            OracleClob clob = new OracleClob(m_connection);
            char[] data = GetString(i).ToCharArray();
            clob.Write(data, 0, data.Length);
            return clob;
        }

        /// <summary>The column's value as the Oracle type of its column.</summary>
        public object GetOracleValue(int i) {
            switch (m_types[i]) {
                case OracleDbType.Decimal: return GetOracleDecimal(i);
                case OracleDbType.Date: return GetOracleDate(i);
                case OracleDbType.TimeStamp: return GetOracleTimeStamp(i);
                case OracleDbType.TimeStampTZ: return GetOracleTimeStampTZ(i);
                case OracleDbType.IntervalDS: return GetOracleIntervalDS(i);
                case OracleDbType.Raw: return GetOracleBinary(i);
                case OracleDbType.Clob: return GetOracleClob(i);
                case OracleDbType.Single:
                // Single and Double return their .NET values, not Oracle types.
                case OracleDbType.Double: return GetValue(i);
                // String-typed fallback columns and nulls become OracleString, so a null gives
                // OracleString.Null. Other fallback columns return their .NET value, as in
                // GetValue.
                default: return m_columns[i].FieldType == typeof(string) || IsDBNull(i) ? (object)GetOracleString(i) : GetValue(i);
            }
        }

        public override object GetProviderSpecificValue(int i) { return GetOracleValue(i); }

        public int GetOracleValues(object[] values) {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++)
                values[i] = GetOracleValue(i);
            return n;
        }

        public override IEnumerator GetEnumerator() {
            // The enumerator is told to close the reader when enumeration finishes only if the
            // reader was opened with CloseConnection.
            return new DbEnumerator(this, (m_behavior & CommandBehavior.CloseConnection) != 0);
        }

        /// <summary>The columns of the result: name, type, size and where they come from.</summary>
        public override DataTable GetSchemaTable() {
            // Builds one row per column in ordinal order, so row i describes column i, which
            // GetSchemaTableEx relies on.
            CheckOpen();
            DataTable t = new DataTable("SchemaTable");
            t.Columns.Add("ColumnName", typeof(string));
            t.Columns.Add("ColumnOrdinal", typeof(int));
            t.Columns.Add("ColumnSize", typeof(int));
            t.Columns.Add("NumericPrecision", typeof(short));
            t.Columns.Add("NumericScale", typeof(short));
            t.Columns.Add("IsUnique", typeof(bool));
            t.Columns.Add("IsKey", typeof(bool));
            t.Columns.Add("IsRowID", typeof(bool));
            t.Columns.Add("BaseColumnName", typeof(string));
            t.Columns.Add("BaseSchemaName", typeof(string));
            t.Columns.Add("BaseTableName", typeof(string));
            t.Columns.Add("DataType", typeof(Type));
            t.Columns.Add("ProviderType", typeof(OracleDbType));
            t.Columns.Add("AllowDBNull", typeof(bool));
            t.Columns.Add("IsAliased", typeof(bool));
            t.Columns.Add("IsByteSemantic", typeof(bool));
            t.Columns.Add("IsExpression", typeof(bool));
            t.Columns.Add("IsHidden", typeof(bool));
            t.Columns.Add("IsReadOnly", typeof(bool));
            t.Columns.Add("IsLong", typeof(bool));
            for (int i = 0; i < m_columns.Length; i++) {
                OpsColumn c = m_columns[i];
                DataRow r = t.NewRow();
                r["ColumnName"] = c.Name;
                r["ColumnOrdinal"] = i;
                r["ColumnSize"] = c.Size;
                r["NumericPrecision"] = (short)c.Precision;
                r["NumericScale"] = (short)c.Scale;
                r["IsUnique"] = c.IsUnique;
                r["IsKey"] = c.IsKey;
                r["IsRowID"] = false;
                r["BaseColumnName"] = (object)c.BaseColumnName ?? DBNull.Value;
                r["BaseSchemaName"] = (object)c.BaseSchemaName ?? DBNull.Value;
                r["BaseTableName"] = (object)c.BaseTableName ?? DBNull.Value;
                r["DataType"] = GetFieldType(i);
                r["ProviderType"] = m_types[i];
                r["AllowDBNull"] = c.AllowDBNull;
                // A column counts as aliased when its base name differs from its result name, an
                // expression when it has no base column, and read-only when it has no base table.
                r["IsAliased"] = c.BaseColumnName != null && c.BaseColumnName != c.Name;
                r["IsByteSemantic"] = true;
                r["IsExpression"] = c.BaseColumnName == null;
                r["IsHidden"] = false;
                r["IsReadOnly"] = c.BaseTableName == null;
                // Only Clob columns are marked long.
                r["IsLong"] = m_types[i] == OracleDbType.Clob;
                t.Rows.Add(r);
            }
            return t;
        }

        /// <summary>
        /// The schema table with the Oracle type name of each column (NativeDataType), as the
        /// developer tools describe REF CURSOR columns.
        /// </summary>
        internal DataTable GetSchemaTableEx() {
            // Adds NativeDataType after the standard columns and fills it by row index, which
            // works because GetSchemaTable added rows in ordinal order.
            DataTable t = GetSchemaTable();
            t.Columns.Add("NativeDataType", typeof(string));
            for (int i = 0; i < m_columns.Length; i++)
                t.Rows[i]["NativeDataType"] = OracleTypeName(m_types[i]);
            return t;
        }
    }
}
