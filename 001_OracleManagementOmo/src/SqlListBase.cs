using System;
using System.Text;

namespace Oracle.Management.Omo {
/// <summary>
/// Defines a SQL list base object.
/// </summary>
  public abstract class SqlListBase {

    /// <summary>
    /// New Line character.
    /// </summary>
    public const string NEWLINEONLY = "\n";
    /// <summary>
    /// Tab character.
    /// </summary>
    public const string TABMARK = "<TAB>";
    /// <summary>
    /// Tab character.
    /// </summary>
    public const string TAB = "\t";
    /// <summary>
    /// New Line character.
    /// </summary>
    public const string NEWLINE = "\r\n";
    /// <summary>
    /// OR
    /// </summary>
    public const string OR = "OR";
    /// <summary>
    /// Forward slash /
    /// </summary>
    public const string FORWARDSLASH = "/";
    /// <summary>
    /// Single quote 
    /// </summary>
    public const string SINGQUOTE = "\'";
    /// <summary>
    /// AND
    /// </summary>
    public const string AND = "AND";
    /// <summary>
    /// Equal operator in a where clause
    /// </summary>
    public const string EQUALOPER = "=";
    /// <summary>
    /// Not equal operator in a where clause
    /// </summary>
    internal const string NOTEQUALOPER = "!=";
    /// <summary>
    /// Where clause owner element
    /// </summary>
    protected internal const string OWNER = "OWNER";
    /// <summary>
    /// Where clause table name element
    /// </summary>
    protected internal const string TABLE_NAME = "TABLE_NAME";
    /// <summary>
    /// Where clause column name element
    /// </summary>
    protected internal const string COLUMN_NAME = "COLUMN_NAME";
    /// <summary>
    /// Last DDL time.
    /// </summary>
    protected internal const string LAST_DDL_TIME = "LAST_DDL_TIME";
    /// <summary>
    /// Created time.
    /// </summary>
    protected internal const string CREATED = "CREATED";
    /// <summary>
    /// Tablespace name.
    /// </summary>
    protected internal const string TABLESPACE_NAME = "TABLESPACE_NAME";
    /// <summary>
    /// Tablespace
    /// </summary>
    protected internal const string TABLESPACE = "TABLESPACE";
    /// <summary>
    /// YES
    /// </summary>
    public const string YES = "YES";
    /// <summary>
    /// NO
    /// </summary>
    public const string NO = "NO";
    /// <summary>
    /// Dot operator
    /// </summary>
    public const string DOT = ".";
    /// <summary>
    /// " "
    /// </summary>
    public const string SPACE = " ";
    /// <summary>
    /// "("
    /// </summary>
    public const string OPENBRACKET = "(";
    /// <summary>
    /// ")"
    /// </summary>
    public const string CLOSEBRACKET = ")";
    /// <summary>
    /// Comma operator
    /// </summary>
    public const string COMMA = ",";
    /// <summary>
    /// Quote
    /// </summary>
    public const string QUOTE = "\"";
    /// <summary>
    ///"\".\""
    /// </summary>
    public const string QUOTE_DOT_QUOTE = "\".\"";
    /// <summary>
    /// CREATE
    /// </summary>
    protected internal const string CREATE = "CREATE";
    /// <summary>
    /// DROP
    /// </summary>
    protected internal const string DROP = "DROP";
    /// <summary>
    /// ALTER
    /// </summary>
    protected internal const string ALTER = "ALTER";
    /// <summary>
    /// MODIFY
    /// </summary>
    protected internal const string MODIFY = "MODIFY";
    /// <summary>
    /// ON
    /// </summary>
    protected internal const string ON = "ON";
    /// <summary>
    /// ADD
    /// </summary>
    protected internal const string ADD = "ADD";
    /// <summary>
    /// NOT
    /// </summary>
    protected internal const string NOT = "NOT";
    /// <summary>
    /// ":="
    /// </summary>
    protected internal const string ASSIGNMENTOPER = ":=";
    /// <summary>
    /// TRUE
    /// </summary>
    protected internal const string TRUE = "TRUE";
    /// <summary>
    /// FALSE
    /// </summary>
    protected internal const string FALSE = "FALSE";
    /// <summary>
    /// "@"
    /// </summary>
    public const string AtTheRate = "@";
    /// <summary>
    /// Used as a tab replacement in the SQL buffer to display the SQL text in the SQL editor gracefully.
    /// </summary>
    protected internal const string TabReplacement = "  ";
    /// <summary>
    /// AUTHID
    /// </summary>
    protected internal const string AUTHID = "AUTHID";
    /// <summary>
    /// CURRENT_USER
    /// </summary>
    protected internal const string CURRENTUSER = "CURRENT_USER" ;
    /// <summary>
    /// DEFINER
    /// </summary>
    protected internal const string DEFINER = "DEFINER";
    /// <summary>
    /// AS
    /// </summary>
    protected internal const string AS = "AS";
    /// <summary>
    /// OBJECT
    /// </summary>
    protected internal const string OBJECT = "OBJECT";
    /// <summary>
    /// INSTANTIABLE
    /// </summary>
    protected internal const string INSTANTIABLE = "INSTANTIABLE";
    /// <summary>
    /// FINAL
    /// </summary>
    protected internal const string FINAL = "FINAL";
    /// <summary>
    /// REPLACE
    /// </summary>
    protected internal const string REPLACE = "REPLACE";
    /// <summary>
    /// ATTRIBUTE
    /// </summary>
    protected internal const string ATTRIBUTE = "ATTRIBUTE";
    /// <summary>
    /// RETURN
    /// </summary>
    protected internal const string RETURN = "RETURN";
    /// <summary>
    /// NULL
    /// </summary>
    protected internal const string NULL = "NULL";
    /// <summary>
    /// Semicolon 
    /// </summary>
    protected internal const string SEMICOLON = ";";
    /// <summary>
    /// TYPE
    /// </summary>
    public const string TYPE = "TYPE";
    /// <summary>
    /// UNDER
    /// </summary>
    protected internal const string UNDER = "UNDER";
    /// <summary>
    /// IS
    /// </summary>
    protected internal const string IS = "IS";
    /// <summary>
    /// BODY
    /// </summary>
    public const string BODY = "BODY";
    /// <summary>
    /// BEGIN
    /// </summary>
    protected internal const string BEGIN = "BEGIN";
    /// <summary>
    /// END
    /// </summary>
    protected internal const string END = "END";
    /// <summary>
    /// OVERRIDING
    /// </summary>
    protected internal const string OVERRIDING = "OVERRIDING";
    /// <summary>
    /// FUNCTION
    /// </summary>
    public const string FUNCTION = "FUNCTION";
    /// <summary>
    /// PROCEDURE
    /// </summary>
    public const string PROCEDURE = "PROCEDURE";
    /// <summary>
    /// MAP
    /// </summary>
    protected internal const string MAP = "MAP";
    /// <summary>
    /// ORDER
    /// </summary>
    protected internal const string ORDER = "ORDER";
    /// <summary>
    /// CONSTRUCTOR
    /// </summary>
    protected internal const string CONSTRUCTOR = "CONSTRUCTOR";
    /// <summary>
    /// SELF
    /// </summary>
    protected internal const string SELF = "SELF";
    /// <summary>
    /// RESULT
    /// </summary>
    protected internal const string RESULT = "RESULT";
    /// <summary>
    /// MEMBER
    /// </summary>
    protected internal const string MEMBER = "MEMBER";
    /// <summary>
    /// STATIC
    /// </summary>
    protected internal const string STATIC = "STATIC";
    /// <summary>
    /// OR REPLACE
    /// </summary>
    protected internal const string ORREPLACE = "OR REPLACE";
    /// <summary>
    /// OF
    /// </summary>
    protected internal const string OF = "OF";
    /// <summary>
    /// VARYING ARRAY
    /// </summary>
    protected internal const string VARRAY = "VARYING ARRAY";
    /// <summary>
    /// TABLE
    /// </summary>
    public const string TABLE = "TABLE";
    /// <summary>
    /// LIMIT
    /// </summary>
    protected internal const string LIMIT = "LIMIT";
    /// <summary>
    /// ELEMENT
    /// </summary>
    protected internal const string ELEMENT = "ELEMENT";
    /// <summary>
    /// COMPILE
    /// </summary>
    protected internal const string COMPILE = "COMPILE";
    /// <summary>
    /// TRIGGER
    /// </summary>
    public const string TRIGGER = "TRIGGER";
    /// <summary>
    /// FOR
    /// </summary>
    protected internal const string FOR = "FOR";
    /// <summary>
    /// EACH
    /// </summary>
    protected internal const string EACH = "EACH";
    /// <summary>
    /// ROW
    /// </summary>
    protected internal const string ROW = "ROW";
    /// <summary>
    /// REFERENCING
    /// </summary>
    protected internal const string REFERENCING = "REFERENCING";
    /// <summary>
    /// DATABASE
    /// </summary>
    protected internal const string DATABASE = "DATABASE";
    /// <summary>
    /// WHEN
    /// </summary>
    protected internal const string WHEN = "WHEN";
    /// <summary>
    /// SCHEMA
    /// </summary>
    protected internal const string SCHEMA = "SCHEMA";
    /// <summary>
    /// DECLARE
    /// </summary>
    protected internal const string DECLARE = "DECLARE";
    /// <summary>
    /// ENABLE
    /// </summary>
    public const string ENABLE = "ENABLE";
    /// <summary>
    /// DISABLE
    /// </summary>
    public const string DISABLE = "DISABLE";
    /// <summary>
    /// AUTHID DEFINER
    /// </summary>
    protected internal const string INVOKERCLAUSEDEFINER = "AUTHID DEFINER";
    /// <summary>
    /// AUTHID CURRENT_USER
    /// </summary>
    protected internal const string INVOKERCLAUSECURRENTUSER = "AUTHID CURRENT_USER";
    /// <summary>
    /// RETURN NULL;
    /// </summary>
    protected internal const string RETURNNULL = "RETURN NULL;";
    /// <summary>
    /// NULL;
    /// </summary>
    protected internal const string NULLSTMT = "NULL;";
    /// <summary>
    /// PIPELINED
    /// </summary>
    protected internal const string PIPELINED = "PIPELINED";
    /// <summary>
    /// PIPE ROW(NULL);
    /// </summary>
    protected internal const string RETURNPIPELINE = "PIPE ROW(NULL);";
    /// <summary>
    /// subprogram.
    /// </summary>
    protected internal const string subprogram = "subprogram";
    /// <summary>
    /// method
    /// </summary>
    protected internal const string method = "method";
    /// <summary>
    /// DEFAULT
    /// </summary>
    protected internal const string DEFAULT = "DEFAULT";
    /// <summary>
    /// PACKAGE
    /// </summary>
    public const string PACKAGE = "PACKAGE";
    /// <summary>
    /// PACKAGE BODY
    /// </summary>
    protected internal const string PACKAGE_BODY = "PACKAGE BODY";
    /// <summary>
    /// SPECIFICATION
    /// </summary>
    protected internal const string SPECIFICATION = "SPECIFICATION";
    /// <summary>
    /// Sequence.
    /// </summary>
    public const string SEQUENCE = "SEQUENCE";
    /// <summary>
    /// START WITH
    /// </summary>
    protected internal const string STARTWITH = "START WITH";
    /// <summary>
    /// CACHE
    /// </summary>
    protected internal const string CACHE = "CACHE";
    /// <summary>
    /// NOCACHE
    /// </summary>
    protected internal const string NOCACHE = "NOCACHE";
    /// <summary>
    /// MINVALUE
    /// </summary>
    protected internal const string MINVALUE = "MINVALUE";
    /// <summary>
    /// MAXVALUE
    /// </summary>
    protected internal const string MAXVALUE = "MAXVALUE";
    /// <summary>
    /// INCREMENT BY
    /// </summary>
    protected internal const string INCREMENTBY = "INCREMENT BY";
    /// <summary>
    /// CYCLE
    /// </summary>
    protected internal const string CYCLE = "CYCLE";
    /// <summary>
    /// NOCYCLE
    /// </summary>
    protected internal const string NOCYCLE = "NOCYCLE";
    /// <summary>
    /// ORDER
    /// </summary>
    protected internal const string SEQUENCEORDER = "ORDER";
    /// <summary>
    /// NOORDER
    /// </summary>
    protected internal const string SEQUENCENOORDER = "NOORDER";
    /// <summary>
    /// SYNONYM
    /// </summary>
    public const string SYNONYM = "SYNONYM";
    /// <summary>
    /// VIEW
    /// </summary>
    public const string VIEW = "VIEW";
    /// <summary>
    ///XMLSCHEMA
    /// </summary>
    protected internal const string XMLSCHEMA = "XMLSCHEMA";
    /// <summary>
    /// WITH OBJECT IDENTIFIER
    /// </summary>
    protected internal const string WITHOBJECTIDENTIFIER = "WITH OBJECT IDENTIFIER";
    /// <summary>
    ///WITH CHECK OPTION
    /// </summary>
    protected internal const string WITHCHECKOPTION = "WITH CHECK OPTION";
    /// <summary>
    /// WITH READ ONLY
    /// </summary>
    protected internal const string WITHREADONLY = "WITH READ ONLY";
    /// <summary>
    /// INDEX
    /// </summary>
    protected internal const string INDEX = "INDEX";
    /// <summary>
    /// UNIQUE
    /// </summary>
    protected internal const string UNIQUE = "UNIQUE";
    /// <summary>
    /// BITMAP
    /// </summary>
    protected internal const string BITMAP = "BITMAP";
    /// <summary>
    /// REVERSE
    /// </summary>
    protected internal const string REVERSE = "REVERSE";
    /// <summary>
    /// NOREVERSE
    /// </summary>
    protected internal const string NOREVERSE = "NOREVERSE";
    /// <summary>
    /// DESC
    /// </summary>
    protected internal const string DESC = "DESC";
    /// <summary>
    /// REBUILD
    /// </summary>
    protected internal const string REBUILD = "REBUILD";
    /// <summary>
    /// RENAME TO
    /// </summary>
    protected internal const string RENAMETO = "RENAME TO";
    /// <summary>
    /// CONSTRAINT
    /// </summary>
    protected internal const string CONSTRAINT = "CONSTRAINT";
    /// <summary>
    /// CHECK
    /// </summary>
    protected internal const string CHECK = "CHECK";
    /// <summary>
    /// PRIMARY KEY
    /// </summary>
    protected internal const string PRIMARYKEY = "PRIMARY KEY";
    /// <summary>
    /// FOREIGN KEY
    /// </summary>
    protected internal const string FOREIGNEKEY = "FOREIGN KEY";
    /// <summary>
    /// REFERENCES
    /// </summary>
    protected internal const string REFERENCES = "REFERENCES";
    /// <summary>
    /// SCOPE FOR
    /// </summary>
    protected internal const string SCOPEFOR = "SCOPE FOR";
    /// <summary>
    /// REF
    /// </summary>
    protected internal const string REF = "REF";
    /// <summary>
    /// WITH ROWID
    /// </summary>
    protected internal const string WITHROWID = "WITH ROWID";
    /// <summary>
    /// USING INDEX
    /// </summary>
    protected internal const string USINGINDEX = "USING INDEX";
    /// <summary>
    /// ON DELETE CASCADE
    /// </summary>
    protected internal const string ONDELETECASCADE = "ON DELETE CASCADE";
    /// <summary>
    /// ON DELETE SET NULL
    /// </summary>
    protected internal const string ONDELETESETNULL = "ON DELETE SET NULL";
    /// <summary>
    /// DEFERRABLE
    /// </summary>
    protected internal const string DEFERRABLE = "DEFERRABLE";
    /// <summary>
    /// DEFERRED
    /// </summary>
    protected internal const string DEFERRED = "DEFERRED";
    /// <summary>
    /// VALIDATE
    /// </summary>
    protected internal const string VALIDATE = "VALIDATE";
    /// <summary>
    /// NOVALIDATE
    /// </summary>
    protected internal const string NOVALIDATE = "NOVALIDATE";
    /// <summary>
    /// TO
    /// </summary>
    protected internal const string TO = "TO";
    /// <summary>
    /// INITIALLY
    /// </summary>
    protected internal const string INITIALLY = "INITIALLY";
    /// <summary>
    /// IMMEDIATE
    /// </summary>
    protected internal const string IMMEDIATE = "IMMEDIATE";
    /// <summary>
    /// FORCE
    /// </summary>
    protected internal const string FORCE = "FORCE";
    /// <summary>
    /// NOFORCE
    /// </summary>
    protected internal const string NOFORCE = "NOFORCE";
    /// <summary>
    /// SYS.XMLTYPE
    /// </summary>
    protected internal const string SYSXMLTYPE = "SYS.XMLTYPE";
    /// <summary>
    /// RENAME
    /// </summary>
    protected internal const string RENAME = "RENAME";
    /// <summary>
    /// COLUMN
    /// </summary>
    public const string COLUMN = "COLUMN";
    /// <summary>
    /// PUBLIC
    /// </summary>
    protected internal const string PUBLIC = "PUBLIC";
    /// <summary>
    /// ROLE
    /// </summary>
    protected internal const string ROLE = "ROLE";
    /// <summary>
    /// IDENTIFIED
    /// </summary>
    protected internal const string IDENTIFIED = "IDENTIFIED";
    /// <summary>
    /// EXTERNALLY
    /// </summary>
    protected internal const string EXTERNALLY = "EXTERNALLY";
    /// <summary>
    /// GLOBALLY
    /// </summary>
    protected internal const string GLOBALLY = "GLOBALLY";
    /// <summary>
    /// BY
    /// </summary>
    protected internal const string BY = "BY";
    /// <summary>
    /// USER
    /// </summary>
    protected internal const string USER = "USER";
    /// <summary>
    /// TEMPORARY
    /// </summary>
    protected internal const string TEMPORARY = "TEMPORARY";
    /// <summary>
    /// PROFILE
    /// </summary>
    protected internal const string PROFILE = "PROFILE";
    /// <summary>
    /// ACCOUNT
    /// </summary>
    protected internal const string ACCOUNT = "ACCOUNT";
    /// <summary>
    /// LOCK
    /// </summary>
    protected internal const string LOCK = "LOCK";
    /// <summary>
    /// UNLOCK
    /// </summary>
    protected internal const string UNLOCK = "UNLOCK";
    /// <summary>
    /// QUOTA
    /// </summary>
    protected internal const string QUOTA = "QUOTA";
    /// <summary>
    /// UNLIMITED
    /// </summary>
    protected internal const string UNLIMITED = "UNLIMITED";
    /// <summary>
    /// PASSWORD
    /// </summary>
    protected internal const string PASSWORD = "PASSWORD";
    /// <summary>
    /// EXPIRE
    /// </summary>
    protected internal const string EXPIRE = "EXPIRE";
    /// <summary>
    /// 0
    /// </summary>
    protected internal const string ZERO = "0";
    /// <summary>
    /// K
    /// </summary>
    protected internal const string K = "K";
    /// <summary>
    /// M
    /// </summary>
    protected internal const string M = "M";
    /// <summary>
    /// *******
    /// </summary>
    protected internal const string FIXEDPASSWORD = "*******";
    /// <summary>
    /// GRANT
    /// </summary>
    public const string GRANT = "GRANT";
    /// <summary>
    /// REVOKE	
    /// </summary>
    public const string REVOKE = "REVOKE";
    /// <summary>
    /// FROM
    /// </summary>
    public const string FROM = "FROM";
    /// <summary>
    /// WITH ADMIN OPTION
    /// </summary>
    public const string WITHADMINOPTION = "WITH ADMIN OPTION";
    /// <summary>
    /// WITH GRANT OPTION
    /// </summary>
    public const string WITHGRANTOPTION = "WITH GRANT OPTION";
    /// <summary>
    /// <WHERECLAUSE>
    /// </summary>
    protected internal const string WhereClsMarker = "<WHERECLAUSE>";
    /// <summary>
    /// View name
    /// </summary>
    protected internal const string VIEW_NAME = "VIEW_NAME";
    /// <summary>
    /// SYS
    /// </summary>
    protected internal const string SYS = "SYS";
    /// <summary>
    /// Name
    /// </summary>
    protected internal const string Name = "Name";
    /// <summary>
    /// IOT_NAME
    /// </summary>
    protected internal const string IOTNAME = "IOT_NAME";
    /// <summary>
    /// Session
    /// </summary>
    protected internal const string SESSION = "SESSION";
    /// <summary>
    /// REUSE SETTINGS
    /// </summary>
    protected internal const string REUSESETTINGS = "REUSE SETTINGS";
    /// <summary>
    /// PLSCOPE_SETTINGS
    /// </summary>
    protected internal const string PLSCOPESETTINGS = "PLSCOPE_SETTINGS";
    /// <summary>
    /// PLSQLCCFLAGS
    /// </summary>
    protected internal const string PLSQLCCFLAGS = "PLSQL_CCFLAGS";
    /// <summary>
    /// PLSQL_CODE_TYPE
    /// </summary>
    protected internal const string PLSQLCODETYPE = "PLSQL_CODE_TYPE";
    /// <summary>
    /// PLSQL_WARNINGS
    /// </summary>
    protected internal const string PLSQLWARNINGS = "PLSQL_WARNINGS";
    /// <summary>
    /// :
    /// </summary>
    protected internal const string COLUMNOPER = ":";
    /// <summary>
    /// ALL
    /// </summary>
    protected internal const string ALL = "ALL";
    /// <summary>
    /// INFORMATIONAL
    /// </summary>
    protected internal const string INFORMATIONAL = "INFORMATIONAL";
    /// <summary>
    /// SEVERE
    /// </summary>
    protected internal const string SEVERE = "SEVERE";
    /// <summary>
    /// PERFORMANCE
    /// </summary>
    protected internal const string PERFORMANCE = "PERFORMANCE";
    /// <summary>
    /// PLSQL_OPTIMIZE_LEVEL
    /// </summary>
    protected internal const string PLSQLOPTIMIZELEVEL = "PLSQL_OPTIMIZE_LEVEL";
    /// <summary>
    /// NLS_LENGTH_SEMANTICS
    /// </summary>
    protected internal const string NLSLENGTHSEMANTICS = "NLS_LENGTH_SEMANTICS";
    /// <summary>
    /// DEBUG
    /// </summary>
    protected internal const string DEBUG = "DEBUG";
    /// <summary>
    /// PLSQL_DEBUG
    /// </summary>
    protected internal const string PLSQLDEBUG = "PLSQL_DEBUG";
    /// <summary>
    /// SET
    /// </summary>
    protected internal const string SET = "SET";
    /// <summary>
    /// NAME
    /// </summary>
    protected internal const string NAME = "NAME";
    /// <summary>
    /// NONE
    /// </summary>
    public const string NONE = "NONE";
    /// <summary>
    /// ERROR
    /// </summary>
    public const string ERROR = "ERROR";
    /// <summary>
    /// NATIVE
    /// </summary>
    public const string NATIVE = "NATIVE";
    /// <summary>
    /// INTERPRETED
    /// </summary>
    public const string INTERPRETED = "INTERPRETED";
    /// <summary>
    /// BYTE
    /// </summary>
    public const string BYTE = "BYTE";
    /// <summary>
    /// CHAR
    /// </summary>
	public const string CHAR = "CHAR";
    /// <summary>
    /// = '
    /// </summary>
    public const string EQUALWITHSPACEANDSINGQUOTE = " = '";
    /// <summary>
    /// Space character.
    /// </summary>
    public const char SPACECHAR = ' ';
    /// <summary>
    /// DESTINATION
    /// </summary>
    protected internal const string DESTINATION = "DESTINATION";
    /// <summary>
    /// START_DATE
    /// </summary>
    protected internal const string START_DATE = "START_DATE";
    /// <summary>
    /// START_TIME
    /// </summary>
    protected internal const string START_TIME = "START_TIME";
    /// <summary>
    /// PROPAGATION_WINDOW
    /// </summary>
    protected internal const string PROPAGATION_WINDOW = "PROPAGATION_WINDOW";
    /// <summary>
    /// NEXT_TIME
    /// </summary>
    protected internal const string NEXT_TIME = "NEXT_TIME";
    /// <summary>
    /// LATENCY
    /// </summary>
    protected internal const string LATENCY = "LATENCY";
    /// <summary>
    /// SCHEDULE_DISABLED
    /// </summary>
    protected internal const string SCHEDULE_DISABLED = "SCHEDULE_DISABLED";
    /// <summary>
    /// QUEUE_TYPE
    /// </summary>
    internal const string QUEUE_TYPE = "QUEUE_TYPE";
    /// <summary>
    /// NORMAL_QUEUE
    /// </summary>
    internal const string NORMAL_QUEUE = "NORMAL_QUEUE";
    /// <summary>
    /// QUEUE_TABLE
    /// </summary>
    internal const string QUEUE_TABLE = "QUEUE_TABLE";
    /// <summary>
    /// MAX_RETRIES
    /// </summary>
    internal const string MAX_RETRIES = "MAX_RETRIES";
    /// <summary>
    /// RETENTION
    /// </summary>
    internal const string RETENTION = "RETENTION";
    /// <summary>
    /// RETRY_DELAY
    /// </summary>
    internal const string RETRY_DELAY = "RETRY_DELAY";
    /// <summary>
    /// ENQUEUE_ENABLED
    /// </summary>
    internal const string ENQUEUE_ENABLED = "ENQUEUE_ENABLED";
    /// <summary>
    /// DEQUEUE_ENABLED
    /// </summary>
    internal const string DEQUEUE_ENABLED = "DEQUEUE_ENABLED";
    /// <summary>
    /// USER_COMMENT
    /// </summary>
    internal const string USER_COMMENT = "USER_COMMENT";
    /// <summary>
    /// FOREVER
    /// </summary>
    internal const string FOREVER = "FOREVER";
    /// <summary>
    /// CONSUMER_NAME
    /// </summary>
    internal const string CONSUMER_NAME = "CONSUMER_NAME";
    /// <summary>
    /// TRANSFORMATION
    /// </summary>
    internal const string TRANSFORMATION = "TRANSFORMATION";
    /// <summary>
    /// ADDRESS
    /// </summary>
    internal const string ADDRESS = "ADDRESS";
    /// <summary>
    /// PROTOCOL
    /// </summary>
    internal const string PROTOCOL = "PROTOCOL";
    /// <summary>
    /// DELIVERY_MODE
    /// </summary>
    internal const string DELIVERY_MODE = "DELIVERY_MODE";
    /// <summary>
    /// QUEUE_TO_QUEUE
    /// </summary>
    internal const string QUEUE_TO_QUEUE = "QUEUE_TO_QUEUE";
    /// <summary>
    /// VARIANT
    /// </summary>
    internal const string VARIANT = "VARIANT";
    /// <summary>
    /// RAW
    /// </summary>
    internal const string RAW = "RAW";
    /// <summary>
    /// OBJECT_TYPE
    /// </summary>
    internal const string OBJECT_TYPE = "OBJECT_TYPE";
    /// <summary>
    /// SORT_ORDER
    /// </summary>
    internal const string SORT_ORDER = "SORT_ORDER";
    /// <summary>
    /// PRIORITY
    /// </summary>
    internal const string PRIORITY = "PRIORITY";
    /// <summary>
    /// ENQUEUE_TIME
    /// </summary>
    internal const string ENQUEUE_TIME = "ENQUEUE_TIME";
    /// <summary>
    /// COMMIT_TIME
    /// </summary>
    internal const string COMMIT_TIME = "COMMIT_TIME";
    /// <summary>
    /// ENQUEUE_TIME, PRIORITY
    /// </summary>
    internal const string EP = "ENQUEUE_TIME, PRIORITY";
    /// <summary>
    /// PRIORITY, ENQUEUE_TIME 
    /// </summary>
    internal const string PE = "PRIORITY, ENQUEUE_TIME";
    /// <summary>
    /// PRIORITY, COMMIT_TIME 
    /// </summary>
    internal const string PC = "PRIORITY, COMMIT_TIME";
    /// <summary>
    /// RECIPIENTS
    /// </summary>
    internal const string RECIPIENTS = "RECIPIENTS";
    /// <summary>
    /// SECURE
    /// </summary>
    internal const string SECURE = "SECURE";
    /// <summary>
    /// MESSAGE_GROUPING
    /// </summary>
    internal const string MESSAGE_GROUPING = "MESSAGE_GROUPING";
    /// <summary>
    /// COMPATIBLE
    /// </summary>
    internal const string COMPATIBLE = "COMPATIBLE";
    /// <summary>
    /// PRIMARY_INSTANCE
    /// </summary>
    internal const string PRIMARY_INSTANCE = "PRIMARY_INSTANCE";
    /// <summary>
    /// SECONDARY_INSTANCE
    /// </summary>
    internal const string SECONDARY_INSTANCE = "SECONDARY_INSTANCE";
    /// <summary>
    /// single
    /// </summary>
    internal const string SINGLE = "SINGLE";
    /// <summary>
    /// PCT_FREE
    /// </summary>
    internal const string PCT_FREE = "PCT_FREE";
    /// <summary>
    /// PCT_USED
    /// </summary>
    internal const string PCT_USED = "PCT_USED";
    /// <summary>
    /// INI_TRANS
    /// </summary>
    internal const string INI_TRANS = "INI_TRANS";
    /// <summary>
    /// MAX_TRANS
    /// </summary>
    internal const string MAX_TRANS = "MAX_TRANS";
    /// <summary>
    /// FREELISTS
    /// </summary>
    internal const string FREELISTS = "FREELISTS";
    /// <summary>
    /// FREELIST_GROUPS
    /// </summary>
    internal const string FREELIST_GROUPS = "FREELIST_GROUPS";
    /// <summary>
    /// BUFFER_POOL
    /// </summary>
    internal const string BUFFER_POOL = "BUFFER_POOL";
    /// <summary>
    /// INITIAL_EXTENT
    /// </summary>
    internal const string INITIAL_EXTENT = "INITIAL_EXTENT";
    /// <summary>
    /// NEXT_EXTENT
    /// </summary>
    internal const string NEXT_EXTENT = "NEXT_EXTENT";
    /// <summary>
    /// MIN_EXTENTS
    /// </summary>
    internal const string MIN_EXTENTS = "MIN_EXTENTS";
    /// <summary>
    /// MAX_EXTENTS
    /// </summary>
    internal const string MAX_EXTENTS = "MAX_EXTENTS";
    /// <summary>
    /// PCT_INCREASE
    /// </summary>
    internal const string PCT_INCREASE = "PCT_INCREASE";
    /// <summary>
    /// LOGGING
    /// </summary>
    internal const string LOGGING = "LOGGING";
    /// <summary>
    /// TRANSFORMATION_ID
    /// </summary>
    internal const string TRANSFORMATIONID = "TRANSFORMATION_ID";
    /// <summary>
    /// QNAME
    /// </summary>
    internal const string QNAME = "QNAME";
    /// <summary>
    /// PERSISTENT
    /// </summary>
    internal const string PERSISTENT = "PERSISTENT";
    /// <summary>
    /// BUFFERED
    /// </summary>
    internal const string BUFFERED = "BUFFERED";
    /// <summary>
    /// PERSISTENT_OR_BUFFERED
    /// </summary>
    internal const string PERSISTENT_OR_BUFFERED = "PERSISTENT_OR_BUFFERED";
    /// <summary>
    /// AQ$_LOCAL
    /// </summary>
    internal const string AQ_LOCAL = "AQ$_LOCAL";
    /// <summary>
    /// QUEUE_NAME
    /// </summary>
    internal const string QUEUE_NAME = "QUEUE_NAME";
    /// <summary>
    /// RULE
    /// </summary>
    internal const string RULE = "RULE";
    /// <summary>
    /// AAT.OWNER
    /// </summary>
    internal const string ALLTABLESOWNER = "AAT.OWNER";
    /// <summary>
    /// AAT.NAME
    /// </summary>
    internal const string ALLTABLESNAME = "AAT.NAME";
    /// <summary>
    /// TARGET_OBJECTS
    /// </summary>
    internal const string PT_TARGET_OBJECTS = "TARGET_OBJECTS";
    /// <summary>
    /// TIME_LIMIT
    /// </summary>
    internal const string PT_TIME_LIMIT = "TIME_LIMIT";
    /// <summary>
    /// DAYS_TO_EXPIRE
    /// </summary>
    internal const string PT_DAYS_TO_EXPIRE = "DAYS_TO_EXPIRE";
    /// <summary>
    /// MODE
    /// </summary>
    internal const string PT_MODE = "MODE";
    /// <summary>
    /// START_TIME
    /// </summary>
    internal const string PT_START_TIME = "START_TIME";
    /// <summary>
    /// END_TIME
    /// </summary>
    internal const string PT_END_TIME = "END_TIME";
    /// <summary>
    /// DB_ELAPSED_TIME
    /// </summary>
    internal const string PT_DB_ELAPSED_TIME = "DB_ELAPSED_TIME";
    /// <summary>
    /// START_SNAPSHOT
    /// </summary>
    internal const string PT_START_SNAPSHOT = "START_SNAPSHOT";
    /// <summary>
    /// END_SNAPSHOT
    /// </summary>
    internal const string PT_END_SNAPSHOT = "END_SNAPSHOT";
    /// <summary>
    /// <DBA_OR_USER>
    /// </summary>
    internal const string PT_DBAOrUSERMarker = "<DBA_OR_USER>";
    /// <summary>
    /// DBA
    /// </summary>
    internal const string PT_DBA = "DBA";
    /// <summary>
    /// USER
    /// </summary>
    internal const string PT_USER = "USER";
    /// <summary>
    /// <OWNER_CLAUSE>
    /// </summary>
    internal const string PT_OwnerClsMarker = "<OWNER_CLAUSE>";
    /// <summary>
    /// marker value used in query to specify OWNER column restriction
    /// </summary>
    internal const string PT_OWNERCLAUSE = " AND OWNER = :OWNER";
    /// <summary>
    /// <EXPPLAN_TYPE>
    /// </summary>
    internal const string PT_ExpPlanTypeMarker = "<EXPPLAN_TYPE>";
    /// <summary>
    /// 'Original'
    /// </summary>
    internal const string PT_ORIGINAL = "Original";
    /// <summary>
    /// 'Original with adjusted cost'
    /// </summary>
    internal const string PT_ADJUSTED = "Original with adjusted cost";
    /// <summary>
    /// 'Using SQL profile'
    /// </summary>
    internal const string PT_SQLPROFILE = "Using SQL profile";
    /// <summary>
    /// 'Using new indices'
    /// </summary>
    internal const string PT_INDEX = "Using new indices";
    /// <summary>
    /// <OWNER_COLUMN>
    /// </summary>
    internal const string PT_OwnerColumnMarker = "<OWNER_COLUMN>";
    /// <summary>
    /// marker value used in query to specify OWNER column
    /// </summary>
    internal const string PT_OWNERCOLUMN = "OWNER, ";
    /// <summary>
    /// default execution name
    /// </summary>
    internal const string PT_DEF_EXEC_NAME = "EXECUTION1";
    /// <summary>
    /// 'MAINTABLE'
    /// </summary>
    internal const string PT_MAINTABLE = "MAINTABLE";
    /// <summary>
    /// "MM-DD-YYYY HH24:MI:SS"
    /// </summary>
    internal const string PT_TIME_FORMAT = "MM-DD-YYYY HH24:MI:SS";
    /// <summary>
    /// "Finding"
    /// </summary>
    internal const string PT_Finding = "Finding";
    /// <summary>
    /// "Recommendation"
    /// </summary>
    internal const string PT_Recommendation = "Recommendation";
    /// <summary>
    /// "Action"
    /// </summary>
    internal const string PT_Action = "Action";
    /// <summary>
    /// TASK_ID
    /// </summary>
    internal const string PT_TASK_ID = "TASK_ID";
    /// <summary>
    /// TASK_NAME
    /// </summary>
    internal const string PT_TASK_NAME = "TASK_NAME";
    /// <summary>
    /// LAST_MODIFIED
    /// </summary>
    internal const string PT_LAST_MODIFIED = "LAST_MODIFIED";
    /// <summary>
    /// DESCRIPTION
    /// </summary>
    internal const string PT_DESCRIPTION = "DESCRIPTION";
    /// <summary>
    /// STATUS
    /// </summary>
    internal const string PT_STATUS = "STATUS";
    /// <summary>
    /// EXECUTION_START
    /// </summary>
    internal const string PT_EXECUTION_START = "EXECUTION_START";
    /// <summary>
    /// EXECUTION_END
    /// </summary>
    internal const string PT_EXECUTION_END = "EXECUTION_END";
    /// <summary>
    /// READ_ONLY
    /// </summary>
    internal const string PT_READ_ONLY = "READ_ONLY";
    /// <summary>
    /// PARAMETER_NAME
    /// </summary>
    internal const string PT_PARAMETER_NAME = "PARAMETER_NAME";
    /// <summary>
    /// EXECUTION_NAME
    /// </summary>
    internal const string PT_EXECUTION_NAME = "EXECUTION_NAME";
    /// <summary>
    /// EXECUTION_LAST_MODIFIED
    /// </summary>
    internal const string PT_EXECUTION_LAST_MODIFIED = "EXECUTION_LAST_MODIFIED";
    /// <summary>
    /// EXECUTION_ID
    /// </summary>
    internal const string PT_EXECUTION_ID = "EXECUTION_ID";
    /// <summary>
    /// FINDING_TYPE
    /// </summary>
    internal const string PT_FINDING_TYPE = "FINDING_TYPE";
    /// <summary>
    /// FINDING_ID
    /// </summary>
    internal const string PT_FINDING_ID = "FINDING_ID";
    /// <summary>
    /// PARENT
    /// </summary>
    internal const string PT_PARENT = "PARENT";
    /// <summary>
    /// REC_ID
    /// </summary>
    internal const string PT_REC_ID = "REC_ID";
    /// <summary>
    /// ACTION_ID
    /// </summary>
    internal const string PT_ACTION_ID = "ACTION_ID";
    /// <summary>
    /// RATIONALE
    /// </summary>
    internal const string PT_RATIONALE = "RATIONALE";
    /// <summary>
    /// SNAP_ID
    /// </summary>
    internal const string PT_SNAP_ID = "SNAP_ID";
    /// <summary>
    /// DBID
    /// </summary>
    internal const string PT_DBID = "DBID";
    /// <summary>
    /// INSTANCE_NUMBER
    /// </summary>
    internal const string PT_INSTANCE_NUMBER = "INSTANCE_NUMBER";
    /// <summary>
    /// BEGIN_INTERVAL_TIME
    /// </summary>
    internal const string PT_BEGIN_INTERVAL_TIME = "BEGIN_INTERVAL_TIME";
    /// <summary>
    /// END_INTERVAL_TIME
    /// </summary>
    internal const string PT_END_INTERVAL_TIME = "END_INTERVAL_TIME";
    /// <summary>
    /// SNAP_LEVEL
    /// </summary>
    internal const string PT_SNAP_LEVEL = "SNAP_LEVEL";
    /// <summary>
    /// SQL_TEXT
    /// </summary>
    internal const string PT_SQL_TEXT = "SQL_TEXT";
    /// <summary>
    /// OBJECT_ID
    /// </summary>
    internal const string PT_OBJECT_ID = "OBJECT_ID";
    /// <summary>
    /// TYPE_ID
    /// </summary>
    internal const string PT_TYPE_ID = "TYPE_ID";
    /// <summary>
    /// ATTR1
    /// </summary>
    internal const string PT_ATTR1 = "ATTR1";
    /// <summary>
    /// ATTR3
    /// </summary>
    internal const string PT_ATTR3 = "ATTR3";
    /// <summary>
    /// ATTR4
    /// </summary>
    internal const string PT_ATTR4 = "ATTR4";
    /// <summary>
    /// SQLSET_NAME
    /// </summary>
    internal const string PT_SQLSET_NAME = "SQLSET_NAME";
    /// <summary>
    /// SQLSET_OWNER
    /// </summary>
    internal const string PT_SQLSET_OWNER = "SQLSET_OWNER";
    /// <summary>
    /// DBA_ADVISOR_TASKS
    /// </summary>
    internal const string PT_DBA_ADVISOR_TASKS = "DBA_ADVISOR_TASKS";
    /// <summary>
    /// DBA_ADVISOR_PARAMETERS
    /// </summary>
    internal const string PT_DBA_ADVISOR_PARAMETERS = "DBA_ADVISOR_PARAMETERS";
    /// <summary>
    /// DBA_ADVISOR_EXECUTIONS
    /// </summary>
    internal const string PT_DBA_ADVISOR_EXECUTIONS = "DBA_ADVISOR_EXECUTIONS";
    /// <summary>
    /// DBA_ADVISOR_FINDINGS
    /// </summary>
    internal const string PT_DBA_ADVISOR_FINDINGS = "DBA_ADVISOR_FINDINGS";
    /// <summary>
    /// DBA_ADVISOR_RECOMMENDATIONS
    /// </summary>
    internal const string PT_DBA_ADVISOR_RECOMMENDATIONS = "DBA_ADVISOR_RECOMMENDATIONS";
    /// <summary>
    /// DBA_ADVISOR_ACTIONS
    /// </summary>
    internal const string PT_DBA_ADVISOR_ACTIONS = "DBA_ADVISOR_ACTIONS";
    /// <summary>
    /// DBA_ADVISOR_RATIONALE
    /// </summary>
    internal const string PT_DBA_ADVISOR_RATIONALE = "DBA_ADVISOR_RATIONALE";
    /// <summary>
    /// DBA_HIST_SNAPSHOT
    /// </summary>
    internal const string PT_DBA_HIST_SNAPSHOT = "DBA_HIST_SNAPSHOT";
    /// <summary>
    /// execName
    /// </summary>
    internal const string PT_execName = "execName";
    /// <summary>
    /// SQLId
    /// </summary>
    internal const string PT_SQLId = "SQLId";
    /// <summary>
    /// SQLObject
    /// </summary>
    internal const string PT_SQLObject = "SQLObject";
    /// <summary>
    /// SQLSchema
    /// </summary>
    internal const string PT_SQLSchema = "SQLSchema";
    /// <summary>
    /// ActionArg1
    /// </summary>
    internal const string PT_ActionArg1 = "ActionArg1";
    /// <summary>
    /// ActionArg2
    /// </summary>
    internal const string PT_ActionArg2 = "ActionArg2";
    /// <summary>
    /// ActionArg3
    /// </summary>
    internal const string PT_ActionArg3 = "ActionArg3";
    /// <summary>
    /// <DESCRIPTION>
    /// </summary>
    internal const string PT_DescriptionMarker = "<DESCRIPTION>";
    /// <summary>
    /// <BEGIN_SNAPSHOT>
    /// </summary>
    internal const string PT_BeginSnapshotMarker = "<BEGIN_SNAPSHOT>";
    /// <summary>
    /// <END_SNAPSHOT>
    /// </summary>
    internal const string PT_EndSnapshotMarker = "<END_SNAPSHOT>";
    /// <summary>
    /// <TASK_NAME>
    /// </summary>
    internal const string PT_TaskNameMarker = "<TASK_NAME>";
    /// <summary>
    /// <EXECUTION_NAME>
    /// </summary>
    internal const string PT_ExecutionNameMarker = "<EXECUTION_NAME>";
    /// <summary>
    /// <EXECUTION_DESC>
    /// </summary>
    internal const string PT_ExecutionDescMarker = "<EXECUTION_DESC>";
    /// <summary>
    /// <SQL_ID>
    /// </summary>
    internal const string PT_SQLIdMarker = "<SQL_ID>";
    /// <summary>
    /// <SQLSET_NAME>
    /// </summary>
    internal const string PT_SQLSETNameMarker = "<SQLSET_NAME>";
    /// <summary>
    /// <SQLSET_OWNER>
    /// </summary>
    internal const string PT_SQLSETOwnerMarker = "<SQLSET_OWNER>";
    /// <summary>
    /// <PARAMETERS>
    /// </summary>
    internal const string PT_ParametersMarker = "<PARAMETERS>";
    /// <summary>
    /// <PARAM_NAME>
    /// </summary>
    internal const string PT_ParamNameMarker = "<PARAM_NAME>";
    /// <summary>
    /// <PARAM_VALUE>
    /// </summary>
    internal const string PT_ParamValueMarker = "<PARAM_VALUE>";
    /// <summary>
    /// <OBJECT_ID>
    /// </summary>
    internal const string PT_ObjectIdMarker = "<OBJECT_ID>";
    /// <summary>
    /// <REPLACE_SQL_PROFILE>
    /// </summary>
    internal const string PT_ReplaceSQLProfileMarker = "<REPLACE_SQL_PROFILE>";
    /// <summary>
    /// <OWNER_NAME>
    /// </summary>
    internal const string PT_OwnerNameMarker = "<OWNER_NAME>";
    /// <summary>
    /// <TABLE_NAME>
    /// </summary>
    internal const string PT_TableNameMarker = "<TABLE_NAME>";
    /// <summary>
    /// <CASCADE>
    /// </summary>
    internal const string PT_CascadeMarker = "<CASCADE>";
    /// <summary>
    /// marker value used in query to specify cascade column restriction
    /// </summary>
    internal const string PT_CASCADE = "CASCADE";
    /// <summary>
    /// marker value used in query to specify cascade option
    /// </summary>
    internal const string PT_CascadeOption = ", cascade => TRUE";
    /// <summary>
    /// <INDEX_NAME>
    /// </summary>
    internal const string PT_IndexNameMarker = "<INDEX_NAME>";
    /// <summary>
    /// <FLUSH_LEVEL>
    /// </summary>
    internal const string PT_FlushLevelMarker = "<FLUSH_LEVEL>";
    /// <summary>
    /// <LOW_SNAP_ID>
    /// </summary>
    internal const string PT_LowSnapIdMarker = "<LOW_SNAP_ID>";
    /// <summary>
    /// <HIGH_SNAP_ID>
    /// </summary>
    internal const string PT_HighSnapIdMarker = "<HIGH_SNAP_ID>";
    /// <summary>
    /// ADMINISTER RESOURCE MANAGER
    /// </summary>
    internal const string ADMINISTERRESOURCEMGR = "ADMINISTER RESOURCE MANAGER";
    /// <summary>
    /// DEQUEUE
    /// </summary>
    internal const string DEQUEUE = "DEQUEUE";
    /// <summary>
    /// ENQUEUE
    /// </summary>
    internal const string ENQUEUE = "ENQUEUE";
    /// <summary>
    /// SYSDBA.
    /// </summary>
    internal const string SYSDBA = "SYSDBA";
    /// <summary>
    /// SYSOPER
    /// </summary>
    internal const string SYSOPER = "SYSOPER";

