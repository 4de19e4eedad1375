/*
 * Lists the tables owned by the connecting user and turns each column's metadata row into target
 * database types and type parameters, using DbConnection.GetSchema plus one SQL query for primary
 * keys. CreateMELTALINProvider sets the schema name from the connection string's user ID and
 * caches a sorted view of the DataTypes collection. Both must be set before any other call: every
 * restriction array begins with the schema name, and GetProviderDbType searches that view.
 * PopulateTableColumns fetches one table's Columns rows and primary key names and passes them to
 * the base class's PopulateSourceColumns. The per-column getters read named fields of a Columns
 * row and mostly fall back to defaults when a field is missing or cannot be converted.
 */
using System;
using System.Text;
using System.Windows;
using System.Activities;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// This class is the concrete class used by the OMO framework. It supports importing 
  /// tables from the MELTALIN.NET driver.
  /// </summary>
  class OracleUILImpTblMELTALINProvider : OracleUILImpTblProviderBase, IOracleImpTblProvider
  {
#region "Private definitions"
    /// <summary>
    /// Collection names passed to GetSchema. The first five come from DbMetaDataCollectionNames;
    /// the rest are provider-specific strings. COLUMNS, TABLES and PRIMARYKEYS are the ones read in
    /// this class.
    /// </summary>
    class MetaDataCollectionNames
    {
      internal static readonly string METADATACOLLECTIONS = DbMetaDataCollectionNames.MetaDataCollections;
      internal static readonly string DATASOURCEINFORMATION = DbMetaDataCollectionNames.DataSourceInformation;
      internal static readonly string DATATYPES = DbMetaDataCollectionNames.DataTypes;
      internal static readonly string RESTRICTIONS = DbMetaDataCollectionNames.Restrictions;
      internal static readonly string RESERVEDWORDS = DbMetaDataCollectionNames.ReservedWords;
      internal static readonly string USERS = "Users";
      internal static readonly string TABLES = "Tables";
      internal static readonly string COLUMNS = "Columns";
      internal static readonly string VIEWS = "Views";
      internal static readonly string SYNONYMS = "Synonyms";
      internal static readonly string SEQUENCES = "Sequences";
      internal static readonly string FUNCTIONS = "Functions";
      internal static readonly string PROCEDURES = "Procedures";
      internal static readonly string PACKAGES = "Packages";
      internal static readonly string PACKAGEBODIES = "PackageBodies";
      internal static readonly string INDEXCOLUMNS = "IndexColumns";
      internal static readonly string INDEXES = "Indexes";
      internal static readonly string PROCEDUREPARAMETERS = "ProcedureParameters";
      internal static readonly string ARGUMENTS = "Arguments";
      internal static readonly string UNIQUEKEYS = "UniqueKeys";
      internal static readonly string PRIMARYKEYS = "PrimaryKeys";
      internal static readonly string FOREIGNKEYS = "ForeignKeys";
      internal static readonly string FOREIGNKEYCOLUMNS = "ForeignKeyColumns";
      internal static readonly string JAVACLASSES = "JavaClasses";
      internal static readonly string XMLSCHEMAS = "XMLSchemas";
    }

    enum TablesRestrictions
    {
      OWNER = 1,
      TABLE_NAME = 2,
    }

    /// <summary>
    /// NumOfRestrictions sets the size of the restriction array for the Tables collection. Any slot
    /// left null is treated by GetSchema as no filter on that restriction.
    /// </summary>
    class MetaDataTablesColumnNames
    {
      internal static readonly int NumOfRestrictions = 2;
      internal static readonly string OWNER = "OWNER";
      internal static readonly string NAME = "TABLE_NAME";
      internal static readonly string TYPE = "TABLE_TYPE";
    }

    class MetaDataTableTypes
    {
      internal static readonly string USER = "User";
      internal static readonly string SYSTEM = "System";
    }

    enum ColumnsRestrictions
    {
      OWNER = 1,
      TABLE_NAME = 2,
      COLUMN_NAME = 3,
    }

    /// <summary>
    /// Field names in a Columns collection row, read by the getters below. ORDINAL_POSITION is the
    /// field "ID" and DATA_TYPE is "DATATYPE", so changing a constant changes which field is read.
    /// SCALE also supplies timestamp and interval fractional-second precision, and PRECISION
    /// supplies interval leading precision.
    /// </summary>
    class MetaDataColumnsColumnNames
    {
      internal static readonly int NumOfRestrictions = 3;
      internal static readonly string OWNER = "OWNER";
      internal static readonly string TABLE_NAME = "TABLE_NAME";
      internal static readonly string COLUMN_NAME = "COLUMN_NAME";
      internal static readonly string ORDINAL_POSITION = "ID";
      internal static readonly string DATA_TYPE = "DATATYPE";
      internal static readonly string LENGTH = "LENGTH";
      internal static readonly string LENGTH_IN_CHARS = "LENGTHINCHARS";
      internal static readonly string PRECISION = "PRECISION";
      internal static readonly string SCALE = "SCALE";
      internal static readonly string IS_NULLABLE = "NULLABLE";
      // Varchar2 and Nvarchar2 only
      internal static readonly string LENGTHSEMANTICS = "CHAR_USED";
    }

    /// <summary>
    /// Values of the NULLABLE field. GetColumnIsNullable treats any other value as nullable.
    /// </summary>
    class IsNullableColumnValue
    {
      internal static readonly string Nullable = "Y";
      internal static readonly string NotNullable = "N";
    }

    /// <summary>
    /// Values of the CHAR_USED field. GetCharLengthSemantics maps any other value, or a missing
    /// one, to LengthSemantics.Default.
    /// </summary>
    class LengthSemanticValue
    {
      internal static readonly string Byte = "B";
      internal static readonly string Character = "C";
    }

    enum PrimaryKeysRestrictions
    {
      OWNER = 1,
      TABLE_NAME = 2,
      CONSTRAINT_NAME = 3,
    }

    /// <summary>
    /// Only NumOfRestrictions is read, to size the restriction array in GetPrimaryKeyColumnNames.
    /// </summary>
    class MetaDataPrimaryKeysColumnNames
    {
      internal static readonly int NumOfRestrictions = 3;
      internal static readonly string OWNER = "OWNER";
      internal static readonly string CONSTRAINT_NAME = "CONSTRAINT_NAME";
      internal static readonly string TABLE_NAME = "TABLE_NAME";
      internal static readonly string SEARCH_CONDITION = "SEARCH_CONDITION";
      internal static readonly string R_OWNER = "R_OWNER";
      internal static readonly string R_CONSTRAINT_NAME = "R_CONSTRAINT_NAME";
      internal static readonly string DELETE_RULE = "DELETE_RULE";
      internal static readonly string STATUS = "STATUS";
      internal static readonly string DEFERRABLE = "DEFERRABLE";
      internal static readonly string VALIDATED = "VALIDATED";
      internal static readonly string GENERATED = "GENERATED";
      internal static readonly string BAD = "BAD";
      internal static readonly string REPLY = "REPLY";
      internal static readonly string LAST_CHANGE = "LAST_CHANGE";
      internal static readonly string INDEX_OWNER = "INDEX_OWNER";
      internal static readonly string INDEX_NAME = "INDEX_NAME";
    }
#endregion

#region "Private data member"
    /// <summary>
    /// DataTypes collection viewed through a sort on TypeName, so DataView.Find can look up a row
    /// by type name. It is set once by PopulateDataTypes during creation.
    /// </summary>
    private DataView m_dataTypesViewByTypeName;
    /// <summary>
    /// Owner name used as the first GetSchema restriction and as the :SCHEMA bind value. It comes
    /// from the connection string's user ID, so only objects owned by the connecting user are
    /// listed.
    /// </summary>
    private string m_schemaName;
    /// <summary>
    /// Joins constraint columns to constraints on constraint_name and keeps primary key ('P')
    /// columns of one table. Owner and table name arrive as the bind variables :SCHEMA and :NAME.
    /// </summary>
    private static readonly string s_PrimaryKeySQLStmt =
       "select column_name from all_cons_columns consColumns, all_constraints cons " +
       "where consColumns.owner= :SCHEMA and consColumns.table_name= :NAME and consColumns.constraint_name = cons.constraint_name and cons.constraint_type='P'";

    /// <summary>
    /// Substrings tested by GetProviderDbType when an exact type-name lookup fails. An example is
    /// "TIMESTAMP(6) WITH TIME ZONE", which contains a precision and so does not match a DataTypes
    /// entry exactly.
    /// </summary>
    private static readonly string s_TIMESTAMP_TYPE_PREFIX = "TIMESTAMP";
    private static readonly string s_TIMESTAMPTZ_TYPE_POSTFIX = "WITH TIME ZONE";
    private static readonly string s_TIMESTAMPLTZ_TYPE_POSTFIX = "WITH LOCAL TIME ZONE";
    private static readonly string s_INTERVALDS_TYPE_PREFIX = "INTERVAL DAY";
    private static readonly string s_INTERVALYM_TYPE_PREFIX = "INTERVAL YEAR";
    /// <summary>
    /// Compared exactly in GetTargetColumnType, before any DataTypes lookup, and mapped straight to
    /// the Rowid and URowid types.
    /// </summary>
    private static readonly string s_ROWID_TYPE = "ROWID";
    private static readonly string s_UROWID_TYPE = "UROWID";
#endregion

#region "Creator"
    /// <summary>
    /// Builds a provider in a fixed order: constructor, then schema name, then the data types view.
    /// PopulateDataTypes calls GetSchema here, so the connection must already be able to answer
    /// metadata queries. The connection string is parsed with OracleConnectionStringBuilder
    /// whatever the concrete type of conn is.
    /// </summary>
    internal static OracleUILImpTblMELTALINProvider CreateMELTALINProvider(Guid providerGuid,
     DbConnection conn)
    {
      OracleUILImpTblMELTALINProvider provider = new OracleUILImpTblMELTALINProvider(providerGuid, conn);
      // The user ID is taken exactly as written in the connection string; no case change is
      // applied before it is used as a restriction or bind value.
      provider.m_schemaName = new Oracle.DataAccess.Client.OracleConnectionStringBuilder(conn.ConnectionString).UserID;
      provider.PopulateDataTypes();
      return provider;
    }

    /// <summary>
    /// Private, so instances are created only through CreateMELTALINProvider, which fills
    /// m_schemaName and the data types view.
    /// </summary>
    private OracleUILImpTblMELTALINProvider(Guid providerGuid,
      DbConnection conn)
      : base(providerGuid, conn)
    {
    }
#endregion

    /// <summary>
    /// Loads one table's column metadata. It uses three restriction slots (owner, table, column),
    /// leaves the column slot null so all columns match, looks up primary key columns separately,
    /// and returns whatever PopulateSourceColumns returns.
    /// </summary>
    public int PopulateTableColumns(OracleUILImpTblDataTable impTblDataTable,
      OracleUILImpTblDataRow tableRow,
      Hashtable oracleSupportedDataTypes,
      Oracle.Management.Omo.DatabaseVersion targetDBVersion)
    {
      // restriction for GetSchema (USER, TABLE, NULL)
      string tableName = tableRow.SourceTableName;
      string[] restrictions = new string[MetaDataColumnsColumnNames.NumOfRestrictions];
      restrictions[0] = m_schemaName;
      restrictions[1] = tableName;

      // One row per column of the table. These rows are the DataRow arguments the column getters
      // below take.
      DataTable columnsTable = m_dbConn.GetSchema(OracleUILImpTblMELTALINProvider.MetaDataCollectionNames.COLUMNS, restrictions);

      // Empty when the table has no primary key, and also when the lookup query fails, because
      // GetPrimaryKeyColumnNames swallows errors.
      List<string> primaryKeysColNames = GetPrimaryKeyColumnNames(tableName);

      return
        PopulateSourceColumns(impTblDataTable, tableRow, tableName, columnsTable, primaryKeysColNames, oracleSupportedDataTypes, targetDBVersion);
    }

    /// <summary>
    /// Returns the names of tables owned by m_schemaName. The table-name restriction stays null so
    /// all tables match, and the result array has one entry per returned row, in row order.
    /// </summary>
    public override string[] GetTableNames()
    {
      string[] restrictions = new string[MetaDataTablesColumnNames.NumOfRestrictions];
      restrictions[0] = m_schemaName;

      DataTable tablesTable = (DataTable)m_dbConn.GetSchema(OracleUILImpTblMELTALINProvider.MetaDataCollectionNames.TABLES, restrictions);

      string[] tableNames = new string[tablesTable.Rows.Count];
      int i = 0;
      foreach (DataRow curRow in tablesTable.Rows)
      {
        // The "as" cast gives null for DBNull, so such a row leaves a null entry instead of
        // throwing.
        tableNames[i] = curRow[OracleUILImpTblMELTALINProvider.MetaDataTablesColumnNames.NAME] as string;
        i++;
      }

      return tableNames;
    }

    #region "Protected methods"
    /// <summary>
    /// Returns null when COLUMN_NAME holds DBNull. A missing field throws to the caller.
    /// </summary>
    public override string GetColumnName(DataRow columnRow)
    {
      return columnRow[OracleUILImpTblMELTALINProvider.MetaDataColumnsColumnNames.COLUMN_NAME] as string;
    }

    /// <summary>
    /// Maps NULLABLE "Y" to true and "N" to false; any other value counts as nullable. Example:
    /// DBNull becomes null through the "as" cast, value.Equals then throws NullReferenceException,
    /// and the catch returns true. A missing field is handled the same way.
    /// </summary>
    public override bool GetColumnIsNullable(DataRow columnRow)
    {
      try
      {
        string value = columnRow[OracleUILImpTblMELTALINProvider.MetaDataColumnsColumnNames.IS_NULLABLE] as string;
        if (value.Equals(OracleUILImpTblMELTALINProvider.IsNullableColumnValue.Nullable))
        {
          return true;
        }
        else if (value.Equals(OracleUILImpTblMELTALINProvider.IsNullableColumnValue.NotNullable))
        {
          return false;
        }
        else
          return true;
      }
      catch
      {
        return true;
      }
    }

    /// <summary>
    /// Returns the raw DATATYPE text, null for DBNull, and an empty string when the field cannot be
    /// read.
    /// </summary>
    public override string GetSourceColumnTypeName(DataRow columnRow)
    {
      try
      {
        return columnRow[OracleUILImpTblMELTALINProvider.MetaDataColumnsColumnNames.DATA_TYPE] as string;
      }
      catch
      {
        return "";
      }
    }

    /// <summary>
    /// Picks the target type in stages. If DATATYPE cannot be read, the result is Varchar2. ROWID
    /// and UROWID map directly; any other name goes through GetProviderDbType and
    /// OracleUILTypeMappings. Any exception from the lookup turns into OracleDbType.Object before
    /// mapping.
    /// </summary>
    public override Oracle.Management.Omo.DataBaseType GetTargetColumnType(DataRow columnRow)
    {
      string dataTypeName;

      try
      {
        dataTypeName = columnRow[OracleUILImpTblMELTALINProvider.MetaDataColumnsColumnNames.DATA_TYPE] as string;
      }
      catch
      {
        return Oracle.Management.Omo.DataBaseType.Varchar2;
      }

      // Ordinal, case-sensitive comparison, so "rowid" would not match here and would go to the
      // DataTypes lookup.
      if (dataTypeName.Equals(s_ROWID_TYPE))
      {
        return Oracle.Management.Omo.DataBaseType.Rowid;
      }
      else if (dataTypeName.Equals(s_UROWID_TYPE))
      {
        return Oracle.Management.Omo.DataBaseType.URowid;
      }
      else
      {
        DataAccess.Client.OracleDbType dorneNorType;
        try
        {
          dorneNorType = GetProviderDbType(columnRow);
        }
        catch (Exception)
        {
          // Object is the value GetProviderDbType itself returns for unrecognised names, so lookup
          // failures and unknown types map the same way.
          dorneNorType = DataAccess.Client.OracleDbType.Object;
        }
        return OracleUILTypeMappings.GetOmoDbTypeFromDorneNorType(dorneNorType);
      }
    }

    /// <summary>
    /// Precision and scale start at invalid markers, and each is read in its own try, so one failed
    /// read leaves only that value at its marker. Afterwards, if scale is known but precision is
    /// not, or precision is below scale, precision becomes NumberMaxPrecision. Example: precision 2
    /// and scale 5 give precision NumberMaxPrecision with scale still 5.
    /// </summary>
    public override void GetOracleNumberTypeParameter(DataRow columnRow,
     Oracle.Management.Omo.DataBaseType omoDbType,
     out int precision,
     out int scale)
    {
      OracleSVCDbg.Assert(omoDbType == Oracle.Management.Omo.DataBaseType.Number);

      precision = OracleUILOracleDataTypeInfo.InvalidNumericPrecision;
      scale = OracleUILOracleDataTypeInfo.InvalidNumericScale;

      // The docs says that precision is in bits, but through testing
      // it shows that it's in digits.
      try
      {
        precision = GetNumericPrec(columnRow);
      }
      catch
      {
      }

      try
      {
        scale = GetNumericScale(columnRow);
      }
      catch
      {
      }

      if ((((precision == OracleUILOracleDataTypeInfo.InvalidNumericPrecision) && (scale != OracleUILOracleDataTypeInfo.InvalidNumericScale)) ||
       (precision < scale)))
      {
        precision = OracleUILOracleDataTypeInfo.NumberMaxPrecision;
      }
    }

    /// <summary>
    /// Returns the column length in the unit given by CHAR_USED. Byte reads LENGTH and Char reads
    /// LENGTHINCHARS. Default reads characters for NChar and NVarchar2 and bytes otherwise. Errors
    /// are swallowed, leaving length at -1 for the finally block.
    /// </summary>
    public override void GetOracleVariableLengthTypeParameter(DataRow columnRow,
     Oracle.Management.Omo.DataBaseType omoDbType,
     out int length)
    {
      OracleSVCDbg.Assert((omoDbType == Oracle.Management.Omo.DataBaseType.Varchar2)
       || (omoDbType == Oracle.Management.Omo.DataBaseType.NVarchar2)
       || (omoDbType == Oracle.Management.Omo.DataBaseType.Char)
       || (omoDbType == Oracle.Management.Omo.DataBaseType.NChar)
       || (omoDbType == Oracle.Management.Omo.DataBaseType.Raw));
      length = -1;

      try
      {
        // Example: a Varchar2 column with CHAR_USED "C" and LENGTHINCHARS 20 gives 20. If
        // LENGTHINCHARS is DBNull, Convert.ToInt32 throws InvalidCastException, the catch leaves
        // -1, and the finally block substitutes Varchar2MaxLength.
        Oracle.Management.Omo.LengthSemantics lengthSemantics = GetCharLengthSemantics(columnRow);

        switch (lengthSemantics)
        {
          case Oracle.Management.Omo.LengthSemantics.Byte:
            {
              length = GetLengthInBytes(columnRow);
              break;
            }
          case Oracle.Management.Omo.LengthSemantics.Default:
            {
              if ((omoDbType == Oracle.Management.Omo.DataBaseType.NChar) ||
               (omoDbType == Oracle.Management.Omo.DataBaseType.NVarchar2))
              {
                length = GetLengthInCharacters(columnRow);
              }
              else
              {
                length = GetLengthInBytes(columnRow);
              }
              break;
            }
          case Oracle.Management.Omo.LengthSemantics.Char:
            {
              length = GetLengthInCharacters(columnRow);
              break;
            }
          default:
            break;
        }
      }
      catch
      {
      }
      finally
      {
        // use default max length if error occurred
        if (length < 0)
        {
          // The finally block runs whether or not the try succeeded, but it replaces only negative
          // lengths, so a length of 0 that was read is kept.
          switch (omoDbType)
          {
            case Oracle.Management.Omo.DataBaseType.Char:
              length = OracleUILOracleDataTypeInfo.CharMaxLength;
              break;
            case Oracle.Management.Omo.DataBaseType.NChar:
              length = OracleUILOracleDataTypeInfo.NCharMaxLength;
              break;
            case Oracle.Management.Omo.DataBaseType.NVarchar2:
              length = OracleUILOracleDataTypeInfo.NVarchar2MaxLength;
              break;
            case Oracle.Management.Omo.DataBaseType.Varchar2:
              length = OracleUILOracleDataTypeInfo.Varchar2MaxLength;
              break;
            case Oracle.Management.Omo.DataBaseType.Raw:
              length = OracleUILOracleDataTypeInfo.RawMaxLength;
              break;
            default:
              length = OracleUILOracleDataTypeInfo.DefaultVariableLength;
              break;
          }
        }
      }
    }

    /// <summary>
    /// Starts from DefaultFloatPrecision and keeps it unless PRECISION converts to an int.
    /// </summary>
    public override void GetOracleFloatTypeParameter(DataRow columnRow,
     Oracle.Management.Omo.DataBaseType omoDbType,
     out int precision)
    {
      OracleSVCDbg.Assert(omoDbType == Oracle.Management.Omo.DataBaseType.Float);

      precision = OracleUILOracleDataTypeInfo.DefaultFloatPrecision;

      try
      {
        precision = GetNumericPrec(columnRow);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Both reads share one try. If the day precision read fails, the fractional-seconds read is
    /// skipped and both keep their defaults. If only the second read fails, dayPrecision keeps the
    /// value already read.
    /// </summary>
    public override void GetOracleIDSTypeParameter(DataRow columnRow,
     Oracle.Management.Omo.DataBaseType omoDbType,
     out int dayPrecision,
     out int fsPrecision)
    {
      OracleSVCDbg.Assert(omoDbType == Oracle.Management.Omo.DataBaseType.IntervalDayToSecond);

      dayPrecision = OracleUILOracleDataTypeInfo.DefaultIDSDayPrec;
      fsPrecision = OracleUILOracleDataTypeInfo.DefaultIDSFSPrec;

      try
      {
        dayPrecision = GetIDS_DayPrec(columnRow);
        fsPrecision = GetIDS_FSPrec(columnRow);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Leading year precision comes from PRECISION; if that cannot be converted, DefaultIYMYearPrec
    /// is kept.
    /// </summary>
    public override void GetOracleIYMTypeParameter(DataRow columnRow,
     Oracle.Management.Omo.DataBaseType omoDbType,
     out int yearPrecision)
    {
      OracleSVCDbg.Assert(omoDbType == Oracle.Management.Omo.DataBaseType.IntervalDayToSecond);

      yearPrecision = OracleUILOracleDataTypeInfo.DefaultIYMYearPrec;

      try
      {
        yearPrecision = GetIYM_YearPrec(columnRow);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Fractional-second precision is read from the SCALE field. TimestampDefaultPrecision is kept
    /// if that fails.
    /// </summary>
    public override void GetOracleTimestampTypeParameter(DataRow columnRow,
     Oracle.Management.Omo.DataBaseType omoDbType,
     out int precision)
    {
      OracleSVCDbg.Assert((omoDbType == Oracle.Management.Omo.DataBaseType.TimeStamp)
       || (omoDbType == Oracle.Management.Omo.DataBaseType.TimeStampTZ)
       || (omoDbType == Oracle.Management.Omo.DataBaseType.TimeStampLTZ));
      precision = OracleUILOracleDataTypeInfo.TimestampDefaultPrecision;

      try
      {
        precision = GetDateTimePrec(columnRow);
      }
      catch
      {
      }
    }
    /// <summary>
    /// Returns the length semantics from CHAR_USED, then the length computed by
    /// GetOracleVariableLengthTypeParameter, which applies its own max-length defaults. The catch
    /// exists so both out parameters are assigned on every path.
    /// </summary>
    public override void GetOracleCharTypeParameter(DataRow columnRow,
     Oracle.Management.Omo.DataBaseType omoDbType,
     out int length,
     out Oracle.Management.Omo.LengthSemantics lengthSemantics)
    {
      OracleSVCDbg.Assert((omoDbType == Oracle.Management.Omo.DataBaseType.Char)
       || (omoDbType == Oracle.Management.Omo.DataBaseType.Varchar2));
      try
      {
        lengthSemantics = GetCharLengthSemantics(columnRow);
        GetOracleVariableLengthTypeParameter(columnRow,
          omoDbType,
          out length);
      }
      catch
      {
        length = -1;
        lengthSemantics = Oracle.Management.Omo.LengthSemantics.Default;
      }
    }
    /// <summary>
    /// Length comes from the LENGTH field; DefaultUROWIDLength is kept if that fails.
    /// </summary>
    public override void GetOracleURowidTypeParameter(DataRow columnRow,
     Oracle.Management.Omo.DataBaseType omoDbType,
     out int length)
    {
      OracleSVCDbg.Assert((omoDbType == Oracle.Management.Omo.DataBaseType.URowid));
      length = OracleUILOracleDataTypeInfo.DefaultUROWIDLength;

      try
      {
        length = GetLengthInBytes(columnRow);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Ordinal comes from the "ID" field. There is no catch here, so DBNull or a missing field
    /// throws to the caller.
    /// </summary>
    public override int GetColumnPosition(DataRow columnRow)
    {
      return System.Convert.ToInt32(columnRow[OracleUILImpTblMELTALINProvider.MetaDataColumnsColumnNames.ORDINAL_POSITION]);
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Loads DataTypes once. The ascending TypeName sort is required because DataView.Find searches
    /// on the current sort key.
    /// </summary>
    private void PopulateDataTypes()
    {
      DataTable dataTypesTable = m_dbConn.GetSchema(DbMetaDataCollectionNames.DataTypes);
      m_dataTypesViewByTypeName = dataTypesTable.DefaultView;
      m_dataTypesViewByTypeName.Sort = DbMetaDataColumnNames.TypeName + " ASC";
    }

    /// <summary>
    /// Collects a table's primary key column names by running s_PrimaryKeySQLStmt with bound owner
    /// and table values. Everything runs inside one try, so any failure returns the names read so
    /// far, which may be none.
    /// </summary>
    private List<string> GetPrimaryKeyColumnNames(string tableName)
    {
      List<string> primaryKeys = new List<string>();
      string[] pkRestrictions = new string[OracleUILImpTblMELTALINProvider.MetaDataPrimaryKeysColumnNames.NumOfRestrictions];
      pkRestrictions[0] = m_schemaName;
      pkRestrictions[1] = tableName;

      try
      {
        m_dbConn.GetSchema(OracleUILImpTblMELTALINProvider.MetaDataCollectionNames.PRIMARYKEYS, pkRestrictions);

        string pkCmdText = string.Format(
          OracleUILImpTblMELTALINProvider.s_PrimaryKeySQLStmt, m_schemaName, tableName);
        DbCommand cmd = m_dbConn.CreateCommand();
        cmd.CommandText = pkCmdText;
        cmd.CommandType = CommandType.Text;

        // Parameter names match the :SCHEMA and :NAME placeholders, so the values are bound rather
        // than written into the SQL text.
        DbParameter parm = cmd.CreateParameter();
        parm.ParameterName = "SCHEMA";
        parm.DbType = DbType.String;
        parm.Value = m_schemaName;
        cmd.Parameters.Add(parm);

        parm = cmd.CreateParameter();
        parm.ParameterName = "NAME";
        parm.DbType = DbType.String;
        parm.Value = tableName;
        cmd.Parameters.Add(parm);

        DbDataReader dr = OracleUILHelper.ExecuteDbReader(cmd);

        // Reads one row per key column. column_name is the only selected column, hence ordinal 0.
        while (dr.Read())
        {
          string colName = dr.GetString(0);
          primaryKeys.Add(colName);
        }
      }
      catch
      {
      }
      return primaryKeys;
    }

    /// <summary>
    /// Each of these helpers converts one field of the row with Convert. DBNull or a missing field
    /// throws, and the callers catch that to keep their defaults.
    /// </summary>
    private int GetNumericPrec(DataRow columnRow)
    {
      return System.Convert.ToInt32(columnRow[OracleUILImpTblMELTALINProvider.MetaDataColumnsColumnNames.PRECISION]);
    }

    private int GetNumericScale(DataRow columnRow)
    {
      return System.Convert.ToInt32(columnRow[OracleUILImpTblMELTALINProvider.MetaDataColumnsColumnNames.SCALE]);
    }

    private int GetLengthInBytes(DataRow columnRow)
    {
      return System.Convert.ToInt32(columnRow[OracleUILImpTblMELTALINProvider.MetaDataColumnsColumnNames.LENGTH]);
    }

    private int GetLengthInCharacters(DataRow columnRow)
    {
      return System.Convert.ToInt32(columnRow[OracleUILImpTblMELTALINProvider.MetaDataColumnsColumnNames.LENGTH_IN_CHARS]);
    }

    /// <summary>
    /// Timestamp fractional-second precision is stored in the SCALE field of the Columns row.
    /// </summary>
    private short GetDateTimePrec(DataRow columnRow)
    {
      return System.Convert.ToInt16(columnRow[OracleUILImpTblMELTALINProvider.MetaDataColumnsColumnNames.SCALE]);
    }

    private short GetIDS_DayPrec(DataRow columnRow)
    {
      return System.Convert.ToInt16(columnRow[OracleUILImpTblMELTALINProvider.MetaDataColumnsColumnNames.PRECISION]);
    }

    private short GetIDS_FSPrec(DataRow columnRow)
    {
      return System.Convert.ToInt16(columnRow[OracleUILImpTblMELTALINProvider.MetaDataColumnsColumnNames.SCALE]);
    }
    private short GetIYM_YearPrec(DataRow columnRow)
    {
      return System.Convert.ToInt16(columnRow[OracleUILImpTblMELTALINProvider.MetaDataColumnsColumnNames.PRECISION]);
    }
    /// <summary>
    /// Maps CHAR_USED "B" to Byte and "C" to Char, and anything else to Default. A DBNull value
    /// becomes null, Equals throws, and the catch also returns Default.
    /// </summary>
    private Oracle.Management.Omo.LengthSemantics GetCharLengthSemantics(DataRow columnRow)
    {
      try
      {
        string char_used = columnRow[OracleUILImpTblMELTALINProvider.MetaDataColumnsColumnNames.LENGTHSEMANTICS] as string;
        if (char_used.Equals(OracleUILImpTblMELTALINProvider.LengthSemanticValue.Byte))
        {
          return Oracle.Management.Omo.LengthSemantics.Byte;
        }
        else if (char_used.Equals(OracleUILImpTblMELTALINProvider.LengthSemanticValue.Character))
        {
          return Oracle.Management.Omo.LengthSemantics.Char;
        }
        else
          return Oracle.Management.Omo.LengthSemantics.Default;
      }
      catch
      {
        return Oracle.Management.Omo.LengthSemantics.Default;
      }
    }

    /// <summary>
    /// Finds the provider type for DATATYPE, returning Varchar2 if the field cannot be read. An
    /// exact Find in the sorted view comes first. Then come substring tests for names that carry
    /// precisions. Example: "TIMESTAMP(6) WITH LOCAL TIME ZONE" misses Find, contains TIMESTAMP and
    /// the local-zone suffix, and gives TimeStampLTZ. "INTERVAL DAY(2) TO SECOND(6)" gives
    /// IntervalDS. Anything else gives Object.
    /// </summary>
    private DataAccess.Client.OracleDbType GetProviderDbType(DataRow columnRow)
    {
      string dataTypeName;

      try
      {
        dataTypeName = columnRow[MetaDataColumnsColumnNames.DATA_TYPE] as string;
      }
      catch
      {
        return DataAccess.Client.OracleDbType.Varchar2;
      }

      int index = m_dataTypesViewByTypeName.Find(dataTypeName);
      if (index >= 0)
      {
        // The ProviderDbType cell is unboxed straight to OracleDbType. If the boxed value is not
        // of a matching type, InvalidCastException reaches GetTargetColumnType, which maps it to
        // Object.
        return (DataAccess.Client.OracleDbType)m_dataTypesViewByTypeName[index][DbMetaDataColumnNames.ProviderDbType];
      }
      else if (dataTypeName.Contains(s_TIMESTAMP_TYPE_PREFIX))
      {
        if (dataTypeName.Contains(s_TIMESTAMPLTZ_TYPE_POSTFIX))
        {
          return DataAccess.Client.OracleDbType.TimeStampLTZ;
        }
        else if (dataTypeName.Contains(s_TIMESTAMPTZ_TYPE_POSTFIX))
        {
          return DataAccess.Client.OracleDbType.TimeStampTZ;
        }
        else
        {
          return DataAccess.Client.OracleDbType.TimeStamp;
        }
      }
      else if (dataTypeName.Contains(s_INTERVALDS_TYPE_PREFIX))
      {
        return DataAccess.Client.OracleDbType.IntervalDS;
      }
      else if (dataTypeName.Contains(s_INTERVALYM_TYPE_PREFIX))
      {
        return DataAccess.Client.OracleDbType.IntervalYM;
      }
      else
        return DataAccess.Client.OracleDbType.Object;
    }
#endregion
  }
}
