/*
 * Wraps a sparse vector stored as an encoded image behind a VectorImageReader, alongside an array
 * of the positions that hold nonzero entries. The array-based constructors check the dimension
 * count and the index order, then build the image with OracleVectorImpl.GetVectorImage. The string
 * and XML paths parse an image instead and reject it unless its header says Sparse. Accessors
 * first check disposal, then nullness, then decode from the image or return a typed zero for
 * absent positions. The reader, m_indices, m_dorneNorType and m_bNotNull change together, and
 * every failure path releases a partly built reader before rethrowing.
 */
using System;
using System.Data.Common;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using OracleInternal.Common;
using OracleInternal.Vector;
using OracleInternal.ServiceObjects;
using Oracle.ManagedDataAccess.Client;
using System.Linq;
using System.Text.Json;

namespace Oracle.ManagedDataAccess.Types
{
  /// <summary>
  /// Specifies an Oracle sparse vector image.
  /// </summary>
  public class OracleSparseVector : OracleVector, INullable, IDisposable, IXmlSerializable
  {
    #region Private Fields
    /// <summary>
    /// Indices array.
    /// </summary> 
    private long[] m_indices;

    /// <summary>
    /// Sparse vector dimension.
    /// </summary>
    private int m_sparseDimension;

    #endregion

    #region Public Static fields

    /// <summary>
    /// Shared instance built by the parameterless constructor, so it has no image and no indices.
    /// </summary>
    public static readonly OracleSparseVector Null = new OracleSparseVector();

    #endregion

    #region Constructors
    /// <summary>
    /// Every public constructor chains here first, so a validation failure starts from an object
    /// with no reader and no indices.
    /// </summary>
    internal OracleSparseVector()
      : base()
    {
    }

    /// <summary>
    /// Only the index array is read from the supplied image here; m_sparseDimension is not set on
    /// this path.
    /// </summary>
    internal OracleSparseVector(VectorImageReader vectorImageReader)
      : base(vectorImageReader)
    {
      m_indices = OracleVectorImpl.GetSparseVectorIndexArray(m_imageReader);
    }

    /// <summary>
    /// Initializes a new instance of the OracleSparseVector structure with the specified Int8 value.
    /// </summary>
    public OracleSparseVector(long dimensions, long[] nonZeroIndices, short[] nonZeroValues)
      : this()
    {
      // The outer try covers both validation and image building, so any exception releases a
      // partly built reader, is traced through HandleError, and is rethrown unchanged.
      try
      {
        if (nonZeroIndices == null)
        {
          throw new ArgumentNullException(nameof(nonZeroIndices));
        }

        if (nonZeroValues == null)
        {
          throw new ArgumentNullException(nameof(nonZeroValues));
        }

        // The accepted range is 0 to 65535 dimensions; a negative value is an argument error,
        // while a value above 65535 raises an OracleException with the resource message.
        if (dimensions < 0)
        {
          throw new ArgumentOutOfRangeException(nameof(dimensions));
        }
        else if (dimensions > 65535)
        {
          throw new OracleException(ResourceStringConstants.VECTOR_DIMENSION_INVALID, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesgWithErrCode(ResourceStringConstants.VECTOR_DIMENSION_INVALID));
        }

        // Indices and values pair up by position, so the two arrays must have the same length.
        if (nonZeroIndices.Length != nonZeroValues.Length)
        {
          throw new ArgumentException();
        }

        // Each index must lie in [0, dimensions) and be strictly greater than the one before it.
        // With dimensions 10, {1,4,9} passes, {4,4} fails as a duplicate, {5,2} fails on order,
        // and {10} fails on range.
        for (int i = 0; i < nonZeroIndices.Length; i++)
        {
          if (nonZeroIndices[i] < 0 || nonZeroIndices[i] >= dimensions)
          {
            throw new ArgumentOutOfRangeException(nameof(nonZeroIndices));
          }

          if (i > 0)
          {
            if (nonZeroIndices[i] <= nonZeroIndices[i - 1])
            {
              throw new ArgumentException(nameof(nonZeroIndices));
            }
          }
        }

        // With dimensions 0, any index fails the range check above, so this return is reached only
        // with an empty index array. The object then keeps no image and m_bNotNull stays unset.
        if (nonZeroIndices.Length == 0 || dimensions == 0)
          return;

        // Only the array reference is stored, so a caller who later changes nonZeroIndices will
        // see the change through Indices.
        m_indices = nonZeroIndices;
        // This holds the count of stored nonzero entries, not the dimension count; for dimensions
        // 100 with indices {3,7} it is 2.
        m_sparseDimension = nonZeroIndices.Length;
        m_dorneNorType = OracleDbType.Vector_Int8;
        try
        {
          // An OverflowException from building the image is reported as an
          // ArgumentOutOfRangeException on nonZeroValues; any other failure becomes an
          // ArgumentException.
          m_imageReader = new VectorImageReader(OracleVectorImpl.GetVectorImage(m_dorneNorType, VectorNumFormat.Int8, dimensions, m_indices, nonZeroValues));
        }
        catch (OverflowException ex)
        {
          throw new ArgumentOutOfRangeException(nameof(nonZeroValues), ex);
        }
        catch (Exception ex)
        {
          throw new ArgumentException(nameof(nonZeroValues), ex);
        }
        // The object is marked non-null only after the image exists, so an exception above never
        // leaves a non-null object without a reader.
        m_bNotNull = true;
      }
      catch (Exception e)
      {
        // Releases any reader built before the failure so that its resources do not outlive the
        // failed constructor.
        if (m_imageReader != null)
        {
          m_imageReader.ReleaseResource();
          m_imageReader = null;
        }
        OracleException.HandleError(OracleTraceLevel.Public, OracleTraceTag.Error,
           OracleTraceClassName.OracleSparseVector, OracleTraceFuncName.ctor, e);
        throw;
      }

    }

