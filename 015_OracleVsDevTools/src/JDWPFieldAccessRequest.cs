namespace Oracle.VsDevTools
{
    /// <summary>
    /// Differs from JDWPFieldModificationRequest only in event kind; suspend policy is always ALL.
    /// </summary>
    internal class JDWPFieldAccessRequest : JDWPFieldRequest
    {
		/// <summary> 
		/// Create a FieldAccess request that suspends all threads.
		/// </summary>  
		/// <param name="virtualMachine"> 
		/// The virtual machine.
		/// </param> 
		internal JDWPFieldAccessRequest(JDWPVirtualMachine virtualMachine) : base(virtualMachine, JDWPEventKind.FIELD_ACCESS, JDWPSuspendPolicy.ALL)
        {}
    }
}
