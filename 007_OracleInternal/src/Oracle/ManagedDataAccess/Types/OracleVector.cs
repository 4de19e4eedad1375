using System;
using System.Xml.Serialization;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;

namespace Oracle.ManagedDataAccess.Types
{
  /// <summary>
  /// Holds one vector value as an image reader plus its database type. An instance is null until a
  /// constructor or ReadXml builds a reader and sets m_bNotNull. Dispose releases the reader and
  /// makes the instance unusable.
  /// </summary>
  public class OracleVector : INullable, IDisposable, IXmlSerializable
  {
    #region VARIABLES
    // shared constant
    internal const short SHORT_ZERO = 0;
    /// <summary>
    /// Owned by this instance. Dispose and the failure paths release it and set it to null, so
    /// never share it with another instance.
    /// </summary>
    internal OracleInternal.Vector.VectorImageReader m_imageReader;
    // Does the value contain an OracleVector?
    protected bool m_bNotNull;
    // bool used to check if 
    // dispose has been called previously.
    internal bool m_bDisposed = false;
    // Oracle Database Vector type
    internal OracleDbType m_dorneNorType = OracleDbType.Vector;
    #endregion VARIABLES

    #region CONSTRUCTORS
    internal OracleVector()
    {

    }

    /// <summary>
    /// Keeps a clone rather than the caller's reader, so Dispose releases only this instance's
    /// copy. The database type is taken from the image's number format.
    /// </summary>
    internal OracleVector(OracleInternal.Vector.VectorImageReader vectorImageReader)
    {
      // Clone the vector image reader
      m_imageReader = vectorImageReader.Clone();
      // set the Oracle Database Type
      m_dorneNorType = OracleInternal.ServiceObjects.OracleVectorImpl.GetVectorDorneNorType(m_imageReader.ImageHeader.NumFormat);
      // Mark as not null
      m_bNotNull = true;
    }

    public OracleVector(short[] vectorValues)
    {
      try
      {
        // Check the parameters

        if (null == vectorValues)
        {
          // invalid argument exception
          throw new ArgumentNullException("vectorValues");
        }

        if (0 == vectorValues.Length)
        {
          // Don't set vectorString - it is a dense vector with zero dimensions
          return;
        }

        // Check for maximum dimension
        if (65535 < vectorValues.Length)
        {
          throw new OracleException(ResourceStringConstants.VECTOR_DIMENSION_INVALID, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesgWithErrCode(ResourceStringConstants.VECTOR_DIMENSION_INVALID), -1);
        }

        // Set before the image is built, because GetVectorImage reads m_dorneNorType as the target
        // type.
        m_dorneNorType = OracleDbType.Vector_Int8;

        // Load and validate the Vector
        try
        {
          // Get the Vector Image
          m_imageReader = new OracleInternal.Vector.VectorImageReader(OracleInternal.ServiceObjects.OracleVectorImpl.GetVectorImage(m_dorneNorType, OracleInternal.Vector.VectorNumFormat.Int8, vectorValues));
        }
        // If the build throws an OverflowException or another exception, 
        // throw an ArgumentOutOfRangeException 
        // or an ArgumentException.
        catch (OverflowException ex)
        {
          // either way, the parameters includes something that would cause
          // an overflow or underflow
          throw new ArgumentOutOfRangeException("vectorValues", ex);
        }
        // rethrow any exceptions after wrapping with ArgumentException
        catch (Exception ex)
        {
          // one of the arguments provided to an method is not valid.
          throw new ArgumentException("vectorValues", ex);
        }

        // mark the vector as not null
        m_bNotNull = true;

      }
      catch (Exception exCaught)
      {
        // Catch and rethrow all exceptions
        // For tracing and informative purposes only.
        OracleException.HandleError(OracleInternal.Common.OracleTraceLevel.Public,
                            OracleInternal.Common.OracleTraceTag.Error,
                            OracleInternal.Common.OracleTraceClassName.OracleVector,
                            OracleInternal.Common.OracleTraceFuncName.ctor,
                            exCaught,
                            null);
        // Rethrows with throw; so the caller gets the original exception and stack after
        // HandleError has traced it.
        throw;
      }
    }

