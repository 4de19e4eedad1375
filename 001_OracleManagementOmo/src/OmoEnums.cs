namespace Oracle.Management.Omo
{
    /// <summary>
    /// Specifies which objects are accessed
    /// </summary>
    public enum AccessOptions
    {
        /// <summary>
        /// Default is 0, so an unset AccessOptions field reads as Default.
        /// </summary>
        Default = 0,
        Owned = 1,
        All = 2,
    }  // AccessOptions

    /// <summary>
    /// Specifies the rights a program unit runs with
    /// </summary>
    public enum AuthID
    {
        CurrentUser = 0,
        Definer = 1,
    }  // AuthID

    /// <summary>
    /// Specifies how a user is authenticated
    /// </summary>
    public enum AuthenticationType
    {
        /// <summary>
        /// None is 0, the value an unset field takes.
        /// </summary>
        None = 0,
        Password = 1,
        External = 2,
        Global = 3,
    }  // AuthenticationType

    /// <summary>
    /// Specifies the buffer pool
    /// </summary>
    public enum BufferPool
    {
        Default = 0,
        Keep = 1,
        Recycle = 2,
    }  // BufferPool

    /// <summary>
    /// Specifies the kind of collection type
    /// </summary>
    public enum CollType
    {
        Varray = 0,
        NestedTable = 1,
    }  // CollType

    /// <summary>
    /// Specifies the kind of column
    /// </summary>
    public enum ColumnType
    {
        RelationalTable = 0,
        Object = 1,
        NestedTable = 2,
        SpecialType = 3,
        RelationalView = 4,
    }  // ColumnType

    /// <summary>
    /// Specifies how a database link connects
    /// </summary>
    public enum ConnectAs
    {
        ConnectedUser = 0,
        CurrentUser = 1,
        FixedUser = 2,
    }  // ConnectAs

    /// <summary>
    /// Specifies the initial state of a constraint
    /// </summary>
    public enum ConstraintInitialState
    {
        Immediate = 0,
        Deferred = 1,
    }  // ConstraintInitialState

    /// <summary>
    /// Specifies the kind of constraint
    /// </summary>
    public enum ConstraintType
    {
        PrimaryKey = 0,
        Ref = 1,
        Unique = 2,
        ForeignKey = 3,
        Check = 4,
    }  // ConstraintType

    /// <summary>
    /// Specifies the administrative privilege of a connection
    /// </summary>
    public enum DBAPrivilegeType
    {
        Default = 0,
        SysDBA = 1,
        SysOPER = 2,
    }  // DBAPrivilegeType

    /// <summary>
    /// Specifies whether the database runs in a cluster
    /// </summary>
    public enum DBRacClusterStatus
    {
        /// <summary>
        /// -1 sits apart from the two real states, so a status not yet determined can be told from
        /// a known one.
        /// </summary>
        NotDefined = -1,
        NoRacCluster = 0,
        RacCluster = 1,
    }  // DBRacClusterStatus

    /// <summary>
    /// Specifies the database data type of a column
    /// </summary>
    public enum DataBaseType
    {
        /// <summary>
        /// Values are explicit and run from 0 to 42 without gaps, with UNDEFINED last. Adding new
        /// types after it leaves every existing number unchanged.
        /// </summary>
        VARCHAR2 = 0,
        NVARCHAR2 = 1,
        CHAR = 2,
        NCHAR = 3,
        NUMBER = 4,
        BINARY_FLOAT = 5,
        BINARY_DOUBLE = 6,
        LONG = 7,
        RAW = 8,
        LONG_RAW = 9,
        DATE = 10,
        TIMESTAMP = 11,
        TIMESTAMP_WITH_TIME_ZONE = 12,
        TIMESTAMP_WITH_LOCAL_TIME_ZONE = 13,
        INTERVAL_YEAR_TO_MONTH = 14,
        INTERVAL_DAY_TO_SECOND = 15,
        ROWID = 16,
        UROWID = 17,
        MLSLABEL = 18,
        CLOB = 19,
        NCLOB = 20,
        BLOB = 21,
        BFILE = 22,
        CHARACTER = 23,
        CHARACTER_VARYING = 24,
        CHAR_VARYING = 25,
        NATIONAL_CHARACTER = 26,
        NATIONAL_CHAR = 27,
        NATIONAL_CHARACTER_VARYING = 28,
        NATIONAL_CHAR_VARYING = 29,
        NCHAR_VARYING = 30,
        NUMERIC = 31,
        DECIMAL = 32,
        INTEGER = 33,
        INT = 34,
        SMALLINT = 35,
        FLOAT = 36,
        DOUBLE_PRECISION = 37,
        REAL = 38,
        XMLTYPE = 39,
        USERDEFINEDTYPE = 40,
        REF = 41,
        UNDEFINED = 42,
        // PL/SQL-only and object types of the provider type maps.
        BINARY_INTEGER = 43,
        PLS_INTEGER = 44,
        VARCHAR = 45,
    }  // DataBaseType

    /// <summary>
    /// Specifies what data is fetched
    /// </summary>
    internal enum DataToFetch
    {
        Objects = 0,
        ObjectNames = 1,
        Dependencies = 2,
        DebugFlags = 3,
    }  // DataToFetch

    /// <summary>
    /// Specifies the version of the database server
    /// </summary>
    public enum DatabaseVersion
    {
        /// <summary>
        /// Each value is the major version times ten plus the release: 9iR2 is 92 and 10gR2 is 102.
        /// GenerateTask casts Ora11g to double and compares server versions against 110.
        /// </summary>
        Ora8i = 80,
        Ora9iR1 = 90,
        Ora9iR2 = 92,
        Ora10g = 100,
        Ora10gR2 = 102,
        Ora11g = 110,
        Ora12c = 120,
    }  // DatabaseVersion

    /// <summary>
    /// Specifies how default roles are used
    /// </summary>
    public enum DefaultRoleUsage
    {
        None = 0,
        AllExcept = 1,
        UseSpecified = 2,
    }  // DefaultRoleUsage

    /// <summary>
    /// Specifies the delivery mode of queue messages
    /// </summary>
    public enum DeliveryMode
    {
        /// <summary>
        /// Default is -1, outside the real modes that start at 0, so it can stand for no explicit
        /// choice.
        /// </summary>
        Default = -1,
        Persistent = 0,
        Buffered = 1,
        PersistentOrBuffered = 2,
    }  // DeliveryMode

    /// <summary>
    /// Specifies the kind of compilation error
    /// </summary>
    public enum ErrorType
    {
        Error = 0,
        Warning = 1,
    }  // ErrorType

    /// <summary>
    /// Specifies the kind of explain plan
    /// </summary>
    public enum ExplainPlanType
    {
        /// <summary>
        /// The values start at 1, so default(ExplainPlanType), which is 0, is not a named member.
        /// </summary>
        Original = 1,
        Adjusted = 2,
        SQLProfile = 3,
        Index = 4,
    }  // ExplainPlanType

    /// <summary>
    /// Specifies how extents are allocated
    /// </summary>
    public enum ExtentAllocation
    {
        System = 0,
        Uniform = 1,
        User = 2,
    }  // ExtentAllocation

    /// <summary>
    /// Specifies how extents are managed
    /// </summary>
    public enum ExtentManagement
    {
        Dictionary = 0,
        Local = 1,
    }  // ExtentManagement

    /// <summary>
    /// Specifies the kind of advisor finding
    /// </summary>
    public enum FindingType
    {
        Unknown = 0,
        Problem = 1,
        Symptom = 2,
        Error = 3,
        Information = 4,
    }  // FindingType

    /// <summary>
    /// Specifies a grant or revoke query
    /// </summary>
    public enum GrantRevokeQuery
    {
        Grant = 0,
        Revoke = 1,
        WithGrantableOption = 2,
    }  // GrantRevokeQuery

    /// <summary>
    /// Specifies the key an index supports
    /// </summary>
    public enum IndexKeyType
    {
        PrimaryKey = 0,
        UniqueKey = 1,
        ForeignKey = 2,
        None = 3,
    }  // IndexKeyType

    /// <summary>
    /// Specifies the kind of index-organized table
    /// </summary>
    public enum IndexOrganizedTableType
    {
        None = 0,
        IOT = 1,
        IOTOverflow = 2,
        IOTMapping = 3,
    }  // IndexOrganizedTableType

    /// <summary>
    /// Specifies the kind of index
    /// </summary>
    public enum IndexType
    {
        Bitmap = 0,
        Cluster = 1,
        Domain = 2,
        FunctionBasedDomain = 3,
        FunctionBasedBitmap = 4,
        FunctionBasedNormal = 5,
        FunctionBasedNormalRev = 6,
        IOT = 7,
        LOB = 8,
        Normal = 9,
        NormalRev = 10,
    }  // IndexType

    /// <summary>
    /// Specifies the internal state of an object
    /// </summary>
    internal enum InternalObjectState
    {
        New = 0,
        Modified = 1,
        Dropped = 2,
        Database = 3,
    }  // InternalObjectState

    /// <summary>
    /// Specifies the length semantics of character columns
    /// </summary>
    public enum LengthSemantics
    {
        Default = 0,
        Byte = 1,
        Char = 2,
    }  // LengthSemantics

    /// <summary>
    /// Specifies whether an account is locked
    /// </summary>
    public enum LockAccount
    {
        /// <summary>
        /// Yes is 0, so a zero-initialised LockAccount reads as Yes, not as Ignore.
        /// </summary>
        Yes = 0,
        No = 1,
        Ignore = 2,
    }  // LockAccount

    /// <summary>
    /// Specifies a memory unit
    /// </summary>
    public enum MemoryUnit
    {
        /// <summary>
        /// The order is not by size: KiloBytes is 0 and Bytes is 2. Do not compare these values to
        /// rank units.
        /// </summary>
        KiloBytes = 0,
        MegaBytes = 1,
        Bytes = 2,
    }  // MemoryUnit

    /// <summary>
    /// Specifies the kind of method
    /// </summary>
    public enum MethodType
    {
        Procedure = 0,
        Function = 1,
    }  // MethodType

    /// <summary>
    /// Specifies how a nested table is returned
    /// </summary>
    public enum NestedReturnAs
    {
        Locator = 0,
        Value = 1,
    }  // NestedReturnAs

    /// <summary>
    /// Specifies how object identifiers are generated
    /// </summary>
    public enum OIDType
    {
        UserDefined = 0,
        SystemGenerated = 1,
        SystemGeneratedAndUserDefined = 2,
    }  // OIDType

    /// <summary>
    /// Specifies the kind of object
    /// </summary>
    internal enum ObjType
    {
        TypeTable = 0,
        TypeView = 1,
        TypeColumn = 2,
        TypeConstraint = 3,
        TypeRefConstraint = 4,
        TypeIndex = 5,
        TypeTrigger = 6,
    }  // ObjType

    /// <summary>
    /// Specifies the kind of object type method
    /// </summary>
    public enum ObjectMethodType
    {
        Public = 0,
        Constructor = 1,
        Map = 2,
        Order = 3,
    }  // ObjectMethodType

    /// <summary>
    /// Specifies an operation on the list of object names
    /// </summary>
    internal enum ObjectNamesListOperation
    {
        Add = 0,
        Drop = 1,
        Rename = 2,
    }  // ObjectNamesListOperation

    /// <summary>
    /// Specifies whether an object exists in the database
    /// </summary>
    public enum ObjectState
    {
        NotInDatabase = 0,
        InDatabase = 1,
    }  // ObjectState

    /// <summary>
    /// Specifies the action on deletion of a referenced row
    /// </summary>
    public enum OnForeignKeyDelete
    {
        NoAction = 0,
        Cascade = 1,
        SetNull = 2,
    }  // OnForeignKeyDelete

    /// <summary>
    /// Specifies the provider data type
    /// </summary>
    public enum DorneNorType
    {
        /// <summary>
        /// The values start at 101 and skip 118. Do not derive a member's value by counting from
        /// the first member.
        /// </summary>
        BFile = 101,
        Blob = 102,
        Byte = 103,
        Char = 104,
        Clob = 105,
        Date = 106,
        Decimal = 107,
        Double = 108,
        Long = 109,
        LongRaw = 110,
        Int16 = 111,
        Int32 = 112,
        Int64 = 113,
        IntervalDS = 114,
        IntervalYM = 115,
        NClob = 116,
        NChar = 117,
        NVarchar2 = 119,
        Raw = 120,
        RefCursor = 121,
        Single = 122,
        TimeStamp = 123,
        TimeStampLTZ = 124,
        TimeStampTZ = 125,
        Varchar2 = 126,
        XmlType = 127,
        BinaryInt = 128,
        Float = 129,
        MlsLabel = 130,
        Object = 131,
        PLSBoolean = 132,
        PLSRecord = 133,
        PLSTable = 134,
        Ref = 135,
        RowID = 136,
        Table = 137,
        Time = 138,
        TimeWithZone = 139,
        Undefined = 140,
        Varray = 141,
        Number = 142,
        URowID = 143,
        Unknown = 144,
    }  // DorneNorType

    /// <summary>
    /// Specifies the object types exposed to the data designer
    /// </summary>
    public enum OracleDDEXObjectTypes
    {
        /// <summary>
        /// Explicit and contiguous from 0 to 53. A new object type belongs at the end so that
        /// existing numbers keep their meaning.
        /// </summary>
        OraDDEX_Database = 0,
        OraDDEX_Connection = 1,
        OraDDEX_User = 2,
        OraDDEX_Role = 3,
        OraDDEX_Schema = 4,
        OraDDEX_Table = 5,
        OraDDEX_RelationalTable = 6,
        OraDDEX_XMLTable = 7,
        OraDDEX_ObjectTable = 8,
        OraDDEX_View = 9,
        OraDDEX_RelationalView = 10,
        OraDDEX_XMLView = 11,
        OraDDEX_ObjectView = 12,
        OraDDEX_Procedure = 13,
        OraDDEX_PackageProcedure = 14,
        OraDDEX_Function = 15,
        OraDDEX_PackageFunction = 16,
        OraDDEX_StoredProcedureParameter = 17,
        OraDDEX_PackageStoredProcedureParameter = 18,
        OraDDEX_Package = 19,
        OraDDEX_PackageBody = 20,
        OraDDEX_TableColumn = 21,
        OraDDEX_ViewColumn = 22,
        OraDDEX_IndexColumn = 23,
        OraDDEX_TriggerColumn = 24,
        OraDDEX_ConstraintColumn = 25,
        OraDDEX_Index = 26,
        OraDDEX_TableTrigger = 27,
        OraDDEX_ViewTrigger = 28,
        OraDDEX_Constraint = 29,
        OraDDEX_Synonym = 30,
        OraDDEX_Sequence = 31,
        OraDDEX_XMLSchema = 32,
        OraDDEX_Assembly = 33,
        OraDDEX_JavaClass = 34,
        OraDDEX_ObjectType = 35,
        OraDDEX_CollectionType = 36,
        OraDDEX_UserDataType = 37,
        OraDDEX_UDTAttribute = 38,
        OraDDEX_UDTMethod = 39,
        OraDDEX_UDTMethodParameter = 40,
        OraDDEX_UDTMethodResult = 41,
        OraDDEX_PackageMethod = 42,
        OraDDEX_UDTTypeBody = 43,
        OraDDEX_Queue = 44,
        OraDDEX_QueueTable = 45,
        OraDDEX_QueuePropagation = 46,
        OraDDEX_QueueSubscriber = 47,
        OraDDEX_ADDMTask = 48,
        OraDDEX_SQLTuningAdvisorTask = 49,
        OraDDEX_AdvisorTaskExecution = 50,
        OraDDEX_AWRSnapshot = 51,
        OraDDEX_StoredProcedureColumn = 52,
        OraDDEX_PackageStoredProcedureColumn = 53,
        OraDDEX_PluggableDB = 54,
    }  // OracleDDEXObjectTypes

    /// <summary>
    /// Specifies the restrictions used by the data designer
    /// </summary>
    public enum OracleDDEXRestrictionType
    {
        OraDDEXRestriction_OwnerName = 0,
        OraDDEXRestriction_ObjectName = 1,
        OraDDEXRestriction_ObjectId = 2,
        OraDDEXRestriction_ParentObjectName = 3,
        OraDDEXRestriction_DefinerObjectName = 4,
        OraDDEXRestriction_DefinerObjectId = 5,
        OraDDEXRestriction_IncludeSchemas = 6,
        OraDDEXRestriction_ExcludeSchemas = 7,
        OraDDEXRestriction_ConstraintType = 8,
        OraDDEXRestriction_StartIndex = 9,
        OraDDEXRestriction_EndIndex = 10,
        OraDDEXRestriction_CategoryFilter = 11,
    }  // OracleDDEXRestrictionType

    /// <summary>
    /// Specifies how PL/SQL code is compiled
    /// </summary>
    public enum PLSQLCompileAsEnum
    {
        /// <summary>
        /// Default is the last value here (2), unlike the enums where Default is 0. A zeroed field
        /// therefore reads as Interpreted.
        /// </summary>
        Interpreted = 0,
        Native = 1,
        Default = 2,
    }  // PLSQLCompileAsEnum

    /// <summary>
    /// Specifies the PL/SQL optimization level
    /// </summary>
    public enum PLSQLOptimizationLevelEnum
    {
        /// <summary>
        /// Zero to Three equal their numeric levels. Default is 4 and is not a level itself.
        /// </summary>
        Zero = 0,
        One = 1,
        Two = 2,
        Three = 3,
        Default = 4,
    }  // PLSQLOptimizationLevelEnum

    /// <summary>
    /// Specifies the PL/SQL scope settings
    /// </summary>
    public enum PLSQLScopeSettingsEnum
    {
        /// <summary>
        /// Default is 2, after the real settings, so a zeroed field reads as IncludeAllIdentifiers.
        /// </summary>
        IncludeAllIdentifiers = 0,
        IncludeNoIdentifier = 1,
        Default = 2,
    }  // PLSQLScopeSettingsEnum

    /// <summary>
    /// Specifies a PL/SQL data type
    /// </summary>
    public enum PLSQLType
    {
        /// <summary>
        /// This numbering is separate from DataBaseType. VARCHAR2 is 0 in both, but NUMBER is 7
        /// here and 4 there, so a value cannot be converted by casting.
        /// </summary>
        VARCHAR2 = 0,
        VARCHAR = 1,
        NVARCHAR2 = 2,
        CHAR = 3,
        CHARACTER = 4,
        NCHAR = 5,
        STRING = 6,
        NUMBER = 7,
        DEC = 8,
        DECIMAL = 9,
        DOUBLE_PRECISION = 10,
        FLOAT = 11,
        INTEGER = 12,
        INT = 13,
        NUMERIC = 14,
        REAL = 15,
        SMALLINT = 16,
        PLS_INTEGER = 17,
        BOOLEAN = 18,
        BINARY_FLOAT = 19,
        BINARY_DOUBLE = 20,
        BINARY_INTEGER = 21,
        NATURAL = 22,
        NATURALN = 23,
        POSITIVE = 24,
        POSITIVEN = 25,
        SIGNTYPE = 26,
        LONG = 27,
        RAW = 28,
        LONG_RAW = 29,
        DATE = 30,
        TIME = 31,
        TIME_WITH_TIME_ZONE = 32,
        TIMESTAMP = 33,
        TIMESTAMP_WITH_TIME_ZONE = 34,
        TIMESTAMP_WITH_LOCAL_TIME_ZONE = 35,
        INTERVAL_YEAR_TO_MONTH = 36,
        INTERVAL_DAY_TO_SECOND = 37,
        ROWID = 38,
        UROWID = 39,
        MLSLABEL = 40,
        CLOB = 41,
        NCLOB = 42,
        BLOB = 43,
        BFILE = 44,
        REF = 45,
        REF_CURSOR = 46,
        TIMESTAMP_UNCONSTRAINED = 47,
        TIMESTAMP_TZ_UNCONSTRAINED = 48,
        TIMESTAMP_LTZ_UNCONSTRAINED = 49,
        YMINTERVAL_UNCONSTRAINED = 50,
        DSINTERVAL_UNCONSTRAINED = 51,
        XMLTYPE = 52,
        USERDEFINEDTYPE = 53,
        UNDEFINED = 54,
        SYS_REFCURSOR = 55,
        CUSTOM_TYPE = 56,
        PLSQLRECORD = 57,
        // A PL/SQL index-by table (associative array) parameter.
        TABLE = 58,
    }  // PLSQLType

    /// <summary>
    /// Specifies how PL/SQL warnings are handled
    /// </summary>
    public enum PLSQLWarningsEnum
    {
        Enable = 0,
        Disable = 1,
        Error = 2,
        None = 3,
    }  // PLSQLWarningsEnum

    /// <summary>
    /// Specifies the part of a package
    /// </summary>
    public enum PackageOption
    {
        Package = 0,
        Body = 1,
        Specification = 2,
    }  // PackageOption

    /// <summary>
    /// Specifies the compatibility of a queue table
    /// </summary>
    public enum QTCompatible
    {
        /// <summary>
        /// As in the other queue enums below, -1 is Default and the real choices start at 0.
        /// </summary>
        Default = -1,
        EightZero = 0,
        EightOne = 1,
        TenZero = 2,
    }  // QTCompatible

    /// <summary>
    /// Specifies the message grouping of a queue table
    /// </summary>
    public enum QTMessageGrouping
    {
        Default = -1,
        None = 0,
        Transactional = 1,
    }  // QTMessageGrouping

    /// <summary>
    /// Specifies the sort order of a queue table
    /// </summary>
    public enum QTSortList
    {
        Default = -1,
        Priority = 0,
        EnqueueTime = 1,
        CommitTime = 2,
        PE = 3,
        EP = 4,
        PC = 5,
    }  // QTSortList

    /// <summary>
    /// Specifies the kind of queue
    /// </summary>
    public enum QType
    {
        Default = -1,
        Normal = 0,
        Exception = 1,
    }  // QType

    /// <summary>
    /// Specifies which query is selected
    /// </summary>
    internal enum QuerySelectionDecision
    {
        DefaultQuery = 0,
        OwnedQuery = 1,
        AllQuery = 2,
        OnlySharedQuery = 3,
        OnlySysQuery = 4,
        SysAndSharedQuery = 5,
    }  // QuerySelectionDecision

    /// <summary>
    /// Specifies the payload type of a queue
    /// </summary>
    public enum QueuePayloadType
    {
        XML = 0,
        RAW = 1,
        VARIANT = 2,
        UDT = 3,
    }  // QueuePayloadType

    /// <summary>
    /// Specifies which collection is required
    /// </summary>
    public enum RequiredCollection
    {
        Constraint = 0,
        Index = 1,
        Trigger = 2,
        All = 3,
    }  // RequiredCollection

    /// <summary>
    /// Specifies the kind of resource limit value
    /// </summary>
    public enum ResourceLimitValueType
    {
        /// <summary>
        /// Ignore is 0, so an unset limit type reads as Ignore.
        /// </summary>
        Ignore = 0,
        Unlimited = 1,
        Default = 2,
        Value = 3,
    }  // ResourceLimitValueType

    /// <summary>
    /// Specifies the kind of schema object
    /// </summary>
    public enum SchemaObjectType
    {
        /// <summary>
        /// -1 marks an unknown kind, and the real kinds start at 0.
        /// </summary>
        Undefined = -1,
        StoredProcedure = 0,
        Function = 1,
        Table = 2,
        View = 3,
        Package = 4,
        PackageBody = 5,
        Sequence = 6,
        Synonym = 7,
        JavaClass = 8,
        ObjectType = 9,
        ObjectTypeBody = 10,
        CollectionType = 11,
        XmlSchema = 12,
        DatabaseLink = 13,
        Queue = 14,
        QueueTable = 15,
        Transformation = 16,
        Trigger = 17,
        Assembly = 18,
        ADDMTask = 19,
        SQLTuningAdvisorTask = 20,
    }  // SchemaObjectType

    /// <summary>
    /// Specifies how segment space is managed
    /// </summary>
    public enum SegmentSpaceManagement
    {
        Manual = 0,
        Auto = 1,
    }  // SegmentSpaceManagement

    /// <summary>
    /// Specifies how a special type is stored
    /// </summary>
    public enum SpecialTypeStoreAs
    {
        Default = 0,
        Objectrelational = 1,
        CLOB = 2,
        Binary = 3,
    }  // SpecialTypeStoreAs

    /// <summary>
    /// Specifies the status of an object
    /// </summary>
    public enum Status
    {
        /// <summary>
        /// Valid is 0, so an unset Status reads as Valid.
        /// </summary>
        Valid = 0,
        Invalid = 1,
    }  // Status

    /// <summary>
    /// Specifies the fetch status of a list of object names
    /// </summary>
    public enum StatusForObjectNamesList
    {
        /// <summary>
        /// Fetching is 3, after ExceptionDuringFetch, so the values do not follow the order of a
        /// fetch.
        /// </summary>
        NotFetched = 0,
        Fetched = 1,
        ExceptionDuringFetch = 2,
        Fetching = 3,
    }  // StatusForObjectNamesList

    /// <summary>
    /// Specifies an action on a table
    /// </summary>
    internal enum TableAction
    {
        ActionCreate = 0,
        ActionAlter = 1,
        ActionDrop = 2,
    }  // TableAction

    /// <summary>
    /// Specifies how table object identifiers are generated
    /// </summary>
    public enum TableOIDType
    {
        UserDefined = 0,
        SystemGenerated = 1,
    }  // TableOIDType

    /// <summary>
    /// Specifies the contents of a tablespace
    /// </summary>
    public enum TableSpaceContents
    {
        Undo = 0,
        Permanent = 1,
        Temporary = 2,
    }  // TableSpaceContents

    /// <summary>
    /// Specifies the status of a tablespace
    /// </summary>
    public enum TableSpaceStatus
    {
        Online = 0,
        Offline = 1,
        ReadOnly = 2,
    }  // TableSpaceStatus

    /// <summary>
    /// Specifies what a trigger is based on
    /// </summary>
    internal enum TriggerBasedOn
    {
        DML = 0,
        DDLOrEvent = 1,
    }  // TriggerBasedOn

    /// <summary>
    /// Specifies when a trigger fires
    /// </summary>
    public enum TriggerType
    {
        InsteadOf = 0,
        After = 1,
        Before = 2,
    }  // TriggerType

    /// <summary>
    /// Specifies the kind of table or view
    /// </summary>
    public enum Type
    {
        /// <summary>
        /// Inside this namespace, this enum's name takes precedence over System.Type even where
        /// System is imported. Code here that means the reflection type must write System.Type in
        /// full.
        /// </summary>
        RelationalType = 0,
        ObjectType = 1,
        XMLType = 2,
    }  // Type

    /// <summary>
    /// Specifies the part of a type for DDL
    /// </summary>
    public enum TypeDDLOption
    {
        Type = 0,
        Specification = 1,
        Body = 2,
    }  // TypeDDLOption

    /// <summary>
    /// Specifies the part of a type to drop
    /// </summary>
    internal enum TypeDropOption
    {
        Type = 0,
        Body = 1,
    }  // TypeDropOption

    /// <summary>
    /// Specifies the category of a data type
    /// </summary>
    internal enum TypeInfo
    {
        Character = 0,
        Numeric = 1,
        Date = 2,
        Long = 3,
        Lob = 4,
        Rowid = 5,
        Composite = 6,
        Reference = 7,
        Boolean = 8,
        XML = 9,
        Special = 10,
        Binary = 11,
        NotExists = 12,
        System = 13,
        NationalCharacter = 14,
    }  // TypeInfo

    /// <summary>
    /// Specifies the kind of database object
    /// </summary>
    public enum TypeOfDatabaseObject
    {
        /// <summary>
        /// Undefined is -1, and the other kinds run from 0 to 52 without gaps.
        /// </summary>
        Undefined = -1,
        ADDMTask = 0,
        AdvisorTaskAction = 1,
        AdvisorTaskExecution = 2,
        AdvisorTaskFinding = 3,
        AdvisorTaskParameter = 4,
        AdvisorTaskRec = 5,
        Assembly = 6,
        AWRSnapshot = 7,
        Column = 8,
        CollectionType = 9,
        Connection = 10,
        CheckConstraint = 11,
        DatabaseLink = 12,
        ForeignKeyConstraint = 13,
        Index = 14,
        IndexedColumn = 15,
        Function = 16,
        Procedure = 17,
        JavaClass = 18,
        ObjectAttribute = 19,
        ObjectMethod = 20,
        ObjectType = 21,
        ObjectTypeBody = 22,
        ObjectTable = 23,
        ObjectView = 24,
        Package = 25,
        PackageBody = 26,
        PackageMethod = 27,
        PrimaryKeyConstraint = 28,
        Profile = 29,
        Queue = 30,
        QueueTable = 31,
        Propagation = 32,
        Subscriber = 33,
        Transformation = 34,
        RefConstraint = 35,
        RelationalTable = 36,
        RelationalView = 37,
        Role = 38,
        Schema = 39,
        Sequence = 40,
        SQLStatement = 41,
        SQLTuningAdvisorTask = 42,
        Synonym = 43,
        Table = 44,
        TableSpace = 45,
        Trigger = 46,
        UniqueConstraint = 47,
        User = 48,
        View = 49,
        XmlSchema = 50,
        XmlTable = 51,
        XmlView = 52,
        PluggableDB = 53,
    }  // TypeOfDatabaseObject

    /// <summary>
    /// Specifies the kind of password verify function value
    /// </summary>
    public enum VerifyFunctionValueType
    {
        /// <summary>
        /// Ignore is 0, so an unset value type reads as Ignore.
        /// </summary>
        Ignore = 0,
        Function = 1,
        Null = 2,
        Default = 3,
    }  // VerifyFunctionValueType

    /// <summary>
    /// Specifies how an XML schema is deleted
    /// </summary>
    public enum XMLSchemaDeleteOption
    {
        /// <summary>
        /// The values start at 1, so a zeroed field holds no named option.
        /// </summary>
        DeleteRestrict = 1,
        DeleteInvalidate = 2,
        DeleteCascade = 3,
        DeleteCascadeForce = 4,
    }  // XMLSchemaDeleteOption

}  // Oracle.Management.Omo
