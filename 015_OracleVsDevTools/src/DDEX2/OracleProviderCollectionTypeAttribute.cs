/*
 * Narrows the provider object type attribute to category (collection) type names and rejects any
 * other name when the attribute is constructed.
 */
using System;
using System.ComponentModel;
using System.Resources;

namespace Oracle.VsDevTools.DDEX2
{
  [AttributeUsage(AttributeTargets.All)]
  internal sealed class OracleProviderCollectionTypeAttribute : OracleProviderObjectTypeAttribute
  {
    /// <summary>
    /// OracleProviderCollectionTypeAttribute constructor.
    /// </summary>
    /// <exception cref="System.ArgumentException">Argument providerObjectTypeName does not refer to an existing OracleProviderObjectTypes.Category.</exception>
    public OracleProviderCollectionTypeAttribute(string providerObjectTypeName)
      : base(providerObjectTypeName)
    {
      // The base constructor has already stored the name. Attribute constructors run when
      // attributes are read through reflection, so a bad name throws at that point.
      if (!OracleProviderObjectTypeNames.IsCategoryType(providerObjectTypeName))
        throw new ArgumentException(String.Format("The collection type name {0} does not exist!", providerObjectTypeName));
    }
  }
}
