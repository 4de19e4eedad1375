/*
 * Reads source-database schema metadata through DbConnection.GetSchema (the Tables, Columns,
 * IndexColumns and DataTypes collections) and maps each source column to a target DataBaseType and
 * its size, precision or scale. CreateSqlClientProvider builds an instance and immediately fills a
 * sorted view of the DataTypes collection. Each type lookup goes through that view:
 * GetProviderDbType turns a DATA_TYPE name into a SqlDbType, and the type switches then branch on
 * it. Length, precision and scale come from the Columns row. Unreadable or DBNull values fall back
 * to per-type defaults. The timestamp byte length is cached in a static field shared by every
 * instance.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Collections;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// The constructor is private, so instances come only from CreateSqlClientProvider, which
	/// builds the data-type view before the provider is returned.
	/// </summary>
	class OracleUILImpTblSqlClientProvider : OracleUILImpTblProviderBase, IOracleImpTblProvider
	{
        /// <summary>
        /// DataTypes collection sorted by TypeName ascending, so DataView.Find can locate a type by
        /// name. GetProviderDbType reads ProviderDbType from the found row, and
        /// GetSQLTimestampBytesLength reads ColumnSize from it.
        /// </summary>
        private DataView m_dataTypesViewByTypeName;

        internal static OracleUILImpTblSqlClientProvider CreateSqlClientProvider(Guid providerGuid, DbConnection conn)
        {
            OracleUILImpTblSqlClientProvider provider = new OracleUILImpTblSqlClientProvider(providerGuid, conn);
            // Done here so the view exists before any caller can reach GetProviderDbType or
            // GetSQLTimestampBytesLength.
            provider.PopulateDataTypes();
            return provider;
        }

        private OracleUILImpTblSqlClientProvider(Guid providerGuid, DbConnection conn) : base(providerGuid, conn)
        {
        }

        /// <summary>
        /// Reads the Columns collection restricted to one table name, collects that table's
        /// primary-key column names, and passes both to the base class's PopulateSourceColumns. The
        /// result of that call is returned unchanged.
        /// </summary>
        public int PopulateTableColumns(OracleUILImpTblDataTable impTblDataTable, OracleUILImpTblDataRow tableRow, Hashtable oracleSupportedDataTypes, DatabaseVersion targetDBVersion)
        {
            string tableName = tableRow.SourceTableName;
            // Restriction arrays are positional. ColumnsRestrictions values are 1-based, so
            // TABLE_NAME (3) fills slot 2 of the 4-slot array. The null catalog, schema and column
            // slots leave those parts unrestricted.
            string[] restriction = new string[MetaDataColumnsColumnNames.NumOfRestrictions];
            restriction[(int)ColumnsRestrictions.TABLE_NAME - 1] = tableName;
            DataTable dataColumnsTable = m_dbConn.GetSchema(MetaDataCollectionNames.COLUMNS, restriction);

            // If the IndexColumns query fails, this is an empty list rather than an exception.
            List<string> pkColumnNames = GetPrimaryKeyColumnNames(tableName);

            return PopulateSourceColumns(impTblDataTable, tableRow, tableName, dataColumnsTable, pkColumnNames, oracleSupportedDataTypes, targetDBVersion);
        }

      
        /// <summary>
        /// Lists table names of type BASE TABLE only, so views are left out. Catalog, schema and
        /// name slots stay null and are not restricted.
        /// </summary>
        public override string[] GetTableNames()
        {
            string[] restriction = new string[MetaDataTablesColumnNames.NumOfRestrictions];
            restriction[(int)TablesRestrictions.TABLE_TYPE - 1] = MetaDataTableTypes.BaseTable;         // Retreving Base table only

            DataTable tables = m_dbConn.GetSchema(MetaDataCollectionNames.TABLES, restriction);
            // The array is sized from the row count, so each schema row fills exactly one slot in
            // order.
            string[] tableNames = new string[tables.Rows.Count];
            int i = 0;
            foreach (DataRow tblRow in tables.Rows)
            {
                // The as cast yields null for a DBNull name, so a slot can hold null.
                tableNames[i] = tblRow[MetaDataTablesColumnNames.NAME] as string;
                i++;
            }

            return (tableNames);
        }


        public override string GetColumnName(DataRow columnRow)
        {
            // Null when the value is DBNull.
            return columnRow[MetaDataColumnsColumnNames.COLUMN_NAME] as string;
        }



        /// <summary>
        /// Maps IS_NULLABLE text to a bool. Only an exact "NO" gives false. "YES", any other text
        /// (including lowercase "no", since Equals is case-sensitive), and a DBNull value, whose
        /// null string throws on Equals and is caught, all give true.
        /// </summary>
        public override bool GetColumnIsNullable(DataRow columnRow)
        {
            try
            {
                string isNullable = columnRow[MetaDataColumnsColumnNames.IS_NULLABLE] as string;

                if (isNullable.Equals(IsNullableColumnValue.Nullable))
                {
                    return (true);
                }
                else if (isNullable.Equals(IsNullableColumnValue.NotNullable))
                {
                    return (false);
                }
                else
                {
                    return (true);
                }
            }
            catch
            {
                return (true);
            }
        }



        /// <summary>
        /// Returns the raw DATA_TYPE text. A DBNull value gives null through the as cast, and a
        /// missing column gives the empty string.
        /// </summary>
        public override string GetSourceColumnTypeName(DataRow columnRow)
        {
            try
            {
                return (columnRow[MetaDataColumnsColumnNames.DATA_TYPE] as string);
            }
            catch
            {
                return ("");
            }
        }


       
        /// <summary>
        /// Resolves the column's type name to a SqlDbType and picks a target DataBaseType by
        /// switch. Length-dependent cases read CHARACTER_MAXIMUM_LENGTH and switch to a
        /// large-object type above the target's maximum. For example, varchar with length 100 gives
        /// VARCHAR2 when 100 &lt;= Varchar2MaxLength, while a reported length of -1 gives CLOB.
        /// </summary>
        public override DataBaseType GetTargetColumnType(DataRow columnRow)
        {
            DataBaseType omoType;
            SqlDbType providerDbType;

            try
            {
                providerDbType = GetProviderDbType(columnRow);
            }
            catch (Exception)
            {
                // A failed lookup becomes Variant. Variant has no case below, so it ends in the
                // default and maps to VARCHAR2.
                providerDbType = SqlDbType.Variant;
            }

            switch (providerDbType)
            {
                case SqlDbType.SmallDateTime:
                    omoType = DataBaseType.DATE;
                    break;
                case SqlDbType.DateTime:
                    omoType = DataBaseType.TIMESTAMP;
                    break;
                // All whole-number, decimal and money types map to NUMBER.
                // GetOracleNumberTypeParameter later supplies their precision and scale.
                case SqlDbType.BigInt:      // Number(19)
                case SqlDbType.Decimal:
                case SqlDbType.Int:
                case SqlDbType.Money:
                case SqlDbType.SmallInt:
                case SqlDbType.SmallMoney:
                case SqlDbType.TinyInt:
                    omoType = DataBaseType.NUMBER;
                    break;
                // Bit becomes a short string. GetOracleVariableLengthTypeParameter sizes it with
                // s_bitStrLength (5).
                case SqlDbType.Bit:
                    omoType = DataBaseType.VARCHAR2;
                    break;
                case SqlDbType.Float:
                    omoType = DataBaseType.BINARY_DOUBLE;
                    break;
                case SqlDbType.Real:
                    omoType = DataBaseType.BINARY_FLOAT;
                    break;
                case SqlDbType.Binary:
                case SqlDbType.VarBinary:
                    int length;

                    try
                    {
                        length = GetLength(columnRow);
                    }
                    catch
                    {
                        // An unknown length (-1) is always below the maximum, so it picks the
                        // bounded type. The same holds for the fixed-length character cases below.
                        length = -1;
                    }
                    // A length equal to RawMaxLength still gives RAW; only a strictly longer
                    // length gives LONG_RAW.
                    if (length <= m_oracleDataTypeInfObj.RawMaxLength)
                    {
                        omoType = DataBaseType.RAW;
                    }
                    else
                    {
                        omoType = DataBaseType.LONG_RAW;
                    }
                    break;
                case SqlDbType.Image:
                    omoType = DataBaseType.LONG_RAW;
                    break;
                // Timestamp becomes RAW, and GetSQLTimestampBytesLength sizes it from the
                // DataTypes metadata.
                case SqlDbType.Timestamp:
                    omoType = DataBaseType.RAW;
                    break;

                case SqlDbType.Char: 
                    int charLen;
                    try
                    {
                        charLen = GetLength(columnRow);
                    }
                    catch
                    {
                        charLen = -1;
                    }
                    // CharMaxLength is a static limit, while RAW, VARCHAR2 and NVARCHAR2 use
                    // limits from the m_oracleDataTypeInfObj instance.
                    if (charLen <= OracleUILOracleDataTypeInfo.CharMaxLength)
                        omoType = DataBaseType.CHAR;
                    else
                        omoType = DataBaseType.CLOB;    // A more generic type
                    break;

                case SqlDbType.NChar:
                    int nCharLen;
                    try
                    {
                        nCharLen = GetLength(columnRow);
                    }
                    catch
                    {
                        nCharLen = -1;
                    }
                    if (nCharLen <= OracleUILOracleDataTypeInfo.NCharMaxLength)
                    {
                        omoType = DataBaseType.NCHAR;   
                    }
                    else
                    {
                        omoType = DataBaseType.NCLOB;
                    }
                    break;

                case SqlDbType.NText:
                    omoType = DataBaseType.NCLOB;
                    break;

                case SqlDbType.NVarChar:
                    int nvarchar2Len;
                    try
                    {
                        nvarchar2Len = GetLength(columnRow);
                    }
                    catch
                    {
                        nvarchar2Len = -1;
                    }
                    // NVARCHAR(MAX) usually reports a length of -1, so a negative length
                    // maps to NClob rather than NVarchar2.
                    if (nvarchar2Len >= 0 && nvarchar2Len <= m_oracleDataTypeInfObj.NVarchar2MaxLength)
                    {
                        omoType = DataBaseType.NVARCHAR2;  
                    }
                    else
                    {
                        omoType = DataBaseType.NCLOB;
                    }
                    break;

                case SqlDbType.Text:
                    omoType = DataBaseType.CLOB;
                    break;

                // A uniqueidentifier is stored as text. GetOracleVariableLengthTypeParameter gives
                // it length s_uniqueIdentifierLength (64).
                case SqlDbType.UniqueIdentifier:
                    omoType = DataBaseType.VARCHAR2;
                    break;

                case SqlDbType.VarChar:
                    int varcharLen;
                    try
                    {
                        varcharLen = GetLength(columnRow);
                    }
                    catch
                    {
                        varcharLen = -1;
                    }
                    // Like NVARCHAR, a negative length (unknown, or a maximum-size column) skips
                    // VARCHAR2 and goes to CLOB. CHAR instead keeps its bounded type on -1.
                    if (varcharLen >= 0 && varcharLen <= m_oracleDataTypeInfObj.Varchar2MaxLength)
                    {
                        omoType = DataBaseType.VARCHAR2;
                    }
                    else
                    {
                        omoType = DataBaseType.CLOB;    // A more generic type
                    }
                    break;

                case SqlDbType.Xml:
                    omoType = DataBaseType.XMLTYPE;
                    break;

                case SqlDbType.Udt:
                    omoType = DataBaseType.USERDEFINEDTYPE;
                    break;

                // Covers Variant, the failed-lookup result, and any SqlDbType without its own
                // case.
                default:
                    omoType = DataBaseType.VARCHAR2;   // punt
                    break;
            }

            return omoType;
        }

        /// <summary>
        /// Fills precision and scale only when the target is NUMBER; any other type leaves both at
        /// the invalid markers. Values come from NUMERIC_PRECISION and NUMERIC_SCALE. A pair is
        /// rejected when precision is not positive, scale is negative, or scale exceeds precision,
        /// and per-type defaults then replace it. For example, an int column with DBNull precision
        /// gets 10 and 0, and a money column gets 19 and 4.
        /// </summary>
        public override void GetOracleNumberTypeParameter(DataRow columnRow, DataBaseType omoDbType, out int precision, out int scale)
        {
            precision = OracleUILOracleDataTypeInfo.InvalidNumericPrecision;
            scale = OracleUILOracleDataTypeInfo.InvalidNumericScale;
            
            if (omoDbType == DataBaseType.NUMBER)
            {
                // A read failure is swallowed, but the finally block still validates whatever was
                // read. If only scale fails, it stays at InvalidNumericScale and triggers the
                // defaults.
                try
                {
                    precision = GetNumericPrec(columnRow);
                    scale = GetNumericScale(columnRow);
                }
                catch (Exception)
                {
                }
                finally
                {
                    if (precision <= 0 || scale < 0 || precision < scale)
                    {
                        // Hack the data type to numeric types
                        SqlDbType providerDbType = GetProviderDbType(columnRow);
                        switch (providerDbType)
                        {
                            case SqlDbType.BigInt:      // Number(19)
                                precision = s_bigIntPrecision;
                                scale = 0;
                                break;
                            case SqlDbType.SmallInt:
                                precision = s_smallIntPrecision;
                                scale = 0;
                                break;
                            case SqlDbType.SmallMoney:
                                precision = s_smallMoneyPrecision;
                                scale = s_smallMoneyScale;
                                break;
                            case SqlDbType.TinyInt:
                                precision = s_tinyIntPrecision;
                                scale = 0;
                                break;
                            // Decimal gets no default, so a decimal with unusable metadata keeps
                            // the invalid markers.
                            case SqlDbType.Decimal:
                                precision = OracleUILOracleDataTypeInfo.InvalidNumericPrecision;
                                scale = OracleUILOracleDataTypeInfo.InvalidNumericScale;
                                break;

                            case SqlDbType.Int:
                                precision = s_intPrecision;
                                scale = 0;
                                break;
                            case SqlDbType.Money:
                                precision = s_moneyPrecision;
                                scale = s_moneyScale;
                                break;

                            // unsuppored types
                            case SqlDbType.Binary:
                            // Every other provider type gets the invalid markers, the same as
                            // Decimal.
                            case SqlDbType.Bit:
                            case SqlDbType.DateTime:
                            case SqlDbType.Timestamp:
                            case SqlDbType.SmallDateTime:
                            case SqlDbType.Float:
                            case SqlDbType.Image:
                            case SqlDbType.NChar:
                            case SqlDbType.NText:
                            case SqlDbType.NVarChar:
                            case SqlDbType.Real:
                            case SqlDbType.Text:
                            case SqlDbType.UniqueIdentifier:
                            case SqlDbType.VarBinary:
                            case SqlDbType.VarChar:
                            case SqlDbType.Variant:
                            default:
                                precision = OracleUILOracleDataTypeInfo.InvalidNumericPrecision;
                                scale = OracleUILOracleDataTypeInfo.InvalidNumericScale;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks a length for CHAR, NCHAR, VARCHAR2, NVARCHAR2 and RAW targets. Bit,
        /// uniqueidentifier, timestamp, Variant and Udt sources get fixed or metadata-derived
        /// sizes. Other sources use CHARACTER_MAXIMUM_LENGTH, and fall back to the target type's
        /// maximum when that length is zero, negative or unreadable. For example, a char column
        /// reporting -1 gets CharMaxLength.
        /// </summary>
        public override void GetOracleVariableLengthTypeParameter(DataRow columnRow, DataBaseType omoDbType, out int length)
        {
            length = -1;

            OracleSVCDbg.Assert(omoDbType == DataBaseType.VARCHAR2 || omoDbType == DataBaseType.CHAR
                                    || omoDbType == DataBaseType.NVARCHAR2 || omoDbType == DataBaseType.NCHAR
                                    || omoDbType == DataBaseType.RAW);

            // Handle bit, uniqueindentifier, and timestamp
            SqlDbType providerDbType = GetProviderDbType(columnRow);
            switch (providerDbType)
            {
                case SqlDbType.Bit:
                    // A fixed length for bit, with no column metadata read.
                    length = s_bitStrLength;
                    break;
                case SqlDbType.UniqueIdentifier:
                    length = s_uniqueIdentifierLength;
                    break;
                case SqlDbType.Timestamp:
                    // Comes from the DataTypes ColumnSize of the timestamp type, cached across
                    // calls.
                    length = GetSQLTimestampBytesLength(columnRow);
                    break;
                case SqlDbType.Variant:
                case SqlDbType.Udt:
                    // Source types with no meaningful character length get the full VARCHAR2
                    // maximum.
                    length = m_oracleDataTypeInfObj.Varchar2MaxLength;
                    break;
                default:     // regular variable length type 
                    // If the read fails, length keeps its -1 start value, which the finally block
                    // replaces.
                    try
                    {
                        length = GetLength(columnRow);
                    }
                    catch
                    {
                    }
                    finally
                    {
                        // Use max length if SQl server character length is invalid or unavailable 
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
                                // Target types outside the five listed get DefaultVariableLength.
                                default:
                                    length = OracleUILOracleDataTypeInfo.DefaultVariableLength;
                                    break;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Uses GetOracleVariableLengthTypeParameter for the length and always reports character
        /// length semantics, so the length counts characters rather than bytes.
        /// </summary>
        public override void GetOracleCharTypeParameter(DataRow columnRow, DataBaseType omoDbType, out int length, out LengthSemantics lengthSemantics)
        {
            OracleSVCDbg.Assert(omoDbType == DataBaseType.VARCHAR2 || omoDbType == DataBaseType.CHAR);

            length = -1;
            GetOracleVariableLengthTypeParameter(columnRow, omoDbType, out length);
            lengthSemantics = LengthSemantics.Char;
        }

        /// <summary>
        /// Ignores the column and always returns DefaultFloatPrecision.
        /// </summary>
        public override void GetOracleFloatTypeParameter(DataRow columnRow, DataBaseType omoDbType, out int precision)
        {
            OracleSVCDbg.Assert(omoDbType == DataBaseType.FLOAT);

            precision = OracleUILOracleDataTypeInfo.DefaultFloatPrecision;
        }

        /// <summary>
        /// Both precisions are fixed defaults; the column row is not read.
        /// </summary>
        public override void GetOracleIDSTypeParameter(DataRow columnRow, DataBaseType omoDbType, out int dayPrecision, out int fsPrecision)
        {
            OracleSVCDbg.Assert(omoDbType == DataBaseType.INTERVAL_DAY_TO_SECOND);

            dayPrecision = OracleUILOracleDataTypeInfo.DefaultIDSDayPrec;
            fsPrecision = OracleUILOracleDataTypeInfo.DefaultIDSFSPrec;
        }

        /// <summary>
        /// Returns the fixed DefaultIYMYearPrec without reading the column.
        /// </summary>
        public override void GetOracleIYMTypeParameter(DataRow columnRow, DataBaseType omoDbType, out int yearPrecision)
        {
            OracleSVCDbg.Assert(omoDbType == DataBaseType.INTERVAL_DAY_TO_SECOND);
            yearPrecision = OracleUILOracleDataTypeInfo.DefaultIYMYearPrec;
        }

        /// <summary>
        /// Reads DATETIME_PRECISION. When it is DBNull, unreadable or negative, a datetime source
        /// gets s_datetimeDefaultPrecision (0) and every other source type gets
        /// TimestampDefaultPrecision. For example, a datetime column with no precision yields 0.
        /// </summary>
        public override void GetOracleTimestampTypeParameter(DataRow columnRow, DataBaseType omoDbType, out int precision)
        {
            OracleSVCDbg.Assert(omoDbType == DataBaseType.TIMESTAMP || omoDbType == DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE
                                     || omoDbType == DataBaseType.TIMESTAMP_WITH_TIME_ZONE);

            precision = -1;
            try
            {
                precision = GetDateTimePrec(columnRow);
            }
            catch
            {
            }
            finally
            {
                if (precision < 0)
                {
                    // As in the number case, this lookup is outside any try, so its exceptions
                    // propagate.
                    SqlDbType providerDbType = GetProviderDbType(columnRow);
                    if (providerDbType == SqlDbType.DateTime)
                        precision = s_datetimeDefaultPrecision;
                    else    // all the rest are the new types
                        precision = OracleUILOracleDataTypeInfo.TimestampDefaultPrecision;
                }
            }
        }
        
        public override void GetOracleURowidTypeParameter(DataRow columnRow, DataBaseType omoDbType, out int length)
        {
            OracleSVCDbg.Assert(omoDbType == DataBaseType.UROWID);
            // A fixed default; the column row is not read.
            length = OracleUILOracleDataTypeInfo.DefaultUROWIDLength;
        }

        /// <summary>
        /// Returns ORDINAL_POSITION as an int, or -1 when it is DBNull. Convert.ToInt32 accepts
        /// whatever boxed numeric type the provider returns.
        /// </summary>
        public override int GetColumnPosition(DataRow columnRow)
        {
            int position = -1;
            object p = columnRow[MetaDataColumnsColumnNames.ORDINAL_POSITION];
            if ((object)DBNull.Value != p)
            {
                position = Convert.ToInt32(p);
            }
            return position;
        }

        /// <summary>
        /// Loads the DataTypes collection once per provider. DataView.Find needs a Sort, and it
        /// matches its single key against the first sort column, here TypeName.
        /// </summary>
        private void PopulateDataTypes()
        {
            DataTable dt = m_dbConn.GetSchema(DbMetaDataCollectionNames.DataTypes);
            m_dataTypesViewByTypeName = dt.DefaultView;
            m_dataTypesViewByTypeName.Sort = DbMetaDataColumnNames.TypeName + " ASC";
        }

        /// <summary>
        /// Lists the table's index-constraint columns in the connection's current database. It
        /// keeps a column only when its constraint name appears as a 'PK' row in
        /// sys.key_constraints. A failed IndexColumns query returns an empty list, and a failed
        /// per-row check skips only that row.
        /// </summary>
        private List<string> GetPrimaryKeyColumnNames(string tableName)
        {
            List<string> primaryKeyColumnNames = new List<string>();

            DataTable dataIndexcolumnsTable;
            string[] idcRestriction = new string[MetaDataIndexColumnsColumnNames.NumOfRestrictions];
            // Catalog (slot 0) and table (slot 2) are restricted; owner, constraint and column
            // slots stay null.
            idcRestriction[(int)IndexColumnsRestrictions.CATALOG - 1] = m_dbConn.Database;
            idcRestriction[(int)IndexColumnsRestrictions.TABLE - 1] = tableName;
            try
            {
                dataIndexcolumnsTable = m_dbConn.GetSchema(MetaDataCollectionNames.INDEXCOLUMNS, idcRestriction);
            }
            catch
            {
                return primaryKeyColumnNames; 
            }

            // Check if the constraint is primary key constraint
            string cName, pKeyName;
            // One command is reused for every row; only the @x parameter value changes between
            // executions.
            DbCommand cmd = m_dbConn.CreateCommand();
            cmd.CommandText = s_getPrimaryKeySQL;
            cmd.CommandType = CommandType.Text;
            DbParameter p = cmd.CreateParameter();
            // Must match the @x placeholder in s_getPrimaryKeySQL.
            p.ParameterName = "@x";
            p.DbType = DbType.String;
            cmd.Parameters.Add(p);
            foreach (DataRow row in dataIndexcolumnsTable.Rows)
            {
                try
                {
                    // One query runs per index-column row. A table with five index columns issues
                    // five queries, and a two-column key is checked once for each of its columns.
                    cName = row[MetaDataIndexColumnsColumnNames.CONSTRAINT_NAME] as string;
                    p.Value = cName;
                    pKeyName = OracleUILHelper.ExecuteDbScalar(cmd) as string;
                    // A string result means the query found a 'PK' row with this constraint name.
                    if (pKeyName != null)   // The key constraint is primary key constraint
                    {
                        primaryKeyColumnNames.Add(row[MetaDataIndexColumnsColumnNames.COLUMN_NAME] as string);
                    }
                }
                catch
                {
                }
            }

            return primaryKeyColumnNames;
        }

        /// <summary>
        /// Returns InvalidNumericPrecision for DBNull. A missing column throws, and
        /// GetOracleNumberTypeParameter catches that.
        /// </summary>
        private int GetNumericPrec(DataRow columnRow)
        {
            int prec = OracleUILOracleDataTypeInfo.InvalidNumericPrecision;
            object p = columnRow[MetaDataColumnsColumnNames.NUMERIC_PRECISION];
            if ((object)DBNull.Value != p)
            {
                prec = Convert.ToInt32(p);
            }
            return prec;
        }

        /// <summary>
        /// Returns InvalidNumericScale for DBNull, mirroring GetNumericPrec.
        /// </summary>
        private int GetNumericScale(DataRow columnRow)
        {
            int scale = OracleUILOracleDataTypeInfo.InvalidNumericScale;
            object p = columnRow[MetaDataColumnsColumnNames.NUMERIC_SCALE];
            if ((object)DBNull.Value != p)
            {
                scale = Convert.ToInt32(p);
            }
            return scale;
        }

        /// <summary>
        /// Returns -1 for DBNull. The type mapping treats -1 the same way as an unreadable length.
        /// </summary>
        private int GetLength(DataRow columnRow)
        {
            int length = -1;
            object p = columnRow[MetaDataColumnsColumnNames.CHARACTER_MAXIMUM_LENGTH];
            if ((object)DBNull.Value != p)
            {
                length = Convert.ToInt32(p);
            }
            return length;
        }

        /// <summary>
        /// Returns -1 for DBNull, which makes GetOracleTimestampTypeParameter apply its defaults.
        /// </summary>
        private short GetDateTimePrec(DataRow columnRow)
        {
            short prec = -1;
            object p = columnRow[MetaDataColumnsColumnNames.DATETIME_PRECISION];
            if ((object)DBNull.Value != p)
            {
                prec = Convert.ToInt16(p);
            }
            return prec;
        }

        /// <summary>
        /// Finds DATA_TYPE in the sorted view and casts that row's ProviderDbType to SqlDbType. A
        /// missing DATA_TYPE column or a name not in the DataTypes collection gives Variant.
        /// Callers then treat the column as an unknown type, for example VARCHAR2 in
        /// GetTargetColumnType.
        /// </summary>
        private SqlDbType GetProviderDbType(DataRow columnRow)
        {
            string typeName;
            try
            {
                typeName = columnRow[MetaDataColumnsColumnNames.DATA_TYPE] as string;
            }
            catch
            {
                return SqlDbType.Variant;
            }

            int index = m_dataTypesViewByTypeName.Find(typeName);
            if (index >= 0)
            {
                return (SqlDbType)(m_dataTypesViewByTypeName[index][DbMetaDataColumnNames.ProviderDbType]);
            }
            else
            {
                return SqlDbType.Variant;
            }
        }

        /// <summary>
        /// Uses a static cache shared by all instances. The first call stores ColumnSize from this
        /// column's type row, or 8 when the name is not found or the read fails. Later calls return
        /// the stored value without another lookup, even for a different connection.
        /// </summary>
        private int GetSQLTimestampBytesLength(DataRow columnRow)
        {
            try
            {
                // -1 marks the cache as not yet filled.
                if (s_timestampBytesLength == -1)   //  Retrieve the database timestamp length
                {
                    string typeName = columnRow[MetaDataColumnsColumnNames.DATA_TYPE] as string;

                    int index = m_dataTypesViewByTypeName.Find(typeName);
                    if (index >= 0)
                    {
                        s_timestampBytesLength = Convert.ToInt32(m_dataTypesViewByTypeName[index][DbMetaDataColumnNames.ColumnSize]);
                    }
                    else
                    {
                        s_timestampBytesLength = s_timestampDefaultBytesLength;
                    }
                }
            }
            catch
            {
                s_timestampBytesLength = s_timestampDefaultBytesLength;
            }

            return s_timestampBytesLength;
        }

        /// <summary>
        /// Returns the constraint name only when a key constraint with that name has type 'PK'. No
        /// row means the constraint is not a primary key.
        /// </summary>
        static readonly string s_getPrimaryKeySQL = "SELECT name FROM sys.key_constraints WHERE (name = @x) AND (type = 'PK'); ";
        /// <summary>
        /// Default NUMBER precision for bigint when metadata is unusable; the scale is 0.
        /// </summary>
        static readonly int s_bigIntPrecision = 19;
        static readonly int s_smallIntPrecision = 5;
        static readonly int s_tinyIntPrecision = 3;
        /// <summary>
        /// Default NUMBER precisions for int (10), smallmoney (10 with scale 4) and money (19 with
        /// scale 4).
        /// </summary>
        static readonly int s_intPrecision = 10;
        static readonly int s_smallMoneyPrecision = 10;
        static readonly int s_smallMoneyScale = 4;
        static readonly int s_moneyPrecision = 19;
        static readonly int s_moneyScale = 4;

        /// <summary>
        /// Fixed VARCHAR2 length for bit columns.
        /// </summary>
        static readonly int s_bitStrLength = 5;
        /// <summary>
        /// Timestamp precision given to datetime sources when DATETIME_PRECISION is unusable.
        /// </summary>
        static readonly int s_datetimeDefaultPrecision = 0;
        /// <summary>
        /// Timestamp byte length used when the DataTypes lookup fails.
        /// </summary>
        static readonly int s_timestampDefaultBytesLength = 8;
        /// <summary>
        /// Mutable and shared across instances. It stays -1 until the first timestamp column is
        /// sized.
        /// </summary>
        static int s_timestampBytesLength = -1;
        /// <summary>
        /// Fixed VARCHAR2 length for uniqueidentifier columns.
        /// </summary>
        static readonly int s_uniqueIdentifierLength = 64;

        // Meta data collection names
        private class MetaDataCollectionNames
        {
            internal static readonly string METADATACOLLECTIONS = DbMetaDataCollectionNames.MetaDataCollections;
            internal static readonly string DATASOURCEINFORMATION = DbMetaDataCollectionNames.DataSourceInformation;
            internal static readonly string DATATYPES = DbMetaDataCollectionNames.DataTypes;
            internal static readonly string RESTRICTIONS = DbMetaDataCollectionNames.Restrictions;
            internal static readonly string RESERVEDWORDS = DbMetaDataCollectionNames.ReservedWords;
            /// <summary>
            /// Provider-specific collection names passed to GetSchema, in addition to the standard
            /// DbMetaDataCollectionNames values above.
            /// </summary>
            internal static readonly string DATABASES = "Databases";
            internal static readonly string TABLES = "Tables";
            internal static readonly string COLUMNS = "Columns";
            internal static readonly string VIEWS = "Views";
            internal static readonly string VIEWCOLUMNS = "ViewColumns";
            internal static readonly string PROCEDUREPARAMETERS = "ProcedureParameters";
            internal static readonly string PROCEDURES = "Procedures";
            internal static readonly string FOREIGNKEYS = "ForeignKeys";
            internal static readonly string INDEXCOLUMNS = "IndexColumns";
            internal static readonly string INDEXES = "Indexes";
            internal static readonly string USERDEFINEDTYPE = "UserDefinedTypes";
        }

        
        // Tables meta data column names
        private class MetaDataTablesColumnNames
        {
            /// <summary>
            /// Number of restriction slots for the Tables collection; slot positions follow
            /// TablesRestrictions.
            /// </summary>
            internal static readonly int NumOfRestrictions = 4;
            internal static readonly string CATALOG = "TABLE_CATALOG";
            internal static readonly string SCHEMA = "TABLE_SCHEMA";
            internal static readonly string NAME = "TABLE_NAME";
            internal static readonly string TYPE = "TABLE_TYPE";
        }

        // Meta data value for TableType column in Tables meta data collection
        class MetaDataTableTypes
        {
            internal static readonly string BaseTable = "BASE TABLE";
            internal static readonly string View = "VIEW";
        }

        
        // Columns meta data column names
        private class MetaDataColumnsColumnNames
        {
            /// <summary>
            /// Number of restriction slots for the Columns collection; slot positions follow
            /// ColumnsRestrictions.
            /// </summary>
            internal static readonly int NumOfRestrictions = 4;
            internal static readonly string TABLE_CATALOG = "TABLE_CATALOG";
            internal static readonly string TABLE_SCHEMA = "TABLE_SCHEMA";
            internal static readonly string TABLE_NAME = "TABLE_NAME";
            internal static readonly string COLUMN_NAME = "COLUMN_NAME";
            internal static readonly string ORDINAL_POSITION = "ORDINAL_POSITION";
            internal static readonly string COLUMN_DEFAULT = "COLUMN_DEFAULT";
            internal static readonly string IS_NULLABLE = "IS_NULLABLE";
            internal static readonly string DATA_TYPE = "DATA_TYPE";
            internal static readonly string CHARACTER_MAXIMUM_LENGTH = "CHARACTER_MAXIMUM_LENGTH";
            internal static readonly string CHARACTER_OCTET_LENGTH = "CHARACTER_OCTET_LENGTH";
            internal static readonly string NUMERIC_PRECISION = "NUMERIC_PRECISION";
            internal static readonly string NUMERIC_PRECISION_RADIX = "NUMERIC_PRECISION_RADIX";
            internal static readonly string NUMERIC_SCALE = "NUMERIC_SCALE";
            internal static readonly string DATETIME_PRECISION = "DATETIME_PRECISION";
            internal static readonly string CHARACTER_SET_CATALOG = "CHARACTER_SET_CATALOG";
            internal static readonly string CHARACTER_SET_SCHEMA = "CHARACTER_SET_SCHEMA";
            internal static readonly string CHARACTER_SET_NAME = "CHARACTER_SET_NAME";
            internal static readonly string COLLATION_CATALOG = "COLLATION_CATALOG";
        }

        // Meta data value for IsNullable column in Columns meta data collection
        class IsNullableColumnValue
        {
            /// <summary>
            /// Compared with Equals, so the match is case-sensitive.
            /// </summary>
            internal static readonly string Nullable = "YES";
            internal static readonly string NotNullable = "NO";
        }

        // Index columns meta data column names
        private class MetaDataIndexColumnsColumnNames
        {
            /// <summary>
            /// Number of restriction slots for the IndexColumns collection; slot positions follow
            /// IndexColumnsRestrictions.
            /// </summary>
            internal static readonly int NumOfRestrictions = 5;
            internal static readonly string CONSTRAINT_CATALOG = "constraint_catolog";
            internal static readonly string CONSTRAINT_SCHEMA = "constraint_schema";
            internal static readonly string CONSTRAINT_NAME = "constraint_name";
            internal static readonly string TABLE_CATALOG = "table_catolog";
            internal static readonly string TABLE_SCHEMA = "table_schema";
            internal static readonly string TABLE_NAME = "table_name";
            internal static readonly string COLUMN_NAME = "column_name";
            internal static readonly string ORDINAL_POSITION = "ordinal_position";
            internal static readonly string KEYTYPE = "KeyType";            // Microsoft SQL server specific
            internal static readonly string INDEX_NAME = "index_name";      // Microsoft SQL server specific
        }

        /// <summary>
        /// 1-based restriction positions; callers subtract 1 to index the restriction array.
        /// </summary>
        enum ColumnsRestrictions
        {
            TABLE_CATALOG = 1,
            TABLE_SCHEMA = 2,
            TABLE_NAME = 3,
            COLUMN_NAME = 4
        }

        // IndexColumns restrictions
        enum IndexColumnsRestrictions
        {
            /// <summary>
            /// 1-based positions. CATALOG and TABLE are the only slots this class fills.
            /// </summary>
            CATALOG = 1,
            OWNER = 2,
            TABLE = 3,
            CONSTRAINTNAME = 4,
            COLUMN = 5
        }

        // Tables restrictions
        enum TablesRestrictions
        {
            /// <summary>
            /// 1-based positions. GetTableNames fills only TABLE_TYPE.
            /// </summary>
            TABLE_CATALOG = 1,
            TABLE_SCHEMA = 2,
            TABLE_NAME = 3,
            TABLE_TYPE = 4
        }
	}
}
