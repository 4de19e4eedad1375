using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using OracleInternal.Json.Common;
using OracleInternal.Json.Sql;

namespace OracleInternal.Json.Binary;

/// <summary>
/// Each OSON node has different ValueTypes which defines number of bytes occupied by node, which bytes hold
/// the actual data. It also defines, if node is child node, if it is Object or Array etc. Abstract class OsonStructure 
/// defines stub/template for reading or decoding the Oson structure.
/// </summary>
internal abstract class OsonStructure : OracleJsonValue
{
    protected OsonContext m_ctx;

    /// <summary>
    /// position of OSON buffer where the byte array is read
    /// </summary>
    protected int m_pos;

    /// <summary>
    /// size of nodes or child, which can contain only child
    /// </summary>
    protected int m_size;

    /// <summary>
    /// Size of the childOffset for each child in byte buffer.
    /// </summary>
    protected Byte m_childOffsetUb;

    /// <summary>
    /// position of OSON buffer where offset of the first child node
    /// </summary>
    protected int m_childArrayOffset;

    /// <summary>
    /// Get offset of node corresponding to child.
    /// </summary>
    protected abstract int GetChildOffset(int child);

    internal OsonStructure(OsonContext ctx) => m_ctx = ctx;

    internal OsonContext OsonContext => m_ctx;

    internal int OsonOffset => m_pos;

    /// <summary>
    /// getter for size, number of child bytes
    /// </summary>
    internal int Size() => m_size;

    /// <summary>
    /// Whether the node has no children.
    /// </summary>
    internal bool IsEmpty() => Size() == 0;

    /// <summary>
    /// Initialize the Oson tree structure, using contents of the buffer
    /// </summary>
    protected virtual void Init(int pos) => m_pos = pos;

    /// <summary>
    /// Size of the byte array for children list
    /// </summary>
    protected void InitChildOffseUb(int op) => m_childOffsetUb = (op & 0x20) != 0 ? (byte)4 : (byte)2;

    /// <summary>
    /// reading boolean node based on the buffer
    /// </summary>
    /// <param name="offset">readPosition</param>
    /// <returns>whether the node holds the value true</returns>
    internal bool GetBooleanInternal(int offset)
    {
        int valType = m_ctx.m_osonBuffer.GetUB1(offset);
        // GetUB1 may report a negative value, which is treated as not true rather than thrown.
        if (valType < 0)
        {
            return false;
        }

        return valType == OsonConstants.JZNVT_TRUE;
    }

    /// <summary>
    /// Reading String node value from the bytes offset
    /// </summary>
    /// <param name="offset"> offset position in the oson byte array</param>
    /// <returns>return String value of the offset position</returns>
    internal string GetStringInternal(int offset)
    {
        OsonBuffer buffer = m_ctx.m_osonBuffer;
        int valType = buffer.GetUB1(offset);
        // A negative type byte yields null instead of an exception; tags that are not strings also
        // give null through the default case.
        if (valType < 0)
        {
            return null;
        }

        string str;
        switch (valType)
        {
            case var sh when sh <= OsonConstants.JZN_SHORT_UNKFF_MAXLEN:
                {
                    // For a short string the type byte is its length, so it is checked as the
                    // payload length after one header byte.
                    int pos = CheckValueRange(offset, 1, valType, m_ctx);
                    buffer.Position(pos);
                    // ReadString may decode fewer characters than bytes, so only charCount
                    // characters of the returned array are used.
                    return new string(buffer.ReadString(valType, out int charCount), 0, charCount);
                }
            case OsonConstants.JZNVT_STRING8:
                {
                    int pos = CheckValueRange(offset, 1, 1, m_ctx);
                    int len0 = buffer.GetUB1(pos);
                    // Two header bytes, the tag and the one-byte length, come before the
                    // characters; STRING16 and STRING32 use 3 and 5 for the same reason.
                    int valuePos = CheckValueRange(offset, 2, len0, m_ctx);
                    buffer.Position(valuePos);
                    return new string(buffer.ReadString(len0, out int charCount), 0, charCount);
                }
            case OsonConstants.JZNVT_STRING16:
                {
                    int pos = CheckValueRange(offset, 1, 2, m_ctx);
                    int len0 = buffer.GetUB2(pos);
                    int valuePos = CheckValueRange(offset, 3, len0, m_ctx);
                    buffer.Position(valuePos);
                    str = new string(buffer.ReadString(len0, out int charCount), 0, charCount);
                    return str;
                }
            case OsonConstants.JZNVT_STRING32:
                {
                    int pos = CheckValueRange(offset, 1, 4, m_ctx);
                    int len0 = buffer.GetUB4int(pos);
                    int valuePos = CheckValueRange(offset, 5, len0, m_ctx);
                    buffer.Position(valuePos);
                    str = new string(buffer.ReadString(len0, out int charCount), 0, charCount);
                    return str;
                }
            default:
                return null;
        }
    }