    /// <summary>
    /// Initializes a new instance of the OracleSparseVector structure with the specified Float32 value.
    /// </summary>
    public OracleSparseVector(long dimensions, long[] nonZeroIndices, float[] nonZeroValues)
      : this()
    {
      // Follows the same validation and cleanup as the Int8 constructor, except that every
      // image-building failure, overflow included, becomes an ArgumentException.
      try
      {
        if (nonZeroIndices == null)
        {
          throw new ArgumentNullException(nameof(nonZeroIndices));
        }

        if (nonZeroValues == null)
        {
          throw new ArgumentNullException(nameof(nonZeroValues));
        }

        if (dimensions < 0)
        {
          throw new ArgumentOutOfRangeException(nameof(dimensions));
        }
        else if (dimensions > 65535)
        {
          throw new OracleException(ResourceStringConstants.VECTOR_DIMENSION_INVALID, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesgWithErrCode(ResourceStringConstants.VECTOR_DIMENSION_INVALID));
        }

        if (nonZeroIndices.Length != nonZeroValues.Length)
        {
          throw new ArgumentException();
        }

        for (int i = 0; i < nonZeroIndices.Length; i++)
        {
          if (nonZeroIndices[i] < 0 || nonZeroIndices[i] >= dimensions)
          {
            throw new ArgumentOutOfRangeException(nameof(nonZeroIndices));
          }

          if (i > 0)
          {
            if (nonZeroIndices[i] <= nonZeroIndices[i - 1])
            {
              throw new ArgumentException(nameof(nonZeroIndices));
            }
          }
        }

        // Reached with zero dimensions only when the index array is empty, since index range
        // checking rejects every index in that case.
        if (nonZeroIndices.Length == 0 || dimensions == 0)
          return;

        m_indices = nonZeroIndices;
        m_sparseDimension = nonZeroIndices.Length;
        m_dorneNorType = OracleDbType.Vector_Float32;
        try
        {
          // The float values are encoded with the Float32 number format, in the order given by the
          // sorted indices.
          m_imageReader = new VectorImageReader(OracleVectorImpl.GetVectorImage(m_dorneNorType, VectorNumFormat.Float32, dimensions, m_indices, nonZeroValues));
        }
        catch (Exception ex)
        {
          throw new ArgumentException(nameof(nonZeroValues), ex);
        }
        m_bNotNull = true;
      }
      catch (Exception e)
      {
        if (m_imageReader != null)
        {
          m_imageReader.ReleaseResource();
          m_imageReader = null;
        }
        OracleException.HandleError(OracleTraceLevel.Public, OracleTraceTag.Error,
           OracleTraceClassName.OracleSparseVector, OracleTraceFuncName.ctor, e);
        throw;
      }

    }

