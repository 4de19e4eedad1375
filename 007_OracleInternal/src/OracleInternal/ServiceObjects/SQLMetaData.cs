/*
 * Holds a query's column describe information and the counts that the fetch path reads.
 * FromServerResult builds one ColumnDescribeInfo per result column, mapping each .NET column type
 * and type name to an SQLT code and an inline size through GetExternalType. It then calls
 * CalculateRowSize, which counts LOB, LONG, BFILE, JSON and vector columns and sums the inline
 * sizes of all the others. The Has... properties read those counts, so they only hold after
 * CalculateRowSize has run.
 */
using System;

using OracleInternal.TTC;
using OracleServer.Managed;

namespace OracleInternal.ServiceObjects
{
  /// <summary>
  /// The describe information of a query: its columns (external type, name, size) and what the
  /// fetch needs to know of them (LOB, LONG, BFILE, JSON and vector columns, the largest row size).
  /// </summary>
  internal class SQLMetaData
  {
    // External type codes (SQLT) of the columns
    internal const int SQLT_CHR = 1;
    internal const int SQLT_NUM = 2;
    internal const int SQLT_LNG = 8;
    internal const int SQLT_DAT = 12;
    internal const int SQLT_BFLOAT = 100;
    internal const int SQLT_BDOUBLE = 101;
    internal const int SQLT_BIN = 23;
    internal const int SQLT_LBI = 24;
    internal const int SQLT_AFC = 96;
    internal const int SQLT_CLOB = 112;
    internal const int SQLT_BLOB = 113;
    internal const int SQLT_BFILE = 114;
    internal const int SQLT_JSON = 119;
    internal const int SQLT_VEC = 127;
    internal const int SQLT_TIMESTAMP = 180;
    internal const int SQLT_TIMESTAMP_TZ = 181;
    internal const int SQLT_INTERVAL_DS = 183;
    internal const int SQLT_BOL = 252;

    /// <summary>
    /// One entry per result column, in column order. IsInitialLongFetchSizeInChars allows it to be
    /// null, but CalculateRowSize needs it set.
    /// </summary>
    internal ColumnDescribeInfo[] m_columnDescribeInfo;
    /// <summary>
    /// The sum of m_maxLength over the inline columns only. For example, a NUMBER column (22) and a
    /// DATE column (7) give 29, and adding a CLOB column leaves it at 29.
    /// </summary>
    internal int m_maxRowSize;
    internal bool m_bHasLOBOrLongColumn;
    internal bool m_bHasBFILEColumn;
    internal int m_numOfLOBColumns;
    internal int m_numOfLONGColumns;
    internal int m_numOfBFileColumns;
    internal int m_numOfJSONColumns;
    internal int m_numOfVectorColumns;
    internal bool bGotDescribeInfoFromDB;
    internal byte[] m_describeInfoHash;
    internal string pCommandText;

    internal bool HasLOBOrLongColumn { get { return m_bHasLOBOrLongColumn; } }
    internal bool HasBFILEColumn { get { return m_bHasBFILEColumn; } }
    internal bool HasJSONColumn { get { return m_numOfJSONColumns > 0; } }
    internal bool HasVectorColumn { get { return m_numOfVectorColumns > 0; } }

    /// <summary>The LONG fetch size is given in characters when a LONG column holds characters.</summary>
    internal bool IsInitialLongFetchSizeInChars
    {
      get
      {
        // Only SQLT_LNG counts here: a LONG RAW column (SQLT_LBI) does not make this true, and a
        // null column array gives false.
        if (m_columnDescribeInfo != null)
          foreach (ColumnDescribeInfo c in m_columnDescribeInfo)
            if (c.m_dataType == SQLT_LNG)
              return true;
        return false;
      }
    }

    internal static bool IsLob(int dataType)
    {
      // BFILE is not a LOB by this test; CalculateRowSize likewise keeps BFILE columns in their
      // own count.
      return dataType == SQLT_CLOB || dataType == SQLT_BLOB;
    }

    /// <summary>Counts the column kinds and the largest size of a row of inline columns.</summary>
    internal void CalculateRowSize()
    {
      // Every counter is reset first, so a second call gives fresh totals rather than adding to
      // the old ones.
      m_maxRowSize = 0;
      m_numOfLOBColumns = m_numOfLONGColumns = m_numOfBFileColumns = m_numOfJSONColumns = m_numOfVectorColumns = 0;
      foreach (ColumnDescribeInfo c in m_columnDescribeInfo)
      {
        switch (c.m_dataType)
        {
          case SQLT_CLOB: case SQLT_BLOB: m_numOfLOBColumns++; break;
          case SQLT_LNG: case SQLT_LBI: m_numOfLONGColumns++; break;
          case SQLT_BFILE: m_numOfBFileColumns++; break;
          case SQLT_JSON: m_numOfJSONColumns++; break;
          case SQLT_VEC: m_numOfVectorColumns++; break;
          // Every other type, including codes with no case here, adds its maximum length to the
          // inline row size.
          default: m_maxRowSize += c.m_maxLength; break;
        }
      }
      // LONG RAW is counted with LONG, so a single LONG RAW column also sets this flag.
      m_bHasLOBOrLongColumn = m_numOfLOBColumns > 0 || m_numOfLONGColumns > 0;
      m_bHasBFILEColumn = m_numOfBFileColumns > 0;
    }

