/*
 * Carries the typed prefix to Completing handlers, which may set FinishText, the text appended
 * after it.
 */
using System;

namespace Oracle.VsDevTools
{
  internal sealed class OracleUIVAutoCompleteEventArgs : EventArgs
  {
    internal OracleUIVAutoCompleteEventArgs(string startText)
    {
      OracleSVCDbg.Assert(startText != null);
      StartText = startText;
    }

    internal readonly string StartText;
    internal string FinishText;
  }
}
