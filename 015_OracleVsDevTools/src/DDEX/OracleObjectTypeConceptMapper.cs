/*
 * Translates Visual Studio data-object concepts (user data type, provider data type, provider
 * DbType, framework data type, length) into values for Oracle column and parameter types.
 * MapValuesToConcept picks a handler by concept name from a per-instance table that the
 * constructor fills, and every handler first tests values[0] against the user-defined-type marker.
 * Built-in types are resolved through static tables filled once by the static constructor and
 * shared by all instances. For a user-defined type, the handler first queries the database through
 * GetUDTTypeInfo, puts the returned typecode into values[1], and then resolves that typecode in a
 * separate UDT table. The constructor must obtain the provider while holding the connection's
 * provider lock, because several handlers and the Get lookups call into that provider.
 */
namespace Oracle.VsDevTools.DDEX
{
  using System;
  using System.Data;
  using System.Collections.Generic;
  using Microsoft.VisualStudio.Data;
  using Oracle.Management.Omo;

  // Summary:
  //   Maps the concepts of the database objects to the appropriate values.
  public class OracleObjectTypeConceptMapper : DataObjectConceptMapper
  {
    /// <summary>
    /// The five ConceptMapping_ handlers compare values[0] with this marker case-insensitively; a
    /// values[0] that is not a string becomes null, fails the comparison, and takes the built-in
    /// path.
    /// </summary>
    public const string s_vUDTTypeName = "USERDEFINEDTYPE";

    // Summary:
    //   Maps the concepts to the respective values.
    public override object MapValuesToConcept(string typeName, string conceptName, object[] values)
    {
      try
      {
        // The concept name selects a handler case-insensitively; the handler receives the caller's
        // values array itself and may overwrite its entries.
        return m_vConceptTypeMapping[conceptName](typeName, values);
      }
      catch
      {
        // Both an unknown concept name and any exception thrown inside the selected handler end up
        // here, so a handler failure also surfaces as NotImplementedException naming the concept.
        throw new NotImplementedException(
          string.Format("There is no mapping for the \"{0}\" concept", conceptName));
      }
    }

    // Summary:
    //   Gets the Oracle-specific data type information for the specified type.
    // Parameters:
    //   type:
    //     The type for which the information has to be rertrived.
    public OracleTypeConceptInformation GetOracleTypeConceptInformation(string type)
    {
      try
      {
        // Keys match case-insensitively, so "varchar2" finds the VARCHAR2 entry.
        return s_vTypeConceptInformationDictionary[type];
 
      }
      catch
      {
        // An unknown or null type name falls back to the entry for the provider's default type
        // name; if that name has no entry either, this line throws out of the method.
        return s_vTypeConceptInformationDictionary[m_vDbProvider.GetDefaultProviderDbTypeName()];
      }
    }

    // Summary:
    //   Gets the Oracle-specific data type information for the specified type.
    // Parameters:
    //   type:
    //     The type for which the information has to be rertrived.
    public static OracleTypeConceptInformation FindOracleTypeConceptInformation(string type)
    {
      try
      {
        // Unlike the instance Get method, this lookup has no fallback and needs no provider, which
        // is why it can be static.
        return s_vTypeConceptInformationDictionary[type];
      }
      catch
      {
        // Null means the name has no entry, including when type is null.
        return null;
      }
    }

    // Summary:
    //   Gets the Oracle-specific data type information for the specified UDT type.
    // Parameters:
    //   type:
    //     The type for which the information has to be rertrived.
    public OracleTypeConceptInformation GetUDTOracleTypeConceptInformation(string type)
    {
      try
      {
        // The key here is a UDT typecode such as OBJECT or VARRAY, not the name of the user's
        // type.
        return s_vUDTTypeConceptInformationDictionary[type];
      }
      catch
      {
        // The fallback comes from the built-in table, not the UDT table, so an unknown typecode
        // yields the provider default type's information.
        return s_vTypeConceptInformationDictionary[m_vDbProvider.GetDefaultProviderDbTypeName()];
      }
    }

    // Summary:
    //   Gets the Oracle-specific data type information for the specified UDT type.
    // Parameters:
    //   type:
    //     The type for which the information has to be rertrived.
    public static OracleTypeConceptInformation FindUDTOracleTypeConceptInformation(string type)
    {
      try
      {
        return s_vUDTTypeConceptInformationDictionary[type];
      }
      catch
      {
        return null;
      }
    }