    /// <summary>The describe information the server returned with a query.</summary>
    internal static SQLMetaData FromServerResult(ServerResult result)
    {
      SQLMetaData md = new SQLMetaData();
      // ColumnNames fixes the column count; ColumnTypes and ColumnTypeNames are read at the same
      // index and need at least as many entries.
      md.m_columnDescribeInfo = new ColumnDescribeInfo[result.ColumnNames.Length];
      for (int i = 0; i < result.ColumnNames.Length; i++)
      {
        ColumnDescribeInfo c = new ColumnDescribeInfo();
        c.m_columnName = result.ColumnNames[i];
        GetExternalType(result.ColumnTypes[i], result.ColumnTypeNames[i], out c.m_dataType, out c.m_maxLength);
        md.m_columnDescribeInfo[i] = c;
      }
      md.bGotDescribeInfoFromDB = true;
      md.CalculateRowSize();
      return md;
    }

    /// <summary>The OracleDbType of a column of the given external type.</summary>
    internal static Oracle.ManagedDataAccess.Client.OracleDbType GetOracleDbType(int dataType)
    {
      switch (dataType)
      {
        case SQLT_NUM: return Oracle.ManagedDataAccess.Client.OracleDbType.Decimal;
        case SQLT_LNG: return Oracle.ManagedDataAccess.Client.OracleDbType.Long;
        case SQLT_DAT: return Oracle.ManagedDataAccess.Client.OracleDbType.Date;
        case SQLT_BFLOAT: return Oracle.ManagedDataAccess.Client.OracleDbType.BinaryFloat;
        case SQLT_BDOUBLE: return Oracle.ManagedDataAccess.Client.OracleDbType.BinaryDouble;
        case SQLT_BIN: return Oracle.ManagedDataAccess.Client.OracleDbType.Raw;
        case SQLT_LBI: return Oracle.ManagedDataAccess.Client.OracleDbType.LongRaw;
        case SQLT_AFC: return Oracle.ManagedDataAccess.Client.OracleDbType.Char;
        case SQLT_CLOB: return Oracle.ManagedDataAccess.Client.OracleDbType.Clob;
        case SQLT_BLOB: return Oracle.ManagedDataAccess.Client.OracleDbType.Blob;
        case SQLT_BFILE: return Oracle.ManagedDataAccess.Client.OracleDbType.BFile;
        case SQLT_JSON: return Oracle.ManagedDataAccess.Client.OracleDbType.Json;
        case SQLT_VEC: return Oracle.ManagedDataAccess.Client.OracleDbType.Vector;
        case SQLT_TIMESTAMP: return Oracle.ManagedDataAccess.Client.OracleDbType.TimeStamp;
        case SQLT_TIMESTAMP_TZ: return Oracle.ManagedDataAccess.Client.OracleDbType.TimeStampTZ;
        case SQLT_INTERVAL_DS: return Oracle.ManagedDataAccess.Client.OracleDbType.IntervalDS;
        case SQLT_BOL: return Oracle.ManagedDataAccess.Client.OracleDbType.Boolean;
        // Any code without a case, SQLT_CHR among them, maps to Varchar2.
        default: return Oracle.ManagedDataAccess.Client.OracleDbType.Varchar2;
      }
    }

    // The external type and the inline size of a column of the given .NET type
    static void GetExternalType(Type type, string typeName, out int dataType, out int maxLength)
    {
      // The name is compared in lower case, and a null name becomes empty, so the string checks
      // below never see null.
      string name = typeName == null ? string.Empty : typeName.ToLowerInvariant();
      // The .NET type is checked first. The name then only decides between pairs (DATE or
      // TIMESTAMP, BLOB or RAW), or for other types picks CLOB, JSON, CHAR or the VARCHAR2
      // default. For example, typeof(string) with the name "JSONB" maps to SQLT_JSON with 4000,
      // while the name "varchar" falls through to SQLT_CHR with 4000.
      if (type == typeof(decimal) || type == typeof(int) || type == typeof(long) || type == typeof(short))
      { dataType = SQLT_NUM; maxLength = 22; }
      else if (type == typeof(double))
      { dataType = SQLT_BDOUBLE; maxLength = 8; }
      else if (type == typeof(float))
      { dataType = SQLT_BFLOAT; maxLength = 4; }
      else if (type == typeof(bool))
      { dataType = SQLT_BOL; maxLength = 1; }
      else if (type == typeof(DateTime))
      {
        // Only the exact name "date" gives SQLT_DAT with 7 bytes; any other name on a DateTime
        // column gives SQLT_TIMESTAMP with 11.
        dataType = name == "date" ? SQLT_DAT : SQLT_TIMESTAMP;
        maxLength = dataType == SQLT_DAT ? 7 : 11;
      }
      else if (type == typeof(DateTimeOffset))
      { dataType = SQLT_TIMESTAMP_TZ; maxLength = 13; }
      else if (type == typeof(TimeSpan))
      { dataType = SQLT_INTERVAL_DS; maxLength = 11; }
      else if (type == typeof(byte[]))
      { dataType = name == "bytea" ? SQLT_BLOB : SQLT_BIN; maxLength = 2000; }
      else if (name == "text" || name == "json" || name == "jsonb")
      { dataType = name == "text" ? SQLT_CLOB : SQLT_JSON; maxLength = 4000; }
      else if (name.StartsWith("character(") || name == "character" || name == "char")
      { dataType = SQLT_AFC; maxLength = 2000; }
      else
      { dataType = SQLT_CHR; maxLength = 4000; }
    }
  }
}
