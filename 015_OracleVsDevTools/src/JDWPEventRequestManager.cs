/*
 * Builds event requests bound to one virtual machine and keeps a thread-safe registry of requests
 * by integer ID. Each Create method makes a request of one kind, attaches the modifier that kind
 * needs and returns it without registering it. The map is filled only through
 * AddToEventRequestMap, under whatever ID the caller supplies. HasClassPrepareRequestForBP
 * searches that registry for an existing class-prepare request with the same class-match string.
 */
using System;
using System.Collections.Concurrent;

namespace Oracle.VsDevTools
{
    internal class JDWPEventRequestManager
    {
        /// <summary>
        /// A ConcurrentDictionary lets add, remove, lookup and enumeration run from different
        /// threads without extra locking; a duplicate ID is refused rather than replacing the
        /// stored request.
        /// </summary>
        private ConcurrentDictionary<int, JDWPEventRequest> m_eventMap;
        private JDWPVirtualMachine m_virtualMachine;

        internal JDWPEventRequestManager(JDWPVirtualMachine virtualMachine)
        {
            m_virtualMachine = virtualMachine;
            m_eventMap = new ConcurrentDictionary<int, JDWPEventRequest>();
        }

        internal JDWPMethodEntryRequest CreateMethodEntryRequest()
        {
            return new JDWPMethodEntryRequest(m_virtualMachine);
        }

        internal JDWPStepRequest CreateStepRequest(JDWPThread thread, int size, int depth)
        {
            JDWPStepRequest request = new JDWPStepRequest(m_virtualMachine);
            // thread must be non-null because its ID is read here; size and depth are passed
            // through without range checks.
            request.AddModifier(EvtModifierKind.Step, new JDWPStepModifierInfo(thread.ID, size, depth));
            return request;
        }

        internal JDWPClassPrepareRequest CreateClassPrepareRequest()
        {
            return new JDWPClassPrepareRequest(m_virtualMachine);
        }

        internal JDWPClassUnloadRequest CreateClassUnloadRequest()
        {
            return new JDWPClassUnloadRequest(m_virtualMachine);
        }

        internal JDWPBreakpointRequest CreateBreakpointRequest(JDWPLocation location)
        {
            JDWPBreakpointRequest request = new JDWPBreakpointRequest(m_virtualMachine);
            request.AddModifier(EvtModifierKind.LocationOnly, location);
            return request;
        }

        internal JDWPExceptionRequest CreateExceptionRequest(JDWPRefType exceptionType, bool notifyCaught, bool notifyUncaught)
        {
            JDWPExceptionRequest request = new JDWPExceptionRequest(m_virtualMachine);
            // With no exception type, a new array of the VM's reference-type ID length is used in
            // place of a type's ID, so the payload still carries an ID array.
            byte[] refTypeID = exceptionType != null ? exceptionType.ID : new byte[m_virtualMachine.VMProperties.RefTypIDSize];
            request.AddModifier(EvtModifierKind.ExceptionOnly, new JDWPExceptionModifierInfo(refTypeID, notifyCaught, notifyUncaught));
            return request;
        }

        internal JDWPFieldAccessRequest CreateFieldAccessRequest(byte[] fieldID, byte[] refTypeID)
        {
            JDWPFieldAccessRequest request = new JDWPFieldAccessRequest(m_virtualMachine);
            request.AddModifier(EvtModifierKind.FieldOnly, new JDWPFieldModifierInfo(fieldID, refTypeID));
            return request;
        }

        internal JDWPFieldModificationRequest CreateFieldModificationRequest(byte[] fieldID, byte[] refTypeID)
        {
            JDWPFieldModificationRequest request = new JDWPFieldModificationRequest(m_virtualMachine);
            // Same FieldOnly payload as CreateFieldAccessRequest; only the request class differs.
            request.AddModifier(EvtModifierKind.FieldOnly, new JDWPFieldModifierInfo(fieldID, refTypeID));
            return request;
        }

        internal bool AddToEventRequestMap(int requestID, JDWPEventRequest eventRequest)
        {
            // Returns false and keeps the existing entry when requestID is already present.
            return m_eventMap.TryAdd(requestID, eventRequest);
        }

        internal bool RemoveFromEventRequestMap(int requestID)
        {
            JDWPEventRequest eventRequest;
            return m_eventMap.TryRemove(requestID, out eventRequest);
        }

        internal bool GetRequestFromEventRequetMap(int requestID, out JDWPEventRequest request)
        {
            // On a miss, request is set to null and false is returned.
            return m_eventMap.TryGetValue(requestID, out request);
        }

        internal bool HasClassPrepareRequestForBP(string strSignagure)
        {
            JDWPEventRequest eventRequest;
            foreach (var kvp in m_eventMap)
            {
                eventRequest = kvp.Value;
                if (eventRequest.EventKind == JDWPEventKind.CLASS_PREPARE)
                {
                    foreach (JDWPEventModifier modifier in eventRequest.Modifiers)
                    {
                        // The value is cast to string, and string.Equals is an exact ordinal
                        // match, so a stored pattern such as "a.*" only matches the identical
                        // string "a.*", not the class names it covers; the first match ends the
                        // scan.
                        if (modifier.ModifierKind == EvtModifierKind.ClassMatch &&
                            ((string)modifier.ModifierValue).Equals(strSignagure))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
