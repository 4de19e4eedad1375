/*
 * Wraps an ADO.NET DbParameter for Visual Studio's data tools, handing type names, type checks,
 * default size and parsing to the Omo DbProvider obtained for the connection. Every constructor
 * stores the connection and fetches that provider, and passes a fixed invariant name to the base
 * class.
 */
using System;
using System.Data.Common;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;

namespace Oracle.VsDevTools.DDEX
{

  /// <summary>
  /// A derivation of AdoDotNetParameter which serves as a bridge to an Oracle parameter.
  /// </summary>
  internal class OracleDataParameter : AdoDotNetParameter
  {
    protected DbConnection m_vConnection;
    protected Oracle.Management.Omo.DbProvider m_vDbProvider;


    protected override int DefaultSize
    {
      get
      {
        // Asks the provider for the default size of the wrapped parameter.
        return this.m_vDbProvider.GetDbProviderDefaultSize(Parameter as DbParameter);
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

    static OracleDataParameter()
    {
    }

    public OracleDataParameter(DbConnection oc)
      : base("Oracle.DataAccess.Client.1.0")
    {
      m_vConnection = oc;
      // Every constructor sets the provider, since the overrides below all call it.
      m_vDbProvider = Oracle.Management.Omo.DbProvider.GetInstance(oc);
    }

    public OracleDataParameter(DbConnection oc, DbParameter parameter)
      : base("Oracle.DataAccess.Client.1.0", parameter)
    {
      m_vConnection = oc;
      m_vDbProvider = Oracle.Management.Omo.DbProvider.GetInstance(oc);
    }

    public OracleDataParameter(DbConnection oc, DbParameter parameter, bool isDerived)
      : base("Oracle.DataAccess.Client.1.0", parameter, isDerived)
    {
      m_vConnection = oc;
      m_vDbProvider = Oracle.Management.Omo.DbProvider.GetInstance(oc);
    }

    protected override string GetTypeFrom(object value)
    {
      return m_vDbProvider.GetProviderDbTypeName(value);
    }

    protected override string GetTypeImpl()
    {
      return m_vDbProvider.GetParameterProviderDbTypeName(Parameter as DbParameter);
    }

    /// <summary>
    /// A null type name is accepted; any other name is valid only if the provider resolves it
    /// without an ArgumentException, and other exceptions propagate.
    /// </summary>
    protected override bool IsValidType(string type)
    {
      //Note:  Only values that the provider supports should be supported, everything else should fail.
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
      // The string is converted by the provider using the stored connection and the wrapped
      // parameter, and the result is assigned through Value.
      Value = ConvertStringToValue(value);
    }

    protected object ConvertStringToValue(string stringValue)
    {
      return m_vDbProvider.GetParameterValue(m_vConnection, Parameter as DbParameter, stringValue);
    }

    protected override void SetTypeImpl(string value)
    {
      m_vDbProvider.SetParameterProviderDbType(Parameter as DbParameter, value);
    }

    protected override void SetValueImpl(object value)
    {
      // Stores the value on the underlying parameter.
      (Parameter as DbParameter).Value = value;
    }
  }
}
