/*
 * Reads one JSON object node from the OSON binary buffer held by the shared context. Init decodes
 * the node header at a given position to find the field count, the field-id table and the
 * child-offset table; for one header form it borrows the count and field ids of another node. A
 * key lookup maps the name to a field id through the header and then finds that id's position in
 * this node's field-id table. The position is turned into a child value offset, which the typed
 * getters pass to the base readers. Init must run before any lookup, since every lookup uses the
 * size and table offsets it sets.
 */
using System;
using OracleInternal.Json.Common;
using OracleInternal.Json.Sql;

namespace OracleInternal.Json.Binary
{
  internal class OsonAbstractObject : OsonStructure
  {
    /// <summary>
    /// Chooses binary over linear search in GetChildPosition; set in Init.
    /// </summary>
    bool m_fidSorted;
    internal OsonAbstractObject(OsonContext ctx) : base(ctx)
    {

    }

    /// <summary>
    /// Parses the node at once; the constructor that takes only the context leaves Init to a later
    /// call.
    /// </summary>
    internal OsonAbstractObject(OsonContext ctx, int pos) : base(ctx)
    {
      Init(pos);
    }

    public override OracleJsonType GetOracleJsonType()
    {
      return OracleJsonType.OBJECT;
    }

    internal OsonAbstractArray GetJsonArrayInternal(string key)
    {
      int offset = GetChildOffset(key);
      if (offset == -1) 
      {
        return null;
      }
      return GetArrayInternal(offset);
    }

    internal OsonAbstractObject GetJsonObjectInternal(string key)
    {
      int offset = GetChildOffset(key);
      if (offset == -1)
      {
        return null;
      }
      return GetJsonObjectInternal(offset);
    }

    /// <summary>
    /// A missing key throws NullReferenceException; a value that GetStringInternal reads as null
    /// throws InvalidCastException.
    /// </summary>
    internal String GetJsonString(string key)
    {
      int offset = GetChildOffset(key);
      if (offset == -1) 
      {
        throw new NullReferenceException();
      }
      string value = (String)GetStringInternal(offset);
      if (value == null)
      {
        throw new InvalidCastException();
      }
      return value;
    }

    /// <summary>
    /// Unlike the one-argument form, a missing key or a null string value yields d instead of
    /// throwing.
    /// </summary>
    internal String GetJsonString(string key, string d)
    {
      int offset = GetChildOffset(key);
      if (offset == -1)
      {
        return d;
      }
      string value = (string)GetStringInternal(offset);
      if (value == null) 
      {
        return d;
      }
      return value;
    }

    internal bool GetBoolean(string key)
    {
      int offset = GetChildOffset(key);
      if (offset == -1)
      {
        throw new NullReferenceException();
      }
      return GetBooleanInternal(offset);
    }

    internal bool GetBoolean(string key, bool d)
    {
      int offset = GetChildOffset(key);
      if (offset == -1)
      {
        return d;
      }
      bool value = GetBooleanInternal(offset);
      // A false result is ambiguous, because a non-boolean value may also read as false. Only a
      // type byte equal to JZNVT_FALSE counts as a real false; any other value returns d.
      if (!value && m_ctx.m_osonBuffer.GetUB1(offset) != OsonConstants.JZNVT_FALSE)
      {
        return d;
      }
      return value;
    }

    internal int GetInt(string key, int d)
    {
      int offset = GetChildOffset(key);
      if (offset == -1)
      {
        return d;
      }
      object value = GetValueInternal(offset);
      // Values of any other type, such as strings or booleans, fall back to d instead of failing
      // the cast.
      if (!(value is OracleJsonNumber))
      {
        return d;
      }
      return ((OracleJsonNumber)value).IntValue();
    }

    internal int GetInt(string key)
    {
      int offset = GetChildOffset(key);
      if (offset == -1)
      {
        throw new NullReferenceException();
      }
      // The direct cast makes this call throw when the value is not an OracleJsonNumber.
      return ((OracleJsonNumber)GetValueInternal(offset)).IntValue();
    }

    internal bool IsNull(string key)
    {
      int offset = GetChildOffset(key);
      if (offset == -1)
      {
        throw new NullReferenceException();
      }
      return IsNullInternal(offset);
    }

    internal bool ContainsKey(object key)
    {
      // Non-string keys are reported as absent rather than rejected.
      if (!(key is string)) 
      {
        return false;
      }
      return GetChildOffset((string)key) != -1;
    }

    internal object GetInternal(object key)
    {
      if (!(key is string))
      {
        return null;
      }
      int offset = GetChildOffset((string)key);
      if (offset < 0)
      {
        return null;
      }
      return GetValueInternal(offset);
    }

    /// <summary>
    /// Absolute start of the field-id table, which can lie inside another node when the ids are
    /// shared.
    /// </summary>
    int m_fidArrayOffset;

