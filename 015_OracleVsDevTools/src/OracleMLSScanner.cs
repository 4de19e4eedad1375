/*
 * Colours one line of SQL or PL/SQL text at a time for the Visual Studio editor, through the
 * Managed Package Framework IScanner interface, using tokens from LexerToken.parse. SetSource
 * lexes a line and rewinds the token cursor. Each later call to ScanTokenAndProvideInfoAboutIt
 * consumes one token and fills a TokenInfo with its span, colour, type and editor triggers, and
 * returns false once the line is used up. A block comment left open at a line end is carried to
 * later lines through the ref state value, which the caller keeps between lines. An identifier is
 * coloured as a keyword when IsKeyword finds its upper-case form in either of two static keyword
 * sets, which the static constructor builds once; the PL/SQL flag given to the constructor also
 * turns on the BEGIN/END and parameter-help triggers.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Package;
using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Cursor state lives in the instance, so the scan calls for a line must follow that line's
    /// SetSource call on the same instance, with no other line set in between.
    /// </summary>
    public class OracleMLSScanner : IScanner
    {
        /// <summary>
        /// Text of the line last passed to SetSource. It starts empty, which makes a scan before
        /// any SetSource return false at once.
        /// </summary>
        string m_strSource;
        /// <summary>
        /// Tokens lexed from m_strSource. The list stays null until the first non-empty SetSource,
        /// and it is left unchanged when a later SetSource gets an empty line.
        /// </summary>
        List<LexerToken> m_lstTokens;
        /// <summary>
        /// Index of the next token to hand out. It is incremented before the token is classified,
        /// so inside ScanTokenAndProvideInfoAboutIt the value minus one is the current token and
        /// the value itself is the lookahead token.
        /// </summary>
        int m_nCurTokenIndex;
        /// <summary>
        /// Fixed by the constructor. True enables the BEGIN/END brace-match trigger and the
        /// parameter and member-select triggers on operators; the keyword lookup gives the same
        /// answer in either mode.
        /// </summary>
        bool m_bPlsql;

        /// <summary>
        /// Filled once in the static constructor and shared by every instance. All entries are
        /// upper case, matching the ToUpper call in IsKeyword.
        /// </summary>
        static HashSet<string> s_plsqlKeywords = null;
        static HashSet<string> s_sqlKeywords = null;

        /// <summary>
        /// These fields hold references to the two static sets, not copies, ordered by mode so that
        /// the current language's set is searched first.
        /// </summary>
        HashSet<string> m_keywordsList1 = null;
        HashSet<string> m_keywordsList2 = null;

        /// <summary>
        /// The static sets are already filled when this runs, because the static constructor
        /// finishes before the first instance is created.
        /// </summary>
        public OracleMLSScanner(bool bPlsql)
        {
            // Starting with an empty line and no tokens makes a scan before SetSource return false
            // instead of reading a null list.
            m_strSource = string.Empty;
            m_lstTokens = null;
            m_nCurTokenIndex = 0;
            m_bPlsql = bPlsql;

            // The mode only swaps which set is tried first. IsKeyword searches both sets, so the
            // set of words that count as keywords is the same either way.
            if (m_bPlsql)
            {
                m_keywordsList1 = s_plsqlKeywords;
                m_keywordsList2 = s_sqlKeywords;
            }
            else
            {
                m_keywordsList1 = s_sqlKeywords;
                m_keywordsList2 = s_plsqlKeywords;
            }
        }

        /// <summary>
        /// Runs once per application domain, before the first instance is built or any static
        /// member is used, so both sets are complete before any lookup.
        /// </summary>
        static OracleMLSScanner()
        {
            // The PL/SQL set also holds many SQL words, such as SELECT and FROM, as well as type
            // names like VARCHAR2 and PLS_INTEGER.
            s_plsqlKeywords = new System.Collections.Generic.HashSet<string>();
            // Words are grouped by first letter only for reading; HashSet lookup ignores order. A
            // repeated Add, as with ARRAY, AUTHID and AVG here, returns false and leaves a single
            // entry without throwing.
            s_plsqlKeywords.Add("A");
            s_plsqlKeywords.Add("AFTER");
            s_plsqlKeywords.Add("ADD");
            s_plsqlKeywords.Add("AGENT");
            s_plsqlKeywords.Add("AGGREGATE");
            s_plsqlKeywords.Add("ARRAY");
            s_plsqlKeywords.Add("ATTRIBUTE");
            s_plsqlKeywords.Add("AUTHID");
            s_plsqlKeywords.Add("AVG");
            s_plsqlKeywords.Add("ARRAY");
            s_plsqlKeywords.Add("AUTHID");
            s_plsqlKeywords.Add("AVG");
            s_plsqlKeywords.Add("ALL");
            s_plsqlKeywords.Add("AND");
            s_plsqlKeywords.Add("ANY");
            s_plsqlKeywords.Add("AT");
            s_plsqlKeywords.Add("ALTER");
            s_plsqlKeywords.Add("ALWAYS");
            s_plsqlKeywords.Add("AS");
            s_plsqlKeywords.Add("ASC");

            s_plsqlKeywords.Add("BODY");
            s_plsqlKeywords.Add("BEFORE");
            s_plsqlKeywords.Add("BULK");
            s_plsqlKeywords.Add("BEGIN");
            s_plsqlKeywords.Add("BETWEEN");
            s_plsqlKeywords.Add("BY");
            s_plsqlKeywords.Add("BINARY_DOUBLE");
            s_plsqlKeywords.Add("BINARY_FLOAT");
            s_plsqlKeywords.Add("BINARY_INTEGER");
            s_plsqlKeywords.Add("BFILE");
            s_plsqlKeywords.Add("BINARY");
            s_plsqlKeywords.Add("BLOB");
            s_plsqlKeywords.Add("BLOCK");
            s_plsqlKeywords.Add("BOTH");
            s_plsqlKeywords.Add("BOUND");
            s_plsqlKeywords.Add("BYTE");
            s_plsqlKeywords.Add("BOOLEAN");

            s_plsqlKeywords.Add("C");
            s_plsqlKeywords.Add("CACHE");
            s_plsqlKeywords.Add("CALL");
            s_plsqlKeywords.Add("CALLING");
            s_plsqlKeywords.Add("CASCADE");
            s_plsqlKeywords.Add("CHAR");
            s_plsqlKeywords.Add("CHAR_BASE");
            s_plsqlKeywords.Add("CHARACTER");
            s_plsqlKeywords.Add("CHARSET");
            s_plsqlKeywords.Add("CHARSETFORM");
            s_plsqlKeywords.Add("CHARSETID");
            s_plsqlKeywords.Add("CLOB");
            s_plsqlKeywords.Add("CLOSE");
            s_plsqlKeywords.Add("COLLECT");
            s_plsqlKeywords.Add("COMMENT");
            s_plsqlKeywords.Add("COMMIT");
            s_plsqlKeywords.Add("COMMITTED");
            s_plsqlKeywords.Add("COMPILED");
            s_plsqlKeywords.Add("CONSTANT");
            s_plsqlKeywords.Add("CONSTRUCTOR");
            s_plsqlKeywords.Add("CONTEXT");
            s_plsqlKeywords.Add("CONTINUE");
            s_plsqlKeywords.Add("CONVERT");
            s_plsqlKeywords.Add("COUNT");
            s_plsqlKeywords.Add("CURSOR");
            s_plsqlKeywords.Add("CUSTOMDATUM");
            s_plsqlKeywords.Add("CASE");
            s_plsqlKeywords.Add("CHECK");
            s_plsqlKeywords.Add("CLUSTER");
            s_plsqlKeywords.Add("COMPRESS");
            s_plsqlKeywords.Add("CONNECT");
            s_plsqlKeywords.Add("COUNT");
            s_plsqlKeywords.Add("CREATE");
            s_plsqlKeywords.Add("CURRENT");
            s_plsqlKeywords.Add("COALESCE");
            s_plsqlKeywords.Add("CURRVAL");
            s_plsqlKeywords.Add("CLUSTERS");
            s_plsqlKeywords.Add("COLAUTH");
            s_plsqlKeywords.Add("COLUMNS");
            s_plsqlKeywords.Add("CRASH");
            s_plsqlKeywords.Add("CYCLE");

            s_plsqlKeywords.Add("DEC");
            s_plsqlKeywords.Add("DAY");
            s_plsqlKeywords.Add("DATE");
            s_plsqlKeywords.Add("DECLARE");
            s_plsqlKeywords.Add("DEFAULT");
            s_plsqlKeywords.Add("DELETE");
            s_plsqlKeywords.Add("DESC");
            s_plsqlKeywords.Add("DISTINCT");
            s_plsqlKeywords.Add("DROP");
            s_plsqlKeywords.Add("DECIMAL");
            s_plsqlKeywords.Add("DO");
            s_plsqlKeywords.Add("DANGLING");
            s_plsqlKeywords.Add("DATA");
            s_plsqlKeywords.Add("DATE_BASE");
            s_plsqlKeywords.Add("DEFINE");
            s_plsqlKeywords.Add("DETERMINISTIC");
            s_plsqlKeywords.Add("DOUBLE");
            s_plsqlKeywords.Add("DURATION");

            s_plsqlKeywords.Add("EXECUTE");
            s_plsqlKeywords.Add("EACH");
            s_plsqlKeywords.Add("EXIT");
            s_plsqlKeywords.Add("ELSIF");
            s_plsqlKeywords.Add("ELSE");
            s_plsqlKeywords.Add("END");
            s_plsqlKeywords.Add("EXCEPTION");
            s_plsqlKeywords.Add("EXCLUSIVE");
            s_plsqlKeywords.Add("EXISTS");
            s_plsqlKeywords.Add("EXTENDS");
            s_plsqlKeywords.Add("EXTRACT");
            s_plsqlKeywords.Add("EXCEPT");
            s_plsqlKeywords.Add("EMPTY");
            s_plsqlKeywords.Add("ELEMENT");
            s_plsqlKeywords.Add("ESCAPE");
            s_plsqlKeywords.Add("EXCEPTIONS");
            s_plsqlKeywords.Add("EXTERNAL");

            s_plsqlKeywords.Add("FLOAT");
            s_plsqlKeywords.Add("FORALL");
            s_plsqlKeywords.Add("FUNCTION");
            s_plsqlKeywords.Add("FOR");
            s_plsqlKeywords.Add("FETCH");
            s_plsqlKeywords.Add("FROM");
            s_plsqlKeywords.Add("FALSE");
            s_plsqlKeywords.Add("FINAL");
            s_plsqlKeywords.Add("FIXED");
            s_plsqlKeywords.Add("FORCE");

            s_plsqlKeywords.Add("GENERATED");
            s_plsqlKeywords.Add("GOTO");
            s_plsqlKeywords.Add("GROUP");
            s_plsqlKeywords.Add("GENERAL");
            s_plsqlKeywords.Add("GRANT");

            s_plsqlKeywords.Add("HEAP");
            s_plsqlKeywords.Add("HOUR");
            s_plsqlKeywords.Add("HAVING");
            s_plsqlKeywords.Add("HASH");
            s_plsqlKeywords.Add("HIDDEN");

            s_plsqlKeywords.Add("IDENTITY");
            s_plsqlKeywords.Add("IMMEDIATE");
            s_plsqlKeywords.Add("INDICATOR");
            s_plsqlKeywords.Add("INTERFACE");
            s_plsqlKeywords.Add("INTERVAL");
            s_plsqlKeywords.Add("ISOLATION");
            s_plsqlKeywords.Add("IF");
            s_plsqlKeywords.Add("IN");
            s_plsqlKeywords.Add("IS");
            s_plsqlKeywords.Add("INDEX");
            s_plsqlKeywords.Add("INSERT");
            s_plsqlKeywords.Add("INTERSECT");
            s_plsqlKeywords.Add("INTO");
            s_plsqlKeywords.Add("INTEGER");
            s_plsqlKeywords.Add("INCLUDING");
            s_plsqlKeywords.Add("INDICES");
            s_plsqlKeywords.Add("INFINITE");
            s_plsqlKeywords.Add("INSTANTIABLE");
            s_plsqlKeywords.Add("INT");
            s_plsqlKeywords.Add("INVALIDATE");
            s_plsqlKeywords.Add("IDENTIFIED");
            s_plsqlKeywords.Add("INDEXES");

            s_plsqlKeywords.Add("JAVA");

            s_plsqlKeywords.Add("LANGUAGE");
            s_plsqlKeywords.Add("LARGE");
            s_plsqlKeywords.Add("LEADING");
            s_plsqlKeywords.Add("LENGTH");
            s_plsqlKeywords.Add("LEVEL");
            s_plsqlKeywords.Add("LIBRARY");
            s_plsqlKeywords.Add("LIKE2");
            s_plsqlKeywords.Add("LIKE4");
            s_plsqlKeywords.Add("LIKEC");
            s_plsqlKeywords.Add("LIMIT");
            s_plsqlKeywords.Add("LIMITED");
            s_plsqlKeywords.Add("LOCAL");
            s_plsqlKeywords.Add("LONG");
            s_plsqlKeywords.Add("LOOP");
            s_plsqlKeywords.Add("LIKE");
            s_plsqlKeywords.Add("LOCK");

            s_plsqlKeywords.Add("MAX");
            s_plsqlKeywords.Add("MAXVALUE");
            s_plsqlKeywords.Add("MIN");
            s_plsqlKeywords.Add("MINVALUE");
            s_plsqlKeywords.Add("MINUTE");
            s_plsqlKeywords.Add("MEMBER");
            s_plsqlKeywords.Add("MOD");
            s_plsqlKeywords.Add("MONTH");
            s_plsqlKeywords.Add("MINUS");
            s_plsqlKeywords.Add("MODE");
            s_plsqlKeywords.Add("MLSLABEL");
            s_plsqlKeywords.Add("MULTISET");
            s_plsqlKeywords.Add("MAP");
            s_plsqlKeywords.Add("MAXLEN");
            s_plsqlKeywords.Add("MERGE");
            s_plsqlKeywords.Add("MODIFY");
            s_plsqlKeywords.Add("MINUS");

            s_plsqlKeywords.Add("N");
            s_plsqlKeywords.Add("NCLOB");
            s_plsqlKeywords.Add("NEW");
            s_plsqlKeywords.Add("NOCOPY");
            s_plsqlKeywords.Add("NUMBER_BASE");
            s_plsqlKeywords.Add("NVARCHAR2");
            s_plsqlKeywords.Add("NOT");
            s_plsqlKeywords.Add("NULL");
            s_plsqlKeywords.Add("NOWAIT");
            s_plsqlKeywords.Add("NATURAL");
            s_plsqlKeywords.Add("NATURALN");
            s_plsqlKeywords.Add("NEXTVAL");
            s_plsqlKeywords.Add("NULLIF");
            s_plsqlKeywords.Add("NUMBER");
            s_plsqlKeywords.Add("NAME");
            s_plsqlKeywords.Add("NAN");
            s_plsqlKeywords.Add("NATIONAL");
            s_plsqlKeywords.Add("NATIVE");
            s_plsqlKeywords.Add("NCHAR");
            s_plsqlKeywords.Add("NOCACHE");
            s_plsqlKeywords.Add("NOCOMPRESS");
            s_plsqlKeywords.Add("NOCYCLE");
            s_plsqlKeywords.Add("NOMAXVALUE");
            s_plsqlKeywords.Add("NOMINVALUE");
            s_plsqlKeywords.Add("NOORDER");
            s_plsqlKeywords.Add("NUMERIC");

            s_plsqlKeywords.Add("OF");
            s_plsqlKeywords.Add("OR");
            s_plsqlKeywords.Add("ON");
            s_plsqlKeywords.Add("OLD");
            s_plsqlKeywords.Add("OPTION");
            s_plsqlKeywords.Add("ORDER");
            s_plsqlKeywords.Add("OBJECT");
            s_plsqlKeywords.Add("ONLY");
            s_plsqlKeywords.Add("OPAQUE");
            s_plsqlKeywords.Add("OPEN");
            s_plsqlKeywords.Add("OPERATOR");
            s_plsqlKeywords.Add("ORACLE");
            s_plsqlKeywords.Add("ORADATA");
            s_plsqlKeywords.Add("ORGANIZATION");
            s_plsqlKeywords.Add("ORLANY");
            s_plsqlKeywords.Add("ORLVARY");
            s_plsqlKeywords.Add("OVERLAPS");
            s_plsqlKeywords.Add("OTHERS");
            s_plsqlKeywords.Add("OUT");
            s_plsqlKeywords.Add("OVERRIDING");
            s_plsqlKeywords.Add("OTHERS");
            s_plsqlKeywords.Add("OCICOLL");
            s_plsqlKeywords.Add("OCIDATE");
            s_plsqlKeywords.Add("OCIDATETIME");
            s_plsqlKeywords.Add("OCIDURATION");
            s_plsqlKeywords.Add("OCIINTERVAL");
            s_plsqlKeywords.Add("OCILOBLOCATOR");
            s_plsqlKeywords.Add("OCINUMBER");
            s_plsqlKeywords.Add("OCIRAW");
            s_plsqlKeywords.Add("OCIREF");
            s_plsqlKeywords.Add("OCIREFCURSOR");
            s_plsqlKeywords.Add("OCIROWID");
            s_plsqlKeywords.Add("OCISTRING");
            s_plsqlKeywords.Add("OCITYPE");

            s_plsqlKeywords.Add("PARTITION");
            s_plsqlKeywords.Add("PRAGMA");
            s_plsqlKeywords.Add("PACKAGE");
            s_plsqlKeywords.Add("PRIVATE");
            s_plsqlKeywords.Add("PROCEDURE");
            s_plsqlKeywords.Add("PRIOR");
            s_plsqlKeywords.Add("PUBLIC");
            s_plsqlKeywords.Add("PCTFREE");
            s_plsqlKeywords.Add("PLS_INTEGER");
            s_plsqlKeywords.Add("POSITIVE");
            s_plsqlKeywords.Add("POSITIVEN");
            s_plsqlKeywords.Add("PARALLEL_ENABLE");
            s_plsqlKeywords.Add("PARAMETER");
            s_plsqlKeywords.Add("PARAMETERS");
            s_plsqlKeywords.Add("PARTITION");
            s_plsqlKeywords.Add("PASCAL");
            s_plsqlKeywords.Add("PIPE");
            s_plsqlKeywords.Add("PIPELINED");
            s_plsqlKeywords.Add("PRECISION");
            s_plsqlKeywords.Add("PRIVATE");

            s_plsqlKeywords.Add("RAISE");
            s_plsqlKeywords.Add("RANGE");
            s_plsqlKeywords.Add("RAW");
            s_plsqlKeywords.Add("RECORD");
            s_plsqlKeywords.Add("REF");
            s_plsqlKeywords.Add("REM");
            s_plsqlKeywords.Add("RETURN");
            s_plsqlKeywords.Add("RETURNING");
            s_plsqlKeywords.Add("REVERSE");
            s_plsqlKeywords.Add("ROLLBACK");
            s_plsqlKeywords.Add("ROW");
            s_plsqlKeywords.Add("ROWTYPE");
            s_plsqlKeywords.Add("REAL");
            s_plsqlKeywords.Add("RELEASE");
            s_plsqlKeywords.Add("ROWID");
            s_plsqlKeywords.Add("ROWNUM");
            s_plsqlKeywords.Add("READ");
            s_plsqlKeywords.Add("REFERENCE");
            s_plsqlKeywords.Add("REMAINDER");
            s_plsqlKeywords.Add("RENAME");
            s_plsqlKeywords.Add("RESULT");
            s_plsqlKeywords.Add("RESOURCE");
            s_plsqlKeywords.Add("REVOKE");

            s_plsqlKeywords.Add("SYS_REFCURSOR");
            s_plsqlKeywords.Add("SAVEPOINT");
            s_plsqlKeywords.Add("SECOND");
            s_plsqlKeywords.Add("SEPARATE");
            s_plsqlKeywords.Add("SET");
            s_plsqlKeywords.Add("SIGNTYPE");
            s_plsqlKeywords.Add("SQLCODE");
            s_plsqlKeywords.Add("STDDEV");
            s_plsqlKeywords.Add("SYNONYM");
            s_plsqlKeywords.Add("SELECT");
            s_plsqlKeywords.Add("SQL");
            s_plsqlKeywords.Add("START");
            s_plsqlKeywords.Add("SMALLINT");
            s_plsqlKeywords.Add("SPACE");
            s_plsqlKeywords.Add("SQLERRM");
            s_plsqlKeywords.Add("SUCCESSFUL");
            s_plsqlKeywords.Add("SHARE");
            s_plsqlKeywords.Add("SUBTYPE");
            s_plsqlKeywords.Add("SUBMULTISET");
            s_plsqlKeywords.Add("SUM");
            s_plsqlKeywords.Add("SOME");
            s_plsqlKeywords.Add("SYSDATE");
            s_plsqlKeywords.Add("SAMPLE");
            s_plsqlKeywords.Add("SAVE");
            s_plsqlKeywords.Add("SB1");
            s_plsqlKeywords.Add("SB2");
            s_plsqlKeywords.Add("SB4");
            s_plsqlKeywords.Add("SEGMENT");
            s_plsqlKeywords.Add("SELF");
            s_plsqlKeywords.Add("SEQUENCE");
            s_plsqlKeywords.Add("SERIALIZABLE");
            s_plsqlKeywords.Add("SHORT");
            s_plsqlKeywords.Add("SIZE_T");
            s_plsqlKeywords.Add("SPARSE");
            s_plsqlKeywords.Add("SQLDATA");
            s_plsqlKeywords.Add("SQLNAME");
            s_plsqlKeywords.Add("SQLSTATE");
            s_plsqlKeywords.Add("STANDARD");
            s_plsqlKeywords.Add("STATIC");
            s_plsqlKeywords.Add("STORED");
            s_plsqlKeywords.Add("STRING");
            s_plsqlKeywords.Add("STRUCT");
            s_plsqlKeywords.Add("STYLE");
            s_plsqlKeywords.Add("SUBPARTITION");
            s_plsqlKeywords.Add("SUBSTITUTABLE");
            s_plsqlKeywords.Add("SIZE");

            s_plsqlKeywords.Add("TIME");
            s_plsqlKeywords.Add("TIMESTAMP");
            s_plsqlKeywords.Add("TIMEZONE_ABBR");
            s_plsqlKeywords.Add("TIMEZONE_HOUR");
            s_plsqlKeywords.Add("TIMEZONE_MINUTE");
            s_plsqlKeywords.Add("TIMEZONE_REGION");
            s_plsqlKeywords.Add("TYPE");
            s_plsqlKeywords.Add("THEN");
            s_plsqlKeywords.Add("TO");
            s_plsqlKeywords.Add("TABLE");
            s_plsqlKeywords.Add("TRIGGER");
            s_plsqlKeywords.Add("TRUE");
            s_plsqlKeywords.Add("TDO");
            s_plsqlKeywords.Add("THE");
            s_plsqlKeywords.Add("TIME");
            s_plsqlKeywords.Add("TRAILING");
            s_plsqlKeywords.Add("TRANSACTION");
            s_plsqlKeywords.Add("TRANSACTIONAL");
            s_plsqlKeywords.Add("TRUSTED");
            s_plsqlKeywords.Add("TABAUTH");

            s_plsqlKeywords.Add("USE");
            s_plsqlKeywords.Add("USING");
            s_plsqlKeywords.Add("UNION");
            s_plsqlKeywords.Add("UNIQUE");
            s_plsqlKeywords.Add("UPDATE");
            s_plsqlKeywords.Add("UID");
            s_plsqlKeywords.Add("USER");
            s_plsqlKeywords.Add("UB1");
            s_plsqlKeywords.Add("UB2");
            s_plsqlKeywords.Add("UB4");
            s_plsqlKeywords.Add("UNDER");
            s_plsqlKeywords.Add("UNSIGNED");
            s_plsqlKeywords.Add("UNTRUSTED");
            s_plsqlKeywords.Add("UROWID");

            s_plsqlKeywords.Add("VARIANCE");
            s_plsqlKeywords.Add("VALUES");
            s_plsqlKeywords.Add("VIEW");
            s_plsqlKeywords.Add("VALIDATE");
            s_plsqlKeywords.Add("VARCHAR");
            s_plsqlKeywords.Add("VARCHAR2");
            s_plsqlKeywords.Add("VALIST");
            s_plsqlKeywords.Add("VALUE");
            s_plsqlKeywords.Add("VARIABLE");
            s_plsqlKeywords.Add("VARRAY");
            s_plsqlKeywords.Add("VARYING");
            s_plsqlKeywords.Add("VOID");
            s_plsqlKeywords.Add("VIEWS");

            s_plsqlKeywords.Add("WHILE");
            s_plsqlKeywords.Add("WORK");
            s_plsqlKeywords.Add("WHEN");
            s_plsqlKeywords.Add("WITH");
            s_plsqlKeywords.Add("WHERE");
            s_plsqlKeywords.Add("WHENEVER");
            s_plsqlKeywords.Add("WRAPPED");
            s_plsqlKeywords.Add("WRITE");

            s_plsqlKeywords.Add("XMLTYPE");

            s_plsqlKeywords.Add("YEAR");

            s_plsqlKeywords.Add("ZONE");

            // The SQL set overlaps heavily with the PL/SQL set. A word in both, such as SELECT, is
            // found by whichever set IsKeyword tries first, with the same true result.
            s_sqlKeywords = new System.Collections.Generic.HashSet<string>();
            s_sqlKeywords.Add("ACCESS");
            s_sqlKeywords.Add("ADD");
            s_sqlKeywords.Add("ALL");
            s_sqlKeywords.Add("ALTER");
            s_sqlKeywords.Add("AND");
            s_sqlKeywords.Add("ANY");
            s_sqlKeywords.Add("AS");
            s_sqlKeywords.Add("ASC");
            s_sqlKeywords.Add("AUDIT");

            s_sqlKeywords.Add("BETWEEN");
            s_sqlKeywords.Add("BY");

            s_sqlKeywords.Add("CHAR");
            s_sqlKeywords.Add("CHECK");
            s_sqlKeywords.Add("CLUSTER");
            s_sqlKeywords.Add("COLUMN");
            s_sqlKeywords.Add("COMMENT");
            s_sqlKeywords.Add("COMPRESS");
            s_sqlKeywords.Add("CONNECT");
            s_sqlKeywords.Add("CREATE");
            s_sqlKeywords.Add("CURRENT");

            s_sqlKeywords.Add("DATE");
            s_sqlKeywords.Add("DECIMAL");
            s_sqlKeywords.Add("DEFAULT");
            s_sqlKeywords.Add("DELETE");
            s_sqlKeywords.Add("DESC");
            s_sqlKeywords.Add("DESCRIBE");
            s_sqlKeywords.Add("DISTINCT");
            s_sqlKeywords.Add("DROP");

            s_sqlKeywords.Add("ELSE");
            s_sqlKeywords.Add("EXCLUSIVE");
            s_sqlKeywords.Add("EXISTS");

            s_sqlKeywords.Add("FILE");
            s_sqlKeywords.Add("FLOAT");
            s_sqlKeywords.Add("FOR");
            s_sqlKeywords.Add("FROM");

            s_sqlKeywords.Add("GRANT");
            s_sqlKeywords.Add("GROUP");

            s_sqlKeywords.Add("HAVING");

            s_sqlKeywords.Add("IDENTIFIED");
            s_sqlKeywords.Add("IMMEDIATE");
            s_sqlKeywords.Add("IN");
            s_sqlKeywords.Add("INCREMENT");
            s_sqlKeywords.Add("INDEX");
            s_sqlKeywords.Add("INITIAL");
            s_sqlKeywords.Add("INSERT");
            s_sqlKeywords.Add("INTEGER");
            s_sqlKeywords.Add("INTERSECT");
            s_sqlKeywords.Add("INTO");

            s_sqlKeywords.Add("LS");
            s_sqlKeywords.Add("LEVEL");
            s_sqlKeywords.Add("LIKE");
            s_sqlKeywords.Add("LOCK");
            s_sqlKeywords.Add("LONG");

            s_sqlKeywords.Add("MAXEXTENTS");
            s_sqlKeywords.Add("MINUS");
            s_sqlKeywords.Add("MSLABEL");
            s_sqlKeywords.Add("MODE");
            s_sqlKeywords.Add("MODIFY");

            s_sqlKeywords.Add("NOAUDIT");
            s_sqlKeywords.Add("NOCOMPRESS");
            s_sqlKeywords.Add("NOT");
            s_sqlKeywords.Add("NOWAIT");
            s_sqlKeywords.Add("NULL");
            s_sqlKeywords.Add("NUMBER");

            s_sqlKeywords.Add("OF");
            s_sqlKeywords.Add("OFFLINE");
            s_sqlKeywords.Add("ON");
            s_sqlKeywords.Add("ONLINE");
            s_sqlKeywords.Add("OPTION");
            s_sqlKeywords.Add("OR");
            s_sqlKeywords.Add("ORDER");

            s_sqlKeywords.Add("PCTFREE");
            s_sqlKeywords.Add("PRIOR");
            s_sqlKeywords.Add("PRIVILEGES");
            s_sqlKeywords.Add("PUBLIC");

            s_sqlKeywords.Add("RAW");
            s_sqlKeywords.Add("RENAME");
            s_sqlKeywords.Add("RESOURCE");
            s_sqlKeywords.Add("REVOKE");
            s_sqlKeywords.Add("ROW");
            s_sqlKeywords.Add("ROWID");
            s_sqlKeywords.Add("ROWNUM");
            s_sqlKeywords.Add("ROWS");

            s_sqlKeywords.Add("SELECT");
            s_sqlKeywords.Add("SESSION");
            s_sqlKeywords.Add("SET");
            s_sqlKeywords.Add("SHARE");
            s_sqlKeywords.Add("SIZE");
            s_sqlKeywords.Add("SMALLINT");
            s_sqlKeywords.Add("START");
            s_sqlKeywords.Add("SUCCESSFUL");
            s_sqlKeywords.Add("SYNONYM");
            s_sqlKeywords.Add("SYSDATE");

            s_sqlKeywords.Add("TABLE");
            s_sqlKeywords.Add("THEN");
            s_sqlKeywords.Add("TO");
            s_sqlKeywords.Add("TRIGGER");

            s_sqlKeywords.Add("UID");
            s_sqlKeywords.Add("UNION");
            s_sqlKeywords.Add("UNIQUE");
            s_sqlKeywords.Add("UPDATE");
            s_sqlKeywords.Add("USER");

            s_sqlKeywords.Add("VALIDATE");
            s_sqlKeywords.Add("VALUES");
            s_sqlKeywords.Add("VARCHAR");
            s_sqlKeywords.Add("VARCHAR2");
            s_sqlKeywords.Add("VIEW");

            s_sqlKeywords.Add("WHENEVER");
            s_sqlKeywords.Add("WHERE");
            s_sqlKeywords.Add("WITH");

            // These last entries sit outside the alphabetical grouping. OF is already present, so
            // adding it again leaves the set unchanged.
            s_sqlKeywords.Add("REFERENCING");
            s_sqlKeywords.Add("INSTEAD");
            s_sqlKeywords.Add("OF");
        }

        #region IScanner Members

        /// <summary>
        /// The offset argument is not read, so scanning always starts with the first token of the
        /// new line. Lexing the whole line here means each scan call only indexes into the stored
        /// list.
        /// </summary>
        void IScanner.SetSource(string source, int offset)
        {
            m_strSource = source;
            // An empty line skips both lexing and the cursor reset. The old tokens stay in place,
            // but the empty m_strSource makes the next scan call return false before they are
            // read.
            if (m_strSource != String.Empty)
            {
                // The whole line is lexed in one call, and the scan method then reads the result
                // from index 0 upward.
                m_lstTokens = LexerToken.parse(m_strSource, true);
                m_nCurTokenIndex = 0;
            }
        }

        /// <summary>
        /// Each call either consumes exactly one token and returns true, or returns false when the
        /// line is empty, was never set, or has been fully consumed. The state value is read and
        /// written by reference, so a block comment left open on one line makes the next line start
        /// in comment mode.
        /// </summary>
        bool IScanner.ScanTokenAndProvideInfoAboutIt(TokenInfo tokenInfo, ref int state)
        {
            // This false is the end-of-line signal. The index is not advanced, so further calls
            // keep returning false until SetSource runs again.
            if (String.IsNullOrEmpty(m_strSource) || m_lstTokens == null || m_nCurTokenIndex >= m_lstTokens.Count)
            {
                return false;
            }

            // Post-increment: from here on m_nCurTokenIndex points at the token after curToken,
            // which the closing-marker check and the lookahead at the end both rely on.
            LexerToken curToken = m_lstTokens[m_nCurTokenIndex++];

            if (state == (int)MLState.MultilineComment)  //continue to find end of multiLine-comment
            {
                //check whether is the end of multiline-comment
                if ((m_nCurTokenIndex >= 2 && m_lstTokens[m_nCurTokenIndex - 2].content.Equals("*")
                    && m_lstTokens[m_nCurTokenIndex - 1].content.Equals("/"))
                    || curToken.content.Contains("*/"))
                {
                    // The comment closes once the two tokens just consumed are "*" and "/", or once
                    // the current token holds "*/" (the lexer may take it into a quote). Those
                    // tokens are still coloured as comment below, so the closing marker gets
                    // comment colour too, and scanning returns to normal colouring from the next
                    // token. Because index is already past the current token, the check looks at
                    // the previous token and the current one.
                    state = (int)MLState.Default;
                }

                // Every token met while the state is MultilineComment is painted as comment,
                // including the token that closes it. The state change above only affects the next
                // call.
                tokenInfo.Color = TokenColor.Comment;
                tokenInfo.StartIndex = curToken.begin;
                if (curToken.type == Token.LINE_COMMENT)
                {
                    tokenInfo.EndIndex = m_strSource.Length - 1;
                }
                else
                {
                    // end is one past the token's last character, while TokenInfo.EndIndex is
                    // inclusive. A token with begin 4 and end 10 gives StartIndex 4 and EndIndex
                    // 9.
                    tokenInfo.EndIndex = curToken.end - 1;
                }
                return true;
            }

            // Outside an open comment the span is set before the switch, so a case only overrides
            // it when needed, as the line-comment case does.
            tokenInfo.StartIndex = curToken.begin;
            tokenInfo.EndIndex = curToken.end - 1;
            switch (curToken.type)
            {
                case Token.IDENTIFIER:
                    // Only identifier tokens are checked against the keyword sets, and the check
                    // ignores case. Double-quoted names and strings never count as keywords.
                    if (IsKeyword(curToken.content))
                    {
                        // Color sets how the editor paints the span, and Type classifies the token
                        // for the framework; both are set in every case below.
                        tokenInfo.Color = TokenColor.Keyword;
                        tokenInfo.Type = TokenType.Keyword;
                        if (m_bPlsql)
                        {
                            // In PL/SQL mode BEGIN and END, in any letter case after ToUpper, ask
                            // the editor to match the block pair as it would match braces.
                            if (curToken.content.ToUpper() == MatchTokens.KW_END ||
                                curToken.content.ToUpper() == MatchTokens.KW_BEGIN)
                            {
                                // The |= keeps any trigger already present on tokenInfo and adds
                                // MatchBraces to it.
                                tokenInfo.Trigger |= TokenTriggers.MatchBraces;
                            }
                        }
                    }
                    else
                    {
                        tokenInfo.Color = TokenColor.Identifier;
                        tokenInfo.Type = TokenType.Identifier;
                    }
                    break;
                case Token.COMMENT:
                    if (!curToken.content.EndsWith("*/"))
                    {
                        state = (int)MLState.MultilineComment;
                    }

                    tokenInfo.Color = TokenColor.Comment;
                    tokenInfo.Type = TokenType.Comment;
                    break;
                case Token.LINE_COMMENT:
                    // The span is widened to the line's last character whatever end the lexer gave
                    // the token, so everything after the comment start is coloured as comment.
                    tokenInfo.EndIndex = m_strSource.Length - 1;
                    tokenInfo.Color = TokenColor.Comment;
                    tokenInfo.Type = TokenType.Comment;
                    break;
                // Double-quoted text is a quoted name in SQL, so it gets identifier colour and
                // type rather than string colour.
                case Token.DQUOTED_STRING:
                    tokenInfo.Color = TokenColor.Identifier;
                    tokenInfo.Type = TokenType.Identifier;
                    break;
                case Token.QUOTED_STRING:
                    tokenInfo.Color = TokenColor.String;
                    tokenInfo.Type = TokenType.String;
                    break;
                // Numeric tokens get number colour but the Literal type, which is how the
                // framework classifies constants.
                case Token.DIGITS:
                    tokenInfo.Color = TokenColor.Number;
                    tokenInfo.Type = TokenType.Literal;
                    break;
                // In PL/SQL mode these four marks raise the triggers the framework uses for
                // parameter help and member completion: ( starts a parameter list, a comma moves
                // to the next parameter, ) ends it, and a dot selects a member. The ) also asks
                // for brace matching with its opening (.
                case Token.OPERATION:
                    if (m_bPlsql)
                    {
                        if (curToken.content.Equals("("))
                        {
                            tokenInfo.Trigger |= TokenTriggers.ParameterStart;
                        }
                        else if (curToken.content.Equals(","))
                        {
                            tokenInfo.Trigger |= TokenTriggers.ParameterNext;
                        }
                        else if (curToken.content.Equals(")"))
                        {
                            tokenInfo.Trigger |= TokenTriggers.ParameterEnd;
                            tokenInfo.Trigger |= TokenTriggers.MatchBraces;
                        }
                        else if (curToken.content.Equals("."))
                        {
                            tokenInfo.Trigger |= TokenTriggers.MemberSelect;
                        }
                    }

                    // Operators take identifier colour but keep the Operator type, so anything
                    // that reads the type still sees them as operators.
                    tokenInfo.Color = TokenColor.Identifier;
                    tokenInfo.Type = TokenType.Operator;
                    break;
                case Token.WS:
                    // Whitespace is returned as its own token with plain text colour, so the
                    // cursor moves past it like any other token.
                    tokenInfo.Color = TokenColor.Text;
                    tokenInfo.Type = TokenType.WhiteSpace;
                    break;
                default:  //other type as text
                    tokenInfo.Color = TokenColor.Text;
                    tokenInfo.Type = TokenType.Unknown;
                    break;
            }

            // This lookahead does not consume the next token. The current token gets MatchBraces
            // when the next token is ( or the identifier BEGIN, so in foo( the name foo is marked.
            // It runs in both modes, but not inside an open block comment, because that branch
            // returned earlier. On the last token of a line there is nothing to look at, and no
            // trigger is added.
            if (m_nCurTokenIndex < m_lstTokens.Count)
            {
                LexerToken nextToken = m_lstTokens[m_nCurTokenIndex];
                if ((nextToken.type == Token.OPERATION && nextToken.content.Equals("("))
                    || (nextToken.type == Token.IDENTIFIER && nextToken.content.ToUpper().Equals(MatchTokens.KW_BEGIN)))  //is function __or__ begin.
                {
                    tokenInfo.Trigger |= TokenTriggers.MatchBraces;
                }
            }
            // True tells the caller that tokenInfo describes a token, and the caller asks again
            // for the next one.
            return true;
        }

        #endregion


        /// <summary>
        /// Upper-cases the word with the current culture, then looks it up in the mode's own set
        /// first and in the other set second, returning true if either holds it. For example, begin
        /// becomes BEGIN and is found in the PL/SQL set in both modes. The method is public, so
        /// callers outside the scanner get the same case-insensitive test.
        /// </summary>
        public bool IsKeyword(string str)
        {
            string strUpper = str.ToUpper();
            if (m_keywordsList1.Contains(strUpper))
            {
                return true;
            }
            // Reached only when the first set lacks the word. For example, in PL/SQL mode DESCRIBE
            // is missing from the PL/SQL set but found here in the SQL set.
            if (m_keywordsList2.Contains(strUpper))
            {
                return true;
            }
            return false;
        }
    }
}
