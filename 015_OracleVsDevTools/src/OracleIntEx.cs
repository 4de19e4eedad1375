/*
 * Exception that carries an OracleIntExType; constructors given no type default to GenericErr, and
 * all of them end in the two-argument constructor, which uses the type's name as the message.
 */
using System;

namespace Oracle.VsDevTools
{
  /// <summary>
  /// Internal exception carrying an error type.
  /// </summary>
  internal class OracleIntEx : Exception
  {
    public readonly OracleIntExType ExType;

    public OracleIntEx(Exception inner)
      : this(OracleIntExType.GenericErr, inner)
    {
    }

    public OracleIntEx()
      : this(OracleIntExType.GenericErr, (Exception)null)
    {
    }

    public OracleIntEx(OracleIntExType exType)
      : this(exType, (Exception)null)
    {
    }

    public OracleIntEx(OracleIntExType exType, Exception inner)
      : base(exType.ToString(), inner)
    {
      ExType = exType;
    }
  }
}
