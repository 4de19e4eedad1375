/*
 * Base for JDWP reference types. It holds details fetched from the VM: the signature and status
 * during type initialization, and the method list, source file name and source code on first use.
 * Each fetch sends one command carrying this type's ID and reads the reply into a field. A
 * non-null field, or the initialized flag for signature and status, means the value is already
 * cached. GetMethodFromID, GetSourceName and GetLocationOfLine build on these caches, so a lookup
 * costs a round trip only the first time.
 */
using System.Collections.Generic;

namespace Oracle.VsDevTools
{
  internal abstract class JDWPRefType : JDWPType
  {
    /// <summary>
    /// Null means not yet fetched; the source name and source code fields follow the same rule.
    /// </summary>
    private List<JDWPMethod> m_lstMethods;
    private string m_sourceName;
    private string m_sourceCode;

    internal string SourceCode
    {
      get
      {
        return m_sourceCode;
      }
    }

    protected JDWPRefType(JDWPVirtualMachine virtualMachine, JDWPTypeTag typeTag, byte[] id, string signature,
      JDWPClassStatus status)
      : base(virtualMachine, typeTag, id, signature, status, JDWPTypeEnum.REFERENCE, false)
    {
    }

    /// <summary>
    /// Base initialization must succeed before the signature is fetched, and the signature before
    /// the status; the first failure stops the rest.
    /// </summary>
    protected override bool InitializeType()
    {
      bool bRet = false;

      if (base.InitializeType() && InitSignature() && InitStatus())
      {
        bRet = true;
      }

      return bRet;
    }

    protected bool InitSignature()
    {
      // Once the type is initialized, the signature is not requested again.
      if (m_bInitialized == true)
      {
        return true;
      }

      bool bRet = false;
      JDWPCommand cmd = new JDWPCommand((byte)JDWPCommand.CommandSet.REFERENCETYPE, (byte)RefTypCmdSet.SIGNATURE);
      JDWPMessageWriter msgWriter = cmd.DataWriter;

      msgWriter.WriteData(m_id);

      JDWPReply reply;

      if (m_virtualMachine.ExecuteCommand(cmd, out reply))
      {
        JDWPMessageReader msgReader = reply.DataReader;

        if (msgReader.ReadData(out m_signature))
        {
          // The type enum is recomputed from the signature and replaces the REFERENCE value set by
          // the constructor.
          m_typeEnum = JDWPUtils.GetPLSQLTypeEnum(m_signature);
          bRet = true;
        }
      }

      return bRet;
    }

    /// <summary>
    /// The status is fetched once, in the same way as the signature, and is skipped after
    /// initialization.
    /// </summary>
    protected bool InitStatus()
    {
      if (m_bInitialized == true)
      {
        return true;
      }

      bool bRet = false;
      JDWPCommand cmd = new JDWPCommand((byte)JDWPCommand.CommandSet.REFERENCETYPE, (byte)RefTypCmdSet.STATUS);
      JDWPMessageWriter msgWriter = cmd.DataWriter;

      msgWriter.WriteData(m_id);

      JDWPReply reply;

      if (m_virtualMachine.ExecuteCommand(cmd, out reply))
      {
        JDWPMessageReader msgReader = reply.DataReader;

        if (msgReader.ReadData(out m_status))
        {
          bRet = true;
        }
      }

      return bRet;
    }

