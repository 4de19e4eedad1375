/*
 * Converts Oracle identifier parts between their explorer and database forms, decides when a name
 * needs double quotes, and splits dotted display names. A static constructor builds a compiled
 * pattern for plain identifiers and a sorted reserved-word array. IdentifierNeedsQuotes and
 * GetQualifiedIdentifierPart both treat a name as plain only when it matches that pattern and is
 * not in the array. DisplayNameToIdentifierPart pairs quotes and brackets in one scan, then cuts
 * at the first dot outside them and passes the left part through RemoveBrackets.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace Oracle.VsDevTools.DDEX_Interface
{
    /// <summary>
    /// Helper methods for quoting, unquoting and splitting object identifiers.
    /// </summary>
    internal class OracleProviderInterfaceObjectIdentifierUtilities
    {
        /// <summary>
        /// Quote, separator and bracket characters used by every method below to detect wrapped or
        /// qualified parts.
        /// </summary>
        public const char s_vIdentifierQuoteCharacter = '"';
        public const char s_vIdentifierSeparatorCharacter = '.';
        internal const char s_vOpenBracketCharacter = '(';
        internal const char s_vOpenCloseCharacter = ')';

        /// <summary>
        /// Each line ends with a comma followed by CRLF and spaces. Splitting on commas therefore
        /// leaves that whitespace in front of the next word, which the static constructor trims
        /// off.
        /// </summary>
        public const string c_vReservedWordsString =
            "A,ACCESS,ADD,AGENT,AGGREGATE,ALL,ALTER,AND,ANY,ARRAY,\r\n        " +
            "ARROW,AS,ASC,AT,ATTRIBUTE,AUDIT,AUTHID,AVG,BEGIN,BETWEEN,\r\n        " +
            "BFILE_BASE,BINARY,BLOB_BASE,BLOCK,BODY,BOTH,BOUND,BULK,BY,\r\n        " +
            "BYTE,C,CALL,CALLING,CASCADE,CASE,CHAR,CHAR_BASE,CHARACTER,\r\n        " +
            "CHARSET,CHARSETFORM,CHARSETID,CHECK,CLOB_BASE,CLOSE,CLUSTER,\r\n        " +
            "CLUSTERS,COLAUTH,COLLECT,COLUMN,COLUMNS,COMMENT,COMMIT,COMMITTED,\r\n        " +
            "COMPILED,COMPRESS,CONNECT,CONSTANT,CONSTRUCTOR,CONTEXT,CONVERT,\r\n        " +
            "COUNT,CRASH,CREATE,CURRENT,CURSOR,CUSTOMDATUM,DANGLING,DATA,\r\n        " +
            "DATE,DATE_BASE,DAY,DECIMAL,DECLARE,DEFAULT,DEFINE,DELETE,\r\n        " +
            "DESC,DETERMINISTIC,DISTINCT,DOUBLE,DROP,DURATION,ELEMENT,ELSE,\r\n        " +
            "ELSIF,EMPTY,END,ESCAPE,EXCEPT,EXCEPTION,EXCEPTIONS,EXCLUSIVE,\r\n        " +
            "EXECUTE,EXISTS,EXIT,EXTERNAL,FETCH,FILE,FINAL,FIXED,FLOAT,\r\n        " +
            "FOR,FORALL,FORCE,FORM,FROM,FUNCTION,GENERAL,GOTO,GRANT,\r\n        " +
            "GROUP,HASH,HAVING,HEAP,HIDDEN,HOUR,IDENTIFIED,IF,IMMEDIATE,\r\n        " +
            "IN,INCLUDING,INCREMENT,INDEX,INDEXES,INDICATOR,INDICES,INFINITE,\r\n        " +
            "INITIAL,INSERT,INSTANTIABLE,INT,INTEGER,INTERFACE,INTERSECT,\r\n        " +
            "INTERVAL,INTO,INVALIDATE,IS,ISOLATION,JAVA,LANGUAGE,LARGE,\r\n        " +
            "LEADING,LENGTH,LEVEL,LIBRARY,LIKE,LIKE2,LIKE4,LIKEC,LIMIT,\r\n        " +
            "LIMITED,LOCAL,LOCK,LONG,LOOP,MAP,MAX,MAXEXTENTS,MAXLEN,MEMBER,\r\n        " +
            "MERGE,MIN,MINUS,MINUTE,MLSLABEL,MOD,MODE,MODIFY,MONTH,\r\n        " +
            "MULTISET,NAME,NAN,NATIONAL,NATIVE,NCHAR,NEW,NOAUDIT,NOCOMPRESS,\r\n        " +
            "NOCOPY,NOT,NOWAIT,NULL,NUMBER,NUMBER_BASE,OBJECT,OCICOLL,\r\n        " +
            "OCIDATE,OCIDATETIME,OCIDURATION,OCIINTERVAL,OCILOBLOCATOR,OCINUMBER,\r\n        " +
            "OCIRAW,OCIREF,OCIREFCURSOR,OCIROWID,OCISTRING,OCITYPE,OF,OFFLINE,\r\n        " +
            "ON,ONLINE,ONLY,OPAQUE,OPEN,OPERATOR,OPTION,OR,ORACLE,ORADATA,\r\n        " +
            "ORDER,ORGANIZATION,ORLANY,ORLVARY,OTHERS,OUT,OVERLAPS,OVERRIDING,\r\n        " +
            "PACKAGE,PARALLEL_ENABLE,PARAMETER,PARAMETERS,PARTITION,PASCAL,PCTFREE,PIPE,\r\n        " +
            "PIPELINED,PRAGMA,PRECISION,PRIOR,PRIVATE,PRIVILEGES,PROCEDURE,\r\n        " +
            "PUBLIC,RAISE,RANGE,RAW,READ,RECORD,REF,REFERENCE,REM,\r\n        " +
            "REMAINDER,RENAME,RESOURCE,RESULT,RETURN,RETURNING,REVERSE,REVOKE,\r\n        " +
            "ROLLBACK,ROW,ROWID,ROWNUM,ROWS,SAMPLE,SAVE,SAVEPOINT,SB1,\r\n        " +
            "SB2,SB4,SECOND,SEGMENT,SELECT,SELF,SEPARATE,SEQUENCE,SERIALIZABLE,\r\n        " +
            "SESSION,SET,SHARE,SHORT,SIZE,SIZE_T,SMALLINT,SOME,SPARSE,SQL,\r\n        " +
            "SQLCODE,SQLDATA,SQLNAME,SQLSTATE,STANDARD,START,STATIC,STDDEV,\r\n        " +
            "STORED,STRING,STRUCT,STYLE,SUBMULTISET,SUBPARTITION,SUBSTITUTABLE,\r\n        " +
            "SUBTYPE,SUCCESSFUL,SUM,SYNONYM,SYSDATE,TABAUTH,TABLE,TDO,THE,\r\n        " +
            "THEN,TIME,TIMESTAMP,TIMEZONE_ABBR,TIMEZONE_HOUR,TIMEZONE_MINUTE,TIMEZONE_REGION,TO,\r\n        " +
            "TRAILING,TRANSAC,TRANSACTIONAL,TRIGGER,TRUSTED,TYPE,UB1,UB2,\r\n        " +
            "UB4,UID,UNDER,UNION,UNIQUE,UNSIGNED,UNTRUSTED,UPDATE,USE,\r\n        " +
            "USER,USING,VALIDATE,VALIST,VALUE,VALUES,VARCHAR,VARCHAR2,\r\n        " +
            "VARIABLE,VARIANCE,VARRAY,VARYING,VIEW,VIEWS,VOID,WHEN,WHENEVER,\r\n        " +
            "WHERE,WHILE,WITH,WORK,WRAPPED,WRITE,YEAR,ZONE";

        /// <summary>
        /// Pattern of an identifier that may be written without quotes.
        /// </summary>
        protected static Regex s_vNonquotedIdentifierPattern;

        /// <summary>
        /// Sorted list of reserved words.
        /// </summary>
        public static string[] s_vReservedWords;

        static OracleProviderInterfaceObjectIdentifierUtilities()
        {
            // A plain identifier starts with an uppercase, modifier or other letter and then
            // continues with those letters, decimal digits or underscores. Example: "EMP_1"
            // matches; "emp", "1EMP" and "EMP$" do not, because lowercase letters, a leading digit
            // and "$" are outside the classes.
            s_vNonquotedIdentifierPattern = new Regex(@"^[\p{Lo}\p{Lu}\p{Lm}][\p{Lo}\p{Lu}\p{Lm}\p{Nd}_]*$",
                RegexOptions.Compiled | RegexOptions.Singleline);
            s_vReservedWords = c_vReservedWordsString.Split(new char[] { ',' });
            for (int index = 0; index < s_vReservedWords.Length; index++)
            {
                // Trimming removes the CRLF and indentation carried into each entry; without it,
                // "\r\n        ARROW" would never equal "ARROW".
                s_vReservedWords[index] = s_vReservedWords[index].Trim();
            }
            // Sorting with the default comparer is required because the BinarySearch calls below
            // use the same comparer and only give correct results on a sorted array.
            Array.Sort<string>(s_vReservedWords);
        }

        /// <summary>
        /// Converts an identifier part as shown in the explorer into its database form.
        /// </summary>
        internal static string IdentifierPartSEToDbRepresentation(string identifierPart)
        {
            if (identifierPart == null)
            {
                return null;
            }
            int length = identifierPart.Length;
            if (length >= 2 && identifierPart[0] == s_vIdentifierQuoteCharacter
                && identifierPart[length - 1] == s_vIdentifierQuoteCharacter)
            {
                return identifierPart;
            }
            for (int index = 0; index < identifierPart.Length; index++)
            {
                if (char.IsLower(identifierPart, index))
                {
                    return s_vIdentifierQuoteCharacter + identifierPart + s_vIdentifierQuoteCharacter;
                }
            }
            return identifierPart;
        }

        /// <summary>
        /// Converts an identifier part from its database form into the explorer form.
        /// </summary>
        internal static string IdentifierPartDbToSERepresentation(string identifierPart)
        {
            if (identifierPart == null)
            {
                return null;
            }
            int length = identifierPart.Length;
            if (length >= 2 && identifierPart[0] == s_vIdentifierQuoteCharacter
                && identifierPart[length - 1] == s_vIdentifierQuoteCharacter)
            {
                return identifierPart.Substring(1, length - 2);
            }
            return identifierPart.ToUpper();
        }

        /// <summary>
        /// Checks whether the identifier must be quoted.
        /// </summary>
        internal static bool IdentifierNeedsQuotes(string idText)
        {
            if (idText.Length == 0)
            {
                return false;
            }
            if (s_vNonquotedIdentifierPattern.IsMatch(idText)
                && Array.BinarySearch<string>(s_vReservedWords, idText) < 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Quotes the identifier part when it is neither quoted nor a valid plain identifier.
        /// </summary>
        internal static string GetQualifiedIdentifierPart(string idText)
        {
            int length = idText.Length;
            if (length >= 2)
            {
                bool isQuoted = idText[0] == s_vIdentifierQuoteCharacter
                    && idText[length - 1] == s_vIdentifierQuoteCharacter;
                bool isPlain = s_vNonquotedIdentifierPattern.IsMatch(idText)
                    && Array.BinarySearch<string>(s_vReservedWords, idText) < 0;
                if (!isQuoted && !isPlain)
                {
                    idText = s_vIdentifierQuoteCharacter + idText + s_vIdentifierQuoteCharacter;
                }
            }
            return idText;
        }

        /// <summary>
        /// Removes surrounding quotes from an identifier part.
        /// </summary>
        internal static string UnquoteIdentifierPart(string identifierPart)
        {
            if (identifierPart == null)
            {
                return null;
            }
            int length = identifierPart.Length;
            if (length >= 2 && identifierPart[0] == s_vIdentifierQuoteCharacter
                && identifierPart[length - 1] == s_vIdentifierQuoteCharacter)
            {
                return identifierPart.Substring(1, length - 2);
            }
            return identifierPart;
        }

        /// <summary>
        /// Splits a display name at the first separator that is neither inside brackets nor inside quotes.
        /// </summary>
        internal static string[] DisplayNameToIdentifierPart(string displayName)
        {
            // Unmatched ")" positions are stored under keys from 10000 up, so they sort after real
            // "(" positions. Unmatched "(" and quote openers get negative end values, so no
            // position falls inside them.
            int unmatchedCloseKey = 10000;
            int unmatchedOpenValue = -1;
            string[] parts = new string[2];
            int length = displayName.Length;
            if (length >= 2)
            {
                Stack openBrackets = new Stack(length);
                Stack openQuotes = new Stack(length);
                SortedList bracketPairs = new SortedList(length);
                Hashtable quotePairs = new Hashtable(length);
                ArrayList separators = new ArrayList(length);
                for (int index = 0; index < length; index++)
                {
                    if (displayName[index] == s_vIdentifierSeparatorCharacter)
                    {
                        separators.Add(index);
                    }
                    if (displayName[index] == s_vIdentifierQuoteCharacter)
                    {
                        // Quotes pair in order: each second quote closes the one before it,
                        // because the stack never holds more than one entry.
                        if (openQuotes.Count > 0)
                        {
                            quotePairs.Add(openQuotes.Pop(), index);
                        }
                        else
                        {
                            openQuotes.Push(index);
                        }
                    }
                    if (displayName[index] == s_vOpenBracketCharacter)
                    {
                        openBrackets.Push(index);
                    }
                    if (displayName[index] == s_vOpenCloseCharacter)
                    {
                        if (openBrackets.Count > 0)
                        {
                            bracketPairs.Add(openBrackets.Pop(), index);
                        }
                        else
                        {
                            bracketPairs.Add(unmatchedCloseKey++, index);
                        }
                    }
                }
                while (openBrackets.Count > 0)
                {
                    bracketPairs.Add(openBrackets.Pop(), unmatchedOpenValue--);
                }
                while (openQuotes.Count > 0)
                {
                    quotePairs.Add(openQuotes.Pop(), unmatchedOpenValue--);
                }

                int separatorPosition = -1;
                for (int index = 0; index < separators.Count; index++)
                {
                    bool outsideBrackets = false;
                    bool insideQuotes = false;
                    int position = (int)separators[index];
                    // Only the bracket pair with the lowest key, the first "(", is checked.
                    // Example: for "(A.B).C" the pair is (0,4), so the dot at 2 is skipped and the
                    // dot at 5 is chosen.
                    if (bracketPairs.Count > 0)
                    {
                        if (position < (int)bracketPairs.GetKey(0) || position > (int)bracketPairs.GetByIndex(0))
                        {
                            outsideBrackets = true;
                        }
                    }
                    else
                    {
                        outsideBrackets = true;
                    }
                    if (outsideBrackets)
                    {
                        // A dot counts as quoted when it lies strictly between a quote pair.
                        // Example: for "\"A.B\".C" the pair is (0,4), so the split happens at 5,
                        // giving [0] "\"A.B\"" and [1] "C".
                        foreach (DictionaryEntry quotePair in quotePairs)
                        {
                            if (position > (int)quotePair.Key && position < (int)quotePair.Value)
                            {
                                insideQuotes = true;
                                break;
                            }
                        }
                    }
                    if (!insideQuotes && outsideBrackets)
                    {
                        separatorPosition = position;
                        break;
                    }
                }

                if (separatorPosition != -1)
                {
                    parts[0] = RemoveBrackets(displayName.Substring(0, separatorPosition));
                    if (length >= separatorPosition + 1)
                    {
                        parts[1] = displayName.Substring(separatorPosition + 1);
                    }
                }
                else
                {
                    parts[1] = displayName;
                }
            }
            else
            {
                parts[1] = displayName;
            }
            return parts;
        }

        /// <summary>
        /// Removes surrounding brackets from an identifier part.
        /// </summary>
        internal static string RemoveBrackets(string identifierPart)
        {
            if (identifierPart == null)
            {
                return null;
            }
            int length = identifierPart.Length;
            if (length >= 2 && identifierPart[0] == s_vOpenBracketCharacter
                && identifierPart[length - 1] == s_vOpenCloseCharacter)
            {
                return identifierPart.Substring(1, length - 2);
            }
            return identifierPart;
        }
    }
}
