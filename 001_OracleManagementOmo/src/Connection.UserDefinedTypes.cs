using System;
using System.Collections;

namespace Oracle.Management.Omo
{
	public partial class Connection
	{
		/// <summary>
		/// The object types and collection types of the schemas, in one collection. filter, when
		/// given, is the category filter of each kind (see GetFilterdObjects).
		/// </summary>
		public UserDefinedTypeCollection GetUserDefinedTypes(bool bRefresh, bool bFetchDependencies, bool bFetchDebugFlags, string filter)
		{
			UserDefinedTypeCollection types = new UserDefinedTypeCollection(m_preserveCase);
			ICollection objectTypes = GetFilterdObjects(GetObjectTypes(bRefresh, bFetchDependencies, bFetchDebugFlags),
				OracleDDEXObjectTypes.OraDDEX_ObjectType, filter, null);
			ICollection collectionTypes = GetFilterdObjects(GetCollectionTypes(bRefresh, bFetchDependencies, bFetchDebugFlags),
				OracleDDEXObjectTypes.OraDDEX_CollectionType, filter, null);
			foreach (UserDefinedTypeBase type in objectTypes)
				types.AddOrReplace(type);
			foreach (UserDefinedTypeBase type in collectionTypes)
				types.AddOrReplace(type);
			return types;
		}
	}
}
