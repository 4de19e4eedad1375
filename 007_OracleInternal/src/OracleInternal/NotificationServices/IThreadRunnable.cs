namespace OracleInternal.NotificationServices
{
  /// <summary>
  /// Imitation of Java/C#'s Runnable interface
  /// </summary>
  internal interface IThreadRunnable
  {
    /// <summary>
    /// Takes no arguments and returns nothing, so any result must go through the implementer's own
    /// state.
    /// </summary>
    void Run();
  }
}
