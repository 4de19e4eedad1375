/*
 * Resolves reflection Type objects once and keeps them in static readonly fields. They cover the
 * .NET primitive, string, date and time types, their Nullable forms and their by-reference forms,
 * plus Oracle.DataAccess value, LOB, cursor and reader types. The static constructor does all the
 * work before any field is first read. System types come from Type.GetType by name, and Oracle
 * types come from the referenced assembly whose simple name matches Oracle.DataAccess. If any
 * lookup throws, the type initializer fails and every later access to the class raises
 * TypeInitializationException. Holding the objects as fields lets other code test a Type with ==
 * instead of resolving names each time.
 */
using System;

namespace AlnoDex
{
    /// <summary>
    /// Contains the System.Type for pl/sql CLR types.
    /// </summary>
    internal class CLRType
    {
        
        /// <summary>
        /// This is the list of CLR types when used directly, not by reference.
        /// </summary>
        public static readonly Type SysBool;
        /// <summary>
        /// No field here has an initializer, so every value comes from the static constructor
        /// below, and being readonly none can be reassigned after it finishes.
        /// </summary>
        public static readonly Type SysChar;
        /// <summary>
        /// Char[] and Byte[] are array types rather than primitives, so they get their own entries
        /// next to the element types.
        /// </summary>
        public static readonly Type SysArrChar;
        public static readonly Type SysByte;
        public static readonly Type SysArrByte;
        public static readonly Type SysSByte;
        public static readonly Type SysInt16;
        public static readonly Type SysUInt16;
        public static readonly Type SysInt32;
        public static readonly Type SysUInt32;
        public static readonly Type SysInt64;
        public static readonly Type SysUInt64;
        public static readonly Type SysSingle;
        public static readonly Type SysDouble;
        public static readonly Type SysDecimal;
        public static readonly Type SysString;
        public static readonly Type SysDateTime;
        public static readonly Type SysTimeSpan;
        /// <summary>
        /// The Nullable set wraps the value types from Char through TimeSpan. It has no entry for
        /// String, the arrays or Boolean.
        /// </summary>
        public static readonly Type SysNullableChar;
        public static readonly Type SysNullableByte;
        public static readonly Type SysNullableSByte;
        public static readonly Type SysNullableInt16;
        public static readonly Type SysNullableUInt16;
        public static readonly Type SysNullableInt32;
        public static readonly Type SysNullableUInt32;
        public static readonly Type SysNullableInt64;
        public static readonly Type SysNullableUInt64;
        public static readonly Type SysNullableSingle;
        public static readonly Type SysNullableDouble;
        public static readonly Type SysNullableDecimal;
        public static readonly Type SysNullableDateTime;
        public static readonly Type SysNullableTimeSpan;
        /// <summary>
        /// The Ref fields are by-reference types, the form reflection reports for ref and out
        /// parameters. A plain Type such as SysInt32 is not equal to its Ref counterpart.
        /// </summary>
        public static readonly Type SysRefBool;
        public static readonly Type SysRefChar;
        public static readonly Type SysRefArrChar;
        public static readonly Type SysRefByte;
        public static readonly Type SysRefArrByte;
        public static readonly Type SysRefSByte;
        public static readonly Type SysRefInt16;
        public static readonly Type SysRefUInt16;
        public static readonly Type SysRefInt32;
        public static readonly Type SysRefUInt32;
        public static readonly Type SysRefInt64;
        public static readonly Type SysRefUInt64;
        public static readonly Type SysRefSingle;
        public static readonly Type SysRefDouble;
        public static readonly Type SysRefDecimal;
        /// <summary>
        /// String is already a reference type, so SysRefString is a reference to that reference,
        /// the form a ref string parameter has.
        /// </summary>
        public static readonly Type SysRefString;
        public static readonly Type SysRefDateTime;
        public static readonly Type SysRefTimeSpan;
        /// <summary>
        /// These combine both wrappers, for example a ref parameter declared as int?.
        /// </summary>
        public static readonly Type SysRefNullableChar;
        public static readonly Type SysRefNullableByte;
        public static readonly Type SysRefNullableSByte;
        public static readonly Type SysRefNullableInt16;
        public static readonly Type SysRefNullableUInt16;
        public static readonly Type SysRefNullableInt32;
        public static readonly Type SysRefNullableUInt32;
        public static readonly Type SysRefNullableInt64;
        public static readonly Type SysRefNullableUInt64;
        public static readonly Type SysRefNullableSingle;
        public static readonly Type SysRefNullableDouble;
        public static readonly Type SysRefNullableDecimal;
        public static readonly Type SysRefNullableDateTime;
        public static readonly Type SysRefNullableTimeSpan;

