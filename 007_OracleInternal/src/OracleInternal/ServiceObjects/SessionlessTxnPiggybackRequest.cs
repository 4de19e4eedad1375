/*
 * Bit flags; setting both requests gives the value 0x3.
 */
using System;

namespace OracleInternal.ServiceObjects
{
  [Flags]
  internal enum SessionlessTxnPiggybackRequest : int
  {
    None = 0x0,
    StartBeforeExecute = 0x1,
    SuspendAfterExecute = 0x2
  }
}
