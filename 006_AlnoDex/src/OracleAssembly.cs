/*
 * Hosts a user-supplied .NET assembly and invokes a static method in it for a database
 * external-procedure call, converting database parameter values to CLR arguments and back. Load
 * reads the assembly from AssemblyFileName into m_assembly. OracleExecAssembly then registers an
 * assembly-resolve handler, hands the native extproc context to OracleConnection, and finds the
 * target method by class and method name. It builds the argument array with ConvertToMethodParams,
 * invokes the method through reflection, and copies the return value and any non-IN arguments back
 * into the OracleMethodParameter descriptors. The static constructor fills read-only tables
 * listing, for each database parameter type, the CLR types it accepts. Errors are reported both
 * through the exceptionMessage and errorNumber out parameters and by rethrowing, and the extproc
 * connection is closed in every case.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Oracle.DataAccess.Client;
using System.IO;

namespace AlnoDex
{
    [Serializable()]
    internal partial class OracleAssembly : MarshalByRefObject
    {
        /// <summary>
        /// Path passed to Assembly.LoadFrom in Load, so it must be set through AssemblyFileName
        /// before Load is called.
        /// </summary>
        private String m_assemblyFileName;
        /// <summary>
        /// Backing field for OracleHome; it is stored as given, with no checks.
        /// </summary>
        private String m_oracleHome;
        private const int NO_TYPEMAPPING = 0;
        /// <summary>
        /// The loaded user assembly. Load assigns it and OracleExecAssembly resolves className in
        /// it, so until Load has run that lookup throws NullReferenceException, which
        /// OracleExecAssembly reports through its general catch block.
        /// </summary>
        internal Assembly  m_assembly;
        internal int m_lastCalledTime;

        /// <summary>
        /// Each static array from here on lists the CLR types accepted for one database parameter
        /// type, such as NUMBER, DATE or CLOB; the comment above each assignment in the static
        /// constructor names the database types it covers. Being static readonly, they are assigned
        /// only in the static constructor and shared by every instance in the application domain.
        /// </summary>
        private static readonly System.Type[] m_intTypeMapping;
        /// <summary>
        /// Holds six entries: the unsigned 16-, 32- and 64-bit integers and their nullable forms.
        /// </summary>
        private static readonly System.Type[] m_booleanTypeMapping;
        private static readonly System.Type[] m_floatTypeMapping;
        private static readonly System.Type[] m_doubleTypeMapping;
        private static readonly System.Type[] m_numberTypeMapping;
        private static readonly System.Type[] m_dateTypeMapping;
        private static readonly System.Type[] m_timestampTypeMapping;
        private static readonly System.Type[] m_intervalDSTypeMapping;
        private static readonly System.Type[] m_intervalYMTypeMapping;
        private static readonly System.Type[] m_varcharTypeMapping;
        /// <summary>
        /// Four entries: byte[] and OracleBinary, each in plain and by-reference form.
        /// </summary>
        private static readonly System.Type[] m_rawTypeMapping;
        private static readonly System.Type[] m_clobTypeMapping;
        private static readonly System.Type[] m_blobTypeMapping;
        private static readonly System.Type[] m_bfileTypeMapping;
        private static readonly System.Type[] m_rowidTypeMapping;
        private static readonly System.Type[] m_xmltypeTypeMapping;
        /// <summary>
        /// Two entries: the ref-cursor type and a data reader.
        /// </summary>
        private static readonly System.Type[] m_refcursorTypeMapping;


        // This method returns the managed assembly name
        internal String AssemblyFileName
        {
            get
            {
		        return m_assemblyFileName;
            }
            // No validation happens here; a null or nonexistent path is accepted and only fails
            // when Load calls Assembly.LoadFrom.
            set
            {
                m_assemblyFileName = value;
            }
        }

        // This method returns the oracle home
        internal String OracleHome
        {
            get
            {
		        return m_oracleHome;
            }
            // Stored as given, with no checks on the value.
            set
            {
                m_oracleHome = value;
            }
        }

        // static constructor called first time class is loaded.
        static OracleAssembly ()
        {

            //make sure the oracle.dataaccess is preloaded
            Oracle.DataAccess.Client.OracleConnection.CreateExtprocTDS();

            // The static constructor runs once per application domain, before the class is first
            // used, so all seventeen tables are filled before any instance can read them. If it
            // throws, every later use of the type in that domain raises
            // TypeInitializationException. Because the preload call sits first, it runs before any
            // table is built.
            m_booleanTypeMapping = new System.Type[] {
                    CLRType.SysUInt16,
                    CLRType.SysUInt32,
                    CLRType.SysUInt64,
                    CLRType.SysNullableUInt16,
                    CLRType.SysNullableUInt32,
                    CLRType.SysNullableUInt64,
            };

            // OracleType.NUMBER, Byte, SByte, Int16, Int32, Int64,
            // Boolean, Decimal, Single, Double, String, Ref Types
            m_intTypeMapping = new System.Type[] {
                    CLRType.SysInt32,
                    CLRType.SysNullableInt32,
                    CLRType.SysRefInt32,
                    CLRType.SysRefNullableInt32,
                    CLRType.SysInt64,
                    CLRType.SysNullableInt64,
                    CLRType.SysRefInt64,
                    CLRType.SysRefNullableInt64,
                    CLRType.SysString,
                    CLRType.SysRefString,
                    CLRType.SysSingle,
                    CLRType.SysNullableSingle,
                    CLRType.SysDouble,
                    CLRType.SysNullableDouble,
                    CLRType.SysDecimal,
                    CLRType.SysNullableDecimal,
                    CLRType.SysRefSingle,
                    CLRType.SysRefNullableSingle,
                    CLRType.SysRefDouble,
                    CLRType.SysRefNullableDouble,
                    CLRType.SysRefDecimal,
                    CLRType.SysRefNullableDecimal,
                    CLRType.SysChar,
                    CLRType.SysNullableChar,
                    CLRType.SysByte,
                    CLRType.SysNullableByte,
                    CLRType.SysSByte,
                    CLRType.SysNullableSByte,
                    CLRType.SysArrByte,
                    CLRType.SysInt16,
                    CLRType.SysNullableInt16,
                    CLRType.SysUInt16,
                    CLRType.SysNullableUInt16,
                    CLRType.SysUInt32,
                    CLRType.SysNullableUInt32,
                    CLRType.SysUInt64,
                    CLRType.SysNullableUInt64,
                    CLRType.SysRefBool,
                    CLRType.SysRefChar,
                    CLRType.SysRefNullableChar,
                    CLRType.SysRefByte,
                    CLRType.SysRefNullableByte,
                    CLRType.SysRefSByte,
                    CLRType.SysRefNullableSByte,
                    CLRType.SysRefArrByte,
                    CLRType.SysRefInt16,
                    CLRType.SysRefNullableInt16,
                    CLRType.SysRefUInt16,
                    CLRType.SysRefNullableUInt16,
                    CLRType.SysRefUInt32,
                    CLRType.SysRefNullableUInt32,
                    CLRType.SysRefUInt64,
                    CLRType.SysRefNullableUInt64,
                    CLRType.OraString,
                    CLRType.OraDecimal,
                    CLRType.OraRefString,
                    CLRType.OraRefDecimal,
                    CLRType.SysBool,
            };

            //OracleType.BINARY_FLOAT.
            m_floatTypeMapping = new System.Type[]{
                    CLRType.SysSingle,
                    CLRType.SysNullableSingle,
                    CLRType.SysDouble,
                    CLRType.SysNullableDouble,
                    CLRType.SysDecimal,
                    CLRType.SysNullableDecimal,
                    CLRType.SysRefSingle,
                    CLRType.SysRefNullableSingle,
                    CLRType.SysRefDouble,
                    CLRType.SysRefNullableDouble,
                    CLRType.SysRefDecimal,
                    CLRType.SysRefNullableDecimal,
                    CLRType.SysString,
                    CLRType.SysRefString,
                    CLRType.SysByte,
                    CLRType.SysNullableByte,
                    CLRType.SysSByte,
                    CLRType.SysNullableSByte,
                    CLRType.SysArrByte,
                    CLRType.SysInt16,
                    CLRType.SysNullableInt16,
                    CLRType.SysUInt16,
                    CLRType.SysNullableUInt16,
                    CLRType.SysInt32,
                    CLRType.SysNullableInt32,
                    CLRType.SysUInt32,
                    CLRType.SysNullableUInt32,
                    CLRType.SysInt64,
                    CLRType.SysNullableInt64,
                    CLRType.SysUInt64,
                    CLRType.SysNullableUInt64,
                    CLRType.SysRefBool,
                    CLRType.SysRefByte,
                    CLRType.SysRefNullableByte,
                    CLRType.SysRefSByte,
                    CLRType.SysRefNullableSByte,
                    CLRType.SysRefArrByte,
                    CLRType.SysRefInt16,
                    CLRType.SysRefNullableInt16,
                    CLRType.SysRefUInt16,
                    CLRType.SysRefNullableUInt16,
                    CLRType.SysRefInt32,
                    CLRType.SysRefNullableInt32,
                    CLRType.SysRefUInt32,
                    CLRType.SysRefNullableUInt32,
                    CLRType.SysRefInt64,
                    CLRType.SysRefNullableInt64,
                    CLRType.SysRefUInt64,
                    CLRType.SysRefNullableUInt64,
                    CLRType.OraString,
                    CLRType.OraDecimal,
                    CLRType.OraRefString,
                    CLRType.OraRefDecimal,
                    CLRType.SysBool,
            };

            //OracleType.BINARY_DOUBLE
            m_doubleTypeMapping = new System.Type[]{
                    CLRType.SysSingle,
                    CLRType.SysNullableSingle,
                    CLRType.SysDouble,
                    CLRType.SysNullableDouble,
                    CLRType.SysDecimal,
                    CLRType.SysNullableDecimal,
                    CLRType.SysRefSingle,
                    CLRType.SysRefNullableSingle,
                    CLRType.SysRefDouble,
                    CLRType.SysRefNullableDouble,
                    CLRType.SysRefDecimal,
                    CLRType.SysRefNullableDecimal,
                    CLRType.SysString,
                    CLRType.SysRefString,
                    CLRType.SysByte,
                    CLRType.SysNullableByte,
                    CLRType.SysSByte,
                    CLRType.SysNullableSByte,
                    CLRType.SysArrByte,
                    CLRType.SysInt16,
                    CLRType.SysNullableInt16,
                    CLRType.SysUInt16,
                    CLRType.SysNullableUInt16,
                    CLRType.SysInt32,
                    CLRType.SysNullableInt32,
                    CLRType.SysUInt32,
                    CLRType.SysNullableUInt32,
                    CLRType.SysInt64,
                    CLRType.SysNullableInt64,
                    CLRType.SysUInt64,
                    CLRType.SysNullableUInt64,
                    CLRType.SysRefBool,
                    CLRType.SysRefByte,
                    CLRType.SysRefNullableByte,
                    CLRType.SysRefSByte,
                    CLRType.SysRefNullableSByte,
                    CLRType.SysRefArrByte,
                    CLRType.SysRefInt16,
                    CLRType.SysRefNullableInt16,
                    CLRType.SysRefUInt16,
                    CLRType.SysRefNullableUInt16,
                    CLRType.SysRefInt32,
                    CLRType.SysRefNullableInt32,
                    CLRType.SysRefUInt32,
                    CLRType.SysRefNullableUInt32,
                    CLRType.SysRefInt64,
                    CLRType.SysRefNullableInt64,
                    CLRType.SysRefUInt64,
                    CLRType.SysRefNullableUInt64,
                    CLRType.OraString,
                    CLRType.OraDecimal,
                    CLRType.OraRefString,
                    CLRType.OraRefDecimal,
                    CLRType.SysBool,
             };

            //OracleType.NUMBER
            // Byte, SByte, Array Byte, Int16, Int32, Int64, UInt16,UInt32, UInt64, 
            // Boolean, Char, Decimal, Double, String, SysRefSingle, SysRefBool, SysRefChar,
            // SysRefByte, SysRefSByte, SysRefArrByte, SysRefInt16, SysRefUInt16, SysRefInt32, 
            // SysRefUInt32, SysRefInt64, SysRefUInt64, SysRefDecimal, SysRefDouble, SysRefString
            // OraDecimal, OraRefString, SysTimeSpan, SysRefTimeSpan, SysTimeStamp.
            m_numberTypeMapping = new System.Type[]{
                    CLRType.SysSingle,
                    CLRType.SysNullableSingle,
                    CLRType.SysDouble,
                    CLRType.SysNullableDouble,
                    CLRType.SysDecimal,
                    CLRType.SysNullableDecimal,
                    CLRType.SysRefSingle,
                    CLRType.SysRefNullableSingle,
                    CLRType.SysRefDouble,
                    CLRType.SysRefNullableDouble,
                    CLRType.SysRefDecimal,
                    CLRType.SysRefNullableDecimal,
                    CLRType.SysString,
                    CLRType.SysRefString,
                    CLRType.SysChar,
                    CLRType.SysNullableChar,
                    CLRType.SysByte,
                    CLRType.SysNullableByte,
                    CLRType.SysSByte,
                    CLRType.SysNullableSByte,
                    CLRType.SysArrByte,
                    CLRType.SysInt16,
                    CLRType.SysNullableInt16,
                    CLRType.SysUInt16,
                    CLRType.SysNullableUInt16,
                    CLRType.SysInt32,
                    CLRType.SysNullableInt32,
                    CLRType.SysUInt32,
                    CLRType.SysNullableUInt32,
                    CLRType.SysInt64,
                    CLRType.SysNullableInt64,
                    CLRType.SysUInt64,
                    CLRType.SysNullableUInt64,
                    CLRType.SysDateTime,
                    CLRType.SysNullableDateTime,
                    CLRType.SysRefBool,
                    CLRType.SysRefChar,
                    CLRType.SysRefNullableChar,
                    CLRType.SysRefByte,
                    CLRType.SysRefNullableByte,
                    CLRType.SysRefSByte,
                    CLRType.SysRefNullableSByte,
                    CLRType.SysRefArrByte,
                    CLRType.SysRefInt16,
                    CLRType.SysRefNullableInt16,
                    CLRType.SysRefUInt16,
                    CLRType.SysRefNullableUInt16,
                    CLRType.SysRefInt32,
                    CLRType.SysRefNullableInt32,
                    CLRType.SysRefUInt32,
                    CLRType.SysRefNullableUInt32,
                    CLRType.SysRefInt64,
                    CLRType.SysRefNullableInt64,
                    CLRType.SysRefUInt64,
                    CLRType.SysRefNullableUInt64,
                    CLRType.SysRefDateTime,
                    CLRType.SysRefNullableDateTime,
                    CLRType.OraString,
                    CLRType.OraDecimal,
                    CLRType.OraRefString,
                    CLRType.OraRefDecimal,
                    CLRType.SysBool,
            };

            //if out param is OracleType.DATETIME or
            //if in param is OracleType.DATETIME.
            //DateTime, DateTime?,
            //System.DateTime*,
            //String, String*,
            //OracleDate, OracleDate*,
            //OracleTimeStamp, OracleTimeStampTZ, OracleTimeStampLTZ,
            //OracleTimeStamp*, OracleTimeStampTZ*, OracleTimeStampLTZ*
            //OracleDate, OracleDate*, String, String*
            //byte[], character[], OracleString, byte[]*, character[]*, OracleString*
            m_dateTypeMapping = new System.Type[]{
                    CLRType.SysDateTime,
                    CLRType.SysNullableDateTime,
                    CLRType.SysRefDateTime,
                    CLRType.SysRefNullableDateTime,
                    CLRType.SysString,
                    CLRType.SysRefString,
                    CLRType.OraDate,
                    CLRType.OraRefDate,
                    CLRType.OraTimeStamp,
                    CLRType.OraTimeStampTZ,
                    CLRType.OraTimeStampLTZ,
                    CLRType.OraRefTimeStamp,
                    CLRType.OraRefTimeStampTZ,
                    CLRType.OraRefTimeStampLTZ,
                    CLRType.SysArrChar,
                    CLRType.SysArrByte,
                    CLRType.OraString,
                    CLRType.SysRefArrChar,
                    CLRType.SysRefArrByte,
                    CLRType.OraRefString,
            };

            //if out param is OracleType.TIMESTAMP or
            //if in param is OracleType.TIMESTAMP.
            //DateTime, DateTime?,
            //System.DateTime*,
            //String, String*,
            //OracleTimeStamp, OracleTimeStampTZ, OracleTimeStampLTZ,
            //OracleTimeStamp*, OracleTimeStampTZ*, OracleTimeStampLTZ*
            //OracleDate, OracleDate*, String, String*
            //byte[], character[], OracleString, byte[]*, character[]*, OracleString*
            m_timestampTypeMapping = new System.Type[]{
                    CLRType.SysDateTime,
                    CLRType.SysNullableDateTime,
                    CLRType.SysRefDateTime,
                    CLRType.SysRefNullableDateTime,
                    CLRType.SysString,
                    CLRType.SysRefString,
                    CLRType.OraTimeStamp,
                    CLRType.OraTimeStampTZ,
                    CLRType.OraTimeStampLTZ,
                    CLRType.OraRefTimeStamp,
                    CLRType.OraRefTimeStampTZ,
                    CLRType.OraRefTimeStampLTZ,
                    CLRType.OraDate,
                    CLRType.OraRefDate,
                    CLRType.SysArrChar,
                    CLRType.SysArrByte,
                    CLRType.OraString,
                    CLRType.SysRefArrChar,
                    CLRType.SysRefArrByte,
                    CLRType.OraRefString,
            };

            //if out param is OracleType.INTERVALDS or
            //if in param is OracleType.INTERVALDS.
            //OracleIntervalDS, OracleMonthSpan*, OracleMinSec*, OracleIntervalDS*,
            //TimeSpan, TimeSpan?, TimeSpan*, TimeSpan?*
            //String, String*, character[], character[]*, byte[]*, byte[]
            //OracleString, OracleString*, character, character?,
            //character?*, character*
            m_intervalDSTypeMapping = new System.Type[]{
                    CLRType.SysTimeSpan,
                    CLRType.SysNullableTimeSpan,
                    CLRType.SysRefTimeSpan,
                    CLRType.SysRefNullableTimeSpan,
                    CLRType.OraIntervalDS,
                    CLRType.OraRefIntervalDS,
                    CLRType.SysString,
                    CLRType.SysRefString,
                    CLRType.SysChar,
                    CLRType.SysNullableChar,
                    CLRType.SysArrChar,
                    CLRType.SysArrByte,
                    CLRType.SysRefChar,
                    CLRType.SysRefNullableChar,
                    CLRType.SysRefArrChar,
                    CLRType.SysRefArrByte,
                    CLRType.OraString,
                    CLRType.OraRefString,
            };

            //if out param is OracleType.INTERVALYM or
            //if in param is OracleType.INTERVALYM.
            //String,String*,
            //OracleIntervalYM, OracleIntervalYM*, character, character?,
            //character[], character?*, character*
            //byte, byte?, byte[], byte?*, byte*, byte[]*
            //Int16, Int16?, Int16?*, Int16*
            //Int32, Int32?, Int32?*, Int32*
            //Int64, Int64?, Int64?*, Int64*
            //OracleString, OracleString*
            m_intervalYMTypeMapping = new System.Type[]{
                    CLRType.SysString,
                    CLRType.SysRefString,
                    CLRType.OraIntervalYM,
                    CLRType.OraRefIntervalYM,
                    CLRType.SysChar,
                    CLRType.SysNullableChar,
                    CLRType.SysArrChar,
                    CLRType.SysByte,
                    CLRType.SysNullableByte,
                    CLRType.SysArrByte,
                    CLRType.SysInt16,
                    CLRType.SysNullableInt16,
                    CLRType.SysInt32,
                    CLRType.SysNullableInt32,
                    CLRType.SysInt64,
                    CLRType.SysNullableInt64,
                    CLRType.SysRefChar,
                    CLRType.SysRefNullableChar,
                    CLRType.SysRefArrChar,
                    CLRType.SysRefByte,
                    CLRType.SysRefNullableByte,
                    CLRType.SysRefArrByte,
                    CLRType.SysRefInt16,
                    CLRType.SysRefNullableInt16,
                    CLRType.SysRefInt32,
                    CLRType.SysRefNullableInt32,
                    CLRType.SysRefInt64,
                    CLRType.SysRefNullableInt64,
                    CLRType.OraString,
                    CLRType.OraRefString
            };

// if out param is OracleType.CHAR, OracleType.NCHAR,
// OracleType.NVARCHAR2, OracleType.LONG, OracleType.VARCHAR2 or
// if in param is OracleType.CHAR, OracleType.NCHAR,
// OracleType.NVARCHAR2, OracleType.LONG or OracleType.VARCHAR2
// SysString, SysString*, SysChar, SysNullableChar,SysChar[], SysChar[]*,
// SysByte, SysNullableByte, SysSByte, SysNullableSByte, SysInt16, SysNullableInt16,
// SysUInt16, SysNullableUInt16, SysInt32, SysNullableInt32,SysUInt32,
// SysNullableUInt32, SysInt64, SysNullableInt64, SysUInt64, SysNullableUInt64,
// SysDateTime, SysNullableDateTime, SysSingle, SysNullableSingle, SysDouble,
// SysNullableDouble, SysDecimal, SysNullableDecimal OraString,
// OraBinary, OraXmlType, OraRefString, OraRefBinary, OraRefXmlType
// OraDecimal, OraRefDecimal, SysRefInt32, SysRefNullableInt32, SysRefSingle, SysRefDouble,
// SysRefNullableSingle, SysRefNullableDouble, SysRefDecimal, SysRefNullableDecimal
// SysRefDateTime, SysRefNullableDateTime, SysRefInt64, SysRefNullableInt64, SysRefUInt64, SysRefNullableUInt64,
// SysRefUInt32, SysRefNullableUInt32, SysRefUInt16, SysRefNullableUInt16,
// SysRefNullableInt16, SysRefInt16SysRefNullableByte, SysRefByte, SysRefSByte, 
// SysRefNullableSByte, SysRefNullableChar, SysRefChar, SysRefArrChar
// OracleDate, OracleDate*, OracleString / String, OracleString* / String*, 
// SysBool, SysRefBool
            m_varcharTypeMapping = new System.Type[]{
                    CLRType.SysString,
                    CLRType.SysRefString,
                    CLRType.SysChar,
                    CLRType.SysNullableChar,
                    CLRType.SysArrChar,
                    CLRType.SysRefChar,
                    CLRType.SysRefNullableChar,
                    CLRType.SysRefArrChar,
                    CLRType.SysByte,
                    CLRType.SysNullableByte,
                    CLRType.SysSByte,
                    CLRType.SysNullableSByte,
                    CLRType.SysInt16,
                    CLRType.SysNullableInt16,
                    CLRType.SysUInt16,
                    CLRType.SysNullableUInt16,
                    CLRType.SysInt32,
                    CLRType.SysNullableInt32,
                    CLRType.SysUInt32,
                    CLRType.SysNullableUInt32,
                    CLRType.SysInt64,
                    CLRType.SysNullableInt64,
                    CLRType.SysUInt64,
                    CLRType.SysNullableUInt64,
                    CLRType.SysSingle,
                    CLRType.SysNullableSingle,
                    CLRType.SysDouble,
                    CLRType.SysNullableDouble,
                    CLRType.SysDecimal,
                    CLRType.SysNullableDecimal,
                    CLRType.SysDateTime,
                    CLRType.SysNullableDateTime,
                    CLRType.SysRefBool,
                    CLRType.SysRefByte,
                    CLRType.SysRefNullableByte,
                    CLRType.SysRefSByte,
                    CLRType.SysRefNullableSByte,
                    CLRType.SysRefInt16,
                    CLRType.SysRefNullableInt16,
                    CLRType.SysRefUInt16,
                    CLRType.SysRefNullableUInt16,
                    CLRType.SysRefInt32,
                    CLRType.SysRefNullableInt32,
                    CLRType.SysRefUInt32,
                    CLRType.SysRefNullableUInt32,
                    CLRType.SysRefInt64,
                    CLRType.SysRefNullableInt64,
                    CLRType.SysRefUInt64,
                    CLRType.SysRefNullableUInt64,
                    CLRType.SysRefSingle,
                    CLRType.SysRefNullableSingle,
                    CLRType.SysRefDouble,
                    CLRType.SysRefNullableDouble,
                    CLRType.SysRefDecimal,
                    CLRType.SysRefNullableDecimal,
                    CLRType.SysRefDateTime,
                    CLRType.SysRefNullableDateTime,
                    CLRType.OraString,
                    CLRType.OraRefString,
                    CLRType.SysBool,
            };

            //if out param is OracleType.Raw ||
            //if in param is OracleType.Raw
            //byte[], byte[]* OracleBinary, OracleBinary*
            m_rawTypeMapping = new System.Type[]{
                    CLRType.SysArrByte,
                    CLRType.SysRefArrByte,
                    CLRType.OraBinary,
                    CLRType.OraRefBinary,
            };

//if out param is OracleType.CLOB, OracleType.NCLOB ||
//if in param is OracleType.CLOB, OracleType.NCLOB
//INT16, INT32, INT64,
//UINT16, UINT32, UINT64, 
//BYTE, SBYTE, BOOLEAN, CHAR,
//DECIMAL, DOUBLE, DATETIME, SINGLE, STRING,
//BYTE?, SBYTE?, INT16?, INT32?,
//INT64?, UINT16?, UINT32?, UINT64?,
//CHAR?, DECIMAL?, DOUBLE?, SINGLE?, DATETIME?,
//BYTE*, SBYTE*, INT16*, INT32*,
//INT64*, UINT16*, UINT32*, UINT64*, 
//BOOLEAN*, CHAR*, DOUBLE*, SINGLE*, DECIMAL*, DATETIME*, STRING*,
//BYTE?*, SBYTE?*, INT16?*, INT32?*,
//INT64?*, UINT16*, UINT32?*, UINT64?*,
//CHAR?*, DOUBLE?*, SINGLE?*, DECIMAL?*, DATETIME?*,
//character[], character[]*, byte[], byte[]*
//OracleClob, OracleClob*, OracleString, OracleString*
            m_clobTypeMapping = new System.Type[]{
                    CLRType.SysArrChar,
                    CLRType.SysString,
                    CLRType.OraClob,
                    CLRType.SysRefArrChar,
                    CLRType.SysRefString,
                    CLRType.OraRefClob,
                    CLRType.SysChar,
                    CLRType.SysNullableChar,
                    CLRType.SysByte,
                    CLRType.SysNullableByte,
                    CLRType.SysSByte,
                    CLRType.SysNullableSByte,
                    CLRType.SysInt16,
                    CLRType.SysNullableInt16,
                    CLRType.SysUInt16,
                    CLRType.SysNullableUInt16,
                    CLRType.SysInt32,
                    CLRType.SysNullableInt32,
                    CLRType.SysUInt32,
                    CLRType.SysNullableUInt32,
                    CLRType.SysInt64,
                    CLRType.SysNullableInt64,
                    CLRType.SysUInt64,
                    CLRType.SysNullableUInt64,
                    CLRType.SysSingle,
                    CLRType.SysNullableSingle,
                    CLRType.SysDouble,
                    CLRType.SysNullableDouble,
                    CLRType.SysDecimal,
                    CLRType.SysNullableDecimal,
                    CLRType.SysDateTime,
                    CLRType.SysNullableDateTime,
                    CLRType.SysRefBool,
                    CLRType.SysRefChar,
                    CLRType.SysRefNullableChar,
                    CLRType.SysRefByte,
                    CLRType.SysRefNullableByte,
                    CLRType.SysRefSByte,
                    CLRType.SysRefNullableSByte,
                    CLRType.SysRefInt16,
                    CLRType.SysRefNullableInt16,
                    CLRType.SysRefUInt16,
                    CLRType.SysRefNullableUInt16,
                    CLRType.SysRefInt32,
                    CLRType.SysRefNullableInt32,
                    CLRType.SysRefUInt32,
                    CLRType.SysRefNullableUInt32,
                    CLRType.SysRefInt64,
                    CLRType.SysRefNullableInt64,
                    CLRType.SysRefUInt64,
                    CLRType.SysRefNullableUInt64,
                    CLRType.SysRefSingle,
                    CLRType.SysRefNullableSingle,
                    CLRType.SysRefDouble,
                    CLRType.SysRefNullableDouble,
                    CLRType.SysRefDecimal,
                    CLRType.SysRefNullableDecimal,
                    CLRType.SysRefDateTime,
                    CLRType.SysRefNullableDateTime,
                    CLRType.OraString,
                    CLRType.OraRefString,
                    CLRType.SysBool,
            };

//if out param is OracleType.Blob ||
//if in param is OracleType.Blob 
// byte[], byte[]* OracleBlob, OracleBlob*,
// OracleBinary and OracleBinary*
            m_blobTypeMapping = new System.Type[]{
                    CLRType.SysArrByte,
                    CLRType.OraBlob,
                    CLRType.OraBinary,
                    CLRType.SysRefArrByte,
                    CLRType.OraRefBlob,
                    CLRType.OraRefBinary,
            };

//if out param is OracleType.BFile
// byte[], byte[]*, OracleBFile and OracleBFile*
            m_bfileTypeMapping = new System.Type[]{
                    CLRType.SysArrByte,
                    CLRType.OraBFile,
                    CLRType.OraRefBFile,
            };
//if out param is OracleType.Rowid
            m_rowidTypeMapping = new System.Type[]{
                    CLRType.SysString,
                    CLRType.SysArrChar,
                    CLRType.OraString,
                    CLRType.SysRefString,
                    CLRType.SysRefArrChar,
                    CLRType.OraRefString,
            };

//if out param is OracleType.XmlType, OracleType.NClob ||
//if in param is OracleType.XmlType, OracleType.NClob
            m_xmltypeTypeMapping = new System.Type[]{
                    CLRType.SysString,
                    CLRType.OraXmlType,
                    CLRType.SysRefString,
                    CLRType.OraRefXmlType,
                    CLRType.SysChar,
                    CLRType.SysNullableChar,
                    CLRType.SysArrChar,
                    CLRType.SysRefChar,
                    CLRType.SysRefNullableChar,
                    CLRType.SysRefArrChar,
                    CLRType.OraClob,
                    CLRType.OraString,
                    CLRType.OraRefClob,
                    CLRType.OraRefString,
            };
            
//if out param is OracleType.refcursor || 
//if in param is OracleType.refcursor
            m_refcursorTypeMapping = new System.Type[]{
                CLRType.OraRefCursor,
                CLRType.OraDataReader
            };        
        }

        /// <summary>
        /// Returning null from this MarshalByRefObject override gives the object an infinite
        /// remoting lease, so a proxy held in another application domain does not expire, however
        /// long the gap between calls.
        /// </summary>
        public override Object InitializeLifetimeService()
        {
             return null;
        }

        //Called by OracleExecAssembly to set the extproc context
        //on the client side connection.

        public void Initialize(IntPtr ociExtProcContext)
        {
            // Entry and exit traces are written only when OraClrTrace.m_TraceLevel is at least 1.
            // The same guard brackets every method here, so with tracing at 0 each trace point
            // costs one comparison.
            if (OraClrTrace.m_TraceLevel >= 0x00000001)
                OraClrTrace.Trace(0x000000001, " (ENTRY) OracleAssembly::Initialize()\n");

            // Hands the native extproc context pointer to OracleConnection. OracleExecAssembly
            // calls this before looking up the user's type, and its finally block calls
            // CloseExtprocConnection, so each invocation sets the context first and closes the
            // extproc connection last. The pointer is forwarded as given.
            Oracle.DataAccess.Client.OracleConnection.SetExtProcContext(ociExtProcContext);

            if (OraClrTrace.m_TraceLevel >= 0x00000001)
                OraClrTrace.Trace(0x00000001, " (EXIT) OracleAssembly::Initialize()\n");
        }

        // static utility method
        static byte[] LoadFile(String filename)
        {
            if (OraClrTrace.m_TraceLevel >= 0x00000001)
                OraClrTrace.Trace(0x00000001, " (ENTRY) OracleAssembly::LoadFile()\n");

            // Opens for reading with FileShare.Read, so other readers may open the file at the
            // same time but writers are refused while it is open. A missing file makes this
            // constructor throw FileNotFoundException.
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
            // The buffer is sized from the stream length at open time: a 4096-byte file gives a
            // 4096-byte array, and an empty file gives an empty array.
            byte[] bytes = new byte[fs.Length];
            fs.Read(bytes, 0, bytes.Length);
            // Close releases the file handle before the bytes are returned, so the caller holds
            // only the in-memory copy and the file is open to writers again.
            fs.Close();

            if (OraClrTrace.m_TraceLevel >= 0x00000001)
                OraClrTrace.Trace(0x00000001, " (EXIT) OracleAssembly::LoadFile()\n");

            return bytes;
        }

        //Static utility method
        internal static bool StringExist(String src, String search)
        {
            // A null src yields false rather than an exception. Otherwise the result is whether
            // src.IndexOf(search), a culture-sensitive search under the current culture, finds a
            // position. StringExist("abc", "bc") finds index 1 and returns true, while
            // StringExist("abc", "x") gets -1 and returns false. A null search with a non-null src
            // throws ArgumentNullException from IndexOf.
            if( src != null)
                if (-1 != src.IndexOf(search))
                    return true;

            return false;
        }        

        //Event handler. This is called to resolve assembly references
        //as specificed by the assembly's manifest. This is done while
        //invoking the target method

        private Assembly AssemblyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            String name = args.Name;

            // Names starting with these four prefixes are declined with null, so the runtime's own
            // resolution and failure handling apply to them; only other names are searched among
            // the loaded assemblies. The tests are prefix matches, so any name beginning with one
            // of these strings is declined.
            if( name.StartsWith("System") == true ||
                name.StartsWith("Microsoft") == true ||
                name.StartsWith("mscorlib") == true ||
                name.StartsWith("Oracle.DataAccess") == true)
                return null;            

            // A name containing "Version=" is treated as a full display name and must equal
            // Assembly.FullName exactly. Any other name is compared with the simple name only, so
            // "MyLib" matches a loaded MyLib of any version.
            bool bValueVersion = (name.IndexOf("Version=") == -1 )? false : true;
            
            // for versioned assemblies, do a term match
            Assembly [] validAssemblies = AppDomain.CurrentDomain.GetAssemblies();

            // Only assemblies already loaded into the current application domain are candidates,
            // including the one Load brought in with LoadFrom. Nothing is read from disk here, and
            // the first match in GetAssemblies order is returned.
            foreach (Assembly validAssembly in validAssemblies)
            {
                if (bValueVersion)
                {
                    // Exact, case-sensitive string equality: a requested name whose culture or
                    // public key token text differs in any way finds no match.
                    if (validAssembly.FullName == name)
                        return validAssembly;
                }
                else
                {
                    // GetName(false) builds the AssemblyName without shadow-copy paths. Only its
                    // Name is compared, with case-sensitive equality.
                    if (validAssembly.GetName(false).Name == name)
                        return validAssembly;
                }
            }
            // Null tells the runtime no assembly was supplied, and the runtime then raises its
            // usual load failure for the reference.
            return null;
        }

        // This method is executed to execute the user assembly
        // It performs, extproc context creation, opening of 
        // assembly.


        public void OracleExecAssembly(IntPtr ociExtProcContext,
                                       String className,
                                       String methodName,
                                       ref OracleMethodParameter [] oraParameters,
                                       ref OracleMethodParameter oraRetValue,
                                       out String exceptionMessage,
                                       out int errorNumber)
        {
            // Receives the user method's result only when a return descriptor exists; otherwise it
            // stays null.
            Object retValue = null;
            // Stays null when there are no descriptors; MethodInfo.Invoke accepts null arguments
            // for a parameterless method.
            Object [] methodParameters = null;

            // Both out values are assigned at entry, so they hold defined values on every path,
            // including the rethrow paths. An empty message with 0 means success.
            exceptionMessage = string.Empty;
            errorNumber = 0;

            if (OraClrTrace.m_TraceLevel >= 0x00000001)
                OraClrTrace.Trace(0x00000001, " (ENTRY) OracleAssembly::OracleExecAssembly()\n");

            // The handler is attached to this application domain while the call runs, so
            // references from the user assembly can be satisfied from assemblies already loaded.
            AppDomain currentAppDomain = AppDomain.CurrentDomain;

            currentAppDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolveEventHandler);

            try
            {

                // Sets the extproc context before the target type is looked up or any user code is
                // invoked.
                Initialize(ociExtProcContext);

                 // resolve full name of target type and initialize method parameters

                Type targetType = m_assembly.GetType(className, true);

                // The GetType call just above passes throwOnError as true, so an unknown className
                // throws TypeLoadException, which the general catch reports. FindMatchingMethod
                // takes the descriptor array and return descriptor by reference, and conversion
                // then uses whatever those references hold afterwards.
                MethodInfo targetMethodInfo = FindMatchingMethod(targetType, methodName, 
                                                                 ref oraParameters,
                                                                 ref oraRetValue);

                // A null match becomes MissingMethodException(className, methodName), reported
                // through the out parameters by the general catch block.
                if (targetMethodInfo == null)
                    throw new System.MissingMethodException(className, methodName);

                // initialize method parameters
                
                ConvertToMethodParams(targetMethodInfo, ref oraParameters, out methodParameters);

                // invoke method
               
                if (oraRetValue != null)
                {
                    // Invoke with a null target works only for static methods; an instance method
                    // would throw TargetException. Exceptions thrown inside the user method arrive
                    // wrapped in TargetInvocationException, which is why the general catch block
                    // examines InnerException.
                    retValue = targetMethodInfo.Invoke(null, methodParameters);

                    // free any connected objects in ret value
                    
                    ConvertReturnValueToOracleParam(retValue, ref oraRetValue);

                    // Connected objects in the result are freed only after its value has been
                    // copied into oraRetValue, so the conversion reads a live object.
                    FreeConnectedObject(retValue);
                }
                else
                {
                    // With no return descriptor, the method's result, if any, is discarded.
                    Object innerRetValue = targetMethodInfo.Invoke(null, methodParameters);
                }

                // copy back out bound parameters

                ConvertToOracleParams(methodParameters, ref oraParameters);

                // free any connected objects within oraParameters

                if (methodParameters != null && oraParameters != null)
                    FreeConnectedObjects(methodParameters, oraParameters);

                // Removes the handler added at entry. Delegates built from the same instance
                // method and target compare equal, so this newly created delegate removes the
                // registered one.
                currentAppDomain.AssemblyResolve -=
                    new ResolveEventHandler(this.AssemblyResolveEventHandler);

            }
            catch (OracleException oraEx)
            {
                // For an OracleException raised directly, the message joins the type name, message
                // and stack trace with newline characters, and errorNumber carries the exception's
                // Number.
                exceptionMessage = oraEx.GetType().FullName + "\n" + oraEx.Message + "\n" + oraEx.StackTrace;

                errorNumber = oraEx.Number;

                // A bare throw rethrows the same exception with its original stack trace, so the
                // caller gets both the filled out values and the exception.
                throw;
            }
            catch (Exception e)
            {
                 // When an inner exception exists, typically the user method's exception inside a
                 // TargetInvocationException, the inner exception is reported together with its
                 // stack trace, not the wrapper.
                 if (e.InnerException != null)
                {
                    Exception innerEx = e.InnerException;

                    exceptionMessage = innerEx.GetType().FullName + "\n" + innerEx.Message + "\n" + innerEx.StackTrace;

                    // A wrapped OracleException still supplies its database error number, so the
                    // error number does not depend on whether the exception was wrapped.
                    if (innerEx is OracleException)
                    {
                        OracleException oraInnerEx = (OracleException)innerEx;

                        errorNumber = oraInnerEx.Number;
                    }
                    else
                    {
                        // Other exceptions map to their HRESULT. For example, a user
                        // NullReferenceException gives E_POINTER, 0x80004003, which reads as a
                        // negative int.
                        errorNumber = Marshal.GetHRForException(innerEx);
                    }
                }
                else
                {
                    // Without an inner exception, for example the TypeLoadException from GetType
                    // or the MissingMethodException above, only the type name and message are
                    // reported, with no stack trace.
                    exceptionMessage = e.GetType().FullName + "\n" + e.Message;

                    errorNumber = Marshal.GetHRForException(e);
                }

                throw;
            }
            finally
            {
                // Runs on success and on both rethrow paths, so every invocation closes the
                // extproc connection after the context was set by Initialize.
                Oracle.DataAccess.Client.OracleConnection.CloseExtprocConnection();
            }
            // Reached only when the call succeeds; a rethrown exception skips this exit trace.
            if (OraClrTrace.m_TraceLevel >= 0x00000001)
                OraClrTrace.Trace(0x00000001, " (EXIT) OracleAssembly::OracleExecAssembly()\n");

        }

        /// <summary>
        /// Must run before OracleExecAssembly, which resolves className in m_assembly.
        /// </summary>
        internal void Load()
        {
            if (OraClrTrace.m_TraceLevel >= 0x00000001)
                OraClrTrace.Trace(0x00000001, " (ENTRY) OracleAssembly::Load()\n");

            // LoadFrom loads the file into the current application domain's load-from context,
            // where AssemblyResolveEventHandler can later find it among GetAssemblies. A null path
            // throws ArgumentNullException and a missing file FileNotFoundException. Calling Load
            // again replaces m_assembly with the result of a second LoadFrom.
            m_assembly = Assembly.LoadFrom(m_assemblyFileName);

            if (OraClrTrace.m_TraceLevel >= 0x00000001)
                OraClrTrace.Trace(0x00000001, " (EXIT) OracleAssembly::Load()\n");
        }


        /// <summary>
        /// Builds the reflection argument array for the target method from the descriptors, one
        /// converted value per method parameter, in order.
        /// </summary>
        internal void ConvertToMethodParams(MethodInfo methodInfo,
                                            ref OracleMethodParameter[] oraParameters,
                                            out Object[] parameters)
        {
            int parameterCount = 0;

            if (OraClrTrace.m_TraceLevel >= 0x00000001)
                OraClrTrace.Trace(0x00000001, " (ENTRY) OracleAssembly::ConvertToMethodParams()\n");


            // A null descriptor array counts as zero parameters.
            if (oraParameters != null)
                parameterCount = oraParameters.Length;

            // Assigned before the early return because an out parameter must be set on every path;
            // null is what Invoke expects for a method without arguments.
            parameters = null;

            // no parameters. just return

            if (parameterCount == 0)
            {
                if (OraClrTrace.m_TraceLevel >= 0x00000001)
                    OraClrTrace.Trace(0x00000001, " (EXIT) OracleAssembly::ConvertToMethodParams()\n");

                return;                
            }

            // The array size comes from the method's own parameter list, not from the descriptor
            // count. The loop indexes oraParameters by the same position, so descriptor i must
            // correspond to method parameter i, and there must be at least as many descriptors as
            // method parameters or indexing throws IndexOutOfRangeException.
            ParameterInfo[] methodParams = methodInfo.GetParameters();

            int sizeOfParamsArray = methodParams.Length;

            parameters = new Object[sizeOfParamsArray];

            // iterate through each parameter, convert to method parameter and
            // add to fixed length array

            for (int i = 0; i < sizeOfParamsArray; ++i)
            {
                // For a method (int a, ref string b) with an INT and a VARCHAR descriptor, slot 0
                // gets ConvertInt's result for Int32 and slot 1 gets ConvertString's result for
                // String&. A descriptor type with no case in the switch leaves its slot null.
                parameters[i] = ConvertOracleParamToMethodParam(oraParameters[i], methodParams[i]);
            }

            if (OraClrTrace.m_TraceLevel >= 0x00000001)
               OraClrTrace.Trace(0x00000001, " (EXIT) OracleAssembly::ConvertToMethodParams()\n");
        }

        // iterates the parameter array and sets each value 
        // on the OracleParam array.

        internal void ConvertToOracleParams(Object[] parameters, ref OracleMethodParameter[] oraParameters)
        {

            if (OraClrTrace.m_TraceLevel >= 0x00000001)
               OraClrTrace.Trace(0x00000001, " (ENTRY) OracleAssembly::ConvertToOracleParams()\n");

            // parameters is null for a parameterless call, so nothing is copied. Invoke writes ref
            // and out results back into the array it was given, which is what lets this loop read
            // the user's updated values.
            if (parameters != null)
            {
                for (int i = 0; i < parameters.Length; ++i)
                {
                    // Descriptors with direction IN are skipped; every other direction receives
                    // the post-call value through SetOracleParam. The loop runs to
                    // parameters.Length, so oraParameters needs at least that many entries.
                    if (oraParameters[i].paramDirection != (int)OracleMethodParamDirection.IN)
                    {
                        SetOracleParam(parameters[i], oraParameters[i]);
                    }
                }
            }
            if (OraClrTrace.m_TraceLevel >= 0x00000001)
                OraClrTrace.Trace(0x00000001, " (EXIT) OracleAssembly::ConvertToOracleParams()\n");
        }

        /// <summary>
        /// Copies the user method's result into the return descriptor, subject to the checks below.
        /// </summary>
        internal void ConvertReturnValueToOracleParam(Object retValue, ref OracleMethodParameter oraRetValue)
        {

            if (OraClrTrace.m_TraceLevel >= 0x00000001)
                OraClrTrace.Trace(0x00000001, " (ENTRY) OracleAssembly::ConvertReturnValueToOracleParam()\n");

            // All three conditions must hold: the descriptor exists, it is marked RETURNVALUE, and
            // its type is not NOTYPE. A descriptor typed NOTYPE leaves oraRetValue untouched even
            // when the method returned a value.
            if (oraRetValue != null &&
                oraRetValue.paramDirection == (int)OracleMethodParamDirection.RETURNVALUE &&
                oraRetValue.paramType != (int)OracleMethodParamType.NOTYPE
               )
            {
                SetOracleParam(retValue, oraRetValue);
            }

            if (OraClrTrace.m_TraceLevel >= 0x00000001)
                OraClrTrace.Trace(0x00000001, " (EXIT) OracleAssembly::ConvertReturnValueToOracleParam()\n");
        }

        /// <summary>
        /// Dispatches one descriptor to the converter for its database type, passing the CLR type
        /// of the matching method parameter. For a ref or out parameter that is the by-reference
        /// type, for example Int32&amp; rather than Int32.
        /// </summary>
        private Object ConvertOracleParamToMethodParam(OracleMethodParameter oracleParameter,
                                                      ParameterInfo methodParamInfo)
        {
            
            if (OraClrTrace.m_TraceLevel >= 0x00000001)
                OraClrTrace.Trace(0x00000001, " (ENTRY) OracleAssembly::ConvertOracleParamToMethodParam()\n");

            // Stays null when paramType matches no case, so an unrecognised type produces a null
            // argument rather than an error.
            Object convertedObject = null;

            // paramType is stored as an int and cast to the enum; a value outside the named
            // members reaches no case and falls through to the null result.
            switch ((OracleMethodParamType)oracleParameter.paramType)
            {
                case OracleMethodParamType.INT:
                    convertedObject = ConvertInt(oracleParameter, methodParamInfo.ParameterType);
                    break;
                case OracleMethodParamType.FLOAT:
                    convertedObject = ConvertFloat(oracleParameter, methodParamInfo.ParameterType);
                    break;
                case OracleMethodParamType.DOUBLE:
                    convertedObject = ConvertDouble(oracleParameter, methodParamInfo.ParameterType);
                    break;
                // NUMBER has its own converter, separate from the INT, FLOAT and DOUBLE paths
                // above.
                case OracleMethodParamType.NUMBER:
                    convertedObject = ConvertNumber(oracleParameter, methodParamInfo.ParameterType);
                    break;
                case OracleMethodParamType.DATE:
                    convertedObject = ConvertDate(oracleParameter, methodParamInfo.ParameterType);
                    break;
                case OracleMethodParamType.TIMESTAMP:
                    convertedObject = ConvertTimestamp(oracleParameter, methodParamInfo.ParameterType);
                    break;
                // TIMESTAMPTZ and TIMESTAMPLTZ each get their own converter instead of sharing
                // ConvertTimestamp.
                case OracleMethodParamType.TIMESTAMPTZ:
                    convertedObject = ConvertTimestampTZ(oracleParameter, methodParamInfo.ParameterType);
                    break;
                case OracleMethodParamType.TIMESTAMPLTZ:
                    convertedObject = ConvertTimestampLTZ(oracleParameter, methodParamInfo.ParameterType);
                    break;
                case OracleMethodParamType.INTERVALDS:
                    convertedObject = ConvertIntervalDS(oracleParameter, methodParamInfo.ParameterType);
                    break;
                case OracleMethodParamType.INTERVALYM:
                    convertedObject = ConvertIntervalYM(oracleParameter, methodParamInfo.ParameterType);
                    break;
                // All five character types share ConvertString, so they accept the same CLR
                // parameter types.
                case OracleMethodParamType.CHAR:
                case OracleMethodParamType.VARCHAR:
                case OracleMethodParamType.LONG:
                case OracleMethodParamType.NCHAR:
                case OracleMethodParamType.NVARCHAR:
                    convertedObject = ConvertString(oracleParameter, methodParamInfo.ParameterType);
                    break;
                // RAW and LONGRAW share one converter.
                case OracleMethodParamType.RAW:
                case OracleMethodParamType.LONGRAW:
                    convertedObject = ConvertRaw(oracleParameter, methodParamInfo.ParameterType);
                    break;
                // CLOB and NCLOB share ConvertClob.
                case OracleMethodParamType.CLOB:
                case OracleMethodParamType.NCLOB:
                    convertedObject = ConvertClob(oracleParameter, methodParamInfo.ParameterType);
                    break;
                case OracleMethodParamType.BLOB:
                    convertedObject = ConvertBlob(oracleParameter, methodParamInfo.ParameterType);
                    break;
                case OracleMethodParamType.BFILE:
                    convertedObject = ConvertBFile(oracleParameter, methodParamInfo.ParameterType);
                    break;
                case OracleMethodParamType.ROWID:
                    convertedObject = ConvertRowid(oracleParameter, methodParamInfo.ParameterType);
                    break;
                case OracleMethodParamType.XMLTYPE:
                    convertedObject = ConvertXmltype(oracleParameter, methodParamInfo.ParameterType);
                    break;
                // Ref-cursor descriptors go through ConvertRefcursor.
                case OracleMethodParamType.REFCURSOR:
                    convertedObject = ConvertRefcursor(oracleParameter, methodParamInfo.ParameterType);
                    break;
            }

            if (OraClrTrace.m_TraceLevel >= 0x00000001)
                OraClrTrace.Trace(0x00000001, " (EXIT)  OracleAssembly::ConvertOracleParamToMethodParam()\n");

            // The result fills the argument slot at this descriptor's position in
            // ConvertToMethodParams.
            return convertedObject;
        }     
    }
}
