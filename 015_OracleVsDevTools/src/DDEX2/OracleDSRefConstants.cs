/*
 * Shared constants for DSRef handling: two node-id pointers, several fixed GUIDs and the clipboard
 * format name. Each field is a static or a const, so every caller sees the same values.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
    internal class OracleDSRefConstants
    {
        /// <summary>
        /// Built from 0, so this holds the same value as DSREFNODEID_NIL below, and comparing the
        /// two pointers can't tell them apart.
        /// </summary>
        public static IntPtr DSREFNODEID_ROOT = new IntPtr(0x00000000);
        public static IntPtr DSREFNODEID_NIL = IntPtr.Zero;
        public static Guid GUID_DSRefProperty_Provider = new Guid("B30985D6-6BBB-45f2-9AB8-371664F03270");
        public static Guid GUID_daVinciDSRefProperty_PreciseType = new Guid("39A5A7E7-513F-44a4-B79D-7652CD8962D9");
        public static Guid GUID_Empty = Guid.Empty;
        public static Guid GUID_OraclePreciseType = new Guid("146D8524-5584-4c0e-90EE-5D816EFD0246");
        public static Guid GUID_OracleConnIdentifier = new Guid("DC288C16-D015-4B0B-BD84-D74C6FEE6344");
        public const String s_vDSRefFormat = "CF_DSREF";
    }
}
