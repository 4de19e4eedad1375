/*
 * Enumerations for ANSI table references, which are either a table primary or a joined table, each
 * with None at 0.
 */
namespace OracleInternal.SqlAndPlsqlParser.LocalParsing.Ansi
{
  internal enum OracleLpTableReferenceAnsiType
  {
    None,
    TablePrimary,
    JoinedTable
  }

  internal enum OracleLpTablePrimaryElementType
  {
    None,
    QueryTableExpression,
    ContainersClause,
    JsonTable
  }

  internal enum OracleLpTablePrimaryType
  {
    None,
    TablePrimaryElement,
    JoinedTable
  }
}
