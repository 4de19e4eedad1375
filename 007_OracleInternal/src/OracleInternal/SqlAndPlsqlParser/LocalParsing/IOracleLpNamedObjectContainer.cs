/*
 * Contract for retrieving named object references, given a statement.
 */
namespace OracleInternal.SqlAndPlsqlParser.LocalParsing
{
  internal interface IOracleLpNamedObjectContainer
  {
    void RetrieveNamedObjectReferences( OracleLpStatement statement );
  }
}
