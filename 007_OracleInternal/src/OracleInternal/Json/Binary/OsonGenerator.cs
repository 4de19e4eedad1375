/*
 * Encodes one JSON document, written through the generator calls, into an OSON image. Scalar
 * writes encode their value at once into a tagged byte array. Start calls push a container Node
 * onto m_stack, WriteKey holds the next field name in m_pendingKey, and AddNode attaches each new
 * node to the container on top of the stack. When the root scalar is added or the outermost
 * container ends, Finish numbers the field names, writes the tree through WriteNode, and then
 * writes the header, dictionary and tree to the output stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Text;
using OracleInternal.Json.Common;
using OracleInternal.Json.Sql;

namespace OracleInternal.Json.Binary
{
    /// <summary>
    /// Writes one JSON document as an OSON image to a stream. Scalars are encoded as they are
    /// written; containers are kept until the outermost one ends, then the field-name dictionary
    /// and the tree segment are built and the whole image is written to the stream. Objects keep
    /// their fields ordered by field id, so readers can binary-search them.
    /// </summary>
    internal class OsonGenerator : OracleJsonGenerator
    {
        /// <summary>
        /// A node is either a scalar holding its encoded bytes or a container with a child list; an
        /// object also keeps m_keys parallel to m_children, so m_keys[i] names m_children[i].
        /// </summary>
        private sealed class Node
        {
            internal byte[] m_scalar;
            internal bool m_bIsObject;
            internal List<string> m_keys;
            internal List<Node> m_children;

            internal bool IsContainer
            {
                get { return m_children != null; }
            }
        }

        /// <summary>
        /// One pool serves all generators; each generator takes a state in its constructor and
        /// gives it back only in Close.
        /// </summary>
        private static readonly OsonGeneratorStatePool s_statePool = new OsonGeneratorStatePool();

        private readonly IExceptionFactory m_exceptionFactory = JsonExceptionFactory.INSTANCE;
        private OsonGeneratorState m_state;
        private Stream m_outStream;
        private readonly Stack<Node> m_stack = new Stack<Node>();
        /// <summary>
        /// Set by WriteKey and cleared when the next value is added to the object; a non-null value
        /// means a key is waiting for its value.
        /// </summary>
        private string m_pendingKey;
        private Node m_root;
        /// <summary>
        /// Set by Finish; after that, every further value or container throws.
        /// </summary>
        private bool m_bDone;
        private bool m_bClosed;

        internal OsonGenerator(Stream outStream)
        {
            m_outStream = outStream;
            m_state = s_statePool.GetState(outStream);
            m_state.Reset(outStream);
        }

        #region Structure

        private RuntimeException BadState(string what)
        {
            return OracleJsonExceptions.BAD_STATE.Create(m_exceptionFactory, what);
        }

        private void AddNode(Node node, string what)
        {
            // Nothing may follow a finished document or a closed generator.
            if (m_bDone || m_bClosed)
                throw BadState(what);

            // An empty stack means this node is the root; a pending key there would have no object
            // to belong to.
            if (m_stack.Count == 0)
            {
                if (m_pendingKey != null)
                    throw BadState(what);
                m_root = node;
            }
            else
            {
                Node parent = m_stack.Peek();
                // Inside an object each value consumes the pending key; inside an array no key can
                // be pending, because WriteKey only accepts one when an object is on top.
                if (parent.m_bIsObject)
                {
                    if (m_pendingKey == null)
                        throw BadState(what + " without a key");
                    parent.m_keys.Add(m_pendingKey);
                    m_pendingKey = null;
                }
                parent.m_children.Add(node);
            }

            // A container becomes the parent of later values; a scalar with no parent is the whole
            // document, so the image is written at once.
            if (node.IsContainer)
                m_stack.Push(node);
            else if (m_stack.Count == 0)
                Finish();
        }

        private IOracleJsonGenerator AddScalar(byte[] encoded, string what)
        {
            AddNode(new Node { m_scalar = encoded }, what);
            return this;
        }

        private static byte[] Tagged(int tag, byte[] payload)
        {
            // The result is one byte longer than the payload: the tag, then the payload unchanged.
            byte[] result = new byte[payload.Length + 1];
            result[0] = (byte)tag;
            Array.Copy(payload, 0, result, 1, payload.Length);
            return result;
        }

        /// <summary>
        /// A tag, the payload length in lenBytes bytes (big-endian), then the payload.
        /// </summary>
        private static byte[] TaggedWithLength(int tag, int lenBytes, byte[] payload)
        {
            byte[] result = new byte[1 + lenBytes + payload.Length];
            result[0] = (byte)tag;
            // The loop is big-endian: the lowest length byte goes into the last length slot, so a
            // 300-byte payload with lenBytes 2 gets 0x01 0x2C after the tag.
            for (int i = 0; i < lenBytes; i++)
                result[lenBytes - i] = (byte)(payload.Length >> (8 * i));
            Array.Copy(payload, 0, result, 1 + lenBytes, payload.Length);
            return result;
        }

        public override IOracleJsonGenerator WriteStartObject()
        {
            AddNode(new Node { m_bIsObject = true, m_keys = new List<string>(), m_children = new List<Node>() }, "an object");
            return this;
        }

        public override IOracleJsonGenerator WriteStartArray()
        {
            AddNode(new Node { m_children = new List<Node>() }, "an array");
            return this;
        }

        public override IOracleJsonGenerator WriteKey(string key)
        {
            // A key is accepted only directly inside an object, and only once the previous key has
            // received its value.
            if (m_stack.Count == 0 || !m_stack.Peek().m_bIsObject || m_pendingKey != null)
                throw BadState("a key");
            // The UTF-8 byte count is checked, not the character count, since Finish stores each
            // name after a single length byte.
            if (Encoding.UTF8.GetByteCount(key) > OsonConstants.MAX_SMALL_KEY_LENGTH)
                throw OracleJsonExceptions.KEY_TOO_LONG.Create(m_exceptionFactory, key);
            // Every key is also recorded in the state, so Finish can build the dictionary from all
            // the names in the document.
            m_state.m_fieldNames.Add(key);
            m_pendingKey = key;
            return this;
        }

        public override IOracleJsonGenerator WriteEnd()
        {
            // An end cannot come while no container is open, nor while a key is still waiting for
            // its value.
            if (m_stack.Count == 0 || m_pendingKey != null)
                throw BadState("an end");
            m_stack.Pop();
            // Ending the outermost container completes the document.
            if (m_stack.Count == 0)
                Finish();
            return this;
        }

        public override void Close()
        {
            if (m_bClosed)
                return;
            // The state is released before the completeness check, so it goes back to the pool
            // even when Close throws for an unfinished document; a second Close does nothing.
            m_bClosed = true;
            OsonGeneratorState state = m_state;
            m_state = null;
            state.Release();
            if (!m_bDone)
                throw BadState("the end of an incomplete document");
        }

        public override void Flush()
        {
            // Finish writes the image to the stream but never flushes it.
            m_outStream.Flush();
        }

        #endregion

        #region Scalars

        public override IOracleJsonGenerator Write(string value)
        {
            if (value == null)
                return WriteNull();
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            // Short strings carry their byte length in the tag itself; longer ones use STRING8,
            // STRING16 or STRING32 with 1, 2 or 4 length bytes, so a 300-byte string gets STRING16
            // with length bytes 0x01 0x2C.
            if (bytes.Length <= OsonConstants.JZN_SHORT_UNKFF_MAXLEN)
                return AddScalar(Tagged(bytes.Length, bytes), "a string");
            if (bytes.Length <= 0xFF)
                return AddScalar(TaggedWithLength(OsonConstants.JZNVT_STRING8, 1, bytes), "a string");
            if (bytes.Length <= 0xFFFF)
                return AddScalar(TaggedWithLength(OsonConstants.JZNVT_STRING16, 2, bytes), "a string");
            return AddScalar(TaggedWithLength(OsonConstants.JZNVT_STRING32, 4, bytes), "a string");
        }

        public override IOracleJsonGenerator Write(char[] value, int strLen)
        {
            return Write(new string(value, 0, strLen));
        }

        public override IOracleJsonGenerator Write(int value)
        {
            // The byte length of the NUMBER goes into the low bits of the SB4 tag.
            byte[] raw = OsonPrimitiveConversions.ToNumber((decimal)value);
            return AddScalar(Tagged(OsonConstants.JZNVT_SB4 | raw.Length, raw), "a number");
        }

        public override IOracleJsonGenerator Write(long value)
        {
            // Values within int range take the int path, so 5L and 5 encode the same.
            if (value >= int.MinValue && value <= int.MaxValue)
                return Write((int)value);
            byte[] raw = OsonPrimitiveConversions.ToNumber(value);
            return AddScalar(Tagged(OsonConstants.JZNVT_SB8 | raw.Length, raw), "a number");
        }

        public override IOracleJsonGenerator Write(decimal value)
        {
            return AddScalar(EncodeNumber(OsonPrimitiveConversions.ToNumber(value), OsonConstants.JZNVT_DEC16, OsonConstants.JZNVT_DECIMAL), "a number");
        }

        public override IOracleJsonGenerator Write(BigInteger value)
        {
            return AddScalar(EncodeNumber(OsonPrimitiveConversions.ToNumber(value), OsonConstants.JZNVT_ORANUM16, OsonConstants.JZNVT_ORANUMBER), "a number");
        }

        /// <summary>
        /// NUMBER bytes of up to 16 bytes go in the short family (length - 1 in the low nibble),
        /// longer ones after the tag with a one-byte length.
        /// </summary>
        private static byte[] EncodeNumber(byte[] raw, int shortTag, int longTag)
        {
            // For example, 3 NUMBER bytes give shortTag | 2, while 20 bytes give longTag, a length
            // byte of 20 and then the bytes.
            if (raw.Length <= 16)
                return Tagged(shortTag | (raw.Length - 1), raw);
            return TaggedWithLength(longTag, 1, raw);
        }

        public override IOracleJsonGenerator Write(double value)
        {
            return AddScalar(Tagged(OsonConstants.JZNVT_BINARYDOUBLE, OsonPrimitiveConversions.DoubleToDty(value)), "a number");
        }

        public override IOracleJsonGenerator Write(float value)
        {
            return AddScalar(Tagged(OsonConstants.JZNVT_BINARYFLOAT, OsonPrimitiveConversions.FloatToDty(value)), "a number");
        }

        public override IOracleJsonGenerator Write(bool value)
        {
            return AddScalar(new byte[] { (byte)(value ? OsonConstants.JZNVT_TRUE : OsonConstants.JZNVT_FALSE) }, "a boolean");
        }

        public override IOracleJsonGenerator WriteNull()
        {
            return AddScalar(new byte[] { OsonConstants.JZNVT_NULL }, "null");
        }

        /// <summary>
        /// A value without fractional seconds takes the short 7-byte timestamp form.
        /// </summary>
        public override IOracleJsonGenerator Write(DateTime value)
        {
            // Only whole seconds qualify: 12:00:00.5 has 5,000,000 remaining ticks and takes the
            // full form.
            if (value.Ticks % TimeSpan.TicksPerSecond == 0)
                return AddScalar(Tagged(OsonConstants.JZNVT_TIMESTAMP7, OsonPrimitiveConversions.ToTimestamp(value, false)), "a timestamp");
            return AddScalar(Tagged(OsonConstants.JZNVT_TIMESTAMP, OsonPrimitiveConversions.ToTimestamp(value, true)), "a timestamp");
        }

        public override IOracleJsonGenerator Write(string name, DateTime value)
        {
            WriteKey(name);
            return Write(value);
        }

        public override IOracleJsonGenerator Write(Period value)
        {
            return AddScalar(Tagged(OsonConstants.JZNVT_INTERVALYM, OsonPrimitiveConversions.ToIntervalYM(value)), "an interval");
        }

        public override IOracleJsonGenerator Write(TimeSpan value)
        {
            return AddScalar(Tagged(OsonConstants.JZNVT_INTERVALDS, OsonPrimitiveConversions.ToIntervalDS(value)), "an interval");
        }

        public override IOracleJsonGenerator Write(byte[] value)
        {
            // Up to 65535 bytes use a 2-byte length, larger values a 4-byte one.
            if (value.Length <= 0xFFFF)
                return AddScalar(TaggedWithLength(OsonConstants.JZNVT_BINARY16, 2, value), "a binary");
            return AddScalar(TaggedWithLength(OsonConstants.JZNVT_BINARY32, 4, value), "a binary");
        }

        /// <summary>
        /// An id is a binary of at most 127 bytes.
        /// </summary>
        public override IOracleJsonGenerator WriteId(byte[] value)
        {
            // The limit keeps the length within the single length byte written after the tag.
            if (value.Length > 127)
                throw BadState("an id longer than 127 bytes");
            return AddScalar(TaggedWithLength(OsonConstants.JZNVT_BINARY, 1, value), "an id");
        }

        public override IOracleJsonGenerator Write(string key, byte[] value)
        {
            WriteKey(key);
            return Write(value);
        }

        protected override IOracleJsonGenerator WriteBinary(OracleJsonBinary value)
        {
            // The value's id flag chooses between the id form and the plain binary form.
            return value.IsId() ? WriteId(value.GetBytes()) : Write(value.GetBytes());
        }

        protected override IOracleJsonGenerator WriteDouble(OracleJsonDouble value)
        {
            return Write(value.DoubleValue());
        }

        protected override IOracleJsonGenerator WriteFloat(OracleJsonFloat value)
        {
            return Write(value.FloatValue());
        }

        /// <summary>
        /// Keeps the number's bytes and the .NET type it was written from.
        /// </summary>
        protected override IOracleJsonGenerator WriteOraNumber(OracleJsonDecimal value)
        {
            byte[] raw = value.Raw();
            switch (value.GetTargetType())
            {
                case TargetType.INT:
                    // INT keeps the SB4 form only for up to 7 bytes and LONG keeps SB8 only up to
                    // SB_LEN_MASK bytes; longer values and other target types fall through to the
                    // ORANUMBER family, while DECIMAL always uses the DEC family.
                    if (raw.Length <= 7)
                        return AddScalar(Tagged(OsonConstants.JZNVT_SB4 | raw.Length, raw), "a number");
                    break;
                case TargetType.LONG:
                    if (raw.Length <= OsonConstants.SB_LEN_MASK)
                        return AddScalar(Tagged(OsonConstants.JZNVT_SB8 | raw.Length, raw), "a number");
                    break;
                case TargetType.DECIMAL:
                    return AddScalar(EncodeNumber(raw, OsonConstants.JZNVT_DEC16, OsonConstants.JZNVT_DECIMAL), "a number");
            }
            return AddScalar(EncodeNumber(raw, OsonConstants.JZNVT_ORANUM16, OsonConstants.JZNVT_ORANUMBER), "a number");
        }

        protected override IOracleJsonGenerator WriteTimestamp(OracleJsonTimestamp value)
        {
            byte[] raw = value.Raw();
            // The raw length decides the form, as in Write(DateTime): the size without a fraction
            // gets the 7-byte tag.
            return AddScalar(Tagged(raw.Length == OsonPrimitiveConversions.SIZE_TIMESTAMP_NOFRAC ? OsonConstants.JZNVT_TIMESTAMP7 : OsonConstants.JZNVT_TIMESTAMP, raw), "a timestamp");
        }

        protected override IOracleJsonGenerator WriteTimestampTZ(OracleJsonTimestampTZ value)
        {
            return AddScalar(Tagged(OsonConstants.JZNVT_TIMESTAMPTZ, value.Raw()), "a timestamp");
        }

        protected override IOracleJsonGenerator WriteDate(OracleJsonDate value)
        {
            return AddScalar(Tagged(OsonConstants.JZNVT_DATE, value.Raw()), "a date");
        }

        protected override IOracleJsonGenerator WriteString(OracleJsonString value)
        {
            return Write(value.GetString());
        }

        protected override IOracleJsonGenerator WriteIntervalDS(OracleJsonIntervalDS value)
        {
            return AddScalar(Tagged(OsonConstants.JZNVT_INTERVALDS, value.Raw()), "an interval");
        }

        protected override IOracleJsonGenerator WriteIntervalYM(OracleJsonIntervalYM value)
        {
            return AddScalar(Tagged(OsonConstants.JZNVT_INTERVALYM, value.Raw()), "an interval");
        }

        /// <summary>
        /// Tag, version byte, 4-byte length, then the vector image.
        /// </summary>
        protected override IOracleJsonGenerator WriteVector(OracleJsonVector value)
        {
            byte[] raw = value.Raw();
            byte[] payload = new byte[1 + 4 + raw.Length];
            payload[0] = OsonConstants.JZN_VECTOR_VERSION;
            // The length is big-endian, so a 260-byte vector gets 0x00 0x00 0x01 0x04.
            payload[1] = (byte)(raw.Length >> 24);
            payload[2] = (byte)(raw.Length >> 16);
            payload[3] = (byte)(raw.Length >> 8);
            payload[4] = (byte)raw.Length;
            Array.Copy(raw, 0, payload, 5, raw.Length);
            return AddScalar(Tagged(OsonConstants.JZNVT_VECTOR, payload), "a vector");
        }

        #endregion

        #region Image

        private static void WriteUB(Stream s, long value, int width)
        {
            // Most significant byte first, with bytes beyond width dropped, so 0x1234 at width 2
            // gives 0x12 0x34.
            for (int i = width - 1; i >= 0; i--)
                s.WriteByte((byte)(value >> (8 * i)));
        }

        /// <summary>
        /// Writes the image once the document is complete: the header, for a container document
        /// the field-name dictionary, then the tree with the root first.
        /// </summary>
        private void Finish()
        {
            // Set first, so AddNode rejects any later value even if writing the image fails.
            m_bDone = true;
            // The tree buffer comes from the pooled state; the header needs the tree's length, so
            // the tree is written in full before the header fields.
            MemoryStream tree = m_state.m_tree;
            MemoryStream image = new MemoryStream();
            image.WriteByte(0xFF);
            image.WriteByte(0x4A);
            image.WriteByte(0x5A);
            image.WriteByte(0x01);

            if (!m_root.IsContainer)
            {
                // scalar document, 4-byte tree size
                WriteUB(image, 0x0010 | 0x1000, 2);
                WriteUB(image, m_root.m_scalar.Length, 4);
                image.Write(m_root.m_scalar, 0, m_root.m_scalar.Length);
            }
            else
            {
                // Field ids are the 1-based positions of the names sorted by hash.
                List<string> names = new List<string>(m_state.m_fieldNames);
                // Ties in hash are broken by ordinal comparison, so the order is total and each
                // name gets exactly one id.
                names.Sort((a, b) =>
                {
                    int c = OsonHeader.Ohash(a, null).CompareTo(OsonHeader.Ohash(b, null));
                    return c != 0 ? c : string.CompareOrdinal(a, b);
                });
                Dictionary<string, int> fieldIds = new Dictionary<string, int>();
                for (int i = 0; i < names.Count; i++)
                    fieldIds[names[i]] = i + 1;

                // The field-id width follows the name count: 255 names fit 1 byte, while 256 need
                // 2.
                int fidWidth = names.Count <= 0xFF ? 1 : (names.Count <= 0xFFFF ? 2 : 4);

                MemoryStream heap = new MemoryStream();
                long[] nameOffsets = new long[names.Count];
                for (int i = 0; i < names.Count; i++)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(names[i]);
                    nameOffsets[i] = heap.Position;
                    // Each heap entry is a length byte followed by the UTF-8 name; nameOffsets
                    // keeps where each entry starts, in sorted-name order.
                    heap.WriteByte((byte)bytes.Length);
                    heap.Write(bytes, 0, bytes.Length);
                }
                // Heap offsets take 2 bytes unless the heap exceeds 65535 bytes.
                int heapWidth = heap.Length > 0xFFFF ? 4 : 2;

                WriteNode(tree, m_root, fieldIds, fidWidth);

                // The flag bits record the chosen widths: 0x0400 for 2-byte field ids, 0x0008 for
                // 4-byte ones and 0x0800 for 4-byte heap offsets.
                int flags = 0x0004 | 0x0002 | 0x1000;
                if (fidWidth == 2)
                    flags |= 0x0400;
                else if (fidWidth == 4)
                    flags |= 0x0008;
                if (heapWidth == 4)
                    flags |= 0x0800;

                // Header fields come in this order: flags, name count, heap size, tree size and a
                // 2-byte zero, then one hash byte per name, the name offsets, the heap and the
                // tree.
                WriteUB(image, flags, 2);
                WriteUB(image, names.Count, fidWidth);
                WriteUB(image, heap.Length, heapWidth);
                WriteUB(image, tree.Length, 4);
                WriteUB(image, 0, 2);
                foreach (string name in names)
                    image.WriteByte((byte)OsonHeader.Ohash(name, null));
                foreach (long offset in nameOffsets)
                    WriteUB(image, offset, heapWidth);
                heap.WriteTo(image);
                tree.WriteTo(image);
            }

            // The image is assembled in memory and copied to the stream in one write.
            image.WriteTo(m_outStream);
        }

        /// <summary>
        /// Writes a node at the tree's current end. A container writes its header byte (array or
        /// object, 4-byte child offsets, width of the count), the count, for an object the field
        /// ids in ascending order, then a slot per child that is filled with the child's offset
        /// from the tree start once the child is written.
        /// </summary>
        private static void WriteNode(MemoryStream tree, Node node, Dictionary<string, int> fieldIds, int fidWidth)
        {
            if (!node.IsContainer)
            {
                tree.Write(node.m_scalar, 0, node.m_scalar.Length);
                return;
            }

            int count = node.m_children.Count;
            // The count takes 1, 2 or 4 bytes, and sizeBits records which in the header byte.
            int countWidth = count <= 0xFF ? 1 : (count <= 0xFFFF ? 2 : 4);
            int sizeBits = countWidth == 1 ? 0 : (countWidth == 2 ? 0x08 : 0x10);
            tree.WriteByte((byte)((node.m_bIsObject ? OsonConstants.JZNSF_OBJECT : OsonConstants.JZNSF_ARRAY) | 0x20 | sizeBits));
            WriteUB(tree, count, countWidth);

            int[] order = new int[count];
            for (int i = 0; i < count; i++)
                order[i] = i;
            if (node.m_bIsObject)
            {
                int[] ids = new int[count];
                for (int i = 0; i < count; i++)
                    ids[i] = fieldIds[node.m_keys[i]];
                // Sorting a copy of the ids with order as the companion array permutes order by
                // field id: keys with ids 5, 2, 9 give order 1, 0, 2, and both the id list and the
                // children are written in that order.
                Array.Sort((int[])ids.Clone(), order);
                foreach (int i in order)
                    WriteUB(tree, ids[i], fidWidth);
            }

            // Slots are written as zeros first; each is patched with its child's start offset just
            // before the child is written, and the position then returns to the end of the tree.
            long slots = tree.Position;
            tree.Write(new byte[4 * count], 0, 4 * count);
            for (int k = 0; k < count; k++)
            {
                long childOffset = tree.Position;
                tree.Position = slots + 4 * k;
                WriteUB(tree, childOffset, 4);
                tree.Position = childOffset;
                // Recursion writes the children depth-first, each one after its parent's slot
                // table.
                WriteNode(tree, node.m_children[order[k]], fieldIds, fidWidth);
            }
        }

        #endregion
    }
}
