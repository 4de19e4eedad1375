namespace Oracle.VsDevTools.SchemaCompare.UI {
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// OracleScTreeGridControlNodeData for Object Property Differences.
	/// </summary>
	internal class OracleScObjectPropertyDifferenceTreeGridControlNodeData : IOracleScTreeGridControlNodeData {
		// Cached Object Property Difference object of the node.
		private IOracleScBaseDifference			m_vObjectPropertyDifference;

		/// <summary>
		/// OracleScObjectPropertyDifferenceTreeGridControlNodeData constructor
		/// </summary>
		public OracleScObjectPropertyDifferenceTreeGridControlNodeData(IOracleScBaseDifference op) {
			m_vObjectPropertyDifference = op;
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

			switch (columnNo) {
				case 0: {
						// Column 0.
						ret = m_vObjectPropertyDifference.PropertyDescriptor.Name;
					}
					break;

				case 1: {
						// Column 1.
						switch (m_vObjectPropertyDifference.Type) {
							case OracleScDifferenceType.Different: {
									// A different value that is not set to Propagate shows "<==>";
									// only Propagate shows "<>".
									if (m_vObjectPropertyDifference.Propagation != OracleScDifferencePropagationType.Propagate) {
										ret = "<==>";
									}
									else {
										ret = "<>";
									}
								}
								break;

							case OracleScDifferenceType.Identical: {
									ret = "==";
								}
								break;

							case OracleScDifferenceType.LeftOperandMissing: {
									ret = "=>";
								}
								break;

							case OracleScDifferenceType.RightOperandMissing: {
									ret = "<=";
								}
								break;

							case OracleScDifferenceType.Unknown: {
									ret = "??";
								}
								break;

							case OracleScDifferenceType.NotCompared: {
									ret = "!!";
								}
								break;

							default: {
									ret = string.Empty;
								}
								break;
						}
					}
					break;

				case 2: {
						// Column 2.
						if (m_vObjectPropertyDifference.LeftOperand == null) {
							ret = string.Empty;
						}
						else {
							Object		o = m_vObjectPropertyDifference.PropertyDescriptor.GetValue(m_vObjectPropertyDifference.LeftOperand);

							// A null property value also shows as an empty cell.
							ret = (o == null) ? string.Empty : o.ToString();
						}
					}
					break;

				case 3: {
						// Column 3.
						if (m_vObjectPropertyDifference.RightOperand == null) {
							ret = string.Empty;
						}
						else {
							Object		o = m_vObjectPropertyDifference.PropertyDescriptor.GetValue(m_vObjectPropertyDifference.RightOperand);

							ret = (o == null) ? string.Empty : o.ToString();
						}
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
			return(m_vObjectPropertyDifference);
		}

		#endregion
	} // internal class OracleScObjectPropertyDifferenceTreeGridControlNodeData : IOracleScTreeGridControlNodeData
}
