/*
 * Flag bits for property descriptor state; ComparableActive is bit 0 (value 1).
 */
using System;

namespace Oracle.VsDevTools.SchemaCompare
{
    [Flags]
    public enum OracleScPropertyDescriptorStateFlags : uint
    {
        None = 0,
        ComparableActive = (1 << 0)
    }
}
