using System.Data.Common;
using System.Windows.Forms;
namespace Oracle.VsDevTools.SchemaCompare
{
	/// <summary>
	/// Typed collection of with-check-option constraints.
	/// </summary>
	internal class OracleScWithCheckOptionConstraintCollection : OracleScObjectCollection<OracleScWithCheckOptionConstraint>
	{
		public bool Sorted
		{
			get
			{
				return m_vSorted;
			}
		}

		public override OracleScObjectsCollectionType CollectionType
		{
			get
			{
				return OracleScObjectsCollectionType.WithCheckOptionConstraints;
			}
		}

		public override OracleScObjectType ElementObjectType
		{
			get
			{
				return OracleScObjectType.WithCheckOptionConstraint;
			}
		}

		/// <summary>
		/// The collection always counts as sorted, since element order carries no meaning here.
		/// </summary>
		protected bool m_vSorted = true;	// True because order of check option constraints (by priority) does not affect semantics, since it is prohibited to define more than 1 check option constraint per view

		public OracleScWithCheckOptionConstraintCollection() { }
	}
}
