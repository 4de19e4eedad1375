/*
 * Describes the PL/SQL DATE type for the debugger, with a fixed signature and DATE kind; instances
 * come only from Create.
 */
namespace Oracle.VsDevTools
{
    internal class JDWPPlsqlDateType : JDWPPlsqlType
    {
        #region private constructor
        private JDWPPlsqlDateType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status) : base(virtualMachine, typeTag, id, "L$Oracle/Builtin/DATE;", status, JDWPTypeEnum.DATE)
		{}
        #endregion private constructor

        #region internal functions

        internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag,byte[] id, JDWPClassStatus status, out JDWPPlsqlDateType type)
        {
            type=new JDWPPlsqlDateType(virtualMachine,typeTag,id,status);
            // The out value is assigned before Initialize runs, so callers get the object even
            // when this returns false.
            return type.Initialize();

        }

        #endregion internal functions
    }
}
