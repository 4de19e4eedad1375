using System.Collections;
using System.Collections.Generic;

namespace OracleInternal.Common
{
  /// <summary>
  /// The contents of one time zone file: zone names by region id, the transition list of each
  /// zone by region id (ZoneValue), and the file's time zone version.
  /// </summary>
  internal class OracleTimeZone
  {
    private Dictionary<int, string> m_zoneIdMap;
    private Hashtable m_zoneIdtoOffsetMap;
    private int m_latestTZVersion;

    internal void SetZoneIdMap(Dictionary<int, string> zoneIdMap)
    {
      m_zoneIdMap = zoneIdMap;
    }

    internal void SetZoneIdtoOffsetMap(Hashtable zoneIdtoOffsetMap)
    {
      m_zoneIdtoOffsetMap = zoneIdtoOffsetMap;
    }

    internal void SetLatestTZVersion(int latestTZVersion)
    {
      m_latestTZVersion = latestTZVersion;
    }

    internal Dictionary<int, string> ZoneIdMap => m_zoneIdMap;

    internal Hashtable ZoneIdtoOffsetMap => m_zoneIdtoOffsetMap;

    internal int LatestTZVersion => m_latestTZVersion;
  }
}
