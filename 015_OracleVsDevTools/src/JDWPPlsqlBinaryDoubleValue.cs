namespace Oracle.VsDevTools
{
    /// <summary>
    /// Class definition for the PL/SQL BINARY_DOUBLE value
    /// </summary>
    internal class JDWPPlsqlBinaryDoubleValue : JDWPPlsqlValue
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="virtualMachine">Our parent virtual machine</param>
        /// <param name="id">ID of the value</param>
        internal JDWPPlsqlBinaryDoubleValue(JDWPVirtualMachine virtualMachine, byte[] id)
            : base(virtualMachine, id, JDWPTypeEnum.BINARY_DOUBLE)
        {
        }

    }
}