    protected override void Init(int pos)
    {
      base.Init(pos);
      int header = m_ctx.m_osonBuffer.GetUB1(pos);
      this.InitChildOffseUb(header);
      m_fidArrayOffset = pos + 1;
      // Bits 3 and 4 of the header give the width of the field count: 0 means 1 byte, 8 means 2
      // bytes and 16 means 4 bytes. The field-id table follows the count, and the child-offset
      // table follows the field-id table. Example: pos 100, szType 8, 3 fields and 2-byte ids put
      // the count at 101-102, the ids at 103-108 and the child table at 109.
      int szType = header & 24;
      OsonHeader osonHeader = m_ctx.GetHeader();
      if (szType == 0)
      {
        m_ctx.m_osonBuffer.CheckRange(pos + 1, 1, m_ctx.GetExceptionFactory());
        m_size = m_ctx.m_osonBuffer.GetUB1(pos + 1);
        m_fidArrayOffset++;

        m_childArrayOffset = CheckedTableEnd(m_fidArrayOffset, m_size, osonHeader.NumFieldIdBytes());
      }
      else if (szType == 8)
      {
        m_ctx.m_osonBuffer.CheckRange(pos + 1, 2, m_ctx.GetExceptionFactory());
        m_size = m_ctx.m_osonBuffer.GetUB2(pos + 1);
        m_fidArrayOffset += 2;
        m_childArrayOffset = CheckedTableEnd(m_fidArrayOffset, m_size, osonHeader.NumFieldIdBytes());
      }
      else if (szType == 16)
      {
        m_ctx.m_osonBuffer.CheckRange(pos + 1, 4, m_ctx.GetExceptionFactory());
        m_size = m_ctx.m_osonBuffer.GetUB4int(pos + 1);
        m_fidArrayOffset += 4;
        m_childArrayOffset = CheckedTableEnd(m_fidArrayOffset, m_size, osonHeader.NumFieldIdBytes());
      }
      else if (szType == 24)
      {
        // In the shared form, this node holds a 2- or 4-byte pointer, as wide as its child
        // offsets. The pointer leads to another node whose count and field ids are reused, and
        // this node's own child-offset table starts right after the pointer.
        int relativePos;
        if (m_childOffsetUb == 4)
        {
          m_ctx.m_osonBuffer.CheckRange(pos + 1, 4, m_ctx.GetExceptionFactory());
          relativePos = osonHeader.CheckedNodeRelativeToTreeStart(m_ctx.m_osonBuffer.GetUB4int(pos + 1), m_ctx.GetExceptionFactory());
          m_childArrayOffset = pos + 5;;
        }
        else
        {
          m_ctx.m_osonBuffer.CheckRange(pos + 1, 2, m_ctx.GetExceptionFactory());
          relativePos = osonHeader.CheckedNodeRelativeToTreeStart(m_ctx.m_osonBuffer.GetUB2(pos + 1), m_ctx.GetExceptionFactory());
          m_childArrayOffset = pos + 3;
        }

        int node = relativePos;
        int szType2 = m_ctx.m_osonBuffer.GetUB1(node) & 24;
        m_fidArrayOffset = node + 1;

        if (szType2 == 0)
        {
          m_ctx.m_osonBuffer.CheckRange(node + 1, 1, m_ctx.GetExceptionFactory());
          m_size = m_ctx.m_osonBuffer.GetUB1(node + 1);
          m_fidArrayOffset++;
        }
        else if (szType2 == 8)
        {
          m_ctx.m_osonBuffer.CheckRange(node + 1, 2, m_ctx.GetExceptionFactory());
          m_size = m_ctx.m_osonBuffer.GetUB2(node + 1);
          m_fidArrayOffset += 2;
        }
        else if (szType2 == 16)
        {
          m_ctx.m_osonBuffer.CheckRange(node + 1, 4, m_ctx.GetExceptionFactory());
          m_size = m_ctx.m_osonBuffer.GetUB4int(node + 1);
          m_fidArrayOffset += 4;
        }
        else
        {
          throw OracleJsonExceptions.CORRUPT.Create(m_ctx.GetExceptionFactory());
        }
        // Only the range check matters here, because m_childArrayOffset was already set from this
        // node's pointer width.
        CheckedTableEnd(m_fidArrayOffset, m_size, osonHeader.NumFieldIdBytes());
      }
      else
      {
        throw OracleJsonExceptions.CORRUPT.Create(m_ctx.GetExceptionFactory());
      }

      // The byte length is computed as a long so that a large corrupt count cannot overflow int
      // before the check.
      m_ctx.m_osonBuffer.CheckRange(m_childArrayOffset, (long)m_size * m_childOffsetUb, m_ctx.GetExceptionFactory());
      // Binary search is used only if this node's bit 2 is clear and the header says field ids are
      // sorted.
      m_fidSorted = (header & 4) == 0 && osonHeader.FieldsSorted();
    }

    int CheckedTableEnd(int offset, int count, int width)
    {
      // Widening to long before multiplying keeps count times width from overflowing. The return
      // value is the offset just past the table; for example, offset 103, count 3 and width 2 give
      // 109.
      long size = count;
      size *= width;
      m_ctx.m_osonBuffer.CheckRange(offset, size, m_ctx.GetExceptionFactory());
      return (int)(offset + size);
    }

