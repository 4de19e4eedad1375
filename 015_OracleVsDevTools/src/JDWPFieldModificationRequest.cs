namespace Oracle.VsDevTools
{
    /// <summary>
    /// Differs from JDWPFieldAccessRequest only in event kind; suspend policy is always ALL.
    /// </summary>
    internal class JDWPFieldModificationRequest : JDWPFieldRequest
    {
		/// <summary> 
		/// Create a FieldModification request that suspends all threads.
		/// </summary>  
		/// <param name="virtualMachine"> 
		/// The virtual machine.
		/// </param> 
		internal JDWPFieldModificationRequest(JDWPVirtualMachine virtualMachine) : base(virtualMachine, JDWPEventKind.FIELD_MODIFICATION, JDWPSuspendPolicy.ALL)
        {}
    }
}
