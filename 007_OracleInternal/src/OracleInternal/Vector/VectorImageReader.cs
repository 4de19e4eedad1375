/*
 * Parses a vector image. The constructor checks the magic byte and the minimum length, then reads
 * version, flags, number format, dimension and norm into a VectorImageHeader. All multi-byte reads
 * are big-endian, except ReadUShort with isLittleEndian set. Every read goes through Ensure, which
 * throws ArgumentException on a short or released image. The JSON converter decodes the payload
 * through VectorDecoder, writes its text form and then calls Reset, so the same reader can be
 * decoded again.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.Vector
{
    /// <summary>
    /// Reads a vector image built by VectorEncoder (or sent by the server). The header is parsed
    /// at construction; reads then run over the payload. Reset puts the position just after the
    /// header, ResetBeforeHeader at the first byte. JSON serialization gives the text form the
    /// database reads: [v1, v2, ...] for dense, [dimension, [indices], [values]] for sparse.
    /// </summary>
    [JsonConverter(typeof(VectorImageReaderJsonConverter))]
    internal class VectorImageReader
    {
        private byte[] m_image;
        private int m_pos;
        private VectorImageHeader m_header;

        internal VectorImageReader(byte[] vectorImage)
        {
            if (vectorImage == null || vectorImage.Length < VectorCommon.VECTOR_HEADER_LENGTH || vectorImage[0] != VectorCommon.VECTOR_MAGIC)
                throw new ArgumentException("Invalid vector image", "vectorImage");

            m_image = vectorImage;
            m_header = new VectorImageHeader();
            // Header fields start at VERSION_OFFSET, and the order of the reads below fixes their
            // layout: a 1-byte version, 2-byte big-endian flags, a 1-byte format, a 4-byte
            // dimension and an 8-byte norm.
            m_pos = VectorCommon.VERSION_OFFSET;
            m_header.Version = ReadByte();
            m_header.Flags = ReadUShort(false, null);
            m_header.NumFormat = (VectorNumFormat)ReadByte();
            m_header.Dimension = ReadUInt();
            m_header.Norm = ReadDouble();
        }

        internal VectorImageHeader ImageHeader
        {
            get { return m_header; }
        }

        internal long ImageHeaderLength
        {
            get { return VectorCommon.VECTOR_HEADER_LENGTH; }
        }

        internal byte[] VectorImage
        {
            get { return m_image; }
        }

        internal void Reset()
        {
            m_pos = VectorCommon.VECTOR_HEADER_LENGTH;
        }

        internal void ResetBeforeHeader()
        {
            m_pos = 0;
        }

        internal void SkipBytes(long count)
        {
            Ensure(count);
            m_pos += (int)count;
        }

        internal VectorImageReader Clone()
        {
            // The clone copies the image bytes and parses the header again, so it starts where a
            // new reader starts, not at this reader's position.
            return new VectorImageReader((byte[])m_image.Clone());
        }

        internal void ReleaseResource()
        {
            // After release every read fails in Ensure, but the header stays readable because it
            // was parsed at construction.
            m_image = null;
        }

        private void Ensure(long count)
        {
            // The sum is taken as a long, so m_pos + count cannot overflow int.
            if (m_image == null || m_pos + count > m_image.Length)
                throw new ArgumentException("Vector image is truncated");
        }

        internal byte ReadByte()
        {
            Ensure(1);
            return m_image[m_pos++];
        }

        internal sbyte ReadSByte()
        {
            return unchecked((sbyte)ReadByte());
        }

        /// <summary>
        /// Reads 2 bytes. When buffer is given, the raw bytes are also copied into it.
        /// </summary>
        internal UInt16 ReadUShort(bool isLittleEndian, byte[] buffer)
        {
            Ensure(2);
            byte b0 = m_image[m_pos++];
            byte b1 = m_image[m_pos++];
            if (buffer != null)
            {
                buffer[0] = b0;
                buffer[1] = b1;
            }
            // Example: the bytes 01 02 give 258 big-endian and 513 little-endian.
            return isLittleEndian ? (UInt16)(b0 | (b1 << 8)) : (UInt16)((b0 << 8) | b1);
        }

        internal UInt32 ReadUInt()
        {
            Ensure(4);
            UInt32 value = ((UInt32)m_image[m_pos] << 24) | ((UInt32)m_image[m_pos + 1] << 16) | ((UInt32)m_image[m_pos + 2] << 8) | m_image[m_pos + 3];
            m_pos += 4;
            return value;
        }

        internal float ReadFloat()
        {
            Ensure(4);
            byte[] bytes = new byte[4];
            Array.Copy(m_image, m_pos, bytes, 0, 4);
            m_pos += 4;
            // The image stores floats big-endian, so on a little-endian machine the four bytes are
            // reversed before BitConverter reads them.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            return BitConverter.ToSingle(bytes, 0);
        }

        internal double ReadDouble()
        {
            Ensure(8);
            byte[] bytes = new byte[8];
            Array.Copy(m_image, m_pos, bytes, 0, 8);
            m_pos += 8;
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            return BitConverter.ToDouble(bytes, 0);
        }
    }

    /// <summary>
    /// Writes a vector image as its JSON text form; reading JSON goes through VectorEncoder.
    /// </summary>
    internal class VectorImageReaderJsonConverter : JsonConverter<VectorImageReader>
    {
        public override VectorImageReader Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            using (JsonDocument document = JsonDocument.ParseValue(ref reader))
            {
                // The JSON value is taken as raw text and encoded with VectorNumFormat.Flex, and
                // the constructor parses the new image's header at once.
                return new VectorImageReader(VectorEncoder.Encode(VectorNumFormat.Flex, document.RootElement.GetRawText()));
            }
        }

        public override void Write(Utf8JsonWriter writer, VectorImageReader value, JsonSerializerOptions options)
        {
            VectorImageHeader header = value.ImageHeader;
            writer.WriteStartArray();
            // Sparse output is [dimension, [indices], [values]]; for the Binary format the values
            // array is left out. Example: dimension 5 with 1.5 at index 0 and 2 at index 3 writes
            // [5,[0,3],[1.5,2]].
            if (header.VectorType == OracleVectorType.Sparse)
            {
                UInt16 count;
                UInt32[] indices;
                VectorNumFormat numFormat;
                Array values = VectorDecoder.DecodeSparse(value, header.NumFormat, out count, out indices, out numFormat);
                writer.WriteNumberValue(header.Dimension);
                writer.WriteStartArray();
                foreach (UInt32 index in indices)
                    writer.WriteNumberValue(index);
                writer.WriteEndArray();
                if (header.NumFormat != VectorNumFormat.Binary)
                {
                    writer.WriteStartArray();
                    WriteValues(writer, values);
                    writer.WriteEndArray();
                }
            }
            else
            {
                WriteValues(writer, VectorDecoder.DecodeDense(value, header.NumFormat));
            }
            writer.WriteEndArray();
            // Decoding moves the position through the payload; Reset returns it to the payload
            // start so a later decode or write reads from there.
            value.Reset();
        }

        private static void WriteValues(Utf8JsonWriter writer, Array values)
        {
            foreach (object v in values)
            {
                // Float and double keep their type. Any other element goes through
                // Convert.ToInt32, which throws OverflowException for values outside the Int32
                // range.
                if (v is float)
                    writer.WriteNumberValue((float)v);
                else if (v is double)
                    writer.WriteNumberValue((double)v);
                else
                    writer.WriteNumberValue(Convert.ToInt32(v));
            }
        }
    }
}
