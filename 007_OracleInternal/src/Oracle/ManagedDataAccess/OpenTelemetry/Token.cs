/*
 * Lists kinds of lexical token, numbered consecutively from 0 to 17; UNKNOWN is 0, so a default
 * value reads as UNKNOWN.
 */
namespace Oracle.ManagedDataAccess.OpenTelemetry
{
  internal enum Token
  {
    UNKNOWN = 0,
    COMMENT = 1,
    LINE_COMMENT = 2,
    QUOTED_STRING = 3,
    DQUOTED_STRING = 4,
    WS = 5,
    DIGITS = 6,
    OPERATION = 7,
    IDENTIFIER = 8,
    IDENTIFIER_ALIAS = 9,
    AUXILIARY = 10, // 0xA
    PRE = 11, // 0xB
    /// <summary>
    /// The six MACRO_ kinds sit together as the contiguous values 12 through 17.
    /// </summary>
    MACRO_IF = 12, // 0xC
    MACRO_ELSIF = 13, // 0xD
    MACRO_ELSE = 14, // 0xE
    MACRO_THEN = 15, // 0xF
    MACRO_END = 16, // 0x10
    MACRO_ERROR = 17, // 0x11
                    }
}
