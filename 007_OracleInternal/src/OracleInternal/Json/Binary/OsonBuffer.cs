/*
 * Wraps a ByteBuffer with the unsigned and checked reads that an OSON image needs. Unsigned 1- and
 * 2-byte values are widened to int, and 4-byte values are read as int and rejected as corrupt when
 * they do not fit. Range checks raise the corrupt-image error through the exception factory they
 * are given. The search methods look up field ids in a node's table, whose entries are 1, 2 or 4
 * bytes wide; the binary searches need the table sorted in ascending order, the linear ones do
 * not.
 */
using System;
using System.Text;
using OracleInternal.Json.Common;

namespace OracleInternal.Json.Binary
{
    /// <summary>
    /// Reader over an OSON image. The GetUBn methods read unsigned big-endian values of n bytes,
    /// either at the position (advancing it) or at an absolute offset. The search methods look for
    /// a field id in a node's field-id table and return its index, or a negative value.
    /// </summary>
    internal class OsonBuffer
    {
        /// <summary>
        /// Can be a ByteBuffer passed in by the caller, so position changes made here are also seen
        /// by anyone else holding that buffer.
        /// </summary>
        internal ByteBuffer m_buffer;

        internal OsonBuffer(byte[] bytes)
        {
            m_buffer = new ByteBuffer(bytes);
        }

        internal OsonBuffer(ByteBuffer buffer)
        {
            m_buffer = buffer;
        }

        internal ByteBuffer Buffer()
        {
            return m_buffer;
        }

        internal int Position()
        {
            return m_buffer.Position();
        }

        internal void Position(int pos)
        {
            m_buffer.Position(pos);
        }

        internal int GetInt()
        {
            return m_buffer.GetInt();
        }

        internal int GetInt(int pos)
        {
            return m_buffer.GetInt(pos);
        }

        internal short GetShort(int pos)
        {
            return m_buffer.GetShort(pos);
        }

        internal int GetUB1()
        {
            return m_buffer.Get();
        }

        internal int GetUB1(int pos)
        {
            return m_buffer.Get(pos);
        }

        internal int GetUB2()
        {
            // Masking undoes the sign of GetShort: bytes 0xFF 0xFE read as -2 and become 65534.
            return m_buffer.GetShort() & 0xFFFF;
        }

        internal int GetUB2(int pos)
        {
            return m_buffer.GetShort(pos) & 0xFFFF;
        }

        /// <summary>
        /// An unsigned 4-byte value that must fit an int; larger values mean a corrupt image.
        /// </summary>
        internal int GetUB4int()
        {
            int value = m_buffer.GetInt();
            // A value of 2^31 or more reads as negative and is reported as corrupt.
            if (value < 0)
                throw OracleJsonExceptions.CORRUPT.Create(null);
            return value;
        }

        internal int GetUB4int(int pos)
        {
            int value = m_buffer.GetInt(pos);
            if (value < 0)
                throw OracleJsonExceptions.CORRUPT.Create(null);
            return value;
        }

        internal void Get(byte[] dst)
        {
            m_buffer.Get(dst);
        }

        /// <summary>
        /// Decodes len UTF-8 bytes at the position. The result array may be longer than the
        /// decoded text; numChars gives the number of characters used.
        /// </summary>
        internal char[] ReadString(int len, out int numChars)
        {
            // Reads at the position and advances it by len. UTF-8 never yields more UTF-16
            // characters than bytes, so len characters suffice; "é" takes 2 bytes and gives
            // numChars 1.
            byte[] bytes = new byte[len];
            m_buffer.Get(bytes);
            char[] chars = new char[len];
            numChars = Encoding.UTF8.GetChars(bytes, 0, len, chars, 0);
            return chars;
        }

        internal double ReadDtyDouble()
        {
            byte[] bytes = new byte[8];
            m_buffer.Get(bytes);
            return OsonPrimitiveConversions.DtyToDouble(bytes);
        }

        internal float ReadDtyFloat()
        {
            byte[] bytes = new byte[4];
            m_buffer.Get(bytes);
            return OsonPrimitiveConversions.DtyToFloat(bytes);
        }

        internal void CheckRange(long pos, long len, IExceptionFactory f)
        {
            // Computed in long so pos + len cannot overflow; with a limit of 100, pos 90 and len
            // 20 is corrupt.
            if (pos < 0 || len < 0 || pos + len > m_buffer.Limit())
                throw OracleJsonExceptions.CORRUPT.Create(f);
        }

        internal void CheckRemaining(int len, IExceptionFactory f)
        {
            // Checks len bytes from the current position without moving it.
            CheckRange(m_buffer.Position(), len, f);
        }

        private int FieldIdAt(int offset, int index, int width)
        {
            // The index is scaled by the width, so entry 3 of a 2-byte table starts at offset + 6;
            // any width other than 1 or 2 reads 4 bytes.
            switch (width)
            {
                case 1:
                    return GetUB1(offset + index);
                case 2:
                    return GetUB2(offset + index * 2);
                default:
                    return GetUB4int(offset + index * 4);
            }
        }

        private int BinarySearch(int offset, int size, int fieldId, int width)
        {
            int low = 0;
            int high = size - 1;
            while (low <= high)
            {
                int mid = (low + high) >> 1;
                int value = FieldIdAt(offset, mid, width);
                if (value < fieldId)
                    low = mid + 1;
                else if (value > fieldId)
                    high = mid - 1;
                else
                    return mid;
            }
            // A miss returns -(insertion point + 1), which is always negative: searching ids 3, 7,
            // 9 for 8 ends with low 2 and returns -3.
            return -(low + 1);
        }

        private int LinearSearch(int offset, int size, int fieldId, int width)
        {
            for (int i = 0; i < size; i++)
            {
                if (FieldIdAt(offset, i, width) == fieldId)
                    return i;
            }
            // Finds the first matching entry, and reports any miss as -1.
            return -1;
        }

        internal int BinarySearchUb1(int offset, int size, int fieldId)
        {
            return BinarySearch(offset, size, fieldId, 1);
        }

        internal int BinarySearchUb2(int offset, int size, int fieldId)
        {
            return BinarySearch(offset, size, fieldId, 2);
        }

        internal int BinarySearchUb4(int offset, int size, int fieldId)
        {
            return BinarySearch(offset, size, fieldId, 4);
        }

        internal int LinearSearchUb1(int offset, int size, int fieldId)
        {
            return LinearSearch(offset, size, fieldId, 1);
        }

        internal int LinearSearchUb2(int offset, int size, int fieldId)
        {
            return LinearSearch(offset, size, fieldId, 2);
        }

        internal int LinearSearchUb4(int offset, int size, int fieldId)
        {
            return LinearSearch(offset, size, fieldId, 4);
        }
    }
}
