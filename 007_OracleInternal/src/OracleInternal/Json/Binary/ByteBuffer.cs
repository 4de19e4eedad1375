/*
 * Reads bytes and big-endian integers from a fixed byte array, either relative to a position that
 * advances or at absolute indexes, and checks every access against the limit first. OsonBuffer
 * builds its reads on these methods.
 */
using System;

namespace OracleInternal.Json.Binary
{
    /// <summary>
    /// A byte array with a read position and a limit. Relative reads advance the position,
    /// absolute reads (with an index) do not. Multi-byte values are big-endian.
    /// </summary>
    internal class ByteBuffer
    {
        private readonly byte[] m_bytes;
        private int m_position;
        private readonly int m_limit;

        internal ByteBuffer(byte[] bytes)
        {
            m_bytes = bytes;
            // The limit is always the array length; the buffer never shrinks or grows.
            m_limit = bytes.Length;
        }

        internal int Position()
        {
            return m_position;
        }

        internal ByteBuffer Position(int newPosition)
        {
            // Position may equal the limit, which leaves nothing remaining.
            if (newPosition < 0 || newPosition > m_limit)
                throw new ArgumentOutOfRangeException("newPosition");
            m_position = newPosition;
            return this;
        }

        internal int Limit()
        {
            return m_limit;
        }

        internal int Remaining()
        {
            return m_limit - m_position;
        }

        private void Check(int index, int count)
        {
            // Written as index > limit - count so that a large index plus count cannot overflow;
            // with a limit of 10, GetInt(7) throws because 7 > 6.
            if (index < 0 || count < 0 || index > m_limit - count)
                throw new IndexOutOfRangeException();
        }

        internal byte Get()
        {
            Check(m_position, 1);
            // The check runs before the position moves, so a failed read leaves the position
            // unchanged.
            return m_bytes[m_position++];
        }

        internal byte Get(int index)
        {
            Check(index, 1);
            return m_bytes[index];
        }

        internal ByteBuffer Get(byte[] dst)
        {
            Check(m_position, dst.Length);
            Array.Copy(m_bytes, m_position, dst, 0, dst.Length);
            m_position += dst.Length;
            return this;
        }

        internal short GetShort(int index)
        {
            Check(index, 2);
            // Bytes 0x80 0x00 give -32768; callers that need an unsigned value mask the result.
            return (short)((m_bytes[index] << 8) | m_bytes[index + 1]);
        }

        internal int GetInt(int index)
        {
            Check(index, 4);
            // A first byte of 0x80 or more gives a negative int.
            return (m_bytes[index] << 24) | (m_bytes[index + 1] << 16) | (m_bytes[index + 2] << 8) | m_bytes[index + 3];
        }

        internal short GetShort()
        {
            short value = GetShort(m_position);
            m_position += 2;
            return value;
        }

        internal int GetInt()
        {
            int value = GetInt(m_position);
            m_position += 4;
            return value;
        }
    }
}
