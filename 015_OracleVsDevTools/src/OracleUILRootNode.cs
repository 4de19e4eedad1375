using System.Collections;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// OracleUILRootNode class is responsible for 
    /// handling the Oracle treeview root node and 
    /// has conncat and report support.
    /// </summary>
    public sealed class OracleUILRootNode : OracleUILNodeBase
    {
        public const string TypeId = "Root@";

        /// <summary>
        /// returns the string path to Oracle TreeView root node ,
        /// that is in this case offset value is 0
        /// </summary>
        /// <returns></returns>
        public static ArrayList GetPath()
        {
            ArrayList path = new ArrayList();
            path.Add(OracleUILRootNode.GetId());
            return path;
        }

        /// <summary>
        /// returns Oracle TreeView root node's TypeId
        /// </summary>
        /// <returns></returns>
        public static string GetId()
        {
            return OracleUILRootNode.TypeId;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public OracleUILRootNode() : base()
        {
            m_id = OracleUILRootNode.GetId();
            m_caption = OracleUILRootNode.g_strNodeCaption;            
        }

        /// <summary>
        /// The method captures connection category creation at the time
        /// of populating the Root Node and calls base class 
        /// </summary>
        protected override void OnPopChildren()
        {
            // The ChildPopped check stops the connection category node from being added again when
            // children are filled in a second time.
            if (ChildPopped == false)
            {
                AddChild(new OracleUILConnCatNode());
            }

            base.OnPopChildren();
        }

        //supports F1 help
        protected internal override void GetHelpKeywords(System.Collections.ArrayList helpKeywords)
        {
            base.GetHelpKeywords(helpKeywords);
        }

        /// <summary>
        /// Read from resources once per process, when the type is initialized.
        /// </summary>
        private static string g_strNodeCaption = OracleSVCRes.GetString(OracleRESStr.ExplorerWindow);
    }
}
