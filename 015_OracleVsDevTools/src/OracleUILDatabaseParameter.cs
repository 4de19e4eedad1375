/*
 * Represents a procedure or function parameter whose type is a DataBaseType value. The type is
 * stored in m_paramType and exposed to the shared OracleUILParameter base as an int through
 * ParamType. There are two routes from type to display text: a private switch that caches its
 * result in m_paramTypeForDisplay, and the public ParameterTypeForDisplay override, which goes
 * through Utils.GetDatabaseType instead. GetParameterTypefromString maps the other way, from type
 * text to an int code, falling back to DataBaseType.UNDEFINED when Utils reports no match. The
 * constructor sets name, type, direction and ordinal, and the out value starts as DBNull.
 */
using System;
using System.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;

#region Oracle references
using Oracle.Management.Omo;
#endregion

namespace Oracle.VsDevTools
{
    #region Database specific Parameter Class
    public class OracleUILDatabaseParameter : OracleUILParameter
    {
        /// <summary>
        /// Holds the text the switch in GetParamTypeForDisplay() last produced; it stays null until
        /// that method runs. The ParamType setter does not clear it, so it keeps the text of
        /// whichever type it was built from.
        /// </summary>
        private string m_paramTypeForDisplay;

        private string ParamTypeForDisplay
        {
            get
            {
                // The text is computed on the first read. Once the switch has stored a non-empty
                // string, later reads return it without running the switch again.
                if (string.IsNullOrEmpty(m_paramTypeForDisplay))
                {
                    return GetParamTypeForDisplay();
                }
                    return m_paramTypeForDisplay;
            }
        }

        internal OracleUILDatabaseParameter(string paramName, DataBaseType paramType, ParameterDirection paramDirection, decimal ordinal)
        {
            // Starts as DBNull rather than null, so the out value reads as a database null until a
            // real value is stored.
            OutValue = System.DBNull.Value;
            m_paramName = paramName;
            m_paramType = paramType;
            m_paramDirection = paramDirection;
            // The ordinal is kept exactly as given, as a decimal, and is not checked against other
            // parameters.
            Ordinal = ordinal;
        }

		/// <summary>
		/// Backing store for ParamType; the int form seen by the base class is just this enum's
		/// underlying value.
		/// </summary>
		internal DataBaseType m_paramType { get; set; }

        #region Properties

        public override int ParamType
        {
            get
            {
                return (int)m_paramType;
            }

            set
            {
                // Enum.Parse on the number's text accepts a numeric string, so 5 becomes "5" and
                // then (DataBaseType)5. A number with no named member still parses and is stored
                // as that raw value rather than failing.
                m_paramType = (DataBaseType)Enum.Parse(typeof(DataBaseType), value.ToString());
            }
        }

        #endregion

        #region DisplayStyleguide
        
