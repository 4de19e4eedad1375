/*
 * Models the PL/SQL INTERVAL YEAR TO MONTH built-in type in the debugger's JDWP type model.
 * Instances come only from Create, which passes a fixed built-in signature to the base class and
 * runs Initialize. The InitializeType override also requires a field named _yearsPrecision and
 * keeps it for YearsPrecisionField.
 */
namespace Oracle.VsDevTools
{
    using System;

    internal class JDWPPlsqlIntervalYMType : JDWPPlsqlType
    {
        private JDWPField m_yearsPrecisionField;

        internal JDWPField YearsPrecisionField
        {
            get
            {
                return this.m_yearsPrecisionField;
            }
        }

        private JDWPPlsqlIntervalYMType(
            JDWPVirtualMachine virtualMachine,
            JDWPTypeTag typeTag,
            byte[] id,
            JDWPClassStatus status)
            : base(
            virtualMachine,
            typeTag,
            id,
            "L$Oracle/Builtin/INTERVAL_YEAR_TO_MONTH;",
            status,
            JDWPTypeEnum.INTERVALYM)
        {
        }

        /// <summary>
        /// The instance is handed back through the out parameter even when Initialize fails, so
        /// callers must check the returned flag before using it.
        /// </summary>
        internal static bool Create(
            JDWPVirtualMachine virtualMachine,
            JDWPTypeTag typeTag,
            byte[] id,
            JDWPClassStatus status,
            out JDWPPlsqlIntervalYMType type)
        {
            type = new JDWPPlsqlIntervalYMType(virtualMachine, typeTag, id, status);
            return type.Initialize();
        }

        protected override bool InitializeType()
        {
            bool bSuccess = false;

            if (base.InitializeType())
            {
                foreach (JDWPField field in this.m_lstFields)
                {
                    // The comparison is ordinal and case-insensitive, so _YEARSPRECISION also
                    // matches, and the first match wins.
                    if (field.Name.Equals(
                        "_yearsPrecision",
                        StringComparison.OrdinalIgnoreCase))
                    {
                        this.m_yearsPrecisionField = field;
                        bSuccess = true;
                        break;
                    }
                }
            }
            // False when base initialization fails and also when no such field exists; in both
            // cases YearsPrecisionField stays null.
            return bSuccess;
        }
    }
}
