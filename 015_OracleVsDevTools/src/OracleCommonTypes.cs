/*
 * Holds the shared vocabulary of the tools and runs no logic. It declares event-handler delegates
 * for connections, documents, nodes, queries and commands. It defines enums for object types,
 * states, options and modes, several of which are bit flags. It keeps PL/SQL type-signature
 * strings and small classes of byte command codes grouped by command set. The numeric and string
 * values are the entire content here, so renumbering a member or editing a literal changes what
 * every stored or compared value means.
 */
using System;

namespace Oracle.VsDevTools {

    /// <summary>
    /// The specific failures use small codes, and GENERIC_ERROR sits far apart at 65535 so it
    /// cannot collide with any new specific code added after 2.
    /// </summary>
    public enum OracleSVCSqlplusErrors {
        ERROR_NONE = 0,
        ERROR_UNABLE_TO_LOAD_OCI_DLL = 1,
        ERROR_UNABLE_TO_LOAD_ISQLPLUS_DLL = 2,
        GENERIC_ERROR = 65535
    }

    //------------------------------------------------------------------------

    public enum OracleUILAccessModifier {
        Public = 0,
        Private = 1,
        Protected = 2,
        Internal = 3
    }

    //------------------------------------------------------------------------

    [Flags]
    internal enum OracleUILConnCollectionType : uint {
        /// <summary>
        /// Every member except All is a single bit, so members combine with bitwise OR and are
        /// tested with AND. All sets all 32 bits, so it matches every flag, including bits no
        /// member names. The bit 0x2000 is not assigned between Schema and DbNativeType.
        /// </summary>
        None = 0x0,
        All = 0xFFFFFFFF,
        CollectionType = 0x1,
        Function = 0x2,
        JavaClass = 0x4,
        ObjectType = 0x8,
        Package = 0x10,
        Sequence = 0x20,
        StoredProcedure = 0x40,
        Synonym = 0x80,
        Table = 0x100,
        View = 0x200,
        XmlSchema = 0x400,
        TableSpace = 0x800,
        Schema = 0x1000,
        DbNativeType = 0x4000,
        UserDefinedType = 0x8000,
        CLRAssembly = 0x10000,
        ObjectTypeBody = 0x20000,
        ObjectNamesListHash = 0x40000,
        ADDMTask = 0x80000,
        Queue = 0x100000,
        QueueTable = 0x200000,
        Transformation = 0x400000,
        DatabaseLink = 0x800000,
        AWRSnapshot = 0x1000000,
        SQLTuningAdvisorTask = 0x2000000,
        PluggableDB = 0x4000000
    }

    //------------------------------------------------------------------------

    public delegate void OracleUILConnEventHandler(object source, OracleUILConnEventArgs args);

    /// <summary>
    /// Names the connection properties as consecutive integers from 0; Password and SavePw are
    /// separate members.
    /// </summary>
    public enum OracleUILConnProp {
        Id = 0,
        Name = 1,
        UserId = 2,
        Password = 3,
        SavePw = 4,
        Role = 5,
        TnsAlias = 6,
        IncludeSchemaNames = 7,
        ExcludeSchemaNames = 8
    }

    public delegate void OracleUILConnPropsChangedEventHandler(object source, OracleUILConnPropsChangedEventArgs args);

    /// <summary>
    /// Marked Flags with single-bit values, so a connection can hold more than one state at once,
    /// for example Opened | Reopening = 0x9. None (0) means no bit is set, not a distinct state
    /// bit.
    /// </summary>
    [Flags]
    public enum OracleUILConnState {
        None = 0x0,
        Opened = 0x1,
        Opening = 0x2,
        Closing = 0x4,
        Reopening = 0x8
    }

    public delegate void OracleUILConnStateChangedEventHandler(object source, OracleUILConnStateChangedEventArgs args);

    //------------------------------------------------------------------------

    public delegate void OracleUILDocDataEventHandler(object source, OracleUILDocDataEventArgs args);

    /// <summary>
    /// The document-data properties that can change are listed as consecutive values 0 to 2.
    /// </summary>
    public enum OracleUILDocDataProp {
        Id = 0,
        Caption = 1,
        NodePath = 2
    }

    public delegate void OracleUILDocDataPropsChangedEventHandler(object source, OracleUILDocDataPropsChangedEventArgs args);

    /// <summary>
    /// SilentSave (3) is a separate save kind alongside the three dialog-style variants, not a flag
    /// that modifies them.
    /// </summary>
    public enum OracleUILDocDataSaveType {
        Save = 0,
        SaveAs = 1,
        SaveCopyAs = 2,
        SilentSave = 3
    }

