/*
 * NCLOB debug value; it inherits all LOB field fetching and only fixes the type enum.
 */
namespace Oracle.VsDevTools
{
    internal class JDWPPlsqlNClobValue : JDWPPlsqlLobValue
    {
        #region Constructors
        internal JDWPPlsqlNClobValue(JDWPVirtualMachine virtualMachine, byte[] id)
            : base(virtualMachine, id, JDWPTypeEnum.NCLOB)
        {
        }
        #endregion
    }
}
