/*
 * Declares two enums, each with None at zero, so a field that is never assigned reads as None.
 */
using System.Data.Entity.Core.Metadata.Edm;
using System.Diagnostics.CodeAnalysis;

namespace Oracle.VsDevTools
{
    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    public enum EFVersion
    {
        None = 0,
        /// <summary>
        /// Each value equals its version number, so (int)EF6 yields 6.
        /// </summary>
        EF6 = 6,
        EF5 = 5
    }

    [SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
    public enum EFDataProvider
    {
        None = 0,
        ODPU = 1,
        ODPM = 2,
    }
}