    // Summary:
    //   Represents the information common to a specific object type.
    public class OracleTypeConceptInformation
    {
      /// <summary>
      /// The formats array is stored by reference, so changing it later changes what the mapper
      /// returns.
      /// </summary>
      public OracleTypeConceptInformation(
        string typeName,
        string frameworkDataType,
        string[] userDataTypeFormats,
        DbType dbType)
      {
        m_vTypeName = typeName;
        m_vFrameworkDataType = frameworkDataType;
        m_vUserDataTypeFormats = userDataTypeFormats;
        m_vDbType = dbType;
      }

      public string m_vTypeName;
      public string m_vFrameworkDataType;
      /// <summary>
      /// For built-in types, ConceptMapping_UserDataType uses only element 0. UDT entries use
      /// element 0 when there is no owner and element 1 when there is one.
      /// </summary>
      public string[] m_vUserDataTypeFormats;
      public DbType m_vDbType;
    }

    #region concept mapping functions

    // Summary:
    //   Represents the method that maps concepts.

    protected delegate object ConceptMappingDelegate(string typeName, object[] values);

    /// <summary>
    /// Returns the type name the user sees: the bare built-in name, or for a UDT, the
    /// schema-qualified name built by UDTConceptMapping_UserDataType.
    /// </summary>
    protected virtual object ConceptMapping_UserDataType(string typeName, object[] values)
    {
      if (String.Compare(s_vUDTTypeName, values[0] as string, StringComparison.InvariantCultureIgnoreCase) == 0)
      {
        // values[2] and values[3] are read as owner and type name before values[1] is overwritten,
        // so values must have at least four elements on this path.
        values[1] = GetUDTTypeInfo(values[2] as string, values[3] as string)[0];
        return UDTConceptMapping_UserDataType(typeName, values);
      }
      else
      {
        OracleTypeConceptInformation oracleTypeConceptInformation =
          GetOracleTypeConceptInformation(values[1] as string);
        // Always the first format, so a VARCHAR2 column yields "VARCHAR2" and not "VARCHAR2(n)".
        return oracleTypeConceptInformation.m_vUserDataTypeFormats[0];
      }
    }

    protected virtual object ConceptMapping_ProviderDataType(string typeName, object[] values)
    {
      if (String.Compare(s_vUDTTypeName, values[0] as string, StringComparison.InvariantCultureIgnoreCase) == 0)
      {
        values[1] = GetUDTTypeInfo(values[2] as string, values[3] as string)[0];
        return UDTConceptMapping_ProviderDataType(typeName, values);
      }
      else
      {
        // The result is the provider's enum value cast to int, because concept values are returned
        // as plain objects.
        return (int)m_vDbProvider.GetProviderDbType(values[1] as string);
      }
    }

    protected virtual object ConceptMapping_ProviderDbType(string typeName, object[] values)
    {
      if (String.Compare(s_vUDTTypeName, values[0] as string, StringComparison.InvariantCultureIgnoreCase) == 0)
      {
        values[1] = GetUDTTypeInfo(values[2] as string, values[3] as string)[0];
        return UDTConceptMapping_ProviderDbType(typeName, values);
      }
      else
      {
        OracleTypeConceptInformation oracleTypeConceptInformation =
          GetOracleTypeConceptInformation(values[1] as string);
        // DbType is returned as its int value; an unknown type name returns the provider default
        // type's DbType.
        return (int)oracleTypeConceptInformation.m_vDbType;
      }
    }

    protected virtual object ConceptMapping_FrameworkDataType(string typeName, object[] values)
    {
      if (String.Compare(s_vUDTTypeName, values[0] as string, StringComparison.InvariantCultureIgnoreCase) == 0)
      {
        // As in the three branches above, values[1] is replaced with the typecode here, so the
        // lookup uses a UDT table key.
        values[1] = GetUDTTypeInfo(values[2] as string, values[3] as string)[0];
        return UDTConceptMapping_FrameworkDataType(typeName, values);
      }
      else
      {
        OracleTypeConceptInformation oracleTypeConceptInformation =
          GetOracleTypeConceptInformation(values[1] as string);
        // The .NET type name as returned by Type.ToString, for example "System.Decimal" for
        // NUMBER.
        return oracleTypeConceptInformation.m_vFrameworkDataType;
      }
    }