    public delegate void OracleUILDocViewEventHandler(object source, OracleUILDocViewEventArgs args);

    //------------------------------------------------------------------------

    internal enum OracleUILDragDropDataRefObjectType {
        /// <summary>
        /// Column and package-member kinds get their own values rather than being flagged onto the
        /// parent kind, so TableColumn (2) is not Table (1) plus anything.
        /// </summary>
        Connection = 0,
        Table = 1,
        TableColumn = 2,
        View = 3,
        ViewColumn = 4,
        Procedure = 5,
        Function = 6,
        Package = 7,
        PackageProcedure = 8,
        PackageFunction = 9
    }

    //------------------------------------------------------------------------

    public delegate void OracleUILNodeChildEventHandler(object source, OracleUILNodeChildEventArgs args);

    public delegate void OracleUILNodeChildrenAddedEventHandler(object source, OracleUILNodeChildrenAddedEventArgs args);

    public delegate void OracleUILNodeEventHandler(object source, OracleUILNodeEventArgs args);

    public delegate void OracleUILNodeIdChangedEventHandler(object source, OracleUILNodeIdChangedEventArgs args);

    //------------------------------------------------------------------------

    public enum OracleUILObjectType {
        /// <summary>
        /// Singular kinds (1-16) and plural collection kinds (17-26) are separate values, for
        /// example Table = 1 and Tables = 17. The list then continues with Role, Roles, User, Users
        /// and later kinds.
        /// </summary>
        Unknown = 0,
        Table = 1,
        View = 2,
        Function = 3,
        Synonym = 4,
        StoredProcedure = 5,
        /// <summary>
        /// Procedure is an alias for StoredProcedure, so both names are the value 5. Converting 5
        /// back to a name through the enum APIs may return either name, so name-based comparisons
        /// should not depend on which one comes back.
        /// </summary>
        Procedure = StoredProcedure,
        Package = 6,
        PackageBody = 7,
        Sequence = 8,
        XMLSchema = 9,
        TableTrigger = 10,
        ViewTrigger = 11,
        NestedTable = 12,
        OBJECT = 13,
        Varray = 14,
        UDTTypeBody = 15,
        Privilege = 16,
        Tables = 17,
        Views = 18,
        Procedures = 19,
        Functions = 20,
        Packages = 21,
        Synonyms = 22,
        Sequences = 23,
        UserDataTypes = 24,
        TableTriggers = 25,
        ViewTriggers = 26,
        Role = 27,
        Roles = 28,
        User = 29,
        Users = 30,
        Queue = 31,
        QueueTable = 32,
        ForeignKeyConstraint = 33,
        RefConstraint = 34,
        PluggableDB = 35
    }

    //------------------------------------------------------------------------

    public enum OracleUILQueryCommandType {
        /// <summary>
        /// Statement kinds are plain sequential values. Other (9) is the last member and the
        /// catch-all.
        /// </summary>
        Select = 0,
        Insert = 1,
        Update = 2,
        Delete = 3,
        At = 4,
        PlsqlBlock = 5,
        AnonymousPlSqlBlock = 6,
        Comment = 7,
        Desc = 8,
        Other = 9
    }

    internal delegate void OracleUILQueryResultEventHandler(object sender, OracleUILQueryResultEventArgs args);

    internal delegate void OracleUILQueryStateEventHandler(object sender, OracleUILQueryStateEventArgs args);

    /// <summary>
    /// InvalidConnectionType is 0, so a zero-initialized or default value of this enum reads as
    /// invalid rather than as any real connection kind.
    /// </summary>
    public enum OracleUILRunOnDlgConnType {
        InvalidConnectionType = 0,
        ExplorerConnection = 1,
        DatabaseReference = 2,
        DefaultDatabaseReference = 3,
        TemporaryReference = 4
    }

    //------------------------------------------------------------------------

    internal delegate void OracleUIVAutoCompleteEventHandler(object sender, OracleUIVAutoCompleteEventArgs args);

    public delegate void OracleUIVConComboBoxPopulatingEventHandler(object sender, OracleUIVConComboBoxPopulatingEventArgs args);

    public delegate void OracleUIVConCommitEventHandler(object sender, OracleUIVConCommitEventArgs args);

