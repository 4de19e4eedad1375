/*
 * Declares two static P/Invoke entry points into a native library, where callers marshal input and
 * output buffers themselves as unmanaged pointers with sizes.
 */
using System;
using System.Security;
using System.Runtime;
using System.Runtime.InteropServices;

namespace Oracle.VsDevTools
{
  public class OracleSVCSecurity
  {
    [ DllImport("oravs12w.dll", EntryPoint = "ztcse", CharSet = CharSet.Unicode)]
    public static extern int EncryptPassword(IntPtr inBuf, uint inBufsiz, IntPtr outBuf, ref uint outBufsiz);
    [ DllImport("oravs12w.dll", EntryPoint = "ztcsd", CharSet = CharSet.Unicode)]
    public static extern int DecryptPassword(IntPtr inBuf, uint inBufsiz, IntPtr outBuf, ref uint outBufsiz);
  }
}