    /// <summary>
    /// Returns a length for built-in types; for a user-defined type it returns 0 without reading
    /// the rest of values.
    /// </summary>
    protected virtual object ConceptMapping_Length(string typeName, object[] values)
    {
      if (String.Compare(s_vUDTTypeName, values[0] as string, StringComparison.InvariantCultureIgnoreCase) == 0)
      {
        return UDTConceptMapping_Length(typeName, values);
      }
      else
      {
        // values[2] must be a boxed int, because unboxing to int fails for any other boxed type,
        // such as a long or a decimal.
        int length = (int) values[2];
        object defaultLength;
        // Only a zero length is replaced by a default. For example, a VARCHAR2 with length 0
        // becomes 32768, while a VARCHAR2 with length 20 stays 20.
        if (length == 0)
        {
          try
          {
            defaultLength = s_vDefaultSizeDictionary[values[1] as string];
          }
          catch
          {
            // A type with no default size, such as NUMBER with length 0, keeps 0.
            defaultLength = length;
          }
        }
        else
        {
          return length;
        }

        return defaultLength;
      }
    }

    /// <summary>
    /// values[1] holds the typecode here, and values[2]/values[3] still hold the owner and type
    /// name. For example, typecode OBJECT with owner HR and name ADDR_T gives "HR.ADDR_T", and with
    /// a null owner gives "ADDR_T".
    /// </summary>
    protected virtual object UDTConceptMapping_UserDataType(string typeName, object[] values)
    {
      OracleTypeConceptInformation oracleTypeConceptInformation =
        GetUDTOracleTypeConceptInformation(values[1] as string);

      string userDataType;

      // When reached from ConceptMapping_UserDataType this always holds, because values[3] has
      // already been read; the empty-string result only matters for other callers.
      if (values.Length >= 4)
      {
        // Both null and DBNull count as a missing owner, since values may come straight from a
        // DataRow.
        if (values[2] == null || values[2] == DBNull.Value)
        {
          userDataType = string.Format(oracleTypeConceptInformation.m_vUserDataTypeFormats[0], values[3]);
        }
        else
        {
          // For the REF typecode both formats are the literal "REF", so owner and name are
          // ignored.
          userDataType = string.Format(oracleTypeConceptInformation.m_vUserDataTypeFormats[1], values[2], values[3]);
        }
      }
      else
      {
        userDataType = string.Empty;
      }

      return userDataType;
    }

    /// <summary>
    /// Unlike the other UDT handlers, this passes the typecode to the provider rather than the UDT
    /// table.
    /// </summary>
    protected virtual object UDTConceptMapping_ProviderDataType(string typeName, object[] values)
    {
      return (int)m_vDbProvider.GetProviderDbType(values[1] as string);
    }

    /// <summary>
    /// Every UDT table entry uses DbType.Object, so for a typecode with an entry this returns the
    /// int value of DbType.Object.
    /// </summary>
    protected virtual object UDTConceptMapping_ProviderDbType(string typeName, object[] values)
    {
      OracleTypeConceptInformation oracleTypeConceptInformation =
        GetUDTOracleTypeConceptInformation(values[1] as string);
      return (int)oracleTypeConceptInformation.m_vDbType;
    }

    protected virtual object UDTConceptMapping_FrameworkDataType(string typeName, object[] values)
    {
      OracleTypeConceptInformation oracleTypeConceptInformation =
        GetUDTOracleTypeConceptInformation(values[1] as string);
      return oracleTypeConceptInformation.m_vFrameworkDataType;
    }

    /// <summary>
    /// The return is a boxed int 0, matching the boxed int that the built-in length path returns.
    /// </summary>
    protected virtual object UDTConceptMapping_Length(string typeName, object[] values)
    {
      // Length value is not defined for UDT
      return 0;
    }

    #endregion concept mapping functions

    // Summary:
    //   Maps the concept name to its respective function.
    protected Dictionary<string, ConceptMappingDelegate> m_vConceptTypeMapping;

