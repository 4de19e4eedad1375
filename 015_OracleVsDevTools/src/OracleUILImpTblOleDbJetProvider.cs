/*
 * Reads table and column metadata from an OleDb connection to a Jet or ACE database through
 * DbConnection.GetSchema, and maps each source column to an Oracle column type for table import.
 * GetTableNames lists user tables, and PopulateTableColumns fetches the Columns collection for one
 * table, then hands it to the base PopulateSourceColumns. The column overrides each read one row
 * of that collection. GetTargetColumnType picks the Oracle type from the row's OleDbType and, for
 * character and binary types, its maximum length. The GetOracle...TypeParameter methods then
 * supply length, precision or scale. When a metadata value is missing or cannot be read, they fall
 * back to the static constants or to limits from m_oracleDataTypeInfObj. GetSelectStmt builds the
 * query that reads the checked columns.
 */
using System;
using System.Resources;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
  // This class should be used only when we really sure that the data provider is an OleDb JET provider for MS Access (ex. .mdb file)
  // from VS, like:
  //    Microsoft.Jet.OLEDB.4.0
  //    Microsoft.ACE.OLEDB.12.0


  // this class handles data provider of OleDb with GuidSchemaDbInf = DBSCHEMA_JET, which is to say MS Access DB
  internal class OracleUILImpTblOleDbJetProvider : OracleUILImpTblProviderBase, IOracleImpTblProvider
  {
    #region static variables
    /// <summary>
    /// The precision constants are decimal digit counts for each integer range, used by
    /// GetOracleNumberTypeParameter only when the row gives no usable precision and scale.
    /// </summary>
    static private readonly int         s_bigIntPrecision            = 19;  // -9223372036854775808 .. 9223372036854775807
    static private readonly int         s_unsignedBigIntPrecision    = 20;  // 0 .. 18,446,744,073,709,551,615
    static private readonly int         s_smallIntPrecision          = 5;   // Val -32,768 .. 32,767
    static private readonly int         s_unsignedSmallIntPrecision  = 5;   // Val 0 .. 65535                     
    static private readonly int         s_tinyIntPrecision           = 3;   // Val 0 .. 255
    static private readonly int         s_unsignedTinyIntPrecision   = 3;   // Val 0 .. 255                      
    static private readonly int         s_intPrecision               = 10;  // Val -2,147,483,648 .. 2,147,483,647
    static private readonly int         s_unsignedIntPrecision       = 10;  // Val 0...4,294,967,295
    static private readonly int         s_decimalPrecision           = 18;
    static private readonly int         s_decimalScale               = 2;  
    static private readonly int         s_errorNumberPrecision       = 10;  // Val -2,147,483,648 .. 2,147,483,647
    static private readonly int         s_moneyPrecision             = 19;
    static private readonly int         s_moneyScale                 = 4;
    /// <summary>
    /// Fractional-second and day precisions used when the row has no usable precision for the
    /// Filetime, DBTimeStamp and DBTime source types.
    /// </summary>
    static private readonly int         s_fileTimeFSPrecision        = 7;
    static private readonly int         s_dbTimestampFSPrecision     = 0;
    static private readonly int         s_dbTimeDayPrecision         = 0;
    static private readonly int         s_dbTimeFSPrecision          = 0;

    /// <summary>
    /// Fixed VARCHAR2 lengths chosen for Boolean and Guid source columns in
    /// GetOracleVariableLengthTypeParameter.
    /// </summary>
    static private readonly int         s_boolStrLength              = 5;
    static private readonly int         s_guidStrLength              = 64;
    #endregion static variables

    /// <summary>
    /// Collection names passed to GetSchema; of these, only TABLES and COLUMNS are used, by
    /// GetTableNames and PopulateTableColumns.
    /// </summary>
    private class MetaDataCollectionNames
    {
      // schema collections
      internal static readonly string METADATACOLLECTIONS = DbMetaDataCollectionNames.MetaDataCollections;
      internal static readonly string DATASOURCEINFORMATION = DbMetaDataCollectionNames.DataSourceInformation;
      internal static readonly string DATATYPES = DbMetaDataCollectionNames.DataTypes;
      internal static readonly string RESTRICTIONS = DbMetaDataCollectionNames.Restrictions;
      internal static readonly string RESERVEDWORDS = DbMetaDataCollectionNames.ReservedWords;

      // OLE/DB/JET specific meta data collections
      internal static readonly string DATABASES = "Databases";
      internal static readonly string TABLES = "Tables";
      internal static readonly string COLUMNS = "Columns";
      internal static readonly string PROCEDURES = "Procedures";
      internal static readonly string INDEXES = "Indexes";
      internal static readonly string VIEWS = "Views";
    }

    /// <summary>
    /// Values are one-based positions in the restrictions array, so callers subtract 1 to index it;
    /// entries left null put no filter on that column.
    /// </summary>
    private enum TablesRestrictions                                                         // Restriction     Count
    {
      TABLE_CATALOG = 1,                                                                    // 1               128 
      TABLE_SCHEMA = 2,                                                                     // 2                 0    
      TABLE_NAME = 3,                                                                       // 3               128 
      TABLE_TYPE = 4,                                                                       // 4                 0
    }
    private class MetaDataTablesColumnNames
    {
      /// <summary>
      /// Size of the restrictions array passed to GetSchema for the Tables collection.
      /// </summary>
      internal static readonly int        NumOfRestrictions = 4;

      // restrictions are applied to these 4 columns
      // "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE"

      internal static readonly string     CATALOG              = "TABLE_CATALOG";
      internal static readonly string     SCHEMA               = "TABLE_SCHEMA";
      internal static readonly string     NAME                 = "TABLE_NAME";             // used
      internal static readonly string     TYPE                 = "TABLE_TYPE";
      internal static readonly string     GUID                 = "TABLE_GUID";             
      internal static readonly string     DESCRIPTION          = "TABLE_DESCRIPTION";
      internal static readonly string     PROPID               = "TABLE_PROPID";            
      internal static readonly string     DATE_CREATED         = "DATE_CREATED";
      internal static readonly string     DATE_MODIFIED        = "DATE_MODIFIED";
    }
    /// <summary>
    /// TABLE_TYPE values that the Tables collection can report.
    /// </summary>
    private class MetaDataTableTypes
    {
      internal static readonly string     System_Table = "SYSTEM_TABLE";  // means MS ACCESS special table
      internal static readonly string     Table        = "TABLE";         // means user table from a jet providers
    }

    /// <summary>
    /// One-based like TablesRestrictions; TABLE_NAME = 3 becomes restrictions[2] in
    /// PopulateTableColumns.
    /// </summary>
    private enum ColumnsRestrictions                                        // Restriction     Count
    {
      TABLE_CATALOG = 1,                                                    //     1       128  

      TABLE_SCHEMA = 2,                                                     //     2         0

      TABLE_NAME = 3,                                                       //     3       128

      COLUMN_NAME = 4,                                                      //     4       128
    }
    /// <summary>
    /// Column names of the Columns collection rows that the Get... methods read from each
    /// columnRow.
    /// </summary>
    private class MetaDataColumnsColumnNames                        
    {
      internal static readonly int        NumOfRestrictions = 4;

      // restrictions are applied to these 4 columns
      // TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, COLUMN_NAME
      internal static readonly string TABLE_CATALOG        = "TABLE_CATALOG";
      internal static readonly string TABLE_SCHEMA         = "TABLE_SCHEMA";
      internal static readonly string TABLE_NAME           = "TABLE_NAME";
      internal static readonly string COLUMN_NAME          = "COLUMN_NAME";         // used

      internal static readonly string COLUMN_GUID          = "COLUMN_GUID";
      internal static readonly string COLUMN_PROPID        = "COLUMN_PROPID";
      internal static readonly string ORDINAL_POSITION     = "ORDINAL_POSITION";
      internal static readonly string COLUMN_HASDEFAULT    = "COLUMN_HASDEFAULT";
      internal static readonly string COLUMN_DEFAULT       = "COLUMN_DEFAULT";
      internal static readonly string COLUMN_FLAGS         = "COLUMN_FLAGS";
      internal static readonly string IS_NULLABLE          = "IS_NULLABLE";          // used
      
      internal static readonly string DATA_TYPE            = "DATA_TYPE";            // enum type System.Data.Oledb.OleDbType           Ref: http://msdn.microsoft.com/en-us/library/system.data.oledb.oledbtype.aspx
      internal static readonly string TYPE_GUID            = "TYPE_GUID";

      internal static readonly string CHARACTER_MAXIMUM_LENGTH = "CHARACTER_MAXIMUM_LENGTH";   // used
      internal static readonly string CHARACTER_OCTET_LENGTH   = "CHARACTER_OCTET_LENGTH";

      internal static readonly string NUMERIC_PRECISION    = "NUMERIC_PRECISION";    // used
      internal static readonly string NUMERIC_SCALE        = "NUMERIC_SCALE";        // used

      internal static readonly string DATETIME_PRECISION   = "DATETIME_PRECISION";   // used
      
      internal static readonly string CHARACTER_SET_CATALOG = "CHARACTER_SET_CATALOG";
      internal static readonly string CHARACTER_SET_SCHEMA  = "CHARACTER_SET_SCHEMA";
      internal static readonly string CHARACTER_SET_NAME    = "CHARACTER_SET_NAME";
      internal static readonly string COLLATION_CATALOG     = "COLLATION_CATALOG";
      internal static readonly string COLLATION_SCHEMA      = "COLLATION_SCHEMA";
      internal static readonly string COLLATION_NAME        = "COLLATION_NAME";
      internal static readonly string DOMAIN_CATALOG        = "DOMAIN_CATALOG";
      internal static readonly string DOMAIN_SCHEMA         = "DOMAIN_SCHEMA";
      internal static readonly string DOMAIN_NAME           = "DOMAIN_NAME";
      internal static readonly string DESCRIPTION          = "DESCRIPTION";
    }


    #region create OleDbJet provider
    /// <summary>
    /// The constructor is private, so outside this class an instance can be made only through this
    /// factory.
    /// </summary>
    internal static OracleUILImpTblOleDbJetProvider CreateOleDbJetProvider(Guid providerGuid, System.Data.Common.DbConnection conn)
    {
      OracleUILImpTblOleDbJetProvider oleDbJetProvider = new OracleUILImpTblOleDbJetProvider(providerGuid, conn);
      return oleDbJetProvider;
    }
    #endregion create OleDbJet provider


    #region constructors
    private OracleUILImpTblOleDbJetProvider(Guid providerGuid, DbConnection conn) : base(providerGuid, conn) { }
    #endregion constructors

    /// <summary>
    /// Only the TABLE_NAME slot is set, so every column of that table is returned whatever its
    /// catalog or schema. An empty list is passed as the base method's List&lt;string&gt; argument.
    /// </summary>
    public int PopulateTableColumns(OracleUILImpTblDataTable impTblDataTable, OracleUILImpTblDataRow tableRow, Hashtable oracleSupportedDataTypes, DatabaseVersion targetDBVersion)
    {
      string sourceTableName = tableRow.SourceTableName;
      string[] restrictions = new string[OracleUILImpTblOleDbJetProvider.MetaDataColumnsColumnNames.NumOfRestrictions];
      restrictions[(int)OracleUILImpTblOleDbJetProvider.ColumnsRestrictions.TABLE_NAME - 1] = sourceTableName;
      DataTable columns = m_dbConn.GetSchema(OracleUILImpTblOleDbJetProvider.MetaDataCollectionNames.COLUMNS, restrictions);
      return PopulateSourceColumns(impTblDataTable, tableRow, sourceTableName, columns, new List<string>(), oracleSupportedDataTypes, targetDBVersion);
    }


    /// <summary>
    /// Only rows whose IsChecked is set are selected, in the order of columnsView; names are
    /// wrapped in square brackets. For example checked ID and Name in table Orders give "SELECT
    /// [ID], [Name] from [Orders]".
    /// </summary>
    protected override string GetSelectStmt(string tableName, DataView columnsView)
    {
      StringBuilder sb = new StringBuilder(256);
      sb.Append("SELECT ");

      bool beFirst = true;
      string colName;
      OracleUILImpTblDataRow tblRow;
      foreach (DataRowView drv in columnsView)
      {
        tblRow = drv.Row as OracleUILImpTblDataRow;
        if (tblRow.IsChecked)
        {
          colName = tblRow.SourceColumnName;
          // beFirst keeps the comma off the first column only.
          if (beFirst)
          {
            sb.Append(string.Format("[{0}]", colName));
            beFirst = false;
          }
          else
            sb.Append(string.Format(", [{0}]", colName));
        }
      }

      // append table
      sb.Append(string.Format(" from [{0}]", tableName));

      return sb.ToString();
    }

    public override string[] GetTableNames()
    {
      // Only the TABLE_TYPE slot is set, to "TABLE", so SYSTEM_TABLE rows are left out while
      // catalog, schema and name stay unfiltered.
      string[] restrictions = new string[OracleUILImpTblOleDbJetProvider.MetaDataTablesColumnNames.NumOfRestrictions];
      // restriction list refer to MetaDataTablesColumnNames {"TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "TABLE_TYPE"};
      restrictions[(int)OracleUILImpTblOleDbJetProvider.TablesRestrictions.TABLE_TYPE - 1] = OracleUILImpTblOleDbJetProvider.MetaDataTableTypes.Table; // generate tables only (not System Table)
      DataTable tables = m_dbConn.GetSchema(OracleUILImpTblOleDbJetProvider.MetaDataCollectionNames.TABLES, restrictions);
      string[] tableNames = new String[tables.Rows.Count];
      int indx = 0;
      foreach (DataRow row in tables.Rows)
      {
        // The as-cast yields null for a DBNull name instead of throwing.
        tableNames[indx] = row[OracleUILImpTblOleDbJetProvider.MetaDataTablesColumnNames.NAME] as string;
        indx++;
      }
      return tableNames;
    }

    public override string GetColumnName(System.Data.DataRow columnRow)
    {
      return columnRow[OracleUILImpTblOleDbJetProvider.MetaDataColumnsColumnNames.COLUMN_NAME] as string;
    }

    public override bool GetColumnIsNullable(System.Data.DataRow columnRow)
    {
      // A DBNull or non-boolean IS_NULLABLE makes the cast throw, and the method then reports the
      // column as nullable.
      try
      {
        return (bool)(columnRow[OracleUILImpTblOleDbJetProvider.MetaDataColumnsColumnNames.IS_NULLABLE]);
      }
      catch
      {
      }
      // better return true this is for importing meta data only
      // so for safey we make it nullable whenever we can't figure it out
      return true;
    }

    public override string GetSourceColumnTypeName(System.Data.DataRow columnRow)
    {
      // note that the cast to use here are the source types
      try
      {
        // The enum name of the DATA_TYPE code becomes the displayed source type, for example
        // "VarWChar"; an unreadable value gives an empty string.
        return ((System.Data.OleDb.OleDbType)(columnRow[OracleUILImpTblOleDbJetProvider.MetaDataColumnsColumnNames.DATA_TYPE])).ToString();
      }
      catch
      {
      }
      return "";
    }

    public override DataBaseType GetTargetColumnType(System.Data.DataRow columnRow)
    {
      // VARCHAR2 is the result for any OleDbType that no case below names.
      DataBaseType omoDbType = DataBaseType.VARCHAR2;
      System.Data.OleDb.OleDbType providerDbType;
      try
      {
        providerDbType = GetProviderDbType(columnRow);
      }
      catch (Exception)
      {
        // given safey to assgign something as a default at this time
        providerDbType = System.Data.OleDb.OleDbType.Variant;
      }

      switch (providerDbType)
      {
        case System.Data.OleDb.OleDbType.SmallInt:
        case System.Data.OleDb.OleDbType.Integer:
        case System.Data.OleDb.OleDbType.Currency:
        case System.Data.OleDb.OleDbType.Decimal:
        case System.Data.OleDb.OleDbType.TinyInt:
        case System.Data.OleDb.OleDbType.UnsignedTinyInt:
        case System.Data.OleDb.OleDbType.UnsignedSmallInt:
        case System.Data.OleDb.OleDbType.UnsignedInt:
        case System.Data.OleDb.OleDbType.BigInt:
        case System.Data.OleDb.OleDbType.UnsignedBigInt:
        case System.Data.OleDb.OleDbType.Numeric:
        case System.Data.OleDb.OleDbType.VarNumeric:
          omoDbType = DataBaseType.NUMBER;
          break;
        case System.Data.OleDb.OleDbType.Single:
          omoDbType = DataBaseType.BINARY_FLOAT;
          break;
        case System.Data.OleDb.OleDbType.Double:
          omoDbType = DataBaseType.BINARY_DOUBLE;
          break;
        case System.Data.OleDb.OleDbType.Boolean:
          omoDbType = DataBaseType.VARCHAR2;
          break;
        case System.Data.OleDb.OleDbType.Binary:
        case System.Data.OleDb.OleDbType.VarBinary:
          int length1;
          try
          {
            length1 = GetLength(columnRow);
          }
          catch
          {
            length1 = -1;
          }
          // A missing length gives -1, which is below RawMaxLength, so a Binary or VarBinary
          // column of unknown size becomes RAW.
          if (length1 <= m_oracleDataTypeInfObj.RawMaxLength)
            omoDbType = DataBaseType.RAW;
          else
            omoDbType = DataBaseType.BLOB;
          break;
        case System.Data.OleDb.OleDbType.LongVarBinary:
          int length4;
          try
          {
            length4 = GetLength(columnRow);
          }
          catch
          {
            length4 = -1;
          }
          // For the long binary type an unknown or zero length means BLOB; a known length of at
          // most RawMaxLength still becomes RAW.
          if (length4 <= 0)
            omoDbType = DataBaseType.BLOB;
          else if (length4 <= m_oracleDataTypeInfObj.RawMaxLength)
            omoDbType = DataBaseType.RAW;
          else
            omoDbType = DataBaseType.BLOB;
          break;
        case System.Data.OleDb.OleDbType.BSTR:
        case System.Data.OleDb.OleDbType.VarWChar:
          int length3;
          try
          {
            length3 = GetLength(columnRow);
          }
          catch
          {
            length3 = -1;
          }
          // An unknown length (-1) passes this test, so such a column becomes NVARCHAR2.
          if (length3 <= m_oracleDataTypeInfObj.NVarchar2MaxLength)
            omoDbType = DataBaseType.NVARCHAR2;
          else
            omoDbType = DataBaseType.NCLOB;
          break;
        case System.Data.OleDb.OleDbType.LongVarWChar:
          int length5;
          try
          {
            length5 = GetLength(columnRow);
          }
          catch
          {
            length5 = -1;
          }
          // As with LongVarBinary: no usable length means NCLOB, and a short known length becomes
          // NVARCHAR2.
          if (length5 <= 0)
            omoDbType = DataBaseType.NCLOB;
          else if (length5 <= m_oracleDataTypeInfObj.NVarchar2MaxLength)
            omoDbType = DataBaseType.NVARCHAR2;
          else
            omoDbType = DataBaseType.NCLOB;
          break;
        case System.Data.OleDb.OleDbType.WChar:
          int length2;
          try
          {
            length2 = GetLength(columnRow);
          }
          catch
          {
            length2 = -1;
          }
          // WChar and Char compare against the static OracleUILOracleDataTypeInfo limits, while
          // the variable types use the limits held in m_oracleDataTypeInfObj.
          if (length2 <= OracleUILOracleDataTypeInfo.NCharMaxLength)
            omoDbType = DataBaseType.NCHAR;
          else
            omoDbType = DataBaseType.NCLOB;
          break;
        case System.Data.OleDb.OleDbType.Char:
          int length6;
          try
          {
            length6 = GetLength(columnRow);
          }
          catch
          {
            length6 = -1;
          }
          if (length6 <= OracleUILOracleDataTypeInfo.CharMaxLength)
            omoDbType = DataBaseType.CHAR;
          else
            omoDbType = DataBaseType.CLOB;
          break;
        case System.Data.OleDb.OleDbType.VarChar:
          int length;
          try
          {
            length = GetLength(columnRow);
          }
          catch
          {
            length = -1;
          }
          // For example a VarChar of length 50 becomes VARCHAR2 when 50 is within
          // Varchar2MaxLength, and CLOB when the length exceeds it.
          if (length <= m_oracleDataTypeInfObj.Varchar2MaxLength)
            omoDbType = DataBaseType.VARCHAR2;
          else
            omoDbType = DataBaseType.CLOB;
          break;
        case System.Data.OleDb.OleDbType.LongVarChar:
          int length7;
          try
          {
            length7 = GetLength(columnRow);
          }
          catch
          {
            length7 = -1;
          }
          // Unknown or zero length means CLOB; otherwise the same Varchar2MaxLength cut-off as
          // VarChar applies.
          if (length7 <= 0)
            omoDbType = DataBaseType.CLOB;
          else if (length7 <= m_oracleDataTypeInfObj.Varchar2MaxLength)
            omoDbType = DataBaseType.VARCHAR2;
          else
            omoDbType = DataBaseType.CLOB;
          break;
        case System.Data.OleDb.OleDbType.DBTimeStamp:
          omoDbType = DataBaseType.DATE;
          break;
        case System.Data.OleDb.OleDbType.Filetime:
          omoDbType = DataBaseType.TIMESTAMP;
          break;
        case System.Data.OleDb.OleDbType.Date:
        case System.Data.OleDb.OleDbType.DBDate:
          omoDbType = DataBaseType.DATE;
          break;
        case System.Data.OleDb.OleDbType.DBTime:
          omoDbType = DataBaseType.INTERVAL_DAY_TO_SECOND;
          break;
        case System.Data.OleDb.OleDbType.Guid:
          omoDbType = DataBaseType.VARCHAR2;
          break;
        case System.Data.OleDb.OleDbType.Error:
          omoDbType = DataBaseType.NUMBER;
          break;
        case System.Data.OleDb.OleDbType.PropVariant:
          omoDbType = DataBaseType.USERDEFINEDTYPE;
          break;
        case System.Data.OleDb.OleDbType.Empty:
        case System.Data.OleDb.OleDbType.IDispatch:
        case System.Data.OleDb.OleDbType.Variant:
        case System.Data.OleDb.OleDbType.IUnknown:
          omoDbType = DataBaseType.VARCHAR2;
          break;
      }

      return omoDbType;
    }

    public override void GetOracleNumberTypeParameter(System.Data.DataRow columnRow, DataBaseType omoDbType, out int precision, out int scale)
    {
      // Callers must only ask for NUMBER parameters here; the assertion checks that.
      OracleSVCDbg.Assert(omoDbType == DataBaseType.NUMBER);

      // Both outputs start at the invalid markers, so if either read throws, that output keeps its
      // marker and the finally block decides.
      precision = OracleUILOracleDataTypeInfo.InvalidNumericPrecision;
      scale = OracleUILOracleDataTypeInfo.InvalidNumericScale;
      try
      {
        precision = GetNumericPrec(columnRow);
        scale = GetNumericScale(columnRow);
      }
      catch (Exception)
      {
        // ignore so that the provider type back up kick in
      }
      finally
      {
        // The fallback applies when precision is zero or negative, scale is negative, or scale
        // exceeds precision. For example a Currency column reporting precision 2 and scale 4 ends
        // up as 19 and 4; an Integer column with precision 0 gets 10 and 0.
        if (precision <= 0 || scale < 0 || precision < scale)
        {
          // GetProviderDbType catches its own errors, so this call inside finally does not throw
          // for an unreadable DATA_TYPE; it yields Variant, which takes the default case.
          System.Data.OleDb.OleDbType providerDbType = GetProviderDbType(columnRow);
          switch (providerDbType)
          {
            case System.Data.OleDb.OleDbType.BigInt:
              precision = s_bigIntPrecision;
              scale = 0;
              break;
            case System.Data.OleDb.OleDbType.Currency:
              precision = s_moneyPrecision;
              scale = s_moneyScale;
              break;
            case System.Data.OleDb.OleDbType.Decimal:
              precision = s_decimalPrecision;
              scale = s_decimalScale;
              break;
            case System.Data.OleDb.OleDbType.TinyInt:
              precision = s_tinyIntPrecision;
              scale = 0;
              break;
            case System.Data.OleDb.OleDbType.UnsignedBigInt:
              precision = s_unsignedBigIntPrecision;
              scale = 0;
              break;
            case System.Data.OleDb.OleDbType.UnsignedInt:
              precision = s_unsignedIntPrecision;
              scale = 0;
              break;
            case System.Data.OleDb.OleDbType.UnsignedSmallInt:
              precision = s_unsignedSmallIntPrecision;
              scale = 0;
              break;
            case System.Data.OleDb.OleDbType.UnsignedTinyInt:
              precision = s_unsignedTinyIntPrecision;
              scale = 0;
              break;
            case System.Data.OleDb.OleDbType.Integer:
              precision = s_intPrecision;
              scale = 0;
              break;
            case System.Data.OleDb.OleDbType.SmallInt:
              precision = s_smallIntPrecision;
              scale = 0;
              break;
            case System.Data.OleDb.OleDbType.Error:
              precision = s_errorNumberPrecision;
              scale = 0;
              break;
            default:
              precision = OracleUILOracleDataTypeInfo.InvalidNumericPrecision;
              scale = OracleUILOracleDataTypeInfo.InvalidNumericScale;
              break;
          }
        }
      }
    }

    public override void GetOracleVariableLengthTypeParameter(System.Data.DataRow columnRow, DataBaseType omoDbType, out int length)
    {
      // Starts at -1 so that a failed length read is caught by the length <= 0 test below.
      length = -1;
      OracleSVCDbg.Assert(omoDbType == DataBaseType.CHAR || omoDbType == DataBaseType.NCHAR || omoDbType == DataBaseType.NVARCHAR2 || omoDbType == DataBaseType.VARCHAR2 || omoDbType == DataBaseType.RAW);

      
      System.Data.OleDb.OleDbType providerDbType = GetProviderDbType(columnRow);
      switch (providerDbType)
      {
        // Boolean, Guid and the variant-like types get fixed lengths without reading
        // CHARACTER_MAXIMUM_LENGTH.
        case System.Data.OleDb.OleDbType.Boolean:
          length = s_boolStrLength;
          break;
        case System.Data.OleDb.OleDbType.Guid:
          length = s_guidStrLength;
          break;
        case System.Data.OleDb.OleDbType.Empty:
        case System.Data.OleDb.OleDbType.IDispatch:
        case System.Data.OleDb.OleDbType.Variant:
        case System.Data.OleDb.OleDbType.IUnknown:
        case System.Data.OleDb.OleDbType.PropVariant:
          length = m_oracleDataTypeInfObj.Varchar2MaxLength;
          break;
        default:
          try
          {
            length = GetLength(columnRow);
          }
          catch
          {
          }
          finally
          {
            // A missing or non-positive length becomes the maximum for the requested Oracle type;
            // for example a VarWChar with DBNull length mapped to NVARCHAR2 gets
            // NVarchar2MaxLength.
            if (length <= 0)
            {
              switch (omoDbType)
              {
                case DataBaseType.CHAR:
                  length = OracleUILOracleDataTypeInfo.CharMaxLength;
                  break;
                case DataBaseType.NCHAR:
                  length = OracleUILOracleDataTypeInfo.NCharMaxLength;
                  break;
                case DataBaseType.NVARCHAR2:
                  length = m_oracleDataTypeInfObj.NVarchar2MaxLength;
                  break;
                case DataBaseType.VARCHAR2:
                  length = m_oracleDataTypeInfObj.Varchar2MaxLength;
                  break;
                case DataBaseType.RAW:
                  length = m_oracleDataTypeInfObj.RawMaxLength;
                  break;
                default:
                  length = OracleUILOracleDataTypeInfo.DefaultVariableLength;
                  break;
              }
            }
          }
          break;
      }
    }

    public override void GetOracleCharTypeParameter(System.Data.DataRow columnRow, DataBaseType omoDbType, out int length, out LengthSemantics lengthSemantics)
    {
      OracleSVCDbg.Assert(omoDbType == DataBaseType.CHAR || omoDbType == DataBaseType.VARCHAR2);
      length = -1;
      // Length comes from the variable-length rules above; length semantics are always Char for
      // this provider.
      GetOracleVariableLengthTypeParameter(columnRow, omoDbType, out length);
      lengthSemantics = LengthSemantics.Char;
    }

    public override void GetOracleFloatTypeParameter(System.Data.DataRow columnRow, DataBaseType omoDbType, out int precision)
    {
      OracleSVCDbg.Assert(omoDbType == DataBaseType.FLOAT);

      // Neither the row nor the source type is read; every FLOAT gets the default precision.
      precision = OracleUILOracleDataTypeInfo.DefaultFloatPrecision;
    }

    public override void GetOracleIDSTypeParameter(System.Data.DataRow columnRow, DataBaseType omoDbType, out int dayPrecision, out int fsPrecision)
    {
      OracleSVCDbg.Assert(omoDbType == DataBaseType.INTERVAL_DAY_TO_SECOND);

      System.Data.OleDb.OleDbType providerDbType = GetProviderDbType(columnRow);
      // DBTime source columns get 0 for both day and fractional-second precision; any other source
      // type gets the defaults.
      if (providerDbType == System.Data.OleDb.OleDbType.DBTime)
      {
        dayPrecision = s_dbTimeDayPrecision;
        fsPrecision = s_dbTimeFSPrecision;
      }
      else
      {
        dayPrecision = OracleUILOracleDataTypeInfo.DefaultIDSDayPrec;
        fsPrecision = OracleUILOracleDataTypeInfo.DefaultIDSFSPrec;
      }
    }

    public override void GetOracleIYMTypeParameter(System.Data.DataRow columnRow, DataBaseType omoDbType, out int yearPrecision)
    {
      OracleSVCDbg.Assert(omoDbType == DataBaseType.INTERVAL_DAY_TO_SECOND);
      // Returns the default year precision without reading the row.
      yearPrecision = OracleUILOracleDataTypeInfo.DefaultIYMYearPrec;
    }

    public override void GetOracleTimestampTypeParameter(System.Data.DataRow columnRow, DataBaseType omoDbType, out int precision)
    {
      OracleSVCDbg.Assert(omoDbType == DataBaseType.TIMESTAMP || omoDbType == DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE || omoDbType == DataBaseType.TIMESTAMP_WITH_TIME_ZONE);
      precision = -1;
      try
      {
        // GetDateTimePrec already returns TimestampDefaultPrecision for a DBNull value, so the
        // fallback below runs only when the read throws or the stored value is negative.
        precision = GetDateTimePrec(columnRow);
      }
      catch
      {
      }
      finally
      {
        if (precision < 0)
        {
          System.Data.OleDb.OleDbType providerDbType = GetProviderDbType(columnRow);

          // Filetime gets 7 fractional digits and DBTimeStamp gets 0; other types get the default
          // timestamp precision.
          if ( providerDbType == System.Data.OleDb.OleDbType.Filetime)
          {
            precision = s_fileTimeFSPrecision;
          }
          else if ( providerDbType == System.Data.OleDb.OleDbType.DBTimeStamp)
          {
            precision = s_dbTimestampFSPrecision;
          }
          else
          {
            precision = OracleUILOracleDataTypeInfo.TimestampDefaultPrecision;
          }
        }
      }
    }

    // note: Jet don't have the actual ROWID or UROWID
    public override void GetOracleURowidTypeParameter(System.Data.DataRow columnRow, DataBaseType omoDbType, out int length)
    {
      OracleSVCDbg.Assert(omoDbType == DataBaseType.UROWID);
      // A fixed default length is returned for every UROWID column.
      length = OracleUILOracleDataTypeInfo.DefaultUROWIDLength;
    }

    public override int GetColumnPosition(System.Data.DataRow columnRow)
    {
      // -1 is returned when ORDINAL_POSITION is DBNull.
      int columnPosition = -1;
      object value = columnRow[OracleUILImpTblOleDbJetProvider.MetaDataColumnsColumnNames.ORDINAL_POSITION];
      if (System.DBNull.Value != value)
      {
        columnPosition = Convert.ToInt32(value);
      }

      return columnPosition;
    }

    /// <summary>
    /// Returns InvalidNumericPrecision when NUMERIC_PRECISION is DBNull; a value that
    /// Convert.ToInt32 cannot convert throws to the caller.
    /// </summary>
    private int GetNumericPrec(DataRow columnRow)
    {
      int numericPrec = OracleUILOracleDataTypeInfo.InvalidNumericPrecision;
      object value = columnRow[OracleUILImpTblOleDbJetProvider.MetaDataColumnsColumnNames.NUMERIC_PRECISION];
      if (System.DBNull.Value != value)
      {
        numericPrec = Convert.ToInt32(value);
      }
      return numericPrec;
    }

    private int GetNumericScale(DataRow columnRow)
    {
      int numericScale = OracleUILOracleDataTypeInfo.InvalidNumericScale;
      object value = columnRow[OracleUILImpTblOleDbJetProvider.MetaDataColumnsColumnNames.NUMERIC_SCALE];
      if (System.DBNull.Value != value)
      {
        // Convert.ToByte throws OverflowException for values outside 0..255;
        // GetOracleNumberTypeParameter catches that.
        numericScale = Convert.ToByte(value);  // ** NOTE** since it's byte type
      }
      return numericScale;
    }

    /// <summary>
    /// -1 means no length was reported; callers treat any value of 0 or less as unknown.
    /// </summary>
    private int GetLength(DataRow columnRow)
    {
      int length = -1;
      object value = columnRow[OracleUILImpTblOleDbJetProvider.MetaDataColumnsColumnNames.CHARACTER_MAXIMUM_LENGTH];
      if (System.DBNull.Value != value)
      {
        length = Convert.ToInt32(value);
      }
      return length;
    }

    // timestamp precision, .. eg: -1 for date, 3 for timestamp .. fractions second need to be added to length semantic
    private short GetDateTimePrec(DataRow columnRow)
    {
      short dateTimePrec = OracleUILOracleDataTypeInfo.TimestampDefaultPrecision;

      object value = columnRow[OracleUILImpTblOleDbJetProvider.MetaDataColumnsColumnNames.DATETIME_PRECISION];
      if (System.DBNull.Value != value)   // precision have a value
      {
        // Convert.ToInt16 throws for values outside the short range;
        // GetOracleTimestampTypeParameter catches that and uses its fallback.
        dateTimePrec = Convert.ToInt16(value);
      }
      return dateTimePrec;
    }

    /// <summary>
    /// DATA_TYPE is unboxed straight into the enum; DBNull, or any value that cannot be unboxed
    /// that way, yields Variant, which the mapping methods handle as a generic type.
    /// </summary>
    private System.Data.OleDb.OleDbType GetProviderDbType(DataRow columnRow)
    {
      try
      {
        return (System.Data.OleDb.OleDbType)(columnRow[OracleUILImpTblOleDbJetProvider.MetaDataColumnsColumnNames.DATA_TYPE]);
      }
      catch
      {
      }
      return System.Data.OleDb.OleDbType.Variant;
    }
  }
}
