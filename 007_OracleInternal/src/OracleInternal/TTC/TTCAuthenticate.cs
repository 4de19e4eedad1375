using System;
using Oracle.ManagedDataAccess.Client;

namespace OracleInternal.TTC
{
  /// <summary>
  /// The authentication function: logs the user on with its password and reads back what the
  /// server tells about the new session (its version). On the server stand-in the logon is the
  /// login of the PostgreSQL session; a wrong user or password is ORA-01017.
  /// </summary>
  internal class TTCAuthenticate : TTCFunction
  {
    internal int m_appThreadLCID;
    internal bool m_bUseHourOffset;
    internal bool m_sendTxnPriorityInfoAlterSession;
    internal OracleTransactionPriority m_sessionTxnPriority;
    internal long m_logonMode;

    /// <summary>The server's version as a number (19.3.0.0.0 -> 19300).</summary>
    internal int m_serverVersion;

    /// <summary>The session key both sides derive (folded into network encryption); none here.</summary>
    internal byte[] m_xoredKaAndKb;

    internal TTCAuthenticate(MarshallingEngine mEngine)
      : base(mEngine, 118, 0)
    {
    }

    internal void ReInit(MarshallingEngine mEngine, int appThreadLCID, bool bUseHourOffset,
      bool sendTxnPriorityInfoAlterSession, OracleTransactionPriority sessionTxnPriority)
    {
      base.ReInit(mEngine);
      m_appThreadLCID = appThreadLCID;
      m_bUseHourOffset = bUseHourOffset;
      m_sendTxnPriorityInfoAlterSession = sendTxnPriorityInfoAlterSession;
      m_sessionTxnPriority = sessionTxnPriority;
    }

    internal void Authenticate(string userId, OracleOpaqueString passw, int timeoutSeconds)
    {
      WriteFunctionHeader();
      m_marshallingEngine.MarshalUB4(m_logonMode);
      m_marshallingEngine.m_oraBufWriter.FlushData();
      m_marshallingEngine.m_oracleCommunication.Logon(userId, passw, timeoutSeconds);
      m_serverVersion = ToNumber(m_marshallingEngine.m_oracleCommunication.GetServerVersion());
    }

    static int ToNumber(string version)
    {
      string[] p = (version ?? "0").Split('.');
      int major = 0, minor = 0, patch = 0;
      int.TryParse(p[0], out major);
      if (p.Length > 1) int.TryParse(p[1], out minor);
      if (p.Length > 2) int.TryParse(p[2], out patch);
      return major * 1000 + minor * 100 + patch;
    }
  }
}
