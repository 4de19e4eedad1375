namespace Oracle.VsDevTools.SchemaCompare
{
    using System.Windows.Forms;
    
    /// <summary>
    /// Holds an object's owner and name. Both are fixed at construction and stored as given, with
    /// no null checks or case changes.
    /// </summary>
    internal class OracleScObjectName
    {
        private string m_vOwner;
        private string m_vObjectName;

        #region "Properties"
        internal string Owner
        {
            get { return m_vOwner;}
        }
        internal string ObjectName
        {
            get { return m_vObjectName;}
        }
        #endregion

        /// <summary>
        /// The constructor of the class.
        /// </summary>
        /// <param name="owner">Owner of the object.</param>
        /// <param name="objectName">Name of the object.</param>
        public OracleScObjectName(string owner, string objectName)
        {
            m_vOwner = owner;
            m_vObjectName = objectName;
        }
    }
}
