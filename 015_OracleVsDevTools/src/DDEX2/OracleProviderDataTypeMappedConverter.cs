/*
 * Converts raw Oracle type metadata into the data-type concepts the Visual Studio data framework
 * requests by name. ConvertToMappedMember finds the requested concept in a per-instance table of
 * delegates and calls the matching ConceptMapping_ handler. Each handler first uses IsUDT to
 * decide whether the row describes a user-defined type. Built-in types are answered from static
 * tables filled once by the static constructor. For user-defined types the handler queries the
 * type's TYPECODE over the connection, writes it into underlyingValues[0], and passes on to the
 * UDTConceptMapping_ variant, which reads the UDT table instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// DbDataTypeMappedConverter used by the IVsSimpleDataReader to convert and map specific concept types.
    /// </summary>
    internal class OracleProviderDataTypeMappedConverter : DataMappedObjectConverter
    {
        #region Private Delegate Types
        /// <summary>
        /// Concept map member delegate used to dynamically access the dictionary for calling functions associated with the specific concept.
        /// </summary>
        /// <param name="typeName">The provider type name.</param>
        /// <param name="underlyingValues">The raw underlying data.</param>
        /// <param name="parameters">Requested concept map parameters.</param>
        /// <returns>The requested concept information.</returns>
        protected delegate object ConceptMappingDelegate(string typeName, object[] underlyingValues, object[] parameters);
        #endregion

        #region Public Fields
        /// <summary>
        /// IsUDT compares the incoming type name to this constant, so an XMLTYPE row stays on the
        /// built-in path even when it carries an owner.
        /// </summary>
        public const string s_vXMLTypeName = "XMLTYPE";
        #endregion

        #region Private Fields
        /// <summary>
        /// Cache behind the ConnectionSupport property. It stays null until the property first
        /// finds a site that supplies the service.
        /// </summary>
        private OracleProviderConnectionSupport m_vConnectionSupport;
        #endregion

        #region Protected Fields
        /// <summary>
        /// Per-instance table from concept name to handler, filled by the constructor. The keys
        /// ignore case, so "length" and "Length" reach the same handler.
        /// </summary>
        protected Dictionary<string, ConceptMappingDelegate> m_vConceptTypeMapping;
        /// <summary>
        /// Built-in type table shared by all instances, keyed by Oracle type name without case. It
        /// is written only in the static constructor and only read afterwards.
        /// </summary>
        protected static Dictionary<string, OracleProviderTypeConceptInformation> s_vTypeConceptInformationDictionary;
        /// <summary>
        /// Table for user-defined types, keyed by the TYPECODE returned by GetUDTTypeInfo rather
        /// than by a type name.
        /// </summary>
        protected static Dictionary<string, OracleProviderTypeConceptInformation> s_vUDTTypeConceptInformationDictionary;
        /// <summary>
        /// Fallback lengths, read only when the metadata reports a length of 0.
        /// </summary>
        protected static Dictionary<string, int> s_vDefaultSizeDictionary;
        #endregion

        #region Internal Fields
        /// <summary>
        /// These names are the keys of m_vConceptTypeMapping, and each key selects one
        /// ConceptMapping_ handler.
        /// </summary>
        internal const string c_vUserDataTypeConceptName = "UserDataType";
        internal const string c_vNativeDataTypeConceptName = "NativeDataType";
        internal const string c_vProviderDataTypeConceptName = "ProviderDataType";
        internal const string c_vProviderDbTypeConceptName = "ProviderDbType";
        internal const string c_vFrameworkDataTypeConceptName = "FrameworkDataType";
        internal const string c_vLengthConceptName = "Length";
        #endregion

        #region Properties
        /// <summary>
        /// The <see cref="OracleProviderConnectionSupport" /> object being used by the converter for supporting this concept.
        /// </summary>
        public OracleProviderConnectionSupport ConnectionSupport
        {
            // Resolved lazily because Site may not be set yet when the converter is built.
            get
            {
                // If there is no site, or the service is not an OracleProviderConnectionSupport,
                // this returns null. Any caller that then reaches OracleDbProvider or
                // UILConnection fails, and ConvertToMappedMember reports that failure as a missing
                // mapping.
                if (m_vConnectionSupport == null && Site != null)
                {
                    m_vConnectionSupport = Site.GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
                }

                return m_vConnectionSupport;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Runs once before first use and builds all three static tables. Dictionary.Add throws on
        /// a duplicate key under the case-insensitive comparer, so each type name may appear only
        /// once per table.
        /// </summary>
        static OracleProviderDataTypeMappedConverter()
        {
            // Provider Type Dictionary Initialization
            s_vTypeConceptInformationDictionary = new Dictionary<string, OracleProviderTypeConceptInformation>(40, StringComparer.InvariantCultureIgnoreCase);
            s_vUDTTypeConceptInformationDictionary = new Dictionary<string, OracleProviderTypeConceptInformation>(4, StringComparer.InvariantCultureIgnoreCase);
            s_vDefaultSizeDictionary = new Dictionary<string, int>(12, StringComparer.InvariantCultureIgnoreCase);

            // Each entry holds the type name, a framework type name from Type.ToString() (for
            // example "System.Byte[]"), the user data type format strings, and a DbType. Format 0
            // is the bare name that ConceptMapping_UserDataType returns.
            s_vTypeConceptInformationDictionary.Add("BFILE", new OracleProviderTypeConceptInformation("BFILE", typeof(byte[]).ToString(), new string[] { "BFILE" }, System.Data.DbType.Object));
            s_vTypeConceptInformationDictionary.Add("BINARY_DOUBLE", new OracleProviderTypeConceptInformation("BINARY_DOUBLE", typeof(double).ToString(), new string[] { "BINARY_DOUBLE" }, System.Data.DbType.Double));
            s_vTypeConceptInformationDictionary.Add("BINARY_FLOAT", new OracleProviderTypeConceptInformation("BINARY_FLOAT", typeof(float).ToString(), new string[] { "BINARY_FLOAT" }, System.Data.DbType.Single));
            s_vTypeConceptInformationDictionary.Add("BINARY_INTEGER", new OracleProviderTypeConceptInformation("BINARY_INTEGER", typeof(int).ToString(), new string[] { "BINARY_INTEGER" }, System.Data.DbType.Int32));
            s_vTypeConceptInformationDictionary.Add("BLOB", new OracleProviderTypeConceptInformation("BLOB", typeof(byte[]).ToString(), new string[] { "BLOB" }, System.Data.DbType.Object));
            s_vTypeConceptInformationDictionary.Add("BOOLEAN", new OracleProviderTypeConceptInformation("BOOLEAN", typeof(bool).ToString(), new string[] { "BOOLEAN" }, System.Data.DbType.Boolean));
            s_vTypeConceptInformationDictionary.Add("PL/SQL BOOLEAN", new OracleProviderTypeConceptInformation("PL/SQL BOOLEAN", typeof(bool).ToString(), new string[] { "PL/SQL BOOLEAN" }, System.Data.DbType.Boolean));
            s_vTypeConceptInformationDictionary.Add("BYTE", new OracleProviderTypeConceptInformation("BYTE", typeof(byte).ToString(), new string[] { "BYTE" }, System.Data.DbType.Byte));
            // The later formats take size or precision arguments for string.Format. For example,
            // "CHAR({0})" with 10 gives "CHAR(10)".
            s_vTypeConceptInformationDictionary.Add("CHAR", new OracleProviderTypeConceptInformation("CHAR", typeof(string).ToString(), new string[] { "CHAR", "CHAR({0})" }, System.Data.DbType.StringFixedLength));
            s_vTypeConceptInformationDictionary.Add("CHARACTER", new OracleProviderTypeConceptInformation("CHARACTER", typeof(string).ToString(), new string[] { "CHARACTER", "CHARACTER({0})" }, System.Data.DbType.StringFixedLength));
            s_vTypeConceptInformationDictionary.Add("CLOB", new OracleProviderTypeConceptInformation("CLOB", typeof(string).ToString(), new string[] { "CLOB" }, System.Data.DbType.Object));
            s_vTypeConceptInformationDictionary.Add("DATE", new OracleProviderTypeConceptInformation("DATE", typeof(DateTime).ToString(), new string[] { "DATE" }, System.Data.DbType.Date));
            s_vTypeConceptInformationDictionary.Add("DEC", new OracleProviderTypeConceptInformation("DEC", typeof(decimal).ToString(), new string[] { "DEC" }, System.Data.DbType.Decimal));
            s_vTypeConceptInformationDictionary.Add("DECIMAL", new OracleProviderTypeConceptInformation("DECIMAL", typeof(decimal).ToString(), new string[] { "DECIMAL" }, System.Data.DbType.Decimal));
            s_vTypeConceptInformationDictionary.Add("DOUBLE PRECISION", new OracleProviderTypeConceptInformation("DOUBLE PRECISION", typeof(decimal).ToString(), new string[] { "DOUBLE PRECISION" }, System.Data.DbType.Single));
            s_vTypeConceptInformationDictionary.Add("FLOAT", new OracleProviderTypeConceptInformation("FLOAT", typeof(decimal).ToString(), new string[] { "FLOAT" }, System.Data.DbType.Single));
            s_vTypeConceptInformationDictionary.Add("INT", new OracleProviderTypeConceptInformation("INT", typeof(decimal).ToString(), new string[] { "INT" }, System.Data.DbType.Decimal));
            s_vTypeConceptInformationDictionary.Add("INTEGER", new OracleProviderTypeConceptInformation("INTEGER", typeof(decimal).ToString(), new string[] { "INTEGER" }, System.Data.DbType.Decimal));
            // The interval formats place the precision inside the name, so "INTERVAL DAY ({0}) TO
            // SECOND ({1})" with 2 and 6 gives "INTERVAL DAY (2) TO SECOND (6)".
            s_vTypeConceptInformationDictionary.Add("INTERVAL DAY TO SECOND", new OracleProviderTypeConceptInformation("INTERVAL DAY TO SECOND", typeof(TimeSpan).ToString(), new string[] { "INTERVAL DAY TO SECOND", "INTERVAL DAY ({0}) TO SECOND", "INTERVAL DAY ({0}) TO SECOND ({1})" }, System.Data.DbType.Object));
            s_vTypeConceptInformationDictionary.Add("INTERVAL YEAR TO MONTH", new OracleProviderTypeConceptInformation("INTERVAL YEAR TO MONTH", typeof(long).ToString(), new string[] { "INTERVAL YEAR TO MONTH", "INTERVAL YEAR ({0}) TO MONTH" }, System.Data.DbType.Int64));
            s_vTypeConceptInformationDictionary.Add("LONG", new OracleProviderTypeConceptInformation("LONG", typeof(string).ToString(), new string[] { "LONG" }, System.Data.DbType.String));
            s_vTypeConceptInformationDictionary.Add("LONG RAW", new OracleProviderTypeConceptInformation("LONG RAW", typeof(byte[]).ToString(), new string[] { "LONG RAW" }, System.Data.DbType.Binary));
            s_vTypeConceptInformationDictionary.Add("NATURAL", new OracleProviderTypeConceptInformation("NATURAL", typeof(int).ToString(), new string[] { "NATURAL" }, System.Data.DbType.Int32));
            s_vTypeConceptInformationDictionary.Add("NATURALN", new OracleProviderTypeConceptInformation("NATURALN", typeof(int).ToString(), new string[] { "NATURALN" }, System.Data.DbType.Int32));
            s_vTypeConceptInformationDictionary.Add("NCHAR", new OracleProviderTypeConceptInformation("NCHAR", typeof(string).ToString(), new string[] { "NCHAR", "NCHAR({0})" }, System.Data.DbType.StringFixedLength));
            s_vTypeConceptInformationDictionary.Add("NCLOB", new OracleProviderTypeConceptInformation("NCLOB", typeof(string).ToString(), new string[] { "NCLOB" }, System.Data.DbType.Object));
            s_vTypeConceptInformationDictionary.Add("NUMBER", new OracleProviderTypeConceptInformation("NUMBER", typeof(decimal).ToString(), new string[] { "NUMBER", "NUMBER({0})", "NUMBER({0},{1})" }, System.Data.DbType.Decimal));
            s_vTypeConceptInformationDictionary.Add("NUMERIC", new OracleProviderTypeConceptInformation("NUMERIC", typeof(decimal).ToString(), new string[] { "NUMERIC" }, System.Data.DbType.Decimal));
            s_vTypeConceptInformationDictionary.Add("NVARCHAR2", new OracleProviderTypeConceptInformation("NVARCHAR2", typeof(string).ToString(), new string[] { "NVARCHAR2", "NVARCHAR2({0})" }, System.Data.DbType.String));
            s_vTypeConceptInformationDictionary.Add("POSITIVE", new OracleProviderTypeConceptInformation("POSITIVE", typeof(int).ToString(), new string[] { "POSITIVE" }, System.Data.DbType.Int32));
            s_vTypeConceptInformationDictionary.Add("PLS_INTEGER", new OracleProviderTypeConceptInformation("PLS_INTEGER", typeof(int).ToString(), new string[] { "PLS_INTEGER" }, System.Data.DbType.Int32));
            s_vTypeConceptInformationDictionary.Add("POSITIVEN", new OracleProviderTypeConceptInformation("POSITIVEN", typeof(int).ToString(), new string[] { "POSITIVEN" }, System.Data.DbType.Int32));
            s_vTypeConceptInformationDictionary.Add("RAW", new OracleProviderTypeConceptInformation("RAW", typeof(byte[]).ToString(), new string[] { "RAW" }, System.Data.DbType.Binary));
            s_vTypeConceptInformationDictionary.Add("REAL", new OracleProviderTypeConceptInformation("REAL", typeof(decimal).ToString(), new string[] { "REAL" }, System.Data.DbType.Single));
            s_vTypeConceptInformationDictionary.Add("REF CURSOR", new OracleProviderTypeConceptInformation("REF CURSOR", typeof(object).ToString(), new string[] { "REF CURSOR" }, System.Data.DbType.Object));
            s_vTypeConceptInformationDictionary.Add("ROWID", new OracleProviderTypeConceptInformation("ROWID", typeof(string).ToString(), new string[] { "ROWID" }, System.Data.DbType.String));
            s_vTypeConceptInformationDictionary.Add("SIGNTYPE", new OracleProviderTypeConceptInformation("SIGNTYPE", typeof(int).ToString(), new string[] { "SIGNTYPE" }, System.Data.DbType.Int32));
            s_vTypeConceptInformationDictionary.Add("SMALLINT", new OracleProviderTypeConceptInformation("SMALLINT", typeof(int).ToString(), new string[] { "SMALLINT" }, System.Data.DbType.Int32));
            s_vTypeConceptInformationDictionary.Add("STRING", new OracleProviderTypeConceptInformation("STRING", typeof(string).ToString(), new string[] { "STRING", "STRING({0})" }, System.Data.DbType.String));
            s_vTypeConceptInformationDictionary.Add("TIMESTAMP", new OracleProviderTypeConceptInformation("TIMESTAMP", typeof(DateTime).ToString(), new string[] { "TIMESTAMP", "TIMESTAMP({0})" }, System.Data.DbType.DateTime));
            s_vTypeConceptInformationDictionary.Add("TIMESTAMP WITH LOCAL TIME ZONE", new OracleProviderTypeConceptInformation("TIMESTAMP WITH LOCAL TIME ZONE", typeof(DateTime).ToString(), new string[] { "TIMESTAMP WITH LOCAL TIME ZONE", "TIMESTAMP ({0}) WITH LOCAL TIME ZONE" }, System.Data.DbType.DateTime));
            s_vTypeConceptInformationDictionary.Add("TIMESTAMP WITH TIME ZONE", new OracleProviderTypeConceptInformation("TIMESTAMP WITH TIME ZONE", typeof(DateTime).ToString(), new string[] { "TIMESTAMP WITH TIME ZONE", "TIMESTAMP ({0}) WITH TIME ZONE" }, System.Data.DbType.DateTime));
            s_vTypeConceptInformationDictionary.Add("VARCHAR2", new OracleProviderTypeConceptInformation("VARCHAR2", typeof(string).ToString(), new string[] { "VARCHAR2", "VARCHAR2({0})" }, System.Data.DbType.String));
            s_vTypeConceptInformationDictionary.Add("VARCHAR", new OracleProviderTypeConceptInformation("VARCHAR", typeof(string).ToString(), new string[] { "VARCHAR", "VARCHAR({0})" }, System.Data.DbType.String));
            s_vTypeConceptInformationDictionary.Add("UROWID", new OracleProviderTypeConceptInformation("UROWID", typeof(string).ToString(), new string[] { "UROWID" }, System.Data.DbType.String));
            s_vTypeConceptInformationDictionary.Add(s_vXMLTypeName, new OracleProviderTypeConceptInformation(s_vXMLTypeName, typeof(string).ToString(), new string[] { s_vXMLTypeName, "XMLTYPE({0})" }, System.Data.DbType.String)); // XmlType
            s_vTypeConceptInformationDictionary.Add("REF", new OracleProviderTypeConceptInformation("REF", typeof(object).ToString(), new string[] { "REF" }, System.Data.DbType.Object));
            s_vTypeConceptInformationDictionary.Add("OBJECT", new OracleProviderTypeConceptInformation("OBJECT", typeof(object).ToString(), new string[] { "OBJECT" }, System.Data.DbType.Object));

            // The UDT formats are filled with owner and type name by the UDTConceptMapping_
            // methods. "{0}" is used when there is no owner, and "{0}.{1}" gives, for example,
            // "OWNER1.POINT_T".
            s_vUDTTypeConceptInformationDictionary.Add("NESTEDTABLE", new OracleProviderTypeConceptInformation("NESTEDTABLE", typeof(object).ToString(), new string[] { "{0}", "{0}.{1}" }, System.Data.DbType.Object));
            s_vUDTTypeConceptInformationDictionary.Add("OBJECT", new OracleProviderTypeConceptInformation("OBJECT", typeof(object).ToString(), new string[] { "{0}", "{0}.{1}" }, System.Data.DbType.Object));
            // Both REF formats are the literal "REF", so a REF row maps to "REF" whether or not an
            // owner is present.
            s_vUDTTypeConceptInformationDictionary.Add("REF", new OracleProviderTypeConceptInformation("REF", typeof(object).ToString(), new string[] { "REF", "REF" }, System.Data.DbType.Object));
            s_vUDTTypeConceptInformationDictionary.Add("VARRAY", new OracleProviderTypeConceptInformation("VARRAY", typeof(object).ToString(), new string[] { "{0}", "{0}.{1}" }, System.Data.DbType.Object));

            // Sizes used by ConceptMapping_Length when the reported length is 0. For example, a
            // CLOB with length 0 reports 65536.
            s_vDefaultSizeDictionary.Add("BFILE", 65536);
            s_vDefaultSizeDictionary.Add("BLOB", 65536);
            s_vDefaultSizeDictionary.Add("CLOB", 65536);
            s_vDefaultSizeDictionary.Add("CHAR", 32767);
            s_vDefaultSizeDictionary.Add("LONG", 32767);
            s_vDefaultSizeDictionary.Add("LONG RAW", 32767);
            s_vDefaultSizeDictionary.Add("NCHAR", 32767);
            s_vDefaultSizeDictionary.Add("NCLOB", 32768);
            s_vDefaultSizeDictionary.Add("NVARCHAR2", 32767);
            s_vDefaultSizeDictionary.Add("RAW", 32767);
            s_vDefaultSizeDictionary.Add("VARCHAR2", 32767);
            s_vDefaultSizeDictionary.Add(s_vXMLTypeName, 32767);
        }
        #endregion

        /// <summary>
        /// Passes a null connection to the base constructor, so conversions that need the
        /// connection rely on ConnectionSupport being found through Site.
        /// </summary>
        public OracleProviderDataTypeMappedConverter()
            : this(null)
        {
              
        }

        public OracleProviderDataTypeMappedConverter(IVsDataConnection connection)
            : base(connection)
        {
            // Each handler shares the ConceptMappingDelegate signature. A concept name with no
            // entry here surfaces from ConvertToMappedMember as NotImplementedException.
            m_vConceptTypeMapping = new Dictionary<string, ConceptMappingDelegate>(5, StringComparer.InvariantCultureIgnoreCase);
            m_vConceptTypeMapping.Add(c_vUserDataTypeConceptName, ConceptMapping_UserDataType);
            m_vConceptTypeMapping.Add(c_vNativeDataTypeConceptName, ConceptMapping_NativeDataType);
            m_vConceptTypeMapping.Add(c_vProviderDataTypeConceptName, ConceptMapping_ProviderDataType);
            m_vConceptTypeMapping.Add(c_vProviderDbTypeConceptName, ConceptMapping_ProviderDbType);
            m_vConceptTypeMapping.Add(c_vFrameworkDataTypeConceptName, ConceptMapping_FrameworkDataType);
            m_vConceptTypeMapping.Add(c_vLengthConceptName, ConceptMapping_Length);
        }

        #region Public Methods
        /// <summary />
        public OracleProviderTypeConceptInformation GetOracleProviderTypeConceptInformation(string type)
        {
            try
            {
                // Matches a pair of parentheses around exactly one character. "RAW(8)" becomes
                // "RAW", while "VARCHAR2(20)" does not match and is looked up unchanged.
                string pattern = @"(\(.\))";

                string cleanType = string.Empty;

                // Regex.IsMatch throws ArgumentNullException for a null type, which sends a null
                // input to the catch block and so to the default type.
                if (Regex.IsMatch(type, pattern))
                {
                    cleanType = Regex.Replace(type, pattern, string.Empty);
                }
                else
                {
                    cleanType = type;
                }

                // The indexer throws KeyNotFoundException for an unknown name, and that also ends
                // in the catch block.
                return s_vTypeConceptInformationDictionary[cleanType];
            }
            catch
            {
                // Any failure above returns the provider's default type entry. If that default
                // name is not in the table, or ConnectionSupport is null, the exception leaves
                // this catch unhandled.
                return s_vTypeConceptInformationDictionary[this.ConnectionSupport.OracleDbProvider.GetDefaultProviderDbTypeName()];
            }
        }

        /// <summary />
        public OracleProviderTypeConceptInformation FindOracleProviderTypeConceptInformation(string type)
        {
            // Unlike GetOracleProviderTypeConceptInformation, this does not strip parentheses and
            // does not fall back to a default.
            try
            {
                return s_vTypeConceptInformationDictionary[type];
            }
            catch
            {
                // A missing key or a null key both give null, so callers must test the result.
                return null;
            }
        }

        /// <summary />
        public OracleProviderTypeConceptInformation GetUDTOracleProviderTypeConceptInformation(string type)
        {
            // The type here is a TYPECODE such as "OBJECT" or "VARRAY", not a type name.
            try
            {
                return s_vUDTTypeConceptInformationDictionary[type];
            }
            catch
            {
                // An unknown TYPECODE falls back to the built-in default type's entry, whose
                // formats are built-in type names rather than owner and name patterns.
                return s_vTypeConceptInformationDictionary[this.ConnectionSupport.OracleDbProvider.GetDefaultProviderDbTypeName()];
            }
        }

        /// <summary />
        public static OracleProviderTypeConceptInformation FindUDTOracleProviderTypeConceptInformation(string type)
        {
            // Static because it reads only static data, so it can be called without a connection.
            try
            {
                return s_vUDTTypeConceptInformationDictionary[type];
            }
            catch
            {
                return null;
            }
        }
        #endregion

        #region Protected Methods
        /// <summary />
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to catch whatever gets thrown and re-throw a new general exception.")]
        protected override object ConvertToMappedMember(string typeName, string mappedMemberName, object[] underlyingValues, object[] parameters)
        {
            try
            {
                // The handler runs inside the try block, so its own exceptions also reach the
                // catch, not just a missing concept key.
                return m_vConceptTypeMapping[mappedMemberName].Invoke(typeName, underlyingValues, parameters);
            }
            catch
            {
                // Every failure is rethrown as NotImplementedException with this message. A failed
                // UDT query or a non-int length therefore looks the same as an unmapped concept to
                // the caller.
                throw new NotImplementedException(string.Format("There is no mapping for the \"{0}\" mapped member.", mappedMemberName));
            }
        }

        /// <summary />
        protected virtual object ConceptMapping_UserDataType(string typeName, object[] underlyingValues, object[] parameters)
        {
            // Expects [0] = type name, [1] = owner, [2] = object name, and [3] = length as an int.
            if (IsUDT(underlyingValues))
            {
                // Replaces the caller's [0] in place with the TYPECODE returned by the query. The
                // UDT handler then looks up that code instead of the original type name.
                underlyingValues[0] = GetUDTTypeInfo(underlyingValues[1] as string, underlyingValues[2] as string)[0];

                return UDTConceptMapping_UserDataType(typeName, underlyingValues, parameters);
            }

            // An unknown or sized name falls back to the provider's default type, so the result is
            // that type's bare name.
            OracleProviderTypeConceptInformation typeInfo = GetOracleProviderTypeConceptInformation(underlyingValues[0] as string);

            return typeInfo.m_vUserDataTypeFormats[0];
        }

        /// <summary />
        protected virtual object ConceptMapping_NativeDataType(string typeName, object[] underlyingValues, object[] parameters)
        {
            if (IsUDT(underlyingValues))
            {
                underlyingValues[0] = GetUDTTypeInfo(underlyingValues[1] as string, underlyingValues[2] as string)[0];

                return UDTConceptMapping_NativeDataType(typeName, underlyingValues, parameters);
            }

            // For built-in types the raw type name is returned unchanged, with no table lookup.
            return underlyingValues[0];
        }

        /// <summary />
        protected virtual object ConceptMapping_ProviderDataType(string typeName, object[] underlyingValues, object[] parameters)
        {
            if (IsUDT(underlyingValues))
            {
                underlyingValues[0] = GetUDTTypeInfo(underlyingValues[1] as string, underlyingValues[2] as string)[0];

                return UDTConceptMapping_ProviderDataType(typeName, underlyingValues, parameters);
            }

            // The code comes from the provider, not from the static table, and is returned boxed
            // as an int.
            return (int)this.ConnectionSupport.OracleDbProvider.GetProviderDbType(underlyingValues[0] as string);
        }

        /// <summary />
        protected virtual object ConceptMapping_ProviderDbType(string typeName, object[] underlyingValues, object[] parameters)
        {
            if (IsUDT(underlyingValues))
            {
                underlyingValues[0] = GetUDTTypeInfo(underlyingValues[1] as string, underlyingValues[2] as string)[0];

                return UDTConceptMapping_ProviderDbType(typeName, underlyingValues, parameters);
            }

            // Unlike the ProviderDataType concept, this reads the DbType from the static table and
            // returns it as an int.
            return (int)GetOracleProviderTypeConceptInformation(underlyingValues[0] as string).m_vDbType;
        }

        /// <summary />
        protected virtual object ConceptMapping_FrameworkDataType(string typeName, object[] underlyingValues, object[] parameters)
        {
            if (IsUDT(underlyingValues))
            {
                underlyingValues[0] = GetUDTTypeInfo(underlyingValues[1] as string, underlyingValues[2] as string)[0];

                return UDTConceptMapping_FrameworkDataType(typeName, underlyingValues, parameters);
            }

            // Returns the framework type name string stored in the table, for example
            // "System.Decimal" for NUMBER.
            return GetOracleProviderTypeConceptInformation(underlyingValues[0] as string).m_vFrameworkDataType;
        }

        /// <summary />
        protected virtual object ConceptMapping_Length(string typeName, object[] underlyingValues, object[] parameters)
        {
            // The UDT path skips the TYPECODE query because UDTConceptMapping_Length does not use
            // it.
            if (IsUDT(underlyingValues))
            {
                return UDTConceptMapping_Length(typeName, underlyingValues, parameters);
            }

            // The unboxing cast requires [3] to be a boxed int. Any other type, including DBNull,
            // throws, and ConvertToMappedMember turns that into NotImplementedException.
            int vLength = (int)underlyingValues[3];

            object length;

            // A zero length asks for the type's default size. For example, "BLOB" with 0 gives
            // 65536.
            if (vLength == 0)
            {
                try
                {
                    // The default-size keys ignore case, so "clob" finds the CLOB entry.
                    length = s_vDefaultSizeDictionary[underlyingValues[0] as string];
                }
                catch
                {
                    // A type with no default size, such as DATE, keeps 0.
                    length = vLength;
                }
            }
            else
            {
                // A non-zero length is returned as reported.
                return vLength;
            }

            return length;
        }

        /// <summary />
        protected virtual object UDTConceptMapping_UserDataType(string typeName, object[] underlyingValues, object[] parameters)
        {
            // When the TYPECODE is unknown, GetUDTOracleProviderTypeConceptInformation supplies
            // the default built-in entry instead of throwing.
            OracleProviderTypeConceptInformation typeInfo = this.GetUDTOracleProviderTypeConceptInformation(underlyingValues[0] as string);

            // "owner"."typeName"
            string userDataType;

            // The arrays built by GetUDTTypeInfo have four elements, so the empty-string branch is
            // reached only through direct calls with shorter arrays.
            if (underlyingValues.Length >= 3)
            {
                // ConceptMapping_UserDataType reaches this method only when IsUDT found a
                // non-empty owner in [1], so the owner-less format serves other callers.
                if (underlyingValues[1] == null || underlyingValues[1] == DBNull.Value)
                {
                    userDataType = string.Format(typeInfo.m_vUserDataTypeFormats[0], underlyingValues[2]);
                }
                else
                {
                    // With owner "OWNER1" and name "POINT_T" on an OBJECT type, this gives
                    // "OWNER1.POINT_T".
                    userDataType = string.Format(typeInfo.m_vUserDataTypeFormats[1], underlyingValues[1], underlyingValues[2]);
                }
            }
            else
            {
                userDataType = string.Empty;
            }

            return userDataType;
        }

        /// <summary />
        protected virtual object UDTConceptMapping_NativeDataType(string typeName, object[] underlyingValues, object[] parameters)
        {
            // [0] holds the TYPECODE, as in the user data type, provider type and DbType mappings.
            OracleProviderTypeConceptInformation typeInfo = this.GetUDTOracleProviderTypeConceptInformation(underlyingValues[0] as string);

            // "owner"."typeName"
            string nativeDataType;

            // Builds the same text as UDTConceptMapping_UserDataType, so for UDTs the native and
            // user data types are identical.
            if (underlyingValues.Length >= 3)
            {
                if (underlyingValues[1] == null || underlyingValues[1] == DBNull.Value)
                {
                    nativeDataType = string.Format(typeInfo.m_vUserDataTypeFormats[0], underlyingValues[2]);
                }
                else
                {
                    nativeDataType = string.Format(typeInfo.m_vUserDataTypeFormats[1], underlyingValues[1], underlyingValues[2]);
                }
            }
            else
            {
                nativeDataType = string.Empty;
            }

            return nativeDataType;
        }

        /// <summary />
        protected virtual object UDTConceptMapping_ProviderDataType(string typeName, object[] underlyingValues, object[] parameters)
        {
            // Passes the TYPECODE, not the owner-qualified name, to the provider to get its type
            // code.
            return (int)this.ConnectionSupport.OracleDbProvider.GetProviderDbType(underlyingValues[0] as string);
        }

        /// <summary />
        protected virtual object UDTConceptMapping_ProviderDbType(string typeName, object[] underlyingValues, object[] parameters)
        {
            // For the four known TYPECODEs this is always DbType.Object. The default-type fallback
            // covers any other code.
            return (int)GetUDTOracleProviderTypeConceptInformation(underlyingValues[0] as string).m_vDbType;
        }

        /// <summary />
        protected virtual object UDTConceptMapping_FrameworkDataType(string typeName, object[] underlyingValues, object[] parameters)
        {
            // [0] holds the TYPECODE, so the UDT kind table gives the framework type.
            return GetUDTOracleProviderTypeConceptInformation(underlyingValues[0] as string).m_vFrameworkDataType;
        }

        /// <summary />
        protected virtual object UDTConceptMapping_Length(string typeName, object[] underlyingValues, object[] parameters)
        {
            // UDTs always report length 0. No default-size lookup is made for them.
            return 0;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Queries the connection for one user data type, restricted by owner and object name. It
        /// returns [TYPECODE, owner, typeName, null], where the fourth slot is never filled.
        /// </summary>
        protected virtual object[] GetUDTTypeInfo(string owner, string typeName)
        {
            object[] typeInfo = new object[4];

            // The owner and object name restrictions together narrow the query to the single type
            // wanted.
            var restrictions = new List<OracleDDEXRestriction>(2);
            restrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_OwnerName, owner));
            restrictions.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.OraDDEXRestriction_ObjectName, typeName));

            OracleDDEXRestriction[] restrictionsArray = new OracleDDEXRestriction[restrictions.Count];
            restrictions.CopyTo(restrictionsArray);

            DataTable dt = null;

            int retVal = 0;

            // Needs ConnectionSupport and its UILConnection to be available. The result table
            // comes back through the out parameter, and retVal is not checked.
            ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.OraDDEX_UserDataType, restrictionsArray, null, false, out dt, out retVal);

            // An empty result throws here, and the exception surfaces through
            // ConvertToMappedMember as a missing mapping.
            DataRow dr = dt.Rows[0];
            // The TYPECODE value, such as "OBJECT" or "VARRAY", is the key the UDT table is built
            // on.
            typeInfo[0] = dr["TYPECODE"];
            typeInfo[1] = owner;
            typeInfo[2] = typeName;

            // The value read from the row is kept in typeInfo, so it stays usable after the table
            // is disposed.
            dt.Dispose();

            return typeInfo;
        }

        /// <summary>
        /// Decides UDT handling from the row alone, without querying the database.
        /// </summary>
        private bool IsUDT(object[] underlyingValues)
        {
            // XMLTYPE is listed in the built-in table, so it is excluded here before the owner
            // test.
            if (String.Compare(s_vXMLTypeName, underlyingValues[0] as String, StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return false;
            }

            // A null owner, DBNull, a non-string value or an empty string all give false, because
            // the "as string" cast returns null for non-strings. Only a non-empty owner string
            // marks a UDT.
            if (String.IsNullOrEmpty(underlyingValues[1] as string))
            {
                return false;
            }

            return true;
        }
        #endregion

        #region Nested Classes
        /// <summary>
        /// Plain holder for one type's mapping data. The static tables share these instances, so
        /// changing a field changes it for every converter.
        /// </summary>
        public class OracleProviderTypeConceptInformation
        {
            #region Methods
            public OracleProviderTypeConceptInformation(string typeName, string frameworkDataType, string[] userDataTypeFormats, System.Data.DbType dbType)
            {
                m_vTypeName = typeName;
                m_vFrameworkDataType = frameworkDataType;
                m_vUserDataTypeFormats = userDataTypeFormats;
                m_vDbType = dbType;
            }
            #endregion

            #region Members
            /// <summary>
            /// The fields are public and mutable; the handlers read them directly.
            /// </summary>
            public string m_vTypeName;
            public string m_vFrameworkDataType;
            /// <summary>
            /// Index 0 is the bare name. Later entries are string.Format patterns that take size,
            /// precision, or owner and name arguments.
            /// </summary>
            public string[] m_vUserDataTypeFormats;
            public System.Data.DbType m_vDbType;
            #endregion
        }
        #endregion
    }
}
