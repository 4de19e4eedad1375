namespace OracleInternal.Vector
{
    /// <summary>
    /// Layout constants of the binary vector image shared by the encoder and the decoder. The
    /// header is 17 bytes: marker, version, 2 flag bytes, format, 4-byte dimension, 8-byte norm.
    /// Multi-byte fields are big-endian.
    /// </summary>
    internal class VectorCommon
    {
        internal const byte VECTOR_MAGIC = 0xDB;

        internal const int VECTOR_HEADER_LENGTH = 17;

        // Offsets of the header fields
        internal const int VERSION_OFFSET = 1;
        internal const int FLAGS_OFFSET = 2;
        internal const int NUMFORMAT_OFFSET = 4;
        internal const int DIMENSION_OFFSET = 5;
        internal const int NORM_OFFSET = 9;

        // Version byte values
        internal const byte VERSION_DENSE = 0;
        internal const byte VERSION_BINARY = 1;
        internal const byte VERSION_SPARSE = 2;

        // Flag bits
        internal const ushort FLAG_SPARSE = 32;

        internal const uint LVECTOR_UNKNOWN_DIMENSION = 0xFFFFFFFF;

        /// <summary>
        /// Bit masks of a Binary byte, most significant bit first: position 0 of a byte is 0x80.
        /// </summary>
        internal static readonly byte[] BIT_SHIFT = { 0x80, 0x40, 0x20, 0x10, 0x08, 0x04, 0x02, 0x01 };
    }
}
