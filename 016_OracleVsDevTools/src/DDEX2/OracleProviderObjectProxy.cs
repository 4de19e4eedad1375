using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.Services;
using Microsoft.VisualStudio.Data.Services.SupportEntities;
using Oracle.Management.Omo;
using System.Collections;

namespace Oracle.VsDevTools.DDEX2
{
  /// <summary>
  /// Base class for proxies that expose a database object's name and schema as indexed properties.
  /// The underlying object is loaded lazily by subclasses.
  /// </summary>
  internal abstract class OracleProviderObjectProxy<T> : IOracleProviderObjectProxy
          where T : Oracle.Management.Omo.OmoObject
  {
    protected T m_vUnderlyingObject;
    protected string m_vName;
    protected string m_vSchema;

    protected IVsDataConnection m_vVsDataConnection;
    public abstract T UnderlyingObject
    {
      get;
    }
    public virtual string Name
    {
      get
      {
        return m_vName;
      }
      // The first non-null value is stored without touching the cached object. Any later change
      // clears the cache, so it is reloaded for the new name.
      set
      {
        if (m_vName == null)
        {
          if (value != null)
          {
            m_vName = value;
          }
        }
        else if (m_vName != value)
        {
          m_vName = value;
          m_vUnderlyingObject = default(T);
        }
      }
    }
    public virtual string Schema
    {
      get
      {
        return m_vSchema;
      }
      // Same rule as Name: a change of schema after the first set clears the cached object.
      set
      {
        if (m_vSchema == null)
        {
          if (value != null)
          {
            m_vSchema = value;
          }
        }
        else if (m_vSchema != value)
        {
          m_vSchema = value;
          m_vUnderlyingObject = default(T);
        }
      }
    }

    /// <summary>
    /// Shared by every closed generic type of this class. Subclass static constructors add their
    /// own entries to the same list, so a key added twice would throw.
    /// </summary>
    protected static readonly SortedList<string, IOracleProviderObjectProperty> s_vObjectProperties;
    /// <summary>
    /// Left null here. Subclasses assign it in their static constructors.
    /// </summary>
    protected static string[] s_ObjectIdentifierPropertyNames;
    static OracleProviderObjectProxy()
    {
      s_vObjectProperties = new SortedList<string, IOracleProviderObjectProperty>();
      // This entry returns the proxy itself, not a string, despite its declared type.
      s_vObjectProperties.Add("OracleObjectProxy", new OracleProviderObjectProperty<string>("OracleObjectProxy", 1,
          delegate(IOracleProviderObjectProxy x) { return x; }));
      s_vObjectProperties.Add("Schema", new OracleProviderObjectProperty<string>("Schema", 30,
          delegate(IOracleProviderObjectProxy x) { return x.Schema; }));
      s_vObjectProperties.Add("Name", new OracleProviderObjectProperty<string>("Name", 30,
          delegate(IOracleProviderObjectProxy x) { return x.Name; }));
    }

    public OracleProviderObjectProxy(IVsDataConnection  connection)
    {
      m_vVsDataConnection = connection;
    }

    /// <summary>
    /// Returns an object based on the propertyIndex specified. The object returned does not have to a property provided
    /// by the object itself, but can be for any arbitrary purpose as captured by this provider for rendering/operation purposes.
    /// </summary>
    public virtual object GetValue(int propertyIndex)
    {
      // Indexes follow the list's key sort order, not the order of adding. Adding a property can
      // shift the index of every later key.
      return s_vObjectProperties.Values[propertyIndex].GetPropertyValue(this);
    }

    public virtual bool IsNullValue(int propertyIndex)
    {
      object value = s_vObjectProperties.Values[propertyIndex].GetPropertyValue(this);
      // Both a null reference and DBNull count as null.
      return (value == null || value == DBNull.Value);
    }

    /// <summary>
    /// Returns a list of  properties that compose an object identifier that is unique
    /// among all the database objects in the selection tree.
    /// </summary>
    public virtual string[] GetIdentifierPropertyNames()
    {
      return s_ObjectIdentifierPropertyNames;
    }

    /// <summary>
    /// Returns a list of  properties
    /// </summary>
    public virtual SortedList<string, IOracleProviderObjectProperty> GetProperties()
    {
      return s_vObjectProperties;
    }

  }

}
