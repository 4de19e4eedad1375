/*
 * Flags for UDT instance state that can combine.
 */
using System;

namespace OracleInternal.UDT.Types
{
  [Flags()]
  internal enum UDTState : int
  {
    /// <summary>
    /// Null is zero, so HasFlag(Null) is always true.
    /// </summary>
    Null = 0x00,
    ContextReader = 0x01,
    Attributes = 0x2,
    Element = 0x04,
    Locator = 0x08,
    Xml = 0x10
  }// Enum UDTState
}