    // OracleVector(float[] values) Constructor
    public OracleVector(float[] vectorValues)
    {
      try
      {
        // Check the parameters

        if (null == vectorValues)
        {
          // Invalid parameter
          throw new ArgumentNullException("vectorValues");
        }

        if (0 == vectorValues.Length)
        {
          // Dense vector with zero dimensions
          return;
        }

        // Check for maximum dimension
        if (65535 < vectorValues.Length)
        {
          throw new OracleException(ResourceStringConstants.VECTOR_DIMENSION_INVALID, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesgWithErrCode(ResourceStringConstants.VECTOR_DIMENSION_INVALID), -1);
        }

        m_dorneNorType = OracleDbType.Vector_Float32;

        // Load and validate the Vector
        try
        {
          // Get the Vector Image
          m_imageReader = new OracleInternal.Vector.VectorImageReader(OracleInternal.ServiceObjects.OracleVectorImpl.GetVectorImage(m_dorneNorType, OracleInternal.Vector.VectorNumFormat.Float32, vectorValues));
        }
        // rethrow any exceptions after wrapping with ArgumentException
        catch (Exception ex)
        {
          // one of the arguments provided to an method is not valid.
          throw new ArgumentException("vectorValues", ex);
        }

        // mark the vector as not null
        m_bNotNull = true;

      }
      catch (Exception exCaught)
      {
        // Catch and rethrow all exceptions
        // For tracing and informative purposes only.
        OracleException.HandleError(OracleInternal.Common.OracleTraceLevel.Public,
                            OracleInternal.Common.OracleTraceTag.Error,
                            OracleInternal.Common.OracleTraceClassName.OracleVector,
                            OracleInternal.Common.OracleTraceFuncName.ctor,
                            exCaught,
                            null);
        throw;
      }
    }

    public OracleVector(double[] vectorValues)
    {
      try
      {
        // Check the paramter
        if (null == vectorValues)
        {
          throw new ArgumentNullException("vectorValues");
        }

        if (0 == vectorValues.Length)
        {
          // Dense vector with zero dimensions
          return;
        }

        // Check for maximum dimension
        if (65535 < vectorValues.Length)
        {
          throw new OracleException(ResourceStringConstants.VECTOR_DIMENSION_INVALID, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesgWithErrCode(ResourceStringConstants.VECTOR_DIMENSION_INVALID), -1);
        }

        m_dorneNorType = OracleDbType.Vector_Float64;

        // Load and validate the Vector
        try
        {
          // Get the Vector Image
          m_imageReader = new OracleInternal.Vector.VectorImageReader(OracleInternal.ServiceObjects.OracleVectorImpl.GetVectorImage(m_dorneNorType, OracleInternal.Vector.VectorNumFormat.Float64, vectorValues));
        }
        // rethrow any exceptions after wrapping with ArgumentException
        catch (Exception ex)
        {
          // one of the arguments provided to an method is not valid.
          throw new ArgumentException("vectorValues", ex);
        }

        // mark the vector as not null
        m_bNotNull = true;

      }
      catch (Exception exCaught)
      {
        // Catch and rethrow all exceptions
        // For tracing and informative purposes only.
        OracleException.HandleError(OracleInternal.Common.OracleTraceLevel.Public,
                            OracleInternal.Common.OracleTraceTag.Error,
                            OracleInternal.Common.OracleTraceClassName.OracleVector,
                            OracleInternal.Common.OracleTraceFuncName.ctor,
                            exCaught,
                            null);
        throw;
      }
    }

    public OracleVector(byte[] vectorValues)
    {
      try
      {
        // Check the parameters

        if (null == vectorValues)
        {
          // Invalid parameter
          throw new ArgumentNullException("vectorValues");
        }

        if (0 == vectorValues.Length)
        {
          // Dense vector with zero dimensions
          return;
        }

        // Check for maximum dimension
        if (8191 < vectorValues.Length)
        {
          throw new OracleException(ResourceStringConstants.VECTOR_DIMENSION_INVALID, string.Empty, string.Empty, OracleStringResourceManager.GetErrorMesgWithErrCode(ResourceStringConstants.VECTOR_DIMENSION_INVALID), -1);
        }

        m_dorneNorType = OracleDbType.Vector_Binary;

        // Load and validate the Vector
        try
        {
          // Get the Vector Image
          m_imageReader = new OracleInternal.Vector.VectorImageReader(OracleInternal.ServiceObjects.OracleVectorImpl.GetVectorImage(m_dorneNorType, OracleInternal.Vector.VectorNumFormat.Binary, vectorValues));
        }
        // rethrow any exceptions after wrapping with ArgumentException
        catch (Exception ex)
        {
          // one of the arguments provided to an method is not valid.
          throw new ArgumentException("vectorValues", ex);
        }

        // mark the value as not null
        m_bNotNull = true;

      }
      catch (Exception exCaught)
      {
        // Catch and rethrow all exceptions
        // For tracing and informative purposes only.
        OracleException.HandleError(OracleInternal.Common.OracleTraceLevel.Public,
                            OracleInternal.Common.OracleTraceTag.Error,
                            OracleInternal.Common.OracleTraceClassName.OracleVector,
                            OracleInternal.Common.OracleTraceFuncName.ctor,
                            exCaught,
                            null);
        throw;
      }
    }

