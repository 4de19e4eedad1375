/*
 * Reads tables and columns from a source database through a DbConnection and maps them to Oracle
 * target names and column types for an import grid. CreateProvider picks a concrete subclass by
 * provider GUID. The subclass supplies the abstract readers for table names, column facts and
 * per-type parameters, and this base drives those readers. PopulateTables adds one row per source
 * table, PopulateSourceColumns adds one row per column and passes it to PopulateColumnType, and
 * GetDataReader later builds a SELECT over the checked column rows. The connection, provider GUID,
 * server version and data-type info are fixed at construction and shared by every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;
using Omo = Oracle.Management.Omo;

namespace Oracle.VsDevTools {
  internal abstract class OracleUILImpTblProviderBase {
    protected DbConnection m_dbConn;
    protected Guid m_providerGuid;
    protected string m_dbversion;
    protected OracleUILOracleDataTypeInfo m_oracleDataTypeInfObj;

    /// <summary>
    /// The server version string is read from the connection once here and the data-type info
    /// object is built from it, so both reflect the connection as it was at construction.
    /// </summary>
    protected OracleUILImpTblProviderBase(Guid providerGuid, DbConnection conn) {
      m_providerGuid = providerGuid;
      m_dbConn = conn;
      m_dbversion = conn.ServerVersion;
      m_oracleDataTypeInfObj = new OracleUILOracleDataTypeInfo(m_dbversion);
    }

    /// <summary>
    /// Returns null for any provider that is not SqlClient, one of the three MELTALIN variants, or
    /// OleDb.
    /// </summary>
    internal static IOracleImpTblProvider CreateProvider(Guid providerGuid, DbConnection conn) {
      if (providerGuid == OracleProviderInterfaceProviderConstants.s_vSqlClientProvider) {
        return OracleUILImpTblSqlClientProvider.CreateSqlClientProvider(providerGuid, conn);
      }
      else if (providerGuid == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid
        || providerGuid == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid
        || providerGuid == OracleProviderInterfaceProviderConstants.s_vMELTALINProvider)
      {
        // All three MELTALIN-family GUIDs share one implementation, and the GUID is passed on;
        // IsMELTALINProvider treats all three alike.
        return OracleUILImpTblMELTALINProvider.CreateMELTALINProvider(providerGuid, conn);
      }
      else if (providerGuid == OracleProviderInterfaceProviderConstants.s_vOleDbProvider) {
        return OracleUILImpTblOleDbJetProvider.CreateOleDbJetProvider(providerGuid, conn);
      }
      return null;
    }

    /// <summary>
    /// Accepts exactly the five GUIDs that CreateProvider dispatches on, so a true result means
    /// CreateProvider will not fall through to its null return.
    /// </summary>
    internal static bool IsSupportedProvider(Guid provider) {
      if (provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid
        || provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid  
        || provider == OracleProviderInterfaceProviderConstants.s_vMELTALINProvider
        || provider == OracleProviderInterfaceProviderConstants.s_vSqlClientProvider
        || provider == OracleProviderInterfaceProviderConstants.s_vOleDbProvider)
      {
        return true;
      }
      else {
        return false;
      }
    }

    /// <summary>
    /// Checks the data source and provider as a pair: the DDEX2 data source with the DDEX2 or thin
    /// provider, the Oracle data source with MELTALIN, the SQL Server data source with SqlClient,
    /// and the MicroAccess data source with OleDb. A supported provider on the wrong data source,
    /// such as SqlClient with the Oracle data source, returns false.
    /// </summary>
    internal static bool IsSupportedConnection(Guid dataSource, Guid provider) {
      if ((dataSource == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2Provider_DataSourceGuid
        && (provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid
        || provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid))
        || (dataSource == OracleProviderInterfaceProviderConstants.s_vOracleDataSource
        && provider == OracleProviderInterfaceProviderConstants.s_vMELTALINProvider)
        || (dataSource == OracleProviderInterfaceProviderConstants.s_vSqlServerDataSource
        && provider == OracleProviderInterfaceProviderConstants.s_vSqlClientProvider)
        || (dataSource == OracleProviderInterfaceProviderConstants.s_vMicroAccessDataSource
        && provider == OracleProviderInterfaceProviderConstants.s_vOleDbProvider))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Uses the same three GUIDs as the MELTALIN branch of CreateProvider. A true result makes name
    /// mapping keep the source case and lets time and interval type names come from the
    /// supported-type table.
    /// </summary>
    public bool IsMELTALINProvider() {
      return (m_providerGuid == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid
        || m_providerGuid == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid
        || m_providerGuid == OracleProviderInterfaceProviderConstants.s_vMELTALINProvider);
    }

    public bool IsSqlClientProvider() {
      return (m_providerGuid == OracleProviderInterfaceProviderConstants.s_vSqlClientProvider);
    }

    public bool IsOleDbProvider() {
      return (m_providerGuid == OracleProviderInterfaceProviderConstants.s_vOleDbProvider);
    }

    /// <summary>
    /// Runs the SELECT that GetSelectStmt builds for the rows in columnsView. Any failure while
    /// creating or executing the command is written to the console, and the method then returns
    /// null, so callers must check the result.
    /// </summary>
    public virtual IDataReader GetDataReader(string tableName, DataView columnsView) {
      DbDataReader srcTblDataReader = null;
      DbCommand srcTblCommand = null;
      try {
        srcTblCommand = m_dbConn.CreateCommand();
        srcTblCommand.CommandText = GetSelectStmt(tableName, columnsView);
        srcTblCommand.CommandType = CommandType.Text;
        srcTblDataReader = OracleUILHelper.ExecuteDbReader(srcTblCommand);
      }
      catch (Exception e) {
        Console.WriteLine(e.ToString());
      }
      finally {
        if (srcTblCommand != null) {
          srcTblCommand.Dispose();
        }
      }
      return srcTblDataReader;
    }

    /// <summary>
    /// Returns the number of table rows added. If GetTableNames throws, the list is treated as
    /// empty and 0 is returned without raising.
    /// </summary>
    public int PopulateTables(OracleUILImpTblDataTable impTblDataTable) {
      int numTables = 0;
      string[] tableNames = null;

      try {
        tableNames = GetTableNames();
      } catch {
        tableNames = new string[0];
      }

      string destName = null;
      string normalizedIdentifier;
      foreach (string tableName in tableNames) {
        // for MELTALIN          
        if(IsMELTALINProvider()) {
          // MELTALIN names keep their case when quoted; other providers' names are upper-cased so they
          // become Oracle-style identifiers.
          destName = GetDestName(
                String.Format("\"{0}\"", tableName));
          // This function should not block import dialog
          impTblDataTable.AddTableRow(tableName, destName);
        }
        // for sqlclient and oledb
        else {
            // check if table name has single quote, if thats the case we need to remove it for the proper parsing
            if (tableName != null && tableName.Length >= 2 &&
                tableName[0] == '\'' && tableName[tableName.Length - 1] == '\'') {
                // Strips one pair of enclosing single quotes, so 'Orders' becomes Orders, which is
                // then upper-cased and double-quoted as "ORDERS" before mapping. A lone quote
                // character is shorter than two characters and is left as is. The table row still
                // records the original quoted name as its source.
                normalizedIdentifier = tableName.Substring(1, tableName.Length - 2);
            }
            else {
                normalizedIdentifier = tableName;
            }

            destName = GetDestName(
                  string.Format("\"{0}\"", normalizedIdentifier.ToUpper()));

            // This function should not block import dialog
            impTblDataTable.AddTableRow(tableName, destName);
        }

        numTables++;
      }
      return numTables;
    }

    /// <summary>
    /// Adds one column row per schema row and returns how many were added. A failure reading the
    /// name or position, or a position of -1, stops the loop entirely, so every remaining column is
    /// skipped, not only the bad one. Nullability and primary-key lookups that throw fall back to
    /// nullable and not-a-key.
    /// </summary>
    protected int PopulateSourceColumns( OracleUILImpTblDataTable impTblDataTable, OracleUILImpTblDataRow tableRow, string tableName, DataTable columns,
          List<string> pkColNames, Hashtable oracleSupportedDataTypes, DatabaseVersion targetDBVersion) {
      int numColumns = 0;

      foreach (DataRow srcColumn in columns.Rows) {
        string sourceColumnName;
        string destColumnName;

        try {
          sourceColumnName = GetColumnName(srcColumn);
          if(IsMELTALINProvider())
          {
              // Example: a source column named OrderId is mapped from "OrderId" under MELTALIN,
              // but from "ORDERID" for the other providers.
              destColumnName = GetDestName (String.Format("\"{0}\"",sourceColumnName));                        
          }
          else
          {
            destColumnName = GetDestName(
                String.Format("\"{0}\"",sourceColumnName.ToUpper()));          
          }
        }
        catch (Exception) {
          break;
        }

        int position;
        try {
          position = GetColumnPosition(srcColumn);
        }
        catch (Exception) {
          break;
        }

        if (position == -1) {
          break;
        }

        bool nullable = true;
        try {
          nullable = GetColumnIsNullable(srcColumn);
        }
        catch (Exception) {
          // default nullable
        }

        bool isPrimaryKey = false;
        try {
          isPrimaryKey = IsPrimaryKeyColumn(pkColNames, sourceColumnName);
        } catch (Exception) {
          // default not primary key
        }

        // The row is added before PopulateColumnType runs, and exceptions from the type lookups
        // are not caught here. A failing type read therefore leaves the row added and propagates
        // out of this method.
        OracleUILImpTblDataRow row = impTblDataTable.AddColumnRow(tableRow, tableName, sourceColumnName, destColumnName,
          position, nullable, isPrimaryKey);
        numColumns++;

        // After this call, a column still typed UNDEFINED is unchecked below, which keeps it out
        // of the SELECT that GetSelectStmt builds. The downgrades never produce UNDEFINED.
        PopulateColumnType(row, srcColumn, oracleSupportedDataTypes, targetDBVersion);

        // Check if the current column type is unsupported.
        if (row.ColumnDbType == (int)Omo.DataBaseType.UNDEFINED) {
          // By default, we uncheck unsupported column.
          row.IsChecked = false;          
        }
      }
      return numColumns;
    }

    /// <summary>
    /// Lists only checked column rows, in view order, each quoted by QuoteIdentifier. Example:
    /// checked columns Id and Name from table Orders give SELECT "Id", "Name" from "Orders".
    /// </summary>
    protected virtual string GetSelectStmt(string tableName, DataView columnsView) {
      StringBuilder selectStmtBuilder = new StringBuilder(256);

      selectStmtBuilder.Append("SELECT ");

      string sourceColID;
      bool isFirstColumn = true;

      foreach (DataRowView columnRowView in columnsView) {
        OracleUILImpTblDataRow columnRow = columnRowView.Row as OracleUILImpTblDataRow;
        if (columnRow.IsChecked) {
          sourceColID = QuoteIdentifier(columnRow.SourceColumnName);
          if (isFirstColumn) {
            selectStmtBuilder.Append(sourceColID);
            isFirstColumn = false;
          } else {
            selectStmtBuilder.Append(", " + sourceColID);
          }
	      }
      }

      selectStmtBuilder.Append(String.Format(" from {0}", QuoteIdentifier(tableName)));
      return selectStmtBuilder.ToString();
    }

    /// <summary>
    /// Wraps the name in double quotes and doubles any embedded double quote, so a"b becomes
    /// "a""b". A null name formats as an empty pair of quotes.
    /// </summary>
    private static string QuoteIdentifier(string name) {
      return String.Format("\"{0}\"", name == null ? null : name.Replace("\"", "\"\""));
    }

    /// <summary>
    /// Parses srcName as an identifier; if that throws or yields null, it retries with one more
    /// pair of double quotes around the name. When both attempts fail, the fixed name COLUMN is
    /// used, for table names as well as column names; otherwise the parsed name goes through
    /// FormatIdentifier. Exceptions from parsing never escape.
    /// </summary>
    private string GetDestName(string srcName) {
      string destName = null;
      try {
          // I have to parse again so the  source name is either 
          // column name or schema name is escaped
          OracleUIVHelper.ParseIdentifier(srcName, out destName);
      }
      catch (Exception) {
      }

      if (destName == null) {
        try {
          OracleUIVHelper.ParseIdentifier(String.Format("\"{0}\"", srcName), out destName);
        }
        catch (Exception) {
        }
      }

      if (destName == null) {
        destName = "COLUMN";
      } else {
        destName = OracleUIVHelper.FormatIdentifier(destName);
      }
      return destName;
    }

    /// <summary>
    /// Outside MELTALIN, the name comes from the subclass reader. Under MELTALIN, the five
    /// timestamp and interval types use the supported-type table, where a missing key gives null.
    /// Any exception yields an empty string instead of failing the column.
    /// </summary>
    private string GetSourceColumnTypeName(DataRow srcColumn, DataBaseType omoDbType, Hashtable oracleSupportedDataTypes)
    {
      string sourceColumnTypeName;

      try
      {
        if (!IsMELTALINProvider())
        {
          sourceColumnTypeName = GetSourceColumnTypeName(srcColumn);
        }
        // We are using MELTALIN provider and the datatype could be from other customized provider
        // which isn't suppose to be shown on the source.
        else
        {
          // With MELTALIN, time and interval types take their display name from the supported-type
          // table instead of from the reader.
          switch (omoDbType)
          {
            case DataBaseType.TIMESTAMP:
            case DataBaseType.TIMESTAMP_WITH_TIME_ZONE:
            case DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
            case DataBaseType.INTERVAL_YEAR_TO_MONTH:
            case DataBaseType.INTERVAL_DAY_TO_SECOND:
              // Use user customized name on source (case insensitive.)
              sourceColumnTypeName = oracleSupportedDataTypes[omoDbType] as string;
              break;
            default:
              // Use datareader original name.
              sourceColumnTypeName = GetSourceColumnTypeName(srcColumn);
              break;
          }
        }
      }
      catch (Exception)
      {
        sourceColumnTypeName = string.Empty;
      }
      return sourceColumnTypeName;
    }

    /// <summary>
    /// The source type name is computed from the type before any downgrade, so it keeps showing the
    /// original type. ColumnDbType and ColumnTypeName start as the mapped type and its table entry.
    /// The switch then reads length, precision or scale, or swaps in a substitute type when the
    /// target version predates the type: interval and timestamp types become VARCHAR2 and BFILE
    /// becomes BLOB below Ora9iR1, and binary double and binary float become FLOAT below Ora10g.
    /// </summary>
    private void PopulateColumnType(OracleUILImpTblDataRow columnRow, DataRow srcColumn, Hashtable oracleSupportedDataTypes,
                                    DatabaseVersion targetDBVersion) {

      DataBaseType omoDbType = GetTargetColumnType(srcColumn);

      // Update SourceColumnTypeName
      columnRow.SourceColumnTypeName = GetSourceColumnTypeName(srcColumn, omoDbType, oracleSupportedDataTypes);

      // By default, we update ColumnDbType and ColumnTypeName here.
      columnRow.ColumnDbType = (int)omoDbType;
      // A type with no entry in the table gets a null type name, since the Hashtable indexer
      // returns null for a missing key.
      columnRow.ColumnTypeName = oracleSupportedDataTypes[omoDbType] as string;

      // Update column parameters based on omo type.
      switch (omoDbType) {
        case Omo.DataBaseType.NVARCHAR2:
        case Omo.DataBaseType.NCHAR:
        case Omo.DataBaseType.RAW:
          {
            // For NVarChar2, NChar and Raw type, only the length applies.
            int length;
            GetOracleVariableLengthTypeParameter(srcColumn, omoDbType, out length);

            // Max length is specified by 0
            columnRow.Length = length;
          }
          break;

        case Omo.DataBaseType.VARCHAR2:
        case Omo.DataBaseType.CHAR:
          {
            int length;
            Omo.LengthSemantics lengthSemantics;
            GetOracleCharTypeParameter(srcColumn, omoDbType, out length, out lengthSemantics);

            columnRow.Length = length;
            columnRow.LengthSemantics = (int)lengthSemantics;
          }
          break;

        case Omo.DataBaseType.FLOAT: 
          {
            int precision;
            GetOracleFloatTypeParameter(srcColumn, omoDbType, out precision);

            columnRow.Precision = precision;
          }
          break;

        case Omo.DataBaseType.INTERVAL_DAY_TO_SECOND:
          {
            if (targetDBVersion >= DatabaseVersion.Ora9iR1)
            {
              int dayPrecision;
              int fsPrecision;
              // Day precision goes into Precision and fractional-second precision goes into Scale.
              GetOracleIDSTypeParameter(srcColumn, omoDbType, out dayPrecision, out fsPrecision);

              columnRow.Precision = dayPrecision;
              columnRow.Scale = fsPrecision;
            }
            else
            {
              // Below Ora9iR1 the interval is stored as VARCHAR2 with a fixed default length
              // instead of day and second precisions.
              columnRow.ColumnDbType = (int)Omo.DataBaseType.VARCHAR2;
              columnRow.ColumnTypeName = oracleSupportedDataTypes[Omo.DataBaseType.VARCHAR2] as string;

              // For downgrade to string type
              columnRow.Length = OracleUILOracleDataTypeInfo.DefaultIDSStringLength;
            }
          }
          break;

        case Omo.DataBaseType.INTERVAL_YEAR_TO_MONTH:
          {
            if (targetDBVersion >= DatabaseVersion.Ora9iR1)
            {
              int yearPrecision;
              GetOracleIYMTypeParameter(srcColumn, omoDbType, out yearPrecision);

              columnRow.Precision = yearPrecision;
            }
            else
            {
              columnRow.ColumnDbType = (int)Omo.DataBaseType.VARCHAR2;
              columnRow.ColumnTypeName = oracleSupportedDataTypes[Omo.DataBaseType.VARCHAR2] as string;

              // For downgrade to string type
              columnRow.Length = OracleUILOracleDataTypeInfo.DefaultIYMStringLength;
            }
          }
          break;
          
        case Omo.DataBaseType.NUMBER:
          {
            int precision;
            int scale;
            GetOracleNumberTypeParameter(srcColumn, omoDbType, out precision, out scale);

            columnRow.Precision = precision;
            columnRow.Scale = scale;
          }
          break;

        case Omo.DataBaseType.TIMESTAMP:
        case Omo.DataBaseType.TIMESTAMP_WITH_TIME_ZONE:
        case Omo.DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
          {
            if (targetDBVersion >= DatabaseVersion.Ora9iR1)
            {
              int scale;
              // The single value from the timestamp lookup is stored in Precision, not Scale.
              GetOracleTimestampTypeParameter(srcColumn, omoDbType, out scale);
              columnRow.Precision = scale;
            }
            else
            {
              // Handle timestamp downgrade.
              columnRow.ColumnDbType = (int)Omo.DataBaseType.VARCHAR2;
              columnRow.ColumnTypeName = oracleSupportedDataTypes[Omo.DataBaseType.VARCHAR2] as string;

              // For downgrade to string type.
              columnRow.Length = OracleUILOracleDataTypeInfo.DefaultTSStringLength;
            }
          }
          break;

        case Omo.DataBaseType.BFILE:
          {
            if (targetDBVersion >= DatabaseVersion.Ora9iR1)
            {
              // Jumps to default, which acts only on UROWID, so a supported BFILE keeps its mapped
              // type with no extra parameters; the binary double and float cases below jump the
              // same way.
              goto default;
            }
            else
            {
              // Handle downgrade to blob for OracleBFile downgrade for Oracle 8i
              columnRow.ColumnDbType = (int)Omo.DataBaseType.BLOB;
              columnRow.ColumnTypeName = oracleSupportedDataTypes[Omo.DataBaseType.BLOB] as string;

            }
          }
          break;

        case Omo.DataBaseType.BINARY_DOUBLE:
          {
            // BinaryDouble is not supported before Oracle 10g, so downgrade to Float(126) for Oracle 8i, 9i.
            if (targetDBVersion >= DatabaseVersion.Ora10g)
            {
              goto default;
            }
            else
            {
              // Below Ora10g, binary double becomes FLOAT with a default precision; binary float
              // below uses a separate single-precision default.
              columnRow.ColumnDbType = (int)Omo.DataBaseType.FLOAT;
              columnRow.ColumnTypeName = oracleSupportedDataTypes[Omo.DataBaseType.FLOAT] as string;
              columnRow.Precision = OracleUILOracleDataTypeInfo.DefaultFloatPrecision;
            }
          }
          break;

        case Omo.DataBaseType.BINARY_FLOAT:
          {
            if (targetDBVersion >= DatabaseVersion.Ora10g)
            {
              goto default;
            }
            else
            {
              // BinaryFloat is not supported before Oracle 10g, so downgrade to Float for Oracle 8i, 9i.
              columnRow.ColumnDbType = (int)Omo.DataBaseType.FLOAT;
              columnRow.ColumnTypeName = oracleSupportedDataTypes[Omo.DataBaseType.FLOAT] as string;
              columnRow.Precision = OracleUILOracleDataTypeInfo.DefaultSinglePrecision;
            }
          }
          break;

        default:
          {
            // URowid dynamic length.
            if (omoDbType == Omo.DataBaseType.UROWID) {
              int length;
              GetOracleURowidTypeParameter(srcColumn, omoDbType, out length);

              // Max length is specified by 0
              columnRow.Length = length;
            }
          }
          break;
      }
    }

    /// <summary>
    /// Subclass contract. Callers wrap GetTableNames, GetColumnName, GetColumnPosition,
    /// GetColumnIsNullable and the type-name reader in try blocks. GetTargetColumnType and the
    /// type-parameter readers are not wrapped, so their exceptions reach the caller of
    /// PopulateSourceColumns. A return of -1 from GetColumnPosition ends the column scan.
    /// </summary>
    public abstract string[] GetTableNames();
    public abstract string GetColumnName(DataRow columnRow);
    public abstract bool GetColumnIsNullable(DataRow columnRow);
    public abstract int GetColumnPosition(DataRow columnRow);
    public abstract string GetSourceColumnTypeName(DataRow columnRow);
    public abstract DataBaseType GetTargetColumnType(DataRow columnRow);
    public abstract void GetOracleNumberTypeParameter(DataRow columnRow, DataBaseType omoDbType, out int precision, out int scale);
    public abstract void GetOracleTimestampTypeParameter(DataRow columnRow, DataBaseType omoDbType, out int precision);
    public abstract void GetOracleIDSTypeParameter(DataRow columnRow, DataBaseType omoDbType, out int dayPrecision, out int fsPrecision);
    public abstract void GetOracleIYMTypeParameter(DataRow columnRow, DataBaseType omoDbType, out int yearPrecision);
    public abstract void GetOracleVariableLengthTypeParameter(DataRow columnRow, DataBaseType omoDbType, out int length);
    public abstract void GetOracleCharTypeParameter(DataRow columnRow, DataBaseType omoDbType, out int length, out Omo.LengthSemantics lengthSemantics);
    public abstract void GetOracleFloatTypeParameter(System.Data.DataRow columnRow, Oracle.Management.Omo.DataBaseType omoDbType, out int precision);
    public abstract void GetOracleURowidTypeParameter(DataRow columnRow, DataBaseType omoDbType, out int length);

    /// <summary>
    /// Matches the source column name by exact, case-sensitive string equality. A null list throws,
    /// which PopulateSourceColumns treats as not a key.
    /// </summary>
    private bool IsPrimaryKeyColumn(List<string> pkColumnNames, string colName) {
      if (pkColumnNames.Contains(colName)) {
        return true;
      }

      return false;
    }
  }
}
