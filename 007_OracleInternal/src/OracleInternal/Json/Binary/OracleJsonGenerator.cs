/*
 * Serializes JSON values through an abstract generator. Keyed overloads write a field name with
 * WriteKey and then call the matching unkeyed write, which subclasses implement for their output
 * format. Writing an OracleJsonValue walks the whole tree without recursion: it keeps a stack of
 * WriteFrame objects, one per open array or object, and sends each scalar to a protected typed
 * writer. Frames backed by OSON storage register their context and offset in a shared dictionary
 * while open, so a container that reappears inside itself raises a corruption error instead of
 * looping forever. Frames are disposed when their container ends or when writing fails.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using System.Text.Json;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Json.Common;
using OracleInternal.Json.Sql;

namespace OracleInternal.Json.Binary
{
    internal abstract class OracleJsonGenerator : IOracleJsonGenerator
    {
        /// <summary>
        /// Cursor over one open container during the tree walk. It yields an object's key/value
        /// pairs through the object's enumerator, or an array's elements by index. While alive, it
        /// holds its OSON offset in the shared cycle-tracking set. Its creator owns it and must
        /// dispose it once the container is finished or abandoned.
        /// </summary>
        private sealed class WriteFrame : IDisposable
        {
            internal readonly bool m_isObject;
            private readonly IOracleJsonArray m_array;
            private readonly IEnumerator<KeyValuePair<string, OracleJsonValue>>
              m_objectEnumerator;
            /// <summary>
            /// Shared by every frame of one walk. It maps each OSON context to the offsets of its
            /// containers that are currently open on the stack, not every container ever visited.
            /// </summary>
            private readonly Dictionary<OsonContext, HashSet<int>>
              m_activeOsonContainers;
            private OsonContext m_osonContext;
            /// <summary>
            /// Set only for OSON-backed values; for other values it stays null and Dispose skips
            /// the cycle bookkeeping.
            /// </summary>
            private HashSet<int> m_activeOffsets;
            private int m_osonOffset;
            private int m_arrayIndex;

            internal WriteFrame(OracleJsonValue value,
                Dictionary<OsonContext, HashSet<int>> activeOsonContainers)
            {
                // A value that is not an OBJECT is cast to IOracleJsonArray, so the caller must
                // pass only ARRAY or OBJECT values; anything else fails on the cast.
                m_isObject = value.GetOracleJsonType() ==
                  OracleJsonType.OBJECT;
                m_activeOsonContainers = activeOsonContainers;
                m_arrayIndex = 0;

                if (m_isObject)
                {
                    m_array = null;
                    m_objectEnumerator =
                      ((IOracleJsonObject)value).GetEnumerator();
                    m_objectEnumerator.Reset();
                }
                else
                {
                    m_array = (IOracleJsonArray)value;
                    m_objectEnumerator = null;
                }

                // Track all encountered Oson containers to prevent infinite
                // recursion in the presence of circular references.
                OsonStructure osonStruct = value as OsonStructure;
                if (osonStruct != null)
                {
                    m_osonContext = osonStruct.OsonContext;
                    m_osonOffset = osonStruct.OsonOffset;
                    // The first open container from a context creates that context's offset set;
                    // later containers reuse it.
                    if (!m_activeOsonContainers.TryGetValue(m_osonContext,
                        out m_activeOffsets))
                    {
                        m_activeOffsets = new HashSet<int>();
                        m_activeOsonContainers.Add(m_osonContext,
                          m_activeOffsets);
                    }

                    // Add returns false when an ancestor frame already holds this offset, meaning
                    // the container contains itself. Example: an object at offset 40 is open,
                    // giving {40}; its child at 120 gives {40, 120}; if a field of that child
                    // resolves to 40 again, Add fails. The enumerator is released here because the
                    // constructor throws and no one will dispose this frame. The offset stays in
                    // the set because it belongs to the ancestor.
                    if (!m_activeOffsets.Add(m_osonOffset))
                    {
                        if (m_objectEnumerator != null)
                        {
                            m_objectEnumerator.Dispose();
                        }

                        throw OracleJsonExceptions.CORRUPT.Create(
                            m_osonContext.GetExceptionFactory());
                    }
                }
            }

            /// <summary>
            /// Returns false once the container is exhausted; key is null for array elements. Array
            /// Count is re-read on each call, and the index advances only when an element is
            /// returned.
            /// </summary>
            internal bool MoveNext(out string key, out OracleJsonValue value)
            {
                if (m_isObject)
                {
                    if (m_objectEnumerator.MoveNext())
                    {
                        var current = m_objectEnumerator.Current;
                        key = current.Key;
                        value = current.Value;
                        return true;
                    }
                }
                else
                {
                    if (m_arrayIndex < m_array.Count)
                    {
                        key = null;
                        value = m_array[m_arrayIndex++];
                        return true;
                    }
                }

                key = null;
                value = null;
                return false;
            }

            /// <summary>
            /// Removing the offset lets the same OSON container be written again later as a
            /// sibling, which is sharing rather than a cycle. An emptied set drops its context, so
            /// the dictionary lists only contexts that still have open containers. Nulling
            /// m_activeOffsets keeps a repeated Dispose from touching the sets.
            /// </summary>
            public void Dispose()
            {
                if (m_objectEnumerator != null)
                {
                    m_objectEnumerator.Dispose();
                }

                if (m_activeOffsets != null)
                {
                    m_activeOffsets.Remove(m_osonOffset);
                    if (m_activeOffsets.Count == 0)
                    {
                        m_activeOsonContainers.Remove(m_osonContext);
                    }
                    m_activeOffsets = null;
                }
            }
        }

        public abstract IOracleJsonGenerator WriteStartObject();

        public IOracleJsonGenerator WriteStartObject(string key)
        {
            WriteKey(key);
            WriteStartObject();
            return this;
        }

        public abstract IOracleJsonGenerator WriteStartArray();

        public IOracleJsonGenerator WriteStartArray(string key)
        {
            WriteKey(key);
            return WriteStartArray();
        }

        public abstract IOracleJsonGenerator WriteKey(string key);

        /// <summary>
        /// Each keyed overload from here on calls WriteKey and then returns the result of the
        /// unkeyed overload for the same type. This one goes through the full tree walk, so a
        /// container value is written with all of its descendants.
        /// </summary>
        public IOracleJsonGenerator Write(string key, OracleJsonValue value)
        {
            WriteKey(key);
            return Write(value);
        }

        public IOracleJsonGenerator Write(string key, string value)
        {
            WriteKey(key);
            return Write(value);
        }

        public IOracleJsonGenerator Write(string key, BigInteger value)
        {
            WriteKey(key);
            return Write(value);
        }

        public IOracleJsonGenerator Write(string key, decimal value)
        {
            WriteKey(key);
            return Write(value);
        }

        public IOracleJsonGenerator Write(string key, int value)
        {
            WriteKey(key);
            return Write(value);
        }

        public IOracleJsonGenerator Write(string key, long value)
        {
            WriteKey(key);
            return Write(value);
        }

        public IOracleJsonGenerator Write(string key, double value)
        {
            WriteKey(key);
            return Write(value);
        }

        public IOracleJsonGenerator Write(string key, float value)
        {
            WriteKey(key);
            return Write(value);
        }

        public IOracleJsonGenerator Write(string key, bool value)
        {
            WriteKey(key);
            return Write(value);
        }

        public IOracleJsonGenerator WriteNull(string key)
        {
            WriteKey(key);
            return WriteNull();
        }

        public IOracleJsonGenerator Write(string key, Period value)
        {
            WriteKey(key);
            return Write(value);
        }

        public IOracleJsonGenerator Write(string key, TimeSpan value)
        {
            WriteKey(key);
            return Write(value);
        }

        public abstract IOracleJsonGenerator Write(decimal value);

        public abstract IOracleJsonGenerator Write(BigInteger value);

        public abstract IOracleJsonGenerator Write(string value);

        public abstract IOracleJsonGenerator Write(char[] value, int strLen);

        public abstract IOracleJsonGenerator Write(int value);

        public abstract IOracleJsonGenerator Write(long value);

        public abstract IOracleJsonGenerator Write(double value);

        public abstract IOracleJsonGenerator Write(float value);

        public abstract IOracleJsonGenerator Write(bool value);

        public abstract IOracleJsonGenerator Write(DateTime value);

        public abstract IOracleJsonGenerator Write(string name, DateTime value);

        /// <summary>
        /// Writes the whole value tree, scalars and nested containers alike, before returning this
        /// generator.
        /// </summary>
        public IOracleJsonGenerator Write(OracleJsonValue value)
        {
            WriteOracleJsonValue(value);
            return this;
        }

        public abstract IOracleJsonGenerator Write(Period value);

        public abstract IOracleJsonGenerator Write(TimeSpan value);

        public abstract IOracleJsonGenerator Write(byte[] value);

        public abstract IOracleJsonGenerator WriteId(byte[] value);

        public abstract IOracleJsonGenerator Write(string key, byte[] value);

        public abstract IOracleJsonGenerator WriteNull();

        /// <summary>
        /// Copies the reader's tokens into this generator through a wrapper. The reader is passed
        /// by ref, so whatever the wrapper consumes also advances the caller's reader.
        /// </summary>
        public IOracleJsonGenerator WriteParser(ref Utf8JsonReader parser)
        {
            new JsonpGeneratorWrapper(this).WriteJsonParser(ref parser);
            return this;
        }

        public abstract IOracleJsonGenerator WriteEnd();

        public abstract void Close();

        public abstract void Flush();

        /// <summary>
        /// Typed writers that the tree walk calls with values already cast to the class matching
        /// their OracleJsonType.
        /// </summary>
        protected abstract IOracleJsonGenerator
          WriteBinary(OracleJsonBinary value);

        protected abstract IOracleJsonGenerator
          WriteDouble(OracleJsonDouble value);

        protected abstract IOracleJsonGenerator WriteFloat(OracleJsonFloat value);

        protected abstract IOracleJsonGenerator
          WriteOraNumber(OracleJsonDecimal value);

        protected abstract IOracleJsonGenerator WriteTimestamp(
                OracleJsonTimestamp value);

        protected abstract IOracleJsonGenerator WriteTimestampTZ(
            OracleJsonTimestampTZ value);

        protected abstract IOracleJsonGenerator
          WriteDate(OracleJsonDate value);

        protected abstract IOracleJsonGenerator
          WriteString(OracleJsonString value);

        protected abstract IOracleJsonGenerator
          WriteIntervalDS(OracleJsonIntervalDS value);

        protected abstract IOracleJsonGenerator
          WriteIntervalYM(OracleJsonIntervalYM value);

        protected abstract IOracleJsonGenerator
          WriteVector(OracleJsonVector value);

        /// <summary>
        /// Iterative depth-first walk. Trace for [1, {"a": 2}]: the array pushes a frame and writes
        /// its start, and the next pass takes 1 and writes it. The object then pushes a frame; its
        /// passes write key "a" and then 2. The exhausted object is popped, disposed and ended, and
        /// the array ends the same way. With no frames left and nextValue false, the loop exits. A
        /// top-level scalar is written once and the loop ends at once.
        /// </summary>
        private void WriteOracleJsonValue(OracleJsonValue value)
        {
            // A stack of Oson containers being written
            var frames = new Stack<WriteFrame>();

            // Secondary data structure used to do cycle detection
            // in the presence of Oson circular references
            var activeOsonContainers =
              new Dictionary<OsonContext, HashSet<int>>();

            OracleJsonValue currentValue = value;

            // If true, write the current value.  If false, process
            // the next container element.
            bool nextValue = true;

            try
            {
                while (nextValue || frames.Count > 0)
                {
                    if (nextValue)
                    {
                        // Write scalar values and push new container frames
                        switch (currentValue.GetOracleJsonType())
                        {
                            case OracleJsonType.ARRAY:
                            case OracleJsonType.OBJECT:
                                // Writes only the start marker; children are pulled one at a time
                                // on later passes.
                                PushContainerFrame(currentValue, frames,
                                    activeOsonContainers);
                                break;
                            case OracleJsonType.BINARY:
                                WriteBinary((OracleJsonBinary)currentValue);
                                break;
                            case OracleJsonType.FLOAT:
                                WriteFloat((OracleJsonFloat)currentValue);
                                break;
                            case OracleJsonType.DOUBLE:
                                WriteDouble((OracleJsonDouble)currentValue);
                                break;
                            case OracleJsonType.DECIMAL:
                                WriteOraNumber((OracleJsonDecimal)currentValue);
                                break;
                            case OracleJsonType.STRING:
                                WriteString((OracleJsonString)currentValue);
                                break;
                            case OracleJsonType.TIMESTAMP:
                                WriteTimestamp(
                                        (OracleJsonTimestamp)currentValue);
                                break;
                            case OracleJsonType.TIMESTAMPTZ:
                                WriteTimestampTZ(
                                        (OracleJsonTimestampTZ)currentValue);
                                break;
                            case OracleJsonType.DATE:
                                WriteDate(
                                        (OracleJsonDate)currentValue);
                                break;
                            case OracleJsonType.INTERVALDS:
                                WriteIntervalDS(
                                        (OracleJsonIntervalDS)currentValue);
                                break;
                            case OracleJsonType.INTERVALYM:
                                WriteIntervalYM(
                                        (OracleJsonIntervalYM)currentValue);
                                break;
                            case OracleJsonType.VECTOR:
                                WriteVector(
                                        (OracleJsonVector)currentValue);
                                break;
                            case OracleJsonType.TRUE:
                                Write(true);
                                break;
                            case OracleJsonType.FALSE:
                                Write(false);
                                break;
                            case OracleJsonType.NULL:
                                WriteNull();
                                break;
                        }

                        // Cleared after every case, including a container push, so the next pass
                        // reads the first child of the frame just pushed.
                        nextValue = false;
                    }
                    else
                    {
                        // Get the next child of the open container on the
                        // top of the stack
                        var frame = frames.Peek();
                        // Peek rather than Pop: the frame stays on the stack until MoveNext
                        // reports it is exhausted.
                        if (frame.MoveNext(out string key,
                              out OracleJsonValue nextElement))
                        {
                            // Write a new object field name
                            if (frame.m_isObject)
                            {
                                // Array elements have no key, so only object children get a field
                                // name before their value.
                                WriteKey(key);
                            }

                            // Set the next value to be written
                            currentValue = nextElement;
                            nextValue = true;
                        }
                        else
                        {
                            // Write the end of the open container
                            frames.Pop();
                            // Disposing before WriteEnd releases the offset even if WriteEnd
                            // throws. The frame is already popped, so the finally block will not
                            // dispose it again.
                            frame.Dispose();
                            WriteEnd();
                        }
                    }
                }
            }
            finally
            {
                // Free unmanaged resources (if any) used by enumerators
                while (frames.Count > 0)
                {
                    // Reached on success with an empty stack, or after an exception with frames
                    // still open. Each frame releases its enumerator and its cycle-tracking entry.
                    frames.Pop().Dispose();
                }
            }
        }

        private void PushContainerFrame(OracleJsonValue value,
            Stack<WriteFrame> frames,
            Dictionary<OsonContext, HashSet<int>> activeOsonContainers)
        {
            // The constructor can throw the corruption error; in that case no frame exists and
            // nothing is written.
            var frame = new WriteFrame(value, activeOsonContainers);

            try
            {
                // Write an open object or array
                if (frame.m_isObject)
                {
                    WriteStartObject();
                }
                else
                {
                    WriteStartArray();
                }

                // Push the frame once the above call to Write succeeds
                frames.Push(frame);
                // Clearing the local hands ownership to the stack, so the finally block disposes
                // the frame only when WriteStartObject or WriteStartArray threw.
                frame = null;
            }
            finally
            {
                // Free unmanaged resources (if any) used by the enumerator
                if (frame != null)
                {
                    frame.Dispose();
                }
            }
        }
    }
}
