using System;
using System.Runtime.Serialization;
namespace Oracle.DataAccess.Types;

/// <summary>
/// The base of the exceptions the Oracle.DataAccess.Types structures throw.
/// </summary>
[Serializable]
public class OracleTypeException : SystemException
{
    public OracleTypeException() : base() { }
    public OracleTypeException(string message) : base(message) { }
    protected OracleTypeException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}

/// <summary>
/// Thrown when the Value of a Null Oracle type instance is read.
/// </summary>
[Serializable]
public class OracleNullValueException : OracleTypeException
{
    public OracleNullValueException() : base("The value is Null") { }
    public OracleNullValueException(string message) : base(message) { }
    protected OracleNullValueException(SerializationInfo info, StreamingContext context) : base(info, context) { }
}
