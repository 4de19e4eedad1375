using System;

namespace OracleInternal.ServiceObjects
{
  // This structure holds a weak reference to the invoking instance during the replay.
  internal class InvokingInstanceWrapper
  {
    /// <summary>
    /// Weak, so holding this wrapper does not keep the instance alive; check Target for null before
    /// use.
    /// </summary>
    internal WeakReference m_invokingInstanceWeakRef;

    internal InvokingInstanceWrapper (object instance)
    {
      m_invokingInstanceWeakRef = new WeakReference (instance);
    }
  }
}
