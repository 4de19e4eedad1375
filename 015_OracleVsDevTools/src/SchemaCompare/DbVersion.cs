using System;
namespace Oracle.VsDevTools.SchemaCompare
{
    /// <summary>
    /// Database version held as a dotted numeric string. Versions are ordered by comparing their
    /// numeric parts one at a time from left to right.
    /// </summary>
    internal class OracleScDbVersion : IOracleScDbVersion, System.IComparable<IOracleScDbVersion>
    {
        /// <summary>
        /// Fixed reference versions that other versions are compared against.
        /// </summary>
        public static OracleScDbVersion s_vDbVersion_10_1 = new OracleScDbVersion("10.1.0.0");
        public static OracleScDbVersion s_vDbVersion_10_2 = new OracleScDbVersion("10.2.0.0");
        public static OracleScDbVersion s_vDbVersion_11_1 = new OracleScDbVersion("11.1.0.0");
        public static OracleScDbVersion s_vDbVersion_11_2 = new OracleScDbVersion("11.2.0.0");
        public static OracleScDbVersion s_vDbVersion_12_0 = new OracleScDbVersion("12.0.0.0");

        protected string m_vVersion;
        public string Version { get { return m_vVersion; } }

        public OracleScDbVersion(string version)
        {
            m_vVersion = version;
        }

        // compared two strings containing version of Oracle Client, the string has format d+(\.d+)*
        // returns -1 if current object has Version smaller than other
        // return 1 if current object has Version greater than other
        public virtual int CompareTo(IOracleScDbVersion other)
        {
            // Both strings are parsed in place, character by character, without splitting or
            // allocating.
            string v1 = this.m_vVersion;
            string v2 = other.Version;

            // for this simple case we do not expect delivering incorrect v1 or v2 (null checking is too confining)
            if (v1 == null || v2 == null)
                return 0;

            // the area below parses the string with version, this is done for the performace sake
            char c1, c2;
            int pos1 = 0, pos2 = 0;
            int len1 = v1.Length, len2 = v2.Length;
            int number1 = 0, number2 = 0;

            // Each pass reads one character of v1. A dot closes the current part of v1, and the
            // matching part of v2 is then read up to its own dot.
            for (; ; )
            {
                // enter here when we reach the end of the first string, now we will copy the rest of the second one
                if (pos1 >= len1)
                {
                    while (pos2 < len2 && (c2 = v2[pos2++]) != '.')
                        number2 = number2 * 10 + c2 - '0';
                    if (number1 < number2)
                        return -1;
                    else if (number2 < number1)
                        return 1;
                    break;
                }

                c1 = v1[pos1++];

                // new portion of the string has been found, scan the second string as well
                if (c1 == '.')
                {
                    while (pos2 < len2 && (c2 = v2[pos2++]) != '.')
                        number2 = number2 * 10 + c2 - '0';

                    if (number1 < number2)
                        return -1;
                    else if (number1 > number2)
                        return 1;

                    // we reached the end of the second string, return now
                    if (pos2 >= len2)
                        break;

                    number1 = number2 = 0; // continuing with the next substring of the strings
                }
                else
                    number1 = number1 * 10 + c1 - '0';
            }
            return 0;
        }
    }

    /// <summary>
    /// Wildcard version that compares equal to every version. Its version string is null.
    /// </summary>
    internal class OracleScDbAnyVersion : OracleScDbVersion
    {
        public static OracleScDbAnyVersion s_vOracleScDbAnyVersion = new OracleScDbAnyVersion();
        
        private OracleScDbAnyVersion()
            : base(null)
        {
        }

        // always declare an equality
        public override int CompareTo(IOracleScDbVersion other)
        {
            return 0;
        }
    }
}
