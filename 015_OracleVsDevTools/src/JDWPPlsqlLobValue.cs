/*
 * Lazily fetches and caches five attributes of a PL/SQL LOB value from the debuggee over JDWP:
 * open, temporary, length, chunk size and exists. Each Init method returns true at once when its
 * field is already cached. Otherwise it resolves the value's JDWP type, takes the matching field
 * descriptor from JDWPPlsqlLobType, sends one ObjectReference GetValues command for that single
 * field and caches the decoded value. A failure at any step leaves the cache null and returns
 * false, so a later call tries the round trip again. Subclasses fix the LOB kind through the type
 * enum passed to the constructor.
 */
using System;

namespace Oracle.VsDevTools
{
    internal abstract class JDWPPlsqlLobValue : JDWPPlsqlValue
    {
        #region Fields
        /// <summary>
        /// Each cache is null until its Init method has read a value successfully. Null therefore
        /// means "not fetched yet", distinct from a fetched false or zero.
        /// </summary>
        private bool? m_bIsOpen;
        private bool? m_bIsTemp;
        private int? m_nLength;
        private int? m_nChunkSize;
        private bool? m_bExists;
        #endregion

        #region Constructors
        internal JDWPPlsqlLobValue(JDWPVirtualMachine virtualMachine, byte[] id, JDWPTypeEnum typeEnum)
            : base(virtualMachine, id, typeEnum)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Returns true when m_bIsOpen holds a value, whether it was cached earlier or fetched by
        /// this call.
        /// </summary>
        internal bool InitIsOpenField()
        {
            // A cached value makes this true, which both skips the round trip and becomes the
            // return value.
            bool bRetVal = m_bIsOpen != null;
            JDWPType type;

            // If the type cannot be resolved, is not a LOB type, or lacks the field, the method
            // returns false without sending any command.
            if (!bRetVal && GetJDWPType(out type) == true)
            {
                JDWPPlsqlLobType lobType = type as JDWPPlsqlLobType;
                if (lobType != null)
                {
                    JDWPField isOpenField;
                    if ((isOpenField = lobType.IsOpenField) != null)
                    {
                        // The GetValues payload is the object id, then a field count, then that
                        // many field ids. Here it is exactly one field.
                        JDWPCommand cmd = new JDWPCommand((byte)JDWPCommand.CommandSet.OBJECTREFERENCE, (byte)ObjRefCmdSet.GETVALUES);
                        JDWPMessageWriter msgWriter = cmd.DataWriter;

                        msgWriter.WriteData(m_id);
                        msgWriter.WriteData(1); // 1 - request num of fields 
                        msgWriter.WriteData(isOpenField.ID);

                        JDWPReply reply;
                        // If ExecuteCommand returns false, no reply is read and the cache stays
                        // null.
                        if (m_virtualMachine.ExecuteCommand(cmd, out reply) == true)
                        {
                            JDWPMessageReader msgReader = reply.DataReader;

                            Int32 nVals;
                            JDWPTag type1;
                            Boolean bIsOpen;

                            // The reply is a value count, a tag and then the value. The count and
                            // tag are read only to advance past them, after which the value is
                            // read as a Boolean.
                            if (msgReader.ReadData(out nVals) == true &&
                                msgReader.ReadData(out type1) == true &&
                                msgReader.ReadData(out bIsOpen) == true)
                            {
                                m_bIsOpen = bIsOpen;
                                bRetVal = true;
                            }
                        }
                    }
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Follows the same sequence as InitIsOpenField, but uses the type's IsTempField and caches
        /// the result into m_bIsTemp.
        /// </summary>
        internal bool InitIsTempField()
        {
            bool bRetVal = m_bIsTemp != null;
            JDWPType type;

            if (!bRetVal && GetJDWPType(out type) == true)
            {
                JDWPPlsqlLobType lobType = type as JDWPPlsqlLobType;
                if (lobType != null)
                {
                    JDWPField isTempField;
                    if ((isTempField = lobType.IsTempField) != null)
                    {
                        JDWPCommand cmd = new JDWPCommand((byte)JDWPCommand.CommandSet.OBJECTREFERENCE, (byte)ObjRefCmdSet.GETVALUES);
                        JDWPMessageWriter msgWriter = cmd.DataWriter;

                        msgWriter.WriteData(m_id);
                        msgWriter.WriteData(1); // 1 - request num of fields 
                        msgWriter.WriteData(isTempField.ID);

                        JDWPReply reply;
                        if (m_virtualMachine.ExecuteCommand(cmd, out reply) == true)
                        {
                            JDWPMessageReader msgReader = reply.DataReader;

                            Int32 nVals;
                            JDWPTag type1;
                            Boolean bIsTemp;

                            // The reader must consume count and tag in order before the Boolean.
                            // Reading the value first would misalign it.
                            if (msgReader.ReadData(out nVals) == true &&
                                msgReader.ReadData(out type1) == true &&
                                msgReader.ReadData(out bIsTemp) == true)
                            {
                                m_bIsTemp = bIsTemp;
                                bRetVal = true;
                            }
                        }
                    }
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Follows the same sequence as InitIsOpenField, but the value is decoded as a 32-bit
        /// integer and cached in m_nLength.
        /// </summary>
        internal bool InitLengthField()
        {
            bool bRetVal = m_nLength != null;
            JDWPType type;

            if (!bRetVal && GetJDWPType(out type) == true)
            {
                JDWPPlsqlLobType lobType = type as JDWPPlsqlLobType;
                if (lobType != null)
                {
                    JDWPField lengthField;
                    if ((lengthField = lobType.LengthField) != null)
                    {
                        JDWPCommand cmd = new JDWPCommand((byte)JDWPCommand.CommandSet.OBJECTREFERENCE, (byte)ObjRefCmdSet.GETVALUES);
                        JDWPMessageWriter msgWriter = cmd.DataWriter;

                        msgWriter.WriteData(m_id);
                        msgWriter.WriteData(1); // 1 - request num of fields 
                        msgWriter.WriteData(lengthField.ID);

                        JDWPReply reply;
                        if (m_virtualMachine.ExecuteCommand(cmd, out reply) == true)
                        {
                            JDWPMessageReader msgReader = reply.DataReader;

                            Int32 nVals;
                            JDWPTag type1;
                            Int32 nLength;

                            // Here the third read takes an Int32 rather than a Boolean, matching
                            // the int-typed length field.
                            if (msgReader.ReadData(out nVals) == true &&
                                msgReader.ReadData(out type1) == true &&
                                msgReader.ReadData(out nLength) == true)
                            {
                                m_nLength = nLength;
                                bRetVal = true;
                            }
                        }
                    }
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Follows the same sequence again for ChunkSizeField. The reply value is read as an Int32
        /// into m_nChunkSize.
        /// </summary>
        internal bool InitChunkSizeField()
        {
            bool bRetVal = m_nChunkSize != null;
            JDWPType type;

            if (!bRetVal && GetJDWPType(out type) == true)
            {
                JDWPPlsqlLobType lobType = type as JDWPPlsqlLobType;
                if (lobType != null)
                {
                    JDWPField chunkSizeField;
                    if ((chunkSizeField = lobType.ChunkSizeField) != null)
                    {
                        JDWPCommand cmd = new JDWPCommand((byte)JDWPCommand.CommandSet.OBJECTREFERENCE, (byte)ObjRefCmdSet.GETVALUES);
                        JDWPMessageWriter msgWriter = cmd.DataWriter;

                        msgWriter.WriteData(m_id);
                        msgWriter.WriteData(1); // 1 - request num of fields 
                        msgWriter.WriteData(chunkSizeField.ID);

                        JDWPReply reply;
                        if (m_virtualMachine.ExecuteCommand(cmd, out reply) == true)
                        {
                            JDWPMessageReader msgReader = reply.DataReader;

                            Int32 nVals;
                            JDWPTag type1;
                            Int32 nChunkSize;

                            if (msgReader.ReadData(out nVals) == true &&
                                msgReader.ReadData(out type1) == true &&
                                msgReader.ReadData(out nChunkSize) == true)
                            {
                                m_nChunkSize = nChunkSize;
                                bRetVal = true;
                            }
                        }
                    }
                }
            }

            return bRetVal;
        }

        /// <summary>
        /// Follows the same sequence for ExistsField, with the value read as a Boolean into
        /// m_bExists.
        /// </summary>
        internal bool InitExistsField()
        {
            bool bRetVal = m_bExists != null;
            JDWPType type;

            if (!bRetVal && GetJDWPType(out type) == true)
            {
                JDWPPlsqlLobType lobType = type as JDWPPlsqlLobType;
                if (lobType != null)
                {
                    JDWPField existsField;
                    if ((existsField = lobType.ExistsField) != null)
                    {
                        JDWPCommand cmd = new JDWPCommand((byte)JDWPCommand.CommandSet.OBJECTREFERENCE, (byte)ObjRefCmdSet.GETVALUES);
                        JDWPMessageWriter msgWriter = cmd.DataWriter;

                        msgWriter.WriteData(m_id);
                        msgWriter.WriteData(1); // 1 - request num of fields 
                        msgWriter.WriteData(existsField.ID);

                        JDWPReply reply;
                        if (m_virtualMachine.ExecuteCommand(cmd, out reply) == true)
                        {
                            JDWPMessageReader msgReader = reply.DataReader;

                            Int32 nVals;
                            JDWPTag type1;
                            Boolean bExists;

                            if (msgReader.ReadData(out nVals) == true &&
                                msgReader.ReadData(out type1) == true &&
                                msgReader.ReadData(out bExists) == true)
                            {
                                // Only a complete three-part read sets the cache, so a truncated
                                // reply leaves the field unfetched.
                                m_bExists = bExists;
                                bRetVal = true;
                            }
                        }
                    }
                }
            }

            return bRetVal;
        }
        #endregion
    }
}