    public OracleVector(string vectorString, OracleDbType providerType)
    {
      try
      {
        // Check parameters

        // vectorString null?
        if (null == vectorString)
        {
          // Invalid argument
          throw new ArgumentNullException("vectorString");
        }

        // Check Database data type
        if (false == OracleInternal.ServiceObjects.OracleVectorImpl.IsVectorType(providerType))
        {
          // Not a vector type
          throw new ArgumentException("providerType");
        }

        // Check vector string is null or empty
        if (true == String.IsNullOrEmpty(vectorString))
        {
          // Dense vector with zero dimensions
          return;
        }

        // Load and validate the Vector
        try
        {
          // Get the Vector Image
          m_imageReader = new OracleInternal.Vector.VectorImageReader(OracleInternal.ServiceObjects.OracleVectorImpl.GetVectorImage(providerType, vectorString));
        }
        // rethrow any exceptions after wrapping with ArgumentException
        catch (Exception ex)
        {
          // one of the arguments provided to an method is not valid.
          throw new ArgumentException("vectorString", ex);
        }

        // Check vector type
        if (OracleVectorType.Dense != m_imageReader.ImageHeader.VectorType)
        {
          throw new ArgumentException("vectorString");
        }

        // Set Oracle Database Type
        m_dorneNorType = OracleInternal.ServiceObjects.OracleVectorImpl.GetVectorDorneNorType(m_imageReader.ImageHeader.NumFormat);
        // mark the value as not null
        m_bNotNull = true;
      }
      catch (Exception exCaught)
      {
        // Catch and rethrow all exceptions

        // Implicitly free the vector if it was created
        if (null != m_imageReader)
        {
          m_imageReader.ReleaseResource();
          m_imageReader = null;
        }

        // For tracing and informative purposes only.
        OracleException.HandleError(OracleInternal.Common.OracleTraceLevel.Public,
                            OracleInternal.Common.OracleTraceTag.Error,
                            OracleInternal.Common.OracleTraceClassName.OracleVector,
                            OracleInternal.Common.OracleTraceFuncName.ctor,
                            exCaught,
                            null);
        throw;
      }
    }

    /// <summary>
    /// Uses the generic Vector type, so the number format is whatever the text parses to.
    /// </summary>
    public OracleVector(string vectorString)
    : this(vectorString, OracleDbType.Vector)
    {
      // This calls constructor OracleVector(string vectorString, OracleDbType providerType)
    }
    #endregion CONSTRUCTORS

    #region PROPERTIES
    public long Dimensions
    {
      get
      {
        // The disposed check must stay before the null check. Dispose sets m_imageReader to null,
        // which alone would make IsNull true and hide ObjectDisposedException behind
        // OracleNullValueException.
        if (true == m_bDisposed)
        {
          throw new ObjectDisposedException(GetType().Name);
        }

        if (true == IsNull)
        {
          throw new OracleNullValueException();
        }

        return m_imageReader.ImageHeader.Dimension;
      }
    }

    public OracleVectorType VectorType
    {
      get
      {
        if (true == m_bDisposed)
        {
          throw new ObjectDisposedException(GetType().Name);
        }

        if (true == IsNull)
        {
          throw new OracleNullValueException();
        }

        return m_imageReader.ImageHeader.VectorType;
      }
    }

    /// <summary>
    /// Native Oracle Vector type stored in this OracleVector
    /// </summary>
    public OracleDbType ProviderType
    {
      get
      {
        if (true == m_bDisposed)
        {
          throw new ObjectDisposedException(GetType().Name);
        }

        if (true == IsNull)
        {
          throw new OracleNullValueException();
        }

        return m_dorneNorType;
      }
    }

    public bool IsNull
    {
      get
      {
        // Both conditions count as null. An empty input array or empty string returns from the
        // constructor before m_bNotNull is set, so such a value reports IsNull true, and every
        // getter throws OracleNullValueException for it.
        return !m_bNotNull || (null == m_imageReader);
      }
    }

