namespace Oracle.VsDevTools.SchemaCompare.UI {
    using System;
    using System.Windows.Forms;
	using Oracle.VsDevTools.SchemaCompare.UserInterface;

	/// <summary>
	/// OracleScTreeGridControlNodeData for Object Differences.
	/// </summary>
	internal class OracleScObjectDifferenceTreeGridControlNodeData : IOracleScTreeGridControlNodeData {
		// Cached Object Difference object of the node.
		private IOracleScBaseDifference		m_vObjectDifference;

		// Cached script of the node.
		protected string					    m_vScript;
		protected TreeNode                      m_vDetailsTreeNode;

		/// <summary>
		/// OracleScObjectDifferenceTreeGridControlNodeData constructor
		/// </summary>
		public OracleScObjectDifferenceTreeGridControlNodeData(IOracleScBaseDifference od) {
			m_vObjectDifference = od;
		}

		#region Properties
		/// <summary>
		/// Returns the script for the node.
		/// </summary>
		public string Script {
			get {
                // The script is computed once and cached; later reads return the cached value.
                if (m_vScript == null)
                {
                    switch (m_vObjectDifference.Type)
                    {
                        // For a missing operand m_vScript stays null, so every read re-enters this
                        // switch and the getter returns null instead of an empty string.
                        case OracleScDifferenceType.LeftOperandMissing: {
                                // No script is generated for the right operand.
                                IOracleScObject operand = m_vObjectDifference.RightOperand;
                        } break;

                        case OracleScDifferenceType.RightOperandMissing: {
                                // No script is generated for the left operand.
                                IOracleScObject operand = m_vObjectDifference.LeftOperand;
                        } break;

                        case OracleScDifferenceType.Identical: {
                                // No difference.
                                m_vScript = string.Empty;
                            }
                            break;

                        case OracleScDifferenceType.Different:
                        // Different and any unlisted type both produce an empty script.
                        default: {
                                // Difference exists.
                                m_vScript = string.Empty;
                            }
                            break;
                    }
                }

                return m_vScript;
			}
		} // public string Script

        public TreeNode DetailsTreeNode     {
          get { return m_vDetailsTreeNode; }
          set
          {
            if (m_vDetailsTreeNode != value)
              m_vDetailsTreeNode = value;
          }
        }

		#endregion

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

			// Display the left or right operand object names in Column 0.
			// Display the Difference types in Column 1.
			IOracleScObject			od = null;

			// Unknown, and any type not listed here, leaves od null, so both columns stay empty
			// for that node.
			switch (m_vObjectDifference.Type) {
				case OracleScDifferenceType.Identical:
				case OracleScDifferenceType.Different:
				case OracleScDifferenceType.NotCompared: {
						// Show the name of the left operand.
						od = m_vObjectDifference.LeftOperand;
					}
					break;

				case OracleScDifferenceType.LeftOperandMissing: {
						// Show the name of the right operand.
						od = m_vObjectDifference.RightOperand;
					}
					break;

				case OracleScDifferenceType.RightOperandMissing: {
						// Show the name of the left operand.
						od = m_vObjectDifference.LeftOperand;
					}
					break;
			}

			if (od != null) {
				// Column numbers other than 0 and 1 return an empty string.
				switch (columnNo) {
					case 0: {
							// Column 0.
							switch (od.ObjectType) {
								case OracleScObjectType.Schema: {
										ret = "Schema";
									}
									break;
								case OracleScObjectType.Model: {
										ret = "Model";
									}
									break;
								default: {
										// Other objects show their name.
										ret = od.Name;
									}
									break;
							}
						}
						break;

					case 1: {
							// Column 1.
							System.ComponentModel.TypeConverter	tc = System.ComponentModel.TypeDescriptor.GetConverter(m_vObjectDifference.Type.GetType());
							ret = tc.ConvertToString(m_vObjectDifference.Type);
						}
						break;
				}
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
			return(m_vObjectDifference);
		}

		#endregion
	} // internal class OracleScObjectDifferenceTreeGridControlNodeData : IOracleScTreeGridControlNodeData
}
