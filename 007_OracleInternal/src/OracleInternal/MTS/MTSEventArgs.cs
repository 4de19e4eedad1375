using System;

namespace OracleInternal.MTS
{
  /// <summary>Outcome notices of a distributed transaction branch, raised to OracleMTSCommitter listeners.</summary>
  internal class OnAbortEventArgs : EventArgs { }

  internal class OnCommitEventArgs : EventArgs { }

  internal class OnPrepareEventArgs : EventArgs { }

  internal class OnSinglePhaseEventArgs : EventArgs { }
}
