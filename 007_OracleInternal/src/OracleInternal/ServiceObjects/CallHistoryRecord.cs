using OracleInternal.TTC;

namespace OracleInternal.ServiceObjects
{
  /// <summary>
  /// One call of a connection as recorded for replay (application continuity): the replay contexts
  /// the server returned with it and the columns it described.
  /// </summary>
  internal class CallHistoryRecord
  {
    internal AppContCtlCtx[] m_appContCtlCtx;
    internal ColumnDescribeInfo[] m_columnDefines;
  }
}
