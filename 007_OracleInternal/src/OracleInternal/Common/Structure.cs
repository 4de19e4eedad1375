using System;

namespace OracleInternal.Common
{
  /****************************************************************************
   * This class contains the transition instant and type information after the
   * instant.
   ***************************************************************************/
  [Serializable()]
  internal struct Transitions
  {
    /// <summary>
    /// Both fields hold the same instant, once in UTC and once in local time.
    /// </summary>
    internal DateTime m_dateTimeInUtc;         // Transition time stored in UTC
    internal DateTime m_dateTimeInLocal;       // Transition time stored in Local Time (LVI)

    internal TimeSpan m_hourOffset;            // Time adjustment in minutes
    internal byte     m_dst;                   // 1 = daylight savings, 0 = not during daylight savings
    internal TimeSpan m_dstDuration;           // Dst duration (used only for DataBase).
  } // struct Transitions

  /// <summary>
  /// In a default ZoneValue, m_transitions is null rather than an empty array.
  /// </summary>
  [Serializable()]
  internal struct ZoneValue
  {
    internal Transitions[] m_transitions;
  } // struct ZoneValue
}