    /// <summary>
    /// Set once in the instance constructor and used by the Get fallbacks and the ProviderDataType
    /// handlers.
    /// </summary>
    private DbProvider m_vDbProvider;

    /// <summary>
    /// Built-in type name to type information, case-insensitive; static and protected, so
    /// subclasses read the same shared table.
    /// </summary>
    protected static Dictionary<string, OracleTypeConceptInformation> s_vTypeConceptInformationDictionary;
    /// <summary>
    /// Keyed by the TYPECODE value that GetUDTTypeInfo returns, not by built-in type names.
    /// </summary>
    protected static Dictionary<string, OracleTypeConceptInformation> s_vUDTTypeConceptInformationDictionary;
    /// <summary>
    /// Consulted only by ConceptMapping_Length when a built-in type reports length 0.
    /// </summary>
    protected static Dictionary<string, int> s_vDefaultSizeDictionary;

    /// <summary>
    /// Runs once before first use of the class, so each table is filled before any instance handler
    /// can read it; a duplicate key in these Add calls would make the type initializer throw.
    /// </summary>
    static OracleObjectTypeConceptMapper()
    {
      // The capacity arguments only presize the tables; the number of entries added below is what
      // counts.
      s_vTypeConceptInformationDictionary = new Dictionary<string, OracleTypeConceptInformation>(40, StringComparer.InvariantCultureIgnoreCase);
      s_vUDTTypeConceptInformationDictionary = new Dictionary<string, OracleTypeConceptInformation>(4, StringComparer.InvariantCultureIgnoreCase);
      s_vDefaultSizeDictionary = new Dictionary<string, int>(12, StringComparer.InvariantCultureIgnoreCase);

      s_vTypeConceptInformationDictionary.Add("BFILE", new OracleTypeConceptInformation("BFILE",
        typeof(byte[]).ToString(),  new string[] {"BFILE"}, DbType.Binary));

      s_vTypeConceptInformationDictionary.Add("BINARY_DOUBLE", new OracleTypeConceptInformation("BINARY_DOUBLE",
        typeof(double).ToString(), new string[] {"BINARY_DOUBLE"}, DbType.Double));

      s_vTypeConceptInformationDictionary.Add("BINARY_FLOAT", new OracleTypeConceptInformation("BINARY_FLOAT",
        typeof(float).ToString(), new string[] {"BINARY_FLOAT"}, DbType.Single));

      s_vTypeConceptInformationDictionary.Add("BINARY_INTEGER", new OracleTypeConceptInformation("BINARY_INTEGER",
        typeof(int).ToString(), new string[] {"BINARY_INTEGER"}, DbType.Int32));

      s_vTypeConceptInformationDictionary.Add("BLOB", new OracleTypeConceptInformation("BLOB",
        typeof(byte[]).ToString(), new string[] {"BLOB"}, DbType.Binary));

      s_vTypeConceptInformationDictionary.Add("BOOLEAN", new OracleTypeConceptInformation("BOOLEAN",
        typeof(bool).ToString(), new string[] {"BOOLEAN"}, DbType.Boolean));

      s_vTypeConceptInformationDictionary.Add("BYTE", new OracleTypeConceptInformation("BYTE",
        typeof(byte).ToString(), new string[] {"BYTE"}, DbType.Byte));

      s_vTypeConceptInformationDictionary.Add("CHAR", new OracleTypeConceptInformation("CHAR",
        typeof(string).ToString(), new string[] {"CHAR", "CHAR({0})"}, DbType.StringFixedLength));

      s_vTypeConceptInformationDictionary.Add("CHARACTER", new OracleTypeConceptInformation("CHARACTER",
        typeof(string).ToString(), new string[] {"CHARACTER", "CHARACTER({0})"}, DbType.StringFixedLength));

      s_vTypeConceptInformationDictionary.Add("CLOB", new OracleTypeConceptInformation("CLOB",
        typeof(string).ToString(), new string[] {"CLOB"}, DbType.String));

      s_vTypeConceptInformationDictionary.Add("DATE", new OracleTypeConceptInformation("DATE",
        typeof(DateTime).ToString(), new string[] {"DATE"}, DbType.DateTime));

      s_vTypeConceptInformationDictionary.Add("DEC", new OracleTypeConceptInformation("DEC",
        typeof(decimal).ToString(), new string[] {"DEC"}, DbType.Decimal));

      s_vTypeConceptInformationDictionary.Add("DECIMAL", new OracleTypeConceptInformation("DECIMAL",
        typeof(decimal).ToString(), new string[] {"DECIMAL"}, DbType.Decimal));

      s_vTypeConceptInformationDictionary.Add("DOUBLE PRECISION", new OracleTypeConceptInformation("DOUBLE PRECISION",
        typeof(decimal).ToString(), new string[] {"DOUBLE PRECISION"}, DbType.Decimal));

      s_vTypeConceptInformationDictionary.Add("FLOAT", new OracleTypeConceptInformation("FLOAT",
        typeof(decimal).ToString(), new string[] {"FLOAT"}, DbType.Decimal));

      s_vTypeConceptInformationDictionary.Add("INT", new OracleTypeConceptInformation("INT",
        typeof(decimal).ToString(), new string[] {"INT"}, DbType.Decimal));

      s_vTypeConceptInformationDictionary.Add("INTEGER", new OracleTypeConceptInformation("INTEGER",
        typeof(decimal).ToString(), new string[] {"INTEGER"}, DbType.Decimal));

      // The third format has two placeholders, for the day precision and the fractional-seconds
      // precision.
      s_vTypeConceptInformationDictionary.Add("INTERVAL DAY TO SECOND",new OracleTypeConceptInformation("INTERVAL DAY TO SECOND",
        typeof(TimeSpan).ToString(), new string[] {"INTERVAL DAY TO SECOND", "INTERVAL DAY ({0}) TO SECOND","INTERVAL DAY ({0}) TO SECOND ({1})"}, DbType.Int64));

      s_vTypeConceptInformationDictionary.Add("INTERVAL YEAR TO MONTH", new OracleTypeConceptInformation("INTERVAL YEAR TO MONTH",
        typeof(long).ToString(), new string[] {"INTERVAL YEAR TO MONTH", "INTERVAL YEAR ({0}) TO MONTH"}, DbType.Int64));

      s_vTypeConceptInformationDictionary.Add("LONG", new OracleTypeConceptInformation("LONG",
        typeof(string).ToString(), new string[] {"LONG"}, DbType.String));

      s_vTypeConceptInformationDictionary.Add("LONG RAW", new OracleTypeConceptInformation("LONG RAW",
        typeof(byte[]).ToString(), new string[] {"LONG RAW"}, DbType.Binary));

      s_vTypeConceptInformationDictionary.Add("NATURAL", new OracleTypeConceptInformation("NATURAL",
        typeof(int).ToString(), new string[] {"NATURAL"}, DbType.Int32));

      s_vTypeConceptInformationDictionary.Add("NATURALN", new OracleTypeConceptInformation("NATURALN",
        typeof(int).ToString(), new string[] {"NATURALN"}, DbType.Int32));

      s_vTypeConceptInformationDictionary.Add("NCHAR", new OracleTypeConceptInformation("NCHAR",
        typeof(string).ToString(), new string[] {"NCHAR", "NCHAR({0})"}, DbType.StringFixedLength));

      s_vTypeConceptInformationDictionary.Add("NCLOB", new OracleTypeConceptInformation("NCLOB",
        typeof(string).ToString(), new string[] {"NCLOB"}, DbType.String));

      s_vTypeConceptInformationDictionary.Add("NUMBER", new OracleTypeConceptInformation("NUMBER",
        typeof(decimal).ToString(), new string[] {"NUMBER", "NUMBER({0})", "NUMBER({0},{1})"}, DbType.Decimal));

      s_vTypeConceptInformationDictionary.Add("NUMERIC", new OracleTypeConceptInformation("NUMERIC",
        typeof(decimal).ToString(), new string[] {"NUMERIC"}, DbType.Decimal));

      s_vTypeConceptInformationDictionary.Add("NVARCHAR2", new OracleTypeConceptInformation("NVARCHAR2",
        typeof(string).ToString(), new string[] {"NVARCHAR2", "NVARCHAR2({0})"}, DbType.String));

      s_vTypeConceptInformationDictionary.Add("POSITIVE", new OracleTypeConceptInformation("POSITIVE",
        typeof(int).ToString(), new string[] {"POSITIVE"}, DbType.Int32));

      s_vTypeConceptInformationDictionary.Add("PLS_INTEGER", new OracleTypeConceptInformation("PLS_INTEGER",
        typeof(int).ToString(), new string[] {"PLS_INTEGER"}, DbType.Int32));

      s_vTypeConceptInformationDictionary.Add("POSITIVEN", new OracleTypeConceptInformation("POSITIVEN",
        typeof(int).ToString(), new string[] {"POSITIVEN"}, DbType.Int32));

      s_vTypeConceptInformationDictionary.Add("RAW", new OracleTypeConceptInformation("RAW",
        typeof(byte[]).ToString(), new string[] {"RAW"}, DbType.Binary));

      s_vTypeConceptInformationDictionary.Add("REAL", new OracleTypeConceptInformation("REAL",
        typeof(decimal).ToString(), new string[] {"REAL"}, DbType.Decimal));

      s_vTypeConceptInformationDictionary.Add("REF CURSOR", new OracleTypeConceptInformation("REF CURSOR",
        typeof(object).ToString(), new string[] {"REF CURSOR"}, DbType.Object));

      s_vTypeConceptInformationDictionary.Add("ROWID", new OracleTypeConceptInformation("ROWID",
        typeof(string).ToString(), new string[] {"ROWID"}, DbType.String));

      s_vTypeConceptInformationDictionary.Add("SIGNTYPE", new OracleTypeConceptInformation("SIGNTYPE",
        typeof(int).ToString(), new string[] {"SIGNTYPE"}, DbType.Int32));

      s_vTypeConceptInformationDictionary.Add("SMALLINT", new OracleTypeConceptInformation("SMALLINT",
        typeof(int).ToString(), new string[] {"SMALLINT"}, DbType.Int32));

      s_vTypeConceptInformationDictionary.Add("STRING", new OracleTypeConceptInformation("STRING",
        typeof(string).ToString(), new string[] {"STRING", "STRING({0})"}, DbType.String));

      s_vTypeConceptInformationDictionary.Add("TIMESTAMP", new OracleTypeConceptInformation("TIMESTAMP",
        typeof(DateTime).ToString(), new string[] {"TIMESTAMP", "TIMESTAMP({0})"}, DbType.DateTime));

      s_vTypeConceptInformationDictionary.Add("TIMESTAMP WITH LOCAL TIME ZONE", new OracleTypeConceptInformation("TIMESTAMP WITH LOCAL TIME ZONE",
        typeof(DateTime).ToString(), new string[] {"TIMESTAMP WITH LOCAL TIME ZONE", "TIMESTAMP ({0}) WITH LOCAL TIME ZONE"}, DbType.DateTime));

      s_vTypeConceptInformationDictionary.Add("TIMESTAMP WITH TIME ZONE", new OracleTypeConceptInformation("TIMESTAMP WITH TIME ZONE",
        typeof(DateTime).ToString(), new string[] {"TIMESTAMP WITH TIME ZONE", "TIMESTAMP ({0}) WITH TIME ZONE"}, DbType.DateTime));

      s_vTypeConceptInformationDictionary.Add("VARCHAR2", new OracleTypeConceptInformation("VARCHAR2",
        typeof(string).ToString(), new string[] {"VARCHAR2", "VARCHAR2({0})"}, DbType.String));

      s_vTypeConceptInformationDictionary.Add("VARCHAR", new OracleTypeConceptInformation("VARCHAR",
        typeof(string).ToString(), new string[] {"VARCHAR", "VARCHAR({0})"}, DbType.String));

      s_vTypeConceptInformationDictionary.Add("UROWID", new OracleTypeConceptInformation("UROWID",
        typeof(string).ToString(), new string[] {"UROWID"}, DbType.String));

      s_vTypeConceptInformationDictionary.Add("XMLTYPE", new OracleTypeConceptInformation("XMLTYPE",
        typeof(string).ToString(), new string[] {"XMLTYPE", "XMLTYPE({0})"}, DbType.Xml));

      // REF is also a key in the UDT table, with different formats; the two tables are looked up
      // separately, so the keys do not collide.
      s_vTypeConceptInformationDictionary.Add("REF", new OracleTypeConceptInformation("REF",
        typeof(object).ToString(), new string[] {"REF"}, DbType.Object));

      // Formats "{0}" and "{0}.{1}" receive (type name) or (owner, type name) from
      // UDTConceptMapping_UserDataType.
      s_vUDTTypeConceptInformationDictionary.Add("NESTEDTABLE", new OracleTypeConceptInformation("NESTEDTABLE",
        typeof(object).ToString(), new string[] { "{0}", "{0}.{1}" }, DbType.Object));

      s_vUDTTypeConceptInformationDictionary.Add("OBJECT", new OracleTypeConceptInformation("OBJECT",
        typeof(object).ToString(), new string[] { "{0}", "{0}.{1}" }, DbType.Object));

      s_vUDTTypeConceptInformationDictionary.Add("REF", new OracleTypeConceptInformation("REF",
        typeof(object).ToString(), new string[] { "REF", "REF" }, DbType.Object));

      s_vUDTTypeConceptInformationDictionary.Add("VARRAY", new OracleTypeConceptInformation("VARRAY",
        typeof(object).ToString(), new string[] { "{0}", "{0}.{1}" }, DbType.Object));

      #region the size of the data types.

      // Types not listed here get no default and keep a length of 0.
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

      #endregion
    }

