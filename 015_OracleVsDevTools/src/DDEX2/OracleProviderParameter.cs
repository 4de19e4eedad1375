using System;
using Microsoft.VisualStudio.Data.Framework;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using SysData = System.Data;
using System.Data.Common;
using VSDATA = Microsoft.VisualStudio.Data;

namespace Oracle.VsDevTools.DDEX2
{
    /// <summary>
    /// DataParmater implementation that represents an Oracle provider DataParameter
    /// </summary>
    class OracleProviderParameter : DataParameter
    {
        /// <summary>
        /// The DbParameter object of the .NET data provider.
        /// </summary>
        private DbParameter m_vParameter;
        /// <summary>
        /// The database provider instance for this provider
        /// </summary>
        private Management.Omo.DbProvider m_vDbProvider;
        /// <summary>
        /// The DbConnection associated with this DataParameter
        /// </summary>
        private DbConnection m_vConnection;

        /// <summary>
        /// Overrides default size of an Oracle parameter that has a database type that has variable size.
        /// </summary>
        protected override int DefaultSize
        {
            get
            {
                // -1 is the "no size" sentinel. A provider answer below zero, or no provider or
                // parameter at all, falls through to the base default.
                int iRet = -1;
                //guard ourselves against setting the property when we should not
                if (m_vParameter != null && m_vDbProvider != null)
                {
                    // Asks the provider for a default that depends on the parameter's current
                    // database type, so the result can change after SetTypeCore.
                    iRet = m_vDbProvider.GetDbProviderDefaultSize(m_vParameter);
                }
                // Zero counts as a real default here. Only negative values mean the provider has
                // no answer.
                if (iRet < 0)
                {
                    iRet = base.DefaultSize;
                }
                return iRet;
            }
        }

        /// <summary>
        /// Indicates whether the size of the type of this Oracle parameter is fixed.
        /// </summary>
        protected override Boolean IsFixedSize
        {
            get
            {
                // Unlike DefaultSize, the provider's answer is final when it is called, so the
                // base value is used only when the provider or parameter is missing.
                Boolean fRet = false;
                //guard ourselves against setting the property when we should not
                if (m_vParameter != null && m_vDbProvider != null)
                {
                    fRet = m_vDbProvider.CheckProviderDbTypeIsFixedSize(m_vParameter);
                }
                else
                {
                    fRet = base.IsFixedSize;
                }
                return fRet;
            }
        }

        /// <summary>
        /// Constructor for an Oracle provider implemented DataParameter
        /// </summary>
        public OracleProviderParameter()
            : this(false)
        {
        }

        ///<summary>
        /// Constructor for an Oracle provider implemented DataParameter
        /// </summary>
        ///<param name="dbProvider">Oracle provider object for Omo</param>
        public OracleProviderParameter(Management.Omo.DbProvider dbProvider)
            : this(false)
        {
            // This runs after this(false), so the parameter-only constructor sees a null provider
            // and the underlying parameter is created here once the provider is stored.
            m_vDbProvider = dbProvider;
            if (m_vDbProvider != null)
            {
                m_vParameter = m_vDbProvider.CreateDbProviderParameter();
            }
        }

        ///<summary>
        /// Constructor for an Oracle provider implemented DataParameter.
        ///</summary>
        ///<param name="isDerived">Indicates whether name/type/direction properties of this parameter cannot be changed.</param>
        public OracleProviderParameter(bool isDerived)
            :
            base(isDerived)
        {
            //if we do not have the DbProvider Omo object yet, then we cannot intialize the parameters
            if (m_vDbProvider != null)
            {
                // This is only reached if a derived class set m_vDbProvider before the constructor
                // body ran. Through the public constructors the field is still null here.
                m_vParameter = m_vDbProvider.CreateDbProviderParameter();
            }
        }

        /// <summary>
        /// Constructor for an Oracle provider implemented DataParameter.
        /// </summary>
        /// <param name="conn">corresponding DbConnection object</param>
        /// <param name="parameter">corresponding MELTALIN.NET DbParameter object</param>
        /// <param name="dbProvider">DbProvider Omo object for this parameter's connection</param>
        public OracleProviderParameter(DbConnection conn, DbParameter parameter, Management.Omo.DbProvider dbProvider)
            :
            this(conn, parameter, dbProvider, false)
        {
        }

        /// <summary>
        /// Constructor for an Oracle provider implemented DataParameter.
        /// </summary>
        /// <param name="conn">database connection instance</param>
        /// <param name="parameter">database parameter instance</param>
        /// <param name="dbProvider">DbProvider instance for this connection</param>
        /// <param name="isDerived">Indicates whether name/type/direction properties of this parameter cannot be changed.</param>
        public OracleProviderParameter(DbConnection conn, DbParameter parameter, Management.Omo.DbProvider dbProvider, bool isDerived)
            :
            base(isDerived)
        {
            // The provider, parameter and connection are stored as given and not checked. Core
            // methods that use them assume they are non-null.
            m_vParameter = parameter;
            m_vDbProvider = dbProvider;
            m_vConnection = conn;
        }

        /// <summary>
        /// friend function that returns underlying MELTALIN.NET DbParameter object
        /// </summary>
        /// <returns>MELTALIN.NET DbParameter object.</returns>
        internal DbParameter GetOracleParameter()
        {
            return m_vParameter;
        }