    /// <summary>
    /// Members other than All are single bits, with 0x10 and 0x100 left unassigned. Options are
    /// combined by ORing the uint values; All sets every bit.
    /// </summary>
    public enum OracleUIVConOptions : uint {
        None = 0x0,
        All = 0xFFFFFFFF,
        NullValueOk = 0x1,
        DontCommit = 0x2,
        DontSetCommitDefaults = 0x4,
        Complete = 0x8,
        CbPopulateItemsOncePerEdit = 0x20,
        CbPopulateItemsDelayed = 0x40,
        CbSortItems = 0x80,
        DontBeginEdit = 0x200,
        CbPopulateItemsOnComplete = 0x400
    }

    public delegate void OracleUIVConRefreshEventHandler(object sender, OracleUIVConRefreshEventArgs args);

    public delegate void OracleUIVDataGridColumnStyleConvertEventHandler(object sender, OracleUIVDataGridColumnStyleConvertEventArgs args);

    public enum OracleUIVDataGridComboBoxColumnStyleCommitBehavior {
        Manual = 0,
        Text = 1,
        Value = 2
    }

    public delegate void OracleUIVNodeEventHandler(object source, OracleUIVNodeEventArgs args);

    public delegate void OracleUIVNodeRenamedEventHandler(object source, OracleUIVNodeRenamedEventArgs args);

    //------------------------------------------------------------------------

    public delegate void OracleVSGCmdEventHandler(object sender, OracleVSGCmdEventArgs args);

    /// <summary>
    /// Default (0) is listed apart from the explicit choices Prompt and DontPrompt.
    /// </summary>
    public enum OracleVSGCmdExecBehavior {
        Default = 0,
        Prompt = 1,
        DontPrompt = 2
    }

    public delegate void OracleVSGCmdExecHandler(object sender, OracleVSGCmdExecArgs args);

    /// <summary>
    /// Direct_RunDebug (4) is its own mode rather than Direct (1) combined with anything; these
    /// values are not flags.
    /// </summary>
    internal enum OracleVSGDebugMode {
        None = 0,
        Direct = 1,
        Application = 2,
        ExternalApplication = 3,
        Direct_RunDebug = 4
    }

    /// <summary>
    /// NonPLType is -1, so the PL/SQL kinds start at 0. Values 0 to 8 line up one-for-one with
    /// PLSQL_PROGRAM_TYPE and with the order of PLSQLHeaders (builtin, procedure, function,
    /// package, package body, trigger, block, type, type body).
    /// </summary>
    internal enum OracleVSGDebugType {
        NonPLType = -1,
        BuiltinType = 0,
        ProcedureType = 1,
        FunctionType = 2,
        PackageType = 3,
        PackageBodyType = 4,
        TriggerType = 5,
        BlockType = 6,
        TypeType = 7,
        TypeBodyType = 8
    }

    /// <summary>
    /// Only two direct-debug choices exist, with values 0 and 1.
    /// </summary>
    internal enum OracleVSGDirectDebugMode {
        StepInto = 0,
        RunDebug = 1
    }

    public delegate void OracleVSGStatusBarEventHandler(object o, EventArgs args);

    /// <summary>
    /// The enum is stored as a byte, so its values must stay within 0 to 255.
    /// </summary>
    public enum OracleVSPLSCompileType : byte {
        Compile = 0,
        CompileDebug = 1
    }

    /// <summary>
    /// Message kinds are sequential values and not a severity scale; WARNING (6) comes after the
    /// method entry and exit kinds.
    /// </summary>
    internal enum OracleVSTraceMsgType {
        NONE = 0,
        ERROR = 1,
        EXCEPTION = 2,
        INFO = 3,
        METHOD_ENTRY = 4,
        METHOD_EXIT = 5,
        WARNING = 6
    }

    //------------------------------------------------------------------------

    internal enum OracleVsDBProjNodeIconIdx {
        /// <summary>
        /// The non-negative values run 0 to 6 without gaps. UNKNOWN uses -1, which lies outside
        /// that range.
        /// </summary>
        NODEICONIDX_UNKNOWN = -1,
        NODEICONIDX_PROJECT = 0,
        NODEICONIDX_FOLDER = 1,
        NODEICONIDX_SCRIPT = 2,
        NODEICONIDX_DBREFS = 3,
        NODEICONIDX_DEFAULTDBREF = 4,
        NODEICONIDX_DBREF = 5,
        NODEICONIDX_MISSINGFILE = 6
    }

