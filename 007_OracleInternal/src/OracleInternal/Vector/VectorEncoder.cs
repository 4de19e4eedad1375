/*
 * Builds vector images as byte arrays from .NET arrays, from JSON-array text, or from an existing
 * image read through VectorImageReader. Every Encode overload writes a header with
 * WriteImageHeader and then the payload: values in order for dense vectors, or, for sparse ones, a
 * 2-byte nonzero count, 4-byte indices and then the values. Binary sparse vectors built from text
 * or from an image carry indices only. Value writers convert each element to the requested format
 * and reject NaN and infinity for floating formats. The text and image overloads resolve Flex to a
 * concrete format before writing.
 */
using System;
using System.Text;
using System.Buffers.Binary;
using System.Text.Json;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;

namespace OracleInternal.Vector
{
    /// <summary>
    /// Holds only static helpers; all state lives in the VectorImageWriter that each Encode call
    /// creates.
    /// </summary>
    class VectorEncoder : VectorCommon
    {
        /// <summary>
        /// Writes count elements as single bytes, taking a direct path for byte[] and using
        /// Convert.ToByte for any other element type, which throws outside 0 to 255. Returns false
        /// without writing when count is zero. The image overload also uses it to copy raw header
        /// bytes.
        /// </summary>
        private static Boolean WriteBytes(VectorImageWriter imageWriter, System.Array nums, long count)
        {
            if(count == 0)
                return false;

            if (nums.GetType().GetElementType() == typeof(byte))
            {
                byte[] bytes = ((byte[])nums);
                for (long i = 0; i < count; i++)
                    imageWriter.WriteByte((byte)bytes[i]);
            }
            else
            {
                for (long i = 0; i < count; i++)
                    imageWriter.WriteByte(Convert.ToByte(nums.GetValue(i)));
            }
                    
            
            return true;
        }

        /// <summary>
        /// Writes count elements as 4-byte unsigned values. Arrays that are not uint[], such as the
        /// long[] sparse indices, go through Convert.ToUInt32, so a negative index throws
        /// OverflowException.
        /// </summary>
        private static Boolean WriteUInt32s(VectorImageWriter imageWriter, System.Array nums, long count)
        {
            if (count == 0)
                return false;

            if (nums.GetType().GetElementType() == typeof(uint))
            {
                uint[] ints = ((uint[])nums);
                for (long i = 0; i < count; i++)
                    imageWriter.WriteUB4((uint)ints[i]);
            }
            else
            {
                for (long i = 0; i < count; i++)
                    imageWriter.WriteUB4(Convert.ToUInt32(nums.GetValue(i)));
            }
                   
            return true;
        }

        /// <summary>
        /// Uses the same pattern for signed bytes; Convert.ToSByte throws for values outside -128
        /// to 127.
        /// </summary>
        private static Boolean WriteInt8s(VectorImageWriter imageWriter, System.Array nums, long count)
        {
            if (count == 0)
                return false;

            if (nums.GetType().GetElementType() == typeof(sbyte))
            {
                sbyte[] s_bytes = ((sbyte[])nums);
                for (long i = 0; i < count; i++)
                    imageWriter.WriteSByte((sbyte)s_bytes[i]);
            }
            else
            {
                for (long i = 0; i < count; i++)
                    imageWriter.WriteSByte(Convert.ToSByte(nums.GetValue(i)));
            }

            return true;
        }