    /// <summary>
    /// Array of vector values held by this <see cref="OracleVector"/>
    /// <para>For vectors with INT8 vector values, you may find the <see cref="OracleVector.ToByteArray()"/>
    /// or <see cref="OracleVector.ToInt16Array()"/> methods more convenient.</para>
    /// <para>For vectors with FLOAT32 vector values, you may find the <see cref="OracleVector.ToFloatArray()"/>
    /// method more convenient</para>
    /// <para>For vectors with FLOAT64 vector values, you may find the <see cref="OracleVector.ToDoubleArray()"/>
    /// method more convenient</para>
    /// <para>For vectors with BINARY vector values, you may find the <see cref="OracleVector.ToByteArray()"/> method 
    /// more convenient</para>
    /// </summary>
    /// <returns>
    /// an array of vector values held by this <see cref="OracleVector"/>
    /// <para>Use pattern matching technique to retrieve the value array as the type that
    /// matches the contained in <see cref="OracleVector.Value"/>.
    /// </para></returns>
    /// <example>
    /// For an <see cref="OracleVector"/> instance named v1 with INT8, 
    /// which stores an array of 8-bit signed integer values:
    /// <code>
    /// switch (v1.Value)
    /// </code>
    /// </example>
    public Array Value
    {
      get
      {
        if (true == m_bDisposed)
        {
          throw new ObjectDisposedException(GetType().Name);
        }

        if (true == IsNull)
        {
          throw new OracleNullValueException();
        }

        // Returns the array in the vector's own number format, so the element type differs between
        // Int8, Float32, Float64 and Binary vectors.
        return OracleInternal.ServiceObjects.OracleVectorImpl.GetVectorArray(m_imageReader, m_imageReader.ImageHeader.NumFormat);
      }
    }

    public virtual object this[long index]
    {
      get
      {
        if (true == m_bDisposed)
        {
          throw new ObjectDisposedException(GetType().Name);
        }

        if (true == IsNull)
        {
          throw new OracleNullValueException();
        }

        // Each access goes through Value and so asks for the whole array again. Loop over Value
        // once instead of indexing repeatedly.
        return Value.GetValue(index);
      }
    }
    #endregion PROPERTIES

    #region METHODS
    public Int16[] ToInt16Array()
    {
      try
      {
        if (true == m_bDisposed)
        {
          throw new ObjectDisposedException(GetType().Name);
        }

        if (true == IsNull)
        {
          throw new OracleNullValueException();
        }

        // The requested format is passed explicitly. The cast assumes GetVectorArray returns
        // short[] for Int8, matching the short[] constructor.
        return (short[])(OracleInternal.ServiceObjects.OracleVectorImpl.GetVectorArray(m_imageReader, OracleInternal.Vector.VectorNumFormat.Int8));
      }
      catch (Exception exCaught)
      {
        // For tracing and informative purposes only.
        OracleException.HandleError(OracleInternal.Common.OracleTraceLevel.Public,
                            OracleInternal.Common.OracleTraceTag.Error,
                            OracleInternal.Common.OracleTraceClassName.OracleVector,
                            OracleInternal.Common.OracleTraceFuncName.ToInt16Array,
                            exCaught,
                            null);
        throw;
      }
    }

    public float[] ToFloatArray()
    {
      try
      {
        if (true == m_bDisposed)
        {
          throw new ObjectDisposedException(GetType().Name);
        }

        if (true == IsNull)
        {
          throw new OracleNullValueException();
        }

        return (float[])(OracleInternal.ServiceObjects.OracleVectorImpl.GetVectorArray(m_imageReader, OracleInternal.Vector.VectorNumFormat.Float32));
      }
      catch (Exception exCaught)
      {
        // For tracing and informative purposes only.
        OracleException.HandleError(OracleInternal.Common.OracleTraceLevel.Public,
                            OracleInternal.Common.OracleTraceTag.Error,
                            OracleInternal.Common.OracleTraceClassName.OracleVector,
                            OracleInternal.Common.OracleTraceFuncName.ToFloatArray,
                            exCaught,
                            null);
        throw;
      }
    }

