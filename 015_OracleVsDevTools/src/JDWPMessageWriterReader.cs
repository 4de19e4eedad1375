/*
 * Encodes and decodes JDWP packet bodies in big-endian (network) byte order. JDWPMessageWriter
 * appends to a growable byte list, and JDWPMessageReader walks a fixed byte array with a cursor.
 * Every read checks bounds first; on overrun it returns false, leaves the cursor where it was and
 * sets its out value to a default. Byte arrays such as IDs are kept in host order in memory: the
 * reader reverses them after reading, and the writer reverses them back when writing. The static
 * helpers inspect a raw packet's header.
 */
namespace Oracle.VsDevTools
{
    #region Imports

    using System;
    using System.Collections.Generic;

    #endregion Imports

    internal class JDWPMessageWriter
    {
        #region Member Variables

        private List<byte> m_data;

        #endregion Member Variables

        #region Properites
        internal List<byte> Data
        {
            get { return m_data; }
        }

        #endregion Properites

        #region Constructors

        internal JDWPMessageWriter()
        {
            m_data = new List<byte>();
        }

        #endregion Constructors

        #region Member Functions

        internal void WriteData(byte data)
        {
            m_data.Add(data);
        }

        /// <summary>
        /// Appends first, then on little-endian hosts reverses only the newly added range, so
        /// earlier bytes are untouched. Example: int 1 from BitConverter is 01 00 00 00, which
        /// becomes 00 00 00 01.
        /// </summary>
        internal void WriteData(byte[] data, bool bReverse)
        {
            int nCount = m_data.Count;
            m_data.AddRange(data);

            if (bReverse && BitConverter.IsLittleEndian)
            {
                m_data.Reverse(nCount, m_data.Count - nCount);
            }
        }

        internal void WriteData(int data)
        {
            WriteData(BitConverter.GetBytes(data));
        }

        internal void WriteData(long data)
        {
            WriteData(BitConverter.GetBytes(data));
        }

        /// <summary>
        /// Writes a 4-byte big-endian length, then the raw UTF-8 bytes, so "ab" becomes 00 00 00 02
        /// 61 62.
        /// </summary>
        internal void WriteData(string data)
        {
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(data);
            int nLength = bytes.Length;
            WriteData(nLength);
            WriteData(bytes, false); // We don't need to reverse utf-8 encoded string.
        }

        internal void WriteData(byte[] data)
        {
            WriteData(data, true);
        }

        /// <summary>
        /// Writes one tag byte, then class ID, method ID and code index, each through the overload
        /// that matches its type.
        /// </summary>
        internal void WriteData(JDWPLocation data)
        {
            WriteData((byte)data.TypeTag);
            WriteData(data.ClassID);
            WriteData(data.MethodID);
            WriteData(data.CodeIndex);
        }

        #endregion Member Functions
    }

    internal class JDWPMessageReader
    {
        #region Member Variables

        private byte[] m_data;
        private int m_dataIndex;

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// The given array is kept as the buffer, and the cursor starts at its first byte.
        /// </summary>
        internal JDWPMessageReader(byte[] data)
        {
            m_data = data;
            m_dataIndex = 0;
        }

        #endregion Constructors

        #region Member Functions

        internal bool ReadData(out byte data)
        {
            data = 0;

            if (m_dataIndex + 1 > m_data.Length)
            {
                return false;
            }

            data = m_data[m_dataIndex];
            m_dataIndex++;
            return true;
        }

        internal bool ReadData(out short data)
        {
            data = 0;
            const int SHORT_SIZE = 2;

            if (m_dataIndex + SHORT_SIZE > m_data.Length)
            {
                return false;
            }

            // The bytes are reversed in place inside m_data, so the buffer itself changes as it is
            // read.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(m_data, m_dataIndex, SHORT_SIZE);
            }

            data = BitConverter.ToInt16(m_data, m_dataIndex);
            m_dataIndex += SHORT_SIZE;
            return true;
        }

        internal bool ReadData(out int data)
        {
            data = 0;
            const int INT_SIZE = 4;

            if (m_dataIndex + INT_SIZE > m_data.Length)
            {
                return false;
            }

            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(m_data, m_dataIndex, INT_SIZE);
            }

