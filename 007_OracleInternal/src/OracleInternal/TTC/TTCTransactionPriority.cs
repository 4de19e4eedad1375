/*
 * Encodes a transaction priority as a piggyback message through the shared marshalling engine. The
 * fixed key text and the priority's enum name are converted with the database character set, then
 * written after the function header as a one-entry key/value list. Failures during conversion or
 * marshalling go to OracleException.HandleError, and entry and exit are traced when private
 * tracing is on.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using OracleInternal.Common;
using OracleInternal.ConnectionPool;
using OracleInternal.Network;
using OracleInternal.ServiceObjects;

namespace OracleInternal.TTC
{
    internal class TTCTransactionPriority : TTCFunction
    {
        const string TXN_PRIORITY = "TXN_PRIORITY";
        internal TTCTransactionPriority(MarshallingEngine mEngine)
            : base(mEngine, 204, 0x00)
        {
            m_ttcCode = 17;
        }
        internal void AddAsPiggyback(OracleTransactionPriority priorityValue)
        {
            if (ProviderConfig.m_bTraceLevelPrivate) Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Entry, OracleTraceClassName.TTCChunkInfo, OracleTraceFuncName.AddAsPiggyback, m_marshallingEngine?.m_oracleCommunication?.TraceObj, new string[0]);
            byte[] keyBytes = null;
            byte[] valueBytes = null;

            // The enum's name, not its numeric value, becomes the value text; a value with no
            // defined name would yield its number as digits.
            var value = priorityValue.ToString();
            try
            {
                keyBytes = m_marshallingEngine.m_dbCharSetConv.ConvertStringToBytes(TXN_PRIORITY, 0, TXN_PRIORITY.Length, stmtCache: true);

                valueBytes = m_marshallingEngine.m_dbCharSetConv.ConvertStringToBytes(value, 0, value.Length, stmtCache: true);
                m_ttcCode = 17;

                WriteFunctionHeader();

                // These two fields go out in this fixed order, ahead of the pair count and the
                // key/value data.
                m_marshallingEngine.MarshalUB4(0);
                m_marshallingEngine.MarshalPointer();

                byte[][] keyBytesArr = new byte[1][];
                byte[][] valueBytesArr = new byte[1][];
                // One flag byte per pair, left zero because a new byte array is zero-filled.
                byte[] flagsArr = new byte[1];

                keyBytesArr[0] = keyBytes;
                valueBytesArr[0] = valueBytes;

                // The count, 1 here, is written before the pairs and also passed to MarshalKEYVAL,
                // so both agree.
                m_marshallingEngine.MarshalUB4(keyBytesArr.Length);
                m_marshallingEngine.MarshalKEYVAL(keyBytesArr, valueBytesArr, flagsArr, keyBytesArr.Length);
            }
            catch (Exception e)
            {
                OracleException.HandleError(OracleTraceLevel.Private, OracleTraceTag.ExError, OracleTraceClassName.TTCTransactionPriority, OracleTraceFuncName.AddAsPiggyback, m_marshallingEngine?.m_oracleCommunication?.TraceObj, e, (OracleLogicalTransaction)null);
            }
            finally
            {
                if (ProviderConfig.m_bTraceLevelPrivate) Trace.Write(OracleTraceLevel.Private, OracleTraceTag.Exit, OracleTraceClassName.TTCTransactionPriority, OracleTraceFuncName.AddAsPiggyback, m_marshallingEngine?.m_oracleCommunication?.TraceObj, new string[0]);
            }
        }
    }
}
