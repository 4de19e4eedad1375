using System;

namespace Oracle.ManagedDataAccess.Types
{
  /// <summary>Thrown when the value of a null Oracle value is read.</summary>
  public sealed class OracleNullValueException : OracleTypeException
  {
    public OracleNullValueException() : base("Null value") { }
    public OracleNullValueException(string message) : base(message) { }
  }

  /// <summary>Base of the Oracle type errors.</summary>
  public class OracleTypeException : SystemException
  {
    public OracleTypeException() { }
    public OracleTypeException(string message) : base(message) { }
  }
}