            data = BitConverter.ToInt32(m_data, m_dataIndex);
            m_dataIndex += INT_SIZE;
            return true;
        }

        internal bool ReadData(out long data)
        {
            data = 0;
            const int LONG_SIZE = 8;

            if (m_dataIndex + LONG_SIZE > m_data.Length)
            {
                return false;
            }

            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(m_data, m_dataIndex, LONG_SIZE);
            }

            data = BitConverter.ToInt64(m_data, m_dataIndex);
            m_dataIndex += LONG_SIZE;
            return true;
        }

        internal bool ReadData(out string data)
        {
            data = string.Empty;
            int length;

            if (!ReadData(out length))
            {
                return false;
            }

            // Checks the string body against the bytes that remain. If this fails, the 4-byte
            // length prefix has already been consumed.
            if (m_dataIndex + length > m_data.Length)
            {
                return false;
            }

            data = System.Text.Encoding.UTF8.GetString(m_data, m_dataIndex, length);
            m_dataIndex += length;
            return true;
        }

        internal bool ReadData(out bool data)
        {
            data = false;
            const int BOOL_SIZE = 1;

            if (m_dataIndex + BOOL_SIZE > m_data.Length)
            {
                return false;
            }

            // BitConverter.ToBoolean treats any non-zero byte as true.
            data = BitConverter.ToBoolean(m_data, m_dataIndex);
            m_dataIndex += BOOL_SIZE;
            return true;
        }

        internal bool ReadData(out byte[] data, int datalength)
        {
            data = null;

            if (m_dataIndex + datalength > m_data.Length)
            {
                return false;
            }

            data = new byte[datalength];
            Array.Copy(m_data, m_dataIndex, data, 0, datalength);
            m_dataIndex += datalength;

            // Reversing the copy leaves the ID in host order. WriteData(byte[]) reverses it again,
            // so an ID read here and written back keeps its wire form.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(data);
            }

            return true;
        }

        internal bool ReadData(out JDWPTypeTag data)
        {
            data = JDWPTypeTag.ARRAY;
            byte bytedata;

            if (ReadData(out bytedata))
            {
                data = (JDWPTypeTag)bytedata;
                // Also returns false when the byte is not a defined tag value, though the cursor
                // has already moved past that byte.
                return Enum.IsDefined(typeof(JDWPTypeTag), data);
            }

            return false;
        }

        internal bool ReadData(out JDWPTag data)
        {
            data = JDWPTag.ARRAY;
            byte bytedata;

            if (ReadData(out bytedata))
            {
                data = (JDWPTag)bytedata;
                return Enum.IsDefined(typeof(JDWPTag), data);
            }

            return false;
        }

        internal bool ReadData(out JDWPClassStatus data)
        {
            data = JDWPClassStatus.CLASS_STATUS_ERROR;
            int intdata;

            // Any integer is accepted here, with no check that it is a defined status value.
            if (ReadData(out intdata))
            {
                data = (JDWPClassStatus)intdata;
                return true;
            }

            return false;
        }

        internal bool ReadData(out JDWPLocation location, JDWPVirtualMachine virtualMachine)
        {
            bool bIsSuccessful = false;
            location = null;
            JDWPTypeTag typetag;
            byte[] classid;
            byte[] methodid;
            long codeindex;

            // Reads the tag, a class ID of RefTypIDSize bytes, a method ID of MethodIDSize bytes
            // and an 8-byte code index, stopping at the first failure.
            if (ReadData(out typetag) && ReadData(out classid, virtualMachine.VMProperties.RefTypIDSize) &&
                ReadData(out methodid, virtualMachine.VMProperties.MethodIDSize) && ReadData(out codeindex))
            {
                location = new JDWPLocation(virtualMachine, typetag, classid, methodid, codeindex);
                bIsSuccessful = true;
            }

            return bIsSuccessful;
        }

        /// <summary>
        /// The first four header bytes are the big-endian packet length, so 00 00 00 0B gives 11. A
        /// list of fewer than four bytes gives 0.
        /// </summary>
        internal static int GetPacketSize(List<byte> lstBytes)
        {
            if (lstBytes.Count < 4)
            {
                return 0;
            }

            byte[] packetsize = new byte[4];
            lstBytes.CopyTo(0, packetsize, 0, 4);

            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(packetsize);
            }

            return BitConverter.ToInt32(packetsize, 0);
        }

        internal static bool IsCommandReply(List<byte> lstBytes)
        {
            // In the JDWP header, length (4 bytes) and id (4 bytes) come before the flags byte,
            // which is non-zero on replies.
            const int FLAGOFFSET = 8;

            if (lstBytes.Count < FLAGOFFSET + 1)
            {
                return false;
            }

            return lstBytes[FLAGOFFSET] != 0;
        }

        /// <summary>
        /// Advances the cursor without decoding anything, and fails if fewer than datalength bytes
        /// remain.
        /// </summary>
        internal bool SkipData(int datalength)
        {
            if (m_dataIndex + datalength > m_data.Length)
            {
                return false;
            }

            m_dataIndex += datalength;
            return true;
        }

        #endregion Member Functions
    }
}
