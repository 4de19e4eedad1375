/*
 * Answers Visual Studio data-object concept queries (user data type text, provider type, DbType,
 * framework type and length) for Oracle types. MapValuesToConcept picks a handler by concept name,
 * and each handler checks values[0] to choose between the regular-type path and the
 * user-defined-type path. Regular types are looked up by name in a static case-insensitive table,
 * falling back to a VARCHAR2 entry. On the user-defined path, most handlers first query the open
 * connection for the type code and write it into values[1]. They then look that code up in a
 * second table that falls back to OBJECT. The static tables are built once and shared by all
 * instances, while the handler map belongs to each instance.
 */
using System;
using System.Data;
using System.Collections.Generic;

using Microsoft.VisualStudio.Data;

using Oracle.DataAccess.Client;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
  /// <summary>
  /// Implements methods for mapping Oracle types information to the Visual Studio ADO.NET Entity Framework Designer concepts
  /// </summary>
  public class OracleObjectTypeConceptMapper : DataObjectConceptMapper
  {
    /// <summary>
    /// Marker compared case-insensitively with values[0]; a match sends every handler down the
    /// user-defined-type path instead of the regular-type path.
    /// </summary>
    public const string s_vUDTTypeName = "USERDEFINEDTYPE";

    #region Data

    /// <summary>
    /// Concept name to handler, filled by the instance constructor; keys compare
    /// case-insensitively, so "length" and "Length" reach the same handler.
    /// </summary>
    protected Dictionary<string, ConceptMappingDelegate> m_vConceptTypeMapping;
    /// <summary>
    /// Keyed by Oracle type name, ignoring case; each entry carries the provider type, framework
    /// type name, DbType and format strings for one type.
    /// </summary>
    protected static Dictionary<string, OracleTypeConceptInformation> s_vTypeConceptInformationDictionary;
    /// <summary>
    /// Keyed by the type code that GetUDTTypeInfo reads from the database, e.g. OBJECT or VARRAY,
    /// rather than by the user's own type name.
    /// </summary>
    protected static Dictionary<string, OracleTypeConceptInformation> s_vUDTTypeConceptInformationDictionary;
    /// <summary>
    /// Returned by GetOracleTypeConceptInformation for any name missing from the regular table, so
    /// unknown types are reported as VARCHAR2.
    /// </summary>
    protected static OracleTypeConceptInformation s_vDefaultTypeConceptInformation;
    /// <summary>
    /// Returned by GetUDTOracleTypeConceptInformation for any type code missing from the
    /// user-defined table.
    /// </summary>
    protected static OracleTypeConceptInformation s_vUDTDefaultTypeConceptInformation;
    /// <summary>
    /// Sizes substituted by ConceptMapping_Length when the reported length is 0; types without a
    /// key here keep 0.
    /// </summary>
    protected static Dictionary<string, Int32> s_vDefaultSizeDictionary;

    #endregion Data

    #region Initialization

    /// <summary>
    /// Runs once before first use of the class. Dictionary.Add throws on a repeated key under the
    /// case-insensitive comparer, so adding a name twice here would make the type fail to
    /// initialize.
    /// </summary>
    static OracleObjectTypeConceptMapper()
    {
      s_vTypeConceptInformationDictionary = new Dictionary<string, OracleTypeConceptInformation>(40, StringComparer.InvariantCultureIgnoreCase);
      s_vUDTTypeConceptInformationDictionary = new Dictionary<string, OracleTypeConceptInformation>(4, StringComparer.InvariantCultureIgnoreCase);
      // Format strings are used with String.Format; index 0 is the bare name, and later entries
      // take placeholder arguments. The regular path in this class reads only index 0.
      s_vDefaultTypeConceptInformation = new OracleTypeConceptInformation("VARCHAR2", OracleDbType.Varchar2, typeof(String).ToString(), new String[] { "VARCHAR2", "VARCHAR2({0})" }, DbType.String);
      s_vUDTDefaultTypeConceptInformation = new OracleTypeConceptInformation("OBJECT", OracleDbType.Object, typeof(Object).ToString(), new String[] { "OBJECT" }, DbType.Object);
      s_vDefaultSizeDictionary = new Dictionary<string, Int32>(12, StringComparer.InvariantCultureIgnoreCase);

      // Regular types
      s_vTypeConceptInformationDictionary.Add("BFILE", new OracleTypeConceptInformation("BFILE", OracleDbType.BFile, typeof(Byte[]).ToString(), new String[] { "BFILE" }, DbType.Binary));
      s_vTypeConceptInformationDictionary.Add("BINARY_DOUBLE", new OracleTypeConceptInformation("BINARY_DOUBLE", OracleDbType.BinaryDouble, typeof(Double).ToString(), new String[] { "BINARY_DOUBLE" }, DbType.Double));
      s_vTypeConceptInformationDictionary.Add("BINARY_FLOAT", new OracleTypeConceptInformation("BINARY_FLOAT", OracleDbType.BinaryFloat, typeof(Single).ToString(), new String[] { "BINARY_FLOAT" }, DbType.Single));
      s_vTypeConceptInformationDictionary.Add("BINARY_INTEGER", new OracleTypeConceptInformation("BINARY_INTEGER", OracleDbType.Int32, typeof(Int32).ToString(), new String[] { "BINARY_INTEGER" }, DbType.Int32));
      s_vTypeConceptInformationDictionary.Add("BLOB", new OracleTypeConceptInformation("BLOB", OracleDbType.Blob, typeof(Byte[]).ToString(), new String[] { "BLOB" }, DbType.Binary));
      // Provider type and framework type are stored independently per entry, so they need not
      // agree; here the provider type is Int32 while the framework type is Boolean.
      s_vTypeConceptInformationDictionary.Add("BOOLEAN", new OracleTypeConceptInformation("BOOLEAN", OracleDbType.Int32, typeof(Boolean).ToString(), new String[] { "BOOLEAN" }, DbType.Boolean));
      s_vTypeConceptInformationDictionary.Add("BYTE", new OracleTypeConceptInformation("BYTE", OracleDbType.Byte, typeof(Byte).ToString(), new String[] { "BYTE" }, DbType.Byte));
      s_vTypeConceptInformationDictionary.Add("CHAR", new OracleTypeConceptInformation("CHAR", OracleDbType.Char, typeof(String).ToString(), new String[] { "CHAR", "CHAR({0})" }, DbType.StringFixedLength));
      s_vTypeConceptInformationDictionary.Add("CHARACTER", new OracleTypeConceptInformation("CHARACTER", OracleDbType.Char, typeof(String).ToString(), new String[] { "CHARACTER", "CHARACTER({0})" }, DbType.StringFixedLength));
      s_vTypeConceptInformationDictionary.Add("CLOB", new OracleTypeConceptInformation("CLOB", OracleDbType.Clob, typeof(String).ToString(), new String[] { "CLOB" }, DbType.String));
      s_vTypeConceptInformationDictionary.Add("DATE", new OracleTypeConceptInformation("DATE", OracleDbType.Date, typeof(DateTime).ToString(), new String[] { "DATE" }, DbType.DateTime));
      s_vTypeConceptInformationDictionary.Add("DEC", new OracleTypeConceptInformation("DEC", OracleDbType.Decimal, typeof(Decimal).ToString(), new String[] { "DEC" }, DbType.Decimal));
      s_vTypeConceptInformationDictionary.Add("DECIMAL", new OracleTypeConceptInformation("DECIMAL", OracleDbType.Decimal, typeof(Decimal).ToString(), new String[] { "DECIMAL" }, DbType.Decimal));
      // These numeric aliases are all stored with Decimal as provider, framework and DbType, the
      // same as NUMBER.
      s_vTypeConceptInformationDictionary.Add("DOUBLE PRECISION", new OracleTypeConceptInformation("DOUBLE PRECISION", OracleDbType.Decimal, typeof(Decimal).ToString(), new String[] { "DOUBLE PRECISION" }, DbType.Decimal));
      s_vTypeConceptInformationDictionary.Add("FLOAT", new OracleTypeConceptInformation("FLOAT", OracleDbType.Decimal, typeof(Decimal).ToString(), new String[] { "FLOAT" }, DbType.Decimal));
      s_vTypeConceptInformationDictionary.Add("INT", new OracleTypeConceptInformation("INT", OracleDbType.Decimal, typeof(Decimal).ToString(), new String[] { "INT" }, DbType.Decimal));
      s_vTypeConceptInformationDictionary.Add("INTEGER", new OracleTypeConceptInformation("INTEGER", OracleDbType.Decimal, typeof(Decimal).ToString(), new String[] { "INTEGER" }, DbType.Decimal));
      // Three formats with zero, one and two placeholders, e.g. the third with 2 and 6 formats as
      // "INTERVAL DAY (2) TO SECOND (6)".
      s_vTypeConceptInformationDictionary.Add("INTERVAL DAY TO SECOND", new OracleTypeConceptInformation("INTERVAL DAY TO SECOND", OracleDbType.IntervalDS, typeof(TimeSpan).ToString(), new String[] { "INTERVAL DAY TO SECOND", "INTERVAL DAY ({0}) TO SECOND", "INTERVAL DAY ({0}) TO SECOND ({1})" }, DbType.Int64));
      s_vTypeConceptInformationDictionary.Add("INTERVAL YEAR TO MONTH", new OracleTypeConceptInformation("INTERVAL YEAR TO MONTH", OracleDbType.IntervalYM, typeof(Int64).ToString(), new String[] { "INTERVAL YEAR TO MONTH", "INTERVAL YEAR ({0}) TO MONTH" }, DbType.Int64));
      s_vTypeConceptInformationDictionary.Add("LONG", new OracleTypeConceptInformation("LONG", OracleDbType.Long, typeof(String).ToString(), new String[] { "LONG" }, DbType.String));
      s_vTypeConceptInformationDictionary.Add("LONG RAW", new OracleTypeConceptInformation("LONG RAW", OracleDbType.LongRaw, typeof(Byte[]).ToString(), new String[] { "LONG RAW" }, DbType.Binary));
      s_vTypeConceptInformationDictionary.Add("NATURAL", new OracleTypeConceptInformation("NATURAL", OracleDbType.Int32, typeof(Int32).ToString(), new String[] { "NATURAL" }, DbType.Int32));
      s_vTypeConceptInformationDictionary.Add("NATURALN", new OracleTypeConceptInformation("NATURALN", OracleDbType.Int32, typeof(Int32).ToString(), new String[] { "NATURALN" }, DbType.Int32));
      s_vTypeConceptInformationDictionary.Add("NCHAR", new OracleTypeConceptInformation("NCHAR", OracleDbType.NChar, typeof(String).ToString(), new String[] { "NCHAR", "NCHAR({0})" }, DbType.StringFixedLength));
      s_vTypeConceptInformationDictionary.Add("NCLOB", new OracleTypeConceptInformation("NCLOB", OracleDbType.NClob, typeof(String).ToString(), new String[] { "NCLOB" }, DbType.String));
      // With arguments 10 and 2 the third format gives "NUMBER(10,2)"; the first, which the
      // regular path returns, stays "NUMBER".
      s_vTypeConceptInformationDictionary.Add("NUMBER", new OracleTypeConceptInformation("NUMBER", OracleDbType.Decimal, typeof(Decimal).ToString(), new String[] { "NUMBER", "NUMBER({0})", "NUMBER({0},{1})" }, DbType.Decimal));
      s_vTypeConceptInformationDictionary.Add("NUMERIC", new OracleTypeConceptInformation("NUMERIC", OracleDbType.Decimal, typeof(Decimal).ToString(), new String[] { "NUMERIC" }, DbType.Decimal));
      s_vTypeConceptInformationDictionary.Add("NVARCHAR2", new OracleTypeConceptInformation("NVARCHAR2", OracleDbType.NVarchar2, typeof(String).ToString(), new String[] { "NVARCHAR2", "NVARCHAR2({0})" }, DbType.String));
      s_vTypeConceptInformationDictionary.Add("POSITIVE", new OracleTypeConceptInformation("POSITIVE", OracleDbType.Int32, typeof(Int32).ToString(), new String[] { "POSITIVE" }, DbType.Int32));
      s_vTypeConceptInformationDictionary.Add("PLS_INTEGER", new OracleTypeConceptInformation("PLS_INTEGER", OracleDbType.Int32, typeof(Int32).ToString(), new String[] { "PLS_INTEGER" }, DbType.Int32));
      s_vTypeConceptInformationDictionary.Add("POSITIVEN", new OracleTypeConceptInformation("POSITIVEN", OracleDbType.Int32, typeof(Int32).ToString(), new String[] { "POSITIVEN" }, DbType.Int32));
      s_vTypeConceptInformationDictionary.Add("RAW", new OracleTypeConceptInformation("RAW", OracleDbType.Raw, typeof(Byte[]).ToString(), new String[] { "RAW" }, DbType.Binary));
      s_vTypeConceptInformationDictionary.Add("REAL", new OracleTypeConceptInformation("REAL", OracleDbType.Decimal, typeof(Decimal).ToString(), new String[] { "REAL" }, DbType.Decimal));
      // A regular-table REF entry exists alongside the user-defined REF below; they live in
      // different dictionaries, so the repeated key does not clash.
      s_vTypeConceptInformationDictionary.Add("REF CURSOR", new OracleTypeConceptInformation("REF CURSOR", OracleDbType.RefCursor, typeof(Object).ToString(), new String[] { "REF CURSOR" }, DbType.Object));
      s_vTypeConceptInformationDictionary.Add("ROWID", new OracleTypeConceptInformation("ROWID", OracleDbType.Varchar2, typeof(String).ToString(), new String[] { "ROWID" }, DbType.String));
      s_vTypeConceptInformationDictionary.Add("SIGNTYPE", new OracleTypeConceptInformation("SIGNTYPE", OracleDbType.Int32, typeof(Int32).ToString(), new String[] { "SIGNTYPE" }, DbType.Int32));
      s_vTypeConceptInformationDictionary.Add("SMALLINT", new OracleTypeConceptInformation("SMALLINT", OracleDbType.Int32, typeof(Int32).ToString(), new String[] { "SMALLINT" }, DbType.Int32));
      s_vTypeConceptInformationDictionary.Add("STRING", new OracleTypeConceptInformation("STRING", OracleDbType.Varchar2, typeof(String).ToString(), new String[] { "STRING", "STRING({0})" }, DbType.String));
      s_vTypeConceptInformationDictionary.Add("TIMESTAMP", new OracleTypeConceptInformation("TIMESTAMP", OracleDbType.TimeStamp, typeof(DateTime).ToString(), new String[] { "TIMESTAMP", "TIMESTAMP({0})" }, DbType.DateTime));
      s_vTypeConceptInformationDictionary.Add("TIMESTAMP WITH LOCAL TIME ZONE", new OracleTypeConceptInformation("TIMESTAMP WITH LOCAL TIME ZONE", OracleDbType.TimeStampLTZ, typeof(DateTime).ToString(), new String[] { "TIMESTAMP WITH LOCAL TIME ZONE", "TIMESTAMP ({0}) WITH LOCAL TIME ZONE" }, DbType.DateTime));
      s_vTypeConceptInformationDictionary.Add("TIMESTAMP WITH TIME ZONE", new OracleTypeConceptInformation("TIMESTAMP WITH TIME ZONE", OracleDbType.TimeStampTZ, typeof(DateTime).ToString(), new String[] { "TIMESTAMP WITH TIME ZONE", "TIMESTAMP ({0}) WITH TIME ZONE" }, DbType.DateTime));
      s_vTypeConceptInformationDictionary.Add("VARCHAR2", new OracleTypeConceptInformation("VARCHAR2", OracleDbType.Varchar2, typeof(String).ToString(), new String[] { "VARCHAR2", "VARCHAR2({0})" }, DbType.String));
      s_vTypeConceptInformationDictionary.Add("VARCHAR", new OracleTypeConceptInformation("VARCHAR", OracleDbType.Varchar2, typeof(String).ToString(), new String[] { "VARCHAR", "VARCHAR({0})" }, DbType.String));
      s_vTypeConceptInformationDictionary.Add("UROWID", new OracleTypeConceptInformation("UROWID", OracleDbType.Varchar2, typeof(String).ToString(), new String[] { "UROWID" }, DbType.String));
      s_vTypeConceptInformationDictionary.Add("XMLTYPE", new OracleTypeConceptInformation("XMLTYPE", OracleDbType.XmlType, typeof(String).ToString(), new String[] { "XMLTYPE", "XMLTYPE({0})" }, DbType.Xml));

      // User defined types
      s_vTypeConceptInformationDictionary.Add("REF", new OracleTypeConceptInformation("REF", OracleDbType.Ref, typeof(Object).ToString(), new String[] { "REF" }, DbType.Object));
      // The key is NESTEDTABLE but the stored type name is TABLE; lookups match the key only. The
      // "{0}" and "{0}.{1}" formats take the type name alone or the owner and name.
      s_vUDTTypeConceptInformationDictionary.Add("NESTEDTABLE", new OracleTypeConceptInformation("TABLE", OracleDbType.Array, typeof(Object).ToString(), new String[] { "{0}", "{0}.{1}" }, DbType.Object));
      s_vUDTTypeConceptInformationDictionary.Add("OBJECT", new OracleTypeConceptInformation("OBJECT", OracleDbType.Object, typeof(Object).ToString(), new String[] { "{0}", "{0}.{1}" }, DbType.Object));
      // Both formats are literal text, so a REF always renders as "REF" whether or not an owner is
      // given.
      s_vUDTTypeConceptInformationDictionary.Add("REF", new OracleTypeConceptInformation("REF", OracleDbType.Ref, typeof(Object).ToString(), new String[] { "REF", "REF" }, DbType.Object));
      s_vUDTTypeConceptInformationDictionary.Add("VARRAY", new OracleTypeConceptInformation("VARRAY", OracleDbType.Array, typeof(Object).ToString(), new String[] { "{0}", "{0}.{1}" }, DbType.Object));

      // Only the twelve types listed get a default size; a DATE with length 0, for example, still
      // reports 0.
      s_vDefaultSizeDictionary.Add("BFILE", 65536);
      s_vDefaultSizeDictionary.Add("BLOB", 65536);
      s_vDefaultSizeDictionary.Add("CLOB", 65536);
      s_vDefaultSizeDictionary.Add("CHAR", 32768);
      s_vDefaultSizeDictionary.Add("LONG", 32768);
      s_vDefaultSizeDictionary.Add("LONG RAW", 65536);
      s_vDefaultSizeDictionary.Add("NCHAR", 32768);
      s_vDefaultSizeDictionary.Add("NCLOB", 32768);
      s_vDefaultSizeDictionary.Add("NVARCHAR2", 32768);
      s_vDefaultSizeDictionary.Add("RAW", 65536);
      s_vDefaultSizeDictionary.Add("VARCHAR2", 32768);
      s_vDefaultSizeDictionary.Add("XMLTYPE", 32768);
    }

    /// <summary>
    /// Registers the five concepts this mapper answers. Each handler is virtual, so a derived class
    /// can change one concept's result by overriding it without touching this map.
    /// </summary>
    public OracleObjectTypeConceptMapper()
    {
      m_vConceptTypeMapping = new Dictionary<string, ConceptMappingDelegate>(5, StringComparer.InvariantCultureIgnoreCase);

      m_vConceptTypeMapping.Add("UserDataType", new ConceptMappingDelegate(ConceptMapping_UserDataType));
      m_vConceptTypeMapping.Add("ProviderDataType", new ConceptMappingDelegate(ConceptMapping_ProviderDataType));
      m_vConceptTypeMapping.Add("ProviderDbType", new ConceptMappingDelegate(ConceptMapping_ProviderDbType));
      m_vConceptTypeMapping.Add("FrameworkDataType", new ConceptMappingDelegate(ConceptMapping_FrameworkDataType));
      m_vConceptTypeMapping.Add("Length", new ConceptMappingDelegate(ConceptMapping_Length));
    }

    #endregion Initialization

    #region Properties

    /// <summary>
    /// Any exception, whether an unknown concept name or a failure inside the chosen handler (bad
    /// array index, failed cast, failed database query), is replaced with NotImplementedException
    /// naming the concept. The original exception is discarded.
    /// </summary>
    public override object MapValuesToConcept(string typeName, string conceptName, object[] values)
    {
      ConceptMappingDelegate vConceptMappingDelegate;

      try
      {
        vConceptMappingDelegate = m_vConceptTypeMapping[conceptName];
        return vConceptMappingDelegate(typeName, values);
      }
      catch 
      {
        throw new NotImplementedException(String.Format("There is no mapping for the \"{0}\" concept", conceptName));
      }
    }

    #endregion Properties

    #region Supporting Methods

    /// <summary>
    /// A missing name, and a null name (the indexer throws for a null key), both end in the catch,
    /// so callers always get an entry, VARCHAR2 at worst.
    /// </summary>
    public static OracleTypeConceptInformation GetOracleTypeConceptInformation(String type)
    {
      try
      {
        return s_vTypeConceptInformationDictionary[type];
      }
      catch
      {
      }

      return s_vDefaultTypeConceptInformation;
    }

    /// <summary>
    /// Same lookup as GetOracleTypeConceptInformation, but a miss returns null so the caller can
    /// tell an unknown type from a known one.
    /// </summary>
    public static OracleTypeConceptInformation FindOracleTypeConceptInformation(String type)
    {
      try
      {
        return s_vTypeConceptInformationDictionary[type];
      }
      catch
      {
      }

      return null;
    }

    #endregion Supporting Methods

    #region Concept Mapping Methods

    /// <summary>
    /// For a regular type, returns the first format of the entry, e.g. "NUMBER" for NUMBER and
    /// "VARCHAR2" for an unknown name.
    /// </summary>
    protected virtual object ConceptMapping_UserDataType(String typeName, object[] values)
    {
      if (String.Compare(s_vUDTTypeName, values[0] as String, StringComparison.InvariantCultureIgnoreCase) == 0)
      {
        // Overwrites values[1] in the caller's array with the TYPECODE read for owner values[2]
        // and name values[3]; the caller sees this change after the call.
        values[1] = ((object[])GetUDTTypeInfo(values[2] as String, values[3] as String))[0];
        return UDTConceptMapping_UserDataType(typeName, values);
      }

      OracleTypeConceptInformation vTypeConceptInformation = GetOracleTypeConceptInformation(values[1] as String);

      return vTypeConceptInformation.m_vUserDataTypeFormats[0];
    }

    /// <summary>
    /// Returns the entry's OracleDbType boxed as an int.
    /// </summary>
    protected virtual object ConceptMapping_ProviderDataType(String typeName, object[] values)
    {
      if (String.Compare(s_vUDTTypeName, values[0] as String, StringComparison.InvariantCultureIgnoreCase) == 0)
      {
        // Same database lookup as the user data type handler; it needs values[2] and values[3] to
        // hold the owner and type name.
        values[1] = ((object[])GetUDTTypeInfo(values[2] as String, values[3] as String))[0];
        return UDTConceptMapping_ProviderDataType(typeName, values);
      }

      OracleTypeConceptInformation vTypeConceptInformation = GetOracleTypeConceptInformation(values[1] as String);

      return (int)vTypeConceptInformation.m_vProviderDbType;
    }

    /// <summary>
    /// Returns the entry's System.Data DbType, not its OracleDbType, boxed as an int.
    /// </summary>
    protected virtual object ConceptMapping_ProviderDbType(String typeName, object[] values)
    {
      if (String.Compare(s_vUDTTypeName, values[0] as String, StringComparison.InvariantCultureIgnoreCase) == 0)
      {
        values[1] = ((object[])GetUDTTypeInfo(values[2] as String, values[3] as String))[0];
        return UDTConceptMapping_ProviderDbType(typeName, values);
      }

      OracleTypeConceptInformation vTypeConceptInformation = GetOracleTypeConceptInformation(values[1] as String);

      return (int)vTypeConceptInformation.m_vDbType;
    }

    /// <summary>
    /// Unlike the other user-defined branches, this one does not query the type code, so values[1]
    /// is looked up exactly as the caller passed it.
    /// </summary>
    protected virtual object ConceptMapping_FrameworkDataType(String typeName, object[] values)
    {
      if (String.Compare(s_vUDTTypeName, values[0] as String, StringComparison.InvariantCultureIgnoreCase) == 0)
        return UDTConceptMapping_FrameworkDataType(typeName, values);

      OracleTypeConceptInformation vTypeConceptInformation = GetOracleTypeConceptInformation(values[1] as String);

      return vTypeConceptInformation.m_vFrameworkDataType;
    }

    /// <summary>
    /// For user-defined types the length is always 0. For regular types values[1] is the type name
    /// and values[2] the reported length.
    /// </summary>
    protected virtual object ConceptMapping_Length(String typeName, object[] values)
    {
      if (String.Compare(s_vUDTTypeName, values[0] as String, StringComparison.InvariantCultureIgnoreCase) == 0)
        return UDTConceptMapping_Length(typeName, values);

      // values[2] must be a boxed Int32; any other boxed type or DBNull throws
      // InvalidCastException, which MapValuesToConcept reports as a missing mapping.
      Int32 iLength = (Int32)values[2];

      // Only a zero length is replaced, e.g. VARCHAR2 with 0 gives 32768 and VARCHAR2 with 20
      // stays 20. A type missing from the size table hits the catch and returns 0.
      if (iLength == 0)
      {
        try
        {
          return s_vDefaultSizeDictionary[values[1] as String];
        }
        catch 
        {
        }
      }

      return iLength;
    }

    #endregion Concept Mapping Methods

    #region Supporting UDT Methods

    /// <summary>
    /// A miss or a null code returns the OBJECT default rather than null.
    /// </summary>
    public static OracleTypeConceptInformation GetUDTOracleTypeConceptInformation(String type)
    {
      try
      {
        return s_vUDTTypeConceptInformationDictionary[type];
      }
      catch
      {
      }

      return s_vUDTDefaultTypeConceptInformation;
    }

    /// <summary>
    /// Same as GetUDTOracleTypeConceptInformation, but returns null on a miss.
    /// </summary>
    public static OracleTypeConceptInformation FindUDTOracleTypeConceptInformation(String type)
    {
      try
      {
        return s_vUDTTypeConceptInformationDictionary[type];
      }
      catch
      {
      }

      return null;
    }

    #endregion Supporting UDT Methods

    #region UDT Concept Mapping Methods

    /// <summary>
    /// Expects values[1] to hold the type code and values[2] and values[3] the owner and type name.
    /// The entry is resolved before the length check.
    /// </summary>
    protected virtual object UDTConceptMapping_UserDataType(String typeName, object[] values)
    {
      OracleTypeConceptInformation vTypeConceptInformation = GetUDTOracleTypeConceptInformation(values[1] as String);

      // With fewer than four values there is no name to format, so an empty string is returned.
      if (values.Length < 4)
        return String.Empty;
      // Without an owner only the type name is formatted; for OBJECT and name ADDR_T this gives
      // "ADDR_T".
      if ((values[2] == null) || (values[2] == DBNull.Value))
        return String.Format(vTypeConceptInformation.m_vUserDataTypeFormats[0], values[3]);
      
      // With owner HR and name ADDR_T, an OBJECT code formats "{0}.{1}" into "HR.ADDR_T".
      return String.Format(vTypeConceptInformation.m_vUserDataTypeFormats[1], values[2], values[3]);
    }

    /// <summary>
    /// Returns the OracleDbType of the entry for the type code now in values[1], as an int.
    /// </summary>
    protected virtual object UDTConceptMapping_ProviderDataType(String typeName, object[] values)
    {
      OracleTypeConceptInformation vTypeConceptInformation = GetUDTOracleTypeConceptInformation(values[1] as String);

      return (int)vTypeConceptInformation.m_vProviderDbType;
    }

    /// <summary>
    /// Returns the DbType of the entry for the type code in values[1], as an int.
    /// </summary>
    protected virtual object UDTConceptMapping_ProviderDbType(String typeName, object[] values)
    {
      OracleTypeConceptInformation vTypeConceptInformation = GetUDTOracleTypeConceptInformation(values[1] as String);

      return (int)vTypeConceptInformation.m_vDbType;
    }

    /// <summary>
    /// Returns the framework type name of the user-defined entry; every entry in that table stores
    /// System.Object.
    /// </summary>
    protected virtual object UDTConceptMapping_FrameworkDataType(String typeName, object[] values)
    {
      OracleTypeConceptInformation vTypeConceptInformation = GetUDTOracleTypeConceptInformation(values[1] as String);

      return vTypeConceptInformation.m_vFrameworkDataType;
    }

    protected virtual object UDTConceptMapping_Length(String typeName, object[] values)
    {
      return 0;
    }

    /// <summary>
    /// Reads the first row describing the type owned by owner and named typeName. It returns
    /// TYPECODE, ELEM_TYPE_OWNER, ELEM_TYPE_NAME and COLL_UPPER_BOUND in that order, and the
    /// callers here read only index 0.
    /// </summary>
    protected virtual Object[] GetUDTTypeInfo(String owner, String typeName)
    {
      Object[] vResults = new Object[4];
      // Both restrictions are applied together to narrow the query to one type of one owner.
      List<OracleDDEXRestriction> vRestrictions = new List<OracleDDEXRestriction>(2);

      vRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OWNER, owner));
      vRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.TYPENAME, typeName));

      OracleDDEXRestriction[] aRestrictions = new OracleDDEXRestriction[vRestrictions.Count];

      vRestrictions.CopyTo(aRestrictions);

      DataTable vDataTable = null;
      Int32 iRowCount = 0;
      // The as-cast gives null when the connection support is not Oracle's, and the next line then
      // throws NullReferenceException.
      OracleConnectionSupport vConnectionSupport = Connection.ConnectionSupport as OracleConnectionSupport;

      // The query is made with the NESTEDTABLETYPE object kind; the table and row count come back
      // through the ref parameters.
      vConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.NESTEDTABLETYPE, aRestrictions, null, false, ref vDataTable, ref iRowCount);

      // An empty result makes Rows[0] throw, which MapValuesToConcept turns into
      // NotImplementedException.
      DataRow vDataRow = vDataTable.Rows[0];

      vResults[0] = vDataRow["TYPECODE"];
      vResults[1] = vDataRow["ELEM_TYPE_OWNER"];
      vResults[2] = vDataRow["ELEM_TYPE_NAME"];
      vResults[3] = vDataRow["COLL_UPPER_BOUND"];

      // The column values were copied into vResults first, so they remain usable after the table
      // is disposed.
      vDataTable.Dispose();

      return vResults;
    }

    #endregion UDT Concept Mapping Methods

    #region OracleTypeConceptInformation

    /// <summary>
    /// Holds information about the Concept Mappings.
    /// </summary>
    public class OracleTypeConceptInformation
    {
      /// <summary>
      /// Descriptive name only; the dictionaries match on their own keys, which can differ, as with
      /// NESTEDTABLE and TABLE.
      /// </summary>
      public String m_vTypeName;
      public OracleDbType m_vProviderDbType;
      /// <summary>
      /// Held as a type's full name string, as produced by Type.ToString, not as a Type object.
      /// </summary>
      public String m_vFrameworkDataType;
      /// <summary>
      /// Formats for String.Format; index 0 must exist, since every user data type path reads it.
      /// </summary>
      public String[] m_vUserDataTypeFormats;
      public DbType m_vDbType;

      /// <summary>
      /// Stores the arguments as given; the format array is held by reference, so changing it later
      /// changes this entry.
      /// </summary>
      public OracleTypeConceptInformation(String typeName, OracleDbType providerDbType, String frameworkDataType, String[] userDataTypeFormats, DbType dbType)
      {
        m_vTypeName = typeName;
        m_vProviderDbType = providerDbType;
        m_vFrameworkDataType = frameworkDataType;
        m_vUserDataTypeFormats = userDataTypeFormats;
        m_vDbType = dbType;
      }
    }

    #endregion OracleTypeConceptInformation

    #region Delegate Definitions

    /// <summary>
    /// Every handler shown receives typeName but none reads it; all of them work from the values
    /// array alone.
    /// </summary>
    protected delegate Object ConceptMappingDelegate(String typeName, Object[] values);

    #endregion Declarations
  }
}
