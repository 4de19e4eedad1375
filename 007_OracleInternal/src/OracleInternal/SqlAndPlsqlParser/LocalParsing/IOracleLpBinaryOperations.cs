/*
 * Contract for nodes that hold settable left and right condition operands.
 */
namespace OracleInternal.SqlAndPlsqlParser.LocalParsing
{
  internal interface IOracleLpBinaryOperations
  {
    OracleLpCondition LeftOperand { get; set; }
    OracleLpCondition RightOperand { get; set; }
  }
}