    /// <summary>
    /// Colon operator
    /// </summary>
    public const string COLON = ":";
    /// <summary>
    /// UNION ALL
    /// </summary>
    internal const string UNIONALL = "UNION ALL";
    /// <summary>
    /// Comma tag.
    /// </summary>
    protected internal static readonly string CommaTag;
    /// <summary>
    /// Open tag.
    /// </summary>
    protected internal static readonly string OpenTag;

    /// <summary>
    /// Builds the two separator tags once, when the type is first used. They are static readonly
    /// rather than const because they are assembled at run time. The compiler copies const values
    /// into the code that reads them, so reading one of the constants above does not run this
    /// constructor, but the first read of CommaTag or OpenTag does. The same copying means that a
    /// changed const value reaches other assemblies only after they are rebuilt.
    /// </summary>
    static SqlListBase() {
        // The comma comes first, so the tag closes the current line with the separator and leaves
        // whatever follows indented on a new line.
        StringBuilder buffer = new StringBuilder(COMMA);
        // The break is the bare line feed from NEWLINEONLY, not the carriage return and line feed
        // pair in NEWLINE. Exactly one character therefore sits between the comma and the
        // indentation.
        buffer.Append(NEWLINEONLY).Append(TABMARK);
        // The replacement must come after the append; otherwise the literal TABMARK text stays in
        // the tag. Only the appended marker is affected, because the comma holds no part of it.
        // The result is comma, line feed, two spaces: four characters in all.
        buffer.Replace(TABMARK, TabReplacement);
        CommaTag = buffer.ToString();
        // The same three steps are run on a fresh builder, so the comma text cannot leak into this
        // tag. OpenTag ends up as opening bracket, line feed, two spaces, also four characters.
        StringBuilder buffer1 = new StringBuilder(OPENBRACKET);
        buffer1.Append(NEWLINEONLY).Append(TABMARK);
        // The length of both tags is 2 plus the length of TabReplacement, so changing its width
        // changes the indentation in both tags.
        buffer1.Replace(TABMARK, TabReplacement);
        OpenTag = buffer1.ToString();

    }

    /// <summary>
    /// Default constructor
    /// </summary>
    protected SqlListBase(){ }
  }
}
