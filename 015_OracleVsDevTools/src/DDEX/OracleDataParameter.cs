/*
 * Adapts a DbParameter for the Visual Studio data tools. It sends type names, default sizes and
 * string-to-value conversion through a DbProvider obtained from the connection. Each constructor
 * stores the connection and its provider first. The overrides then pass the wrapped Parameter,
 * cast to DbParameter, to that provider.
 */
using System;
using System.Data.Common;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX
{
	internal class OracleDataParameter : AdoDotNetParameter
	{
		// Fields.
		protected DbConnection		m_vConnection;
		protected DbProvider		m_vDbProvider;

		// Constructors.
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

		// Properties.
		protected override int DefaultSize
		{
			// The default size is asked of the provider for the current parameter, while precision
			// and scale below keep the base behaviour unchanged.
			get { return m_vDbProvider.GetDbProviderDefaultSize(Parameter as DbParameter); }
		}
		protected override byte DefaultPrecision
		{
			get { return base.DefaultPrecision; }
		}
		protected override byte DefaultScale
		{
			get { return base.DefaultScale; }
		}

		public override void Parse(string valueStr)
		{
			// Conversion needs the connection as well as the parameter, so the provider can build
			// a value of the parameter's type from the text; the result is then assigned through
			// the Value property.
			Value = ConvertStringToValue(valueStr);
		}

		protected override string GetTypeFrom(object objValue)
		{
			return m_vDbProvider.GetProviderDbTypeName(objValue);
		}
		protected override string GetTypeImpl()
		{
			return m_vDbProvider.GetParameterProviderDbTypeName(Parameter as DbParameter);
		}
		protected override bool IsValidType(string type)
		{
			bool bValid = true;

			// A null type name counts as valid. Only an ArgumentException from the provider's
			// lookup marks a name as invalid; any other exception reaches the caller.
			if (type != null)
			{
				try
				{
					m_vDbProvider.GetProviderDbType(type);
				}
				catch (ArgumentException)
				{
					bValid = false;
				}
			}
			return bValid;
		}
		protected object ConvertStringToValue(string strValue)
		{
			return m_vDbProvider.GetParameterValue(m_vConnection, Parameter as DbParameter, strValue);
		}
		protected override void SetTypeImpl(string newType)
		{
			m_vDbProvider.SetParameterProviderDbType(Parameter as DbParameter, newType);
		}
		/// <summary>
		/// Stores the new value on the underlying parameter as given.
		/// </summary>
		protected override void SetValueImpl(object newValue)
		{
			(Parameter as DbParameter).Value = newValue;
		}
	}
}  // namespace
