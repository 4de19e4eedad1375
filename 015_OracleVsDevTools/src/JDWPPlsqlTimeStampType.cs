/*
 * Represents the PL/SQL builtin TIMESTAMP type in the debuggee and locates its _secondsPrecision
 * field. Create constructs the instance and returns the result of Initialize. InitializeType
 * succeeds only if the base initialization succeeds and m_lstFields holds a field of that name.
 */
namespace Oracle.VsDevTools
{
    internal class JDWPPlsqlTimeStampType : JDWPPlsqlType
    {
        // "_secondsPrecision". Contains the size "fSecondsPrecision" value that is passed in the call to 
        // the build in constructor.
        private JDWPField m_secondsPrecisionField;

        internal JDWPField SecondsPrecisionField
        {
            get
            {
                return m_secondsPrecisionField;
            }
        }

        // Constructor.
        private JDWPPlsqlTimeStampType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status)
            : base(virtualMachine, typeTag, id, "L$Oracle/Builtin/TIMESTAMP;", status, JDWPTypeEnum.TIMESTAMP) { }

        // Create an JDWPPlsqlTimeStampType.
        internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag,
                byte[] id, JDWPClassStatus status, out JDWPPlsqlTimeStampType type)
        {
            // The out parameter is assigned even when initialization fails, so callers must check
            // the return value before using it.
            type = new JDWPPlsqlTimeStampType(virtualMachine, typeTag, id, status);
            return type.Initialize();
        }

        protected override bool InitializeType()
        {
            bool bSuccess = false;
            if (base.InitializeType())
            {
                foreach (JDWPField field in m_lstFields)
                {
                    // The comparison ignores case and stops at the first match.
                    if (field.Name.Equals("_secondsPrecision", System.StringComparison.OrdinalIgnoreCase))
                    {
                        m_secondsPrecisionField = field;
                        bSuccess = true;
                        break;
                    }
                }
            }
            return bSuccess;
        }
    }
}