    /// <summary>
    /// UNDEFINED is 0, so a default value means neither a file nor a single statement.
    /// </summary>
    public enum OracleVsExecuteType {
        EXECUTE_TYPE_UNDEFINED = 0,
        EXECUTE_TYPE_FILE = 1,
        EXECUTE_TYPE_STMT = 2
    }

    /// <summary>
    /// INPUTSOURCE_UNDEFINED is 0 so that a default value names no dialog.
    /// </summary>
    internal enum OracleVsInputSource {
        INPUTSOURCE_UNDEFINED = 0,
        RunSQLPlus_Dialog = 1,
        Parameterprompt_Dialog = 2
    }

    /// <summary>
    /// OUTPUTTARGET_UNDEFINED is 0 so that a default value names no pane.
    /// </summary>
    internal enum OracleVsOutputTarget {
        OUTPUTTARGET_UNDEFINED = 0,
        OracleOutputPane_OutputWindow = 1,
        OracleOutputPane_QueryWindow = 2
    }

    /// <summary>
    /// UNKNOWNPROJECT is 0 so that a default value names no project language.
    /// </summary>
    public enum OracleVsProjType {
        UNKNOWNPROJECT = 0,
        CSPROJECT = 1,
        VBPROJECT = 2,
        VCPROJECT = 3
    }

    //------------------------------------------------------------------------

    internal static class PLSExtensionCmdSet {
        /// <summary>
        /// This command set has a single code.
        /// </summary>
        internal const byte SOURCECODE = 3;
    }

    /// <summary>
    /// Each header is the literal ORACLEHEADER prefix followed by a kind segment and a trailing
    /// slash. The strings are written out in full rather than built from ORACLEHEADER, so changing
    /// the prefix means editing every line.
    /// </summary>
    internal static class PLSQLHeaders {
        internal const string ORACLEHEADER = "L$Oracle/";
        internal const string BLTHEADER = "L$Oracle/Builtin/";
        internal const string PROCHEADER = "L$Oracle/Procedure/";
        internal const string FUNCHEADER = "L$Oracle/Function/";
        internal const string PACKHEADER = "L$Oracle/Package/";
        internal const string PACKBODYHEADER = "L$Oracle/PackageBody/";
        internal const string TRIGHEADER = "L$Oracle/Trigger/";
        internal const string BLKHEADER = "L$Oracle/Block/";
        internal const string TYPEHEADER = "L$Oracle/Type/";
        internal const string TYPEBODYHEADER = "L$Oracle/TypeBody/";
    }

    /// <summary>
    /// Each signature is the literal BLTHEADER text, then the type name, then ";", for example
    /// "L$Oracle/Builtin/" + "NUMBER" + ";". Multi-word types use underscores, as in
    /// TIMESTAMP_WITH_TIMEZONE, but LONGRAW has no separator. These are independent literals and do
    /// not follow later edits to PLSQLHeaders.
    /// </summary>
    internal static class PLSQLSignatures {
        internal const string BINARY_DOUBLE = "L$Oracle/Builtin/BINARY_DOUBLE;";
        internal const string NUMBER = "L$Oracle/Builtin/NUMBER;";
        internal const string PLS_INTEGER = "L$Oracle/Builtin/PLS_INTEGER;";
        internal const string BINARY_FLOAT = "L$Oracle/Builtin/BINARY_FLOAT;";
        internal const string BOOLEAN = "L$Oracle/Builtin/BOOLEAN;";
        internal const string FLOAT = "L$Oracle/Builtin/FLOAT;";
        internal const string DATE = "L$Oracle/Builtin/DATE;";
        internal const string CHAR = "L$Oracle/Builtin/CHAR;";
        internal const string NCHAR = "L$Oracle/Builtin/NCHAR;";
        internal const string VARCHAR2 = "L$Oracle/Builtin/VARCHAR2;";
        internal const string NVARCHAR2 = "L$Oracle/Builtin/NVARCHAR2;";
        internal const string MLSLABEL = "L$Oracle/Builtin/MLSLABEL;";
        internal const string RAW = "L$Oracle/Builtin/RAW;";
        internal const string ROWID = "L$Oracle/Builtin/ROWID;";
        internal const string LONG = "L$Oracle/Builtin/LONG;";
        internal const string LONGRAW = "L$Oracle/Builtin/LONGRAW;";
        internal const string UROWID = "L$Oracle/Builtin/UROWID;";
        internal const string BLOB = "L$Oracle/Builtin/BLOB;";
        internal const string CLOB = "L$Oracle/Builtin/CLOB;";
        internal const string NCLOB = "L$Oracle/Builtin/NCLOB;";
        internal const string BFILE = "L$Oracle/Builtin/BFILE;";
        internal const string TIMESTAMP = "L$Oracle/Builtin/TIMESTAMP;";
        internal const string TIMESTAMPTZ = "L$Oracle/Builtin/TIMESTAMP_WITH_TIMEZONE;";
        internal const string TIMESTAMPLTZ = "L$Oracle/Builtin/TIMESTAMP_WITH_LOCAL_TIMEZONE;";
        internal const string INTERVALYM = "L$Oracle/Builtin/INTERVAL_YEAR_TO_MONTH;";
        internal const string INTERVALDS = "L$Oracle/Builtin/INTERVAL_DAY_TO_SECOND;";
        internal const string OPAQUE = "L$Oracle/Builtin/OPAQUE;";
    }