        /// <summary>
        /// Method to retrieve the Direction for this parameter
        /// </summary>
        /// <returns>The Direction</returns>
        protected override DataParameterDirection GetDirectionCore()
        {
            // Any System.Data direction not listed maps to Unknown. This includes values cast from
            // out-of-range integers.
            DataParameterDirection dpdRet = DataParameterDirection.Unknown;
            switch (m_vParameter.Direction)
            {
                case SysData.ParameterDirection.Input:
                    dpdRet = DataParameterDirection.In;
                    break;
                case SysData.ParameterDirection.InputOutput:
                    dpdRet = DataParameterDirection.InOut;
                    break;
                case SysData.ParameterDirection.Output:
                    dpdRet = DataParameterDirection.Out;
                    break;
                case SysData.ParameterDirection.ReturnValue:
                    dpdRet = DataParameterDirection.ReturnValue;
                    break;
                default:
                    dpdRet = DataParameterDirection.Unknown;
                    break;
            }
            return dpdRet;
        }

        /// <summary>
        /// Sets the Direction for this parameter
        /// </summary>
        /// <param name="value">The new Direction</param>
        protected override void SetDirectionCore(DataParameterDirection value)
        {
            switch (value)
            {
                case DataParameterDirection.In:
                    m_vParameter.Direction = SysData.ParameterDirection.Input;
                    break;
                case DataParameterDirection.Out:
                    m_vParameter.Direction = SysData.ParameterDirection.Output;
                    break;
                case DataParameterDirection.InOut:
                    m_vParameter.Direction = SysData.ParameterDirection.InputOutput;
                    break;
                case DataParameterDirection.ReturnValue:
                    m_vParameter.Direction = SysData.ParameterDirection.ReturnValue;
                    break;
                default:
                    // Unknown and any other value fall back to the enum's zero value, so the round
                    // trip Unknown -> set -> get does not give Unknown back.
                    m_vParameter.Direction = default(SysData.ParameterDirection);
                    break;
            }
            return;
        }

        /// <summary>
        /// Method to retrieve the provider type for this parameter
        /// </summary>
        /// <returns>The provider type name</returns>
        protected override String GetTypeCore()
        {
            // The type name comes from the provider, so it matches the names that IsValidType and
            // SetTypeCore accept.
            return m_vDbProvider.GetParameterProviderDbTypeName(m_vParameter);
        }

        /// <summary>
        /// Indicates whether type name is valid
        /// </summary>
        /// <param name="type">The provider type name to check</param>
        /// <returns>true if valid type_name, else false.</returns>
        protected override bool IsValidType(string type)
        {
            // Starts as true, so a null type name, or no provider to check against, counts as
            // valid.
            bool fRet = true;
            if (type != null)
            {
                try
                {
                    //we need to ensure that we have a valid m_vDbProvider reference first
                    if (m_vDbProvider != null)
                    {
                        object obj = m_vDbProvider.GetProviderDbType(type);
                        // A null result from the provider counts as an unknown type name, just
                        // like the ArgumentException case below.
                        fRet = (obj != null);
                    }
                    //if we do not have the DbProvider reference, then this is a useless check
                }
                catch (ArgumentException)
                {
                    //we assume that if we cannot get the provider-specific type for this type name
                    //then this type name is invalid
                    fRet = false;
                }
            }
            return fRet;
        }

        /// <summary>
        /// Sets the provider type for this parameter
        /// </summary>
        /// <param name="value">The new provider type name</param>
        protected override void SetTypeCore(String value)
        {
            // The provider turns the name into its own type on the wrapped parameter, and this can
            // change DefaultSize and IsFixedSize.
            m_vDbProvider.SetParameterProviderDbType(m_vParameter, value);
        }

        /// <summary>
        /// Method to retrieve the Value for this parameter
        /// </summary>
        /// <returns>The Value</returns>
        protected override Object GetValueCore()
        {
            return m_vParameter.Value;
        }

        /// <summary>
        /// Sets the Value for this parameter
        /// </summary>
        /// <param name="value">The new Value</param>
        protected override void SetValueCore(Object value)
        {
            m_vParameter.Value = value;
        }

        /// <summary>
        /// Parses to a strongly-typed value (based on the provider type name).
        /// This is used when the type is set via the string value
        /// and the provider-specific type had to be inferred from that.
        /// </summary>
        /// <param name="stringValue">value in string form</param>
        public override void Parse(string stringValue)
        {
            // The value is set through base.Value, not m_vParameter, so the base class's value
            // handling still runs. The connection is passed on because conversion can depend on
            // it.
            base.Value = m_vDbProvider.GetParameterValue(m_vConnection, m_vParameter, stringValue);
        }

        /// <summary>
        /// Method to retrieve whether this parameter's value is nullable
        /// </summary>
        /// <returns>true if the value is nullable, else false.</returns>
        protected override bool GetIsNullableCore()
        {
            return m_vParameter.IsNullable;
        }

        /// <summary>
        /// Method to retrieve the Size for this parameter
        /// </summary>
        /// <returns>The Size</returns>
        protected override int GetSizeCore()
        {
            return m_vParameter.Size;
        }

        /// <summary>
        /// Sets the Size for this parameter
        /// </summary>
        /// <param name="value">The new Size</param>
        protected override void SetSizeCore(Int32 value)
        {
            m_vParameter.Size = value;
        }

        /// <summary>
        /// Method to retrieve the ParameterName for this parameter
        /// </summary>
        /// <returns>The ParameterName</returns>
        protected override String GetNameCore()
        {
            return m_vParameter.ParameterName;
        }

        /// <summary>
        /// Sets the ParameterName for this parameter
        /// </summary>
        /// <param name="value">The new ParameterName</param>
        protected override void SetNameCore(String value)
        {
            m_vParameter.ParameterName = value;
        }

        /// <summary>
        /// Method to retrieve the provider's type from a value
        /// </summary>
        /// <returns>The provider type name</returns>
        protected override string GetTypeFrom( object value )
        {
            // Infers the provider type name from a CLR value. This is used when the type is not
            // given explicitly.
            return m_vDbProvider.GetProviderDbTypeName(value);
        }
    }
}
