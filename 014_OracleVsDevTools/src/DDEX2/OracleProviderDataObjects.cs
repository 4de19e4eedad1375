/*
 * Adapts an Oracle ADO.NET connection and parameter to the Visual Studio data services framework.
 * The version comparer reads the server version string from the site's locked provider connection
 * once and caches it until the site changes. It then compares that string with another dotted
 * version one numeric segment at a time. The parameter class wraps one OracleParameter and passes
 * each direction, type, size, name and value call from the DataParameter base straight to it,
 * using two static lookup tables filled once in the static constructor. Parse turns text into a
 * typed value according to the parameter's current OracleDbType, so the type has to be set before
 * Parse is called; a small base class supplies an overridable no-op Refresh.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using Oracle.VsDevTools.DDEX_Interface;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// Supplies the connection's server version and orders version strings numerically rather than
    /// as text, so "11.2" ranks above "9.2" (11 against 9 in the first segment) although it sorts
    /// lower alphabetically.
    /// </summary>
    internal class OracleProviderSourceVersionComparer :
        DataSiteableObject<IVsDataConnection>, IVsDataSourceVersionComparer
    {
        /// <summary>
        /// Cached server version. Null means it has not been read yet or the last read failed, so
        /// the getter simply tries again on the next access.
        /// </summary>
        private string m_vSourceVersion;
        public string SourceVersion
        {
            get
            {
                // Without a site there is no connection to ask, so null is returned and CompareTo
                // then reports the versions as equal.
                if (m_vSourceVersion == null && Site != null)
                {
                    OracleConnection conn = null;
                    try
                    {
                        // If the locked provider object is not an OracleConnection, conn is null,
                        // the property access throws, and the empty catch leaves the cache null
                        // for a later retry.
                        conn = Site.GetLockedProviderObject() as OracleConnection;
                        m_vSourceVersion = conn.ServerVersion;
                    }
                    catch { }
                    finally
                    {
                        // The lock is released whether or not the read succeeded.
                        Site.UnlockProviderObject();
                    }
                }
                return m_vSourceVersion;
            }
        }

        public OracleProviderSourceVersionComparer(IVsDataConnection connection) : base(connection)
        {
        }

        public int CompareTo(string other)
        {
            string sourceVersion = SourceVersion;
            string otherVersion = other;
            // A missing version on either side, including a failed server read, compares as equal
            // instead of throwing.
            if (sourceVersion == null || otherVersion == null)
                return 0;

            int srcIndex = 0, othIndex = 0;
            int srcLen = sourceVersion.Length, othLen = otherVersion.Length;
            int srcNum = 0, othNum = 0;
            while (true)
            {
                // Source string exhausted: its last segment is compared with the next segment of
                // the other string, and any segments after that are never read.
                if (srcIndex >= srcLen)
                {
                    // finish comparing - numbers are last part
                    while (othIndex < othLen)
                    {
                        char ch = otherVersion[othIndex++];
                        if (ch == '.')
                            break;
                        othNum = othNum * 10 + (ch - '0');
                    }
                    if (srcNum < othNum)
                        return -1;
                    if (othNum < srcNum)
                        return 1;
                    break;
                }

                char ch2 = sourceVersion[srcIndex++];
                // End of a source segment, so the matching segment is read from the other string.
                // For example, "11.2" against "10.5" gives srcNum 11 and othNum 10, so 1 is
                // returned here.
                if (ch2 == '.')
                {
                    while (othIndex < othLen)
                    {
                        char ch = otherVersion[othIndex++];
                        if (ch == '.')
                            break;
                        othNum = othNum * 10 + (ch - '0');
                    }
                    if (srcNum < othNum)
                        return -1;
                    if (othNum < srcNum)
                        return 1;

                    // The other string has run out while the source still has segments; every
                    // segment matched so far was equal, so the loop exits and 0 is returned.
                    if (othIndex >= othLen)
                        break;

                    // Both accumulators restart for the next segment; othIndex already points just
                    // past the other string's '.'.
                    srcNum = othNum = 0;
                    continue;
                }
                srcNum = srcNum * 10 + (ch2 - '0');
            }

            return 0;
        }

        /// <summary>
        /// A new site may mean a different connection, so the cached version is dropped and is read
        /// again on the next access.
        /// </summary>
        protected override void OnSiteChanged(EventArgs e)
        {
            m_vSourceVersion = null;
            base.OnSiteChanged(e);
        }
    }

    /// <summary>
    /// Wraps one OracleParameter and maps the generic DataParameter operations onto it. Every
    /// getter and setter reads or writes the wrapped object directly, so any change is visible
    /// through GetOracleParameter.
    /// </summary>
    internal class OracleProviderParameter : DataParameter
    {
        /// <summary>
        /// The wrapped parameter, set once in the constructor; this class keeps no parameter state
        /// of its own apart from this object.
        /// </summary>
        private OracleParameter m_vParameter;
        /// <summary>
        /// Connection handed to the LOB, BFILE, XMLTYPE and REF values that Parse builds.
        /// </summary>
        protected OracleConnection m_vConnection;
        /// <summary>
        /// Maps an Oracle type id to its SQL type name. The mapping is not one-to-one: Int16 and
        /// Int32 both give BINARY_INTEGER, and Decimal and Int64 both give NUMBER.
        /// </summary>
        protected static Dictionary<OracleDbType, string> s_vOracleDbTypeToOracleTypeNameMapping;
        /// <summary>
        /// Keyed by Type.ToString() full names such as "System.Int32"; GetTypeFrom uses it to
        /// choose an OracleDbType for a CLR value.
        /// </summary>
        protected static Dictionary<string, OracleDbType> s_vFrameworkTypeNameToOracleDbTypeMapping;

        /// <summary>
        /// Size used when none is set: 65536 for the binary and LOB-style types, 32768 for the
        /// character types (including LONG, NCLOB and XMLTYPE), and the base default for everything
        /// else.
        /// </summary>
        protected override int DefaultSize
        {
            get
            {
                switch (m_vParameter.OracleDbType)
                {
                    case OracleDbType.BFile:
                    case OracleDbType.Blob:
                    case OracleDbType.Clob:
                    case OracleDbType.LongRaw:
                    case OracleDbType.Raw:
                        return 64 * 1024;

                    case OracleDbType.Char:
                    case OracleDbType.Long:
                    case OracleDbType.NClob:
                    case OracleDbType.NChar:
                    case OracleDbType.NVarchar2:
                    case OracleDbType.Varchar2:
                    case OracleDbType.XmlType:
                        return 32 * 1024;

                    default:
                        return base.DefaultSize;
                }
            }
        }

        /// <summary>
        /// Only the integer types and the binary floating-point types count as fixed size; Double,
        /// Single, Decimal and all character and LOB types do not.
        /// </summary>
        protected override bool IsFixedSize
        {
            get
            {
                switch (m_vParameter.OracleDbType)
                {
                    case OracleDbType.Int16: // SMALLINT
                    case OracleDbType.Int32: // INT
                    case OracleDbType.Int64: // LONG
                    case OracleDbType.BinaryFloat:
                    case OracleDbType.BinaryDouble:
                        return true;

                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Fills both tables once, before the type is first used. Dictionary.Add throws on a
        /// duplicate key, so each key may appear only once; an exception here would leave the type
        /// unusable for the rest of the process.
        /// </summary>
        static OracleProviderParameter()
        {
            //
            // Create a parameter type id to parameter type name mapping
            //
            s_vOracleDbTypeToOracleTypeNameMapping = new Dictionary<OracleDbType, string>();
            s_vFrameworkTypeNameToOracleDbTypeMapping = new Dictionary<string, OracleDbType>();

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.BFile, "BFILE");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.Blob, "BLOB");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.Byte, "BYTE");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.Char, "CHAR");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.Clob, "CLOB");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.Date, "DATE");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.Decimal, "NUMBER");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.Double,  "DOUBLE PRECISION");
            
            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.BinaryDouble, "BINARY_DOUBLE");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.Int16, "BINARY_INTEGER");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.Int32, "BINARY_INTEGER");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.Int64, "NUMBER");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.IntervalDS, "INTERVAL DAY TO SECOND");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.IntervalYM, "INTERVAL YEAR TO MONTH");
            
            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.Long, "LONG");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.LongRaw, "LONG RAW");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.NChar, "NCHAR");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.NClob, "NCLOB");
            
            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.NVarchar2, "NVARCHAR2");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.Raw, "RAW");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.RefCursor, "REF CURSOR");
            
            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.Single, "FLOAT");
            
            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.BinaryFloat, "BINARY_FLOAT");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.TimeStamp, "TIMESTAMP");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.TimeStampLTZ, "TIMESTAMP WITH LOCAL TIME ZONE");
            
            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.TimeStampTZ, "TIMESTAMP WITH TIME ZONE");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.Varchar2, "VARCHAR2");
            
            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.XmlType, "XMLTYPE");

            // mappings for unsupported types
            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.Object, "OBJECT");

            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.Ref, "REF");
            
            s_vOracleDbTypeToOracleTypeNameMapping.Add(
                OracleDbType.Array, "VARRAY");

            //
            // Create a framework type name to OracleDbType mapping
            //
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(Byte).ToString(), OracleDbType.Byte);
            
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(Byte[]).ToString(), OracleDbType.Raw);

            // Char, Char[], String and OracleString all map to Varchar2, and Byte[] and
            // OracleBinary both map to Raw, so this table cannot be inverted either.
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(Char).ToString(), OracleDbType.Varchar2);
            
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(Char[]).ToString(), OracleDbType.Varchar2);
            
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(DateTime).ToString(), OracleDbType.TimeStamp);
            
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(Int16).ToString(), OracleDbType.Int16);
            
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(Int32).ToString(), OracleDbType.Int32);
            
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(Int64).ToString(), OracleDbType.Int64);
            
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(Single).ToString(), OracleDbType.Single);
            
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(Double).ToString(), OracleDbType.Double);

            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(Decimal).ToString(), OracleDbType.Decimal);

            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(String).ToString(), OracleDbType.Varchar2);

            // TimeSpan maps to the day-to-second interval; only OracleIntervalYM maps to
            // IntervalYM.
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(TimeSpan).ToString(), OracleDbType.IntervalDS);

            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(OracleBFile).ToString(), OracleDbType.BFile);

            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(OracleBinary).ToString(), OracleDbType.Raw);

            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(OracleBlob).ToString(), OracleDbType.Blob);

            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(OracleClob).ToString(), OracleDbType.Clob);

            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(OracleDate).ToString(), OracleDbType.Date);

            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(OracleDecimal).ToString(), OracleDbType.Decimal);

            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(OracleIntervalDS).ToString(), OracleDbType.IntervalDS);

            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(OracleIntervalYM).ToString(), OracleDbType.IntervalYM);

            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(OracleRefCursor).ToString(), OracleDbType.RefCursor);
            
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(OracleString).ToString(), OracleDbType.Varchar2);

            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(OracleTimeStamp).ToString(), OracleDbType.TimeStamp);

            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(OracleTimeStampLTZ).ToString(), OracleDbType.TimeStampLTZ);

            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(OracleTimeStampTZ).ToString(), OracleDbType.TimeStampTZ);

            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(OracleXmlType).ToString(), OracleDbType.XmlType);

            // OracleRef is the only type from the unsupported group with a CLR entry; Object and
            // Array have none.
            s_vFrameworkTypeNameToOracleDbTypeMapping.Add(
                typeof(OracleRef).ToString(), OracleDbType.Ref);
        }

        /// <summary>
        /// Builds a fresh OracleParameter with isDerived false. m_vConnection is null here, so
        /// Parse hands a null connection to any LOB, BFILE, XMLTYPE or REF value it builds.
        /// </summary>
        public OracleProviderParameter()
            : this(false)
        {
            m_vConnection = null;
        }

        // Constructor called to create class from scratch
        public OracleProviderParameter(bool isDerived)
            : this(new OracleParameter(), isDerived)
        {
        }

        // Constructor called to create class from factory
        public OracleProviderParameter(OracleParameter parameter)
            : this(parameter, false)
        {
        }

        /// <summary>
        /// Every other constructor ends here. isDerived goes to the DataParameter base, and the
        /// given parameter object is stored by reference.
        /// </summary>
        public OracleProviderParameter(OracleParameter parameter, bool isDerived)
            : base(isDerived)
        {
            m_vParameter = parameter;
        }

        internal OracleParameter GetOracleParameter()
        {
            return m_vParameter;
        }

        /// <summary>
        /// Translates ADO.NET directions to DataParameterDirection; any value outside the four
        /// known members reports Unknown.
        /// </summary>
        protected override DataParameterDirection GetDirectionCore()
        {
            switch (m_vParameter.Direction)
            {
                case ParameterDirection.Input:
                    return DataParameterDirection.In;

                case ParameterDirection.InputOutput:
                    return DataParameterDirection.InOut;

                case ParameterDirection.Output:
                    return DataParameterDirection.Out;

                case ParameterDirection.ReturnValue:
                    return DataParameterDirection.ReturnValue;

                default:
                    return DataParameterDirection.Unknown;
            }
        }

        protected override void SetDirectionCore(DataParameterDirection value)
        {
            switch (value)
            {
                case DataParameterDirection.In:
                    m_vParameter.Direction = ParameterDirection.Input;
                    break;

                case DataParameterDirection.Out:
                    m_vParameter.Direction = ParameterDirection.Output;
                    break;

                case DataParameterDirection.InOut:
                    m_vParameter.Direction = ParameterDirection.InputOutput;
                    break;

                case DataParameterDirection.ReturnValue:
                    m_vParameter.Direction = ParameterDirection.ReturnValue;
                    break;

                default:
                    // Unknown and any other unlisted value fall back to the enum's zero value.
                    m_vParameter.Direction = default(ParameterDirection);
                    break;
            }
        }

        /// <summary>
        /// Reports the enum member name, for example "Varchar2", which is the same form IsValidType
        /// and SetTypeCore accept back.
        /// </summary>
        protected override string GetTypeCore()
        {
            return m_vParameter.OracleDbType.ToString();
        }

        /// <summary>
        /// Accepts any OracleDbType member name in any letter case; numeric strings also parse
        /// through Enum.Parse. Null is reported as valid because SetTypeCore maps it to Varchar2.
        /// </summary>
        protected override bool IsValidType(string type)
        {
            if (type != null)
            {
                try
                {
                    Enum.Parse(typeof(OracleDbType), type, true);
                }
                catch (ArgumentException)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Null selects Varchar2, and a name that is not an OracleDbType member falls back to
        /// Object instead of throwing.
        /// </summary>
        protected override void SetTypeCore(string value)
        {
            if (value != null)
            {
                try
                {
                    m_vParameter.OracleDbType = (OracleDbType)Enum.Parse(typeof(OracleDbType), value, true);
                }
                catch (ArgumentException)
                {
                    m_vParameter.OracleDbType = OracleDbType.Object;
                    return;
                }
            }
            else
            {
                m_vParameter.OracleDbType = OracleDbType.Varchar2;
            }
        }

        protected override object GetValueCore()
        {
            return m_vParameter.Value;
        }

        protected override void SetValueCore(object value)
        {
            m_vParameter.Value = value;
        }

        /// <summary>
        /// Converts display text into a value of the parameter's current OracleDbType. Null text,
        /// and types with no case here such as Object, RefCursor and Array, store a null value.
        /// Numbers are read with the framework Parse methods, whose FormatException or
        /// OverflowException reaches the caller.
        /// </summary>
        public override void Parse(string stringValue)
        {
            object value = null;
            if (stringValue != null)
            {
                string dirName, fileName;

                switch (m_vParameter.OracleDbType)
                {
                    case OracleDbType.BFile:
                        // BFILE text is split at the last backslash: "DIR\a.txt" gives directory
                        // "DIR" and file "a.txt", "a.txt" gives an empty directory, and "DIR\"
                        // gives an empty file name.
                        int i = stringValue.LastIndexOf('\\');
                        if (i == -1)
                        {
                            dirName = String.Empty;
                            fileName = stringValue;
                        }
                        else
                        {
                            dirName = stringValue.Substring(0, i);
                            fileName = (i == stringValue.Length - 1) ? String.Empty : stringValue.Substring(i + 1);

                        }
                        value = new OracleBFile(m_vConnection, dirName, fileName);
                        break;

                    case OracleDbType.Blob:
                        // LOB values are created on m_vConnection and filled with Append; for BLOB
                        // the text is read as a hexadecimal byte representation.
                        OracleBlob blob = new OracleBlob(m_vConnection);
                        byte[] bytes = OracleProviderInterfaceUtilities.ParseHexStringRepresentationToByteArray(stringValue);
                        blob.Append(bytes, 0, bytes.Length);
                        value = blob;
                        break;

                    case OracleDbType.Byte:
                        value = Byte.Parse(stringValue);
                        break;

                    // All character types store the text unchanged.
                    case OracleDbType.Char:
                    case OracleDbType.Long:
                    case OracleDbType.NChar:
                    case OracleDbType.NVarchar2:
                    case OracleDbType.Varchar2:
                        value = stringValue;
                        break;

                    case OracleDbType.LongRaw:
                    case OracleDbType.Raw:
                        value = OracleProviderInterfaceUtilities.ParseHexStringRepresentationToByteArray(stringValue);
                        break;

                    case OracleDbType.Clob:
                        OracleClob clob = new OracleClob(m_vConnection);
                        char[] chars = stringValue.ToCharArray();
                        clob.Append(chars, 0, chars.Length);
                        value = clob;
                        break;

                    case OracleDbType.NClob:
                        // NCLOB is created through the three-argument OracleClob constructor,
                        // unlike the CLOB case above, and is then filled the same way.
                        OracleClob nclob = new OracleClob(m_vConnection, true, true);
                        char[] ncharArray = stringValue.ToCharArray();
                        nclob.Append(ncharArray, 0, ncharArray.Length);
                        value = nclob;
                        break;

                    case OracleDbType.Date:
                        // Oracle date, number, interval and timestamp values are parsed by their
                        // own string constructors.
                        value = new OracleDate(stringValue);
                        break;

                    case OracleDbType.Decimal:
                        value = new OracleDecimal(stringValue);
                        break;

                    case OracleDbType.Double:
                    case OracleDbType.BinaryDouble:
                        value = Double.Parse(stringValue);
                        break;

                    case OracleDbType.Single:
                    case OracleDbType.BinaryFloat:
                        value = Single.Parse(stringValue);
                        break;

                    case OracleDbType.Int16:
                        value = Int16.Parse(stringValue);
                        break;

                    case OracleDbType.Int32:
                        value = Int32.Parse(stringValue);
                        break;

                    case OracleDbType.Int64:
                        value = Int64.Parse(stringValue);
                        break;

                    case OracleDbType.IntervalDS:
                        value = new OracleIntervalDS(stringValue);
                        break;

                    case OracleDbType.IntervalYM:
                        value = new OracleIntervalYM(stringValue);
                        break;

                    case OracleDbType.TimeStamp:
                        value = new OracleTimeStamp(stringValue);
                        break;

                    case OracleDbType.TimeStampLTZ:
                        value = new OracleTimeStampLTZ(stringValue);
                        break;

                    case OracleDbType.TimeStampTZ:
                        value = new OracleTimeStampTZ(stringValue);
                        break;

                    case OracleDbType.XmlType:
                        value = new OracleXmlType(m_vConnection, stringValue);
                        break;

                    case OracleDbType.Ref:
                        value = new OracleRef(m_vConnection, stringValue);
                        break;
                }
            }
            // Assigned on every path, so an unhandled type or null text clears any previous value.
            m_vParameter.Value = value;
        }

        protected override bool GetIsNullableCore()
        {
            return m_vParameter.IsNullable;
        }

        protected override int GetSizeCore()
        {
            return m_vParameter.Size;
        }

        protected override void SetSizeCore(int value)
        {
            m_vParameter.Size = value;
        }

        protected override string GetNameCore()
        {
            return m_vParameter.ParameterName;
        }

        protected override void SetNameCore(string value)
        {
            m_vParameter.ParameterName = value;
        }

        /// <summary>
        /// Chooses an OracleDbType name for a CLR value. If the runtime type's full name is itself
        /// an enum member name it is returned unchanged; otherwise the framework table is
        /// consulted. Example: 42 gives "System.Int32", which fails the enum parse, maps to Int32,
        /// and so returns "Int32". A null value, or a type missing from the table such as Guid,
        /// throws inside the outer try and yields "Object".
        /// </summary>
        protected override string GetTypeFrom(object value)
        {
            try
            {
                string typeName = value.GetType().ToString();
                try
                {
                    Enum.Parse(typeof(OracleDbType), typeName, true);
                    return typeName;
                }
                catch (ArgumentException)
                {
                }
                OracleDbType type = s_vFrameworkTypeNameToOracleDbTypeMapping[typeName];
                return type.ToString();
            }
            catch
            {
                return OracleDbType.Object.ToString();
            }
        }
    }

    /// <summary>
    /// Minimal base for data objects. Refresh does nothing here, and derived types can override it.
    /// </summary>
    internal class OracleProviderBaseDataObject
    {
        public OracleProviderBaseDataObject()
        {
        }

        public virtual void Refresh(bool serverRefresh)
        {
        }
    }
}
