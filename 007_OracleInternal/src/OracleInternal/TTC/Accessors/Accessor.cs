using System;
using System.Collections.Generic;

using Oracle.ManagedDataAccess.Client;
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
