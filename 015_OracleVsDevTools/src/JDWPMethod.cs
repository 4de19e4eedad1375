/*
 * Represents one method of a debuggee reached over JDWP and lazily fetches two tables for it from
 * the virtual machine: the variable table and the line table. Each fetch resolves the declaring
 * reference type, sends a METHOD command with that type id and the method id, and parses the reply
 * into cached fields; a non-null list field marks a table as loaded. Lookups call
 * InitVariableTable or InitLineTable themselves, so callers need no setup call first. Variable
 * lookups match by name and code-index scope, and line lookups map code indices to line numbers
 * and line numbers back to locations.
 */
using System;
using System.Collections.Generic;

namespace Oracle.VsDevTools
{
    class JDWPMethod : JDWPTypeComponent
    {
        // Local variables for the method
        private List<JDWPLocalVariable> m_lstLocalVariables;
        /// <summary>
        /// Set only when the variable table holds an entry named _return in any case; IsFunction
        /// and GetReturnTypeName rely on it.
        /// </summary>
        private JDWPLocalVariable       m_returnVariable;

        // Number of arguments into the method
        private int                                                       m_argCount;

        /// <summary>
        /// Count of variable records the reply says follow; RetrieveVariableTable reads exactly
        /// that many.
        /// </summary>
        private int                                                       m_slots;

        // Code indices
        private long                                                      m_startCodeIndex;
        private long                                                      m_endCodeIndex;

        // Lines in the method
        private int                                                       m_numLines;

        // Line table, in which lines are ordered with regard to code indices
        private List<KeyValuePair<JDWPLocation, int>> m_lstLines;

        // Flag that indicates whether the method contains line information
        private bool                                                      m_bHasLineInfo;

        //
        // Accessors
        //

        internal bool ContainsLineInfo
        {
            // Loads the line table on first use; true only when InitLineTable succeeds and the
            // flag recorded during the load attempt is set.
            get
            {
                bool bRet = false;
                if (InitLineTable())
                {
                    bRet = m_bHasLineInfo;
                }

                return bRet;
            }
        }


        //
        // Class constructor
        //

        internal JDWPMethod(JDWPVirtualMachine   virtualMachine,
                            JDWPTypeTag          declaringTypeTag,
                            byte[]               declaringTypeID,
                            byte[]               methodID,
                            String               name,
                            String               signature,
                            int                  modifiers)

            : base(virtualMachine, declaringTypeTag, declaringTypeID, methodID, name, signature, modifiers)
        {
 
        }

 
        #region Public Class Methods

        //
        // Get the list of variables in the method, excluding the _return variable
        //

        internal bool GetVariables(out List<JDWPLocalVariable> lstVariables)
        {
            bool bRet = false;

            lstVariables = null;

            if (InitVariableTable())
            {
                // The caller receives the cached list itself, so changes to it affect later
                // lookups.
                lstVariables = m_lstLocalVariables;

                bRet = true;
            }

            return bRet;
        }

        //
        // Initialize the variable table
        //

