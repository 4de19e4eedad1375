/*
 * Describes the PL/SQL ROWID built-in type by its fixed signature and records its _maxLength
 * field. Create, the only way to build one, returns whether Initialize succeeded. The
 * InitializeType override needs the base step to succeed, then scans the inherited fields for
 * _maxLength, matched case-insensitively, and takes the first match.
 */
namespace Oracle.VsDevTools
{
    internal class JDWPPlsqlRowidType : JDWPPlsqlType
    {
        /// <summary>
        /// Stays null when no _maxLength field is found.
        /// </summary>
        private JDWPField m_maxLengthField = null;

        internal JDWPField MaxLengthField
        {
            get
            {
                return m_maxLengthField;
            }
        }

        private JDWPPlsqlRowidType(JDWPVirtualMachine virtualMachine,
            JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status) :
            base(virtualMachine, typeTag, id, "L$Oracle/Builtin/ROWID;", status, JDWPTypeEnum.ROWID) { }

        internal static bool Create(JDWPVirtualMachine virtualMachine,
            JDWPTypeTag typeTag, byte[] id,
            JDWPClassStatus status, out JDWPPlsqlRowidType type)
        {
            type = new JDWPPlsqlRowidType(virtualMachine, typeTag, id, status);
            return type.Initialize();
        }

        protected override bool InitializeType()
        {
            bool bRet = false;

            if (base.InitializeType())
            {
                foreach (JDWPField fld in m_lstFields)
                {
                    if (fld.Name.Equals("_maxLength", System.StringComparison.OrdinalIgnoreCase))
                    {
                        m_maxLengthField = fld;
                        bRet = true;
                        break;
                    }
                }
            }

            // True only when both the base step and the field search succeed.
            return bRet;
        }
    }
}
