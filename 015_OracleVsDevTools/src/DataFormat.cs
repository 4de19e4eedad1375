/*
 * Two data formats valued 1 and 2; default(DataFormat) matches neither member.
 */
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;
using VSLangProj;

namespace Oracle.VsDevTools
{
  public enum DataFormat
  {
    TEXT = 1,
    SENODE = 2
  }
}