    /// <summary>
    /// Numbered identically to OracleVSGDebugType (-1 to 8), so keeping both enums in step
    /// preserves meaning if one is cast to the other.
    /// </summary>
    internal enum PLSQL_PROGRAM_TYPE {
        PLTYP_NO = -1,
        PLTYP_BLT = 0,
        PLTYP_PROC = 1,
        PLTYP_FUNC = 2,
        PLTYP_PACK = 3,
        PLTYP_PACKBODY = 4,
        PLTYP_TRIG = 5,
        PLTYP_BLK = 6,
        PLTYP_TYPE = 7,
        PLTYP_TYPEBODY = 8
    }

    /// <summary>
    /// NONE is 0. The numbering differs from UDT_TYPE: OBJECT is 2 here but 1 in UDT_TYPE, so the
    /// two enums do not map by a plain cast.
    /// </summary>
    internal enum PROPERTY_TYPE {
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
    /// Unknown is the last value (3), not 0, so a default-initialized value means Package rather
    /// than unknown.
    /// </summary>
    internal enum PackageComponent {
        Package = 0,
        PackageSpec = 1,
        PackageBody = 2,
        Unknown = 3
    }

    /// <summary>
    /// Pieces for writing a parameter list, for example PARAMLIST_START + "a" + PARAMLIST_NEXT +
    /// "b" + PARAMLIST_END gives "(a,b)".
    /// </summary>
    public struct ParamListChars {
        public const string PARAMLIST_START = "(";
        public const string PARAMLIST_END = ")";
        public const string PARAMLIST_NEXT = ",";
    }

    /// <summary>
    /// A mutable value type, so copies are independent. Assigning a Position and then changing the
    /// copy leaves the original unchanged.
    /// </summary>
    internal struct Position {
        public int count;
        public int startId;
        public int endId;
    }

    //------------------------------------------------------------------------

    internal enum QueryExecuteMode {
        /// <summary>
        /// None (0) is the default, and the three real modes follow it.
        /// </summary>
        None = 0,
        Query = 1,
        ExplainPlan = 2,
        TuneSQL = 3
    }

    /// <summary>
    /// Takes no arguments, so subscribers learn only that execution completed, not its result.
    /// </summary>
    internal delegate void QueryExecutionCompletedEventHandler();

    /// <summary>
    /// Text is 0, so it is the default output mode for an uninitialized value.
    /// </summary>
    internal enum QueryOutputMode {
        Text = 0,
        Grid = 1,
        File = 2
    }

    /// <summary>
    /// Ready is 0, so a default-initialized state is Ready.
    /// </summary>
    internal enum QueryStates {
        Ready = 0,
        Executing = 1,
        Cancelling = 2,
        Retrieving = 3
    }

    /// <summary>
    /// Values run 0 to 3 in the order of the names.
    /// </summary>
    public enum QueueDesignerTabPage {
        QueueOptionTabPage = 0,
        QueueTableTabPage = 1,
        QueueSubscriberTabPage = 2,
        QueuePropagationTabPage = 3
    }

    //------------------------------------------------------------------------

    internal static class RefTypCmdSet {
        /// <summary>
        /// Byte command codes numbered from 1 within this set. Each command-set class numbers on
        /// its own, so the same byte means different commands in different sets: 1 is SIGNATURE
        /// here, GETVALUES in StackFrameCmdSet and NAME in ThreadRefCmdSet.
        /// </summary>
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

    /// <summary>
    /// GETVALUES is 1 here but 6 in RefTypCmdSet, so a code is only meaningful together with its
    /// command set.
    /// </summary>
    internal static class StackFrameCmdSet {
        internal const byte GETVALUES = 1;
        internal const byte SETVALUES = 2;
        internal const byte THISOBJECT = 3;
    }

