/*
 * Reads an Oracle schema's table and column metadata through DbConnection.GetSchema and turns each
 * column row into a target Oracle type with its length, precision and scale.
 * CreateMELTALINProvider must build each instance: it sets the owner schema name and loads the
 * provider's DataTypes collection into a sorted view. The schema name then limits every metadata
 * query, and the sorted view backs the type lookup in GetProviderDbType. Most per-column getters
 * start from a default and catch exceptions from reading the row, so a missing or odd value yields
 * a fallback instead of an error. GetDataReader opens a reader over a table's data with a SELECT
 * built from the chosen columns.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Collections.Generic;

using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Each instance is tied to one DbConnection (m_dbConn, held by the base class) and one owner
    /// schema, both set by CreateMELTALINProvider.
    /// </summary>
    internal class OracleUILImpTblMELTALINProvider : OracleUILImpTblProviderBase, IOracleImpTblProvider
    {
        /// <summary>
        /// Collection names passed to m_dbConn.GetSchema; the first five take the standard
        /// DbMetaDataCollectionNames values, and the rest are provider-specific names.
        /// </summary>
        private class MetaDataCollectionNames
        {
            internal static readonly string METADATACOLLECTIONS = DbMetaDataCollectionNames.MetaDataCollections;
            internal static readonly string DATASOURCEINFORMATION = DbMetaDataCollectionNames.DataSourceInformation;
            internal static readonly string DATATYPES = DbMetaDataCollectionNames.DataTypes;
            internal static readonly string RESTRICTIONS = DbMetaDataCollectionNames.Restrictions;
            internal static readonly string RESERVEDWORDS = DbMetaDataCollectionNames.ReservedWords;

            /// <summary>
            /// Provider-specific collection names, which must match the names the Oracle data
            /// provider exposes in its MetaDataCollections list.
            /// </summary>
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
        /// <summary>
        /// Restriction positions are 1-based, so callers subtract 1 to get the array index; OWNER =
        /// 1 gives index 0 and TABLE_NAME = 2 gives index 1.
        /// </summary>
        private enum TablesRestrictions { OWNER = 1, TABLE_NAME };


        /// <summary>
        /// Set by PopulateDataTypes and sorted on TypeName, which DataView.Find needs to look up a
        /// type by its name.
        /// </summary>
        DataView m_dataTypesViewByTypeName;
        /// <summary>
        /// The connection's owner schema, used as the OWNER restriction in every metadata query and
        /// bound to :SCHEMA in the primary key query.
        /// </summary>
        string m_schemaName;
        /// <summary>
        /// Chosen from the connection in the constructor and used wherever the provider-specific
        /// DbType object or command settings differ between data providers.
        /// </summary>
        DbProvider m_dbProvider;
        /// <summary>
        /// Returns the column names of the table's primary key (constraint type 'P'); :SCHEMA and
        /// :NAME are bind parameters filled in GetPrimaryKeyColumnNames.
        /// </summary>
        private static readonly string s_PrimaryKeySQLStmt = "select column_name from all_cons_columns consColumns, all_constraints cons where consColumns.owner= :SCHEMA and consColumns.table_name= :NAME and consColumns.constraint_name = cons.constraint_name and cons.constraint_type='P'";

        /// <summary>
        /// Substrings used by GetProviderDbType to match type names that carry precisions, such as
        /// TIMESTAMP(6) WITH TIME ZONE, which an exact lookup does not find.
        /// </summary>
        private static readonly string s_TIMESTAMP_TYPE_PREFIX = "TIMESTAMP";
        private static readonly string s_TIMESTAMPTZ_TYPE_POSTFIX = "WITH TIME ZONE";
        private static readonly string s_TIMESTAMPLTZ_TYPE_POSTFIX = "WITH LOCAL TIME ZONE";

        /// <summary>
        /// Prefixes matched with Contains, so INTERVAL DAY(2) TO SECOND(6) matches the
        /// day-to-second prefix.
        /// </summary>
        private static readonly string s_INTERVALDS_TYPE_PREFIX = "INTERVAL DAY";
        private static readonly string s_INTERVALYM_TYPE_PREFIX = "INTERVAL YEAR";

        /// <summary>
        /// Compared exactly in GetTargetColumnType, before any provider type lookup.
        /// </summary>
        private static readonly string s_ROWID_TYPE = "ROWID";
        private static readonly string s_UROWID_TYPE = "UROWID";


        //For all_tables
        private class MetaDataTablesColumnNames
        {
            /// <summary>
            /// Sizes the Tables restriction array: owner and table name.
            /// </summary>
            internal static readonly int NumOfRestrictions = 2;

            /// <summary>
            /// Column names in the Tables collection; GetTableNames reads NAME from each row.
            /// </summary>
            internal static readonly string OWNER = "OWNER";
            internal static readonly string NAME = "TABLE_NAME";
            internal static readonly string TYPE = "TABLE_TYPE";
      }

        private class MetaDataTableTypes
        {
            internal static readonly string USER = "User";
            internal static readonly string SYSTEM = "System";
        }

        /// <summary>
        /// Positions of the Columns restrictions; PopulateTableColumns fills owner and table name
        /// and leaves the column name null.
        /// </summary>
        private enum ColumnsRestrictions { OWNER = 1, TABLE_NAME, COLUMN_NAME };
        // For all_tab_columns
        private class MetaDataColumnsColumnNames
        {
            /// <summary>
            /// Length of the Columns restriction array; a null entry places no limit on that
            /// position.
            /// </summary>
            internal static readonly int NumOfRestrictions = 3;

            internal static readonly string OWNER = "OWNER";
            internal static readonly string TABLE_NAME = "TABLE_NAME";
            internal static readonly string COLUMN_NAME = "COLUMN_NAME";
            /// <summary>
            /// Column names of the Columns collection as this provider returns them; the ordinal
            /// position comes from the ID column.
            /// </summary>
            internal static readonly string ORDINAL_POSITION = "ID";

            internal static readonly string DATA_TYPE = "DATATYPE";
            internal static readonly string LENGTH = "LENGTH";
            internal static readonly string LENGTH_IN_CHARS = "LENGTHINCHARS";
            internal static readonly string PRECISION = "PRECISION";
            internal static readonly string SCALE = "SCALE";

            /// <summary>
            /// CHAR_USED holds the length semantics flag, which GetCharLengthSemantics compares
            /// with LengthSemanticValue.
            /// </summary>
            internal static readonly string IS_NULLABLE = "NULLABLE";
            internal static readonly string LENGTHSEMANTICS = "CHAR_USED";

        }

        /// <summary>
        /// Values of the NULLABLE column; GetColumnIsNullable treats any value other than
        /// NotNullable as nullable.
        /// </summary>
        private class IsNullableColumnValue
        {
            internal static readonly string Nullable = "Y";
            internal static readonly string NotNullable = "N";
        }

        /// <summary>
        /// Values of CHAR_USED; GetCharLengthSemantics maps any other value to
        /// LengthSemantics.Default.
        /// </summary>
        private class LengthSemanticValue
        {
            internal static readonly string Byte = "B";
            internal static readonly string Character = "C";
        }

        /// <summary>
        /// Positions of the PrimaryKeys restrictions, 1-based like the other restriction enums.
        /// </summary>
        private enum PrimaryKeysRestrictions { OWNER = 1, TABLE_NAME, CONSTRAINT_NAME };
        // For all_Primary Keys
        private class MetaDataPrimaryKeysColumnNames
        {
            /// <summary>
            /// Sizes the PrimaryKeys restriction array; GetPrimaryKeyColumnNames fills owner and
            /// table name.
            /// </summary>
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
        /// <summary>
        /// Private so that instances come only from CreateMELTALINProvider, which sets the schema
        /// name and data types view afterwards.
        /// </summary>
        private OracleUILImpTblMELTALINProvider(Guid providerGuid, DbConnection conn)
            : base(providerGuid, conn)
        {
            // Picks the DbProvider matching this connection, which later sets provider type names
            // and command settings.
            m_dbProvider = DbProvider.GetInstance(conn);
        }

        /// <summary>
        /// Builds a provider ready for use: the schema name must be set and the data types loaded
        /// before any column or table method runs.
        /// </summary>
        internal static OracleUILImpTblMELTALINProvider CreateMELTALINProvider(Guid providerGuid, DbConnection conn)
        {
            OracleUILImpTblMELTALINProvider provider = new OracleUILImpTblMELTALINProvider(providerGuid, conn);
            // conn must be an Oracle.DataAccess.Client.OracleConnection; the explicit cast throws
            // InvalidCastException for any other connection type.
            Oracle.Management.Omo.Connection omoConn = new Oracle.Management.Omo.Connection((Oracle.DataAccess.Client.OracleConnection)conn);
            provider.m_schemaName = omoConn.OwnerSchemaName;
            omoConn = null;
            // Loads the DataTypes collection into m_dataTypesViewByTypeName, which
            // GetProviderDbType needs for its lookup.
            provider.PopulateDataTypes();
            return provider;
        }

        /// <summary>
        /// Fetches one table's column rows and primary key column names and hands both to the base
        /// class PopulateSourceColumns, whose result is returned.
        /// </summary>
        public int PopulateTableColumns(OracleUILImpTblDataTable impTblDataTable,
                                        OracleUILImpTblDataRow tableRow,
                                        Hashtable oracleSupportedDataTypes, DatabaseVersion targetDBVersion)
        {
            //Get the columns
            string tableName = tableRow.SourceTableName;
            // Index 0 is the owner and index 1 the table name; index 2 stays null, so every column
            // of the table is returned.
            string[] restrictions = new string[MetaDataColumnsColumnNames.NumOfRestrictions];
            restrictions[0] = m_schemaName;
            restrictions[1] = tableName;
            DataTable columnsDataTable = m_dbConn.GetSchema(MetaDataCollectionNames.COLUMNS, restrictions);

            // An empty list means either no primary key or a failed query, since
            // GetPrimaryKeyColumnNames swallows errors.
            List<string> primaryKeyColumnNames = GetPrimaryKeyColumnNames(tableName);

            return PopulateSourceColumns(impTblDataTable, tableRow,
                                           tableName, columnsDataTable, primaryKeyColumnNames,
                                           oracleSupportedDataTypes, targetDBVersion);
        }

        /// <summary>
        /// Provider http://msdn.microsoft.com/en-us/library/ms254969.aspx#Table guide for
        /// Table Collection 
        /// Restrictions supported: owner(optional), table_name(optional)
        /// The above parameters are optional, but they are positional.  So if table_name needs to be specified,
        /// owner should be specified as well.
        /// </summary>
        public override string[] GetTableNames()
        {
            // Only the owner is set; the null table name lets GetSchema return all tables of the
            // schema.
            string[] restrictions = new string[MetaDataTablesColumnNames.NumOfRestrictions];
            restrictions[(int)TablesRestrictions.OWNER - 1] = m_schemaName;

            DataTable tablesTable = m_dbConn.GetSchema(MetaDataCollectionNames.TABLES, restrictions);
            string[] tableNames = new string[tablesTable.Rows.Count];

            int i = 0;
            foreach (DataRow row in tablesTable.Rows)
            {
                // Names come back in row order; the as cast gives null for a cell that is not a
                // string.
                tableNames[i] = row[MetaDataTablesColumnNames.NAME] as string;
                i++;
            }
            return tableNames;
        }
        public override string GetColumnName(DataRow columnRow)
        {
            string columnName = columnRow[MetaDataColumnsColumnNames.COLUMN_NAME] as string;
            return columnName;
        }

        /// <summary>
        /// Returns false only when NULLABLE is exactly "N"; "Y", any other value, a DBNull (null
        /// after the as cast, so Equals throws) or a missing column all give true.
        /// </summary>
        public override bool GetColumnIsNullable(DataRow columnRow)
        {
            try
            {
                string nullable = columnRow[MetaDataColumnsColumnNames.IS_NULLABLE] as string;
                if (nullable.Equals(IsNullableColumnValue.Nullable))
                {
                    return true;
                }
                else if (nullable.Equals(IsNullableColumnValue.NotNullable))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the raw DATATYPE text, or an empty string when the column cannot be read; a
        /// DBNull cell gives null.
        /// </summary>
        public override string GetSourceColumnTypeName(DataRow columnRow)
        {
            try
            {
                string columnTypeName = columnRow[MetaDataColumnsColumnNames.DATA_TYPE] as string;
                return columnTypeName;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Resolves the target type in three steps: ROWID and UROWID by exact name, then the
        /// provider type from GetProviderDbType, then OracleUILTypeMappings for the final
        /// DataBaseType; an unreadable DATATYPE column gives VARCHAR2.
        /// </summary>
        public override DataBaseType GetTargetColumnType(DataRow columnRow)
        {
            string columnTypeName;
            object dbTypeObj = null;

            try
            {
                columnTypeName = columnRow[MetaDataColumnsColumnNames.DATA_TYPE] as string;
            }
            catch
            {
                return DataBaseType.VARCHAR2;
            }

            // Special case for ROWID and UROWID
            if (columnTypeName.Equals(s_ROWID_TYPE))
            {
                return DataBaseType.ROWID;
            }

            if (columnTypeName.Equals(s_UROWID_TYPE))
            {
                return DataBaseType.UROWID;
            }

            // GetProviderDbType can throw for some type names; the fallback picks RAW for the
            // managed provider and OBJECT for the unmanaged one, and any other provider leaves
            // dbTypeObj null.
            try
            {
                dbTypeObj = GetProviderDbType(columnRow);
            }
            catch (Exception)
            {
                // Throws exception for ItypeName like NCLOB/NCHAR. hence to prevent exception even if on import schema doesn't support NCHAR/NCLOB/NVARCHAR.
                //If none of the type is identified as mentioned below, the GetOracleDbTypeFromDorneNorType will give a default value accordingly.

                if (m_dbProvider == DbProvider.OracleManagedDataAccessDbProvider)
                {
                    dbTypeObj = m_dbProvider.GetProviderDbType("RAW");
                }
                else if (m_dbProvider == DbProvider.OracleDataAccessDbProvider)
                {
                    dbTypeObj = m_dbProvider.GetProviderDbType("OBJECT");
                }
            }

            // The mapping gets the provider-specific type object together with the provider, so
            // the same type object can be read for either data provider.
            return OracleUILTypeMappings.GetOmoDbTypeFromDorneNorType(dbTypeObj, m_dbProvider);
        }

        /// <summary>
        /// Starts from the invalid sentinels and keeps each one when reading throws; a DBNull cell
        /// also gives the sentinel, because the helpers return it.
        /// </summary>
        public override void GetOracleNumberTypeParameter(DataRow columnRow, DataBaseType omoDbType,
                                                              out int precision, out int scale)
        {
            OracleSVCDbg.Assert(omoDbType == DataBaseType.NUMBER);

            precision = OracleUILOracleDataTypeInfo.InvalidNumericPrecision;
            scale = OracleUILOracleDataTypeInfo.InvalidNumericScale;

            //Not all Oracle tables will have precision/scale set for NUMBER type.
            try
            {
                precision = GetNumericPrec(columnRow);
            }
            catch
            {
                //Do Nothing
            }
            try
            {
                scale = GetNumericScale(columnRow);
            }
            catch
            {
                //Do Nothing
            }

            //If precision does not exist, for example: NUMBER(*,2) or source table has no precision info
            // Set it to Oracle's maximum precision 38
            if ((precision == OracleUILOracleDataTypeInfo.InvalidNumericPrecision && scale != OracleUILOracleDataTypeInfo.InvalidNumericScale) || precision < scale)
            {
                // Example: PRECISION DBNull and SCALE 2 (NUMBER(*,2)) gives the maximum precision
                // with scale 2; PRECISION 3 and SCALE 5 also gives the maximum, since 3 < 5.
                precision = OracleUILOracleDataTypeInfo.NumberMaxPrecision;
            }
        }
        /// <summary>
        /// Length Semantics even line length or length in characters has different actual length for Char/NChar/Raw data;
        /// In such case we need to preprator parameter to hold the biggest actual supported length;
        /// otherwise there can be data truncation exception
        /// </summary>
        /// <param name="columnRow"></param>
        /// <param name="omoDbType"></param>
        /// <param name="length"></param>
        public override void GetOracleVariableLengthTypeParameter(DataRow columnRow, DataBaseType omoDbType, out int length)
        {
            // Gets a length in the unit the column's semantics call for; when no length is found
            // it uses the type's maximum, so the target column is never narrower than the source
            // data.
            OracleSVCDbg.Assert(omoDbType == DataBaseType.CHAR ||
                            omoDbType == DataBaseType.NCHAR ||
                            omoDbType == DataBaseType.NVARCHAR2 ||
                            omoDbType == DataBaseType.VARCHAR2 ||
                            omoDbType == DataBaseType.RAW);

            // Expect that some Oracle tables might not have length info for variable length types.
            // In such cases, Oracle's defaults apply.
            length = -1;

            try
            {
                // GetCharLengthSemantics catches its own errors and returns Default, so exceptions
                // reaching the catch below come from reading the length columns.
                LengthSemantics lengthSemantics = GetCharLengthSemantics(columnRow);

                switch (lengthSemantics)
                {
                    case LengthSemantics.Byte:
                        length = GetLengthInBytes(columnRow);
                        break;
                    case LengthSemantics.Default:
                        // With no semantics flag, NCHAR and NVARCHAR2 take their length in
                        // characters and the other types in bytes; a RAW column with CHAR_USED
                        // DBNull takes LENGTH.
                        if (omoDbType == DataBaseType.NCHAR || omoDbType == DataBaseType.NVARCHAR2)
                        {
                            length = GetLengthInCharacters(columnRow);
                        }
                        else
                        {
                            length = GetLengthInBytes(columnRow);
                        }
                        break;
                    case LengthSemantics.Char:
                        // Example: VARCHAR2 with CHAR_USED "C" and LENGTHINCHARS 20 gives 20, even
                        // if LENGTH in bytes is larger.
                        length = GetLengthInCharacters(columnRow);
                        break;
                }
            }
            catch
            {
                //Do Nothing
            }
            finally
            {
                // Runs after a success or a swallowed exception; a DBNull length (-1) or one never
                // read falls back to the maximum, while 0 is kept as read.
                if (length < 0)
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
                            // NVARCHAR2, VARCHAR2 and RAW maximums come from the instance
                            // m_oracleDataTypeInfObj, but CHAR and NCHAR use static constants.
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
        }

        /// <summary>
        /// The default precision survives only when reading throws; a DBNull PRECISION gives
        /// InvalidNumericPrecision, since GetNumericPrec returns that sentinel instead of throwing.
        /// </summary>
        public override void GetOracleFloatTypeParameter(DataRow columnRow, DataBaseType omoDbType, out int precision)
        {
            OracleSVCDbg.Assert(omoDbType == DataBaseType.FLOAT);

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
        /// Day precision comes from PRECISION and fractional seconds precision from SCALE; each
        /// helper returns its own default on DBNull.
        /// </summary>
        public override void GetOracleIDSTypeParameter(DataRow columnRow, DataBaseType omoDbType,
                                                        out int dayPrecision, out int fsPrecision)
        {
            OracleSVCDbg.Assert(omoDbType == DataBaseType.INTERVAL_DAY_TO_SECOND);

            dayPrecision = OracleUILOracleDataTypeInfo.DefaultIDSDayPrec;
            fsPrecision = OracleUILOracleDataTypeInfo.DefaultIDSFSPrec;
            try
            {
                dayPrecision = GetIDS_DayPrec(columnRow);
                // Both reads share one try, so if this one throws, the day precision already read
                // is kept along with the default fractional precision.
                fsPrecision = GetIDS_FSPrec(columnRow);
            }
            catch { }
        }

        public override void GetOracleIYMTypeParameter(DataRow columnRow, DataBaseType omoDbType, out int yearPrecision)
        {
            OracleSVCDbg.Assert(omoDbType == DataBaseType.INTERVAL_DAY_TO_SECOND);

            yearPrecision = OracleUILOracleDataTypeInfo.DefaultIYMYearPrec;

            try
            {
                // Year precision is read from PRECISION; a DBNull cell or an exception leaves
                // DefaultIYMYearPrec.
                yearPrecision = GetIYM_YearPrec(columnRow);
            }
            catch { }
        }

        /// <summary>
        /// The timestamp precision is the fractional seconds precision, which GetDateTimePrec reads
        /// from the SCALE column, not PRECISION.
        /// </summary>
        public override void GetOracleTimestampTypeParameter(DataRow columnRow, DataBaseType omoDbType, out int precision)
        {
            OracleSVCDbg.Assert(omoDbType == DataBaseType.TIMESTAMP ||
                                omoDbType == DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE ||
                                omoDbType == DataBaseType.TIMESTAMP_WITH_TIME_ZONE);

            precision = OracleUILOracleDataTypeInfo.TimestampDefaultPrecision;

            try
            {
                precision = GetDateTimePrec(columnRow);
            }
            catch { }
        }

        /// <summary>
        /// Returns the semantics flag together with the length from
        /// GetOracleVariableLengthTypeParameter, so both come from the same column row.
        /// </summary>
        public override void GetOracleCharTypeParameter(DataRow columnRow, DataBaseType omoDbType,
                                                         out int length, out LengthSemantics lengthSemantics)
        {
            OracleSVCDbg.Assert(omoDbType == DataBaseType.CHAR || omoDbType == DataBaseType.VARCHAR2);

            try
            {
                lengthSemantics = GetCharLengthSemantics(columnRow);
                GetOracleVariableLengthTypeParameter(columnRow, omoDbType, out length);
            }
            catch
            {
                // Only if something here throws is the length -1; otherwise the variable-length
                // method has already replaced negative lengths with a maximum.
                length = -1;
                lengthSemantics = LengthSemantics.Default;
            }
        }

        public override void GetOracleURowidTypeParameter(DataRow columnRow, DataBaseType omoDbType, out int length)
        {
            OracleSVCDbg.Assert(omoDbType == DataBaseType.UROWID);

            // In all_tab_columns, the UROWID column of Oracle 12c, the LENGTH value is 0, but we should assign 4000 to it.
            length = OracleUILOracleDataTypeInfo.DefaultUROWIDLength;
            
			try
            {
                // A DBNull LENGTH gives -1, which the check below also replaces with the default.
                length = GetLengthInBytes(columnRow);
            }
            catch
            {
            }

            if(length <= 0)
            {
                length = OracleUILOracleDataTypeInfo.DefaultUROWIDLength;
            }
        }

        /// <summary>
        /// Reads the ordinal position from the ID column and returns -1 when it is DBNull; a
        /// missing column throws, since this method does not catch.
        /// </summary>
        public override int GetColumnPosition(DataRow columnRow)
        {
            int position = -1;
            object valObj = columnRow[MetaDataColumnsColumnNames.ORDINAL_POSITION];
            if (DBNull.Value != valObj)
            {
                position = Convert.ToInt32(valObj);
            }
            return position;
        }

        #region private methods

        /// <summary>
        /// Loads the provider's DataTypes collection once per provider; sorting the default view by
        /// TypeName lets Find look up a row by exact type name.
        /// </summary>
        private void PopulateDataTypes()
        {
            DataTable dataTypesTable = m_dbConn.GetSchema(DbMetaDataCollectionNames.DataTypes);
            m_dataTypesViewByTypeName = dataTypesTable.DefaultView;
            m_dataTypesViewByTypeName.Sort = DbMetaDataColumnNames.TypeName + " ASC";
        }

        /// <summary>
        /// Runs the primary key query with the schema and table bound as parameters and collects
        /// the first column of each row, in reader order.
        /// </summary>
        private List<string> GetPrimaryKeyColumnNames(string tableName)
        {
            List<string> columnList = new List<string>();

            // Restriction slots are filled through the enum minus one: OWNER goes to index 0 and
            // TABLE_NAME to index 1.
            string[] restrictions = new string[MetaDataPrimaryKeysColumnNames.NumOfRestrictions];
            restrictions[(int)PrimaryKeysRestrictions.OWNER - 1] = m_schemaName;
            restrictions[(int)PrimaryKeysRestrictions.TABLE_NAME - 1] = tableName;

            try
            {
                m_dbConn.GetSchema(MetaDataCollectionNames.PRIMARYKEYS, restrictions);
                string sqlStmt = String.Format(s_PrimaryKeySQLStmt, m_schemaName, tableName);

                using (DbCommand dbCmd = m_dbConn.CreateCommand())
                {
                dbCmd.CommandText = sqlStmt;
                dbCmd.CommandType = CommandType.Text;

                DbParameter param = dbCmd.CreateParameter();
                param.ParameterName = "SCHEMA";
                param.DbType = DbType.String;
                param.Value = m_schemaName;
                dbCmd.Parameters.Add(param);

                param = dbCmd.CreateParameter();
                param.ParameterName = "NAME";
                param.DbType = DbType.String;
                param.Value = tableName;
                dbCmd.Parameters.Add(param);


                
                // Both the reader and the command are disposed by the using blocks, even when
                // reading stops with an exception.
                using (DbDataReader reader = OracleUILHelper.ExecuteDbReader(dbCmd))
                {
                while (reader.Read())
                {
                    string col = reader.GetString(0);
                    columnList.Add(col);
                }
                }
                }
            }
            catch
            {
                //do nothing
            }
            return columnList;
        }
        /// <summary>
        /// Returns InvalidNumericPrecision for a DBNull cell; Convert.ToInt32 accepts the numeric
        /// types the provider puts in the cell.
        /// </summary>
        private int GetNumericPrec(DataRow columnRow)
        {
            int precision = OracleUILOracleDataTypeInfo.InvalidNumericPrecision;

            object valObj = columnRow[MetaDataColumnsColumnNames.PRECISION];
            if (DBNull.Value != valObj)
            {
                precision = Convert.ToInt32(valObj);
            }

            return precision;
        }
        /// <summary>
        /// Returns InvalidNumericScale for a DBNull cell, so callers can tell an unset scale from
        /// scale 0.
        /// </summary>
        private int GetNumericScale(DataRow columnRow)
        {
            int scale = OracleUILOracleDataTypeInfo.InvalidNumericScale;

            object valObj = columnRow[MetaDataColumnsColumnNames.SCALE];
            if (DBNull.Value != valObj)
            {
                scale = Convert.ToInt32(valObj);
            }

            return scale;
        }

        /// <summary>
        /// Returns -1 for a DBNull LENGTH; callers treat a negative length as unknown and supply a
        /// default.
        /// </summary>
        private int GetLengthInBytes(DataRow columnRow)
        {
            int length = -1;
            object valObj = columnRow[MetaDataColumnsColumnNames.LENGTH];
            if (DBNull.Value != valObj)
            {
                length = Convert.ToInt32(valObj);
            }


            return length;
        }
        /// <summary>
        /// Returns -1 for a DBNull LENGTHINCHARS, like GetLengthInBytes.
        /// </summary>
        private int GetLengthInCharacters(DataRow columnRow)
        {
            int length = -1;
            object valObj = columnRow[MetaDataColumnsColumnNames.LENGTH_IN_CHARS];
            if (DBNull.Value != valObj)
            {
                length = Convert.ToInt32(valObj);
            }

            return length;
        }

        /// <summary>
        /// Reads SCALE, where the metadata keeps a timestamp's fractional seconds precision; DBNull
        /// keeps the default.
        /// </summary>
        private short GetDateTimePrec(DataRow columnRow)
        {
            short dateTimePrec = OracleUILOracleDataTypeInfo.TimestampDefaultPrecision;

            object valObj = columnRow[MetaDataColumnsColumnNames.SCALE];
            if (DBNull.Value != valObj)
            {
                dateTimePrec = Convert.ToInt16(valObj);
            }
            return dateTimePrec;
        }
        /// <summary>
        /// Day precision of INTERVAL DAY TO SECOND, taken from PRECISION, with the default on
        /// DBNull.
        /// </summary>
        private short GetIDS_DayPrec(DataRow columnRow)
        {
            short dayPrec = OracleUILOracleDataTypeInfo.DefaultIDSDayPrec;

            object valObj = columnRow[MetaDataColumnsColumnNames.PRECISION];

            if (DBNull.Value != valObj)
            {
                dayPrec = Convert.ToInt16(valObj);
            }
            return dayPrec;
        }
        /// <summary>
        /// Fractional seconds precision of INTERVAL DAY TO SECOND, taken from SCALE, with the
        /// default on DBNull.
        /// </summary>
        private short GetIDS_FSPrec(DataRow columnRow)
        {
            short fsPrec = OracleUILOracleDataTypeInfo.DefaultIDSFSPrec;

            object valObj = columnRow[MetaDataColumnsColumnNames.SCALE];
            if (DBNull.Value != valObj)
            {
                fsPrec = Convert.ToInt16(valObj);
            }
            return fsPrec;
        }
        /// <summary>
        /// Year precision of INTERVAL YEAR TO MONTH, taken from PRECISION, with the default on
        /// DBNull.
        /// </summary>
        private short GetIYM_YearPrec(DataRow columnRow)
        {
            short yearPrec = OracleUILOracleDataTypeInfo.DefaultIYMYearPrec;
            object valObj = columnRow[MetaDataColumnsColumnNames.PRECISION];

            if (DBNull.Value != valObj)
            {
                yearPrec = Convert.ToInt16(columnRow[MetaDataColumnsColumnNames.PRECISION]);
            }
            return yearPrec;
        }

        /// <summary>
        /// Maps CHAR_USED "B" to Byte and "C" to Char; null (including DBNull after the as cast),
        /// empty, any other value or a read error gives Default.
        /// </summary>
        private LengthSemantics GetCharLengthSemantics(DataRow columnRow)
        {
            try
            {
                string charLengthSemantics = columnRow[MetaDataColumnsColumnNames.LENGTHSEMANTICS] as string;
                if (null != charLengthSemantics && 0 < charLengthSemantics.Length)
                {
                    if (charLengthSemantics.Equals(LengthSemanticValue.Byte))
                    {
                        return LengthSemantics.Byte;
                    }
                    else if (charLengthSemantics.Equals(LengthSemanticValue.Character))
                    {
                        return LengthSemantics.Char;
                    }

                    return LengthSemantics.Default;
                }
                else
                {
                    return LengthSemantics.Default;
                }
            }
            catch
            {
                return LengthSemantics.Default;
            }
        }

        /// <summary>
        /// An exact name found in the sorted data types view gives that row's ProviderDbType;
        /// otherwise substring rules handle names that carry precisions, and unknown names get a
        /// provider-specific fallback.
        /// </summary>
        private object GetProviderDbType(DataRow columnRow)
        {
            string columnTypeName;

            try
            {
                columnTypeName = columnRow[MetaDataColumnsColumnNames.DATA_TYPE] as string;
            }
            catch
            {
                // This should return some valid enum, so return something
                return m_dbProvider.GetProviderDbType("VARCHAR2");
            }

            // DataView.Find returns the row index in the sorted view, or -1 when no TypeName
            // equals the name.
            int i = m_dataTypesViewByTypeName.Find(columnTypeName);
            if (i >= 0)
            {
                return m_dataTypesViewByTypeName[i][DbMetaDataColumnNames.ProviderDbType];
            }
            else if (columnTypeName.Contains(s_TIMESTAMP_TYPE_PREFIX))
            {
                // Example: TIMESTAMP(6) WITH TIME ZONE is not found by Find, contains TIMESTAMP
                // but not WITH LOCAL TIME ZONE, and so maps to TIMESTAMP WITH TIME ZONE.
                if (columnTypeName.Contains(s_TIMESTAMPLTZ_TYPE_POSTFIX))
                {
                    return m_dbProvider.GetProviderDbType("TIMESTAMP WITH LOCAL TIME ZONE");
                }
                else if (columnTypeName.Contains(s_TIMESTAMPTZ_TYPE_POSTFIX))
                {
                    return m_dbProvider.GetProviderDbType("TIMESTAMP WITH TIME ZONE");
                }
                else
                {
                    return m_dbProvider.GetProviderDbType("TIMESTAMP");
                }
            }
            else if (columnTypeName.Contains(s_INTERVALDS_TYPE_PREFIX))
            {
                // Example: INTERVAL DAY(2) TO SECOND(6) contains INTERVAL DAY and maps to INTERVAL
                // DAY TO SECOND.
                return m_dbProvider.GetProviderDbType("INTERVAL DAY TO SECOND");
            }
            else if (columnTypeName.Contains(s_INTERVALYM_TYPE_PREFIX))
            {
                return m_dbProvider.GetProviderDbType("INTERVAL YEAR TO MONTH");
            }
            else
            {
                // A type name no rule matches maps to RAW for the managed provider and to OBJECT
                // for every other provider.
                if (m_dbProvider == DbProvider.OracleManagedDataAccessDbProvider)
                {
                    return m_dbProvider.GetProviderDbType("RAW");
                }
                else
                {
                    return m_dbProvider.GetProviderDbType("OBJECT");
                }
            }
        }

        #endregion

        #region  Interface IOracleImpTblDataTable methods for get underlying data objects

        /// <summary>
        /// Returns a reader over the chosen columns of tableName, or null if building or running
        /// the command throws; the caller owns and must close the reader.
        /// </summary>
        public override IDataReader GetDataReader(string tableName, DataView columnsView)
        {
            DbDataReader dataReader = null;
            DbCommand cmd = null;
            try
            {
                cmd = m_dbConn.CreateCommand();
                // The command is kept out of the statement cache, and its initial LONG fetch size
                // is set through the provider before it runs.
                m_dbProvider.SetDbProviderCommandAddToStatementCache(cmd, false);
                m_dbProvider.SetDbProviderCommandInitialLongFetchSize(cmd, -1);
                cmd.CommandText = GetSelectStmt(tableName, columnsView);
                cmd.CommandType = CommandType.Text;
                dataReader = OracleUILHelper.ExecuteDbReader(cmd);
            }
            catch (System.Exception e)
            {
                // The exception is written to the console only, and the null reader is returned to
                // the caller.
                System.Console.WriteLine(e.ToString());
                // This is only for SQL statement generation.  Any exception here is an internal error.
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
            return dataReader;
        }

        #endregion
    }
}
