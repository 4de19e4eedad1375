using System;
using System.Collections.Generic;
using System.Globalization;

using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using OracleInternal.Common;
using OracleInternal.ServiceObjects;
using OracleServer.Managed;

namespace OracleInternal.TTC.Accessors
{
  /// <summary>
  /// The data of one column of a query (a define: the values of the rows of the last fetch) or of
  /// one bind variable (its value, or its values under array binding, and its direction).
  /// </summary>
  internal class Accessor
  {
    internal ColumnDescribeInfo m_colMetaData;
    internal Type m_fieldType;
    internal string m_dataTypeName;

    // define: the rows of the last fetch
    internal List<object> m_rowValues = new List<object>();

    // bind: the parameter, its direction and value
    internal OracleParameter m_param;
    internal BindDirection m_bindDirection = BindDirection.Input;
    internal object m_value;

    /// <summary>The value of a fetched row (DBNull for a null column).</summary>
    internal object GetValue(int row)
    {
      object v = m_rowValues[row];
      return v ?? DBNull.Value;
    }

    internal int RowCount { get { return m_rowValues.Count; } }

    /// <summary>
    /// The value of an output bind as its parameter hands it out: the Oracle type of the
    /// parameter's OracleDbType (its Null when the server returned none); LOBs and ref cursors
    /// belong to the connection.
    /// </summary>
    internal object GetOutParamValue(OracleConnection connection)
    {
      object v = m_rowValues[0];
      switch (m_param.OracleDbType)
      {
        case OracleDbType.Byte: case OracleDbType.Int16: case OracleDbType.Int32: case OracleDbType.Int64:
        case OracleDbType.Decimal: case OracleDbType.Single: case OracleDbType.Double:
          return v == null ? OracleDecimal.Null : new OracleDecimal(Convert.ToDecimal(v, CultureInfo.InvariantCulture));
        case OracleDbType.Varchar2: case OracleDbType.NVarchar2: case OracleDbType.Char: case OracleDbType.NChar:
        case OracleDbType.Long:
          return v == null ? OracleString.Null : new OracleString(Convert.ToString(v, CultureInfo.InvariantCulture));
        case OracleDbType.Clob: case OracleDbType.NClob:
          return v == null ? OracleClob.Null : new OracleClob(connection, Convert.ToString(v, CultureInfo.InvariantCulture));
        case OracleDbType.Blob:
          return v == null ? OracleBlob.Null : new OracleBlob(connection, (byte[])v);
        case OracleDbType.Raw: case OracleDbType.LongRaw:
          return v == null ? OracleBinary.Null : new OracleBinary((byte[])v);
        case OracleDbType.Date:
          return v == null ? OracleDate.Null : new OracleDate(Convert.ToDateTime(v, CultureInfo.InvariantCulture));
        case OracleDbType.TimeStamp:
          return v == null ? OracleTimeStamp.Null : new OracleTimeStamp(Convert.ToDateTime(v, CultureInfo.InvariantCulture));
        case OracleDbType.TimeStampLTZ:
          return v == null ? OracleTimeStampLTZ.Null : new OracleTimeStampLTZ(Convert.ToDateTime(v, CultureInfo.InvariantCulture));
        case OracleDbType.RefCursor:
          return v == null ? OracleRefCursor.Null : new OracleRefCursor(connection, (ServerResult)v);
        default:
          return v ?? DBNull.Value;
      }
    }

    /// <summary>One define accessor per column of the describe information.</summary>
    internal static Accessor[] CreateDefineAccessors(SQLMetaData metaData, ServerResult result)
    {
      Accessor[] accessors = new Accessor[metaData.m_columnDescribeInfo.Length];
      for (int i = 0; i < accessors.Length; i++)
      {
        Accessor a = new Accessor();
        a.m_colMetaData = metaData.m_columnDescribeInfo[i];
        a.m_fieldType = result.ColumnTypes[i];
        a.m_dataTypeName = result.ColumnTypeNames[i];
        accessors[i] = a;
      }
      return accessors;
    }

    /// <summary>The rows of a fetch replace those of the previous one.</summary>
    internal static void SetRows(Accessor[] defineAccessors, List<object[]> rows)
    {
      if (defineAccessors == null)
        return;
      for (int c = 0; c < defineAccessors.Length; c++)
      {
        List<object> values = defineAccessors[c].m_rowValues;
        values.Clear();
        foreach (object[] row in rows)
          values.Add(row[c] is DBNull ? null : row[c]);
      }
    }
  }
}
