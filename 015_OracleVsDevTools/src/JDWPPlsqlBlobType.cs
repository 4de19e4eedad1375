/*
 * Describes the PL/SQL BLOB built-in type by fixing its signature and type enum; Create builds it
 * and returns whether initialization succeeded.
 */
namespace Oracle.VsDevTools
{
	/// <summary>
	/// This class represents a BLOB type in the target VM.
	/// </summary>
	internal class JDWPPlsqlBlobType : JDWPPlsqlLobType
	{
		private JDWPPlsqlBlobType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status) :
            base(virtualMachine, typeTag, id, "L$Oracle/Builtin/BLOB;", status, JDWPTypeEnum.BLOB)
        {}

		/// <summary>
		/// type is assigned even when Initialize fails, so callers must check the return value.
		/// </summary>
		internal static bool Create(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, JDWPClassStatus status, out JDWPPlsqlBlobType type)
		{
			type = new JDWPPlsqlBlobType(virtualMachine, typeTag, id, status);
			return type.Initialize();
		}
	}
}