    /// <summary>
    /// Instances share the static type tables but each has its own concept table and provider.
    /// </summary>
    public OracleObjectTypeConceptMapper()
    {
      // Concept names match case-insensitively; the delegates bind to virtual methods, so a
      // subclass override is what gets called.
      m_vConceptTypeMapping = new Dictionary<string, ConceptMappingDelegate>(5, StringComparer.InvariantCultureIgnoreCase);
      m_vConceptTypeMapping.Add("UserDataType", ConceptMapping_UserDataType);
      m_vConceptTypeMapping.Add("ProviderDataType", ConceptMapping_ProviderDataType);
      m_vConceptTypeMapping.Add("ProviderDbType", ConceptMapping_ProviderDbType);
      m_vConceptTypeMapping.Add("FrameworkDataType", ConceptMapping_FrameworkDataType);
      m_vConceptTypeMapping.Add("Length", ConceptMapping_Length);

      try
      {
        // The provider object is taken under the connection's lock and passed as a DbConnection to
        // build the provider.
        m_vDbProvider = DbProvider.GetInstance(Connection.GetLockedProviderObject() as System.Data.Common.DbConnection);
      }
      finally
      {
        // In a finally block, so the lock is released even when GetInstance throws.
        Connection.UnlockProviderObject();
      }
    }

