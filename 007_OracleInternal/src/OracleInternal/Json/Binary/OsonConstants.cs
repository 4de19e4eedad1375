namespace OracleInternal.Json.Binary
{
    /// <summary>
    /// Node type codes of the OSON tree. A node's first byte is its type: bytes with both top bits
    /// set open an array, with only the top bit an object. Below 0x80 are scalars: short strings
    /// whose type byte is their length (up to 31), the number families whose low bits give the
    /// payload length, and the fixed tags.
    /// </summary>
    internal static class OsonConstants
    {
        internal const int MAX_SMALL_KEY_LENGTH = 255;
        internal const int MAX_BIG_KEY_LENGTH = 65535;

        // Container nodes
        internal const int SCALAR_OBJ = 0xC0;
        internal const int JZNSF_OBJECT = 0x80;
        internal const int JZNSF_ARRAY = 0xC0;

        internal const int JZN_SHORT_UNKFF_MAXLEN = 31;

        // Number families: SB4 0x20-0x27 (length 0-7), SB8 0x40-0x4F, ORANUM16 0x50-0x5F and
        // DEC16 0x60-0x6F (length minus one in the low nibble)
        internal const int SB_LEN_MASK = 0x0F;
        internal const int JZNVT_SB4 = 0x20;
        internal const int JZNVT_SB8 = 0x40;
        internal const int JZNVT_ORANUM16 = 0x50;
        internal const int JZNVT_DEC16 = 0x60;

        // Fixed tags
        internal const int JZNVT_NULL = 0x30;
        internal const int JZNVT_TRUE = 0x31;
        internal const int JZNVT_FALSE = 0x32;
        internal const int JZNVT_STRING8 = 0x33;
        internal const int JZNVT_NUMBER = 0x34;
        internal const int JZNVT_ORANUMBER = 0x35;
        internal const int JZNVT_BINARYDOUBLE = 0x36;
        internal const int JZNVT_STRING16 = 0x37;
        internal const int JZNVT_STRING32 = 0x38;
        internal const int JZNVT_TIMESTAMP = 0x39;
        internal const int JZNVT_BINARY16 = 0x3A;
        internal const int JZNVT_BINARY32 = 0x3B;
        internal const int JZNVT_DATE = 0x3C;
        internal const int JZNVT_INTERVALYM = 0x3D;
        internal const int JZNVT_INTERVALDS = 0x3E;
        internal const int JZNVT_BINARY = 0x3F;
        internal const int JZNVT_DECIMAL = 0x74;
        internal const int JZNVT_VECTOR = 0x75;
        internal const int JZNVT_EXTEND16 = 0x78;
        internal const int JZNVT_EXTEND32 = 0x79;
        internal const int JZNVT_EXTEND8 = 0x7B;
        internal const int JZNVT_TIMESTAMPTZ = 0x7C;
        internal const int JZNVT_TIMESTAMP7 = 0x7D;
        internal const int JZNVT_BINARYFLOAT = 0x7F;

        internal const int JZN_VECTOR_VERSION = 1;

        internal static bool IsSB4(int op)
        {
            return (op & 0xF8) == JZNVT_SB4;
        }

        internal static bool IsSB8(int op)
        {
            return (op & 0xF0) == JZNVT_SB8;
        }

        internal static bool IsOraNum16(int op)
        {
            return (op & 0xF0) == JZNVT_ORANUM16;
        }

        internal static bool IsDec_16(int op)
        {
            return (op & 0xF0) == JZNVT_DEC16;
        }
    }
}
