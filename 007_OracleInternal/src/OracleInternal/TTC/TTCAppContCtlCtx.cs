namespace OracleInternal.TTC
{
  /// <summary>An application continuity replay context the server returned with a call.</summary>
  internal class AppContCtlCtx
  {
    internal long m_flags_kpdxcAppContCtl;
    internal byte[] m_replayctx_kpdxcAppContCtl;
  }
}
