/*
 * Supplies helper members for the internal connection. It normalizes version strings and checks
 * them against rows that have MinimumVersion and MaximumVersion columns, returns the current
 * transaction, raises state-change and info-message events, and forwards UDT type and metadata
 * requests. A version string is first normalized into two-digit, dot-separated fields so that
 * SupportedInCurrentVersion can compare it field by field with the row's bounds. CheckForWarnings
 * reads the last warning from the connection implementation and routes it through OnInfoMessage to
 * the proxy's registered handler. The UDT methods all delegate to the m_pm member of
 * m_oracleConnectionImpl and pass the proxy connection along.
 */
namespace OracleInternal.ServiceObjects
{
    using Oracle.ManagedDataAccess.Client;
    using System;
    using System.Data;
    using System.Globalization;

    internal partial class OracleConnectionInternal
    {
        // necessary to normalizing DBVersion -- equivallent to two X.X format version
        private string NormalizeDBVersion(string str)
        {
            string normalizedString = null;
            int dotIndex = 0;
            for (int i = 0, j = str.Length; i <= j && dotIndex > -1; i = dotIndex + 1)
            {
                dotIndex = str.IndexOf(".", i);
                if (dotIndex == -1)
                {
                    // the string not contain the "."
                    if ((j - i) == 1)
                        // only the 1 digit; add "0" at th end
                        normalizedString = normalizedString + "0";
                    // The last segment has no dot after it, so it is copied without one and the
                    // loop ends.
                    normalizedString = normalizedString + str.Substring(i, (j - i));
                    break; // break out the for lopp
                }
                else
                {
                    if ((dotIndex - i) == 1)
                        normalizedString = normalizedString + "0";
                    // The length is dotIndex - i + 1, so the dot is copied along with the digits.
                    normalizedString = normalizedString + str.Substring(i, (dotIndex - i + 1));
                }

            }  // end for
            return normalizedString;
        }

        // check the version supported.
        private bool SupportedInCurrentVersion(DataRow row, string normalizedDBVersion)
        {
            // Both bounds are read as strings. An empty bound makes ComparenormalizedDBVersions
            // return 0, so it passes its side of the check and does not narrow the range.
            string maximumVersion = row["MaximumVersion"].ToString();
            string minimumVersion = row["MinimumVersion"].ToString();

            // The range includes both ends. For example, "12.01" with minimum "11.02" and maximum
            // "12.01" yields 1 and 0, so the method returns true.
            if ((ComparenormalizedDBVersions(normalizedDBVersion,
                                             minimumVersion) >= 0) &&
                (ComparenormalizedDBVersions(normalizedDBVersion,
                                             maximumVersion) <= 0)
               )
                return true;
            return false;
        }

        // compare two matched length
        private int ComparenormalizedDBVersions(string normalizedDBVersion,
                                                string xmlnormalizedDBVersion)
        {
            int result = 0;
            int i = 0;
            int j = normalizedDBVersion.Length;
            NumberFormatInfo nfi = new NumberFormatInfo();
            nfi.NumberDecimalSeparator = ".";

            if (xmlnormalizedDBVersion.Length > 0)
            {
                // Reads the two-character fields at offsets 0, 3, 6 and so on, which skips the
                // dots, and returns at the first field that differs. For example, "19.03" against
                // "12.01" finds 19 > 12 and returns 1. The loop bound comes from
                // normalizedDBVersion, so the other string must hold at least as many fields.
                for (; i <= j; i += 3)
                {
                    if (Int32.Parse(normalizedDBVersion.Substring(i, 2), nfi) >
                        Int32.Parse(xmlnormalizedDBVersion.Substring(i, 2), nfi))
                        return (result = 1);
                    if (Int32.Parse(normalizedDBVersion.Substring(i, 2), nfi) <
                        Int32.Parse(xmlnormalizedDBVersion.Substring(i, 2), nfi))
                        return (result = -1);
                } // end for
            }
            // Stays 0 when every field matches or when the bound being compared is empty.
            return result;
        }

        internal OracleTransaction GetTransaction()
        {
            // A completed transaction is dropped here, so callers get null instead of a finished
            // object, and later calls see the cleared field.
            if (m_oraTransaction != null && m_oraTransaction.Completed)
                m_oraTransaction = null;
            return m_oraTransaction;
        }