    /// <summary>
    /// Initializes a new instance of the OracleSparseVector structure with the specified Float64 value.
    /// </summary>
    public OracleSparseVector(long dimensions, long[] nonZeroIndices, double[] nonZeroValues)
      : this()
    {
      // Same rules as the Float32 constructor; only the number format and the stored vector type
      // differ.
      try
      {
        if (nonZeroIndices == null)
        {
          throw new ArgumentNullException(nameof(nonZeroIndices));
        }

        if (nonZeroValues == null)
        {
          throw new ArgumentNullException(nameof(nonZeroValues));
        }

        if (dimensions < 0)
        {
          throw new ArgumentOutOfRangeException(nameof(dimensions));
        }
        else if (dimensions > 65535)
        {
          throw new OracleException(ResourceStringConstants.VECTOR_DIMENSION_INVALID, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesgWithErrCode(ResourceStringConstants.VECTOR_DIMENSION_INVALID));
        }

        if (nonZeroIndices.Length != nonZeroValues.Length)
        {
          throw new ArgumentException(nameof(nonZeroValues));
        }

        for (int i = 0; i < nonZeroIndices.Length; i++)
        {
          if (nonZeroIndices[i] < 0 || nonZeroIndices[i] >= dimensions)
          {
            throw new ArgumentOutOfRangeException(nameof(nonZeroIndices));
          }

          if (i > 0)
          {
            if (nonZeroIndices[i] <= nonZeroIndices[i-1])
            {
              throw new ArgumentException(nameof(nonZeroIndices));
            }
          }
        }

        // An empty index array leaves this object null rather than encoding an all-zero vector.
        if (nonZeroIndices.Length == 0 || dimensions == 0)
          return;

        m_indices = nonZeroIndices;
        m_sparseDimension = nonZeroIndices.Length;
        m_dorneNorType = OracleDbType.Vector_Float64;
        try
        {
          m_imageReader = new VectorImageReader(OracleVectorImpl.GetVectorImage(m_dorneNorType, VectorNumFormat.Float64, dimensions, m_indices, nonZeroValues));
        }
        catch (Exception ex)
        {
          throw new ArgumentException(nameof(nonZeroValues), ex);
        }
        m_bNotNull = true;
      }
      catch (Exception e)
      {
        if (m_imageReader != null)
        {
          m_imageReader.ReleaseResource();
          m_imageReader = null;
        }
        OracleException.HandleError(OracleTraceLevel.Public, OracleTraceTag.Error,
           OracleTraceClassName.OracleSparseVector, OracleTraceFuncName.ctor, e);
        throw;
      }

    }

