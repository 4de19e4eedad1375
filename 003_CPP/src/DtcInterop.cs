/// <summary>
/// Declares opaque placeholder structs for native C++ types: COM transaction interfaces, IUnknown,
/// and window and device-context handles. Managed code can then hold typed pointers to them without
/// knowing their layout. Each struct carries one private field, and its only job is to fill the
/// fixed size set in StructLayout.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
struct IUnknown
{
  /// <summary>
  /// The field is a padding placeholder for the struct's 8 bytes, not a usable member.
  /// </summary>
  private long fake;
}
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
struct ITransaction
{
  private long fake;
}
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
struct ITransactionDispenser
{
  private long fake;
}
/// <summary>
/// The two handle types, HDC__ and HWND__, are declared as 4 bytes, while the interface types use
/// 8.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
[System.Runtime.CompilerServices.NativeCppClass]
struct HDC__
{
  private int unused;
}
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 4)]
[System.Runtime.CompilerServices.NativeCppClass]
struct HWND__
{
  private int unused;
}
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
struct ITransactionTransmitter
{
  private long fake;
}
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
struct ITransactionTransmitterFactory
{
  private long fake;
}
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
[System.Runtime.CompilerServices.NativeCppClass]
struct ITransactionOptions
{
  private long fake;
}
