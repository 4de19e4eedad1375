/*
 * Names the kinds of lexical token, such as comments, quoted strings, whitespace, digits and
 * identifiers.
 */
namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    public enum Token
    {
        /// <summary>
        /// COMMENT is fixed at 0, so later members count up from 1.
        /// </summary>
        COMMENT = 0,
        LINE_COMMENT,
        QUOTED_STRING,
        DQUOTED_STRING,
        WS,        
        DIGITS,
        OPERATION,
        IDENTIFIER,
        AUXILIARY,
        PRE
    }
}    
