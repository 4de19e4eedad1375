using System;

namespace OracleInternal.Vector
{
    /// <summary>
    /// Reads numbers from a vector image and converts them to a requested format. The element
    /// type of a decoded array follows the requested format: Int8 gives short[], Float32 float[],
    /// Float64 double[] and Binary byte[]. Binary data converts only to Binary.
    /// </summary>
    internal class VectorDecoder : VectorCommon
    {
        /// <summary>
        /// Reads one number stored in numFormat at the reader's position, boxed in its stored type.
        /// </summary>
        internal static object GetNumeric(VectorImageReader imageReader, VectorNumFormat numFormat)
        {
            switch (numFormat)
            {
                case VectorNumFormat.Int8:
                    return imageReader.ReadSByte();
                case VectorNumFormat.Binary:
                    return imageReader.ReadByte();
                case VectorNumFormat.Float16:
                case VectorNumFormat.Float32:
                case VectorNumFormat.BinaryFloat:
                    return imageReader.ReadFloat();
                case VectorNumFormat.Float64:
                case VectorNumFormat.BinaryDouble:
                    return imageReader.ReadDouble();
                default:
                    throw new NotSupportedException("Invalid numeric format");
            }
        }

        internal static byte GetByte(VectorImageReader imageReader, VectorNumFormat numFormat)
        {
            if (numFormat != VectorNumFormat.Binary)
                throw new InvalidCastException("Vector of BINARY format cannot have any operation performed with vector of any other type.");
            return imageReader.ReadByte();
        }

        internal static short GetInt8(VectorImageReader imageReader, VectorNumFormat numFormat)
        {
            return Convert.ToInt16(GetNumeric(imageReader, numFormat));
        }

        internal static float GetFloat(VectorImageReader imageReader, VectorNumFormat numFormat)
        {
            return Convert.ToSingle(GetNumeric(imageReader, numFormat));
        }

        internal static double GetDouble(VectorImageReader imageReader, VectorNumFormat numFormat)
        {
            return Convert.ToDouble(GetNumeric(imageReader, numFormat));
        }

        /// <summary>
        /// Creates the array type that holds count values of the requested format.
        /// </summary>
        private static Array CreateArray(VectorNumFormat reqNumFormat, VectorNumFormat numFormat, long count)
        {
            if ((reqNumFormat == VectorNumFormat.Binary) != (numFormat == VectorNumFormat.Binary))
                throw new InvalidCastException("Vector of BINARY format cannot have any operation performed with vector of any other type.");

            switch (reqNumFormat)
            {
                case VectorNumFormat.Int8:
                    return new short[count];
                case VectorNumFormat.Binary:
                    return new byte[count];
                case VectorNumFormat.Float16:
                case VectorNumFormat.Float32:
                case VectorNumFormat.BinaryFloat:
                    return new float[count];
                default:
                    return new double[count];
            }
        }

        private static void ReadValues(VectorImageReader imageReader, VectorNumFormat numFormat, Array values)
        {
            for (long i = 0; i < values.LongLength; i++)
            {
                object value = GetNumeric(imageReader, numFormat);
                if (values is short[])
                    ((short[])values)[i] = Convert.ToInt16(value);
                else if (values is byte[])
                    ((byte[])values)[i] = Convert.ToByte(value);
                else if (values is float[])
                    ((float[])values)[i] = Convert.ToSingle(value);
                else
                    ((double[])values)[i] = Convert.ToDouble(value);
            }
        }

        /// <summary>
        /// Reads the values of a dense image. A Binary image holds Dimension / 8 bytes.
        /// </summary>
        internal static Array DecodeDense(VectorImageReader imageReader, VectorNumFormat reqNumFormat)
        {
            VectorNumFormat numFormat = imageReader.ImageHeader.NumFormat;
            long count = imageReader.ImageHeader.Dimension;
            if (numFormat == VectorNumFormat.Binary)
                count /= 8;

            if (reqNumFormat == VectorNumFormat.Flex)
                reqNumFormat = numFormat;

            Array values = CreateArray(reqNumFormat, numFormat, count);
            imageReader.Reset();
            ReadValues(imageReader, numFormat, values);
            imageReader.Reset();
            return values;
        }

        /// <summary>
        /// Reads a sparse image: the non-zero count, the indices and, except for Binary, the
        /// values converted to reqNumFormat. A Binary image returns an empty value array.
        /// </summary>
        internal static Array DecodeSparse(VectorImageReader imageReader, VectorNumFormat reqNumFormat, out UInt16 countOfNonZeroVals, out UInt32[] indices, out VectorNumFormat numFormat)
        {
            numFormat = imageReader.ImageHeader.NumFormat;
            if (reqNumFormat == VectorNumFormat.Flex)
                reqNumFormat = numFormat;

            imageReader.Reset();
            countOfNonZeroVals = imageReader.ReadUShort(imageReader.ImageHeader.LittleEndian, null);
            indices = new UInt32[countOfNonZeroVals];
            for (int i = 0; i < countOfNonZeroVals; i++)
                indices[i] = imageReader.ReadUInt();

            Array values = CreateArray(reqNumFormat, numFormat, numFormat == VectorNumFormat.Binary ? 0 : countOfNonZeroVals);
            ReadValues(imageReader, numFormat, values);
            imageReader.Reset();
            return values;
        }
    }
}