    protected override int GetChildOffset(int fieldPos)
    {
      // Positions outside 0..m_size-1 report -1, the same signal used for a missing key.
      if (fieldPos < 0 || fieldPos >= m_size)
      {
        return -1;
      }

      OsonHeader osonHeader = m_ctx.GetHeader();
      if (osonHeader.RelativeOffsets())
      {
        if (m_childOffsetUb == 2)
        {
          // With relative offsets, the stored entry is shifted by m_pos minus the tree segment
          // offset and masked back to the entry width, so the sum wraps like an unsigned 16-bit
          // value. Example: an entry of 0x10, m_pos 0x300 and a segment offset of 0x100 give
          // 0x210.
          long unsignedOffset = (long)(m_ctx.m_osonBuffer.GetShort(m_childArrayOffset + (fieldPos * 2)) + m_pos - osonHeader.GetTreeSegmentOffset()) & 0xFFFF;
          return CheckedChildOffset(osonHeader.CheckedNodeRelativeToTreeStart(unsignedOffset, m_ctx.GetExceptionFactory()));
        }
        else 
        {
          long unsignedOffset = (long)(m_ctx.m_osonBuffer.GetInt(m_childArrayOffset + (fieldPos * 4)) + m_pos - osonHeader.GetTreeSegmentOffset()) & 0xFFFFFFFF;
          return CheckedChildOffset(osonHeader.CheckedNodeRelativeToTreeStart(unsignedOffset, m_ctx.GetExceptionFactory()));
        }
      } 
      else
      {
        // Without relative offsets, the stored entry is already relative to the tree start and is
        // read as unsigned.
        if (m_childOffsetUb == 2)
        {
          return CheckedChildOffset(osonHeader.CheckedNodeRelativeToTreeStart(m_ctx.m_osonBuffer.GetUB2(m_childArrayOffset + (fieldPos * 2)), m_ctx.GetExceptionFactory()));
        }
        else
        {
          return CheckedChildOffset(osonHeader.CheckedNodeRelativeToTreeStart(m_ctx.m_osonBuffer.GetUB4int(m_childArrayOffset + (fieldPos * 4)), m_ctx.GetExceptionFactory()));
        }
      }
    }

    protected int GetChildOffset(string key)
    {
      int fidPos = GetChildPosition(key);
      if (fidPos == -1)
      {
        return -1;
      }
      return GetChildOffset(fidPos);
    }

    /// <summary>
    /// Returns the index of the key in this object's field-id table, or -1 when the key has no
    /// field id or this object lacks that id.
    /// </summary>
    protected int GetChildPosition(string key)
    {
      OsonHeader osonHeader = m_ctx.GetHeader();
      int fieldId = osonHeader.GetFieldId(key);
      if (fieldId == -1) 
      {
        return -1;
      }
      m_ctx.m_osonBuffer.Position(m_pos + 1);
      int result;
      // The id width comes from the document header, so every object in the tree uses the same
      // table layout.
      if (osonHeader.NumFieldIdBytes() == 1)
      {
        if (m_fidSorted)
        {
          result = (int)m_ctx.m_osonBuffer.BinarySearchUb1(m_fidArrayOffset, m_size, fieldId);
        }
        else
        {
          result = (int)m_ctx.m_osonBuffer.LinearSearchUb1(m_fidArrayOffset, m_size, fieldId);
        }
      }
      else if (osonHeader.NumFieldIdBytes() == 2)
      {
        if (m_fidSorted)
        {
          result = (int)m_ctx.m_osonBuffer.BinarySearchUb2(m_fidArrayOffset, m_size, fieldId);
        }
        else
        {
          result = (int)m_ctx.m_osonBuffer.LinearSearchUb2(m_fidArrayOffset, m_size, fieldId);
        }
      }
      else
      {
        if (m_fidSorted)
        {
          result = m_ctx.m_osonBuffer.BinarySearchUb4(m_fidArrayOffset, m_size, fieldId);
        }
        else
        {
          result = m_ctx.m_osonBuffer.LinearSearchUb4(m_fidArrayOffset, m_size, fieldId);
        }
      }

      // Any negative search result is normalised to -1, which the callers test for.
      if (result < 0)
      {
        return -1;
      }
      return result;
    }

    internal string GetFieldName(int child)
    {
      int fieldId;
      OsonHeader osonHeader = m_ctx.GetHeader();
      if (osonHeader.NumFieldIdBytes() == 1)
      {
        // Table entries are scaled by the id width.
        fieldId = m_ctx.m_osonBuffer.GetUB1(m_fidArrayOffset + child);
      }
      else if (osonHeader.NumFieldIdBytes() == 2)
      {
        fieldId = m_ctx.m_osonBuffer.GetUB2(m_fidArrayOffset + (child * 2));
      }
      else
      {
        fieldId = m_ctx.m_osonBuffer.GetUB4int(m_fidArrayOffset + (child * 4));
      }
      // Stored field ids are 1-based, so 1 is subtracted before the header's name lookup.
      return osonHeader.GetFieldName(fieldId - 1);
    }
  }
}
