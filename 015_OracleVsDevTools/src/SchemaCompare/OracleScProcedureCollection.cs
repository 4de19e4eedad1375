/*
 * A typed collection of procedure objects that reports its collection type and element type to the
 * base collection through two overrides.
 */
using System.Data.Common;
using System.Windows.Forms;


namespace Oracle.VsDevTools.SchemaCompare
{
	internal class OracleScProcedureCollection : OracleScObjectCollection<OracleScProcedure>
	{
		public override OracleScObjectsCollectionType CollectionType
		{
			get
			{
				return OracleScObjectsCollectionType.Procedures;
			}
		}

		public override OracleScObjectType ElementObjectType
		{
			get
			{
				return OracleScObjectType.Procedure;
			}
		}

		public OracleScProcedureCollection() { }
	}
}
