namespace Oracle.VsDevTools
{
    // This class represents the PL/SQL NVARCHAR2.
    internal class JDWPPlsqlNVarchar2Type : JDWPPlsqlType
    {
        // "_maxLength". Contains the size "nMaxLength" value that is passed in the call to 
        // the build in constructor.
        private JDWPField m_maxLengthField;

        // Return the field of the PL/SQL NVARCHAR2 type that holds the maximum length.
        internal JDWPField MaxLengthField
        {
            get
            {
                return m_maxLengthField;
            }
        }

        // Constructor.
        private JDWPPlsqlNVarchar2Type(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status)
            : base(virtualMachine, typeTag, id, "L$Oracle/Builtin/NVARCHAR2;", status, JDWPTypeEnum.NVARCHAR2) { }

        // Create a JDWPPlsqlNVarchar2Type.
        internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag,
                byte[] id, JDWPClassStatus status, out JDWPPlsqlNVarchar2Type nVarchar2Type)
        {
            // The out value is assigned before Initialize runs, so it is not null even when the
            // return value is false.
            nVarchar2Type = new JDWPPlsqlNVarchar2Type(virtualMachine, typeTag, id, status);
            return nVarchar2Type.Initialize();
        }

        // Override.
        protected override bool InitializeType()
        {
            bool bSuccess = false;
            if (base.InitializeType())
            {
                foreach (JDWPField field in m_lstFields)
                {
                    // Matched ignoring case; a missing _maxLength field makes initialization fail.
                    if (field.Name.Equals("_maxLength", System.StringComparison.OrdinalIgnoreCase))
                    {
                        m_maxLengthField = field;
                        bSuccess = true;
                        break;
                    }
                }
            }
            return bSuccess;
        }
    }
}
