/*
 * Bit flags for property descriptors that combine with bitwise OR; All sets all 32 bits, and None
 * clears them.
 */
using System;

namespace Oracle.VsDevTools.SchemaCompare
{
	[Flags]
	public enum OracleScPropertyDescriptorFlags : uint
	{
		None = 0x00000000,
		Comparable = 0x00000001,
		AlwaysComparable = 0x00000002,
		DefaultComparable = 0x00000004,
		Identifier = 0x00000008,
		ParentIdentifier = 0x00000010,
		DontPropagate = 0x00000020,
		All = 0xFFFFFFFF
	}
}