    protected bool InitMethods()
    {
      if (m_lstMethods != null)
      {
        return true;
      }

      bool bRet = false;
      JDWPCommand cmd = new JDWPCommand((byte)JDWPCommand.CommandSet.REFERENCETYPE, (byte)RefTypCmdSet.METHODS);
      JDWPMessageWriter msgWriter = cmd.DataWriter;

      msgWriter.WriteData(m_id);

      JDWPReply reply;

      if (m_virtualMachine.ExecuteCommand(cmd, out reply))
      {
        JDWPMessageReader msgReader = reply.DataReader;
        int nNumMethods;

        if (msgReader.ReadData(out nNumMethods))
        {
          bool bSuccess = true;
          int nModBits = 0;

          // Each method entry is read as ID, name, signature and modifier bits, in that order.
          m_lstMethods = new List<JDWPMethod>();

          for (int i = 0; i < nNumMethods; i++)
          {
            byte[] methodID;
            string strName;
            string strSign;

            if (!msgReader.ReadData(out methodID, m_virtualMachine.VMProperties.MethodIDSize) ||
              !msgReader.ReadData(out strName) || !msgReader.ReadData(out strSign) ||
              !msgReader.ReadData(out nModBits))
            {
              // A short or malformed reply empties the list and makes the call return false.
              bSuccess = false;
              m_lstMethods.Clear();
              break;
            }

            // Each method is given this type's tag and ID along with its own details.
            JDWPMethod method = new JDWPMethod(m_virtualMachine, m_typeTag, m_id, methodID, strName, strSign,
              nModBits);

            m_lstMethods.Add(method);
          }

          bRet = bSuccess;
        }
      }

      return bRet;
    }

    protected bool InitSourceName()
    {
      if (m_sourceName != null)
      {
        return true;
      }

      bool bRet = false;
      JDWPCommand cmd = new JDWPCommand((byte)JDWPCommand.CommandSet.REFERENCETYPE, (byte)RefTypCmdSet.SOURCEFILE);
      JDWPMessageWriter msgWriter = cmd.DataWriter;

      msgWriter.WriteData(m_id);

      JDWPReply reply;

      if (m_virtualMachine.ExecuteCommand(cmd, out reply))
      {
        JDWPMessageReader msgReader = reply.DataReader;

        if (msgReader.ReadData(out m_sourceName))
        {
          bRet = true;
        }
      }

      return bRet;
    }

    internal bool InitSourceCode()
    {
      if (m_sourceCode != null)
      {
        return true;
      }

      bool bRet = false;
      // Uses the ORACLEEXTENSION command set rather than the standard REFERENCETYPE set.
      JDWPCommand cmd = new JDWPCommand((byte)JDWPCommand.CommandSet.ORACLEEXTENSION, (byte)PLSExtensionCmdSet.SOURCECODE);
      JDWPMessageWriter msgWriter = cmd.DataWriter;

      msgWriter.WriteData(m_id);
      msgWriter.WriteData((byte)0);

      JDWPReply reply;

      if (m_virtualMachine.ExecuteCommand(cmd, out reply))
      {
        JDWPMessageReader msgReader = reply.DataReader;

        byte utype;
        byte[] getPkgTypeID;
        string strPkgTypeSign;

        // The reply carries a type byte, a type ID and a signature ahead of the source text; only
        // the source text is kept.
        if (msgReader.ReadData(out utype) && msgReader.ReadData(out getPkgTypeID, m_virtualMachine.VMProperties.RefTypIDSize) &&
          msgReader.ReadData(out strPkgTypeSign) && msgReader.ReadData(out m_sourceCode))
        {
          bRet = true;
        }
      }

      return bRet;
    }

    internal bool GetMethodFromID(byte[] methodID, out JDWPMethod method)
    {
      bool bRet = false;

      method = null;

      if (InitMethods())
      {
        foreach (JDWPMethod meth in m_lstMethods)
        {
          // IDs are compared with JDWPUtils.IsSameID, not by array reference.
          if (JDWPUtils.IsSameID(meth.ID, methodID))
          {
            method = meth;
            bRet = true;
            break;
          }
        }
      }

      return bRet;
    }

    internal bool GetSourceName(out string sourceName)
    {
      bool bRet = false;

      sourceName = string.Empty;

      if (InitSourceName())
      {
        sourceName = m_sourceName;
        bRet = true;
      }

      return bRet;
    }

    internal bool GetLocationOfLine(int lineNo, out JDWPLocation location)
    {
      bool bRet = false;

      location = null;

      if (InitMethods())
      {
        // Methods are tried in the order the VM listed them, and the first one that maps the line
        // wins; location stays null if none does.
        foreach (JDWPMethod meth in m_lstMethods)
        {
          if (meth.FindLocationByLineNumber(lineNo, out location))
          {
            bRet = true;
            break;
          }
        }
      }

      return bRet;
    }
  }
}
