/*
 * Contracts for pickled UDT instances that expose image length, null setup, conversion to a custom
 * object with status, and JSON output.
 */
using System.Text.Json;
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.UDT.Types
{
  /// <summary>
  /// Interface represents an UDT pickled instance
  /// </summary>
  internal interface IUDTPickleInst : IUDTInst
  {
    int PickleImageLength {get;}

    void InitializePickleNull();

    /// <summary>
    /// Besides the value, reports a status for the instance and a status array for its elements.
    /// </summary>
    object GetCustomValue(OracleConnection conn, out OracleUdtStatus udtStatus, out OracleUdtStatus[] elemStatusArray);
    /// <summary>
    /// Each JSON writer comes in a named form, for an object property, and an unnamed form.
    /// </summary>
    void WriteJson(OracleConnection conn, Utf8JsonWriter writer, string name);
    void  WriteJson(OracleConnection conn, Utf8JsonWriter writer);
    void  WriteJsonNull(OracleConnection conn, Utf8JsonWriter writer, string name);
    void  WriteJsonNull(OracleConnection conn, Utf8JsonWriter writer);
}//Interface IUDTPickleInst

  /// <summary>
  /// Adds a one-argument GetCustomValue overload, so implementers supply both forms.
  /// </summary>
  internal interface IUDTPickleNamedInst : IUDTPickleInst
  {
    object GetCustomValue(OracleConnection conn);
  void WriteUDTJson(OracleConnection conn, Utf8JsonWriter writer);
  }//IUDTPickleNamedInst
}
