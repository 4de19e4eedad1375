namespace Oracle.VsDevTools {
	using System.Collections;

	/// <summary>
	/// Tree node that represents a XML DB in the OracleDbExplorer.
	/// </summary>
	internal class OracleUILXMLDBNode : OracleUILConnChildNodeBase {

		#region Private Fields
		#region g_strNodeCaption

		/// <summary>
		/// Node Caption.
		/// </summary>
		private static string g_strNodeCaption					= OracleSVCRes.GetString(OracleRESStr.NodeCaptionXMLDB);
		#endregion
		#endregion
		#region Internal Methods
		#region GetPath

		/// <summary>
		/// Returns a path for the OracleUILXMLDBNode class. It contains the schema node path on which this node depends.
		/// </summary>
		/// <param name="connCtx">Node's connection context.</param>
		/// <param name="ownerSchemaName">Name of owner schema.</param>
		internal static ArrayList GetPath(OracleUILConnCtx connCtx, string ownerSchemaName) {
			// OracleUILXMLDBNode path depends on OracleUILSchNode.GetPath.
			ArrayList list						= OracleUILSchNode.GetPath(connCtx, ownerSchemaName);
			// The path is the owning schema node's path with this node's id appended last, so the
			// node is placed directly under that schema.
			list.Add(OracleUILXMLDBNode.GetId());
			return list;
		}
		#endregion

		#region GetId

		/// <summary>
		/// Returns ID of this node type.
		/// </summary>
		internal static string GetId() {
			// This is the same value the constructor stores in m_id, so path entries match node
			// ids.
			return TypeId;
		}
		#endregion

		#region TypeId

		/// <summary>
		/// The class identifier.
		/// </summary>
		internal const string TypeId = "XMLDB@";
		#endregion
		#endregion
		#region Protected Methods
		#region OracleUILXMLDBNode

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="connCtx">Node's connection context.</param>
		internal OracleUILXMLDBNode(OracleUILConnCtx connCtx) : base(connCtx) {
			// Set up this element as an instance of OracleUILXMLDBNode class in the OracleDbExplorer.
			m_id								= OracleUILXMLDBNode.TypeId;
			// The caption is read once into a static field when the class is first used, and every
			// instance shares it.
			m_caption							= g_strNodeCaption;
			m_icon								= OracleRESOENodeIcon.XMLDB;
			m_rank								= 900;
			m_ctxMenuGuid						= OracleRESSat.guidCmdSet;
			m_ctxMenuId							= 4131;
			m_nodeType							= OracleUILPrivilegesDialog.NodeType.CategoryNode;
			m_objectTypeOfNode					= OracleUILPrivilegesDialog.ObjectTypeOfNode.NotKnown;
		}
		#endregion

		#region OnRefreshNode

		/// <summary>
		/// Refreshes the current node and gets a new one to replace it.
		/// </summary>
		/// <param name="node">Root node.</param>
		protected override void OnRefreshNode(out OracleUILNodeBase node) {
			// Refresh yields a new instance built only from the same connection context, so the
			// constructor sets its id, caption and settings again.
			node								= new OracleUILXMLDBNode(ConnCtx);
		}
		#endregion

		#region OnPopChildren

		/// <summary>
		/// Populates the Child nodes of the current node with the suitable objects.
		/// </summary>
		protected override void OnPopChildren() {
			// Data
			AddChild(new OracleUILXMLSchemaCatNode(ConnCtx));

			// Base
			base.OnPopChildren();
		}
		#endregion

		#region GetHelpKeywords

		/// <summary>
		/// Gets Help Keywords including the keywords of what the class derives from or implements.
		/// </summary>
		/// <param name="helpKeywords">List of keywords. It will contain the keywords of what the class derives/implements after this method.</param>
		protected internal override void GetHelpKeywords(ArrayList helpKeywords) {
			// Call the base first so the inherited keywords come before this node's own keyword.
			base.GetHelpKeywords(helpKeywords);
			helpKeywords.Add("Oracle.RENRELOR.VSDevTools.ServerExplorer.XML_Database_Node");
		}
		#endregion
		#endregion
	}
}