    /// <summary>
    /// Reading null from the OSON byte array
    /// </summary>
    /// <param name="childOffset">readPosition</param>
    /// <returns>whether child offset in byte array has Null</returns>
    internal bool IsNullInternal(int childOffset)
    {
        int valType = m_ctx.m_osonBuffer.GetUB1(childOffset);
        if (valType < 0)
        {
            return false;
        }

        return valType == OsonConstants.JZNVT_NULL;
    }

    /// <summary>
    /// Reading value from the OSON byte array
    /// </summary>
    /// <param name="offset">readPosition</param>
    /// <returns>the value based on the offset in the byte array</returns>
    /// <exception cref="System.NotSupportedException">oson val type not supported</exception>
    internal object GetValueInternal(int offset) => GetValueInternal(offset, m_ctx.GetFactory(), m_ctx);

    /// <summary>
    /// Reading value from the OSON byte array
    /// </summary>
    /// <param name="offset">readPosition</param>
    /// <param name="factory">OsonValueFactory object</param>
    /// <param name="ctx">OsonContext object</param>
    /// <returns>the value based on the offset in the byte array</returns>
    /// <exception cref="System.NotSupportedException">oson val type not supported</exception>
    internal static object GetValueInternal(int offset, OracleOsonValueFactory factory, OsonContext ctx)
    {
        IExceptionFactory excFact = ctx.GetExceptionFactory();
        // Resolution must happen before the type byte is read, because a forwarded or overflowed
        // node's own tag says nothing about the real value.
        offset = ResolveValueOffset(offset, ctx);
        OsonBuffer buf = ctx.m_osonBuffer;
        int osonNodeDataType = buf.GetUB1(offset);

        // Array nodes set both bits of SCALAR_OBJ and object nodes only the JZNSF_OBJECT pattern,
        // so the array test must come first or arrays would be read as objects.
        if ((osonNodeDataType & OsonConstants.SCALAR_OBJ) == OsonConstants.SCALAR_OBJ)
        {
            return factory.CreateArray(ctx, offset);
        }
        else if ((osonNodeDataType & OsonConstants.SCALAR_OBJ) == OsonConstants.JZNSF_OBJECT)
        {
            return factory.CreateObject(ctx, offset);
        }
        // Type bytes up to JZN_SHORT_UNKFF_MAXLEN are short strings whose length is the type byte
        // itself, so no separate length field follows.
        if (osonNodeDataType <= OsonConstants.JZN_SHORT_UNKFF_MAXLEN)
        {
            return factory.CreateString(ctx,
                    CheckValueRange(offset, 1, osonNodeDataType, ctx),
                    osonNodeDataType);
        }
        if (OsonConstants.IsSB4(osonNodeDataType))
        {
            // For SB4 integers the low three bits give the byte count of the value that follows
            // the type byte.
            int len = osonNodeDataType & 0x07;
            return factory.CreateNumber(
                    ReadRaw(CheckValueRange(offset, 1, len, ctx), len,
                            ctx), TargetType.INT);
        }
        if (OsonConstants.IsSB8(osonNodeDataType))
        {
            int len = osonNodeDataType & OsonConstants.SB_LEN_MASK;
            return factory.CreateNumber(
                    ReadRaw(CheckValueRange(offset, 1, len, ctx), len,
                            ctx), TargetType.LONG);
        }
        if (OsonConstants.IsOraNum16(osonNodeDataType))
        {
            // These lengths are stored minus one, so a masked value of 0 means one byte of
            // payload.
            int len = (osonNodeDataType & OsonConstants.SB_LEN_MASK) + 1;
            return factory.CreateNumber(
                    ReadRaw(CheckValueRange(offset, 1, len, ctx), len, ctx),
                    TargetType.NONE);
        }
        if (OsonConstants.IsDec_16(osonNodeDataType))
        {
            int len = (osonNodeDataType & OsonConstants.SB_LEN_MASK) + 1;
            return factory.CreateNumber(
                    ReadRaw(CheckValueRange(offset, 1, len, ctx), len, ctx),
                    TargetType.DECIMAL);
        }

