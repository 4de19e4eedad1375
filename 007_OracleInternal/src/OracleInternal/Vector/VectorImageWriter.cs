using System;
using System.IO;

namespace OracleInternal.Vector
{
    /// <summary>
    /// Growing byte sink for a vector image. Multi-byte values are written big-endian, floats and
    /// doubles as their IEEE 754 bit patterns.
    /// </summary>
    internal class VectorImageWriter
    {
        private MemoryStream m_stream = new MemoryStream();

        internal void WriteByte(byte value)
        {
            m_stream.WriteByte(value);
        }

        internal void WriteSByte(sbyte value)
        {
            m_stream.WriteByte(unchecked((byte)value));
        }

        internal void WriteUB2(UInt16 value)
        {
            m_stream.WriteByte((byte)(value >> 8));
            m_stream.WriteByte((byte)value);
        }

        internal void WriteUB4(UInt32 value)
        {
            m_stream.WriteByte((byte)(value >> 24));
            m_stream.WriteByte((byte)(value >> 16));
            m_stream.WriteByte((byte)(value >> 8));
            m_stream.WriteByte((byte)value);
        }

        internal void WriteBinaryFloat(float value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            m_stream.Write(bytes, 0, bytes.Length);
        }

        internal void WriteBinaryDouble(double value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            m_stream.Write(bytes, 0, bytes.Length);
        }

        internal void WriteZeros(int count)
        {
            for (int i = 0; i < count; i++)
                m_stream.WriteByte(0);
        }

        /// <summary>
        /// Appends the bytes of data from offset to its end.
        /// </summary>
        internal void WriteBytes(byte[] data, int offset)
        {
            m_stream.Write(data, offset, data.Length - offset);
        }

        internal byte[] GetBytes()
        {
            return m_stream.ToArray();
        }

        /// <summary>
        /// Replaces the format byte of a header that was already written.
        /// </summary>
        internal void OverwriteHeaderNumFormat(VectorNumFormat numFormat)
        {
            long pos = m_stream.Position;
            m_stream.Position = VectorCommon.NUMFORMAT_OFFSET;
            m_stream.WriteByte((byte)numFormat);
            m_stream.Position = pos;
        }

        /// <summary>
        /// Replaces the 2-byte non-zero count that follows the header of a sparse image.
        /// </summary>
        internal void OverwriteHeaderSparseDimension(UInt16 nonZeroCount)
        {
            long pos = m_stream.Position;
            m_stream.Position = VectorCommon.VECTOR_HEADER_LENGTH;
            WriteUB2(nonZeroCount);
            m_stream.Position = pos;
        }
    }
}