        /// <summary>
        /// Writes 4-byte floats and rejects NaN and infinities with the element index in the
        /// message, so [1, NaN] fails at index 1. Non-float arrays go through Convert.ToSingle,
        /// which can turn a very large double into infinity, and that value is then rejected.
        /// </summary>
        private static Boolean WriteFloats(VectorImageWriter imageWriter, System.Array nums, long count)
        {
            if (count == 0)
                return false;

            if(nums.GetType().GetElementType() == typeof(float))
            {
                float[] floats = ((float[])nums);
                for (long i = 0; i < count; i++)
                {
                    if (!Single.IsFinite(floats[i]))
                    {
                        // Not valid Vector (Inf or Nan)
                        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.VECTOR_STRING_IMPROPER_FORMAT, new string[] { i.ToString() }));
                    }
                    imageWriter.WriteBinaryFloat((float)floats[i]);
                }
            }
            else
            {
                for (long i = 0; i < count; i++)
                {
                    if (!Single.IsFinite(Convert.ToSingle(nums.GetValue(i))))
                    {
                        // Not valid Vector (Inf or Nan)
                        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.VECTOR_STRING_IMPROPER_FORMAT, new string[] { i.ToString() }));
                    }
                    imageWriter.WriteBinaryFloat(Convert.ToSingle(nums.GetValue(i)));
                }
            }
            
            return true;
        }

        /// <summary>
        /// Writes doubles with the same finite check. On the converting path the value is kept in
        /// numCheck, so each element is converted only once.
        /// </summary>
        private static Boolean WriteDoubles(VectorImageWriter imageWriter, System.Array nums, long count)
        {
            if (count == 0)
                return false;

            if (nums.GetType().GetElementType() == typeof(double))
            {
                double[] doubles = ((double[])nums);
                for (long i = 0; i < count; i++)
                {
                    if (!Double.IsFinite(doubles[i]))
                    {
                        // Not valid Vector (Inf or Nan)
                        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.VECTOR_STRING_IMPROPER_FORMAT, new string[] { i.ToString() }));
                    }
                    imageWriter.WriteBinaryDouble((double)doubles[i]);
                }
            }
            else
            {
                double numCheck = 0;
                for (long i = 0; i < count; i++)
                {
                    numCheck = Convert.ToDouble(nums.GetValue(i));
                    if (!Double.IsFinite(numCheck))
                    {
                        // Not valid Vector (Inf or Nan)
                        throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.VECTOR_STRING_IMPROPER_FORMAT, new string[] { i.ToString() }));
                    }
                    imageWriter.WriteBinaryDouble(numCheck);
                }
            }

            return true;
        }

        /// <summary>
        /// Dispatches on the requested format. Float16 shares the float writer, and Flex or any
        /// other unlisted format falls through to the double writer.
        /// </summary>
        private static void WriteNumericArray(VectorImageWriter imageWriter, VectorNumFormat numFormat, System.Array numArray, long count)
        {            
            switch (numFormat)
            {
                case VectorNumFormat.Int8:
                    WriteInt8s(imageWriter, numArray, count);
                    break;
                case VectorNumFormat.Binary:
                    WriteBytes(imageWriter, numArray, count);
                    break;
                case VectorNumFormat.Float16:
                case VectorNumFormat.Float32:
                case VectorNumFormat.BinaryFloat:
                    WriteFloats(imageWriter, numArray, count);
                    break;
                case VectorNumFormat.Float64:
                case VectorNumFormat.BinaryDouble:
                default:
                    WriteDoubles(imageWriter, numArray, count);
                    break;
            }
        }

        /// <summary>
        /// Re-encodes count values from imageReader, stored in the source format numFormat, into
        /// reqVectorNumFormat with one GetNumeric call per value, so the reader must already sit at
        /// the first value. Float targets are checked for finiteness after conversion. Int8 and
        /// Binary rely on Convert throwing for values out of range.
        /// </summary>
        private static void WriteNumericByteArray(VectorImageWriter imageWriter, VectorNumFormat reqVectorNumFormat, VectorImageReader imageReader, VectorNumFormat numFormat, long count)
        {            
            switch (reqVectorNumFormat)
            {
                case VectorNumFormat.Int8:
                    for (long i = 0; i < count; i++)
                    {
                        imageWriter.WriteSByte(Convert.ToSByte(VectorDecoder.GetNumeric(imageReader, numFormat)));
                    }
                    break;
                case VectorNumFormat.Float16:
                case VectorNumFormat.Float32:
                case VectorNumFormat.BinaryFloat:
                    float checkNum = 0;
                    for (long i = 0; i < count; i++)
                    {
                        checkNum = Convert.ToSingle(VectorDecoder.GetNumeric(imageReader, numFormat));
                        if (!Single.IsFinite(checkNum))
                        {
                            // Not valid Vector (Inf or Nan)
                            throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.VECTOR_STRING_IMPROPER_FORMAT, new string[] { i.ToString() }));
                        }
                        imageWriter.WriteBinaryFloat(checkNum);
                    }
                    break;
                case VectorNumFormat.Binary:
                    for (long i = 0; i < count; i++)
                    {
                        imageWriter.WriteByte(Convert.ToByte(VectorDecoder.GetNumeric(imageReader, numFormat)));
                    }
                    break;
                case VectorNumFormat.Float64:
                case VectorNumFormat.BinaryDouble:
                default:
                    double numCheck = 0;
                    for (long i = 0; i < count; i++)
                    {
                        numCheck = Convert.ToDouble(VectorDecoder.GetNumeric(imageReader, numFormat));
                        if (!Double.IsFinite(numCheck))
                        {
                            // Not valid Vector (Inf or Nan)
                            throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.VECTOR_STRING_IMPROPER_FORMAT, new string[] { i.ToString() }));
                        }
                        imageWriter.WriteBinaryDouble(numCheck);
                    }
                    break;
            }
        }

        /// <summary>
        /// Writes the fixed header in this order: a leading byte, a version byte, 2-byte flags, the
        /// format byte, a 4-byte count and an 8-byte norm. Sparse callers write the nonzero count
        /// and indices immediately after it.
        /// </summary>
        internal static void WriteImageHeader(VectorImageWriter imageWriter, VectorNumFormat numFormat, uint numCount, Boolean bNorm, double norm, Boolean bSparse)
        {
            imageWriter.WriteByte(0xDB);

            // For formats other than Binary, the stored count is numCount unchanged.
            UInt32 sizeOfNumsInBytes = numCount;

            // Version - Sparse | Flexible
            switch (numFormat)
            {
                case VectorNumFormat.Binary:
                    // The version byte is 2 for any sparse vector; otherwise it is 1 for Binary
                    // and 0 for every other format.
                    if(bSparse)
                        imageWriter.WriteByte(2);
                    else
                        imageWriter.WriteByte(1);
                    // Binary callers pass a byte count and the header stores eight times it, so
                    // numCount 4 becomes 32.
                    sizeOfNumsInBytes = (UInt32)(numCount * 8);
                    break;
                case VectorNumFormat.Int8:
                case VectorNumFormat.Float16:
                case VectorNumFormat.Float32:
                case VectorNumFormat.Float64:
                case VectorNumFormat.BinaryFloat:
                case VectorNumFormat.BinaryDouble:
                default:
                    if(bSparse)
                        imageWriter.WriteByte(2);
                    else
                        imageWriter.WriteByte(0);
                    break;
            }

            // Flags
            UInt16 flags = 0;
            // The flags depend only on the format, 16 for Binary and 18 for all others, whichever
            // way bNorm is set.
            if (bNorm == true)
            {
                switch(numFormat)
                {
                    case VectorNumFormat.Binary:
                        flags |= 16;
                        break;
                    case VectorNumFormat.Int8:
                    case VectorNumFormat.Float16:
                    case VectorNumFormat.Float32:
                    case VectorNumFormat.Float64:
                    case VectorNumFormat.BinaryFloat:
                    case VectorNumFormat.BinaryDouble:
                    default:
                        flags |= 18;
                        break;
                }
            }
            else
            {                
                switch (numFormat)
                {
                    case VectorNumFormat.Binary:
                        flags |= 16;
                        break;
                    case VectorNumFormat.Int8:
                    case VectorNumFormat.Float16:
                    case VectorNumFormat.Float32:
                    case VectorNumFormat.Float64:
                    case VectorNumFormat.BinaryFloat:
                    case VectorNumFormat.BinaryDouble:                    
                    default:
                        flags |= 18;
                        break;
                }
            }
            // Sparse images add 32 to the flags, so a sparse Float32 header carries 50.
            if (bSparse == true)
            {
                flags |= 32;
            }
            imageWriter.WriteUB2(flags);

            // NumType
            imageWriter.WriteByte((byte)numFormat);

            // NumCount
            if (sizeOfNumsInBytes == 0 || sizeOfNumsInBytes == LVECTOR_UNKNOWN_DIMENSION || sizeOfNumsInBytes > 65535)
            {
                // Zero, the base class's unknown-dimension marker and any count above 65535 raise
                // an OracleException. For Binary the limit applies after multiplying by 8, so 8192
                // bytes (65536) is rejected.
                throw new OracleException(ResourceStringConstants.VECTOR_DIMENSION_INVALID, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesgWithErrCode(ResourceStringConstants.VECTOR_DIMENSION_INVALID), -1);
            }
            imageWriter.WriteUB4(sizeOfNumsInBytes);

            // Norm
            if (bNorm)
            {
                // The norm is written as a binary double only when bNorm is set; otherwise eight
                // zero bytes keep the header length fixed.
                imageWriter.WriteBinaryDouble(norm);
            }
            else
            {
                imageWriter.WriteZeros(8);
            }
        }

        /// <summary>
        /// Encodes a dense array without a norm. The header count is the array length, so for
        /// Binary the array length is a byte count and the header records eight times it.
        /// </summary>
        internal static byte[] Encode(VectorNumFormat reqVectorNumFormat, System.Array numArray)
        {
            VectorImageWriter f_writer = new VectorImageWriter();
            Boolean bNorm = false;
            double norm = 0;

            WriteImageHeader(f_writer, reqVectorNumFormat, (uint)numArray.Length, bNorm, norm, false);
            WriteNumericArray(f_writer, reqVectorNumFormat, numArray, numArray.Length);

            return f_writer.GetBytes();
        }

        /// <summary>
        /// Builds a sparse image from caller-supplied indices and optional values, where dimensions
        /// is the full vector length.
        /// </summary>
        internal static byte[] Encode(VectorNumFormat reqVectorNumFormat, long dimensions, long[] indices, System.Array numArray)
        {
            VectorImageWriter s_writer = new VectorImageWriter();
            Boolean bNorm = false;
            double norm = 0;

            // A Binary sparse vector without values arrives with a bit dimension. Dividing by 8
            // here cancels the header's multiply by 8, so 64 still reaches the header as 64.
            if(VectorNumFormat.Binary == reqVectorNumFormat && numArray == null)
                dimensions /= 8;
            

            WriteImageHeader(s_writer, reqVectorNumFormat, (UInt32)dimensions, bNorm, norm, true);
            // NumNonZeros
            s_writer.WriteUB2((UInt16)indices.Length);
            // Follows the 2-byte nonzero count with each index as a 4-byte value, in the order
            // given.
            WriteUInt32s(s_writer, indices, indices.Length);

            if(null != numArray)
                WriteNumericArray(s_writer, reqVectorNumFormat, numArray, numArray.LongLength);

            // Values follow the indices only when numArray is non-null.
            return s_writer.GetBytes();
        }

        /// <summary>
        /// Parses JSON-array text into a dense or sparse image. Text that is not valid JSON makes
        /// JsonDocument.Parse throw before any of the checks below run.
        /// </summary>
        internal static byte[] Encode(VectorNumFormat reqVectorNumFormat, String vectorString)
        {
            VectorImageWriter writer = new VectorImageWriter();
            byte[] vectorBytes = Encoding.UTF8.GetBytes(vectorString.Trim());
            Boolean bNorm = false;
            double norm = 0.0f;

            // The JsonElement values handed to EncodeDense and EncodeSparse stay valid only while
            // this JsonDocument is undisposed, so all encoding happens inside the using block.
            using (JsonDocument document = JsonDocument.Parse(vectorBytes))            
            {
                JsonElement root = document.RootElement;
                // The root must be a JSON array; an object or scalar is rejected with an
                // ArgumentException.
                if (root.ValueKind != JsonValueKind.Array)
                {
                    // Not valid Vector
                    throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.VECTOR_STRING_INCORRECT_FORMAT, new string[] { "String is not a JSON array" }));
                }                

                UInt32 arrayLength = (UInt32)root.GetArrayLength();
                // An empty array has no dimension and is rejected, with index 0 in the message.
                if (arrayLength == 0)
                {
                    // Not valid Vector
                    throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.VECTOR_STRING_IMPROPER_FORMAT, new string[] { "0" }));
                }

                // Sparse Vector
                if (((arrayLength == 2 || arrayLength == 3) && root[0].ValueKind == JsonValueKind.Number && root[1].ValueKind == JsonValueKind.Array)
                    || (arrayLength == 3 && root[2].ValueKind == JsonValueKind.Array))
                {
                    // Text shaped [dim,[indices]] or [dim,[indices],[values]] takes this sparse
                    // branch, as does any three-element array whose last item is an array. Under
                    // Flex, two elements mean Binary and three mean Float32, so [16,[1,9]] becomes
                    // a Binary sparse vector.
                    if (VectorNumFormat.Flex == reqVectorNumFormat)
                    {
                        reqVectorNumFormat = arrayLength == 2 ? VectorNumFormat.Binary : VectorNumFormat.Float32;
                    }

                    // GetUInt32 throws when the first element is not a whole number within uint
                    // range.
                    UInt32 dimension = root[0].GetUInt32();

                    if (VectorNumFormat.Binary == reqVectorNumFormat)
                    {
                        // A Binary sparse vector must have no value array and a dimension
                        // divisible by 8.
                        if (arrayLength != 2)
                        {
                            // Not valid Vector
                            throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.VECTOR_STRING_INCORRECT_FORMAT, new string[] { "String is not in BINARY sparse vector format." }));
                        }
                        else if (dimension % 8 != 0)
                        {
                            // Not valid Vector
                            throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.VECTOR_STRING_INCORRECT_FORMAT, new string[] { "Vector of BINARY format should have a dimension count that is a multiple of 8." }));
                        }

                        // The dimension is converted to bytes so that WriteImageHeader can
                        // multiply it back: 16 becomes 2, and the header records 16.
                        dimension = dimension / 8;
                    }

                    WriteImageHeader(writer, reqVectorNumFormat, dimension, bNorm, norm, true);
                    // EncodeSparse writes the nonzero count, the indices and, for non-Binary
                    // formats, the values right after the header.
                    EncodeSparse(root, ref writer, reqVectorNumFormat, dimension);

                }
                // Dense Vector
                else
                {
                    if (VectorNumFormat.Flex == reqVectorNumFormat)
                    {
                        // A dense vector under Flex defaults to Float32.
                        reqVectorNumFormat = VectorNumFormat.Float32;
                    }

                    // The header count is the element count. For Binary each element is one byte
                    // of packed bits, so [255,0] gives a header count of 16.
                    WriteImageHeader(writer, reqVectorNumFormat, arrayLength, bNorm, norm, false);
                    EncodeDense(root, ref writer, reqVectorNumFormat);
                }

                return writer.GetBytes();
            }
        }

        /// <summary>
        /// Re-encodes an existing image into the requested format and dense or sparse type. When
        /// the type stays the same, the header and any sparse indices are copied byte for byte and
        /// only the values are converted. Otherwise the image is rebuilt, either expanding sparse
        /// entries into a dense vector or collecting nonzero entries from a dense one.
        /// </summary>
        internal static byte[] Encode(VectorNumFormat reqVectorNumFormat, OracleVectorType reqVectorType, VectorImageReader imageReader)
        {
            VectorImageWriter writer = new VectorImageWriter();
            VectorImageHeader ctx = imageReader.ImageHeader;
            VectorNumFormat vectorNumFormat = ctx.NumFormat;
            Boolean isSparse = OracleVectorType.Sparse == ctx.VectorType;
            Boolean isLittleEndian = ctx.LittleEndian;
            // payloadOffset starts at the header length and grows to the byte offset of the first
            // value.
            long payloadOffset = imageReader.ImageHeaderLength;
            // countOfNums starts as the dimension and is replaced by the nonzero count for sparse
            // images or the byte count for Binary.
            UInt32 countOfNums = ctx.Dimension;
            UInt32 vectorDimension = ctx.Dimension;

            if (VectorNumFormat.Flex == reqVectorNumFormat)
            {
                // Flex keeps the source image's format.
                reqVectorNumFormat = vectorNumFormat;
            }

            // Binary converts only to Binary, and other formats only to non-Binary ones, so Binary
            // to Float32 throws InvalidCastException.
            if ((reqVectorNumFormat == VectorNumFormat.Binary) != (vectorNumFormat == VectorNumFormat.Binary))
            {
                throw new InvalidCastException("Vector of BINARY format cannot have any operation performed with vector of any other type.");
            }

            if (ctx.VectorType == reqVectorType)
            {
                if (isSparse)
                {
                    // For a sparse source, the reader is reset and the 2-byte nonzero count is
                    // read. The offset then skips that count and 4 bytes per index, so 3 nonzeros
                    // put the first value at header length plus 2 plus 12.
                    payloadOffset += 2;
                    imageReader.Reset();
                    countOfNums = imageReader.ReadUShort(isLittleEndian, null);
                    payloadOffset += (countOfNums * 4);                    
                }

                if (!isSparse && vectorNumFormat == VectorNumFormat.Binary)
                {
                    // The dense Binary dimension is in bits, and the payload holds one byte per 8 bits.
                    countOfNums = countOfNums / 8;
                }

                // Copies the first payloadOffset bytes of the source image, the header plus any
                // count and indices, unchanged.
                WriteBytes(writer, imageReader.VectorImage, payloadOffset);
                // Moves the reader back and skips the copied bytes so that the next read returns
                // the first value.
                imageReader.ResetBeforeHeader();
                imageReader.SkipBytes(payloadOffset);
                // Only the format byte of the copied header changes; the copied flags and count
                // stay as they were in the source.
                writer.OverwriteHeaderNumFormat(reqVectorNumFormat);

                // Binary sparse images end after their indices, which were already copied, so
                // nothing more is written.
                if (isSparse && reqVectorNumFormat == VectorNumFormat.Binary)
                {
                    // No need to write bytes after header since we can re-use int32 array as is
                }
                else
                {
                    WriteNumericByteArray(writer, reqVectorNumFormat, imageReader, ctx.NumFormat, countOfNums);
                }
            }
            else
            {
                if (VectorNumFormat.Binary == reqVectorNumFormat)
                {
                    // Binary dimensions are in bits, and the loops below work per byte, so 64
                    // becomes 8.
                    countOfNums = countOfNums / 8;
                }

                // The new header carries no norm. For Binary, WriteImageHeader multiplies the byte
                // count back to bits.
                WriteImageHeader(writer, reqVectorNumFormat, countOfNums, false, 0, OracleVectorType.Sparse == reqVectorType);
                
                imageReader.Reset();

                if (OracleVectorType.Sparse == reqVectorType)
                {
                    byte denseValB = 0;
                    SByte denseValI8 = 0;
                    float denseValF = 0;
                    double denseValD = 0.0f;
                    UInt16 countSparseVectorNonZeroValues = 0;
                    // Values are gathered in a separate writer because every index must come
                    // before every value in the sparse layout.
                    VectorImageWriter sparseValueWriter = new VectorImageWriter();
                    // Reserves the 2-byte nonzero count, which OverwriteHeaderSparseDimension
                    // fills in once the loop has counted the entries.
                    writer.WriteZeros(2);

                    // Loop through each element in dense vector and fill values only if non-zero value is found
                    for (uint index = 0; index < countOfNums; index++)
                    {
                        switch (reqVectorNumFormat)
                        {
                            case VectorNumFormat.Binary:
                                denseValB = VectorDecoder.GetByte(imageReader, vectorNumFormat);
                                for (int j = 0; j < 8; j++)
                                {
                                    // Bits are read most significant first, so byte 2 holding 0x41
                                    // yields indices 17 and 23.
                                    if ((denseValB & (0x80 >> j)) != 0)
                                    {
                                        writer.WriteUB4((uint)((index * 8) + j));
                                        countSparseVectorNonZeroValues++;
                                    }
                                }
                                break;
                            case VectorNumFormat.Int8:
                                denseValI8 = (SByte)VectorDecoder.GetInt8(imageReader, vectorNumFormat);
                                if (denseValI8 != 0)
                                {
                                    writer.WriteUB4(index);
                                    sparseValueWriter.WriteSByte(denseValI8);
                                    countSparseVectorNonZeroValues++;
                                }
                                break;
                            case VectorNumFormat.Float32:
                            case VectorNumFormat.BinaryFloat:
                                denseValF = VectorDecoder.GetFloat(imageReader, vectorNumFormat);
                                if (denseValF != 0)
                                {
                                    writer.WriteUB4(index);
                                    sparseValueWriter.WriteBinaryFloat(denseValF);
                                    countSparseVectorNonZeroValues++;
                                }
                                break;
                            case VectorNumFormat.Float64:
                            case VectorNumFormat.BinaryDouble:
                                denseValD = VectorDecoder.GetDouble(imageReader, vectorNumFormat);
                                if (denseValD != 0)
                                {
                                    writer.WriteUB4(index);
                                    sparseValueWriter.WriteBinaryDouble(denseValD);
                                    countSparseVectorNonZeroValues++;
                                }
                                break;
                            // Float16 and any other unlisted format cannot be converted to sparse
                            // here and throw.
                            default:
                                throw new NotSupportedException("Invalid numeric format");
                        }
                    } // for (uint index = 0; index < countOfNums; index++) 

                    // Copy sparseValueWriter to writer
                    writer.WriteBytes(sparseValueWriter.GetBytes(), 0);

                    // Goto start of the vector image and rewrite the nonzero count
                    writer.OverwriteHeaderSparseDimension(countSparseVectorNonZeroValues);                    
                }
                else // Reading from Sparse vector
                {
                    UInt16 countOfNonZeroVals = 0;
                    UInt32[] indices = null;
                    // DecodeSparse returns the nonzero values with their indices and count, and
                    // replaces vectorNumFormat with the decoded format.
                    Array nonZeroVals = VectorDecoder.DecodeSparse(imageReader, reqVectorNumFormat, out countOfNonZeroVals, out indices, out vectorNumFormat);
                    long count = 0;
                    byte denseValB = 0x0;

                    // Walks every position of the full dimension. Each position compares only
                    // against the next unused index, so indices must be ascending to be matched.
                    for (long index = 0; index < (long)vectorDimension; index++)
                    {
                        switch (reqVectorNumFormat)
                        {
                            case VectorNumFormat.Binary:
                                if (count < countOfNonZeroVals && indices[count] == index)
                                {
                                    // Sets this position's bit from BIT_SHIFT, and a byte is
                                    // written after every eighth position, so a dimension of 16
                                    // yields 2 bytes.
                                    denseValB |= BIT_SHIFT[index % 8];
                                    count++;
                                }
                                if (index % 8 == 7)
                                {
                                    writer.WriteByte(denseValB);
                                    denseValB = 0x0;
                                }
                                break;
                            case VectorNumFormat.Int8:
                                if (count < countOfNonZeroVals && indices[count] == index)
                                {
                                    writer.WriteSByte((SByte)Convert.ToSByte(nonZeroVals.GetValue(count)));
                                    count++;
                                }
                                else
                                {
                                    // Positions with no matching index are written as zero.
                                    writer.WriteSByte(0);
                                }
                                break;
                            case VectorNumFormat.Float32:
                            case VectorNumFormat.BinaryFloat:
                                if (count < countOfNonZeroVals && indices[count] == index)
                                {
                                    // The (float) cast unboxes, so it works only when the decoded
                                    // values are boxed floats.
                                    writer.WriteBinaryFloat((float)nonZeroVals.GetValue(count));
                                    count++;
                                }
                                else
                                {
                                    writer.WriteBinaryFloat(0);
                                }
                                break;
                            case VectorNumFormat.Float64:
                            case VectorNumFormat.BinaryDouble:
                                if (count < countOfNonZeroVals && indices[count] == index)
                                {
                                    writer.WriteBinaryDouble((double)nonZeroVals.GetValue(count));
                                    count++;
                                }
                                else
                                {
                                    writer.WriteBinaryDouble(0);
                                }
                                break;
                            default:
                                throw new NotSupportedException("Invalid numeric format");
                        }
                    }
                }
            }
            // Resets the source reader before returning the new image.
            imageReader.Reset();
            return (writer.GetBytes());
        }

        /// <summary>
        /// Writes each JSON element as one value of the given format while counting its position.
        /// Any failure, whether a non-number, a non-finite value or an out-of-range integer,
        /// becomes an ArgumentException naming that position, so [1,"x",3] reports index 1.
        /// </summary>
        private static void EncodeDense(JsonElement json, ref VectorImageWriter writer, VectorNumFormat vectorNumFormat)
        {
            long index = 0;
            try
            {
                foreach (JsonElement element in json.EnumerateArray())
                {
                    switch (vectorNumFormat)
                    {
                        case VectorNumFormat.Int8:
                            // Int8 values are read as doubles and Convert.ToSByte rounds to the
                            // nearest integer with ties to even, so 2.5 is stored as 2 and 200
                            // throws.
                            double i8 = element.GetDouble();
                            if (!Double.IsFinite(i8))
                            {
                                // Not valid (Inf or Nan)
                                throw new FormatException();
                            }
                            writer.WriteSByte(Convert.ToSByte(i8));
                            break;
                        case VectorNumFormat.Float32:
                        case VectorNumFormat.BinaryFloat:
                            // The finite check turns any NaN or infinite result into the same
                            // indexed failure.
                            float f4 = (float)element.GetSingle();
                            if (!Single.IsFinite(f4))
                            {
                                // Not valid (Inf or Nan)
                                throw new FormatException();
                            }
                            writer.WriteBinaryFloat(f4);
                            break;
                        case VectorNumFormat.Binary:
                            // GetByte accepts only whole numbers from 0 to 255, and each element
                            // is one byte of packed bits.
                            Byte b = (byte)element.GetByte();
                            writer.WriteByte(b);
                            break;
                        case VectorNumFormat.Float64:
                        case VectorNumFormat.BinaryDouble:
                        // Formats not listed, Float16 included, are written as doubles.
                        default:
                            double f8 = (double)element.GetDouble();
                            if (!Double.IsFinite(f8))
                            {
                                // Not valid (Inf or Nan)
                                throw new FormatException();
                            }
                            writer.WriteBinaryDouble(f8);
                            break;
                    }
                    index++;
                }
            }
            catch
            {
                // Not valid Vector
                throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.VECTOR_STRING_IMPROPER_FORMAT, new string[] { index.ToString() }));
            }
        }


        /// <summary>
        /// Writes the nonzero count and 4-byte indices of a sparse JSON vector, then its values
        /// through EncodeDense. For Binary the dimension arrives in bytes and is restored to bits
        /// here, so the index count is compared against the bit dimension.
        /// </summary>
        private static void EncodeSparse(JsonElement json, ref VectorImageWriter writer, VectorNumFormat vectorNumFormat, uint dimension)
        {
            Boolean isBinary = VectorNumFormat.Binary == vectorNumFormat;

            if (isBinary)
            {
                dimension = (UInt32)(dimension * 8);
            }

            int indicesCount = json[1].GetArrayLength();
            // Rejects more indices than positions, for example three indices with dimension 2.
            if (indicesCount > dimension)
            {
                // Not valid Vector
                throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.VECTOR_STRING_INCORRECT_FORMAT, new string[] { "Sparse index array has more elements than vector dimension" }));
            }

            // Non-Binary sparse text must pair every index with exactly one value.
            if (!isBinary && (json[2].GetArrayLength() != indicesCount))
            {
                // Not valid Vector
                throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.VECTOR_STRING_INCORRECT_FORMAT, new string[] { "Sparse index array does not have the same number of elements as sparse value array" }));
            }
            writer.WriteUB2((UInt16)indicesCount);

            try
            {
                // GetUInt32 rejects negatives and fractions, and its message is carried into the
                // ArgumentException.
                foreach (JsonElement index in json[1].EnumerateArray())
                {
                    writer.WriteUB4(index.GetUInt32());
                }
            }
            catch (Exception ex)
            {
                // Not valid Vector
                throw new ArgumentException(OracleStringResourceManager.GetErrorMesg(ResourceStringConstants.VECTOR_STRING_INCORRECT_FORMAT, new string[] { ex.Message }));
            }

            if (!isBinary)
            {
                // Binary sparse text has no value array, so the indices form the whole payload.
                // For other formats, any error index reported here counts positions within the
                // value array.
                EncodeDense(json[2], ref writer, vectorNumFormat);
            }
        }
    }
}
