/*
 * Represents an array reference type in the target VM, built from an array ID alone.
 */
namespace Oracle.VsDevTools
{
	/// <summary>
	/// This class represents a Type in the target VM.
	/// </summary>
	internal class JDWPRefArrayType : JDWPRefType
	{
		internal JDWPRefArrayType(JDWPVirtualMachine virtualMachine, byte[] id, string signature, JDWPClassStatus status) :
            base(virtualMachine, JDWPTypeTag.ARRAY, id, signature, status)
		{ }

        internal static bool Create(JDWPVirtualMachine virtualMachine, byte[] arrayID, out JDWPRefArrayType arrayType)
        {
            // The type starts with a null signature and error status, and the result is
            // Initialize's return value; arrayType is assigned either way.
            arrayType = new JDWPRefArrayType(virtualMachine, arrayID, null, JDWPClassStatus.CLASS_STATUS_ERROR);
            return arrayType.Initialize();
        }
    }
}
