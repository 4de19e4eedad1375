/*
 * A provider object proxy returns values by index through GetValue and IsNullValue, and its
 * property descriptors, keyed by name in a SortedList, each read a value from a proxy.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX2
{
  internal interface IOracleProviderObjectProperty
  {
      string PropertyName { get; }
      int PropertyMaxLength { get; }
      System.Type PropertyType { get; }
      object GetPropertyValue(IOracleProviderObjectProxy objectProxy);
  }

  /// <summary>
  /// Same signature as IOracleProviderObjectProperty.GetPropertyValue.
  /// </summary>
  internal delegate object GetPropertyValueDelegate(IOracleProviderObjectProxy objectProxy);

  internal interface IOracleProviderObjectProxy
  {

      string Name { get; set; }
      string Schema { get; set; }
      object GetValue(int propertyIndex);
      bool IsNullValue(int propertyIndex);
      string[] GetIdentifierPropertyNames();
      System.Collections.Generic.SortedList<string, IOracleProviderObjectProperty> GetProperties();

  }
}
