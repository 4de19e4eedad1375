/*
 * Provides generic property descriptors and an abstract proxy for database objects identified by
 * schema and name over a Visual Studio data connection. A descriptor reports a name, a maximum
 * length and a type, and obtains its value by calling a delegate with the proxy. Each closed proxy
 * type builds a static sorted list of three descriptors. GetValue and IsNullValue select a
 * descriptor by its position in that list. Changing Name or Schema drops the cached underlying
 * object.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data.Services;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools.DDEX2
{
  #region OracleProviderObjectProperty
  /// <summary>
  /// T only determines PropertyType; the value itself comes from the delegate and is never cast to
  /// T.
  /// </summary>
  internal class OracleProviderObjectProperty<T> : IOracleProviderObjectProperty
  {

    protected string m_vPropertyName;
    protected int m_vPropertyMaxLength = -1;
    protected GetPropertyValueDelegate m_vGetValueDelegate = null;

    #region IOracleProviderObjectProperty Members

    public string PropertyName
    {
      get { return m_vPropertyName; }
    }

    public int PropertyMaxLength
    {
      get { return m_vPropertyMaxLength; }
    }

    public System.Type PropertyType
    {
      get { return typeof(T); }
    }

    public object GetPropertyValue(IOracleProviderObjectProxy objectProxy)
    {
      // Invokes the stored delegate with the given proxy and returns its result as an object.
      return m_vGetValueDelegate(objectProxy);
    }
    #endregion

    public OracleProviderObjectProperty(string name, int maxLength, GetPropertyValueDelegate getValueDelegate)
    {
      m_vPropertyName = name;
      m_vPropertyMaxLength = maxLength;
      m_vGetValueDelegate = getValueDelegate;
    }

  }
  #endregion

  #region OracleProviderObjectProxy

  internal abstract class OracleProviderObjectProxy<T> : IOracleProviderObjectProxy where T : OmoObject
  {
    #region Members
    /// <summary>
    /// Cached object; the Name and Schema setters set it to null when the object's identity
    /// changes.
    /// </summary>
    protected T m_vUnderlyingObject;
    protected string m_vName;
    protected string m_vSchema;
    protected IVsDataConnection m_vVsDataConnection;
    #endregion

    public abstract T UnderlyingObject
    {
      get;
    }

    // Static properties info
    protected static readonly SortedList<string, IOracleProviderObjectProperty> s_vObjectProperties;
    protected static string[] s_ObjectIdentifierPropertyNames;

    // Constructor
    static OracleProviderObjectProxy()
    {
      // A static constructor runs once per closed generic type, so each T gets its own list and
      // its own three descriptors.
      s_vObjectProperties = new SortedList<string, IOracleProviderObjectProperty>();
      s_vObjectProperties.Add("OracleObjectProxy", 
                              new OracleProviderObjectProperty<string>("OracleObjectProxy",
                                                                        1,
                                                                        delegate(IOracleProviderObjectProxy x) { return x; }));
      s_vObjectProperties.Add("Schema", 
                              new OracleProviderObjectProperty<string>("Schema",
                                                                        30,
                                                                        delegate(IOracleProviderObjectProxy x) { return x.Schema; }));
      s_vObjectProperties.Add("Name", 
                              new OracleProviderObjectProperty<string>("Name",
                                                                        30,
                                                                        delegate(IOracleProviderObjectProxy x) { return x.Name; }));
    }

    // Accessors
    public virtual string Name
    {
      get
      {
        return m_vName;
      }

      set
      {
        // Once a name exists, any different value, including null, replaces it and clears the
        // cache. When the name is still null, only a non-null value is stored and the cache is
        // kept. For example, changing "A" to "B" clears the cache, while the first assignment from
        // null to "A" keeps it.
        if (m_vName != null)
        {
          if (m_vName != value)
          {
            m_vName = value;
            m_vUnderlyingObject = null;
          }
        }
        else if (value != null)
        {
          m_vName = value;
        }
      }
    }

    public virtual string Schema
    {
      get
      {
        return m_vSchema;
      }

      set
      {
        // Same rules as the Name setter.
        if (m_vSchema != null)
        {
          if (m_vSchema != value)
          {
            m_vSchema = value;
            m_vUnderlyingObject = null;
          }
        }
        else if (value != null)
        {
          m_vSchema = value;
        }
      }
    }

    // Constructor
    public OracleProviderObjectProxy(IVsDataConnection connection)
    {
      m_vVsDataConnection = connection;
    }

    // Methods
    public virtual object GetValue(int propertyIndex)
    {
      // The index is positional in key order: with the default string comparer, 0 is Name, 1 is
      // OracleObjectProxy and 2 is Schema. An index outside 0–2 throws
      // ArgumentOutOfRangeException.
      return s_vObjectProperties.Values[propertyIndex].GetPropertyValue(this);
    }

    public virtual bool IsNullValue(int propertyIndex)
    {
      // Calls the descriptor directly rather than GetValue, so an override of GetValue does not
      // affect this check.
      object value = s_vObjectProperties.Values[propertyIndex].GetPropertyValue(this);
      // Both a null reference and DBNull count as null.
      return ((value == null) || (System.DBNull.Value == value));
    }

    public virtual string[] GetIdentifierPropertyNames()
    {
      return s_ObjectIdentifierPropertyNames;
    }

    public virtual SortedList<string, IOracleProviderObjectProperty> GetProperties()
    {
      // Returns the live shared list rather than a copy, so changes affect every proxy with the
      // same T.
      return s_vObjectProperties;
    }
  }
  #endregion

}
