using System.Collections;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// OracleUILSchNode is the UI Layer's representation of an Oracle schema, for use in Server Explorer.
	/// </summary>
	public sealed class OracleUILSchNode : OracleUILConnChildNodeBase
	{
		/// <summary>
		/// TypeId is the prefix of the unique ID for an OracleUILSchNode.
		/// </summary>
		public const string TypeId = "Sch@";

		private static string g_strTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeSch);

		/// <summary>
		/// Returns the path for this node in Server Explorer.
		/// </summary>
		/// <param name="ownerSchemaName">Schema name.</param>
		/// <returns></returns>
		public static ArrayList GetPath(OracleUILConnCtx connCtx, string ownerSchemaName)
		{
			ArrayList path;

			// Equals is called on ownerSchemaName, so a null name throws here for DBA connections.
			if (connCtx.UILConn.Role == DBAPrivilegeType.SysDBA && !(ownerSchemaName.Equals("SYS")))
			{
				path = OracleUILSchCatNode.GetPath(connCtx.UILConn);
				path.Add(GetId(ownerSchemaName));
			}
			else
			{
				path = OracleUILConnNode.GetPath(connCtx.UILConn);
			}
			
			return path;
		}

		/// <summary>
		/// Returns the ID for this node in Server Explorer.
		/// </summary>
		/// <param name="ownerSchemaName">Schema name.</param>
		/// <returns></returns>
		public static string GetId(string ownerSchemaName)
		{
			// Ids are the "Sch@" prefix plus the schema name.
			return OracleUILSchNode.TypeId + ownerSchemaName;
		}

		/// <summary>
		/// Creates an instance of a schema node for Server Explorer.
		/// </summary>
		/// <param name="connCtx"></param>
		public OracleUILSchNode(OracleUILConnCtx connCtx)
			: base(connCtx)
		{
			m_id = GetId(connCtx.OwnerSchemaName);
			m_caption = connCtx.OwnerSchemaName;
			m_icon = OracleRESOENodeIcon.Sch;
			m_typeName = g_strTypeName;
            m_ctxMenuGuid = OracleRESSat.guidCmdSet;
            // Context menu command id within the command set above.
            m_ctxMenuId = 4193;
			m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.Schema;
			m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
            m_dbObjectName = m_dbObjectOwnerSchema = connCtx.OwnerSchemaName;
		}

		#region Overrides of OracleUINodeBase

		/// <summary>
		/// OnRefreshData is called when the node should go refresh its underlying data objects (if any). If recurse is set to true (initial value), 
		/// refresh will be automatically called on all child nodes after this method completes.
		/// </summary>
		/// <param name="recurse">Initially set to true, but a node can set it false to prevent automatic recursive refreshing of all child nodes.</param>
		protected override void OnRefreshData(ref bool recurse)
		{
			// Reloads every collection at once, so recursive refresh of children is turned off.
			ConnCtx.RefreshCollection(OracleUILConnCollectionType.All);
			recurse = false;
		}

		/// <summary>
		/// OnRefreshNode() is used to refresh a node. The refresh must replace the original node with a new one to ensure that 
		/// all underlying UI View logic is processed. In most cases, refreshing the data is sufficient, unless the data triggers
		/// the need to fully replace a node with a different kind of node.
		/// </summary>
		/// <param name="node">Out parameter that will be used to replace the current node after refresh is complete.</param>
		protected override void OnRefreshNode(out OracleUILNodeBase node)
		{
			node = new OracleUILSchNode(this.ConnCtx);
		}
		
		/// <summary>
		/// Populates the node's children, if they have not already been populated. This method is called whenever a node is expanded.
		/// </summary>
		protected override void OnPopChildren()
		{
			// The XML DB folder appears only when the database lists XMLTYPE among its native
			// types.
			bool hasXmlTypeSupport = (ConnCtx.UILConn.OmoConn.GetDbNativeTypes().IndexOf("XMLTYPE") >= 0)? true: false;
			bool hasJavaClassSupport = ConnCtx.UILConn.OmoConn.IsJavaSupported;

			ArrayList nodesToAdd = new ArrayList();
			nodesToAdd.Add(new OracleUILTabCatNode(ConnCtx));
			nodesToAdd.Add(new OracleUILViewCatNode(ConnCtx));
			nodesToAdd.Add(new OracleUILSeqCatNode(ConnCtx));
			nodesToAdd.Add(new OracleUILSynCatNode(ConnCtx));
			if (hasXmlTypeSupport)
				nodesToAdd.Add(new OracleUILXMLDBNode(ConnCtx));
			nodesToAdd.Add(new OracleUILProcCatNode(ConnCtx));
			nodesToAdd.Add(new OracleUILFuncCatNode(ConnCtx));
			nodesToAdd.Add(new OracleUILPkgCatNode(ConnCtx));
			nodesToAdd.Add(new OracleUILUDTCatNode(ConnCtx));
			// The Java class folder appears only when the connection reports Java support.
			if (hasJavaClassSupport)
				nodesToAdd.Add(new OracleUILJavaClassCatNode(ConnCtx));

			this.AddChildren(nodesToAdd);
		}

		#endregion

        /// <summary>
        /// Retrieves help keywords for context sensitive (F1) help.
        /// </summary>
        protected internal override void GetHelpKeywords(ArrayList helpKeywords)
        {
            base.GetHelpKeywords(helpKeywords);
            helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Schema_Node");
        }
	}
}