    /// <summary>
    /// Initializes a new instance of the OracleSparseVector structure with the specified Binary value.
    /// </summary>
    public OracleSparseVector(long dimensions, long[] nonZeroIndices)
      : this()
    {
      // A binary sparse vector carries no values; each listed index is a set position, which the
      // indexer reports as true.
      try
      {
        if (nonZeroIndices == null)
        {
          throw new ArgumentNullException(nameof(nonZeroIndices));
        }

        // Dimensions must be a non-negative multiple of 8: for example, 24 is accepted and 20 is
        // rejected.
        if ((dimensions < 0) || (dimensions % 8 != 0))
        {
          throw new ArgumentOutOfRangeException(nameof(dimensions));
        }
        else if (dimensions > 65535)
        {
          throw new OracleException(ResourceStringConstants.VECTOR_DIMENSION_INVALID, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesgWithErrCode(ResourceStringConstants.VECTOR_DIMENSION_INVALID));
        }

        for (int i = 0; i < nonZeroIndices.Length; i++)
        {
          if (nonZeroIndices[i] < 0 || nonZeroIndices[i] >= dimensions)
          {
            throw new ArgumentOutOfRangeException(nameof(nonZeroIndices));
          }

          if (i > 0)
          {
            if (nonZeroIndices[i] <= nonZeroIndices[i - 1])
            {
              throw new ArgumentException(nameof(nonZeroIndices));
            }
          }
        }

        if (nonZeroIndices.Length == 0 || dimensions == 0)
          return;

        m_indices = nonZeroIndices;
        m_sparseDimension = nonZeroIndices.Length;
        m_dorneNorType = OracleDbType.Vector_Binary;
        try
        {
          // The values argument is null because the indices alone describe a binary vector.
          m_imageReader = new VectorImageReader(OracleVectorImpl.GetVectorImage(m_dorneNorType, VectorNumFormat.Binary, dimensions, m_indices, null));
        }
        catch (Exception ex)
        {
          throw new ArgumentException(nameof(nonZeroIndices), ex);
        }
        m_bNotNull = true;
      }
      catch (Exception e)
      {
        if (m_imageReader != null)
        {
          m_imageReader.ReleaseResource();
          m_imageReader = null;
        }
        OracleException.HandleError(OracleTraceLevel.Public, OracleTraceTag.Error,
           OracleTraceClassName.OracleSparseVector, OracleTraceFuncName.ctor, e);
        throw;
      }

    }

    /// <summary>
    /// Initializes a new instance of the OracleSparseVec structure from the specified string.
    /// </summary>
    public OracleSparseVector(string sparseVectorString, OracleDbType providerType)
        : this()
    {
      try
      {
        // A null string throws, while an empty string returns below and leaves the object null.
        if (sparseVectorString == null)
        {
          throw new ArgumentNullException(nameof(sparseVectorString));
        }
        // providerType must be one of the vector types; it guides parsing but is not what ends up
        // stored in m_dorneNorType.
        if (!OracleVectorImpl.IsVectorType(providerType))
        {
          throw new ArgumentException(nameof(providerType));
        }

        if (string.IsNullOrEmpty(sparseVectorString))
        {
          return;
        }

        try
        {
          m_imageReader = new VectorImageReader(OracleVectorImpl.GetVectorImage(providerType, sparseVectorString));
        }
        catch (Exception ex)
        {
          throw new ArgumentException(nameof(sparseVectorString), ex);
        }

        // The text may describe a dense vector, so the parsed header is checked and anything other
        // than Sparse is rejected; the catch below then releases the reader.
        if (OracleVectorType.Sparse != m_imageReader.ImageHeader.VectorType)
        {
          throw new ArgumentException(nameof(sparseVectorString));
        }

        m_indices = OracleVectorImpl.GetSparseVectorIndexArray(m_imageReader);
        // The stored type comes from the number format found in the parsed image, not from the
        // providerType argument.
        m_dorneNorType = OracleVectorImpl.GetVectorDorneNorType(m_imageReader.ImageHeader.NumFormat);
        m_bNotNull = true;
      }
      catch (Exception e)
      {
        if (m_imageReader != null)
        {
          m_imageReader.ReleaseResource();
          m_imageReader = null;
        }
        // Indices are cleared as well, because the failure can come after the reader was built.
        m_indices = null;
        OracleException.HandleError(OracleTraceLevel.Public, OracleTraceTag.Error,
          OracleTraceClassName.OracleSparseVector, OracleTraceFuncName.ctor, e);
        throw;
      }

    }

    /// <summary>
    /// Parses with the generic Vector type, so the number format is taken entirely from the text.
    /// </summary>
    public OracleSparseVector(string sparseVectorString)
       : this(sparseVectorString, OracleDbType.Vector)
    {
    }
    #endregion

    #region Public Properties 
    /// <summary>
    /// Gets the Indices in the OracleSparseVector.
    /// </summary>
    public long[] Indices
    {
      get
      {
        // Disposal is checked before nullness, so a disposed object reports
        // ObjectDisposedException even when it holds no data.
        if(m_bDisposed)
        {
          throw new ObjectDisposedException(GetType().Name);
        }
        if (IsNull)
        {
          throw new OracleNullValueException();
        }

        // The internal array itself is returned, so changes made by a caller alter this vector's
        // index list.
        return m_indices;
      }
    }

