using System.Threading;
using System.Threading.Tasks;

namespace OracleInternal.Common
{
  /// <summary>An event that callers wait on, synchronously or asynchronously (the read queue of a pipelined connection).</summary>
  internal class AsyncSynchronizerEvent
  {
    readonly SemaphoreSlim m_signal;

    internal AsyncSynchronizerEvent(bool initialState)
    {
      m_signal = new SemaphoreSlim(initialState ? 1 : 0, 1);
    }

    internal Task WaitAsync() { return m_signal.WaitAsync(); }

    internal void Wait() { m_signal.Wait(); }

    internal void Set()
    {
      if (m_signal.CurrentCount == 0)
        m_signal.Release();
    }
  }
}
