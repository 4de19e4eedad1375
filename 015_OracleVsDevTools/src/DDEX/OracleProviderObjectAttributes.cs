using System;

namespace Oracle.VsDevTools.DDEX
{
	/// <summary>
	/// This attribute type is meta-data attached to provider object types
	/// and lets the PDP code decorate its types, so that the providers object model 
	/// can dynamically obtain the type of the provider-policy object.
	/// This enables common code and base classes, shared with all version providers.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class OracleProviderObjectTypeAttribute : Attribute
	{
		private string m_vProviderObjectTypeName;
		public string ProviderObjectTypeName
		{
			get
			{
				return m_vProviderObjectTypeName;
			}
		}

		/// <summary>
		/// The value -1 marks the field as not yet resolved, so the lookup runs on the first read
		/// only. This assumes no real OracleProviderTypes member has the value -1; if one did, the
		/// lookup would simply run on every read.
		/// </summary>
		private OracleProviderTypes m_vProviderObjectType = (OracleProviderTypes)(-1);
		public OracleProviderTypes ProviderObjectType
		{
			get
			{
				// The cached value is written without a lock. Two threads reading at once may both
				// do the lookup, but both store the same result, so the value stays consistent.
				if (m_vProviderObjectType == (OracleProviderTypes)(-1))
				{
					// Lazy-init.
					m_vProviderObjectType = OracleProviderTypeNames.GetProviderObjectType(m_vProviderObjectTypeName);
				}

				return m_vProviderObjectType;
			}
		}
		/// <summary>
		/// Create an instance.
		/// </summary>
		/// <param name="providerObjectTypeName">A provider object type name.</param>
		public OracleProviderObjectTypeAttribute(string providerObjectTypeName)
		{
			// NOTE:  Empty strings are legal, which will result in OracleProviderTypes.RootType.
			m_vProviderObjectTypeName = providerObjectTypeName;
		}

	}

	/// <summary>
	/// This attribute type is meta-data attached to provider collection types
	/// and lets the PDP code decorate its collection types with more type-specifc constructor arg semantics, e.g. category types.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class OracleProviderCollectionTypeAttribute : OracleProviderObjectTypeAttribute
	{
		public OracleProviderCollectionTypeAttribute(string providerObjectTypeName)
			:base(providerObjectTypeName)
		{
			// The check runs when the attribute is constructed, which happens when reflection
			// reads it, not at compile time. A name that is not a category makes
			// GetCustomAttributes throw ArgumentException.
			if (!OracleProviderTypeNames.IsCategoryType(providerObjectTypeName))
			{
				throw new ArgumentException(string.Format("The collection type name {0} does not exist!", providerObjectTypeName));
			}
		}
	}

}
