namespace OracleInternal.NotificationServices
{
  /// <summary>
  /// This is an internal interface which callers from this dll should implement
  /// </summary>
  internal interface CallBack
  {
    /// <summary>
    /// Invoked once per notification. The implementer supplies all handling.
    /// </summary>
    void notification_callback(Notification n);
  }
}
