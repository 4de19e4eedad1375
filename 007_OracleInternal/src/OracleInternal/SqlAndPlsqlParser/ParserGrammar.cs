/*
 * Bit flags that classify grammar symbols, plus int masks built from them. The flags cover
 * terminal status, which side of a rule a symbol sits on, keyword or reserved-word status, and SQL
 * or PL/SQL special words.
 */
using System;
using OracleInternal.SqlAndPlsqlParser.RuleProcessors;

namespace OracleInternal.SqlAndPlsqlParser
{
  [Flags]
  internal enum ParserGrammarSymbolFlags
  {
    IS_TERMINAL = 0x0001,
    IS_ON_LEFT_HAND_SIDE = 0x0002,
    IS_ON_RIGHT_HAND_SIDE = 0x0004,

    IS_KEYWORD = 0x0010,
    IS_RESERVED_WORD = 0x0020,
    IS_SQL_SPECIAL_WORD = 0x0100,
    IS_PLSQL_SPECIAL_WORD = 0x0200
  }

  internal static class ParserGrammarConstants
  {
    public const int c_Keyword = (int) ParserGrammarSymbolFlags.IS_KEYWORD;
    public const int c_ReservedWord = (int) ParserGrammarSymbolFlags.IS_RESERVED_WORD;
    /// <summary>
    /// 0x0010 | 0x0020 gives 0x0030 (48); masking a symbol's flags with it gives a nonzero result
    /// if either bit is set.
    /// </summary>
    public const int c_ReservedWordOrKeyword = (int) ParserGrammarSymbolFlags.IS_KEYWORD | (int) ParserGrammarSymbolFlags.IS_RESERVED_WORD;
    public const int c_SqlGrammar = (int) ParserGrammarSymbolFlags.IS_SQL_SPECIAL_WORD;
    public const int c_PlsqlGrammar = (int) ParserGrammarSymbolFlags.IS_PLSQL_SPECIAL_WORD;
    /// <summary>
    /// 0x0100 | 0x0200 gives 0x0300 (768).
    /// </summary>
    public const int c_SqlOrPlsqlGrammar = (int)ParserGrammarSymbolFlags.IS_SQL_SPECIAL_WORD | (int)ParserGrammarSymbolFlags.IS_PLSQL_SPECIAL_WORD;

    /// <summary>
    /// Equals 6, so masking with it yields 6 only when both side bits are set.
    /// </summary>
    public const int c_IsOnLeftAndRightSide =
        (int) ParserGrammarSymbolFlags.IS_ON_LEFT_HAND_SIDE | (int) ParserGrammarSymbolFlags.IS_ON_RIGHT_HAND_SIDE;
  }
}
