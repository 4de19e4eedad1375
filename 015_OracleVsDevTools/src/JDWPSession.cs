using System.Collections.Generic;
using Microsoft.VisualStudio.Debugger.Interop;
using Microsoft.VisualStudio.Package;
using Microsoft.VisualStudio.TextManager.Interop;
using Oracle.VsDevTools.DDEX;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// Each instance of this class represents an abstract class for JDWP
    /// protocol commands/events.
    /// </summary>
    internal abstract class JDWPEventRequest
    {
        protected JDWPVirtualMachine m_virtualMachine;
        JDWPEventKind m_eventKind;
        JDWPSuspendPolicy m_suspendPolicy;
        List<JDWPEventModifier> m_modifiers;
        int m_requestID;

        internal List<JDWPEventModifier> Modifiers
        {
            get { return m_modifiers; }
        }

        internal JDWPEventKind EventKind
        {
            get { return m_eventKind; }
        }

        internal int RequetID
        {
            get { return m_requestID; }
        }

        internal JDWPSuspendPolicy SuspendPolicy
        {
            get { return m_suspendPolicy; }
        }

        internal JDWPEventRequest(JDWPVirtualMachine virtualMachine, JDWPEventKind eventKind,
            JDWPSuspendPolicy suspendPolicy)
        {
            this.m_virtualMachine = virtualMachine;
            this.m_eventKind = eventKind;
            this.m_suspendPolicy = suspendPolicy;
            this.m_modifiers = new List<JDWPEventModifier>();
            // Stays -1 until Enable reads an ID from the server's reply.
            this.m_requestID = -1;
        }

        /// <summary>
        /// Enables the event for current virtual machine.
        /// </summary>
        internal bool Enable()
        {
            bool boRet = false;

            JDWPCommand JDWPCommand = new JDWPCommand(JDWPCommand.CommandSet.EVENTREQUEST, (byte)EvtReqCmdSet.SET);
            JDWPMessageWriter msgWriter = JDWPCommand.DataWriter;
            msgWriter.WriteData((byte)m_eventKind);
            msgWriter.WriteData((byte)m_suspendPolicy);
            // The modifier count precedes the modifiers, which are written in the order they were
            // added.
            msgWriter.WriteData(m_modifiers.Count);

            foreach (JDWPEventModifier modifier in m_modifiers)
            {
                WriteModifier(modifier, msgWriter);
            }

            JDWPReply JDWPReply;

            if (m_virtualMachine.ExecuteCommand(JDWPCommand, out JDWPReply))
            {
                JDWPMessageReader msgReader = JDWPReply.DataReader;
                // The server-assigned ID is kept and the request is registered under it in the
                // manager's map.
                if (msgReader.ReadData(out m_requestID))
                {
                    m_virtualMachine.EventRequestManager.AddToEventRequestMap(m_requestID, this);
                    boRet = true;
                }
            }

            return boRet;
        }

        //Disables the event for current virtual machine.
        internal bool Disable()
        {
            bool boRet = false;

            JDWPCommand JDWPCommand = new JDWPCommand(JDWPCommand.CommandSet.EVENTREQUEST, (byte)EvtReqCmdSet.CLEAR);
            JDWPMessageWriter msgWriter = JDWPCommand.DataWriter;
            msgWriter.WriteData((byte)m_eventKind);
            msgWriter.WriteData(m_requestID);

            JDWPReply JDWPReply;
            boRet = m_virtualMachine.ExecuteCommand(JDWPCommand, out JDWPReply);
            // The request leaves the map even when the clear command fails.
            m_virtualMachine.EventRequestManager.RemoveFromEventRequestMap(m_requestID);

            return boRet;
        }

        /// <summary>
        /// Add a JDWP modifier to this request.
        /// </summary>
        /// <param name="modifierKind">The modifier type.</param>
        /// <param name="modifierValue">The modifier object.</param>
        internal void AddModifier(EvtModifierKind modifierKind, object modifierValue)
        {
            // Modifiers only affect the next Enable, and duplicates are not checked.
            this.m_modifiers.Add(new JDWPEventModifier(modifierKind, modifierValue));
        }

        /// <summary>
        /// Adds a filter that is used to choose which classes, enabled for breakpoint soft modification, 
        /// triggers breakpoint events.
        /// </summary>
        /// <param name="strPattern">A filter for soft the modifications.</param>
        protected void AddClassFilterInternal(string strPattern)
        {
            AddModifier(EvtModifierKind.ClassMatch, strPattern);
        }

        /// <summary>
        /// Adds a class filter
        /// </summary>
        /// <param name="refTpeID">A reference type ID </param>
        protected void AddClassOnlyFilterInternal(byte[] refTpeID)
        {
            AddModifier(EvtModifierKind.ClassOnly, refTpeID);
        }

        /// <summary>
        /// Adds a thread only filter
        /// </summary>
        /// <param name="threadID">A thread ID</param>
        protected void AddThreadOnlyFilterInternal(byte[] threadID)
        {
            AddModifier(EvtModifierKind.ThreadOnly, threadID);
        }

        /// <summary>
        /// Adds a class exclusion filter
        /// </summary>
        /// <param name="strPattern">A filter for soft the modifications.</param>
        protected void AddClassExclusionFilterInternal(string strPattern)
        {
            AddModifier(EvtModifierKind.ClassExclude, strPattern);
        }

        protected void AddCountFilterInternal(int count)
        {
            AddModifier(EvtModifierKind.Count, count);
        }

        /// <summary>
        /// Write a modifier to the given message writer
        /// </summary>
        /// <param name="modifier">A JDWP modifier</param>
        /// <param name="msgWriter"> An instance of JDWPMessageWriter</param>
        internal void WriteModifier(JDWPEventModifier modifier, JDWPMessageWriter msgWriter)
        {
            // The kind byte comes first, then a payload chosen by kind. The stored object must
            // have the type cast for its kind, or an InvalidCastException is thrown. Kinds not
            // listed write only the kind byte.
            msgWriter.WriteData((byte)modifier.ModifierKind);

            switch (modifier.ModifierKind)
            {
                case EvtModifierKind.ThreadOnly:
                case EvtModifierKind.ClassOnly:
                    msgWriter.WriteData((byte[])modifier.ModifierValue);
                    break;

                case EvtModifierKind.Count:
                    msgWriter.WriteData((int)modifier.ModifierValue);
                    break;

                case EvtModifierKind.ClassMatch:
                case EvtModifierKind.ClassExclude:
                    msgWriter.WriteData((string)modifier.ModifierValue);
                    break;

                case EvtModifierKind.LocationOnly:
                    msgWriter.WriteData((JDWPLocation)modifier.ModifierValue);
                    break;

                case EvtModifierKind.ExceptionOnly:
                    JDWPExceptionModifierInfo exModInfo = (JDWPExceptionModifierInfo)modifier.ModifierValue;
                    msgWriter.WriteData(exModInfo.ExceptionTypeID);
                    // Flags go out as one byte each, 1 or 0.
                    msgWriter.WriteData(exModInfo.NotifyCaught ? (byte)1 : (byte)0);
                    msgWriter.WriteData(exModInfo.NotifyUncaught ? (byte)1 : (byte)0);
                    break;

                case EvtModifierKind.FieldOnly:
                    JDWPFieldModifierInfo fldModInfo = (JDWPFieldModifierInfo)modifier.ModifierValue;
                    msgWriter.WriteData(fldModInfo.RefTypeID);
                    msgWriter.WriteData(fldModInfo.FieldID);
                    break;

                case EvtModifierKind.Step:
                    JDWPStepModifierInfo stepInfo = (JDWPStepModifierInfo)modifier.ModifierValue;
                    msgWriter.WriteData(stepInfo.ThreadID);
                    msgWriter.WriteData(stepInfo.Size);
                    msgWriter.WriteData(stepInfo.Depth);
                    break;
            }
        }

        internal void SetSuspendPolicy(JDWPSuspendPolicy policy)
        {
            // Takes effect on the next Enable; a request already sent keeps its old policy.
            this.m_suspendPolicy = policy;
        }
    }

    /// <summary>
    /// Each instance of this class represents a Breakpoint JDWP event
    /// to be sent to JDWP engine.
    /// </summary>
    internal class JDWPBreakpointRequest
        : JDWPEventRequest
    {
        /// <summary>
        /// Breakpoints suspend ALL.
        /// </summary>
        internal JDWPBreakpointRequest(JDWPVirtualMachine virtualMachine)
            : base(virtualMachine, JDWPEventKind.BREAKPOINT, JDWPSuspendPolicy.ALL)
        { }

        internal void AddThreadOnlyFilter(byte[] threadID)
        {
            AddThreadOnlyFilterInternal(threadID);
        }
    }
}
