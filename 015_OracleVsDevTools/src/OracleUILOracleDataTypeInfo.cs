/*
 * Holds size limits for NVarchar2, Varchar2 and Raw columns that depend on a dotted server version
 * string, next to fixed defaults for precisions, string lengths and invalid-value markers. The
 * constructor is the only code here that changes the three instance limits.
 */
using System;

namespace Oracle.VsDevTools
{
    internal class OracleUILOracleDataTypeInfo
    {
        /// <summary>
        /// The instance limits start at the smaller values and are raised only when the major
        /// version is at least 12. They are public and writable, so callers can still overwrite
        /// them.
        /// </summary>
        public int NVarchar2MaxLength = 2000;
        public int Varchar2MaxLength = 4000;
        public int RawMaxLength = 2000;

        internal OracleUILOracleDataTypeInfo(string version)
        {
            string[] tokens = version.Split(new char[] { '.' });
            string part1 = tokens[0];
            int part1Val = int.Parse(part1);
            if (part1Val >= 12)
            {
                NVarchar2MaxLength = 16383;
                Varchar2MaxLength = 32767;
                RawMaxLength = 32767;
            }
        }

        public static readonly short TimestampDefaultPrecision = 6;   // in Fractional sec
        public static readonly int DefaultTSStringLength = 128;
        public static readonly int DefaultVariableLength = 20;
        public static readonly int DefaultTSFSPrec = 6;
        public static readonly short DefaultIDSFSPrec = 6;
        public static readonly short DefaultIDSDayPrec = 2;
        public static readonly int DefaultIDSStringLength = 64; // as per spec for IDS db type
        public static readonly short DefaultIYMYearPrec = 2;
        public static readonly int DefaultIYMStringLength = 64;
        public static readonly int DefaultFloatPrecision = 126;
        public static readonly int DefaultSinglePrecision = 63;
        public static readonly int DefaultUROWIDLength = 4000;
        public static readonly int DefaultLengthSemantics = 0;
        public static readonly int CharMaxLength = 2000;
        public static readonly int NCharMaxLength = 1000;
        public static readonly int NumberMaxPrecision = 38;
        /// <summary>
        /// Precision and scale share -1 as their "not valid" marker.
        /// </summary>
        public static readonly int InvalidNumericPrecision = -1;
        public static readonly int InvalidNumericScale = -1;
    }
}
