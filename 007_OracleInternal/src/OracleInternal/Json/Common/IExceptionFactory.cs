namespace OracleInternal.Json.Common
{
  /// <summary>
  /// JSON code gets its exceptions from this factory, so the concrete exception type is chosen by
  /// the implementer.
  /// </summary>
  internal interface IExceptionFactory
  {
    /// <summary>
    /// Creates the exception raised for a JSON error.
    /// </summary>
    /// <param name="message"> the error message </param>
    RuntimeException CreateJsonException(string message);

    /// <summary>
    /// Creates the exception raised when JSON generation fails.
    /// </summary>
    /// <param name="message"> the error message </param>
    RuntimeException CreateGenerationException(string message);
  }
}
