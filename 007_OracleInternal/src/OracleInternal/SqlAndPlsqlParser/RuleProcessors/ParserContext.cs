namespace OracleInternal.SqlAndPlsqlParser.RuleProcessors
{
  // The Earley parser these rule processors plug into is not part of the repo; its tree node and
  // its state are named here so the processor delegates can be declared. Nothing runs them.

  /// <summary>A node of a parse tree: the grammar symbol it matched and the token span it covers.</summary>
  internal class ParseNode
  {
    internal string m_symbol;
    internal int m_from;
    internal int m_to;
  }

  /// <summary>The parser's state that rule processors receive.</summary>
  internal class OracleMbEarleyParserMultiContext
  {
  }
}
