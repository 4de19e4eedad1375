/*
 * Represents a PL/SQL procedure or function parameter typed by a PLSQLType value. It is built
 * either from a metadata Parameter object or from an explicit name, type, direction and ordinal,
 * and it fills the base class's name, direction, default-value and ordinal state. REF_CURSOR and
 * TABLE parameters are marked as cursors, and IsSupportedType decides which type and direction
 * pairs can be bound. After execution, GetParamOutValue reads the provider parameter back: a
 * returned ref cursor becomes a DataSet through the base GetDataSetFromOracleRefCursor, and every
 * non-input value goes through the provider's conversion.
 */
using System;
using System.Data;
using System.Data.Common;
using Oracle.Management.Omo;
using System.Text;

namespace Oracle.VsDevTools
{
    #region PLSQL Specific Parameter

    public class OracleUILPLSQLParameter: OracleUILParameter
        
    {
        private PLSQLType m_paramType;

        internal OracleUILPLSQLParameter(Parameter parameter)
        {
            OutValue = System.DBNull.Value;

            m_paramDirection = parameter.Direction;

            // A function's return slot takes the localized return-value caption as its name
            // instead of the metadata name.
            if (m_paramDirection == ParameterDirection.ReturnValue)
            {
                m_paramName = OracleSVCRes.GetString(OracleRESStr.NodeCaptionReturnValue);
            }
            else
            {
                m_paramName = parameter.Name;
            }
            m_paramDefaultValue = parameter.DefaultValue;
            HasDefaultValue = parameter.HasDefaultValue;
            m_paramType = parameter.DataType.PLSQLType;
            // TABLE is treated like REF_CURSOR here. Both set m_isRefCursor, which is what
            // IsRefCursor reports.
            if (m_paramType == PLSQLType.REF_CURSOR || m_paramType == PLSQLType.TABLE)
            {
                m_isRefCursor = true;
            }
            // Only pure Input parameters that have a default are flagged to bind that default; an
            // InputOutput parameter with a default is not flagged.
            if (HasDefaultValue && m_paramDirection == ParameterDirection.Input)
            {
                UseDefaultValueForBinding = true;
            }

            this.Ordinal = parameter.Ordinal; 
            
        }

        internal OracleUILPLSQLParameter(string paramName, PLSQLType paramType, ParameterDirection paramDirection, decimal ordinal)
        {
            OutValue = System.DBNull.Value;
            m_paramName = paramName;
            m_paramType = paramType;
            m_paramDirection = paramDirection;
            if ( HasDefaultValue && m_paramDirection == ParameterDirection.Input )
            {
                UseDefaultValueForBinding = true;
            }
            this.Ordinal = ordinal;
        }

        internal override bool IsRefCursor
        {
            get
            {
                return m_isRefCursor;
            }
        }

        #region GetParamOutValue
        
        public override object GetParamOutValue(DbParameter orclparam,DbConnection conn)
        {
            Object outValue = null;

            DbProvider provider = DbProvider.GetInstance(conn);

            // If the param is not an OUT param (eg. IN .. Scalar or OBJECT)
            // then we're done.
            if (orclparam.Direction == ParameterDirection.Input)
            {
                outValue = orclparam.Value;
                return outValue;
            }

            
            if (m_paramType == PLSQLType.REF_CURSOR || m_paramType == PLSQLType.TABLE)
            {                
                // The runtime type is matched by class name, so only a value whose type is named
                // exactly OracleRefCursor becomes a DataSet. A DBNull, or any other value, goes
                // through the provider's generic extraction instead.
                if (orclparam.Value != System.DBNull.Value && orclparam.Value.GetType().Name.Equals("OracleRefCursor"))
                {
                    DataSet result = GetDataSetFromOracleRefCursor(orclparam.Value, conn);
                    outValue = result;
                }
                else
                {
                    outValue = provider.GetValueFromMELTALINParam(m_paramType, orclparam);                   
                }
                
            }
            else
            {
                outValue = provider.GetValueFromMELTALINParam(m_paramType, orclparam);
            }

            // Every non-input result, including a DataSet built above, passes through this
            // provider conversion before being returned.
            return provider.ConvertToValueFromOracleType(outValue);
        }

        #endregion //GetParamOutValue
        
        #region Properties

        public override int ParamType
        {
            get
            {
                return (int)m_paramType;
            }
            set
            {
                m_paramType = (PLSQLType) Enum.Parse(typeof(PLSQLType), value.ToString());
            }
        }

        public override string ParameterTypeForDisplay
        {
            get
            {
                return GetParamTypeForDisplay(this.m_paramType);
            }
        }

        public override bool IsSupportedType
        {
            get
            {
                // Example: a BLOB with direction Output is supported, but the same BLOB as Input
                // or InputOutput is not. CLOB, UNDEFINED, TIMESTAMP_WITH_LOCAL_TIME_ZONE and
                // XMLTYPE are rejected in every direction, and any type not listed is accepted.
                switch (m_paramType)
                {
                    case PLSQLType.CLOB:
                    case PLSQLType.UNDEFINED:
                    case PLSQLType.TIMESTAMP_WITH_LOCAL_TIME_ZONE:
                    case PLSQLType.XMLTYPE:
                        // Unsupported DataTypes
                        return false;
                    case PLSQLType.BFILE:
                    case PLSQLType.REF_CURSOR:
                    case PLSQLType.TABLE:
                    case PLSQLType.BLOB:
                        if (m_paramDirection == ParameterDirection.Input || m_paramDirection == ParameterDirection.InputOutput)
                            // Unsupported DataTypes for Input and InputOutput
                            return false;
                        return true;
                    default:
                        {
                            // Supported DataTypes
                            return true;
                        }
                }

            }
        }
        #endregion
               

        /// <summary>
        /// Utils reports a type it cannot name as the literal "UNKNOWN". In that case the enum
        /// member's identifier is shown instead, so a display string is always produced.
        /// </summary>
        internal static string GetParamTypeForDisplay(PLSQLType plsqlType)
        {
            string type = Utils.GetPLSQLType(plsqlType);

            // We could not retrieve it, so return the value that was set;
            if (String.Equals(type, "UNKNOWN"))
                type = plsqlType.ToString();

            return type;
        }

        internal static int GetParameterTypefromString(string plsqlType)
        {
            PLSQLType Type = PLSQLType.UNDEFINED;
            
            Type = Utils.GetPLSQLType(plsqlType);
            // Same sentinel check as the database parameter class: a miss in Utils yields
            // UNDEFINED's code, never ENTRY_NOT_FOUND.
            if ((int)Type != Utils.ENTRY_NOT_FOUND)
                return (int)Type;

            return (int)PLSQLType.UNDEFINED;
        }

    }
    #endregion
}
