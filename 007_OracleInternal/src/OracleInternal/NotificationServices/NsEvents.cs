namespace OracleInternal.NotificationServices
{
  /// <summary>How a pool receives the server's HA events: not at all, through ONS, or in-band.</summary>
  internal enum NsEvents
  {
    NONE = 0,
    ONS,
    INBAND
  }
}