    public double[] ToDoubleArray()
    {
      try
      {
        if (true == m_bDisposed)
        {
          throw new ObjectDisposedException(GetType().Name);
        }

        if (true == IsNull)
        {

          throw new OracleNullValueException();
        }

        return (double[])(OracleInternal.ServiceObjects.OracleVectorImpl.GetVectorArray(m_imageReader, OracleInternal.Vector.VectorNumFormat.Float64));
      }
      catch (Exception exCaught)
      {
        // For tracing and informative purposes only.
        OracleException.HandleError(OracleInternal.Common.OracleTraceLevel.Public,
                            OracleInternal.Common.OracleTraceTag.Error,
                            OracleInternal.Common.OracleTraceClassName.OracleVector,
                            OracleInternal.Common.OracleTraceFuncName.ToDoubleArray,
                            exCaught,
                            null);
        throw;
      }
    }

    public byte[] ToByteArray()
    {
      try
      {
        if (true == m_bDisposed)
        {
          throw new ObjectDisposedException(GetType().Name);
        }

        if (true == IsNull)
        {
          throw new OracleNullValueException();
        }

        return (byte[])(OracleInternal.ServiceObjects.OracleVectorImpl.GetVectorArray(m_imageReader, OracleInternal.Vector.VectorNumFormat.Binary));
      }
      catch (Exception exCaught)
      {
        // For tracing and informative purposes only.
        OracleException.HandleError(OracleInternal.Common.OracleTraceLevel.Public,
                            OracleInternal.Common.OracleTraceTag.Error,
                            OracleInternal.Common.OracleTraceClassName.OracleVector,
                            OracleInternal.Common.OracleTraceFuncName.ctor,
                            exCaught,
                            null);
        throw;
      }
    }

    public override string ToString()
    {
      try
      {
        if (true == m_bDisposed)
        {
          throw new ObjectDisposedException(GetType().Name);
        }

        if (true == IsNull)
        {
          throw new OracleNullValueException();
        }

        // Dense vectors serialize the reader itself. Other vector types serialize their value
        // array.
        if (OracleVectorType.Dense == VectorType)
        {
          // Return string that is readable by Oracle Database
          return System.Text.Json.JsonSerializer.Serialize<OracleInternal.Vector.VectorImageReader>(m_imageReader);
        }
        else
        {
          // Return string that is readable by Oracle Database
          return System.Text.Json.JsonSerializer.Serialize<Array>(OracleInternal.ServiceObjects.OracleVectorImpl.GetVectorArray(m_imageReader, m_imageReader.ImageHeader.NumFormat));
        }
      }
      catch (Exception exCaught)
      {
        // For tracing and informative purposes only.
        OracleException.HandleError(OracleInternal.Common.OracleTraceLevel.Public,
                            OracleInternal.Common.OracleTraceTag.Error,
                            OracleInternal.Common.OracleTraceClassName.OracleVector,
                            OracleInternal.Common.OracleTraceFuncName.ToString,
                            exCaught,
                            null);
        throw;
      }
    }

    /// <summary>
    /// A null instance returns before m_bDisposed is set, so later access still throws
    /// OracleNullValueException, not ObjectDisposedException. A second call on a disposed instance
    /// does nothing but trace.
    /// </summary>
    public virtual void Dispose()
    {
      // Trace the invocation of the Dispose method
      if (OracleInternal.Common.ProviderConfig.m_bTraceLevelPublic == true)
      {
        OracleInternal.Common.Trace.Write(
        OracleInternal.Common.OracleTraceLevel.Public,
        OracleInternal.Common.OracleTraceTag.Entry,
        OracleInternal.Common.OracleTraceClassName.OracleVector,
        OracleInternal.Common.OracleTraceFuncName.Dispose);
      }

      // If not already disposed
      if (false == m_bDisposed)
      {
        // Check for Null
        if (true == IsNull)
        {
          // Exit as the value is Null
          return;
        }

        // Implicitly free the vector if it was created
        if (null != m_imageReader)
        {
          m_imageReader.ReleaseResource();
          m_imageReader = null;
        }

        // Set the disposed flag.
        m_bDisposed = true;

        // Suppress finalization
        GC.SuppressFinalize(this);
      }

      // Trace the invocation of the Dispose method
      if (OracleInternal.Common.ProviderConfig.m_bTraceLevelPublic == true)
      {
        OracleInternal.Common.Trace.Write(
        OracleInternal.Common.OracleTraceLevel.Public,
        OracleInternal.Common.OracleTraceTag.Exit,
        OracleInternal.Common.OracleTraceClassName.OracleVector,
        OracleInternal.Common.OracleTraceFuncName.Dispose);
      }

    }