    /// <summary>
    /// Looks up a user-defined type by owner and name and returns its TYPECODE, ELEM_TYPE_OWNER,
    /// ELEM_TYPE_NAME and COLL_UPPER_BOUND in that order. The handlers here use only element 0.
    /// </summary>
    protected virtual object[] GetUDTTypeInfo(string owner, string typeName)
    {
      object[] retVal = new object[4];

      List<OracleDDEXRestriction> udtTypeRestrictions = new List<OracleDDEXRestriction>(2);

      udtTypeRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, owner));
      udtTypeRestrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, typeName));

      // GetObjects takes an array, so the restriction list is copied into one of the same length.
      OracleDDEXRestriction[] restrictions = new OracleDDEXRestriction[udtTypeRestrictions.Count];
      udtTypeRestrictions.CopyTo(restrictions);

      DataTable DDEXObjects = null;
      int maxLength = 0;

      OracleConnectionSupport cs = Connection.ConnectionSupport as OracleConnectionSupport;
      // The query is restricted to user data types matching both owner and name; the maxLength
      // output is not used.
      cs.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_UserDataType,
                                                    restrictions, null, false,
                                                    out DDEXObjects, out maxLength);

      // Only the first row is read; if no type matches, indexing Rows[0] throws, and
      // MapValuesToConcept reports that as NotImplementedException.
      DataRow retrievedRow = DDEXObjects.Rows[0];
      retVal[0] = retrievedRow["TYPECODE"];
      retVal[1] = retrievedRow["ELEM_TYPE_OWNER"];
      retVal[2] = retrievedRow["ELEM_TYPE_NAME"];
      retVal[3] = retrievedRow["COLL_UPPER_BOUND"];

      // The table is disposed after its values have been copied out.
      DDEXObjects.Dispose();

      return retVal;
    }
  }
}
