/*
 * Defines a contract that returns column information for a sequence of tables.
 */
using System.Collections.Generic;

namespace OracleInternal.Common
{
  public interface IOracleMetadata
  {
    IEnumerable<OracleLpTableColumns> GetColumnInformation(IEnumerable<OracleLpTable> tables);
  }
}