        // The fixed-tag cases are only reached after the bit-pattern families above have been
        // ruled out, so their order matters.
        switch (osonNodeDataType)
        {
            case OsonConstants.JZNVT_TRUE:
                {
                    return factory.CreateTrue();
                }
            case OsonConstants.JZNVT_FALSE:
                {
                    return factory.CreateFalse();
                }
            case OsonConstants.JZNVT_NULL:
                {
                    return factory.CreateNull();
                }
            case OsonConstants.JZNVT_STRING8:
                {
                    int pos = CheckValueRange(offset, 1, 1, ctx);
                    int len0 = buf.GetUB1(pos);
                    return factory.CreateString(ctx,
                            CheckValueRange(offset, 2, len0, ctx), len0);
                }
            case OsonConstants.JZNVT_STRING16:
                {
                    int pos = CheckValueRange(offset, 1, 2, ctx);
                    int len0 = buf.GetUB2(pos);
                    return factory.CreateString(ctx,
                            CheckValueRange(offset, 3, len0, ctx), len0);
                }
            case OsonConstants.JZNVT_STRING32:
                {
                    int pos = CheckValueRange(offset, 1, 4, ctx);
                    int len0 = buf.GetUB4int(pos);
                    int valuePos = CheckValueRange(offset, 5, len0, ctx);
                    // This sets the buffer position although CreateString receives the position
                    // explicitly, unlike the STRING8 and STRING16 cases.
                    buf.Position(valuePos);
                    return factory.CreateString(ctx, valuePos, len0);
                }
            case OsonConstants.JZNVT_BINARYDOUBLE:
                {
                    buf.Position(CheckValueRange(offset, 1, 8, ctx));
                    return factory.CreateDouble(buf.ReadDtyDouble());
                }
            case OsonConstants.JZNVT_BINARYFLOAT:
                {
                    buf.Position(CheckValueRange(offset, 1, 4, ctx));
                    return factory.CreateFloat(buf.ReadDtyFloat());
                }
            case OsonConstants.JZNVT_NUMBER:
                {
                    int pos = CheckValueRange(offset, 1, 1, ctx);
                    int len0 = buf.GetUB1(pos);
                    int valuePos = CheckValueRange(offset, 2, len0, ctx);
                    buf.Position(valuePos);
                    string strVal = new string(buf.ReadString(len0, out int charCount), 0, charCount);
                    return factory.CreateStringNumber(strVal);
                }
            case OsonConstants.JZNVT_ORANUMBER:
                {
                    int pos = CheckValueRange(offset, 1, 1, ctx);
                    int len0 = buf.GetUB1(pos);
                    byte[] val = ReadRaw(CheckValueRange(offset, 2, len0, ctx), len0,
                            ctx);
                    return factory.CreateNumber(val, TargetType.NONE);
                }
            case OsonConstants.JZNVT_DECIMAL:
                {
                    int pos = CheckValueRange(offset, 1, 1, ctx);
                    int len0 = buf.GetUB1(pos);
                    byte[] val = ReadRaw(CheckValueRange(offset, 2, len0, ctx), len0, ctx);
                    return factory.CreateNumber(val, TargetType.DECIMAL);
                }
            case OsonConstants.JZNVT_BINARY:
                {
                    int pos = CheckValueRange(offset, 1, 1, ctx);
                    int lenB = buf.GetUB1(pos);
                    // A one-byte length over 127 is rejected for this form; longer binaries use
                    // the BINARY16 or BINARY32 tags.
                    if (lenB > 127 || lenB < 0)
                    {
                        throw new NotSupportedException(osonNodeDataType.ToString());
                    }

                    byte[] val = ReadRaw(CheckValueRange(offset, 2, lenB, ctx), lenB, ctx);
                    // The true flag is passed only for this one-byte-length form; the 16- and
                    // 32-bit forms pass false.
                    return factory.CreateBinary(val, true);
                }
            case OsonConstants.JZNVT_BINARY16:
                {
                    int pos = CheckValueRange(offset, 1, 2, ctx);
                    int lenB = buf.GetUB2(pos);
                    byte[] val = ReadRaw(CheckValueRange(offset, 3, lenB, ctx), lenB, ctx);
                    return factory.CreateBinary(val, false);
                }
            case OsonConstants.JZNVT_BINARY32:
                {
                    int pos = CheckValueRange(offset, 1, 4, ctx);
                    int lenB = buf.GetUB4int(pos);
                    byte[] val = ReadRaw(CheckValueRange(offset, 5, lenB, ctx), lenB, ctx);
                    return factory.CreateBinary(val, false);
                }
            case OsonConstants.JZNVT_TIMESTAMP:
            case OsonConstants.JZNVT_TIMESTAMP7:
                {
                    return factory.CreateTimestamp(ReadTimestamp(ctx, offset));
                }
            case OsonConstants.JZNVT_TIMESTAMPTZ:
                {
                    return factory.CreateTimestampTZ(ReadTimestampTZ(ctx, offset));
                }
            case OsonConstants.JZNVT_DATE:
                {
                    return factory.CreateDate(ReadRaw(CheckValueRange(offset, 1, 7, ctx), 7, ctx));
                }
            case OsonConstants.JZNVT_INTERVALYM:
                {
                    int len = CheckValueRange(offset, 1, 5, ctx);
                    return factory.CreateIntervalYM(ReadRaw(len, 5, ctx));
                }
            case OsonConstants.JZNVT_INTERVALDS:
                {
                    int len = CheckValueRange(offset, 1, 11, ctx);
                    return factory.CreateIntervalDS(ReadRaw(len, 11, ctx));
                }

            /**
             * Extended nodes are resolved before this point
             */
            case OsonConstants.JZNVT_EXTEND8:
            // ResolveValueOffset has already followed every extended node, so meeting one here
            // means the chain ended on an unresolved node.
            case OsonConstants.JZNVT_EXTEND16:
            case OsonConstants.JZNVT_EXTEND32:
                throw OracleJsonExceptions.CORRUPT.Create(excFact);

            case OsonConstants.JZNVT_VECTOR:
                int posVector = CheckValueRange(offset, 1, 1, ctx);
                int vectorVersion = buf.GetUB1(posVector);
                // Only the known vector version is decoded; any other version byte is refused
                // rather than guessed at.
                if (vectorVersion == OsonConstants.JZN_VECTOR_VERSION)
                {
                    // Layout after the type byte: one version byte, a four-byte length, then the
                    // data, hence the header offsets 1, 2 and 6.
                    int lenOffset = CheckValueRange(offset, 2, 4, ctx);
                    int dataLen = buf.GetUB4int(lenOffset);
                    //The data length reads are from after length has been extracted
                    CheckValueRange(offset, 6, dataLen, ctx);
                    // ReadVector is handed the length field's position, not the data's, because it
                    // reads the length itself and skips four bytes.
                    byte[] vector = ReadVector(ctx, lenOffset);
                    return factory.CreateVector(vector);
                }
                else
                {
                    throw new NotSupportedException(vectorVersion.ToString());
                }
            default:
                throw new NotSupportedException(osonNodeDataType.ToString());
        }
    }

