namespace OracleInternal.Common
{
  /// <summary>
  /// Each non-zero level is a distinct single bit, so levels can be OR-combined into one mask.
  /// Config uses bit 28, far from the low bits, so it never overlaps them.
  /// </summary>
  internal enum OracleTraceLevel
  {
    None = 0x00000000,
    Public = 0x00000001,
    Private = 0x00000002,
    Network = 0x00000004,
    Secure = 0x00000008,
    Config = 0x10000000
  }

  internal enum ParseMode
  {
    None              = 0,
    FirstParse        = 1,
    ReParseTnsNames   = 2
  } // enum ParseMode

  internal enum PoolerItemOwnership
  {
    Exclusive = 0,
    Shared    = 1
  } // enum PoolerItemOwnership

  /// <summary>
  /// Promotable is 0, so an unassigned field of this type reads as Promotable, not Local.
  /// </summary>
  internal enum PromotableTransaction
  {
    Promotable = 0,
    Local      = 1,
  }

  /// <summary>
  /// Codes are explicit and leave gaps, so they cannot be used as array indexes or walked as a
  /// range. They are also not listed in numeric order: BOL (252) sits among the 100s, and VECTOR
  /// (127) comes before NCO (122).
  /// </summary>
  internal enum SQLT
  {
    CHR = 1,
    NUM = 2,
    INT = 3,
    FLT = 4,
    STR = 5,
    VNU = 6,
    PDN = 7,
    LNG = 8,
    VCS = 9,
    NON = 10,
    RID = 11,
    DAT = 12,
    VBI = 15,
    BFLT = 21,
    BDBL = 22,
    BIN = 23,
    LBI = 24,
    UIN = 68,
    SLS = 91,
    LVC = 94,
    LVB = 95,
    AFC = 96,
    AVC = 97,
    IBFL = 100,   /* 100 SQL_BINARY_FLOAT */
    IBDL = 101,   /* 101 SQL_BINARY_DOUBLE */
    CUR = 102,    /* 102 */
    RDD = 104,    /* 104 ROWID descriptor */
    LAB = 105,    /* 105 Trusted Oracle SLABEL */
    OSL = 106,    /* 106 Trusted Oracle OSLABEL */
    BOL = 252,    /* 252 private type */

    // Types 108-112 for Oracle 8
    NTY = 108,    /* 108 named object type */
    INTY = 109,   /* 109 ANSI or implicit type; not yet supported */
    REF = 110,    /* 110 ref to a named object type */
    IREF = 111,   /* 111 ANSI or implicit ref; not yet supported */
    CLOB = 112,   /* 112 persistent lob (internal) */
    BLOB = 113,   /* 113 persistent lob (internal) */
    BFILEE = 114, /* 114 persistent lob (external) file type */
    CFILEE = 115, /* 115 persistent lob (external) clob file type */
    RSET = 116,   /* 116 Cursor (result set) */

    //Begin for ORT support

    JSON    = 119 /* JSON */,
    VECTOR  =  127 /* VECTOR */,

    NCO = 122,

    //End for ORT support

    VST = 155,          /* 155 OCI2 Table Type value */

    ODT = 156,          /* 156 OCI2 Opaque Type value */

    DTYSTAMP = 180, /* 180 OCI DateTime, seconds */

    DTYSTZ = 181, /* 181 OCI DateTime, seconds timezone */

    DTYIYM = 182,   /* 182 OCI INterval year to month */

    DTYIDS = 183,  /* 183 OCI INterval day to seconds */

    DATE           = 184,
    TIME           = 185,
    TIME_TZ        = 186,
    TIMESTAMP      = 187,
    TIMESTAMP_TZ   = 188,
    INTERVAL_YM    = 189,
    INTERVAL_DS    = 190,

    URID  = 208 /* Universal ROWID */,

    DTYSLTZ = 231 /* TimeStampTZ_LTZ */,
    TIMESTAMP_LTZ = 232 /* timestamp with local time zone */,
    PNTY = 241,                       /* PL/SQL named type */

    // aliases
    FILE  = BFILEE,
    CFILE = CFILEE,
    BFILE = BFILEE,
  } // enum SQLT

  /// <summary>
  /// Attribute IDs run from 1 to 16 with no gaps or duplicates. A new attribute needs the next
  /// unused number.
  /// </summary>
  internal static class SSOConstants
  {
      internal const int TOKEN_AUTH_ATTRIBUTE_ID = 1;
      internal const int DB_APP_ID_URI_ATTRIBUTE_ID = 2;
      internal const int PASSW_AUTH_ATTRIBUTE_ID = 3;
      internal const int CLIENT_ID_ATTRIBUTE_ID = 4;
      internal const int TENANT_ID_ATTRIBUTE_ID = 5;
      internal const int CLIENT_SECRET_ATTRIBUTE_ID = 6;
      internal const int CLIENT_CERTIFICATE_ATTRIBUTE_ID = 7;
      internal const int REDIRECT_URI_ATTRIBUTE_ID = 8;
      internal const int USERNAME_ATTRIBUTE_ID = 9;
      internal const int PASSW_ATTRIBUTE_ID = 10;
      internal const int TIMEOUT_ATTRIBUTE_ID = 11;
      internal const int NEW_CLIENT_SECRET_ATTRIBUTE_ID = 12;
      internal const int CONFIG_FILE_ATTRIBUTE_ID = 13;
      internal const int PROFILE_ATTRIBUTE_ID = 14;
      internal const int COMPARTMENT_ATTRIBUTE_ID = 15;
      internal const int DATABASE_ATTRIBUTE_ID = 16;
    }

  internal enum SecretProviderType
  {
    /// <summary>
    /// Null is 0, so a default value of this type is Null.
    /// </summary>
    Null,
    Azure,
    OCI,
    Base64,
    AWS,
    GCP
  }

  internal enum SessionType
  {
    Non_Proxy             = 0,
    Single_Session_Proxy  = 1,
    Two_Session_Proxy     = 2,
  }

  internal enum SqlStatementType
  {
    SELECT    = 0,
    DML       = 1,
    PLSQL     = 2,
    BULKCOPY  = 3,
    OTHERS    = 4,
  }

  internal enum UrlProviderRequestType
  {
    /// <summary>
    /// Numbering starts at 1, so default(UrlProviderRequestType) is 0, which is not a named member.
    /// </summary>
    ConnectInfo = 1,    // Request to Provide Connect Information when using CustomUrlProvider
    PasswInfo,          // Request to provide Password when using FileUrlProvider or CustomUrlProvider
    NestedPasswInfo     // Request to Provide nested encrypted password when using FileUrlProvider.
  }

  internal enum UrlProviderType
  {
    /// <summary>
    /// Members are numbered implicitly from 0 in declaration order, so inserting one shifts every
    /// later value.
    /// </summary>
    Standard,           // Using provided URL
    Azure,              // Using URL from Azure File
    OCI,                // Using URL from OCI File
    File,               // Using URL from DOTNET file            
    Secret_Azure,       // Using URL + Azure Secret
    Secret_OCI,         // Using URL + OCI Secret
    AWS,                // Using URL from AWS File
    Secret_AWS,         // Using URL + AWS Secret
    GCP,                // Using URL from GCP File
    Secret_GCP,         // Using URL + GCP Secret
  }
} // namespace OracleInternal.Common
