/*
 * A reference type tagged as a class.
 */
namespace Oracle.VsDevTools
{
  internal class JDWPRefClassType : JDWPRefType
  {
    internal JDWPRefClassType(JDWPVirtualMachine virtualMachine, byte[] id, string signature, JDWPClassStatus status)
      : base(virtualMachine, JDWPTypeTag.CLASS, id, signature, status)
    {
    }

    internal static bool Create(JDWPVirtualMachine virtualMachine, byte[] classID, out JDWPRefClassType classType)
    {
      // The signature starts null and the status starts as an error value until initialization
      // fills them; the returned flag reports whether initialization succeeded.
      classType = new JDWPRefClassType(virtualMachine, classID, null, JDWPClassStatus.CLASS_STATUS_ERROR);

      return classType.Initialize();
    }
  }
}
