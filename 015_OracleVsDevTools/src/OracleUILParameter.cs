/*
 * Base class for parameters that are shown and bound, holding the state shared by the database and
 * PL/SQL parameter classes: name, direction, in and out values, default-value flags, ordinal and
 * the ref cursor flag. ParamType and ParameterTypeForDisplay are left for subclasses to override.
 * Two static helpers work around an execution. SetOracleParamSizeAndValue prepares a provider
 * parameter beforehand by sizing text and binary outputs and turning hex text into bytes for Blob
 * and Raw inputs. GetDataSetFromOracleRefCursor turns a returned cursor into a two-table DataSet
 * of schema and string-typed rows. The remaining helpers convert directions to and from localized
 * text, truncate long values for display, and compare two parameters field by field.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.Data;
using System.Data.Common;
using Oracle.Management.Omo;
using System.Text;



namespace Oracle.VsDevTools
{
    #region OracleParameter Superclass
    public class OracleUILParameter
    {
        internal List<XmlElement> MELTALINConfigHeader
        {
            get;
            set;
        }

        internal List<XmlElement> MELTALINConfigMetaData
        {
            get;
            set;
        }

        internal bool ODPconfigGenerated
        {
            get;
            set;
        }

        public OracleUILParameter() 
        {
            MELTALINConfigHeader = null;
            MELTALINConfigMetaData = null;
            ODPconfigGenerated = false;

        }

        #region Constants

        /// <summary>
        /// Length cap shared by ConvertStringtoDisplay and by the output buffer size chosen for
        /// database versions below 120.
        /// </summary>
        private const int MaxdisplaySize = 4000;

        #endregion //Constants

        #region Members

        /// <summary>
        /// Names of the two tables in the DataSet built by GetDataSetFromOracleRefCursor: the
        /// copied schema and the string-typed rows.
        /// </summary>
        internal const string OracleRefCursorsSchemaTableName = "TableSchema";
        internal const string OracleRefCursorsDataTableName = "Tabledata";
        protected string m_paramName;
        protected ParameterDirection m_paramDirection;
        private object m_paramOutValue;
        private object m_paramInValue;
        protected object m_paramDefaultValue = null;
        private bool m_useDefaultValueForBinding;
        private bool m_bReturnValue;
        protected bool m_isRefCursor;

        private bool m_hasDefaultValue;
        /// <summary>
        /// Display text for a database null, built once by the static constructor below as the
        /// localized NULL word wrapped in angle brackets. GetDataSetFromOracleRefCursor puts it in
        /// place of DBNull cells.
        /// </summary>
        internal static string NullStr;
        

        #endregion //Members

        
        static OracleUILParameter()
        {            
            StringBuilder sb = new StringBuilder();

            sb.Append("<");
            sb.Append(OracleSVCRes.GetString(OracleRESStr.NULL));
            sb.Append(">");

            NullStr = sb.ToString();
        }   
        
        #region Properties

        internal ParameterDirection ParameterDirection
        {
            set { m_paramDirection = value; }
            get { return m_paramDirection; }
        }

        internal string Name
        {
            get
            {
                return m_paramName;
            }
        }

        public virtual int ParamType
        {
            get;
            set;
        }

        internal bool IsReturnValue
        {
            get
            {
                return m_bReturnValue;
            }
        }

        internal object OutValue
        {
            set { m_paramOutValue = value; }
            get { return m_paramOutValue; }
        }

        internal object InValue
        {
            set { m_paramInValue = value; }
            get { return m_paramInValue; }
        }

        internal bool UseDefaultValueForBinding
        {
            set { m_useDefaultValueForBinding = value; }
            get { return m_useDefaultValueForBinding; }
        }        

        internal decimal Ordinal
        {
            get;
            set;
        }

        /// <summary>
        /// Subclasses narrow this answer; the setter ignores any value assigned, so the base always
        /// reports true.
        /// </summary>
        public virtual bool IsSupportedType
        {
            get
            {
                return true;
            }
            set { }
        }

        /// <summary>
        /// False in the base. The PL/SQL subclass overrides it to return its m_isRefCursor flag.
        /// </summary>
        internal virtual bool IsRefCursor
        {
            get
            {
                return false;
            }
        }

        internal bool HasDefaultValue
        {
            get
            {
                return m_hasDefaultValue;
            }
            set
            {
                m_hasDefaultValue = value;
            }
        }        

        #endregion //Properties

        #region Methods
        
        #region SetOracleParamSizeAndValue

        /// <summary>
        /// Prepares a provider parameter before execution in two independent steps, so an
        /// InputOutput parameter can be affected by both. Output-capable string or binary
        /// parameters get a buffer size. Input-capable Blob or Raw parameters have their hex text
        /// replaced by bytes.
        /// </summary>
        public static void SetOracleParamSizeAndValue(DbParameter orclParam, DbConnection conn, DatabaseVersion dbVersion)
        {
            if (orclParam.Direction == ParameterDirection.Output 
                || orclParam.Direction == ParameterDirection.InputOutput
                || orclParam.Direction == ParameterDirection.ReturnValue)
            {
                // DbType 0 is AnsiString. Together with the fixed-length and Unicode string types
                // and Binary, these are the types that get an explicit buffer size; other types
                // keep whatever size they had.
                if (     (int)orclParam.DbType == 0 
                         || orclParam.DbType == DbType.AnsiStringFixedLength
                         || orclParam.DbType == DbType.String
                         || orclParam.DbType == DbType.StringFixedLength
                         || orclParam.DbType == DbType.Binary)
                {
                    // The version is compared as its underlying int: below 120 the buffer is
                    // MaxdisplaySize (4000), otherwise 32767.
                    if ((int)dbVersion < 120)
                    {
                        orclParam.Size = OracleUILParameter.MaxdisplaySize;
                    }
                    else
                    {
                        orclParam.Size = 32767;
                    }
                }
            }

            if (orclParam.Direction == ParameterDirection.Input
                || orclParam.Direction == ParameterDirection.InputOutput)
            {
                // The Blob and Raw test uses the provider's own type name for the parameter, not
                // its DbType.
                DbProvider provider = DbProvider.GetInstance(conn);
                string dbTypeName = provider.GetParameterProviderDbTypeName(orclParam);
                if (dbTypeName.Equals("Blob") || dbTypeName.Equals("Raw"))
                {
                    // A DBNull value is left unchanged; any other value is read through ToString
                    // as hex text.
                    if (orclParam.Value != System.DBNull.Value)
                    {
                        String hexString = orclParam.Value.ToString();
                        // Integer division drops an odd trailing digit: "0AFF" gives {0x0A, 0xFF},
                        // while "ABC" gives only {0xAB}. A pair that is not hex makes Byte.Parse
                        // throw a FormatException, which leaves this method.
                        byte[] bytes = new byte[hexString.Length / 2];
                        for (int i = 0; i < bytes.Length; i++)
                        {
                            // Each pair of hex characters represents one byte of
                            // binary data.
                            string oneByte = hexString.Substring(i * 2, 2);
                            bytes[i] = Byte.Parse(oneByte, NumberStyles.HexNumber);
                        }
                        orclParam.Value = bytes;
                    }
                }
            }
        }

        #endregion //SetOracleParamSizeAndValue

        #region GetParamOutValue

        /// <summary>
        /// The base returns null. The PL/SQL subclass overrides this to read the executed value
        /// back.
        /// </summary>
        public virtual object GetParamOutValue(DbParameter orclparam,DbConnection conn)
        {
            return null;
        }

        #endregion //GetParamOutValue

        #region GetDataSetFromOracleRefCursor

        /// <summary>
        /// Returns null for a null cursor, or when the provider gives no reader for it. Otherwise
        /// it returns a DataSet holding the copied schema under TableSchema and a Tabledata table
        /// with one read-only string column per schema row, filled by reading the cursor to its
        /// end.
        /// </summary>
        internal static DataSet GetDataSetFromOracleRefCursor(object oracleRefCursor, DbConnection conn)
        {
            DbProvider provider = DbProvider.GetInstance(conn);

            DataSet bResult = null;
            if (oracleRefCursor != null)
            {
                //Create a new DataReader from the RefCursor object
                DbDataReader myOracleDataReader = provider.GetDataReaderFromRefCursor(oracleRefCursor);
                if (myOracleDataReader == null)
                    return null;

                // Create a new dataset with strict case
                bResult          = new DataSet();
                // Makes string comparisons and table lookups inside this DataSet respect case.
                bResult.CaseSensitive = true;

                //Get the Schema information of variable, column names , datatype etc
                DataTable tableTmp  = provider.GetSchemaTableEx(myOracleDataReader);
                DataTable schTable = new DataTable();
                // Copy gives a detached table that can be added to this DataSet, since a DataTable
                // can belong to only one DataSet. The empty table created just above is replaced.
                schTable = tableTmp.Copy();
                schTable.TableName = OracleRefCursorsSchemaTableName;

                //Add the schema information in to the BResult DataSet
                bResult.Tables.Add(schTable);

                //Add a new datatable into the existing Bresult

                DataTable dataT = bResult.Tables.Add();
                dataT.TableName = OracleRefCursorsDataTableName;

                //Extract the Schema information and add to newly created table
                for (int i = 0, cols = schTable.Rows.Count; i < cols; i++)
                {
                    DataColumn column = new DataColumn();
                    // Each column is named by its schema row's ColumnName entry. Two rows with the
                    // exact same name would make Columns.Add throw a DuplicateNameException.
                    column.ColumnName = schTable.Rows[i]["ColumnName"] as string;
                    //All columns are of datatype string
                    column.DataType = typeof(string);
                    column.ReadOnly = true;
                    dataT.Columns.Add(column);
                }

                DataRow dRow = null;

                string colName = String.Empty;

                // Reads the cursor forward until it is exhausted, building one DataRow per record.
                while (myOracleDataReader.Read())
                {
                    //Create a new datarow
                    dRow = dataT.NewRow();

                    //Iterate through each column in the datareader
                    for (int i = 0; i < myOracleDataReader.FieldCount; i++)
                    {
                        try
                        {
                            //Passing the DB Providers value rather than trying to convert
                            //to dotnet as we do not have any information to convert back.
                            object obj = provider.ConvertToValueFromOracleType(provider.GetDbProviderValue(myOracleDataReader, i));

                            // A null field is stored as the NullStr marker text, so the string
                            // cell holds visible text rather than DBNull.
                            if (obj is System.DBNull)
                                obj = OracleUILParameter.NullStr;

                            //Retrieve the Col Name
                            colName = schTable.Rows[i]["ColumnName"] as string;

                            //Add the result into the DataRow
                            dRow[colName] = obj;
                        }
                        catch (InvalidCastException ice)
                        {
                            // A field that fails conversion is logged and skipped. Its cell keeps
                            // the column default, and the rest of the row is still filled and
                            // added.
                            OracleUILGlobal.WriteToVsActivityLog(
                                OracleVSTraceMsgType.EXCEPTION,
                                "OracleUILTextQueryResult.FormatField",
                                "Exception when doing type-specific formatting to display " +
                                "the results. InvalidCast Exception. ",
                                0,
                                ice);

                        }
                        catch (Exception e)
                        {
                            OracleUILGlobal.WriteToVsActivityLog(
                                OracleVSTraceMsgType.EXCEPTION,
                                "OracleUILTextQueryResult.FormatField",
                                "Exception when doing type-specific formatting to display " +
                                "the results. Generic Exception. ",
                                0,
                                e);

                        }
                    }

                    //Add the newly created row to the Datatable
                    if (dRow != null)
                        dataT.Rows.Add(dRow);
                }

                //Save any changes
                bResult.AcceptChanges();
            }

            // Null when the cursor or its reader was null. Otherwise AcceptChanges has already
            // marked every added row Unchanged.
            return bResult;
        }

        #endregion //GetDataSetFromOracleRefCursor

        #endregion //Methods

        #region OracleParameter Display Helper functions

        /// <summary>
        /// Text longer than 4000 characters is cut to its first 4000; shorter text is returned
        /// whole. A null argument throws a NullReferenceException.
        /// </summary>
        public static string ConvertStringtoDisplay(string aa)
        {
            if (aa.Length > MaxdisplaySize)
            {
                return aa.Substring(0, MaxdisplaySize);
            }

            return aa.ToString();

        }


        public virtual string ParameterTypeForDisplay
        {
            get;
            set;
        }
        public static string GetOracleParamDirectionForDisplay(ParameterDirection paramDirection, bool bImplicitResult)
        {

            // Starts with the InputOutput text, which is what a direction outside the listed cases
            // returns.
            string paramaeterDirection = OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionInputOutput);

            // The implicit-result flag takes precedence over the direction, whatever the direction
            // is.
            if (bImplicitResult)
            {
                paramaeterDirection = OracleSVCRes.GetString(OracleRESStr.ImplicitResult);
            }
            else
            {
                switch (paramDirection)
                {
                    case ParameterDirection.Input:
                        paramaeterDirection = OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionInput);
                        break;

                    case ParameterDirection.Output:
                        paramaeterDirection = OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionOutput);
                        break;

                    case ParameterDirection.InputOutput:
                        paramaeterDirection = OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionInputOutput);
                        break;

                    case ParameterDirection.ReturnValue:
                        paramaeterDirection = OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionReturnValue);
                        break;
                    default:
                        break;
                }
            }
            return paramaeterDirection;
        }

        /// <summary>
        /// Reverses GetOracleParamDirectionForDisplay by comparing against the same localized
        /// strings. Any other text, including the return-value or implicit-result captions, maps to
        /// Output.
        /// </summary>
        public static ParameterDirection GetOracleParameterDirection(string strparamDirection)
        {
            ParameterDirection oraclepararmDirection = ParameterDirection.Input;

            if (strparamDirection == OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionInput))
            {
                oraclepararmDirection = ParameterDirection.Input;
            }

            else if (strparamDirection == OracleSVCRes.GetString(OracleRESStr.EnumParameterDirectionInputOutput))
            {
                oraclepararmDirection = ParameterDirection.InputOutput;
            }

            else
            {
                oraclepararmDirection = ParameterDirection.Output;
            }

            return oraclepararmDirection;
        }

        #endregion

        #region

        /// <summary>
        /// Two parameters match when name (a case-sensitive, culture-aware compare), direction,
        /// default flag and int type code all agree. Ordinal and values are ignored, and a null
        /// parameter argument throws.
        /// </summary>
        internal static bool CheckForEquality(OracleUILParameter srcParam, OracleUILParameter tgtParam)
        {
            if (String.Compare(tgtParam.Name, srcParam.Name) == 0 
                && tgtParam.m_paramDirection == srcParam.m_paramDirection
                && tgtParam.HasDefaultValue == srcParam.HasDefaultValue
                && tgtParam.ParamType == srcParam.ParamType)
            {
                return true;
            }
            return false;
        }
        #endregion //

    }
    #endregion
}
