using System;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using OracleInternal.Vector;

namespace OracleInternal.ServiceObjects
{
  /// <summary>
  /// Joins the public vector types to the image encoder and decoder: maps between OracleDbType
  /// and the image number format, builds images and reads value arrays from them.
  /// </summary>
  internal static class OracleVectorImpl
  {
    internal static bool IsVectorType(OracleDbType dbType)
    {
      return dbType == OracleDbType.Vector || dbType == OracleDbType.Vector_Int8 || dbType == OracleDbType.Vector_Float32 ||
        dbType == OracleDbType.Vector_Float64 || dbType == OracleDbType.Vector_Binary;
    }

    /// <summary>
    /// The generic Vector type maps to Flex, which lets the input decide the format.
    /// </summary>
    internal static VectorNumFormat GetVectorNumFormat(OracleDbType dbType)
    {
      switch (dbType)
      {
        case OracleDbType.Vector_Int8:
          return VectorNumFormat.Int8;
        case OracleDbType.Vector_Float32:
          return VectorNumFormat.Float32;
        case OracleDbType.Vector_Float64:
          return VectorNumFormat.Float64;
        case OracleDbType.Vector_Binary:
          return VectorNumFormat.Binary;
        case OracleDbType.Vector:
          return VectorNumFormat.Flex;
        default:
          throw new ArgumentException("providerType");
      }
    }

    internal static OracleDbType GetVectorDorneNorType(VectorNumFormat numFormat)
    {
      switch (numFormat)
      {
        case VectorNumFormat.Int8:
          return OracleDbType.Vector_Int8;
        case VectorNumFormat.Float16:
        case VectorNumFormat.Float32:
        case VectorNumFormat.BinaryFloat:
          return OracleDbType.Vector_Float32;
        case VectorNumFormat.Float64:
        case VectorNumFormat.BinaryDouble:
          return OracleDbType.Vector_Float64;
        case VectorNumFormat.Binary:
          return OracleDbType.Vector_Binary;
        default:
          return OracleDbType.Vector;
      }
    }

    /// <summary>
    /// Dense image from an array; a specific vector type overrides the array's own format.
    /// </summary>
    internal static byte[] GetVectorImage(OracleDbType dbType, VectorNumFormat numFormat, Array values)
    {
      VectorNumFormat reqFormat = GetVectorNumFormat(dbType);
      return VectorEncoder.Encode(reqFormat == VectorNumFormat.Flex ? numFormat : reqFormat, values);
    }

    /// <summary>
    /// Sparse image from indices and values; values is null for Binary.
    /// </summary>
    internal static byte[] GetVectorImage(OracleDbType dbType, VectorNumFormat numFormat, long dimensions, long[] indices, Array values)
    {
      VectorNumFormat reqFormat = GetVectorNumFormat(dbType);
      return VectorEncoder.Encode(reqFormat == VectorNumFormat.Flex ? numFormat : reqFormat, dimensions, indices, values);
    }

    internal static byte[] GetVectorImage(OracleDbType dbType, string vectorString)
    {
      return VectorEncoder.Encode(GetVectorNumFormat(dbType), vectorString);
    }

    internal static byte[] GetVectorImage(OracleDbType dbType, OracleVectorType vectorType, OracleVector vector)
    {
      if (vector == null || vector.IsNull)
        throw new ArgumentNullException("oracleVector");
      return VectorEncoder.Encode(GetVectorNumFormat(dbType), vectorType, vector.m_imageReader);
    }

    /// <summary>
    /// All values of the vector in numFormat; a sparse image is expanded to its dense form.
    /// </summary>
    internal static Array GetVectorArray(VectorImageReader imageReader, VectorNumFormat numFormat)
    {
      if (imageReader.ImageHeader.VectorType == OracleVectorType.Sparse)
      {
        return VectorDecoder.DecodeDense(new VectorImageReader(VectorEncoder.Encode(numFormat, OracleVectorType.Dense, imageReader)), numFormat);
      }
      return VectorDecoder.DecodeDense(imageReader, numFormat);
    }

    internal static long[] GetSparseVectorIndexArray(VectorImageReader imageReader)
    {
      UInt16 count;
      UInt32[] indices;
      VectorNumFormat numFormat;
      VectorDecoder.DecodeSparse(imageReader, imageReader.ImageHeader.NumFormat, out count, out indices, out numFormat);
      long[] result = new long[count];
      for (int i = 0; i < count; i++)
        result[i] = indices[i];
      return result;
    }

    internal static Array GetSparseVectorValueArray(VectorImageReader imageReader, VectorNumFormat numFormat)
    {
      UInt16 count;
      UInt32[] indices;
      VectorNumFormat storedFormat;
      return VectorDecoder.DecodeSparse(imageReader, numFormat, out count, out indices, out storedFormat);
    }
  }
}
