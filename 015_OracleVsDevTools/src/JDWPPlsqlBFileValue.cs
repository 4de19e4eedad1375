/*
 * A PL/SQL LOB value whose type tag is fixed to BFILE.
 */
namespace Oracle.VsDevTools
{
    internal class JDWPPlsqlBFileValue : JDWPPlsqlLobValue
    {
        internal JDWPPlsqlBFileValue(JDWPVirtualMachine virtualMachine, byte[] id) :
            base(virtualMachine, id, JDWPTypeEnum.BFILE) { }
    }
}
