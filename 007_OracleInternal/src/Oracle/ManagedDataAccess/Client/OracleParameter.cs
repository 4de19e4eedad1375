/*
 * Describes one bind variable and turns its Value into what is actually bound. Assigning
 * OracleDbType, whether directly, through a constructor or through DbType, marks the type as set.
 * Only then does GetBindValue convert the value to that type; otherwise the value is bound
 * unchanged after any Oracle value type is unwrapped. Associative-array parameters are converted
 * element by element into a typed array. The converted value is kept in m_bindValue until
 * PreBindFree drops it, and Dispose disposes a disposable Value.
 */
using System;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Types;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>A bind variable of a command: its name, Oracle type, direction and value.</summary>
  public sealed class OracleParameter : DbParameter, ICloneable, IDisposable
  {
    string m_name = string.Empty;
    /// <summary>
    /// Defaults to Varchar2, but m_bTypeSet stays false until a type is assigned, so the default
    /// alone never triggers a conversion.
    /// </summary>
    OracleDbType m_oraDbType = OracleDbType.Varchar2;
    bool m_bTypeSet;
    object m_value;
    ParameterDirection m_direction = ParameterDirection.Input;
    int m_size;
    string m_sourceColumn = string.Empty;
    // the value as converted for the last bind
    object m_bindValue;

    public OracleParameter() { }

    /// <summary>
    /// Leaves the type unset, so the value is bound as given.
    /// </summary>
    public OracleParameter(string parameterName, object value)
    {
      m_name = parameterName;
      m_value = value;
    }

    public OracleParameter(string parameterName, OracleDbType oraType)
    {
      m_name = parameterName;
      // Goes through the property rather than the field, so m_bTypeSet is set.
      OracleDbType = oraType;
    }

    public OracleParameter(string parameterName, OracleDbType oraType, object value, ParameterDirection direction)
    {
      m_name = parameterName;
      OracleDbType = oraType;
      m_value = value;
      m_direction = direction;
    }

    public OracleParameter(string parameterName, OracleDbType oraType, int size)
      : this(parameterName, oraType)
    {
      m_size = size;
    }

    public OracleParameter(string parameterName, OracleDbType oraType, ParameterDirection direction)
      : this(parameterName, oraType)
    {
      m_direction = direction;
    }

    /// <summary>
    /// Chains through the four-argument constructor, then sets the size.
    /// </summary>
    public OracleParameter(string parameterName, OracleDbType oraType, int size, object obj, ParameterDirection direction)
      : this(parameterName, oraType, obj, direction)
    {
      m_size = size;
    }

    public OracleCollectionType CollectionType { get; set; }

    public OracleDbType OracleDbType
    {
      get { return m_oraDbType; }
      set { m_oraDbType = value; m_bTypeSet = true; }
    }

    /// <summary>
    /// Maps the Oracle type to the closest DbType; types without a listed match, such as Clob or
    /// Json, report String, and IntervalDS reports Object.
    /// </summary>
    public override DbType DbType
    {
      get
      {
        switch (m_oraDbType)
        {
          case OracleDbType.Byte: return DbType.Byte;
          case OracleDbType.Int16: return DbType.Int16;
          case OracleDbType.Int32: return DbType.Int32;
          case OracleDbType.Int64: return DbType.Int64;
          case OracleDbType.Decimal: return DbType.Decimal;
          case OracleDbType.Single: case OracleDbType.BinaryFloat: return DbType.Single;
          case OracleDbType.Double: case OracleDbType.BinaryDouble: return DbType.Double;
          case OracleDbType.Date: return DbType.Date;
          case OracleDbType.TimeStamp: case OracleDbType.TimeStampLTZ: return DbType.DateTime;
          case OracleDbType.TimeStampTZ: return DbType.DateTimeOffset;
          case OracleDbType.Raw: case OracleDbType.LongRaw: case OracleDbType.Blob: case OracleDbType.BFile: return DbType.Binary;
          case OracleDbType.Boolean: return DbType.Boolean;
          case OracleDbType.Char: case OracleDbType.NChar: return DbType.StringFixedLength;
          case OracleDbType.IntervalDS: return DbType.Object;
          default: return DbType.String;
        }
      }
      set
      {
        // The mapping is lossy: a Blob parameter reads back as Binary, but setting Binary makes it
        // Raw, and any unlisted DbType becomes Varchar2. Every branch goes through the
        // OracleDbType property, so the type is always marked as set.
        switch (value)
        {
          case DbType.Byte: OracleDbType = OracleDbType.Byte; break;
          case DbType.Int16: OracleDbType = OracleDbType.Int16; break;
          case DbType.Int32: OracleDbType = OracleDbType.Int32; break;
          case DbType.Int64: OracleDbType = OracleDbType.Int64; break;
          case DbType.Decimal: case DbType.Currency: case DbType.VarNumeric: OracleDbType = OracleDbType.Decimal; break;
          case DbType.Single: OracleDbType = OracleDbType.Single; break;
          case DbType.Double: OracleDbType = OracleDbType.Double; break;
          case DbType.Date: OracleDbType = OracleDbType.Date; break;
          case DbType.DateTime: case DbType.DateTime2: OracleDbType = OracleDbType.TimeStamp; break;
          case DbType.DateTimeOffset: OracleDbType = OracleDbType.TimeStampTZ; break;
          case DbType.Binary: OracleDbType = OracleDbType.Raw; break;
          case DbType.Boolean: OracleDbType = OracleDbType.Boolean; break;
          case DbType.StringFixedLength: case DbType.AnsiStringFixedLength: OracleDbType = OracleDbType.Char; break;
          default: OracleDbType = OracleDbType.Varchar2; break;
        }
      }
    }

    public override ParameterDirection Direction { get { return m_direction; } set { m_direction = value; } }

    public override bool IsNullable { get; set; }

    public override string ParameterName
    {
      get { return m_name; }
      // Null becomes an empty string, so ParameterName is never null.
      set { m_name = value ?? string.Empty; }
    }

    public override int Size { get { return m_size; } set { m_size = value; } }

    public override string SourceColumn { get { return m_sourceColumn; } set { m_sourceColumn = value ?? string.Empty; } }

    public override bool SourceColumnNullMapping { get; set; }

    public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;

    public override object Value { get { return m_value; } set { m_value = value; } }

    /// <summary>
    /// Returns to Varchar2 with the set flag cleared, so values are again bound without conversion.
    /// </summary>
    public override void ResetDbType()
    {
      m_oraDbType = OracleDbType.Varchar2;
      m_bTypeSet = false;
    }

    /// <summary>The value as it is bound: converted to the parameter's type when one was set.</summary>
    internal object GetBindValue()
    {
      // a PL/SQL associative array goes as one value: the array of its elements, each converted
      Array elements = m_value as Array;
      // Example: an int[] {1, 2} with OracleDbType Int64 becomes a long[] {1, 2}. A byte[] is
      // excluded so that a binary value is not split into elements.
      if (CollectionType == OracleCollectionType.PLSQLAssociativeArray && elements != null && !(m_value is byte[]))
      {
        object[] converted = new object[elements.Length];
        Type elementType = null;
        for (int i = 0; i < converted.Length; i++)
        {
          object v = GetBindValue(elements.GetValue(i));
          // DBNull elements are stored as null in the intermediate array.
          converted[i] = v is DBNull ? null : v;
          // The element type of the result comes from the first non-null converted element; when
          // every element is null, a string array is created.
          if (elementType == null && converted[i] != null)
            elementType = converted[i].GetType();
        }
        Array values = Array.CreateInstance(elementType ?? typeof(string), converted.Length);
        for (int i = 0; i < converted.Length; i++)
          values.SetValue(converted[i], i);
        m_bindValue = values;
        return m_bindValue;
      }
      // Not an associative array: the single value is converted and kept for the bind.
      m_bindValue = GetBindValue(m_value);
      return m_bindValue;
    }

    internal object GetBindValue(object v)
    {
      // Oracle value types go as their .NET value; their null as a null value
      INullable n = v as INullable;
      if (n != null)
      {
        // A null Oracle value returns DBNull right away and skips the type conversion below.
        if (n.IsNull) return DBNull.Value;
        if (v is OracleDecimal) v = ((OracleDecimal)v).Value;
        else if (v is OracleString) v = ((OracleString)v).Value;
        else if (v is OracleDate) v = ((OracleDate)v).Value;
        else if (v is OracleTimeStampLTZ) v = ((OracleTimeStampLTZ)v).Value;
        else if (v is OracleTimeStampTZ) v = ((OracleTimeStampTZ)v).ToDateTimeOffset();
        else if (v is OracleIntervalDS) v = ((OracleIntervalDS)v).Value;
        else if (v is OracleClob) v = ((OracleClob)v).Value;
        else if (v is OracleBlob) v = ((OracleBlob)v).Value;
      }
      // Null, DBNull, and every value of a parameter whose type was never set are returned
      // unconverted.
      if (v == null || v is DBNull || !m_bTypeSet)
        return v;
      switch (m_oraDbType)
      {
        // These Convert calls parse strings with the current culture and throw on overflow; for
        // example, 40000 with Int16 throws OverflowException.
        case OracleDbType.Int16: return Convert.ToInt16(v);
        case OracleDbType.Int32: return Convert.ToInt32(v);
        case OracleDbType.Int64: return Convert.ToInt64(v);
        case OracleDbType.Decimal: return Convert.ToDecimal(v);
        case OracleDbType.Single: case OracleDbType.BinaryFloat: return Convert.ToSingle(v);
        case OracleDbType.Double: case OracleDbType.BinaryDouble: return Convert.ToDouble(v);
        case OracleDbType.Varchar2: case OracleDbType.NVarchar2: case OracleDbType.Char:
        case OracleDbType.NChar: case OracleDbType.Clob: case OracleDbType.NClob: case OracleDbType.Long:
          // A string is passed through as is; anything else is formatted with the invariant
          // culture, so 1.5 becomes "1.5" whatever the thread's culture.
          return v is string ? v : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
        // Other types, such as dates, raw and LOB types, pass through unconverted.
        default: return v;
      }
    }

    /// <summary>Drops what a failed execution left of the bind (its value as converted for the bind).</summary>
    internal void PreBindFree()
    {
      // Clears only the cached converted value; Value itself stays.
      m_bindValue = null;
    }

    /// <summary>Releases the value: LOBs and ref cursors it holds are disposed.</summary>
    public void Dispose()
    {
      // Disposes the value if it is disposable, then drops it, so Value is null afterwards even
      // when it was not disposable.
      IDisposable d = m_value as IDisposable;
      if (d != null)
        d.Dispose();
      m_value = null;
    }

    public object Clone()
    {
      // Shallow copy: the clone shares the Value object and the cached bind value with this
      // parameter, so disposing one parameter's Value also affects the other.
      OracleParameter p = (OracleParameter)MemberwiseClone();
      return p;
    }
  }
}
