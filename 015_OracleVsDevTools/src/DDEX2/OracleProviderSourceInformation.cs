using System;
using System.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Framework.AdoDotNet;

using Oracle.Management.Omo;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX2
{


/// <summary>
/// Summary description for MyProviderSourceInformation.
/// </summary>
internal class OracleProviderSourceInformation
    : AdoDotNetSourceInformation
{
    /// <summary>
    /// Object name invalid non-start characters
    /// NOTE: Do not specify double quotation marks in the following code.
    // Follow objects these PL/SQL identifiers if the object name contains following identifiers, the bind variable could not work
    // *Users cannot use names that are reserved by Oracle as column names and view names
    // *An identifier must not exceed 30 characters. Only alphabetic characters can be used for the first character of an identifier. 
    // *For ADO_BindParameter_Procedure, The name of the object cannot contain space characters or the following characters:  !"%&'()*+,-./:;<=>?@[\]^`{|}~
    // *For ADO_BindParameter_Function, The name of the object cannot contain space characters or the following characters:  !"%&'()*+,-./:;<=>?@[\]^`{|}~
    /// </summary>
    private const string  s_vObjectNameInvalidCharacters = "!\"%&'()*+,-./:;<=>?@[\\]^`{|}~\x0\x9\x20";
    /// <summary>
    /// Same set as the invalid characters: the tail holds NUL, tab and space, so none of these may
    /// start or appear in a name.
    /// </summary>
    private const string  s_vObjectNameInvalidStartCharacters = "!\"%&'()*+,-./:;<=>?@[\\]^`{|}~\x0\x9\x20";
    /// <summary>
    /// An identifier must not exceed 30 characters. Only alphabetic characters can be used for the first character of an identifier
    /// </summary>
    private const int   s_vObjectNameIdentifierMaxLength = 30;

    /// <summary>
    /// Constructor
    /// </summary>
    public OracleProviderSourceInformation()
    {
        // Both constructors add the same properties; AddProperty in a constructor leaves the
        // DefaultSchema entry to be computed by RetrieveValue.
        AddSpecificProperties();
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="connection">Microsoft.VisualStudio.Data.Services.IVsDataConnection</param>
    public OracleProviderSourceInformation(IVsDataConnection connection)
        : base(connection)
    {
        AddSpecificProperties();
    }

    /// <summary>
    /// Adding specific source information properties (overwriting existing ones)
    /// </summary>
    public void AddSpecificProperties()
    {
        // Using AddProperty in constructor, for not to overwrite the Default-schema property
        // If any properties need re-raise again, can use SetProperty /RaisePropertyChanged

        //-----------------------------------------------------------------
        AddProperty("CommandDeriveParametersSupport", "1,4");
        // These support values are kept as the same "1,4" string for each command feature.
        AddProperty("CommandDeriveSchemaSupport", "1,4");
        // Command execution support uses the same value as parameter and schema derivation.
        AddProperty("CommandExecuteSupport", "1,4");

        // IDbCommand.Prepare() support
        AddProperty("CommandPrepareSupport", "1,4");

        // specify in and out parameters
        AddProperty("CommandParameterSupport", DataParameterDirection.In | DataParameterDirection.InOut | DataParameterDirection.Out);

        //-----------------------------------------------------------------
        // Whether Schema, Catalog is supported when constructing fully qualified
        // object names Schema, Catalog support may be per the entire source on a
        // per database basis such as SQL7 (a source per server) or per provider such
        // as MSDASQL (the entire source is the connection)
        AddProperty("SchemaSupported", true);
        // Schema-qualified names are also allowed inside DML statements, not only in designers.
        AddProperty("SchemaSupportedInDml", true);
        // Schema and object are joined with a dot, for example SCOTT.EMP.
        AddProperty("SchemaSeparator", ".");

        // Catalogs are off for both names and DML, so the catalog settings below only give the
        // format.
        AddProperty("CatalogSupported", false);
        AddProperty("CatalogSupportedInDml", false);
        AddProperty("CatalogIsSuffixed", true);
        // With CatalogIsSuffixed the catalog comes after the name, as in NAME@LINK, though
        // catalogs are not offered in names or DML here.
        AddProperty("CatalogSeparator", "@");

        //-----------------------------------------------------------------
        // OpenQuote and CloseQuote specify how quote identifier parts if they must
        // be quoted.  For example, SQL Server's for an identifier containing a space ([identifier)]
        // therefore the identifier must be qualified like this "select * from [my table]"
        AddProperty("IdentifierOpenQuote", "\"");
        // Identifiers needing quotes get double quotes on both sides, for example "my table".
        AddProperty("IdentifierCloseQuote", "\"");
        // Unquoted parts are stored in upper case and compared without case; quoted parts keep
        // mixed case and compare with case, so "a" and "A" quoted are different names.
        AddProperty("IdentifierPartsStorageCase", "U");
        // Because unquoted parts ignore case, emp and EMP refer to the same object.
        AddProperty("IdentifierPartsCaseSensitive", false);
        AddProperty("SupportsQuotedIdentifierParts", true);
        AddProperty("QuotedIdentifierPartsCaseSensitive", true);
        AddProperty("QuotedIdentifierPartsStorageCase", "M");

        // indicates if the source uses SQL92 style syntax for qualified references
        AddProperty("SupportsAnsi92Sql", true);

        //-----------------------------------------------------------------
        // specify with the source support, how to design parameters (e.g. a ":"
        // prefix for Oracle's ADO+ data provider)
        AddProperty("ParameterPrefix", ":");
        // The colon is kept in the parameter name, so a parameter is named ":ID" rather than "ID".
        AddProperty("ParameterPrefixInName", true);

        //-----------------------------------------------------------------
        // table naming information
        AddProperty("TableSupported", true);
        // These values are taken as written, including the trailing whitespace inside the quotes.
        AddProperty("TableInvalidCharacters", "$#   ");
        // A leading underscore is rejected in table names even though it is allowed later in the
        // name.
        AddProperty("TableInvalidStartCharacters", "_");

        // column naming information
        AddProperty("ColumnSupported", true);
        AddProperty("ColumnInvalidCharacters", "$#  ");
        // Column names share the leading-underscore rule with tables.
        AddProperty("ColumnInvalidStartCharacters", "_");

        // index naming information
        AddProperty("IndexSupported", true);

        //-----------------------------------------------------------------
        // default schema
        // Note, I can't 'AddProperty()' a Value is null, so we can't have an initial value null.
        //   It it becomes not-null, there will be AddProperty collision.
        AddProperty("DefaultSchema");

        //-----------------------------------------------------------------
        // reserved words
        AddProperty("ReservedWords",
            "A,ACCESS,ADD,AGENT,AGGREGATE,ALL,ALTER,AND,ANY,ARRAY,\r\n" +
            "        ARROW,AS,ASC,AT,ATTRIBUTE,AUDIT,AUTHID,AVG,BEGIN,BETWEEN,\r\n" +
            "        BFILE_BASE,BINARY,BLOB_BASE,BLOCK,BODY,BOTH,BOUND,BULK,BY,\r\n" +
            "        BYTE,C,CALL,CALLING,CASCADE,CASE,CHAR,CHAR_BASE,CHARACTER,\r\n" +
            "        CHARSET,CHARSETFORM,CHARSETID,CHECK,CLOB_BASE,CLOSE,CLUSTER,\r\n" +
            "        CLUSTERS,COLAUTH,COLLECT,COLUMN,COLUMNS,COMMENT,COMMIT,COMMITTED,\r\n" +
            "        COMPILED,COMPRESS,CONNECT,CONSTANT,CONSTRUCTOR,CONTEXT,CONVERT,\r\n" +
            "        COUNT,CRASH,CREATE,CURRENT,CURSOR,CUSTOMDATUM,DANGLING,DATA,\r\n" +
            "        DATE,DATE_BASE,DAY,DECIMAL,DECLARE,DEFAULT,DEFINE,DELETE,\r\n" +
            "        DESC,DETERMINISTIC,DISTINCT,DOUBLE,DROP,DURATION,ELEMENT,ELSE,\r\n" +
            "        ELSIF,EMPTY,END,ESCAPE,EXCEPT,EXCEPTION,EXCEPTIONS,EXCLUSIVE,\r\n" +
            "        EXECUTE,EXISTS,EXIT,EXTERNAL,FETCH,FILE,FINAL,FIXED,FLOAT,\r\n" +
            "        FOR,FORALL,FORCE,FORM,FROM,FUNCTION,GENERAL,GOTO,GRANT,\r\n" +
            "        GROUP,HASH,HAVING,HEAP,HIDDEN,HOUR,IDENTIFIED,IF,IMMEDIATE,\r\n" +
            "        IN,INCLUDING,INCREMENT,INDEX,INDEXES,INDICATOR,INDICES,INFINITE,\r\n" +
            "        INITIAL,INSERT,INSTANTIABLE,INT,INTEGER,INTERFACE,INTERSECT,\r\n" +
            "        INTERVAL,INTO,INVALIDATE,IS,ISOLATION,JAVA,LANGUAGE,LARGE,\r\n" +
            "        LEADING,LENGTH,LEVEL,LIBRARY,LIKE,LIKE2,LIKE4,LIKEC,LIMIT,\r\n" +
            "        LIMITED,LOCAL,LOCK,LONG,LOOP,MAP,MAX,MAXEXTENTS,MAXLEN,MEMBER,\r\n" +
            "        MERGE,MIN,MINUS,MINUTE,MLSLABEL,MOD,MODE,MODIFY,MONTH,\r\n" +
            "        MULTISET,NAME,NAN,NATIONAL,NATIVE,NCHAR,NEW,NOAUDIT,NOCOMPRESS,\r\n" +
            "        NOCOPY,NOT,NOWAIT,NULL,NUMBER,NUMBER_BASE,OBJECT,OCICOLL,\r\n" +
            "        OCIDATE,OCIDATETIME,OCIDURATION,OCIINTERVAL,OCILOBLOCATOR,OCINUMBER,\r\n" +
            "        OCIRAW,OCIREF,OCIREFCURSOR,OCIROWID,OCISTRING,OCITYPE,OF,OFFLINE,\r\n" +
            "        ON,ONLINE,ONLY,OPAQUE,OPEN,OPERATOR,OPTION,OR,ORACLE,ORADATA,\r\n" +
            "        ORDER,ORGANIZATION,ORLANY,ORLVARY,OTHERS,OUT,OVERLAPS,OVERRIDING,\r\n" +
            "        PACKAGE,PARALLEL_ENABLE,PARAMETER,PARAMETERS,PARTITION,PASCAL,PCTFREE,PIPE,\r\n" +
            "        PIPELINED,PRAGMA,PRECISION,PRIOR,PRIVATE,PRIVILEGES,PROCEDURE,\r\n" +
            "        PUBLIC,RAISE,RANGE,RAW,READ,RECORD,REF,REFERENCE,REM,\r\n" +
            "        REMAINDER,RENAME,RESOURCE,RESULT,RETURN,RETURNING,REVERSE,REVOKE,\r\n" +
            "        ROLLBACK,ROW,ROWID,ROWNUM,ROWS,SAMPLE,SAVE,SAVEPOINT,SB1,\r\n" +
            "        SB2,SB4,SECOND,SEGMENT,SELECT,SELF,SEPARATE,SEQUENCE,SERIALIZABLE,\r\n" +
            "        SESSION,SET,SHARE,SHORT,SIZE,SIZE_T,SMALLINT,SOME,SPARSE,SQL,\r\n" +
            "        SQLCODE,SQLDATA,SQLNAME,SQLSTATE,STANDARD,START,STATIC,STDDEV,\r\n" +
            "        STORED,STRING,STRUCT,STYLE,SUBMULTISET,SUBPARTITION,SUBSTITUTABLE,\r\n" +
            "        SUBTYPE,SUCCESSFUL,SUM,SYNONYM,SYSDATE,TABAUTH,TABLE,TDO,THE,\r\n" +
            "        THEN,TIME,TIMESTAMP,TIMEZONE_ABBR,TIMEZONE_HOUR,TIMEZONE_MINUTE,TIMEZONE_REGION,TO,\r\n" +
            "        TRAILING,TRANSAC,TRANSACTIONAL,TRIGGER,TRUSTED,TYPE,UB1,UB2,\r\n" +
            "        UB4,UID,UNDER,UNION,UNIQUE,UNSIGNED,UNTRUSTED,UPDATE,USE,\r\n" +
            "        USER,USING,VALIDATE,VALIST,VALUE,VALUES,VARCHAR,VARCHAR2,\r\n" +
            "        VARIABLE,VARIANCE,VARRAY,VARYING,VIEW,VIEWS,VOID,WHEN,WHENEVER,\r\n" +
            "        WHERE,WHILE,WITH,WORK,WRAPPED,WRITE,YEAR,ZONE");
    }


    /// <summary>
    /// Override base RetrieveValue() function to provide custom value for some of the properties
    /// </summary>
    /// <param name="propertyName"></param>
    /// <returns></returns>
    protected override object RetrieveValue(string propertyName)
    {
        // Default Schema: fetch from connection string
        if ((string.Compare(propertyName, "DefaultSchema", StringComparison.InvariantCultureIgnoreCase) == 0) && (Site != null))
        {
            
            // Stays null when the site provider matches neither known GUID, and that null is
            // passed on to the connection-properties parser.
            DbProvider vDbProvider = null;
            if (Site.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ProviderGuid)
            {
                // use legacy Oracle provider (Oracle Data Access component)
                vDbProvider = DbProvider.OracleDataAccessDbProvider;
            }
            else if (Site.Provider == OracleProviderInterfaceProviderConstants.s_vOracleDDEX2ThinProviderGuid)
            {
                // use Oracle Data provider (Oracle Managed Data Access component)
                vDbProvider = DbProvider.OracleManagedDataAccessDbProvider;

            }
            OracleProviderConnectionProperties vConnProp =  new OracleProviderConnectionProperties(vDbProvider, Site.DisplayConnectionString);

            // A SYSDBA login works in SYS, whatever user ID the connection string holds; the
            // comparison ignores case.
            if (string.Compare("SYSDBA", vConnProp.DBAPrivilege, StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return "SYS";
            }
            else if ((string.Compare(string.Empty, vConnProp.DBAPrivilege) == 0) && (!vConnProp.UserID.Equals("/")))
            {
                return vConnProp.UserID;
            }

        }
        // All other properties, and DefaultSchema when there is no site or no rule above matched,
        // come from the base class.
        return base.RetrieveValue(propertyName);
    }
}
}
