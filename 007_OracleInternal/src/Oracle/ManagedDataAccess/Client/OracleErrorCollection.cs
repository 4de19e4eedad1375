using System.Collections;

namespace Oracle.ManagedDataAccess.Client
{
  /// <summary>The errors an OracleException or OracleInfoMessageEventArgs carries.</summary>
  public sealed class OracleErrorCollection : ArrayList
  {
    internal OracleErrorCollection() { }

    public new OracleError this[int index] { get { return (OracleError)base[index]; } }
  }
}
