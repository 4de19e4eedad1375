/*
 * Lists token kinds: comments, strings and whitespace first, then digits, operations, identifiers,
 * auxiliary and PRE; COMMENT is 0, the default.
 */
using System.Xml.Serialization;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio.Shell;

namespace Oracle.VsDevTools.ManagedLangSvc.SqlAndPlsqlParser
{
    public enum Token
    {
        COMMENT,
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
