#pragma warning disable 1591

using System;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.Network;
using OracleInternal.ServiceObjects;

namespace OracleInternal.TTC
{
  /// <summary>
  /// This class is responsible for sending the notifications
  /// acknowledgment to Server from Client
  /// </summary>
  internal class TTCAQNotificationDeq : TTCFunction
  {
    const short COMMIT_KPNAQDEQ = 1;
    const short ROLLBACK_KPNAQDEQ = 2;
    byte[] clientIdBytes;
    short opCode;
    int noOfAck = 1;
    long[] registrationIdArr;
    byte[][] messageIdArr;
    /// <summary>
    /// this is an array of byte
    /// </summary>
    byte[][] queueNameBytesArr;
    TTCAQNotificationAck notificationAck;
    /// <summary> TTCAQNotificationDeq constructor
    /// </summary>
    internal TTCAQNotificationDeq(MarshallingEngine mEngine) : base(mEngine, 186, 0)
    {
      notificationAck = new TTCAQNotificationAck(mEngine);
      m_marshallingEngine = mEngine;
    }

    /// <summary>
    /// This method is used to acknowledge the notification from the client
    /// </summary>
    internal void SendAQEnomDequeue(string clientId, short _opCode, byte[][] messageIds, long[] registrationIds, string[] queues)
    {
      // Convert client id to byte[]
      if ((clientId != null) && clientId.Length != 0)
      {
        // Convert to database bytes
        clientIdBytes = m_marshallingEngine.m_dbCharSetConv.ConvertStringToBytes(clientId, 0, clientId.Length, true, false, -1);
      }
      else
        clientIdBytes = null;
      opCode = _opCode;
      // The registration id array sets the count; messageIds and queues must be at least this long
      // or indexing throws during marshal.
      noOfAck = registrationIds.Length;
      messageIdArr = messageIds;
      registrationIdArr = registrationIds;
      // Queue names are converted up front so that marshalling writes only bytes and does no
      // charset work.
      queueNameBytesArr = new byte[noOfAck][];
      for (int i=0; i < noOfAck; i++)
      {
        // Convert queue name to byte[]
        if ((queues[i] != null) && queues[i].Length != 0)
        {
          // Convert to database bytes
          queueNameBytesArr[i] = m_marshallingEngine.m_dbCharSetConv.ConvertStringToBytes(queues[i], 0, queues[i].Length, true, false, -1);
        }
        else
          queueNameBytesArr[i] = null;
      }
      WriteMessage();
    }

    /// <summary>
    /// Write the message
    /// </summary>
    internal void WriteMessage()
    {
      WriteFunctionHeader();

      Marshal();

      // Sending and reading share one call, so the response is read before this method returns.
      ReadResponse();     
    }

    /// <summary>
    /// Marshal the message
    /// </summary>
    internal void Marshal()
    {
      // A pointer flag and length go out here, but the client id bytes themselves come only after
      // the op code and acknowledgment count.
      if ((clientIdBytes != null) && (clientIdBytes.Length != 0))
      {
        m_marshallingEngine.MarshalPointer();
        m_marshallingEngine.MarshalSWORD(clientIdBytes.Length);
      }
      else
      {
        m_marshallingEngine.MarshalNullPointer();
        m_marshallingEngine.MarshalSWORD(0);
      }

      // The op code is written as given; COMMIT_KPNAQDEQ and ROLLBACK_KPNAQDEQ are the values
      // defined here for it.
      m_marshallingEngine.MarshalUB1(opCode);
      
      // Send Number of acknowledgment
      if (noOfAck > 0)
      {
        m_marshallingEngine.MarshalPointer();
        m_marshallingEngine.MarshalUB4(noOfAck);
      }
      else
      {
        m_marshallingEngine.MarshalNullPointer();
        m_marshallingEngine.MarshalUB4(0);
      }

      if ((clientIdBytes != null) && (clientIdBytes.Length != 0))
      {
        m_marshallingEngine.MarshalCHR(clientIdBytes);
      }

      // Send notification acknowledgment
      for (int i = 0; i < noOfAck; i++)
      {
        // Each record pairs the queue, registration id and message id that share index i.
        notificationAck.Send(queueNameBytesArr[i], registrationIdArr[i], messageIdArr[i]);
      }
    }

