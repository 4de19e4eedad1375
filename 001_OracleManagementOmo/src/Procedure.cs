/*
 * Models an Oracle REF column constraint, a check constraint and an ADDM advisor action, and turns
 * column and PL/SQL data type descriptions into SQL type text. RefConstraint keeps two attribute
 * sets: the current values the public setters change, and a snapshot of the database values that
 * SaveDBAttributes and CloneAttributes fill before the first edit. DoRefresh queries ALL_REFS and
 * either refills the current set or removes the constraint from its parent table and throws.
 * Failures are reported through OmoException, whose messages can come from an embedded resource
 * table keyed by error code. ADDMTaskAction is filled from a data reader, then previews or runs
 * the first SQL its generator returns.
 */
using System;
using System.Text;
using System.Collections;
using System.Data;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Oracle.DataAccess.Client;

namespace Oracle.Management.Omo
{
    ///<summary>
    /// This class represents a reference constraint defined on 
    /// a table.
    ///</summary>
    public class RefConstraint : ConstraintBase
    {
        #region private variables
        /// <summary>
        /// Filled only from the OBJECT_ID_TYPE column in FillRefConstraintAttrs, from
        /// SetObjectIDType, or by Clone; there is no public setter.
        /// </summary>
        private OIDType m_objectIDType;
        /// <summary>
        /// Null until SaveDBAttributes or CloneAttributes fills it; DoRefresh sets it back to null
        /// once the database values have been reloaded.
        /// </summary>
        internal RefConstraintAttributes m_dbRefConstAttrs;      //snapshot of original attributes
        internal RefConstraintAttributes m_currRefConstAttrs;    //current attributes which are modified

        /// <summary>
        /// Plain value holder for the REF-specific settings, so one instance can serve as the
        /// current values and another as the database snapshot.
        /// </summary>
        internal class RefConstraintAttributes
        {
            internal bool m_isScoped = false;
            /// <summary>
            /// WithRowID and IsScoped start as opposites (true and false), and both public setters
            /// keep them that way.
            /// </summary>
            internal bool m_withRowID = true;//default is true
            internal string m_tableName = String.Empty;
            internal string m_scopeTableOwner = String.Empty;
            internal string m_scopeTableName = String.Empty;

            internal RefConstraintAttributes(){}

            /// <summary>
            /// Copies all five fields into a new instance, so a snapshot or a cloned constraint
            /// never shares an attributes object with its source.
            /// </summary>
            internal RefConstraintAttributes Clone()
            {
                RefConstraintAttributes clonedRefConstAttrs = new RefConstraintAttributes();
                clonedRefConstAttrs.m_isScoped = m_isScoped;
                clonedRefConstAttrs.m_scopeTableName = m_scopeTableName;
                clonedRefConstAttrs.m_scopeTableOwner = m_scopeTableOwner;
                clonedRefConstAttrs.m_tableName = m_tableName;
                clonedRefConstAttrs.m_withRowID = m_withRowID;
                return clonedRefConstAttrs;
            }
        }
        #endregion private variables

        #region constructor and destructor
        /// <summary>
        /// Public Constructor
        /// </summary>
        /// <param name="table"></param>
        public RefConstraint(TableViewBase table)
            : base(table, TypeOfDatabaseObject.RefConstraint)
        {
            // Only the current set is created here; the database snapshot stays null until a
            // setter or CloneAttributes fills it.
            m_currRefConstAttrs = new RefConstraintAttributes();
            // The table name is read once from the parent at construction; nothing in this class
            // updates it later.
            m_currRefConstAttrs.m_tableName = m_parent.m_name;
            m_type = ConstraintType.Ref;
        }

        #endregion constructor and destructor

        #region public methods

        /// <summary>
        /// Gets or sets the withRowID property for a ref constraint.
        /// </summary>
        public bool WithRowID
        {
            get
            {
                return m_currRefConstAttrs.m_withRowID;
            }
            set
            {
                // Setting the value it already has does nothing, so it takes no snapshot and does
                // not mark the object Modified.
                if (m_currRefConstAttrs.m_withRowID != value)
                {
                    //save the db attributes
                    SaveDBAttributes(InternalObjectState.Modified);
                    // SaveDBAttributes has already run at this point, so it saw the attributes as
                    // they were before this change.
                    m_currRefConstAttrs.m_withRowID = value;
                    // WITH ROWID and SCOPED are kept mutually exclusive: for example, WithRowID =
                    // false also sets IsScoped to true.
                    m_currRefConstAttrs.m_isScoped = !value;
                }
            }
        }

        /// <summary>
        /// Returns the table name over which the constraint is defined.
        /// </summary>
        public string TableName
        {
            get
            {
                return m_currRefConstAttrs.m_tableName;
            }
        }