    /// <summary>
    /// The single code in this set is 1.
    /// </summary>
    internal static class StrRefCmdSet {
        internal const byte VALUE = 1;
    }

    /// <summary>
    /// SQLFILEEXTENSION has no leading dot, so it must be joined with "." when building a file
    /// name.
    /// </summary>
    internal static class StringConstants {
        public const string PREVSQLSYMBOL = ">>";
        public const string PACKAGEMETHODTOOLTIP = "PACKAGE METHOD";
        public const string OBJECTATTRIBUTETOOLTIP = "OBJECT ATTRIBUTE";
        public const string OBJECTMETHODTOOLTIP = "OBJECT METHOD";
        public const string SQLFILEEXTENSION = "sql";
    }

    /// <summary>
    /// Codes run 1 to 12 without gaps.
    /// </summary>
    internal static class ThreadRefCmdSet {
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

    /// <summary>
    /// NONE is 0, followed by the five collection and object kinds numbered 1 to 5.
    /// </summary>
    internal enum UDT_TYPE {
        UDTTYP_NONE = 0,
        UDTTYP_OBJECT = 1,
        UDTTYP_RECORD = 2,
        UDTTYP_VARRAY = 3,
        UDTTYP_NESTEDTABLE = 4,
        UDTTYP_INDEXTABLE = 5
    }

    /// <summary>
    /// NONE is the last value (3), so a default-initialized value is VERSIONUPGRADE rather than
    /// NONE.
    /// </summary>
    internal enum UpgradeType {
        VERSIONUPGRADE = 0,
        UNMANAGEDTOMANAGEDUPGRADE = 1,
        VERSIONANDMANAGEDCODE = 2,
        NONE = 3
    }

    /// <summary>
    /// Codes run 1 to 16 without gaps and overlap numerically with the other command sets.
    /// </summary>
    internal static class VMCmdSet {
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

    //------------------------------------------------------------------------

    [Flags]
    public enum __DSREFTYPE : uint {
        /// <summary>
        /// Every named value is a distinct single bit, so references combine kinds and HAS
        /// properties with OR. DSREFTYPE_NULL (0) means no bit is set. The members are not listed
        /// in bit order, and the bits 0x8, 0x40 and 0x80 are unused.
        /// </summary>
        DSREFTYPE_NULL = 0x0,
        DSREFTYPE_COLLECTION = 0x1,
        DSREFTYPE_MULTIPLE = 0x2,
        DSREFTYPE_MIXED = 0x4,
        DSREFTYPE_DATASOURCEROOT = 0x10,
        DSREFTYPE_FIELD = 0x100,
        DSREFTYPE_TABLE = 0x200,
        DSREFTYPE_QUERY = 0x400,
        DSREFTYPE_DATABASE = 0x800,
        DSREFTYPE_TRIGGER = 0x1000,
        DSREFTYPE_STOREDPROCEDURE = 0x2000,
        DSREFTYPE_EXTENDED = 0x4000,
        DSREFTYPE_SCHEMADIAGRAM = 0x8000,
        DSREFTYPE_VIEW = 0x100000,
        DSREFTYPE_SYNONYM = 0x800000,
        DSREFTYPE_FUNCTION = 0x1000000,
        DSREFTYPE_PACKAGE = 0x2000000,
        DSREFTYPE_PACKAGEBODY = 0x4000000,
        DSREFTYPE_RELATIONSHIP = 0x8000000,
        DSREFTYPE_INDEX = 0x10000000,
        DSREFTYPE_USERDEFINEDTYPE = 0x20000000,
        DSREFTYPE_VIEWTRIGGER = 0x40000000,
        DSREFTYPE_VIEWINDEX = 0x80000000,
        /// <summary>
        /// This bit and the HAS bits below are interleaved numerically with the object-kind bits
        /// above, so a mask of kinds must list each kind bit explicitly rather than use a value
        /// range.
        /// </summary>
        DSREFTYPE_ORACLE_SPECIFIC_OBJECTS = 0x20,
        DSREFTYPE_HASFIRSTCHILD = 0x10000,
        DSREFTYPE_HASNEXTSIBLING = 0x20000,
        DSREFTYPE_HASNAME = 0x40000,
        DSREFTYPE_HASMONIKER = 0x80000,
        DSREFTYPE_HASOWNER = 0x200000,
        DSREFTYPE_HASPROP = 0x400000
    }
}
