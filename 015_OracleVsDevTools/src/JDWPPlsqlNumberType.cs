namespace Oracle.VsDevTools
{
    /// <summary>
    /// The NUMBER type; both _scale and _precision fields must be present to initialize.
    /// </summary>
    internal class JDWPPlsqlNumberType : JDWPPlsqlType
    {
        // "_scale". Contains the size "fScale" value that is passed in the call to 
        // the build in constructor.
        private JDWPField m_scaleField;

        // "_precision". Contains the size "fPrecision" value that is passed in the call to 
        // the build in constructor.
        private JDWPField m_precisionField;

        // Return the field of the PL/SQL NUMBER type that holds the precision.
        internal JDWPField PrecisionField
        {
            get
            {
                return m_precisionField;
            }
        }

        internal JDWPField ScaleField
        {
            get
            {
                return m_scaleField;
            }
        }

        // Constructor.
        private JDWPPlsqlNumberType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status)
            : base(virtualMachine, typeTag, id, "L$Oracle/Builtin/NUMBER;", status, JDWPTypeEnum.NUMBER) { }

        // Create a JDWPPlsqlNumberType.
        internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag,
                byte[] id, JDWPClassStatus status, out JDWPPlsqlNumberType type)
        {
            // Callers must check the return value; the out object exists even when initialization
            // failed.
            type = new JDWPPlsqlNumberType(virtualMachine, typeTag, id, status);
            return type.Initialize();
        }

        // Override.
        protected override bool InitializeType()
        {
            bool bSuccess = false;
            if (base.InitializeType())
            {
                foreach (JDWPField field in m_lstFields)
                {
                    if (field.Name.Equals("_scale", System.StringComparison.OrdinalIgnoreCase))
                    {
                        m_scaleField = field;
                    }
                    else if (field.Name.Equals("_precision", System.StringComparison.OrdinalIgnoreCase))
                    {
                        m_precisionField = field;
                    }

                    // Stops as soon as both fields have been seen, whatever order they come in; if
                    // either is missing the result is false.
                    if ((m_scaleField != null) && (m_precisionField != null))
                    {
                        bSuccess = true;
                        break;
                    }
                }
            }
            return bSuccess;
        }
    }
}
