namespace OracleInternal.NotificationServices
{
  /// <summary>A subscription to the server's notification service for one service (HA, RLB, chunk moves).</summary>
  internal class ONS
  {
    internal string m_id;
    internal NsEvents m_onsState = NsEvents.ONS;
  }
}