        internal void InitializeJallaraPermission(string connString)
        {
        }

        //Raises the state change event on the target connection
        internal void RaiseStateChange(ConnectionState originalState, ConnectionState currentState)
        {
            StateChangeEventArgs args = new(originalState, currentState);

            OnStateChange(args);
        }

        internal void OnInfoMessage(object obj, int errCode, string warningMsg)
        {
            if (m_proxy.m_infoMessageEventHandler is not null)
            {
                // The single warning is wrapped as one OracleError tagged with this connection's
                // DataSource, because the event args take a whole error collection.
                OracleError error = new(errCode,
                                        DataSource,
                                        string.Empty,
                                        warningMsg,
                                        -1);

                OracleErrorCollection oec = new();
                oec.Add(error);

                // Any exception thrown by the registered handler is caught and discarded, so a
                // failing listener does not break the connection call that reported the warning.
                try
                {
                    // Invoke the event
                    m_proxy.m_infoMessageEventHandler(obj, new OracleInfoMessageEventArgs(oec, TraceObj));
                }
                catch
                {
                }
            }
        }

        // This function checks for warnings in the connection, and if there are any,
        // then it attempts to invoke the callback
        internal void CheckForWarnings(object source)
        {
            try
            {

                // Check for warnings only if there is a callback registered
                if (m_proxy.m_infoMessageEventHandler is not null)
                {
                    // Uses this connection's own implementation when it is set, otherwise the
                    // event source if it is an OracleConnectionImpl. If neither is available, the
                    // trace gets null and no warning is read.
                    OracleConnectionImpl value = m_oracleConnectionImpl ?? (source as OracleConnectionImpl);

                    if (OracleInternal.Common.ProviderConfig.m_bTraceLevelPrivate)
                    {
                        Common.Trace.Write(Common.OracleTraceLevel.Private,
                                           Common.OracleTraceTag.None,
                                           Common.OracleTraceClassName.OracleConnection,
                                           Common.OracleTraceFuncName.CheckForWarnings,
                                           value?.TraceObj);
                    }

                    int ecode;
                    string msg;

                    // If there are warnings then invoke the event
                    if (value is not null && value.GetLastWarning(out msg, out ecode))
                        OnInfoMessage(source, ecode, msg);
                }
            }
            catch (Exception e)
            {
                // A failure is traced first and then rethrown with "throw;", which keeps the
                // original stack trace.
                OracleException.HandleError(Common.OracleTraceLevel.Private,
                                            Common.OracleTraceTag.Error,
                                            Common.OracleTraceClassName.OracleConnection,
                                            Common.OracleTraceFuncName.CheckForWarnings,
                                            TraceObj,
                                            e);
                throw;
            }
        }

        /// <summary>
        /// This and the following UDT methods forward to m_oracleConnectionImpl.m_pm with m_proxy
        /// as the connection. Unlike CheckForWarnings, they do not check m_oracleConnectionImpl for
        /// null before using it.
        /// </summary>
        internal UDT.Types.UDTNamedType GetUDTTypeFromCache(string schemaName,
                                                            string typeName)
        {
            return m_oracleConnectionImpl.m_pm.GetUDTType(m_proxy,
                                                          schemaName,
                                                          typeName);
        }

        internal UDT.Types.UDTNamedType GetUDTTypeFromCache(UDT.Common.UDTSQLName sqlName)
        {
            return m_oracleConnectionImpl.m_pm.GetUDTType(m_proxy, sqlName);
        }

        internal UDT.Common.UDTSQLName GetUDTSQLNameFromCache(byte[] toid)
        {
            return m_oracleConnectionImpl.m_pm.GetUDTSQLName(m_proxy, toid);
        }

        internal UDT.Types.UDTNamedType AddUDTTypeToCache(UDT.Types.UDTNamedType udtType)
        {
            return m_oracleConnectionImpl.m_pm.AddUDTType(m_proxy, udtType);
        }

        internal void GetUDTTypeMetaData(UDT.Types.UDTNamedType udtType)
        {
            m_oracleConnectionImpl.m_pm.GetUDTMetaData(m_proxy, udtType);
        }
    } // OracleConnectionInternal
}
