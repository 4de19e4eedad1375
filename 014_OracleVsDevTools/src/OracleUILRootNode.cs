using System.Collections;

namespace Oracle.VsDevTools
{
	/// <summary>
	/// Root node in the Oracle Explorer Tool Window.
	/// </summary>
	public sealed class OracleUILRootNode : OracleUILNodeBase
	{
		/// <summary>
		/// Read once, when the class is first used. A later change to the resource text does not
		/// reach this caption.
		/// </summary>
		static string g_strNodeCaption = OracleSVCRes.GetString(OracleRESStr.ExplorerWindow);
		public const string TypeId = "Root@";
		
		/// <summary>
		/// Called by the parent nodes to get the back-path from this node to its parent.
		/// </summary>
		public static ArrayList GetPath()
		{
			// The root has no parent, so its back-path is just its own id.
			return new ArrayList(1) {GetId()};
		}
		
		/// <summary>
		/// Called by the other nodes to get the local id of this node.
		/// </summary>
		public static string GetId()
		{
			return TypeId;
		}

		public OracleUILRootNode()
		{
			m_id = GetId();
			m_caption = g_strNodeCaption;
		}

		protected override void OnPopChildren()
		{
			// ChildPopped keeps repeated expansions from adding a second connection category node.
			if (!ChildPopped)
			{ 
				AddChild(new OracleUILConnCatNode());
			}
			
			base.OnPopChildren();
		}

		protected internal override void GetHelpKeywords(System.Collections.ArrayList helpKeywords)
		{
			base.GetHelpKeywords(helpKeywords);
			// No help keyword yet.
		}
	}
}
