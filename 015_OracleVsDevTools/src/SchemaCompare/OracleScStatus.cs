/*
 * Separate flag bits 1 and 2 for not fetched and fetched; no zero member.
 */
using System;

namespace Oracle.VsDevTools.SchemaCompare
{
    [Flags]
    public enum OracleScStatus : uint
    {
        DataNotFetched = (1 << 0),
        DataFetched = (1 << 1)
    }
}
