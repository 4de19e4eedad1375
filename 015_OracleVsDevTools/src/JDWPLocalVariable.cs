/*
 * Holds one local variable or argument of a method as the debug VM reports it: its slot, name,
 * type signature and the code range where it is in scope. Type questions go to JDWPUtils or to the
 * owning JDWPVirtualMachine, and IsVisible compares the scope with a stack frame's location.
 */
namespace Oracle.VsDevTools
{
    class JDWPLocalVariable
    {
        private JDWPVirtualMachine m_virtualMachine;
        private JDWPMethod m_declaringMethod;
        /// <summary>
        /// Start of the variable's scope, as a code index in the declaring method; with m_length it
        /// gives the half-open range from m_codeIndex up to but not including m_codeIndex +
        /// m_length.
        /// </summary>
        private long m_codeIndex;
        private string m_name;
        private string m_signature;
        private int m_length;
        private int m_slot;
        private bool m_isArgument;

        internal int Slot
        {
            get { return m_slot; }
        }

        internal bool IsArgument
        {
            get { return m_isArgument; }
        }

        internal string Name
        {
            get { return m_name; }
        }

        internal long CodeIndex
        {
            get { return m_codeIndex; }
        }

        internal int Length
        {
            get { return m_length; }
        }

        internal string Signature
        {
            get { return m_signature; }
        }

        internal JDWPLocalVariable(JDWPVirtualMachine virtualMachine,
                                   JDWPMethod declaringMethod,
                                   long codeIndex, string name,
                                   string signature, int length,
                                   int slot, bool isArg)
        {
            m_virtualMachine = virtualMachine;
            m_declaringMethod = declaringMethod;
            m_codeIndex = codeIndex;
            m_name = name;
            m_signature = signature;
            m_length = length;
            m_slot = slot;
            m_isArgument = isArg;
        }

        /// <summary>
        /// Turns the signature into a dotted name through JDWPUtils. For example, a package
        /// signature with schema SCOTT and name PKG gives SCOTT.PKG.
        /// </summary>
        internal void GetTypeName(out string typeName)
        {
            JDWPUtils.GetTypeNameFromSignature(m_signature, out typeName);
        }

        internal bool GetJDWPType(out JDWPType type)
        {
            return m_virtualMachine.GetTypeFromSignature(m_signature, out type);
        }

        /// <summary>
        /// Returns true only when the declaring method's location could be read and the frame is in
        /// that same class and method; only then does bVisible mean anything. A false return leaves
        /// bVisible false.
        /// </summary>
        internal bool IsVisible(JDWPStackFrame stackFrame, out bool bVisible)
        {
            bool bStatus = false;
            bVisible = false;

            byte[] curClassID = stackFrame.Location.ClassID;
            byte[] curMethodID = stackFrame.Location.MethodID;
            long curCodeIndex = stackFrame.Location.CodeIndex;

            JDWPLocation methodLoc;
            if (m_declaringMethod.GetLocation(out methodLoc))
            {
                byte[] methodClassID = methodLoc.ClassID;
                byte[] methodMethodID = methodLoc.MethodID;

                if (JDWPUtils.IsSameID(curClassID, methodClassID) &&
                    JDWPUtils.IsSameID(curMethodID, methodMethodID))
                {
                    // Example: with m_codeIndex 10 and m_length 5, indexes 10 to 14 are visible.
                    // At index 15 bVisible stays false, but the return is still true because the
                    // method matched.
                    if (m_codeIndex <= curCodeIndex)
                    {
                        if (curCodeIndex < (m_codeIndex + m_length))
                        {
                            bVisible = true;
                        }
                    }

                    bStatus = true;
                }
            }

            return bStatus;
        }
    }
}
