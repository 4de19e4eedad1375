using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using Oracle.Management.Omo;
using Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TextManager.Interop;

using Oracle.VsDevTools.DDEX_Interface;
using System.Data;
using System.Text;
using System.Runtime.InteropServices.ComTypes;

using Oracle.VsDevTools;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Every member is static and the class keeps no fields, so calls can come in any order;
    /// connection state comes only through the OracleUILConnCtx arguments, and each lookup builds
    /// its own contexts from them.
    /// </summary>
    public static class OracleMLSUtils
    {
        /// <summary>
        /// Gets the full text span of the language construct/rule represented
        /// by the given parse node
        /// </summary>
        /// <param name="tokens">List of lexer tokens produced after lexing the 
        /// entire document</param>
        /// <param name="node">The parse node representing the language construct/rule</param>
        /// <returns>An instance of TextSpan containing the text span for the language
        /// construct/rule</returns>
        public static TextSpan GetTextSpanForParseNode(List<LexerToken> tokens, ParseNode node)
        {
            // The token list must be the same one the parser indexed, because node.from and
            // node.to are used directly as list positions. The node is expected to cover at least
            // one token (to greater than from), or the last-token index lands before the first
            // one.
            LexerToken tokenFirst = tokens[node.from];
            LexerToken tokenLast = tokens[node.to - 1]; // "to" from parse node seems to be 1 unit way ahead

            // Lines and columns are copied straight from the lexer's line and linePos, so the span
            // uses whatever base the lexer counts from; nothing here converts between bases.
            TextSpan ts = new TextSpan();
            ts.iStartLine = tokenFirst.line;
            ts.iStartIndex = tokenFirst.linePos;
            ts.iEndLine = tokenLast.line;
            // The end index is one past the last character of the final token. For example, a last
            // token "BEGIN" at linePos 4 gives iEndIndex 4 + 5 = 9.
            ts.iEndIndex = tokenLast.linePos + tokenLast.content.Length;

            return ts;
        }

        /// <summary>
        /// Converts the node's exclusive end into the inclusive last index the overload below
        /// expects. For example, a node with from 3 and to 6 joins tokens 3, 4 and 5.
        /// </summary>
        public static string GeTextForNodeSpan(List<LexerToken> tokens, ParseNode node)
        {
            return GeTextForNodeSpan(tokens, node.from, node.to - 1);
        }

        /// <summary>
        /// Rebuilds text from the token contents between nFrom and nTo, both inclusive, instead of
        /// slicing the source buffer, so the original spacing and line breaks are not reproduced.
        /// For example, tokens "a", "." and "b" give "a . b". When nTo is below nFrom the loop does
        /// not run and the result is an empty string.
        /// </summary>
        public static string GeTextForNodeSpan(List<LexerToken> tokens, int nFrom, int nTo)
        {
            StringBuilder sb = new StringBuilder();
            LexerToken t;
            for (int n = nFrom; n <= nTo; ++n)
            {
                t = tokens[n];
                // The separator goes before every token except the first. Because the check reads
                // the builder's length, a leading token with empty content also suppresses the
                // space before the token after it.
                if (sb.Length > 0)
                {
                    sb.Append(" ");
                }
                sb.Append(t.content);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Analyses the given strKeyword and returns the F1 help ALINK keyword
        /// that is associated with the given strKeyword.
        /// </summary>
        /// <param name="strKeyword">Keyword for processing</param>
        /// <returns>F1 help ALINK keyword is returned</returns>
        public static string GetF1Keyword(string strKeyword)
        {
            // This empty string is what the caller gets for any name with no case below. An empty
            // result means there is no help keyword for that word.
            string strF1Keyword = string.Empty;

            // The name is upper-cased with the current culture before matching, so "begin",
            // "Begin" and "BEGIN" all reach the same label. A null strKeyword throws here, before
            // any case is tried.
            switch (strKeyword.ToUpper())
            {
                // Lexer token classes for whitespace, comments, assignment and unreadable input
                // are grouped with words that map to no help topic.
                case "LEX_WHITE":
                case "LEX_COMMENT":           
                case "LEX_LINE_COMMENT":
                case "ASSIGN":                   
                case "BAD":
                case "BAD_STRING":
                    strF1Keyword = string.Empty;
                    break;

                // Each result is an ALINK keyword whose prefix names a help area (.PLSQL., .SQL.
                // or .VSDevTools.). Some words point to a related topic rather than one named
                // after them, as BODY does below.
                case "ALL":
                    strF1Keyword = "Oracle.ODT.PLSQL.ALL";
                    break;

                // ARRAY and VARRAY, further down, return the same keyword, so both lead to one
                // topic.
                case "ARRAY":
                    strF1Keyword = "Oracle.ODT.PLSQL.VARRAY";
                    break;

                case "AT":
                    strF1Keyword = string.Empty;
                    break;

                case "BEGIN":
                    strF1Keyword = "Oracle.ODT.PLSQL.BEGIN";
                    break;
                // BODY is sent to the statement that creates a package body, not to a topic of its
                // own.
                case "BODY":
                    strF1Keyword = "Oracle.ODT.SQL.CREATE PACKAGE BODY";
                    break;

                case "CASE":
                    strF1Keyword = "Oracle.ODT.PLSQL.CASE";
                    break;

                case "CONSTANT":
                    strF1Keyword = string.Empty;
                    break;

                case "DECLARE":
                    strF1Keyword = "Oracle.ODT.PLSQL.DECLARE";
                    break;

                case "DISTINCT":
                    strF1Keyword = "Oracle.ODT.PLSQL.DISTINCT";
                    break;

                case "ELSE":
                    strF1Keyword = "Oracle.ODT.PLSQL.ELSE";
                    break;

                case "ELSIF":
                    strF1Keyword = "Oracle.ODT.PLSQL.ELSIF";
                    break;

                case "END":
                    strF1Keyword = "Oracle.ODT.PLSQL.END";
                    break;

                case "EXCEPTION":
                    strF1Keyword = "Oracle.ODT.PLSQL.EXCEPTION";
                    break;

                case "EXIT":
                    strF1Keyword = "Oracle.ODT.PLSQL.EXIT";
                    break;

                case "FOR":
                    strF1Keyword = "Oracle.ODT.PLSQL.FOR";
                    break;

                // FUNCTION, PROCEDURE, PACKAGE and TYPE lead to the SQL statements that create
                // those objects, not to PL/SQL block topics.
                case "FUNCTION":
                    strF1Keyword = "Oracle.ODT.SQL.CREATE FUNCTION";
                    break;
                case "GOTO":
                    strF1Keyword = "Oracle.ODT.PLSQL.GOTO";
                    break;

                case "IF":
                    strF1Keyword = "Oracle.ODT.PLSQL.IF";
                    break;

                case "IN":
                    strF1Keyword = "Oracle.ODT.PLSQL.IN";
                    break;

                // IS shares its keyword with EMPTY further down, so both words open the same
                // topic.
                case "IS":
                    strF1Keyword = "Oracle.ODT.PLSQL.IS EMPTY";
                    break;

                case "INTERFACE":
                    strF1Keyword = string.Empty;
                    break;

                case "LIMITED":
                    strF1Keyword = string.Empty;
                    break;

                case "LOOP":
                    strF1Keyword = "Oracle.ODT.PLSQL.LOOP";
                    break;
                // MOD and REMAINDER each have their own function keyword in the SQL area.
                case "MOD":
                    strF1Keyword = "Oracle.ODT.SQL.MOD";
                    break;

                case "REMAINDER":
                    strF1Keyword = "Oracle.ODT.SQL.REMAINDER";
                    break;           
            
                case "NEW":
                    strF1Keyword = string.Empty;
                    break;

                case "NOT":
                    strF1Keyword = "Oracle.ODT.SQL.NOT";
                    break;
                case "NULL":
                    strF1Keyword = "Oracle.ODT.PLSQL.NULL";
                    break;
                case "OF":
                    strF1Keyword = "Oracle.ODT.SQL.OF CREATE DATABASE";
                    break;
                // NAN leads to the NANVL function topic, while INFINITE just below gets no help.
                case "NAN":
                    strF1Keyword = "Oracle.ODT.SQL.NANVL";
                    break;
                case "INFINITE":
                    strF1Keyword = string.Empty;
                    break;
                case "OTHERS":
                    strF1Keyword = "Oracle.ODT.PLSQL.OTHERS";
                    break;

                case "OUT":
                    strF1Keyword = "Oracle.ODT.PLSQL.OUT";
                    break;

                case "PACKAGE":
                    strF1Keyword = "Oracle.ODT.SQL.CREATE PACKAGE";
                    break;

                case "PRAGMA":
                    strF1Keyword = "Oracle.ODT.SQL.PRAGMA RESTRICT_REFERENCES";
                    break;

                case "PRIVATE":
                    strF1Keyword = string.Empty;
                    break;

                case "PROCEDURE":
                    strF1Keyword = "Oracle.ODT.SQL.CREATE PROCEDURE";
                    break;

                case "RAISE":
                    strF1Keyword = "Oracle.ODT.PLSQL.RAISE";
                    break;
                case "RANGE":
                    strF1Keyword = string.Empty;
                    break;

                case "RECORD":
                    strF1Keyword = "Oracle.ODT.PLSQL.RECORD";
                    break;

                case "REM":
                    strF1Keyword = "Oracle.ODT.PLSQL.COMMENT";
                    break;
                case "HASH":
                    strF1Keyword = "Oracle.ODT.SQL.HASH";
                    break;

                case "strF1Keyword =":
                    strF1Keyword = "Oracle.ODT.PLSQL.strF1Keyword =";
                    break;

                case "strF1Keyword =ING":
                    strF1Keyword = "Oracle.ODT.PLSQL.strF1Keyword =ING";
                    break;

                // Data-manipulation words such as SELECT, UPDATE and DELETE use the .SQL. prefix,
                // while control words such as THEN and WHEN use .PLSQL..
                case "SELECT":
                    strF1Keyword = "Oracle.ODT.SQL.SELECT";
                    break;
                case "SEPARATE":
                    strF1Keyword = string.Empty;
                    break;

                case "SUBTYPE":
                    strF1Keyword = "Oracle.ODT.PLSQL.SUBTYPE";
                    break;
                case "THEN":
                    strF1Keyword = "Oracle.ODT.PLSQL.THEN";
                    break;
                case "TYPE":
                    strF1Keyword = "Oracle.ODT.SQL.CREATE TYPE";
                    break;
                case "UPDATE":
                    strF1Keyword = "Oracle.ODT.SQL.UPDATE";
                    break;
                case "USE":
                    strF1Keyword = string.Empty;
                    break;
                case "VALUES":
                    strF1Keyword = "Oracle.ODT.PLSQL.VALUES OF";
                    break;
                case "VARIABLE":
                    strF1Keyword = string.Empty;
                    break;
                case "VARRAY":
                    strF1Keyword = "Oracle.ODT.PLSQL.VARRAY";
                    break;
                case "WHEN":
                    strF1Keyword = "Oracle.ODT.PLSQL.WHEN";
                    break;
                // DO has no statements of its own and falls through to WHILE, so both words return
                // the WHILE keyword.
                case "DO":
                case "WHILE":
                    strF1Keyword = "Oracle.ODT.PLSQL.WHILE";
                    break;
                case "WITH":
                    strF1Keyword = string.Empty;
                    break;
                case "idtk":
                case "idq":
                case "bind_var":
                case "ARROW":
                case "DBLDOT":
                    strF1Keyword = string.Empty;
                    break;
                case "EXP":
                    strF1Keyword = "Oracle.ODT.SQL.EXP";
                    break;
                case "NOTEQL":
                case "GTEQL":
                case "LTEQ":
                case "L_LBL":
                case "R_LBL":
                case "BOX":
                    strF1Keyword = string.Empty;
                    break;
                // REVERSE uses the PL/SQL prefix, while AND and OR below use the SQL prefix.
                case "REVERSE":
                    strF1Keyword = "Oracle.ODT.PLSQL.REVERSE";
                    break;
                case "AND":
                    strF1Keyword = "Oracle.ODT.SQL.AND";
                    break;
                case "OR":
                    strF1Keyword = "Oracle.ODT.SQL.OR";
                    break;
                // Numeric type names, including NUMBER_BASE, all fall through to the single NUMBER
                // keyword.
                case "SMALLINT":
                case "REAL":
                case "NUMERIC":
                case "INTEGER":
                case "NUMBER_BASE":
                case "NUMBER":
                    strF1Keyword = "Oracle.ODT.PLSQL.NUMBER";
                    break;
                // The keyword string is passed on exactly as written, including the double space,
                // so editing it changes what the help lookup receives. The same applies to the
                // other two-name keywords further down.
                case "DEC":
                case "DECIMAL":
                    strF1Keyword = "Oracle.ODT.PLSQL.DEC  DECIMAL";
                    break;
                case "FORM":
                    strF1Keyword = string.Empty;
                    break;
                // Names ending in _BASE are sent to the topic of the matching data type, the same
                // one the plain type name would reach.
                case "DATE_BASE":
                    strF1Keyword = "Oracle.ODT.SQL.DATE";
                    break;
                case "ESCAPE":
                    strF1Keyword = string.Empty;
                    break;
                case "CLOB_BASE":
                    strF1Keyword = "Oracle.ODT.SQL.CLOB";
                    break;
                case "BLOB_BASE":
                    strF1Keyword = "Oracle.ODT.SQL.BLOB";
                    break;
                case "BFILE_BASE":
                    strF1Keyword = "Oracle.ODT.PLSQL.BFILE";
                    break;
                case "TABLE":
                    strF1Keyword = "Oracle.ODT.PLSQL.TABLE";
                    break;
                case "AUTHID":
                    strF1Keyword = "Oracle.ODT.PLSQL.AUTHID";
                    break;
                case "ELLIPSIS":
                    strF1Keyword = string.Empty;
                    break;
                // Data-definition verbs such as ALTER and CREATE go to SQL statement topics;
                // CREATE and DROP go to the table forms of those statements.
                case "ALTER":
                    strF1Keyword = "Oracle.ODT.SQL.ALTER";
                    break;
                case "ANY":
                    strF1Keyword = "Oracle.ODT.SQL.ANY";
                    break;
                case "AS":
                    strF1Keyword = string.Empty;
                    break;
                case "ASC":
                    strF1Keyword = string.Empty;
                    break;
                case "AVG":
                    strF1Keyword = "Oracle.ODT.SQL.AVG";
                    break;
                case "BY":
                    strF1Keyword = string.Empty;
                    break;
                case "CALL":
                    strF1Keyword = "Oracle.ODT.SQL.CALL";
                    break;
                case "CHECK":
                    strF1Keyword = string.Empty;
                    break;
                case "CLOSE":
                    strF1Keyword = "Oracle.ODT.PLSQL.CLOSE";
                    break;
                // CLUSTER and CLUSTERS share the keyword for creating a cluster.
                case "CLUSTER":
                case "CLUSTERS":
                    strF1Keyword = "Oracle.ODT.SQL.CREATE CLUSTER";
                    break;
                case "FINAL":
                case "INSTANTIABLE":
                case "COLAUTH":
                    strF1Keyword = string.Empty;
                    break;
                // COLUMNS, INDEXES and PARAMETER(S) lead to .VSDevTools. keywords instead of SQL
                // reference keywords.
                case "COLUMNS":
                    strF1Keyword = "Oracle.ODT.VSDevTools.Tables.Columns";
                    break;
                case "COMPRESS":
                    strF1Keyword = string.Empty;
                    break;
                case "COUNT":
                    strF1Keyword = "Oracle.ODT.PLSQL.COUNT";
                    break;
                case "CRASH":
                    strF1Keyword = string.Empty;
                    break;
                case "CREATE":
                    strF1Keyword = "Oracle.ODT.SQL.CREATE ANY TABLE";
                    break;
                case "CURRENT":
                    strF1Keyword = "Oracle.ODT.SQL.CURRENT_SCHEMA";
                    break;
                case "CURSOR":
                    strF1Keyword = "Oracle.ODT.SQL.CURSOR";
                    break;
                case "DEFINE":
                    strF1Keyword = string.Empty;
                    break;
                case "DELETE":
                    strF1Keyword = "Oracle.ODT.SQL.DELETE";
                    break;
                case "DESC":
                    strF1Keyword = string.Empty;
                    break;
                case "DROP":
                    strF1Keyword = "Oracle.ODT.SQL.DROP TABLE";
                    break;
                case "EXISTS":
                    strF1Keyword = "Oracle.ODT.SQL.EXISTS";
                    break;
                case "FETCH":
                    strF1Keyword = "Oracle.ODT.PLSQL.FETCH";
                    break;
                case "FORCE":
                case "FROM":
                    strF1Keyword = string.Empty;
                    break;
                // LOCK leads to the LOCK TABLE topic; MODE, NOWAIT, SHARE and EXCLUSIVE each get
                // their own keyword.
                case "LOCK":
                    strF1Keyword = "Oracle.ODT.PLSQL.LOCK TABLE";
                    break;
                case "MODE":
                    strF1Keyword = "Oracle.ODT.SQL.STATS_MODE";
                    break;
                case "NOWAIT":
                    strF1Keyword = "Oracle.ODT.PLSQL.NOWAIT";
                    break;
                case "SHARE":
                    strF1Keyword = "Oracle.ODT.SQL.SHARE";
                    break;
                case "EXCLUSIVE":
                    strF1Keyword = "Oracle.ODT.SQL.EXCLUSIVE";
                    break;
                case "GRANT":
                    strF1Keyword = "Oracle.ODT.SQL.GRANT";
                    break;
                case "GROUP":
                    strF1Keyword = "Oracle.ODT.PLSQL.GROUP BY";
                    break;
                case "HAVING":
                case "IDENTIFIED":
                    strF1Keyword = string.Empty;
                    break;
                case "INDEX":
                    strF1Keyword = "Oracle.ODT.SQL.CREATE INDEX";
                    break;
                case "INDEXES":
                    strF1Keyword = "Oracle.ODT.VSDevTools.Tables.Indexes";
                    break;
                case "INTO":
                    strF1Keyword = "Oracle.ODT.PLSQL.INTO";
                    break;
                case "INSERT":
                    strF1Keyword = "Oracle.ODT.PLSQL.INSERT";
                    break;
                case "INTERSECT":
                    strF1Keyword = "Oracle.ODT.PLSQL.INTERSECT";
                    break;
                case "MAX":
                    strF1Keyword = "Oracle.ODT.SQL.MAX";
                    break;
                case "MIN":
                    strF1Keyword = "Oracle.ODT.SQL.MIN";
                    break;
                case "MINUS":
                    strF1Keyword = "Oracle.ODT.PLSQL.MINUS";
                    break;
                case "NCLOB_BASE":
                    strF1Keyword = "Oracle.ODT.SQL.NCLOB";
                    break;
                case "NOCOMPRESS":
                // NOCOMPRESS falls through to ON and so returns the ON COMMIT REFRESH keyword.
                case "ON":
                    strF1Keyword = "Oracle.ODT.SQL.ON COMMIT REFRESH";
                    break;
                case "OPEN":
                    strF1Keyword = "Oracle.ODT.PLSQL.OPEN";
                    break;
                case "OPTION":
                    strF1Keyword = string.Empty;
                    break;
                case "ORDER":
                    strF1Keyword = "Oracle.ODT.SQL.ORDER";
                    break;
                case "OVERLAPS":
                case "OVERRIDING":
                case "PARTITION":
                    strF1Keyword = string.Empty;
                    break;
                case "PRIOR":
                    strF1Keyword = "Oracle.ODT.PLSQL.PRIOR";
                    break;
                case "PUBLIC":
                    strF1Keyword = "Oracle.ODT.SQL.PUBLIC";
                    break;
                case "RESOURCE":
                    strF1Keyword = "Oracle.ODT.SQL.RESOURCE";
                    break;
                case "REVOKE":
                    strF1Keyword = "Oracle.ODT.SQL.REVOKE";
                    break;
                case "ROLLBACK":
                    strF1Keyword = "Oracle.ODT.PLSQL.ROLLBACK";
                    break;
                case "ROW":
                    strF1Keyword = string.Empty;
                    break;
                case "SAVEPOINT":
                    strF1Keyword = "Oracle.ODT.PLSQL.SAVEPOINT";
                    break;
                case "SEQUENCE":
                    strF1Keyword = "Oracle.ODT.SQL.CREATE SEQUENCE";
                    break;
                case "SEGMENT":
                    strF1Keyword = "Oracle.ODT.SQL.CREATE ROLLBACK SEGMENT";
                    break;
                case "SET":
                    strF1Keyword = "Oracle.ODT.PLSQL.SET";
                    break;
                case "SIZE":
                    strF1Keyword = string.Empty;
                    break;
                case "SOME":
                    strF1Keyword = "Oracle.ODT.SQL.SOME";
                    break;
                case "SQL":
                    strF1Keyword = "Oracle.ODT.PLSQL.SQL";
                    break;
                case "START":
                    strF1Keyword = "Oracle.ODT.PLSQL.START WITH";
                    break;
                case "STDDEV":
                    strF1Keyword = "Oracle.ODT.SQL.STDDEV";
                    break;
                case "SUBPARTITION":
                    strF1Keyword = string.Empty;
                    break;
                case "SUM":
                    strF1Keyword = "Oracle.ODT.SQL.SUM";
                    break;
                case "SYNONYM":
                    strF1Keyword = "Oracle.ODT.SQL.CREATE SYNONYM";
                    break;
                case "TO":
                case "TABAUTH":
                    strF1Keyword = string.Empty;
                    break;
                case "UNION":
                    strF1Keyword = "Oracle.ODT.SQL.UNION";
                    break;
                case "UNIQUE":
                    strF1Keyword = string.Empty;
                    break;
                case "USING":
                    strF1Keyword = "Oracle.ODT.PLSQL.USING";
                    break;
                case "SELF":
                    strF1Keyword = "Oracle.ODT.PLSQL.SELF";
                    break;
                case "RESULT":
                    strF1Keyword = string.Empty;
                    break;
                case "VARIANCE":
                    strF1Keyword = "Oracle.ODT.SQL.VARIANCE";
                    break;
                // VIEW and VIEWS share the keyword for creating a view.
                case "VIEW":
                case "VIEWS":
                    strF1Keyword = "Oracle.ODT.SQL.CREATE VIEW";
                    break;
                case "WHERE":
                    strF1Keyword = string.Empty;
                    break;
                case "CONNECT":
                    strF1Keyword = "Oracle.ODT.SQL.CONNECT";
                    break;

                case "CAT":
                    strF1Keyword = string.Empty;
                    break;

                case "DANGLING":
                    strF1Keyword = "Oracle.ODT.PLSQL.IS DANGLING";
                    break;

                case "EXECUTE":
                    strF1Keyword = "Oracle.ODT.PLSQL.EXECUTE";
                    break;
                // IMMEDIATE leads to the full EXECUTE IMMEDIATE topic, while EXECUTE alone gets a
                // shorter keyword.
                case "IMMEDIATE":
                    strF1Keyword = "Oracle.ODT.PLSQL.EXECUTE IMMEDIATE";
                    break;

                case "INDICATOR":
                    strF1Keyword = string.Empty;
                    break;

                case "LONG":
                    strF1Keyword = "Oracle.ODT.PLSQL.LONG";
                    break;
                
                case "RAW":
                    strF1Keyword = "Oracle.ODT.PLSQL.RAW";
                    break;

                // DOUBLE shares its keyword with BINARY_FLOAT and BINARY_DOUBLE further down.
                case "DOUBLE":
                    strF1Keyword = "Oracle.ODT.PLSQL.BINARY_FLOAT  BINARY_DOUBLE";
                    break;

                case "PRECISION":
                    strF1Keyword = string.Empty;
                    break;

                case "TRANSAC":
                    strF1Keyword = "Oracle.ODT.PLSQL.SET TRANSACTION";
                    break;

                case "READ":
                    strF1Keyword = "Oracle.ODT.SQL.READ";
                    break;

                case "ONLY":
                    strF1Keyword = string.Empty;
                    break;

                case "WORK":
                    strF1Keyword = string.Empty;
                    break;
                case "COMMIT":
                    strF1Keyword = "Oracle.ODT.PLSQL.COMMIT";
                    break;
                case "WRITE":
                    strF1Keyword = string.Empty;
                    break;

                case "REF":
                    strF1Keyword = "Oracle.ODT.PLSQL.REF";
                    break;
                // COMPILED and WRAPPED share one keyword for creating wrapped code.
                case "COMPILED":
                case "WRAPPED":
                    strF1Keyword = "Oracle.ODT.PLSQL.CREATE_WRAPPED";
                    break;
                case "ISOLATION":
                    strF1Keyword = "Oracle.ODT.SQL.ISOLATION_LEVEL";
                    break;

                case "LEVEL":
                    strF1Keyword = "Oracle.ODT.PLSQL.LEVEL";
                    break;
                case "SERIALIZABLE":
                case "SQLDATA":
                case "CUSTOMDATUM":
                case "ORADATA":
                case "COMMITTED":
                    strF1Keyword = string.Empty;
                    break;

                case "MULTISET":
                    strF1Keyword = "Oracle.ODT.SQL.MULTISET";
                    break;
                case "THE":
                case "ORGANIZATION":
                case "HEAP":
                case "BOTH":
                case "LEADING":
                case "TRAILING":
                    strF1Keyword = string.Empty;
                    break;
                case "FORALL":
                    strF1Keyword = "Oracle.ODT.PLSQL.FORALL";
                    break;
                case "BULK":
                    strF1Keyword = "Oracle.ODT.PLSQL.BULK COLLECT";
                    break;
                case "COLLECT":
                    strF1Keyword = "Oracle.ODT.SQL.COLLECT";
                    break;
                case "LIMIT":
                    strF1Keyword = "Oracle.ODT.PLSQL.LIMIT";
                    break;
                // SAVE falls through to NOCOPY and returns the same keyword.
                case "SAVE":
                case "NOCOPY":
                    strF1Keyword = "Oracle.ODT.PLSQL.NOCOPY";
                    break;

                case "MERGE":
                    strF1Keyword = "Oracle.ODT.PLSQL.MERGE";
                    break;
                // HIDDEN and SQL_STMT fall through to EXTERNAL and all return the keyword for
                // creating an external job.
                case "HIDDEN":
                case "SQL_STMT":
                case "EXTERNAL":
                    strF1Keyword = "Oracle.ODT.SQL.CREATE EXTERNAL JOB";
                    break;
                case "LIBRARY":
                    strF1Keyword = "Oracle.ODT.SQL.CREATE LIBRARY";
                    break;

                case "NAME":
                    strF1Keyword = string.Empty;
                    break;
                case "PARAMETER":
                    strF1Keyword = "Oracle.ODT.VSDevTools.Functions.Parameters";
                    break;
                case "STYLE":
                case "GENERAL":
                case "ORACLE":
                case "NATIVE":
                    strF1Keyword = string.Empty;
                    break;
                case "LANGUAGE":
                    strF1Keyword = "Oracle.ODT.SQL.NLS_LANGUAGE";
                    break;
                case "CALLING":
                case "STANDARD":
                case "TRUSTED":
                case "UNTRUSTED":
                    strF1Keyword = string.Empty;
                    break;
                case "PARAMETERS":
                    strF1Keyword = "Oracle.ODT.VSDevTools.Functions.Parameters";
                    break;

                case "CONTEXT":
                    strF1Keyword = "Oracle.ODT.SQL.CREATE CONTEXT";
                    break;
                case "LENGTH":
                    strF1Keyword = "Oracle.ODT.SQL.LENGTH";
                    break;
                case "MAXLEN":
                case "C":
                case "PASCAL":
                case "TDO":
                case "DURATION":
                    strF1Keyword = string.Empty;
                    break;
                
                case "CHARSETID":
                    strF1Keyword = "Oracle.ODT.SQL.NLS_CHARSET_ID";
                    break;
                case "CHARSETFORM":
                    strF1Keyword = string.Empty;
                    break;

                // CHAR and CHAR_BASE share the CHAR type topic; XMLTYPE near the end also returns
                // it.
                case "CHAR":
                case "CHAR_BASE":
                    strF1Keyword = "Oracle.ODT.PLSQL.CHAR";
                    break;

                case "DEFAULT":
                    strF1Keyword = "Oracle.ODT.PLSQL.DEFAULT";
                    break;

                // C-style integer names such as SHORT, INT and the SB/UB sizes return the same
                // NUMBER keyword as the numeric types above.
                case "SHORT":
                case "INT":
                case "SB1":
                case "SB2":
                case "SB4":
                case "UB1":
                case "UB2":
                case "UB4":
                    strF1Keyword = "Oracle.ODT.PLSQL.NUMBER";
                    break;

                case "FLOAT":
                    strF1Keyword = "Oracle.ODT.PLSQL.FLOAT";
                    break;
                // All LIKE variants, including LIKE2, LIKE4 and LIKEC, share one LIKE keyword.
                case "LIKE":
                case "LIKE2":
                case "LIKE4":
                case "LIKEC":
                    strF1Keyword = "Oracle.ODT.PLSQL.LIKE";
                    break;

                // OCI type names here and in the second group below all return a single OCI
                // keyword.
                case "OCINUMBER":
                case "OCISTRING":
                case "ORLVARY":
                case "OCIRAW":
                case "OCIDATE":
                case "OCIROWID":
                case "OCIDATETIME":
                case "OCIINTERVAL":
                case "OCIREFCURSOR":
                    strF1Keyword = "Oracle.ODT.SQL.OCI";
                    break;
                case "ORLANY":
                case "STRUCT":
                case "VOID":
                case "VALIST":
                    strF1Keyword = string.Empty;
                    break;

                case "REFERENCE":
                    strF1Keyword = "Oracle.ODT.SQL.REFERENCES";
                    break;

                case "STRING":
                    strF1Keyword = "Oracle.ODT.PLSQL.STRING";
                    break;
                case "OCITYPE":
                case "OCIDURATION":
                case "OCIREF":
                case "OCILOBLOCATOR":
                case "OCICOLL":
                    strF1Keyword = "Oracle.ODT.SQL.OCI";
                    break;
                case "SIZE_T":
                    strF1Keyword = string.Empty;
                    break;

                case "SQLCODE":
                    strF1Keyword = "Oracle.ODT.PLSQL.SQLCODE";
                    break;
                case "SQLSTATE":
                case "SQLNAME":
                case "STATIC":
                    strF1Keyword = string.Empty;
                    break;
                case "JAVA":
                    strF1Keyword = "Oracle.ODT.SQL.CREATE JAVA";
                    break;
                case "BOUND":
                    strF1Keyword = string.Empty;
                    break;

                // YEAR leads to the INTERVAL YEAR TO MONTH topic, while INTERVAL itself leads to
                // INTERVAL DAY TO SECOND.
                case "YEAR":
                    strF1Keyword = "Oracle.ODT.PLSQL.INTERVAL YEAR TO MONTH";
                    break;
                case "MONTH":
                    strF1Keyword = "Oracle.ODT.SQL.MONTH";
                    break;
                case "DAY":
                    strF1Keyword = "Oracle.ODT.SQL.DAY";
                    break;
                case "HOUR":
                case "MINUTE":
                case "SECOND":
                    strF1Keyword = string.Empty;
                    break;
                case "ZONE":
                    strF1Keyword = "Oracle.ODT.SQL.TIME_ZONE";
                    break;
                case "LOCAL":
                    strF1Keyword = "Oracle.ODT.SQL.LOCALTIMESTAMP";
                    break;
                // All four TIMEZONE_ fields share the DBTIMEZONE keyword.
                case "TIMEZONE_HOUR":
                case "TIMEZONE_MINUTE":
                case "TIMEZONE_REGION":
                case "TIMEZONE_ABBR":
                    strF1Keyword = "Oracle.ODT.SQL.DBTIMEZONE";
                    break;
                case "TIME":
                    strF1Keyword = string.Empty;
                    break;
                case "TIMESTAMP":
                    strF1Keyword = "Oracle.ODT.PLSQL.TIMESTAMP";
                    break;
                case "INTERVAL":
                    strF1Keyword = "Oracle.ODT.PLSQL.INTERVAL DAY TO SECOND";
                    break;

                case "DATE":
                    strF1Keyword = "Oracle.ODT.SQL.DATE";
                    break;

                // AGENT and TRANSACTIONAL fall through to VALUE and return its keyword.
                case "AGENT":
                case "TRANSACTIONAL":
                case "VALUE":
                    strF1Keyword = "Oracle.ODT.PLSQL.VALUE";
                    break;
                case "MEMBER":
                    strF1Keyword = "Oracle.ODT.SQL.MEMBER";
                    break;
                case "OBJECT":
                    strF1Keyword = string.Empty;
                    break;
                case "CONSTRUCTOR":
                case "STORED":
                case "FIXED":
                    strF1Keyword = string.Empty;
                    break;
                case "VARYING":
                    strF1Keyword = "Oracle.ODT.PLSQL.VARYING";
                    break;
                case "UNSIGNED":
                    strF1Keyword = string.Empty;
                    break;
                case "BINARY":
                    strF1Keyword = "Oracle.ODT.PLSQL.BINARY";
                    break;
                case "MAP":
                    strF1Keyword = "Oracle.ODT.SQL.MAP";
                    break;
                case "OPERATOR":
                    strF1Keyword = "Oracle.ODT.SQL.CREATE OPERATOR";
                    break;
                case "NATIONAL":
                    strF1Keyword = string.Empty;
                    break;
                case "CHARACTER":
                    strF1Keyword = "Oracle.ODT.PLSQL.CHARACTER";
                    break;
                case "NCHAR":
                    strF1Keyword = "Oracle.ODT.PLSQL.NCHAR";
                    break;
                case "LARGE":
                    strF1Keyword = string.Empty;
                    break;
                case "CHARSET":
                    strF1Keyword = "Oracle.ODT.SQL.NLS_CHARSET_NAME";
                    break;

                case "nonnative_string_literal":
                case "OPAQUE":
                    strF1Keyword = string.Empty;
                    break;
                case "UNDER":
                    strF1Keyword = "Oracle.ODT.SQL.UNDER";
                    break;
                case "SAMPLE":
                case "BLOCK":
                case "numeric_literal":
                case "string_literal":
                    strF1Keyword = string.Empty;
                    break;   
               
                case "PIPE":
                    strF1Keyword = "Oracle.ODT.PLSQL.DBMS_PIPE";
                    break;

                case "DETERMINISTIC":
                    strF1Keyword = "Oracle.ODT.PLSQL.DETERMINISTIC";
                    break;

                case "PARALLEL_ENABLE":
                    strF1Keyword = "Oracle.ODT.PLSQL.PARALLEL_ENABLE";
                    break;
                case "PIPELINED":
                case "AGGREGATE":
                    strF1Keyword = string.Empty;
                    break;
                case "BYTE":
                    strF1Keyword = "Oracle.ODT.SQL.BYTE";
                    break;
                case "INVALIDATE":
                case "CASCADE":
                case "INCLUDING":
                    strF1Keyword = string.Empty;
                    break;
                case "EXCEPTIONS":
                    strF1Keyword = "Oracle.ODT.PLSQL.EXCEPTION_INIT";
                    break;
                case "ADD":
                    strF1Keyword= string.Empty; 
                    break;
                
                case "RENAME":
                    strF1Keyword = "Oracle.ODT.SQL.RENAME";
                    break;
                case "MODIFY":
                case "ATTRIBUTE":
                case "DATA":
                    strF1Keyword = string.Empty;
                    break;
                case "CONVERT":
                    strF1Keyword = "Oracle.ODT.SQL.CONVERT";
                    break;

                case "SUBSTITUTABLE":
                case "alternatively_quoted_nonnative_string_literal":
                case "alternatively_quoted_string_literal":
                case "ELEMENT":
                    strF1Keyword = string.Empty;
                    break;

                case "INDICES":
                    strF1Keyword = "Oracle.ODT.PLSQL.INDICES OF";
                    break;
                case "A":
                    strF1Keyword = string.Empty;
                    break;
                case "EMPTY":
                    strF1Keyword = "Oracle.ODT.PLSQL.IS EMPTY";
                    break;
                case "EXCEPT":
                    strF1Keyword = "Oracle.ODT.PLSQL.MULTISET EXCEPT";
                    break;
                case "SUBMULTISET":
                    strF1Keyword = "Oracle.ODT.SQL.SUBMULTISET";
                    break;
                case "SPARSE":
                    strF1Keyword = string.Empty;
                    break;

                // Conditional-compilation tokens (PP_ prefix) reuse the keywords of the matching
                // ordinary words. PP_END and PP_ERROR get none.
                case "PP_IF":
                    strF1Keyword = "Oracle.ODT.PLSQL.IF";
                    break;

                case "PP_THEN":
                    strF1Keyword = "Oracle.ODT.PLSQL.THEN";
                    break;

                case "PP_ELSE":
                    strF1Keyword = "Oracle.ODT.PLSQL.ELSE";
                    break;

                case "PP_ELSIF":
                    strF1Keyword = "Oracle.ODT.PLSQL.ELSIF";
                    break;
                case "PP_END":
                case "PP_ERROR":
                    strF1Keyword = string.Empty;
                    break;
                case "BINARY_DOUBLE":
                case "BINARY_FLOAT":
                    strF1Keyword = "Oracle.ODT.PLSQL.BINARY_FLOAT  BINARY_DOUBLE";
                    break;

                case "BINARY_INTEGER":
                    strF1Keyword = "Oracle.ODT.PLSQL.BINARY_INTEGER";
                    break;

                case "BOOLEAN":
                    strF1Keyword = "Oracle.ODT.PLSQL.BOOLEAN";
                    break;
                case "BETWEEN":
                    strF1Keyword = "Oracle.ODT.PLSQL.BETWEEN";
                    break;

                case "COALESCE":
                    strF1Keyword = "Oracle.ODT.SQL.COALESCE";
                    break;

                case "COMMENT":
                    strF1Keyword = "Oracle.ODT.PLSQL.COMMENT";
                    break;
                case "CURRVAL":
                    strF1Keyword = "Oracle.ODT.SQL.CURRVAL";
                    break;
                case "EXTENDS":
                    strF1Keyword = string.Empty;
                    break;

                case "EXTRACT":
                    strF1Keyword = "Oracle.ODT.SQL.EXTRACT ()";
                    break;

                // TRUE and FALSE share a single keyword.
                case "TRUE":
                case "FALSE":
                    strF1Keyword = "Oracle.ODT.PLSQL.TRUE";
                    break;
                case "MLSLABEL":
                    strF1Keyword = string.Empty;
                    break;

                // NATURAL and NATURALN share one combined keyword; POSITIVE and POSITIVEN below do
                // the same.
                case "NATURALN":
                case "NATURAL":
                    strF1Keyword = "Oracle.ODT.PLSQL.NATURAL  NATURALN";
                    break;

                case "NEXTVAL":
                    strF1Keyword = "Oracle.ODT.PLSQL.NEXTVAL";
                    break;
                case "NULLIF":
                    strF1Keyword = "Oracle.ODT.SQL.NULLIF";
                    break;

                case "NVARCHAR2":
                    strF1Keyword = "Oracle.ODT.SQL.NVARCHAR2";
                    break;
                case "PCTFREE":
                    strF1Keyword = string.Empty;
                    break;
                case "PLS_INTEGER":
                    strF1Keyword = "Oracle.ODT.PLSQL.PLS_INTEGER";
                    break;

                case "POSITIVEN":
                case "POSITIVE":
                    strF1Keyword = "Oracle.ODT.PLSQL.POSITIVE  POSITIVEN";
                    break;
                case "RELEASE":
                    strF1Keyword = string.Empty;
                    break;
                case "ROWID":
                    strF1Keyword = "Oracle.ODT.PLSQL.ROWID";
                    break;

                case "ROWNUM":
                    strF1Keyword = "Oracle.ODT.PLSQL.ROWNUM";
                    break;

                case "ROWTYPE":
                    strF1Keyword = "Oracle.ODT.PLSQL.%ROWTYPE";
                    break;

                case "SIGNTYPE":
                    strF1Keyword = "Oracle.ODT.PLSQL.SIGNTYPE";
                    break;
                case "SPACE":
                    strF1Keyword = string.Empty;
                    break;
                case "SQLERRM":
                    strF1Keyword = "Oracle.ODT.PLSQL.SQLERRM";

                    break;
                case "SUCCESSFUL":
                    strF1Keyword = string.Empty;
                    break;

                case "SYSDATE":
                    strF1Keyword = "Oracle.ODT.SQL.SYSDATE";
                    break;

                case "SYS_REFCURSOR":
                    strF1Keyword = "Oracle.ODT.PLSQL.SYS_REFCURSOR";
                    break;

                case "TRIGGER":
                    strF1Keyword = "Oracle.ODT.SQL.CREATE TRIGGER";
                    break;

                case "UID":
                    strF1Keyword = "Oracle.ODT.SQL.UID";
                    break;

                case "UROWID":
                    strF1Keyword = "Oracle.ODT.SQL.UROWID";
                    break;

                case "USER":
                    strF1Keyword = "Oracle.ODT.SQL.USER";
                    break;
      
                case "VALIDATE":
                    strF1Keyword = "Oracle.ODT.SQL.ENABLE VALIDATE";
                    break;

                case "VARCHAR2":
                    strF1Keyword = "Oracle.ODT.SQL.VARCHAR2";
                    break;
                     // VARCHAR is sent to the VARCHAR2 topic.
                     case "VARCHAR":
                    strF1Keyword = "Oracle.ODT.SQL.VARCHAR2";
                    break;

                case "WHENEVER":
                    strF1Keyword = string.Empty;
                    break;
                case "XMLTYPE":
                    strF1Keyword = "Oracle.ODT.PLSQL.CHAR";
                    break;
            }
            // Names that matched no case reach this point with the empty default.
            return strF1Keyword;
        }

        /// <summary>
        /// Tells whether a line/column position falls in the span. Any line strictly between the
        /// start and end lines counts as inside, whatever the column. On the start line the start
        /// column is checked, and the end column too when the span ends on that line. On a later end
        /// line only the end column is checked, and that check includes the column at iEndIndex.
        /// </summary>
        public static bool IsInsideTextSpan(TextSpan ts, int line, int col)
        {
            if (line > ts.iStartLine && line < ts.iEndLine)
                return true;
            else if (line == ts.iStartLine && col >= ts.iStartIndex && (line != ts.iEndLine || col <= ts.iEndIndex))
                return true;
            else if (line == ts.iEndLine && line != ts.iStartLine && col <= ts.iEndIndex)
                return true;

            // Lines before the start or after the end, and out-of-range columns on the start or
            // end line, fall through to false.
            return false;
        }

        #region Methods to process argument list

        /// <summary>
        /// Resolves the identifier before an open parenthesis into method metadata for parameter
        /// tips. ctxName may have one, two or three dot-separated parts, and how many are present
        /// decides which FindMethod overload runs. sDocId names the document being edited and is
        /// used only for unqualified names, so methods of the document's own package or object type
        /// are preferred. The result is null when nothing is found or when any step throws.
        /// </summary>
        internal static OracleMethodMetaData[] GetMethodList(OracleUILConnCtx ConnCtx, string ctxName, string sDocId)
        {
            OracleMethodMetaData[] arrMethods = null;

            try
            {
                // The database-link part that ParseIdentifier returns is not used by this method.
                string strDBlink = null;

                //get schema and package name
                string[] arrStrings = new string[3];
                // The three slots are read as schema, container and member. The cases below read
                // slot 1 for a one-part name, slots 0 and 1 for two parts, and all three slots for
                // three parts.
                OracleUIVHelper.ParseIdentifier(ctxName, out arrStrings[0], out arrStrings[1], out arrStrings[2], out strDBlink);

                //get how many parts there are
                int numParts = 0;
                // Counts the slots ParseIdentifier filled. For example, "PKG.PROC" fills two
                // slots, so numParts is 2.
                foreach (string str in arrStrings)
                {
                    if (str != null)
                        ++numParts;
                }

                // Nothing usable was parsed, so there is nothing to look up.
                if (numParts <= 0)
                    return null;

                // The live connection is fetched by the id from the given context; its
                // DefaultSchemaName stands in wherever no schema was typed.
                OracleUILConn UILConn = OracleProviderInterfaceUtilities.GetUILConnection(ConnCtx.UILConn.Id);

                switch (numParts)
                {
                    // it means just the method name (or any unqualified object name) is provided
                    case 1:
                        OracleUILConnCtx cctx = null;
                        // MethodOmoObj is the object behind the document being edited; its name is
                        // used below as the container to search. The cctx output is not used.
                        OmoObject MethodOmoObj = OracleUILMethodDoc.GetOmoObjectFromID(sDocId, out cctx);

                        // ParseId splits the document id into parts. The second output is compared
                        // case-insensitively with object-kind labels, so the member lookup below
                        // runs only for package and object type documents and their bodies.
                        string oType, sPackageName, packageOwner, packageObj;
                        // check if the omoObj is a package.  if it is check to see if the method resides within the package
                        if (OracleUILMethodDoc.ParseId(sDocId, out oType, out sPackageName, out packageOwner, out packageObj))
                            if ((String.Compare(sPackageName, "Package", true) == 0) || (String.Compare(sPackageName, "Package Body", true) == 0)
                                || (String.Compare(sPackageName, "Object Type", true) == 0) || (String.Compare(sPackageName, "Object Type Body", true) == 0))
                            {
                                // Tries the name as a member of the edited object in the default
                                // schema first. For example, while editing package body PKG,
                                // typing PROC( looks for PKG.PROC.
                                arrMethods = OracleMLSUtils.FindMethod(ConnCtx, UILConn.DefaultSchemaName, OracleUIVHelper.FormatIdentifier(MethodOmoObj.Name), OracleUIVHelper.FormatIdentifier(arrStrings[1]));

                                // A member match ends the switch here; otherwise control falls
                                // through to the standalone lookup below.
                                if (arrMethods != null)
                                    break;
                            }
                        // Also reached for documents that are not packages or object types: the
                        // name is treated as a standalone function, procedure or synonym in the
                        // default schema.
                        arrMethods = OracleMLSUtils.FindMethod(ConnCtx, UILConn.DefaultSchemaName, OracleUIVHelper.FormatIdentifier(arrStrings[1]));
                        break;

                    // it means both schema and method name are provided
                    // or package/object type and method name are provided
                    case 2:
                        // Two parts are ambiguous, so schema.method is tried first and
                        // container.method in the default schema only when that returns null. For
                        // example, "HR.GET_SAL" first looks for GET_SAL in schema HR, then for
                        // method GET_SAL of object HR in the default schema.
                        if ((arrMethods = OracleMLSUtils.FindMethod(ConnCtx, OracleUIVHelper.FormatIdentifier(arrStrings[0]), OracleUIVHelper.FormatIdentifier(arrStrings[1]))) == null)
                            arrMethods = OracleMLSUtils.FindMethod(ConnCtx,
                                UILConn.DefaultSchemaName,
                                                        OracleUIVHelper.FormatIdentifier(arrStrings[0]),
                                                        OracleUIVHelper.FormatIdentifier(arrStrings[1]));
                        break;

                    // it means schema, package name and method name (or object type name and
                    // method name) is provided
                    case 3:
                        // Three parts are unambiguous: schema, then package or object type, then
                        // method.
                        arrMethods = OracleMLSUtils.FindMethod(ConnCtx,
                                                        OracleUIVHelper.FormatIdentifier(arrStrings[0]),
                                                        OracleUIVHelper.FormatIdentifier(arrStrings[1]),
                                                        OracleUIVHelper.FormatIdentifier(arrStrings[2]));
                        break;
                    // Only three slots are counted, so numParts above three cannot occur.
                    default:
                        break;
                }
            }
            catch (System.Exception e)
            {
                // The exception is written to the debug output and the activity log, and the
                // caller sees null, just as when nothing is found.
                OracleSVCDbg.WriteLine(e);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                            "OracleUILMethodDoc.GetMethodList",
                                            "Exception when getting method list", 0, e);

                return null;
            }
            return arrMethods;
        }

        #endregion Methods to process argument list

        #region Completion Listing methods

        /// <summary>
        /// Orders NamesListObject entries by name using culture-sensitive CompareTo. An element of
        /// any other type makes the cast throw during the sort.
        /// </summary>
        private class ObjNamesComparerHelper : IComparer
        {
            public int Compare(Object x, Object y)
            {
                return ((NamesListObject)x).name.CompareTo(((NamesListObject)y).name);
            }
        }

        /// <summary>
        /// Orders the collected OmoObject members by Name in the same way, so columns, attributes
        /// and methods are sorted together in one order.
        /// </summary>
        private class GetCompletionListHelper : IComparer
        {
            public int Compare(Object x, Object y)
            {
                return ((OmoObject)x).Name.CompareTo(((OmoObject)y).Name);
            }
        }

        /// <summary>
        /// Process the given context name and returns the list of object members associated
        /// with the given context.
        /// NOTE : The method currently doesn't handle database links and will not return any.
        /// </summary>
        /// <param name="ConnCtx">connection context that this method belongs</param>
        /// <param name="ctxName">name of the context</param>
        /// <returns>
        /// array of completion strings will be returned.
        /// </returns>
        public static ORACLECOMPLETIONITEM[] GetCompletionList(OracleUILConnCtx ConnCtx, string ctxName)
        {
            // Used as the source name in every activity-log entry this method writes.
            string strFunctionName = "OracleUILMethodDoc.GetCompletionList";

            Hashtable OmoObjNamesList = null;
            // The previous cursor is saved and a wait cursor shown while schema data loads; the
            // finally block at the end puts it back on every exit path.
            Cursor CurCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            try
            {
                // memberList collects metadata objects (methods, attributes, columns) of one named
                // object; objectList collects name and type pairs for all objects of a schema. The
                // two are merged into one array at the end.
                ArrayList memberList = new ArrayList();
                ArrayList objectList = new ArrayList();

                OracleUILConn UILConn = OracleProviderInterfaceUtilities.GetUILConnection(ConnCtx.UILConn.Id);

                // Only a context ending in a dot produces entries. Anything else leaves both lists
                // empty, and a zero-length array is returned.
                if (ctxName.EndsWith("."))
                {
                    // Marks a failed or unsupported step, so the later nested branches are skipped
                    // instead of returning early from inside the try.
                    bool bErrorOccured = false;

                    // ensure the UILConn is open
                    OracleUILGlobal.PushUILContext();
                    OracleUILGlobal.UILContext.CanPrompt = false;
                    try
                    {
                        UILConn.Open();
                    }
                    finally
                    {
                        OracleUILGlobal.PopUILContext();
                    }

                    //get schema and object name strings
                    string strSchema = null, strObj = null, strSubProg = null, strDBlink = null;
                    try
                    {
                        // The trailing dot is removed before parsing. For example, "HR.EMP." is
                        // parsed as "HR.EMP".
                        OracleUIVHelper.ParseIdentifier(ctxName.Substring(0, ctxName.Length - 1),
                            out strSchema, out strObj, out strSubProg, out strDBlink);
                    }
                    catch (System.Exception e)
                    {
                        bErrorOccured = true;
                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                    strFunctionName,
                                                    String.Format("Exception when parsing identifier: {0}",
                                                    ctxName), 0, e);
                    }

                    if (!bErrorOccured)
                    {
                        // Accepted shapes are "OBJ." and "SCHEMA.OBJ.". A database link, a missing
                        // object part or a third part stops the lookup and gives an empty list.
                        if ((strDBlink != null) || ((strObj == null) || (strSubProg != null)))
                        {
                            bErrorOccured = true;
                        }

                        if (!bErrorOccured)
                        {
                            // True when no schema was typed. This later allows the PUBLIC synonym
                            // fallback and the reading of the single name as a schema.
                            bool bDefaultSchema = (strSchema == null);
                            string strOwner = bDefaultSchema ? UILConn.DefaultSchemaName : strSchema;

                            // context for the operation
                            OracleUILConnCtx uCtx = new OracleUILConnCtx(UILConn, strOwner);

                            // the name of of the package
                            string strPackage = strObj;

                            // The result is nested: schema name maps to a table whose
                            // Connection.GENERIC entry maps object names to their
                            // SchemaObjectType. Only schemas allowed by the include and exclude
                            // lists are present.
                            Hashtable objList = UILConn.GetObjectNamesList(UILConn.IncludeSchemaNames, UILConn.ExcludeSchemaNames, false);

                            Hashtable schemaList = null;
                            string userName = null;
                            bool bContain = false;
                            if (objList.ContainsKey(strOwner))
                            {
                                bContain = true;
                                // Both lookups are exact, case-sensitive Hashtable lookups on the
                                // names as ParseIdentifier produced them.
                                schemaList = (Hashtable)((Hashtable)objList[strOwner])[Connection.GENERIC];
                                // The Get* collections are indexed by the quoted "OWNER"."OBJECT"
                                // form built here. For example, owner HR and object EMP give
                                // "HR"."EMP" with the quotes included.
                                userName = String.Format("\"{0}\".\"{1}\"", strOwner, strPackage);
                            }

                            // if the stated package is within the stated schema (could have been taken from the default schema too)
                            if (bContain && (schemaList != null && schemaList.ContainsKey(strPackage)))
                            {
                                SchemaObjectType schObjType = (SchemaObjectType)schemaList[strPackage];

                                // we are dealing with a package
                                if (schObjType == SchemaObjectType.Package)
                                {
                                    // Each object kind has its own try block, so a failure is
                                    // logged and the members gathered so far are still returned.
                                    try
                                    {
                                        // the Package Omo Object
                                        Package locPackage = uCtx.GetPackages()[userName];

                                        if (locPackage != null)
                                        {
                                            // Initialize loads the details that Methods reads
                                            // below.
                                            locPackage.Initialize();

                                            // go through all of the package's methods
                                            foreach (PackageMethod locPackageMethod in locPackage.Methods)
                                            {
                                                // Despite its name, bExists is true while no method
                                                // of the same name has been kept. Same-name
                                                // overloads therefore appear once: two PUT overloads
                                                // give one PUT entry.
                                                bool bExists = true;
                                                foreach (object o in memberList)
                                                {
                                                    if ((o is PackageMethod) &&
                                                        ((PackageMethod)(o as PackageMethod)).Name.CompareTo(locPackageMethod.Name) == 0)
                                                    {
                                                        bExists = false;
                                                    }
                                                }
                                                // add to a list of okay members
                                                if (bExists)
                                                    memberList.Add(locPackageMethod);
                                            }
                                        }
                                    }
                                    catch (System.Exception e)
                                    {
                                        OracleSVCDbg.WriteLine(e);
                                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                                    strFunctionName,
                                                                    "Exception when processing package methods", 0, e);
                                    }
                                }
                                else if (schObjType == SchemaObjectType.ObjectType)
                                {
                                    try
                                    {
                                        // the ObjectType Omo Object
                                        ObjectType locObjectType = uCtx.GetObjectTypes()[userName];

                                        if (locObjectType != null)
                                        {
                                            // The object type is initialized before its Attributes
                                            // and Methods are read.
                                            locObjectType.Initialize();

                                            // go through all of the attributes for the objectType
                                            foreach (ObjectAttribute locObjectAttribute in locObjectType.Attributes)
                                            {
                                                // Attributes are added with no duplicate check, one
                                                // entry per attribute.
                                                memberList.Add(locObjectAttribute);
                                            }

                                            // go through all of the objectype's methods
                                            foreach (ObjectMethod locObjectMethod in locObjectType.Methods)
                                            {
                                                bool bExists = true;
                                                // Each object method is initialized here before its
                                                // name is compared.
                                                locObjectMethod.Initialize();
                                                foreach (object o in memberList)
                                                {
                                                    if ((o is ObjectMethod) &&
                                                        ((ObjectMethod)(o as ObjectMethod)).Name.CompareTo(locObjectMethod.Name) == 0)
                                                    {
                                                        bExists = false;
                                                    }
                                                }
                                                // add to a list of okay members
                                                if (bExists)
                                                    memberList.Add(locObjectMethod);
                                            }
                                        }
                                    }
                                    catch (System.Exception e)
                                    {
                                        OracleSVCDbg.WriteLine(e);
                                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                                    strFunctionName,
                                                                    "Exception when processing object methods", 0, e);
                                    }
                                }
                                else if (schObjType == SchemaObjectType.Table)
                                {
                                    try
                                    {
                                        // the table Omo Object
                                        TableBase locTable = uCtx.GetTables()[userName];

                                        if (locTable != null)
                                        {
                                            // A table contributes only its columns, in the
                                            // collection's order; the final sort reorders them.
                                            locTable.Initialize();

                                            // go through all of the columns
                                            foreach (Column locColumn in locTable.Columns)
                                            {
                                                memberList.Add(locColumn);
                                            }
                                        }
                                    }
                                    catch (System.Exception e)
                                    {
                                        OracleSVCDbg.WriteLine(e);
                                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                                    strFunctionName,
                                                                    "Exception when processing tables", 0, e);
                                    }
                                }
                                else if (schObjType == SchemaObjectType.View)
                                {
                                    try
                                    {
                                        // the View Omo Object
                                        ViewBase locView = uCtx.GetViews()[userName];

                                        if (locView != null)
                                        {
                                            // Views are handled like tables: only their columns
                                            // are listed.
                                            locView.Initialize();

                                            // go through all of the columns
                                            foreach (Column locColumn in locView.Columns)
                                            {
                                                memberList.Add(locColumn);
                                            }
                                        }
                                    }
                                    catch (System.Exception e)
                                    {
                                        OracleSVCDbg.WriteLine(e);
                                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                                    strFunctionName,
                                                                    "Exception when processing views", 0, e);
                                    }
                                }
                                else if (schObjType == SchemaObjectType.Synonym)
                                {
                                    try
                                    {
                                        // the Synonym Omo Object
                                        Synonym locSynonym = uCtx.GetSynonyms()[userName];
                                        // When nothing is found in the default schema and no
                                        // schema was typed, a PUBLIC synonym of the same name is
                                        // tried. For example, "DUAL." first tries "SCOTT"."DUAL"
                                        // and then "PUBLIC"."DUAL", where SCOTT stands for the
                                        // default schema.
                                        if (locSynonym == null && bDefaultSchema)
                                        {
                                            string publicSyn = String.Format("\"PUBLIC\".\"{0}\"", strPackage);
                                            locSynonym = uCtx.GetSynonyms()[publicSyn];
                                        }
                                        if (locSynonym != null)
                                        {
                                            // Walks the synonym chain. Each pass initializes the
                                            // synonym and reads its target owner, name and type.
                                            // TABLE, VIEW, PACKAGE and TYPE targets add members
                                            // and stop; a SYNONYM target loads the next link and
                                            // continues; any other type stops with nothing added.
                                            // The continue jumps to the while test, so a missing
                                            // next link ends the loop.
                                            do
                                            {
                                                locSynonym.Initialize();
                                                string syndOwner = locSynonym.ObjectOwner;
                                                // A new context per link, because the target may
                                                // belong to a different owner than the synonym.
                                                OracleUILConnCtx synCtx = new OracleUILConnCtx(UILConn, syndOwner);
                                                string synUsrNm = String.Format("\"{0}\".\"{1}\"", syndOwner, locSynonym.ObjectName);
                                                // The target type is upper-cased and trimmed before
                                                // the exact comparisons below.
                                                string synType = locSynonym.ObjectType.ToUpper().Trim();

                                                if (String.Equals(synType, "TABLE"))
                                                {
                                                    // the table Omo Object
                                                    TableBase table = synCtx.GetTables()[synUsrNm];
                                                    // This break leaves the do-while, so a missing
                                                    // target ends the whole chain walk.
                                                    if (table == null)
                                                        break;
                                                    table.Initialize();

                                                    // go through all of the columns
                                                    foreach (Column locColumn in table.Columns)
                                                    {
                                                        memberList.Add(locColumn);
                                                    }
                                                    break;
                                                }

                                                if (String.Equals(synType, "VIEW"))
                                                {
                                                    // the View Omo Object
                                                    ViewBase view = synCtx.GetViews()[synUsrNm];
                                                    if (view == null)
                                                        break;
                                                    view.Initialize();

                                                    // go through all of the columns
                                                    foreach (Column locColumn in view.Columns)
                                                    {
                                                        memberList.Add(locColumn);
                                                    }
                                                    break;
                                                }

                                                if (String.Equals(synType, "PACKAGE"))
                                                {
                                                    // the Package Omo Object
                                                    Package locPackage = synCtx.GetPackages()[synUsrNm];
                                                    if (locPackage == null)
                                                        break;
                                                    locPackage.Initialize();

                                                    // go through all of the package's methods
                                                    foreach (PackageMethod locPackageMethod in locPackage.Methods)
                                                    {
                                                        bool bExists = true;
                                                        // Unlike the direct package branch above, package
                                                        // methods reached through a synonym are initialized
                                                        // one by one here.
                                                        locPackageMethod.Initialize();
                                                        foreach (object o in memberList)
                                                        {
                                                            if ((o is PackageMethod) &&
                                                                ((PackageMethod)(o as PackageMethod)).Name.CompareTo(locPackageMethod.Name) == 0)
                                                            {
                                                                bExists = false;
                                                            }
                                                        }
                                                        // add to a list of okay members
                                                        if (bExists)
                                                            memberList.Add(locPackageMethod);
                                                    }
                                                    break;
                                                }

                                                if (String.Equals(synType, "TYPE"))
                                                {
                                                    // the ObjectType Omo Object
                                                    ObjectType locObjectType = synCtx.GetObjectTypes()[synUsrNm];
                                                    if (locObjectType == null)
                                                        break;
                                                    locObjectType.Initialize();

                                                    // go through all of the attributes for the objectType
                                                    foreach (ObjectAttribute locObjectAttribute in locObjectType.Attributes)
                                                    {
                                                        memberList.Add(locObjectAttribute);
                                                    }

                                                    // go through all of the objectype's methods
                                                    foreach (ObjectMethod locObjectMethod in locObjectType.Methods)
                                                    {
                                                        bool bExists = true;
                                                        locObjectMethod.Initialize();
                                                        foreach (object o in memberList)
                                                        {
                                                            if ((o is ObjectMethod) &&
                                                                ((ObjectMethod)(o as ObjectMethod)).Name.CompareTo(locObjectMethod.Name) == 0)
                                                            {
                                                                bExists = false;
                                                            }
                                                        }
                                                        // add to a list of okay members
                                                        if (bExists)
                                                            memberList.Add(locObjectMethod);
                                                    }
                                                    break;
                                                }

                                                if (String.Equals(synType, "SYNONYM"))
                                                {
                                                    // The next link is looked up by the quoted target
                                                    // name in the current link's target-owner context.
                                                    locSynonym = synCtx.GetSynonyms()[synUsrNm];
                                                    continue;
                                                }

                                                // Other target kinds, such as functions, add nothing
                                                // to the list.
                                                break;
                                            }
                                            while (locSynonym != null);
                                        }
                                    }
                                    catch (System.Exception e)
                                    {
                                        OracleSVCDbg.WriteLine(e);
                                        OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                                    strFunctionName,
                                                                    "Exception when processing synonyms", 0, e);
                                    }
                                }
                            }
                            else if (bDefaultSchema)
                            {
                                // not just a schema alone, process all object names
                                OracleUILConnCtx connCtx = new OracleUILConnCtx(UILConn);
                                // Reached when no schema was typed and the single name is not an
                                // object of the default schema. The name is then tried as a
                                // schema, and that schema's objects are listed. For example, "HR."
                                // lists the objects in HR.
                                string[] arrSchemas;
                                try
                                {
                                    arrSchemas = connCtx.GetSchemas();
                                }
                                catch (System.Exception e)
                                {
                                    OracleSVCDbg.WriteLine(e);
                                    // On failure the array is left empty, so the IndexOf check
                                    // below finds no match and nothing is listed.
                                    arrSchemas = new string[0];
                                    OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                                strFunctionName,
                                                                "Exception when getting schema names", 0, e);
                                }
                                // Array.IndexOf uses exact, case-sensitive equality with the
                                // parsed name.
                                if (Array.IndexOf(arrSchemas, strObj) >= 0)
                                {
                                    OmoObjNamesList = UILConn.GetObjectNamesList(UILConn.IncludeSchemaNames, UILConn.ExcludeSchemaNames, false);
                                    if (OmoObjNamesList.ContainsKey(strObj))
                                    {
                                        Hashtable objNamesList = (Hashtable)((Hashtable)OmoObjNamesList[strObj])[Connection.GENERIC];
                                        try
                                        {
                                            foreach (DictionaryEntry de in objNamesList)
                                            {
                                                SchemaObjectType type = (SchemaObjectType)de.Value;

                                                // Only these object kinds are offered as names;
                                                // entries of any other kind are skipped.
                                                if ((type == SchemaObjectType.Table) || (type == SchemaObjectType.View)
                                                    || (type == SchemaObjectType.Sequence) || (type == SchemaObjectType.StoredProcedure)
                                                    || (type == SchemaObjectType.Function) || (type == SchemaObjectType.ObjectType)
                                                    || (type == SchemaObjectType.Synonym) || (type == SchemaObjectType.Package)
                                                    || (type == SchemaObjectType.ObjectType))
                                                {
                                                    // NamesListObject is a struct, since it is filled
                                                    // without new. Its type text comes from
                                                    // Utils.GetSchemaObjectType and becomes the tip
                                                    // shown next to the name.
                                                    NamesListObject obj;
                                                    obj.name = de.Key.ToString();
                                                    obj.type = Utils.GetSchemaObjectType(type);
                                                    objectList.Add(obj);
                                                }
                                            }
                                        }
                                        catch (System.Exception e)
                                        {
                                            OracleSVCDbg.WriteLine(e);
                                            OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                                                        strFunctionName,
                                                                        "Exception when populating names objects list", 0, e);
                                        }
                                    }
                                }
                            }
                        }
                    }
                } // if

                // sort the lists before merging
                objectList.Sort(new ObjNamesComparerHelper());
                // The two lists are sorted separately and then copied one after the other, so the
                // result holds the schema objects in order followed by the members in order, not
                // one merged ordering.
                memberList.Sort(new GetCompletionListHelper());
                // Sized exactly to both lists, and the two loops fill every slot in turn.
                ORACLECOMPLETIONITEM[] arrNames = new ORACLECOMPLETIONITEM[memberList.Count + objectList.Count];

                // merge the lists now
                int i = 0;
                foreach (NamesListObject compObj in objectList)
                {
                    arrNames[i] = new ORACLECOMPLETIONITEM();
                    // Display names are passed through FormatIdentifier so they are written in
                    // identifier form.
                    arrNames[i].bstrDisplayText = OracleUIVHelper.FormatIdentifier(compObj.name);
                    arrNames[i].bstrTextTip = compObj.type;
                    ++i;
                }

                foreach (OmoObject compObj in memberList)
                {
                    string strName = OracleUIVHelper.FormatIdentifier(compObj.Name);
                    arrNames[i] = new ORACLECOMPLETIONITEM();
                    arrNames[i].bstrDisplayText = strName;
                    // The tip is chosen by runtime type; a member of any other type is left with
                    // no tip text.
                    if (compObj is Column)
                        arrNames[i].bstrTextTip = "COLUMN";
                    else if (compObj is PackageMethod)
                        arrNames[i].bstrTextTip = "PACKAGE METHOD";
                    else if (compObj is ObjectAttribute)
                        arrNames[i].bstrTextTip = "OBJECT ATTRIBUTE";
                    else if (compObj is ObjectMethod)
                        arrNames[i].bstrTextTip = "OBJECT METHOD";
                    ++i;
                }

                return arrNames;
            }
            catch (System.Exception e)
            {
                OracleSVCDbg.WriteLine(e);

                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                            strFunctionName,
                                            String.Format("Exception when trying to get completion list for: {0}", ctxName), 0, e);

                // Callers get an empty array rather than null when anything above throws.
                return new ORACLECOMPLETIONITEM[0];
            }
            finally
            {
                // Restores the cursor saved at entry, whether the method returned normally or
                // through the catch.
                System.Windows.Forms.Cursor.Current = CurCursor;
            }
        }
        #endregion

        #region Methods to return intellisense information

        /// <summary>
        /// Builds tip metadata for a Function, StoredProcedure, PackageMethod or ObjectMethod, and
        /// returns null for any other object. Parameters[0] is always the return slot: empty name,
        /// direction "RETURN", and an empty type for procedures. The declared parameters follow in
        /// ordinal order, with SELF left out. The object should already be initialized, since its
        /// parameters and return value are read directly.
        /// </summary>
        internal static OracleMethodMetaData FillParameterMetaData(OmoObject pomoObj)
        {
            OracleMethodMetaData method = new OracleMethodMetaData();

            OracleParameterMetaData retParam = new OracleParameterMetaData();

            String strSchemaOwner = String.Empty;
            ParameterCollection pmtrCol = null;
            int nParamNum = 0;
            bool bObjectType = false;

            method.Name = pomoObj.Name;
            retParam.Name = "";
            retParam.Direction = "RETURN";

            if (pomoObj is Function)
            {
                Function func = pomoObj as Function;
                nParamNum = func.ParameterCount;
                pmtrCol = func.Parameters;
                strSchemaOwner = func.OwnerSchemaName;
                method.Type = "FUNCTION";
                // A user-defined return type is shown as owner.type; any other type shows the
                // PLSQLType enum name. For example, a function owned by HR that returns EMP_T
                // gives "HR.EMP_T".
                if ((pomoObj as Function).ReturnValue.DataType.PLSQLType.ToString().CompareTo("USERDEFINEDTYPE") == 0)
                {
                    retParam.Type = func.OwnerSchemaName + "." + ((DataTypeBase)func.ReturnValue.DataType).UserDefinedType;
                }
                else
                {
                    retParam.Type = func.ReturnValue.DataType.PLSQLType.ToString();
                }
            }
            else if (pomoObj is StoredProcedure)
            {
                StoredProcedure proc = pomoObj as StoredProcedure;
                nParamNum = proc.ParameterCount;
                pmtrCol = proc.Parameters;
                strSchemaOwner = proc.OwnerSchemaName;
                // Procedures have no return value, so the return slot stays in Parameters[0] with
                // an empty type.
                method.Type = "PROCEDURE";
                retParam.Type = "";
            }
            else if (pomoObj is PackageMethod)
            {
                PackageMethod pkgMeth = pomoObj as PackageMethod;
                nParamNum = pkgMeth.ParameterCount;
                pmtrCol = pkgMeth.Parameters;
                strSchemaOwner = pkgMeth.OwnerSchemaName;
                // Package methods report function or procedure through MethodType, and the return
                // slot is filled the same way as for standalone routines.
                if (pkgMeth.MethodType == MethodType.Function)
                {
                    method.Type = "FUNCTION";
                    if (pkgMeth.ReturnValue.DataType.PLSQLType.ToString().CompareTo("USERDEFINEDTYPE") == 0)
                    {
                        retParam.Type = pkgMeth.OwnerSchemaName + "." + ((DataTypeBase)pkgMeth.ReturnValue.DataType).UserDefinedType;
                    }
                    else
                    {
                        retParam.Type = pkgMeth.ReturnValue.DataType.PLSQLType.ToString();
                    }
                }
                else
                {
                    method.Type = "PROCEDURE";
                    retParam.Type = "";
                }
            }
            else if (pomoObj is ObjectMethod)
            {
                ObjectMethod objMeth = pomoObj as ObjectMethod;
                // A member method's parameter count includes the implicit SELF parameter. That is
                // why one is subtracted below when SELF is present.
                nParamNum = objMeth.ParameterNumber;
                pmtrCol = objMeth.Parameters;
                strSchemaOwner = objMeth.OwnerSchemaName;
                // Sets bObjectType when any parameter is named SELF, which decides below whether
                // ordinals are shifted by one.
                for (int i = 0; i < nParamNum; ++i)
                {
                    if (pmtrCol[i].Name.CompareTo("SELF") == 0)
                        bObjectType = true;
                }
                if (objMeth.MethodType == MethodType.Function)
                {
                    method.Type = "FUNCTION";
                    if (objMeth.ReturnValue.DataType.PLSQLType.ToString().CompareTo("USERDEFINEDTYPE") == 0)
                    {
                        retParam.Type = objMeth.OwnerSchemaName + "." + ((DataTypeBase)objMeth.ReturnValue.DataType).UserDefinedType;
                    }
                    else
                    {
                        retParam.Type = objMeth.ReturnValue.DataType.PLSQLType.ToString();
                    }
                }
                else
                {
                    method.Type = "PROCEDURE";
                    retParam.Type = "";
                }
            }
            else
                return null;

            OracleParameterMetaData parm;
            int nParam = 0;
            Parameter[] arrParamMap = null;
            // to remove the SELF parameter for OBJECT type
            if (bObjectType)
                nParam = nParamNum - 1;
            else
                nParam = nParamNum;
            // With no visible parameters arrParamMap stays null, and the metadata holds only the
            // return slot.
            if (nParam > 0)
            {
                arrParamMap = new Parameter[nParam];
                // Parameters are placed by ordinal, not by collection order. Ordinary ordinals
                // start at 1, so the slot is n-1; with SELF at ordinal 1 the others start at 2, so
                // the slot is n-2. For example, SELF=1, X=2, Y=3 puts X in slot 0 and Y in slot 1.
                for (int i = 0; i < nParamNum; ++i)
                {
                    Parameter param = pmtrCol[i];
                    int n = (int)param.Ordinal;
                    string parmName = param.Name;
                    if (parmName.CompareTo("SELF") != 0)
                    {
                        if (bObjectType)
                            arrParamMap[n - 2] = param;
                        else
                            arrParamMap[n - 1] = param;
                    }
                }
            }
            // One extra slot for the return entry. For example, a function with two parameters
            // gets three slots.
            method.Parameters = new OracleParameterMetaData[nParam + 1];

            method.Parameters[0] = retParam;
            int nParamCtr = 1;
            if (arrParamMap != null && arrParamMap.Length > 0)
            {
                foreach (Parameter paramMap in arrParamMap)
                {
                    parm = new OracleParameterMetaData();
                    parm.Name = paramMap.Name;
                    if (paramMap.DataType.PLSQLType.ToString().CompareTo("USERDEFINEDTYPE") == 0)
                    {
                        // A user-defined parameter type is qualified with the method's owner
                        // schema, as the return type is above.
                        parm.Type = strSchemaOwner + "." +
                            ((DataTypeBase)paramMap.DataType).UserDefinedType;
                    }
                    else
                    {
                        parm.Type = paramMap.DataType.PLSQLType.ToString();
                    }
                    // The enum direction becomes the "IN", "OUT" or "IN OUT" text from
                    // GetParamDirection.
                    parm.Direction = GetParamDirection(paramMap.Direction);
                    method.Parameters[nParamCtr++] = parm;
                }
            }

            return method;
        }

        /// <summary>
        /// Despite its name, this method does not add anything: it returns true when newMeth is not
        /// a duplicate of any method already in methList, and the caller does the add. A duplicate
        /// needs the same MethodType, the same return type for functions, the same ParameterCount,
        /// and non-SELF parameters that match in type, direction and ordinal once sorted. Parameter
        /// names are ignored, so f(a NUMBER, b VARCHAR2) and f(x NUMBER, y VARCHAR2) count as
        /// duplicates.
        /// </summary>
        internal static bool AddPackageMethodsToMethodTipList(PackageMethod newMeth, ArrayList methList)
        {
            bool bMatchReturn = false;
            bool bMatchParameters = false;
            bool bMatchAll = false;

            // The very same object already in the list is rejected at once, using
            // ArrayList.Contains equality.
            if (methList.Contains(newMeth))
                return false;

            // Flags are reset for each kept method. A continue leaves a flag false and moves on,
            // and a full match breaks out with all three true. If the loop ends without a break,
            // the flags hold the last comparison, which always has one of them false; an empty
            // list leaves the initial false values, so the result is true.
            foreach (PackageMethod curMeth in methList)
            {
                // Initialize temporary strings
                string strParamType2 = String.Empty;
                string strNewlyRetType = String.Empty;
                string strCurrentRetType = String.Empty;

                // Set flags
                bMatchAll = true;
                bMatchParameters = false;
                bMatchReturn = false;

                // Check to see if MethodType matches and there is no duplicate return types
                if (newMeth.MethodType == curMeth.MethodType)
                {
                    if (newMeth.MethodType == MethodType.Function)
                    {
                        // Get types of Return values for each Method
                        // Return values don't have a name but a type, currently
                        if (String.Compare("USERDEFINEDTYPE", newMeth.ReturnValue.DataType.PLSQLType.ToString()) == 0)
                        {
                            strNewlyRetType = newMeth.OwnerSchemaName + "." + ((DataTypeBase)newMeth.ReturnValue.DataType).UserDefinedType;
                        }
                        else
                        {
                            strNewlyRetType = newMeth.ReturnValue.DataType.PLSQLType.ToString();
                        }

                        if (String.Compare("USERDEFINEDTYPE", curMeth.ReturnValue.DataType.PLSQLType.ToString()) == 0)
                        {
                            strCurrentRetType = curMeth.OwnerSchemaName + "." + ((DataTypeBase)curMeth.ReturnValue.DataType).UserDefinedType;
                        }
                        else
                        {
                            strCurrentRetType = curMeth.ReturnValue.DataType.PLSQLType.ToString();
                        }

                        // String.Compare here is case-sensitive and culture-sensitive. Different
                        // return types mean this method is no duplicate, so the next one is
                        // checked.
                        if (String.Compare(strNewlyRetType, strCurrentRetType) == 0)
                        {
                            bMatchReturn = true;
                        }
                        else
                        {
                            bMatchReturn = false;
                            continue;
                        }
                    }
                    else
                    {
                        // not a function so no need to check return type
                        bMatchReturn = true;
                    }
                }
                else
                {
                    bMatchReturn = false;
                    continue;
                }

                // First check to see if the amount of parameters match
                if (newMeth.ParameterCount == curMeth.ParameterCount)
                {
                    bMatchParameters = true;
                }
                else
                {
                    bMatchParameters = false;
                    continue;
                }


                // Next, (despite order) check to see if the parameter types match
                ArrayList newParamList = new ArrayList();
                ArrayList curParamList = new ArrayList();

                // first build up an array with parameter properties
                foreach (Parameter newParam in newMeth.Parameters)
                {
                    // skip the special 'SELF' parameter
                    if (newParam.Name.CompareTo("SELF") != 0)
                    {
                        if (String.Compare("USERDEFINEDTYPE", newParam.DataType.PLSQLType.ToString()) == 0)
                        {
                            strParamType2 = newMeth.OwnerSchemaName + "." + ((DataTypeBase)newParam.DataType).UserDefinedType;
                        }
                        else
                        {
                            strParamType2 = newParam.DataType.PLSQLType.ToString();
                        }
                        ParamInfo pData;
                        pData.type = strParamType2;
                        pData.direction = OracleMLSUtils.GetParamDirection(newParam.Direction);
                        pData.ordinal = (int)newParam.Ordinal;
                        newParamList.Add(pData);
                    }
                }

                foreach (Parameter curParam in curMeth.Parameters)
                {
                    // skip the special 'SELF' parameter
                    if (curParam.Name.CompareTo("SELF") != 0)
                    {
                        if (String.Compare("USERDEFINEDTYPE", curParam.DataType.PLSQLType.ToString()) == 0)
                        {
                            strParamType2 = curMeth.OwnerSchemaName + "." + ((DataTypeBase)curParam.DataType).UserDefinedType;
                        }
                        else
                        {
                            strParamType2 = curParam.DataType.PLSQLType.ToString();
                        }

                        ParamInfo pData;
                        pData.type = strParamType2;
                        pData.direction = OracleMLSUtils.GetParamDirection(curParam.Direction);
                        pData.ordinal = (int)curParam.Ordinal;

                        curParamList.Add(pData);
                    }
                }

                // now sort the lists
                newParamList.Sort(new ParamInfoListHelper());
                curParamList.Sort(new ParamInfoListHelper());
                // and compare back-to-back
                for (int i = 0; i < newParamList.Count; ++i)
                {
                    ParamInfo pNew = (ParamInfo)newParamList[i];
                    ParamInfo pCur = (ParamInfo)curParamList[i];

                    // The != operator on strings compares text exactly, so "NUMBER" and "number"
                    // would count as different.
                    if (pNew.type != pCur.type   // type matches
                        || pNew.direction != pCur.direction  // direction matches
                        || pNew.ordinal != pCur.ordinal  // ordinal matches
                        )
                    {
                        bMatchAll = false;
                        break;
                    }
                }

                // If all three are true, this entry is already in the list
                if (bMatchAll)
                    break;
            }

            // If not duplicate, add to method list
            bool bCanInsert = !(bMatchReturn && bMatchParameters && bMatchAll);

            // Returns false only when some kept method matched on return type, parameter count and
            // every parameter, or when newMeth itself is already in the list.
            return bCanInsert;
        }

        /// <summary>
        /// Applies the same duplicate test as the package version above to object type methods; the
        /// only difference is that parameter counts come from ParameterNumber, which includes SELF
        /// for member methods.
        /// </summary>
        internal static bool AddObjectMethodsToMethodTipList(ObjectMethod newMeth, ArrayList methList)
        {
            bool bMatchReturn = false;
            bool bMatchParameters = false;
            bool bMatchAll = false;

            // Rejects the very same object before any field is compared.
            if (methList.Contains(newMeth))
                return false;

            // The flags follow the same rules as in the package version: reset per kept method,
            // left false by a continue, and all true only after a full match that breaks the loop.
            foreach (ObjectMethod curMeth in methList)
            {
                // Initialize temporary strings
                string strParamType2 = String.Empty;
                string strNewlyRetType = String.Empty;
                string strCurrentRetType = String.Empty;

                // Set flags
                bMatchAll = true;
                bMatchParameters = false;
                bMatchReturn = false;

                // Check to see if MethodType matches and there is no duplicate return types
                if (newMeth.MethodType == curMeth.MethodType)
                {
                    if (newMeth.MethodType == MethodType.Function)
                    {
                        // Get types of Return values for each Method
                        // Return values don't have a name but a type, currently
                        if (String.Compare("USERDEFINEDTYPE", newMeth.ReturnValue.DataType.PLSQLType.ToString()) == 0)
                        {
                            strNewlyRetType = newMeth.OwnerSchemaName + "." + ((DataTypeBase)newMeth.ReturnValue.DataType).UserDefinedType;
                        }
                        else
                        {
                            strNewlyRetType = newMeth.ReturnValue.DataType.PLSQLType.ToString();
                        }

                        if (String.Compare("USERDEFINEDTYPE", curMeth.ReturnValue.DataType.PLSQLType.ToString()) == 0)
                        {
                            strCurrentRetType = curMeth.OwnerSchemaName + "." + ((DataTypeBase)curMeth.ReturnValue.DataType).UserDefinedType;
                        }
                        else
                        {
                            strCurrentRetType = curMeth.ReturnValue.DataType.PLSQLType.ToString();
                        }

                        if (String.Compare(strNewlyRetType, strCurrentRetType) == 0)
                        {
                            bMatchReturn = true;
                        }
                        else
                        {
                            bMatchReturn = false;
                            continue;
                        }
                    }
                    else
                    {
                        // not a function so no need to check return type
                        bMatchReturn = true;
                    }
                }
                else
                {
                    bMatchReturn = false;
                    continue;
                }

                // First check to see if the amount of parameters match
                if (newMeth.ParameterNumber == curMeth.ParameterNumber)
                {
                    bMatchParameters = true;
                }
                else
                {
                    bMatchParameters = false;
                    continue;
                }


                // Next, (despite order) check to see if the parameter types match
                ArrayList newParamList = new ArrayList();
                ArrayList curParamList = new ArrayList();

                // first build up an array with parameter properties
                foreach (Parameter newParam in newMeth.Parameters)
                {
                    // skip the special 'SELF' parameter
                    if (newParam.Name.CompareTo("SELF") != 0)
                    {
                        if (String.Compare("USERDEFINEDTYPE", newParam.DataType.PLSQLType.ToString()) == 0)
                        {
                            strParamType2 = newMeth.OwnerSchemaName + "." + ((DataTypeBase)newParam.DataType).UserDefinedType;
                        }
                        else
                        {
                            strParamType2 = newParam.DataType.PLSQLType.ToString();
                        }
                        ParamInfo pData;
                        pData.type = strParamType2;
                        pData.direction = OracleMLSUtils.GetParamDirection(newParam.Direction);
                        pData.ordinal = (int)newParam.Ordinal;
                        newParamList.Add(pData);
                    }
                }

                foreach (Parameter curParam in curMeth.Parameters)
                {
                    // skip the special 'SELF' parameter
                    if (curParam.Name.CompareTo("SELF") != 0)
                    {
                        if (String.Compare("USERDEFINEDTYPE", curParam.DataType.PLSQLType.ToString()) == 0)
                        {
                            strParamType2 = curMeth.OwnerSchemaName + "." + ((DataTypeBase)curParam.DataType).UserDefinedType;
                        }
                        else
                        {
                            strParamType2 = curParam.DataType.PLSQLType.ToString();
                        }
                        
                        ParamInfo pData;
                        pData.type = strParamType2;
                        pData.direction = OracleMLSUtils.GetParamDirection(curParam.Direction);
                        pData.ordinal = (int)curParam.Ordinal;

                        curParamList.Add(pData);
                    }
                }

                // now sort the lists
                newParamList.Sort(new ParamInfoListHelper());
                curParamList.Sort(new ParamInfoListHelper());
                // and compare back-to-back
                for (int i = 0; i < newParamList.Count; ++i)
                {
                    ParamInfo pNew = (ParamInfo)newParamList[i];
                    ParamInfo pCur = (ParamInfo)curParamList[i];

                    if (pNew.type != pCur.type   // type matches
                        || pNew.direction != pCur.direction  // direction matches
                        || pNew.ordinal != pCur.ordinal  // ordinal matches
                        )
                    {
                        bMatchAll = false;
                        break;
                    }
                }

                // If all three are true, this entry is already in the list
                if (bMatchAll)
                    break;
            }

            // If not duplicate, add to method list
            bool bCanInsert = !(bMatchReturn && bMatchParameters && bMatchAll);

            // True means the caller may add newMeth; false means an equivalent overload is already
            // listed.
            return bCanInsert;
        }

        /// <summary>
        /// Finds a standalone function or procedure, or a synonym that leads to one, and returns a
        /// one-element array of its metadata, or null. Names are normalized with
        /// GetCaseSensitiveness before the lookup. For example, get_sal becomes GET_SAL, and a
        /// quoted "MixedCase" becomes MixedCase with its case kept.
        /// </summary>
        internal static OracleMethodMetaData[] FindMethod(OracleUILConnCtx ConnCtx, String schemaName,
            String methodName)
        {
            string schemaNameLocal = GetCaseSensitiveness(schemaName);
            string methodNameLocal = GetCaseSensitiveness(methodName);
            string synUsrNm = null;
            // The context is built with the schema name as passed in; the normalized names are
            // used only for the lookups below.
            OracleUILConnCtx uCtx = new OracleUILConnCtx(
                OracleProviderInterfaceUtilities.GetUILConnection(ConnCtx.UILConn.Id), schemaName);

            OracleMethodMetaData[] arrMethods = null;
            Hashtable objList = null;
            // A placeholder that is replaced before the switch; when the name is not found the
            // method returns first.
            SchemaObjectType queryType = (SchemaObjectType)(-1);

            try
            {
                objList = uCtx.UILConn.GetObjectNamesList(uCtx.UILConn.IncludeSchemaNames, uCtx.UILConn.ExcludeSchemaNames, false);
                // The object must appear in the cached names list under the normalized schema;
                // schemas outside the include and exclude settings are never found.
                if (objList.ContainsKey(schemaNameLocal) && ((Hashtable)((Hashtable)objList[schemaNameLocal])[Connection.GENERIC]).ContainsKey(methodNameLocal))
                {
                    queryType = (SchemaObjectType)((Hashtable)((Hashtable)objList[schemaNameLocal])[Connection.GENERIC])[methodNameLocal];
                }
                else
                    return null;

                // Only functions, procedures and synonyms are handled. Any other kind, such as a
                // package, leaves the result null.
                switch (queryType)
                {
                    case SchemaObjectType.Function:

                        Function func = uCtx.GetFunction(methodNameLocal, schemaNameLocal);
                        if (func != null)
                        {
                            func.Initialize();
                            arrMethods = new OracleMethodMetaData[1];
                            // A standalone function has one signature, so the array always has
                            // exactly one element.
                            arrMethods[0] = FillParameterMetaData(func);
                        }

                        break;
                    case SchemaObjectType.StoredProcedure:

                        StoredProcedure proc = uCtx.GetStoredProcedure(methodNameLocal, schemaNameLocal);
                        if (proc != null)
                        {
                            proc.Initialize();
                            arrMethods = new OracleMethodMetaData[1];
                            arrMethods[0] = FillParameterMetaData(proc);
                        }

                        break;

                    case SchemaObjectType.Synonym:

                        Synonym synonym = null;

                        // Walks the synonym chain from the starting name. Each pass moves the
                        // local names to the synonym's target. A PROCEDURE or FUNCTION target is
                        // resolved by a recursive call; a SYNONYM target loops again; anything
                        // else ends the walk with a null result.
                        do
                        {
                            synonym = uCtx.GetSynonym(methodNameLocal, schemaNameLocal);
                            if (synonym == null)
                                break;

                            synonym.Initialize();
                            schemaNameLocal = synonym.ObjectOwner;
                            methodNameLocal = synonym.ObjectName;
                            synUsrNm = String.Format("\"{0}\".\"{1}\"", schemaNameLocal, methodNameLocal);
                            string strObjectType = synonym.ObjectType.ToUpper().Trim();

                            if (strObjectType.CompareTo("PROCEDURE") == 0
                                || strObjectType.CompareTo("FUNCTION") == 0)
                            {
                                // The target owner and name are passed through FormatIdentifier
                                // and back into this method, which normalizes them again before
                                // its own lookup.
                                arrMethods = FindMethod(ConnCtx, OracleUIVHelper.FormatIdentifier(schemaNameLocal), OracleUIVHelper.FormatIdentifier(methodNameLocal));
                                break;
                            }

                            if (strObjectType.CompareTo("SYNONYM") != 0)
                            {
                                break;
                            }

                            // This fetch decides only whether to loop again; the next pass looks
                            // the synonym up once more through GetSynonym, using the updated local
                            // names.
                            synonym = uCtx.GetSynonyms()[synUsrNm];

                        } while (synonym != null);
                        break;
                }
            }
            catch (System.Exception e)
            {
                // Exceptions are written to the debug output and the activity log, and the caller
                // gets null, as when nothing matches.
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                            "OracleUILMethodDoc.FindMethod",
                                    "Exception when finding method", 0, e);

                return null;
            }

            return arrMethods;
        }

        /// <summary>
        /// Finds every distinct overload of a method inside a package or object type, or inside
        /// what a synonym leads to, and returns one metadata entry per kept overload, or null. The
        /// container name, not the method name, is the one looked up in the schema's names list.
        /// </summary>
        internal static OracleMethodMetaData[] FindMethod(OracleUILConnCtx ConnCtx, String schemaName,
            String containerName, String methodName)
        {
            string schemaNameLocal = GetCaseSensitiveness(schemaName);
            string containerNameLocal = GetCaseSensitiveness(containerName);
            string methodNameLocal = GetCaseSensitiveness(methodName);
            string synUsrNm = null;
            OracleUILConnCtx uCtx = new OracleUILConnCtx(
                OracleProviderInterfaceUtilities.GetUILConnection(ConnCtx.UILConn.Id), schemaName);

            OracleMethodMetaData[] arrMethods = null;
            ArrayList methList = new ArrayList();

            Hashtable objList = null;
            SchemaObjectType queryType = (SchemaObjectType)(-1);

            try
            {
                objList = uCtx.UILConn.GetObjectNamesList(uCtx.UILConn.IncludeSchemaNames, uCtx.UILConn.ExcludeSchemaNames, false);
                // Only the container must be in the cached names list; the method is then searched
                // for in the container's own collection.
                if (objList.ContainsKey(schemaNameLocal) && ((Hashtable)((Hashtable)objList[schemaNameLocal])[Connection.GENERIC]).ContainsKey(containerNameLocal))
                {
                    queryType = (SchemaObjectType)((Hashtable)((Hashtable)objList[schemaNameLocal])[Connection.GENERIC])[containerNameLocal];
                }
                else
                    return null;

                switch (queryType)
                {
                    case SchemaObjectType.Package:

                        Package package = uCtx.GetPackage(containerNameLocal, schemaNameLocal);
                        if (package != null)
                        {
                            package.Initialize();

                            OracleMethodMetaData methodFound = null;

                            PackageMethodCollection methods = package.Methods;

                            ArrayList pkgMethList = new ArrayList();

                            // The name match is exact string equality with the normalized method
                            // name, so overloads are found by name alone.
                            foreach (PackageMethod mtemp in methods)
                            {
                                // search for methods that match the name only
                                if (mtemp.Name == methodNameLocal)
                                {
                                    // first make sure the method is initialized
                                    if (!mtemp.IsInitialized)
                                        mtemp.Initialize();

                                    bool bCanInsert = false;
                                    // An overload is kept only when no equivalent one is already
                                    // in pkgMethList, so identical signatures appear once in the
                                    // tip.
                                    bCanInsert = AddPackageMethodsToMethodTipList(mtemp, pkgMethList);

                                    if (bCanInsert)
                                        pkgMethList.Add(mtemp);
                                }
                            }

                            // Each kept overload becomes metadata; a null from
                            // FillParameterMetaData is skipped.
                            foreach (PackageMethod plMeth in pkgMethList)
                            {
                                methodFound = OracleMLSUtils.FillParameterMetaData(plMeth);
                                if (methodFound != null)
                                    methList.Add(methodFound);
                            }

                            // When no method of that name exists, arrMethods stays null rather
                            // than becoming an empty array.
                            if (methList.Count > 0)
                            {
                                arrMethods = new OracleMethodMetaData[methList.Count];
                                methList.CopyTo(arrMethods);
                            }
                        }

                        break;
                    case SchemaObjectType.ObjectType:

                        ObjectType objectType = uCtx.GetObjectType(containerNameLocal, schemaNameLocal);
                        if (objectType != null)
                        {
                            objectType.Initialize();

                            OracleMethodMetaData methodFound = null;

                            ObjectMethodCollection methods = objectType.Methods;

                            ArrayList objMethList = new ArrayList();

                            // Same matching as for packages, plus the inherited-override rule
                            // below, so only one version of a redefined method is offered.
                            foreach (ObjectMethod mtemp in methods)
                            {
                                // search for methods that match the name only
                                if (mtemp.Name == methodNameLocal)
                                {
                                    // first make sure the method is initialized
                                    if (!mtemp.IsInitialized)
                                        mtemp.Initialize();

                                    bool bCanInsert = false;

                                    // don't show inherited methods that are overridden
                                    if (mtemp.IsInherited && mtemp.IsOverRiden)
                                        bCanInsert = false;
                                    else
                                        bCanInsert = AddObjectMethodsToMethodTipList(mtemp, objMethList);

                                    if (bCanInsert)
                                        objMethList.Add(mtemp);
                                }
                            }

                            foreach (ObjectMethod objMeth in objMethList)
                            {
                                methodFound = OracleMLSUtils.FillParameterMetaData(objMeth);
                                if (methodFound != null)
                                    methList.Add(methodFound);
                            }

                            if (methList.Count > 0)
                            {
                                arrMethods = new OracleMethodMetaData[methList.Count];
                                methList.CopyTo(arrMethods);
                            }
                        }

                        break;
                    case SchemaObjectType.Synonym:

                        Synonym synonym = null;

                        do
                        {
                            // Walks the synonym chain as the three-argument overload does. PACKAGE
                            // and TYPE targets both recurse into this overload, where the
                            // names-list lookup picks the matching branch; any type other than
                            // SYNONYM ends the walk.
                            synonym = uCtx.GetSynonym(containerNameLocal, schemaNameLocal);
                            if (synonym == null)
                                break;

                            synonym.Initialize();
                            schemaNameLocal = synonym.ObjectOwner;
                            containerNameLocal = synonym.ObjectName;
                            synUsrNm = String.Format("\"{0}\".\"{1}\"", schemaNameLocal, containerNameLocal);
                            string strObjectType = synonym.ObjectType.ToUpper().Trim();

                            if (strObjectType.CompareTo("PACKAGE") == 0)
                            {
                                arrMethods = FindMethod(ConnCtx, OracleUIVHelper.FormatIdentifier(schemaNameLocal), OracleUIVHelper.FormatIdentifier(containerNameLocal),
                                    OracleUIVHelper.FormatIdentifier(methodNameLocal));
                                break;
                            }

                            if (strObjectType.CompareTo("TYPE") == 0)
                            {
                                arrMethods = FindMethod(ConnCtx, OracleUIVHelper.FormatIdentifier(schemaNameLocal), OracleUIVHelper.FormatIdentifier(containerNameLocal),
                                    OracleUIVHelper.FormatIdentifier(methodNameLocal));
                                break;
                            }

                            if (strObjectType.CompareTo("SYNONYM") != 0)
                            {
                                break;
                            }

                            // As in the other overload, this only decides whether to loop; the
                            // next pass fetches the synonym again by the updated names.
                            synonym = uCtx.GetSynonyms()[synUsrNm];

                        } while (synonym != null);
                        break;
                    // Collection types are recognized but have no methods to return, so the result
                    // stays null.
                    case SchemaObjectType.CollectionType:
                        break;
                }
            }
            catch (System.Exception e)
            {
                OracleSVCDbg.WriteLine(e);
                OracleUILGlobal.WriteToVsActivityLog(OracleVSTraceMsgType.EXCEPTION,
                                            "OracleUILMethodDoc.FindMethod",
                                    "Exception when finding method", 0, e);

                return null;
            }

            return arrMethods;
        }

        /// <summary>
        /// Quoted names keep their exact case with the quotes removed; unquoted names are
        /// upper-cased. For example, "\"Emp\"" gives Emp, and emp gives EMP. A null argument
        /// throws.
        /// </summary>
        internal static string GetCaseSensitiveness(string str)
        {
            string strCaseSen;
            // Requiring a length above one keeps a lone quote from being stripped; it is
            // upper-cased unchanged instead. A pair of quotes with nothing between them gives an
            // empty string.
            if ((str.Length > 1) && (str.StartsWith("\"")) && (str.EndsWith("\"")))
            {
                strCaseSen = str.Substring(1, str.Length - 2);
            }
            else
            {
                strCaseSen = str.ToUpper();
            }
            return strCaseSen;
        }

        /// <summary>
        /// Converts a parameter direction into the text shown in tips and compared in duplicate
        /// checks. ReturnValue and any other value give an empty string.
        /// </summary>
        internal static string GetParamDirection(System.Data.ParameterDirection direction)
        {
            string retDir = null;

            switch (direction)
            {
                case ParameterDirection.Input:
                    retDir = "IN";
                    break;
                case ParameterDirection.InputOutput:
                    retDir = "IN OUT";
                    break;
                case ParameterDirection.Output:
                    retDir = "OUT";
                    break;
                default:
                    retDir = String.Empty;
                    break;
            }
            return retDir;
        }

        /// <summary>
        /// A comparison key for one parameter, built by the duplicate checks and compared field by
        /// field after sorting.
        /// </summary>
        internal struct ParamInfo
        {
            public string type;
            public string direction;
            public int ordinal;
        }

        /// <summary>
        /// Sorts ParamInfo values by ordinal in ascending order by returning the difference. For
        /// example, ordinals 2 and 3 give -1, so 2 comes first.
        /// </summary>
        private class ParamInfoListHelper : IComparer
        {
            public int Compare(Object x, Object y)
            {
                int nMatch1 = ((ParamInfo)x).ordinal;
                int nMatch2 = ((ParamInfo)y).ordinal;
                return nMatch1 - nMatch2;
            }
        }
        #endregion
    }
}
