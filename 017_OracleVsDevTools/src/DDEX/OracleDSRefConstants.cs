/*
 * Holds shared identifiers for data source references: two node handles that are both zero,
 * several fixed GUIDs and a clipboard format name.
 */
using System;
using Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.DDEX
{
    class OracleDSRefConstants
    {
        /// <summary>
        /// The root and nil node ids have the same value, zero, so they cannot be told apart by
        /// value.
        /// </summary>
        public static IntPtr DSREFNODEID_ROOT = IntPtr.Zero;
        public static IntPtr DSREFNODEID_NIL = IntPtr.Zero;
        public static Guid GUID_DSRefProperty_Provider = new Guid("B30985D6-6BBB-45f2-9AB8-371664F03270");
        public static Guid GUID_daVinciDSRefProperty_PreciseType = new Guid("39A5A7E7-513F-44a4-B79D-7652CD8962D9");
        public static Guid GUID_Empty = Guid.Empty;

        public static Guid GUID_OraclePreciseType = new Guid("146D8524-5584-4c0e-90EE-5D816EFD0246");

        public const string s_vDSRefFormat = "CF_DSREF";
    }
}
