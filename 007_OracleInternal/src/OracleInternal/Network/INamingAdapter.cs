/*
 * Contract for a naming source that maps names to connect descriptors.
 */
using System.Collections;

namespace OracleInternal.Network
{
  internal interface INamingAdapter
  {
    string ID { get; }
    Hashtable Map { get; }
    /// <summary>
    /// Returns a string and also sets a ConnectionOption; InstanceName and ServerIs may be omitted.
    /// </summary>
    string Resolve(
      string TNSname, out ConnectionOption CO, string OraConConIdPrefix,
      string UniqueConnectionId, OracleCommunication OC, object TraceObj, string InstanceName = null, string ServerIs = null);
    void Refresh();
  }
}
