/*
 * Lets provider objects be read through a proxy that exposes name, schema, index-based values and
 * null checks, identifier names, and a name-keyed SortedList of property descriptors, each
 * computing its value from a passed proxy.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools.DDEX2
{
   internal delegate object GetPropertyValueDelegate( IOracleProviderObjectProxy objectProxy );

   internal interface IOracleProviderObjectProperty
   {
      string PropertyName { get; }

      int PropertyMaxLength { get; }

      Type PropertyType { get; }

      object GetPropertyValue( IOracleProviderObjectProxy objectProxy );
   }

   internal interface IOracleProviderObjectProxy
   {
      string Name { get; set; }

      string Schema { get; set; }

      object GetValue( int propertyIndex );

      bool IsNullValue( int propertyIndex );

      string[] GetIdentifierPropertyNames();

      SortedList<string, IOracleProviderObjectProperty> GetProperties();
   }
}
