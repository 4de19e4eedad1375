/*
 * Builds a plain-text description of an Oracle table, view, procedure, function, package or object
 * type for a query window, in two phases that share the m_dsObjectMetaData DataSet.
 * GetObjectMetaData first calls SaveObjectMetaData, which finds the object's type and status,
 * falls back to PUBLIC when allowed, follows synonyms recursively, and fills named DataTables
 * using version-specific SQL from the shared DescribeSQLs instance. GetMetaDataAsformattedString
 * then picks a formatter by type. Each formatter measures column widths from the saved rows,
 * prints a header with a dashed underline through PrepareHeader, and appends one padded line per
 * column, argument, attribute or method. Type text comes from the Management.Omo data type
 * classes. The DataSet and the visited-synonym list stay on the instance between calls, so earlier
 * results carry over into later ones.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Holds the state for describing one object. The command, provider and connection come in
    /// through the constructor, and every query and every type-text call goes through them.
    /// </summary>
    internal class OracleObjectMetaData
    {
        /// <summary>
        /// Written by the Save methods and read by the formatting methods. Tables are found by the
        /// private table-name constants below, so both sides must use the same names.
        /// SaveTableOrViewMetaData replaces the whole DataSet, while the procedure, package and
        /// type paths add tables to the existing one.
        /// </summary>
        public DataSet m_dsObjectMetaData;

        #region Constants

        /// <summary>
        /// Name of the main table that every save path creates. Each formatter reads it first and
        /// returns an empty string when the DataSet holds no tables at all.
        /// </summary>
        private const string metaDataTableName = "OBJECT_METADATA";
        /// <summary>
        /// Holds the raw parameter rows of an object type's methods, one row per parameter, as
        /// returned by the UDT_METHODS query. It is read both to measure widths and to print each
        /// method's parameters.
        /// </summary>
        private const string methodMetaDataTableName = "METHOD_META_DATA";
        /// <summary>
        /// Holds one row per distinct non-overriding object type method, built in SaveUDTMetaData
        /// with the columns from CreateMetaDataTableColumns. When this table is absent,
        /// GetUDTMetaData prints no methods.
        /// </summary>
        private const string methodSignatureTableName = "METHOD_SIGNATURE";
        private const string UDTINFOMetaDataTableName = "UDT_INFO_META_DATA";
        /// <summary>
        /// Holds the attribute rows of a complete object type. GetUDTMetaData prints attributes and
        /// methods only when this table exists.
        /// </summary>
        private const string UDTAttributesMetaDataTableName = "UDT_ATTRIBUTES_META_DATA";

        #region Table View ColumnNames

        internal const string NAME_HEADER = "NAME_HEADER";
        /// <summary>
        /// These four values, plus XML_VIEW and XML_TABLE, are what SaveTableOrViewMetaData writes
        /// into the trailing TableType column, formed as Kind + '_' + object type. For example,
        /// Kind RELATIONAL on a TABLE gives RELATIONAL_TABLE, which selects the columnar layout in
        /// GetTableMetaDataString.
        /// </summary>
        internal const string RELATIONAL_TABLE = "RELATIONAL_TABLE";
        internal const string OBJECT_TABLE = "OBJECT_TABLE";
        internal const string RELATIONAL_VIEW = "RELATIONAL_VIEW";
        internal const string OBJECT_VIEW = "OBJECT_VIEW";
        internal const string XML_VIEW = "XML_VIEW";
        internal const string XML_TABLE = "XML_TABLE";
        internal const string DATA_TYPE = "DATA_TYPE";
        internal const string XMLTYPE = "XMLTYPE";
        internal const string COLUMN_NAME = "COLUMN_NAME";
        internal const string CHAR_LENGTH = "CHAR_LENGTH";
        internal const string CHAR_USED = "CHAR_USED";
        internal const string DATA_PRECISION = "DATA_PRECISION";
        internal const string DATA_SCALE = "DATA_SCALE";
        internal const string DATA_TYPE_OWNER = "DATA_TYPE_OWNER";
        internal const string DATA_TYPE_MOD = "DATA_TYPE_MOD";
        internal const string COLUMN_ID = "COLUMN_ID";
        internal const string NULLABLE = "NULLABLE";
        internal const string Null2 = "Null?";
        internal const string Type = "Type";
        internal const string DATA_LENGTH = "DATA_LENGTH";
        internal const string XMLSCHEMA = "XMLSCHEMA";
        internal const string ELEMENT_NAME = "ELEMENT_NAME";
        internal const string STORAGE_TYPE = "STORAGE_TYPE";
        internal const string TABLE_NAME  = "TABLE_NAME";
        internal const string TABLE_OWNER ="TABLE_OWNER";
        internal const string SUBPROGRAM_ID = "SUBPROGRAM_ID";
        /// <summary>
        /// Used as a column name in the per-subprogram and per-method width tables. PrepareHeader
        /// starts at index 2 of those tables, so this column and the id column before it are never
        /// printed as headers.
        /// </summary>
        internal const string MethodName2 = "Method Name";
        /// <summary>
        /// Column in the method signature table that holds the method name taken from the sorted
        /// dictionary built by GetAllUDTMethods.
        /// </summary>
        internal const string MethodName = "MethodName";
        internal const string OBJECT_NAME = "OBJECT_NAME";
        internal const string PACKAGE_NAME = "PACKAGE_NAME";
        internal const string ARGUMENT_NAME = "ARGUMENT_NAME";
        internal const string IN_OUT = "IN_OUT";
        internal const string DEFAULTED = "DEFAULTED";
        internal const string COLL_TYPE = "COLL_TYPE";
        internal const string INCOMPLETE = "INCOMPLETE";
        internal const string ATTR_NAME = "ATTR_NAME";
        internal const string ATTR_TYPE_NAME = "ATTR_TYPE_NAME";
        internal const string METHOD_NAME = "METHOD_NAME";
        internal const string METHOD_NO = "METHOD_NO";
        internal const string PARAMETERS = "PARAMETERS";
        internal const string PARAM_NAME = "PARAM_NAME";
        internal const string PARAM_TYPE_NAME = "PARAM_TYPE_NAME";
        internal const string PARAM_MODE = "PARAM_MODE";
        internal const string METHOD_SIGNATURE = "METHOD_SIGNATURE";
        internal const string Static = "Static";
        /// <summary>
        /// Lower-case spelling used to read the first parameter row of a method in SaveUDTMetaData.
        /// DataColumnCollection falls back to a case-insensitive match, so it finds the same column
        /// as PARAM_NAME.
        /// </summary>
        internal const string param_name = "param_name";
        internal const string RESULTS = "RESULTS";
        internal const string METHOD_TYPE = "METHOD_TYPE";
        internal const string Method_Attribute = "Method_Attribute";
        internal const string RESULT_TYPE_NAME = "RESULT_TYPE_NAME";
        internal const string RESULT_TYPE_MOD = "RESULT_TYPE_MOD";
        internal const string RESULT_TYPE_OWNER = "RESULT_TYPE_OWNER";
        internal const string ViewType = "ViewType";
        /// <summary>
        /// Printed in the nullability column when NULLABLE is N. Any other value leaves that column
        /// blank.
        /// </summary>
        internal const string NOTNULL2 = "NOT NULL";
        internal const string N = "N";
        internal const string Y = "Y";
        internal const string POSITION = "POSITION";
        internal const string RETURNS = "RETURNS";
        internal const string PLS_TYPE = "PLS_TYPE";
        internal const string SUPERTYPE_NAME = "SUPERTYPE_NAME";
        internal const string SUPERTYPE_OWNER = "SUPERTYPE_OWNER";
        internal const string extends = "extends";
        /// <summary>
        /// Text appended after the type name when the INCOMPLETE flag is YES. In that case
        /// attributes and methods are not listed.
        /// </summary>
        internal const string INCOMPLETETYPE = "is an incomplete TYPE";
        internal const string ATTR_TYPE_MOD = "ATTR_TYPE_MOD";        
        internal const string ATTR_TYPE_OWNER = "ATTR_TYPE_OWNER";
        internal const string PRECISION = "PRECISION";
        internal const string SCALE = "SCALE";
        internal const string MethodType = "MethodType";
        internal const string PARAM_TYPE_MOD = "PARAM_TYPE_MOD";
        internal const string PARAM_TYPE_OWNER = "PARAM_TYPE_OWNER";
        internal const string ELEM_TYPE_NAME = "ELEM_TYPE_NAME";
        internal const string UPPER_BOUND = "UPPER_BOUND";
        internal const string ELEM_TYPE_MOD = "ELEM_TYPE_MOD";
        internal const string ELEM_TYPE_OWNER = "ELEM_TYPE_OWNER";
        internal const string LENGTH = "LENGTH";
        internal const string Varchar2 = "Varchar2";
        /// <summary>
        /// The CHAR_USED value that switches GetDataTypeStatement to character length semantics.
        /// Every other value uses the default semantics.
        /// </summary>
        internal const string C = "C";
        internal const string TYPE_NAME = "TYPE_NAME";
        internal const string TYPE_SUBNAME = "TYPE_SUBNAME";
        internal const string TYPE_OWNER = "TYPE_OWNER";
        internal const string Element = "Element";
        internal const string STORAGE = "STORAGE";
        /// <summary>
        /// Placeholder token inside the SQL text returned by DescribeSQLs. ExecuteQuery replaces it
        /// only when a non-empty where clause is passed in.
        /// </summary>
        internal const string WHERECLAUSE = "<WHERECLAUSE>";
        /// <summary>
        /// Joined with WHERE and a column name, for example WHERE + OBJECT_NAME + BIND_NAME gives
        /// "WHERE OBJECT_NAME = :NAME". This binds the NAME parameter that ExecuteQuery adds to
        /// every query.
        /// </summary>
        internal const string BIND_NAME = " = :NAME";
        internal const string WHERE = "WHERE ";
        internal const string ASC = " ASC";
        /// <summary>
        /// Serves two purposes: it is the DescribeSQLs key for the table-kind query, and it is the
        /// name of the column appended to the metadata table to hold the layout value.
        /// </summary>
        internal const string TableType = "TableType";
        internal const string PROCEDURE_NAME = "PROCEDURE_NAME";
        /// <summary>
        /// Padding added to a measured width whenever that width exceeds the current column width.
        /// It is also the number of dashes drawn under each object type method banner.
        /// </summary>
        internal const int GapInColumns_6 = 6;

        #endregion Table View column Names


        #endregion Constants        

        #region Fields
        /// <summary>
        /// DbProvider used to execute the object metadata query.
        /// </summary>
        private Management.Omo.DbProvider m_dbProvider;

        /// <summary>
        /// To execute the object metadata queries
        /// </summary>
        private DbCommand m_cmd;

        /// <summary>
        /// List of before synonyms which need to save metadata.
        /// </summary>
        private List<string> m_SynBaseObjNames;

        /// <summary>
        /// Oracle internal connection object for accessing backed query window properties.
        /// </summary>
        private OracleUILConn m_uilConnForQueryWindow;

        /// <summary>
        /// Database utility object for isolating interaction with different Oracle client providers and assemblies (i.e. ODT and Oracle.DataAccess).
        /// </summary>
        private Management.Omo.TypeUtilsBase m_typeUtilsBase;

        /// <summary>
        /// Name of schema in the Oracle connection established in Query Window.
        /// </summary>
        private string m_schemaName;

        /// <summary>
        /// Static - this will be shared by all uses of classes SqlType and OracleTypes native describe methods.
        /// </summary>
        private static DescribeSQLs m_describeSQLs;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for the OracleObjectMetaData class. This object will be instantiated
        /// from the code for the ShowMetaData command.
        /// </summary>
        /// <param name="dbProvider">Database provider object.</param>
        /// <param name="dbCmd">Database command object.</param>
        public OracleObjectMetaData(Management.Omo.DbProvider dbProvider, DbCommand dbCmd, OracleUILConn uilConn)
        {
            // The schema name and the type utilities are read once from the query window
            // connection's cached properties and then passed to every DataTypeSQLGenerator call.
            this.m_uilConnForQueryWindow = uilConn;
            this.m_schemaName = uilConn.OmoConnCachedProperties.DefaultLoggedInSchemaName;
            this.m_typeUtilsBase = uilConn.OmoConnCachedProperties.TypeUtilsBaseInstance;
            this.m_dsObjectMetaData = new DataSet();
            this.m_dbProvider = dbProvider;
            this.m_cmd = dbCmd;
            // Holds OWNER.NAME keys of synonym targets already visited. It is never cleared, so it
            // also spans repeated calls on the same instance.
            this.m_SynBaseObjNames = new List<string>();

            // DescribeSQLs is static and created by the first instance, so every later instance
            // reuses the same copy for its SQL lookups.
            if (OracleObjectMetaData.m_describeSQLs == null)
            {
                OracleObjectMetaData.m_describeSQLs = new DescribeSQLs();
            }
        }
        #endregion Constructor       

        #region Private Methods
        /// <summary>
        /// Maps METHOD_NO to METHOD_NAME for each method number first seen in a row whose
        /// OVERRIDING value is not YES. The SortedDictionary keeps the keys ascending, and that
        /// order decides the order in which methods are printed. Example: rows (1, GET_X, NO), (1,
        /// GET_X, NO), (2, TO_S, YES) give {1: GET_X}. METHOD_NO must be a decimal column, or the
        /// cast fails.
        /// </summary>
        internal SortedDictionary<decimal, string> GetAllUDTMethods(DataTable dtMethodParamsInfo)
        {
            SortedDictionary<decimal, string> methods = new SortedDictionary<decimal, string>();
            string methodSort = string.Empty;
            decimal methodNo;

            foreach (DataRow row in dtMethodParamsInfo.Rows)
            {
                methodSort = row[OracleObjectMetaData.METHOD_NAME].ToString();
                methodNo = (decimal)row[OracleObjectMetaData.METHOD_NO];
                if (!methods.ContainsKey(methodNo) &&  !string.Equals(row["OVERRIDING"].ToString(), "YES"))
                    methods.Add(methodNo, methodSort);
            }
            return methods;
        }

        /// <summary>
        /// Builds a two-line header for colCount columns of the width row, starting at
        /// startColumnIndex. Each cell gives a width and the matching DataColumn name gives the
        /// title. It also replaces colFormatters with the formats that callers reuse for data rows,
        /// so it must run before any row is formatted. Example: width 12 gives "{0,-12}", the title
        /// padded to 12 characters, and an underline of 12 dashes, each preceded by one space.
        /// </summary>
        internal string PrepareHeader(ref string[] colFormatters, DataRow dtformatMetaData, int colCount, int startColumnIndex)
        {
            colFormatters = new string[colCount];
            StringBuilder sbh = new StringBuilder();
            StringBuilder sbLast = new StringBuilder();

            int i = 0;
            // Get header and its format string.
            for (i = 0; i < colCount; i++)
            {
                // A negative alignment in a composite format left-justifies the value and pads it
                // to that width. A longer value is printed in full, which pushes the later columns
                // to the right.
                string headerFormatter = string.Format("0,{0}", -1 * (int)dtformatMetaData[i + startColumnIndex]);
                colFormatters[i] = "{" + headerFormatter + "}";
                sbh.Append(" ");
                sbh.Append(string.Format(colFormatters[i], dtformatMetaData.Table.Columns[i + startColumnIndex].ColumnName));
                sbLast.Append(" ");
                StringBuilder sbh1 = new StringBuilder();
                // Insert with a count repeats the string that many times, which gives a run of
                // dashes exactly as wide as the column.
                sbh1.Insert(0, "-", (int)dtformatMetaData[i + startColumnIndex]);
                sbLast.Append(string.Format(colFormatters[i], sbh1));
            }
            // need to put a newline
            sbh.Append("\r\n");
            // now add the line under the column names
            sbh.Append(sbLast.ToString());
            // The header ends with a line break, so data rows appended by the caller start on a
            // new line.
            sbh.Append("\r\n");
            return sbh.ToString();
        }

        /// <summary>
        /// Get the metadata in formatted string form.
        /// </summary>
        /// <returns>The formatted string of the metadata</returns>
        internal string GetMetaDataAsformattedString(bool bPrependObjSchema, string objName, string connSchema, string objectType)
        {
            // The builders are created only on the error path. Each type case below builds its own
            // text.
            StringBuilder mdString = null;
            StringBuilder objNameBuilder = null;
            // An empty type means GetObjectType found nothing. The object name is substituted with
            // string.Format into the resource message, and it is schema-qualified when
            // bPrependObjSchema is set.
            if (string.IsNullOrEmpty(objectType))
            {
                objNameBuilder = new StringBuilder();
                mdString = new StringBuilder();
                mdString.Append("\r\n");
                mdString.Append(OracleSVCRes.GetString(OracleRESStr.MsgQueryError)).Append(":").Append("\r\n");
                mdString.Append(OracleSVCRes.GetString(OracleRESStr.ErrObjNotExist));
                if (bPrependObjSchema)
                {
                    objNameBuilder.Append(connSchema).Append(".").Append(objName);
                }
                else
                {
                    objNameBuilder.Append(objName);
                }
                return string.Format(mdString.ToString(), objNameBuilder.ToString());

            }
            // A SYNONYM value remains only when the synonym chain was cut as cyclic. In that case,
            // as for any other type not listed here, the result is an empty string.
            switch (objectType)
            {
                // For tables and view -- get the tabs.
                case ("TABLE"):
                case ("VIEW"):
                    return GetTableMetaDataString(connSchema);

                case ("PROCEDURE"):
                case ("FUNCTION"):
                case ("PACKAGE"):
                    return GetSPOrPackageMetaDataString(objName, bPrependObjSchema, objectType, connSchema);
                case ("TYPE"):
                    return GetUDTMetaData(bPrependObjSchema, objName, connSchema);
            }
            return string.Empty;
        }
        
        /// <summary>
        /// Set format for column and create Formatter object
        /// </summary>
        /// <param name="colName">Name of Column</param>
        /// <param name="datatype">Data Type of Column</param>
        /// <param name="connSchema">Connection Schema</param>
        /// <param name="bRelational">Relational Object or not</param>
        internal void FillFormatDataTable(string colName, string datatype, string typeModeColName, string typeOwnerColName, string connSchema, bool bRelational, DataTable dtformatMetaData, DataTable dtTableMetaData)
        {
            // Works on the single row that CreateFormatDataTableColumns added. Its three cells
            // start at the lengths of the name, null and type header titles.
            DataRow dr = dtformatMetaData.Rows[0];
            // Compute format of fields.
            // For Null(column) name(column), type(column) from MetaData
            // Get the length of the longest name.
            dr[colHeaderNull] = 8;
            int colWidth = 0;
            int colAttrWith = 0;
            // Widens the name and type cells to the longest value plus GapInColumns_6, but only
            // when a value exceeds the current width. Example: with width 4, a 10-character name
            // sets 16; a later 12-character name leaves 16, because 12 is not greater than 16.
            foreach (DataRow row in dtTableMetaData.Rows)
            {
                colWidth = row[colName].ToString().Length;
                // The type width comes from GetDataTypeSize, which is an estimate of the generated
                // text, not the generated text itself.
                colAttrWith = GetDataTypeSize(row[datatype], row[typeModeColName], row[typeOwnerColName], connSchema);

                if (colWidth > (int)dr[colHeaderName])
                {
                    dr[colHeaderName] = colWidth + GapInColumns_6;
                }
                if (colAttrWith > (int)dr[colHeaderType])
                {
                    dr[colHeaderType] = colAttrWith + GapInColumns_6;
                }
                // Only the table and view path sets this flag. It needs the XMLSCHEMA,
                // ELEMENT_NAME and STORAGE_TYPE columns that SaveTableOrViewMetaData adds for
                // RELATIONAL and OBJECT kinds. Each non-null value adds its length plus room for
                // its label (10, 8 or 8) to the current type width.
                if (bRelational)
                {
                    int xmlAttrLen = 0;
                    if (DBNull.Value != row[XMLSCHEMA])
                    {
                        xmlAttrLen += 10 + row[XMLSCHEMA].ToString().Length;
                    }
                    if (DBNull.Value != row[ELEMENT_NAME])
                    {
                        xmlAttrLen += 8 + row[ELEMENT_NAME].ToString().Length;
                    }
                    if (DBNull.Value != row[STORAGE_TYPE])
                    {
                        xmlAttrLen += 8 + row[STORAGE_TYPE].ToString().Length;
                    }
                    if (xmlAttrLen > 0)
                    {
                        dr[colHeaderType] = (int)dr[colHeaderType] + xmlAttrLen;
                    }
                }
            }
        }
        /// <summary>
        /// Produces the XMLTYPE text used for XMLTYPE columns and XML tables. With schema s,
        /// element e and storage t, it gives SYS.XMLTYPE(XMLSCHEMA "s" Element "e") STORAGE  t,
        /// with two spaces before t. The element is printed only inside the schema part, and the
        /// row must have all three XML columns.
        /// </summary>
        private string GetXMLTypeAttributes(DataRow dtRow)
        {
            StringBuilder data = new StringBuilder();
            data.Append("SYS.XMLTYPE");
            if (DBNull.Value != dtRow[XMLSCHEMA])
            {
                data.Append("(").Append(XMLSCHEMA).Append(" ");
                data.Append("\"").Append(dtRow[XMLSCHEMA]).Append("\"").Append(" ");
                data.Append(Element).Append(" ").Append("\"").Append(dtRow[ELEMENT_NAME]).Append("\"");
                data.Append(")");
            }
            if (DBNull.Value != dtRow[STORAGE_TYPE])
            {
                data.Append(" ").Append(STORAGE).Append(" ");
                data.Append(" ").Append(dtRow[STORAGE_TYPE]);
            }
            return data.ToString();
        }
        
        /// <summary>
        /// Turns one row's raw dictionary values into type text through OracleDataType and
        /// DataTypeSQLGenerator. DBNull arguments select defaults: no owner gives an empty
        /// TypeSchema, and no precision marks the precision as default. The size is set according
        /// to the length semantics worked out below.
        /// </summary>
        internal string GetDataTypeStatement(object dataTypeMode, object dataType, object objDTW, object objPrec, object objDS, object objCU, object objDL, object objCL)
        {
            Management.Omo.OracleDataType od = new Management.Omo.OracleDataType(true, true);
            od.SetDataTypeAttributes(dataType, dataTypeMode);
           
            if (!(objDTW is DBNull))
            {
                od.TypeSchema = Management.Omo.Utils.AddQuotes(objDTW as string);
            }
            else
            {
                od.TypeSchema = string.Empty;
            }
            if (!(objPrec is DBNull))
            {
                od.Precision = (decimal)objPrec;
                od.IsDefaultPrecision = false;
            }
            else
            {
                od.IsDefaultPrecision = true;
            }
            if (!(objDS is DBNull))
            {
                decimal ds = (decimal)objDS;
                // A scale of 0 is stored but flagged as default, which is the same flag a missing
                // scale gets. Only a non-zero scale is marked explicit.
                if (ds == 0)
                {
                    od.Scale = ds;
                    od.IsDefaultScale = true;
                }
                else 
                {
                    od.Scale = ds;
                    od.IsDefaultScale = false;
                }
            }
            else
            {
                od.Scale = 0;
                od.IsDefaultScale = true;
            }
            if (!(objCU is DBNull))
            {
                // Only the exact string C selects character semantics. Any other value, like a
                // missing one, uses Default.
                od.LengthSemantics = ((objCU as string) == C) ? Management.Omo.LengthSemantics.Char : Management.Omo.LengthSemantics.Default;
            }
            else
            {
                od.LengthSemantics = Management.Omo.LengthSemantics.Default;
            }

            if (od.LengthSemantics == Management.Omo.LengthSemantics.Default ||
                od.LengthSemantics == Management.Omo.LengthSemantics.Byte)
            {
                // Under byte or default semantics the size is DATA_LENGTH. TIMESTAMP is forced to
                // size 0 even when DATA_LENGTH is present.
                if (!(objDL is DBNull) && (od.OracleType != Management.Omo.DataBaseType.TIMESTAMP))
                {
                    od.Size = (decimal)objDL;
                }
                else
                {
                    od.Size = 0;
                }
            }
            else if (od.LengthSemantics == Management.Omo.LengthSemantics.Char)
            {
                // Under character semantics CHAR_LENGTH is preferred, and DATA_LENGTH is used when
                // it is null. The object type callers always pass DBNull here, so their size comes
                // from LENGTH.
                if (objCL is DBNull)
                {
                    objCL = objDL;
                }
                if (!(objCL is DBNull))
                {
                    od.Size = (decimal)objCL;
                }
                else
                {
                    od.Size = 0;
                }
            }
            else { throw new Management.Omo.OmoException(Management.Omo.ErrRes.OMO_INTERNAL_ERR, (string[])null); }

            // Ensure schema will be escaped in string that gets returned.
            return global::Oracle.Management.Omo.DataTypeSQLGenerator.GetDataTypeStatement(od, this.m_typeUtilsBase, false, this.m_uilConnForQueryWindow.GetDBVersionFromMeltalinConn(), this.m_schemaName, /*isDDLStatement=*/ false, /*dropSchema=*/ true);
        }

        /// <summary>
        /// This method gets the Table meta data.
        /// </summary>
        /// <returns> Table meta data in string formatted form </returns>
        internal string GetTableMetaDataString(string connSchema)
        {
            // Formats the saved table or view data. The layout depends on the TableType value that
            // SaveTableOrViewMetaData stored.
            StringBuilder mdString = new StringBuilder();
            // When nothing has been saved, or the DataSet is empty, the result is an empty string.
            if (m_dsObjectMetaData == null || m_dsObjectMetaData.Tables.Count == 0)
            {
                return string.Empty;
            }
            StringBuilder row = new StringBuilder();
            StringBuilder sbTypeData = new StringBuilder();
            DataTable dtTableMetaData = m_dsObjectMetaData.Tables[OracleObjectMetaData.metaDataTableName];
            // A fresh one-row width table is built on each call, with its cells seeded from the
            // header title lengths.
            DataTable dtformatMetaData = new DataTable();
            CreateFormatDataTableColumns(dtformatMetaData);

            string nullValue = string.Empty;
            string[] headFormatters = null;

            if(dtTableMetaData != null)
            {
                //The last column will always will hold the table type.
                string tableType = dtTableMetaData.Rows[0][dtTableMetaData.Columns.Count-1].ToString();
                // The first row must exist, because SaveTableOrViewMetaData writes the layout
                // value into it. The values match the constants named Kind_objectType.
                switch (tableType)
                {
                    case (OracleObjectMetaData.RELATIONAL_TABLE):
                    case (OracleObjectMetaData.OBJECT_TABLE):
                    case (OracleObjectMetaData.RELATIONAL_VIEW):
                    case (OracleObjectMetaData.OBJECT_VIEW):
                        // Get maximum width of each column (including its name) and populate dtformatMetaData
                        // adding 6 for the column (defined in constants file to make them easily found/changed)).
                        FillFormatDataTable(OracleObjectMetaData.COLUMN_NAME, OracleObjectMetaData.DATA_TYPE, OracleObjectMetaData.DATA_TYPE_MOD, OracleObjectMetaData.DATA_TYPE_OWNER, connSchema, true, dtformatMetaData, dtTableMetaData);
                        // Three columns, so headFormatters[0], [1] and [2] format the name,
                        // nullability and type cells of every row below.
                        mdString.Append(PrepareHeader(ref headFormatters, dtformatMetaData.Rows[0], dtformatMetaData.Columns.Count, 0));
                        
                        // Loop through the data set and populate with every 3 columns in one line.
                        foreach (DataRow driter in dtTableMetaData.Rows)
                        {
                            row.Clear();

                            row.Append(" ");
                            row.Append(string.Format(headFormatters[0], driter[OracleObjectMetaData.COLUMN_NAME].ToString()));
                            row.Append(" ");
                            // NULLABLE is cast to string, so this layout expects it to be filled
                            // on every row.
                            nullValue = (string)driter[NULLABLE];
                            // Only N prints NOT NULL. Y, or any other value, leaves the cell
                            // blank.
                            if (string.Equals(nullValue, OracleObjectMetaData.N))
                            {
                                nullValue = OracleObjectMetaData.NOTNULL2;
                            }
                            else
                            {
                                nullValue = string.Empty;
                            }
                            row.Append(string.Format(headFormatters[1], nullValue));
                            row.Append(" ");

                            // Column type.
                            sbTypeData.Clear();
                            string dataTypeStatement = string.Empty;
                            // XMLTYPE, compared without regard to case, is described by
                            // GetXMLTypeAttributes. Every other type goes through the generic
                            // generator with all eight dictionary values.
                            if (driter[OracleObjectMetaData.DATA_TYPE].ToString().Equals(OracleObjectMetaData.XMLTYPE, StringComparison.InvariantCultureIgnoreCase))
                            {
                                dataTypeStatement = GetXMLTypeAttributes(driter);
                            }
                            else
                            {
                                dataTypeStatement = GetDataTypeStatement(driter[OracleObjectMetaData.DATA_TYPE_MOD],
                                                                         driter[OracleObjectMetaData.DATA_TYPE], driter[OracleObjectMetaData.DATA_TYPE_OWNER],
                                                                         driter[OracleObjectMetaData.DATA_PRECISION],
                                                                         driter[OracleObjectMetaData.DATA_SCALE], driter[OracleObjectMetaData.CHAR_USED],
                                                                         driter[OracleObjectMetaData.DATA_LENGTH], driter[OracleObjectMetaData.CHAR_LENGTH]);
                            }

                            row.Append(string.Format(headFormatters[2], dataTypeStatement));
                                                        
                            row.Append("\r\n");
                            mdString.Append(row.ToString());
                        }
                        break;
                    // An XML view has a single synthetic row holding SYS.XMLTYPE, giving " VIEW of
                    // SYS.XMLTYPE". The name column width is set to that text's length, 20, before
                    // the header is built, so the underline matches it.
                    case (OracleObjectMetaData.XML_VIEW):                        
                        row.Append(" ").Append("VIEW").Append(" ").Append("of").Append(" ");
                        row.Append(dtTableMetaData.Rows[0][0]);
                        dtformatMetaData.Rows[0][0] = row.ToString().Length;
                        mdString.Append(PrepareHeader(ref headFormatters, dtformatMetaData.Rows[0], dtformatMetaData.Columns.Count, 0));
                        row.Append("\r\n");
                        mdString.Append(row.ToString());
                        break;
                    // An XML table prints "TABLE of" followed by the XMLTYPE text from its first
                    // row. The width is taken before the line break is appended, so the break is
                    // not counted.
                    case (OracleObjectMetaData.XML_TABLE):
                        DataRow drTypeData = dtTableMetaData.Rows[0];
                        row.Append(" ").Append("TABLE").Append(" ").Append("of").Append(" ");
                        row.Append(GetXMLTypeAttributes(drTypeData));
                        dtformatMetaData.Rows[0][0] = row.ToString().Length;
                        row.Append("\r\n");
                        mdString.Append(PrepareHeader(ref headFormatters, dtformatMetaData.Rows[0], dtformatMetaData.Columns.Count, 0));
                        mdString.Append(row.ToString());
                        break;
                }
            }
            return mdString.ToString();
        }

        /// <summary>
        /// Estimates the printed width of a type name for column sizing. It adds the name length;
        /// the owner plus a dot when the owner differs from connUser (a case-sensitive comparison);
        /// and 8 when a modifier exists. Example: ADDR_T (6) owned by HR, connected as SCOTT, with
        /// a REF modifier gives 6 + 3 + 8 = 17.
        /// </summary>
        private int GetDataTypeSize(object dataType, object typeMode, object typeOwner, string connUser)
        {
            int dataTypeSize = 0;
            dataTypeSize = dataType.ToString().Length;
            if (!(typeOwner is DBNull))
            {
                string typeOwnerStr = typeOwner.ToString();
                if (!string.Equals(connUser, typeOwnerStr))
                {
                    dataTypeSize += typeOwnerStr.Length + 1;//for "."
                }
            }
            if (!(typeMode is DBNull))
            {
                // For "REF" and "OF"
                dataTypeSize += "REF".Length + "OF".Length + 3;//add space after each keyword and to the data type
            }
            return dataTypeSize;
        }
        
        /// <summary>
        /// This method gets the Procedure and Package meta data.
        /// </summary>
        /// <returns> Procedure or package meta data in string formatted form </returns>
        internal string GetSPOrPackageMetaDataString(string objName, bool bPrependObjSchema, string objectType, string connSchema)
        {
            // Formats procedure, function and package argument data saved by
            // SaveSPOrPackageMetaData. It makes one pass to measure widths per subprogram and a
            // second pass to print.
            StringBuilder mdString = new StringBuilder();
            if (m_dsObjectMetaData == null || m_dsObjectMetaData.Tables.Count == 0)
            {
                return string.Empty;
            }
            StringBuilder row = new StringBuilder();
            DataTable dtTableMetaData = m_dsObjectMetaData.Tables[OracleObjectMetaData.metaDataTableName];
            string[] headFormatters = null;

            // StoredProcWithNoParams
            if (dtTableMetaData != null && dtTableMetaData.Rows.Count == 0 && string.Equals(objectType, "PROCEDURE"))
            {
                row.Append("PROCEDURE").Append(" ");
                if (bPrependObjSchema)
                {
                    row.Append(connSchema).Append(".");
                }
                row.Append(objName);
                row.Append("\r\n");
                mdString.Append(row.ToString());
            }
            else
            {
                DataTable dtformatMetaData = new DataTable();

                // Per-subprogram width table. The id and name identify the row, and the four int
                // cells hold widths for argument, type, mode and default, seeded from the lengths
                // of the header titles.
                string[] colNames = new string[] { SUBPROGRAM_ID, MethodName2, colHeaderArgName, colHeaderType, colHeaderInOut, colHeaderDefault };
                Type[] colTypes = new Type[] { typeof(decimal), typeof(string), typeof(int), typeof(int), typeof(int), typeof(int) };
                CreateDataTableColumns(colNames, colTypes, dtformatMetaData);

                string[] columns = new string[]{SUBPROGRAM_ID, OBJECT_NAME};

                // ToTable with distinct true keeps one (SUBPROGRAM_ID, OBJECT_NAME) pair per
                // subprogram, in the default view's order. For a package, SaveSPOrPackageMetaData
                // sorted that view by OBJECT_NAME and then SUBPROGRAM_ID, so subprograms print in
                // name order.
                DataTable dtMethodNames = dtTableMetaData.DefaultView.ToTable(true,columns);
                DataRow drMethodNames1 = null;
                string filter = string.Empty;
                foreach(DataRow dr in dtMethodNames.Rows)
                {
                    drMethodNames1 = dtformatMetaData.NewRow();
                    drMethodNames1[SUBPROGRAM_ID] = dr[SUBPROGRAM_ID];
                    drMethodNames1[MethodName2] = dr[OBJECT_NAME];
                    drMethodNames1[colHeaderArgName] = colNames[2].Length;
                    drMethodNames1[colHeaderType] = colNames[3].Length;
                    drMethodNames1[colHeaderInOut] = colNames[4].Length;
                    drMethodNames1[colHeaderDefault] = colNames[5].Length;
                    dtformatMetaData.Rows.Add(drMethodNames1);

                    // Collects one subprogram's argument rows, ordered by POSITION. The same
                    // filter is rebuilt in the print pass below.
                    filter = string.Format("SUBPROGRAM_ID = '{0}'", dr[SUBPROGRAM_ID]);
                    DataRow[] argsInfo = dtTableMetaData.Select(filter, "POSITION ASC");
                    int colWidth = 0;
                    int colWidth1 = 0;
                    int colWidth2 = 0;
                    // Compute format of fields.
                    // For name and Type from MetaData
                    // Get the length of the longest name.

                    foreach(DataRow drDetails in argsInfo)
                    {
                        colWidth = drDetails[ARGUMENT_NAME].ToString().Length;
                        string pType = drDetails[DATA_TYPE].ToString();
                        object typeMode = DBNull.Value;
                        object typeName = DBNull.Value;
                        // OBJECT and REF arguments are measured by TYPE_NAME, and REF also counts
                        // the REF and OF keywords through the modifier. All other arguments are
                        // measured by DATA_TYPE.
                        if(string.Equals(pType, "OBJECT"))
                        {
                            typeName = drDetails[TYPE_NAME];                            
                        }
                        else if(string.Equals(pType,"REF"))
                        {
                            typeName = drDetails[TYPE_NAME];
                            typeMode = "REF";
                        }
                        else
                        {
                            typeName = drDetails[DATA_TYPE];
                        }
                        colWidth1 = GetDataTypeSize(typeName,typeMode, drDetails[TYPE_OWNER], connSchema);
                        // Only the argument, type and mode widths are widened here. The default
                        // column keeps its title width.
                        colWidth2 = drDetails[IN_OUT].ToString().Length;

                        if(colWidth > (int)drMethodNames1[colHeaderArgName])
                        {
                            drMethodNames1[colHeaderArgName] = colWidth + GapInColumns_6;
                        }

                        if(colWidth1 > (int)drMethodNames1[colHeaderType])
                        {
                            drMethodNames1[colHeaderType] = colWidth1 + GapInColumns_6;
                        }

                        if(colWidth2 > (int)drMethodNames1[colHeaderInOut])
                        {
                            drMethodNames1[colHeaderInOut] = colWidth2 + GapInColumns_6;
                        }
                    }
                }
                // Print pass. The subprogram order and per-subprogram filter are the same as in
                // the width pass, so each subprogram finds its own width row.
                foreach (DataRow objectRow in dtMethodNames.Rows)
                {
                    filter = string.Format("SUBPROGRAM_ID = '{0}'", objectRow[SUBPROGRAM_ID]);
                    DataRow[] colsInfo = dtTableMetaData.Select(filter, "POSITION ASC");
                    DataRow drHeader = null;
                    bool bPrintHeaders = false;
                    int argCount = 0;
                    foreach (DataRow driter in colsInfo)
                    {
                        row.Clear();

                        // A row at POSITION 0 is printed as a FUNCTION ... RETURNS line using the
                        // raw DATA_TYPE. It counts as an argument, so no PROCEDURE line follows,
                        // and it is not listed in the argument table. The schema prefix appears
                        // only when the described object itself is a FUNCTION.
                        if (DBNull.Value != driter[POSITION] && 0 == (decimal)driter[POSITION])
                        {
                            row.Append("FUNCTION").Append(" ");
                            if (bPrependObjSchema && string.Equals(objectType, "FUNCTION"))
                            {
                                row.Append(connSchema).Append(".");
                            }
                            row.Append((string)driter[OBJECT_NAME]).Append(" ");
                            row.Append(RETURNS).Append(" ");
                            
                            row.Append((string)driter[DATA_TYPE]);
                            row.Append("\r\n");
                            mdString.Append(row.ToString());
                            argCount++;
                            continue;
                        }
                        else
                        {
                            // The first non-return row of a subprogram prints a PROCEDURE line. If
                            // that row has neither DATA_TYPE nor PLS_TYPE, as with the rows
                            // SaveSPOrPackageMetaData adds, it is treated as a procedure without
                            // arguments and nothing more is printed for it.
                            if (argCount == 0)
                            {
                                row.Append("PROCEDURE").Append(" ");
                                if (bPrependObjSchema && string.Equals(objectType,"PROCEDURE"))
                                {
                                    row.Append(connSchema).Append(".");
                                }
                                row.Append((string)driter[OBJECT_NAME]).Append(" ");
                                row.Append("\r\n");
                                mdString.Append(row.ToString());
                                if (DBNull.Value == driter[DATA_TYPE] && DBNull.Value == driter[PLS_TYPE] )
                                {
                                    continue;
                                }
                            }
                        }

                        // The argument header is printed once per subprogram, just before its
                        // first real argument, using that subprogram's width row. Starting at
                        // index 2 with Count-2 columns prints only the four width cells.
                        if (bPrintHeaders == false)
                        {
                            if (drHeader == null)
                            {
                                foreach (DataRow driter1 in dtformatMetaData.Rows)
                                {
                                    if ((decimal)driter1[SUBPROGRAM_ID] == (decimal)objectRow[SUBPROGRAM_ID])
                                    {
                                        drHeader = driter1;
                                        break;
                                    }
                                }
                            }
                            mdString.Append(PrepareHeader(ref headFormatters, drHeader, dtformatMetaData.Columns.Count-2, 2));
                            bPrintHeaders = true;
                        }
                        row.Clear();

                        // Column name.
                        row.Append(" ");
                        row.Append(string.Format(headFormatters[0],driter[ARGUMENT_NAME]));
                        row.Append(" ");

                        // Data Type.
                        string dataType = string.Empty;

                        // Argument types go through the PL/SQL generator, which also receives
                        // PLS_TYPE and the type sub-name (for example a packaged type) in addition
                        // to the data type.
                        dataType = GetPLSQLDataTypeStatement(driter[DATA_TYPE], driter[PLS_TYPE], driter[TYPE_NAME], driter[TYPE_SUBNAME], driter[TYPE_OWNER], driter[DATA_PRECISION], driter[DATA_SCALE]);

                        row.Append(string.Format(headFormatters[1], dataType));
                        row.Append(" ");

                        // data mode
                        row.Append(string.Format(headFormatters[2], driter[IN_OUT]));
                        row.Append(" ");

                        // default value
                        // This is from 12c version. Hence check is made for dbversion
                        if (this.m_uilConnForQueryWindow.GetDBVersionFromMeltalinConn() >= Management.Omo.DatabaseVersion.Ora12c && string.Equals((string)driter[OracleObjectMetaData.DEFAULTED], Y))
                        {
                            row.Append(string.Format(headFormatters[3], "DEFAULT"));
                            row.Append(" ");
                        }
                        row.Append("\r\n");
                        mdString.Append(row.ToString());
                        // The counter is incremented for every printed argument, so only the first
                        // non-return row of a subprogram produces the PROCEDURE line.
                        argCount++;
                    }
                }
            }
            return mdString.ToString();
        }

        /// <summary>
        /// Like GetDataTypeStatement but for argument rows. PLSQLDataType.SetParameterDataType
        /// receives both DATA_TYPE and PLS_TYPE. A scale is applied only when it is positive, so a
        /// scale of 0 or null leaves whatever SetParameterDataType set.
        /// </summary>
        private string GetPLSQLDataTypeStatement(object dataType, object plsType, object typeName, object typeSubName, object dataTypeOwner, object dataTypePrecision, object dataTypeScale)
        {
            Management.Omo.PLSQLDataType pd = new Management.Omo.PLSQLDataType(true);
            pd.SetParameterDataType(this.m_typeUtilsBase, dataType, plsType, typeName, typeSubName, dataTypeOwner);

            if (!(dataTypePrecision is DBNull))
            {
                pd.Precision = (decimal)dataTypePrecision;
                pd.IsDefaultPrecision = false;
            }
            if (!(dataTypeScale is DBNull) && (decimal)dataTypeScale > 0)
            {
                pd.Scale = (decimal)dataTypeScale;
                pd.IsDefaultScale = false;
            }

            // Ensure schema will be escaped in string that gets returned.
            return global::Oracle.Management.Omo.DataTypeSQLGenerator.GetDataTypeStatement(pd, this.m_typeUtilsBase, false, /*isForVisualBasic*/ false, this.m_uilConnForQueryWindow.GetDBVersionFromMeltalinConn(), this.m_schemaName, /*isDDLStatement=*/ false, /*dropSchema=*/ true);
        }

        /// <summary>
        /// Finds the type through GetObjectType, which may rewrite the name and schema through its
        /// ref arguments, then runs the matching save method. objType is written back to the
        /// caller, so after a synonym is followed it holds the target's type.
        /// </summary>
        private void SaveObjectMetaData(string objName, string schema, bool bConversion, bool bUsePublicSchema, bool bPrependObjSchema, ref string objectStatus, ref string objType, ref bool bCyclic)
        {                        
            objType = GetObjectType(bConversion, bUsePublicSchema, ref objName, ref schema, ref objectStatus);
            // The status comparison ignores case, and objectStatus must not be null. An INVALID
            // object keeps its type but nothing is saved for it.
            if (!string.Equals(objectStatus.ToUpper(), "INVALID"))
            {
                switch (objType)
                {
                    // For tables and view -- make the filter to set in the find method.
                    case ("TABLE"):
                    case ("VIEW"):
                        SaveTableOrViewMetaData(objName, schema, objType);
                        break;
                    case ("SYNONYM"):
                        SaveSynonymMetaData(objName, schema, bPrependObjSchema, ref objectStatus, ref objType, ref bCyclic);
                        break;
                    // For procedure, function and packages  -- get arguments and params.
                    case ("PROCEDURE"):
                    case ("FUNCTION"):
                    case ("PACKAGE"):
                        SaveSPOrPackageMetaData(objName, objType, schema);
                        break;
                    case ("TYPE"):
                        SaveUDTMetaData(objName, schema);
                        break;
                }
            }
        }
        
        /// <summary>
        /// This method gets the meta data as formatted string.
        /// </summary>
        /// <param name="schema"> Connected schema.</param>
        /// <param name="objName"> Object name.</param>
        /// <returns> Object meta data in string formatted form </returns>
        public string GetObjectMetaData(string objName, string schema, bool bConversion, bool bUsePublicSchema, bool bPrependObjSchema, ref string objectStatus, ref string objType, ref bool bCyclic)
        {
            // Saving must come first, because the formatter reads only what was stored in
            // m_dsObjectMetaData. The formatter receives the caller's original name and schema,
            // not any converted, PUBLIC or synonym target name, so printed headings show what the
            // user typed.
            SaveObjectMetaData(objName, schema, bConversion, bUsePublicSchema, bPrependObjSchema, ref objectStatus, ref objType, ref bCyclic);            

            return GetMetaDataAsformattedString(bPrependObjSchema, objName, schema, objType);  
          
        }

        /// <summary>
        /// Formats object type data. More than one basic row is treated as a collection type;
        /// otherwise the object type's flags, attributes and methods are printed.
        /// </summary>
        internal string GetUDTMetaData(bool bPrependSchema, string objName, string connSchema)
        {
            if (m_dsObjectMetaData == null || m_dsObjectMetaData.Tables.Count == 0)
            {
                return string.Empty;
            }
            StringBuilder mdString = new StringBuilder();
            DataTable dtMetaData = m_dsObjectMetaData.Tables[OracleObjectMetaData.metaDataTableName];
            StringBuilder row = new StringBuilder();
            StringBuilder sbTypeData = new StringBuilder();
            // A collection type is recognized by a second row in the basic table, and its element
            // details are read from that row.
            if (dtMetaData.Rows.Count > 1)
            {
                // Collection types.
                DataRow colTypes = dtMetaData.Rows[1];
                if (bPrependSchema)
                {
                    row.Append(connSchema).Append(".");
                }
                row.Append(objName).Append(" ");

                // COLL_TYPE TABLE prints "name TABLE OF type". Anything else prints VARRAY with an
                // optional bound, for example "EMP_LIST VARRAY(10) OF " followed by the element
                // type.
                if (object.Equals(colTypes[COLL_TYPE], "TABLE"))
                {
                    row.Append("TABLE").Append(" ").Append("OF").Append(" ");
                }
                else
                {
                    row.Append("VARRAY");
                    if (DBNull.Value != colTypes[UPPER_BOUND])
                    {
                        row.Append("(").Append(colTypes[UPPER_BOUND]).Append(")").Append(" ");
                    }
                    row.Append("OF").Append(" ");
                }
                string dataTypeStatement = GetDataTypeStatement(colTypes[ELEM_TYPE_MOD], colTypes[ELEM_TYPE_NAME],
                    colTypes[ELEM_TYPE_OWNER], colTypes[PRECISION], colTypes[SCALE], colTypes[CHAR_USED], colTypes[LENGTH], DBNull.Value);
                row.Append(dataTypeStatement);
                row.Append("\r\n");
                mdString.Append(row.ToString());
            }
            else
            {
                string[] headFormatters = null;
                bool bCompleteType = true;
                // Object types use only the first basic row. Every flag found below appends its
                // phrase to the same output line.
                DataRow drTypeData = dtMetaData.Rows[0];
                row.Clear();
                bool bObjLineExists = false;
                // The supertype text is built as OWNER.NAME when the owner is present, giving for
                // example "EMP_T extends HR.PERSON_T".
                if (DBNull.Value != (drTypeData[SUPERTYPE_NAME]))
                {
                    string superType = string.Empty;
                    if (DBNull.Value != drTypeData[SUPERTYPE_OWNER])
                    {
                        superType = drTypeData[SUPERTYPE_OWNER].ToString();
                        superType = superType + "." + drTypeData[SUPERTYPE_NAME].ToString();
                    }

                    row.Append(" ");
                    if (bPrependSchema)
                    {
                        row.Append(connSchema).Append(".");
                    }
                    row.Append(objName).Append(" ").Append(extends).Append(" ").Append(superType);
                    bObjLineExists = true;
                }

                // Incomplete type.
                if (object.Equals(drTypeData[INCOMPLETE], "YES"))
                {
                    row.Append(" ");
                    row.Append(objName).Append(" ").Append(INCOMPLETETYPE);
                    bObjLineExists = true;
                    bCompleteType = false;
                }

                
                if (object.Equals(drTypeData["FINAL"], "NO"))
                {
                    row.Append(" ");
                    row.Append(objName).Append(" ").Append("is").Append(" ");
                    row.Append("NOT").Append(" ").Append("FINAL").Append(" ");
                    bObjLineExists = true;
                }
                if (object.Equals(drTypeData["INSTANTIABLE"], "NO"))
                {
                    row.Append(" ");
                    row.Append(objName).Append(" ").Append("is").Append(" ");
                    row.Append("NOT").Append(" ").Append("INSTANTIABLE");
                    bObjLineExists = true;
                }
                // The flag line is written only when at least one flag applied, so a plain final,
                // instantiable type starts directly with its attribute header.
                if (bObjLineExists)
                {
                    row.Append("\r\n");
                    mdString.Append(row.ToString());
                }
                 // User defined types;
                if (bCompleteType)
                {
                    DataTable dtformatMetaData = new DataTable();
                    CreateFormatDataTableColumns(dtformatMetaData);
                    // This table exists only when SaveUDTMetaData took its complete-type branch.
                    DataTable dtAttributes = m_dsObjectMetaData.Tables[OracleObjectMetaData.UDTAttributesMetaDataTableName];

                    if (dtAttributes != null && dtformatMetaData != null)
                    {
                        FillFormatDataTable(ATTR_NAME, ATTR_TYPE_NAME, ATTR_TYPE_MOD, ATTR_TYPE_OWNER, connSchema, false, dtformatMetaData, dtAttributes);

                        // Attributes reuse the name, null and type layout of tables. The null
                        // column is always printed empty for them.
                        mdString.Append(PrepareHeader(ref headFormatters, dtformatMetaData.Rows[0], dtformatMetaData.Columns.Count, 0));

                        // Column attributes.
                        foreach (DataRow driter in dtAttributes.Rows)
                        {
                            row.Clear();
                            row.Append(" ");
                            row.Append(string.Format(headFormatters[0],driter[ATTR_NAME].ToString()));
                            row.Append(" ");
                            row.Append(string.Format(headFormatters[1],string.Empty));
                            row.Append(" ");
                            sbTypeData.Clear();
                            string dataTypeStatement = GetDataTypeStatement(driter[ATTR_TYPE_MOD], driter[ATTR_TYPE_NAME],
                            driter[ATTR_TYPE_OWNER], driter[PRECISION], driter[SCALE], driter[CHAR_USED], driter[LENGTH], DBNull.Value);
                            row.Append(string.Format(headFormatters[2],dataTypeStatement));
                            row.Append(" ");
                            row.Append("\r\n");
                            mdString.Append(row.ToString());
                        }
                        // Get type methods.

                        DataTable dtMethodsSignature = m_dsObjectMetaData.Tables[OracleObjectMetaData.methodSignatureTableName];
                        // The signature table is added only when at least one non-overriding
                        // method was found.
                        if (dtMethodsSignature != null)
                        {
                            DataTable dtMethods = m_dsObjectMetaData.Tables[OracleObjectMetaData.methodMetaDataTableName];
                            DataTable dtformatMethodMetaData = new DataTable();
                            string filter = string.Empty;

                            bool bReturns = false;

                            string[] colNames = new string[] { METHOD_NO, MethodName2, colHeaderArgName, colHeaderType, colHeaderInOut, colHeaderDefault };
                            Type[] colTypes = new Type[] { typeof(decimal), typeof(string), typeof(int), typeof(int), typeof(int), typeof(int) };
                            CreateDataTableColumns(colNames, colTypes, dtformatMethodMetaData);
                            int colWidth = 0;
                            // There is one width row per method, but the widths are measured over
                            // every parameter row of every method, so all methods end up with the
                            // same widths.
                            foreach (DataRow drMD in dtMethodsSignature.Rows)
                            {
                                DataRow drNew = dtformatMethodMetaData.NewRow();
                                drNew[METHOD_NO] = drMD[METHOD_NO];
                                drNew[MethodName2] = drMD[MethodName];

                                drNew[colHeaderArgName] = colNames[2].Length;
                                drNew[colHeaderType] = colNames[3].Length;
                                drNew[colHeaderInOut] = colNames[4].Length;
                                drNew[colHeaderDefault] = colNames[5].Length;

                                foreach (DataRow drParam in dtMethods.Rows)
                                {
                                    if (drParam[PARAM_NAME].ToString().Length > (int)drNew[colHeaderArgName])
                                        drNew[colHeaderArgName] = drParam[PARAM_NAME].ToString().Length + GapInColumns_6;

                                    colWidth = GetDataTypeSize(drParam[PARAM_TYPE_NAME], drParam[PARAM_TYPE_MOD], drParam[PARAM_TYPE_OWNER], connSchema);
                                    if (colWidth > (int)drNew[colHeaderType])
                                        drNew[colHeaderType] = colWidth + GapInColumns_6;
                                    if (drParam[PARAM_MODE].ToString().Length > (int)drNew[colHeaderInOut])
                                        drNew[colHeaderInOut] = drParam[PARAM_MODE].ToString().Length + GapInColumns_6;
                                }
                                dtformatMethodMetaData.Rows.Add(drNew);
                            }

                            string returnType = string.Empty;
                            
                            // Methods print in the order of the signature rows, which follow the
                            // ascending METHOD_NO order of GetAllUDTMethods. Each method gets a
                            // banner, a signature line and then its parameters.
                            foreach (DataRow drMethodSign in dtMethodsSignature.Rows)
                            {
                                decimal methodNo = (decimal)drMethodSign[METHOD_NO];
                                row.Clear();
                                row.Append("\r\n").Append(" ").Append(OracleSVCRes.GetString(OracleRESStr.Method)).Append("\r\n");
                                StringBuilder sbHeader = new StringBuilder();
                                sbHeader.Insert(0, "-", OracleObjectMetaData.GapInColumns_6);
                                row.Append(sbHeader.ToString());
                                row.Append("\r\n");
                                row.Append(" ");
                                // The Static column holds STATIC when the method's first parameter
                                // is not SELF. Otherwise the method attribute decides: MAP becomes
                                // MAP MEMBER, PUBLIC becomes MEMBER, and any other value is
                                // printed as it is.
                                if (DBNull.Value != drMethodSign[Static])
                                {
                                    row.Append(drMethodSign[Static]).Append(" ");
                                }
                                else if (DBNull.Value != drMethodSign[Method_Attribute])
                                {
                                    string methodAttr = drMethodSign[Method_Attribute].ToString();
                                    if (string.Equals(methodAttr, "MAP"))
                                    {
                                        row.Append("MAP").Append(" ").Append("MEMBER").Append(" ");
                                    }
                                    else if (string.Equals(methodAttr, "PUBLIC"))
                                    {
                                        row.Append("MEMBER").Append(" ");
                                    }
                                    else
                                    {
                                        row.Append(drMethodSign[Method_Attribute]).Append(" ");
                                    }
                                }
                                if (DBNull.Value != drMethodSign[MethodType])
                                {
                                    row.Append(drMethodSign[MethodType]).Append(" ");
                                }
                                if (DBNull.Value != drMethodSign[MethodName])
                                {
                                    string methodName = drMethodSign[MethodName] as string;
                                    row.Append(methodName).Append(" ");
                                }
                                // A result type is set only for methods saved as FUNCTION. The
                                // isPlsql flag is true only when a result modifier is present, and
                                // the owner becomes the type schema when it is not null.
                                if (DBNull.Value != drMethodSign[RESULT_TYPE_NAME])
                                {
                                    bReturns = DBNull.Value != drMethodSign[RESULT_TYPE_MOD] ? true : false;
                                    Management.Omo.PLSQLDataType pd = new Management.Omo.PLSQLDataType(true);
                                    pd.SetDataTypeAttributes(this.m_typeUtilsBase, drMethodSign[RESULT_TYPE_NAME], drMethodSign[RESULT_TYPE_MOD],
                                        bReturns/*isPlsql*/);

                                    if (drMethodSign[RESULT_TYPE_OWNER] != DBNull.Value)
                                    {
                                        pd.TypeSchema = (drMethodSign[RESULT_TYPE_OWNER].ToString());
                                    }

                                    returnType = global::Oracle.Management.Omo.DataTypeSQLGenerator.GetDataTypeStatement(pd, this.m_typeUtilsBase, false, /*isForVisualBasic*/ false, this.m_uilConnForQueryWindow.GetDBVersionFromMeltalinConn(), this.m_schemaName, /*isDDLStatement=*/ false, /*dropSchema=*/ true);
                                    row.Append(RETURNS).Append(" ").Append(returnType);
                                }
                                row.Append("\r\n");
                                mdString.Append(row.ToString());

                                // Method parameters.
                                if (dtMethods != null && dtformatMethodMetaData != null)
                                {
                                    // METHOD_NO is numeric, so the filter compares an unquoted
                                    // number against both tables.
                                    filter = string.Format("METHOD_NO = {0}", methodNo);
                                    DataRow[] drMethods = dtMethods.Select(filter);
                                    DataRow[] drMethodsFormat = dtformatMethodMetaData.Select(filter);

                                    if (drMethods != null && drMethods.Length > 0)
                                    {
                                        bool bHeader = false;
                                        // The header is printed only when the method has
                                        // parameters besides SELF. When the first row is SELF the
                                        // PARAMETERS count must exceed 1; otherwise it must exceed
                                        // 0.
                                        if (string.Equals(drMethods[0][PARAM_NAME].ToString(), "SELF"))
                                        {
                                            if ((decimal)drMethods[0][PARAMETERS] > 1)
                                            {
                                                bHeader = true;
                                            }
                                        }
                                        else if ((decimal)drMethods[0][PARAMETERS] > 0)
                                        {
                                            bHeader = true;
                                        }
                                        if (bHeader)
                                        {
                                            // Prints the argument, type, mode and default columns
                                            // from this method's width row. When no header is
                                            // printed, the formatters from the previous header
                                            // stay in use.
                                            mdString.Append(PrepareHeader(ref headFormatters, drMethodsFormat[0], 4, 2));
                                        }

                                        foreach (DataRow drParam in drMethods)
                                        {
                                            // SELF parameters are not listed. Every other
                                            // parameter gets a name, type and mode cell.
                                            if (!string.Equals(drParam[PARAM_NAME].ToString(), "SELF"))
                                            {
                                                row.Clear();
                                                row.Append(" ");
                                                row.Append(string.Format(headFormatters[0], drParam[PARAM_NAME].ToString()));
                                                row.Append(" ");

                                                bReturns = DBNull.Value != drParam[PARAM_TYPE_MOD] ? true : false;
                                                Management.Omo.PLSQLDataType pd = new Management.Omo.PLSQLDataType(true);
                                                pd.SetDataTypeAttributes(this.m_typeUtilsBase, drParam[PARAM_TYPE_NAME], drParam[PARAM_TYPE_MOD],
                                                    bReturns/*isPlsql*/);

                                                if (drParam[PARAM_TYPE_OWNER] != DBNull.Value)
                                                {
                                                    pd.TypeSchema = drParam[PARAM_TYPE_OWNER].ToString();
                                                }

                                                returnType = global::Oracle.Management.Omo.DataTypeSQLGenerator.GetDataTypeStatement(pd, this.m_typeUtilsBase, false, /*isForVisualBasic*/ false, this.m_uilConnForQueryWindow.GetDBVersionFromMeltalinConn(), this.m_schemaName, /*isDDLStatement=*/ false, /*dropSchema=*/ true);

                                                row.Append(string.Format(headFormatters[1],returnType));

                                                row.Append(" ");
                                                row.Append(string.Format(headFormatters[2], drParam[PARAM_MODE].ToString())).Append(" ");
                                                row.Append("\r\n");
                                                mdString.Append(row.ToString());
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
            return mdString.ToString();
        }

        /// <summary>
        /// Execute query.
        /// </summary>
        private void ExecuteQuery(string query, string objName, string schema, string whereclause, DataTable dt)
        {
            // Every query is bound with the NAME and OWNER parameters in that order. Clearing
            // first removes the parameters from the previous call on the shared command.
            this.m_cmd.Parameters.Clear();
            if (!string.IsNullOrEmpty(whereclause))
            {
                // The where clause is inserted as literal SQL text. Callers build it from
                // constants and quote-escaped names.
                query = query.Replace(OracleObjectMetaData.WHERECLAUSE, whereclause);
            }
            this.m_cmd.CommandType = CommandType.Text;
            this.m_cmd.CommandText = query;
            DbParameter name, owner;
            name = this.m_dbProvider.CreateDbProviderParameter("NAME", OracleObjectMetaData.Varchar2, objName, ParameterDirection.Input);                
            owner = this.m_dbProvider.CreateDbProviderParameter("OWNER", OracleObjectMetaData.Varchar2, schema, ParameterDirection.Input);
            this.m_cmd.Parameters.Add(name);
            this.m_cmd.Parameters.Add(owner);
            OracleSVCDbg.WriteLine(this.m_cmd.CommandText);
            DbDataAdapter da = this.m_dbProvider.CreateDbProviderDataAdapter(this.m_cmd);
            // Fill appends rows to dt and adds any missing columns from the result, so a table
            // that was already filled keeps its earlier rows.
            da.Fill(dt);
        }

        /// <summary>
        /// Only the first row is read, and OBJECT_TYPE and STATUS are taken when they are not null.
        /// With no row, the type is empty and the caller's status is left unchanged.
        /// </summary>
        private string GetObjectTypefromDB(string objName, string schema, ref string status)
        {
            string objType = string.Empty;
            DataTable dtObjTypes = new DataTable();

            string sql = OracleObjectMetaData.m_describeSQLs.GetSQL("ObjType", this.m_uilConnForQueryWindow.GetDBVersionFromMeltalinConn());
            ExecuteQuery(sql, objName, schema, string.Empty, dtObjTypes);
            if (dtObjTypes.Rows != null && dtObjTypes.Rows.Count > 0)
            {
                DataRow drIter = dtObjTypes.Rows[0];
                if (DBNull.Value != drIter["OBJECT_TYPE"])
                {
                    objType = drIter["OBJECT_TYPE"].ToString();
                }
                if (DBNull.Value != drIter["STATUS"])
                {
                    status = drIter["STATUS"].ToString();
                }
            }
            return objType;
        }

        /// <summary>
        /// Get the object type of given object name and schema.
        /// </summary>
        /// <param name="objectName"> Object name</param>
        /// <param name="objectSchema"> Object Schema</param>
        /// <returns> Object Type-- empty if the object doesnt exist. </returns>
        private string GetObjectType(bool bDoConversion, bool bUsePublicSchema, ref string objectName, ref string objectSchema, ref string objectStatus)
        {
            // When bDoConversion is set, both name parts are converted before the lookup, and the
            // converted values flow back to the caller through the ref arguments.
            if (bDoConversion)
            {
                objectName = DDEX_Interface.OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartDbToSERepresentation(objectName);
                objectSchema = DDEX_Interface.OracleProviderInterfaceObjectIdentifierUtilities.IdentifierPartDbToSERepresentation(objectSchema);
            }
            string objType = string.Empty;
            objType = GetObjectTypefromDB(objectName, objectSchema, ref objectStatus);

            // Only when the object is not found and bUsePublicSchema is set, the lookup is retried
            // under PUBLIC. On success the schema becomes PUBLIC, so later queries use it.
            if (string.IsNullOrEmpty(objType))
            {
                if (bUsePublicSchema)
                {
                    objType = GetObjectTypefromDB(objectName, "PUBLIC", ref objectStatus);
                    if (!string.IsNullOrEmpty(objType))
                    {
                        objectSchema = "PUBLIC";
                    }
                }
            }
            return objType;
        }

      
        /// <summary>
        /// Save Table meta data.
        /// </summary>
        /// <param name="objName">Name of the Table</param>
        /// <param name="schema">Table Schema</param>
        /// <param name="objType">Object Type-Table or View</param>
        private void SaveTableOrViewMetaData(string objName, string schema, string objType)
        {
            // Replaces the whole DataSet, which drops any tables from an earlier describe on this
            // instance.
            this.m_dsObjectMetaData = new DataSet();

            DataTable dtTableMetaData = new DataTable(OracleObjectMetaData.metaDataTableName);
            this.m_dsObjectMetaData.Tables.Add(dtTableMetaData);
            string tableType = string.Empty;
            DataTable dtGetTabType = new DataTable();

            string sql = string.Empty;
            Management.Omo.DatabaseVersion dbVersion = this.m_uilConnForQueryWindow.GetDBVersionFromMeltalinConn();

            // Tables and views use different queries to find their Kind, but both return it in a
            // Kind column.
            if(string.Equals(objType,"TABLE"))
            {
                sql = OracleObjectMetaData.m_describeSQLs.GetSQL(OracleObjectMetaData.TableType, dbVersion);
            }
            else
            {
                sql = OracleObjectMetaData.m_describeSQLs.GetSQL("VIEW_TYPE", dbVersion);
            }

            ExecuteQuery(sql, objName, schema, string.Empty, dtGetTabType);
            // The Kind is taken from the first row. With no row, tableType stays empty and no data
            // branch below runs.
            if (dtGetTabType.Rows != null && dtGetTabType.Rows.Count > 0 && DBNull.Value != dtGetTabType.Rows[0]["Kind"])
            {
                tableType = dtGetTabType.Rows[0]["Kind"].ToString();
            }     
            // Example: Kind XML with objType VIEW gives XML_VIEW. This is the value stored in the
            // TableType column and used for the layout choice.
            string viewType = tableType + '_' + objType;
            switch (tableType)
            {
                case ("RELATIONAL"):
                case ("OBJECT"):
                    List<string> dtRefTypes = new List<string>();
                    sql = OracleObjectMetaData.m_describeSQLs.GetSQL("Relational_Object_Table_View", dbVersion);

                    ExecuteQuery(sql, objName, schema, string.Empty, dtTableMetaData);

                    // COLUMN_NAME is made the primary key so that XML properties can be matched
                    // with Rows.Find. This requires column names to be unique within the result.
                    DataColumn[] pCols = new DataColumn[] { dtTableMetaData.Columns[OracleObjectMetaData.COLUMN_NAME]};
                    dtTableMetaData.PrimaryKey = pCols;
                    DataTable dtRefTabColNames = new DataTable();
                    foreach(DataRow dr in dtTableMetaData.Rows)            
                    {
                        // Collects the names of XMLTYPE columns so their schema, element and
                        // storage can be fetched in one extra query.
                        if (string.Equals((string)dr[OracleObjectMetaData.DATA_TYPE], OracleObjectMetaData.XMLTYPE))
                        {
                            dtRefTypes.Add((string)dr[OracleObjectMetaData.COLUMN_NAME]);
                        }
                    }
                    if (dtRefTypes.Count > 0)
                    {
                        StringBuilder sbCondition = new StringBuilder();
                        // Builds a quoted, comma-separated list and doubles any embedded quote.
                        // For example, A and O'B give 'A','O''B', which replaces the placeholder
                        // in the XML_Type_Props SQL.
                        for (int i = 0; i < dtRefTypes.Count; i++)
                        {
                            sbCondition.Append("'").Append(dtRefTypes[i].Replace("'", "''")).Append("'");

                            if (i < dtRefTypes.Count - 1)
                            {
                                sbCondition.Append(",");
                            }
                        }

                        sql = OracleObjectMetaData.m_describeSQLs.GetSQL("XML_Type_Props", dbVersion);
                        ExecuteQuery(sql, objName, schema, sbCondition.ToString(), dtRefTabColNames);
                    }
                    string[] colNames = new string[] { OracleObjectMetaData.XMLSCHEMA, OracleObjectMetaData.ELEMENT_NAME, OracleObjectMetaData.STORAGE_TYPE };
                    Type[] colTypes = new Type[] { typeof(string), typeof(string), typeof(string) };
                    // The three XML columns are added after the fill, so every row has them. They
                    // stay DBNull unless filled below, and FillFormatDataTable and
                    // GetXMLTypeAttributes rely on them existing.
                    CreateDataTableColumns(colNames, colTypes, dtTableMetaData);
                    foreach (DataRow drRefTypeRow in dtRefTabColNames.Rows)
                    {
                        DataRow curRow = dtTableMetaData.Rows.Find((string)drRefTypeRow[OracleObjectMetaData.COLUMN_NAME]);
                        if(curRow != null)
                        {
                            curRow[OracleObjectMetaData.XMLSCHEMA] = drRefTypeRow[OracleObjectMetaData.XMLSCHEMA];
                            curRow[OracleObjectMetaData.ELEMENT_NAME] = drRefTypeRow[OracleObjectMetaData.ELEMENT_NAME];
                            curRow[OracleObjectMetaData.STORAGE_TYPE] = drRefTypeRow[OracleObjectMetaData.STORAGE_TYPE];
                        }
                    }
                    break;
                // An XML table is queried directly. An XML view gets a single synthetic row whose
                // only column holds SYS.XMLTYPE.
                case ("XML"):
                    if(string.Equals(objType,"TABLE"))
                    {
                        sql = OracleObjectMetaData.m_describeSQLs.GetSQL("XML_Table", dbVersion);
                        ExecuteQuery(sql, objName, schema, string.Empty, dtTableMetaData);
                    }
                    else
                    {
                        CreateMetaDataTableColumns(viewType, dtTableMetaData);
                        DataRow drvTableMetaData = dtTableMetaData.NewRow();
                        drvTableMetaData[0] = "SYS.XMLTYPE";
                        dtTableMetaData.Rows.Add(drvTableMetaData);
                    }                     	
                    break;
            }
            // TableType is appended as the last column, which is where GetTableMetaDataString
            // looks for it. Only the first row receives the value.
            dtTableMetaData.Columns.Add(OracleObjectMetaData.TableType, typeof(string));
            dtTableMetaData.Rows[0][OracleObjectMetaData.TableType] = viewType;
        }


        /// <summary>
        /// Reads the synonym's target owner and name. If several rows come back, the last non-null
        /// values win.
        /// </summary>
        private void SaveSynonymMetaData(string objName, string schema, bool bPrependObjSchema, ref string objectStatus, ref string objType, ref bool bCyclic)
        {
            string synObjName = string.Empty;
            string synOwnerName = string.Empty;
            StringBuilder sbFullName = new StringBuilder();
            DataTable dtSyn = new DataTable();
            string sql = OracleObjectMetaData.m_describeSQLs.GetSQL("SYNONYM", this.m_uilConnForQueryWindow.GetDBVersionFromMeltalinConn());            
            ExecuteQuery(sql, objName, schema, string.Empty, dtSyn);
            foreach (DataRow synRow in dtSyn.Rows)
            {
                if (DBNull.Value != synRow[TABLE_NAME])
                {
                    synObjName = synRow[TABLE_NAME].ToString();
                }
                if (DBNull.Value != synRow[TABLE_OWNER])
                {
                    synOwnerName = synRow[TABLE_OWNER].ToString();
                }

            }
            // The OWNER.NAME key records each visited target. Seeing a key again sets bCyclic and
            // stops, which ends loops such as A to B and back to A.
            sbFullName.Append(synOwnerName).Append(".").Append(synObjName);
            if (!this.m_SynBaseObjNames.Contains(sbFullName.ToString()))
            {
                this.m_SynBaseObjNames.Add(sbFullName.ToString());
                // Recurses with conversion off and the PUBLIC fallback on, passing the same ref
                // outputs so that the target's type and status reach the caller.
                this.SaveObjectMetaData(synObjName, synOwnerName, false, true, bPrependObjSchema, ref objectStatus, ref objType, ref bCyclic);
            }
            else
            {
                bCyclic = true;
            }

        }

        /// <summary>
        /// Save Stored procedure and Package meta data.
        /// </summary>
        /// <param name="objName">Name of the stored proc or Package</param>
        /// <param name="objType">Stored Proc or Package or Function</param>
        private void SaveSPOrPackageMetaData(string objName, string objType, string schema)
        {
            // Adds the argument table to the existing DataSet rather than replacing it.
            DataTable dtTable = new DataTable(OracleObjectMetaData.metaDataTableName);
            this.m_dsObjectMetaData.Tables.Add(dtTable);
            DataTable dtPackageMethods = null;
            string objFilter = string.Empty;
            string sql = string.Empty;

            // For a package, its methods are listed first with an OBJECT_NAME filter, and then the
            // arguments are filtered on PACKAGE_NAME. Standalone procedures and functions filter
            // their arguments on OBJECT_NAME.
            if (string.Equals(objType, "PACKAGE"))
            {
                // Get the methods declared in the package.
                sql = OracleObjectMetaData.m_describeSQLs.GetSQL("PACKAGEMETHODS", this.m_uilConnForQueryWindow.GetDBVersionFromMeltalinConn());
                objFilter = OracleObjectMetaData.WHERE + OracleObjectMetaData.OBJECT_NAME + OracleObjectMetaData.BIND_NAME;
                dtPackageMethods = new DataTable();
                ExecuteQuery(sql, objName, schema, objFilter, dtPackageMethods);
                objFilter = OracleObjectMetaData.WHERE + OracleObjectMetaData.PACKAGE_NAME + OracleObjectMetaData.BIND_NAME;
            }
            else
            {
                objFilter = OracleObjectMetaData.WHERE + OracleObjectMetaData.OBJECT_NAME + OracleObjectMetaData.BIND_NAME;
            }

            // Get the arguments of all methods.
            sql = OracleObjectMetaData.m_describeSQLs.GetSQL("METHODSARGS", this.m_uilConnForQueryWindow.GetDBVersionFromMeltalinConn());
            ExecuteQuery(sql, objName, schema, objFilter, dtTable);

            // Package methods that have no argument rows get a placeholder row with owner, name
            // and id but no type. This lets the formatter still list them as a procedure line.
            if (dtPackageMethods != null)
            {
                // Add the package methods that have no argument rows.
                DataView dvArguments = dtTable.DefaultView;
                // The view must be sorted on SUBPROGRAM_ID before Find can search it. Find returns
                // a negative index when the id is absent.
                dvArguments.Sort = OracleObjectMetaData.SUBPROGRAM_ID;
                DataRow drNew;
                foreach (DataRow drMethod in dtPackageMethods.Rows)
                {
                    if (dvArguments.Find((decimal)drMethod[SUBPROGRAM_ID]) < 0)
                    {
                        drNew = dtTable.NewRow();
                        drNew["OWNER"] = drMethod["OWNER"];
                        drNew[OBJECT_NAME] = drMethod[PROCEDURE_NAME];
                        drNew[PACKAGE_NAME] = drMethod[OBJECT_NAME];
                        drNew[SUBPROGRAM_ID] = drMethod[SUBPROGRAM_ID];
                        dtTable.Rows.Add(drNew);
                    }
                }
                // This final sort is what ToTable in GetSPOrPackageMetaDataString follows, so
                // packaged subprograms print by name and then by id.
                dtTable.DefaultView.Sort = "OBJECT_NAME, SUBPROGRAM_ID";
            }
        }
        #region UDT Methods

        /// <summary>
        /// Save MetaData of the User Defined Type.
        /// </summary>
        /// <param name="objName">Name of the User Defined Type</param>
        /// <param name="schema">User Defined type Schema</param>
        private void SaveUDTMetaData(string objName, string schema)
        {
            // Saves the basic row, attributes, method parameters and method signatures of an
            // object type. The Assert only checks the connection in debug builds.
            Debug.Assert(m_uilConnForQueryWindow != null, "ConnInfo value not set for the DescribeRuleLink");
            DataTable dtTable = new DataTable(OracleObjectMetaData.metaDataTableName);
            this.m_dsObjectMetaData.Tables.Add(dtTable);
            bool bComplete = true;
            string sql = string.Empty;
            m_uilConnForQueryWindow.GetDBVersionFromMeltalinConn();
            sql = OracleObjectMetaData.m_describeSQLs.GetSQL("UDTYPE_BASIC", this.m_uilConnForQueryWindow.GetDBVersionFromMeltalinConn());
            ExecuteQuery(sql, objName, schema, string.Empty, dtTable);
            
            // A YES in INCOMPLETE on any basic row stops the attribute and method queries.
            foreach (DataRow drIter in dtTable.Rows)
            {
                if (string.Equals(drIter[OracleObjectMetaData.INCOMPLETE].ToString(), "YES"))
                {
                    bComplete = false;
                    break;
                }
            }
            if (bComplete)
            {
                DataTable dtAttributes = new DataTable(OracleObjectMetaData.UDTAttributesMetaDataTableName);
                sql = OracleObjectMetaData.m_describeSQLs.GetSQL("UDT_ATTRIBUTE", this.m_uilConnForQueryWindow.GetDBVersionFromMeltalinConn());
                ExecuteQuery(sql, objName, schema, string.Empty, dtAttributes);
                m_dsObjectMetaData.Tables.Add(dtAttributes);

                // Defning the UDT methods meta data table.
                DataTable dtMethods = new DataTable(OracleObjectMetaData.methodMetaDataTableName);
                sql = OracleObjectMetaData.m_describeSQLs.GetSQL("UDT_METHODS", this.m_uilConnForQueryWindow.GetDBVersionFromMeltalinConn());
                ExecuteQuery(sql, objName, schema, string.Empty, dtMethods);
                DataTable dtMethodsSignature = new DataTable(OracleObjectMetaData.methodSignatureTableName);
                string methodFilter = string.Empty;
                
                // The distinct method numbers are taken before the table is added to the DataSet.
                // The signature rows below are built in this sorted order.
                SortedDictionary<decimal, string> methods = GetAllUDTMethods(dtMethods);
                m_dsObjectMetaData.Tables.Add(dtMethods);
                // The signature table is created and added only when at least one method exists,
                // so its absence tells the formatter to print no methods.
                if (methods.Count > 0)
                {
                    CreateMetaDataTableColumns(OracleObjectMetaData.methodSignatureTableName, dtMethodsSignature);
                    DataTable dtmethodResults = new DataTable();
                    sql = OracleObjectMetaData.m_describeSQLs.GetSQL("UDT_METHOD_RESULTS", this.m_uilConnForQueryWindow.GetDBVersionFromMeltalinConn());
                    ExecuteQuery(sql, objName, schema, string.Empty, dtmethodResults);
                    foreach(decimal methodNo in methods.Keys)
                    {
                        methodFilter = string.Format("METHOD_NO = {0}", methodNo);
                        DataRow[] drUDTMetaRow = dtMethods.Select(methodFilter, "METHOD_NO ASC");
                        DataRow drUDTMethodSign = dtMethodsSignature.NewRow();
                        drUDTMethodSign[METHOD_NO] = methodNo;
                        drUDTMethodSign[MethodName] = methods[methodNo];
                        
                        // The first parameter row of each method decides whether it is static:
                        // without a leading SELF, the method is marked STATIC.
                        if (!string.Equals(drUDTMetaRow[0][param_name].ToString(), "SELF"))
                        {
                            drUDTMethodSign[Static] = "STATIC";
                        }
                        drUDTMethodSign[Method_Attribute] = drUDTMetaRow[0][METHOD_TYPE];
                        // A positive RESULTS count marks the method as a FUNCTION, and its result
                        // type is copied from the first matching UDT_METHOD_RESULTS row. Otherwise
                        // the method is marked PROCEDURE with no result.
                        if (DBNull.Value != drUDTMetaRow[0][RESULTS] && (decimal)drUDTMetaRow[0][RESULTS] > 0)
                        {
                            // Method has a return type.
                            drUDTMethodSign[MethodType] = "FUNCTION";

                            // Method Result.
                            if (dtmethodResults != null)
                            {
                                DataRow[] dtMetaMethodResults = dtmethodResults.Select(methodFilter, "METHOD_NO ASC");
                                if (dtMetaMethodResults != null && dtMetaMethodResults[0] != null)
                                {
                                    drUDTMethodSign[RESULT_TYPE_NAME] = dtMetaMethodResults[0][RESULT_TYPE_NAME];
                                    drUDTMethodSign[RESULT_TYPE_MOD] = dtMetaMethodResults[0][RESULT_TYPE_MOD];
                                    drUDTMethodSign[RESULT_TYPE_OWNER] = dtMetaMethodResults[0][RESULT_TYPE_OWNER];
                                }
                            }
                        }
                        else
                        {
                            drUDTMethodSign[MethodType] = "PROCEDURE";
                        }
                        dtMethodsSignature.Rows.Add(drUDTMethodSign);
                    }
                    m_dsObjectMetaData.Tables.Add(dtMethodsSignature);
                }
            }
        }

        #endregion UDT Methods

        #region CreateDataTableColumns

        /// <summary>
        /// Create the DataTable Columns for the Meta-data based on the object type.
        /// </summary>
        /// <param name="colNames">ColumnNames</param>
        /// <param name="colTypes">Column Types.</param>
        /// <param name="dt">DataTable objectMetaData.</param>
        public void CreateDataTableColumns(string[] colNames, Type[] colTypes, DataTable dt)
        {
            // When either array is null, no columns are added. colTypes must be at least as long
            // as colNames. Every column defaults to DBNull, so rows created with NewRow have
            // DBNull in any cell that is not set.
            if (colNames != null && colTypes != null)
            {
                DataColumn[] colColumns1 = new DataColumn[colNames.Length];
                for (int i = 0; i < colNames.Length; i++)
                {
                    colColumns1[i] = new DataColumn(colNames[i], colTypes[i]);
                    colColumns1[i].DefaultValue = DBNull.Value;
                }
                dt.Columns.AddRange(colColumns1);
            }
        }

        /// <summary>
        /// Create the DataTable Columns for the Meta-data based on the object type.
        /// </summary>
        /// <param name="type">Object Type</param>
        /// <param name="dtMetaDataTable">DataTable objectMetaData.</param>
        private void CreateMetaDataTableColumns(string type, DataTable dtMetaDataTable)
        {
            string[] colNames = null;
            Type[] colTypes = null;
            // Only XML_VIEW and the method signature table have column sets here. Any other value
            // passes nulls, and no columns are added.
            switch (type)
            {
                case (XML_VIEW):
                    colNames = new string[] { ViewType };
                    colTypes = new Type[] { typeof(string) };
                    break;
                case (methodSignatureTableName):
                    colNames = new string[] { METHOD_NO, OracleObjectMetaData.Static, OracleObjectMetaData.Method_Attribute, MethodType, MethodName, RESULT_TYPE_NAME, RESULT_TYPE_MOD, RESULT_TYPE_OWNER };
                    colTypes = new Type[] { typeof(decimal), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) };
                    break;
            }
            CreateDataTableColumns(colNames, colTypes, dtMetaDataTable);
        }

        /// <summary>
        /// Create a dataTable to holds the format needed for each column.
        /// </summary>
        /// <param name="dtformatTable">DataTable to hold format data</param>
        private void CreateFormatDataTableColumns(DataTable dtformatTable)
        {
            // The column order name, null and type matches headFormatters indices 0, 1 and 2 in
            // the table and attribute layouts. The single row starts at each title's length.
            string[] colFormatData = new string[] { colHeaderName, colHeaderNull, colHeaderType};
            Type[] colTypesFormatData = new Type[] { typeof(int), typeof(int), typeof(int) };
            CreateDataTableColumns(colFormatData, colTypesFormatData, dtformatTable);
            DataRow dr = dtformatTable.NewRow();
            for (int i = 0; i < colFormatData.Length; i++)
            {
                dr[i] = colFormatData[i].Length;
            }
            dtformatTable.Rows.Add(dr);
        }

        #endregion CreateDataTableColumns
        #endregion Private Methods
        #region Private Fields
        /// <summary>
        /// These resource strings are both the printed header titles and the column names of the
        /// width tables. They must therefore be distinct within each table, as DataTable column
        /// names must be unique.
        /// </summary>
        private static string colHeaderNull = OracleSVCRes.GetString(OracleRESStr.Null2);
        private static string colHeaderArgName = OracleSVCRes.GetString(OracleRESStr.ArgumentName);
        private static string colHeaderInOut = OracleSVCRes.GetString(OracleRESStr.Property_ParameterInOut_DisplayName);
        private static string colHeaderType = OracleSVCRes.GetString(OracleRESStr.CaptionType2);
        private static string colHeaderDefault = OracleSVCRes.GetString(OracleRESStr.Default2);
        private static string colHeaderName = OracleSVCRes.GetString(OracleRESStr.CaptionName);
        #endregion Private Fields
    }

}
