/*
 * Contract for objects that resolve and expose a list of column descriptors.
 */
using System.Collections.Generic;

namespace OracleInternal.SqlAndPlsqlParser.LocalParsing
{
  internal interface IOracleLpColumnDescriptorContainer
  {
    void Resolve();
    List<OracleLpColumnDescriptor> ColumnDescriptors { get; }
  }
}
