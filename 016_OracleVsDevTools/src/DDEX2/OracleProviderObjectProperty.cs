/*
 * Describes one named, typed property of a provider object proxy: its name, its maximum length,
 * the type given by T, and a delegate that reads its value. GetPropertyValue simply invokes that
 * delegate on the proxy passed in, so the returned value is not checked against T.
 */
using System;

namespace Oracle.VsDevTools.DDEX2
{
  internal class OracleProviderObjectProperty<T> : IOracleProviderObjectProperty
  {
    protected string m_vPropertyName;
    protected GetPropertyValueDelegate m_vGetValueDelegate;
    /// <summary>
    /// -1 until the constructor stores the caller's length.
    /// </summary>
    protected int m_vPropertyMaxLength = -1;

    public string PropertyName
    {
      get
      {
        return m_vPropertyName;
      }
    }

    public int PropertyMaxLength
    {
      get
      {
        return m_vPropertyMaxLength;
      }
    }

    public Type PropertyType
    {
      get
      {
        return typeof(T);
      }
    }

    public object GetPropertyValue(IOracleProviderObjectProxy objectProxy)
    {
      return m_vGetValueDelegate(objectProxy);
    }

    public OracleProviderObjectProperty(string name, int maxLength, GetPropertyValueDelegate getValueDelegate)
    {
      m_vPropertyName = name;
      m_vPropertyMaxLength = maxLength;
      m_vGetValueDelegate = getValueDelegate;
    }
  }
}