    /// <summary>
    /// Read the response
    /// </summary>
    internal void ReadResponse()
    {
      if (ProviderConfig.m_bTraceLevelPrivate)
        Trace.Write(OracleTraceLevel.Private,
          OracleTraceTag.TTC | OracleTraceTag.Entry,
          OracleTraceClassName.TTCAQNotificationDeq,
          OracleTraceFuncName.ReadResponse,
          m_marshallingEngine?.m_oracleCommunication?.TraceObj);
      try
      {
        bool done = false;
        short msg;
        // The error object is cleared first so an error from an earlier call is not reported for
        // this one.
        m_marshallingEngine.TTCErrorObject.Initialize();

        while (!done)
        {
          try
          {
            msg = m_marshallingEngine.UnmarshalUB1();
            switch (msg)
            {
              case 23: // server side piggyback
                ProcessServerSidePiggybackFunction(false, 0);
                break;
              case 4: // error
                done = true;
                //TTCError object does most work here
                m_marshallingEngine.TTCErrorObject.ReadErrorMessage(false);
                // 1403 is an info, not an error.
                if (m_marshallingEngine.TTCErrorObject.ErrorCode == 1403) // ORA-1403
                {
                  m_marshallingEngine.TTCErrorObject.Initialize();
                }
                else
                {
                  OracleConnectionImpl.CheckForAnyErrorFromDB(
                    m_marshallingEngine.TTCErrorObject,
                    null);
                }
                break;
              case 9: //end of call status
                // The extra end-of-call fields are present only when the matching capability was
                // negotiated; reading them otherwise would desync the stream.
                if (m_marshallingEngine.HasEOCSCapability)
                  m_marshallingEngine.m_endOfCallStatus =
                    m_marshallingEngine.UnmarshalUB4();

                if (m_marshallingEngine.HasFSAPCapability)
                  m_marshallingEngine.m_endToEndECIDSequenceNumber =
                    m_marshallingEngine.UnmarshalUB2();
                done = true;
                break;
              // Message 8 is skipped and reading goes on.
              case 8:
                break;
              default:
                throw new Exception("TTC error");
            }
          }
          catch (NetworkException e)
          {
            // After a receive timeout the connection is reset and the pending server error is
            // raised, which ends the loop.
            if (e.ErrorCode == 3111) // receive data timeout
            {
              // process a reset/cancel
              m_marshallingEngine.ProcessReset(false);

              // surface the error, otherwise the marshalling engine
              // will get out of sync with the server.
              OracleConnectionImpl.CheckForAnyErrorFromDB(m_marshallingEngine.TTCErrorObject,
                             null);
            }
            else
              throw;
          }
          catch
          {
            // if you throw an exception, you need to clear the state to have 
            // a consistent state
            if (m_marshallingEngine.m_oraBufRdr != null)
              m_marshallingEngine.m_oraBufRdr.ClearState();

            // only send a break and reset if we haven't gotten an end of call
            // status, since at that point, we'll need both the error code and
            // the end of call status.
            if (!done)
            {
              m_marshallingEngine.m_oracleCommunication.Break();
              m_marshallingEngine.m_oracleCommunication.Reset();
            }
            else
              throw;
          }
        }
      }
      catch (Exception e)
      {
        OracleException.HandleError(OracleTraceLevel.Private,
             OracleTraceTag.Error | OracleTraceTag.TTC | OracleTraceTag.Entry,
             OracleTraceClassName.TTCAQNotificationDeq,
             OracleTraceFuncName.ReadResponse, e);
        throw;
      }
      finally
      {
        if (ProviderConfig.m_bTraceLevelPrivate)
          Trace.Write(OracleTraceLevel.Private,
            OracleTraceTag.TTC | OracleTraceTag.Exit,
            OracleTraceClassName.TTCAQNotificationDeq,
            OracleTraceFuncName.ReadResponse,
            m_marshallingEngine?.m_oracleCommunication?.TraceObj);
      }
    }
  }
}
