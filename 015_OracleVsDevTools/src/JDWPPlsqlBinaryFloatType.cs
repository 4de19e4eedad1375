/*
 * A PL/SQL BINARY_FLOAT type fixed to its built-in signature, which can be built only through
 * Create because the constructor is private.
 */
namespace Oracle.VsDevTools
{
    internal class JDWPPlsqlBinaryFloatType : JDWPPlsqlType
    {
        private JDWPPlsqlBinaryFloatType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status)
            : base(virtualMachine, typeTag, id, "L$Oracle/Builtin/BINARY_FLOAT;", status, JDWPTypeEnum.BINARY_FLOAT)
        {
        }

        internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status, out JDWPPlsqlBinaryFloatType type)
        {
            // type is set even when Initialize fails, so callers must check the return value.
            type = new JDWPPlsqlBinaryFloatType(virtualMachine, typeTag, id, status);
            return type.Initialize();
        }
    }
}
