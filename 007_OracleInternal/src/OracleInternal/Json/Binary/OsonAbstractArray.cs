/*
 * Reads one array node of a binary OSON buffer in place, without copying elements out. Init reads
 * the node's header byte and item count, locates the table of child offsets that follows, and
 * bounds-checks it. Every element accessor then calls GetChildOffset to turn an index into a
 * buffer position and decodes the value there through base-class helpers. Strict accessors go
 * through GetOffsetWithError and throw on a bad index or wrong type. Overloads that take a default
 * return it instead.
 */
using OracleInternal.Json.Common;
using OracleInternal.Json.Sql;
using System;

namespace OracleInternal.Json.Binary
{
    /// <summary>
    /// 
    ///  Oson with type = ARRAY
    ///  structure is
    ///  -objects are fixed length values of 2 or 4
    ///  -can perform random access on objects
    ///  -has following structure:
    ///
    /// 
    ///  -|-------------------------------------|
    ///  -|            numArrayItems            |
    ///  -|-------------------------------------|
    ///  -|           child offsets             |
    ///  -|-------------------------------------|
    ///
    /// </summary>
    internal abstract class OsonAbstractArray : OsonStructure
    {
        internal OsonAbstractArray(OsonContext ctx, int pos) : base(ctx)
        {
            Init(pos);
        }

        protected OsonAbstractArray(OsonContext ctx) : base(ctx)
        {
        }

        internal string GetJsonString(int i)
        {
            // A missing index throws here, before any decoding. A null string from
            // GetStringInternal means the element is not a string, so that throws
            // InvalidCastException.
            int pos = GetOffsetWithError(i);
            string result = GetStringInternal(pos);
            if (result == null)
            {
                throw new InvalidCastException();
            }

            return result;
        }

        internal bool GetBoolean(int i)
        {
            int pos = GetOffsetWithError(i);
            // GetBooleanInternal returns false both for a real false and for a non-boolean
            // element. Only the type byte at pos equal to JZNVT_FALSE separates a genuine false
            // from a type mismatch.
            bool result = GetBooleanInternal(pos);
            if (result == false && m_ctx.m_osonBuffer.GetUB1(pos) != OsonConstants.JZNVT_FALSE)
            {
                throw new InvalidCastException();
            }

            return result;
        }
        internal bool GetBoolean(int i, bool d)
        {
            // Same decoding as the strict overload, but a bad index or a non-boolean element
            // yields d instead of an exception.
            int pos = GetChildOffset(i);
            if (pos == -1)
            {
                return d;
            }
            bool result = GetBooleanInternal(pos);
            if (result == false && m_ctx.m_osonBuffer.GetUB1(pos) != OsonConstants.JZNVT_FALSE)
            {
                return d;
            }

            return result;
        }

        internal int GetInt(int i)
        {
            int pos = GetOffsetWithError(i);

            // The cast throws InvalidCastException when the element is not an OracleJsonNumber.
            return (((OracleJsonNumber)GetValueInternal(pos)).IntValue());
        }

        internal int GetInt(int i, int d)
        {
            int pos = GetChildOffset(i);
            if (pos == -1)
            {
                return d;
            }
            object retVal = GetValueInternal(pos);
            if (retVal is OracleJsonNumber number)
            {
                return number.IntValue();
            }
            return d;

        }

        internal bool IsNull(int i)
        {
            int pos = GetOffsetWithError(i);
            return IsNullInternal(pos);
        }

        internal bool Contains(object value)
        {
            // Indices run from 0 to m_size - 1, so GetChildOffset never returns -1 here. Equals is
            // called on the stored value, not on the argument.
            for (int i = 0; i < m_size; i++)
            {
                if (GetValueInternal(GetChildOffset(i)).Equals(value))
                    return true;
            }
            return false;
        }

        internal object[] ToArray()
        {
            object[] result = new object[m_size];
            CopyToArray(result);
            return result;

        }

        internal object GetInternal(int i)
        {
            int pos = GetOffsetWithError(i);
            return GetValueInternal(pos);
        }


        internal int IndexOf(object o)
        {
            for (int i = 0; i < m_size; i++)
            {
                if (GetInternal(i).Equals(o))
                {
                    return i;
                }
            }
            return -1;
        }

        internal int LastIndexOf(object o)
        {
            int retVal = -1;
            // The scan runs forward over the whole array and keeps overwriting retVal, so the
            // highest matching index wins. It returns -1 when nothing matches.
            for (int i = 0; i < m_size; i++)
            {
                if (GetInternal(i).Equals(o))
                {
                    retVal = i;
                }
            }
            return retVal;
        }

        public override OracleJsonType GetOracleJsonType()
        {
            return OracleJsonType.ARRAY;
        }

