namespace OracleInternal.SqlAndPlsqlParser
{
  /// <summary>
  /// Token kinds for the tokenizer; UNKNOWN is 0 and so the default for an unset Token.
  /// </summary>
  internal enum Token
  {
    UNKNOWN,
    COMMENT,
    LINE_COMMENT,
    QUOTED_STRING,
    DQUOTED_STRING,
    WS,
    DIGITS,
    OPERATION,
    IDENTIFIER,

    //the parsing itselft might use return tokens  as a means  to fire action on
    //specific  points/rules during  parsing  (eg  return AUXILIARY)
    AUXILIARY,

    /// <summary>
    /// PRE sits after AUXILIARY; appending new kinds at the end keeps stored numeric values
    /// unchanged.
    /// </summary>
    PRE,
  }
}