    /// <summary>
    /// Resolves child offset for particular OSON node
    /// </summary>
    /// <param name="offset"> offset value in the byte array</param>
    /// 
    /// <returns> the offset base on the value in the oson byte array</returns>
    /// <exception cref="CorruptException">OSON buffer is corrupted</exception>
    private static int ResolveValueOffset(int offset, OsonContext ctx)
    {
        var exceptionFactory = ctx.GetExceptionFactory();
        OsonHeader header = ctx.m_osonHeader;
        // Created lazily, because most values are reached directly and never need a set.
        HashSet<int> offsetsSeen = null;

        // The loop follows overflow and forwarding hops until it reaches a node that is neither,
        // so any chain length is handled; offsetsSeen makes a cycle in a corrupt buffer throw
        // instead of looping forever.
        while (true)
        {
            offset = header.CheckedNodeOffset(offset, exceptionFactory);
            int osonNodeDataType = ctx.m_osonBuffer.GetUB1(offset);
            int nextOffset;

            // An object header with bits 0x83 all set marks an overflowed object node, which is
            // resolved through the forwarding map in the same way as an EXTEND8 scalar.
            if ((osonNodeDataType & OsonConstants.SCALAR_OBJ) == OsonConstants.JZNSF_OBJECT
                && (osonNodeDataType & 0x83) == 0x83)
            {
                nextOffset = GetOverflowOffset(offset, ctx);
            }
            else if (osonNodeDataType == (OsonConstants.JZNVT_EXTEND8))
            {
                // offset overflow
                nextOffset = GetOverflowOffset(offset, ctx);
            } // 'forwarded'; value is in another segment. The internal offset of the value
            // is resolved from a header forwarding map.
            else if (osonNodeDataType == OsonConstants.JZNVT_EXTEND16)
            {
                int length = CheckValueRange(offset, 1, 2, ctx);
                int forwardedValueOffset =
                        GetForwardedOffset(ctx.m_osonBuffer.GetUB2(length), ctx);
                nextOffset = forwardedValueOffset;
            }
            else if (osonNodeDataType == OsonConstants.JZNVT_EXTEND32)
            {
                int length = CheckValueRange(offset, 1, 4, ctx);
                int forwardedValueOffset =
                        GetForwardedOffset(ctx.m_osonBuffer.GetUB4int(length), ctx);
                nextOffset = forwardedValueOffset;
            }
            else
            {
                return offset;
            }

            if (offsetsSeen == null)
            {
                offsetsSeen = new HashSet<int>();
            }

            // Each hop's source must be new and its target must not already be on the path; either
            // repeat means the chain loops back on itself, so the buffer is rejected as corrupt.
            if (!offsetsSeen.Add(offset) || offsetsSeen.Contains(nextOffset))
            {
                throw OracleJsonExceptions.CORRUPT.Create(exceptionFactory);
            }
            offset = nextOffset;
        }
    }