        protected override void Init(int pos)
        {
            base.Init(pos);

            // Bits 0x18 of the header give the width of the item-count field: 0 means 1 byte, 0x8
            // means 2 and 0x10 means 4. The value 0x18 is rejected as corrupt. For example, pos =
            // 100 with bits 0x8 reads the count as UB2 at 101–102, and the offset table starts at
            // 103.
            int header = m_ctx.m_osonBuffer.GetUB1(pos);
            InitChildOffseUb(header);
            int childOffsetUb = (header & 0x18);

            // m_childArrayOffset first points just past the header byte, then each branch advances
            // it past the count field.
            m_childArrayOffset = pos + 1;
            if (childOffsetUb == 0)
            {
                m_ctx.m_osonBuffer.CheckRange(pos + 1L, 1, m_ctx.GetExceptionFactory());
                m_childArrayOffset++;
                m_size = m_ctx.m_osonBuffer.GetUB1(pos + 1);
            }
            else if (childOffsetUb == 0x8)
            {
                m_ctx.m_osonBuffer.CheckRange(pos + 1L, 2, m_ctx.GetExceptionFactory());
                m_childArrayOffset += 2;
                m_size = m_ctx.m_osonBuffer.GetUB2(pos + 1);
            }
            else if (childOffsetUb == 0x10)
            {
                m_ctx.m_osonBuffer.CheckRange(pos + 1L, 4, m_ctx.GetExceptionFactory());
                m_childArrayOffset += 4;
                m_size = m_ctx.m_osonBuffer.GetUB4int(pos + 1);
            }
            else
            {
                throw OracleJsonExceptions.CORRUPT.Create(m_ctx.GetExceptionFactory(), new Object[] { });
            }
            // The product is computed as a long so that a large count times the entry width (2 or
            // 4) cannot overflow int before the range check.
            m_ctx.m_osonBuffer.CheckRange(m_childArrayOffset, ((long)m_size) * m_childOffsetUb, m_ctx.GetExceptionFactory());
        }

        protected override int GetChildOffset(int i)
        {
           
            // An out-of-range index returns -1 instead of throwing. Callers use -1 either to pick
            // a default or to raise IndexOutOfRangeException.
            if (i < 0 || i >= m_size)
            {
                return -1;
            }

            OsonHeader header = m_ctx.GetHeader();
            if (header.RelativeOffsets())
            {
                if (m_childOffsetUb == 2)
                {
                    // In relative mode each entry is signed, read with GetShort or GetInt. It is
                    // added to m_pos minus the tree segment offset and masked to the entry width.
                    // For example, entry -4 with m_pos 50 and segment offset 20 gives 26.
                    long value = ((long)((m_ctx.m_osonBuffer.GetShort((int)(m_childArrayOffset) + (i * 2))) + m_pos - header.GetTreeSegmentOffset())) & 0xFFFF;
                    return CheckedChildOffset((int)(header.CheckedNodeRelativeToTreeStart(value, m_ctx.GetExceptionFactory())));
                }
                else
                {
                    long value = ((long)(m_ctx.m_osonBuffer.GetInt((int)m_childArrayOffset + (i * 4))) + m_pos - header.GetTreeSegmentOffset()) & 0xFFFFFFFFL;
                    return CheckedChildOffset((int)(header.CheckedNodeRelativeToTreeStart(value, m_ctx.GetExceptionFactory())));
                }
            }
            else
            {

                if (m_childOffsetUb == 2)
                {
                    // In absolute mode entries are read unsigned and passed straight to the
                    // header's tree-start check. CheckedChildOffset then checks the resulting
                    // offset.
                    return CheckedChildOffset((int)(header.CheckedNodeRelativeToTreeStart(m_ctx.m_osonBuffer.GetUB2(m_childArrayOffset + (i * 2)), m_ctx.GetExceptionFactory())));
                }
                return CheckedChildOffset((int)(header.CheckedNodeRelativeToTreeStart(m_ctx.m_osonBuffer.GetUB4int(m_childArrayOffset + (i * 4)), m_ctx.GetExceptionFactory())));
            }
        }

        private void CopyToArray(object[] result)
        {
            for (int i = 0; i < m_size; i++)
            {
                // The caller sizes result to m_size, so every slot is filled in index order.
                result[i] = GetValueInternal(GetChildOffset(i));
            }
        }

        protected int GetOffsetWithError(int i)
        {
            // Converts the -1 sentinel from GetChildOffset into IndexOutOfRangeException, for the
            // accessors that must not fall back to a default.
            int pos = GetChildOffset(i);
            if (pos == -1)
            {
                throw new IndexOutOfRangeException();
            }

            return pos;
        }
    }
}
