/*
 * Wraps an ADO.NET DbParameter for the Visual Studio data tools and hands questions about type,
 * size and value to the DbProvider that matches the connection given to the constructor. Each
 * constructor stores the connection and looks up that provider, so the overrides below rely on
 * both being set. Parsing turns a string into a typed value through the provider, using both the
 * connection and the current parameter.
 */
using System;
using System.Data.Common;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Data;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
    class OracleDataParameter : AdoDotNetParameter
    {
        protected DbConnection m_vConnection;
        protected DbProvider m_vDbProvider;

        static OracleDataParameter()
        {
        }

        public OracleDataParameter(DbConnection oc) : base("Oracle.DataAccess.Client.1.0")
        {
            m_vConnection = oc;
                m_vDbProvider = DbProvider.GetInstance(oc);
        }

        public OracleDataParameter(DbConnection oc, DbParameter parameter) : base("Oracle.DataAccess.Client.1.0", parameter)
        {
            m_vConnection = oc;
                m_vDbProvider = DbProvider.GetInstance(oc);
        }

        public OracleDataParameter(DbConnection oc, DbParameter parameter, bool isDerived) : base("Oracle.DataAccess.Client.1.0", parameter, isDerived)
        {
            m_vConnection = oc;

            m_vDbProvider = DbProvider.GetInstance(oc);
        }

        protected override int DefaultSize
        {
            get
            {
                // The provider works out the default size from the wrapped parameter; the
                // precision and scale below keep the base behavior.
                return m_vDbProvider.GetDbProviderDefaultSize(base.Parameter as DbParameter);
            }
        }

        protected override byte DefaultPrecision
        {
            get
            {
                return base.DefaultPrecision;
            }
        }

        protected override byte DefaultScale
        {
            get
            {
                return base.DefaultScale;
            }
        }

        protected override string GetTypeFrom(object value)
        {
            return m_vDbProvider.GetProviderDbTypeName(value);
        }

        protected override string GetTypeImpl()
        {
            return m_vDbProvider.GetParameterProviderDbTypeName(base.Parameter as DbParameter);
        }

        /// <summary>
        /// A type name is valid when the provider can resolve it; an ArgumentException from the
        /// lookup means it is not. A null name counts as valid.
        /// </summary>
        protected override bool IsValidType(string type)
        {
            if (type != null)
            {
                try
                {
                    m_vDbProvider.GetProviderDbType(type);
                }
                catch (ArgumentException)
                {
                    return false;
                }
            }

            return true;
        }

        public override void Parse(string value)
        {
            this.Value = ConvertStringToValue(value);
        }

        protected object ConvertStringToValue(string stringValue)
        {
            // This conversion needs the connection as well as the parameter, which is why the
            // constructors keep m_vConnection.
            return m_vDbProvider.GetParameterValue(m_vConnection, base.Parameter as DbParameter, stringValue);
        }

        protected override void SetTypeImpl(string value)
        {
            // Setting the type is also left to the provider, which applies the provider-specific
            // type to the wrapped parameter.
            m_vDbProvider.SetParameterProviderDbType(base.Parameter as DbParameter, value);
        }

        /// <summary>
        /// Stores the value on the underlying parameter.
        /// </summary>
        protected override void SetValueImpl(object value)
        {
            (base.Parameter as DbParameter).Value = value;
        }
    }
}
