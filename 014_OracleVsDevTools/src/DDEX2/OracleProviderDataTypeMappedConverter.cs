/*
 * Translates the raw values describing an Oracle data type into the DDEX data-type concepts Visual
 * Studio requests from a mapped-object converter: user type text, native type, provider type code,
 * DbType code, framework type name and length. ConvertToMappedMember picks a per-concept method
 * from a name-keyed delegate table built in the constructor. Each method first checks whether the
 * values describe a user-defined type; otherwise it answers from static tables filled once by the
 * static constructor. For user-defined types, several methods first query the live connection
 * through GetUDTTypeInfo for the type code, then answer from a second, smaller table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SD = System.Data;
using Oracle.Management.Omo;
using Oracle.DataAccess.Client;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Microsoft.VisualStudio.Data.Framework;

namespace Oracle.VsDevTools.DDEX2
{
	/// <summary>
	/// Positions in underlyingValues are read by fixed index throughout. Index 0 is compared to
	/// USERDEFINEDTYPE and returned as the native type, and index 1 is the key into the type
	/// tables. Indexes 2 and 3 are the owner and type name used for user-defined types, and index 4
	/// holds the length as a boxed int.
	/// </summary>
	internal class OracleProviderDataTypeMappedConverter : DataMappedObjectConverter
	{
		/// <summary>
		/// Signature shared by every per-concept method so they can sit in one lookup table; the
		/// arguments are those ConvertToMappedMember receives, minus the concept name.
		/// </summary>
		protected delegate object ConceptMappingDelegate(string typeName, object[] underlyingValues, object[] parameters);

		/// <summary>
		/// One row of the static type tables, pairing an Oracle type name with its OracleDbType,
		/// its .NET type name as produced by Type.ToString, its display format strings and its
		/// System.Data.DbType.
		/// </summary>
		public class OracleProviderTypeConceptInformation
		{
			public string m_vTypeName;

			public OracleDbType m_vProviderDbType;

			public string m_vFrameworkDataType;

			/// <summary>
			/// Index 0 is the bare type name, and later entries are composite format strings with
			/// placeholders. For the user-defined rows, index 0 formats the type name alone and
			/// index 1 formats the owner and then the type name.
			/// </summary>
			public string[] m_vUserDataTypeFormats;

			public DbType m_vDbType;

			public OracleProviderTypeConceptInformation(string typeName, OracleDbType providerDbType, string frameworkDataType, string[] userDataTypeFormats, DbType dbType)
			{
				m_vTypeName = typeName;
				m_vProviderDbType = providerDbType;
				m_vFrameworkDataType = frameworkDataType;
				m_vUserDataTypeFormats = userDataTypeFormats;
				m_vDbType = dbType;
			}
		}

		/// <summary>
		/// These concept names equal the keys the constructor registers in the delegate table.
		/// </summary>
		internal const string c_vUserDataTypeConceptName = "UserDataType";

		internal const string c_vNativeDataTypeConceptName = "NativeDataType";

		internal const string c_vProviderDataTypeConceptName = "ProviderDataType";

		internal const string c_vProviderDbTypeConceptName = "ProviderDbType";

		internal const string c_vFrameworkDataTypeConceptName = "FrameworkDataType";

		internal const string c_vLengthConceptName = "Length";

		/// <summary>
		/// When underlyingValues[0] holds this value, every concept method takes its
		/// user-defined-type branch; the comparison ignores case.
		/// </summary>
		public const string s_vUDTTypeName = "USERDEFINEDTYPE";

		/// <summary>
		/// Filled lazily by the ConnectionSupport property.
		/// </summary>
		private OracleProviderConnectionSupport m_vConnectionSupport;

		/// <summary>
		/// Per-instance map from concept name to method, ignoring case. The delegates bind to
		/// virtual methods, so overrides in a derived converter are the ones invoked.
		/// </summary>
		protected Dictionary<string, ConceptMappingDelegate> m_vConceptTypeMapping;

		/// <summary>
		/// Maps built-in Oracle type names to concept rows; it is filled once and read by the
		/// static Get/Find helpers.
		/// </summary>
		protected static Dictionary<string, OracleProviderTypeConceptInformation> s_vTypeConceptInformationDictionary;

		/// <summary>
		/// Keyed by type code (NESTEDTABLE, OBJECT, REF, VARRAY), the value GetUDTTypeInfo reads
		/// from the TYPECODE column.
		/// </summary>
		protected static Dictionary<string, OracleProviderTypeConceptInformation> s_vUDTTypeConceptInformationDictionary;

		/// <summary>
		/// Returned by GetOracleProviderTypeConceptInformation on a miss, so an unknown built-in
		/// type is treated as VARCHAR2.
		/// </summary>
		protected static OracleProviderTypeConceptInformation s_vDefaultTypeConceptInformation;

		/// <summary>
		/// Fallback for unknown user-defined type codes, which are treated as a plain OBJECT.
		/// </summary>
		protected static OracleProviderTypeConceptInformation s_vUDTDefaultTypeConceptInformation;

		/// <summary>
		/// Length reported when a type's stored length is 0; types absent from this table keep 0.
		/// </summary>
		protected static Dictionary<string, int> s_vDefaultSizeDictionary;

		public OracleProviderConnectionSupport ConnectionSupport
		{
			get
			{
				// Caches only a non-null result. A lookup made before the converter is sited, or
				// one that yields no OracleProviderConnectionSupport, returns null and is retried
				// on the next access.
				if (m_vConnectionSupport == null && base.Site != null)
				{
					m_vConnectionSupport = (base.Site as IServiceProvider).GetService(typeof(IVsDataConnectionSupport)) as OracleProviderConnectionSupport;
				}
				return m_vConnectionSupport;
			}
		}

		static OracleProviderDataTypeMappedConverter()
		{
			// All three tables use invariant, case-insensitive keys, so 'varchar2' and 'VARCHAR2'
			// find the same row; the capacities are only initial sizes.
			s_vTypeConceptInformationDictionary = new Dictionary<string, OracleProviderTypeConceptInformation>(40, StringComparer.InvariantCultureIgnoreCase);
			s_vUDTTypeConceptInformationDictionary = new Dictionary<string, OracleProviderTypeConceptInformation>(4, StringComparer.InvariantCultureIgnoreCase);
			s_vDefaultTypeConceptInformation = new OracleProviderTypeConceptInformation("VARCHAR2", OracleDbType.Varchar2, typeof(string).ToString(), new string[2]
			{
				"VARCHAR2",
				"VARCHAR2({0})"
			}, DbType.String);
			s_vUDTDefaultTypeConceptInformation = new OracleProviderTypeConceptInformation("OBJECT", OracleDbType.Object, typeof(object).ToString(), new string[1]
			{
				"OBJECT"
			}, DbType.Object);
			s_vDefaultSizeDictionary = new Dictionary<string, int>(12, StringComparer.InvariantCultureIgnoreCase);
			// Add throws on a duplicate key, so each name may appear only once per table. Several
			// names share one mapping: INT, REAL, FLOAT and DOUBLE PRECISION all map to
			// OracleDbType.Decimal with System.Decimal.
			s_vTypeConceptInformationDictionary.Add("BFILE", new OracleProviderTypeConceptInformation("BFILE", OracleDbType.BFile, typeof(byte[]).ToString(), new string[1]
			{
				"BFILE"
			}, DbType.Binary));
			s_vTypeConceptInformationDictionary.Add("BINARY_DOUBLE", new OracleProviderTypeConceptInformation("BINARY_DOUBLE", OracleDbType.BinaryDouble, typeof(double).ToString(), new string[1]
			{
				"BINARY_DOUBLE"
			}, DbType.Double));
			s_vTypeConceptInformationDictionary.Add("BINARY_FLOAT", new OracleProviderTypeConceptInformation("BINARY_FLOAT", OracleDbType.BinaryFloat, typeof(float).ToString(), new string[1]
			{
				"BINARY_FLOAT"
			}, DbType.Single));
			s_vTypeConceptInformationDictionary.Add("BINARY_INTEGER", new OracleProviderTypeConceptInformation("BINARY_INTEGER", OracleDbType.Int32, typeof(int).ToString(), new string[1]
			{
				"BINARY_INTEGER"
			}, DbType.Int32));
			s_vTypeConceptInformationDictionary.Add("BLOB", new OracleProviderTypeConceptInformation("BLOB", OracleDbType.Blob, typeof(byte[]).ToString(), new string[1]
			{
				"BLOB"
			}, DbType.Binary));
			// BOOLEAN is carried as OracleDbType.Int32, while its framework type is System.Boolean
			// and its DbType is Boolean.
			s_vTypeConceptInformationDictionary.Add("BOOLEAN", new OracleProviderTypeConceptInformation("BOOLEAN", OracleDbType.Int32, typeof(bool).ToString(), new string[1]
			{
				"BOOLEAN"
			}, DbType.Boolean));
			s_vTypeConceptInformationDictionary.Add("BYTE", new OracleProviderTypeConceptInformation("BYTE", OracleDbType.Byte, typeof(byte).ToString(), new string[1]
			{
				"BYTE"
			}, DbType.Byte));
			s_vTypeConceptInformationDictionary.Add("CHAR", new OracleProviderTypeConceptInformation("CHAR", OracleDbType.Char, typeof(string).ToString(), new string[2]
			{
				"CHAR",
				"CHAR({0})"
			}, DbType.StringFixedLength));
			s_vTypeConceptInformationDictionary.Add("CHARACTER", new OracleProviderTypeConceptInformation("CHARACTER", OracleDbType.Char, typeof(string).ToString(), new string[2]
			{
				"CHARACTER",
				"CHARACTER({0})"
			}, DbType.StringFixedLength));
			s_vTypeConceptInformationDictionary.Add("CLOB", new OracleProviderTypeConceptInformation("CLOB", OracleDbType.Clob, typeof(string).ToString(), new string[1]
			{
				"CLOB"
			}, DbType.String));
			s_vTypeConceptInformationDictionary.Add("DATE", new OracleProviderTypeConceptInformation("DATE", OracleDbType.Date, typeof(DateTime).ToString(), new string[1]
			{
				"DATE"
			}, DbType.DateTime));
			s_vTypeConceptInformationDictionary.Add("DEC", new OracleProviderTypeConceptInformation("DEC", OracleDbType.Decimal, typeof(decimal).ToString(), new string[1]
			{
				"DEC"
			}, DbType.Decimal));
			s_vTypeConceptInformationDictionary.Add("DECIMAL", new OracleProviderTypeConceptInformation("DECIMAL", OracleDbType.Decimal, typeof(decimal).ToString(), new string[1]
			{
				"DECIMAL"
			}, DbType.Decimal));
			s_vTypeConceptInformationDictionary.Add("DOUBLE PRECISION", new OracleProviderTypeConceptInformation("DOUBLE PRECISION", OracleDbType.Decimal, typeof(decimal).ToString(), new string[1]
			{
				"DOUBLE PRECISION"
			}, DbType.Decimal));
			s_vTypeConceptInformationDictionary.Add("FLOAT", new OracleProviderTypeConceptInformation("FLOAT", OracleDbType.Decimal, typeof(decimal).ToString(), new string[1]
			{
				"FLOAT"
			}, DbType.Decimal));
			s_vTypeConceptInformationDictionary.Add("INT", new OracleProviderTypeConceptInformation("INT", OracleDbType.Decimal, typeof(decimal).ToString(), new string[1]
			{
				"INT"
			}, DbType.Decimal));
			s_vTypeConceptInformationDictionary.Add("INTEGER", new OracleProviderTypeConceptInformation("INTEGER", OracleDbType.Decimal, typeof(decimal).ToString(), new string[1]
			{
				"INTEGER"
			}, DbType.Decimal));
			// Three formats are listed: bare, with one placeholder, and with two placeholders. The
			// DbType is Int64 although the framework type is TimeSpan.
			s_vTypeConceptInformationDictionary.Add("INTERVAL DAY TO SECOND", new OracleProviderTypeConceptInformation("INTERVAL DAY TO SECOND", OracleDbType.IntervalDS, typeof(TimeSpan).ToString(), new string[3]
			{
				"INTERVAL DAY TO SECOND",
				"INTERVAL DAY ({0}) TO SECOND",
				"INTERVAL DAY ({0}) TO SECOND ({1})"
			}, DbType.Int64));
			s_vTypeConceptInformationDictionary.Add("INTERVAL YEAR TO MONTH", new OracleProviderTypeConceptInformation("INTERVAL YEAR TO MONTH", OracleDbType.IntervalYM, typeof(long).ToString(), new string[2]
			{
				"INTERVAL YEAR TO MONTH",
				"INTERVAL YEAR ({0}) TO MONTH"
			}, DbType.Int64));
			s_vTypeConceptInformationDictionary.Add("LONG", new OracleProviderTypeConceptInformation("LONG", OracleDbType.Long, typeof(string).ToString(), new string[1]
			{
				"LONG"
			}, DbType.String));
			s_vTypeConceptInformationDictionary.Add("LONG RAW", new OracleProviderTypeConceptInformation("LONG RAW", OracleDbType.LongRaw, typeof(byte[]).ToString(), new string[1]
			{
				"LONG RAW"
			}, DbType.Binary));
			s_vTypeConceptInformationDictionary.Add("NATURAL", new OracleProviderTypeConceptInformation("NATURAL", OracleDbType.Int32, typeof(int).ToString(), new string[1]
			{
				"NATURAL"
			}, DbType.Int32));
			s_vTypeConceptInformationDictionary.Add("NATURALN", new OracleProviderTypeConceptInformation("NATURALN", OracleDbType.Int32, typeof(int).ToString(), new string[1]
			{
				"NATURALN"
			}, DbType.Int32));
			s_vTypeConceptInformationDictionary.Add("NCHAR", new OracleProviderTypeConceptInformation("NCHAR", OracleDbType.NChar, typeof(string).ToString(), new string[2]
			{
				"NCHAR",
				"NCHAR({0})"
			}, DbType.StringFixedLength));
			s_vTypeConceptInformationDictionary.Add("NCLOB", new OracleProviderTypeConceptInformation("NCLOB", OracleDbType.NClob, typeof(string).ToString(), new string[1]
			{
				"NCLOB"
			}, DbType.String));
			s_vTypeConceptInformationDictionary.Add("NUMBER", new OracleProviderTypeConceptInformation("NUMBER", OracleDbType.Decimal, typeof(decimal).ToString(), new string[3]
			{
				"NUMBER",
				"NUMBER({0})",
				"NUMBER({0},{1})"
			}, DbType.Decimal));
			s_vTypeConceptInformationDictionary.Add("NUMERIC", new OracleProviderTypeConceptInformation("NUMERIC", OracleDbType.Decimal, typeof(decimal).ToString(), new string[1]
			{
				"NUMERIC"
			}, DbType.Decimal));
			s_vTypeConceptInformationDictionary.Add("NVARCHAR2", new OracleProviderTypeConceptInformation("NVARCHAR2", OracleDbType.NVarchar2, typeof(string).ToString(), new string[2]
			{
				"NVARCHAR2",
				"NVARCHAR2({0})"
			}, DbType.String));
			s_vTypeConceptInformationDictionary.Add("POSITIVE", new OracleProviderTypeConceptInformation("POSITIVE", OracleDbType.Int32, typeof(int).ToString(), new string[1]
			{
				"POSITIVE"
			}, DbType.Int32));
			s_vTypeConceptInformationDictionary.Add("PLS_INTEGER", new OracleProviderTypeConceptInformation("PLS_INTEGER", OracleDbType.Int32, typeof(int).ToString(), new string[1]
			{
				"PLS_INTEGER"
			}, DbType.Int32));
			s_vTypeConceptInformationDictionary.Add("POSITIVEN", new OracleProviderTypeConceptInformation("POSITIVEN", OracleDbType.Int32, typeof(int).ToString(), new string[1]
			{
				"POSITIVEN"
			}, DbType.Int32));
			s_vTypeConceptInformationDictionary.Add("RAW", new OracleProviderTypeConceptInformation("RAW", OracleDbType.Raw, typeof(byte[]).ToString(), new string[1]
			{
				"RAW"
			}, DbType.Binary));
			s_vTypeConceptInformationDictionary.Add("REAL", new OracleProviderTypeConceptInformation("REAL", OracleDbType.Decimal, typeof(decimal).ToString(), new string[1]
			{
				"REAL"
			}, DbType.Decimal));
			s_vTypeConceptInformationDictionary.Add("REF CURSOR", new OracleProviderTypeConceptInformation("REF CURSOR", OracleDbType.RefCursor, typeof(object).ToString(), new string[1]
			{
				"REF CURSOR"
			}, DbType.Object));
			s_vTypeConceptInformationDictionary.Add("ROWID", new OracleProviderTypeConceptInformation("ROWID", OracleDbType.Varchar2, typeof(string).ToString(), new string[1]
			{
				"ROWID"
			}, DbType.String));
			s_vTypeConceptInformationDictionary.Add("SIGNTYPE", new OracleProviderTypeConceptInformation("SIGNTYPE", OracleDbType.Int32, typeof(int).ToString(), new string[1]
			{
				"SIGNTYPE"
			}, DbType.Int32));
			s_vTypeConceptInformationDictionary.Add("SMALLINT", new OracleProviderTypeConceptInformation("SMALLINT", OracleDbType.Int32, typeof(int).ToString(), new string[1]
			{
				"SMALLINT"
			}, DbType.Int32));
			s_vTypeConceptInformationDictionary.Add("STRING", new OracleProviderTypeConceptInformation("STRING", OracleDbType.Varchar2, typeof(string).ToString(), new string[2]
			{
				"STRING",
				"STRING({0})"
			}, DbType.String));
			s_vTypeConceptInformationDictionary.Add("TIMESTAMP", new OracleProviderTypeConceptInformation("TIMESTAMP", OracleDbType.TimeStamp, typeof(DateTime).ToString(), new string[2]
			{
				"TIMESTAMP",
				"TIMESTAMP({0})"
			}, DbType.DateTime));
			s_vTypeConceptInformationDictionary.Add("TIMESTAMP WITH LOCAL TIME ZONE", new OracleProviderTypeConceptInformation("TIMESTAMP WITH LOCAL TIME ZONE", OracleDbType.TimeStampLTZ, typeof(DateTime).ToString(), new string[2]
			{
				"TIMESTAMP WITH LOCAL TIME ZONE",
				"TIMESTAMP ({0}) WITH LOCAL TIME ZONE"
			}, DbType.DateTime));
			s_vTypeConceptInformationDictionary.Add("TIMESTAMP WITH TIME ZONE", new OracleProviderTypeConceptInformation("TIMESTAMP WITH TIME ZONE", OracleDbType.TimeStampTZ, typeof(DateTime).ToString(), new string[2]
			{
				"TIMESTAMP WITH TIME ZONE",
				"TIMESTAMP ({0}) WITH TIME ZONE"
			}, DbType.DateTime));
			s_vTypeConceptInformationDictionary.Add("VARCHAR2", new OracleProviderTypeConceptInformation("VARCHAR2", OracleDbType.Varchar2, typeof(string).ToString(), new string[2]
			{
				"VARCHAR2",
				"VARCHAR2({0})"
			}, DbType.String));
			s_vTypeConceptInformationDictionary.Add("VARCHAR", new OracleProviderTypeConceptInformation("VARCHAR", OracleDbType.Varchar2, typeof(string).ToString(), new string[2]
			{
				"VARCHAR",
				"VARCHAR({0})"
			}, DbType.String));
			s_vTypeConceptInformationDictionary.Add("UROWID", new OracleProviderTypeConceptInformation("UROWID", OracleDbType.Varchar2, typeof(string).ToString(), new string[1]
			{
				"UROWID"
			}, DbType.String));
			s_vTypeConceptInformationDictionary.Add("XMLTYPE", new OracleProviderTypeConceptInformation("XMLTYPE", OracleDbType.XmlType, typeof(string).ToString(), new string[2]
			{
				"XMLTYPE",
				"XMLTYPE({0})"
			}, DbType.Xml));
			s_vTypeConceptInformationDictionary.Add("REF", new OracleProviderTypeConceptInformation("REF", OracleDbType.Ref, typeof(object).ToString(), new string[1]
			{
				"REF"
			}, DbType.Object));
			// The key is NESTEDTABLE while the row's type name is TABLE; lookups match the key
			// only.
			s_vUDTTypeConceptInformationDictionary.Add("NESTEDTABLE", new OracleProviderTypeConceptInformation("TABLE", OracleDbType.Array, typeof(object).ToString(), new string[2]
			{
				"{0}",
				"{0}.{1}"
			}, DbType.Object));
			s_vUDTTypeConceptInformationDictionary.Add("OBJECT", new OracleProviderTypeConceptInformation("OBJECT", OracleDbType.Object, typeof(object).ToString(), new string[2]
			{
				"{0}",
				"{0}.{1}"
			}, DbType.Object));
			s_vUDTTypeConceptInformationDictionary.Add("REF", new OracleProviderTypeConceptInformation("REF", OracleDbType.Ref, typeof(object).ToString(), new string[1]
			{
				"REF"
			}, DbType.Object));
			s_vUDTTypeConceptInformationDictionary.Add("VARRAY", new OracleProviderTypeConceptInformation("VARRAY", OracleDbType.Array, typeof(object).ToString(), new string[2]
			{
				"{0}",
				"{0}.{1}"
			}, DbType.Object));
			// Worked example: a CLOB whose stored length is 0 is reported by ConceptMapping_Length
			// as 65536.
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
		/// Passes a null connection to the base; the delegate table is still built.
		/// </summary>
		public OracleProviderDataTypeMappedConverter()
			: this((IVsDataConnection)null)
		{
		}

		public OracleProviderDataTypeMappedConverter(IVsDataConnection connection)
			: base(connection)
		{
			// Six entries are added. The capacity of 5 is only an initial size and grows on the
			// sixth Add.
			m_vConceptTypeMapping = new Dictionary<string, ConceptMappingDelegate>(5, StringComparer.InvariantCultureIgnoreCase);
			m_vConceptTypeMapping.Add("UserDataType", ConceptMapping_UserDataType);
			m_vConceptTypeMapping.Add("NativeDataType", ConceptMapping_NativeDataType);
			m_vConceptTypeMapping.Add("ProviderDataType", ConceptMapping_ProviderDataType);
			m_vConceptTypeMapping.Add("ProviderDbType", ConceptMapping_ProviderDbType);
			m_vConceptTypeMapping.Add("FrameworkDataType", ConceptMapping_FrameworkDataType);
			m_vConceptTypeMapping.Add("Length", ConceptMapping_Length);
		}

		/// <summary>
		/// Catches any exception from the indexer, including KeyNotFoundException for an unknown
		/// name and ArgumentNullException for a null name. In either case it returns the VARCHAR2
		/// default, so callers always get a row.
		/// </summary>
		public static OracleProviderTypeConceptInformation GetOracleProviderTypeConceptInformation(string type)
		{
			try
			{
				return s_vTypeConceptInformationDictionary[type];
			}
			catch
			{
				return s_vDefaultTypeConceptInformation;
			}
		}

		/// <summary>
		/// Same lookup, but returns null on a miss or a null key, so callers can tell an unknown
		/// type apart from VARCHAR2.
		/// </summary>
		public static OracleProviderTypeConceptInformation FindOracleProviderTypeConceptInformation(string type)
		{
			try
			{
				return s_vTypeConceptInformationDictionary[type];
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// User-defined counterpart of the lookup above; any miss yields the OBJECT default row.
		/// </summary>
		public static OracleProviderTypeConceptInformation GetUDTOracleProviderTypeConceptInformation(string type)
		{
			try
			{
				return s_vUDTTypeConceptInformationDictionary[type];
			}
			catch
			{
				return s_vUDTDefaultTypeConceptInformation;
			}
		}

		/// <summary>
		/// Returns null for an unknown or null type code instead of the OBJECT default.
		/// </summary>
		public static OracleProviderTypeConceptInformation FindUDTOracleProviderTypeConceptInformation(string type)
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

		/// <summary>
		/// Dispatches on mappedMemberName through the delegate table. The catch covers both an
		/// unknown concept name and any exception raised inside the chosen method, such as a failed
		/// database query or a bad cast. All of these surface as NotImplementedException with the
		/// no-mapping message, without the original exception attached.
		/// </summary>
		protected override object ConvertToMappedMember(string typeName, string mappedMemberName, object[] underlyingValues, object[] parameters)
		{
			try
			{
				return m_vConceptTypeMapping[mappedMemberName](typeName, underlyingValues, parameters);
			}
			catch
			{
				throw new NotImplementedException(string.Format("There is no mapping for the \"{0}\" mapped member.", mappedMemberName));
			}
		}

		/// <summary>
		/// For a user-defined type, index 1 of the caller's array is overwritten with the type code
		/// read from the database for the owner and name at indexes 2 and 3. The UDT branch then
		/// formats the qualified name. Otherwise the first format of the built-in row is returned,
		/// which is the bare name: index 1 'number' gives 'NUMBER', and an unknown name gives
		/// 'VARCHAR2'.
		/// </summary>
		protected virtual object ConceptMapping_UserDataType(string typeName, object[] underlyingValues, object[] parameters)
		{
			if (string.Compare(s_vUDTTypeName, underlyingValues[0] as string, StringComparison.InvariantCultureIgnoreCase) == 0)
			{
				underlyingValues[1] = GetUDTTypeInfo(underlyingValues[2] as string, underlyingValues[3] as string)[0];
				return UDTConceptMapping_UserDataType(typeName, underlyingValues, parameters);
			}
			OracleProviderTypeConceptInformation oracleProviderTypeConceptInformation = GetOracleProviderTypeConceptInformation(underlyingValues[1] as string);
			return oracleProviderTypeConceptInformation.m_vUserDataTypeFormats[0];
		}

		/// <summary>
		/// Returns index 0 unchanged for built-in types. The user-defined branch does not fetch the
		/// type code, so its lookup uses whatever index 1 holds at this point.
		/// </summary>
		protected virtual object ConceptMapping_NativeDataType(string typeName, object[] underlyingValues, object[] parameters)
		{
			if (string.Compare(s_vUDTTypeName, underlyingValues[0] as string, StringComparison.InvariantCultureIgnoreCase) == 0)
			{
				return UDTConceptMapping_NativeDataType(typeName, underlyingValues, parameters);
			}
			return underlyingValues[0];
		}

		/// <summary>
		/// Returns the row's OracleDbType as a boxed int. The UDT branch first replaces index 1
		/// with the database type code, as ConceptMapping_UserDataType does.
		/// </summary>
		protected virtual object ConceptMapping_ProviderDataType(string typeName, object[] underlyingValues, object[] parameters)
		{
			if (string.Compare(s_vUDTTypeName, underlyingValues[0] as string, StringComparison.InvariantCultureIgnoreCase) == 0)
			{
				underlyingValues[1] = GetUDTTypeInfo(underlyingValues[2] as string, underlyingValues[3] as string)[0];
				return UDTConceptMapping_ProviderDataType(typeName, underlyingValues, parameters);
			}
			OracleProviderTypeConceptInformation oracleProviderTypeConceptInformation = GetOracleProviderTypeConceptInformation(underlyingValues[1] as string);
			return (int)oracleProviderTypeConceptInformation.m_vProviderDbType;
		}

		/// <summary>
		/// Returns the row's System.Data.DbType as a boxed int, whereas the ProviderDataType
		/// concept returns the OracleDbType. For example, NUMBER gives (int)DbType.Decimal.
		/// </summary>
		protected virtual object ConceptMapping_ProviderDbType(string typeName, object[] underlyingValues, object[] parameters)
		{
			if (string.Compare(s_vUDTTypeName, underlyingValues[0] as string, StringComparison.InvariantCultureIgnoreCase) == 0)
			{
				underlyingValues[1] = GetUDTTypeInfo(underlyingValues[2] as string, underlyingValues[3] as string)[0];
				return UDTConceptMapping_ProviderDbType(typeName, underlyingValues, parameters);
			}
			OracleProviderTypeConceptInformation oracleProviderTypeConceptInformation = GetOracleProviderTypeConceptInformation(underlyingValues[1] as string);
			return (int)oracleProviderTypeConceptInformation.m_vDbType;
		}

		/// <summary>
		/// Returns the .NET type name string, such as 'System.Decimal' for NUMBER. The UDT branch
		/// does not query the database, so it keys on the current index 1.
		/// </summary>
		protected virtual object ConceptMapping_FrameworkDataType(string typeName, object[] underlyingValues, object[] parameters)
		{
			if (string.Compare(s_vUDTTypeName, underlyingValues[0] as string, StringComparison.InvariantCultureIgnoreCase) == 0)
			{
				return UDTConceptMapping_FrameworkDataType(typeName, underlyingValues, parameters);
			}
			OracleProviderTypeConceptInformation oracleProviderTypeConceptInformation = GetOracleProviderTypeConceptInformation(underlyingValues[1] as string);
			return oracleProviderTypeConceptInformation.m_vFrameworkDataType;
		}

		/// <summary>
		/// User-defined types always take the UDT branch, which reports 0.
		/// </summary>
		protected virtual object ConceptMapping_Length(string typeName, object[] underlyingValues, object[] parameters)
		{
			if (string.Compare(s_vUDTTypeName, underlyingValues[0] as string, StringComparison.InvariantCultureIgnoreCase) == 0)
			{
				return UDTConceptMapping_Length(typeName, underlyingValues, parameters);
			}
			// Unboxes index 4 directly, so it must hold a boxed int. A long, decimal, null or
			// DBNull throws here, and ConvertToMappedMember reports that as
			// NotImplementedException.
			int num = (int)underlyingValues[4];
			// A length of 0 is replaced by the default size for the type at index 1 when one
			// exists: CLOB gives 65536, VARCHAR2 gives 32768, and NUMBER stays 0. Nonzero lengths
			// are returned as stored.
			if (num == 0)
			{
				try
				{
					return s_vDefaultSizeDictionary[underlyingValues[1] as string];
				}
				catch
				{
					return num;
				}
			}
			return num;
		}

		/// <summary>
		/// Looks up the row by type code at index 1, falling back to OBJECT. If index 2 is null or
		/// DBNull, the first format is applied to the name at index 3 alone, so 'ADDRESS_T' stays
		/// 'ADDRESS_T'. Otherwise the second format joins owner and name with a dot, so 'APP' and
		/// 'ADDRESS_T' become 'APP.ADDRESS_T'. Arrays shorter than four give an empty string.
		/// </summary>
		protected virtual object UDTConceptMapping_UserDataType(string typeName, object[] underlyingValues, object[] parameters)
		{
			OracleProviderTypeConceptInformation uDTOracleProviderTypeConceptInformation = GetUDTOracleProviderTypeConceptInformation(underlyingValues[1] as string);
			string result;
			if (underlyingValues.Length >= 4)
			{
				if (underlyingValues[2] == null || underlyingValues[2] == DBNull.Value)
				{
					result = string.Format(uDTOracleProviderTypeConceptInformation.m_vUserDataTypeFormats[0], underlyingValues[3]);
				}
				else
				{
					result = string.Format(uDTOracleProviderTypeConceptInformation.m_vUserDataTypeFormats[1], underlyingValues[2], underlyingValues[3]);
				}
			}
			else
			{
				result = string.Empty;
			}
			return result;
		}

		/// <summary>
		/// Builds the same text as UDTConceptMapping_UserDataType; the value at index 1 only
		/// selects which row's format strings are used.
		/// </summary>
		protected virtual object UDTConceptMapping_NativeDataType(string typeName, object[] underlyingValues, object[] parameters)
		{
			OracleProviderTypeConceptInformation uDTOracleProviderTypeConceptInformation = GetUDTOracleProviderTypeConceptInformation(underlyingValues[1] as string);
			string result;
			if (underlyingValues.Length >= 4)
			{
				if (underlyingValues[2] == null || underlyingValues[2] == DBNull.Value)
				{
					result = string.Format(uDTOracleProviderTypeConceptInformation.m_vUserDataTypeFormats[0], underlyingValues[3]);
				}
				else
				{
					result = string.Format(uDTOracleProviderTypeConceptInformation.m_vUserDataTypeFormats[1], underlyingValues[2], underlyingValues[3]);
				}
			}
			else
			{
				result = string.Empty;
			}
			return result;
		}

		/// <summary>
		/// Returns the UDT row's OracleDbType as an int: OracleDbType.Array for VARRAY and
		/// NESTEDTABLE, and OracleDbType.Object for OBJECT or any unknown code.
		/// </summary>
		protected virtual object UDTConceptMapping_ProviderDataType(string typeName, object[] underlyingValues, object[] parameters)
		{
			OracleProviderTypeConceptInformation uDTOracleProviderTypeConceptInformation = GetUDTOracleProviderTypeConceptInformation(underlyingValues[1] as string);
			return (int)uDTOracleProviderTypeConceptInformation.m_vProviderDbType;
		}

		/// <summary>
		/// Every UDT row, the default included, carries DbType.Object, so this returns
		/// (int)DbType.Object for any code.
		/// </summary>
		protected virtual object UDTConceptMapping_ProviderDbType(string typeName, object[] underlyingValues, object[] parameters)
		{
			OracleProviderTypeConceptInformation uDTOracleProviderTypeConceptInformation = GetUDTOracleProviderTypeConceptInformation(underlyingValues[1] as string);
			return (int)uDTOracleProviderTypeConceptInformation.m_vDbType;
		}

		/// <summary>
		/// Returns 'System.Object' for every code, since all UDT rows and the default carry that
		/// name.
		/// </summary>
		protected virtual object UDTConceptMapping_FrameworkDataType(string typeName, object[] underlyingValues, object[] parameters)
		{
			OracleProviderTypeConceptInformation uDTOracleProviderTypeConceptInformation = GetUDTOracleProviderTypeConceptInformation(underlyingValues[1] as string);
			return uDTOracleProviderTypeConceptInformation.m_vFrameworkDataType;
		}

		/// <summary>
		/// No length is derived for user-defined types, and the default-size table is not
		/// consulted.
		/// </summary>
		protected virtual object UDTConceptMapping_Length(string typeName, object[] underlyingValues, object[] parameters)
		{
			return 0;
		}

		/// <summary>
		/// Queries the connection's object-argument metadata, filtered by owner and type name. It
		/// returns four values from the first row, in order: TYPECODE, ELEM_TYPE_OWNER,
		/// ELEM_TYPE_NAME and COLL_UPPER_BOUND. Callers in this class use only index 0.
		/// </summary>
		protected virtual object[] GetUDTTypeInfo(string owner, string typeName)
		{
			object[] array = new object[4];
			List<OracleDDEXRestriction> list = new List<OracleDDEXRestriction>(2);
			list.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ArgumentOwner, owner));
			list.Add(new OracleDDEXRestriction(OracleDDEXRestrictionType.ArgumentTypeName, typeName));
			// GetObjects takes the restrictions as an array, so the list is copied into one of
			// exactly its size.
			OracleDDEXRestriction[] array2 = new OracleDDEXRestriction[list.Count];
			list.CopyTo(array2);
			DataTable dataTable = null;
			int num = 0;
			// Needs a sited converter whose connection support resolves; otherwise
			// ConnectionSupport is null and this line throws. The result table comes back through
			// the ref argument.
			ConnectionSupport.UILConnection.OmoConn.GetObjects(OracleDDEXObjectTypes.ObjectArguments, array2, null, false, ref dataTable, ref num);
			// Assumes at least one matching row; if there is none, Rows[0] throws.
			DataRow dataRow = dataTable.Rows[0];
			array[0] = dataRow["TYPECODE"];
			array[1] = dataRow["ELEM_TYPE_OWNER"];
			array[2] = dataRow["ELEM_TYPE_NAME"];
			array[3] = dataRow["COLL_UPPER_BOUND"];
			// The four values were read out before disposal, so the returned array does not depend
			// on the table.
			dataTable.Dispose();
			return array;
		}
	}

}