        /// <summary>
        /// Gets or sets the isScoped property for a ref constraint.
        /// </summary>
        public bool IsScoped
        {
            get
            {
                return m_currRefConstAttrs.m_isScoped;
            }
            set
            {
                if (m_currRefConstAttrs.m_isScoped != value)
                {
                    //save the db attributes
                    SaveDBAttributes(InternalObjectState.Modified);
                    m_currRefConstAttrs.m_isScoped = value;
                    // Mirror of the WithRowID setter: IsScoped = true forces WithRowID to false,
                    // and false forces it to true.
                    m_currRefConstAttrs.m_withRowID = !value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the scope table owner for a ref constraint.
        /// </summary>
        public string ScopeTableOwner
        {
            get
            {
                return m_currRefConstAttrs.m_scopeTableOwner;
            }
            set
            {
                // The check compares the raw input with the stored value, which has already been
                // formatted by DBFormattedString.
                if (m_currRefConstAttrs.m_scopeTableOwner != value)
                {
                    //save the db attributes
                    SaveDBAttributes(InternalObjectState.Modified);
                    // A null owner is stored as String.Empty, so the getter never returns null.
                    if (value == null)
                    {
                        m_currRefConstAttrs.m_scopeTableOwner = String.Empty;
                        return;
                    }
                    // The case is handled according to the connection's PreserveCase setting
                    // before the value is stored.
                    m_currRefConstAttrs.m_scopeTableOwner = Utils.DBFormattedString(value,m_conn.PreserveCase);
                }
            }
        }

        /// <summary>
        /// Gets or sets the scope table name for a ref constraint.
        /// </summary>
        public string ScopeTableName
        {
            get
            {
                return m_currRefConstAttrs.m_scopeTableName;
            }
            set
            {
                if (m_currRefConstAttrs.m_scopeTableName != value)
                {
                    //save the db attributes
                    SaveDBAttributes(InternalObjectState.Modified);
                    if (value == null)
                    {
                        // As with the owner, a null scope table name is stored as String.Empty.
                        m_currRefConstAttrs.m_scopeTableName = String.Empty;
                        return;
                    }
                    m_currRefConstAttrs.m_scopeTableName = Utils.DBFormattedString(value,m_conn.PreserveCase);
                }
            }
        }

        
        /// <summary>
        /// Gets the object id type for a ref constraint.
        /// </summary>
        public OIDType ObjectIDType
        {
            get
            {
                return m_objectIDType;
            }
        }
        #endregion public methods

        #region protected and internal methods
        /// <summary>
        /// Refreshes this object's state with the database state
        /// If the parent object is in ModifiedState and this object
        /// has been dropped then this object's state will only change
        /// to Dropped state when the parent is applied.
        /// </summary>
        protected override void DoRefresh()
        {
            //This object should be InDatabase
            if (m_state == ObjectState.NotInDatabase || !m_isInitialized)
                throw new InvalidOperationException();

            // OracleException raised during the query is wrapped in OmoException below; the other
            // exceptions in this block reach the caller unchanged.
            try
            {

                // These values bind by name to the :PARENTNAME, :NAME and :OWNERSCHEMA
                // placeholders in the query text below.
                ArrayList paramArray = new ArrayList();

                paramArray.Add(new OracleParameter("PARENTNAME",
                    OracleDbType.Varchar2, m_parent.m_name, ParameterDirection.Input));

                paramArray.Add(new OracleParameter("NAME",
                    OracleDbType.Varchar2, m_name, ParameterDirection.Input));

                paramArray.Add(new OracleParameter("OWNERSCHEMA",
                    OracleDbType.Varchar2, m_parent.m_ownerSchema, ParameterDirection.Input));

                // ALL_REFS has one row per REF column, so the constraint's name is the REF column
                // name (aliased CONSTRAINT_NAME) and the row is matched by table, column and
                // owner.
                string strSql = "SELECT\r\n" +
										
                    "                        COLUMN_NAME AS CONSTRAINT_NAME,\r\n" +
                    "                        OWNER AS CONSTRAINT_OWNER,\r\n" +
												"\t\t\t\t\t\t\t\t\t\t\t\tWITH_ROWID,\r\n" +
												"\t\t\t\t\t\t\t\t\t\t\t\tIS_SCOPED,\r\n" +
												"\t\t\t\t\t\t\t\t\t\t\t\tSCOPE_TABLE_OWNER,\r\n" +
												"\t\t\t\t\t\t\t\t\t\t\t\tSCOPE_TABLE_NAME,\r\n" +
												"\t\t\t\t\t\t\t\t\t\t\t\tOBJECT_ID_TYPE\r\n" +
												"\t\t\t\t\t\t\t\t\t\t\t\tFROM ALL_REFS\r\n" +
												"\t\t\t\t\t\t\t\t\t\t\t\tWHERE TABLE_NAME = :PARENTNAME\r\n" +
												"\t\t\t\t\t\t\t\t\t\t\t\tAND COLUMN_NAME= :NAME\r\n" +
												"\t\t\t\t\t\t\t\t\t\t\t\tAND OWNER = :OWNERSCHEMA";

                // The reader and the parameters are released by hand after the loop, not with a
                // using block.
                OracleDataReader dataReader = Utils.Execute(m_conn, strSql, paramArray, true, false, null);
                int recordCount = 0;
                // The current name and owner are captured before the read, because
                // FillRefConstraintAttrs overwrites m_name and m_ownerSchema and the parent's hash
                // is keyed by the old pair.
                string exName = this.m_name;
                string exOwner = this.m_ownerSchema;

                // Each row overwrites the same fields, so if several rows matched, the last one
                // read would win.
                while (dataReader.Read())
                {
                    recordCount++;
                    //should allways come inside the while loop.
                    //IOW should allways have at least one row
                    FillRefConstraintAttrs(dataReader);

                    m_isInitialized = true;
                }//while

                dataReader.Close();
                dataReader.Dispose();
                // The parameters are disposed only after the reader that used them has been
                // closed.
                Utils.DisposeParamArray(paramArray);

                // No row means the REF column no longer exists in the database.
                if (recordCount == 0)
                {
                    //Invalidate this instance. Further use must throw exception
                    //remove this constraint from the parent table 
                    ((TableViewBase)m_parent).Remove(this);
                    //Call reinitialize so this is a fresh instance
                    ReInitialize();
                    // Raised after the constraint has been detached and reset, so the caller gets
                    // an exception and this instance no longer belongs to the table.
                    throw new OmoException(ErrRes.OBJECT_DELETED, new string[] {
					   Utils.GetQualifiedName(null,this.InternalOwnerSchemaName,this.InternalName,false,true)});
                }
                else
                {
                    (m_parent as TableViewBase).m_refConstraints.ReplaceInHash(exOwner, exName, this);
                }
                // The reloaded values are now the database state, so the old snapshot is dropped
                // rather than kept as a pending original.
                m_dbRefConstAttrs = null;
            }// Try
            catch (OracleException exc)
            {
                // Keeps the Oracle error number, which becomes OmoException.ErrorCode.
                throw new OmoException(exc);
            }

        }//DoRefresh()

        //Set the property from primary source
        protected internal void FillRefConstraintAttrs(OracleDataReader reader)
        {
            // Expects a reader positioned on a row that has the column aliases used in DoRefresh;
            // the name and owner columns are cast directly, with no DBNull check.
            object thisFieldValue = null;
            thisFieldValue = reader["CONSTRAINT_NAME"];
            m_name = (String)thisFieldValue;
            thisFieldValue = reader["CONSTRAINT_OWNER"];
            m_ownerSchema = (String)thisFieldValue;
            // Only the exact text "YES" gives true; any other text gives false, and NULL falls
            // back to the default of true.
            thisFieldValue = reader["WITH_ROWID"];
            if (!(thisFieldValue is DBNull))
                m_currRefConstAttrs.m_withRowID = ((string)thisFieldValue).Equals("YES") ? true : false;
            else
                m_currRefConstAttrs.m_withRowID = true;

            // Same comparison as WITH_ROWID, but NULL means not scoped.
            thisFieldValue = reader["IS_SCOPED"];
            if (!(thisFieldValue is DBNull))
                m_currRefConstAttrs.m_isScoped = ((string)thisFieldValue).Equals("YES") ? true : false;
            else
                m_currRefConstAttrs.m_isScoped = false;
            // A NULL scope owner or scope table name becomes String.Empty, which matches what the
            // setters store for null.
            thisFieldValue = reader["SCOPE_TABLE_OWNER"];
            if (!(thisFieldValue is DBNull))
                m_currRefConstAttrs.m_scopeTableOwner = (string)thisFieldValue;
            else
                m_currRefConstAttrs.m_scopeTableOwner = String.Empty;
            thisFieldValue = reader["SCOPE_TABLE_NAME"];
            if (!(thisFieldValue is DBNull))
                m_currRefConstAttrs.m_scopeTableName = (string)thisFieldValue;
            else
                m_currRefConstAttrs.m_scopeTableName = String.Empty;

            thisFieldValue = reader["OBJECT_ID_TYPE"];
            if (!(thisFieldValue is DBNull))
            {
                // The text is mapped by Utils.GetOIDType, and Utils.ENTRY_NOT_FOUND marks text it
                // does not recognise.
                OIDType oidType = Utils.GetOIDType((string)thisFieldValue);
                // Unrecognised text is treated as an internal error, not stored, so m_objectIDType
                // keeps its earlier value.
                if ((int)oidType != Utils.ENTRY_NOT_FOUND)
                    m_objectIDType = oidType;
                else //Internal OMO Error
                    throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
            }
            else
                m_objectIDType = OIDType.UserDefined;
        }

        /// This will throw a NotSupportedException
        public override void Rename(string newName, bool appendSchemaName)
        {
            // REF constraints take their name from the REF column, and this override rejects every
            // rename.
            throw new NotSupportedException();
        }
        /// <summary>
        /// Saves a copy of the current attributes as the original attributes.
        /// </summary>
        /// 
        protected override void CloneAttributes()
        {
            // Snapshots the base attributes and the REF-specific attributes together, so both
            // describe the same database state.
            m_dbAttributes = m_currAttributes.Clone();
            m_dbRefConstAttrs = m_currRefConstAttrs.Clone();
        }

        internal void SetObjectIDType(OIDType oidType)
        {
            // Sets the value without a snapshot or a state change, unlike the public setters.
            m_objectIDType = oidType;
        }

        internal RefConstraintAttributes GetCurrentRefAttrs()
        {
            // Returns the live object, not a copy, so callers that change it change this
            // constraint directly.
            return m_currRefConstAttrs;
        }

        internal RefConstraintAttributes GetOriginalRefAttrs()
        {
            // May be null when no snapshot has been taken; Copy checks for this.
            return m_dbRefConstAttrs;
        }

        internal override void ReInitialize()
        {
            //Call parent's reinitialize to reinitialize
            // the base class attributes.
            base.ReInitialize();
        }

        internal override ConstraintBase Clone()
        {
            // The constructor builds fresh attributes, which the copies below then replace.
            RefConstraint constraint = new RefConstraint(this.m_parent as TableViewBase);

            // Base data is copied first; the REF fields below are deep-copied so the clone and the
            // source can be edited independently.
            constraint.CopyData(this);

            //Copy all ref constraint specific members.
            constraint.m_objectIDType = m_objectIDType;

            // A null snapshot stays null, so the clone has no pending original when the source had
            // none.
            if (m_dbRefConstAttrs != null)
                constraint.m_dbRefConstAttrs = m_dbRefConstAttrs.Clone();
            else
                constraint.m_dbRefConstAttrs = null;
            if (m_currRefConstAttrs != null)
                constraint.m_currRefConstAttrs = m_currRefConstAttrs.Clone();
            else
                constraint.m_currRefConstAttrs = null;

            return constraint;

        }//Clone()

        /// <summary>
        /// Expects src to be a RefConstraint: the 'as' cast yields null for any other type and the
        /// next dereference fails.
        /// </summary>
        internal override void Copy(ConstraintBase src)
        {
            this.CopyData(src);

            // Copy ref constraint specific members.
            RefConstraint src2 = src as RefConstraint;

            // Always replaces the current set with a copy of the source's values.
            m_currRefConstAttrs = src2.GetCurrentRefAttrs().Clone();

            RefConstraintAttributes refsrc = src2.GetOriginalRefAttrs();
            // If the source has no snapshot, this object keeps its own snapshot (which may be
            // null) instead of clearing it.
            if (refsrc != null)
                m_dbRefConstAttrs = refsrc.Clone();
        }

        #endregion protected and internal methods
    }
    /// <summary>
    /// This is the base class for all OMO exceptions
    /// </summary>
    /// <example>
    /// <code>
    /// try 
    /// {
    ///		..............
    /// }
    /// catch(Exception e)
    /// {
    ///		Console.WriteLine(e.Message); //e.Message will contain the error message.
    ///		Console.WriteLine(e.ErrorCode); // ErrorCode returns the error code, e.g. the one returned by the Oracle .net data provider
    /// }
    /// </code>
    /// </example>
    public sealed class OmoException : System.ApplicationException
    {
        /// <summary>
        /// Null or empty means the Message property falls back to System.ApplicationException's
        /// message.
        /// </summary>
        private string m_message;
        /// <summary>
        /// Stays 0 for constructors that are given no code, such as the ones taking a string or a
        /// general Exception.
        /// </summary>
        private int m_errorCode;
        /// <summary>
        /// Static, so one ResourceManager is created lazily and shared by all instances.
        /// </summary>
        private static System.Resources.ResourceManager m_resmangr;

        internal OmoException()
        {
            m_message = ""; ;
        }

        internal OmoException(System.Exception exc)
        {
            // Only the message is kept; the inner exception is not passed to the base class.
            m_message = exc.Message;
        }

        internal OmoException(OracleException exc)
        {
            m_message = exc.Message;
            // ErrorCode carries the Oracle error number from the data provider.
            m_errorCode = exc.Number;

        }

        internal OmoException(string excMessage)
        {
            m_message = excMessage;
        }

        internal OmoException(string excMessage, int errorCode)
        {
            m_message = excMessage;
            m_errorCode = errorCode;
        }
        //print error message from resource file
        internal OmoException(int nErrorcode, params string[] strParameters)
        {
            string strMsg, strErrFormat;
			// The resource key is the code written in decimal: for example, code 42 looks up the
			// string named "42".
			strErrFormat = this.GetResourceManager().GetString(nErrorcode.ToString());
			// Callers that pass null, as RefConstraint does for OMO_INTERNAL_ERR, get the resource
			// text as it stands, without String.Format.
			if(strParameters != null && strParameters.Length != 0)
            {
                // The parameters fill the {0}, {1} ... slots of the resource text, for example an
                // object's qualified name for OBJECT_DELETED.
                strMsg = String.Format(strErrFormat, strParameters); 
            }
            else
            {
                strMsg = strErrFormat;
            }
            //added code to format the error string from the resource file
            m_message = FormatErrorMsg(strMsg, nErrorcode);
            
            // Unlike the string constructors, this one records the resource code as ErrorCode.
            m_errorCode = nErrorcode;
        }

        //Returns message string. Falls back to the message string from
        //the base class
        public override string Message
        {
            get
            {
                // Falls back to the base message when no text was stored.
                if (m_message == null || m_message.Length == 0)
                    return base.Message;
                else
                    return m_message;
            }
        }

        public int ErrorCode
        {
            get
            {
                return m_errorCode;
            }
        }

        internal System.Resources.ResourceManager GetResourceManager()
        {
            // Created on first use; with no lock, two threads may each build one, and the last
            // assignment is the one kept.
            if(m_resmangr == null)
            {
                // We will be deploying resource files as an embedded resource
                m_resmangr = new System.Resources.ResourceManager("OMO.src.Resources.OmoException", this.GetType().Assembly);
            }
            return m_resmangr ; 
        }

		//formats the error message.
		private static string FormatErrorMsg(string strErrmsg, int nErrcode)
        {
            // Returns the text unchanged; the error code is not added to it.
            StringBuilder sb = new StringBuilder();
			sb.Append(strErrmsg);

            return sb.ToString();
        }
    }

    // Abstract base class for generating Data Type SQL
    internal abstract partial class DataTypeSQLGenerator
    {
        /// <summary>
        /// Templates for datetime types: %s stands for the scale and %w for the precision, and each
        /// "(...)" group is removed when its value is the default.
        /// </summary>
        private static string m_time1 = "TIMESTAMP(%s)";
        private static string m_time2 = "TIMESTAMP(%s) WITH TIME ZONE";
        private static string m_time3 = "TIMESTAMP(%s) WITH LOCAL TIME ZONE";
        private static string m_time4 = "INTERVAL YEAR(%w) TO MONTH";
        private static string m_time5 = "INTERVAL DAY(%w) TO SECOND(%s)";

        /// <summary>
        /// Builds the SQL type text for a column type, choosing a path from the TypeProperties that
        /// pTypeUtilsInst reports for the type's base name.
        /// </summary>
        internal static string GetDataTypeStatement(OracleDataType obj,
                                                                   TypeUtilsBase pTypeUtilsInst,
                                                                   bool pThrowException,DatabaseVersion dbVersion, Connection conn, bool appendSchemaName)
        {
            TypeProperties tProp;
            // The base type name is both the fallback result and the key for the attribute lookup.
            string typeSQL = Utils.GetDatabaseType(obj.OracleType);
            string sizeTypeSQL = String.Empty;
            // The TypeProperties decide which branch below applies, and each branch returns.
            tProp = pTypeUtilsInst.GetOracleTypeAttributes(typeSQL);

            //if not supported return the already created string
            if (tProp.Type == TypeInfo.NotExists)
                return typeSQL;

            //for system types like xmltype return the typeSQL (already created)
            if (tProp.Type == TypeInfo.System)
            {
                //for bug 2235198 - Append SYS. for Ora9iR1 Server for XMLTYPE Datatype
                if (dbVersion == DatabaseVersion.Ora9iR1 && obj.OracleType == DataBaseType.XMLTYPE)
                    typeSQL = "SYS."+typeSQL;
                // System types never get a size or precision suffix.
                return typeSQL;
            }
            //for special reference and UDT types return the qualified name
            if (tProp.Type == TypeInfo.Special || tProp.Type == TypeInfo.Reference)
            {
                // Reference types get the base type name as a prefix, followed by the qualified
                // target type.
                if (tProp.Type == TypeInfo.Reference)
                {
                    sizeTypeSQL = sizeTypeSQL + typeSQL + " ";
                }
                // Gives for example "REF <qualified type> " for a reference and "<qualified type>
                // " for a special type, each ending in a space; an empty schema is passed as empty
                // and not quoted.
                sizeTypeSQL = sizeTypeSQL + Utils.GetQualifiedName(conn, 
                                                                  (obj.TypeSchema.Length == 0) ? String.Empty : Utils.AddQuotes(obj.TypeSchema), 
                                                                  Utils.AddQuotes(obj.UserDefinedType), 
                                                                  pThrowException,
                                                                  appendSchemaName) + " ";

                return sizeTypeSQL;
            }

            // Types with neither size nor precision, such as one with only TypeInfo set, return
            // the bare name.
            if (!(tProp.SizeType || tProp.PrecisionType))
                //neither size nor precision property.
                return typeSQL;

            if (tProp.SizeType)
            {
                // When the size was never set, no "(n)" is added, so the server default size is
                // used.
                if (obj.SizeChanged)
                {
                    // Gives for example "VARCHAR2(20" at this point; the optional semantics word
                    // and the closing parenthesis follow.
                    sizeTypeSQL = typeSQL + "(" + obj.Size.ToString();
                    string strLengthSemantics;
                    //for char & varchar2 types only
                    //for server version >= 9i apend length semantics
                    if (tProp.Type == TypeInfo.Character && obj.LengthSemantics != LengthSemantics.Default &&
                        dbVersion > DatabaseVersion.Ora8i)
                    {
                        // Only for character types with a non-default semantics on servers newer
                        // than 8i; text that is only spaces is an internal error.
                        strLengthSemantics = Utils.GetLengthSemantics(obj.LengthSemantics);
                        if (strLengthSemantics != null && strLengthSemantics.Trim().Length == 0)
                            throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
                        sizeTypeSQL = sizeTypeSQL + " " + strLengthSemantics.ToUpper();
                    }
                    // Gives for example "VARCHAR2(20)", or "VARCHAR2(20 CHAR)" if the semantics
                    // text was "char".
                    sizeTypeSQL = sizeTypeSQL + ")";
                }
                else
                    sizeTypeSQL = typeSQL;

                return sizeTypeSQL;
            }

            // Numeric precision/scale: precision 10 with scale 2 gives "NUMBER(10,2)", precision
            // 10 with the default scale gives "NUMBER(10)", and the default precision gives
            // "NUMBER" even if a scale is set.
            if (tProp.PrecisionType && tProp.Type != TypeInfo.Date)
            {
                if (!obj.IsDefaultPrecision)
                {
                    sizeTypeSQL = typeSQL + "(" + obj.Precision.ToString();
                    if (!obj.IsDefaultScale)
                        sizeTypeSQL = sizeTypeSQL + "," + obj.Scale.ToString();
                    sizeTypeSQL = sizeTypeSQL + ")";
                }
                else
                    sizeTypeSQL = typeSQL;

                return sizeTypeSQL;
            }

            // For New Date Types
            if (tProp.PrecisionType && tProp.Type == TypeInfo.Date)
            {
                // Datetime types with no template fall back to the bare name, which contains no
                // placeholders, so the replacements below leave it unchanged.
                switch (obj.OracleType)
                {
                    case DataBaseType.TIMESTAMP:
                        sizeTypeSQL = m_time1;
                        break;

                    case DataBaseType.TIMESTAMP_WITH_TIME_ZONE:
                        sizeTypeSQL = m_time2;
                        break;

                    case DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
                        sizeTypeSQL = m_time3;
                        break;

                    case DataBaseType.INTERVAL_YEAR_TO_MONTH:
                        sizeTypeSQL = m_time4;
                        break;

                    case DataBaseType.INTERVAL_DAY_TO_SECOND:
                        sizeTypeSQL = m_time5;
                        break;

                    default:
                        sizeTypeSQL = typeSQL;
                        break;
                }

                // Scale 6 turns "TIMESTAMP(%s)" into "TIMESTAMP(6)"; with the default scale the
                // whole "(%s)" is removed, giving "TIMESTAMP".
                if (!obj.IsDefaultScale)
                    sizeTypeSQL = Regex.Replace(sizeTypeSQL, "\\%s", obj.Scale.ToString());
                else
                    sizeTypeSQL = Regex.Replace(sizeTypeSQL, @"\(\%s\)", String.Empty);

                // Precision 2 with the default scale turns "INTERVAL DAY(%w) TO SECOND(%s)" into
                // "INTERVAL DAY(2) TO SECOND".
                if (!obj.IsDefaultPrecision)
                    sizeTypeSQL = Regex.Replace(sizeTypeSQL, "\\%w", obj.Precision.ToString());
                else
                    sizeTypeSQL = Regex.Replace(sizeTypeSQL, @"\(\%w\)", String.Empty);

                return sizeTypeSQL;
            }

            return String.Empty;
        }

        /// <summary>
        /// PL/SQL version of the column method; it also handles package-level user types and the
        /// parameter-declaration form through pGenParamType.
        /// </summary>
        internal static string GetDataTypeStatement(PLSQLDataType obj,
                                                    TypeUtilsBase pTypeUtilsInst,
                                                    bool pThrowException,
                                                    bool pGenParamType,
                                                    DatabaseVersion dbVersion,Connection conn, bool appendSchemaName)
        {
            // Custom types are returned exactly as the caller wrote them, with no lookup and no
            // quoting.
            if (PLSQLType.CUSTOM_TYPE == obj.PLSQLType)
                return obj.CustomType;

            TypeProperties tProp;
            // The base name comes from the PL/SQL type mapping, and the attributes from the PL/SQL
            // side of pTypeUtilsInst.
            string typeSQL = Utils.GetPLSQLType(obj.PLSQLType);
            string sizeTypeSQL = String.Empty;
            tProp = pTypeUtilsInst.GetPLSQLTypeAttributes(typeSQL);

            //if not supported return the already created string
            if (tProp.Type == TypeInfo.NotExists) 
                return typeSQL;

            //for system types like xmltype return the typeSQL (already created)
            if (tProp.Type == TypeInfo.System) 
            {
                //for bug 2235198 - Append SYS. for Ora9iR1 Server for XMLTYPE Datatype
                if (dbVersion == DatabaseVersion.Ora9iR1 && obj.PLSQLType == PLSQLType.XMLTYPE)
                    typeSQL = "SYS."+typeSQL;
                return typeSQL;
            }

            //for special reference and UDT types return the qualified name
            if (tProp.Type == TypeInfo.Special || tProp.Type == TypeInfo.Reference) 
            {
 		        // Unlike the column method, this builds the quoted name here and adds no trailing
 		        // space.
 		        if (tProp.Type == TypeInfo.Reference)
                {
                    sizeTypeSQL = sizeTypeSQL + typeSQL + " ";
			    }
                // A null or empty schema adds nothing, so the type name is not schema-qualified.
                if (obj.TypeSchema != null && obj.TypeSchema.Length != 0)
                {
                    if (appendSchemaName)
                        sizeTypeSQL = sizeTypeSQL + "\"" + obj.TypeSchema + "\"" + ".";
                    else
                    {
                        // Without appendSchemaName, the schema is left out when its quoted form
                        // equals the connection's owner schema: for example, type schema HR on a
                        // connection owned by HR gives just "\"T\"".
                        if (Utils.AddQuotes(obj.TypeSchema).CompareTo(conn.InternalOwnerSchemaName) != 0)
                            //need not have to append type schema if same as system schema
                            sizeTypeSQL = sizeTypeSQL + "\"" + obj.TypeSchema + "\"" + ".";
                    }
                }
                
                if((obj.UDTPackageName != null && obj.UDTPackageName.Length != 0))
                {
                    // Gives for example "\"HR\".\"PKG\".\"T\"" for a type T declared in package
                    // PKG of schema HR.
                    sizeTypeSQL += "\"" + obj.UDTPackageName + "\"" + ".";
                }

                if (obj.UserDefinedType != null && obj.UserDefinedType.Length != 0 )
                {
                    sizeTypeSQL += "\"" + obj.UserDefinedType + "\"";
                }
                
                return sizeTypeSQL;               
            }

            // Parameter declarations take no size or precision, so with pGenParamType set,
            // "VARCHAR2" is returned even if a size is set.
            if (!(tProp.SizeType || tProp.PrecisionType) || pGenParamType) //neither size nor precision property.
                return typeSQL;

            // The size, precision and datetime branches below follow the same rules and worked
            // examples as the column method above.
            if (tProp.SizeType)
            {
                if (obj.SizeChanged)
                {
                    sizeTypeSQL = typeSQL + "(" + obj.Size.ToString();
                    string strLengthSemantics;
                    //for char & varchar2 types only
                    //for server version >= 9i append length semantics
                    if (tProp.Type == TypeInfo.Character && 
                        obj.LengthSemantics != LengthSemantics.Default && 
                        dbVersion > DatabaseVersion.Ora8i )
                    {
                        strLengthSemantics = Utils.GetLengthSemantics(obj.LengthSemantics);
                        if (strLengthSemantics != null && strLengthSemantics.Trim().Length == 0)
                            throw new OmoException(ErrRes.OMO_INTERNAL_ERR, null);
                        sizeTypeSQL = sizeTypeSQL + " " + strLengthSemantics.ToUpper();
                    }
                    sizeTypeSQL = sizeTypeSQL + ")";
                }
                else
                    sizeTypeSQL = typeSQL;

                return sizeTypeSQL;
            }
            if (tProp.PrecisionType && tProp.Type != TypeInfo.Date)
            {
                if (!obj.IsDefaultPrecision)
                {
                    sizeTypeSQL = typeSQL + "(" + obj.Precision.ToString();
                    if (!obj.IsDefaultScale)
                        sizeTypeSQL = sizeTypeSQL + "," + obj.Scale.ToString();
                    sizeTypeSQL = sizeTypeSQL + ")";
                }
                else
                    sizeTypeSQL = typeSQL;

                return sizeTypeSQL;
            }
            // For New Date Types
            if (tProp.PrecisionType && tProp.Type == TypeInfo.Date)
            {
                // Chooses among the same datetime templates, keyed on the PL/SQL type.
                switch (obj.PLSQLType)
                {
                    case PLSQLType.TIMESTAMP:
                        sizeTypeSQL = m_time1;
                        break;
                    case PLSQLType.TIMESTAMP_WITH_TIME_ZONE:
                        sizeTypeSQL = m_time2;
                        break;
                    case PLSQLType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
                        sizeTypeSQL = m_time3;
                        break;
                    case PLSQLType.INTERVAL_YEAR_TO_MONTH:
                        sizeTypeSQL = m_time4;
                        break;
                    case PLSQLType.INTERVAL_DAY_TO_SECOND:
                        sizeTypeSQL = m_time5;
                        break;
                    default:
                        sizeTypeSQL = typeSQL;
                        break;
                }

                // The placeholders are filled or removed just as in the column method.
                if (!obj.IsDefaultScale)
                    sizeTypeSQL = Regex.Replace(sizeTypeSQL, "\\%s", obj.Scale.ToString());
                else
                    sizeTypeSQL = Regex.Replace(sizeTypeSQL, @"\(\%s\)", String.Empty);

                if (!obj.IsDefaultPrecision)
                    sizeTypeSQL = Regex.Replace(sizeTypeSQL, "\\%w", obj.Precision.ToString());
                else
                    sizeTypeSQL = Regex.Replace(sizeTypeSQL, @"\(\%w\)", String.Empty);

                return sizeTypeSQL;
            }

            return String.Empty;
        }
    }

    /// <summary>
    /// This class represents a check constraint.
    /// </summary>
    public class CheckConstraint : ConstraintBase
    {
        #region private variables

        /// <summary>
        /// Empty until it is set; the setter refuses null or empty text, so once set it is never
        /// empty.
        /// </summary>
        internal string m_checkCondition = String.Empty;

        #endregion private variables

        #region public methods
        /// <summary>
        /// Public Constructor for the <c>CheckConstraint</c>
        /// </summary>
        /// <param name="table">Table that is the parent for this constraint</param>
        public CheckConstraint(TableBase table)
            : base(table,TypeOfDatabaseObject.CheckConstraint)
        {
            // The check condition is left empty here, so CheckCondition must be set before the
            // constraint is created.
            m_type = ConstraintType.Check;
        }

        /// <summary>
        /// Set/Get the condition for the check constraint
        /// </summary>
        /// <exception cref="InvalidOperationException">
        ///  If the constraint is already InDatabase the condition cannot be modified
        /// </exception>
        public string CheckCondition
        {
            get { return m_checkCondition; }
            set 
            {
                // The condition is fixed once the constraint is InDatabase; it can change only
                // while the object is not yet in the database.
                if (m_state == ObjectState.InDatabase)
                    throw new System.InvalidOperationException();

                // A null or empty condition is refused with ArgumentException; the text is stored
                // as given, with no parsing.
                if(value == null || value.Length == 0)
                    throw new System.ArgumentException();

                m_checkCondition = value; 
            }
        }
        #endregion public methods

        #region internal methods

        internal override ConstraintBase Clone()
        {
            // Uses the source's parent table; the condition is a string, so copying the reference
            // is enough.
            CheckConstraint constraint = new CheckConstraint(this.m_parent as TableBase);

            constraint.CopyData(this);

            // Copy all check constraint specific members.
            constraint.m_checkCondition = m_checkCondition;
            return constraint;
        }

        internal override void Copy(ConstraintBase src)
        {
            // Expects src to be a CheckConstraint: the 'as' cast yields null for any other type
            // and the member access then fails.
            this.CopyData(src);
            // Copy all check constraint specific members.
            m_checkCondition = (src as CheckConstraint).m_checkCondition;
        }


        #endregion internal methods
    }

    /// <summary>
    /// ADDM Task Action
    /// </summary>
    /// 

    //Exceptions thrown
    //System.ArgumentNullException - constructor parameter set to null
    //InvalidOperationException - ADDMTaskAction is not in the database as of now
    //OmoException - on command execution
    public class ADDMTaskAction : AdvisorTaskAction 
    {
        #region private variables
        private string m_displayName;
        private string m_description;
        private SQLStatement m_SQLStatement;

        private string m_actionArg1;
        private string m_actionArg2;
        private string m_actionArg3;

        /// <summary>
        /// Static and created lazily by the first constructor, then shared by all actions to build
        /// implementation SQL.
        /// </summary>
        private static ADDMTaskExecSQLGenerator m_ADDMTaskExecSQLGenerator;
        #endregion private variables

        #region constructor
        /// <summary>
        /// The base constructor runs with the recommendation before the null check below.
        /// </summary>
        internal ADDMTaskAction(ADDMTaskRec recommendation) : base(recommendation)
        {
            if( recommendation == null)
                throw new System.ArgumentNullException();

            m_displayName = string.Empty;
            m_description = string.Empty;
            
            // The SQL statement object is created with this action as its owner and is filled
            // later, in FillAdvisorTaskActionData.
            m_SQLStatement = new SQLStatement(this);

            // All text fields start as String.Empty, so the getters never return null before the
            // fill.
            m_actionArg1 = String.Empty;
            m_actionArg2 = string.Empty;
            m_actionArg3 = string.Empty;
            if (m_ADDMTaskExecSQLGenerator == null)
                m_ADDMTaskExecSQLGenerator = new ADDMTaskExecSQLGenerator();
        }
        #endregion constructor
        #region public methods
        //Returns parent
        //Inherited
        public ADDMTaskExecution Execution
        {
            get
            {
                // Returns null when there is no parent; otherwise the parent is cast to
                // ADDMTaskRec and its Execution is returned.
                ADDMTaskExecution parent = 
                            (Parent==null) ? null : (Parent as ADDMTaskRec).Execution;
                return parent;
            }
        }

        public string DisplayName
        {
            get
            {
                return m_displayName;
            }
            //Cannot be called explicitly by any user
            internal set
            {
                // Only code inside this assembly can set it; FillAdvisorTaskActionData does not
                // fill it.
                m_displayName = value;
            }
        }

        public string Description
        {
            get
            {
                return m_description;
            }
        }

        public SQLStatement SQLStatement
        {
            get
            {
                return m_SQLStatement;
            }
        }

        public string ActionArg1
        {
            get
            {
                return m_actionArg1;
            }
        }

        public string ActionArg2
        {
            get
            {
                return m_actionArg2;
            }
        }
        public string ActionArg3
        {
            get
            {
                return m_actionArg3;
            }
        }

        /// <summary>
        /// Runs only the first SQL from the generator; any later entries, such as rollback SQL, are
        /// not run.
        /// </summary>
        public void Implement() 
        {
            // The action must be InDatabase and its parent initialized, or the call fails before
            // any SQL is generated.
            if (m_state != ObjectState.InDatabase)
                throw new InvalidOperationException();
            
            //Current parent must be in the database for the call to succeed
            if (!m_parent.m_isInitialized)
                throw new OmoException(ErrRes.PARENT_NOT_INITIALIZED, new string[] {
					   Utils.GetQualifiedName(null,m_parent.InternalOwnerSchemaName,m_parent.InternalName,false,true)});

            try
            {
                ArrayList implSQLs;
                // The second argument is passed as true, the same as in GetPreviewSQL, so the
                // preview shows the same first statement that this method runs.
                implSQLs = m_ADDMTaskExecSQLGenerator.GetImplementSQLs(this, true);

                // An empty or null list means there is nothing to run, which is an invalid
                // operation here, whereas GetPreviewSQL returns an empty string.
                if (implSQLs == null || implSQLs.Count == 0)
                    throw new InvalidOperationException();
                // Execute the first implementation SQL
                // (i.e. excluding the rollback SQL
                string strImplSQL = implSQLs[0] as string;

                //Call ExecuteNonQuery directly as driver throws exception for ExecuteBlock

                Utils.ExecuteNonQuery(m_conn, strImplSQL, null,false);
            }
            catch (OracleException ex)
            {
                // Database errors keep the Oracle error number in OmoException.ErrorCode.
                throw new OmoException(ex);
            }

        }//Implement()

        public string GetPreviewSQL() 
        {
            // Throws only for an object that is InDatabase but not yet initialized; objects not in
            // the database can still be previewed.
            if (!m_isInitialized && m_state == ObjectState.InDatabase)
                throw new InvalidOperationException();

            ArrayList previewSQLs;
            previewSQLs = m_ADDMTaskExecSQLGenerator.GetImplementSQLs(this, true);

            // Where Implement throws for no SQL, this returns String.Empty.
            if (previewSQLs == null || previewSQLs.Count == 0)
                return string.Empty;

                // Return the first SQL from the array list as the preview SQL
                // (i.e. excluding the rollback SQL)
                string strPreviewSQL = previewSQLs[0] as string;
                // The first statement, excluding any rollback SQL, is returned unchanged.
                return strPreviewSQL;

        }
        #endregion public methods
        #region internal methods
        internal override void FillAdvisorTaskActionData(OracleDataReader dataReader)
        {
            // Base fields are read first; then this adds the description, the SQL statement and
            // the three ATTR columns from the same row.
            base.FillAdvisorTaskActionData(dataReader);

            object valObj = dataReader["DESCRIPTION"];
            // DBNull becomes String.Empty, so these properties never return null after a fill.
            m_description = (valObj is System.DBNull) ? string.Empty : (string)valObj;
            // The same reader row is passed to the SQL statement object to fill its own fields.
            m_SQLStatement.FillSQLStatementData(dataReader);
            valObj =  dataReader["ATTR1"];
            m_actionArg1 = (valObj is System.DBNull) ? string.Empty : (string)valObj;
            valObj =  dataReader["ATTR2"];
            m_actionArg2 = (valObj is System.DBNull) ? string.Empty : (string)valObj;
            valObj = dataReader["ATTR3"];
            m_actionArg3 = (valObj is System.DBNull) ? string.Empty : (string)valObj;
        }
        #endregion internal methods
    }
}
