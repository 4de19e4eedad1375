/*
 * Holds what identifies a member of a JDWP reference type: the declaring type's tag and ID, plus
 * the member's own ID, name, signature and modifier bits. Everything is set once in the
 * constructor. Subclasses read the protected fields directly, while other code sees only ID and
 * Name.
 */
namespace Oracle.VsDevTools
{
    #region Using Directives
    #endregion Using Directives

    internal class JDWPTypeComponent
    {
        #region Fields
        protected JDWPVirtualMachine m_virtualMachine;
        protected JDWPTypeTag m_declaringTypeTag;
        protected byte[] m_declaringTypeID;
        protected byte[] m_id;
        protected string m_name;
        protected string m_signature;
        /// <summary>
        /// Modifier flags are kept as a plain int bit set and are not decoded here.
        /// </summary>
        protected int m_modifiers;
        #endregion Fields

        #region Properties
        internal byte[] ID
        {
            get
            {
                return m_id;
            }
        }
        internal string Name
        {
            get
            {
                return m_name;
            }
        }
        #endregion Properties

        #region Constructors
        internal JDWPTypeComponent(JDWPVirtualMachine virtualMachine, JDWPTypeTag declaringTypeTag,
            byte[] declaringTypeID, byte[] id, string name, string signature, int modifiers)
        {
            m_virtualMachine = virtualMachine;
            m_declaringTypeTag = declaringTypeTag;
            m_declaringTypeID = declaringTypeID;
            m_id = id;
            m_name = name;
            m_signature = signature;
            m_modifiers = modifiers;
        }
        #endregion Constructors
    }
}
