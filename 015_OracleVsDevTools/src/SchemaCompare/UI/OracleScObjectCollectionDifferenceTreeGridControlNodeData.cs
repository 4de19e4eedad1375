namespace Oracle.VsDevTools.SchemaCompare.UI {
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// OracleScTreeGridControlNodeData for Object Collection Differences.
	/// </summary>
	internal class OracleScObjectCollectionDifferenceTreeGridControlNodeData : IOracleScTreeGridControlNodeData {
		// Cached Object Collection Difference object of the node.
		private IOracleScBaseDifference			m_vObjectCollectionDifference;

		/// <summary>
		/// OracleScObjectCollectionDifferenceTreeGridControlNodeData constructor
		/// </summary>
		public OracleScObjectCollectionDifferenceTreeGridControlNodeData(IOracleScBaseDifference cd) {
			m_vObjectCollectionDifference = cd;
		}

		#region IOracleScTreeGridControlNodeData Members

		/// <summary>
		/// Returns the Display name for the node.
		/// </summary>
		/// <param name="columnNo">
		/// Column number.
		/// </param>
		/// <returns>
		/// Display Name.
		/// </returns>
		public string GetColumnNodeDataDisplayName(
			int		columnNo
		) {
			string		ret = string.Empty;

			// Column 0 shows the property descriptor's name; column 1 the difference type text;
			// any other column returns empty.
			switch (columnNo) {
				case 0: {
						// Column 0.
						ret = m_vObjectCollectionDifference.PropertyDescriptor.Name;
					}
					break;
				case 1: {
						// Column 1.
						TypeConverter	tc = TypeDescriptor.GetConverter(m_vObjectCollectionDifference.Type.GetType());

						ret = tc.ConvertToString(m_vObjectCollectionDifference.Type);
					}
					break;
			}

			return(ret);
		}

		/// <summary>
		/// Returns the node data for the node.
		/// </summary>
		/// <param name="columnNo">
		/// Column number.
		/// </param>
		/// <returns>
		/// Node data.
		/// </returns>
		public Object GetColumnNodeData(
			int		columnNo
		) {
			// The difference object is the node data for every column.
			return(m_vObjectCollectionDifference);
		}

		#endregion
	} // internal class OracleScObjectCollectionDifferenceTreeGridControlNodeData : IOracleScTreeGridControlNodeData
}
