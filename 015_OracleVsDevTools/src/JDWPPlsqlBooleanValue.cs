/*
 * A PL/SQL value tagged with the BOOLEAN type enum; all its behaviour comes from the base class.
 */
namespace Oracle.VsDevTools
{
  internal class JDWPPlsqlBooleanValue : JDWPPlsqlValue
  {
    internal JDWPPlsqlBooleanValue(JDWPVirtualMachine virtualMachine, byte[] id)
      : base(virtualMachine, id, JDWPTypeEnum.BOOLEAN)
    {
    }
  }
}
