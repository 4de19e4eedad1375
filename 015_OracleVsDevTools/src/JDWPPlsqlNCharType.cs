/*
 * Describes the PL/SQL NCHAR built-in type by its fixed signature and keeps a handle to its
 * _length field. The private constructor forces callers to use Create, which returns whether
 * Initialize succeeded. InitializeType lets the base load the fields first, then stops at the
 * first field whose name equals _length, ignoring case.
 */
namespace Oracle.VsDevTools
{
    internal class JDWPPlsqlNCharType : JDWPPlsqlType
    {
        /// <summary>
        /// Null until a matching field is found during initialization.
        /// </summary>
        private JDWPField m_lengthField = null;

        internal JDWPField LengthField
        {
            get
            {
                return m_lengthField;
            }
        }

        private JDWPPlsqlNCharType(JDWPVirtualMachine virtualMachine,
                JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status) :
            base(virtualMachine, typeTag, id, "L$Oracle/Builtin/NCHAR;", status, JDWPTypeEnum.NCHAR) { }

        internal static bool Create(JDWPVirtualMachine virtualMachine,
            JDWPTypeTag typeTag, byte[] id,
            JDWPClassStatus status,
            out JDWPPlsqlNCharType type)
        {
            type = new JDWPPlsqlNCharType(virtualMachine, typeTag, id, status);
            return type.Initialize();
        }

        protected override bool InitializeType()
        {
            bool bRet = false;

            if (base.InitializeType())
            {
                foreach (JDWPField fld in m_lstFields)
                {
                    if (fld.Name.Equals("_length", System.StringComparison.OrdinalIgnoreCase))
                    {
                        m_lengthField = fld;
                        bRet = true;
                        break;
                    }
                }
            }

            // False if the base step fails or no _length field exists.
            return bRet;
        }


    }
}
