using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools
{
    /// <summary>
    /// One frame of a suspended thread; frame and thread IDs are kept as raw bytes for the wire
    /// commands.
    /// </summary>
    internal class JDWPStackFrame
    {
        #region Constructors
        internal JDWPStackFrame(JDWPVirtualMachine virtualMachine, byte[] frameID,
                                byte[] threadID, JDWPLocation codeLocation)
        {
            m_virtualMachine = virtualMachine;
            m_frameID = frameID;
            m_threadID = threadID;
            m_codeLocation = codeLocation;
        }
        #endregion

        #region Properties
        internal JDWPLocation Location
        {
            get { return m_codeLocation; }
        }
        #endregion

        #region Methods
        // Returns a type qualified string form of the frame
        internal bool GetFrameString(out string strFrame)
        {
            bool bCallRetVal = false;

            strFrame = String.Empty;
            JDWPMethod method;
            JDWPRefType declaringType;

            // Each step needs the previous one; strFrame stays empty if any lookup fails.
            if (m_codeLocation.GetMethod(out method) == true &&
                method.GetDeclaringType(out declaringType) == true &&
                JDWPUtils.GetTypeNameFromSignature(declaringType.Signature, out strFrame) == true)
            {
                // Return the frame string
                bCallRetVal = true;
            }

            return bCallRetVal;
        }

        // Returns the local variable with the given name, for the stack frame
        internal bool VisibleVariableByName(String varName, out JDWPLocalVariable variable)
        {
            bool bCallRetVal = false;
            variable = null;

            JDWPMethod thisMethod;
            // Visibility is decided at the frame's current code index, so the same name can
            // resolve to different slots at different points.
            if (m_codeLocation.GetMethod(out thisMethod) == true &&
                thisMethod.FindVisibleVariableByNameByCodeIndex(varName, m_codeLocation.CodeIndex,
                    out variable) == true)
            {
                bCallRetVal = true;
            }

            return bCallRetVal;
        }

        // Returns the value of the variable associated with the stack frame
        internal bool GetValueOfVariable(JDWPLocalVariable variable, out JDWPValue value)
        {
            bool bCallRetVal = false;
            value = null;

            // Wraps the single variable in a list to reuse the batch request.
            List<JDWPLocalVariable> lstVars = new List<JDWPLocalVariable>();
            lstVars.Add(variable);

            List<JDWPValue> values;
            if (GetValues(lstVars, out values) == true && values.Count > 0)
            {
                value = values[0];
                bCallRetVal = true;
            }

            return bCallRetVal;
        }

        /// <summary>
        /// Fetches all variables in one request; returns true only if every value was read,
        /// otherwise lstValues is null or empty.
        /// </summary>
        internal bool GetValues(List<JDWPLocalVariable> lstVariables, out List<JDWPValue> lstValues)
        {
            bool bCallRetVal = false;
            lstValues = null;

            // Form stack get values command
            JDWPCommand frmGetValsCmd = new JDWPCommand((byte)JDWPCommand.CommandSet.STACKFRAME, (byte)StackFrameCmdSet.GETVALUES);
            JDWPMessageWriter msgWriter = frmGetValsCmd.DataWriter;
            msgWriter.WriteData(m_threadID);
            msgWriter.WriteData(m_frameID);
            msgWriter.WriteData(lstVariables.Count);
            foreach (JDWPLocalVariable variable in lstVariables)
            {
                msgWriter.WriteData(variable.Slot);
                // Each slot is requested with the tag its signature starts with ('I' for an int,
                // 'L' for an object), so the reply value has that tag's size.
                msgWriter.WriteData((byte)variable.Signature[0]);
            }

            JDWPReply reply;
            if (m_virtualMachine.ExecuteCommand(frmGetValsCmd, out reply) == true)
            {
                JDWPMessageReader msgReader = reply.DataReader;
                Int32 nVals;

                // A count that differs from the request is treated as failure, since values are
                // matched to variables by position.
                if (msgReader.ReadData(out nVals) == true && nVals == lstVariables.Count)
                {
                    lstValues = new List<JDWPValue>();

                    bool bRetVal = true; // Assume success

                    for (int n = 0; n < nVals; n++) // Read values
                    {
                        JDWPLocalVariable variable = lstVariables[n];
                        JDWPType type;
                        JDWPTag valTag;
                        Byte[] val;
                        JDWPValue value;

                        // Read the value tag and the value of that tag's size, and create the
                        // value for the variable's type.
                        if (variable.GetJDWPType(out type) == false ||
                            msgReader.ReadData(out valTag) == false ||
                            msgReader.ReadData(out val, m_virtualMachine.GetValueSize((byte)valTag)) == false ||
                            JDWPValue.CreateObjectValue(m_virtualMachine, valTag, val, type.TypeEnum, out value) == false)
                        {
                            // A partial list would misalign values with variables, so it is
                            // cleared.
                            bRetVal = false; // All or nothing
                            lstValues.Clear();
                            break;
                        }

                        // Add value to list
                        lstValues.Add(value);
                    }

                    bCallRetVal = bRetVal;
                }
            }

            return bCallRetVal;
        }

        // Returns the signature of the variable of the stack frame
        internal bool GetFrameSignature(out string strSignature)
        {
            bool bCallRetVal = false;
            strSignature = String.Empty;

            JDWPRefType declaringType;
            if (m_codeLocation.GetDeclaringType(out declaringType)== true)
            {
                strSignature = declaringType.Signature;
                bCallRetVal = true;
            }

            return bCallRetVal;
        }
        #endregion

        #region Fields
        JDWPVirtualMachine m_virtualMachine;
        byte[] m_frameID;
        byte[] m_threadID;
        JDWPLocation m_codeLocation;
        #endregion
    }
}