        /// <summary>
        /// Maps each named member to its SQL spelling, turning underscores into spaces where the
        /// keyword has them: TIMESTAMP_WITH_TIME_ZONE gives "TIMESTAMP WITH TIME ZONE" and LONG_RAW
        /// gives "LONG RAW". The result is stored in the cache field before being returned.
        /// </summary>
        private string GetParamTypeForDisplay()
        {
            switch (m_paramType)
            {
                case DataBaseType.BFILE:
                    m_paramTypeForDisplay = "BFILE";
                    break;
                case DataBaseType.BINARY_FLOAT:
                    m_paramTypeForDisplay = "BINARY_FLOAT";
                    break;
                case DataBaseType.BINARY_DOUBLE:
                    m_paramTypeForDisplay = "BINARY_DOUBLE";
                    break;
                case DataBaseType.BLOB:
                    m_paramTypeForDisplay = "BLOB";
                    break;
                case DataBaseType.CHAR:
                    m_paramTypeForDisplay = "CHAR";
                    break;
                case DataBaseType.CLOB:
                    m_paramTypeForDisplay = "CLOB";
                    break;
                case DataBaseType.DATE:
                    m_paramTypeForDisplay = "DATE";
                    break;
                case DataBaseType.DECIMAL:
                    m_paramTypeForDisplay = "DECIMAL";
                    break;
                case DataBaseType.INTERVAL_DAY_TO_SECOND:
                    m_paramTypeForDisplay = "INTERVAL DAY TO SECOND";
                    break;
                case DataBaseType.INTERVAL_YEAR_TO_MONTH:
                    m_paramTypeForDisplay = "INTERVAL YEAR TO MONTH";
                    break;
                case DataBaseType.LONG:
                    m_paramTypeForDisplay = "LONG";
                    break;
                case DataBaseType.LONG_RAW:
                    m_paramTypeForDisplay = "LONG RAW";
                    break;
                case DataBaseType.NCHAR:
                    m_paramTypeForDisplay = "NCHAR";
                    break;
                case DataBaseType.NCLOB:
                    m_paramTypeForDisplay = "NCLOB";
                    break;
                case DataBaseType.NVARCHAR2:
                    m_paramTypeForDisplay = "NVARCHAR2";
                    break;
                case DataBaseType.NUMBER:
                    m_paramTypeForDisplay = "NUMBER";
                    break;
                case DataBaseType.RAW:
                    m_paramTypeForDisplay = "RAW";
                    break;
                case DataBaseType.ROWID:
                    m_paramTypeForDisplay = "ROWID";
                    break;
                case DataBaseType.TIMESTAMP:
                    m_paramTypeForDisplay = "TIMESTAMP";
                    break;
                case DataBaseType.TIMESTAMP_WITH_TIME_ZONE:
                    m_paramTypeForDisplay = "TIMESTAMP WITH TIME ZONE";
                    break;
                case DataBaseType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
                    m_paramTypeForDisplay = "TIMESTAMP WITH LOCAL TIME ZONE";
                    break;
                case DataBaseType.UROWID:
                    m_paramTypeForDisplay = "UROWID";
                    break;
                case DataBaseType.VARCHAR2:
                    m_paramTypeForDisplay = "VARCHAR2";
                    break;
                case DataBaseType.XMLTYPE:
                    m_paramTypeForDisplay = "XMLTYPE";
                    break;
                case DataBaseType.CHAR_VARYING:
                    m_paramTypeForDisplay = "CHAR VARYING";
                    break;
                case DataBaseType.CHARACTER:
                    m_paramTypeForDisplay = "CHARACTER";
                    break;
                case DataBaseType.CHARACTER_VARYING:
                    m_paramTypeForDisplay = "CHARACTER VARYING";
                    break;
                case DataBaseType.DOUBLE_PRECISION:
                    m_paramTypeForDisplay = "DOUBLE PRECISION";
                    break;
                case DataBaseType.FLOAT:
                    m_paramTypeForDisplay = "FLOAT";
                    break;
                case DataBaseType.INT:
                    m_paramTypeForDisplay = "INT";
                    break;
                case DataBaseType.INTEGER:
                    m_paramTypeForDisplay = "INTEGER";
                    break;
                case DataBaseType.NATIONAL_CHAR:
                    m_paramTypeForDisplay = "NATIONAL CHAR";
                    break;
                case DataBaseType.NATIONAL_CHAR_VARYING:
                    m_paramTypeForDisplay = "NATIONAL CHAR VARYING";
                    break;
                case DataBaseType.NATIONAL_CHARACTER:
                    m_paramTypeForDisplay = "NATIONAL CHARACTER";
                    break;
                case DataBaseType.NATIONAL_CHARACTER_VARYING:
                    m_paramTypeForDisplay = "NATIONAL CHARACTER VARYING";
                    break;
                case DataBaseType.NCHAR_VARYING:
                    m_paramTypeForDisplay = "NCHAR VARYING";
                    break;
                case DataBaseType.NUMERIC:
                    m_paramTypeForDisplay = "NUMERIC";
                    break;
                case DataBaseType.REAL:
                    m_paramTypeForDisplay = "REAL";
                    break;
                case DataBaseType.SMALLINT:
                    m_paramTypeForDisplay = "SMALLINT";
                    break;
                // Any member not listed above, such as UNDEFINED, falls back to the enum
                // identifier as written, underscores included.
                default:
                    m_paramTypeForDisplay = m_paramType.ToString();
                    break;
            }
            return m_paramTypeForDisplay;
        }

        public override string ParameterTypeForDisplay
        {
            get
            {
                // Each read goes through the static helper and Utils, not through the cached
                // switch above, so this text is whatever Utils.GetDatabaseType returns for the
                // current type.
                return GetParamTypeForDisplay(this.m_paramType);
            }
        }

        /// <summary>
        /// Get the Database type as string
        /// </summary>
        /// <param name="dataType">Dataype </param>
        /// <returns></returns>
        public static string GetParamTypeForDisplay(DataBaseType dataType)
        {
            // Delegates entirely to Utils; whatever Utils returns for a type it cannot name is
            // passed on unchanged.
            return Utils.GetDatabaseType(dataType);
        }

        /// <summary>
        /// Get the database type from the string. If not found, then default type is assumed
        /// </summary>
        /// <param name="plsqlType">Type in String</param>
        /// <returns></returns>
        internal static int GetParameterTypefromString(string plsqlType)
        {
            // The UNDEFINED start value is overwritten by the lookup on the next line.
            DataBaseType Type = DataBaseType.UNDEFINED;

            Type = Utils.GetDatabaseType(plsqlType);
            // Utils signals no match with ENTRY_NOT_FOUND cast into the enum, so the check
            // compares as ints. On a miss the caller gets UNDEFINED's code instead of the sentinel
            // value.
            if ((int)Type != Utils.ENTRY_NOT_FOUND)
                return (int)Type;

            return (int)DataBaseType.UNDEFINED;
        }

        #endregion
    }
    #endregion
}
