

/*
 * Declares four concrete collection classes, for table indexes, table columns, relational views
 * and functions. Each one only pairs a collection-kind value with the object type of its elements;
 * everything else is inherited from OracleScObjectCollection. A new kind follows the same pattern:
 * one subclass whose two overrides return matching values and whose generic argument agrees with
 * ElementObjectType.
 */
namespace Oracle.VsDevTools.SchemaCompare
{
	class OracleScTableIndexCollection : OracleScObjectCollection<OracleScTableIndex>
	{
		public override OracleScObjectsCollectionType CollectionType
		{
			get { return OracleScObjectsCollectionType.TableIndexes; }
		}

		public override OracleScObjectType ElementObjectType
		{
			get { return OracleScObjectType.TableIndex; }
		}
	}

	class OracleScTableColumnCollection : OracleScObjectCollection<OracleScTableColumn>
	{
		public override OracleScObjectsCollectionType CollectionType
		{
			get { return OracleScObjectsCollectionType.TableColumns; }
		}

		public override OracleScObjectType ElementObjectType
		{
			get { return OracleScObjectType.TableColumn; }
		}
	}


	class OracleScRelationalViewCollection : OracleScObjectCollection<OracleScRelationalView>
	{
		public override OracleScObjectsCollectionType CollectionType
		{
			get { return OracleScObjectsCollectionType.RelationalViews; }
		}

		public override OracleScObjectType ElementObjectType
		{
			get { return OracleScObjectType.RelationalView; }
		}
	}

	class OracleScFunctionCollection : OracleScObjectCollection<OracleScFunction>
	{
		public override OracleScObjectsCollectionType CollectionType
		{
			get { return OracleScObjectsCollectionType.Functions; }
		}

		public override OracleScObjectType ElementObjectType
		{
			get { return OracleScObjectType.Function; }
		}
	}
}