    /// <summary>
    /// Resolves an indirect subtree (a forwarded node) offset
    /// using extended offset
    /// </summary>
    /// <param name="relativeOffset"> relative offset of the subtree node</param>
    /// <returns> the absolute offset of the subtree node</returns>
    /// <exception cref="CorruptException">OSON buffer is corrupted</exception>
    private static int GetForwardedOffset(int relativeOffset, OsonContext ctx)
        => ctx.m_osonHeader.CheckedExtendedRelativeOffset(relativeOffset,
                ctx.GetExceptionFactory());

    /// <summary>
    /// Resolves an overflow tree node (Extended8 scalar) offset
    /// using extended offset
    /// </summary>
    /// <param name="absoluteOffset"> offset of the overflow tree node</param>
    /// <returns> the absolute offset of the overflow tree node</returns>
    /// <exception cref="CorruptException">OSON buffer is corrupted</exception>
    private static int GetOverflowOffset(int absoluteOffset, OsonContext ctx)
    {
        // The forwarding map is keyed by offsets relative to the tree segment, so the absolute
        // node offset is rebased before lookup; for example, node 1200 with treeSegmentOffset 1000
        // is looked up as 200.
        int relativeOffset = absoluteOffset - ctx.m_osonHeader.treeSegmentOffset;
        OsonHeader osonHeader = ctx.m_osonHeader;

        // Map for values "forwarded" into a tree segment
        if (osonHeader.forwardingAddress == null || !osonHeader.forwardingAddress.TryGetValue(relativeOffset, out int forwardedOffset))
        {
            throw OracleJsonExceptions.CORRUPT.Create(ctx.GetExceptionFactory());
        }

        // The mapped value is itself relative and is range-checked before use, so a bad map entry
        // cannot point outside the buffer.
        return osonHeader.CheckedExtendedRelativeOffset(forwardedOffset, ctx.GetExceptionFactory());
    }

