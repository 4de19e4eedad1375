/*
 * Builds the type object for MLSLABEL values and finds its "_maxLength" field. Create is the only
 * way to get an instance because the constructor is private. Initialization succeeds only if the
 * base step succeeds and that field is present.
 */
using System;

namespace Oracle.VsDevTools
{
    internal class JDWPPlsqlMLSLabelType : JDWPPlsqlType
    {
        private JDWPField m_maxLengthField;

        internal JDWPField MaxLengthField
        {
            get
            {
                return m_maxLengthField;
            }
        }

        private JDWPPlsqlMLSLabelType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status) : base(virtualMachine, typeTag, id, "L$Oracle/Builtin/MLSLABEL;", status, JDWPTypeEnum.MLSLABEL)
        {
        }

        internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status, out JDWPPlsqlMLSLabelType type)
        {
            type = new JDWPPlsqlMLSLabelType(virtualMachine, typeTag, id, status);
            // Create hands back the new object even when Initialize fails, so callers must check
            // the returned bool.
            return type.Initialize();
        }

        protected override bool InitializeType()
        {
            bool fRet = false;
            if (base.InitializeType())
            {
                // The field name is compared case-insensitively, and the first match wins. If no
                // field matches, the method returns false even after a successful base step, and
                // MaxLengthField stays null.
                foreach (JDWPField field in m_lstFields)
                {
                    if (field.Name.Equals("_maxLength", StringComparison.OrdinalIgnoreCase))
                    {
                        m_maxLengthField = field;
                        fRet = true;
                        break;
                    }
                }
            }
            return fRet;
        }
    }
}
