/*
 * Supplies the XML DB category node of a connection's Server Explorer tree, which sits under a
 * schema node and holds one XML Schema category child. GetPath finds the node's place by adding
 * its constant identifier to the schema node's path. Refreshing the node swaps in a new instance
 * built from the same connection context.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Data;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;

namespace Oracle.VsDevTools{
	/// <summary>
	/// XMLDB node in the Server Explorer tree that contains XMLSchema node.
	/// </summary>
	internal class OracleUILXMLDBNode : OracleUILConnChildNodeBase{
		internal const string TypeId = "XMLDB@";

		internal static ArrayList GetPath(OracleUILConnCtx connCtx,
			string ownerSchemaName){
			// The schema path is extended in place, so the node's identifier becomes the last
			// element of the returned list.
			ArrayList path = OracleUILSchNode.GetPath(connCtx, ownerSchemaName);
			path.Add(GetId());
			return path;
		}

		internal static string GetId(){
			return TypeId;
		}

		[SuppressMessage("Microsoft.Globalization", "CA1303")]
		internal OracleUILXMLDBNode(OracleUILConnCtx connCtx) : base(connCtx){
			m_id = TypeId;
			m_caption = g_strNodeCaption;
			m_icon = OracleRESOENodeIcon.XMLDB;

			m_rank = 900;
			m_ctxMenuGuid = OracleRESSat.guidCmdSet;
			m_ctxMenuId = 4131;
			m_nodeType = OracleUILPrivilegesDialog.NodeType.CategoryNode;
			m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.NotKnown;
		}

		protected override void OnRefreshNode(out OracleUILNodeBase node){
			node = new OracleUILXMLDBNode(ConnCtx);
		}

		/// <summary>
		/// The XML Schema category child is added before the base class runs its own population
		/// step.
		/// </summary>
		protected override void OnPopChildren(){
			AddChild(new OracleUILXMLSchemaCatNode(ConnCtx));

			base.OnPopChildren();
		}

		protected internal override void GetHelpKeywords(ArrayList helpKeywords){
			base.GetHelpKeywords(helpKeywords);
			helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.XML_Database_Node");
		}

		/// <summary>
		/// The caption is looked up once, when the static field is initialized, and every instance
		/// shares it.
		/// </summary>
		private static string g_strNodeCaption = OracleSVCRes.GetString(
			OracleRESStr.NodeCaptionXMLDB);
	}
}
