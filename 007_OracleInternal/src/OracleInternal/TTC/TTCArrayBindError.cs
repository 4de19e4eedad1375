namespace OracleInternal.TTC
{
  // Contains information about an error in an array reference
  internal struct TTCArrayBindError
  {
    internal int    m_errorCode;
    internal int    m_rowOffset;
    /// <summary>
    /// The message is kept as raw bytes. Its length is held separately in m_errorLength rather than
    /// taken from the array.
    /// </summary>
    internal byte[] m_errorMsg;
    internal int    m_errorLength;
  }
}
