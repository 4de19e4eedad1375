/*
 * Writes one acknowledgement record to the marshalling engine: a length-prefixed queue name, then
 * the registration id, then a length-prefixed last message id. Send stores its three arguments in
 * the fields and then calls Marshal, which reads those fields, so each Send overwrites the
 * previous values.
 */
#pragma warning disable 1591

namespace OracleInternal.TTC
{
  /// <summary>
  /// This class is the acknowledgent for message notification
  /// </summary>
  internal class TTCAQNotificationAck
  {
    internal byte[] acknowledgmentQueue;
    internal long acknowledgementRegistrationId;
    internal byte[] lastReceivedMessageId;
    MarshallingEngine m_marshallingEngine;

    internal TTCAQNotificationAck(MarshallingEngine mar)
    {
      m_marshallingEngine = mar;
    }

    /// <summary>
    /// One instance can be reused for many records, because every call replaces all three fields
    /// before marshalling.
    /// </summary>
    internal void Send(byte[] _acknowledgmentQueue, long _acknowledgementRegistrationId, byte[] _lastReceivedMessageId)
    {
      acknowledgmentQueue = _acknowledgmentQueue;
      acknowledgementRegistrationId = _acknowledgementRegistrationId;
      lastReceivedMessageId = _lastReceivedMessageId;
      Marshal();
    }

    internal void Marshal()
    {
      // Null and empty arrays are treated alike and write only a zero length. A 5-byte queue name
      // writes the length 5 followed by those five bytes.
      if ((acknowledgmentQueue != null) && (acknowledgmentQueue.Length != 0))
      {
        m_marshallingEngine.MarshalSWORD(acknowledgmentQueue.Length);
        m_marshallingEngine.MarshalCLR(acknowledgmentQueue, 0, acknowledgmentQueue.Length);
      }
      else
      {
        m_marshallingEngine.MarshalSWORD((long) 0);
      }
      m_marshallingEngine.MarshalUB4((long)acknowledgementRegistrationId);
      if ((lastReceivedMessageId != null) && (lastReceivedMessageId.Length != 0))
      {
        m_marshallingEngine.MarshalSWORD(lastReceivedMessageId.Length);
        m_marshallingEngine.MarshalCLR(lastReceivedMessageId, 0, lastReceivedMessageId.Length);
      }
      else
      {
        m_marshallingEngine.MarshalSWORD((long) 0);
      }
    }
  }
}
