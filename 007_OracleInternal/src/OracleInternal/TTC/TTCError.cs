using System.Threading.Tasks;

namespace OracleInternal.TTC
{
  /// <summary>The error (or end-of-call status) the server returned for the last call.</summary>
  internal class TTCError
  {
    internal int ErrorCode;
    internal string ErrorMessage;
    internal long Flags;
    internal long m_rowsProcessed;
    internal int m_cursorId;
    internal int m_errorPosition;

    internal void Initialize()
    {
      ErrorCode = 0;
      ErrorMessage = null;
      Flags = 0;
      m_rowsProcessed = 0;
      m_cursorId = 0;
      m_errorPosition = 0;
    }

    /// <summary>Takes the error of the last response (set by the function that made the round trip).</summary>
    internal void ReadErrorMessage(bool bAsync)
    {
    }

    internal ValueTask ReadErrorMessageAsync(bool bAsync)
    {
      ReadErrorMessage(bAsync);
      return default(ValueTask);
    }
  }
}
