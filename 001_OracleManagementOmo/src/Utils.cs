/*
 * Translates dictionary text to the library's enums and back, maps PL/SQL and column types to
 * OracleDbType and DbType codes, detects wrapped PL/SQL source, and builds, traces and runs
 * OracleCommand objects. Each lookup table is a static Hashtable built on first use by a Fill or
 * Create method that its getter calls. Most tables hold text-to-enum and enum-to-text entries
 * together, and unmatched text returns ENTRY_NOT_FOUND cast to the requested enum. Command helpers
 * raise StatementTracing, when a handler is registered, with the caller found through a
 * StackFrame.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using System.Diagnostics;
using System.Text.RegularExpressions;
namespace Oracle.Management.Omo
{
    public partial class Utils
    {
        /// <summary>
        /// This is applied to every command built by GetExecuteCmd. It affects the Execute
        /// overloads that take a Connection, but not the ExecuteNonQuery overloads. In MELTALIN.NET, -1
        /// makes readers fetch the whole LONG or LONG RAW value with the row.
        /// </summary>
        internal static int InitLongFetchSize = -1;  // This is the value of initial LONG fetch size.
        /// <summary>
        /// The private constructor keeps code outside the class from creating a Utils; every member
        /// here is static and is reached through the type name.
        /// </summary>
        private Utils() { }

        /// <summary>
        /// Returns the delegate behind the private event, or null when no handler is registered.
        /// Inside the declaring class the event name reads as its backing delegate field, so other
        /// classes can test or invoke it through this property.
        /// </summary>
        internal static StatementTracing StatementTracingEvent
        {
            get
            {
                return m_statementTracingEvent;
            }
        }

        /// <summary>
        /// RegisterStatementTracingEvent adds a handler only while this is null, and
        /// UnregisterStatementTracingEvent sets it back to null. Every Execute and ExecuteNonQuery
        /// helper checks it before building a StackFrame, so no frame is built while it is unset.
        /// </summary>
        private static event StatementTracing m_statementTracingEvent;
        private static Hashtable m_IOTType;

        /// <summary>
        /// Maps dictionary text to IndexOrganizedTableType in one direction only; it holds no
        /// enum-to-text entries.
        /// </summary>
        private static void FillIOTType()
        {
            m_IOTType = new Hashtable();
            m_IOTType.Add("IOT", IndexOrganizedTableType.IOT);
            m_IOTType.Add("IOT_MAPPING", IndexOrganizedTableType.IOTMapping);
            m_IOTType.Add("IOT_OVERFLOW", IndexOrganizedTableType.IOTOverflow);
        }
        /// <summary>
        /// Upper-cases the text before lookup, so "iot_overflow" finds IOTOverflow. Text with no
        /// entry returns ENTRY_NOT_FOUND, -99, cast to the enum. A null argument throws
        /// NullReferenceException at ToUpper. The Hashtable indexer returns null for a missing key
        /// rather than throwing, which is why the result is tested for null.
        /// </summary>
        internal static IndexOrganizedTableType GetIOTType(string contents)
        {
            if (m_IOTType == null)
                FillIOTType();
            object obj = m_IOTType[contents.ToUpper()];
            if (obj != null)
                return (IndexOrganizedTableType)obj;
            else
                return (IndexOrganizedTableType)ENTRY_NOT_FOUND;
        }
        private static Hashtable m_tableSpaceStatus;
        /// <summary>
        /// Stores both directions in one Hashtable: the string "ONLINE" keys
        /// TableSpaceStatus.Online and the boxed enum keys the string back. A boxed enum never
        /// equals a string, so the two kinds of key never collide. Hashtable.Add throws on a
        /// duplicate key. Because the field is assigned before the adds, a throw here would leave a
        /// partly filled table that the getter's null check would not rebuild.
        /// </summary>
        private static void FillTableSpaceStatus()
        {
            m_tableSpaceStatus = new Hashtable();
            m_tableSpaceStatus.Add("ONLINE", TableSpaceStatus.Online);
            m_tableSpaceStatus.Add("OFFLINE", TableSpaceStatus.Offline);
            m_tableSpaceStatus.Add("READ ONLY", TableSpaceStatus.ReadOnly);
            m_tableSpaceStatus.Add(TableSpaceStatus.Online, "ONLINE");
            m_tableSpaceStatus.Add(TableSpaceStatus.Offline, "OFFLINE");
            m_tableSpaceStatus.Add(TableSpaceStatus.ReadOnly, "READ ONLY");
        }
        /// <summary>
        /// Text is upper-cased first, so "read only" finds ReadOnly through the "READ ONLY" key; a
        /// value outside the three statuses gives ENTRY_NOT_FOUND cast to TableSpaceStatus.
        /// </summary>
        internal static TableSpaceStatus GetTableSpaceStatus(string status)
        {
            if (m_tableSpaceStatus == null)
                FillTableSpaceStatus();
            object obj = m_tableSpaceStatus[status.ToUpper()];
            if (obj != null)
                return (TableSpaceStatus)obj;
            else
                return (TableSpaceStatus)ENTRY_NOT_FOUND;
        }
        private static Hashtable m_tableSpaceContents;
        /// <summary>
        /// Uses the same two-way layout as the status table: UNDO, PERMANENT and TEMPORARY map to
        /// TableSpaceContents members, and each member maps back to its text.
        /// </summary>
        private static void FillTableSpaceContents()
        {
            m_tableSpaceContents = new Hashtable();
            m_tableSpaceContents.Add("UNDO", TableSpaceContents.Undo);
            m_tableSpaceContents.Add("PERMANENT", TableSpaceContents.Permanent);
            m_tableSpaceContents.Add("TEMPORARY", TableSpaceContents.Temporary);
            m_tableSpaceContents.Add(TableSpaceContents.Undo, "UNDO");
            m_tableSpaceContents.Add(TableSpaceContents.Permanent, "PERMANENT");
            m_tableSpaceContents.Add(TableSpaceContents.Temporary, "TEMPORARY");
        }
        /// <summary>
        /// Looks up the contents text without regard to case. Unknown text gives ENTRY_NOT_FOUND
        /// cast to TableSpaceContents, and null throws at ToUpper.
        /// </summary>
        internal static TableSpaceContents GetTableSpaceContents(string contents)
        {
            if (m_tableSpaceContents == null)
                FillTableSpaceContents();
            object obj = m_tableSpaceContents[contents.ToUpper()];
            if (obj != null)
                return (TableSpaceContents)obj;
            else
                return (TableSpaceContents)ENTRY_NOT_FOUND;
        }
        private static Hashtable m_extentManagement;
        /// <summary>
        /// Two-way table for LOCAL and DICTIONARY extent management.
        /// </summary>
        private static void FillExtentManagement()
        {
            m_extentManagement = new Hashtable();
            m_extentManagement.Add("LOCAL", ExtentManagement.Local);
            m_extentManagement.Add("DICTIONARY", ExtentManagement.Dictionary);
            m_extentManagement.Add(ExtentManagement.Local, "LOCAL");
            m_extentManagement.Add(ExtentManagement.Dictionary, "DICTIONARY");
        }
        /// <summary>
        /// For example, "local" becomes "LOCAL" and returns ExtentManagement.Local; anything else
        /// returns ENTRY_NOT_FOUND cast to the enum.
        /// </summary>
        internal static ExtentManagement GetExtentManagement(string extentmanagement)
        {
            if (m_extentManagement == null)
                FillExtentManagement();
            object obj = m_extentManagement[extentmanagement.ToUpper()];
            if (obj != null)
                return (ExtentManagement)obj;
            else
                return (ExtentManagement)ENTRY_NOT_FOUND;
        }
        /// <summary>
        /// Fills m_extentAllocation, which is declared after these methods. Static field
        /// initializers run when the type is initialised, before any static method body, so the
        /// field is null here on the first call wherever it is written.
        /// </summary>
        private static void FillExtentAllocation()
        {
            m_extentAllocation = new Hashtable();
            m_extentAllocation.Add("SYSTEM", ExtentAllocation.System);
            m_extentAllocation.Add("UNIFORM", ExtentAllocation.Uniform);
            m_extentAllocation.Add("USER", ExtentAllocation.User);
            m_extentAllocation.Add(ExtentAllocation.System, "SYSTEM");
            m_extentAllocation.Add(ExtentAllocation.Uniform, "UNIFORM");
            m_extentAllocation.Add(ExtentAllocation.User, "USER");
        }
        /// <summary>
        /// Upper-cases before lookup, so "uniform" gives ExtentAllocation.Uniform; unknown text
        /// gives ENTRY_NOT_FOUND cast to the enum.
        /// </summary>
        internal static ExtentAllocation GetExtentAllocation(string extentallocation)
        {
            if (m_extentAllocation == null)
                FillExtentAllocation();
            object obj = m_extentAllocation[extentallocation.ToUpper()];
            if (obj != null)
                return (ExtentAllocation)obj;
            else
                return (ExtentAllocation)ENTRY_NOT_FOUND;
        }
        private static Hashtable m_extentAllocation = null;

        /// <summary>
        /// Two-way table for AUTO and MANUAL segment space management.
        /// </summary>
        private static void FillSegmentSpaceManagement()
        {
            m_segmentSpaceManagement = new Hashtable();
            m_segmentSpaceManagement.Add("AUTO", SegmentSpaceManagement.Auto);
            m_segmentSpaceManagement.Add("MANUAL", SegmentSpaceManagement.Manual);
            m_segmentSpaceManagement.Add(SegmentSpaceManagement.Auto, "AUTO");
            m_segmentSpaceManagement.Add(SegmentSpaceManagement.Manual, "MANUAL");
        }
        /// <summary>
        /// Follows the same rule as the other text-to-enum getters: upper-case, index, and return
        /// ENTRY_NOT_FOUND cast to SegmentSpaceManagement when the indexer yields null.
        /// </summary>
        internal static SegmentSpaceManagement GetSegmentSpaceManagement(string segmentSpcMgmt)
        {
            if (m_segmentSpaceManagement == null)
                FillSegmentSpaceManagement();
            object obj = m_segmentSpaceManagement[segmentSpcMgmt.ToUpper()];
            if (obj != null)
                return (SegmentSpaceManagement)obj;
            else
                return (SegmentSpaceManagement)ENTRY_NOT_FOUND;
        }
        private static Hashtable m_segmentSpaceManagement = null;

        /// <summary>
        /// Two-way table for the DEFAULT, KEEP and RECYCLE buffer pool names.
        /// </summary>
        private static void FillBufferPool()
        {
            m_bufferPool = new Hashtable();
            m_bufferPool.Add("DEFAULT", BufferPool.Default);
            m_bufferPool.Add("KEEP", BufferPool.Keep);
            m_bufferPool.Add("RECYCLE", BufferPool.Recycle);
            m_bufferPool.Add(BufferPool.Default, "DEFAULT");
            m_bufferPool.Add(BufferPool.Keep, "KEEP");
            m_bufferPool.Add(BufferPool.Recycle, "RECYCLE");
        }
        /// <summary>
        /// "keep" returns BufferPool.Keep; text outside the three names returns ENTRY_NOT_FOUND
        /// cast to BufferPool.
        /// </summary>
        internal static BufferPool GetBufferPool(string bufferpool)
        {
            if (m_bufferPool == null)
                FillBufferPool();
            object obj = m_bufferPool[bufferpool.ToUpper()];
            if (obj != null)
                return (BufferPool)obj;
            else
                return (BufferPool)ENTRY_NOT_FOUND;
        }
        private static Hashtable m_bufferPool = null;
        /// <summary>
        /// The dictionary text "TABLE" stands for a nested table and "VARYING ARRAY" for a varray;
        /// both directions are stored.
        /// </summary>
        private static void FillCollType()
        {
            m_collType = new Hashtable();
            m_collType.Add("TABLE", CollType.NestedTable);
            m_collType.Add("VARYING ARRAY", CollType.Varray);
            m_collType.Add(CollType.Varray, "VARYING ARRAY");
            m_collType.Add(CollType.NestedTable, "TABLE");
        }
        /// <summary>
        /// Tests ContainsKey before indexing instead of testing for null. The result is the same:
        /// the cast member for a known key and ENTRY_NOT_FOUND otherwise.
        /// </summary>
        internal static CollType GetColltype(string paramDbType)
        {
            if (m_collType == null)
                FillCollType();
            string str = paramDbType.ToUpper();
            if (m_collType.ContainsKey(str))
                return (CollType)m_collType[str];
            else
                return (CollType)ENTRY_NOT_FOUND;
        }
        private static Hashtable m_collType = null;
        /// <summary>
        /// Keys are the full OID type phrases, including the combined "SYSTEM GENERATED AND
        /// USER-DEFINED", and each is also mapped back from its enum.
        /// </summary>
        private static void FillObjectIDType()
        {
            m_objectIDType = new Hashtable();
            m_objectIDType.Add("SYSTEM GENERATED", OIDType.SystemGenerated);
            m_objectIDType.Add("USER-DEFINED", OIDType.UserDefined);
            m_objectIDType.Add("SYSTEM GENERATED AND USER-DEFINED", OIDType.SystemGeneratedAndUserDefined);
            m_objectIDType.Add(OIDType.SystemGenerated, "SYSTEM GENERATED");
            m_objectIDType.Add(OIDType.UserDefined, "USER-DEFINED");
            m_objectIDType.Add(OIDType.SystemGeneratedAndUserDefined, "SYSTEM GENERATED AND USER-DEFINED");
        }
        /// <summary>
        /// Matches the whole phrase after upper-casing, so "user-defined" works but "USER DEFINED"
        /// without the hyphen gives ENTRY_NOT_FOUND.
        /// </summary>
        internal static OIDType GetOIDType(string oidType)
        {
            if (m_objectIDType == null)
                FillObjectIDType();
            string str = oidType.ToUpper();
            if (m_objectIDType.ContainsKey(str))
                return (OIDType)m_objectIDType[str];
            else
                return (OIDType)ENTRY_NOT_FOUND;
        }
        private static Hashtable m_objectIDType = null;
        /// <summary>
        /// Both "IN/OUT" and "IN OUT" parse to InputOutput, while InputOutput maps back only to "IN
        /// OUT". Going from text to enum and back therefore turns "IN/OUT" into "IN OUT".
        /// </summary>
        private static void FillParamDir()
        {
            m_paramDir = new Hashtable();
            m_paramDir.Add("IN", ParameterDirection.Input);
            m_paramDir.Add("OUT", ParameterDirection.Output);
            m_paramDir.Add("IN/OUT", ParameterDirection.InputOutput);
            m_paramDir.Add("RETURNVALUE", ParameterDirection.ReturnValue);
            m_paramDir.Add("IN OUT", ParameterDirection.InputOutput);
            m_paramDir.Add(ParameterDirection.Input, "IN");
            m_paramDir.Add(ParameterDirection.Output, "OUT");
            m_paramDir.Add(ParameterDirection.InputOutput, "IN OUT");
            m_paramDir.Add(ParameterDirection.ReturnValue, "RETURNVALUE");
        }
        /// <summary>
        /// Reads the indexer directly with no fallback, so a ParameterDirection without an entry
        /// yields null.
        /// </summary>
        internal static string GetParamDir(ParameterDirection paramDbType)
        {
            if (m_paramDir == null)
                FillParamDir();
            return (string)m_paramDir[paramDbType];
        }
        /// <summary>
        /// Upper-cases twice, once for the test and once for the read. "in out" gives InputOutput,
        /// and unknown text gives ENTRY_NOT_FOUND cast to ParameterDirection.
        /// </summary>
        internal static ParameterDirection GetParamDir(string paramDbType)
        {
            if (m_paramDir == null)
                FillParamDir();
            if (m_paramDir.ContainsKey(paramDbType.ToUpper()))
                return (ParameterDirection)m_paramDir[paramDbType.ToUpper()];
            else
                return (ParameterDirection)ENTRY_NOT_FOUND;
        }
        private static Hashtable m_paramDir = null;

        /// <summary>
        /// Two-way table for the DEFAULT, SYSDBA and SYSOPER privilege names.
        /// </summary>
        private static void FillDbaPrivs()
        {
            m_dbaPrivs = new Hashtable();
            m_dbaPrivs.Add("DEFAULT", DBAPrivilegeType.Default);
            m_dbaPrivs.Add("SYSDBA", DBAPrivilegeType.SysDBA);
            m_dbaPrivs.Add("SYSOPER", DBAPrivilegeType.SysOPER);
            m_dbaPrivs.Add(DBAPrivilegeType.Default, "DEFAULT");
            m_dbaPrivs.Add(DBAPrivilegeType.SysDBA, "SYSDBA");
            m_dbaPrivs.Add(DBAPrivilegeType.SysOPER, "SYSOPER");
        }

        private static Hashtable m_dbaPrivs = null;
        /// <summary>
        /// Two-way table for the storage options, keyed by the dictionary text for
        /// object-relational, CLOB and binary storage.
        /// </summary>
        private static void FillSpecialType()
        {
            m_specialTypeAs = new Hashtable();
            m_specialTypeAs.Add("OBJECT-RELATIONAL", SpecialTypeStoreAs.Objectrelational);
            m_specialTypeAs.Add("CLOB", SpecialTypeStoreAs.CLOB);
            m_specialTypeAs.Add("BINARY", SpecialTypeStoreAs.Binary);
            m_specialTypeAs.Add(SpecialTypeStoreAs.Objectrelational, "OBJECTRELATIONAL");
            m_specialTypeAs.Add(SpecialTypeStoreAs.CLOB, "CLOB");
            m_specialTypeAs.Add(SpecialTypeStoreAs.Binary, "BINARY");
        }
        /// <summary>
        /// Upper-cases the text and checks ContainsKey; unknown storage text gives ENTRY_NOT_FOUND
        /// cast to SpecialTypeStoreAs.
        /// </summary>
        internal static SpecialTypeStoreAs GetSpecialType(string paramDbType)
        {
            if (m_specialTypeAs == null)
                FillSpecialType();
            string str = paramDbType.ToUpper();
            if (m_specialTypeAs.ContainsKey(str))
                return (SpecialTypeStoreAs)m_specialTypeAs[str];
            else
                return (SpecialTypeStoreAs)ENTRY_NOT_FOUND;
        }
        private static Hashtable m_specialTypeAs = null;
        /// <summary>
        /// Two-way table for the IMMEDIATE and DEFERRED constraint states.
        /// </summary>
        private static void FillConstInit()
        {
            m_constraintInitialState = new Hashtable();
            m_constraintInitialState.Add("IMMEDIATE", ConstraintInitialState.Immediate);
            m_constraintInitialState.Add("DEFERRED", ConstraintInitialState.Deferred);
            m_constraintInitialState.Add(ConstraintInitialState.Immediate, "IMMEDIATE");
            m_constraintInitialState.Add(ConstraintInitialState.Deferred, "DEFERRED");
        }
        /// <summary>
        /// "deferred" gives ConstraintInitialState.Deferred; anything else gives ENTRY_NOT_FOUND
        /// cast to the enum.
        /// </summary>
        internal static ConstraintInitialState GetConstInit(string paramDbType)
        {
            if (m_constraintInitialState == null)
                FillConstInit();
            string str = paramDbType.ToUpper();
            if (m_constraintInitialState.ContainsKey(str))
                return (ConstraintInitialState)m_constraintInitialState[str];
            else
                return (ConstraintInitialState)ENTRY_NOT_FOUND;
        }
        private static Hashtable m_constraintInitialState = null;

        /// <summary>
        /// "INSTEAD OF" keeps its single space, so dictionary text must put exactly one space
        /// between the words to match.
        /// </summary>
        private static void FillTriggerType()
        {
            m_triggerType = new Hashtable();
            m_triggerType.Add("INSTEAD OF", TriggerType.InsteadOf);
            m_triggerType.Add("AFTER", TriggerType.After);
            m_triggerType.Add("BEFORE", TriggerType.Before);
            m_triggerType.Add(TriggerType.InsteadOf, "INSTEAD OF");
            m_triggerType.Add(TriggerType.After, "AFTER");
            m_triggerType.Add(TriggerType.Before, "BEFORE");
        }
        /// <summary>
        /// Maps enum to text with no fallback, so a TriggerType outside the three entries returns
        /// null.
        /// </summary>
        internal static string GetTriggerType(TriggerType paramDbType)
        {
            if (m_triggerType == null)
                FillTriggerType();
            return (string)m_triggerType[paramDbType];
        }
        /// <summary>
        /// Upper-cases before lookup, so "instead of" gives InsteadOf; unknown text gives
        /// ENTRY_NOT_FOUND cast to TriggerType.
        /// </summary>
        internal static TriggerType GetTriggerType(string paramDbType)
        {
            if (m_triggerType == null)
                FillTriggerType();
            string str = paramDbType.ToUpper();
            if (m_triggerType.ContainsKey(str))
                return (TriggerType)m_triggerType[str];
            else
                return (TriggerType)ENTRY_NOT_FOUND;
        }
        private static Hashtable m_triggerType = null;
        /// <summary>
        /// Keys are the one-letter constraint codes P, U and R plus the word NONE, and each enum
        /// maps back to the same code.
        /// </summary>
        private static void FillIndexKeyType()
        {
            m_indexKeyType = new Hashtable();
            m_indexKeyType.Add("P", IndexKeyType.PrimaryKey);
            m_indexKeyType.Add("U", IndexKeyType.UniqueKey);
            m_indexKeyType.Add("R", IndexKeyType.ForeignKey);
            m_indexKeyType.Add("NONE", IndexKeyType.None);
            m_indexKeyType.Add(IndexKeyType.PrimaryKey, "P");
            m_indexKeyType.Add(IndexKeyType.UniqueKey, "U");
            m_indexKeyType.Add(IndexKeyType.ForeignKey, "R");
            m_indexKeyType.Add(IndexKeyType.None, "NONE");
        }
        /// <summary>
        /// After upper-casing, "p" gives PrimaryKey and "r" gives ForeignKey; other codes give
        /// ENTRY_NOT_FOUND cast to IndexKeyType.
        /// </summary>
        internal static IndexKeyType GetIndexKeyType(string paramDbType)
        {
            if (m_indexKeyType == null)
                FillIndexKeyType();
            if (m_indexKeyType.ContainsKey(paramDbType.ToUpper()))
                return (IndexKeyType)m_indexKeyType[paramDbType.ToUpper()];
            else
                return (IndexKeyType)ENTRY_NOT_FOUND;
        }
        private static Hashtable m_indexKeyType = null;

        /// <summary>
        /// Holds MAP, ORDER, CONSTRUCTOR and PUBLIC in both directions. The PUBLIC pair is added
        /// last but behaves like the others.
        /// </summary>
        private static void FillMethodType()
        {
            m_methodType = new Hashtable();
            m_methodType.Add("MAP", ObjectMethodType.Map);
            m_methodType.Add("ORDER", ObjectMethodType.Order);
            m_methodType.Add("CONSTRUCTOR", ObjectMethodType.Constructor);
            m_methodType.Add(ObjectMethodType.Map, "MAP");
            m_methodType.Add(ObjectMethodType.Order, "ORDER");
            m_methodType.Add(ObjectMethodType.Constructor, "CONSTRUCTOR");
            m_methodType.Add("PUBLIC", ObjectMethodType.Public);
            m_methodType.Add(ObjectMethodType.Public, "PUBLIC");
        }
        /// <summary>
        /// Upper-cases the text and tests ContainsKey; "constructor" gives Constructor, and unknown
        /// text gives ENTRY_NOT_FOUND cast to ObjectMethodType.
        /// </summary>
        internal static ObjectMethodType GetMethodType(string paramDbType)
        {
            if (m_methodType == null)
                FillMethodType();
            string str = paramDbType.ToUpper();
            if (m_methodType.ContainsKey(str))
                return (ObjectMethodType)m_methodType[str];
            else
                return (ObjectMethodType)ENTRY_NOT_FOUND;
        }
        private static Hashtable m_methodType = null;
        /// <summary>
        /// Keys are the exact index type phrases with their punctuation, such as "NORMAL/REV" and
        /// "IOT - TOP" with spaces around the hyphen. Each enum member maps back to the same
        /// phrase.
        /// </summary>
        private static void FillIndexType()
        {
            m_indexType = new Hashtable();
            m_indexType.Add("BITMAP", IndexType.Bitmap);
            m_indexType.Add("CLUSTER", IndexType.Cluster);
            m_indexType.Add("DOMAIN", IndexType.Domain);
            m_indexType.Add("FUNCTION-BASED DOMAIN", IndexType.FunctionBasedDomain);
            m_indexType.Add("FUNCTION-BASED BITMAP", IndexType.FunctionBasedBitmap);
            m_indexType.Add("FUNCTION-BASED NORMAL", IndexType.FunctionBasedNormal);
            m_indexType.Add("FUNCTION-BASED NORMAL/REV", IndexType.FunctionBasedNormalRev);
            m_indexType.Add("IOT - TOP", IndexType.IOT);
            m_indexType.Add("LOB", IndexType.LOB);
            m_indexType.Add("NORMAL", IndexType.Normal);
            m_indexType.Add("NORMAL/REV", IndexType.NormalRev);
            m_indexType.Add(IndexType.Bitmap, "BITMAP");
            m_indexType.Add(IndexType.Cluster, "CLUSTER");
            m_indexType.Add(IndexType.Domain, "DOMAIN");
            m_indexType.Add(IndexType.FunctionBasedDomain, "FUNCTION-BASED DOMAIN");
            m_indexType.Add(IndexType.FunctionBasedBitmap, "FUNCTION-BASED BITMAP");
            m_indexType.Add(IndexType.FunctionBasedNormal, "FUNCTION-BASED NORMAL");
            m_indexType.Add(IndexType.FunctionBasedNormalRev, "FUNCTION-BASED NORMAL/REV");
            m_indexType.Add(IndexType.IOT, "IOT - TOP");
            m_indexType.Add(IndexType.LOB, "LOB");
            m_indexType.Add(IndexType.Normal, "NORMAL");
            m_indexType.Add(IndexType.NormalRev, "NORMAL/REV");
        }
        /// <summary>
        /// Matches the whole phrase after upper-casing, so "function-based normal" finds
        /// FunctionBasedNormal. A phrase with different spacing or punctuation gives
        /// ENTRY_NOT_FOUND cast to IndexType.
        /// </summary>
        internal static IndexType GetIndexType(string indexType)
        {
            if (m_indexType == null)
                FillIndexType();
            string str = indexType.ToUpper();
            if (m_indexType.ContainsKey(str))
                return (IndexType)m_indexType[str];
            else
                return (IndexType)ENTRY_NOT_FOUND;
        }
        private static Hashtable m_indexType = null;
        /// <summary>
        /// Holds every PL/SQL type name this class knows in both directions, including multi-word
        /// names such as "TIMESTAMP WITH LOCAL TIME ZONE" and "PL/SQL RECORD". Each name is added
        /// once in each half, since a repeated key would make Hashtable.Add throw. CUSTOM_TYPE has
        /// no entry here, although the DbType table covers it.
        /// </summary>
        private static void FillPLSQLType()
        {
            m_plsqlType = new Hashtable();
            m_plsqlType.Add("VARCHAR2", PLSQLType.VARCHAR2);
            m_plsqlType.Add("VARCHAR", PLSQLType.VARCHAR);
            m_plsqlType.Add("NVARCHAR2", PLSQLType.NVARCHAR2);
            m_plsqlType.Add("CHAR", PLSQLType.CHAR);
            m_plsqlType.Add("CHARACTER", PLSQLType.CHARACTER);
            m_plsqlType.Add("STRING", PLSQLType.STRING);
            m_plsqlType.Add("NCHAR", PLSQLType.NCHAR);
            m_plsqlType.Add("NUMBER", PLSQLType.NUMBER);
            m_plsqlType.Add("DEC", PLSQLType.DEC);
            m_plsqlType.Add("DECIMAL", PLSQLType.DECIMAL);
            m_plsqlType.Add("DOUBLE PRECISION", PLSQLType.DOUBLE_PRECISION);
            m_plsqlType.Add("FLOAT", PLSQLType.FLOAT);
            m_plsqlType.Add("INTEGER", PLSQLType.INTEGER);
            m_plsqlType.Add("INT", PLSQLType.INT);
            m_plsqlType.Add("NUMERIC", PLSQLType.NUMERIC);
            m_plsqlType.Add("REAL", PLSQLType.REAL);
            m_plsqlType.Add("SMALLINT", PLSQLType.SMALLINT);
            m_plsqlType.Add("PLS_INTEGER", PLSQLType.PLS_INTEGER);
            m_plsqlType.Add("BOOLEAN", PLSQLType.BOOLEAN);
            m_plsqlType.Add("BINARY_FLOAT", PLSQLType.BINARY_FLOAT);
            m_plsqlType.Add("BINARY_DOUBLE", PLSQLType.BINARY_DOUBLE);
            m_plsqlType.Add("BINARY_INTEGER", PLSQLType.BINARY_INTEGER);
            m_plsqlType.Add("NATURAL", PLSQLType.NATURAL);
            m_plsqlType.Add("NATURALN", PLSQLType.NATURALN);
            m_plsqlType.Add("POSITIVE", PLSQLType.POSITIVE);
            m_plsqlType.Add("POSITIVEN", PLSQLType.POSITIVEN);
            m_plsqlType.Add("SIGNTYPE", PLSQLType.SIGNTYPE);
            m_plsqlType.Add("LONG", PLSQLType.LONG);
            m_plsqlType.Add("RAW", PLSQLType.RAW);
            m_plsqlType.Add("LONG RAW", PLSQLType.LONG_RAW);
            m_plsqlType.Add("DATE", PLSQLType.DATE);
            m_plsqlType.Add("TIME", PLSQLType.TIME);
            m_plsqlType.Add("TIME WITH TIME ZONE", PLSQLType.TIME_WITH_TIME_ZONE);
            m_plsqlType.Add("TIMESTAMP", PLSQLType.TIMESTAMP);
            m_plsqlType.Add("TIMESTAMP WITH TIME ZONE", PLSQLType.TIMESTAMP_WITH_TIME_ZONE);
            m_plsqlType.Add("TIMESTAMP WITH LOCAL TIME ZONE", PLSQLType.TIMESTAMP_WITH_LOCAL_TIME_ZONE);
            m_plsqlType.Add("INTERVAL YEAR TO MONTH", PLSQLType.INTERVAL_YEAR_TO_MONTH);
            m_plsqlType.Add("INTERVAL DAY TO SECOND", PLSQLType.INTERVAL_DAY_TO_SECOND);
            m_plsqlType.Add("ROWID", PLSQLType.ROWID);
            m_plsqlType.Add("UROWID", PLSQLType.UROWID);
            m_plsqlType.Add("MLSLABEL", PLSQLType.MLSLABEL);
            m_plsqlType.Add("CLOB", PLSQLType.CLOB);
            m_plsqlType.Add("NCLOB", PLSQLType.NCLOB);
            m_plsqlType.Add("BLOB", PLSQLType.BLOB);
            m_plsqlType.Add("BFILE", PLSQLType.BFILE);
            m_plsqlType.Add("REF", PLSQLType.REF);
            m_plsqlType.Add("REF CURSOR", PLSQLType.REF_CURSOR);
            m_plsqlType.Add("SYS_REFCURSOR", PLSQLType.SYS_REFCURSOR);
            m_plsqlType.Add("TIMESTAMP_UNCONSTRAINED", PLSQLType.TIMESTAMP_UNCONSTRAINED);
            m_plsqlType.Add("TIMESTAMP_TZ_UNCONSTRAINED", PLSQLType.TIMESTAMP_TZ_UNCONSTRAINED);
            m_plsqlType.Add("TIMESTAMP_LTZ_UNCONSTRAINED", PLSQLType.TIMESTAMP_LTZ_UNCONSTRAINED);
            m_plsqlType.Add("YMINTERVAL_UNCONSTRAINED", PLSQLType.YMINTERVAL_UNCONSTRAINED);
            m_plsqlType.Add("DSINTERVAL_UNCONSTRAINED", PLSQLType.DSINTERVAL_UNCONSTRAINED);
            m_plsqlType.Add("XMLTYPE", PLSQLType.XMLTYPE);
            m_plsqlType.Add("USERDEFINEDTYPE", PLSQLType.USERDEFINEDTYPE);
            m_plsqlType.Add("UNDEFINED", PLSQLType.UNDEFINED);
            m_plsqlType.Add("PL/SQL RECORD", PLSQLType.PLSQLRECORD);

            m_plsqlType.Add(PLSQLType.VARCHAR2, "VARCHAR2");
            m_plsqlType.Add(PLSQLType.VARCHAR, "VARCHAR");
            m_plsqlType.Add(PLSQLType.NVARCHAR2, "NVARCHAR2");
            m_plsqlType.Add(PLSQLType.CHAR, "CHAR");
            m_plsqlType.Add(PLSQLType.CHARACTER, "CHARACTER");
            m_plsqlType.Add(PLSQLType.NCHAR, "NCHAR");
            m_plsqlType.Add(PLSQLType.STRING, "STRING");
            m_plsqlType.Add(PLSQLType.NUMBER, "NUMBER");
            m_plsqlType.Add(PLSQLType.DEC, "DEC");
            m_plsqlType.Add(PLSQLType.DECIMAL, "DECIMAL");
            m_plsqlType.Add(PLSQLType.DOUBLE_PRECISION, "DOUBLE PRECISION");
            m_plsqlType.Add(PLSQLType.FLOAT, "FLOAT");
            m_plsqlType.Add(PLSQLType.INTEGER, "INTEGER");
            m_plsqlType.Add(PLSQLType.INT, "INT");
            m_plsqlType.Add(PLSQLType.NUMERIC, "NUMERIC");
            m_plsqlType.Add(PLSQLType.REAL, "REAL");
            m_plsqlType.Add(PLSQLType.SMALLINT, "SMALLINT");
            m_plsqlType.Add(PLSQLType.PLS_INTEGER, "PLS_INTEGER");
            m_plsqlType.Add(PLSQLType.BOOLEAN, "BOOLEAN");
            m_plsqlType.Add(PLSQLType.BINARY_FLOAT, "BINARY_FLOAT");
            m_plsqlType.Add(PLSQLType.BINARY_DOUBLE, "BINARY_DOUBLE");
            m_plsqlType.Add(PLSQLType.BINARY_INTEGER, "BINARY_INTEGER");
            m_plsqlType.Add(PLSQLType.NATURAL, "NATURAL");
            m_plsqlType.Add(PLSQLType.NATURALN, "NATURALN");
            m_plsqlType.Add(PLSQLType.POSITIVE, "POSITIVE");
            m_plsqlType.Add(PLSQLType.POSITIVEN, "POSITIVEN");
            m_plsqlType.Add(PLSQLType.SIGNTYPE, "SIGNTYPE");
            m_plsqlType.Add(PLSQLType.LONG, "LONG");
            m_plsqlType.Add(PLSQLType.RAW, "RAW");
            m_plsqlType.Add(PLSQLType.LONG_RAW, "LONG RAW");
            m_plsqlType.Add(PLSQLType.DATE, "DATE");
            m_plsqlType.Add(PLSQLType.TIME, "TIME");
            m_plsqlType.Add(PLSQLType.TIME_WITH_TIME_ZONE, "TIME WITH TIME ZONE");
            m_plsqlType.Add(PLSQLType.TIMESTAMP, "TIMESTAMP");
            m_plsqlType.Add(PLSQLType.TIMESTAMP_WITH_TIME_ZONE, "TIMESTAMP WITH TIME ZONE");
            m_plsqlType.Add(PLSQLType.TIMESTAMP_WITH_LOCAL_TIME_ZONE, "TIMESTAMP WITH LOCAL TIME ZONE");
            m_plsqlType.Add(PLSQLType.INTERVAL_YEAR_TO_MONTH, "INTERVAL YEAR TO MONTH");
            m_plsqlType.Add(PLSQLType.INTERVAL_DAY_TO_SECOND, "INTERVAL DAY TO SECOND");
            m_plsqlType.Add(PLSQLType.ROWID, "ROWID");
            m_plsqlType.Add(PLSQLType.UROWID, "UROWID");
            m_plsqlType.Add(PLSQLType.MLSLABEL, "MLSLABEL");
            m_plsqlType.Add(PLSQLType.CLOB, "CLOB");
            m_plsqlType.Add(PLSQLType.NCLOB, "NCLOB");
            m_plsqlType.Add(PLSQLType.BLOB, "BLOB");
            m_plsqlType.Add(PLSQLType.BFILE, "BFILE");
            m_plsqlType.Add(PLSQLType.REF, "REF");
            m_plsqlType.Add(PLSQLType.REF_CURSOR, "REF CURSOR");
            m_plsqlType.Add(PLSQLType.SYS_REFCURSOR, "SYS_REFCURSOR");
            m_plsqlType.Add(PLSQLType.PLSQLRECORD, "PL/SQL RECORD");
            m_plsqlType.Add(PLSQLType.TIMESTAMP_UNCONSTRAINED, "TIMESTAMP_UNCONSTRAINED");
            m_plsqlType.Add(PLSQLType.TIMESTAMP_TZ_UNCONSTRAINED, "TIMESTAMP_TZ_UNCONSTRAINED");
            m_plsqlType.Add(PLSQLType.TIMESTAMP_LTZ_UNCONSTRAINED, "TIMESTAMP_LTZ_UNCONSTRAINED");
            m_plsqlType.Add(PLSQLType.YMINTERVAL_UNCONSTRAINED, "YMINTERVAL_UNCONSTRAINED");
            m_plsqlType.Add(PLSQLType.DSINTERVAL_UNCONSTRAINED, "DSINTERVAL_UNCONSTRAINED");
            m_plsqlType.Add(PLSQLType.XMLTYPE, "XMLTYPE");
            m_plsqlType.Add(PLSQLType.USERDEFINEDTYPE, "USERDEFINEDTYPE");
            m_plsqlType.Add(PLSQLType.UNDEFINED, "UNDEFINED");
        }
        /// <summary>
        /// Upper-cases before lookup, so "varchar2" gives VARCHAR2. Size suffixes are not stripped,
        /// so "VARCHAR2(30)" gives ENTRY_NOT_FOUND unless the caller first removes them, for
        /// example with RemoveSpaceBrackets.
        /// </summary>
        internal static PLSQLType GetPLSQLType(string pPLSType)
        {
            if (m_plsqlType == null)
                FillPLSQLType();
            string pType = pPLSType.ToUpper();

            if (m_plsqlType.ContainsKey(pType))
                return (PLSQLType)m_plsqlType[pType];
            else
                return (PLSQLType)ENTRY_NOT_FOUND;
        }
        /// <summary>
        /// Maps enum to text with "UNKNOWN" as the fallback, which is what CUSTOM_TYPE yields since
        /// it has no entry.
        /// </summary>
        internal static string GetPLSQLType(PLSQLType pPLSType)
        {
            if (m_plsqlType == null)
                FillPLSQLType();
            if (m_plsqlType.ContainsKey(pPLSType))
                return (string)m_plsqlType[pPLSType];
            else
                return "UNKNOWN";
        }
        private static Hashtable m_plsqlType = null;
        /// <summary>
        /// Two-way table of column data type names. "TIMESTAMP WITH TZ" and "TIMESTAMP WITH LOCAL
        /// TZ" are extra spellings that parse to the same members as the full phrases. Those
        /// members map back only to the full phrases, so a round trip turns "TIMESTAMP WITH TZ"
        /// into "TIMESTAMP WITH TIME ZONE".
        /// </summary>
        private static void FillDatabaseType()
        {
            m_databaseType = new Hashtable();
            m_databaseType.Add("VARCHAR2", DataBaseType.VARCHAR2);
            m_databaseType.Add("NVARCHAR2", DataBaseType.NVARCHAR2);
            m_databaseType.Add("CHAR", DataBaseType.CHAR);
            m_databaseType.Add("NCHAR", DataBaseType.NCHAR);
            m_databaseType.Add("NUMBER", DataBaseType.NUMBER);
            m_databaseType.Add("BINARY_FLOAT", DataBaseType.BINARY_FLOAT);
            m_databaseType.Add("BINARY_DOUBLE", DataBaseType.BINARY_DOUBLE);
            m_databaseType.Add("LONG", DataBaseType.LONG);
            m_databaseType.Add("RAW", DataBaseType.RAW);
            m_databaseType.Add("LONG RAW", DataBaseType.LONG_RAW);
            m_databaseType.Add("DATE", DataBaseType.DATE);
            m_databaseType.Add("TIMESTAMP", DataBaseType.TIMESTAMP);
            m_databaseType.Add("TIMESTAMP WITH TIME ZONE", DataBaseType.TIMESTAMP_WITH_TIME_ZONE);
            m_databaseType.Add("TIMESTAMP WITH LOCAL TIME ZONE", DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE);
            m_databaseType.Add("TIMESTAMP WITH TZ", DataBaseType.TIMESTAMP_WITH_TIME_ZONE);
            m_databaseType.Add("TIMESTAMP WITH LOCAL TZ", DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE);
            m_databaseType.Add("INTERVAL YEAR TO MONTH", DataBaseType.INTERVAL_YEAR_TO_MONTH);
            m_databaseType.Add("INTERVAL DAY TO SECOND", DataBaseType.INTERVAL_DAY_TO_SECOND);
            m_databaseType.Add("ROWID", DataBaseType.ROWID);
            m_databaseType.Add("UROWID", DataBaseType.UROWID);
            m_databaseType.Add("MLSLABEL", DataBaseType.MLSLABEL);
            m_databaseType.Add("CLOB", DataBaseType.CLOB);
            m_databaseType.Add("NCLOB", DataBaseType.NCLOB);
            m_databaseType.Add("BLOB", DataBaseType.BLOB);
            m_databaseType.Add("BFILE", DataBaseType.BFILE);
            m_databaseType.Add("CHARACTER", DataBaseType.CHARACTER);
            m_databaseType.Add("CHARACTER VARYING", DataBaseType.CHARACTER_VARYING);
            m_databaseType.Add("CHAR VARYING", DataBaseType.CHAR_VARYING);
            m_databaseType.Add("NATIONAL CHARACTER", DataBaseType.NATIONAL_CHARACTER);
            m_databaseType.Add("NATIONAL CHAR", DataBaseType.NATIONAL_CHAR);
            m_databaseType.Add("NATIONAL CHARACTER VARYING", DataBaseType.NATIONAL_CHARACTER_VARYING);
            m_databaseType.Add("NATIONAL CHAR VARYING", DataBaseType.NATIONAL_CHAR_VARYING);
            m_databaseType.Add("NCHAR VARYING", DataBaseType.NCHAR_VARYING);
            m_databaseType.Add("NUMERIC", DataBaseType.NUMERIC);
            m_databaseType.Add("DECIMAL", DataBaseType.DECIMAL);
            m_databaseType.Add("INTEGER", DataBaseType.INTEGER);
            m_databaseType.Add("INT", DataBaseType.INT);
            m_databaseType.Add("SMALLINT", DataBaseType.SMALLINT);
            m_databaseType.Add("FLOAT", DataBaseType.FLOAT);
            m_databaseType.Add("DOUBLE PRECISION", DataBaseType.DOUBLE_PRECISION);
            m_databaseType.Add("REAL", DataBaseType.REAL);
            m_databaseType.Add("XMLTYPE", DataBaseType.XMLTYPE);
            m_databaseType.Add("USERDEFINEDTYPE", DataBaseType.USERDEFINEDTYPE);
            m_databaseType.Add("REF", DataBaseType.REF);
            m_databaseType.Add("UNDEFINED", DataBaseType.UNDEFINED);

            m_databaseType.Add(DataBaseType.VARCHAR2, "VARCHAR2");
            m_databaseType.Add(DataBaseType.NVARCHAR2, "NVARCHAR2");
            m_databaseType.Add(DataBaseType.CHAR, "CHAR");
            m_databaseType.Add(DataBaseType.NCHAR, "NCHAR");
            m_databaseType.Add(DataBaseType.NUMBER, "NUMBER");
            m_databaseType.Add(DataBaseType.BINARY_FLOAT, "BINARY_FLOAT");
            m_databaseType.Add(DataBaseType.BINARY_DOUBLE, "BINARY_DOUBLE");
            m_databaseType.Add(DataBaseType.LONG, "LONG");
            m_databaseType.Add(DataBaseType.RAW, "RAW");
            m_databaseType.Add(DataBaseType.LONG_RAW, "LONG RAW");
            m_databaseType.Add(DataBaseType.DATE, "DATE");
            m_databaseType.Add(DataBaseType.TIMESTAMP, "TIMESTAMP");
            m_databaseType.Add(DataBaseType.TIMESTAMP_WITH_TIME_ZONE, "TIMESTAMP WITH TIME ZONE");
            m_databaseType.Add(DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE, "TIMESTAMP WITH LOCAL TIME ZONE");
            m_databaseType.Add(DataBaseType.INTERVAL_YEAR_TO_MONTH, "INTERVAL YEAR TO MONTH");
            m_databaseType.Add(DataBaseType.INTERVAL_DAY_TO_SECOND, "INTERVAL DAY TO SECOND");
            m_databaseType.Add(DataBaseType.ROWID, "ROWID");
            m_databaseType.Add(DataBaseType.UROWID, "UROWID");
            m_databaseType.Add(DataBaseType.MLSLABEL, "MLSLABEL");
            m_databaseType.Add(DataBaseType.CLOB, "CLOB");
            m_databaseType.Add(DataBaseType.NCLOB, "NCLOB");
            m_databaseType.Add(DataBaseType.BLOB, "BLOB");
            m_databaseType.Add(DataBaseType.BFILE, "BFILE");
            m_databaseType.Add(DataBaseType.CHARACTER, "CHARACTER");
            m_databaseType.Add(DataBaseType.CHARACTER_VARYING, "CHARACTER VARYING");
            m_databaseType.Add(DataBaseType.CHAR_VARYING, "CHAR VARYING");
            m_databaseType.Add(DataBaseType.NATIONAL_CHARACTER, "NATIONAL CHARACTER");
            m_databaseType.Add(DataBaseType.NATIONAL_CHAR, "NATIONAL CHAR");
            m_databaseType.Add(DataBaseType.NATIONAL_CHARACTER_VARYING, "NATIONAL CHARACTER VARYING");
            m_databaseType.Add(DataBaseType.NATIONAL_CHAR_VARYING, "NATIONAL CHAR VARYING");
            m_databaseType.Add(DataBaseType.NCHAR_VARYING, "NCHAR VARYING");
            m_databaseType.Add(DataBaseType.NUMERIC, "NUMERIC");
            m_databaseType.Add(DataBaseType.DECIMAL, "DECIMAL");
            m_databaseType.Add(DataBaseType.INTEGER, "INTEGER");
            m_databaseType.Add(DataBaseType.INT, "INT");
            m_databaseType.Add(DataBaseType.SMALLINT, "SMALLINT");
            m_databaseType.Add(DataBaseType.FLOAT, "FLOAT");
            m_databaseType.Add(DataBaseType.DOUBLE_PRECISION, "DOUBLE PRECISION");
            m_databaseType.Add(DataBaseType.REAL, "REAL");
            m_databaseType.Add(DataBaseType.XMLTYPE, "XMLTYPE");
            m_databaseType.Add(DataBaseType.USERDEFINEDTYPE, "USERDEFINEDTYPE");
            m_databaseType.Add(DataBaseType.REF, "REF");
            m_databaseType.Add(DataBaseType.UNDEFINED, "UNDEFINED");
        }

        /// <summary>
        /// Upper-cases before lookup, so "number" gives NUMBER. A name with a size, such as
        /// "NUMBER(10)", gives ENTRY_NOT_FOUND cast to DataBaseType.
        /// </summary>
        public static DataBaseType GetDatabaseType(string pPLSType)
        {
            if (m_databaseType == null)
                FillDatabaseType();
            string pType = pPLSType.ToUpper();
            if (m_databaseType.ContainsKey(pType))
                return (DataBaseType)m_databaseType[pType];
            else
                return (DataBaseType)ENTRY_NOT_FOUND;
        }
        /// <summary>
        /// Returns "UNKNOWN", not null, for a DataBaseType without an entry.
        /// </summary>
        public static string GetDatabaseType(DataBaseType pPLSType)
        {
            if (m_databaseType == null)
                FillDatabaseType();
            if (m_databaseType.ContainsKey(pPLSType))
                return (string)m_databaseType[pPLSType];
            else
                return "UNKNOWN";
        }
        private static Hashtable m_databaseType = null;
        /// <summary>
        /// Two-way table for the CURRENT_USER and DEFINER values.
        /// </summary>
        private static void FillAuthenticationID()
        {
            m_authID = new Hashtable();
            m_authID.Add("CURRENT_USER", AuthID.CurrentUser);
            m_authID.Add("DEFINER", AuthID.Definer);
            m_authID.Add(AuthID.CurrentUser, "CURRENT_USER");
            m_authID.Add(AuthID.Definer, "DEFINER");
        }
        /// <summary>
        /// After upper-casing, "definer" gives AuthID.Definer; other text gives ENTRY_NOT_FOUND
        /// cast to AuthID.
        /// </summary>
        public static AuthID GetAuthenticationID(string authID)
        {
            if (m_authID == null)
                FillAuthenticationID();
            String tempAuthID = authID.ToUpper();

            if (m_authID.ContainsKey(tempAuthID))
                return (AuthID)m_authID[tempAuthID];
            else
                return (AuthID)ENTRY_NOT_FOUND;
        }
        /// <summary>
        /// Has no fallback, so an AuthID without an entry returns null.
        /// </summary>
        public static string GetAuthenticationID(AuthID authID)
        {
            if (m_authID == null)
                FillAuthenticationID();
            return (string)m_authID[authID];
        }
        private static Hashtable m_authID = null;

        /// <summary>
        /// Values are OracleDbType members, which GetMELTALINTypeIndex returns as int. REF, MLSLABEL,
        /// USERDEFINEDTYPE, UNDEFINED, PLSQLRECORD and CUSTOM_TYPE have no entry and give
        /// ENTRY_NOT_FOUND.
        /// </summary>
        private static void CreatePLSQLTypeToMELTALINTypeMapping()
        {
            m_PLSQLTypeToMELTALINTypeMapping = new Hashtable();
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.VARCHAR2, OracleDbType.Varchar2);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.VARCHAR, OracleDbType.Varchar2);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.NVARCHAR2, OracleDbType.NVarchar2);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.CHAR, OracleDbType.Char);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.CHARACTER, OracleDbType.Char);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.NCHAR, OracleDbType.NChar);
            // The numeric SQL types from NUMBER down to SMALLINT all map to OracleDbType.Decimal,
            // while the PL/SQL integer subtypes further down map to Int32.
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.NUMBER, OracleDbType.Decimal);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.DEC, OracleDbType.Decimal);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.DECIMAL, OracleDbType.Decimal);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.DOUBLE_PRECISION, OracleDbType.Decimal);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.FLOAT, OracleDbType.Decimal);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.INTEGER, OracleDbType.Decimal);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.INT, OracleDbType.Decimal);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.NUMERIC, OracleDbType.Decimal);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.REAL, OracleDbType.Decimal);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.SMALLINT, OracleDbType.Decimal);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.PLS_INTEGER, OracleDbType.Int32);
            // BOOLEAN here and SIGNTYPE below both map to OracleDbType.Byte.
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.BOOLEAN, OracleDbType.Byte);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.BINARY_FLOAT, OracleDbType.Single);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.BINARY_DOUBLE, OracleDbType.Double);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.BINARY_INTEGER, OracleDbType.Int32);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.NATURAL, OracleDbType.Int32);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.NATURALN, OracleDbType.Int32);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.POSITIVE, OracleDbType.Int32);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.POSITIVEN, OracleDbType.Int32);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.SIGNTYPE, OracleDbType.Byte);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.LONG, OracleDbType.Long);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.RAW, OracleDbType.Raw);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.LONG_RAW, OracleDbType.LongRaw);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.DATE, OracleDbType.Date);
            // ROWID and UROWID are carried as Varchar2 text.
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.ROWID, OracleDbType.Varchar2);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.UROWID, OracleDbType.Varchar2);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.CLOB, OracleDbType.Clob);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.NCLOB, OracleDbType.NClob);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.BLOB, OracleDbType.Blob);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.BFILE, OracleDbType.BFile);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.REF_CURSOR, OracleDbType.RefCursor);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.SYS_REFCURSOR, OracleDbType.RefCursor);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.XMLTYPE, OracleDbType.XmlType);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.TIMESTAMP, OracleDbType.TimeStamp);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.TIME, OracleDbType.TimeStamp);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.TIME_WITH_TIME_ZONE, OracleDbType.TimeStampTZ);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.TIMESTAMP_WITH_TIME_ZONE, OracleDbType.TimeStampTZ);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.TIMESTAMP_WITH_LOCAL_TIME_ZONE, OracleDbType.TimeStampLTZ);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.INTERVAL_YEAR_TO_MONTH, OracleDbType.IntervalYM);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.INTERVAL_DAY_TO_SECOND, OracleDbType.IntervalDS);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.TIMESTAMP_UNCONSTRAINED, OracleDbType.TimeStamp);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.TIMESTAMP_TZ_UNCONSTRAINED, OracleDbType.TimeStampTZ);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.TIMESTAMP_LTZ_UNCONSTRAINED, OracleDbType.TimeStampLTZ);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.YMINTERVAL_UNCONSTRAINED, OracleDbType.IntervalYM);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.DSINTERVAL_UNCONSTRAINED, OracleDbType.IntervalDS);
            m_PLSQLTypeToMELTALINTypeMapping.Add(PLSQLType.STRING, OracleDbType.Varchar2);
        }
        /// <summary>
        /// Reads the boxed OracleDbType and unboxes it straight to int, which the runtime allows
        /// because int is the enum's underlying type. A PLSQLType without an entry, REF for
        /// example, returns ENTRY_NOT_FOUND, -99. Callers therefore test for that before casting
        /// the result to OracleDbType.
        /// </summary>
        internal static int GetMELTALINTypeIndex(PLSQLType plsqlType)
        {
            if (m_PLSQLTypeToMELTALINTypeMapping == null)
                CreatePLSQLTypeToMELTALINTypeMapping();

            object meltalinType = m_PLSQLTypeToMELTALINTypeMapping[plsqlType];
            if (meltalinType != null)
                return (int)meltalinType;
            else
                return ENTRY_NOT_FOUND;
        }
        private static Hashtable m_PLSQLTypeToMELTALINTypeMapping = null;
        /// <summary>
        /// Maps DataBaseType to System.Data.DbType. Character, text LOB and XML types become
        /// String; RAW, LONG RAW, BLOB and BFILE become Binary; the numeric family becomes Decimal;
        /// dates and timestamps become DateTime. INTERVAL YEAR TO MONTH becomes Int64, while
        /// INTERVAL DAY TO SECOND, MLSLABEL, REF, UNDEFINED and USERDEFINEDTYPE become Object.
        /// </summary>
        private static void CreateOracleDataTypeToDbTypeMapping()
        {
            m_OracleDataTypeToDBTypeMapping = new Hashtable();
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.VARCHAR2, DbType.String);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.BINARY_DOUBLE, DbType.Double);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.BINARY_FLOAT, DbType.Single);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.BLOB, DbType.Binary);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.CHAR, DbType.String);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.CHAR_VARYING, DbType.String);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.CHARACTER, DbType.String);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.CHARACTER_VARYING, DbType.String);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.CLOB, DbType.String);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.DATE, DbType.DateTime);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.DECIMAL, DbType.Decimal);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.DOUBLE_PRECISION, DbType.Decimal);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.FLOAT, DbType.Decimal);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.INT, DbType.Decimal);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.INTEGER, DbType.Decimal);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.INTERVAL_DAY_TO_SECOND, DbType.Object);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.INTERVAL_YEAR_TO_MONTH, DbType.Int64);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.LONG, DbType.String);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.LONG_RAW, DbType.Binary);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.NCHAR, DbType.String);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.NCLOB, DbType.String);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.NUMBER, DbType.Decimal);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.NUMERIC, DbType.Decimal);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.NVARCHAR2, DbType.String);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.RAW, DbType.Binary);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.REAL, DbType.Decimal);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.ROWID, DbType.String);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.SMALLINT, DbType.Decimal);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.TIMESTAMP, DbType.DateTime);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE, DbType.DateTime);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.TIMESTAMP_WITH_TIME_ZONE, DbType.DateTime);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.UROWID, DbType.String);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.XMLTYPE, DbType.String);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.NATIONAL_CHAR_VARYING, DbType.String);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.NATIONAL_CHARACTER_VARYING, DbType.String);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.NCHAR_VARYING, DbType.String);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.NATIONAL_CHAR, DbType.String);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.NATIONAL_CHARACTER, DbType.String);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.BFILE, DbType.Binary);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.MLSLABEL, DbType.Object);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.REF, DbType.Object);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.UNDEFINED, DbType.Object);
            m_OracleDataTypeToDBTypeMapping.Add(DataBaseType.USERDEFINEDTYPE, DbType.Object);
        }
        /// <summary>
        /// Unboxes the stored DbType to its int value; a DataBaseType with no entry gives
        /// ENTRY_NOT_FOUND. This overload and the PLSQLType one share a name and are told apart by
        /// the enum type of the argument.
        /// </summary>
        internal static int GetDbTypeIndex(DataBaseType dataBaseType)
        {
            if (m_OracleDataTypeToDBTypeMapping == null)
                CreateOracleDataTypeToDbTypeMapping();

            object _dbType = m_OracleDataTypeToDBTypeMapping[dataBaseType];
            if (_dbType != null)
                return (int)_dbType;
            else
                return ENTRY_NOT_FOUND;
        }
        private static Hashtable m_OracleDataTypeToDBTypeMapping = null;
        /// <summary>
        /// This covers every PL/SQL type in FillPLSQLType plus CUSTOM_TYPE. NATURAL, NATURALN,
        /// POSITIVE and POSITIVEN become UInt32 and SIGNTYPE becomes SByte. The MELTALIN table uses
        /// Int32 and Byte for them.
        /// </summary>
        private static void CreatePLSQLTypeToDbTypeMapping()
        {
            m_PLSQLTypeToDbTypeMapping = new Hashtable();
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.VARCHAR2, DbType.String);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.VARCHAR, DbType.String);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.NVARCHAR2, DbType.String);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.CHAR, DbType.StringFixedLength);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.CHARACTER, DbType.StringFixedLength);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.NCHAR, DbType.StringFixedLength);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.NUMBER, DbType.Decimal);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.DEC, DbType.Decimal);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.DECIMAL, DbType.Decimal);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.DOUBLE_PRECISION, DbType.Decimal);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.FLOAT, DbType.Decimal);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.INTEGER, DbType.Decimal);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.INT, DbType.Decimal);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.NUMERIC, DbType.Decimal);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.REAL, DbType.Decimal);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.SMALLINT, DbType.Decimal);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.PLS_INTEGER, DbType.Int32);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.BOOLEAN, DbType.Boolean);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.BINARY_FLOAT, DbType.Single);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.BINARY_DOUBLE, DbType.Double);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.BINARY_INTEGER, DbType.Int32);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.NATURAL, DbType.UInt32);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.NATURALN, DbType.UInt32);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.POSITIVE, DbType.UInt32);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.POSITIVEN, DbType.UInt32);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.SIGNTYPE, DbType.SByte);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.LONG, DbType.String);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.RAW, DbType.Binary);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.LONG_RAW, DbType.Binary);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.DATE, DbType.DateTime);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.ROWID, DbType.String);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.UROWID, DbType.String);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.CLOB, DbType.String);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.NCLOB, DbType.String);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.BLOB, DbType.Binary);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.XMLTYPE, DbType.String);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.TIMESTAMP, DbType.DateTime);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.TIME, DbType.DateTime);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.TIME_WITH_TIME_ZONE, DbType.DateTime);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.TIMESTAMP_WITH_TIME_ZONE, DbType.DateTime);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.TIMESTAMP_WITH_LOCAL_TIME_ZONE, DbType.DateTime);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.INTERVAL_YEAR_TO_MONTH, DbType.Int64);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.INTERVAL_DAY_TO_SECOND, DbType.Object);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.TIMESTAMP_UNCONSTRAINED, DbType.DateTime);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.TIMESTAMP_TZ_UNCONSTRAINED, DbType.DateTime);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.TIMESTAMP_LTZ_UNCONSTRAINED, DbType.DateTime);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.YMINTERVAL_UNCONSTRAINED, DbType.Int64);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.DSINTERVAL_UNCONSTRAINED, DbType.Object);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.BFILE, DbType.Binary);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.REF_CURSOR, DbType.Object);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.MLSLABEL, DbType.Object);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.UNDEFINED, DbType.Object);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.REF, DbType.Object);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.USERDEFINEDTYPE, DbType.Object);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.SYS_REFCURSOR, DbType.Object);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.CUSTOM_TYPE, DbType.Object);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.PLSQLRECORD, DbType.Object);
            m_PLSQLTypeToDbTypeMapping.Add(PLSQLType.STRING, DbType.String);
        }
        /// <summary>
        /// Unboxes the same way as the DataBaseType overload but reads the PL/SQL table. For
        /// example, PLS_INTEGER gives the int value of DbType.Int32, and an unlisted member gives
        /// ENTRY_NOT_FOUND.
        /// </summary>
        internal static int GetDbTypeIndex(PLSQLType plsqlType)
        {
            if (m_PLSQLTypeToDbTypeMapping == null)
                CreatePLSQLTypeToDbTypeMapping();

            object _dbType = m_PLSQLTypeToDbTypeMapping[plsqlType];
            if (_dbType != null)
                return (Int32)_dbType;
            else
                return ENTRY_NOT_FOUND;
        }
        private static Hashtable m_PLSQLTypeToDbTypeMapping = null;
        /// <summary>
        /// Two-way table for DEFAULT, BYTE and CHAR length semantics.
        /// </summary>
        private static void FillLengthSemantics()
        {
            m_lengthSemantics = new Hashtable();
            m_lengthSemantics.Add("DEFAULT", LengthSemantics.Default);
            m_lengthSemantics.Add("BYTE", LengthSemantics.Byte);
            m_lengthSemantics.Add("CHAR", LengthSemantics.Char);
            m_lengthSemantics.Add(LengthSemantics.Char, "CHAR");
            m_lengthSemantics.Add(LengthSemantics.Byte, "BYTE");
            m_lengthSemantics.Add(LengthSemantics.Default, "DEFAULT");
        }
        /// <summary>
        /// Returns null for a LengthSemantics with no entry.
        /// </summary>
        public static string GetLengthSemantics(LengthSemantics paramDbType)
        {
            if (m_lengthSemantics == null)
                FillLengthSemantics();
            if (m_lengthSemantics.ContainsKey(paramDbType))
                return (string)m_lengthSemantics[paramDbType];
            else
                return null;
        }
        /// <summary>
        /// Unlike most text lookups here, this one does not upper-case. "char" gives
        /// ENTRY_NOT_FOUND cast to LengthSemantics, and only "CHAR" finds Char. A null argument
        /// makes ContainsKey throw ArgumentNullException.
        /// </summary>
        internal static LengthSemantics GetLengthSemantics(string paramDbType)
        {
            if (m_lengthSemantics == null)
                FillLengthSemantics();
            if (m_lengthSemantics.ContainsKey(paramDbType))
                return (LengthSemantics)m_lengthSemantics[paramDbType];
            else
                return (LengthSemantics)ENTRY_NOT_FOUND;
        }
        private static Hashtable m_lengthSemantics = null;
        /// <summary>
        /// Maps the four XML schema delete options to their DELETE_ names and back.
        /// </summary>
        private static void FillXMLSchemaDelOption()
        {
            m_XMLSchmeaDeleteOption = new Hashtable();
            m_XMLSchmeaDeleteOption.Add("DELETE_RESTRICT", XMLSchemaDeleteOption.DeleteRestrict);
            m_XMLSchmeaDeleteOption.Add("DELETE_INVALIDATE", XMLSchemaDeleteOption.DeleteInvalidate);
            m_XMLSchmeaDeleteOption.Add("DELETE_CASCADE", XMLSchemaDeleteOption.DeleteCascade);
            m_XMLSchmeaDeleteOption.Add("DELETE_CASCADE_FORCE", XMLSchemaDeleteOption.DeleteCascadeForce);

            m_XMLSchmeaDeleteOption.Add(XMLSchemaDeleteOption.DeleteRestrict, "DELETE_RESTRICT");
            m_XMLSchmeaDeleteOption.Add(XMLSchemaDeleteOption.DeleteInvalidate, "DELETE_INVALIDATE");
            m_XMLSchmeaDeleteOption.Add(XMLSchemaDeleteOption.DeleteCascade, "DELETE_CASCADE");
            m_XMLSchmeaDeleteOption.Add(XMLSchemaDeleteOption.DeleteCascadeForce, "DELETE_CASCADE_FORCE");
        }
        /// <summary>
        /// Reads the indexer directly, so an option without an entry returns null.
        /// </summary>
        internal static string GetXMLDeleteOption(XMLSchemaDeleteOption paramDelType)
        {
            if (m_XMLSchmeaDeleteOption == null)
                FillXMLSchemaDelOption();
            return (string)m_XMLSchmeaDeleteOption[paramDelType];
        }
        private static Hashtable m_XMLSchmeaDeleteOption = null;

        /// <summary>
        /// Maps mostly from enum to dictionary name, but several members share a name:
        /// CollectionType and ObjectType both give "TYPE", and QueueTable gives "TABLE" like Table.
        /// The reverse half lists each name once, so "TYPE" parses only to ObjectType and "TABLE"
        /// only to Table. Adding a second reverse key for "TYPE" or "TABLE" would make
        /// Hashtable.Add throw.
        /// </summary>
        private static void FillSchemaObjectType()
        {
            m_schemaObjectType = new Hashtable();

            m_schemaObjectType.Add(SchemaObjectType.CollectionType, "TYPE");
            m_schemaObjectType.Add(SchemaObjectType.DatabaseLink, "DATABASE LINK");
            m_schemaObjectType.Add(SchemaObjectType.Function, "FUNCTION");
            m_schemaObjectType.Add(SchemaObjectType.ObjectType, "TYPE");
            m_schemaObjectType.Add(SchemaObjectType.ObjectTypeBody, "TYPE BODY");
            m_schemaObjectType.Add(SchemaObjectType.Package, "PACKAGE");
            m_schemaObjectType.Add(SchemaObjectType.PackageBody, "PACKAGE BODY");
            m_schemaObjectType.Add(SchemaObjectType.Sequence, "SEQUENCE");
            m_schemaObjectType.Add(SchemaObjectType.StoredProcedure, "PROCEDURE");
            m_schemaObjectType.Add(SchemaObjectType.Synonym, "SYNONYM");
            m_schemaObjectType.Add(SchemaObjectType.Table, "TABLE");
            m_schemaObjectType.Add(SchemaObjectType.Trigger, "TRIGGER");
            m_schemaObjectType.Add(SchemaObjectType.View, "VIEW");
            m_schemaObjectType.Add(SchemaObjectType.XmlSchema, "XML SCHEMA");
            m_schemaObjectType.Add(SchemaObjectType.JavaClass, "JAVA CLASS");
            m_schemaObjectType.Add(SchemaObjectType.Assembly, "LIBRARY");
            m_schemaObjectType.Add(SchemaObjectType.Queue, "QUEUE");
            m_schemaObjectType.Add(SchemaObjectType.QueueTable, "TABLE");

            m_schemaObjectType.Add("TYPE", SchemaObjectType.ObjectType);
            m_schemaObjectType.Add("DATABASE LINK", SchemaObjectType.DatabaseLink);
            m_schemaObjectType.Add("FUNCTION", SchemaObjectType.Function);
            m_schemaObjectType.Add("TYPE BODY", SchemaObjectType.ObjectTypeBody);
            m_schemaObjectType.Add("PACKAGE", SchemaObjectType.Package);
            m_schemaObjectType.Add("PACKAGE BODY", SchemaObjectType.PackageBody);
            m_schemaObjectType.Add("SEQUENCE", SchemaObjectType.Sequence);
            m_schemaObjectType.Add("PROCEDURE", SchemaObjectType.StoredProcedure);
            m_schemaObjectType.Add("SYNONYM", SchemaObjectType.Synonym);
            m_schemaObjectType.Add("TABLE", SchemaObjectType.Table);
            m_schemaObjectType.Add("TRIGGER", SchemaObjectType.Trigger);
            m_schemaObjectType.Add("VIEW", SchemaObjectType.View);
            m_schemaObjectType.Add("XML SCHEMA", SchemaObjectType.XmlSchema);
            m_schemaObjectType.Add("JAVA CLASS", SchemaObjectType.JavaClass);
            m_schemaObjectType.Add("LIBRARY", SchemaObjectType.Assembly);
            m_schemaObjectType.Add("QUEUE", SchemaObjectType.Queue);
        }
        /// <summary>
        /// The Hashtable indexer returns null for a missing key, so a SchemaObjectType without an
        /// entry gives null here. The catch returns "UNDEFINED" only if the lookup itself throws.
        /// </summary>
        public static string GetSchemaObjectType(SchemaObjectType paramDelType)
        {
            if (m_schemaObjectType == null)
                FillSchemaObjectType();

            try
            {
                return (string)m_schemaObjectType[paramDelType];
            }
            catch
            {
                return "UNDEFINED";
            }
        }
        /// <summary>
        /// Upper-cases before lookup: "package body" gives PackageBody, "type" gives ObjectType,
        /// and unknown names give ENTRY_NOT_FOUND cast to SchemaObjectType.
        /// </summary>
        public static SchemaObjectType GetSchemaObjectType(string objType)
        {
            if (m_schemaObjectType == null)
                FillSchemaObjectType();

            string tempStr = objType.ToUpper();

            if (m_schemaObjectType.ContainsKey(tempStr))
                return (SchemaObjectType)m_schemaObjectType[tempStr];
            else
                return (SchemaObjectType)ENTRY_NOT_FOUND;

        }
        private static Hashtable m_schemaObjectType = null;

        /// <summary>
        /// The text keys are upper case, but the enum values map back to "Valid" and "Invalid" in
        /// mixed case.
        /// </summary>
        private static void FillObjectStatus()
        {
            m_objectStatus = new Hashtable();
            m_objectStatus.Add("VALID", Status.Valid);
            m_objectStatus.Add("INVALID", Status.Invalid);
            m_objectStatus.Add(Status.Valid, "Valid");
            m_objectStatus.Add(Status.Invalid, "Invalid");
        }
        /// <summary>
        /// Returns the mixed-case text, or null for a Status without an entry.
        /// </summary>
        internal static string GetObjectStatus(Status paramDelType)
        {
            if (m_objectStatus == null)
                FillObjectStatus();
            return (string)m_objectStatus[paramDelType];
        }
        /// <summary>
        /// Upper-cases first, so the mixed-case output of the other overload parses back: "Valid"
        /// becomes "VALID" and gives Status.Valid.
        /// </summary>
        internal static Status GetObjectStatus(string objStatus)
        {
            if (m_objectStatus == null)
                FillObjectStatus();

            string tempStr = objStatus.ToUpper();

            if (m_objectStatus.ContainsKey(tempStr))
                return (Status)m_objectStatus[tempStr];
            else
                return (Status)ENTRY_NOT_FOUND;
        }
        private static Hashtable m_objectStatus = null;

        private static void FillSchemaToDatabaseObjectMap()
        {
            // schemaObjectType to TypeOfDatabaseObject
            m_schemaToDatabaseObjectMap = new Hashtable();

            m_schemaToDatabaseObjectMap.Add(SchemaObjectType.StoredProcedure, TypeOfDatabaseObject.Procedure);
            m_schemaToDatabaseObjectMap.Add(SchemaObjectType.Function, TypeOfDatabaseObject.Function);
            m_schemaToDatabaseObjectMap.Add(SchemaObjectType.Table, TypeOfDatabaseObject.Table);
            m_schemaToDatabaseObjectMap.Add(SchemaObjectType.View, TypeOfDatabaseObject.View);
            m_schemaToDatabaseObjectMap.Add(SchemaObjectType.Package, TypeOfDatabaseObject.Package);
            m_schemaToDatabaseObjectMap.Add(SchemaObjectType.PackageBody, TypeOfDatabaseObject.PackageBody);
            m_schemaToDatabaseObjectMap.Add(SchemaObjectType.Sequence, TypeOfDatabaseObject.Sequence);
            m_schemaToDatabaseObjectMap.Add(SchemaObjectType.Synonym, TypeOfDatabaseObject.Synonym);
            m_schemaToDatabaseObjectMap.Add(SchemaObjectType.JavaClass, TypeOfDatabaseObject.JavaClass);
            m_schemaToDatabaseObjectMap.Add(SchemaObjectType.ObjectType, TypeOfDatabaseObject.ObjectType);
            m_schemaToDatabaseObjectMap.Add(SchemaObjectType.ObjectTypeBody, TypeOfDatabaseObject.ObjectTypeBody);
            m_schemaToDatabaseObjectMap.Add(SchemaObjectType.CollectionType, TypeOfDatabaseObject.CollectionType);
            m_schemaToDatabaseObjectMap.Add(SchemaObjectType.XmlSchema, TypeOfDatabaseObject.XmlSchema);
            m_schemaToDatabaseObjectMap.Add(SchemaObjectType.DatabaseLink, TypeOfDatabaseObject.DatabaseLink);
            m_schemaToDatabaseObjectMap.Add(SchemaObjectType.Trigger, TypeOfDatabaseObject.Trigger);
            m_schemaToDatabaseObjectMap.Add(SchemaObjectType.Assembly, TypeOfDatabaseObject.Assembly);
            // Undefined is mapped explicitly, so it passes through GetDatabaseObjectType instead
            // of throwing.
            m_schemaToDatabaseObjectMap.Add(SchemaObjectType.Undefined, TypeOfDatabaseObject.Undefined);
        }
        /// <summary>
        /// Unlike the other getters, a missing entry throws ArgumentException here. Among the
        /// SchemaObjectType members used in this file, Queue and QueueTable have no entry and so
        /// throw.
        /// </summary>
        public static TypeOfDatabaseObject GetDatabaseObjectType(SchemaObjectType pschemaObjectType)
        {
            if (m_schemaToDatabaseObjectMap == null)
                FillSchemaToDatabaseObjectMap();

            if (m_schemaToDatabaseObjectMap.ContainsKey(pschemaObjectType))
                return (TypeOfDatabaseObject)m_schemaToDatabaseObjectMap[pschemaObjectType];
            else
                throw new ArgumentException();

        }
        private static Hashtable m_schemaToDatabaseObjectMap = null;


        #region "AQ"
        /* QTDialog */
        private static void FillQTSortList()
        {
            // Capacity 7 matches the seven sort orders added. Default and EnqueueTime give the
            // same "ENQ_TIME" text, and the two-column orders are comma-separated with no space,
            // such as "PRIORITY,ENQ_TIME".
            m_qtSortList = new Hashtable(7);
            m_qtSortList.Add(QTSortList.Default, "ENQ_TIME");
            m_qtSortList.Add(QTSortList.Priority, "PRIORITY");
            m_qtSortList.Add(QTSortList.EnqueueTime, "ENQ_TIME");
            m_qtSortList.Add(QTSortList.CommitTime, "COMMIT_TIME");
            m_qtSortList.Add(QTSortList.PE, "PRIORITY,ENQ_TIME");
            m_qtSortList.Add(QTSortList.EP, "ENQ_TIME,PRIORITY");
            m_qtSortList.Add(QTSortList.PC, "PRIORITY,COMMIT_TIME");
        }
        /* QTEditDialog */
        private static void FillQTMsgGroup()
        {
            // Default and None both give "DBMS_AQADM.NONE"; each value is a package constant name
            // written as text.
            m_qtMsgGroup = new Hashtable(3);
            m_qtMsgGroup.Add(QTMessageGrouping.Default, "DBMS_AQADM.NONE");
            m_qtMsgGroup.Add(QTMessageGrouping.None, "DBMS_AQADM.NONE");
            m_qtMsgGroup.Add(QTMessageGrouping.Transactional, "DBMS_AQADM.TRANSACTIONAL");
        }

        private static void FillQTCompatible()
        {
            // Default gives the same "10.0" string as TenZero.
            m_qtCompatible = new Hashtable(4);
            m_qtCompatible.Add(QTCompatible.Default, "10.0");
            m_qtCompatible.Add(QTCompatible.EightZero, "8.0");
            m_qtCompatible.Add(QTCompatible.EightOne, "8.1");
            m_qtCompatible.Add(QTCompatible.TenZero, "10.0");
        }

        private static void FillQType()
        {
            // Default and Normal both give "DBMS_AQADM.NORMAL_QUEUE".
            m_qType = new Hashtable(4);
            m_qType.Add(QType.Default, "DBMS_AQADM.NORMAL_QUEUE");
            m_qType.Add(QType.Normal, "DBMS_AQADM.NORMAL_QUEUE");
            m_qType.Add(QType.Exception, "DBMS_AQADM.EXCEPTION_QUEUE");
        }

        private static void FillDeliveryMode()
        {
            // Default and Persistent both give "DBMS_AQADM.PERSISTENT".
            m_deliveryMode = new Hashtable(4);
            m_deliveryMode.Add(DeliveryMode.Default, "DBMS_AQADM.PERSISTENT");
            m_deliveryMode.Add(DeliveryMode.Persistent, "DBMS_AQADM.PERSISTENT");
            m_deliveryMode.Add(DeliveryMode.Buffered, "DBMS_AQADM.BUFFERED");
            m_deliveryMode.Add(DeliveryMode.PersistentOrBuffered, "DBMS_AQADM.PERSISTENT_OR_BUFFERED");
        }

        /// <summary>
        /// These queue getters only map enum to text and read the indexer directly, so a member
        /// without an entry returns null.
        /// </summary>
        internal static string GetQTSortList(QTSortList paramSortList)
        {
            if (m_qtSortList == null)
                FillQTSortList();
            return (string)m_qtSortList[paramSortList];
        }

        internal static string GetQTMsgGroup(QTMessageGrouping paramMsgGroup)
        {
            if (m_qtMsgGroup == null)
                FillQTMsgGroup();
            return (string)m_qtMsgGroup[paramMsgGroup];
        }

        /// <summary>
        /// Public, unlike its neighbours; for example, QTCompatible.EightOne gives "8.1".
        /// </summary>
        public static string GetQTCompatible(QTCompatible paramCompatible)
        {
            if (m_qtCompatible == null)
                FillQTCompatible();
            return (string)m_qtCompatible[paramCompatible];
        }

        internal static string GetQType(QType paramQType)
        {
            if (m_qType == null)
                FillQType();
            return (string)m_qType[paramQType];
        }

        internal static string GetDeliveryMode(DeliveryMode paramDeliveryMode)
        {
            if (m_deliveryMode == null)
                FillDeliveryMode();
            return (string)m_deliveryMode[paramDeliveryMode];
        }

        private static Hashtable m_qtSortList = null;
        private static Hashtable m_qtMsgGroup = null;
        private static Hashtable m_qtCompatible = null;
        private static Hashtable m_qType = null;
        private static Hashtable m_deliveryMode = null;
        #endregion
        #region Support functions
        /// <summary>
        /// Builds the event arguments from the frame's method: its declaring type name and its
        /// method name, plus the command and a null duration.
        /// </summary>
        internal static void FireStatementTracing(StackFrame sf, OracleCommand cmd)
        {
            if (m_statementTracingEvent != null)
                m_statementTracingEvent(new StatementTracingEventArgs("OMO", sf.GetMethod().DeclaringType.Name, sf.GetMethod().Name, cmd,null));
        }

        /// <summary>
        /// Fires only when type is 0; any other value raises nothing. The action text joins the
        /// method name and objtype with "Type Method", so method Describe with objtype "Table"
        /// gives "Describe TableType Method". The duration is sent as total milliseconds in text
        /// form.
        /// </summary>
        internal static void FireStatementTracing(StackFrame sf, string objtype, int type, TimeSpan timedur)
        {
            if (m_statementTracingEvent != null && type == 0)
                m_statementTracingEvent(new StatementTracingEventArgs("OMO", sf.GetMethod().DeclaringType.Name, sf.GetMethod().Name + " " + objtype + "Type Method", null, timedur.TotalMilliseconds.ToString()));
        }

        /// <summary>
        /// Inspects continuously the string, for each non-empty-comments found, skips it
        /// and continues to look for comments. If the string starts with non-blank
        /// characters, it does immediately return the index past the last character
        /// of the last comment found.
        /// </summary>
        /// <param name="str">The original PL/SQL source</param>
        /// <param name="sourceLen">The original PL/SQL source length</param>
        /// <param name="stIndex">Where to start looking</param>
        /// <returns>Index past the last comment in the stream</returns>
        private static int SkipAllComments(string str, int sourceLen, int stIndex)
        {
            bool mlcomment = false;
            int index = stIndex;
            while (true)
            {
                if (!mlcomment)
                {
                    // Outside a block comment, whitespace is skipped first so that a comment may
                    // follow blank lines.
                    index = SkipWhiteSpaces(str, sourceLen, index);
                    if (index + 2 < sourceLen && str[index] == '/' && str[index + 1] == '*')
                    {
                        mlcomment = true;
                        index += 2;
                        continue;
                    }
                    // A -- comment runs to the end of its line, and the extra increment steps past
                    // the newline. Trace "-- x\nPROC": index moves to 2, stops at the newline at
                    // 4, becomes 5, and the next pass stops at P and returns 5.
                    if (index + 2 < sourceLen && str[index] == '-' && str[index + 1] == '-')
                    {
                        index += 2;
                        while (index < sourceLen && str[index] != '\n')
                            index++;
                        index++;
                        continue;
                    }
                    // Any other character ends the scan, and its index is the result.
                    break;
                }
                if (index >= sourceLen)
                    break;
                if (index + 1 < sourceLen && str[index] == '*' && str[index + 1] == '/')
                {
                    mlcomment = false;
                    index += 2;
                    continue;
                }
                index++;
            }
            return index;
        }

        /// <summary>
        /// Only space, tab, carriage return and newline count as whitespace. Returns the first
        /// index holding anything else, or sourceLen.
        /// </summary>
        private static int SkipWhiteSpaces(string str, int sourceLen, int workingIdx)
        {
            for (; workingIdx < sourceLen && (str[workingIdx] == ' ' || str[workingIdx] == '\t' || str[workingIdx] == '\r' || str[workingIdx] == '\n'); workingIdx++)
            {
            }
            return workingIdx;
        }

        // The name may be quoted and may contains a space
        private static int SkipObjectName(string str, int sourceLen, int stIndex, out int nameIdx)
        {
            int index = stIndex;

            // nameIdx is set to the first non-blank character so the caller can tell where the
            // name begins.
            index = SkipWhiteSpaces(str, sourceLen, index);
            nameIdx = index;

            // A quoted name runs to the closing quote and may hold spaces or dots; the increment
            // after the loop steps past that closing quote.
            if (index < sourceLen && str[index] == '"')
            {
                index++;
                for (; index < sourceLen && str[index] != '"'; index++)
                    ;
                index++;
            }
            else
            {
                // An unquoted name stops at a space, tab, newline or dot; a carriage return does
                // not stop it.
                while (
                    index < sourceLen &&
                    str[index] != ' ' && str[index] != '\t' &&
                    str[index] != '\n' && str[index] != '.'
                )
                {
                    index++;
                }

            }

            // A dot means the first part was a schema. nameIdx is then reset to 0, so for "hr.p"
            // the caller gets 0 rather than the start of either part. The second part is skipped
            // with the same quoted or unquoted rules, except that a dot no longer stops it.
            if (index < sourceLen && str[index] == '.')
            {
                index++;
                nameIdx = 0;

                if (index < sourceLen && str[index] == '"')
                {
                    index++;
                    for (; index < sourceLen && str[index] != '"'; index++)
                        ;
                    index++;
                }
                else
                {
                    while (
                        index < sourceLen &&
                        str[index] != ' ' && str[index] != '\t' &&
                        str[index] != '\n'
                    )
                    {
                        index++;
                    }
                }
            }

            // Trailing whitespace is skipped so the returned index lands on the next word, which
            // CheckPLSQLWrapped compares with WRAPPED.
            return SkipWhiteSpaces(str, sourceLen, index);
        }

        /// <summary>
        /// Builds a text command on the wrapped connection but does not run it. A non-empty orderBy
        /// is appended verbatim after " ORDER BY ", so "NAME" turns "SELECT ... FROM t" into
        /// "SELECT ... FROM t ORDER BY NAME". The query text must therefore be able to take a
        /// trailing ORDER BY clause.
        /// </summary>
        private static OracleCommand GetExecuteCmd(Connection conn, string SQLQuery, ArrayList paramList, bool bBindParamByName, bool addToCache, string orderBy)
        {
            if (orderBy != null && orderBy.Length > 0)
            {
                SQLQuery += " ORDER BY " + orderBy;
            }
            OracleCommand cmd = new OracleCommand(SQLQuery);
            // Statements go into the statement cache unless addToCache is false.
            if (addToCache == false)
            {
                cmd.AddToStatementCache = false;
            }
            cmd.Connection = conn.GetConnection();
            cmd.CommandType = CommandType.Text;

            // Sets the initial LONG fetch size for the readers of this command.
            cmd.InitialLONGFetchSize = InitLongFetchSize;
            // A null or empty list leaves the command with no parameters, and BindByName is then
            // not set even if it was requested.
            if (paramList != null)
            {
                int maxCount = paramList.Count;
                if (maxCount > 0)
                {
                    // Parameters are added in list order. Without BindByName, MELTALIN.NET binds them
                    // by position, so list order must follow placeholder order in SQLQuery.
                    for (int i = 0; i < maxCount; ++i)
                    {
                        cmd.Parameters.Add(paramList[i]);
                    }

                    if (bBindParamByName == true)
                    {
                        cmd.BindByName = true;
                    }
                }
            }
            return cmd;
        }

        #endregion
        #region Plsql Settings Enums
        /// <summary>
        /// Two-way table for the ENABLE, DISABLE and ERROR warning settings.
        /// </summary>
        private static void FillPLSQLWaringsEnum()
        {
            m_plsqlWarningsEnum = new Hashtable();
            m_plsqlWarningsEnum.Add("ENABLE", PLSQLWarningsEnum.Enable);
            m_plsqlWarningsEnum.Add("DISABLE", PLSQLWarningsEnum.Disable);
            m_plsqlWarningsEnum.Add("ERROR", PLSQLWarningsEnum.Error);
            m_plsqlWarningsEnum.Add(PLSQLWarningsEnum.Enable, "ENABLE");
            m_plsqlWarningsEnum.Add(PLSQLWarningsEnum.Disable, "DISABLE");
            m_plsqlWarningsEnum.Add(PLSQLWarningsEnum.Error, "ERROR");
        }
        private static Hashtable m_plsqlWarningsEnum = null;

        /// <summary>
        /// Keys are the full setting text including the colon, such as "IDENTIFIERS:ALL".
        /// </summary>
        private static void FillPLSQLScopeSettingsEnum()
        {
            m_plsqlScopeSettingsEnum = new Hashtable();
            m_plsqlScopeSettingsEnum.Add("IDENTIFIERS:NONE", PLSQLScopeSettingsEnum.IncludeNoIdentifier);
            m_plsqlScopeSettingsEnum.Add("IDENTIFIERS:ALL", PLSQLScopeSettingsEnum.IncludeAllIdentifiers);
            m_plsqlScopeSettingsEnum.Add(PLSQLScopeSettingsEnum.IncludeNoIdentifier, "IDENTIFIERS:NONE");
            m_plsqlScopeSettingsEnum.Add(PLSQLScopeSettingsEnum.IncludeAllIdentifiers, "IDENTIFIERS:ALL");
        }
        private static Hashtable m_plsqlScopeSettingsEnum = null;

        private static void FillPLSQLCompileAsEnum()
        {
            m_plsqlCompileAsEnum = new Hashtable();
            m_plsqlCompileAsEnum.Add("INTERPRETED", PLSQLCompileAsEnum.Interpreted);
            m_plsqlCompileAsEnum.Add("NATIVE", PLSQLCompileAsEnum.Native);
            m_plsqlCompileAsEnum.Add(PLSQLCompileAsEnum.Interpreted, "INTERPRETED");
            m_plsqlCompileAsEnum.Add(PLSQLCompileAsEnum.Native, "NATIVE");
        }
        private static Hashtable m_plsqlCompileAsEnum = null;

        /// <summary>
        /// Optimisation levels are stored as the digit strings "0" to "3", not as numbers.
        /// </summary>
        private static void FillPLSQLOptimizationLevelEnum()
        {
            m_plsqlOptimizationLevelEnum = new Hashtable();
            m_plsqlOptimizationLevelEnum.Add("0", PLSQLOptimizationLevelEnum.Zero);
            m_plsqlOptimizationLevelEnum.Add("1", PLSQLOptimizationLevelEnum.One);
            m_plsqlOptimizationLevelEnum.Add("2", PLSQLOptimizationLevelEnum.Two);
            m_plsqlOptimizationLevelEnum.Add("3", PLSQLOptimizationLevelEnum.Three);
            m_plsqlOptimizationLevelEnum.Add(PLSQLOptimizationLevelEnum.Zero, "0");
            m_plsqlOptimizationLevelEnum.Add(PLSQLOptimizationLevelEnum.One, "1");
            m_plsqlOptimizationLevelEnum.Add(PLSQLOptimizationLevelEnum.Two, "2");
            m_plsqlOptimizationLevelEnum.Add(PLSQLOptimizationLevelEnum.Three, "3");
        }
        private static Hashtable m_plsqlOptimizationLevelEnum = null;

        /// <summary>
        /// Neither this getter nor the other settings getters below upper-case the text, so
        /// "enable" gives ENTRY_NOT_FOUND cast to PLSQLWarningsEnum. Only the exact upper-case text
        /// matches, and null makes ContainsKey throw ArgumentNullException.
        /// </summary>
        public static PLSQLWarningsEnum GetPLSQLWaringsEnum(string warnings)
        {
            if (m_plsqlWarningsEnum == null)
                FillPLSQLWaringsEnum();
            if (m_plsqlWarningsEnum.ContainsKey(warnings))
                return (PLSQLWarningsEnum)m_plsqlWarningsEnum[warnings];
            else
                return (PLSQLWarningsEnum)ENTRY_NOT_FOUND;
        }
        /// <summary>
        /// Returns null for a member without an entry.
        /// </summary>
        public static String GetPLSQLWaringsEnum(PLSQLWarningsEnum warnings)
        {
            if (m_plsqlWarningsEnum == null)
                FillPLSQLWaringsEnum();
            if (m_plsqlWarningsEnum.ContainsKey(warnings))
                return (String)m_plsqlWarningsEnum[warnings];
            else
                return null;
        }

        /// <summary>
        /// "IDENTIFIERS:ALL" gives IncludeAllIdentifiers; "IDENTIFIERS: ALL" with a space does not
        /// match.
        /// </summary>
        public static PLSQLScopeSettingsEnum GetPLSQLScopeSettingsEnum(string scopeSettings)
        {
            if (m_plsqlScopeSettingsEnum == null)
                FillPLSQLScopeSettingsEnum();
            if (m_plsqlScopeSettingsEnum.ContainsKey(scopeSettings))
                return (PLSQLScopeSettingsEnum)m_plsqlScopeSettingsEnum[scopeSettings];
            else
                return (PLSQLScopeSettingsEnum)ENTRY_NOT_FOUND;
        }
        public static String GetPLSQLScopeSettingsEnum(PLSQLScopeSettingsEnum scopeSettings)
        {
            if (m_plsqlScopeSettingsEnum == null)
                FillPLSQLScopeSettingsEnum();
            if (m_plsqlScopeSettingsEnum.ContainsKey(scopeSettings))
                return (String)m_plsqlScopeSettingsEnum[scopeSettings];
            else
                return null;
        }

        /// <summary>
        /// "NATIVE" gives Native; other text gives ENTRY_NOT_FOUND cast to PLSQLCompileAsEnum.
        /// </summary>
        public static PLSQLCompileAsEnum GetPLSQLCompileAsEnum(string compileAs)
        {
            if (m_plsqlCompileAsEnum == null)
                FillPLSQLCompileAsEnum();
            if (m_plsqlCompileAsEnum.ContainsKey(compileAs))
                return (PLSQLCompileAsEnum)m_plsqlCompileAsEnum[compileAs];
            else
                return (PLSQLCompileAsEnum)ENTRY_NOT_FOUND;
        }
        public static String GetPLSQLCompileAsEnum(PLSQLCompileAsEnum compileAs)
        {
            if (m_plsqlCompileAsEnum == null)
                FillPLSQLCompileAsEnum();
            if (m_plsqlCompileAsEnum.ContainsKey(compileAs))
                return (String)m_plsqlCompileAsEnum[compileAs];
            else
                return null;
        }

        /// <summary>
        /// Takes the level as text, so "2" gives Two while "02" gives ENTRY_NOT_FOUND.
        /// </summary>
        public static PLSQLOptimizationLevelEnum GetPLSQLOptmizationLevelEnum(string optimizationLevel)
        {
            if (m_plsqlOptimizationLevelEnum == null)
                FillPLSQLOptimizationLevelEnum();
            if (m_plsqlOptimizationLevelEnum.ContainsKey(optimizationLevel))
                return (PLSQLOptimizationLevelEnum)m_plsqlOptimizationLevelEnum[optimizationLevel];
            else
                return (PLSQLOptimizationLevelEnum)ENTRY_NOT_FOUND;
        }
        /// <summary>
        /// Gives the digit text for a level, or null for a member without an entry.
        /// </summary>
        public static String GetPLSQLOptmizationLevelEnum(PLSQLOptimizationLevelEnum optimizationLevel)
        {
            if (m_plsqlOptimizationLevelEnum == null)
                FillPLSQLOptimizationLevelEnum();
            if (m_plsqlOptimizationLevelEnum.ContainsKey(optimizationLevel))
                return (String)m_plsqlOptimizationLevelEnum[optimizationLevel];
            else
                return null;
        }
        #endregion
        #region internal utility functions
        /// <summary>
        /// Appends a parenthesised OR list to whereCls, one group per schema key in
        /// hashofSchemaAndName, and adds a named Varchar2 parameter to paramList for each
        /// placeholder it writes, in the same order. Take owner column OWNER, name column NAME,
        /// SCOTT with [EMP, DEPT] and HR with null. The result is "((OWNER = :PARSCH1 AND ( NAME =
        /// :PARNAM1 OR  NAME = :PARNAM2))\r\nOR(OWNER = :PARSCH2))" with four parameters. Hashtable
        /// enumeration order decides which schema comes first.
        /// </summary>
        internal static void completeBatchWhereClause
        (
            StringBuilder whereCls,
            string ownerPlacehldr,
            string namePlacehldr,
            Hashtable hashofSchemaAndName,
            ArrayList paramList,
            bool useOnlySchemas
        )
        {
            bool firstPass = true;
            string ownerColDlmtn = "PARSCH";
            string nameColDlmtn = "PARNAM";
            // schemaCount numbers the schema placeholders, and objNumber numbers the name
            // placeholders across all schemas. Name numbers never restart at 1, so every
            // placeholder in the clause is distinct.
            int schemaCount = 0;
            int objNumber = 0;
            whereCls.Append("(");
            foreach (DictionaryEntry sch in hashofSchemaAndName)
            {
                ++schemaCount;
                // "\r\nOR" is followed directly by the next group's "(" with no space, which SQL
                // accepts.
                if (!firstPass)
                {
                    whereCls.Append("\r\n");
                    whereCls.Append("OR");
                }
                firstPass = false;

                string ownerPlainParam = string.Format("{0}{1}", ownerColDlmtn, schemaCount.ToString());

                whereCls.Append("(").Append(ownerPlacehldr).Append(" ").Append("=").Append(" ");
                whereCls.Append(string.Format(":{0}", ownerPlainParam));

                paramList.Add(
                    new OracleParameter()
                    {
                        ParameterName = ownerPlainParam,
                        OracleDbType = OracleDbType.Varchar2,
                        Value = sch.Key as string
                    }
                );

                // A null value, or useOnlySchemas, limits the group to the owner test and so
                // matches every object in that schema. Otherwise the value must be an ArrayList of
                // names.
                if (sch.Value != null && !useOnlySchemas)
                {
                    bool firstNamePass = true;
                    foreach (string stemp in sch.Value as ArrayList)
                    {
                        ++objNumber;
                        string namePlainParam = string.Format("{0}{1}", nameColDlmtn, objNumber.ToString());

                        if (firstNamePass)
                        {
                            whereCls.Append(" ").Append("AND").Append(" ").Append("(");
                            firstNamePass = false;
                        }
                        else
                        {
                            whereCls.Append(" ").Append("OR").Append(" ");
                        }

                        whereCls.Append(" ").Append(namePlacehldr).Append(" ").Append("=").Append(" ");
                        whereCls.Append(string.Format(":{0}", namePlainParam));

                        paramList.Add(
                            new OracleParameter()
                            {
                                ParameterName = namePlainParam,
                                OracleDbType = OracleDbType.Varchar2,
                                Value = stemp
                            }
                        );
                    }

                    // The closing parenthesis is written only if at least one name was added; an
                    // empty name list writes neither " AND (" nor ")".
                    if (!firstNamePass)
                    {
                        whereCls.Append(")");
                    }
                }


                // firstPass was set to false above on every pass, so this closes each schema group
                // every time.
                if (!firstPass)
                {
                    whereCls.Append(")");
                }
            }
            // An empty hashtable writes only "(" followed by ")", with nothing between them.
            whereCls.Append(")");
        }

        // Fills the result with 0 if the PL/SQL text is not wrapped
        // If it is wrapped then result will be the first identifier encountered and TRUE
        // will be returned
        internal static bool CheckPLSQLWrapped(string sourceText, out int nameIdx)
        {
            // nameIdx starts at 0 so that every early return still leaves it defined.
            nameIdx = 0;
            bool isWrapped = false;

            int sourceLen = sourceText.Length;
            // Leading comments and blank lines are skipped, and the text must then start with one
            // of the keywords below. Text starting with CREATE or any other word returns false at
            // once.
            int i = SkipAllComments(sourceText, sourceLen, 0);

            // Each keyword is compared without regard to case through ToUpper, and the i + n <
            // sourceLen test needs at least one character after it. "procedure p wrapped\n..."
            // moves i to 9.
            if (i + 9 < sourceLen && sourceText.Substring(i, 9).ToUpper().CompareTo("PROCEDURE") == 0)
                i += 9;
            else if (i + 8 < sourceLen && sourceText.Substring(i, 8).ToUpper().CompareTo("FUNCTION") == 0)
                i += 8;
            else if (i + 7 < sourceLen && sourceText.Substring(i, 7).ToUpper().CompareTo("PACKAGE") == 0)
            {
                // For PACKAGE, and for TYPE below, an optional BODY follows, so "PACKAGE BODY pkg"
                // and "PACKAGE pkg" both reach the name.
                i += 7;
                i = SkipWhiteSpaces(sourceText, sourceLen, i);
                i = SkipAllComments(sourceText, sourceLen, i);
                if (i + 4 < sourceLen && sourceText.Substring(i, 4).ToUpper().CompareTo("BODY") == 0)
                    i += 4;
            }
            else if (i + 4 < sourceLen && sourceText.Substring(i, 4).ToUpper().CompareTo("TYPE") == 0)
            {
                i += 4;
                i = SkipWhiteSpaces(sourceText, sourceLen, i);
                i = SkipAllComments(sourceText, sourceLen, i);
                if (i + 4 < sourceLen && sourceText.Substring(i, 4).ToUpper().CompareTo("BODY") == 0)
                    i += 4;
            }
            else
                return false;

            // The name comes next, and SkipObjectName leaves i on the word after it. For
            // "PROCEDURE p wrapped\n", i is 10 at p, the name stops at 11, and whitespace moves i
            // to 12. The seven letters there read WRAPPED, so the result is true with nameIdx 10.
            if (i < sourceLen)
            {
                i = SkipAllComments(sourceText, sourceLen, i);
                if (i < sourceLen)
                {
                    // nameIdx receives the index where the name starts, not the name itself, or 0
                    // when the name is schema-qualified.
                    i = SkipObjectName(sourceText, sourceLen, i, out nameIdx);
                    // WRAPPED is matched without regard to case and also needs one character after
                    // it.
                    if (i + 7 < sourceLen && sourceText.Substring(i, 7).ToUpper().CompareTo("WRAPPED") == 0)
                        isWrapped = true;
                }
            }

            return isWrapped;
        }
        /// <summary>
        /// Adds an unnamed input string parameter holding bindValue, but only when the query
        /// contains ":OBJECTTYPE", matched case-sensitively. The parameter is appended after any
        /// parameters the command already has, so its position must match that placeholder's place
        /// in the query.
        /// </summary>
        internal static void BindTypeIfRequired(string query, OracleCommand cmd, string bindValue)
        {
            int location = query.IndexOf(":OBJECTTYPE");

            if (-1 != location)
            {
                OracleParameter op = new OracleParameter();
                op.DbType = DbType.String;
                op.Value = bindValue;
                op.Direction = ParameterDirection.Input;
                cmd.Parameters.Add(op);
            }
        }

        /// <summary>
        /// Runs through the OracleConnection overload, so the statement is kept out of the
        /// statement cache and the command is disposed after it runs.
        /// </summary>
        internal static int ExecuteNonQuery(Connection conn, string SQLQuery, ArrayList paramList, bool bindParamByName)
        {
            return ExecuteNonQuery(conn.GetConnection(), SQLQuery, paramList, bindParamByName);
        }

        // Shorter forms: parameters bound by name; statements are not cached.
        internal static int ExecuteNonQuery(Connection conn, string SQLQuery, ArrayList paramList)
        {
            return ExecuteNonQuery(conn.GetConnection(), SQLQuery, paramList, true);
        }

        internal static int ExecuteNonQuery(Connection conn, string SQLQuery)
        {
            return ExecuteNonQuery(conn.GetConnection(), SQLQuery, null, true);
        }

        /// <summary>
        /// These shorter forms all pass skipFrames 2. Frame 0 is the seven-argument Execute and
        /// frame 1 is this overload, so frame 2 is the method that called this overload, and that
        /// name goes into the trace.
        /// </summary>
        internal static OracleDataReader Execute(Connection conn, string SQLQuery, ArrayList paramList)
        {
            return Execute(conn, SQLQuery, paramList, true, false, null, 2);
        }

        internal static OracleDataReader Execute(Connection conn, string SQLQuery, ArrayList paramList, bool bBindParamByName)
        {
            return Execute(conn, SQLQuery, paramList, bBindParamByName, false, null, 2);
        }

        /// <summary>
        /// Lets the caller put the statement into the statement cache; orderBy stays null.
        /// </summary>
        internal static OracleDataReader Execute(Connection conn, string SQLQuery, ArrayList paramList, bool bBindParamByName, bool addToCache)
        {
            return Execute(conn, SQLQuery, paramList, bBindParamByName, addToCache, null, 2);
        }

        /// <summary>
        /// Builds, runs and disposes its own command and returns the affected row count from
        /// ExecuteNonQuery. Parameters are added in list order, so with bindParamByName false their
        /// order must follow the placeholders in SQLQuery.
        /// </summary>
        internal static int ExecuteNonQuery(OracleConnection conn, string SQLQuery, ArrayList paramList, bool bindParamByName)
        {
            int returnResult = 0;
            OracleCommand cmdObject = new OracleCommand(SQLQuery);

            // Don't cache destructive querries. This avoids the DDL App to fail, which create
            // similar objects more than one time. If the App is about to drop the objects while
            // removing itself then there's no point, caching these destructive statements.
            cmdObject.AddToStatementCache = false;
            cmdObject.Connection = conn;
            cmdObject.CommandType = CommandType.Text;

            //Add Parameters if present
            if (paramList != null && paramList.Count > 0)
            {
                for (int i = 0; i < paramList.Count; i++)
                {
                    cmdObject.Parameters.Add(paramList[i]);
                }

                if (bindParamByName == true)
                    cmdObject.BindByName = true;
            }

            // StackFrame(2) skips this method and its direct caller. When the call comes through a
            // Connection overload, frame 2 is the method that called that overload.
            if (m_statementTracingEvent != null)
            {
                StackFrame sf = new StackFrame(2, true);
                Utils.FireStatementTracing(sf, cmdObject);
            }

            returnResult = cmdObject.ExecuteNonQuery();

            // Clearing the parameters before Dispose removes them from this command's collection.
            // The caller's list still holds the OracleParameter objects, which DisposeParamArray
            // can release.
            cmdObject.Parameters.Clear();
            cmdObject.Dispose();

            return returnResult;
        }
        /// <summary>
        /// Runs a command the caller built. The command is kept out of the statement cache, traced
        /// with the immediate caller's frame, and not disposed here, so the caller keeps ownership.
        /// </summary>
        internal static int ExecuteNonQuery(OracleCommand cmd)
        {
            cmd.AddToStatementCache = false;

            if (m_statementTracingEvent != null)
            {
                StackFrame sf = new StackFrame(1, true);
                Utils.FireStatementTracing(sf, cmd);
            }
            return cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Works like the one-argument form, but skipFrames picks the frame named in the trace: 1
        /// names the direct caller, 2 the caller's caller.
        /// </summary>
        internal static int ExecuteNonQuery(OracleCommand cmd, int skipFrames)
        {
            cmd.AddToStatementCache = false;

            if (m_statementTracingEvent != null)
            {
                StackFrame sf = new StackFrame(skipFrames, true);
                Utils.FireStatementTracing(sf, cmd);
            }
            return cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Unlike the ExecuteNonQuery forms, this leaves AddToStatementCache as the caller set it.
        /// It returns the reader and leaves both the command and the reader to the caller.
        /// </summary>
        internal static OracleDataReader Execute(OracleCommand command)
        {
            if (m_statementTracingEvent != null)
            {
                StackFrame sf = new StackFrame(1, true);
                Utils.FireStatementTracing(sf, command);
            }
            return command.ExecuteReader();
        }

        // paramList is an array of OracleParameters
        //
        // Note, that the bindParamByName parameter is only considered
        // when %paramList is not null and contains elements. For Stored
        // Procedures it works because the Procedure execution takes
        // precedence, for other types of commands, the caller must
        // provide parameters, unless the paramList is deliberately NULL.
        internal static OracleDataReader Execute(
            Connection conn,
            string SQLQuery,
            ArrayList paramList,
            bool bBindParamByName,
            bool addToCache,
            string orderBy
        )
        {
            // Traces with frame 1, the direct caller; the three short Connection overloads go
            // through the seven-argument form instead.
            OracleDataReader returnResult = null;

            OracleCommand cmd = GetExecuteCmd(
                conn, SQLQuery, paramList, bBindParamByName, addToCache, orderBy
            );

            if (m_statementTracingEvent != null)
            {
                StackFrame sf = new StackFrame(1, true);
                Utils.FireStatementTracing(sf, cmd);
            }

            // The reader is returned to the caller, who owns it. The command's parameters are
            // cleared and the command is disposed right after the reader is created, and the
            // reader is still handed back.
            returnResult = cmd.ExecuteReader();

            cmd.Parameters.Clear();
            cmd.Dispose();

            return returnResult;
        }

        // paramList is an array of OracleParameters
        //
        // Note, that the bindParamByName parameter is
        // only considered when %paramList is not null
        // and contains elements. For Stored
        // Procedures it works because the Procedure execution
        // takes precedence, for other types of commands, the
        // caller must provide parameters, unless the paramList
        // is deliberately NULL
        internal static OracleDataReader Execute(
            Connection conn,
            string SQLQuery,
            ArrayList paramList,
            bool bBindParamByName,
            bool addToCache,
            string orderBy,
            int skipFrames
        )
        {
            // Works like the six-argument form except that skipFrames chooses the traced frame,
            // which lets wrapper overloads name their own caller.
            OracleDataReader returnResult = null;

            OracleCommand cmd = GetExecuteCmd(
                conn, SQLQuery, paramList, bBindParamByName, addToCache, orderBy
            );

            if (m_statementTracingEvent != null)
            {
                StackFrame sf = new StackFrame(skipFrames, true);
                Utils.FireStatementTracing(sf, cmd);
            }

            returnResult = cmd.ExecuteReader();

            cmd.Parameters.Clear();
            cmd.Dispose();

            return returnResult;
        }

        // Removes multiple spaces from string
        internal static string RemoveSpaceBrackets(string pDataType)
        {
            // Strips sizes and collapses whitespace, so a declared type such as "TIMESTAMP(6)
            // WITH\tTIME  ZONE" becomes "TIMESTAMP WITH TIME ZONE", the form the type tables use
            // as keys.
            string tempString = null;
            tempString = pDataType;
            // Removes only all-digit sizes; "NUMBER(10,2)" keeps its "(10,2)".
            tempString = Regex.Replace(tempString, @"\(\d+\)", "");
            tempString = Regex.Replace(tempString, @"[\r\n\t]", " ");
            // Loops while two identical whitespace characters sit side by side, replacing each
            // such run with one space. Carriage returns, newlines and tabs are already spaces by
            // now, so two spaces collapse to one. Trim then drops leading and trailing blanks.
            while (Regex.IsMatch(tempString, @"(?<char>\s)\k<char>"))
                tempString = Regex.Replace(tempString, @"(?<char>\s+)\k<char>", " ");
            return tempString.Trim();
        }
        //Remove Quotes from DB name
        /*
         * Given an object name this function returns the database object name
         * based on the following case conversion rule
         * 1) if the given name is enclosed in either single or double quotes, removes quotes from the
         *    resultant string
         * 2) otherwise all characters will be converted to upper case based on the caller's choice
         * The final string will always be a database object identifier
         */
        internal static string DBFormattedString(string name, bool preserveCase)
        {
            // Only double quotes count. "\"Emp\"" gives Emp with its case kept, while emp gives
            // EMP when preserveCase is false and emp when it is true. A string of a single quote
            // character is shorter than 2, so it is not treated as quoted.
            string dbObjectName = null;
            int length = name.Length;
            if (length >= 2 && name[0] == '"' && name[length - 1] == '"')
            {
                dbObjectName = name.Substring(1, length - 2);
            }
            else
            {
                dbObjectName = (preserveCase) ? name : name.ToUpper();
            }
            return dbObjectName;
        }

        // To be called by the clients to remove quotes from names.
        internal static string RemoveQuotes(string name)
        {
            // preserveCase is true, so unquoted names come back unchanged and only surrounding
            // double quotes are removed.
            return DBFormattedString(name, true);
        }

        internal static void CheckStringParam(string argName, string argVal)
        {
            // Whitespace-only text passes; only null and zero-length values raise OmoException,
            // which carries argName.
            if (argVal == null || argVal.Length == 0)
            {
                throw new OmoException(ErrRes.QRY_PARAM_NULL_EMPTY, argName);
            }
        }

        internal static void ChangeState(Hashtable omoObjects, ObjectState state, InternalObjectState internalState)
        {
            // Every value in omoObjects must be an OmoObject; for any other type the as cast gives
            // null and the assignment throws NullReferenceException.
            foreach (DictionaryEntry de in omoObjects)
            {
                (de.Value as OmoObject).m_state = state;
                (de.Value as OmoObject).m_internalState = internalState;
            }
        }

        internal static string AddQuotesIfColumnName(ArrayList colNameArr, string colName)
        {
            // Quotes colName only on an exact, case-sensitive match with an entry of colNameArr;
            // otherwise colName is returned unchanged.
            foreach (string colString in colNameArr)
            {
                if (colName == colString)
                {
                    return AddQuotes(colName);
                }
            }
            return colName;
        }

        public static string AddQuotes(string objName)
        {
            // EMP becomes "EMP" with double quotes around it. The capacity 3 is only a starting
            // size, and the builder grows for longer names.
            return new StringBuilder(3).Append('"').Append(objName).Append('"').ToString();
        }
        // extracts schema name and object name from combinedString and stores it
        // in schema and obj strings
        //
        // combinedString might contain only the object name, in which case
        // empty string is returned for schemaName
        //
        // run a regex for the following cases in order :
        // case-1 : schemaName, objName has double quotes around them
        // case-2 : objectName has double quotes around it
        // case-3 : schemaName doesn't have double quotes around it
        // case-4 : the objectName doesn't have double quotes around it
        public static void ExtractOwnerAndName(string combinedString, out string schemaName, out string objName)
        {
            schemaName = string.Empty;
            objName = string.Empty;

            // Group values keep their quotes. The first pattern splits "\"Hr\".\"Emp\"" into
            // schema "\"Hr\"" and object "\"Emp\"". "\"Emp\"" fails that pattern for lack of a dot
            // and matches the second, and a quoted name holding a dot, such as "\"A.B\"", also
            // ends up whole in the second.
            string regEx1 = "(?<sch>\".*?\")[.](?<obj>\".*?\")";        // case-1
            string regEx2 = "(?<obj>^\".*\"$)";                         // case-2
            // The third pattern's lazy schema group stops at the first dot, so HR.EMP gives HR and
            // EMP, and a.b.c gives a and b.c.
            string regEx3 = "(?<sch>.*?)[.](?<obj>.*)";                 // case-3
            string regEx4 = "(?<obj>^[^\"].*[^\"]$)";                   // case-4

            string[] regEx = new string[4] { regEx1, regEx2, regEx3, regEx4 };

            try
            {
                // Patterns are tried in order and the first success wins; a match without a sch
                // group leaves schemaName empty.
                for (int i = 0; i < regEx.Length; i++)
                {
                    Match matches = Regex.Match(combinedString, regEx[i]);
                    if (matches.Success)
                    {
                        schemaName = matches.Groups["sch"].Value;
                        objName = matches.Groups["obj"].Value;
                        break;
                    }
                }
                // The fourth pattern needs at least two characters, neither starting nor ending
                // with a quote. A one-letter name such as E therefore matches nothing and falls
                // back here to the whole input as the object name.
                if (schemaName.Length == 0 && objName.Length == 0)
                    objName = combinedString;
            }
            catch (ArgumentException)
            {
                // For a null input, Regex.Match throws ArgumentNullException, a kind of
                // ArgumentException, so null lands here and objName becomes null.
                if (schemaName.Length == 0 && objName.Length == 0)
                    objName = combinedString;
            }
        }

        internal static void DisposeParamArray(ArrayList paramList)
        {
            // Items that are not OracleParameter are skipped, and the list keeps its entries after
            // their parameters are disposed.
            if (paramList != null && paramList.Count > 0)
            {
                for (int i = 0; i < paramList.Count; i++)
                {
                    OracleParameter param = paramList[i] as OracleParameter;
                    if (param != null)
                        param.Dispose();
                }
            }
        }

        internal static void PerformCaseConversions(string[] includeSchemaNames, string[] excludeSchemaNames, Connection m_conn)
        {
            // Rewrites both arrays in place with the connection's PreserveCase rule, so the caller
            // sees the converted names; null or empty arrays are left alone.
            if (includeSchemaNames != null && includeSchemaNames.Length != 0)
            {
                for (int i = 0; i < includeSchemaNames.Length; i++)
                {
                    includeSchemaNames[i] = Utils.DBFormattedString(includeSchemaNames[i], m_conn.PreserveCase);
                }
            }

            if (excludeSchemaNames != null && excludeSchemaNames.Length != 0)
            {
                for (int i = 0; i < excludeSchemaNames.Length; i++)
                {
                    excludeSchemaNames[i] = Utils.DBFormattedString(excludeSchemaNames[i], m_conn.PreserveCase);
                }
            }

        }

        internal static AccessOptions DecideAccessOnSchemas(bool pSys, bool pOwn, bool pShare)
        {
            // pSys takes precedence and gives All; pOwn alone gives Owned. pOwn with pShare,
            // pShare alone, and nothing set all give Default.
            if (pSys)
            {
                return AccessOptions.All;
            }

            if (pOwn && pShare)
            {
                return AccessOptions.Default;
            }
            if (pOwn)
            {
                return AccessOptions.Owned;
            }

            return AccessOptions.Default;
        }
        // Escape any single quotes in String literal to
        // support something like  insert into abc values('q' || 'b'||'a')
        // True when the name is not a plain (upper case, unquoted) Oracle identifier and so must be quoted.
        public static bool IdentifierNeedsQuotes(string name)
        {
            // Only an upper-case letter followed by upper-case letters, digits, _, $ or # passes.
            // EMP_1 and A$# need no quotes, while emp, Emp, 1A and names with spaces do.
            return !Regex.IsMatch(name, "^[A-Z][A-Z0-9_$#]*$");
        }

        public static string EscapeSpecialStringLiteralCharacters(string str)
        {
            // Doubles every single quote so the text can sit inside a SQL string literal: it's
            // becomes it''s.
            StringBuilder val = new StringBuilder(str);
            val.Replace("'", "''");

            return val.ToString();
        }

        internal static string GetQualifiedName(Connection conn, string ownerSchemaName, string objectName, bool checkRequired, bool appendSchemaName)
        {
            string dbObjectName = string.Empty;

            string dbSchemaName = string.Empty;

            // appendSchemaName forces the schema prefix. Otherwise the prefix is added only when
            // ownerSchemaName differs from the connection's internal owner schema: with owner HR,
            // internal owner APP and object EMP the result is HR.EMP, and with owner APP it is
            // EMP. With a null conn and appendSchemaName false there is no prefix. ownerSchemaName
            // must be non-null on the comparison path, since CompareTo is called on it.
            if (appendSchemaName == true)
            {
                dbSchemaName = ownerSchemaName;
            }
            else if (conn != null && ownerSchemaName.CompareTo(conn.InternalOwnerSchemaName) != 0)
            {
                dbSchemaName = ownerSchemaName;
            }

            // Parts are joined as given, with a dot between them; no quotes are added.
            if (dbSchemaName != null && dbSchemaName.Length != 0)
            {
                dbObjectName += dbSchemaName + ".";
            }

            // With checkRequired, a null or empty objectName throws OmoException before the name
            // is added. Without it, the result can be just "HR." or empty.
            if (checkRequired == true)
            {
                CheckStringParam("Name", objectName);
            }

            if (objectName != null && objectName.Length != 0)
            {
                dbObjectName += objectName;
            }

            return dbObjectName;
        }

        #endregion //internal utility functions
        /// <summary>
        /// Register for StatementTracing event.
        /// Client can register for this event to get the SQL statements that OMO library
        /// executes against the database.
        /// </summary>
        /// <example>
        /// The following code shows how to add an event handler "StatementTracingHandler" to
        /// the OMO utilities StatementTracing event.
        /// <code>
        /// using System;
        /// using Oracle.Management.Omo;
        /// namespace Omoevents
        /// {
        ///   class Class1
        ///   {
        ///       static void StatementTracingHandler(StatementTracingEventArgs e)
        ///       {
        ///           // Check the ActionString in StatementTracingEventArgs object "e"
        ///           switch(e.ActionString)
        ///           {
        ///                 // DESCRIPTION
        ///                 // The OmoTable class's Describe() API was executed
        ///                 case "Table.Describe":
        ///                      System.Console.WriteLine("SQL= " + (e.Command as OracleCommand).CommandText);
        ///                      break;
        ///                 // RECREATE
        ///                 // The OmoTable class's Recreate() API was executed
        ///                 case "Table.Recreate":
        ///                      System.Console.WriteLine("SQL= " + (e.Command as OracleCommand).CommandText);
        ///                      break;
        ///                 // CREATE TABLE
        ///                 // The OmoTable class's Save() API was executed
        ///                 // & create a new Table object in the database
        ///                 case "Table.Save[Create]":
        ///                      System.Console.WriteLine("SQL= " + (e.Command as OracleCommand).CommandText);
        ///                      break;
        ///                 // ALTER TABLE
        ///                 // The OmoTable class's Save() API was executed
        ///                 // & modify an existing Table object in the database
        ///                 case "Table.Save[Modify]":
        ///                      System.Console.WriteLine("SQL= " + (e.Command as OracleCommand).CommandText);
        ///                      break;
        ///                 default:
        ///                      break;
        ///           }
        ///       }
        ///       static void Main(string[] args)
        ///       {
        ///           // Add an event handler to Utils tracing event.
        ///           Utils.RegisterStatementTracingEvent(new StatementTracing(StatementTracingHandler));
        ///       }
        ///   }
        /// }
        /// </code>
        /// </example>
        public static void RegisterStatementTracingEvent(StatementTracing target)
        {
            // A handler is added only while none is registered, so a second call with a different
            // target is ignored until UnregisterStatementTracingEvent clears the event. The target
            // is wrapped in a new StatementTracing delegate that calls the same method.
            if (m_statementTracingEvent == null)
                m_statementTracingEvent += new StatementTracing(target);
        }

        /// <summary>
        /// The StatementTracing event is not fired after calling UnregisterStatementTracingEvent API.
        /// </summary>
        public static void UnregisterStatementTracingEvent()
        {
            // Setting the event to null drops every handler at once, whichever call added them.
            m_statementTracingEvent = null;
        }

        /// <summary>
        /// Returned by the text lookups cast to the requested enum, and by the type index lookups
        /// as a plain int. It is a public field that can be changed and is read on each call, so
        /// changing it changes what every lookup returns for a miss.
        /// </summary>
        public static int ENTRY_NOT_FOUND = -99;
    }//end of class Utils
}//end of namespace Oracle.Management.Omo
