/*
 * Enumerations naming a parser exception's source (parser, tokenizer or grammar) and its specific
 * error kind.
 */
using System;

namespace OracleInternal.SqlAndPlsqlParser
{
  public enum ParserExceptionType
  {
    Parser,
    StringTokenizer,
    Grammar
  }

  public enum ParserExceptionError
  {
    Type,
    NullTokenOrPattern,
    RuleTupleNullSymbols,
    FollowUpTokens,
    NoParseFollowUp,
    DifferentGrammarsTuples,
    MismatchedTuplesComparison,
    ParseTreeBuildError
  }
}