        internal bool InitVariableTable()
        {
            // A non-null list means the table was fetched before, so no command is sent.
            bool bRet = (m_lstLocalVariables != null);

            if (!bRet)
            {
                JDWPRefType refType;

                // The command needs the declaring type's id, so that type is resolved first.
                if (GetDeclaringType(out refType) &&
                    RetrieveVariableTable(refType))
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        private bool RetrieveVariableTable(JDWPRefType refType)
        {
            JDWPCommand cmd = new JDWPCommand(JDWPCommand.CommandSet.METHOD, (int)MethodCmdSet.VARIABLETABLE);

            JDWPMessageWriter cmdWriter = cmd.DataWriter;

            cmdWriter.WriteData(refType.ID);

            cmdWriter.WriteData(m_id);

            JDWPReply reply;

            bool bValue = false;

            if (m_virtualMachine.ExecuteCommand(cmd, out reply))
            {
                JDWPMessageReader replyReader = reply.DataReader;

                // The reply starts with the argument count and the number of variable records that
                // follow.
                if (replyReader.ReadData(out m_argCount) &&
                    replyReader.ReadData(out m_slots))
                {
                    long codeIndex;
                    String name;
                    String signature;
                    int length;
                    int index;

                    // Counts down once per record, so the first m_argCount records are flagged as
                    // arguments; with 2 arguments and 4 records, records 0 and 1 get true and
                    // records 2 and 3 get false.
                    int argumentCount = m_argCount;
                    JDWPLocalVariable variable;
                    bool bSucceeded = true;

                    // initialize the collection of variables 
                    m_lstLocalVariables = new List<JDWPLocalVariable>();

                    for (int i = 0; i < m_slots; i++)
                    {
                        // Each record is code index, name, signature, length and slot index in
                        // this order; a short read clears the partly built list and makes the
                        // method return false.
                        if (!replyReader.ReadData(out codeIndex)    ||
                            !replyReader.ReadData(out name)         ||
                            !replyReader.ReadData(out signature)    ||
                            !replyReader.ReadData(out length)       ||
                            !replyReader.ReadData(out index))
                        {
                            bSucceeded = false;
                            m_lstLocalVariables.Clear();
                            break;
                        }

                        variable = new JDWPLocalVariable(m_virtualMachine,
                                                         this,
                                                         codeIndex,
                                                         name,
                                                         signature,
                                                         length,
                                                         index,
                                                         (argumentCount > 0));

                        // Exclude the _return variable because it is not part of the PL/SQL language
                        if (name.Equals("_return", StringComparison.OrdinalIgnoreCase))
                        {
                            m_returnVariable = variable;
                        }
                        else
                        {
                            m_lstLocalVariables.Add(variable);
                        }

                        // Decremented for the _return record as well, so that record also uses up
                        // an argument position when it appears early.
                        argumentCount--;
                    }

                    bValue = bSucceeded;
                }
            }

            return bValue;
        }

        //
        // Get the type that declared the method
        //

        internal bool GetDeclaringType(out JDWPRefType refType)
        {
           // Maps the declaring type tag and id this method was created with to a reference type;
           // false if the virtual machine cannot resolve them.
           return m_virtualMachine.GetRefTypeFromID(m_declaringTypeTag,
                                                    m_declaringTypeID,
                                                    out refType);
        }

        //
        // Initialize the line table for the method
        //

        internal bool InitLineTable()
        {
            bool bRet = (m_lstLines != null);

            if (!bRet)
            {
                JDWPRefType declaringType;

                if (GetDeclaringType(out declaringType) &&
                    RetrieveLineTable(declaringType))
                {
                    bRet = true;
                }
               
                // The flag is written only during a load attempt, so later calls on a loaded list
                // keep the value recorded here.
                m_bHasLineInfo = bRet;
            }
            
            return bRet;
        }

        private bool RetrieveLineTable(JDWPRefType declaringType)
        {
            bool bValue = false;

            JDWPCommand cmd = new JDWPCommand(JDWPCommand.CommandSet.METHOD, (int)MethodCmdSet.LINETABLE);

            JDWPMessageWriter cmdWriter = cmd.DataWriter;

            cmdWriter.WriteData(declaringType.ID);

            cmdWriter.WriteData(m_id);

            JDWPReply reply;
            if (m_virtualMachine.ExecuteCommand(cmd, out reply))
            {
                JDWPMessageReader replyReader = reply.DataReader;

                // The reply header is start code index, end code index, then the count of line
                // entries.
                if (replyReader.ReadData(out m_startCodeIndex) &&
                    replyReader.ReadData(out m_endCodeIndex)   &&
                    replyReader.ReadData(out m_numLines))
                {
                    m_lstLines = new List<KeyValuePair<JDWPLocation, int>>();

                    long lineCodeIndex;
                    int lineNumber;
                    JDWPLocation location;
                    bool bSucceeded = true;

                    for (int i = 0; i < m_numLines; i++)
                    {
                        if (!replyReader.ReadData(out lineCodeIndex) ||
                            !replyReader.ReadData(out lineNumber))
                        {
                            bSucceeded = false;
                            m_lstLines.Clear();
                            break;
                        }

                        // Each entry becomes a location in this method at that code index, always
                        // tagged as CLASS.
                        location = new JDWPLocation(m_virtualMachine,
                                                    JDWPTypeTag.CLASS,
                                                    m_declaringTypeID,
                                                    m_id,
                                                    lineCodeIndex);

                        // FindLineNumberByCodeIndex treats consecutive entries as ascending code
                        // indices.
                        m_lstLines.Add(new KeyValuePair<JDWPLocation, int>(location, lineNumber));
                    }

                    bValue = bSucceeded;
                }
            }

            return bValue;
        }


        //
        // Find line number that corresponds to a given code index
        //

        internal bool FindLineNumberByCodeIndex(long codeIndex, out int lineNumber)
        {
            bool bRet = false;

            // -1 is the line reported when nothing matches.
            lineNumber = -1;

            if (InitLineTable())
            {
                int iLines = m_lstLines.Count;

                if (iLines > 0)
                {
                    KeyValuePair<JDWPLocation, int> item1 = m_lstLines[0];

                    for (int i = 1; i < iLines; i++)
                    {
                        KeyValuePair<JDWPLocation, int> item2 = m_lstLines[i];

                        if (codeIndex >= item1.Key.CodeIndex &&
                            codeIndex < item2.Key.CodeIndex)
                        {
                            lineNumber = item1.Value;
                            bRet = true;
                            break;
                        }
 
                        item1 = item2;
                    }

                    if (!bRet)
                    {
                        if (codeIndex == item1.Key.CodeIndex)
                        {
                            lineNumber = item1.Value;
                            bRet = true;
                        }
                        else
                        {
                            if (codeIndex >= m_startCodeIndex &&
                                codeIndex <= m_endCodeIndex)
                            {
                                lineNumber = 1;
                                bRet = true;
                            }
                        }
                    }
                }
            }

            return bRet;
        }

        //
        // Looks for the variable by name, and checks if it is still in scope
        //

        internal bool FindVisibleVariableByNameByCodeIndex(String varName, long codeIndex, out JDWPLocalVariable variable)
        {
            bool bRet = false;

            variable = null;

            if (InitVariableTable())
            {
                // first check a case-sensitive search. If no match, try case-insensitive search
                bRet = FindIfVariableExists(varName, codeIndex, true, out variable);
                // The case-insensitive pass runs only when the exact pass finds nothing, so an
                // exact-case match wins over one that differs only in case.
                if (!bRet)
                {
                    bRet = FindIfVariableExists(varName, codeIndex, false, out variable);
                }
            }

            return bRet;
        }

        private bool FindIfVariableExists(String varName, long codeIndex, bool bCaseSensitive, out JDWPLocalVariable variable)
        {
            bool bRet = false;

            variable = null;
            StringComparison comparison = (bCaseSensitive) ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;

            foreach (JDWPLocalVariable curVariable in m_lstLocalVariables)
            {
                // Visible means the code index lies in [CodeIndex, CodeIndex + Length] with both
                // ends included; start 10 and length 5 accept 10 through 15. The first match in
                // table order is returned.
                if ( (string.Compare(varName, curVariable.Name, comparison)==0) &&
                     (curVariable.CodeIndex <= codeIndex)                       &&
                     (curVariable.CodeIndex + curVariable.Length >= codeIndex))
                {
                    variable = curVariable;
                    bRet = true;
                    break;
                }
            }

            return bRet;
        }


        //
        // Check if the method is a function
        //

        internal bool IsFunction(out bool bFunction)
        {
            bool bRet = false;

            bFunction = false;

            if (InitVariableTable())
            {
                // A function is a method whose table had a _return entry; the return value reports
                // only whether the table could be loaded.
                bFunction = (m_returnVariable != null);
                bRet = true;
            }

            return bRet;

        }

        //
        // Get the name of the return type of a function
        //

        internal bool GetReturnTypeName(out String name)
        {
            bool bRet = false;

            name = String.Empty;

            if (InitVariableTable() &&
                m_returnVariable != null)
            {
                // The type name comes from the _return variable's signature; without that variable
                // the method returns false and the name stays empty.
                bRet = JDWPUtils.GetTypeNameFromSignature(m_returnVariable.Signature, out name);
            }

            return bRet;
        }

        //
        // Get the location at the beginning of the method
        //

        internal bool GetLocation(out JDWPLocation location)
        {
            bool bRet = false;

            location = null;

            JDWPRefType declaringType;

            // The line table is loaded first because it supplies m_startCodeIndex.
            if (InitLineTable() &&
                GetDeclaringType(out declaringType))
            {
                location = new JDWPLocation(m_virtualMachine,
                                            declaringType.TypeTag,
                                            declaringType.ID,
                                            m_id,
                                            m_startCodeIndex);

                bRet = true;
            }

            return bRet;
        }


        //
        // Find a location based on line number
        //

        internal bool FindLocationByLineNumber(int lineNo, out JDWPLocation location)
        {
            bool bRet = false;

            location = null;

            if (InitLineTable())
            {
                // Linear scan that returns the first entry in table order with that line number.
                foreach (KeyValuePair<JDWPLocation, int> curEntry in m_lstLines)
                {
                    if (curEntry.Value == lineNo)
                    {
                        location = curEntry.Key;
                        bRet = true;
                        break;
                    }
                }
            }

            return bRet;
        }

        #endregion // Public Class Methods
    }
}
