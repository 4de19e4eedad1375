namespace Oracle.VsDevTools.SchemaCompare.UI {
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// OracleScTreeGridControlNodeData for Object Aggregate Container Differences.
	/// </summary>
	internal class OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData : IOracleScTreeGridControlNodeData {
		// Cached Object Aggregate Container Difference object of the node.
		private IOracleScBaseDifference			m_vObjectAggregateContainerDifference;

		/// <summary>
		/// OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData constructor
		/// </summary>
		public OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData(IOracleScBaseDifference acd) {
			m_vObjectAggregateContainerDifference = acd;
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
						ret = m_vObjectAggregateContainerDifference.PropertyDescriptor.Name;
					}
					break;
				case 1: {
						// Column 1.
						TypeConverter	tc = TypeDescriptor.GetConverter(m_vObjectAggregateContainerDifference.Type.GetType());

						ret = tc.ConvertToString(m_vObjectAggregateContainerDifference.Type);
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
			return(m_vObjectAggregateContainerDifference);
		}

		#endregion
	} // internal class OracleScObjectAggregateContainerDifferenceTreeGridControlNodeData : IOracleScTreeGridControlNodeData
}