        /// <summary>
        /// This class contains the static Types for essentially all of the
        /// Oracle types as well as the System types, so they can easily be
        /// retrieved for case handling.<br/>
        /// Both Reference like &quot;System.Int32&amp;&quot; and pure
        /// &quot;System.Int32&quot;.
        /// </summary>
        static CLRType()
        {
            // These are the pure System types.
            SysBool = System.Type.GetType( "System.Boolean", true );
            // Every System lookup passes true for throwOnError, so a name that does not resolve
            // throws at once instead of leaving a null field.
            SysChar = System.Type.GetType( "System.Char", true );
            // Array names use the element type name followed by empty brackets, as in
            // System.Char[] for char[].
            SysArrChar = System.Type.GetType( "System.Char[]", true );
            SysByte = System.Type.GetType( "System.Byte", true );
            SysArrByte = System.Type.GetType( "System.Byte[]", true );
            SysSByte = System.Type.GetType( "System.SByte", true );
            SysInt16 = System.Type.GetType( "System.Int16", true );
            SysUInt16 = System.Type.GetType( "System.UInt16", true );
            SysInt32 = System.Type.GetType( "System.Int32", true );
            SysUInt32 = System.Type.GetType( "System.UInt32", true );
            SysInt64 = System.Type.GetType( "System.Int64", true );
            SysUInt64 = System.Type.GetType( "System.UInt64", true );
            SysSingle = System.Type.GetType( "System.Single", true );
            SysDouble = System.Type.GetType( "System.Double", true );
            SysDecimal = System.Type.GetType( "System.Decimal", true );
            SysString = System.Type.GetType( "System.String", true );
            SysDateTime = System.Type.GetType( "System.DateTime", true );
            SysTimeSpan = System.Type.GetType( "System.TimeSpan", true );
            // System.Nullable`1[System.Char] is the reflection name of Nullable<char>, where `1
            // gives the generic arity and the brackets hold the type argument. No assembly name is
            // given because these types live in the core library, which Type.GetType searches by
            // default.
            SysNullableChar = System.Type.GetType( "System.Nullable`1[System.Char]", true );
            SysNullableByte = System.Type.GetType( "System.Nullable`1[System.Byte]", true );
            SysNullableSByte = System.Type.GetType( "System.Nullable`1[System.SByte]", true );
            SysNullableInt16 = System.Type.GetType( "System.Nullable`1[System.Int16]", true );
            SysNullableUInt16 = System.Type.GetType( "System.Nullable`1[System.UInt16]", true );
            SysNullableInt32 = System.Type.GetType( "System.Nullable`1[System.Int32]", true );
            SysNullableUInt32 = System.Type.GetType( "System.Nullable`1[System.UInt32]", true );
            SysNullableInt64 = System.Type.GetType( "System.Nullable`1[System.Int64]", true );
            SysNullableUInt64 = System.Type.GetType( "System.Nullable`1[System.UInt64]", true );
            SysNullableSingle = System.Type.GetType( "System.Nullable`1[System.Single]", true );
            SysNullableDouble = System.Type.GetType( "System.Nullable`1[System.Double]", true );
            SysNullableDecimal = System.Type.GetType( "System.Nullable`1[System.Decimal]", true );
            SysNullableDateTime = System.Type.GetType( "System.Nullable`1[System.DateTime]", true );
            SysNullableTimeSpan = System.Type.GetType( "System.Nullable`1[System.TimeSpan]", true );
            // A trailing & asks for the by-reference form of the named type, so System.Boolean& is
            // the type of a ref bool parameter.
            SysRefBool = System.Type.GetType( "System.Boolean&", true );
            SysRefChar = System.Type.GetType( "System.Char&", true );
            // The & comes after the array brackets, so this is a reference to a char array, not an
            // array of references.
            SysRefArrChar = System.Type.GetType( "System.Char[]&", true );
            SysRefByte = System.Type.GetType( "System.Byte&", true );
            SysRefArrByte = System.Type.GetType( "System.Byte[]&", true );
            SysRefSByte = System.Type.GetType( "System.SByte&", true );
            SysRefInt16 = System.Type.GetType( "System.Int16&", true );
            SysRefUInt16 = System.Type.GetType( "System.UInt16&", true );
            SysRefInt32 = System.Type.GetType( "System.Int32&", true );
            SysRefUInt32 = System.Type.GetType( "System.UInt32&", true );
            SysRefInt64 = System.Type.GetType( "System.Int64&", true );
            SysRefUInt64 = System.Type.GetType( "System.UInt64&", true );
            SysRefSingle = System.Type.GetType( "System.Single&", true );
            SysRefDouble = System.Type.GetType( "System.Double&", true );
            SysRefDecimal = System.Type.GetType( "System.Decimal&", true );
            SysRefString = System.Type.GetType( "System.String&", true );
            SysRefDateTime = System.Type.GetType( "System.DateTime&", true );
            SysRefTimeSpan = System.Type.GetType( "System.TimeSpan&", true );
            // The & applies to the whole Nullable type, giving the type of a ref parameter
            // declared as char?.
            SysRefNullableChar = System.Type.GetType( "System.Nullable`1[System.Char]&", true );
            SysRefNullableByte = System.Type.GetType( "System.Nullable`1[System.Byte]&", true );
            SysRefNullableSByte = System.Type.GetType( "System.Nullable`1[System.SByte]&", true );
            SysRefNullableInt16 = System.Type.GetType( "System.Nullable`1[System.Int16]&", true );
            SysRefNullableUInt16 = System.Type.GetType( "System.Nullable`1[System.UInt16]&", true );
            SysRefNullableInt32 = System.Type.GetType( "System.Nullable`1[System.Int32]&", true );
            SysRefNullableUInt32 = System.Type.GetType( "System.Nullable`1[System.UInt32]&", true );
            SysRefNullableInt64 = System.Type.GetType( "System.Nullable`1[System.Int64]&", true );
            SysRefNullableUInt64 = System.Type.GetType( "System.Nullable`1[System.UInt64]&", true );
            SysRefNullableSingle = System.Type.GetType( "System.Nullable`1[System.Single]&", true );
            SysRefNullableDouble = System.Type.GetType( "System.Nullable`1[System.Double]&", true );
            SysRefNullableDecimal = System.Type.GetType( "System.Nullable`1[System.Decimal]&", true );
            SysRefNullableDateTime = System.Type.GetType( "System.Nullable`1[System.DateTime]&", true );
            SysRefNullableTimeSpan = System.Type.GetType( "System.Nullable`1[System.TimeSpan]&", true );

            // The Oracle types are all taken from the referenced
            // Oracle.DataAccess assembly.
            System.Reflection.Assembly oAssembly = null;

            // Only assemblies recorded as references in this assembly's metadata are listed, so
            // Oracle.DataAccess must appear among them for the lookup below to succeed.
            System.Reflection.AssemblyName[] assyNames =
                System.Reflection.Assembly.GetExecutingAssembly().GetReferencedAssemblies();
            // The target is kept in lower case because each reference name is lowered before
            // comparing, which makes the match ignore case.
            string assyName = "oracle.dataaccess";

            // Search stops at the first match. With no match, oAssembly stays null, the Oracle
            // lookups below cannot run, and the type initializer fails.
            foreach( System.Reflection.AssemblyName name in assyNames )
            {
                // Only the simple name is compared, so any version, culture or public key of
                // Oracle.DataAccess that was referenced at build time is accepted here.
                if( name.Name.ToLower().Equals(assyName) )
                {
                    // Loading by FullName includes the version, culture and public key token
                    // recorded in the reference, so the runtime looks for that exact identity
                    // rather than any assembly of the same name.
                    oAssembly = System.Reflection.Assembly.Load( name.FullName );
                    break;
                }
            }

            // Clearing the local drops the reference list; nothing below reads it.
            assyNames = null;

            // These two lookups use the overload without throwOnError, which returns null for a
            // name it cannot find. So OraBinary and OraRefBinary can end up null while the class
            // still initializes.
            OraBinary = oAssembly.GetType( "Oracle.DataAccess.Types.OracleBinary" );
            OraRefBinary = oAssembly.GetType( "Oracle.DataAccess.Types.OracleBinary&" );
            // From here on each Oracle lookup passes true, so a missing type throws and stops the
            // static constructor.
            OraString = oAssembly.GetType( "Oracle.DataAccess.Types.OracleString", true );
            OraRefString = oAssembly.GetType( "Oracle.DataAccess.Types.OracleString&", true );
            OraBFile = oAssembly.GetType( "Oracle.DataAccess.Types.OracleBFile", true );
            OraRefBFile = oAssembly.GetType( "Oracle.DataAccess.Types.OracleBFile&", true );
            OraBlob = oAssembly.GetType( "Oracle.DataAccess.Types.OracleBlob", true );
            OraRefBlob = oAssembly.GetType( "Oracle.DataAccess.Types.OracleBlob&", true );
            OraClob = oAssembly.GetType( "Oracle.DataAccess.Types.OracleClob", true );
            OraRefClob = oAssembly.GetType( "Oracle.DataAccess.Types.OracleClob&", true );
            OraDecimal = oAssembly.GetType( "Oracle.DataAccess.Types.OracleDecimal", true );
            OraRefDecimal = oAssembly.GetType( "Oracle.DataAccess.Types.OracleDecimal&", true );
            OraDate = oAssembly.GetType( "Oracle.DataAccess.Types.OracleDate", true );
            OraRefDate = oAssembly.GetType( "Oracle.DataAccess.Types.OracleDate&", true );
            OraTimeStamp = oAssembly.GetType( "Oracle.DataAccess.Types.OracleTimeStamp", true );
            OraRefTimeStamp = oAssembly.GetType( "Oracle.DataAccess.Types.OracleTimeStamp&", true );
            OraTimeStampTZ = oAssembly.GetType( "Oracle.DataAccess.Types.OracleTimeStampTZ", true );
            OraRefTimeStampTZ = oAssembly.GetType( "Oracle.DataAccess.Types.OracleTimeStampTZ&", true );
            OraTimeStampLTZ = oAssembly.GetType( "Oracle.DataAccess.Types.OracleTimeStampLTZ", true );
            OraRefTimeStampLTZ = oAssembly.GetType( "Oracle.DataAccess.Types.OracleTimeStampLTZ&", true );
            OraXmlType = oAssembly.GetType( "Oracle.DataAccess.Types.OracleXmlType", true );
            OraRefXmlType = oAssembly.GetType( "Oracle.DataAccess.Types.OracleXmlType&", true );
            OraIntervalDS = oAssembly.GetType( "Oracle.DataAccess.Types.OracleIntervalDS", true );
            OraRefIntervalDS = oAssembly.GetType( "Oracle.DataAccess.Types.OracleIntervalDS&", true );
            OraIntervalYM = oAssembly.GetType( "Oracle.DataAccess.Types.OracleIntervalYM", true );
            OraRefIntervalYM = oAssembly.GetType( "Oracle.DataAccess.Types.OracleIntervalYM&", true );
            // In OraRefCursor the Ref belongs to the Oracle type name OracleRefCursor, so this is
            // the plain cursor type. OraRefRefCursor below is its by-reference form.
            OraRefCursor = oAssembly.GetType( "Oracle.DataAccess.Types.OracleRefCursor", true );
            OraRefRefCursor = oAssembly.GetType( "Oracle.DataAccess.Types.OracleRefCursor&", true );
            // Unlike the entries above, the data reader is taken from the Oracle.DataAccess.Client
            // namespace, not Oracle.DataAccess.Types.
            OraDataReader = oAssembly.GetType( "Oracle.DataAccess.Client.OracleDataReader", true );
            OraRefDataReader = oAssembly.GetType( "Oracle.DataAccess.Client.OracleDataReader&", true );
        }

