/*
 * Builds and sends one Oracle TTC request that enqueues a single Advanced Queuing message, then
 * reads the server's reply. WriteEnqueuePayload converts the queue name, correlation, exception
 * queue, sender, recipients and transformation into database-charset bytes kept in private fields.
 * It then calls WriteMessage, which writes the function header, runs Marshal and then
 * ReadResponse. Marshal writes a header section of pointer markers and lengths, then a data
 * section with the bytes in the same order. ReadResponse loops over reply packets until an error
 * or status packet ends the call, and ReadRPA captures the 16-byte message id that getMessageId
 * returns afterwards.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.Network;
using OracleInternal.ServiceObjects;

namespace OracleInternal.TTC
{
/// <summary>
/// Holds the per-call state as fields, so WriteEnqueuePayload must run before Marshal or ReadRPA on
/// each enqueue; a later call overwrites every prepared field.
/// </summary>
internal class TTCAQEnqueue: TTCFunction
{

  // Enqueue options flags (kpddef.h)
  internal const int KPD_AQ_BUFMSG = 0x0002;
  internal const int KPD_AQ_EITHER = 0x0010;

  // Commit options (occommon.h)
  internal const int OCI_COMMIT_ON_SUCCESS    = 0x0020; // autocommit if operation is successful

  // Message (Extension) attributes types (kpddef.h)
  internal const int ATTR_TRANSFORMATION = 196;  // Transformation to apply on the message

  /// <summary>
  /// AQ enqueue version
  /// </summary>
  internal const int AQEVER_DEFAULT = 1;
  /// <summary>
  /// Written as a UB2 right after the fixed payload-attribute length in Marshal;
  /// WriteEnqueuePayload overwrites it with the caller's message version.
  /// </summary>
  int aqever = AQEVER_DEFAULT;

  // Dequeue options
  internal const int AQTTC_DEQ_OPTS_DEFAULT = 0;
  /// <summary>
  /// These dequeue values are distinct powers of two, so several of them can be OR-ed into one
  /// option word without overlapping.
  /// </summary>
  internal const int AQTTC_DEQ_OPTS_ON_COMMIT = 1;
  internal const int AQTTC_DEQ_OPTS_IMMEDIATE = 2;
  internal const int AQTTC_DEQ_OPTS_FOREVER = 4;
  internal const int AQTTC_DEQ_OPTS_BROWSE = 8;
  internal const int AQTTC_DEQ_OPTS_LOCKED = 16;
  internal const int AQTTC_DEQ_OPTS_REMOVE = 32;
  internal const int AQTTC_DEQ_OPTS_REMOVE_NO_DATA = 64;
  internal const int AQTTC_DEQ_OPTS_BUFFERED = 128;
  internal const int AQTTC_DEQ_OPT_PERS_BUFF = 256;
  internal const int AQTCC_DEQ_STREAMING_ENABLED = 1;
  internal const int AQDEQVER_DEFAULT = 1;
  internal const int AQDEQVER_12_2 = 2;
  internal const int AQDEQVER_12_1 = 1;

  // TTCFunctionCall
  internal TTCAQMessage aqm;              // AQ message information, e.g. priority

  // Enqueue options (occommon.h)
  internal TTCtoh toh;                     // Payload TOH

  // Fields to send across basically
  private bool m_autoCommit;

  /// <summary>
  /// The TOH is created first because the TTCAQMessage takes it in its constructor; the autocommit
  /// flag is kept for the mode word that Marshal sends.
  /// </summary>
  internal TTCAQEnqueue(MarshallingEngine mEngine, bool bautoCommit) : base(mEngine, 121, 0)
  {
    //1. TTCtoh
    toh = new TTCtoh(mEngine);
    //2. TTCAQMessage
    aqm = new TTCAQMessage(mEngine, toh);
    m_autoCommit = bautoCommit;
  }

  /// <summary>
  /// The options and message properties are dereferenced without null checks, so both must be
  /// non-null. Null or empty strings for the correlation, exception queue and queue name become
  /// null byte arrays, which Marshal turns into null pointers with length 0.
  /// </summary>
  internal void WriteEnqueuePayload(String   _queueName,
                                    OracleAQEnqueueOptions _enqueueOptions,
                                    OracleAQMessage _messageProperties,
                                    byte[]     _messageData,
                                    byte[]     _payloadToid,
                                    int        _messageVersion,
                                    bool _isRawQueue)
  {
      // Set fields to local members
      enqueueOptions = _enqueueOptions;
      messageProperties = _messageProperties;
      if (messageProperties.m_correlation != null && messageProperties.m_correlation.Length != 0)
      {
          aqmcorBytes = m_marshallingEngine.m_dbCharSetConv.ConvertStringToBytes(messageProperties.m_correlation, 0,
              messageProperties.m_correlation.Length, true, false, -1);

      }
      else
      {
          aqmcorBytes = null;
      }
      if (messageProperties.m_exceptionQueue != null && messageProperties.m_exceptionQueue.Length != 0)
      {
          aqmeqnBytes = m_marshallingEngine.m_dbCharSetConv.ConvertStringToBytes(messageProperties.m_exceptionQueue, 0,
              messageProperties.m_exceptionQueue.Length, true, false, -1);
      }
      else
      {
          aqmeqnBytes = null;
      }

      // Only a null sender is special-cased. A non-null sender whose name or address is an empty
      // string still gets a converted (empty) byte array rather than null.
      OracleAQAgent senderAgent = messageProperties.m_senderId;
      if (senderAgent != null)
      {
          if (senderAgent.m_name != null)
          {
              senderAgentName = m_marshallingEngine.m_dbCharSetConv.ConvertStringToBytes(senderAgent.m_name, 0, senderAgent.m_name.Length, true, false, -1);

          }
          else
          {
              senderAgentName = null;
          }

          if (senderAgent.m_address != null)
          {
              senderAgentAddress = m_marshallingEngine.m_dbCharSetConv.ConvertStringToBytes(senderAgent.m_address, 0, senderAgent.m_address.Length, true, false, -1);
          }
          else
          {
              senderAgentAddress = null;
          }
      }
      else
      {
          senderAgentName = null;
          senderAgentAddress = null;
          senderAgentProtocol = 0;
      }

      // message data and length may be modified during marshalling
      messageData = _messageData;
      // A null payload gives length 0, so a raw queue then announces a zero-length value, and the
      // TOH is built with length 0.
      messageDataLength = 0;
      if(messageData != null)
        messageDataLength = messageData.Length;
      payloadToid = _payloadToid;
      aqever = _messageVersion;
      isRawQueue = _isRawQueue;
      // The TOID comparison picks one of three payload layouts in Marshal, one each for raw, JSON
      // and other object queues.
      isJsonQueue = OracleAQMessage.CompareToid(payloadToid, OracleAQMessage.JSON_TOID);

      if (_queueName != null && _queueName.Length != 0)
        queueNameBytes = m_marshallingEngine.m_dbCharSetConv.ConvertStringToBytes(_queueName, 0, _queueName.Length, true, false, -1);
      else
        queueNameBytes = null;

      // Prepare the message recipients if not null or 0 length
      attrRecipientList = messageProperties.m_recipients;
      Oracle.ManagedDataAccess.Client.OracleAQAgent[] recipientAgents = attrRecipientList;
      if (recipientAgents != null && recipientAgents.Length != 0)
      {
          // Each recipient takes three key/value slots: name, address and protocol. For two
          // recipients the arrays have 6 entries. Names go to text slots 0 and 3, addresses to 1
          // and 4, and a single zero byte to binary slots 2 and 5. The other slots stay null by
          // array default.
          recipientTextValues = new byte[recipientAgents.Length * 3][];
          recipientBinaryValues = new byte[recipientAgents.Length * 3][];
          recipientKeywords = new int[recipientAgents.Length * 3];

          for (int i = 0; i < recipientAgents.Length; ++i)
          {
              if (recipientAgents[i].m_name != null)
              {
                  recipientTextValues[3 * i] =
                          m_marshallingEngine.m_dbCharSetConv.ConvertStringToBytes(recipientAgents[i].m_name, 0,
                                recipientAgents[i].m_name.Length, true, false, -1);
              }
              else
              {
                  recipientTextValues[3 * i] = null;
              }

              if (recipientAgents[i].m_address != null)
              {
                  recipientTextValues[3 * i + 1] =
                          m_marshallingEngine.m_dbCharSetConv.ConvertStringToBytes(recipientAgents[i].m_address, 0,
                                recipientAgents[i].m_address.Length, true, false, -1);
              }
              else
              {
                  recipientTextValues[3 * i + 1] = null;
              }

              recipientBinaryValues[3 * i + 2] = new byte[1];
              recipientBinaryValues[3 * i + 2][0] = 0;

              // Each slot's keyword equals its own index, so the server receives keywords 0 to
              // 3n-1 in order.
              recipientKeywords[3 * i] = 3 * i;
              recipientKeywords[3 * i + 1] = 3 * i + 1;
              recipientKeywords[3 * i + 2] = 3 * i + 2;
          }
      }

      String transform;

      transform = enqueueOptions.m_transformation;
      
      // Prepare the extensions (for the payload)
      // Extensions will just be the transformation
      if ((transform != null) && (transform.Length > 0))
      {
        // The transformation is the only extension. It is one text value with no binary value,
        // tagged ATTR_TRANSFORMATION.
        nbExtensions = 1;

        extensionTextValues    = new byte[nbExtensions][];
        extensionBinaryValues  = new byte[nbExtensions][];
        extensionKeywords      = new int[nbExtensions];

        extensionTextValues[0] = m_marshallingEngine.m_dbCharSetConv.ConvertStringToBytes(transform, 0,
                                                                 transform.Length, true, false, -1);
        extensionBinaryValues[0] = null;
        extensionKeywords[0] = ATTR_TRANSFORMATION;
      }
      else
        nbExtensions = 0;

      // Cleared so that getMessageId cannot return an id left over from an earlier call on this
      // object.
      outMsgid = null;

      // do the call
      WriteMessage();
  }
  /// <summary>
  /// The order matters: the header and body must be fully written before ReadResponse blocks
  /// waiting for the reply.
  /// </summary>
  internal void WriteMessage()
  {
    //1. PreIOPart
    WriteFunctionHeader();

    //2. IOPart
    Marshal();

    //3. PostIOPart
    ReadResponse();
  }

  /// <summary>
  /// Marshal function
  /// </summary>
  internal void Marshal()
  {
    // queue name
    if (queueNameBytes != null && queueNameBytes.Length != 0)
    {
      // Each variable-length item is first announced here by a pointer flag plus length, and its
      // bytes are written later in the data section in the same order; the two sections must stay
      // in step.
      m_marshallingEngine.MarshalPointer();
      m_marshallingEngine.MarshalSWORD(queueNameBytes.Length);
    }
    else
    {
      m_marshallingEngine.MarshalNullPointer();
      m_marshallingEngine.MarshalSWORD(0);
    }

    // Prepare the message options internally
    aqm.initToDefaultValues();

    // Set some of the fields
    aqm.aqmpri = messageProperties.m_priority;
    aqm.aqmdel = messageProperties.m_delay;
    aqm.aqmexp = messageProperties.m_expiration;
    // The defaults are reset just above, so values from a previous enqueue do not carry into this
    // message's options before aqm.Marshal writes them.
    aqm.aqmcorBytes = aqmcorBytes;
    aqm.aqmeqnBytes = aqmeqnBytes;
    aqm.senderAgentName = senderAgentName;
    aqm.senderAgentAddress = senderAgentAddress;
    aqm.senderAgentProtocol = senderAgentProtocol;
    aqm.originalMsgId = messageProperties.m_messageId;
    aqm.aqmshardNum = messageProperties.m_shardNum;

    // Marshal the AQMessage Options
    aqm.Marshal();

    // Recipients list

    // Recipients count is 3 times the recipients count
    // since we need recipient name, address and protocol
    Oracle.ManagedDataAccess.Client.OracleAQAgent[] recipientAgents = messageProperties.m_recipients;
    if (recipientAgents != null && recipientAgents.Length != 0)
    {
      m_marshallingEngine.MarshalPointer(); // *pr_name_ind
      // The count is three times the number of recipients, matching the length of the recipient
      // arrays filled in WriteEnqueuePayload.
      m_marshallingEngine.MarshalSWORD(recipientAgents.Length * 3);  // cnumpairs / recipients count
    }
    else
    {
        m_marshallingEngine.MarshalNullPointer();
        m_marshallingEngine.MarshalSWORD(0);
    }

    // Enqueue visibility
    // OCIAQEnqOptions
    m_marshallingEngine.MarshalSB4((int)(enqueueOptions.m_visibility));

    // Records whether the message id pointer was announced, so the data section writes the id
    // bytes only in that case.
    bool msgIDSent = false;

    // Message id
    if (messageProperties.m_messageId != null && messageProperties.m_messageId.Length != 0)
    {
        msgIDSent = true;

        m_marshallingEngine.MarshalPointer();
        m_marshallingEngine.MarshalSWORD(messageProperties.m_messageId.Length);
    }
    else
    {
        m_marshallingEngine.MarshalNullPointer();
        m_marshallingEngine.MarshalSWORD(0);
    }
      
    // msgid_alen
    m_marshallingEngine.MarshalSWORD(0);

    // pap
    // For payload type, we will not send any information
    // for the rep, adt_name, adt_schname, other type info yet
    m_marshallingEngine.MarshalPointer();
      
    // papl
    m_marshallingEngine.MarshalSWORD(16);
    // The fixed length 16 is sent for the payload attributes, followed by the enqueue version
    // word.
    m_marshallingEngine.MarshalUB2(aqever);

    // pval / padl
    if (!isRawQueue)
    {
      //since this can be called directly we can make sure
      //that this is RAW or non RAW. In case if its RAW
      // the else part is used (for rawpayload)
      if (isJsonQueue)
      {
          // For JSON both payload pointers are null and the length is 0, because the JSON data
          // travels at the very end as a quasi-locator followed by the bytes.
          m_marshallingEngine.MarshalNullPointer();
          m_marshallingEngine.MarshalNullPointer();
          m_marshallingEngine.MarshalUB4(0); //pvall
      }
      else
      {
          // For object queues the first pointer is set, announcing the TOH and CLR data written
          // later.
          m_marshallingEngine.MarshalPointer();
          m_marshallingEngine.MarshalNullPointer();
          m_marshallingEngine.MarshalUB4(0); //pvall
      }
    }
    else
    {
      // For raw queues the second pointer is set, together with the real payload length.
      m_marshallingEngine.MarshalNullPointer();
      m_marshallingEngine.MarshalPointer();
      m_marshallingEngine.MarshalUB4(messageDataLength);
    }
      
    // message id out
    if (enqueueOptions.getRetrieveMessageId())
    {
        // ReadRPA checks this flag to know that the reply carries a message id; the 16 announced
        // here matches the 16-byte buffer it reads into.
        retrieveMessageId = true;

        m_marshallingEngine.MarshalPointer();
        m_marshallingEngine.MarshalSWORD(16);
    }
    else
    {
        retrieveMessageId = false;

        m_marshallingEngine.MarshalNullPointer();
        m_marshallingEngine.MarshalSWORD(0);
    }
      
    // mode
    int flags = 0;
    // Example: with autocommit on and buffered delivery, flags = 0x0020 | 0x0002 = 0x0022; with
    // neither, 0 is sent.
    if ( m_autoCommit == true)
    {
      flags = OCI_COMMIT_ON_SUCCESS;
    }

    if (enqueueOptions.m_deliveryMode == OracleAQMessageDeliveryMode.Buffered)
    {
      flags |= KPD_AQ_BUFMSG;
    }
    m_marshallingEngine.MarshalUB4(flags);
      
    // ctx
    m_marshallingEngine.MarshalNullPointer();

    // cbk
    m_marshallingEngine.MarshalNullPointer();

    // Message Extensions
    // kv entry count
    if (nbExtensions > 0)
    {
      m_marshallingEngine.MarshalPointer();
      m_marshallingEngine.MarshalSWORD(nbExtensions);

    }
    else
    {
      m_marshallingEngine.MarshalNullPointer();
      m_marshallingEngine.MarshalSWORD(0);
    }

    // kvalp
    m_marshallingEngine.MarshalNullPointer();
    m_marshallingEngine.MarshalSWORD(0);

    // mesgpkt
    m_marshallingEngine.MarshalNullPointer();
    m_marshallingEngine.MarshalSWORD(0);

    // Auduit fields
    m_marshallingEngine.MarshalNullPointer();
    // The layout after the audit pointer depends on the negotiated TTC version. Versions below 4
    // stop here, and the JSON pointer is sent only at version 14 or later, so the bytes match what
    // that server version expects to read.
    if (m_marshallingEngine.NegotiatedTTCVersion >= 4)
    {
      // sendreplycorrelation
      m_marshallingEngine.MarshalNullPointer();
      m_marshallingEngine.MarshalSWORD(0);

      // msgeidforaqaudittrail
      m_marshallingEngine.MarshalNullPointer();
      m_marshallingEngine.MarshalSWORD(0);

      //sender.name
      m_marshallingEngine.MarshalNullPointer();
      m_marshallingEngine.MarshalSWORD(0);

      m_marshallingEngine.MarshalNullPointer();

      //payload len
      m_marshallingEngine.MarshalNullPointer();

      if (m_marshallingEngine.NegotiatedTTCVersion >= 14)
      {
        if (isJsonQueue)
        {
            m_marshallingEngine.MarshalPointer();  //json
        }
        else
        {
            m_marshallingEngine.MarshalNullPointer(); 
        }
      }
    }

    // Marshal the QUEUE NAME
    if (queueNameBytes != null && queueNameBytes.Length != 0)
    {
      // The data section begins here. Items appear only when their header entry was a non-null
      // pointer.
      m_marshallingEngine.MarshalCHR(queueNameBytes);
    }

    // Marshal all the recipients
    if (recipientAgents != null && recipientAgents.Length != 0)
    {
      m_marshallingEngine.MarshalKPDKV(recipientTextValues, recipientBinaryValues, recipientKeywords);
    }

    // Marshal the Message id
    // this may be needed when working with OCIAQMessage.MessageId (we need to marshal it
    // in the message header, internally though)
    if (msgIDSent)
    {
        // The id bytes sent here are the same array passed to aqm as originalMsgId above.
        m_marshallingEngine.MarshalB1Array(messageProperties.m_messageId);
    }

    // Marshal the payload TOID
    m_marshallingEngine.MarshalB1Array(payloadToid);

    // Object payloads are sent as TOH then CLR data, and raw payloads as a plain byte array. JSON
    // writes nothing here and is appended after the extensions.
    if (!isRawQueue)
    {
      //Marshal TOH
      if (!isJsonQueue)
      {
          // The TOH is built from the TOID and the length before marshalling. With null data it
          // carries length 0 and no CLR follows.
          toh.Init(payloadToid, messageDataLength);
          toh.Marshal(m_marshallingEngine);

          // Write the payload data
          if (messageData != null)
              m_marshallingEngine.MarshalCLR(messageData, 0, messageDataLength);
      }
    }
    else
    {
      m_marshallingEngine.MarshalB1Array(messageData);
    }

    // Marshal the extensions (basically 1 extension)
    if (nbExtensions > 0)
    {
      // Written after the payload, matching the extension count announced in the header section.
      m_marshallingEngine.MarshalKPDKV(extensionTextValues, extensionBinaryValues, extensionKeywords);
    }

    if (isJsonQueue)
    {
        // A null JSON payload is treated as length 0. The quasi-locator is sized from that length
        // and sent with its own UB4 length before the data.
        int messageDataLen = messageData != null ? messageData.Length : 0;
        byte[] quasiLocator = TTCLob.CreateQuasiLocator(messageDataLen);
        m_marshallingEngine.MarshalUB4(quasiLocator.Length);
        m_marshallingEngine.MarshalB1Array(quasiLocator);
        m_marshallingEngine.MarshalCLR(messageData, 0, messageDataLen);
    }
  }

  /// <summary>
  /// Returns null unless ReadRPA ran during the last reply with retrieveMessageId set.
  /// </summary>
  internal byte[] getMessageId()
  {
    return outMsgid;
  }
  
  // This function will read the response and see if the request was completed.
  internal void ReadResponse()
  {
    if (ProviderConfig.m_bTraceLevelPrivate)
      Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry | OracleTraceTag.TTC,
                  OracleTraceClassName.TTCAQEnqueue, OracleTraceFuncName.ReadResponse,
                  m_marshallingEngine?.m_oracleCommunication?.TraceObj);

    bool final = false;
    short ttcmsg = 0;
    try
    {
      // The shared error object is reset so that an error left over from an earlier call is not
      // reported for this one.
      m_marshallingEngine.TTCErrorObject.Initialize();

      while (final == false)
      {
        try
        {
          // Reads one message code per pass. Code 23 is handled as a server piggyback and 8 by
          // ReadRPA, and both keep the loop going. Code 4 reads an error and 9 a status, and both
          // end it. Any other code throws.
          ttcmsg = m_marshallingEngine.UnmarshalUB1Async(false, false).Result;
          switch (ttcmsg)
          {
            case 23:
            {
              ProcessServerSidePiggybackFunction(false, 0);
              break;
            }
            case 8:
            {
              ReadRPA();
              break;
            }
            case 4:
            {
              final = true;
              m_marshallingEngine.TTCErrorObject.ReadErrorMessageAsync(false).AsTask().Wait();
              // Error code 1403 is cleared instead of being raised, so the call returns normally.
              if (m_marshallingEngine.TTCErrorObject.ErrorCode == 1403)
              {
                m_marshallingEngine.TTCErrorObject.Initialize();
              }
              else
              {
                OracleConnectionImpl.CheckForAnyErrorFromDB(m_marshallingEngine.TTCErrorObject, m_marshallingEngine?.m_oracleCommunication?.TraceObj);
              }
              break;
            }
            case 9:
            {
              ProcessTTISTAMessage();
              if (m_marshallingEngine.HasFSAPCapability)
              {
                // With the FSAP capability the status packet carries an extra UB2, which must be
                // consumed as the end-to-end ECID sequence number.
                m_marshallingEngine.m_endToEndECIDSequenceNumber = m_marshallingEngine.UnmarshalUB2Async(false, false).Result;
              }
              final = true;
              break;
            }
            default:
              throw new Exception("TTC error");
          }
        }
        catch (NetworkException ne)
        {
          // Only network error 3111 is recovered here. The reset is processed, any database error
          // is raised, and otherwise the loop reads on. Other network errors propagate to the
          // outer handler.
          if (ne.ErrorCode != 3111) throw;

          m_marshallingEngine.ProcessResetAsync(false).AsTask().Wait();
          OracleConnectionImpl.CheckForAnyErrorFromDB(m_marshallingEngine.TTCErrorObject, m_marshallingEngine?.m_oracleCommunication?.TraceObj);
        }
        catch (Exception)
        {
          // The buffered reader is cleared first so that it is not left half-read after the
          // failure.
          if (m_marshallingEngine.m_oraBufRdr != null)
          {
            // Need to clean up the OraBufRdr on encountering any error like ORA-03137, ORA-03135 ...
            // so that OraBufRdr would not be in an inconsistent state
            m_marshallingEngine.m_oraBufRdr.ClearState();
          }
          // Before an error packet has been seen, the connection is sent a break and reset, and
          // the loop keeps reading. Once final is set, the exception is rethrown instead.
          if (final == false)
          // any exception other than a error packet (type 4) should cause a break
          {
            m_marshallingEngine.m_oracleCommunication.Break();
            m_marshallingEngine.m_oracleCommunication.Reset();
          }
          else
          // the sql statement may have been executed
          {
            // Deferring any cleanup opertions
            throw;
          }
        }
      }
    }
    catch (Exception ex)
    {
      // Every escaping exception is reported through HandleError and then rethrown unchanged.
      OracleException.HandleError(OracleTraceLevel.Private, OracleTraceTag.Error | OracleTraceTag.TTC,
                  OracleTraceClassName.TTCAQEnqueue,
                  OracleTraceFuncName.ReadResponse,
                  m_marshallingEngine?.m_oracleCommunication?.TraceObj,
                  ex);
      throw;
    }
    finally
    {
      if (ProviderConfig.m_bTraceLevelPrivate)
        Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit | OracleTraceTag.TTC,
                    OracleTraceClassName.TTCAQEnqueue, OracleTraceFuncName.ReadResponse,
                    m_marshallingEngine?.m_oracleCommunication?.TraceObj);
    }
  }

  // Read response piggyback
  void ReadRPA()
  {
    // The 16 id bytes are present only when Marshal announced a message id output, so the read
    // must follow the same flag.
    if (retrieveMessageId)
    {
      outMsgid = new byte[16];
      m_marshallingEngine.UnmarshalBufferAsync(outMsgid, 0, 16, false).AsTask().Wait();
    }

    // No autonomous commit is performed, just read the error
    // ignore the error from autocommit   
    _ = m_marshallingEngine.UnmarshalUB2Async(false, false).Result;
  }

  #region private fields

  private byte[] queueNameBytes;
  private OracleAQEnqueueOptions enqueueOptions;
  private OracleAQMessage messageProperties;
  private byte[] messageData;
  private byte[] payloadToid;
  /// <summary>
  /// Set in WriteEnqueuePayload; together with isJsonQueue it selects the payload layout in
  /// Marshal.
  /// </summary>
  private Boolean isRawQueue;

  // extensions - only used to setting transformation for queue
  private int nbExtensions; //1 for transformation
  /// <summary>
  /// Parallel arrays indexed together by MarshalKPDKV; their length equals nbExtensions.
  /// </summary>
  private byte[][] extensionTextValues;
  private byte[][] extensionBinaryValues;
  private int[] extensionKeywords;

  // recipient list
  private OracleAQAgent[] attrRecipientList;
  /// <summary>
  /// Parallel arrays of length three times the recipient count, indexed together by MarshalKPDKV.
  /// </summary>
  private byte[][] recipientTextValues;
  private byte[][] recipientBinaryValues;
  private int[] recipientKeywords;

  // message information
  private byte[] aqmcorBytes;
  private byte[] aqmeqnBytes;

  /// <summary>
  /// Set in Marshal from the enqueue options and read in ReadRPA.
  /// </summary>
  private bool retrieveMessageId;
  private byte[] outMsgid;

  private byte[] senderAgentName;
  private byte[] senderAgentAddress;
  /// <summary>
  /// Set to 0 only when there is no sender, then copied to aqm in Marshal.
  /// </summary>
  private byte senderAgentProtocol;
  private bool isJsonQueue;
  /// <summary>
  /// Length of messageData, or 0 when it is null; used for the raw length, the TOH and the CLR
  /// write.
  /// </summary>
  private int messageDataLength;
  #endregion
}
}
