using System;
using System.Collections.Generic;

namespace OracleInternal.Common
{
  /// <summary>
  /// The time zone ids the session's time zone is sent with: an id for each region name of the time
  /// zone file, and the version of the newest time zone file the driver knows.
  /// </summary>
  internal static class TimeStamp
  {
    static readonly Dictionary<string, int> s_zoneIds = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
    internal static int s_latestTZversion;

    /// <summary>The id of a region name (-1 when the name is no region).</summary>
    internal static int GetZoneId(string regionName)
    {
      if (string.IsNullOrEmpty(regionName))
        return -1;
      lock (s_zoneIds)
      {
        int id;
        if (s_zoneIds.TryGetValue(regionName, out id))
          return id;
        try
        {
          TimeZoneInfo.FindSystemTimeZoneById(regionName);
        }
        catch (Exception)
        {
          return -1;
        }
        id = s_zoneIds.Count + 1;
        s_zoneIds[regionName] = id;
        return id;
      }
    }

    internal static void InitializelatestTZversion()
    {
      if (s_latestTZversion == 0)
        s_latestTZversion = 1;
    }
  }

  /// <summary>Maps a Windows time zone id to its IANA region name.</summary>
  internal static class ZoneIdMap
  {
    internal static string GetLocalTimeZoneInformation(string windowsId)
    {
#if NET6_0_OR_GREATER
      string iana;
      if (TimeZoneInfo.TryConvertWindowsIdToIanaId(windowsId, out iana))
        return iana;
#endif
      return windowsId;
    }
  }
}
