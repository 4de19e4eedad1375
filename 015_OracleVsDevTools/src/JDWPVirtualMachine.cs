/*
 * Runs one debug session with a remote virtual machine over a JDWP-style connection, and passes
 * commands, replies, events and type lookups through a single object. Start hands a connected
 * socket to a JDWPDBConnector, then sends the ID-sizes, version and capabilities queries in that
 * order, because later reads of IDs depend on the sizes returned. ExecuteCommand serializes
 * callers with a lock: it puts one command on the commands queue and blocks until AddToReplyQueue
 * supplies a reply or the shared cancellation token fires. AddToEventQueue parses composite event
 * packets into event objects for the events queue. Types learned from the VM are cached in two
 * maps, one by ID bytes and one by signature, and the lookup and RemoveType methods keep the two
 * maps in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Net.Sockets;
using System.Collections.Concurrent;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Each instance owns its own queues, property block, type caches and cancellation source; the
    /// static ID counter is the only state instances share.
    /// </summary>
    public class JDWPVirtualMachine
    {
        /// <summary>
        /// Counts instances; the constructor pre-increments it, so the first VM gets ID 1 and the
        /// second gets 2.
        /// </summary>
        static private int s_id = 0;

        // VM Id used by the Debugging Engine
        private int m_id;

        /// <summary>
        /// Created in the constructor with a reference back to this VM, so it exists before Start
        /// is called.
        /// </summary>
        private JDWPEventRequestManager m_eventRequestManager;

        /// <summary>
        /// Holds ID sizes, version strings and capability flags. ObjectIDSize starts at 4 and the
        /// other sizes are filled only by GetVMIDSizes.
        /// </summary>
        private JDWPVirtualMachineProps m_jdwpVMProps;

        // Database Connector
        private JDWPDBConnector m_dbConnector;

        // Command Queue between command manager and db connector
        private BlockingCollection<JDWPCommand> m_jdwpCommandsQueue;

        // Reply Queue between command manager and db connector
        private BlockingCollection<JDWPReply> m_jdwpRepliesQueue;

        // Event Queue between event manager and db connector
        private BlockingCollection<JDWPEvent> m_jdwpEventsQueue;

        // Collection of all types, type ID => type
        private Dictionary<byte[], JDWPType> m_mapTypeIDtoType;

        // Collection of all types, signature => type
        private Dictionary<string, JDWPType> m_mapSignaturetoType;

        // DB Version
        private int m_dbVersion;

        internal int ID
        {
            get
            {
                return m_id;
            }
        }

        // Cancellation Token
        private CancellationTokenSource m_cancellationTokenSource;

        /// <summary>
        /// Same token that Start passes to the connector and that Terminate cancels, so everything
        /// holding it is stopped together.
        /// </summary>
        internal CancellationToken CancellationToken
        {
            get
            {
                return m_cancellationTokenSource.Token;
            }
        }

        /// <summary>
        /// Stays 0 until Start reads the version; -1 means JDWPUtils.GetDBVersion did not map the
        /// version string, and Start then reports failure.
        /// </summary>
        internal int DBVersion
        {
            get
            {
                return m_dbVersion;
            }
        }

        /// <summary>
        /// Creates the queues before any connector exists, so the queue properties are usable
        /// before Start runs.
        /// </summary>
        internal JDWPVirtualMachine()
        {
            m_cancellationTokenSource = new CancellationTokenSource();
            m_jdwpCommandsQueue = new BlockingCollection<JDWPCommand>();
            m_jdwpRepliesQueue = new BlockingCollection<JDWPReply>();
            m_jdwpEventsQueue = new BlockingCollection<JDWPEvent>();

            m_jdwpVMProps = new JDWPVirtualMachineProps();
            // Default that lets GetValueSize answer for object tags before the VM reports its real
            // ID sizes.
            m_jdwpVMProps.ObjectIDSize = 4;

            m_eventRequestManager = new JDWPEventRequestManager(this);

            // byte[] keys need ByteArrayComparer. With default reference equality, an ID read from
            // a fresh packet would never match a cached entry.
            m_mapTypeIDtoType = new Dictionary<byte[], JDWPType>(new ByteArrayComparer());
            m_mapSignaturetoType = new Dictionary<string, JDWPType>();

            // Must exist before the first ExecuteCommand, which locks on it.
            m_objLock = new object();

            m_id = ++s_id;
        }

        internal BlockingCollection<JDWPCommand> JDWPCommandsQueue
        {
            get
            {
                return m_jdwpCommandsQueue;
            }
        }

        /// <summary>
        /// Within this class, AddToReplyQueue is the only writer and ExecuteCommand is the only
        /// reader.
        /// </summary>
        internal BlockingCollection<JDWPReply> JDWPRepliesQueue
        {
            get
            {
                return m_jdwpRepliesQueue;
            }
        }

        /// <summary>
        /// Within this class, AddToEventQueue and AddVMDeathToEventQueue add to this queue, and
        /// nothing here takes from it.
        /// </summary>
        internal BlockingCollection<JDWPEvent> JDWPEventsQueue
        {
            get
            {
                return m_jdwpEventsQueue;
            }
        }

        /// <summary>
        /// The sizes stored here are read by GetValueSize, GetTypeFromSignature,
        /// GetClassesFromSignature and CreateStringValue.
        /// </summary>
        internal JDWPVirtualMachineProps VMProperties
        {
            get
            {
                return m_jdwpVMProps;
            }
        }

        /// <summary>
        /// Size in bytes of a tagged value as laid out in the message.
        /// </summary>
        internal int GetValueSize(byte valueTag)
        {
            // Primitive tags map to fixed widths; for example 'I' gives 4 and 'J' gives 8. Any
            // other tag, such as an object or array tag, falls through to ObjectIDSize, which is 4
            // until GetVMIDSizes replaces it with the size the VM reports.
            switch ((char)valueTag)
            {
                case 'B': case 'Z': return 1;
                case 'C': case 'S': return 2;
                case 'F': case 'I': return 4;
                case 'D': case 'J': return 8;
                default: return m_jdwpVMProps.ObjectIDSize;
            }
        }

        internal JDWPEventRequestManager EventRequestManager
        {
            get
            {
                return m_eventRequestManager;
            }
        }

        internal bool Start(Socket connectedSocket)
        {
            bool bRetVal = false;

            // Start Database Connection
            m_dbConnector = new JDWPDBConnector(m_cancellationTokenSource.Token, connectedSocket);
            // The threads start before the first query, because each query below blocks in
            // ExecuteCommand until a reply reaches the replies queue.
            m_dbConnector.StartSendReceiveThreads(this);

            // Retrieve basic information about the Virtual Machine
            if (GetVMIDSizes() && GetVMVersion() && GetVMCapabilities())
            {
                // Set DB Version
                m_dbVersion = JDWPUtils.GetDBVersion(m_jdwpVMProps.Version);
                // The && chain stops at the first failing query, so a failed ID-size read sends no
                // version or capability command; in that case Start returns false and m_dbVersion
                // stays 0.
                bRetVal = (m_dbVersion != -1);
            }

            return bRetVal;
        }

        internal void Terminate()
        {
            // Cancelling first makes any ExecuteCommand blocked in Take throw
            // OperationCanceledException and return false before the connector is shut down.
            m_cancellationTokenSource.Cancel();
            m_dbConnector.Terminate();
        }

        /// <summary>
        /// Guards the pairing of commands and replies in ExecuteCommand.
        /// </summary>
        object m_objLock;

        /// <summary>
        /// Returns true only when a reply arrives with error code zero. A reply with a non-zero
        /// code is still handed back through reply, so the caller can inspect it.
        /// </summary>
        internal bool ExecuteCommand(JDWPCommand command, out JDWPReply reply)
        {
            bool bRetVal = false;

            reply = null;

            // Holding the lock across both the Add and the Take keeps at most one command from
            // this method outstanding. The next reply taken is treated as its answer, and the
            // reply ID is not compared with the command.
            lock (m_objLock)
            {
                // Add Command to Queue
                m_jdwpCommandsQueue.Add(command);

                // Wait for reply in queue
                try
                {
                    // Blocks until a reply is queued or the token is cancelled. On cancellation,
                    // reply stays null and the method returns false.
                    reply = m_jdwpRepliesQueue.Take(m_cancellationTokenSource.Token);
                    bRetVal = (reply.ErrorCode == 0);
                }
                catch (OperationCanceledException)
                {
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// For commands whose reply payload is not needed; the result still reflects the reply's
        /// error code.
        /// </summary>
        internal bool ExecuteCommand(JDWPCommand command)
        {
            JDWPReply reply;
            return ExecuteCommand(command, out reply);
        }

        /// <summary>
        /// Reads five sizes in a fixed order: field, method, object, reference type and frame. The
        /// reads write straight into the property block, so if a later read fails, the sizes read
        /// before it stay updated and the rest keep their old values.
        /// </summary>
        internal bool GetVMIDSizes()
        {
            bool bRetVal = false;

            // Create Command
            JDWPCommand cmdIDSizes = new JDWPCommand(JDWPCommand.CommandSet.VIRTUALMACHINE,
                (byte)VMCmdSet.IDSIZES);

            // Execute Command
            JDWPReply replyIDSizes;
            if (ExecuteCommand(cmdIDSizes, out replyIDSizes))
            {
                JDWPMessageReader dataReader = replyIDSizes.DataReader;
                if (dataReader.ReadData(out m_jdwpVMProps.FieldIDSize) &&
                    dataReader.ReadData(out m_jdwpVMProps.MethodIDSize) &&
                    dataReader.ReadData(out m_jdwpVMProps.ObjectIDSize) &&
                    dataReader.ReadData(out m_jdwpVMProps.RefTypIDSize) &&
                    dataReader.ReadData(out m_jdwpVMProps.FrameIDSize))
                {
                    bRetVal = true;
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Reads the description string, skips two 4-byte fields, then reads the version and name
        /// strings; Start passes the version to JDWPUtils.GetDBVersion.
        /// </summary>
        internal bool GetVMVersion()
        {
            bool bRetVal = false;

            // Create Command
            JDWPCommand cmdVersion = new JDWPCommand(JDWPCommand.CommandSet.VIRTUALMACHINE,
                (byte)VMCmdSet.VERSION);

            // Execute Command
            JDWPReply replyVersion;
            if (ExecuteCommand(cmdVersion, out replyVersion))
            {
                JDWPMessageReader dataReader = replyVersion.DataReader;
                // Ignore Some Data
                if (dataReader.ReadData(out m_jdwpVMProps.Description) &&
                    dataReader.SkipData(4) &&
                    dataReader.SkipData(4) &&
                    dataReader.ReadData(out m_jdwpVMProps.Version) &&
                    dataReader.ReadData(out m_jdwpVMProps.Name))
                {
                    bRetVal = true;
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Reads seven capability flags in reply order; any later bytes in the reply are left
        /// unread. As with the other queries, flags read before a failed read stay set.
        /// </summary>
        internal bool GetVMCapabilities()
        {
            bool bRetVal = false;

            // Create Command
            JDWPCommand cmdCapabilities = new JDWPCommand(JDWPCommand.CommandSet.VIRTUALMACHINE,
                (byte)VMCmdSet.CAPABILITIES);

            // Execute Command
            JDWPReply replyCapabilities;
            if (ExecuteCommand(cmdCapabilities, out replyCapabilities))
            {
                JDWPMessageReader dataReader = replyCapabilities.DataReader;
                if (dataReader.ReadData(out m_jdwpVMProps.CanWatchFieldModification) &&
                    dataReader.ReadData(out m_jdwpVMProps.CanWatchFieldAccess) &&
                    dataReader.ReadData(out m_jdwpVMProps.CanGetBytecodes) && 
                    dataReader.ReadData(out m_jdwpVMProps.CanGetSyntheticAttribute) &&
                    dataReader.ReadData(out m_jdwpVMProps.CanGetOwnedMonitorInfo) &&
                    dataReader.ReadData(out m_jdwpVMProps.CanGetCurrentContendedMonitor) &&
                    dataReader.ReadData(out m_jdwpVMProps.CanGetMonitorInfo))
                {
                    bRetVal = true;
                }
            }

            return bRetVal;
        }
        
        /// <summary>
        /// Splits a raw reply packet into its 11-byte header (4-byte length, 4-byte id, 1-byte
        /// flags, 2-byte error code) and its payload. The results of the header reads are not
        /// checked.
        /// </summary>
        internal void AddToReplyQueue(byte[] packetBytes)
        {
            JDWPMessageReader reader = new JDWPMessageReader(packetBytes);
            int length, id;
            short errorCode;
            byte flags;

            reader.ReadData(out length);
            reader.ReadData(out id);
            reader.ReadData(out flags);
            reader.ReadData(out errorCode);

            // Using the smaller of the declared length and the buffer size keeps the copy inside
            // the buffer. Example: a length of 20 in a 20-byte packet gives 9 payload bytes copied
            // from offset 11; a length of 11 or less gives no payload, and data stays null.
            int dataLength = Math.Min(length, packetBytes.Length) - 11; // 11 byte of Header
            byte[] data = null;
            if (dataLength > 0)
            {
                data = new byte[dataLength];
                Array.Copy(packetBytes, 11, data, 0, dataLength);
            }

            JDWPReply reply = new JDWPReply(id, errorCode, data);
            // Releases the ExecuteCommand call blocked in Take.
            m_jdwpRepliesQueue.Add(reply);
        }

        internal void AddToEventQueue(byte[] packetBytes)
        {
            // Breakpoint events are held here so they can be flagged after the whole packet has
            // been read.
            List<JDWPBreakpointEvent> lstBreakpoints = new List<JDWPBreakpointEvent>();
            
            // Set by a SINGLE_STEP or METHOD_ENTRY event anywhere in the packet, whether it comes
            // before or after the breakpoint.
            bool bHasStepInto = false;

            JDWPMessageReader reader = new JDWPMessageReader(packetBytes);

            // Skip Header
            reader.SkipData(11); // 11 byte of Header

            // Event Composite Command Set
            byte eventCommandSet;
            // One byte after the packet header is read and not used; the event count follows it.
            reader.ReadData(out eventCommandSet);
            
            // Read Number of Events
            int numberOfEvents;
            reader.ReadData(out numberOfEvents);
            // Runs once per declared event. RetrieveInfo reads each event's own fields from the
            // same reader, so events are parsed in packet order.
            while (numberOfEvents-- > 0)
            {
                // Read EventKind
                byte intEventKind;
                reader.ReadData(out intEventKind);

                JDWPEvent evt = null;

                JDWPEventKind eventKind = (JDWPEventKind)intEventKind;
                // Kinds without a case, and FRMAE_POP and USER_DEFINED, leave evt null, so nothing
                // is queued for them.
                switch (eventKind)
                {
                    case JDWPEventKind.SINGLE_STEP:
                        evt = (JDWPEvent)new JDWPStepEvent(this);
                        bHasStepInto = true;
                        break;
                    case JDWPEventKind.BREAKPOINT:
                        evt = (JDWPEvent)new JDWPBreakpointEvent(this);
                        break;
                    case JDWPEventKind.VM_INIT:
                        evt = (JDWPEvent)new JDWPVMStartEvent(this);
                        break;
                    case JDWPEventKind.THREAD_START:
                        evt = (JDWPEvent)new JDWPThreadStartEvent(this);
                        break;
                    case JDWPEventKind.THREAD_END:
                        evt = (JDWPEvent)new JDWPThreadDeathEvent(this);
                        break;
                    case JDWPEventKind.FRMAE_POP:
                        break;
                    case JDWPEventKind.EXCEPTION:
                        evt = (JDWPEvent)new JDWPExceptionEvent(this);
                        break;
                    case JDWPEventKind.USER_DEFINED:
                        break;
                    case JDWPEventKind.METHOD_ENTRY:
                        evt = (JDWPEvent)new JDWPMethodEntryEvent(this);
                        bHasStepInto = true;
                        break;
                    case JDWPEventKind.METHOD_EXIT:
                        evt = (JDWPEvent)new JDWPMethodExitEvent(this);
                        break;
                    case JDWPEventKind.VM_DEATH:
                        evt = (JDWPEvent)new JDWPVMDeathEvent(this);
                        break;
                    case JDWPEventKind.VM_DISCONNECTED:
                        evt = (JDWPEvent)new JDWPVMDisconnectedEvent(this);
                        break;
                    case JDWPEventKind.CLASS_PREPARE:
                        evt = (JDWPEvent)new JDWPClassPrepareEvent(this);
                        break;
                    case JDWPEventKind.CLASS_UNLOAD:
                        evt = (JDWPEvent)new JDWPClassUnloadEvent(this);
                        break;
                    case JDWPEventKind.FIELD_ACCESS:
                        evt = (JDWPEvent)new JDWPFieldAccessEvent(this);
                        break;
                    case JDWPEventKind.FIELD_MODIFICATION:
                        evt = (JDWPEvent)new JDWPFieldModificationEvent(this);
                        break;
                }

                // An event whose RetrieveInfo returns false is dropped instead of queued.
                if ((evt != null) && evt.RetrieveInfo(ref reader))
                {
                    // Non-breakpoint events are queued at once, in packet order; breakpoints wait
                    // for the loop below.
                    if (intEventKind == (int)JDWPEventKind.BREAKPOINT)
                    {
                        lstBreakpoints.Add((JDWPBreakpointEvent)evt);
                    }
                    else
                    {
                        m_jdwpEventsQueue.Add(evt);
                    }
                }
            }

            // Check is there had been StepInto Request
            foreach (JDWPBreakpointEvent breakpoint in lstBreakpoints)
            {
                // Every breakpoint in a packet gets the same flag. Example: a packet holding
                // BREAKPOINT then SINGLE_STEP queues the step event first, then the breakpoint
                // with IsWithStepEvent set to true.
                breakpoint.IsWithStepEvent = bHasStepInto;
                m_jdwpEventsQueue.Add(breakpoint);
            }
        }

        /// <summary>
        /// Queues a death event built without reading any packet data.
        /// </summary>
        internal void AddVMDeathToEventQueue()
        {
            m_jdwpEventsQueue.Add(new JDWPVMDeathEvent(this));
        }
        
        /// <summary>
        /// Suspends the whole VM with a payload-free command; returns true only if the reply
        /// carries error code zero.
        /// </summary>
        internal bool Suspend()
        {
            // Create Command
            JDWPCommand cmd = new JDWPCommand(JDWPCommand.CommandSet.VIRTUALMACHINE,
                (byte)VMCmdSet.SUSPEND);

            // Execute Command
            return ExecuteCommand(cmd);
        }

        /// <summary>
        /// Counterpart of Suspend, with the same success rule.
        /// </summary>
        internal bool Resume()
        {
            // Create Command
            JDWPCommand cmd = new JDWPCommand(JDWPCommand.CommandSet.VIRTUALMACHINE,
                (byte)VMCmdSet.RESUME);

            // Execute Command
            return ExecuteCommand(cmd);
        }

        /// <summary>
        /// Checks the ID cache first. On a miss, INTEGERTYPE and OPAQUETYPE are resolved as
        /// reference types and every other enum value goes through GetPlsqlTypeFromID. Both helpers
        /// check the cache again and add new types to it, so a later call with an equal ID is
        /// served from the map.
        /// </summary>
        internal bool GetTypeFromID(JDWPTypeEnum typeEnum, JDWPTypeTag typeTag, byte[] typeID, out JDWPType type)
        {
            type = null;

            bool bRetVal = m_mapTypeIDtoType.TryGetValue(typeID, out type);

            if (!bRetVal)
            {
                if (typeEnum == JDWPTypeEnum.INTEGERTYPE || typeEnum == JDWPTypeEnum.OPAQUETYPE)
                {
                    JDWPRefType refType;
                    // typeEnum is not passed on here; only typeTag decides between the class and
                    // array factories.
                    if (GetRefTypeFromID(typeTag, typeID, out refType))
                    {
                        type = refType;
                        bRetVal = true;
                    }
                }
                else
                {
                    JDWPPlsqlType plsqlType;
                    if (GetPlsqlTypeFromID(typeEnum, typeTag, typeID, out plsqlType))
                    {
                        type = plsqlType;
                        bRetVal = true;
                    }
                }
            }

            return bRetVal;
        }

        internal bool GetRefTypeFromID(JDWPTypeTag typeTag, byte[] refTypeID, out JDWPRefType refType)
        {
            refType = null;

            // First Check in Map
            JDWPType type;
            bool bRetVal = m_mapTypeIDtoType.TryGetValue(refTypeID, out type);
            if (bRetVal)
            {
                refType = type as JDWPRefType;
            }
            else
            {
                // Only the CLASS and ARRAY tags have a factory. Any other tag returns false and
                // caches nothing.
                switch (typeTag)
                {
                    case JDWPTypeTag.CLASS:
                        JDWPRefClassType refClassType;
                        if (JDWPRefClassType.Create(this, refTypeID, out refClassType))
                        {
                            refType = refClassType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeTag.ARRAY:
                        JDWPRefArrayType refArrayType;
                        if (JDWPRefArrayType.Create(this, refTypeID, out refArrayType))
                        {
                            refType = refArrayType;
                            bRetVal = true;
                        }
                        break;
                }

                if (bRetVal)
                {
                    // Each new type is entered in both maps so RemoveType, keyed by either ID or
                    // signature, can clear both. A signature already present is overwritten, so
                    // the signature map keeps only the latest type for it while the ID map keeps
                    // every ID.
                    m_mapTypeIDtoType[refTypeID] = refType;
                    m_mapSignaturetoType[refType.Signature] = refType; 
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Builds the type straight from a signature and status the caller already has, without a
        /// factory, so CLASS and ARRAY always succeed on a miss. On a cache hit, the given
        /// signature and status are ignored.
        /// </summary>
        internal bool GetRefTypeFromID(JDWPTypeTag typeTag, byte[] refTypeID, string signature, JDWPClassStatus status, out JDWPRefType refType)
        {
            refType = null;

            // First Check in Map
            JDWPType type;
            bool bRetVal = m_mapTypeIDtoType.TryGetValue(refTypeID, out type);
            if (bRetVal)
            {
                refType = type as JDWPRefType;
            }
            else
            {
                switch (typeTag)
                {
                    case JDWPTypeTag.CLASS:
                        refType = new JDWPRefClassType(this, refTypeID, signature, status);
                        bRetVal = true;
                        break;
                    case JDWPTypeTag.ARRAY:
                        refType = new JDWPRefArrayType(this, refTypeID, signature, status);
                        bRetVal = true;
                        break;
                }

                if (bRetVal)
                {
                    m_mapTypeIDtoType[refTypeID] = refType;
                    m_mapSignaturetoType[refType.Signature] = refType;
                }
            }

            return bRetVal;
        }

        internal bool GetPlsqlTypeFromID(JDWPTypeEnum typeEnum, JDWPTypeTag typeTag, byte[] typeID, out JDWPPlsqlType plsqlType)
        {
            plsqlType = null;

            // First Check in Map
            JDWPType type;
            bool bRetVal = m_mapTypeIDtoType.TryGetValue(typeID, out type);
            if (bRetVal)
            {
                plsqlType = type as JDWPPlsqlType;
            }
            else
            {
                // Each supported enum value has its own factory, all called with PREPARED status
                // and the given tag. An enum value without a case, or a factory that fails,
                // returns false and caches nothing.
                switch (typeEnum)
                {
                    case JDWPTypeEnum.NUMBER:
                        JDWPPlsqlNumberType pcNumberType;
                        if (JDWPPlsqlNumberType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcNumberType))
                        {
                            plsqlType = pcNumberType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.VARCHAR2:
                        JDWPPlsqlVarchar2Type pcVarchar2Type;
                        if (JDWPPlsqlVarchar2Type.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcVarchar2Type))
                        {
                            plsqlType = pcVarchar2Type;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.NVARCHAR2:
                        JDWPPlsqlNVarchar2Type pcNVarchar2Type;
                        if (JDWPPlsqlNVarchar2Type.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcNVarchar2Type))
                        {
                            plsqlType = pcNVarchar2Type;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.CHAR:
                        JDWPPlsqlCharType pcCharType;
                        if (JDWPPlsqlCharType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcCharType))
                        {
                            plsqlType = pcCharType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.NCHAR:
                        JDWPPlsqlNCharType pcNCharType;
                        if (JDWPPlsqlNCharType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcNCharType))
                        {
                            plsqlType = pcNCharType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.BOOLEAN:
                        JDWPPlsqlBooleanType pcBooleanType;
                        if (JDWPPlsqlBooleanType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcBooleanType))
                        {
                            plsqlType = pcBooleanType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.FLOAT:
                        JDWPPlsqlFloatType pcFloatType;
                        if (JDWPPlsqlFloatType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcFloatType))
                        {
                            plsqlType = pcFloatType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.BINARY_FLOAT:
                        JDWPPlsqlBinaryFloatType pcBinaryFloatType;
                        if (JDWPPlsqlBinaryFloatType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcBinaryFloatType))
                        {
                            plsqlType = pcBinaryFloatType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.BINARY_DOUBLE:
                        JDWPPlsqlBinaryDoubleType pcBinaryDoubleType;
                        if (JDWPPlsqlBinaryDoubleType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcBinaryDoubleType))
                        {
                            plsqlType = pcBinaryDoubleType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.ROWID:
                        JDWPPlsqlRowidType pcRowidType;
                        if (JDWPPlsqlRowidType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcRowidType))
                        {
                            plsqlType = pcRowidType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.UROWID:
                        JDWPPlsqlURowidType pcURowidType;
                        if (JDWPPlsqlURowidType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcURowidType))
                        {
                            plsqlType = pcURowidType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.PLSINTEGER:
                        JDWPPlsqlPlsIntegerType pcPlsIntegerType;
                        if (JDWPPlsqlPlsIntegerType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcPlsIntegerType))
                        {
                            plsqlType = pcPlsIntegerType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.TIMESTAMP:
                        JDWPPlsqlTimeStampType pcTimeStampType;
                        if (JDWPPlsqlTimeStampType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcTimeStampType))
                        {
                            plsqlType = pcTimeStampType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.TIMESTAMPTZ:
                        JDWPPlsqlTimeStampTZType pcTimeStampTZType;
                        if (JDWPPlsqlTimeStampTZType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcTimeStampTZType))
                        {
                            plsqlType = pcTimeStampTZType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.TIMESTAMPLTZ:
                        JDWPPlsqlTimeStampLTZType pcTimeStampLTZType;
                        if (JDWPPlsqlTimeStampLTZType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcTimeStampLTZType))
                        {
                            plsqlType = pcTimeStampLTZType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.INTERVALYM:
                        JDWPPlsqlIntervalYMType pcIntervalYMType;
                        if (JDWPPlsqlIntervalYMType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcIntervalYMType))
                        {
                            plsqlType = pcIntervalYMType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.INTERVALDS:
                        JDWPPlsqlIntervalDSType pcIntervalDSType;
                        if (JDWPPlsqlIntervalDSType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcIntervalDSType))
                        {
                            plsqlType = pcIntervalDSType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.DATE:
                        JDWPPlsqlDateType pcDateType;
                        if (JDWPPlsqlDateType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcDateType))
                        {
                            plsqlType = pcDateType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.MLSLABEL:
                        JDWPPlsqlMLSLabelType pcMLSLabelType;
                        if (JDWPPlsqlMLSLabelType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcMLSLabelType))
                        {
                            plsqlType = pcMLSLabelType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.RAW:
                        JDWPPlsqlRawType pcRawType;
                        if (JDWPPlsqlRawType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcRawType))
                        {
                            plsqlType = pcRawType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.LONG:
                        JDWPPlsqlLongType pcLongType;
                        if (JDWPPlsqlLongType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcLongType))
                        {
                            plsqlType = pcLongType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.LONGRAW:
                        JDWPPlsqlLongRawType pcLongRawType;
                        if (JDWPPlsqlLongRawType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcLongRawType))
                        {
                            plsqlType = pcLongRawType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.BLOB:
                        JDWPPlsqlBlobType pcBlobType;
                        if (JDWPPlsqlBlobType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcBlobType))
                        {
                            plsqlType = pcBlobType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.CLOB:
                        JDWPPlsqlClobType pcClobType;
                        if (JDWPPlsqlClobType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcClobType))
                        {
                            plsqlType = pcClobType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.NCLOB:
                        JDWPPlsqlNClobType pcNClobType;
                        if (JDWPPlsqlNClobType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcNClobType))
                        {
                            plsqlType = pcNClobType;
                            bRetVal = true;
                        }
                        break;
                    case JDWPTypeEnum.BFILE:
                        JDWPPlsqlBFileType pcBFileType;
                        if (JDWPPlsqlBFileType.Create(this, typeTag, typeID, JDWPClassStatus.PREPARED, out pcBFileType))
                        {
                            plsqlType = pcBFileType;
                            bRetVal = true;
                        }
                        break;
                }

                if (bRetVal)
                {
                    // Same two-map rule as the reference-type lookups.
                    m_mapTypeIDtoType[typeID] = plsqlType;
                    m_mapSignaturetoType[plsqlType.Signature] = plsqlType;
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Asks the VM for classes matching the signature and uses only the first match; later
        /// entries in the reply are not read. Zero matches, or a failed read of the tag or ID,
        /// returns false with type null.
        /// </summary>
        internal bool GetTypeFromSignature(string signature, out JDWPType type)
        {
            bool bRetVal = false;
            type = null;

            // Create Command
            JDWPCommand cmdClassBySignature = new JDWPCommand(JDWPCommand.CommandSet.VIRTUALMACHINE,
                (byte)VMCmdSet.CLASSESBYSIGNATURE);

            JDWPMessageWriter writer = cmdClassBySignature.DataWriter;
            writer.WriteData(signature);

            // Execute Command
            JDWPReply replyClassBySignature;
            if (ExecuteCommand(cmdClassBySignature, out replyClassBySignature))
            {
                JDWPMessageReader dataReader = replyClassBySignature.DataReader;

                // Read Number of Types
                int numberOfTypes = 0;
                dataReader.ReadData(out numberOfTypes);
                if (numberOfTypes > 0)
                {
                    // Read Types
                    JDWPTypeTag typeTag; byte[] typeID = null;
                    // The ID length comes from RefTypIDSize, so GetVMIDSizes must have succeeded
                    // first.
                    if (dataReader.ReadData(out typeTag) && dataReader.ReadData(out typeID, m_jdwpVMProps.RefTypIDSize))
                    {
                        // Get Type from TypeID
                        JDWPTypeEnum plsqlTypeEnum = JDWPUtils.GetPLSQLTypeEnum(signature);
                        // The type enum is taken from the signature text by JDWPUtils, and
                        // GetTypeFromID uses it to choose between the reference-type and Plsql
                        // factories.
                        bRetVal = GetTypeFromID(plsqlTypeEnum, typeTag, typeID, out type);
                    }
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Unlike GetTypeFromSignature, this resolves every match, always as a reference type. If
        /// the command fails the list stays null; if any entry fails it is emptied and false is
        /// returned, so callers never get a partial list. Zero matches returns true with an empty
        /// list.
        /// </summary>
        internal bool GetClassesFromSignature(string signature, out List<JDWPRefType> lstRefType)
        {
            bool bRetVal = false;            
            lstRefType = null;

            // Create Command
            JDWPCommand cmdClassBySignature = new JDWPCommand(JDWPCommand.CommandSet.VIRTUALMACHINE,
                (byte)VMCmdSet.CLASSESBYSIGNATURE);

            JDWPMessageWriter writer = cmdClassBySignature.DataWriter;
            writer.WriteData(signature);

            // Execute Command
            JDWPReply replyClassBySignature;
            if (ExecuteCommand(cmdClassBySignature, out replyClassBySignature))
            {
                JDWPMessageReader dataReader = replyClassBySignature.DataReader;

                // Read Number of Types
                int numberOfTypes = 0;
                dataReader.ReadData(out numberOfTypes);
                JDWPTypeTag typeTag;
                byte[] typeID = null;
                lstRefType = new List<JDWPRefType>();
                JDWPClassStatus classStatus;

                bRetVal = true;

                // Read Types
                for (int i = 0; i < numberOfTypes; i++)
                {                    
                    // Each entry holds a tag, an ID and a class status. The status is read to
                    // reach the next entry but is not passed to GetRefTypeFromID.
                    if (!dataReader.ReadData(out typeTag) ||
                        !dataReader.ReadData(out typeID, m_jdwpVMProps.RefTypIDSize) ||
                        !dataReader.ReadData(out classStatus))
                    {
                        bRetVal = false;
                        lstRefType.Clear();
                        break;
                    }

                    // Create Type
                    JDWPRefType refType;
                    // Resolution goes through the cache, so a class seen before is reused rather
                    // than created again.
                    if (!GetRefTypeFromID(typeTag, typeID, out refType))
                    {
                        bRetVal = false;
                        lstRefType.Clear();
                        break;
                    }

                    lstRefType.Add(refType);
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Finds the type's ID through the signature map so both entries are removed together; an
        /// unknown signature changes nothing.
        /// </summary>
        internal void RemoveType(string signature)
        {
            // Remove Type from Maps
            JDWPType type;            
            if (m_mapSignaturetoType.TryGetValue(signature, out type))
            {
                m_mapSignaturetoType.Remove(signature);
                m_mapTypeIDtoType.Remove(type.ID);
            }
        }

        /// <summary>
        /// Mirror of the signature overload, keyed by ID bytes compared by content.
        /// </summary>
        internal void RemoveType(byte[] typeID)
        {
            // Remove Type from Maps
            JDWPType type;
            if (m_mapTypeIDtoType.TryGetValue(typeID, out type))
            {
                m_mapTypeIDtoType.Remove(typeID);
                m_mapSignaturetoType.Remove(type.Signature);
            }
        }

        /// <summary>
        /// Sends the text to the VM and wraps the returned object ID, ObjectIDSize bytes long, in a
        /// JDWPRefStringValue; on failure strRef stays null.
        /// </summary>
        internal bool CreateStringValue(string strValue, out JDWPRefStringValue strRef)
        {
            bool bRetVal = false;

            strRef = null;

            // Create Command
            JDWPCommand cmdCreateString = new JDWPCommand(
                JDWPCommand.CommandSet.VIRTUALMACHINE,
                (byte)VMCmdSet.CREATESTRING);

            JDWPMessageWriter writer = cmdCreateString.DataWriter;
            writer.WriteData(strValue);

            // Execute Command
            JDWPReply replyCreateString;
            if (ExecuteCommand(cmdCreateString, out replyCreateString))
            {
                byte[] strID;

                JDWPMessageReader dataReader = replyCreateString.DataReader;
                if (dataReader.ReadData(out strID, VMProperties.ObjectIDSize))
                {
                    // Success
                    strRef = new JDWPRefStringValue(this, strID);
                    bRetVal = true;
                }
            }

            return bRetVal;
        }

        internal bool GetSource(string strSignature, out string strSource)
        {
            bool bRetVal = false;
            strSource = string.Empty;

            // Get Class Ref from Signature
            List<JDWPRefType> lstRefType;
            // Only the first matching class is used. The Count check is needed because
            // GetClassesFromSignature returns true with an empty list when nothing matches; on any
            // failure strSource stays the empty string.
            if (GetClassesFromSignature(strSignature, out lstRefType))
            {
                // One unique class is expected
                if (lstRefType.Count > 0)
                {
                    JDWPRefType refClassType = lstRefType[0];

                    // SourceCode is read only after InitSourceCode succeeds.
                    if (refClassType.InitSourceCode())
                    {
                        // Have Source Code
                        strSource = refClassType.SourceCode;
                        bRetVal = true;
                    }
                }
            }

            return bRetVal;
        }

        // Compares type IDs by content so that IDs read from different packets match
        private sealed class ByteArrayComparer : IEqualityComparer<byte[]>
        {
            /// <summary>
            /// Two nulls are equal, and one null never equals an array. Otherwise arrays match only
            /// with the same length and the same bytes in order.
            /// </summary>
            public bool Equals(byte[] x, byte[] y)
            {
                if (x == null || y == null)
                    return x == y;
                return x.SequenceEqual(y);
            }

            public int GetHashCode(byte[] obj)
            {
                // Folds each byte into a running value starting at 17, so equal contents give
                // equal hashes, as Equals requires. Example: {1, 2} gives 17*31+1 = 528, then
                // 528*31+2 = 16370. Long IDs simply wrap, since arithmetic is unchecked by
                // default.
                int hash = 17;
                if (obj != null)
                {
                    foreach (byte b in obj)
                        hash = hash * 31 + b;
                }
                return hash;
            }
        }
    }
}
