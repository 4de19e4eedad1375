namespace Oracle.VsDevTools
{
    /// <summary>
    /// This class represents the Java class/interface component.
    /// </summary>
    internal class JDWPField : JDWPTypeComponent
    {
        internal JDWPField(JDWPVirtualMachine virtualMachine, JDWPTypeTag declaringTypeTag, byte[] declaringTypeID,
                           byte[] fieldID, string name, string signature, int modifiers)
            : base(virtualMachine, declaringTypeTag, declaringTypeID, fieldID, name, signature, modifiers)
        {
        }

        /// <summary>
        /// Returns false when the field signature cannot be resolved to a type. In that case type
        /// must not be used.
        /// </summary>
        internal bool GetJDWPType(out JDWPType type)
        {
            return m_virtualMachine.GetTypeFromSignature(m_signature, out type);
        }
    }

} // end of namespace Oracle.VsDevTools
