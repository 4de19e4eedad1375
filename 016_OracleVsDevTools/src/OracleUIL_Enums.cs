/*
 * Collects the tool's shared constants: enums for connection, document, node, query, debugging and
 * project states; event-handler delegates that pass a source and a typed argument object; and
 * static classes of const bytes and strings. Some enums are bit sets whose members are OR-ed
 * together. In the others, only declaration order or explicit numbers fix each value. Several sets
 * line up member for member: OracleVSGDebugType, PLSQL_PROGRAM_TYPE and the PLSQLHeaders prefixes
 * list builtin, procedure, function, package, package body, trigger, block, type and type body in
 * the same order. Nothing here holds runtime state or logic.
 */
using System.Diagnostics.CodeAnalysis;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Each member except None and All owns one bit of a 32-bit mask, so collection kinds combine
    /// with OR and are tested with AND. For example, Table | View is 0x300, and (mask &amp; Table)
    /// != 0 checks for tables. All sets every one of the 32 bits and so passes any such test, while
    /// None passes none. The uint base is what lets All be written as 0xFFFFFFFF.
    /// </summary>
    [System.Flags]
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    internal enum OracleUILConnCollectionType : uint
    {
        None                  = 0,
        All                   = 0xFFFFFFFF,
        CollectionType        = 0x00000001,
        Function              = 0x00000002,
        JavaClass             = 0x00000004,
        ObjectType            = 0x00000008,
        Package               = 0x00000010,
        Sequence              = 0x00000020,
        StoredProcedure       = 0x00000040,
        Synonym               = 0x00000080,
        Table                 = 0x00000100,
        View                  = 0x00000200,
        XmlSchema             = 0x00000400,
        TableSpace            = 0x00000800,
        Schema                = 0x00001000,
        DbNativeType          = 0x00004000,
        UserDefinedType       = 0x00008000,
        CLRAssembly           = 0x00010000,
        ObjectTypeBody        = 0x00020000,
        ObjectNamesListHash   = 0x00040000,
        ADDMTask              = 0x00080000,
        Queue                 = 0x00100000,
        QueueTable            = 0x00200000,
        Transformation        = 0x00400000,
        DatabaseLink          = 0x00800000,
        AWRSnapshot           = 0x01000000,
        SQLTuningAdvisorTask  = 0x02000000,
        PluggableDB           = 0x04000000,
    }
    
    /// <summary>
    /// Every delegate in this file takes an object source or sender first and a dedicated argument
    /// type second, one delegate per argument type. The only exception is
    /// OracleVSGStatusBarEventHandler, which takes plain System.EventArgs.
    /// </summary>
    public delegate void OracleUILConnEventHandler(object source, OracleUILConnEventArgs args);
    
    /// <summary>
    /// The values are implicit, running from Id 0 to ExcludeSchemaNames 8 in declaration order, so
    /// inserting a member shifts every later number.
    /// </summary>
    public enum OracleUILConnProp
    {
        Id,
        Name,
        UserId,
        Password,
        SavePw,
        Role,
        TnsAlias,
        IncludeSchemaNames,
        ExcludeSchemaNames,
    }
    
    public delegate void OracleUILConnPropsChangedEventHandler(object source, OracleUILConnPropsChangedEventArgs args);
    
    /// <summary>
    /// There is one bit per state, so a value can hold several at once; for example, Opened |
    /// Reopening is 9. Test a state with (state &amp; OracleUILConnState.Opened) != 0 rather than
    /// ==, because == fails as soon as another bit is set. None (0) means no state bit is set.
    /// </summary>
    [System.Flags]
    public enum OracleUILConnState
    {
        None          = 0,
        Opened        = 1,
        Opening       = 2,
        Closing       = 4,
        Reopening     = 8,
    }
    
    public delegate void OracleUILConnStateChangedEventHandler(object source, OracleUILConnStateChangedEventArgs args);
    
    public delegate void OracleUILDocDataEventHandler(object source, OracleUILDocDataEventArgs args);
    
    public enum OracleUILDocDataProp
    {
        Id,
        Caption,
        NodePath,
    }
    
    public delegate void OracleUILDocDataPropsChangedEventHandler(object source, OracleUILDocDataPropsChangedEventArgs args);
    
    public enum OracleUILDocDataSaveType
    {
        Save,
        SaveAs,
        SaveCopyAs,
        SilentSave,
    }
    
    public delegate void OracleUILDocViewEventHandler(object source, OracleUILDocViewEventArgs args);
    
    /// <summary>
    /// The values are implicit, running from Connection 0 to PackageFunction 9. Column and
    /// package-member kinds follow directly after their parent kind.
    /// </summary>
    internal enum OracleUILDragDropDataRefObjectType
    {
        Connection,
        Table,
        TableColumn,
        View,
        ViewColumn,
        Procedure,
        Function,
        Package,
        PackageProcedure,
        PackageFunction,
    }
    
    public delegate void OracleUILNodeChildEventHandler(object source, OracleUILNodeChildEventArgs args);
    
    public delegate void OracleUILNodeChildrenAddedEventHandler(object source, OracleUILNodeChildrenAddedEventArgs args);
    
    public delegate void OracleUILNodeEventHandler(object source, OracleUILNodeEventArgs args);
    
    public delegate void OracleUILNodeIdChangedEventHandler(object source, OracleUILNodeIdChangedEventArgs args);
    
    /// <summary>
    /// DataAccess enum DbObjectType
    /// To avoid wrong doc. mapping of the Oracle Help("No instance modifications")
    /// If u change the values of these Enums u should modify the html file.
    /// </summary>
    public enum OracleUILObjectType
    {
        // 0 is reserved for Unknown
        Unknown = 0,
        // [Master Objects]
            // Plain Objects
        Table = 1,
        View = 2,
            // Executable
        Function = 3,
        Synonym = 4,
        StoredProcedure = 5,
        /// <summary>
        /// StoredProcedure and Procedure share the value 5, so they compare equal and a stored 5
        /// cannot tell which name was used. Enum.ToString and Enum.GetName may return either name
        /// for it.
        /// </summary>
        Procedure = 5,
        Package = 6,
        PackageBody = 7,
        Sequence = 8,
        XMLSchema = 9,
            // Triggers
        TableTrigger = 10,
        ViewTrigger = 11,
            // UDT
        NestedTable = 12,
        OBJECT = 13,
        Varray = 14,
        UDTTypeBody = 15,
            // Misc
        Privilege = 16,
    
        // [Collective objects]
            // Plain Objects
        Tables = 17,
        /// <summary>
        /// From Tables (17) onward come the collective kinds. There is no fixed offset from
        /// singular to plural: Table 1 becomes Tables 17 and View 2 becomes Views 18, but Procedure
        /// 5 becomes Procedures 19 and Function 3 becomes Functions 20.
        /// </summary>
        Views = 18,
            // Executables
        Procedures = 19,
        Functions = 20,
        Packages = 21,
        Synonyms = 22,
        Sequences = 23,
            // UDT
        UserDataTypes = 24,
        
        // Triggers
        TableTriggers = 25,
        ViewTriggers = 26,
        
        // Misc
        Role = 27,
        Roles = 28,
        
        /// <summary>
        /// From Role onward, singular and plural sit next to each other (Role 27 and Roles 28, User
        /// 29 and Users 30). Members 31 to 35 have no plural partner.
        /// </summary>
        User = 29,
        Users = 30,
        
        Queue = 31,
        QueueTable = 32,
        ForeignKeyConstraint = 33,
        RefConstraint = 34,
        PluggableDB = 35,
    }
    
    public enum OracleUILQueryCommandType
    {
        Select,
        Insert,
        Update,
        Delete,
        At,
        PlsqlBlock,
        AnonymousPlSqlBlock,
        Comment,
        Desc,
        Other,
    }
    
    internal delegate void OracleUILQueryResultEventHandler(object sender, OracleUILQueryResultEventArgs args);
    
    internal delegate void OracleUILQueryStateEventHandler(object sender, OracleUILQueryStateEventArgs args);
    
    /// <summary>
    /// InvalidConnectionType is 0, so an unset field holds the invalid kind until a real one is
    /// assigned.
    /// </summary>
    public enum OracleUILRunOnDlgConnType
    {
        InvalidConnectionType = 0,
        ExplorerConnection = 1,
        DatabaseReference = 2,
        DefaultDatabaseReference = 3,
        TemporaryReference = 4,
    }
    
    internal delegate void OracleUIVAutoCompleteEventHandler(object sender, OracleUIVAutoCompleteEventArgs args);
    
    public delegate void OracleUIVConComboBoxPopulatingEventHandler(object sender, OracleUIVConComboBoxPopulatingEventArgs args);
    
    public delegate void OracleUIVConCommitEventHandler(object sender, OracleUIVConCommitEventArgs args);
    
    /// <summary>
    /// Used as a bit mask although it is not marked Flags: each member except None and All owns one
    /// bit, so NullValueOk | CbSortItems is 0x81, and All sets all 32 bits. Because the Flags
    /// attribute is absent, ToString on a combination such as 0x81 gives "129" rather than member
    /// names.
    /// </summary>
    public enum OracleUIVConOptions : uint
    {
        None                               = 0,
        All                                = 0xFFFFFFFF,
        NullValueOk                        = 0x00000001,
        DontCommit                         = 0x00000002,
        DontSetCommitDefaults              = 0x00000004,
        Complete                           = 0x00000008,
        CbPopulateItemsOncePerEdit         = 0x00000020,
        CbPopulateItemsDelayed             = 0x00000040,
        CbSortItems                        = 0x00000080,
        DontBeginEdit                      = 0x00000200,
        CbPopulateItemsOnComplete          = 0x00000400,
    }
    
    public delegate void OracleUIVConRefreshEventHandler(object sender, OracleUIVConRefreshEventArgs args);
    
    public delegate void OracleUIVDataGridColumnStyleConvertEventHandler(object sender, OracleUIVDataGridColumnStyleConvertEventArgs args);
    
    public enum OracleUIVDataGridComboBoxColumnStyleCommitBehavior
    {
        Manual,
        Text,
        Value,
    }
    
    public delegate void OracleUIVNodeEventHandler(object source, OracleUIVNodeEventArgs args);
    
    public delegate void OracleUIVNodeRenamedEventHandler(object source, OracleUIVNodeRenamedEventArgs args);
    
    public delegate void OracleVSGCmdEventHandler(object sender, OracleVSGCmdEventArgs args);
    
    public enum OracleVSGCmdExecBehavior
    {
        Default,
        Prompt,
        DontPrompt,
    }
    
    public delegate void OracleVSGCmdExecHandler(object sender, OracleVSGCmdExecArgs args);
    
    /// <summary>
    /// The values are explicit and independent of OracleVSGDirectDebugMode below, where RunDebug is
    /// 1 rather than 4.
    /// </summary>
    enum OracleVSGDebugMode
    {
        None = 0,               // not debugging
        Direct = 1,             // debugging, not attached to a process, with or without build step
        Application = 2,        // attached to the current process, with build step
        ExternalApplication = 3,// attached to another process, with build step
        Direct_RunDebug = 4,    // debugging, not attached to a process, with build step
    }
    
    /// <summary>
    /// Numbered -1 to 8 member for member like PLSQL_PROGRAM_TYPE; for example, ProcedureType and
    /// PLTYP_PROC are both 1 and TypeBodyType and PLTYP_TYPEBODY are both 8. A cast between the two
    /// therefore keeps the kind, and renumbering one without the other breaks that. Since NonPLType
    /// is -1, an unset field holds BuiltinType.
    /// </summary>
    enum OracleVSGDebugType
    {
        NonPLType = -1,
        BuiltinType = 0,
        ProcedureType = 1,
        FunctionType = 2,
        PackageType = 3,
        PackageBodyType = 4,
        TriggerType = 5,
        BlockType = 6,
        TypeType = 7,
        TypeBodyType = 8,
    }
    
    enum OracleVSGDirectDebugMode
    {
        StepInto = 0,
        RunDebug = 1,
    }
    
    public delegate void OracleVSGStatusBarEventHandler(object o, System.EventArgs args);
    
    /// <summary>
    /// With a byte base, each value fits in one byte; Compile is 0 and is what an unset field
    /// holds.
    /// </summary>
    public enum OracleVSPLSCompileType : byte
    {
        Compile = 0,
        CompileDebug = 1,
    }
    
    enum OracleVSTraceMsgType
    {
        NONE = 0,
        ERROR = 1,
        EXCEPTION = 2,
        INFO = 3,
        METHOD_ENTRY = 4,
        METHOD_EXIT = 5,
        WARNING = 6,
    }
    
    /// <summary>
    /// Only NODEICONIDX_UNKNOWN is explicit, and the rest count up from it, so NODEICONIDX_PROJECT
    /// is 0, NODEICONIDX_DBREF is 5 and NODEICONIDX_MISSINGFILE is 6. UNKNOWN (-1) lies below any
    /// 0-based index, and an unset field holds PROJECT.
    /// </summary>
    enum OracleVsDBProjNodeIconIdx
    {
        NODEICONIDX_UNKNOWN = -1,
        NODEICONIDX_PROJECT,
        NODEICONIDX_FOLDER,
        NODEICONIDX_SCRIPT,
        NODEICONIDX_DBREFS,
        NODEICONIDX_DEFAULTDBREF,
        NODEICONIDX_DBREF,
        NODEICONIDX_MISSINGFILE,
    }
    
    /// <summary>
    /// Here and in OracleVsInputSource and OracleVsOutputTarget, the zero member is the UNDEFINED
    /// one, so a field that was never set reads as undefined rather than as a real choice.
    /// </summary>
    public enum OracleVsExecuteType
    {
        EXECUTE_TYPE_UNDEFINED          = 0,
        EXECUTE_TYPE_FILE               = 1,
        EXECUTE_TYPE_STMT               = 2,
    }
    
    enum OracleVsInputSource
    {
        INPUTSOURCE_UNDEFINED           = 0,
        RunSQLPlus_Dialog               = 1,
        Parameterprompt_Dialog          = 2,
    }
    
    enum OracleVsOutputTarget
    {
        OUTPUTTARGET_UNDEFINED          = 0,
        OracleOutputPane_OutputWindow   = 1,
        OracleOutputPane_QueryWindow    = 2,
    }
    
    public enum OracleVsProjType
    {
        UNKNOWNPROJECT = 0,
        CSPROJECT,
        VBPROJECT,
        VCPROJECT,
    }
    /// <summary>
    /// A byte-constant holder like the CmdSet classes below, defining only SOURCECODE as 0x03.
    /// </summary>
    static class PLSExtensionCmdSet
    {
        internal const byte SOURCECODE = 0x03;
    };
    
    /// <summary>
    /// Every prefix is ORACLEHEADER plus a kind name and a trailing slash; for example, PROCHEADER
    /// is "L$Oracle/Procedure/". There is one prefix for each PLSQL_PROGRAM_TYPE kind from
    /// PLTYP_BLT to PLTYP_TYPEBODY.
    /// </summary>
    static class PLSQLHeaders
    {
        internal const string ORACLEHEADER = "L$Oracle/";
        internal const string BLTHEADER = ORACLEHEADER + "Builtin/";
        internal const string PROCHEADER = ORACLEHEADER + "Procedure/";
        internal const string FUNCHEADER = ORACLEHEADER + "Function/";
        internal const string PACKHEADER = ORACLEHEADER + "Package/";
        internal const string PACKBODYHEADER = ORACLEHEADER + "PackageBody/";
        internal const string TRIGHEADER = ORACLEHEADER + "Trigger/";
        internal const string BLKHEADER = ORACLEHEADER + "Block/";
        internal const string TYPEHEADER = ORACLEHEADER + "Type/";
        internal const string TYPEBODYHEADER = ORACLEHEADER + "TypeBody/";
    }
    
    /// <summary>
    /// Each signature is BLTHEADER, the type name and a closing semicolon; for example, NUMBER is
    /// "L$Oracle/Builtin/NUMBER;". Multi-word names use underscores, as in TIMESTAMP_WITH_TIMEZONE,
    /// while LONGRAW has no separator. Because every part is a const, each result is a fixed string
    /// that can be used as a switch case label.
    /// </summary>
    static class PLSQLSignatures
    {
        // BuiltIns
        internal const string BINARY_DOUBLE = PLSQLHeaders.BLTHEADER + "BINARY_DOUBLE" + ";";
        internal const string NUMBER = PLSQLHeaders.BLTHEADER + "NUMBER" + ";";
        internal const string PLS_INTEGER = PLSQLHeaders.BLTHEADER + "PLS_INTEGER" + ";";
        internal const string BINARY_FLOAT = PLSQLHeaders.BLTHEADER + "BINARY_FLOAT" + ";";
        internal const string BOOLEAN = PLSQLHeaders.BLTHEADER + "BOOLEAN" + ";";
        internal const string FLOAT = PLSQLHeaders.BLTHEADER + "FLOAT" + ";";
        internal const string DATE = PLSQLHeaders.BLTHEADER + "DATE" + ";";
        internal const string CHAR = PLSQLHeaders.BLTHEADER + "CHAR" + ";";
        internal const string NCHAR = PLSQLHeaders.BLTHEADER + "NCHAR" + ";";
        internal const string VARCHAR2 = PLSQLHeaders.BLTHEADER + "VARCHAR2" + ";";
        internal const string NVARCHAR2 = PLSQLHeaders.BLTHEADER + "NVARCHAR2" + ";";
        internal const string MLSLABEL = PLSQLHeaders.BLTHEADER + "MLSLABEL" + ";";
        internal const string RAW = PLSQLHeaders.BLTHEADER + "RAW" + ";";
        internal const string ROWID = PLSQLHeaders.BLTHEADER + "ROWID" + ";";
        internal const string LONG = PLSQLHeaders.BLTHEADER + "LONG" + ";";
        internal const string LONGRAW = PLSQLHeaders.BLTHEADER + "LONGRAW" + ";";
        internal const string UROWID = PLSQLHeaders.BLTHEADER + "UROWID" + ";";
        internal const string BLOB = PLSQLHeaders.BLTHEADER + "BLOB" + ";";
        internal const string CLOB = PLSQLHeaders.BLTHEADER + "CLOB" + ";";
        internal const string NCLOB = PLSQLHeaders.BLTHEADER + "NCLOB" + ";";
        internal const string BFILE = PLSQLHeaders.BLTHEADER + "BFILE" + ";";
        internal const string TIMESTAMP = PLSQLHeaders.BLTHEADER + "TIMESTAMP" + ";";
        internal const string TIMESTAMPTZ = PLSQLHeaders.BLTHEADER + "TIMESTAMP_WITH_TIMEZONE" + ";";
        internal const string TIMESTAMPLTZ = PLSQLHeaders.BLTHEADER + "TIMESTAMP_WITH_LOCAL_TIMEZONE" + ";";
        internal const string INTERVALYM = PLSQLHeaders.BLTHEADER + "INTERVAL_YEAR_TO_MONTH" + ";";
        internal const string INTERVALDS = PLSQLHeaders.BLTHEADER + "INTERVAL_DAY_TO_SECOND" + ";";
        internal const string OPAQUE = PLSQLHeaders.BLTHEADER + "OPAQUE" + ";";
    }
    
    enum PLSQL_PROGRAM_TYPE
    {
        PLTYP_NO = -1,
        PLTYP_BLT = 0,
        PLTYP_PROC = 1,
        PLTYP_FUNC = 2,
        PLTYP_PACK = 3,
        PLTYP_PACKBODY = 4,
        PLTYP_TRIG = 5,
        PLTYP_BLK = 6,
        PLTYP_TYPE = 7,
        PLTYP_TYPEBODY = 8,
    }
    
    /// <summary>
    /// Shares kind names with UDT_TYPE below but not their numbers: OBJECT is 2 here and 1 there,
    /// and NESTEDTABLE is 5 here and 4 there, so casting one type to the other changes the kind.
    /// </summary>
    enum PROPERTY_TYPE
    {
        PROPTYP_NONE = 0,
        PROPTYP_PLSQL = 1,
        PROPTYP_OBJECT = 2,
        PROPTYP_RECORD = 3,
        PROPTYP_VARRAY = 4,
        PROPTYP_NESTEDTABLE = 5,
        PROPTYP_INDEXTABLE = 6,
        PROPTPY_PACKAGE = 7,
        PROPTPY_OPAQUE = 8
    }
    /// <summary>
    /// Unknown is declared last and is 3, so an unset field holds Package.
    /// </summary>
    enum PackageComponent
    {
        Package,
        PackageSpec,
        PackageBody,
        Unknown
    }
    
    /// <summary>
    /// Has no instance fields, only const strings for a parameter list's opening, closing and
    /// separator characters; they are reached through the type name, so no instance is needed.
    /// </summary>
    public struct ParamListChars
    {
        public const string PARAMLIST_START = "(";
        public const string PARAMLIST_END = ")";
        public const string PARAMLIST_NEXT = ",";
    }
    
    /// <summary>
    /// Three ints with no methods; a default Position has count, startId and endId all set to 0.
    /// </summary>
    struct Position
    {
        public int count;
        public int startId;
        public int endId;
    }
    
    enum QueryExecuteMode
    {
        None,
        Query,
        ExplainPlan,
        TuneSQL,
        //Change this enum if adding a new QueryExecuteMode like the xml profiler for example
    }

    /// <summary>
    /// Takes no arguments, so a handler learns only that execution completed.
    /// </summary>
    delegate void QueryExecutionCompletedEventHandler();

    enum QueryOutputMode
    {
        Text,     //display text output
        Grid,     //display grid output
        File,     //save result into a file
    }

    enum QueryStates
    {
        Ready,
        Executing,
        Cancelling,
        Retrieving,
    }

    public enum QueueDesignerTabPage
    {
        QueueOptionTabPage,
        QueueTableTabPage,
        QueueSubscriberTabPage,
        QueuePropagationTabPage
    }

    /// <summary>
    /// One-byte command codes numbered 1 to 11 in the order listed, with no gaps. The StackFrame,
    /// StrRef, ThreadRef and VM command sets below follow the same scheme, each starting again at
    /// 1.
    /// </summary>
    static class RefTypCmdSet
    {
        internal const byte SIGNATURE = 1;
        internal const byte CLASSLOADER = 2;
        internal const byte MODIFIERS = 3;
        internal const byte FIELDS = 4;
        internal const byte METHODS = 5;
        internal const byte GETVALUES = 6;
        internal const byte SOURCEFILE = 7;
        internal const byte NESTEDTYPES = 8;
        internal const byte STATUS = 9;
        internal const byte INTERFACES = 10;
        internal const byte CLASSOBJECT = 11;
    }
    
    static class StackFrameCmdSet
    {
        internal const byte GETVALUES = 1;
        internal const byte SETVALUES = 2;
        internal const byte THISOBJECT = 3;
    }
    
    static class StrRefCmdSet
    {
        internal const byte VALUE = 1;
    }
    
    /// <summary>
    /// SQLFILEEXTENSION holds "sql" with no leading dot, so building a file name requires adding
    /// the dot.
    /// </summary>
    static class StringConstants
    {
        public const string PREVSQLSYMBOL = ">>";
        public const string PACKAGEMETHODTOOLTIP = "PACKAGE METHOD";
        public const string OBJECTATTRIBUTETOOLTIP = "OBJECT ATTRIBUTE";
        public const string OBJECTMETHODTOOLTIP = "OBJECT METHOD";
        public const string SQLFILEEXTENSION = "sql";
    }
    
    static class ThreadRefCmdSet
    {
        internal const byte NAME = 1;
        internal const byte SUSPEND = 2;
        internal const byte RESUME = 3;
        internal const byte STATUS = 4;
        internal const byte THREADGROUP = 5;
        internal const byte FRAMES = 6;
        internal const byte FRAMECOUNT = 7;
        internal const byte OWNEDMONITORS = 8;
        internal const byte CURRENTCONTENDEDMONITOR = 9;
        internal const byte STOP = 10;
        internal const byte INTERRUPT = 11;
        internal const byte SUSPENDCOUNT = 12;
    }
    
    enum UDT_TYPE
    {
        UDTTYP_NONE = 0,
        UDTTYP_OBJECT = 1,
        UDTTYP_RECORD = 2,
        UDTTYP_VARRAY = 3,
        UDTTYP_NESTEDTABLE = 4,
        UDTTYP_INDEXTABLE = 5,
    }
    
    /// <summary>
    /// NONE is declared last and is 3, so an unset field holds VERSIONUPGRADE.
    /// VERSIONANDMANAGEDCODE is a member of its own and not a combination, because the values are
    /// sequential; 0 | 1 would simply give UNMANAGEDTOMANAGEDUPGRADE.
    /// </summary>
    enum UpgradeType
    {
        VERSIONUPGRADE,
        UNMANAGEDTOMANAGEDUPGRADE,
        VERSIONANDMANAGEDCODE,
        NONE,
    }
    
    static class VMCmdSet
    {
        internal const byte VERSION = 1;
        internal const byte CLASSESBYSIGNATURE = 2;
        internal const byte ALLCLASSES = 3;
        internal const byte ALLTHREADS = 4;
        internal const byte TOPLEVELTHREADGROUPS = 5;
        internal const byte DISPOSE = 6;
        internal const byte IDSIZES = 7;
        internal const byte SUSPEND = 8;
        internal const byte RESUME = 9;
        internal const byte EXIT = 10;
        internal const byte CREATESTRING = 11;
        internal const byte CAPABILITIES = 12;
        internal const byte CLASSPATHS = 13;
        internal const byte DISPOSEOBJECTS = 14;
        internal const byte HOLDEVENTS = 15;
        internal const byte RELEASEEVENTS = 16;
    }
    
    /// <summary>
    /// Packs a kind and detail attributes into one 32-bit mask whose bits never overlap. The detail
    /// flags span 0x10000 to 0x400000 and interleave with kind bits, with VIEW (0x100000) sitting
    /// between HASMONIKER and HASOWNER. For example, TABLE | HASNAME is 0x40200, and masking off
    /// the detail flags gives back 0x200. ORACLE_SPECIFIC_OBJECTS takes 0x20, which no other member
    /// uses. VIEWINDEX takes the top bit, 0x80000000, which requires the uint base.
    /// </summary>
    [System.Flags]
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
    public enum __DSREFTYPE : uint
    {
        DSREFTYPE_NULL                              = 0,
        
        //collective values
        DSREFTYPE_COLLECTION                        = 0x00000001,
        DSREFTYPE_MULTIPLE                          = 0x00000002,
        DSREFTYPE_MIXED                             = 0x00000004, // indicates more than one level

            //sub top level collective
            DSREFTYPE_DATASOURCEROOT                  = 0x00000010,


        DSREFTYPE_FIELD                             = 0x00000100,
        DSREFTYPE_TABLE                             = 0x00000200,
        DSREFTYPE_QUERY                             = 0x00000400,
        DSREFTYPE_DATABASE                          = 0x00000800,
        DSREFTYPE_TRIGGER                           = 0x00001000,
        DSREFTYPE_STOREDPROCEDURE                   = 0x00002000,
        DSREFTYPE_EXTENDED                          = 0x00004000,
        DSREFTYPE_SCHEMADIAGRAM                     = 0x00008000,

        DSREFTYPE_VIEW                              = 0x00100000,
        DSREFTYPE_SYNONYM                           = 0x00800000,
        DSREFTYPE_FUNCTION                          = 0x01000000,
        DSREFTYPE_PACKAGE                           = 0x02000000,
        DSREFTYPE_PACKAGEBODY                       = 0x04000000,
        DSREFTYPE_RELATIONSHIP                      = 0x08000000,
        DSREFTYPE_INDEX                             = 0x10000000,
        DSREFTYPE_USERDEFINEDTYPE                   = 0x20000000,
        DSREFTYPE_VIEWTRIGGER                       = 0x40000000,
        DSREFTYPE_VIEWINDEX                         = 0x80000000,

        // EXTENDED SUBTYPES
        DSREFTYPE_ORACLE_SPECIFIC_OBJECTS           = 0x20,
        
        // DETAIL ATTRIBUTE FLAGS
        DSREFTYPE_HASFIRSTCHILD                     = 0x00010000, // Has one or more children objects
        DSREFTYPE_HASNEXTSIBLING                    = 0x00020000, // Has another sibling after this one
        DSREFTYPE_HASNAME                           = 0x00040000, // Has Name() override
        DSREFTYPE_HASMONIKER                        = 0x00080000, // Has ::GetMoniker() override
        DSREFTYPE_HASOWNER                          = 0x00200000, // Has Owner() override
        DSREFTYPE_HASPROP                           = 0x00400000, // Has properties
    }
}
