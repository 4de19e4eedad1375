/*
 * Delegate that produces a DbDataReader for an enumerator from restrictions, a sort string and
 * parameters.
 */
using System.Data.Common;

namespace Oracle.VsDevTools.DDEX
{
    internal delegate DbDataReader OracleDataTypeEnumeratorDelegate(OracleDataTypeObjectEnumerator enumerator, OracleDataTypeEnumeratorInfo enumeratorInfo,
        object[] restrictions, string sort, object[] parameters);
}