    /// <summary>
    /// Gets the value of the OracleSparseVector.
    /// </summary>
    public Array Value
    {
      get
      {
        if (m_bDisposed)
        {
          throw new ObjectDisposedException(GetType().Name);
        }
        if (IsNull)
        {
          throw new OracleNullValueException();
        }

        // The nonzero values are decoded from the image on every access, using the image's own
        // number format.
        return OracleVectorImpl.GetSparseVectorValueArray(m_imageReader, m_imageReader.ImageHeader.NumFormat);
      }
    }

    /// <summary>
    /// Gets the value of the OracleSparseVector at the spedicified index.
    /// </summary>
    public override object this[long index]
    {
      get
      {
        if (m_bDisposed)
        {
          throw new ObjectDisposedException(GetType().Name);
        }
        if (IsNull)
        {
          throw new OracleNullValueException();
        }

        // This linear search maps a vector position to its slot among the stored entries. With
        // indices {2,5} and values {7,9}, this[5] finds slot 1 and returns 9, while this[3] finds
        // nothing and returns a zero.
        var indicesMasked = Indices;
        long indexOfValue = Array.IndexOf(indicesMasked, index);
        if (indexOfValue == -1)
        {
          // Absent positions yield a zero of the type that matches the format: Int16 for Int8
          // (matching the short values the constructor takes), float, double, or false for Binary.
          switch (m_imageReader.ImageHeader.NumFormat)
          {
            case VectorNumFormat.Int8:
              return (Int16)0;
            case VectorNumFormat.Float32:
              return (float)0;
            case VectorNumFormat.Float64:
              return (double)0;
            case VectorNumFormat.Binary:
              return false;
            default:
              return 0;
          }
        }
        // A binary image holds no values, so being listed in the indices is itself the answer.
        if (m_imageReader.ImageHeader.NumFormat == VectorNumFormat.Binary)
        {
          return true;
        }

        // Value decodes the whole value array, and then one element is picked from it by slot.
        return Value.GetValue(indexOfValue);
      }
    }
    #endregion


    #region Public methods
    /// <summary>
    /// Converts OracleSparseVector to an array of type Int16(short).
    /// </summary>
    public short[] ToNonZeroInt16Array()
    {
      try
      {
        if (m_bDisposed)
        {
          throw new ObjectDisposedException(GetType().Name);
        }
        if (IsNull)
        {
          throw new OracleNullValueException();
        }

        // Decoding is requested as Int8 whatever the stored format, and the result is cast to
        // short[].
        return (short[])OracleVectorImpl.GetSparseVectorValueArray(m_imageReader, VectorNumFormat.Int8);
      }
      catch (Exception e)
      {
        OracleException.HandleError(
          OracleTraceLevel.Public, OracleTraceTag.Error,
            OracleTraceClassName.OracleSparseVector, OracleTraceFuncName.ToNonZeroInt16Array, e);
        throw;
      }

    }

    /// <summary>
    /// Converts OracleSparseVector to an array of type Float32(float).
    /// </summary>
    public float[] ToNonZeroFloatArray()
    {
      try
      {
        if (m_bDisposed)
        {
          throw new ObjectDisposedException(GetType().Name);
        }
        if (IsNull)
        {
          throw new OracleNullValueException();
        }

        // Decoding is requested as Float32, and the returned Array is cast to float[].
        return (float[])OracleVectorImpl.GetSparseVectorValueArray(m_imageReader, VectorNumFormat.Float32);
      }
      catch (Exception e)
      {
        OracleException.HandleError(
          OracleTraceLevel.Public, OracleTraceTag.Error,
            OracleTraceClassName.OracleSparseVector, OracleTraceFuncName.ToNonZeroFloatArray, e);
        throw;
      }

    }

