/*
 * Selects the comparer kind; Default is 0, so an unassigned field uses it.
 */
using System;
using Oracle.VsDevTools.DDEX2;

namespace Oracle.VsDevTools.SchemaCompare
{
  internal enum OracleScComparerType
  {
    Default = 0,
    String
  }
}