    /// <summary>
    /// Check whether the offset position value is within the OSON byte array
    /// </summary>
    /// <param name="offset"> offset base on current position</param>
    /// <param name="headerBytes"> header byte length</param>
    /// <param name="len"> length of the value</param>
    /// <returns> whether the offset value is within then OSON byte array</returns>
    /// <exception cref="CorruptException">OSON buffer is corrupted</exception>
    private static int CheckValueRange(int offset, int headerBytes, int len, OsonContext ctx)
    {
        // Summing in long keeps an offset near int.MaxValue from wrapping to a negative position
        // before CheckRange sees it; the cast back is only reached after the range check passes.
        long absPos = (long)offset + headerBytes;
        ctx.m_osonBuffer.CheckRange(absPos, len, ctx.GetExceptionFactory());
        return (int)absPos;
    }

    /// <summary>
    /// Read raw bytes from OSON buffer
    /// </summary>
    /// <param name="offset"> readPosition</param>
    /// <param name="len"> len of the byte array</param>
    /// 
    /// <returns> the byte array</returns>
    /// <exception cref="CorruptException">OSON buffer is corrupted</exception>
    private static byte[] ReadRaw(int offset, int len, OsonContext ctx)
    {
        ctx.m_osonBuffer.CheckRange(offset, len, ctx.GetExceptionFactory());
        ctx.m_osonBuffer.Position(offset);
        byte[] chunk = new byte[len];
        ctx.m_osonBuffer.Get(chunk);
        return chunk;
    }

    /// <summary>
    /// Read timestamp datatype bytes from OSON buffer
    /// </summary>
    /// <param name="offset">readPosition</param>
    /// <returns> byte array</returns>
    /// <exception cref="CorruptException">OSON buffer is corrupted</exception>
    protected static byte[] ReadTimestamp(OsonContext ctx, int offset)
    {
        OsonBuffer buf = ctx.m_osonBuffer;
        // The type byte is range-checked here because these methods may be called without going
        // through GetValueInternal's resolution.
        CheckValueRange(offset, 0, 1, ctx);
        int valType = buf.GetUB1(offset);
        int tsSize;
        switch (valType)
        {
            case OsonConstants.JZNVT_TIMESTAMP7:
                {
                    tsSize = OsonPrimitiveConversions.SIZE_TIMESTAMP_NOFRAC;
                    break;
                }
            case OsonConstants.JZNVT_TIMESTAMP:
                {
                    tsSize = OsonPrimitiveConversions.SIZE_TIMESTAMP;
                    break;
                }
            default:
                {
                    // Only the two timestamp tags are accepted; any other tag is a type mismatch
                    // for the caller, not buffer corruption.
                    throw new InvalidCastException();
                }
        }

        int valuePos = CheckValueRange(offset, 1, tsSize, ctx);
        byte[] val = new byte[tsSize];
        buf.Position(valuePos);
        buf.Get(val);
        return val;
    }

