/*
 * Static helpers shared by the JDWP layer. They test raw packet bytes and ID byte arrays, and read
 * a database version string. They also take apart PL/SQL class signatures of the form
 * L$Oracle/<kind>/<schema>/<name>; to get a program kind, schema, name or built-in scalar type.
 * Each signature helper uses ordinal, case-insensitive prefix tests. GetTypeNameFromSignature
 * builds on GetProgramInfo, and the FindUDTType overloads read a string field of a reference type.
 * The two regexes split identifiers only at separators that lie outside double-quoted parts.
 */
using System;
using System.Text.RegularExpressions;

namespace Oracle.VsDevTools
{
    internal static class JDWPUtils
    {
        /// <summary>
        /// Byte 8 is the flags byte of the JDWP packet header, after the 4-byte length and 4-byte
        /// id. Any packet shorter than 9 bytes is not a reply, and any nonzero flags value counts
        /// as one.
        /// </summary>
        internal static bool IsReplyMessage(byte[] packetBytes)
        {
            if (9 > packetBytes.Length)
            {
                return false;
            }

            return (packetBytes[8] != 0);
        }

        /// <summary>
        /// IDs match only with equal length and equal bytes at every position; arrays of different
        /// lengths are never the same.
        /// </summary>
        internal static bool IsSameID(byte[] id1, byte[] id2)
        {
            if (id1.Length != id2.Length)
            {
                return false;
            }

            for (int i = 0; i < id1.Length; i++)
            {
                if (id1[i] != id2[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Maps a built-in scalar signature to its JDWPTypeEnum by prefix and returns the first
        /// branch that matches. Each prefix ends in ';', so NUMBER cannot match NCHAR and
        /// TIMESTAMP; does not catch TIMESTAMP_WITH_TIMEZONE;.
        /// </summary>
        internal static JDWPTypeEnum GetPLSQLTypeEnum(string signature)
        {
            // Any signature that matches no prefix, such as a package or object type, stays
            // REFERENCE.
            JDWPTypeEnum type = JDWPTypeEnum.REFERENCE;

            if (signature.StartsWith("L$Oracle/Builtin/BINARY_DOUBLE;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.BINARY_DOUBLE;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/NUMBER;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.NUMBER;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/PLS_INTEGER;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.PLSINTEGER;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/BINARY_FLOAT;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.BINARY_FLOAT;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/BOOLEAN;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.BOOLEAN;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/FLOAT;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.FLOAT;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/DATE;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.DATE;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/CHAR;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.CHAR;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/NCHAR;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.NCHAR;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/VARCHAR2;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.VARCHAR2;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/NVARCHAR2;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.NVARCHAR2;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/MLSLABEL;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.MLSLABEL;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/RAW;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.RAW;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/ROWID;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.ROWID;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/LONG;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.LONG;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/LONGRAW;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.LONGRAW;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/UROWID;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.UROWID;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/BLOB;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.BLOB;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/CLOB;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.CLOB;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/NCLOB;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.NCLOB;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/BFILE;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.BFILE;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/TIMESTAMP;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.TIMESTAMP;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/TIMESTAMP_WITH_TIMEZONE;", StringComparison.OrdinalIgnoreCase))
            {
                // Example: "l$oracle/builtin/timestamp_with_timezone;" gives TIMESTAMPTZ, because
                // the comparison ignores case.
                type = JDWPTypeEnum.TIMESTAMPTZ;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/TIMESTAMP_WITH_LOCAL_TIMEZONE;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.TIMESTAMPLTZ;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/INTERVAL_YEAR_TO_MONTH;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.INTERVALYM;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/INTERVAL_DAY_TO_SECOND;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.INTERVALDS;
            }
            else if (signature.StartsWith("L$Oracle/Builtin/OPAQUE;", StringComparison.OrdinalIgnoreCase))
            {
                type = JDWPTypeEnum.OPAQUETYPE;
            }

            return type;
        }

        internal static int GetDBVersion(string strVersion)
        {
            int nDBVersion = -1;
            if (!string.IsNullOrWhiteSpace(strVersion))
            {
                string[] tokens = strVersion.Split('.');
                if (tokens.Length > 0)
                {
                    // If the first token is not an integer, TryParse sets nDBVersion to 0, so the
                    // result is 0, not -1.
                    Int32.TryParse(tokens[0], out nDBVersion);
                }
            }
            return nDBVersion;
        }

        /// <summary>
        /// Builds a display name from GetProgramInfo: schema and program joined by a dot, or the
        /// program alone when there is no schema. Slashes outside quotes then become dots. For
        /// example, "L$Oracle/Package/SCOTT/PKG;" gives "SCOTT.PKG", and a signature without '$'
        /// such as "La/b;" gives "La.b;".
        /// </summary>
        internal static bool GetTypeNameFromSignature(string signature,
                                                      out string typeName)
        {
            bool bStatus = false;
            typeName = string.Empty;

            PLSQL_PROGRAM_TYPE programType;
            string programName, schemaName;
            if (GetProgramInfo(signature, out programType,
                               out schemaName, out programName))
            {
                if (string.IsNullOrEmpty(schemaName))
                {
                    typeName = programName;
                }
                else
                {
                    typeName = schemaName + "." + programName;
                }

                // The split skips slashes inside double quotes, so a quoted name such as "A/B"
                // keeps its slash.
                string[] output = s_SplitIdentifierPatternForwardSlash.Split(typeName);

                typeName = String.Join(".", output);

                bStatus = true;
            }

            return bStatus;
        }

        /// <summary>
        /// Classifies a signature and splits out schema and name. Signatures whose second character
        /// is '$' are PL/SQL ones. Their kind prefix and their last character, normally ';', are
        /// dropped before the rest is split on unquoted slashes. Any other signature is returned
        /// whole as programName with type PLTYP_NO. Every path sets the return value to true.
        /// </summary>
        internal static bool GetProgramInfo(string signature,
                                            out PLSQL_PROGRAM_TYPE programType,
                                            out string schemaName,
                                            out string programName)
        {
            bool bStatus = false;
            programType = PLSQL_PROGRAM_TYPE.PLTYP_NO;
            schemaName = String.Empty;
            programName = String.Empty;
            int startIndex;

            // Reads index 1 directly, so a signature of at least two characters is expected here.
            if (signature[1].Equals('$'))
            {
                string strUnmangleProgramName = null;
                if (signature.StartsWith("L$Oracle/Builtin/", StringComparison.OrdinalIgnoreCase))
                {
                    programType = PLSQL_PROGRAM_TYPE.PLTYP_BLT;
                    startIndex = "L$Oracle/Builtin/".Length;
                    // The length leaves out the final character. For example,
                    // "L$Oracle/Builtin/NUMBER;" yields "NUMBER".
                    strUnmangleProgramName = signature.Substring(startIndex, signature.Length - startIndex - 1);
                }
                else
                    if (signature.StartsWith("L$Oracle/Procedure/", StringComparison.OrdinalIgnoreCase))
                    {
                        programType = PLSQL_PROGRAM_TYPE.PLTYP_PROC;
                        startIndex = "L$Oracle/Procedure/".Length;
                        strUnmangleProgramName = signature.Substring(startIndex, signature.Length - startIndex - 1);
                    }
                    else
                        if (signature.StartsWith("L$Oracle/Function/", StringComparison.OrdinalIgnoreCase))
                        {
                            programType = PLSQL_PROGRAM_TYPE.PLTYP_FUNC;
                            startIndex = "L$Oracle/Function/".Length;
                            strUnmangleProgramName = signature.Substring(startIndex, signature.Length - startIndex - 1);
                        }
                        else
                            if (signature.StartsWith("L$Oracle/Package/", StringComparison.OrdinalIgnoreCase))
                            {
                                programType = PLSQL_PROGRAM_TYPE.PLTYP_PACK;
                                startIndex = "L$Oracle/Package/".Length;
                                strUnmangleProgramName = signature.Substring(startIndex, signature.Length - startIndex - 1);
                            }
                            else
                                if (signature.StartsWith("L$Oracle/PackageBody/", StringComparison.OrdinalIgnoreCase))
                                {
                                    programType = PLSQL_PROGRAM_TYPE.PLTYP_PACKBODY;
                                    startIndex = "L$Oracle/PackageBody/".Length;
                                    strUnmangleProgramName = signature.Substring(startIndex, signature.Length - startIndex - 1);
                                }
                                else
                                    if (signature.StartsWith("L$Oracle/Trigger/", StringComparison.OrdinalIgnoreCase))
                                    {
                                        programType = PLSQL_PROGRAM_TYPE.PLTYP_TRIG;
                                        startIndex = "L$Oracle/Trigger/".Length;
                                        strUnmangleProgramName = signature.Substring(startIndex, signature.Length - startIndex - 1);
                                    }
                                    else
                                        if (signature.StartsWith("L$Oracle/Block/", StringComparison.OrdinalIgnoreCase))
                                        {
                                            programType = PLSQL_PROGRAM_TYPE.PLTYP_BLK;
                                            startIndex = "L$Oracle/Block/".Length;
                                            strUnmangleProgramName = signature.Substring(startIndex, signature.Length - startIndex - 1);
                                        }
                                        else
                                            if (signature.StartsWith("L$Oracle/Type/", StringComparison.OrdinalIgnoreCase))
                                            {
                                                programType = PLSQL_PROGRAM_TYPE.PLTYP_TYPE;
                                                startIndex = "L$Oracle/Type/".Length;
                                                strUnmangleProgramName = signature.Substring(startIndex, signature.Length - startIndex - 1);
                                            }
                                            else
                                                if (signature.StartsWith("L$Oracle/TypeBody/", StringComparison.OrdinalIgnoreCase))
                                                {
                                                    programType = PLSQL_PROGRAM_TYPE.PLTYP_TYPEBODY;
                                                    startIndex = "L$Oracle/TypeBody/".Length;
                                                    strUnmangleProgramName = signature.Substring(startIndex, signature.Length - startIndex - 1);
                                                }

                // An unknown kind, or a known prefix with nothing after it, falls back to
                // stripping only "L$Oracle/" and the last character. If even that prefix is
                // missing, the whole signature is used as is.
                if (String.IsNullOrEmpty(strUnmangleProgramName))
                {
                    strUnmangleProgramName = signature;
                    if (strUnmangleProgramName.StartsWith("L$Oracle/", StringComparison.OrdinalIgnoreCase))
                    {
                        startIndex = "L$Oracle/".Length;
                        strUnmangleProgramName = signature.Substring(startIndex, signature.Length - startIndex - 1);
                    }
                }

                // Regex.Split keeps quoted parts whole. For example, SCOTT/"A/B" splits into SCOTT
                // and "A/B".
                string[] names = s_SplitIdentifierPatternForwardSlash.Split(strUnmangleProgramName);
                if (names.Length <= 0)
                {
                    programName = strUnmangleProgramName;
                    bStatus = true;
                }
                else if (names.Length == 1)
                {
                    programName = names[0];
                    bStatus = true;
                }
                else if (names.Length == 2)
                {
                    schemaName = names[0];
                    programName = names[1];
                    bStatus = true;
                }
                else
                {
                    // move on, the string has schema, package, proc/func info
                    programName = names[names.Length - 1];
                    bStatus = true;
                }
            }
            else
            {
                // Signatures without '$' at index 1 keep their full text, including the leading
                // letter and trailing ';'.
                programName = signature;
                bStatus = true;
            }

            return bStatus;
        }

        /// <summary>
        /// Resolves the object's reference type first. It fails without a udtType when that type
        /// cannot be read.
        /// </summary>
        internal static bool FindUDTType(JDWPRefValue objRef, out UDT_TYPE udtType)
        {
            bool bStatus = false;
            udtType = UDT_TYPE.UDTTYP_NONE;

            JDWPRefType refType;
            if (objRef.GetReferenceType(out refType))
            {
                bStatus = FindUDTType(refType, out udtType);
            }

            return bStatus;
        }

        /// <summary>
        /// Reads the "_type" field of the reference type as a string and maps it to a UDT_TYPE. The
        /// method fails when the field is missing, its value cannot be read, it is not a string, or
        /// the string value cannot be read.
        /// </summary>
        internal static bool FindUDTType(JDWPRefType refType, out UDT_TYPE udtType)
        {
            bool bStatus = false;
            udtType = UDT_TYPE.UDTTYP_NONE;

            JDWPField field;
            JDWPValue value;
            string strValue;
            if (refType.GetFieldFromName("_type", out field) &&
                refType.GetValueOfField(field, out value) &&
                value.Tag == JDWPTag.STRING &&
                ((JDWPRefStringValue)value).GetValue(out strValue))
            {
                udtType = UDT_TYPE.UDTTYP_NONE;
                // The match is exact and case-sensitive. An unrecognised string leaves
                // UDTTYP_NONE, but the method still returns true, because the field itself was
                // read.
                switch (strValue)
                {
                    case "object":
                        udtType = UDT_TYPE.UDTTYP_OBJECT;
                        break;
                    case "record":
                        udtType = UDT_TYPE.UDTTYP_RECORD;
                        break;
                    case "varray":
                        udtType = UDT_TYPE.UDTTYP_VARRAY;
                        break;
                    case "nested table":
                        udtType = UDT_TYPE.UDTTYP_NESTEDTABLE;
                        break;
                    case "indexed table":
                    // Both spellings give the same index-table kind.
                    case "associative array":
                        udtType = UDT_TYPE.UDTTYP_INDEXTABLE;
                        break;
                }
                bStatus = true;
            }

            return bStatus;
        }

        /// <summary>
        /// An ID counts as valid when at least one byte is nonzero. An empty array, or one made
        /// only of zero bytes, is invalid.
        /// </summary>
        internal static bool IsValidID(byte[] id)
        {
            foreach (byte b in id)
            {
                if (b != (byte)0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The lookbehind accepts a dot only when an even number of double quotes comes before it,
        /// which means the dot is outside any quoted identifier. For example, SCOTT."A.B".C splits
        /// into SCOTT, "A.B" and C.
        /// </summary>
        internal static Regex s_SplitIdentifierPatternDot =
            new Regex("(?<=^(?:[^\"]*\"[^\"]*\")*[^\"]*)\\.", RegexOptions.Singleline | RegexOptions.Compiled);

        /// <summary>
        /// Works the same way as the dot pattern but splits on '/'. GetProgramInfo and
        /// GetTypeNameFromSignature use it on signature paths.
        /// </summary>
        internal static Regex s_SplitIdentifierPatternForwardSlash =
            new Regex("(?<=^(?:[^\"]*\"[^\"]*\")*[^\"]*)/", RegexOptions.Singleline | RegexOptions.Compiled);
    }
}