    /// <summary>
    /// Converts OracleSparseVector to an array of type Float64(double).
    /// </summary>
    public double[] ToNonZeroDoubleArray()
    {
      try
      {
        if (m_bDisposed)
        {
          throw new ObjectDisposedException(GetType().Name);
        }
        if (IsNull)
        {
          throw new OracleNullValueException();
        }

        // Decoding is requested as Float64, and the returned Array is cast to double[].
        return (double[])OracleVectorImpl.GetSparseVectorValueArray(m_imageReader, VectorNumFormat.Float64);
      }
      catch (Exception e)
      {
        OracleException.HandleError(
          OracleTraceLevel.Public, OracleTraceTag.Error,
            OracleTraceClassName.OracleSparseVector, OracleTraceFuncName.ToNonZeroDoubleArray, e);
        throw;
      }

    }

    public override string ToString()
    {
      try
      {
        if (m_bDisposed)
        {
          throw new ObjectDisposedException(GetType().Name);
        }
        if (IsNull)
        {
          throw new OracleNullValueException();
        }

        // The text is whatever System.Text.Json produces from the reader object's public readable
        // properties.
        return JsonSerializer.Serialize(m_imageReader);
      }
      catch (Exception e)
      {
        OracleException.HandleError(
          OracleTraceLevel.Public, OracleTraceTag.Error,
            OracleTraceClassName.OracleSparseVector, OracleTraceFuncName.ToString, e);
        throw;
      }

    }

    public override void Dispose()
    {
      if (ProviderConfig.m_bTraceLevelPublic)
      {
        Trace.Write(OracleTraceLevel.Public,
                    OracleTraceTag.Entry,
                    OracleTraceClassName.OracleSparseVector,
                    OracleTraceFuncName.Dispose);
      }
      if (!m_bDisposed)
      {
        // A null instance returns here without setting m_bDisposed, so later calls still reach the
        // IsNull check rather than ObjectDisposedException; the shared Null instance also takes
        // this path.
        if (IsNull)
          return;

        // Releasing the reader and dropping the indices makes every later accessor fail on the
        // disposed check.
        if (m_imageReader != null)
        {
          m_imageReader.ReleaseResource();
          m_imageReader = null;
        }
        m_indices = null;

        m_bDisposed = true;
        // Finalization is suppressed because the reader's resources have already been released.
        GC.SuppressFinalize(this);
      }

      if (ProviderConfig.m_bTraceLevelPublic)
      {
        Trace.Write(OracleTraceLevel.Public,
                    OracleTraceTag.Exit,
                    OracleTraceClassName.OracleSparseVector,
                    OracleTraceFuncName.Dispose);
      }
    }
    #endregion

    #region IXmlSerializable Members

    void IXmlSerializable.ReadXml(XmlReader reader)
    {
      // The "null" attribute in the XML Schema instance namespace marks a null element; if it is
      // absent or false, the element text is parsed as a vector.
      string isNull = reader.GetAttribute("null", "http://www.w3.org/2001/XMLSchema-instance");
      if (isNull == null || !XmlConvert.ToBoolean(isNull))
      {
        try
        {
          string vectorString = reader.ReadElementString();
          // The current m_dorneNorType guides parsing; it is then replaced by the type that
          // matches the image's number format.
          m_imageReader = new VectorImageReader(OracleVectorImpl.GetVectorImage(m_dorneNorType, vectorString));

          m_dorneNorType = OracleVectorImpl.GetVectorDorneNorType(m_imageReader.ImageHeader.NumFormat);
          // As in the string constructor, an image whose header is not Sparse is rejected after
          // parsing.
          if (OracleVectorType.Sparse != m_imageReader.ImageHeader.VectorType)
          {
            throw new ArgumentException(nameof(vectorString));
          }

          m_indices = OracleVectorImpl.GetSparseVectorIndexArray(m_imageReader);
          m_bNotNull = true;
        }
        catch
        {
          // The reader is released and the exception rethrown without tracing, unlike the
          // constructors.
          if (m_imageReader != null)
          {
            m_imageReader.ReleaseResource();
            m_imageReader = null;
          }
          throw;
        }
      }
      else
        m_bNotNull = false;
    }

    #endregion

  }
}
