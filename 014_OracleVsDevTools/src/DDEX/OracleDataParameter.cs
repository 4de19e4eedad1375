/*
 * Adapts an OracleParameter to the designer's base parameter class by storing the parameter's type
 * as the inner parameter's OracleDbType and turning designer-supplied strings into provider
 * values. Two static tables are filled once in the static constructor: one from OracleDbType to
 * SQL type names, and one from .NET type names to OracleDbType, which GetTypeFrom uses to infer a
 * type from a sample value. Parse and SetValueImpl both send strings through ConvertStringToValue,
 * which chooses a conversion from the inner parameter's current OracleDbType, so the type has to
 * be set before a string value for the conversion to match. LOB, BFILE, XmlType and Ref values are
 * created against the connection given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Microsoft.VisualStudio.Data.AdoDotNet;

using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;

namespace Oracle.VsDevTools.DDEX {
    /// <summary>
    /// Wraps an MELTALIN.NET OracleParameter for the data designer, mapping between
    /// framework types, OracleDbType values and string representations of
    /// parameter values.
    /// </summary>
    class OracleDataParameter : AdoDotNetParameter {
        /// <summary>
        /// Connection passed to every constructor; ConvertStringToValue needs it to create BFILE,
        /// BLOB, CLOB, NCLOB, XmlType and Ref values, which belong to a connection.
        /// </summary>
        protected OracleConnection m_vConnection;
        
        /// <summary>
        /// Not one-to-one: Int16 and Int32 both map to "BINARY_INTEGER", and Decimal and Int64 both
        /// map to "NUMBER", so the table cannot be reversed to recover a single OracleDbType from a
        /// SQL name.
        /// </summary>
        protected static Dictionary<OracleDbType, string> s_vOracleDbTypeToOracleTypeNameMapping;
        /// <summary>
        /// Keyed by Type.ToString(), which is the full type name such as "System.Int32"; lookup is
        /// by exact name, so a type that is not listed, including a subclass of a listed type, is
        /// not found.
        /// </summary>
        protected static Dictionary<string, OracleDbType> s_vFrameworkTypeNameToOracleDbTypeMapping;

        /// <summary>
        /// Runs once before the class is first used; Dictionary.Add throws on a duplicate key, so
        /// adding a key twice here would fail type initialization and make every later use of the
        /// class throw TypeInitializationException.
        /// </summary>
        static OracleDataParameter() {
            s_vOracleDbTypeToOracleTypeNameMapping = new Dictionary<OracleDbType, string>();
            s_vFrameworkTypeNameToOracleDbTypeMapping = new Dictionary< string, OracleDbType >();

            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.BFile, "BFILE");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Blob, "BLOB");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Byte, "BYTE");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Char, "CHAR");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Clob, "CLOB");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Date, "DATE");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Decimal, "NUMBER");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Double, "DOUBLE PRECISION");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.BinaryDouble, "BINARY_DOUBLE");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Int16, "BINARY_INTEGER");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Int32, "BINARY_INTEGER");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Int64, "NUMBER");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.IntervalDS, "INTERVAL DAY TO SECOND");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.IntervalYM, "INTERVAL YEAR TO MONTH");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Long, "LONG");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.LongRaw, "LONG RAW");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.NChar, "NCHAR");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.NClob, "NCLOB");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.NVarchar2, "NVARCHAR2");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Raw, "RAW");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.RefCursor, "REF CURSOR");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Single, "FLOAT");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.BinaryFloat, "BINARY_FLOAT");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.TimeStamp, "TIMESTAMP");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.TimeStampLTZ, "TIMESTAMP WITH LOCAL TIME ZONE");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.TimeStampTZ, "TIMESTAMP WITH TIME ZONE");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Varchar2, "VARCHAR2");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.XmlType, "XMLTYPE");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Object, "OBJECT");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Ref, "REF");
            s_vOracleDbTypeToOracleTypeNameMapping.Add(OracleDbType.Array, "VARRAY");

            // Several framework types share a target: Char, Char[] and String all map to Varchar2,
            // and DateTime maps to TimeStamp rather than Date, so inferring a type from a value
            // and reading it back is not an exact round trip.
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( Byte ).ToString(), OracleDbType.Byte );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( Byte[] ).ToString(), OracleDbType.Raw );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( Char ).ToString(), OracleDbType.Varchar2 );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( Char[] ).ToString(), OracleDbType.Varchar2 );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( DateTime ).ToString(), OracleDbType.TimeStamp );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( Int16 ).ToString(), OracleDbType.Int16 );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( Int32 ).ToString(), OracleDbType.Int32 );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( Int64 ).ToString(), OracleDbType.Int64 );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( Single ).ToString(), OracleDbType.Single );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( Double ).ToString(), OracleDbType.Double );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( Decimal ).ToString(), OracleDbType.Decimal );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( String ).ToString(), OracleDbType.Varchar2 );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( TimeSpan ).ToString(), OracleDbType.IntervalDS );

            // Provider types map to their matching OracleDbType, except OracleBinary, which maps
            // to Raw, and OracleString, which maps to Varchar2.
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( OracleBFile ).ToString(), OracleDbType.BFile );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( OracleBinary ).ToString(), OracleDbType.Raw );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( OracleBlob ).ToString(), OracleDbType.Blob );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( OracleClob ).ToString(), OracleDbType.Clob );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( OracleDate ).ToString(), OracleDbType.Date );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( OracleDecimal ).ToString(), OracleDbType.Decimal );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( OracleIntervalDS ).ToString(), OracleDbType.IntervalDS );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( OracleIntervalYM ).ToString(), OracleDbType.IntervalYM );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( OracleRefCursor ).ToString(), OracleDbType.RefCursor );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( OracleString ).ToString(), OracleDbType.Varchar2 );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( OracleTimeStamp ).ToString(), OracleDbType.TimeStamp );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( OracleTimeStampLTZ ).ToString(), OracleDbType.TimeStampLTZ );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( OracleTimeStampTZ ).ToString(), OracleDbType.TimeStampTZ );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( OracleXmlType ).ToString(), OracleDbType.XmlType );
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add( typeof( OracleRef ).ToString(), OracleDbType.Ref );
        }

        /// <summary>
        /// Constructs a new object with a null inner parameter.  The newly constructed
        /// object should not be used on its own but will be used as a delegating object
        /// by a base class.
        /// </summary>
        /// <param name="oc">The OracleConnection off of which the OracleParameter 
        /// object will be created </param>
        public OracleDataParameter(OracleConnection oc)
            : base( "Oracle.DataAccess.Client.1.0" ) { m_vConnection = oc; }

        /// <summary>
        /// Constructs a new object with a specific native factory.
        /// </summary>
        /// <param name="oc">The OracleConnection off of which the OracleParameter 
        /// object will be created </param>
        /// <param name="parameter">The inner data parameter</param>
        /// <exception cref="InvalidCastException">inner is not an
        /// OracleParameter object</exception>
        public OracleDataParameter(OracleConnection oc, IDataParameter parameter) 
            : base("Oracle.DataAccess.Client.1.0", parameter) { m_vConnection = oc; }

        /// <summary>
        /// Constructs a new object with a specific native factory.
        /// </summary>
        /// <param name="oc">The OracleConnection off of which the OracleParameter 
        /// object will be created </param>
        /// <param name="parameter">The inner data parameter</param>
        /// <param name="isDerived">True if Parameter is derived type of
        /// OracleParameter</param>
        /// <exception cref="InvalidCastException">
        /// inner is not an OracleTypes.OracleParameterTypeName</exception>
        public OracleDataParameter(OracleConnection oc, IDataParameter parameter, bool isDerived)
            : base("Oracle.DataAccess.Client.1.0", parameter, isDerived) { m_vConnection = oc; }

        /// <summary>
        /// Chosen from the inner parameter's current OracleDbType: binary and LOB types get 65536
        /// bytes, character, LONG and XML types get 32768, and every other type defers to the base
        /// class, so changing the type can change the default size.
        /// </summary>
        protected override int DefaultSize {
            get {
                switch( (this.Parameter as OracleParameter).OracleDbType ) {
                    case OracleDbType.BFile:
                    case OracleDbType.Blob:
                    case OracleDbType.Clob:
                    case OracleDbType.LongRaw:
                    case OracleDbType.Raw:
                        return 65536; // a reasonable default (in bytes)
                    case OracleDbType.Char:
                    case OracleDbType.Long:
                    case OracleDbType.NChar:
                    case OracleDbType.NClob:
                    case OracleDbType.NVarchar2:
                    case OracleDbType.Varchar2:
                    case OracleDbType.XmlType:
                        return 32768; // a reasonable default
                    default:
                        return base.DefaultSize;
                }
            }
        }

        protected override byte DefaultPrecision {
            get {
                return base.DefaultPrecision;
            }
        }

        protected override byte DefaultScale {
            get {
                return base.DefaultScale;
            }
        }

        /// <summary>
        /// Infers a type name from a value's runtime type, e.g. 42 (System.Int32) gives "Int32". A
        /// type missing from the table, such as a Guid, raises KeyNotFoundException, and a null
        /// value raises NullReferenceException from GetType; the bare catch turns both into
        /// "Object". The returned enum name can be parsed back by IsValidType and SetTypeImpl.
        /// </summary>
        protected override string GetTypeFrom(object value) {
            try {
                OracleDbType t = OracleDataParameter.s_vFrameworkTypeNameToOracleDbTypeMapping[value.GetType().ToString()];
                return t.ToString();
            } catch {
                return OracleDbType.Object.ToString();
            }
        }

        /// <summary>
        /// Reports the type as the inner parameter's OracleDbType enum name, the same form that
        /// SetTypeImpl parses.
        /// </summary>
        protected override string GetTypeImpl() {
            OracleParameter p = this.Parameter as OracleParameter;
            return p.OracleDbType.ToString();
        }

        /// <summary>
        /// Null counts as valid because SetTypeImpl maps it to Varchar2. Otherwise the string has
        /// to parse as an OracleDbType member, ignoring case: "varchar2" passes, but the SQL name
        /// "NUMBER" fails because it is not an enum member name. Enum.Parse also accepts numeric
        /// strings.
        /// </summary>
        protected override bool IsValidType(string type) {
            if( type != null ) {
                try {
                    Enum.Parse( typeof( OracleDbType ), type, true );
                } catch( ArgumentException ) {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Converts a string to the appropriate object and sets it as the value of the parameter
        /// </summary>
        /// <param name="value">The string to convert</param>
        public override void Parse(string value) {
            // The result depends on the current OracleDbType, e.g. "42" becomes an Int32 only if
            // the type is already Int32; under Object it becomes null.
            this.Value = ConvertStringToValue(value);
        }

        /// <summary>
        /// Returns null for a null string and for types without a case (Object, RefCursor, Array
        /// and any unlisted member). Parse failures are not caught: with Int32, "" throws
        /// FormatException, and with Byte, "300" throws OverflowException.
        /// </summary>
        protected object ConvertStringToValue(string stringValue) {
            object cValue = null;
            if( stringValue != null ) {
                switch( (this.Parameter as OracleParameter).OracleDbType ) {
                    case OracleDbType.BFile:
                        string directoryAliasName;
                        string fileName;

                        // The BFILE string is split at its last backslash into directory alias and
                        // file name: "DIR\file.txt" gives alias "DIR" and file "file.txt", and
                        // "a\b\c.txt" gives alias "a\b" and file "c.txt".
                        int pos = stringValue.LastIndexOf('\\');

                        // With no backslash the alias is empty and the whole string is the file
                        // name.
                        if (pos == -1) {
                            directoryAliasName = string.Empty;
                            fileName = stringValue;
                        } else {
                            directoryAliasName = stringValue.Substring(0, pos);
                            // A trailing backslash, as in "DIR\", leaves the file name empty.
                            fileName = (pos == (stringValue.Length-1)) ? string.Empty : stringValue.Substring(pos + 1);
                        }
                        cValue = new OracleBFile(m_vConnection, directoryAliasName, fileName);
                        break;
                    case OracleDbType.Blob:
                        // A new BLOB is created on the stored connection, and all the bytes that
                        // OracleProviderUtilities produces from the string are appended from
                        // offset 0.
                        OracleBlob blob = new OracleBlob(m_vConnection);
                        byte[] blobData = OracleProviderUtilities.ParseHexStringRepresentationToByteArray(stringValue);
                        blob.Append(blobData, 0, blobData.Length);
                        cValue = blob;
                        break;
                    case OracleDbType.Byte:
                        cValue = Byte.Parse(stringValue);
                        break;
                    case OracleDbType.Char:
                    case OracleDbType.Long:
                    case OracleDbType.NChar:
                    case OracleDbType.NVarchar2:
                    case OracleDbType.Varchar2:
                        // Character types keep the string unchanged, so converting the same value
                        // a second time gives the same result.
                        cValue = stringValue;
                        break;
                    case OracleDbType.LongRaw:
                    case OracleDbType.Raw:
                        // LONG RAW and RAW use the same string-to-bytes helper as BLOB, but yield
                        // a plain byte array instead of a connection-bound LOB.
                        cValue = OracleProviderUtilities.ParseHexStringRepresentationToByteArray(stringValue);
                        break;
                    case OracleDbType.Clob:
                        // Every character of the string is appended to a new CLOB on the stored
                        // connection; an empty string gives an empty CLOB.
                        OracleClob clob = new OracleClob(m_vConnection);
                        char[] clobData = stringValue.ToCharArray();
                        clob.Append(clobData, 0, clobData.Length);
                        cValue = clob;
                        break;
                    case OracleDbType.NClob:
                        // Same as the CLOB case, but constructed with both flags set so the value
                        // is distinct from a plain CLOB.
                        OracleClob nclob = new OracleClob(m_vConnection, true, true);
                        char[] nclobData = stringValue.ToCharArray();
                        nclob.Append(nclobData, 0, nclobData.Length);
                        cValue = nclob;
                        break;
                    case OracleDbType.Date:
                        // Date, Decimal, interval and timestamp values are parsed by the provider
                        // structs' own string constructors, and any format error surfaces as an
                        // exception from those constructors.
                        cValue = new OracleDate(stringValue);
                        break;
                    case OracleDbType.Decimal:
                        cValue = new OracleDecimal(stringValue);
                        break;
                    case OracleDbType.Double:
                    case OracleDbType.BinaryDouble:
                        // Double.Parse, like Single.Parse below, uses the current culture, so
                        // whether "1.5" or "1,5" parses depends on the thread's culture settings.
                        cValue = Double.Parse(stringValue);
                        break;
                    case OracleDbType.Single:
                    case OracleDbType.BinaryFloat:
                        cValue = Single.Parse(stringValue);
                        break;
                    case OracleDbType.Int16:
                        // Out-of-range input throws, e.g. "40000" overflows Int16 although it
                        // would fit the Int32 case.
                        cValue = Int16.Parse(stringValue);
                        break;
                    case OracleDbType.Int32:
                        cValue = Int32.Parse(stringValue);
                        break;
                    case OracleDbType.Int64:
                        cValue = Int64.Parse(stringValue);
                        break;
                    case OracleDbType.IntervalDS:
                        cValue = new OracleIntervalDS(stringValue);
                        break;
                    case OracleDbType.IntervalYM:
                        cValue = new OracleIntervalYM(stringValue);
                        break;
                    case OracleDbType.TimeStamp:
                        cValue = new OracleTimeStamp(stringValue);
                        break;
                    case OracleDbType.TimeStampLTZ:
                        cValue = new OracleTimeStampLTZ(stringValue);
                        break;
                    case OracleDbType.TimeStampTZ:
                        cValue = new OracleTimeStampTZ(stringValue);
                        break;
                    case OracleDbType.XmlType:
                        // XmlType and Ref are both built from the string together with the stored
                        // connection.
                        cValue = new OracleXmlType(m_vConnection, stringValue);
                        break;
                    case OracleDbType.Ref:
                        cValue = new OracleRef(m_vConnection, stringValue);
                        break;
                    // Unhandled types leave cValue null, so a string assigned while the type is
                    // Object, RefCursor or Array becomes a null value.
                    default:
                        // nothing left to do
                        break;
                }
            }
            return cValue;
        }
        
        /// <summary>
        /// Null selects Varchar2, and a name that does not parse as an OracleDbType, ignoring case,
        /// falls back to Object, the same fallback GetTypeFrom uses. For example, "int32" sets
        /// Int32 and "NUMBER" sets Object.
        /// </summary>
        protected override void SetTypeImpl(string value) {
            OracleParameter p = this.Parameter as OracleParameter;
            if( value != null ) {
                try {
                    p.OracleDbType = (OracleDbType)Enum.Parse( typeof( OracleDbType ), value, true );
                } catch( ArgumentException ) {
                    p.OracleDbType = OracleDbType.Object;
                }
            } else {
                p.OracleDbType = OracleDbType.Varchar2;
            }
        }

        /// <summary>
        /// Only strings are converted, using the current OracleDbType, e.g. "42" under Int32
        /// becomes the integer 42. Non-string values such as OracleDecimal instances reach the base
        /// class unchanged.
        /// </summary>
        protected override void SetValueImpl(object value) {
            string s = value as string;
            if (s != null) {
                value = ConvertStringToValue(s);
            }

            base.SetValueImpl(value);
        }
    }
}