        /// <summary>
        /// These are the references to the class types of the different
        /// Oracle types.
        /// </summary>
        public static readonly Type OraBinary;
        /// <summary>
        /// Each Oracle type is paired with its by-reference form, declared in the same order the
        /// static constructor assigns them.
        /// </summary>
        public static readonly Type OraRefBinary;
        public static readonly Type OraString;
        public static readonly Type OraRefString;
        public static readonly Type OraBFile;
        public static readonly Type OraRefBFile;
        public static readonly Type OraBlob;
        public static readonly Type OraRefBlob;
        public static readonly Type OraClob;
        public static readonly Type OraRefClob;
        public static readonly Type OraDecimal;
        public static readonly Type OraRefDecimal;
        public static readonly Type OraDate;
        public static readonly Type OraRefDate;
        public static readonly Type OraTimeStamp;
        public static readonly Type OraRefTimeStamp;
        public static readonly Type OraTimeStampTZ;
        public static readonly Type OraRefTimeStampTZ;
        public static readonly Type OraTimeStampLTZ;
        public static readonly Type OraRefTimeStampLTZ;
        public static readonly Type OraXmlType;
        public static readonly Type OraRefXmlType;
        public static readonly Type OraIntervalDS;
        public static readonly Type OraRefIntervalDS;
        public static readonly Type OraIntervalYM;
        public static readonly Type OraRefIntervalYM;
        /// <summary>
        /// OraRefCursor is the OracleRefCursor class itself, not a by-reference type;
        /// OraRefRefCursor is the by-reference one.
        /// </summary>
        public static readonly Type OraRefCursor;
        public static readonly Type OraRefRefCursor;
        /// <summary>
        /// OraDataReader holds the OracleDataReader client class, and OraRefDataReader its
        /// by-reference form.
        /// </summary>
        public static readonly Type OraDataReader;
        public static readonly Type OraRefDataReader;
    }
}