    /// <summary>
    /// Read timestampTz datatype bytes from OSON buffer
    /// </summary>
    /// <param name="offset">readPosition</param>
    /// <returns> byte array</returns>
    /// <exception cref="CorruptException">OSON buffer is corrupted</exception>
    protected static byte[] ReadTimestampTZ(OsonContext ctx, int offset)
    {
        OsonBuffer buf = ctx.m_osonBuffer;
        CheckValueRange(offset, 0, 1, ctx);
        int tsSize;
        int valType = buf.GetUB1(offset);
        switch (valType)
        {
            case OsonConstants.JZNVT_TIMESTAMPTZ:
                {
                    tsSize = OsonPrimitiveConversions.SIZE_TIMESTAMPTZ;
                    break;
                }
            default:
                {
                    throw new InvalidCastException();
                }
        }

        int valuePos = CheckValueRange(offset, 1, tsSize, ctx);
        byte[] val = new byte[tsSize];
        buf.Position(valuePos);
        buf.Get(val);
        return val;
    }

    /// <summary>
    /// Read Vector datatype bytes from OSON buffer
    /// </summary>
    /// <param name="offset">readPosition</param>
    /// <returns> byte array</returns>
    /// <exception cref="CorruptException">OSON buffer is corrupted</exception>
    protected static byte[] ReadVector(OsonContext ctx, int offset)
    {
        OsonBuffer buf = ctx.m_osonBuffer;
        CheckValueRange(offset, 0, 4, ctx);
        int length = buf.GetUB4int(offset); //Read vector Length
        int valuePos = CheckValueRange(offset, 4, length, ctx);
        byte[] val = new byte[length];
        buf.Position(valuePos);
        buf.Get(val);
        return val;
    }

    /// <summary>
    /// Reading array node from the bytes offset, return of OSON array object.
    /// </summary>
    /// <param name="childOffset"> readPosition</param>
    /// <returns>Array OSON object</returns>
    protected OsonAbstractArray GetArrayInternal(int childOffset)
    {
        int valType = m_ctx.m_osonBuffer.GetUB1(childOffset);
        // Unlike GetValueInternal, this does not resolve forwarding, so the caller must pass an
        // offset that already points at the array node.
        if ((valType & OsonConstants.SCALAR_OBJ) == OsonConstants.SCALAR_OBJ)
        {
            return m_ctx.GetFactory().CreateArray(m_ctx, childOffset);
        }

        throw new InvalidCastException();
    }

    /// <summary>
    /// Reading object node from the bytes offset, return of OSON object oject.
    /// </summary>
    /// <param name="childOffset"> readPosition</param>
    /// <returns>OSON object object</returns>
    protected OsonAbstractObject GetJsonObjectInternal(int childOffset)
    {
        int valType = m_ctx.m_osonBuffer.GetUB1(childOffset);
        if ((valType & OsonConstants.SCALAR_OBJ) == OsonConstants.JZNSF_OBJECT)
        {
            return m_ctx.GetFactory().CreateObject(m_ctx, childOffset);
        }

        throw new InvalidCastException();
    }

    /// <summary>
    /// Check whether the node/child offset value is within the OSON byte array.
    /// </summary>
    /// <param name="childOffset"> readPosition</param>
    /// <returns> whether the offset value is within the OSON byte array.</returns>
    /// <exception cref="CorruptException">OSON buffer is corrupted</exception>
    protected int CheckedChildOffset(int childOffset) => m_ctx.m_osonHeader.CheckedNodeOffset(childOffset, m_ctx.GetExceptionFactory());

    internal ByteBuffer GetBuffer()
    {
        ByteBuffer buf = m_ctx.m_osonBuffer.m_buffer;
        // The shared buffer is rewound to 0 before it is returned, so any position set by an
        // earlier read is lost.
        buf.Position(0);
        return buf;
    }
}
