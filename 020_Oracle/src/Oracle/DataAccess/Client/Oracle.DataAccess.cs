namespace Oracle.DataAccess.Client {
    using System;
    using System.Runtime.InteropServices;
    using System.Data.Common;
    using System.Threading;
    using Oracle.DataAccess.Types;
    /// <summary>
    /// Open is 0, so a default-initialised value reads as Open.
    /// </summary>
    internal enum OraRefCursorState { // Enum SQLStates
        Open,
        Closed,
    }
    /// <summary>
    /// Numbering starts at 1, so a zero byte matches no member.
    /// </summary>
    internal enum OraSqlCS : byte { // Enum SQLcharacterSet
        SQLCS_IMPLICIT = 1, 
        SQLCS_NCHAR, 
        SQLCS_EXPLICIT, 
        SQLCS_FLEXIBLE, 
        SQLCS_LIT_NULL
    }
    internal enum OraType {
        //DataType and SQLType enumeration 
        ORA_CHARN = 1,   /*21,96 Fixed Length CHAR String*/
        ORA_NUMBER = 2,  /*2 Packed Decimal Numeric String*/
        ORA_SB1 = 3,     /*fall thru*/
        /// <summary>
        /// ORA_SB1, ORA_SB2 and ORA_SB4 all equal 3. A switch cannot list two of these names as
        /// separate cases, and ToString may return any of them.
        /// </summary>
        ORA_SB2 = 3,     /*fall thru*/
        ORA_SB4 = 3,     /*SQLT_INT 3 = ORA_SB signed integer*/
        ORA_FLOAT = 4,   /*array of float/double*/
        ORA_NULLSTR = 5, /*for data in correct null indicator */
        ORA_VARNUM = 6,  /*2,need to make it separate for now */
        ORA_LONG = 8,    /*LONG =26,94 VAR CHAR = 10,Cannot be Fetched,execute the OCI statement with the iters parameter set to 0,and then fetch data from the implicit result into defines that you supply*/
        ORA_VARCHAR = 9, /*9,95 VAR CHAR,LONG defined as vachar2s*/
        ORA_ROWID = 11,  /*11 Binary ROWID*/
        ORA_DATE = 12,   /*12,156 Date*/
        ORA_VARRAW = 15,
        ORA_IBFLOAT = 100,      /*IEEE 754 binary foat*/
        ORA_IBDOUBLE = 101,     /*IEEE 754 binary double*/
        ORA_RAW = 23,           /*23  A RAW string*/
        ORA_LONGRAW = 24,       /*24,95 LONGRAW =24,94 LONGRAW*/
        ORA_UINT = 68,          /*68  unsigned integer*/
        ORA_LONGVARCHAR = 94,   /*LONGVARCHAR LONG*/
        ORA_LONGVARRAW = 95,    /*LONGVARRAW LONGRAW*/
        ORA_CHAR = 96,          /*CHAR,CHARF,STRING*/
        ORA_CHARZ = 97,         /*CHARZ*/
        ORA_OCIRowid = 104,     /*104  ANSI Character Datatype for ROWID*/
        ORA_NDT = 108,          /*108  OCINM Named datatype*/
        ORA_OCIRef = 110,       /*110  OCI REF*/
        ORA_OCICLobLocator = 112,    /*112  OCICLobLocator*/
        ORA_OCIBLobLocator = 113,    /*113  OCIBLobLocator*/
        ORA_OCIBFileLocator = 114,   /*114  OCIBFileLocator*/
        ORA_OCIString = 155,    /*155  OCIString VARCHAR!*/
        ORA_OCIDate = 156,      /*156  OCIDate DATE*/
        ORA_RESULTSET = 116,    /*116  OCIResultSet. This value can only be used with OCIBindByPos() or OCIDefineByPos()*/
        ORA_TIME_TZ = 186,
        ORA_TIMESTAMP = 187,
        ORA_TIMESTAMP_TZ = 188,
        ORA_INTERVAL_YM = 189,
        ORA_INTERVAL_DS = 190,
        ORA_TIMESTAMP_LTZ = 232,
        /// <summary>
        /// Same value as ORA_NDT (108), so the two names cannot be told apart at run time.
        /// </summary>
        ORA_OCIXMLType = 108,

    }
    internal enum PrmEnumType {    // Enum PrmEnumType
        /// <summary>
        /// Numbering starts at 1, so default(PrmEnumType), which is 0, is not a named member.
        /// </summary>
        NOTSET = 1, 
        VALUE,      // Value is set
        DBTYPE,     // OracleDbType is set
        ORADBTYPE   // Oracletype is set
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct DacDef  // struct DacDef 
    {
        private    int Type;
        private    uint Length;
    }

    /// <summary>
    /// Members without a value continue from the previous one. CHR through DAT run 1 to 12, and
    /// TIME_TZ through INTERVAL_DS run 186 to 190, matching the OraType codes. Inserting a member
    /// shifts every number after it.
    /// </summary>
    internal enum SQLT {
        CHR = 1, 
        NUM,
        INT,
        FLT,
        STR,
        VNU,
        PDN,
        LNG,
        VCS,
        NON,
        RID,
        DAT,
        VBI = 15,
        BIN = 23,       /* binary data */
        LBI,
        UIN = 68,
        SLS = 91,
        LVC = 94,
        LVB,            /* LONG VARRAW */
        AFC,            /* CHAR */
        AVC,            /* CHARZ */
        IBFL = 100,
        IBDL,
        CUR = 102,      /* cursor type */
        RDD = 104,      /* rowid descriptor */
        LAB = 105,      /* label type */
        OSL = 106,      /* O space label type */
        NTY = 108,      /* named object type, a.k.a. user-defined type */
        REF = 110,      /* ref type */
        CLOB = 112,     /* character lob */
        BLOB,           /* binary lob */
        BFILEE,         /* binary file lob */
        CFILEE,         /* character file lob */
        RSET = 116,     /* result set type */
        NCO = 122,
        VST = 155,      /* OCI STRING type */
        ODT,            /* OCIDate type */
        /* datetimes and intervals */
        DATE = 184,         /* ANSI DATE */
        TIME,               /* TIME */
        TIME_TZ,            /* TIME WITH TIME ZONE */
        TIMESTAMP,          /* TIMESTAMP */
        TIMESTAMP_TZ,       /* TIMESTAMP WITH TIME ZONE */
        INTERVAL_YM,        /* INTERVAL YEAR TO MONTH */
        INTERVAL_DS,        /* INTERVAL DAY TO SECOND */
        TIMESTAMP_LTZ = 232,
        PNTY = 241,
        /// <summary>
        /// FILE and BFILE alias BFILEE (114), and CFILE aliases CFILEE (115); they add no new
        /// codes.
        /// </summary>
        FILE = BFILEE,  
        CFILE=CFILEE,
        BFILE=BFILEE
    }

    /// <include file="Oracle.DataAccess.Client.doc.xml" path='docs/Type[@name="OpoExecutionMode"]/*'/>
    internal enum OpoExecutionMode : uint {
        DEFAULT                 = 0x0,
        BATCH_MODE              = 0x1,
        EXACT_FETCH             = 0x2,
        KEEP_FETCH_STATE        = 0x4,
        STMT_SCROLLABLE_READONLY = 0x8,
        DESCRIBE_ONLY           = 0x10,
        COMMIT_ON_SUCCESS       = 0x20,
        NON_BLOCKING            = 0x40,
        BATCH_ERRORS            = 0x80,
        PARSE_ONLY              = 0x100,
        EXACT_FETCH_RESERVED_1  = 0x200,
        SHOW_DML_WARNINGS       = 0x400,
        EXEC_RESERVED_2         = 0x800,
        DESC_RESERVED_1         = 0x1000
    }

  /// <summary>
  /// Calendar is 0 and each later member counts up by one, so TimeZone is 17; inserting a member
  /// renumbers everything after it.
  /// </summary>
  internal enum OraGlobInfo {       /* Globalization Support enums */
         Calendar    = 0,
         ClientCharacterSet,  
         Comparison,
         Currency,
         DateFormat,
         DateLanguage,
         DualCurrency,
         IsoCurrency,
         Language,
         LengthSemantics,
         NCharConvExcp,
         NumericCharacters,
         NumericFormat,
         Sort,
         Territory,
         TimeStampFormat,
         TimeStampTZFormat,
         TimeZone
    }

    internal enum OraGlobType {
        None,
        Client,
        Thread,
        Session
    }

    /// <summary>
    /// Sequential layout with thirteen ints, so declaration order fixes each offset; for example,
    /// lobType sits at 44 and isUnicode at 48.
    /// </summary>
    internal struct LobProperties {
        internal int    isLocked;
        internal int    isInProgress;
        internal int    exists;
        internal int    isOpen;
        internal int    isInStreamingMode;
        internal int    isInBufferingMode;
        internal int    isTemporaryLob;
        internal int    isEmpty;
        internal int    isFreeBuffer;
        internal int    isEqual;
        internal int    isCached;
        internal int    lobType;
        internal int    isUnicode;     
    }

    internal enum OraLobType {
        TYPE_BFILE = 1,
        TYPE_BLOB = 2,
        TYPE_CLOB = 3,
        TYPE_NCLOB = 4
    } 

    internal enum OSAuthent {
        Neither = 0,
        ClientUser,
        ProxyUser
    }

    /// <include file="Oracle.DataAccess.Client.doc.xml" path='docs/Type[@name="FailoverEvent"]/*'/>
    public enum FailoverEvent {
        End   = 1, 
        Abort = 2, 
        Reauth = 4, 
        Begin = 8,
        Error = 16
     }

    /// <include file="Oracle.DataAccess.Client.doc.xml" path='docs/Type[@name="FailoverReturnCode"]/*'/>
    public enum FailoverReturnCode {
        Success = 0, 
        Retry = 25410
    }

    /// <include file="Oracle.DataAccess.Client.doc.xml" path='docs/Type[@name="OracleCollectionType"]/*'/>
    public enum OracleCollectionType {
        None = 0,

        /// <include file="Oracle.DataAccess.Client.doc.xml" path='docs/Field[@name="OracleCollectionType.PLSQLAssociativeArray"]/*'/>
        PLSQLAssociativeArray = 1
    }


    /// <include file="Oracle.DataAccess.Client.doc.xml" path='docs/Type[@name="OracleDbType"]/*'/>
    public enum OracleDbType {
        BFile = 101,
        Blob,
        Byte,
        Char,
        Clob,
        Date,
        Decimal,
        Double,
        Long,
        LongRaw,
        Int16,
        Int32,
        Int64,
        IntervalDS,
        IntervalYM,
        NClob,
        NChar,
        NVarchar2 = 119,
        Raw,
        RefCursor,
        Single,
        TimeStamp,
        TimeStampLTZ,
        TimeStampTZ,
        Varchar2,
	    XmlType,
        Array,
        Object,
        Ref,
        BinaryDouble,
        BinaryFloat,
        Boolean
    }


    /// <include file="Oracle.DataAccess.Client.doc.xml" path='docs/Type[@name="OracleFailoverEventHandler"]/*'/>
    public delegate FailoverReturnCode OracleFailoverEventHandler(object sender, OracleFailoverEventArgs eventArgs);
    
    
    /// <summary>
    /// A delegate passed to native code as a function pointer must stay referenced from managed
    /// code for as long as native code may call it; otherwise the garbage collector can reclaim it.
    /// </summary>
    internal delegate int OraFailoverCallback_FPtr (
        System.IntPtr svchp, 
        System.IntPtr envhp, 
        System.IntPtr fo_ctx, 
        int fo_type, 
        int fo_event
   );
   
    /// <include file="Oracle.DataAccess.Client.doc.xml" path='docs/Type[@name="OracleInfoMessageEventHandler"]/*'/>
    public delegate void OracleInfoMessageEventHandler(object sender, OracleInfoMessageEventArgs eventArgs);


    /// <include file="Oracle.DataAccess.Client.doc.xml" path='docs/Type[@name="OracleParameterStatus"]/*'/>
    public enum OracleParameterStatus {
        Success        = 0,
        NullFetched    = 1,
        NullInsert     = 2,
        Truncation     = 3
    }
    
    /// <include file="Oracle.DataAccess.Client.doc.xml" path='docs/Type[@name="OracleRowUpdatedEventHandler"]/*'/>
    public delegate void OracleRowUpdatedEventHandler(object sender, OracleRowUpdatedEventArgs e);


    /// <include file="Oracle.DataAccess.Client.doc.xml" path='docs/Type[@name="OracleRowUpdatingEventHandler"]/*'/>
    public delegate void OracleRowUpdatingEventHandler(object sender, OracleRowUpdatingEventArgs e);


    /// <include file="Oracle.DataAccess.Client.doc.xml" path='docs/Type[@name="OracleXmlCommandType"]/*'/>
    public enum OracleXmlCommandType {
        None   = 0,
        Query  = 1,
        Insert = 2,
        Update = 3,
        Delete = 4
    }

    internal enum ConCache {
        MaxSqlCount = 1, 
        MaxErrCount = 20
    }

internal enum DBAPrivType {
  //0=OCI_DEFAULT
  //2=OCI_SYSDBA
  //4=OCI_SYSOPER
  DEFAULT = 0, 
  SYSDBA = 2,
  SYSOPER = 4
}   

} // end of Oracle.DataAccess.Client namespace

namespace Oracle.DataAccess.Types {
    using System;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.EnterpriseServices;
    using System.Threading;
    using Oracle.DataAccess.Client;

    /// <summary>
    /// Values are explicit and out of order: TSType_TSZ (5) falls numerically between TSType_TS (3)
    /// and TSType_TSL (7).
    /// </summary>
    internal enum TimeStampType {
        TSType_TS = 3, 
        TSType_TSL = 7, 
        TSType_TSZ = 5
    }

    internal enum CompareNullEnum {
        BothNull = 0,
        FirstNullOnly =1, 
        /// <summary>
        /// BothNotNull equals FirstNullOnly | SecondNullOnly (1 | 16 = 17), so the four values are
        /// the four combinations of bits 0 and 4.
        /// </summary>
        SecondNullOnly =16,
        BothNotNull =17
    }

    internal enum NumberType {
        DecType_INT = 1,
        DecType_REAL,
        DecType_PINF,
        DecType_NINF
    }

    /// <summary>
    /// Explicit layout places m_ym and m_ds both at offset 0, so writing one changes the other's
    /// bytes. IDSCtx holds five ints (20 bytes), which is why m_type starts at offset 20, just past
    /// the larger member.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct OpoITLValCtx { // struct Opo_IntervalVal
        [FieldOffset(0)]
        internal IYMCtx m_ym;
        
        [FieldOffset(0)]
        internal IDSCtx m_ds;

        [FieldOffset(20)]
        internal byte m_type;

        /// <summary>
        /// Offset 21 is odd, so m_regid is an unaligned short; moving it or m_type shifts every
        /// byte that follows the overlaid interval values.
        /// </summary>
        [FieldOffset(21)]
        internal short m_regid;
    }


    internal struct IYMCtx {  // struct IntervalYeaMon
        internal int m_years;
        internal int m_months;
    }

    internal struct IDSCtx { // struct IntervalDaySecond
        internal int m_days;
        internal int m_hours;
        internal int m_minutes;
        internal int m_seconds;
        internal int m_fSeconds;
    }

    /// <summary>
    /// Default sequential layout aligns each field to its size. m_fSecond starts at offset 8 after
    /// one pad byte, and m_regid starts at 16. OpoDatValCtx declares the same fields in the same
    /// order, so it has this same layout.
    /// </summary>
    internal struct OpoTSValCtx { // struct  Opo_TSVal {
        internal short  m_year;
        internal byte  m_month;
        internal byte  m_day;
        internal byte  m_hour;
        internal byte  m_minute;
        internal byte  m_second;
        internal int  m_fSecond;
        internal sbyte  m_tzHour;
        internal sbyte  m_tzMinute;
        internal byte  m_type;
        internal short  m_regid;
    }

    internal struct OpoDatValCtx { // struct Opo_DatVal
        internal short m_year;
        internal byte m_month;
        internal byte m_day;
        internal byte m_hour;
        internal byte m_minute;
        internal byte m_second;
        internal int m_fSecond;
        internal sbyte m_tzHour;
        internal sbyte m_tzMinute;
        internal byte m_type;
        internal short m_regid;
    }


    internal interface INullable {
        
         bool IsNull {            
            get;
         }
    
    }
    
    internal struct OpoXmlStreamReadParamList{
    // The following indicate the offsets from the beginning of the read/write stream
        internal long dst_offset;
        internal long  inAmount;
        internal long  outAmount;
        internal long newPosition;
        internal long numBytes;
        internal int  bOverflow; // TRUE and FALSE as specified in Opodfn.h
    }
    
        internal struct OpoXmlTypeValCtx{
        internal int isSchemaBased;
        internal int isFragment;
        internal int isEmpty;
    }
    
    internal struct TZInfo {
        internal int m_tzHours;
        internal int m_tzMinutes;
        internal TZInfo(int tzHours, int tzMinutes) {
            m_tzHours = tzHours;
            m_tzMinutes = tzMinutes;
        }
    }


} // end of Oracle.DataAccess.Types namespace
