/*
 * Fixed integer defaults and upper limits for Oracle data type attributes: timestamp and interval
 * precisions, default string lengths, maximum character and raw lengths, and number precision.
 * Because they are static readonly rather than const, callers read these values at run time
 * instead of copying them in at compile time.
 */
namespace Oracle.VsDevTools
{
    internal class OracleUILOracleDataTypeInfo
    {
        public static readonly int TimestampDefaultPrecision  = 6;
        public static readonly int DefaultTSStringLength        = 128;
        public static readonly int DefaultVariableLength        = 20;
        public static readonly int DefaultTSFSPrec              = 6;
        public static readonly int DefaultIDSFSPrec             = 6;
        public static readonly int DefaultIDSDayPrec            = 2;
        public static readonly int DefaultIDSStringLength       = 64;
        public static readonly int DefaultIYMYearPrec           = 2;
        public static readonly int DefaultIYMStringLength       = 64;
        public static readonly int DefaultFloatPrecision        = 126;
        public static readonly int DefaultSinglePrecision       = 63;
        public static readonly int DefaultUROWIDLength          = 4000;
        public static readonly int DefaultLengthSemantics       = 0;

        /// <summary>
        /// Maximum lengths per type, kept as separate values from the Default* lengths above.
        /// </summary>
        public static readonly int CharMaxLength                = 2000;
        public static readonly int NCharMaxLength               = 1000;
        public static readonly int NVarchar2MaxLength           = 2000;
        public static readonly int Varchar2MaxLength            = 4000;
        public static readonly int RawMaxLength                 = 2000;

        public static readonly int NumberMaxPrecision           = 38;
        /// <summary>
        /// Sentinels holding -1 for a precision or scale that has no usable value.
        /// </summary>
        public static readonly int InvalidNumericPrecision      = -1;
        public static readonly int InvalidNumericScale          = -1;

    }
}
