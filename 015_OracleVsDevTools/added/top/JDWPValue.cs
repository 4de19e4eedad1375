/*
 * Wraps objects and threads of a JDWP target so the debugger can read them. Value classes keep a
 * tag, an object ID and a type kind, and send ObjectReference, StringReference and ArrayReference
 * commands through the shared JDWPVirtualMachine. That machine's ExecuteCommand does each round
 * trip, and its VMProperties give the ID sizes needed to read replies. CreateObjectValue is the
 * factory that picks a value class, first by tag and then by type kind. JDWPThread sends
 * ThreadReference commands for one thread ID and turns a Frames reply into stack frames. Every
 * call reports success as a bool and leaves its out values at simple defaults when it fails.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// A value held on the server: its tag, its object ID and the kind of its type. PL/SQL values
    /// and reference values derive from it; CreateObjectValue makes the one a tag and kind call for.
    /// </summary>
    internal abstract class JDWPValue
    {
        /// <summary>
        /// Every command of this value runs through this machine, which also gives the ID sizes
        /// used to parse replies.
        /// </summary>
        internal JDWPVirtualMachine m_virtualMachine;
        protected JDWPTag m_tag;
        /// <summary>
        /// The object ID bytes as the server sent them, written unchanged into each command as the
        /// object argument.
        /// </summary>
        protected byte[] m_id;
        protected JDWPTypeEnum m_typeEnum;
        /// <summary>
        /// Set only by the constructor here; it tells PL/SQL-kind values from plain references.
        /// </summary>
        protected bool m_bPlsqlValue;

        internal JDWPValue(JDWPVirtualMachine virtualMachine, JDWPTag tag, byte[] id, JDWPTypeEnum typeEnum, bool bPlsqlValue)
        {
            m_virtualMachine = virtualMachine;
            m_tag = tag;
            m_id = id;
            m_typeEnum = typeEnum;
            m_bPlsqlValue = bPlsqlValue;
        }

        internal JDWPTag Tag { get { return m_tag; } }
        internal byte[] ID { get { return m_id; } }
        internal JDWPTypeEnum TypeEnum { get { return m_typeEnum; } }
        internal bool IsPlsqlValue { get { return m_bPlsqlValue; } }

        /// <summary>
        /// Subclasses render and parse the value as text; the bool tells whether the server
        /// exchange succeeded.
        /// </summary>
        internal abstract bool GetValue(out string strValue);
        internal abstract bool SetValue(string strValue);
        internal abstract bool GetTypeName(out string strTypeName);

        /// <summary>
        /// Asks the server for the runtime type of the object (ObjectReference ReferenceType) and
        /// resolves it through the virtual machine's type cache.
        /// </summary>
        internal bool GetJDWPType(out JDWPType type)
        {
            bool bRet = false;
            type = null;

            // The ID is the only argument. The reply carries a type tag followed by a reference
            // type ID of RefTypIDSize bytes, and both must parse before the cache lookup;
            // otherwise type stays null and false is returned.
            JDWPCommand cmd = new JDWPCommand(JDWPCommand.CommandSet.OBJECTREFERENCE,
                ObjRefCmdSet.REFERENCETYPE);
            cmd.DataWriter.WriteData(m_id);

            JDWPReply reply;
            if (m_virtualMachine.ExecuteCommand(cmd, out reply))
            {
                JDWPMessageReader reader = reply.DataReader;
                JDWPTypeTag typeTag;
                byte[] typeID;
                if (reader.ReadData(out typeTag) &&
                    reader.ReadData(out typeID, m_virtualMachine.VMProperties.RefTypIDSize))
                {
                    // The cache resolves the tag and ID together with this value's type kind, and
                    // its result becomes this method's result.
                    bRet = m_virtualMachine.GetTypeFromID(m_typeEnum, typeTag, typeID, out type);
                }
            }

            return bRet;
        }

        /// <summary>
        /// Makes the value object for a tagged object ID: strings and arrays by their tag, the
        /// built-in PL/SQL kinds by their type kind, everything else as a plain reference.
        /// </summary>
        internal static bool CreateObjectValue(JDWPVirtualMachine virtualMachine, JDWPTag tag, byte[] id,
            JDWPTypeEnum typeEnum, out JDWPValue value)
        {
            value = null;

            // Without an ID there is no object to wrap, so value stays null and the caller gets
            // false.
            if (id == null)
            {
                return false;
            }

            // The tag takes precedence over the type kind. A STRING or ARRAY tag returns here
            // whatever typeEnum is, so a string whose kind is VARCHAR2 still becomes a
            // JDWPRefStringValue.
            switch (tag)
            {
                case JDWPTag.STRING:
                    value = new JDWPRefStringValue(virtualMachine, id);
                    return true;
                case JDWPTag.ARRAY:
                    value = new JDWPRefArrayValue(virtualMachine, id, typeEnum);
                    return true;
            }

            // Only the listed built-in kinds get their own class. Any other kind, REFERENCE
            // included, becomes a JDWPRefValue that keeps the original tag and kind. Nothing in
            // this switch fails, so a non-null ID always yields true.
            switch (typeEnum)
            {
                case JDWPTypeEnum.NUMBER: value = new JDWPPlsqlNumberValue(virtualMachine, id); break;
                case JDWPTypeEnum.VARCHAR2: value = new JDWPPlsqlVarchar2Value(virtualMachine, id); break;
                case JDWPTypeEnum.NVARCHAR2: value = new JDWPPlsqlNVarchar2Value(virtualMachine, id); break;
                case JDWPTypeEnum.CHAR: value = new JDWPPlsqlCharValue(virtualMachine, id); break;
                case JDWPTypeEnum.NCHAR: value = new JDWPPlsqlNCharValue(virtualMachine, id); break;
                case JDWPTypeEnum.BOOLEAN: value = new JDWPPlsqlBooleanValue(virtualMachine, id); break;
                case JDWPTypeEnum.FLOAT: value = new JDWPPlsqlFloatValue(virtualMachine, id); break;
                case JDWPTypeEnum.BINARY_FLOAT: value = new JDWPPlsqlBinaryFloatValue(virtualMachine, id); break;
                case JDWPTypeEnum.BINARY_DOUBLE: value = new JDWPPlsqlBinaryDoubleValue(virtualMachine, id); break;
                case JDWPTypeEnum.ROWID: value = new JDWPPlsqlRowidValue(virtualMachine, id); break;
                case JDWPTypeEnum.UROWID: value = new JDWPPlsqlURowidValue(virtualMachine, id); break;
                case JDWPTypeEnum.PLSINTEGER: value = new JDWPPlsqlPlsIntegerValue(virtualMachine, id); break;
                case JDWPTypeEnum.TIMESTAMP: value = new JDWPPlsqlTimeStampValue(virtualMachine, id); break;
                case JDWPTypeEnum.TIMESTAMPTZ: value = new JDWPPlsqlTimeStampTZValue(virtualMachine, id); break;
                case JDWPTypeEnum.TIMESTAMPLTZ: value = new JDWPPlsqlTimeStampLTZValue(virtualMachine, id); break;
                case JDWPTypeEnum.INTERVALYM: value = new JDWPPlsqlIntervalYMValue(virtualMachine, id); break;
                case JDWPTypeEnum.INTERVALDS: value = new JDWPPlsqlIntervalDSValue(virtualMachine, id); break;
                case JDWPTypeEnum.MLSLABEL: value = new JDWPPlsqlMLSLabelValue(virtualMachine, id); break;
                case JDWPTypeEnum.RAW: value = new JDWPPlsqlRawValue(virtualMachine, id); break;
                case JDWPTypeEnum.LONG: value = new JDWPPlsqlLongValue(virtualMachine, id); break;
                case JDWPTypeEnum.LONGRAW: value = new JDWPPlsqlLongRawValue(virtualMachine, id); break;
                case JDWPTypeEnum.BFILE: value = new JDWPPlsqlBFileValue(virtualMachine, id); break;
                case JDWPTypeEnum.NCLOB: value = new JDWPPlsqlNClobValue(virtualMachine, id); break;
                default: value = new JDWPRefValue(virtualMachine, tag, typeEnum, id); break;
            }

            return true;
        }
    }

    /// <summary>
    /// A string object on the server; its text is read with StringReference Value.
    /// </summary>
    internal class JDWPRefStringValue : JDWPRefValue
    {
        /// <summary>
        /// Always tagged STRING with kind REFERENCE, whatever kind the factory was given.
        /// </summary>
        internal JDWPRefStringValue(JDWPVirtualMachine virtualMachine, byte[] id)
            : base(virtualMachine, JDWPTag.STRING, JDWPTypeEnum.REFERENCE, id)
        { }

        internal override bool GetValue(out string strValue)
        {
            bool bRet = false;
            // On failure strValue is the empty string, not null; on success it holds what ReadData
            // produced from the reply.
            strValue = string.Empty;

            JDWPCommand cmd = new JDWPCommand(JDWPCommand.CommandSet.STRINGREFERENCE,
                StrRefCmdSet.VALUE);
            cmd.DataWriter.WriteData(m_id);

            JDWPReply reply;
            if (m_virtualMachine.ExecuteCommand(cmd, out reply))
            {
                bRet = reply.DataReader.ReadData(out strValue);
            }

            return bRet;
        }
    }

    /// <summary>
    /// An array object on the server (the "_values" of collections): its length and elements.
    /// </summary>
    internal class JDWPRefArrayValue : JDWPRefValue
    {
        /// <summary>
        /// Unlike strings, an array keeps the type kind it was created with.
        /// </summary>
        internal JDWPRefArrayValue(JDWPVirtualMachine virtualMachine, byte[] id, JDWPTypeEnum typeEnum)
            : base(virtualMachine, JDWPTag.ARRAY, typeEnum, id)
        { }

        internal bool GetLegth(out int nLength)
        {
            // nLength stays 0 on failure, so a 0 means an empty array only when the call returned
            // true.
            nLength = 0;

            JDWPCommand cmd = new JDWPCommand(JDWPCommand.CommandSet.ARRAYREFERENCE,
                ArrRefCmdSet.LENGTH);
            cmd.DataWriter.WriteData(m_id);

            JDWPReply reply;
            return m_virtualMachine.ExecuteCommand(cmd, out reply) && reply.DataReader.ReadData(out nLength);
        }

        /// <summary>
        /// Reads all elements (ArrayReference GetValues). Elements of a collection are objects, each
        /// sent with its own tag; a PL/SQL array holds them as plain references too.
        /// </summary>
        internal bool GetValues(bool bForPlsqlArray, out List<JDWPValue> lstValues)
        {
            bool bRet = false;
            lstValues = null;

            int nLength;
            // The length comes first because GetValues needs an explicit first index and count; if
            // it fails, no GetValues command is sent and lstValues stays null.
            if (!GetLegth(out nLength))
            {
                return false;
            }

            JDWPCommand cmd = new JDWPCommand(JDWPCommand.CommandSet.ARRAYREFERENCE,
                ArrRefCmdSet.GETVALUES);
            JDWPMessageWriter writer = cmd.DataWriter;
            writer.WriteData(m_id);
            // First index 0 and count nLength read the whole array in one reply; a length of 5
            // asks for elements 0 to 4.
            writer.WriteData(0);
            writer.WriteData(nLength);

            JDWPReply reply;
            if (m_virtualMachine.ExecuteCommand(cmd, out reply))
            {
                JDWPMessageReader reader = reply.DataReader;
                JDWPTag arrayTag;
                int nValues;
                // The reply opens with the array's tag and the element count. For object arrays
                // each element then carries its own tag, which is why a tag and an ObjectIDSize ID
                // are read for every element.
                if (reader.ReadData(out arrayTag) && reader.ReadData(out nValues))
                {
                    lstValues = new List<JDWPValue>();
                    bRet = true;
                    // The count from the reply, not nLength, drives this loop.
                    for (int i = 0; i < nValues; i++)
                    {
                        JDWPTag tag;
                        byte[] id;
                        if (!reader.ReadData(out tag) ||
                            !reader.ReadData(out id, m_virtualMachine.VMProperties.ObjectIDSize))
                        {
                            // A short or malformed element empties the list and returns false, so
                            // a half-read array is never returned; lstValues is then an empty
                            // list, not null.
                            lstValues.Clear();
                            bRet = false;
                            break;
                        }
                        // Every element becomes a plain JDWPRefValue of kind REFERENCE with its
                        // own tag, not a class picked by CreateObjectValue.
                        lstValues.Add(new JDWPRefValue(m_virtualMachine, tag, JDWPTypeEnum.REFERENCE, id));
                    }
                }
            }

            return bRet;
        }
    }

    /// <summary>
    /// A thread of the target (ThreadReference commands). The debugger creates it before the
    /// target has started and sets its ID once VM start names it.
    /// </summary>
    internal class JDWPThread
    {
        private JDWPVirtualMachine m_virtualMachine;
        /// <summary>
        /// Written first into every ThreadReference command. It can be replaced through ID, and
        /// only commands built after that carry the new value.
        /// </summary>
        private byte[] m_id;

        internal JDWPThread(JDWPVirtualMachine virtualMachine, byte[] threadID)
        {
            m_virtualMachine = virtualMachine;
            m_id = threadID;
        }

        internal byte[] ID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        /// <summary>
        /// Returns a ThreadReference command that already holds the thread ID, so callers only
        /// append the arguments that follow it.
        /// </summary>
        private JDWPCommand NewCommand(byte command)
        {
            JDWPCommand cmd = new JDWPCommand(JDWPCommand.CommandSet.THREADREFERENCE, command);
            cmd.DataWriter.WriteData(m_id);
            return cmd;
        }

        internal bool Suspend()
        {
            // Only the outcome of the round trip is reported; no reply data is read.
            return m_virtualMachine.ExecuteCommand(NewCommand(ThreadRefCmdSet.SUSPEND));
        }

        internal bool Resume()
        {
            return m_virtualMachine.ExecuteCommand(NewCommand(ThreadRefCmdSet.RESUME));
        }

        internal bool GetSuspendCount(out int iSuspendCount)
        {
            // A 0 count can mean either a running thread or a failed call; the bool tells the two
            // apart.
            iSuspendCount = 0;
            JDWPReply reply;
            return m_virtualMachine.ExecuteCommand(NewCommand(ThreadRefCmdSet.SUSPENDCOUNT), out reply) &&
                reply.DataReader.ReadData(out iSuspendCount);
        }

        internal bool GetStatus(out JDWPThreadStatus threadStatus)
        {
            // ZOMBIE is the fallback on failure. The reply holds the thread status and then the
            // suspend status; both must parse, and only the first is cast directly into
            // threadStatus.
            threadStatus = JDWPThreadStatus.ZOMBIE;
            int nStatus, nSuspendStatus;
            JDWPReply reply;
            if (m_virtualMachine.ExecuteCommand(NewCommand(ThreadRefCmdSet.STATUS), out reply) &&
                reply.DataReader.ReadData(out nStatus) && reply.DataReader.ReadData(out nSuspendStatus))
            {
                threadStatus = (JDWPThreadStatus)nStatus;
                return true;
            }
            return false;
        }

        /// <summary>
        /// All frames of the suspended thread, the current one first (ThreadReference Frames with
        /// start 0 and length -1).
        /// </summary>
        internal bool GetFrames(out List<JDWPStackFrame> frames)
        {
            frames = null;
            JDWPCommand cmd = NewCommand(ThreadRefCmdSet.FRAMES);
            // Start frame 0 and length -1 ask for every frame from the current one down.
            cmd.DataWriter.WriteData(0);
            cmd.DataWriter.WriteData(-1);

            JDWPReply reply;
            if (!m_virtualMachine.ExecuteCommand(cmd, out reply))
            {
                return false;
            }

            JDWPMessageReader reader = reply.DataReader;
            int nFrames;
            if (!reader.ReadData(out nFrames))
            {
                return false;
            }

            // Each frame in the reply is a frame ID of FrameIDSize bytes followed by a location
            // that is parsed with the machine's help.
            frames = new List<JDWPStackFrame>();
            for (int i = 0; i < nFrames; i++)
            {
                byte[] frameID;
                JDWPLocation location;
                if (!reader.ReadData(out frameID, m_virtualMachine.VMProperties.FrameIDSize) ||
                    !reader.ReadData(out location, m_virtualMachine))
                {
                    // A parse failure empties the list and returns false, so frames is an empty
                    // list rather than null.
                    frames.Clear();
                    return false;
                }
                // Each frame records this thread's ID so later frame commands can name the thread.
                frames.Add(new JDWPStackFrame(m_virtualMachine, frameID, m_id, location));
            }
            return true;
        }

        internal bool GetTopFrame(out JDWPStackFrame topFrame)
        {
            topFrame = null;
            List<JDWPStackFrame> frames;
            // The whole stack is fetched just to keep its first frame. False covers both a failed
            // call and an empty stack.
            if (GetFrames(out frames) && frames.Count > 0)
            {
                topFrame = frames[0];
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Class-unload event request that suspends all threads when the event fires.
    /// </summary>
    internal class JDWPClassUnloadRequest : JDWPEventRequest
    {
        /// <summary>
        /// CLASS_UNLOAD with suspend policy ALL: every thread stops when a matching class is
        /// unloaded.
        /// </summary>
        internal JDWPClassUnloadRequest(JDWPVirtualMachine virtualMachine)
          : base(virtualMachine, JDWPEventKind.CLASS_UNLOAD, JDWPSuspendPolicy.ALL)
        {
        }

        internal void AddClassFilter(string strPattern)
        {
            // The pattern narrows which class names report an unload; the base request keeps the
            // filter.
            AddClassFilterInternal(strPattern);
        }
    }
}
