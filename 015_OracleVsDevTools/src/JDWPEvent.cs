namespace Oracle.VsDevTools
{
    /// <summary>
    /// Base of events parsed from a VM event message; each subclass reads its own part after the
    /// base reads the request ID.
    /// </summary>
    internal abstract class JDWPEvent
    {
        /// <summary>
        /// The virtual machine.
        /// </summary>
        protected JDWPVirtualMachine m_virtualMachine;

        /// <summary>
        /// The event kind.
        /// </summary>
        private JDWPEventKind m_eventKind;

        /// <summary>
        /// The Request ID that triggered this event.
        /// </summary>
        protected int m_requestID;

        /// <summary>
        /// Get the event kind.
        /// </summary>
         internal JDWPEventKind EventKind
        {
            get { return m_eventKind; }
        }

        internal int RequestID
        {
            get
            {
                return m_requestID;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="virtualMachine">Virtual machine to which this event belongs.</param>
        internal JDWPEvent(JDWPVirtualMachine virtualMachine, JDWPEventKind eventKind)
        {
            m_virtualMachine = virtualMachine;
            m_eventKind = eventKind;
            // -1 marks an event whose request ID has not been read yet.
            m_requestID = -1;
        }

        /// <summary>
        /// Read the reply data from the event message and piece together
        /// this event.
        /// </summary>
        /// <param name="msgReader">The message reader.</param>
        /// <returns>true on success, false otherwise.</returns>
        internal virtual bool RetrieveInfo(ref JDWPMessageReader msgReader)
        {
            // Read the RequestID that caused this event.
            return msgReader.ReadData(out m_requestID);
        }

        /// <summary>
        /// Get the event request instance.
        /// </summary>
        /// <param name="request">The event request.</param>
        internal bool GetEventRequest(out JDWPEventRequest request)
        {
            // Lookup by the request ID that was read; before RetrieveInfo this uses -1.
            return m_virtualMachine.EventRequestManager.GetRequestFromEventRequetMap(
                    m_requestID, out request);
        }
    }

    /// <summary>
    /// VM death carries only the request ID, so the base parsing is enough.
    /// </summary>
    internal class JDWPVMDeathEvent : JDWPEvent
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="virtualMachine">The virtual machine.</param>
        internal JDWPVMDeathEvent(JDWPVirtualMachine virtualMachine)
            : base(virtualMachine, JDWPEventKind.VM_DEATH) { }
    }

    /// <summary>
    /// An event tied to a thread and a code location.
    /// </summary>
    internal abstract class JDWPLocatableEvent : JDWPEvent
    {
        protected JDWPLocation m_location;
        protected JDWPThread m_thread;

        /// <summary>
        /// Location of the event.
        /// </summary>
        internal JDWPLocation Location
        {
            get
            {
                return m_location;
            }
        }

        /// <summary>
        /// The thread that was executing. 
        /// </summary>
        internal JDWPThread Thread
        {
            get
            {
                return m_thread;
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="virtualMachine">Current virtual machine.</param>
        internal JDWPLocatableEvent(JDWPVirtualMachine virtualMachine, JDWPEventKind eventKind)
            : base(virtualMachine, eventKind) { }

        /// <summary>
        /// Read the reply data from the event message and piece together
        /// this event. 
        /// </summary>
        /// <param name="msgReader">The message reader.</param>
        /// <returns>true on success, false otherwise.</returns>
        internal override bool RetrieveInfo(ref JDWPMessageReader msgReader)
        {
            bool bSuccess = false;

            // Get the request id.
            byte[] threadID;
            // Order matters: request ID, then thread ID, then location, as laid out in the
            // message.
            if (base.RetrieveInfo(ref msgReader) &&
                    msgReader.ReadData(out threadID, m_virtualMachine.VMProperties.ObjectIDSize) &&
                    msgReader.ReadData(out m_location, m_virtualMachine))
            {
                // The thread object is built only after the whole event has parsed.
                m_thread = new JDWPThread(m_virtualMachine, threadID);
                bSuccess = true;
            }

            return bSuccess;
        }
    }


    // Represents an event that is an access to a field of an object.
    internal abstract class JDWPFieldEvent : JDWPLocatableEvent
    {
        // Type ID of the "ReferenceType" declaring the field.
        private JDWPTypeTag m_typeTag;

        // ID of the "ReferenceType" declaring the field.
        private byte[] m_declaringTypeID;

        // ID of accessed field.
        private byte[] m_fieldID;

        // Tag of the object being accessed.
        private JDWPTag m_tag;

        // ID of the object being accessed.
        private byte[] m_objectID;

        // Whether the accessed field is static (object id is all zeros).
        private bool m_bIsStaticField;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="virtualMachine">Current virtual machine.</param>
        internal JDWPFieldEvent(JDWPVirtualMachine virtualMachine, JDWPEventKind eventKind)
            : base(virtualMachine, eventKind) { }

        /// <summary>
        /// Read the reply data from the event message and piece together
        /// this event. 
        /// </summary>
        /// <param name="msgReader">The message reader.</param>
        /// <returns>true on success, false otherwise.</returns>
        internal override bool RetrieveInfo(ref JDWPMessageReader msgReader)
        {
            // Reads past the thread and location parsed by the base, in wire order: type tag,
            // declaring type ID, field ID, object tag, object ID.
            bool bSuccess = false;

            // Get the request id.
            if (base.RetrieveInfo(ref msgReader) &&
                msgReader.ReadData(out m_typeTag) &&
                msgReader.ReadData(out m_declaringTypeID, m_virtualMachine.VMProperties.RefTypIDSize) &&
                msgReader.ReadData(out m_fieldID, m_virtualMachine.VMProperties.FieldIDSize) &&
                msgReader.ReadData(out m_tag) &&
                msgReader.ReadData(out m_objectID, m_virtualMachine.VMProperties.ObjectIDSize))
            {
                // Check if the object is static.
                m_bIsStaticField = true;
                // An all-zero object ID means the field is static, so there is no object to
                // return.
                foreach (byte objIDCurrByte in m_objectID)
                {
                    if (objIDCurrByte != 0)
                    {
                        m_bIsStaticField = false;
                        break;
                    }
                }
                bSuccess = true;
            }

            return bSuccess;
        }

        // Get the Field.
        internal bool GetField(out JDWPField field)
        {
            bool bSuccess = false;
            field = null;

            // Get the Ref Type.
            JDWPRefType refType;
            // Resolves the declaring type first, since field IDs are looked up within their
            // declaring type.
            if (m_virtualMachine.GetRefTypeFromID(m_typeTag, m_declaringTypeID, out refType))
            {
                // Get the field from ID.
                bSuccess = refType.GetFieldFromID(m_fieldID, out field);
            }
            return bSuccess;
        }

        // Get the object that accesses the field.
        internal bool GetObject(out JDWPRefValue objRef)
        {
            bool bSuccess = false;
            objRef = null;

            // If not the static field.
            JDWPField field;
            JDWPType type;
            JDWPValue value;
            // Static fields always yield false here, with objRef left null.
            if (!m_bIsStaticField && 
                GetField(out field) && 
                field.GetJDWPType(out type) &&
                JDWPValue.CreateObjectValue(m_virtualMachine, m_tag, m_objectID, type.TypeEnum, out value))
            {
                // The cast assumes CreateObjectValue returns a reference value for an object tag.
                objRef = (JDWPRefValue)value;
                bSuccess = true;
            }
            return bSuccess;
        }
    }

    // Represents an event that occurs when a field is about to change (its value is set).
    internal class JDWPFieldModificationEvent : JDWPFieldEvent
    {
        /// <summary>
        /// Tag of the debuggee value that will be set to the field.
        /// </summary>
        private byte m_valueTag;

        /// <summary>
        /// Object that corresponds to the "m_valueTag".
        /// </summary>
        private byte[] m_valueObjID;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="virtualMachine">The virtual machine in the debuggee.</param>
        internal JDWPFieldModificationEvent(JDWPVirtualMachine virtualMachine)
            : base(virtualMachine, JDWPEventKind.FIELD_MODIFICATION) { }

        /// <summary>
        /// Read the reply data from the event message and piece together
        /// this event. 
        /// </summary>
        /// <param name="msgReader">The message reader.</param>
        /// <returns>true on success, false otherwise.</returns>
        internal override bool RetrieveInfo(ref JDWPMessageReader msgReader)
        {
            // The new value follows the field data in the message, so the base must read first.
            bool bSuccess = false;

            // Get the request id.
            if (base.RetrieveInfo(ref msgReader) &&
                msgReader.ReadData(out m_valueTag) &&
                msgReader.ReadData(out m_valueObjID, m_virtualMachine.GetValueSize(m_valueTag)))
            {
                bSuccess = true;
            }

            return bSuccess;
        }
    }
}
