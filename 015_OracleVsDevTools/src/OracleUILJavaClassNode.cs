/*
 * Wraps a database Java class as a leaf node in a connection's object tree. The constructor
 * derives the node's id, caption, sort rank and context menu from the class's owner schema and
 * name. The overrides then reload, re-create, drop or show properties for that same wrapped
 * object, while the pre-drop and pre-refresh checks look the class up again through the connection
 * context.
 */
using System.Collections;
using System.Windows.Forms;
using EnvDTE;
using EnvDTE80;

using Oracle.VsDevTools;
using Oracle.Management.Omo;

namespace Oracle.VsDevTools
{
	public sealed class OracleUILJavaClassNode : OracleUILConnChildNodeBase
	{

		/// <summary>
		/// Prefix of every id built here, followed by owner and name.
		/// </summary>
		public const string    TypeId = "JavaClass@";
		private static string 	g_strTypeName = OracleSVCRes.GetString(OracleRESStr.NodeTypeJavaClass);
		private JavaClass 		m_javaClass; 
		//------------------------------------------------------------------------
		// OracleUILJavaClassNode  -  constructor
		//------------------------------------------------------------------------
		public OracleUILJavaClassNode(OracleUILConnCtx connCtx, JavaClass javaClass, bool isSynonymChildNode) : base(connCtx, isSynonymChildNode)
		{
			m_javaClass = javaClass;
			m_dbObjectName = javaClass.Name;
			m_dbObjectOwnerSchema = javaClass.OwnerSchemaName;
			m_nodeType = OracleUILPrivilegesDialog.NodeType.ObjectNode;
			m_objectTypeOfNode = OracleUILPrivilegesDialog.ObjectTypeOfNode.JavaClass;
			string qualifiedName = m_dbObjectOwnerSchema + ".";
			qualifiedName += m_dbObjectName;
			m_id = TypeId + qualifiedName;
			if (m_dbObjectOwnerSchema == connCtx.OwnerSchemaName)
			{
				m_caption = m_dbObjectName;
				m_rank = 0;
			}
			else
			{
				m_caption = qualifiedName;
				m_rank = 1;
			}

			m_icon = OracleRESOENodeIcon.JavaClass;
			m_typeName = g_strTypeName;
			m_ctxMenuGuid = OracleRESSat.guidCmdSet;
			// A node shown beneath a synonym gets the general context menu instead of the Java
			// class menu.
			if (IsSynonymChildNode)
			{
				m_ctxMenuId = OracleRESSat.IDM_OEDefCtx;
			}
			else
			{
				m_ctxMenuId = OracleRESSat.IDM_JavaClassCtx;
			}

			m_leaf = true;
		}

		//------------------------------------------------------------------------
		// OnRefreshData
		//------------------------------------------------------------------------
		protected override void OnRefreshData(ref bool recurse)
		{
			// Both calls go to the wrapped object; recurse is left unchanged.
			m_javaClass.Initialize();
			m_javaClass.Refresh();
		}

		//------------------------------------------------------------------------
		// OnPreDropData
		//------------------------------------------------------------------------
		protected override bool OnPreDropData()
		{
			// Looks the class up again by name and owner instead of using the wrapped object, and
			// returns the prompt helper's result unchanged; the only difference from OnPreRefresh
			// is the false flag.
			JavaClass javaClass = ConnCtx.GetJavaClass(m_dbObjectName,m_dbObjectOwnerSchema);
			return OnObjectDeletedPromptUser(javaClass, SchemaObjectType.JavaClass, false);
		}
		//------------------------------------------------------------------------
		// OnPreRefresh
		//------------------------------------------------------------------------
		protected override bool OnPreRefresh()
		{
			JavaClass javaClass = ConnCtx.GetJavaClass(m_dbObjectName,m_dbObjectOwnerSchema);
			return OnObjectDeletedPromptUser(javaClass, SchemaObjectType.JavaClass, true);
		}
		//------------------------------------------------------------------------
		// OnDropData
		//------------------------------------------------------------------------
		protected override void OnDropData(bool justDoTheCleanup)
		{
			// Nothing happens unless justDoTheCleanup is true.
			if (justDoTheCleanup)
			{
				// remove it from the javaClasses cache
				JavaClassCollection javaClasses = ConnCtx.GetJavaClasses();
				if (javaClasses != null)
				{
					javaClasses.Remove(m_javaClass);
				}
				try
				{
					// Errors from this refresh are discarded, so the node is still released and
					// removed from its parent.
					m_javaClass.Refresh();
				}
				catch{};
				// release the java class and remove this node from its parent
				m_javaClass = null;
				m_parent.RemChild(this);
			}
		}

		//------------------------------------------------------------------------
		//  OnRefreshNode
		//------------------------------------------------------------------------
		protected override void OnRefreshNode(out OracleUILNodeBase node)
		{
			// Reuses the same JavaClass and synonym flag, so the new node's caption and rank are
			// recomputed against the connection's current owner schema.
			node = new OracleUILJavaClassNode(ConnCtx, m_javaClass, IsSynonymChildNode);
		}
		//------------------------------------------------------------------------
		// OnPopProperties
		//------------------------------------------------------------------------
		protected override void OnPopProperties()
		{
			OnPopProperties(m_javaClass);
		}
        //------------------------------------------------------------------------
        // GetHelpKeywords
        //------------------------------------------------------------------------
        protected internal override void GetHelpKeywords(ArrayList helpKeywords)
        {
            // Base keywords come first, then this node's own keyword.
            base.GetHelpKeywords(helpKeywords);
            helpKeywords.Add("Oracle.ODT.VSDevTools.ServerExplorer.Java_Class_Node");
        }
	}
}
