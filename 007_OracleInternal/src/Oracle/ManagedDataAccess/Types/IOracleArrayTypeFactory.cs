/*
 * Defines a factory contract that builds arrays for a requested element count, one array for
 * values and one for statuses.
 */
using System;

namespace Oracle.ManagedDataAccess.Types
{
  public interface IOracleArrayTypeFactory
  {
    Array CreateArray(int numElems);

    Array CreateStatusArray(int numElems);
  }
}
