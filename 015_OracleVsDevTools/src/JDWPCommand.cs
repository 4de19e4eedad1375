/*
 * Builds one JDWP command packet. Callers write the payload through DataWriter, then
 * GetCommandMessage puts the 11-byte header (length, id, flags, command set, command) in front of
 * it. Each new command takes the next id from a shared static counter.
 */
using System.Collections.Generic;
using System.Linq;

namespace Oracle.VsDevTools
{
  internal partial class JDWPCommand
  {
    private int m_len;
    private int m_id;
    private byte m_flags;
    private byte m_cmdSet;
    private byte m_cmd;
    private JDWPMessageWriter m_dataWriter;
    private static int s_idGen = 0;

    internal JDWPMessageWriter DataWriter
    {
      get
      {
        return m_dataWriter;
      }
    }

    internal JDWPCommand(byte cmdSet, byte cmd)
    {
      m_id = ++s_idGen;
      m_len = 11;
      m_flags = 0;
      m_cmdSet = cmdSet;
      m_cmd = cmd;
      m_dataWriter = new JDWPMessageWriter();
    }

    internal byte[] GetCommandMessage()
    {
      List<byte> lstData = DataWriter.Data;

      // The length field counts the header plus the payload, so a 5-byte payload gives 16.
      m_len += lstData.Count;

      JDWPMessageWriter msgWriter = new JDWPMessageWriter();

      msgWriter.WriteData(m_len);
      msgWriter.WriteData(m_id);
      msgWriter.WriteData(m_flags);
      msgWriter.WriteData(m_cmdSet);
      msgWriter.WriteData(m_cmd);

      if (lstData.Count > 0)
      {
        msgWriter.WriteData(lstData.ToArray(), false);
      }

      return msgWriter.Data.ToArray();
    }
  }
}
