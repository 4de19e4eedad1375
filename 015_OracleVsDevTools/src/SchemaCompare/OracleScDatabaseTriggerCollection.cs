/*
 * A typed collection of database trigger objects that reports its collection type and element type
 * to the base collection through two overrides.
 */
using System.Data.Common;
using System.Windows.Forms;


namespace Oracle.VsDevTools.SchemaCompare
{
	internal class OracleScDatabaseTriggerCollection : OracleScObjectCollection<OracleScDatabaseTrigger>
	{
		public override OracleScObjectsCollectionType CollectionType
		{
			get
			{
				return OracleScObjectsCollectionType.DatabaseTriggers;
			}
		}

		public override OracleScObjectType ElementObjectType
		{
			get
			{
				return OracleScObjectType.DatabaseTrigger;
			}
		}

		public OracleScDatabaseTriggerCollection() { }
	}
}
