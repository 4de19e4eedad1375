/*
 * Represents the PL/SQL builtin TIMESTAMP_WITH_LOCAL_TIMEZONE type in the debuggee, identified by
 * its class signature, and locates its _secondsPrecision field. Create builds the instance and
 * returns whatever Initialize reports. The InitializeType override first runs the base
 * initialization and then searches the fields it loaded.
 */
namespace Oracle.VsDevTools
{
    internal class JDWPPlsqlTimeStampLTZType : JDWPPlsqlType
    {
        // "_secondsPrecision". Contains the size "fSecondsPrecision" value that is passed in the call to 
        // the build in constructor.
        private JDWPField m_secondsPrecisionField;

        /// <summary>
        /// Null until InitializeType has found the field.
        /// </summary>
        internal JDWPField SecondsPrecisionField
        {
            get
            {
                return m_secondsPrecisionField;
            }
        }

        // Constructor.
        private JDWPPlsqlTimeStampLTZType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status)
            : base(virtualMachine, typeTag, id, "L$Oracle/Builtin/TIMESTAMP_WITH_LOCAL_TIMEZONE;", status, JDWPTypeEnum.TIMESTAMPLTZ) { }

        // Create a JDWPPlsqlTimeStampLTZType.
        internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag,
                byte[] id, JDWPClassStatus status, out JDWPPlsqlTimeStampLTZType type)
        {
            type = new JDWPPlsqlTimeStampLTZType(virtualMachine, typeTag, id, status);
            return type.Initialize();
        }

        protected override bool InitializeType()
        {
            bool bSuccess = false;
            if (base.InitializeType())
            {
                foreach (JDWPField field in m_lstFields)
                {
                    // The name is matched ignoring case; if no field matches, the type fails to
                    // initialize and the field stays null.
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