    public static System.Xml.XmlQualifiedName GetXsdType(System.Xml.Schema.XmlSchemaSet schemaSet)
    {
      // Declares the XML content as xsd:string, matching the text that WriteXml writes with
      // ToString.
      return new System.Xml.XmlQualifiedName("string", "http://www.w3.org/2001/XMLSchema");
    }

    System.Xml.Schema.XmlSchema System.Xml.Serialization.IXmlSerializable.GetSchema() { return null; }

    void System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader reader)
    {
      // A null value is written as xsi:null="true" by WriteXml, and that same attribute is read
      // back here.
      string nulls = reader.GetAttribute("null", "http://www.w3.org/2001/XMLSchema-instance");

      if (nulls != null && System.Xml.XmlConvert.ToBoolean(nulls))
      {
        // value is null
        m_bNotNull = false;
      }
      else
      {
        try
        {
          // value not null, get the string
          string vectorString = reader.ReadElementString();
          // Parses with the current m_dorneNorType, which is Vector unless already set. The next line
          // then replaces it with the type from the parsed format.
          m_imageReader = new OracleInternal.Vector.VectorImageReader(OracleInternal.ServiceObjects.OracleVectorImpl.GetVectorImage(m_dorneNorType, vectorString));
          m_dorneNorType = OracleInternal.ServiceObjects.OracleVectorImpl.GetVectorDorneNorType(m_imageReader.ImageHeader.NumFormat);
          // Type shouldn't be sparse
          if (OracleVectorType.Dense != m_imageReader.ImageHeader.VectorType)
          {
            throw new ArgumentException("vectorString");
          }

          m_bNotNull = true;
        }
        catch
        {
          // Releases a partly built reader, so a failed read leaves the instance null with no
          // resource held.
          if (m_imageReader != null)
          {
            m_imageReader.ReleaseResource();
            m_imageReader = null;
          }
          throw;
        }
      }
    }

    void System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter writer)
    {
      // Tests only the flag, not IsNull. ToString still throws if the reader is gone.
      if (true == m_bNotNull)
      {
        writer.WriteString(ToString());
      }
      else
      {
        writer.WriteAttributeString("xsi", "null", "http://www.w3.org/2001/XMLSchema-instance", "true");
      }
    }

    public static OracleVector Convert(OracleVector oracleVector, OracleDbType oracleDbType, OracleVectorType oracleVectorType)
    {
      // The image is built before the switch, so an unsupported target type may fail inside
      // GetVectorImage before reaching the default case.
      OracleInternal.Vector.VectorImageReader oracleImageReader = new OracleInternal.Vector.VectorImageReader(OracleInternal.ServiceObjects.OracleVectorImpl.GetVectorImage(oracleDbType, oracleVectorType, oracleVector));

      switch (oracleVectorType)
      {
        // Dense gives a plain OracleVector and Sparse gives OracleSparseVector. The result is a
        // new instance that the caller must dispose separately.
        case OracleVectorType.Dense:
          OracleVector denseVector = new OracleVector(oracleImageReader);
          oracleImageReader.ReleaseResource();
          return denseVector;
        case OracleVectorType.Sparse:
          OracleSparseVector sparseVector = new OracleSparseVector(oracleImageReader);
          oracleImageReader.ReleaseResource();
          return sparseVector;
        default:
          throw new ArgumentException("Invalid OracleVectorType.", "oracleVectorType");
      }
    }

    public OracleVector Convert(OracleDbType oracleDbType, OracleVectorType oracleVectorType)
    {
      // Same conversion as the static overload, with this instance as the source.
      OracleInternal.Vector.VectorImageReader oracleImageReader = new OracleInternal.Vector.VectorImageReader(OracleInternal.ServiceObjects.OracleVectorImpl.GetVectorImage(oracleDbType, oracleVectorType, this));

      switch (oracleVectorType)
      {
        case OracleVectorType.Dense:
          OracleVector denseVector = new OracleVector(oracleImageReader);
          oracleImageReader.ReleaseResource();
          return denseVector;
        case OracleVectorType.Sparse:
          OracleSparseVector sparseVector = new OracleSparseVector(oracleImageReader);
          oracleImageReader.ReleaseResource();
          return sparseVector;
        default:
          throw new ArgumentException("Invalid OracleVectorType.", "oracleVectorType");
      }
    }

    #endregion METHODS

    #region STATICS
    // Static null value: an OracleVector instance marked as null.
    public static readonly OracleVector Null = new OracleVector();

    #endregion STATICS
  }
}
