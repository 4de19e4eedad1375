/*
 * Holds one bind variable's name, value, direction, size and type, and converts between the value
 * an application supplies and what the native layer binds or returns. The type can come from no
 * source, from the value, from a DbType or from an OracleDbType, as recorded in m_enumType.
 * Explicit settings fill both the Oracle field and the DbType field through ToDbType or
 * ToOracleDbType, while a value-derived type is recomputed by InferOracleDbType on every read.
 * GetBindValue prepares values for binding, and SetOutValue stores what comes back, wrapping it in
 * Oracle types only when an OracleDbType was set.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using Oracle.DataAccess.Types;

namespace Oracle.DataAccess.Client {
    /// <summary>A bind variable of a command.</summary>
    [TypeConverter(typeof(OracleParameterTypeConverter))]
    public sealed class OracleParameter : DbParameter, ICloneable, IDisposable {
        string m_name = String.Empty;
        /// <summary>
        /// These are the defaults reported while no type source is set; ResetDbType restores them.
        /// </summary>
        OracleDbType m_oraDbType = OracleDbType.Varchar2;
        DbType m_dbType = DbType.String;
        /// <summary>
        /// Holds NOTSET, VALUE, DBTYPE or ORADBTYPE, and is read by the type getters, SetOutValue
        /// and IsTypeSet.
        /// </summary>
        PrmEnumType m_enumType = PrmEnumType.NOTSET;
        ParameterDirection m_direction = ParameterDirection.Input;
        object m_value;
        int m_size;
        bool m_isNullable;
        byte m_precision;
        byte m_scale;
        string m_sourceColumn = String.Empty;
        bool m_sourceColumnNullMapping;
        DataRowVersion m_sourceVersion = DataRowVersion.Current;
        OracleCollectionType m_collectionType = OracleCollectionType.None;
        int[] m_arrayBindSize;
        OracleParameterStatus[] m_arrayBindStatus;
        OracleParameterStatus m_status = OracleParameterStatus.Success;
        int m_offset;

        public OracleParameter() {
        }

        /// <summary>
        /// The type is taken from obj, because the Value setter moves the source from NOTSET to
        /// VALUE; a null obj reads as Varchar2.
        /// </summary>
        public OracleParameter(string parameterName, object obj) {
            m_name = parameterName;
            Value = obj;
        }

        public OracleParameter(string parameterName, OracleDbType oraType) {
            m_name = parameterName;
            OracleDbType = oraType;
        }

        public OracleParameter(string parameterName, OracleDbType oraType, ParameterDirection direction)
            : this(parameterName, oraType) {
            m_direction = direction;
        }

        /// <summary>
        /// m_value is written directly, but the type is already fixed by OracleDbType, so the value
        /// does not change it.
        /// </summary>
        public OracleParameter(string parameterName, OracleDbType oraType, object obj, ParameterDirection direction)
            : this(parameterName, oraType, direction) {
            m_value = obj;
        }

        public OracleParameter(string parameterName, OracleDbType oraType, int size)
            : this(parameterName, oraType) {
            m_size = size;
        }

        public OracleParameter(string parameterName, OracleDbType oraType, int size, string srcColumn)
            : this(parameterName, oraType, size) {
            m_sourceColumn = srcColumn;
        }

        public OracleParameter(string parameterName, OracleDbType oraType, int size, object obj, ParameterDirection direction)
            : this(parameterName, oraType, size) {
            m_value = obj;
            m_direction = direction;
        }

        public OracleParameter(string parameterName, OracleDbType oraType, int size, ParameterDirection direction,
                               bool isNullable, byte precision, byte scale, string srcColumn,
                               DataRowVersion srcVersion, object obj)
            : this(parameterName, oraType, size, obj, direction) {
            m_isNullable = isNullable;
            m_precision = precision;
            m_scale = scale;
            m_sourceColumn = srcColumn;
            m_sourceVersion = srcVersion;
        }

        public override string ParameterName {
            get { return m_name; }
            // A null name is stored as empty, so ParameterName never returns null and the
            // collection's IndexOf can trim it.
            set { m_name = value ?? String.Empty; }
        }

        public OracleDbType OracleDbType {
            // Value-based types are inferred from the current value on each read, so replacing the
            // value can change the reported type. Example: after Value = 5 the type reads Int32,
            // and after Value = "x" it reads Varchar2.
            get { return m_enumType == PrmEnumType.VALUE ? InferOracleDbType(m_value) : m_oraDbType; }
            set {
                // Keeps both fields in step; for example, Varchar2 stores DbType.String.
                m_oraDbType = value;
                m_dbType = ToDbType(value);
                m_enumType = PrmEnumType.ORADBTYPE;
            }
        }

        public override DbType DbType {
            get { return m_enumType == PrmEnumType.VALUE ? ToDbType(InferOracleDbType(m_value)) : m_dbType; }
            set {
                m_dbType = value;
                // DbType.String stores NVarchar2 here, while DbType itself reads back String,
                // because the getter returns m_dbType rather than mapping back.
                m_oraDbType = ToOracleDbType(value);
                m_enumType = PrmEnumType.DBTYPE;
            }
        }

        public override void ResetDbType() {
            // After a reset the type reads Varchar2 and String even if a value is held, until the
            // value is assigned again.
            m_enumType = PrmEnumType.NOTSET;
            m_oraDbType = OracleDbType.Varchar2;
            m_dbType = DbType.String;
        }

        /// <summary>How the parameter's type was given: not at all, by its value, by DbType or by OracleDbType.</summary>
        internal PrmEnumType ParameterEnumType {
            get { return m_enumType; }
        }

        public override ParameterDirection Direction {
            get { return m_direction; }
            set { m_direction = value; }
        }

        public override bool IsNullable {
            get { return m_isNullable; }
            set { m_isNullable = value; }
        }

        public override int Size {
            get { return m_size; }
            set { m_size = value; }
        }

        public new byte Precision {
            get { return m_precision; }
            set { m_precision = value; }
        }

        public new byte Scale {
            get { return m_scale; }
            set { m_scale = value; }
        }

        public int Offset {
            get { return m_offset; }
            set { m_offset = value; }
        }

        public override string SourceColumn {
            get { return m_sourceColumn; }
            set { m_sourceColumn = value ?? String.Empty; }
        }

        public override bool SourceColumnNullMapping {
            get { return m_sourceColumnNullMapping; }
            set { m_sourceColumnNullMapping = value; }
        }

        public override DataRowVersion SourceVersion {
            get { return m_sourceVersion; }
            set { m_sourceVersion = value; }
        }

        public override object Value {
            get { return m_value; }
            set {
                m_value = value;
                // Only the first source sticks: a type set through OracleDbType or DbType is never
                // replaced by a value's inferred type.
                if (m_enumType == PrmEnumType.NOTSET)
                    m_enumType = PrmEnumType.VALUE;
            }
        }

        public OracleCollectionType CollectionType {
            get { return m_collectionType; }
            set { m_collectionType = value; }
        }

        public int[] ArrayBindSize {
            get { return m_arrayBindSize; }
            set { m_arrayBindSize = value; }
        }

        public OracleParameterStatus[] ArrayBindStatus {
            get { return m_arrayBindStatus; }
            set { m_arrayBindStatus = value; }
        }

        public OracleParameterStatus Status {
            get { return m_status; }
            set { m_status = value; }
        }

        public object Clone() {
            // This is a shallow copy: the clone shares the value object and the ArrayBindSize and
            // ArrayBindStatus arrays with the original.
            OracleParameter p = (OracleParameter)MemberwiseClone();
            return p;
        }

        public void Dispose() {
        }

        public override string ToString() {
            return m_name;
        }

        /// <summary>
        /// The value to hand to the native layer for array element index (-1: not array bound):
        /// Oracle type values as their .NET value, null values as DBNull.
        /// </summary>
        internal object GetBindValue(int index) {
            object v = m_value;
            // With an index of 0 or more and an array value, the element at that index is bound,
            // and an index past the end throws from Array.GetValue. With -1 the whole value is
            // used.
            if (index >= 0 && v is Array)
                v = ((Array)v).GetValue(index);
            // null and DBNull both become DBNull.Value, so the native layer sees one kind of null.
            if (v == null || v is DBNull)
                return DBNull.Value;
            INullable n = v as INullable;
            if (n != null) {
                if (n.IsNull)
                    return DBNull.Value;
                // Non-null Oracle type values are unwrapped by reflection through their public
                // Value property, so an OracleDecimal binds as whatever its Value property
                // returns.
                return v.GetType().GetProperty("Value").GetValue(v, null);
            }
            if (v is Enum)
                return Convert.ToInt32(v);
            return v;
        }

        /// <summary>
        /// Sets an out value handed back by the native layer, as the .NET or Oracle type the
        /// parameter's type gives.
        /// </summary>
        internal void SetOutValue(object v) {
            if (v == null)
                v = DBNull.Value;
            // Status records whether a null came back, whatever the type.
            m_status = v is DBNull ? OracleParameterStatus.NullFetched : OracleParameterStatus.Success;
            // Without an explicit OracleDbType, including when only DbType was set, the raw value
            // is kept as handed back.
            if (m_enumType != PrmEnumType.ORADBTYPE) {
                m_value = v;
                return;
            }
            switch (m_oraDbType) {
                case OracleDbType.Decimal:
                    // For example, a returned 12.5 becomes an OracleDecimal of 12.5m, and DBNull
                    // becomes OracleDecimal.Null rather than DBNull.
                    m_value = v is DBNull ? OracleDecimal.Null : new OracleDecimal(Convert.ToDecimal(v));
                    break;
                case OracleDbType.Date:
                    m_value = v is DBNull ? OracleDate.Null : new OracleDate(Convert.ToDateTime(v));
                    break;
                case OracleDbType.TimeStamp:
                    m_value = v is DBNull ? OracleTimeStamp.Null : new OracleTimeStamp(Convert.ToDateTime(v));
                    break;
                case OracleDbType.Varchar2:
                case OracleDbType.NVarchar2:
                case OracleDbType.Char:
                case OracleDbType.NChar:
                case OracleDbType.Long:
                    m_value = v is DBNull ? OracleString.Null : new OracleString(Convert.ToString(v));
                    break;
                case OracleDbType.Raw:
                case OracleDbType.LongRaw:
                    // The cast requires a byte[] for non-null values; anything else throws
                    // InvalidCastException.
                    m_value = v is DBNull ? OracleBinary.Null : new OracleBinary((byte[])v);
                    break;
                // Other Oracle types, such as Int32 or Clob, keep the value as handed back.
                default:
                    m_value = v;
                    break;
            }
        }

        internal DbType BindDbType {
            // Goes through the DbType getter, so a value-based type is inferred at this point.
            get { return DbType; }
        }

        internal bool IsTypeSet {
            // False both before any type is given and when the type is only inferred from the
            // value.
            get { return m_enumType == PrmEnumType.ORADBTYPE || m_enumType == PrmEnumType.DBTYPE; }
        }

        internal static OracleDbType InferOracleDbType(object v) {
            // Arrays other than byte[] and char[] are typed by their first element; an empty array
            // counts as null and gives Varchar2. Example: new long[] { 7 } gives Int64.
            if (v is Array && !(v is byte[]) && !(v is char[]))
                v = ((Array)v).Length > 0 ? ((Array)v).GetValue(0) : null;
            // The checks run in order, so each value matches the first line naming its type; null
            // and DBNull default to Varchar2.
            if (v == null || v is DBNull || v is string || v is char || v is char[] || v is OracleString) return OracleDbType.Varchar2;
            // Unsigned integers, byte and sbyte map to Decimal, not to an integer type.
            if (v is decimal || v is OracleDecimal || v is byte || v is sbyte || v is ushort || v is uint || v is ulong) return OracleDbType.Decimal;
            if (v is short) return OracleDbType.Int16;
            if (v is int) return OracleDbType.Int32;
            if (v is long) return OracleDbType.Int64;
            if (v is double) return OracleDbType.Double;
            if (v is float) return OracleDbType.Single;
            if (v is bool) return OracleDbType.Boolean;
            if (v is DateTime || v is OracleDate) return OracleDbType.Date;
            if (v is OracleTimeStamp) return OracleDbType.TimeStamp;
            if (v is DateTimeOffset || v is OracleTimeStampTZ) return OracleDbType.TimeStampTZ;
            if (v is OracleTimeStampLTZ) return OracleDbType.TimeStampLTZ;
            if (v is TimeSpan || v is OracleIntervalDS) return OracleDbType.IntervalDS;
            if (v is OracleIntervalYM) return OracleDbType.IntervalYM;
            if (v is byte[] || v is OracleBinary) return OracleDbType.Raw;
            if (v is OracleClob) return OracleDbType.Clob;
            if (v is OracleBlob) return OracleDbType.Blob;
            if (v is OracleBFile) return OracleDbType.BFile;
            if (v is OracleXmlType) return OracleDbType.XmlType;
            if (v is OracleRefCursor) return OracleDbType.RefCursor;
            // Any type not listed above, such as Guid, throws ArgumentException naming the type; v
            // cannot be null here, since null returned earlier.
            throw new ArgumentException(OpoErrResManager.GetErrorMesg(ErrRes.MELTALIN_INVALID_VALUE, new string[] { v.GetType().Name }));
        }

        /// <summary>
        /// Several Oracle types share a DbType, so mapping back through ToOracleDbType need not
        /// return the starting type: TimeStamp gives DateTime, which maps to Date.
        /// </summary>
        internal static DbType ToDbType(OracleDbType t) {
            switch (t) {
                case OracleDbType.Byte: return DbType.Byte;
                case OracleDbType.Decimal: return DbType.Decimal;
                case OracleDbType.Double:
                case OracleDbType.BinaryDouble: return DbType.Double;
                case OracleDbType.Single:
                case OracleDbType.BinaryFloat: return DbType.Single;
                case OracleDbType.Boolean: return DbType.Boolean;
                case OracleDbType.Int16: return DbType.Int16;
                case OracleDbType.Int32: return DbType.Int32;
                case OracleDbType.Int64: return DbType.Int64;
                case OracleDbType.Date:
                case OracleDbType.TimeStamp:
                case OracleDbType.TimeStampLTZ: return DbType.DateTime;
                case OracleDbType.TimeStampTZ: return DbType.DateTimeOffset;
                case OracleDbType.Raw:
                case OracleDbType.LongRaw:
                case OracleDbType.Blob:
                case OracleDbType.BFile: return DbType.Binary;
                case OracleDbType.Char:
                case OracleDbType.NChar: return DbType.StringFixedLength;
                case OracleDbType.IntervalDS:
                case OracleDbType.IntervalYM:
                case OracleDbType.RefCursor: return DbType.Object;
                // Covers Varchar2, NVarchar2, Long, Clob and any other type not listed.
                default: return DbType.String;
            }
        }

        internal static OracleDbType ToOracleDbType(DbType t) {
            switch (t) {
                case DbType.Byte: return OracleDbType.Byte;
                case DbType.Boolean: return OracleDbType.Boolean;
                case DbType.Int16: return OracleDbType.Int16;
                case DbType.Int32: return OracleDbType.Int32;
                case DbType.Int64: return OracleDbType.Int64;
                case DbType.Currency:
                case DbType.Decimal:
                case DbType.VarNumeric:
                case DbType.SByte:
                case DbType.UInt16:
                case DbType.UInt32:
                case DbType.UInt64: return OracleDbType.Decimal;
                case DbType.Double: return OracleDbType.Double;
                case DbType.Single: return OracleDbType.Single;
                case DbType.Date:
                case DbType.DateTime: return OracleDbType.Date;
                case DbType.DateTime2: return OracleDbType.TimeStamp;
                case DbType.DateTimeOffset: return OracleDbType.TimeStampTZ;
                case DbType.Time: return OracleDbType.IntervalDS;
                case DbType.Binary:
                // Guid maps to Raw, and ToDbType turns Raw back into Binary, not Guid.
                case DbType.Guid: return OracleDbType.Raw;
                case DbType.AnsiStringFixedLength: return OracleDbType.Char;
                case DbType.StringFixedLength: return OracleDbType.NChar;
                case DbType.String: return OracleDbType.NVarchar2;
                // AnsiString, Object, Xml and every other unlisted DbType map to Varchar2.
                default: return OracleDbType.Varchar2;
            }
        }
    }
}
