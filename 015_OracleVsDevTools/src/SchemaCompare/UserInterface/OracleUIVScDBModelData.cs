namespace Oracle.VsDevTools.SchemaCompare.UserInterface 
{
    using System.Windows.Forms;
      
    /// <summary>
    /// This is the model that cantains the the root node and the metadata 
    /// of the source nad target schemas.
    /// </summary>
    internal class OracleUIVScDBModelData
    {
        /// <summary>
        /// The root node and both models are set only in the constructor and are read-only
        /// afterwards.
        /// </summary>
        private TreeNode m_rootNode;
        private OracleScObjectModel m_srcModel;
        private OracleScObjectModel m_tgtModel;

        #region "Properties"
        internal TreeNode RootNode
        {
            get { return m_rootNode;}
        }
        internal OracleScObjectModel SrcModel
        {
            get { return m_srcModel;}
        }
        internal OracleScObjectModel TgtModel
        {
            get { return m_tgtModel;}
        }
        #endregion
        /// <summary>
        /// Constructor of the class. 
        /// </summary>
        /// <param name="tn">Treenode, From where all the child tree nodes 
        /// will emerge.</param>
        /// <param name="src">It is the source schema model.</param>
        /// <param name="tgt">It is the target schema model.</param>
        internal OracleUIVScDBModelData(TreeNode tn, 
                                   OracleScObjectModel src,
                                   OracleScObjectModel tgt)
        {
            // The values are stored as given, with no null checks, so a caller may leave any of
            // them unset.
            m_rootNode = tn;
            m_srcModel = src;
            m_tgtModel = tgt;
        }
    }
}
