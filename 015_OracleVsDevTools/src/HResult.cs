/*
 * The unchecked cast is needed because 0x80040060 exceeds int.MaxValue, so it becomes a negative
 * int.
 */
namespace Oracle.VsDevTools
{
	public static class HResult {
		public const int E_BP_DELETED = unchecked((int)0x80040060);
	}
}
